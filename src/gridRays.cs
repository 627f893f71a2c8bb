using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a building proxy: every child marks one footprint cell. The proxy can be built when a ray
/// down from each of them meets a free "grid_on" cell.
/// </summary>
public class gridRays : MonoBehaviour
{
	public List<GameObject> hittenObj = new List<GameObject>();
	public bool canBuild;

	void Update()
	{
		hittenObj.Clear();
		canBuild = true;

		// Without children the proxy itself is its footprint.
		int ile = Mathf.Clamp(transform.childCount, 1, int.MaxValue);
		for (int i = 0; i < ile; i++)
		{
			Transform t = transform.childCount > 0 ? transform.GetChild(i) : transform;
			RaycastHit hit;
			if (Physics.Raycast(t.position + Vector3.up, Vector3.down, out hit) && hit.collider.tag == "grid_on")
			{
				hittenObj.Add(hit.collider.gameObject);
			}
			else
			{
				canBuild = false;
			}
		}
	}
}
