using UnityEngine;

/// <summary>
/// Empty behaviour. Attaching it adds no runtime logic.
/// </summary>
public class menu : MonoBehaviour {

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
}
