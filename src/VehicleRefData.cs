/*
 * Component that only holds inspector-assigned references for a vehicle: wheels, horn audio,
 * collider object, AI handler, rigidbody and the two hazard-light transforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleRefData : MonoBehaviour
{
    public List<Transform> Wheels = new List<Transform>();
    public AudioSource HornAudio;
    public GameObject ColliderObj;
    public AICarHandler CarHandlerScript;
    public Rigidbody Rigidbody;
    public Transform HazardLightsOff;
    public Transform HazardLightsOn; 
}
