/*
 * Drives combat through the loaded scene: rifle firing and reloading, damage and death of walkers,
 * the robot and the drone, and rocket and grenade projectiles. Each test moves simulated time with
 * frame() and run() from SceneTest, then checks HUD text, saved PlayerPrefs keys and scene
 * objects. Hits are not left to physics. hit() and fire() send the Unity collision and particle
 * messages directly, so each test chooses exactly which collider a shot touches. Tests rely on the
 * fresh scene and the seeded Random set up by the SceneTest constructor.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : SceneTest
{
	static mechCtrl mech => GameScene.mech;
	static Collider playerCollider => player.GetComponent<CharacterController>();

	/// <summary>
	/// Sends the rifle the message Unity raises on a particle collision, so the damage path runs
	/// without a physical hit. The damage depends on the weapon currently set.
	/// </summary>
	static void hit(GameObject target) => rifle.SendMessage("OnParticleCollision", target);

	/// <summary>
	/// Spawns the prefab at the origin and lets one frame pass so its start-up code runs. If a
	/// target is given, it then sends a collision with that collider at the collider's position.
	/// With a null target nothing is hit, which lets the grenade fuse run on its own. The returned
	/// doCelu compares equal to null once Unity has destroyed the projectile.
	/// </summary>
	static doCelu fire(GameObject prefab, Collider target)
	{
		var p = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		frame();
		if (target != null) p.SendMessage("OnCollisionEnter", new Collision(target, target.transform.position));
		return p.GetComponent<doCelu>();
	}

	[Fact]
	public void AutomaticWeaponSpendsWhileFiringAndReloadsFromTheReserve()
	{
		frame();
		// Weapon 1 starts with a full magazine of 32 and a reserve of 96.
		rifle.setWeapon(1);
		Assert.Equal("32 / 96", rifle.ammoCountTxt.text);
		rifle.strzelaj();
		Assert.True(rifle.ps.isPlaying && rifle.ps2.isPlaying);
		// One second of automatic fire spends 8 to 12 rounds, so 20 to 24 remain.
		run(1);
		rifle.przestanStrzelac();
		Assert.False(rifle.ps.isPlaying);
		int left = rifle.ammo;
		Assert.InRange(left, 20, 24);
		run(1);
		// Ammo does not move while the weapon is idle, and the remaining count is saved under
		// ammo_a_1.
		Assert.Equal(left, rifle.ammo);
		Assert.Equal(left, PlayerPrefs.GetInt("ammo_a_1"));
		rifle.strzelaj();
		// Three more seconds empty the magazine and stop the particles. Two seconds after that,
		// the reload has moved 32 rounds from the reserve: 96 - 32 = 64.
		run(3);
		Assert.Equal(0, rifle.ammo);
		Assert.False(rifle.ps.isPlaying);
		run(2);
		Assert.Equal("32 / 64", rifle.ammoCountTxt.text);
	}

	[Fact]
	public void PistolFiresEveryFifthOfASecondWithoutEndingItsReserve()
	{
		frame();
		rifle.setWeapon(0);
		Assert.Equal("9 /  ∞", rifle.ammoCountTxt.text);
		// A shot takes one round at once, and held fire repeats every 0.2 s. The shot at 0.2 s
		// leaves 7, and the remaining seven are gone within the next 1.6 s.
		rifle.strzelaj();
		Assert.Equal(8, rifle.ammo);
		run(0.2f);
		Assert.Equal(7, rifle.ammo);
		run(1.6f);
		Assert.Equal(0, rifle.ammo);
		// After 1.5 s the magazine is back to 9 and the reserve still reads infinity.
		run(1.5f);
		Assert.Equal("9 /  ∞", rifle.ammoCountTxt.text);
		// Starting and stopping fire in the same frame still spends one round.
		rifle.strzelaj();
		rifle.przestanStrzelac();
		run(1);
		Assert.Equal(8, rifle.ammo);
	}

	[Fact]
	public void BazookaLaunchesARocketAndGrenadesReloadOnlyWhenEmpty()
	{
		frame();
		// With no setWeapon call the held weapon is the bazooka, index 3, so the rocket spawns at
		// the first child of weapons[3].
		rifle.strzelaj();
		var rocket = GameObject.Find("rakieta(Clone)");
		Assert.Equal(rifle.weapons[3].transform.GetChild(0).position, rocket.transform.position);
		// The one-round magazine empties at once. Two seconds later one rocket has come out of the
		// reserve of 50.
		Assert.Equal("0 / 50", rifle.ammoCountTxt.text);
		run(2);
		Assert.Equal("1 / 49", rifle.ammoCountTxt.text);
		rifle.setWeapon(4);
		// A single grenade throw leaves 4 in the magazine and the reserve untouched at 10. Only
		// after four more throws empty the magazine does a reload take 4 from the reserve, leaving
		// 6.
		rifle.strzelaj();
		Assert.NotNull(GameObject.Find("grenade(Clone)"));
		run(2);
		Assert.Equal("4 / 10", rifle.ammoCountTxt.text);
		for (int i = 0; i < 4; i++) rifle.strzelaj();
		run(2);
		Assert.Equal("4 / 6", rifle.ammoCountTxt.text);
	}

	[Fact]
	public void UnlockDialogEquipsOnlyAnUnlockedWeapon()
	{
		frame();
		var dialog = player.infoUnlocked.transform.GetChild(0);
		var title = dialog.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>();
		// The dialog's third child holds the weapon name. While the title is anything other than
		// NEW WEAPON, closing the dialog hides it and keeps the bazooka (3) held.
		dialog.GetChild(2).GetComponent<UnityEngine.UI.Text>().text = "UZI";
		title.text = "NEW POWER-UP";
		player.infoUnlocked.SetActive(true);
		player.wylaczDialogUnlocked();
		Assert.Equal(3, rifle.bron);
		Assert.False(player.infoUnlocked.activeSelf);
		// With the NEW WEAPON title, closing equips UZI as weapon 1 and deactivates the bazooka
		// model.
		title.text = "NEW WEAPON";
		player.wylaczDialogUnlocked();
		Assert.Equal(1, rifle.bron);
		Assert.True(rifle.weapons[1].activeSelf && !rifle.weapons[3].activeSelf);
	}

	[Fact]
	public void BulletsWoundAndThenKillAWalker()
	{
		frame();
		// The walker is listed in atakujaceMniePostacie beforehand so its removal on death can be
		// checked.
		mech.mojeZdrowie = 20;
		data.atakujaceMniePostacie.Add(mech.gameObject);
		rifle.setWeapon(1);
		hit(mech.gameObject);
		// One rifle hit removes an even amount between 2 and 14.
		Assert.InRange(20 - mech.mojeZdrowie, 2, 14);
		Assert.True(mech.mojeZdrowie % 2 == 0);
		// At zero health the next hit kills. The walker is untagged and leaves the attacker list,
		// the score and aktualnyWynik reach 1, exp gains 1 to 4, a wreck spawns, and an object
		// tagged mech stands on one of the p_ulica points.
		mech.mojeZdrowie = 0;
		hit(mech.gameObject);
		Assert.Equal("Untagged", mech.tag);
		Assert.DoesNotContain(mech.gameObject, data.atakujaceMniePostacie);
		Assert.Equal("1", player.score.text);
		Assert.Equal(1, PlayerPrefs.GetInt("aktualnyWynik"));
		Assert.InRange(PlayerPrefs.GetInt("exp"), 1, 4);
		Assert.NotNull(GameObject.Find("wrakRobota(Clone)"));
		Assert.Contains(data.p_ulica, p => p.transform.position == GameObject.FindGameObjectWithTag("mech").transform.position);
		Assert.Equal(0, data.liczbaMechow);
		var old = mech.gameObject;
		// By 0.2 s later the dead walker is destroyed and a pistol pickup has dropped.
		run(0.2f);
		Assert.True(old == null);
		Assert.NotNull(GameObject.Find("pistolet(Clone)"));
	}

	[Fact]
	public void WalkerAndRobotGunfireHitsThePlayerTheWalkerAndTheRobot()
	{
		frame();
		var walkerGun = mech.pktWystrzalu.gameObject;
		// One walker bullet costs the player 1 HP. A robot bullet takes 1 to 7 from the walker,
		// and a walker bullet leaves the robot at 96 to 99.
		walkerGun.SendMessage("OnParticleCollision", player.gameObject);
		Assert.Equal("HP99/100", player.hpGracza.text);
		int health = mech.mojeZdrowie;
		GameScene.robot.pktWystrzalu.gameObject.SendMessage("OnParticleCollision", mech.gameObject);
		Assert.InRange(health - mech.mojeZdrowie, 1, 7);
		walkerGun.SendMessage("OnParticleCollision", GameScene.robot.gameObject);
		Assert.InRange(GameScene.robot.mojeZdrowie, 96, 99);
	}

	[Fact]
	public void RocketsTakeFiftyAndTheSecondKills()
	{
		frame();
		var box = mech.GetComponent<BoxCollider>();
		// A rocket on the walker's BoxCollider leaves it at 50 and still tagged mech. The second
		// rocket kills it: the walker is untagged, its SphereCollider is off and the score reads
		// 1.
		var first = fire(GameScene.rocket, box);
		Assert.Equal(50, mech.mojeZdrowie);
		Assert.Equal("mech", mech.tag);
		fire(GameScene.rocket, box);
		Assert.Equal("Untagged", mech.tag);
		Assert.False(mech.GetComponent<SphereCollider>().enabled);
		Assert.Equal("1", player.score.text);
		// The first rocket is gone one second after its hit.
		run(1);
		Assert.True(first == null);
	}

	[Fact]
	public void RocketHidesACarAndVanishesOnAnythingElse()
	{
		frame();
		var car = GameObject.FindGameObjectWithTag("auto");
		// A rocket hitting a car deactivates the car, spawns a wreck and drops the AI traffic
		// count from 50 to 49.
		fire(GameScene.rocket, car.GetComponent<BoxCollider>());
		Assert.False(car.activeSelf);
		Assert.NotNull(GameObject.Find("wrakRobota(Clone)"));
		Assert.Equal(49, TrafficLaneManager.Instance.TotalAIVehicles);
		// A rocket that hits the ground only disappears, within one second.
		var miss = fire(GameScene.rocket, GameScene.ground.GetComponent<Collider>());
		run(1);
		Assert.True(miss == null);
	}

	[Fact]
	public void GrenadeBurstHurtsAtMostThreeWalkers()
	{
		frame();
		var walkers = Enumerable.Range(0, 4).Select(i => Object.Instantiate(GameScene.mechPrefab).GetComponent<mechCtrl>()).ToArray();
		var g = fire(GameScene.grenade, null);
		// Before the fuse runs out, a trigger contact leaves the walker at 100.
		g.SendMessage("OnTriggerEnter", walkers[0].GetComponent<Collider>());
		Assert.Equal(100, walkers[0].mojeZdrowie);
		// After three seconds the grenade has become a trigger sphere of radius 55.
		run(3);
		var burst = g.GetComponent<SphereCollider>();
		Assert.Equal(55, burst.radius);
		Assert.True(burst.isTrigger);
		// The fourth walker reads 103 and is untouched, so each of the first three ends 50 below
		// it at 53.
		foreach (var w in walkers) g.SendMessage("OnTriggerEnter", w.GetComponent<Collider>());
		Assert.Equal(new[] { 53, 53, 53, 103 }, walkers.Select(w => w.mojeZdrowie));
	}

	[Fact]
	public void WalkerChasesJoinsTheAttackersFiresAndStopsWhenThePlayerLeaves()
	{
		// At level 10 with no exp, the walker's health reads 130 after 1.1 s.
		PlayerPrefs.SetInt("exp", 0);
		PlayerPrefs.SetInt("lvl", 10);
		run(1.1f);
		Assert.Equal(130, mech.mojeZdrowie);
		mech.SendMessage("OnTriggerEnter", playerCollider);
		Assert.True(mech.bc.enabled && mech.anim.enabled);
		run(1);
		var agent = mech.GetComponent<UnityEngine.AI.NavMeshAgent>();
		Assert.True(agent.velocity.magnitude > 0);
		run(3);
		float distance = Vector3.Distance(mech.transform.position, player.transform.position);
		// Three seconds later the walker stands within half a unit of its agent's stopping
		// distance from the player, and it appears exactly once in the attacker list.
		Assert.InRange(distance, agent.stoppingDistance - 0.5f, agent.stoppingDistance + 0.5f);
		Assert.Single(data.atakujaceMniePostacie, mech.gameObject);
		bool fired = false;
		// At least one of 150 frames must show the walker's particles and audio playing with
		// aClips[1] as the clip.
		for (int i = 0; i < 150; i++, frame()) fired |= mech.ps.isPlaying && mech.aSource.isPlaying && mech.aSource.clip == mech.aClips[1];
		Assert.True(fired);
		// Trigger exit switches off bc, anim and the sound. Moving the player 50 units away
		// afterwards leaves the walker where it stopped.
		mech.SendMessage("OnTriggerExit", playerCollider);
		Assert.False(mech.bc.enabled || mech.anim.enabled || mech.aSource.isPlaying);
		var at = mech.transform.position;
		player.transform.position = new Vector3(0, 0, 50);
		run(1);
		Assert.Equal(at, mech.transform.position);
	}

	[Fact]
	public void WalkerAfterTheBikeWaitsWhenItsRiderGetsOff()
	{
		frame();
		// The walker, 3 units behind the mounted bike, is triggered by a BoxCollider added to the
		// bike. The player then gets off, and one second later the walker is listed once as an
		// attacker.
		GameScene.vehicles.vehicleToDrive = GameScene.bike;
		GameScene.vehicles.driveVehicle();
		frame();
		mech.transform.position = GameScene.bike.transform.position + Vector3.forward * -3;
		mech.SendMessage("OnTriggerEnter", GameScene.bike.AddComponent<BoxCollider>());
		GameScene.vehicles.driveVehicle();
		run(1);
		Assert.Single(data.atakujaceMniePostacie, mech.gameObject);
	}

	[Fact]
	public void DogVariantBites()
	{
		frame();
		// With dog set and the player entering its trigger from 5 units, three seconds leave the
		// saved hpGracza at 90 to 97.
		mech.dog = true;
		mech.transform.position = new Vector3(0, 0, -5);
		mech.SendMessage("OnTriggerEnter", playerCollider);
		run(3);
		Assert.InRange(PlayerPrefs.GetInt("hpGracza"), 90, 97);
	}

	[Fact]
	public void DestroyedWalkerDropsOnlyUnlockedKinds()
	{
		frame();
		var at = mech.transform.position;
		// zniszcz drops a pistol exactly 4 units above the walker. Exactly one of the first five
		// pickup names has a clone in the scene.
		mech.zniszcz();
		var drop = GameObject.Find("pistolet(Clone)");
		Assert.Equal(at + Vector3.up * 4, drop.transform.position);
		Assert.Equal(1, GameScene.pickupNames.Take(5).Count(n => GameObject.Find(n + "(Clone)") != null));
	}

	[Fact]
	public void RobotFollowsThePlayerThenAttacksAListedWalker()
	{
		var robot = GameScene.robot;
		frame();
		// With the player 60 units away, eight seconds bring the robot to 6 to 11 units from him,
		// at stopping distance 10.
		player.transform.position = new Vector3(0, 0, 60);
		run(8);
		Assert.InRange(Vector3.Distance(robot.transform.position, player.transform.position), 6, 11);
		Assert.Equal(10, robot.nma.stoppingDistance);
		// Once a walker is listed as an attacker, the robot's stopping distance becomes 30 within
		// a second. Twelve seconds later the robot stands 29 to 31 units from the walker with ps2
		// playing.
		data.atakujaceMniePostacie.Add(mech.gameObject);
		run(1);
		Assert.Equal(30, robot.nma.stoppingDistance);
		run(12);
		Assert.InRange(Vector3.Distance(robot.transform.position, mech.transform.position), 29, 31);
		Assert.True(robot.ps2.isPlaying);
	}

	[Fact]
	public void RobotDiesWhenHisHealthRunsOut()
	{
		var robot = GameScene.robot;
		frame();
		robot.mojeZdrowie = 1;
		// At 1 health, odejmnijZdrowie untags the robot and plays bazooka_koniecgry at once. The
		// object is destroyed between 4.9 and 5.1 s later.
		robot.StartCoroutine("odejmnijZdrowie");
		Assert.Equal("Untagged", robot.tag);
		Assert.Equal("bazooka_koniecgry", robot.mojAnim.state);
		run(4.9f);
		Assert.True(robot != null);
		run(0.2f);
		Assert.True(robot == null);
	}

	[Fact]
	public void RobotSoundsOnAnyCollision()
	{
		frame();
		var r = GameScene.robot;
		// Any collision, even with the ground, starts the robot's AudioSource.
		r.SendMessage("OnCollisionEnter", new Collision(GameScene.ground.GetComponent<Collider>(), Vector3.zero));
		Assert.True(r.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void DroneTurnsToThePlayerAndSmokesOnlyWhereItDoesNotSeeHim()
	{
		frame();
		var drone = GameObject.Find("dron").transform;
		// Smoke has spawned by 1.1 s. Sixteen seconds later the drone faces a point 1 unit above
		// the player, with a dot product above 0.999 (within about 2.6 degrees), and no smoke
		// remains.
		run(1.1f);
		Assert.NotNull(GameObject.Find("dym(Clone)"));
		run(16);
		Assert.True(Vector3.Dot(drone.forward, (player.transform.position + Vector3.up - drone.position).normalized) > 0.999f);
		Assert.Null(GameObject.Find("dym(Clone)"));
		// With the player at x 30, smoke appears within 0.2 s at height 0 with z between 0 and 3.
		// Lifting the drone 1000 units stops new smoke.
		player.transform.position = new Vector3(30, 0, 0);
		run(0.2f);
		var smoke = GameObject.Find("dym(Clone)");
		Assert.InRange(smoke.transform.position.z, 0, 3);
		Assert.Equal(0, smoke.transform.position.y, 2);
		Object.Destroy(smoke);
		drone.position += Vector3.up * 1000;
		run(0.2f);
		Assert.Null(GameObject.Find("dym(Clone)"));
	}
}
