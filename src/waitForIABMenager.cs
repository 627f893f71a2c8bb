using UnityEngine;
using System.Collections;

public class waitForIABMenager : MonoBehaviour {
	
	/// <summary>
	/// The handler canvas stays disabled until IAS_Manager.Instance exists. Unity's object truth
	/// test also fails for a destroyed instance.
	/// </summary>
	IEnumerator Start ()
	{
		// There is not guarantee that IAP task will finish before, so we wait.
		yield return new WaitUntil(() => IAS_Manager.Instance);
		GetComponent<IAS_HandlerCanvas>().enabled=true;

	}
}
