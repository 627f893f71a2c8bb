/*
 * Covers mounting and riding the bike and taking over a traffic car through vehicleController.
 * ride() sets vehicleToDrive and calls driveVehicle with a frame on each side. Calling
 * driveVehicle again dismounts, so the calls toggle. pedal() sets the drive, stop and reverse
 * flags and lets one frame apply them to the wheel colliders, lights and effects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class VehicleTests : SceneTest
{
	static vehicleController v => GameScene.vehicles;
	static GameObject bike => GameScene.bike;
	/// <summary>
	/// Child 0 of colliders is the steered wheel, and children 0 and 1 both take motor torque.
	/// </summary>
	static WheelCollider wheel(int i) => bike.transform.Find("colliders").GetChild(i).GetComponent<WheelCollider>();
	static Transform effect(string name) => bike.transform.Find("effects").Find(name);

	static void ride(GameObject vehicle)
	{
		frame();
		v.vehicleToDrive = vehicle;
		v.driveVehicle();
		frame();
	}

	static void pedal(bool drive, bool stop, bool back = false)
	{
		v.drive = drive;
		v.stop = stop;
		v.goBackward = back;
		frame();
	}

	[Fact]
	public void BikeMountsDrivesBrakesReversesAndSetsThePlayerDown()
	{
		ride(bike);
		Assert.Same(bike.transform, player.transform.parent);
		// Once mounted, the player is parented to the bike at (0, 1.3, 0.56). His controller and
		// CharacterController are off, the command buttons are hidden and the bike's NavMeshAgent
		// is off.
		Assert.Equal(new Vector3(0, 1.3f, 0.56f), player.transform.localPosition);
		Assert.False(player.enabled || player.GetComponent<CharacterController>().enabled);
		Assert.True(data.naMaszynie && v.isOnBike && v.stop_btn.activeSelf && v.gaz_btn.activeSelf);
		Assert.All(GameScene.buttons.komendy, k => Assert.False(k.activeSelf));
		Assert.True(v.characterAnim.GetBool("rower"));
		Assert.False(bike.GetComponent<NavMeshAgent>().enabled);
		// Full right with drive puts 500 torque on both wheels and a 25 degree steer on wheel 0,
		// mirrored by steer_mesh.
		axes(1, 0);
		pedal(true, false);
		Assert.Equal(500, wheel(0).motorTorque);
		Assert.Equal(500, wheel(1).motorTorque);
		Assert.True(bike.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(25, wheel(0).steerAngle);
		Assert.Equal(25, bike.transform.Find("meshes").Find("steer_mesh").localEulerAngles.y, 2);
		// Braking turns on a red light and the brake effect and puts 100000 brake torque on wheel
		// 1. Reversing gives -500 torque and turns the light white.
		pedal(false, true);
		var light = effect("redLight").GetComponent<Light>();
		Assert.True(light.enabled && light.color == Color.red);
		Assert.True(effect("brakeEffect").gameObject.activeSelf);
		Assert.Equal(100000, wheel(1).brakeTorque);
		pedal(false, true, true);
		Assert.Equal(-500, wheel(0).motorTorque);
		Assert.Equal(Color.white, light.color);
		pedal(false, false);
		Assert.False(light.enabled);
		// Dismounting leaves the player at world position (-14, 1.3, 10.56) with controls
		// restored. The bike stays active until the camera is turned to yaw 180, then it is
		// deactivated.
		v.driveVehicle();
		frame();
		Assert.Null(player.transform.parent);
		Assert.Equal(new Vector3(-14, 1.3f, 10.56f), player.transform.position);
		Assert.True(player.enabled && player.GetComponent<CharacterController>().enabled);
		Assert.False(data.naMaszynie || v.stop_btn.activeSelf || v.enabled);
		Assert.All(GameScene.buttons.komendy, k => Assert.True(k.activeSelf));
		Assert.True(bike.activeSelf);
		GameScene.cam.transform.rotation = Quaternion.Euler(0, 180, 0);
		frame();
		Assert.False(bike.activeSelf);
	}

	[Fact]
	public void SandPicksTheSandBrakeEffect()
	{
		// Tagging the ground sand_coll switches the brake effect to brakeEffect_sand.
		GameScene.ground.tag = "sand_coll";
		ride(bike);
		pedal(false, true);
		Assert.True(effect("brakeEffect_sand").gameObject.activeSelf);
		Assert.False(effect("brakeEffect").gameObject.activeSelf);
	}

	[Fact]
	public void BikeCanBeDrivenOnASecondRide()
	{
		// Getting off and back on after 0.1 s still lets the bike drive.
		ride(bike);
		v.driveVehicle();
		run(0.1f);
		v.driveVehicle();
		pedal(true, false);
		Assert.Equal(500, wheel(0).motorTorque);
	}

	[Fact]
	public void CarIsTakenDrivenAndGivenBackToTheTraffic()
	{
		frame();
		var car = GameObject.FindGameObjectWithTag("auto");
		// Taking a car disables samochod_ctrl and its jedz invoke and untags the car. It also adds
		// a 10-unit NavMeshObstacle, hides UIdata and parents the camera to the car.
		ride(car);
		var ai = car.GetComponent<samochod_ctrl>();
		Assert.False(ai.enabled || ai.IsInvoking("jedz"));
		Assert.Equal("Untagged", car.tag);
		Assert.Equal(Vector3.one * 10, car.GetComponent<NavMeshObstacle>().size);
		Assert.All(v.UIdata, u => Assert.False(u.activeSelf));
		Assert.Same(car.transform, GameScene.cam.transform.parent);
		Assert.False(player.transform.GetChild(0).gameObject.activeSelf);
		GameScene.cam.transform.localPosition = new Vector3(0, 5, -10);
		var start = car.transform.position;
		axes(1, 0);
		v.drive = true;
		run(1);
		// One second at full right turns the car to 50 degrees and covers 24 to 25.1 units. The
		// braking frame then moves it 0.5 units.
		Assert.Equal(50, car.transform.eulerAngles.y, 0);
		Assert.InRange(Vector3.Distance(start, car.transform.position), 24, 25.1f);
		var there = car.transform.position;
		axes(0, 0);
		pedal(false, true);
		Assert.Equal(0.5f, Vector3.Distance(there, car.transform.position), 2);
		// Giving the car back removes the obstacle, resumes jedz and restores the camera target,
		// and the traffic count reads 100. The car then travels 10 units a second on its own.
		v.driveVehicle();
		frame();
		Assert.Null(car.GetComponent<NavMeshObstacle>());
		Assert.True(ai.enabled && ai.IsInvoking("jedz"));
		Assert.Equal(100, TrafficLaneManager.Instance.TotalAIVehicles);
		Assert.Same(GameScene.cam.GetComponent<przybizKamere>().camTarget, GameScene.cam.GetComponent<SmoothFollow2>().target);
		Assert.Null(GameScene.cam.transform.parent);
		var from = car.transform.position;
		run(1);
		Assert.Equal(10, Vector3.Distance(from, car.transform.position), 1);
	}

	[Fact]
	public void EnterPromptTogglesButStaysOnTheBike()
	{
		frame();
		// The first two calls show and hide the prompt. With isOnBike set, a call after the prompt
		// is shown leaves it showing.
		player.comeInFunc();
		Assert.True(player.comeIn.activeSelf);
		player.comeInFunc();
		Assert.False(player.comeIn.activeSelf);
		player.comeInFunc();
		v.isOnBike = true;
		player.comeInFunc();
		Assert.True(player.comeIn.activeSelf);
	}
}
