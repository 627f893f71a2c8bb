// Replacement for the traffic package's lane manager: spawns vehicle prefabs at the lane start
// points (the children of the active map) and counts the ones still alive and active.
using System.Collections.Generic;
using UnityEngine;

public class TrafficLaneManager : MonoBehaviour
{
	public static TrafficLaneManager Instance;
	public Transform[] Maps;
	public GameObject[] Vehicles;
	int activeMap;
	List<Transform> monitored = new List<Transform>();
	List<GameObject> spawned = new List<GameObject>();

	void Awake()
	{
		Instance = this;
	}

	public int TotalAIVehicles => spawned.FindAll(v => v && v.activeInHierarchy).Count;

	public void SetActiveMap(int index)
	{
		activeMap = index;
	}

	public void AddMonitoredTransform(Transform t)
	{
		monitored.Add(t);
	}

	public void SpawnRandomTrafficVehicle(int lane = -1, int vehicle = -1)
	{
		Transform map = Maps[activeMap];
		Transform point = map.GetChild(lane < 0 ? Random.Range(0, map.childCount) : lane);
		GameObject prefab = Vehicles[vehicle < 0 ? Random.Range(0, Vehicles.Length) : vehicle];
		spawned.Add(Instantiate(prefab, point.position, point.rotation));
	}
}

// The package's per-car handler; nothing here calls into it.
public class AICarHandler : MonoBehaviour { }
