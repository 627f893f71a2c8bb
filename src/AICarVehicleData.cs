/*
 * Serializable per-vehicle state for following a navmesh path: current path and corner indices,
 * progress flags, generated waypoints and a waypoint reach distance of 15 by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Object = UnityEngine.Object;

[Serializable]
public class AICarVehicleData {
	public int                    CurPathId;
	public int                    CornerId;
	public bool                   HasReachedDestination;
	public bool                   HasPathGenerated;
	public List<Vector3>          GeneratedPath = new List<Vector3>();
	public float                  DistanceToReachWaypoint = 15;

	/// <summary>
	/// An auto-property, so Unity's serializer skips it and the computed path is not stored with
	/// the fields above.
	/// </summary>
	public NavMeshPath Path { get; set; }
}
