/*
 * Covers pickups, the item spawner, the drag-and-drop inventory item, and reward and ad
 * components. pickup() looks up a kind's index in GameScene.pickupNames and instantiates the
 * prefab at that index in GameScene.pickups, so the two arrays must line up. take() then sends the
 * player's collider as a trigger enter, which runs the collection path without physics. Results
 * are read from PlayerPrefs keys, HUD text and the counters in globalData.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ItemTests : SceneTest
{
	static GameObject pickup(string name)
	{
		// Pickups spawn at (5, 0, 5), and one frame passes so their start-up code runs before
		// anything touches them.
		var p = Object.Instantiate(GameScene.pickups[System.Array.IndexOf(GameScene.pickupNames, name)], new Vector3(5, 0, 5), Quaternion.identity);
		frame();
		return p;
	}

	static GameObject take(string name)
	{
		var p = pickup(name);
		p.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		return p;
	}

	[Fact]
	public void AmmoForAnotherWeaponGoesToItsSavedReserve()
	{
		frame();
		// Setting liczbaItemow to 5 makes the decrement on removal visible, 5 to 4.
		data.liczbaItemow = 5;
		PlayerPrefs.SetInt("ammo_b_1", 40);
		// The bazooka is held, so uzi ammo goes to the saved reserve ammo_b_1 (40 + 32 = 72). The
		// magazine key reads 32 and the bazooka HUD is unchanged.
		var p = take("uzi");
		Assert.Equal(72, PlayerPrefs.GetInt("ammo_b_1"));
		Assert.Equal(32, PlayerPrefs.GetInt("ammo_a_1"));
		Assert.Equal("1 / 50", rifle.ammoCountTxt.text);
		Assert.True(player.infoMineraly.activeSelf);
		Assert.Equal("x32", player.iloscItemu.text);
		Assert.Same(player.imgItemu[0], player.rodzajItemu.sprite);
		// On pickup both children hide, the sound plays and bc is disabled. A second later the
		// info panel is closed and the object is destroyed.
		Assert.False(p.transform.GetChild(0).gameObject.activeSelf || p.transform.GetChild(1).gameObject.activeSelf);
		Assert.True(p.GetComponent<AudioSource>().isPlaying);
		Assert.False(p.GetComponent<zabierzObiekt>().bc.enabled);
		run(1);
		Assert.False(player.infoMineraly.activeSelf);
		Assert.True(p == null);
		Assert.Equal(4, data.liczbaItemow);
		// A second pickup puts the reserve at 96, not 72 + 32 = 104.
		take("uzi");
		Assert.Equal(96, PlayerPrefs.GetInt("ammo_b_1"));
	}

	[Fact]
	public void AmmoForTheHeldWeaponShowsAtOnceAndFillsAnEmptyMagazine()
	{
		frame();
		rifle.setWeapon(1);
		// With UZI held and a reserve of 10, a pickup shows 32 / 42 at once (10 + 32).
		rifle.ammo2 = 10;
		take("uzi");
		Assert.Equal("32 / 42", rifle.ammoCountTxt.text);
		// With an empty magazine, the next pickup makes the reserve 74. The reload then takes 32,
		// so after two seconds the HUD again reads 32 / 42.
		rifle.ammo = 0;
		take("uzi");
		run(2);
		Assert.Equal("32 / 42", rifle.ammoCountTxt.text);
	}

	[Fact]
	public void HealthPickupRestoresFullHealth()
	{
		frame();
		// hpGracza(60) deals 60 damage, leaving 40, and the pickup restores 100.
		data.hpGracza(60);
		take("hp");
		Assert.Equal(100, PlayerPrefs.GetInt("hpGracza"));
		Assert.Equal(1f, player.hpGraczaImg.fillAmount);
		Assert.Equal("HP 100/100", player.hpGracza.text);
		Assert.Same(player.imgItemu[5], player.rodzajItemu.sprite);
	}

	[Fact]
	public void CasesCountUpAndTheFifthAndTenthUnlockWeapons()
	{
		frame();
		var counter = casesCtrl.getInstance;
		// Each case raises casesCount and saves a case_N key. The counter scales to 1.2 and is
		// back at 1 after 0.3 s.
		var c = take("case");
		Assert.Equal(1, PlayerPrefs.GetInt("casesCount"));
		Assert.True(PlayerPrefs.HasKey("case_0"));
		Assert.Equal("x1", counter.casesCount.text);
		Assert.Same(player.imgItemu[10], player.rodzajItemu.sprite);
		Assert.Equal(1.2f, counter.transform.localScale.x, 3);
		run(0.3f);
		Assert.Equal(1f, counter.transform.localScale.x, 3);
		Assert.True(c == null);
		// Four cases keep weapon slot 0 locked. The fifth unlocks it, makes odblokuj0 interactable
		// and opens the unlock dialog. Five more, ten in all, unlock slot 1 but not slot 2.
		for (int i = 0; i < 3; i++) take("case");
		Assert.True(player.lockedWeapons[0] != null);
		take("case");
		frame();
		Assert.True(player.lockedWeapons[0] == null);
		Assert.True(GameObject.Find("odblokuj0").GetComponent<Button>().interactable);
		Assert.True(player.infoUnlocked.activeSelf);
		for (int i = 0; i < 5; i++) take("case");
		frame();
		Assert.True(player.lockedWeapons[1] == null);
		Assert.True(player.lockedWeapons[2] != null);
	}

	[Fact]
	public void SpawnerFillsFreePointsFromOneSecondWithUnlockedKinds()
	{
		var points = GameScene.spawner.transform;
		// Nothing spawns in the first 0.9 s. By 3.9 s each filled point among the first ten
		// children holds one item, the count equals liczbaItemow, and at level 1 only the hp and
		// rakieta tags appear.
		run(0.9f);
		Assert.Equal(0, data.liczbaItemow);
		run(3);
		var kinds = Enumerable.Range(0, 10).Select(i => points.GetChild(i)).Where(p => p.childCount > 0).Select(p => p.GetChild(0).tag).ToArray();
		Assert.Equal(kinds.Length, data.liczbaItemow);
		Assert.InRange(kinds.Length, 1, 10);
		Assert.All(kinds, k => Assert.Contains(k, new[] { "hp", "rakieta" }));
		// The item at the first filled point faces the camera.
		var near = points.GetChild(System.Array.FindIndex(Enumerable.Range(0, 10).ToArray(), i => points.GetChild(i).childCount > 0)).GetChild(0);
		Assert.True(Vector3.Dot(near.forward, (GameScene.cam.transform.position - near.position).normalized) > 0.999f);
	}

	[Fact]
	public void SpawnerHonoursItsCapAndItsKeys()
	{
		// With four power-ups and the grenade, mk4 and uzi keys set, twenty rounds must show nine
		// distinct tags. liczbaItemow at 50 blocks spawning altogether.
		PlayerPrefs.SetInt("exp", 0);
		PlayerPrefs.SetInt("powerUps", 4);
		foreach (var key in new[] { "grenade", "mk4", "uzi" }) PlayerPrefs.SetInt(key, 1);
		data.liczbaItemow = 50;
		run(2);
		Assert.Equal(50, data.liczbaItemow);
		data.liczbaItemow = 0;
		var seen = new System.Collections.Generic.HashSet<string>();
		for (int round = 0; round < 20; round++)
		{
			run(1);
			foreach (Transform p in Enumerable.Range(0, 10).Select(i => GameScene.spawner.transform.GetChild(i)))
				if (p.childCount > 0)
				{
					seen.Add(p.GetChild(0).tag);
					// Items are destroyed every round so their points free up for new spawns.
					Object.Destroy(p.GetChild(0).gameObject);
				}
			frame();
		}
		Assert.Equal(9, seen.Count);
	}

	[Fact]
	public void FarPickupsGoAfterTheSharedTimer()
	{
		run(3);
		int count = data.liczbaItemow;
		player.transform.position = new Vector3(500, 0, 0);
		// CancelInvoke stops new spawns, so the count can only fall. With the player 500 units
		// away, one pickup goes after 10 / count seconds. For example, with 5 items it is still
		// there at 1.9 s and gone by 2.1 s.
		GameScene.spawner.GetComponent<tworzenieItemow>().CancelInvoke();
		run(10f / count - 0.1f);
		Assert.Equal(count, data.liczbaItemow);
		run(0.2f);
		Assert.Equal(count - 1, data.liczbaItemow);
	}

	[Fact]
	public void InventoryItemShowsItsCountAndGoesBackAfterADrag()
	{
		// A saved drewno of 3 shows the badge with the text 3.
		PlayerPrefs.SetInt("drewno", 3);
		var item = GameScene.item;
		var slot = item.transform.parent;
		var badge = item.transform.GetChild(0);
		frame();
		Assert.True(badge.gameObject.activeSelf);
		Assert.Equal("3", badge.GetChild(0).GetComponent<Text>().text);
		var drag = item.GetComponent<dragItem>();
		var e = new PointerEventData();
		// Beginning a drag reparents the item to Canvas and stops it blocking raycasts. Dragging
		// follows Input.mousePosition, and ending the drag returns the item to its slot at local
		// zero.
		drag.OnBeginDrag(e);
		Assert.Equal("Canvas", item.transform.parent.name);
		Assert.False(item.GetComponent<CanvasGroup>().blocksRaycasts);
		Input.mousePosition = new Vector3(300, 200);
		drag.OnDrag(e);
		Assert.Equal(Input.mousePosition, item.transform.position);
		drag.OnEndDrag(e);
		Assert.Same(slot, item.transform.parent);
		Assert.Equal(Vector3.zero, item.transform.localPosition);
		Assert.True(item.GetComponent<CanvasGroup>().blocksRaycasts);
		// activateCount adds one, 3 to 4. Four subtractValue calls reach 0 while the key remains,
		// and one more deletes the key and hides the badge.
		drag.activateCount();
		Assert.Equal(4, PlayerPrefs.GetInt("drewno"));
		for (int i = 0; i < 4; i++) drag.subtractValue();
		Assert.Equal("0", badge.GetChild(0).GetComponent<Text>().text);
		Assert.True(PlayerPrefs.HasKey("drewno"));
		drag.subtractValue();
		Assert.False(PlayerPrefs.HasKey("drewno") || badge.gameObject.activeSelf);
	}

	[Fact]
	public void RewardVideoPaysTenRocketsASecondLater()
	{
		frame();
		var ad = GameObject.Find("reklamaVideo");
		// wlaczVideoAd hides the ad object. The reward lands between 0.9 and 1.1 s later and
		// raises iloscRakiet from 100 to 110.
		ad.GetComponent<videoAd>().wlaczVideoAd();
		Assert.False(ad.activeSelf);
		run(0.9f);
		Assert.Equal(100, PlayerPrefs.GetInt("iloscRakiet"));
		run(0.2f);
		Assert.Equal(110, PlayerPrefs.GetInt("iloscRakiet"));
		Assert.Equal("x10", player.iloscItemu.text);
		Assert.True(player.infoMineraly.activeSelf);
	}

	[Fact]
	public void AdCanvasWaitsForTheAdSystem()
	{
		// The canvas stays disabled until an IAS_Manager exists, and it is enabled one frame after
		// one is added.
		var canvas = GameScene.adCanvas.GetComponent<IAS_HandlerCanvas>();
		run(1);
		Assert.False(canvas.enabled);
		new GameObject("ads").AddComponent<IAS_Manager>();
		frame();
		Assert.True(canvas.enabled);
	}
}
