// Replacement for the camera follow script: only the target that the scripts set.
using UnityEngine;

public class SmoothFollow2 : MonoBehaviour
{
	public Transform target;
}
