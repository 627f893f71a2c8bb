using UnityEngine;

/// <summary>
/// On the main camera: the target it follows on foot.
/// </summary>
public class przybizKamere : MonoBehaviour
{
	public Transform camTarget;
}
