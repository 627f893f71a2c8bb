/*
 * Checks the state a new game starts in, and how saved lvl, exp and unlock keys read at load
 * decide which weapon and power-up slots open.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void FirstLaunchFillsTheHudAndTheStreets()
	{
		frame();
		Assert.Equal("Level 1", player.level.text);
		Assert.Equal("EXP 0/100", player.exp.text);
		Assert.Equal("HP100/100", player.hpGracza.text);
		Assert.Equal(1f, player.hpGraczaImg.fillAmount);
		// Inventory slot 2 shows empty text. The bazooka (3) is held at 1 / 50, and every weapon
		// slot starts locked.
		Assert.Equal(new[] { "x3", "x5", "", "x3", "x3" }, player.invetory.Select(t => t.text));
		Assert.Equal(3, rifle.bron);
		Assert.Equal("1 / 50", rifle.ammoCountTxt.text);
		Assert.Equal(50, TrafficLaneManager.Instance.TotalAIVehicles);
		Assert.Equal(2, data.p_ulica.Count);
		Assert.Same(player.bronie[1], data.bronDoWlaczenia);
		Assert.All(player.lockedWeapons, l => Assert.True(l != null));
	}

	[Fact]
	public void CiviliansComeEveryThreeSecondsWithinRangeUpToSix()
	{
		// The first civilian appears within 0.6 s, 30 to 120 units from the player. Another
		// follows every three seconds, stopping at six.
		run(0.6f);
		Assert.Equal(1, data.liczbaCywili);
		var first = GameObject.Find("cywil(Clone)").transform.position;
		Assert.InRange(Vector3.Distance(first, player.transform.position), 30, 120);
		run(3);
		Assert.Equal(2, data.liczbaCywili);
		run(20);
		Assert.Equal(6, data.liczbaCywili);
	}

	[Theory]
	[InlineData(4, 1, 0)]
	[InlineData(12, 2, 2)]
	[InlineData(17, 3, 3)]
	[InlineData(25, 4, 4)]
	public void LevelsUnlockWeaponsAndPowerUps(int level, int weapons, int powerUps)
	{
		// exp is 0 at the given level. For example, level 12 opens weapon slots 0 and 1 and
		// power-ups 0 and 1, while level 4 opens only weapon slot 0.
		PlayerPrefs.SetInt("exp", 0);
		PlayerPrefs.SetInt("lvl", level);
		frame();
		for (int i = 0; i < 5; i++)
		{
			bool open = i < weapons;
			Assert.Equal(open, player.lockedWeapons[i] == null);
			Assert.Equal(open, GameObject.Find("odblokuj" + i).GetComponent<Button>().interactable);
		}
		for (int i = 0; i < 4; i++) Assert.Equal(i < powerUps, player.lockedPowerUps[i] == null);
	}

	[Fact]
	public void AnyUnlockAllKeyOpensEveryWeaponAndSavedProgressStays()
	{
		PlayerPrefs.SetInt("exp", 40);
		PlayerPrefs.SetInt("lvl", 3);
		PlayerPrefs.SetInt("iloscHak", 7);
		// unlockAllWeapons opens every slot even when saved as 0, and the other saved keys load
		// unchanged.
		PlayerPrefs.SetInt("unlockAllWeapons", 0);
		frame();
		Assert.All(player.lockedWeapons, l => Assert.True(l == null));
		Assert.Equal("EXP 40/100", player.exp.text);
		Assert.Equal("x7", player.invetory[3].text);
		Assert.Equal("32 / 96", SetAndRead(1));
	}

	static string SetAndRead(int weapon)
	{
		rifle.setWeapon(weapon);
		return rifle.ammoCountTxt.text;
	}
}
