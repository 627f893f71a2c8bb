/*
 * Lets the player character mount and ride either a two-wheeled vehicle, driven through its wheel
 * colliders, or a car, moved by its transform. driveVehicle toggles: on entry it caches the
 * vehicle's parts, turns off walking control and parents the player to the vehicle, and a second
 * call starts getOutOfTheBike, which restores walking and hands a car back to its AI. While
 * canControl is set, FixedUpdate reads the drive, stop and goBackward flags and the horizontal
 * axis. A car is retagged "Untagged" on entry, and that tag is how the later branches tell it
 * apart from a bike.
 */
using UnityEngine;
using System.Collections;

public class vehicleController : MonoBehaviour
{
	public GameObject vehicleToDrive;
	Transform steerMesh;
	Transform[] wheels;
	Transform[] wheelsMeshes;
	WheelCollider[] wColl;
	/// <summary>
	/// True only between mounting and dismounting; FixedUpdate skips all driving while it is false.
	/// </summary>
	bool canControl = false;
	Rigidbody rb;
	public float vehicleSpeed;
	public Animator characterAnim;
	Vector3 localToWorld;
	/// <summary>
	/// Read every physics step: drive takes priority over stop, and goBackward only matters while
	/// stopping.
	/// </summary>
	public bool drive, stop, goBackward;
	Light redLight;
	Transform brakeEffect, brakeEffect_sand;
	ParticleSystem ps;
	AudioSource audioS;
	public AudioClip bikeBrake;
	/// <summary>
	/// Blocks repeated brake sounds until playBreakSound clears it 2 s later.
	/// </summary>
	bool playBrakeSound;
	public builderHUD bHUD;
	public GameObject stop_btn, gaz_btn, hit_btn;
	public GameObject come_in;
	public ibotonCtrl iBooton;
	Rigidbody rbOfCar;
	public GameObject[] UIdata;
	public GameObject uiBikeUnlocked;
	public mainCharacterCtrl mCh;
	public bool isOnBike;
	
