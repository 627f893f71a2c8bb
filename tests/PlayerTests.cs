/*
 * Exercises player movement, jumping, the jetpack, the hook, damage and death, and experience
 * rewards. Input goes through axes(), which sets the on-screen stick. Results are read from the
 * player transform, its Animator parameters, HUD text and PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
	static Vector3 position => player.transform.position;
	static Animator animator => player.GetComponent<Animator>();

	[Fact]
	public void FullStickForwardRunsAtTheMovementSpeed()
	{
		frame();
		// Full forward for one second covers 10 units. biegnie turns off one frame after the stick
		// is released.
		axes(0, 1);
		run(1);
		Assert.Equal(10, position.z, 1);
		Assert.True(animator.GetBool("biegnie"));
		Assert.Contains(GameScene.hud.aSource.oneShots, c => c.name == "walk");
		axes(0, 0);
		frame();
		Assert.False(animator.GetBool("biegnie"));
	}

	[Fact]
	public void SmallForwardOnlyTurnsAndBackIsHalfSpeedOnlyStraight()
	{
		frame();
		// Forward 0.3 with full turn rotates the player without moving him.
		axes(1, 0.3f);
		run(0.5f);
		Assert.Equal(Vector3.zero, position);
		Assert.NotEqual(0, player.transform.eulerAngles.y);
		player.transform.rotation = Quaternion.identity;
		// Straight back runs at half speed, -5 in a second. Adding 0.8 sideways while backing
		// leaves z unchanged.
		axes(0, -1);
		run(1);
		Assert.Equal(-5, position.z, 1);
		axes(0.8f, -1);
		run(1);
		Assert.Equal(-5, position.z, 1);
	}

	[Fact]
	public void JumpLiftsFromTheGroundOnce()
	{
		frame();
		// Two calls in one frame and a third one mid-air all give the same height of 9.5 to 11.5,
		// so only one lift applies.
		player.addJumpFunc();
		player.addJumpFunc();
		run(0.3f);
		Assert.InRange(position.y, 9.5f, 11.5f);
		player.addJumpFunc();
		run(0.3f);
		Assert.InRange(position.y, 9.5f, 11.5f);
	}

	[Fact]
	public void JetpackTakesOneFliesForwardAndLands()
	{
		frame();
		// The button starts flight and spends one charge, shown as x4. A second press ends flight
		// and fuel, and with no saved charges a press does not start it.
		GameScene.buttons.jetpack();
		Assert.True(data.jetpack && data.jetpackFuel);
		Assert.Equal("x4", player.invetory[1].text);
		axes(0.5f, 0.1f);
		run(1);
		Assert.True(position.magnitude > 9 && player.transform.eulerAngles.y > 45);
		Assert.True(animator.GetBool("jetpack"));
		GameScene.buttons.jetpack();
		Assert.False(data.jetpack || data.jetpackFuel);
		PlayerPrefs.SetInt("iloscJetpack", 0);
		GameScene.buttons.jetpack();
		Assert.False(data.jetpack);
	}

	[Fact]
	public void FocusLossZeroesTheStick()
	{
		frame();
		axes(0.5f, 1);
		// Losing focus resets both stick axes to 0 even though the stick was held.
		player.SendMessage("OnApplicationFocus", false);
		Assert.Equal(0, CnControls.CnInputManager.GetAxis("Horizontal"));
		Assert.Equal(0, CnControls.CnInputManager.GetAxis("Vertical"));
	}

	[Fact]
	public void HookPullsTheLastTenUnitsAway()
	{
		frame();
		// A target 100 ahead spends one hook charge (3 to 2). The line shows at once, and within
		// 0.2 s the field of view is 100 and hak is set.
		data.hakPosition = new Vector3(0, 0, 100);
		data.uruchomHak = true;
		frame();
		Assert.Equal(2, PlayerPrefs.GetInt("iloscHak"));
		Assert.Equal("x2", player.iloscHak.text);
		Assert.True(player.hakLineRender.enabled);
		run(0.2f);
		Assert.Equal(100, GameScene.cam.fieldOfView);
		Assert.True(animator.GetBool("hak"));
		run(0.3f);
		float before = position.z;
		frame();
		// Each frame closes 3% of the remaining gap. For example, from z 50 the next frame reads
		// 50 + 50 * 0.03 = 51.5.
		Assert.Equal(before + (100 - before) * 0.03f, position.z, 2);
		// The pull ends 9 to 10 units short of the target, with the field of view back to 60 and
		// the line hidden.
		run(3);
		Assert.False(data.uruchomHak);
		Assert.InRange(position.z, 90, 91);
		Assert.Equal(60, GameScene.cam.fieldOfView);
		Assert.False(player.hakLineRender.enabled);
		Assert.Equal(2, PlayerPrefs.GetInt("iloscHak"));
	}

	[Fact]
	public void HookIsCancelledByDistanceAndByACollision()
	{
		frame();
		// A target 600 away cancels at once and leaves the charge count at 3.
		data.hakPosition = new Vector3(0, 0, 600);
		data.uruchomHak = true;
		frame();
		Assert.False(data.uruchomHak);
		Assert.Equal(3, PlayerPrefs.GetInt("iloscHak"));
		data.hakPosition = new Vector3(0, 0, 100);
		data.uruchomHak = true;
		run(0.5f);
		// A collision mid-pull stops the player where he is and resets the view, line, effect and
		// animation.
		player.SendMessage("OnCollisionEnter", new Collision(GameScene.ground.GetComponent<Collider>(), position));
		float z = position.z;
		run(1);
		Assert.False(data.uruchomHak);
		Assert.Equal(z, position.z);
		Assert.Equal(60, GameScene.cam.fieldOfView);
		Assert.False(player.hakLineRender.enabled || player.hakEffect.isPlaying || animator.GetBool("hak"));
	}

	[Fact]
	public void DamageShowsOnTheHudAndDeathReloadsTheScene()
	{
		// From a saved level of 6, hpGracza(30) leaves 70, a 0.7 fill and one hurt sound. Another
		// 70 ends the game and plays endOfGame.
		PlayerPrefs.SetInt("exp", 0);
		PlayerPrefs.SetInt("lvl", 6);
		frame();
		data.hpGracza(30);
		Assert.Equal("HP70/100", player.hpGracza.text);
		Assert.Equal(0.7f, player.hpGraczaImg.fillAmount, 3);
		Assert.Single(player.GetComponent<AudioSource>().oneShots, player.graczDostalClip);
		data.hpGracza(70);
		Assert.True(data.koniecGry && player.endMission.activeSelf && player.AdBanner.gameObject.activeSelf);
		Assert.Contains(player.endOfGame, player.GetComponent<AudioSource>().oneShots);
		// The player stays put for 9.9 s under full forward stick. By 10.1 s the scene has
		// reloaded with a new player, koniecGry cleared, HP full and level 6 kept.
		data.hpGracza(1);
		var old = player;
		axes(0, 1);
		run(9.9f);
		Assert.Same(old, player);
		Assert.Equal(0, position.z);
		run(0.2f);
		Assert.NotSame(old, player);
		Assert.False(data.koniecGry);
		frame();
		Assert.Equal("HP100/100", player.hpGracza.text);
		Assert.Equal("Level 6", player.level.text);
	}

	[Fact]
	public void ExperienceRaisesTheLevelAndTheRewardPays()
	{
		frame();
		// One call adds 1 to 4 exp. At 99, the next call rolls over to level 2 with exp 0.
		player.aktualnijExp();
		int exp = PlayerPrefs.GetInt("exp");
		Assert.InRange(exp, 1, 4);
		Assert.Equal("EXP " + exp + "/100", player.exp.text);
		PlayerPrefs.SetInt("exp", 99);
		data.rodzajItemu = "hak";
		player.aktualnijExp();
		Assert.Equal("Level 2", player.level.text);
		Assert.Equal("EXP 0/100", player.exp.text);
		Assert.True(player.aSourceLevelUp.isPlaying);
		run(1);
		// A second later the reward offers x10, and dodajNagrode adds it to the last picked kind:
		// iloscHak 3 + 10 = 13.
		Assert.Equal("x10", player.iloscNagrody.text);
		Assert.Equal("anim_levelUp", player.levelUpAnim.state);
		Assert.True(player.infoMineraly.activeSelf);
		player.dodajNagrode();
		Assert.Equal(13, PlayerPrefs.GetInt("iloscHak"));
		Assert.Equal("x13", player.invetory[3].text);
	}

	[Theory]
	[InlineData("rakieta", "iloscRakiet", 110)]
	[InlineData("jetpack", "iloscJetpack", 15)]
	[InlineData("rower", "iloscPrzyjazdu", 13)]
	[InlineData("robot", "iloscRobot", 13)]
	public void RewardPaysTenOfTheKindLastPickedUp(string kind, string key, int count)
	{
		frame();
		data.rodzajItemu = kind;
		player.dodajNagrode();
		Assert.Equal(count, PlayerPrefs.GetInt(key));
	}
}
