/*
 * Shared base for the scene tests. player, rifle and data are read live from GameScene and
 * globalData, and time moves only through run() and frame(). Because this state is static, the
 * assembly attribute turns off parallel runs, and dataGlobal is replaced before GameScene.load().
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts a fresh game: saved data cleared, Random seeded, scene 0 loaded.
public abstract class SceneTest
{
	protected static mainCharacterCtrl player => GameScene.player;
	protected static strzelanieZkarabinu rifle => GameScene.rifle;
	protected static globalData data => globalData.dataGlobal;

	protected SceneTest()
	{
		PlayerPrefs.DeleteAll();
		Random.InitState(1);
		Screen.SetResolution(1920, 1080, false);
		globalData.dataGlobal = new globalData();
		GameScene.load();
	}

	protected static void run(float seconds) => Engine.Run(seconds);
	protected static void frame() => Engine.Frame();
	protected static void axes(float h, float v)
	{
		GameScene.stick.HorizintalAxis.Value = h;
		GameScene.stick.VerticalAxis.Value = v;
	}
}