	void FixedUpdate()
	{
		RaycastHit hit;
		Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), transform.TransformDirection(Vector3.forward), out hit, Mathf.Infinity);
		Debug.DrawRay(new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), transform.TransformDirection(Vector3.forward) * 100, Color.red, 0.1f);
		
		// The crosshair and the muzzle aim track the global target point every step, mounted or
		// not.
		mCh.celownik.position = Camera.main.WorldToScreenPoint(globalData.dataGlobal.cel);
		
		Vector3 pos = globalData.dataGlobal.cel - mCh.pktWystrzalu.position;
		mCh.pktWystrzalu.rotation = Quaternion.LookRotation(pos);
		
		if (canControl == true)
		{
			float horInput = CnControls.CnInputManager.GetAxis("Horizontal");
			
			if (drive == true)
			{
				// A bike gets motor torque on both wheel colliders; a car is turned by the
				// horizontal input and moved forward at 25 units per second by its transform.
				if (vehicleToDrive.tag != "Untagged")
				{
					wColl[0].motorTorque = vehicleSpeed;
					wColl[1].motorTorque = vehicleSpeed;
				}
				else
				{
					vehicleToDrive.transform.Rotate(new Vector3(0, horInput * 50, 0) * Time.fixedDeltaTime);
					vehicleToDrive.transform.Translate(Vector3.forward * 25 * Time.deltaTime);
				}
			}
			else
			{
				// With drive off, bike torque is cut only when goBackward is clear, so the
				// reversing torque set below keeps running.
				if (goBackward == false || vehicleToDrive.tag == "Untagged")
				{
					if (vehicleToDrive.tag != "Untagged")
					{
						wColl[0].motorTorque = 0;
						wColl[1].motorTorque = 0;
					}
				}
			}
			
			if (vehicleToDrive.tag != "Untagged")
			{
				// Engine audio plays while the front wheel rolls forward or stands still, and
				// stops once it spins backwards.
				if (wColl[0].rpm >= 0)
				{
					if (audioS.isPlaying == false)
					{
						audioS.Play();
					}
				}
				else
				{
					if (wColl[0].rpm <= 0)
					{
						audioS.Stop();
					}
				}
			}
			
			if (drive == false && stop == true)
			{

				if (vehicleToDrive.tag != "Untagged")
				{
					redLight.enabled = true;
					
					RaycastHit hit2;
		
					// A short ray down from one unit above the vehicle picks sand or normal brake
					// particles by the tag of the ground collider.
					Physics.Raycast(vehicleToDrive.transform.position + Vector3.up, Vector3.down * 2, out hit2);
		
					if (hit2.transform.tag == "sand_coll")
					{
						brakeEffect_sand.gameObject.SetActive(true);
					}
					else
					{
						brakeEffect.gameObject.SetActive(true);
					}
					
					// The brake sound plays only above 150 rpm and at most once per 2 s window.
					if (playBrakeSound == false)
					{
						if (wColl[0].rpm >= 150)
						{
							StartCoroutine(bHUD.audioManager("bicycleBreak", 0));
						}
							
						playBrakeSound = true;
						Invoke("playBreakSound", 2);
					}
				
					// Reversing starts only once the front wheel has stopped rolling forward (rpm
					// ≤ 0): both wheels then get negative torque and the light turns white.
					// Otherwise the rear wheel is locked with a large brake torque while the front
					// wheel barely brakes.
					if (goBackward == true && wColl[0].rpm <= 0)
					{
						wColl[0].motorTorque = -vehicleSpeed;
						wColl[1].motorTorque = -vehicleSpeed;
						
						wColl[0].brakeTorque = 0;
						wColl[1].brakeTorque = 0;
						
						redLight.color = Color.white;
					}
					else
					{
						redLight.color = Color.red;
					
						wColl[0].brakeTorque = 0.01f;
						wColl[1].brakeTorque = 100000;
					}
				}
				else
				{
					// A car reverses by its transform with the steering inverted.
					vehicleToDrive.transform.Rotate(new Vector3(0, -horInput * 50, 0) * Time.fixedDeltaTime);
					vehicleToDrive.transform.Translate(-Vector3.forward * 25 * Time.deltaTime);
				}
			}
			else
			{
				if (stop == false)
				{
					// Releasing the brake clears the light and the brake torque; the particles
					// stop now and their objects are hidden 3 s later, scheduled only once.
					if (vehicleToDrive.tag != "Untagged")
					{
						redLight.enabled = false;
						
						ps.Stop();
					
						if (IsInvoking("stopEmitTire") == false)
						{
							Invoke("stopEmitTire", 3);
						}
						wColl[0].brakeTorque = 0;
						wColl[1].brakeTorque = 0;
					}
				}
			}
	
			// wColl is null in a car, so wheel visuals are synced only for the bike.
			if (wColl != null)
			{
				Quaternion q;
				Vector3 p;
				
				//tylnie kola, mesh i collider
				wColl[1].GetWorldPose(out p, out q);
				wheelsMeshes[1].position = p;
				wheelsMeshes[1].rotation = q;
				
				//przednie kola, mesh i collider
				wColl[0].GetWorldPose(out p, out q);
				// The front mesh keeps a fixed local position under the steering mesh and copies
				// only the collider's rotation.
				wheelsMeshes[0].localPosition = new Vector3(0, -1.5f, 0.7f);
				wheelsMeshes[0].rotation = q;

				float direction = CnControls.CnInputManager.GetAxis("Horizontal");
				// A full input of 1 gives a 25 degree steer angle, applied to both the front
				// collider and the steering mesh.
				float anglee = direction * 25;
				
				wColl[0].steerAngle = anglee;
				
				steerMesh.localEulerAngles = new Vector3(0, anglee, 0);
			}
			
			// Zeroing the roll angle every step keeps the vehicle upright.
			vehicleToDrive.transform.eulerAngles = new Vector3(vehicleToDrive.transform.eulerAngles.x, vehicleToDrive.transform.eulerAngles.y, 0);
		}
	}

	/// <summary>
	/// When not mounted, only the tags vehicle_two_wheels and auto lead to entry, and any other tag
	/// leaves the call without effect.
	/// </summary>
	public void driveVehicle()
	{
		if (globalData.dataGlobal.jetpackFuel)
		{
			iBooton.jetpack();
		}
		
		if (vehicleToDrive != null)
		{
			if (canControl == false)
			{
				if (vehicleToDrive.tag == "vehicle_two_wheels")
				{
					isOnBike = true;
					
					// Bike parts are found by child name (meshes, colliders, effects), so the
					// prefab must keep that hierarchy; collider child 0 is the front wheel and
					// child 1 the rear.
					wheels = new Transform[2];
					
					wheelsMeshes = new Transform[2];
					
					wColl = new WheelCollider[2];
			
					wheelsMeshes[0] = vehicleToDrive.transform.Find("meshes").Find("steer_mesh").Find("front_wheel_mesh");
					wheelsMeshes[1] = vehicleToDrive.transform.Find("meshes").Find("back_wheel_mesh");
					
					steerMesh = vehicleToDrive.transform.Find("meshes").Find("steer_mesh");
			
					wheels[0] = vehicleToDrive.transform.Find("colliders").GetChild(0);
					wheels[1] = vehicleToDrive.transform.Find("colliders").GetChild(1);
			
					wColl[0] = wheels[0].GetComponent<WheelCollider>();
					wColl[1] = wheels[1].GetComponent<WheelCollider>();

					redLight = vehicleToDrive.transform.Find("effects").Find("redLight").GetComponent<Light>();
					
					brakeEffect = vehicleToDrive.transform.Find("effects").Find("brakeEffect");
					
					brakeEffect_sand = vehicleToDrive.transform.Find("effects").Find("brakeEffect_sand");
					
					audioS = vehicleToDrive.GetComponent<AudioSource>();
					
					ps = brakeEffect.GetComponent<ParticleSystem>();
					
					vehicleToDrive.GetComponent<Rigidbody>().isKinematic = false;
					
					UIdata[3].SetActive(false);
					bHUD.CancelInvoke("walkAudioFunc");
		
					// Walking control is switched off and the player is parented at a fixed seat
					// offset, so it moves with the vehicle.
					transform.GetComponent<CharacterController>().enabled = false;
					transform.GetComponent<mainCharacterCtrl>().enabled = false;
					transform.SetParent(vehicleToDrive.transform, true);
		
					transform.localPosition = new Vector3(0, 1.3f, 0.56f);
					
					transform.localRotation = Quaternion.identity;
					
					vehicleToDrive.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;

					stop_btn.SetActive(true);
					gaz_btn.SetActive(true);

					canControl = true;
					enabled = true;
					globalData.dataGlobal.naMaszynie = true;
					iBooton.sprawdzKomendy();
					
					characterAnim.SetBool("rower", true);
				}
				else if (vehicleToDrive.tag == "auto")
				{
					mainCharacterCtrl.getInstance.carAudio.SetActive(true);
					
					// Stopping the car's AI and retagging it "Untagged" hands it to this
					// controller, and FixedUpdate and getOutOfTheBike test that tag.
					samochod_ctrl sCtrl = vehicleToDrive.GetComponent<samochod_ctrl>();
					sCtrl.CancelInvoke();
					sCtrl.enabled = false;
					wColl = null;

					transform.GetChild(0).gameObject.SetActive(false);
					
					vehicleToDrive.tag = "Untagged";
					
					// A 10-unit NavMeshObstacle makes navmesh agents route around the car while
					// the player drives it.
					UnityEngine.AI.NavMeshObstacle navMeshObstacle = vehicleToDrive.AddComponent<UnityEngine.AI.NavMeshObstacle>();
					
					vehicleToDrive.GetComponent<Rigidbody>().isKinematic = false;
					vehicleToDrive.GetComponent<Rigidbody>().useGravity = true;

					foreach (GameObject ui in UIdata)
					{
						ui.SetActive(false);
					}
		
					navMeshObstacle.center = Vector3.zero;
					navMeshObstacle.size = Vector3.one * 10;
		
					enabled = true;
					
					bHUD.CancelInvoke("walkAudioFunc");
					transform.GetComponent<CharacterController>().enabled = false;
					transform.GetComponent<mainCharacterCtrl>().enabled = false;
					transform.SetParent(vehicleToDrive.transform, true);
		
					transform.localPosition = new Vector3(0, 1.3f, 0.56f);
					
					transform.localRotation = Quaternion.identity;
		
					stop_btn.SetActive(true);
					gaz_btn.SetActive(true);

					canControl = true;
					globalData.dataGlobal.naMaszynie = true;
					Camera.main.transform.SetParent(vehicleToDrive.transform);
					iBooton.sprawdzKomendy();
					
					characterAnim.SetBool("rower", true);
					characterAnim.Play("bazooka_rower");
				}
			}
			else
			{
mainCharacterCtrl.getInstance.carAudio.SetActive(false);
				StartCoroutine(getOutOfTheBike());
				
				isOnBike = false;
			}
		}
	}

	/// <summary>
	/// Locks the bike's rear wheel and detaches the camera. One frame later it puts the player 4
	/// units to the vehicle's left, keeps only yaw, and restores walking control and UI.
	/// </summary>
	IEnumerator getOutOfTheBike()
	{
		if (vehicleToDrive.tag != "Untagged")
		{
			wColl[0].brakeTorque = 0.01f;
			wColl[1].brakeTorque = 100000;
		}

		Camera.main.transform.SetParent(null);
		
		yield return new WaitForEndOfFrame();
		
		GetComponent<mainCharacterCtrl>().celownik.gameObject.SetActive(true);
		GetComponent<mainCharacterCtrl>().celownik.GetComponent<celownik>().StartCoroutine("ustawCelownik");
		
		GetComponent<mainCharacterCtrl>().RifleShooting.gameObject.SetActive(false);
		
		transform.SetParent(null);
		
		Camera.main.transform.SetParent(null);
		
		transform.position += -transform.right * 4;
		
		transform.eulerAngles = new Vector3(0, transform.rotation.eulerAngles.y, 0);
		
		transform.GetComponent<CharacterController>().enabled = true;
		transform.GetComponent<mainCharacterCtrl>().enabled = true;
		// Disabling this component stops FixedUpdate until driveVehicle enables it again.
		transform.GetComponent<vehicleController>().enabled = false;
		transform.GetChild(0).gameObject.SetActive(true);

		foreach (GameObject ui in UIdata)
		{
			ui.SetActive(true);
		}
		
		stop_btn.SetActive(false);
		gaz_btn.SetActive(false);
		come_in.SetActive(false);
		
		// A car has its obstacle removed and its AI restarted, and traffic is topped up by
		// spawning until 100 AI vehicles exist.
		if (vehicleToDrive.tag == "Untagged")
		{
			Destroy(vehicleToDrive.GetComponent<UnityEngine.AI.NavMeshObstacle>());
			vehicleToDrive.GetComponent<samochod_ctrl>().enabled = true;
			vehicleToDrive.GetComponent<samochod_ctrl>().uruchom();
			vehicleToDrive.GetComponent<BoxCollider>().enabled = false;
			
			while (TrafficLaneManager.Instance.TotalAIVehicles < 100)
			{
				TrafficLaneManager.Instance.SpawnRandomTrafficVehicle(-1, -1);
			}
		}
		
		vehicleToDrive.GetComponent<Rigidbody>().isKinematic = true;

		// canControl was true here, so this flips it back to false.
		canControl = !canControl;
		globalData.dataGlobal.naMaszynie = false;
		
		characterAnim.SetBool("rower", false);
		
		iBooton.sprawdzKomendy();
		
		Camera.main.GetComponent<SmoothFollow2>().target = Camera.main.GetComponent<przybizKamere>().camTarget;

		StartCoroutine("destroyLastVehicle");
	}
	
	/// <summary>
	/// Waits until the mesh of the vehicle's child 1 is seen by no camera, then deactivates the
	/// vehicle; if that child has no MeshRenderer, the vehicle stays active.
	/// </summary>
	IEnumerator destroyLastVehicle()
	{
		if (vehicleToDrive.transform.GetChild(1).GetComponent<MeshRenderer>())
		{
			while (vehicleToDrive.transform.GetChild(1).GetComponent<MeshRenderer>().isVisible)
			{
				yield return null;
			}
	
			vehicleToDrive.SetActive(false);
		}
	}
	
	/// <summary>
	/// Scheduled 3 s after the brake is released, to hide both brake effect objects.
	/// </summary>
	void stopEmitTire()
	{
		brakeEffect.gameObject.SetActive(false);
		brakeEffect_sand.gameObject.SetActive(false);
	}
	
	void playBreakSound()
	{
		playBrakeSound = false;
	}
}
