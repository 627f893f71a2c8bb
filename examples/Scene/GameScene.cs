// The engine's part: registers the assets, builds the game scene in code with the objects, tags
// and Inspector references the scripts expect, and registers it as scene 0. Art is blank.
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the built objects in static fields so other code, such as Program, can reach them after
/// load; assets and build fill them in.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Kept in step by index with pickupAmounts and pickups, so entry i of each belongs to one
	/// item. The order matters elsewhere too: the mech gets the first five, and the placed case
	/// uses index 6.
	/// </summary>
	public static readonly string[] pickupNames = { "pistolet", "uzi", "mk4", "rakieta", "grenade", "hp", "case", "jetpack", "rower", "hak", "robot" };
	static readonly int[] pickupAmounts = { 27, 32, 30, 5, 5, 100, 1, 1, 1, 1, 1 };
	public static GameObject car, mechPrefab, rocket, grenade, smoke, wreck, proxy;
	public static GameObject[] pickups;

	public static mainCharacterCtrl player;
	public static vehicleController vehicles;
	public static strzelanieZkarabinu rifle;
	public static SimpleJoystick stick;
	public static Camera cam, builderCam;
	public static mechCtrl mech;
	public static mojRobot robot;
	public static GameObject bike, ground, spawner, item, shop, lobby, adCanvas, water;
	public static builderHUD hud;
	public static ibotonCtrl buttons;
	public static DragHandeler icon;
	public static GameObject[] cells;
	/// <summary>
	/// Guards the one-time setup in load, so assets are created and build is registered once,
	/// however often load is called.
	/// </summary>
	static bool registered;

	// Loads scene 0 afresh, registering the assets and the builder the first time.
	public static void load()
	{
		if (!registered)
		{
			// assets must run before build, because build reads car, rocket, grenade, smoke,
			// wreck, mechPrefab and pickups.
			assets();
			Engine.scene(0, build);
			registered = true;
		}
		// Runs on every call, so a second load reloads scene 0 even though setup is skipped.
		SceneManager.LoadScene(0);
	}

	/// <summary>
	/// SetParent with worldPositionStays false keeps the given numbers as local coordinates. With a
	/// null parent they are world coordinates, as for the ground at y -0.5.
	/// </summary>
	static GameObject obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject prefab(string name, string tag = "Untagged") => Engine.asset(new GameObject(name) { tag = tag });
	/// <summary>
	/// Deactivates the object and hands the same object back, so creating and hiding fit in one
	/// expression.
	/// </summary>
	static GameObject hidden(GameObject g) { g.SetActive(false); return g; }
	static AudioClip clip(string name) => new AudioClip { name = name };
	static Text text(string name, Transform parent) => obj(name, parent).AddComponent<Text>();
	static ParticleSystem particles(string name, Transform parent, float y = 0) => obj(name, parent, 0, y).AddComponent<ParticleSystem>();
	// The gun's particle hits reach strzelanieZkarabinu.OnParticleCollision.
	static strzelanieZkarabinu gunHits(GameObject gun)
	{
		var s = gun.AddComponent<strzelanieZkarabinu>();
		s.source = gun.AddComponent<AudioSource>();
		s.source.clip = clip("trafienie");
		return s;
	}
	/// <summary>
	/// Calls make with 0 to n-1 in order and builds the array at once. For example, many(3, ...)
	/// creates three objects immediately with indexes 0, 1 and 2.
	/// </summary>
	static T[] many<T>(int n, System.Func<int, T> make) => Enumerable.Range(0, n).Select(make).ToArray();

	static void assets()
	{
		car = prefab("auto", "auto");
		car.AddComponent<samochod_ctrl>();
		// The Rigidbody is kinematic, so physics does not move the car; samochod_ctrl moves it by
		// Translate instead.
		car.AddComponent<Rigidbody>().isKinematic = true;
		car.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
		obj("model", car.transform);
		obj("karoseria", car.transform).AddComponent<MeshRenderer>();

		wreck = prefab("wrakRobota");
		Engine.resource("wrakRobota", wreck);
		smoke = prefab("dym");
		smoke.AddComponent<znisz>();
		GameObject boom = prefab("wybuch");
		// Only this copy of znisz gets czasDoZniszczenia 1; the smoke keeps whatever default znisz
		// has.
		boom.AddComponent<znisz>().czasDoZniszczenia = 1;
		// The rocket and the grenade share the one explosion prefab.
		rocket = projectile("rakieta", boom);
		grenade = projectile("grenade", boom);

		pickups = many(pickupNames.Length, i =>
		{
			// Each pickup prefab is tagged with its own name.
			GameObject p = prefab(pickupNames[i], pickupNames[i]);
			var z = p.AddComponent<zabierzObiekt>();
			z.aSource = p.AddComponent<AudioSource>();
			z.bc = p.AddComponent<BoxCollider>();
			z.bc.isTrigger = true;
			// The amount has the same index as the name, so i = 0 gives pistolet 27 and i = 5
			// gives hp 100.
			z.ileDodacJednostek = pickupAmounts[i];
			obj("otoczka", p.transform);
			obj("obiekt", p.transform);
			// Only the case prefab carries idOfCase, and the case placed in build depends on that.
			if (pickupNames[i] == "case") p.AddComponent<idOfCase>();
			return p;
		});

		mechPrefab = prefab("mech", "mech");
		var m = mechPrefab.AddComponent<mechCtrl>();
		var nma = mechPrefab.AddComponent<NavMeshAgent>();
		nma.speed = 10;
		nma.stoppingDistance = 5;
		// A large trigger sphere of radius 25, separate from the body box collider, which starts
		// disabled.
		var trigger = mechPrefab.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = 25;
		m.bc = mechPrefab.AddComponent<BoxCollider>();
		m.bc.center = new Vector3(0, 2, 0);
		m.bc.size = new Vector3(2, 4, 2);
		m.bc.enabled = false;
		m.anim = mechPrefab.AddComponent<Animator>();
		m.anim.enabled = false;
		m.aSource = mechPrefab.AddComponent<AudioSource>();
		// The three clips are in this index order: alarm, strzaly, wybuch.
		m.aClips = new[] { clip("alarm"), clip("strzaly"), clip("wybuch") };
		hidden(obj("model", mechPrefab.transform));
		m.pktWystrzalu = obj("pktWystrzalu", mechPrefab.transform, 0, 2, 1).transform;
		m.ps = m.pktWystrzalu.gameObject.AddComponent<ParticleSystem>();
		gunHits(m.pktWystrzalu.gameObject);
		m.ps2 = particles("iskry", mechPrefab.transform, 2);
		// Take(5) gives pistolet, uzi, mk4, rakieta and grenade, the first five entries of
		// pickupNames.
		m.naboje = pickups.Take(5).ToArray();
		m.wrakRobota = wreck;
		// globalData.dodajMecha calls Resources.Load with "mech", the name given here.
		Engine.resource("mech", mechPrefab);

		// The building proxy: its footprint is two cells wide.
		proxy = prefab("dom");
		proxy.AddComponent<BoxCollider>().enabled = false;
		proxy.AddComponent<gridRays>().enabled = false;
		// Child a sits at x 0 and b at x 5, one cell width apart. gridRays casts down from each
		// child, so the proxy can be built only where both rays meet grid_on cells.
		obj("a", proxy.transform);
		obj("b", proxy.transform, 5);
		Engine.resource("environment/dom", proxy);
	}

	static GameObject projectile(string tag, GameObject boom)
	{
		GameObject p = prefab(tag, tag);
		p.AddComponent<Rigidbody>();
		p.AddComponent<MeshRenderer>();
		// doCelu receives the explosion prefab through wrakGameObj.
		p.AddComponent<doCelu>().wrakGameObj = boom;
		return p;
	}

	static void build()
	{
		ground = obj("ziemia", null, 0, -0.5f);
		// A box 1 unit tall centred at y -0.5 has its top face at y 0, where the objects placed at
		// height 0 stand.
		ground.AddComponent<BoxCollider>().size = new Vector3(2000, 1, 2000);
		// A plain object named Canvas; the UI pieces below become its children.
		Transform ui = obj("Canvas").transform;

		// The player, his weapons and his HUD.
		GameObject p = obj("gracz", null, 0, 0, 0, "Player");
		// With the default height of 2, a centre at y 1 puts the bottom of the capsule at the
		// player's feet.
		p.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		var anim = p.AddComponent<Animator>();
		p.AddComponent<AudioSource>();
		GameObject model = obj("model", p.transform);
		obj("nogi", model.transform);
		obj("tulow", model.transform, 0, 1);
		obj("glowa", model.transform, 0, 1.8f);
		// The camera target sits 5 up and 10 behind the player, the same offset the main camera
		// starts at.
		Transform camTarget = obj("celKamery", p.transform, 0, 5, -10).transform;
		player = p.AddComponent<mainCharacterCtrl>();
		vehicles = p.AddComponent<vehicleController>();

		GameObject gun = obj("bron", p.transform, 0, 1.5f, 0.5f);
		rifle = gunHits(gun);
		rifle.mainChar = p.transform;
		// Eight hidden weapon slots, each with lufa and blysk particles. player.bronie later
		// shares this same array, so both scripts see the same objects.
		rifle.weapons = many(8, i =>
		{
			GameObject w = obj("bron" + i, gun.transform);
			particles("lufa", w.transform);
			particles("blysk", w.transform);
			return hidden(w);
		});
		rifle.ammoCountTxt = text("amunicja", ui);
		rifle.reloadingObj = hidden(obj("przeladowanie", ui));
		rifle.reloadingObj.AddComponent<Animator>();
		// Eight clips, strzal0 to strzal7, one for each weapon slot index.
		rifle.gunSounds = many(8, i => clip("strzal" + i));
		rifle.rakieta = rocket;
		rifle.grenade = grenade;

		player._speedMovement = 10;
		player.rotateSpeed = 100;
		player.auto_target = p.transform;
		player.bronie = rifle.weapons;
		player.RifleShooting = rifle;
		player.level = text("poziom", ui);
		player.exp = text("doswiadczenie", ui);
		player.score = text("wynik", ui);
		player.auta = new[] { car };
		player.cywile = new[] { prefab("cywil") };
		player.invetory = many(5, i => text("ekwipunek" + i, ui));
		// iloscHak is the same Text object as invetory[3], not a separate label.
		player.iloscHak = player.invetory[3];
		player.infoMineraly = hidden(obj("info", ui));
		player.rodzajItemu = obj("rodzaj", player.infoMineraly.transform).AddComponent<Image>();
		player.iloscItemu = text("ilosc", player.infoMineraly.transform);
		// Eleven sprites, the same count as pickupNames.
		player.imgItemu = many(11, i => new Sprite { name = "przedmiot" + i });
		player.levelUpAnim = obj("nagroda", ui).AddComponent<Animator>();
		player.nagrodyImg = obj("nagrodaImg", player.levelUpAnim.transform).AddComponent<Image>();
		player.iloscNagrody = text("nagrodaIlosc", player.levelUpAnim.transform);
		player.aSourceLevelUp = player.levelUpAnim.gameObject.AddComponent<AudioSource>();
		player.endOfGame = clip("koniec");
		player.graczDostalClip = clip("dostal");
		player.hpGracza = text("hp", ui);
		player.hpGraczaImg = obj("hpPasek", ui).AddComponent<Image>();
		player.hakEffect = particles("hakEfekt", p.transform);
		player.hakAudio = clip("hak");
		player.hakLineRender = obj("lina", p.transform).AddComponent<LineRenderer>();
		player.hakLineRender.enabled = false;
		// The banner is created with RectTransform in the constructor so that the cast below
		// succeeds; obj would give a plain Transform and the cast would throw.
		var banner = new GameObject("baner", typeof(RectTransform));
		banner.transform.SetParent(ui);
		player.AdBanner = (RectTransform)hidden(banner).transform;
		player.comeIn = hidden(obj("wsiadz", ui));
		player.celownik = obj("celownik", ui).AddComponent<celownik>().transform;
		player.endMission = hidden(obj("koniecMisji", ui));
		// Each lock, klodka, is a child of a Button. casesCtrl.unlockWeapon later enables that
		// parent Button and destroys the lock, so the lock must stay a direct child.
		player.lockedPowerUps = many(4, i => obj("klodka", obj("powerUp" + i, ui).AddComponent<Button>().transform));
		player.lockedWeapons = many(5, i => obj("klodka", obj("odblokuj" + i, ui).AddComponent<Button>().transform));
		// All nine parent buttons, four for power-ups and five for weapons, start
		// non-interactable.
		foreach (var l in player.lockedPowerUps.Concat(player.lockedWeapons)) l.transform.parent.GetComponent<Button>().interactable = false;
		player.infoUnlocked = hidden(obj("odblokowano", ui));
		GameObject window = obj("okno", player.infoUnlocked.transform);
		text("tytul", obj("naglowek", window.transform).transform);
		obj("ikona", window.transform);
		text("nazwa", window.transform);
		// SimpleJoystick creates and registers its axes when it is enabled; Program drives
		// VerticalAxis.Value.
		stick = obj("joystick", ui).AddComponent<SimpleJoystick>();
		player.joyStick = stick.gameObject;
		player.carAudio = hidden(obj("dzwiekAuta", p.transform));
		player.noAdsImg = obj("bezReklam", ui).AddComponent<Image>();

		GameObject gameCtrl = obj("gameCtrl", null, 0, 0, 0, "gameCtrl");
		hud = gameCtrl.AddComponent<builderHUD>();
		hud.aSource = gameCtrl.AddComponent<AudioSource>();
		// builderHUD plays a clip by finding one with a matching name, so these names are what its
		// calls look up, such as "walk" for walkAudioFunc.
		hud.aClips = new[] { "walk", "spring", "changeItemPos", "builded", "bicycleBreak", "peopleScream" }.Select(clip).ToArray();
		hud.punktacjaImgs = many(9, i => new Sprite { name = "punkty" + i });
		buttons = gameCtrl.AddComponent<ibotonCtrl>();
		// ibotonCtrl.sprawdzKomendy shows these three buttons only while the player is not on a
		// vehicle.
		buttons.komendy = new[] { obj("skok", ui), obj("hakBtn", ui), obj("jetpackBtn", ui) };

		// Tagged MainCamera so that Camera.main finds it; the builder camera below has no tag and
		// is not main.
		GameObject c = obj("kamera", null, 0, 5, -10, "MainCamera");
		cam = c.AddComponent<Camera>();
		c.AddComponent<SmoothFollow2>().target = camTarget;
		c.AddComponent<przybizKamere>().camTarget = camTarget;

		vehicles.vehicleSpeed = 500;
		vehicles.characterAnim = anim;
		vehicles.bikeBrake = clip("hamulec");
		vehicles.bHUD = hud;
		vehicles.stop_btn = hidden(obj("stop", ui));
		vehicles.gaz_btn = hidden(obj("gaz", ui));
		vehicles.hit_btn = obj("uderz", ui);
		// The same hidden object as player.comeIn.
		vehicles.come_in = player.comeIn;
		vehicles.iBooton = buttons;
		vehicles.UIdata = many(4, i => obj("ui" + i, ui));
		vehicles.mCh = player;

		// Traffic lanes far to the side, street and civilian spawn points around the player.
		var traffic = obj("ruch").AddComponent<TrafficLaneManager>();
		GameObject map = obj("mapa", null, 300);
		// Ten lane start points along z at 0, 20 and so on up to 180, under a map 300 units to the
		// side. TrafficLaneManager spawns cars at a child of the active map.
		for (int i = 0; i < 10; i++) obj("pas" + i, map.transform, 0, 0, i * 20);
		traffic.Maps = new[] { map.transform };
		traffic.Vehicles = new[] { car };
		// Only the parent carries the tag; obj leaves the children u0 and u1 Untagged.
		GameObject streets = obj("ulice", null, 0, 0, 0, "p_ulica");
		obj("u0", streets.transform, -60, 0, -60);
		obj("u1", streets.transform, 60, 0, -60);
		GameObject civilians = obj("cywile", null, 0, 0, 0, "p_cywile");
		obj("c0", civilians.transform, -50);
		obj("c1", civilians.transform, 0, 0, -50);
		obj("c2", civilians.transform, 10, 0, 10);
		obj("c3", civilians.transform, 200);

		// Combat: a walker behind the player, the allied robot and the drone.
		mech = Object.Instantiate(mechPrefab, new Vector3(0, 0, -40), Quaternion.identity).GetComponent<mechCtrl>();
		GameObject r = obj("robot", null, 10, 0, 0, "robotGracza");
		robot = r.AddComponent<mojRobot>();
		robot.nma = r.AddComponent<NavMeshAgent>();
		robot.nma.speed = 10;
		robot.mojAnim = r.AddComponent<Animator>();
		GameObject rm = obj("model", r.transform);
		for (int i = 0; i < 3; i++) obj("czesc" + i, rm.transform, 0, i);
		robot.pktWystrzalu = particles("lufa", r.transform, 2).transform;
		gunHits(robot.pktWystrzalu.gameObject);
		robot.ps2 = particles("blysk", r.transform, 2);
		robot.rakieta = rocket;
		robot.wrak = wreck;
		var rb = r.AddComponent<BoxCollider>();
		rb.center = new Vector3(0, 2, 0);
		rb.size = new Vector3(2, 4, 2);
		r.AddComponent<mojRobotCtrl>().audioS = r.AddComponent<AudioSource>();
		obj("dron", null, 0, 20, -20).AddComponent<dronCtrl>().SmokePrefab = smoke;

		// The bike: meshes, body, wheel colliders and effects, the rider becomes its fifth child.
		bike = obj("rower", null, -10, 0, 10, "vehicle_two_wheels");
		GameObject meshes = obj("meshes", bike.transform);
		GameObject steer = obj("steer_mesh", meshes.transform, 0, 1.5f, 1);
		obj("front_wheel_mesh", steer.transform);
		obj("back_wheel_mesh", meshes.transform, 0, 0.5f, -1);
		obj("rama", bike.transform).AddComponent<MeshRenderer>();
		GameObject wheels = obj("colliders", bike.transform);
		obj("front", wheels.transform, 0, 0.5f, 1).AddComponent<WheelCollider>();
		obj("back", wheels.transform, 0, 0.5f, -1).AddComponent<WheelCollider>();
		GameObject effects = obj("effects", bike.transform);
		obj("redLight", effects.transform).AddComponent<Light>().enabled = false;
		hidden(particles("brakeEffect", effects.transform).gameObject);
		hidden(particles("brakeEffect_sand", effects.transform).gameObject);
		bike.AddComponent<AudioSource>();
		// The Rigidbody is kinematic, like the car's, so physics does not move the bike.
		bike.AddComponent<Rigidbody>().isKinematic = true;
		bike.AddComponent<NavMeshAgent>();

		// Items: the cases counter and a case, the pickup spawner, an inventory item, the video
		// reward and the ad canvas.
		GameObject cases = obj("skrzynki", ui);
		cases.AddComponent<casesCtrl>().casesCount = cases.AddComponent<Text>();
		// pickups[6] is case, the only prefab with idOfCase, so GetComponent finds it. Any other
		// index would give null, and the assignment would throw.
		Object.Instantiate(pickups[6], new Vector3(20, 0, 20), Quaternion.identity).GetComponent<idOfCase>().ID = 7;
		spawner = obj("przedmioty", null, -50);
		// Ten spawn points with z from -40 to 50 in steps of 10, under a spawner at x -50.
		for (int i = 0; i < 10; i++) obj("punkt" + i, spawner.transform, 0, 0, i * 10 - 40);
		string[] spawned = { "grenade", "robot", "jetpack", "mk4", "pistolet", "hp", "hak", "rower", "uzi", "rakieta" };
		// Each name is looked up in pickupNames; a name missing from it gives -1, and the indexing
		// throws. case is not in this list.
		spawner.AddComponent<tworzenieItemow>().items = spawned.Select(n => pickups[System.Array.IndexOf(pickupNames, n)]).ToArray();
		item = obj("drewno", obj("slot", ui).transform, 0, 0, 0, "drewno");
		item.AddComponent<CanvasGroup>();
		item.AddComponent<dragItem>();
		text("liczba", hidden(obj("licznik", item.transform)).transform);
		obj("reklamaVideo", ui).AddComponent<videoAd>().mCh = player;
		adCanvas = obj("reklamy", ui);
		adCanvas.AddComponent<IAS_HandlerCanvas>().enabled = false;
		adCanvas.AddComponent<waitForIABMenager>();

		// The builder: a camera looking down on three grid cells, the icon, a build zone.
		builderCam = obj("kameraBudowy", null, 0, 50, 500).AddComponent<Camera>();
		// Euler 90 on X turns the forward axis from +z to -y, so the camera, 50 units up, looks
		// straight down at the cells.
		builderCam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cells = many(3, i =>
		{
			// Cells sit at x -5, 0 and 5 and are 5 units wide, so they touch edge to edge. The
			// grid_on tag is what gridRays accepts.
			GameObject cell = obj("pole" + i, null, i * 5 - 5, 0.1f, 500, "grid_on");
			cell.AddComponent<BoxCollider>().size = new Vector3(5, 0.2f, 5);
			cell.AddComponent<MeshRenderer>();
			return cell;
		});
		// The icon is tagged dom and works through the builder camera.
		icon = obj("ikonaDom", ui, 0, 0, 0, "dom").AddComponent<DragHandeler>();
		icon.cameraS = builderCam;
		GameObject zone = obj("strefaBudowy", null, 0, 0, 520);
		zone.AddComponent<BoxCollider>().isTrigger = true;
		zone.AddComponent<objBuildTrigger>();
		obj("siatka", ui).AddComponent<onDragRebuildGrid>();

		// The shop, the lobby and the small behaviours.
		shop = hidden(obj("sklep", ui));
		var z = shop.AddComponent<zakupy>();
		z.joystick = stick.gameObject;
		z.GooglePlay = true;
		lobby = obj("lobby", ui);
		var multi = obj("panel", lobby.transform).AddComponent<zacznijLaczycMulti>();
		multi.nick = obj("nick", multi.transform).AddComponent<InputField>();
		multi.connection = hidden(obj("polaczenie", ui));
		water = obj("woda", null, 0, 0, -100);
		water.AddComponent<MeshRenderer>();
		water.AddComponent<WaterFlow>();
		obj("fps").AddComponent<targetFrameRate>();
		obj("sklepLink", ui).AddComponent<www>();
		obj("punkty(Clone)", ui).AddComponent<znisz>();
		obj("odlamek").AddComponent<znisz>().czasDoZniszczenia = 2;
	}
}
