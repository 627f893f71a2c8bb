using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BuilderTests : SceneTest
{
	static readonly PointerEventData pointer = new PointerEventData();
	static DragHandeler icon => GameScene.icon;
	/// <summary>
	/// Names of the clips recorded as one-shots on the HUD audio source, in the order they were
	/// played.
	/// </summary>
	static string[] sounds => GameScene.hud.aSource.oneShots.Select(c => c.name).ToArray();

	// Drags the icon to a screen point, letting the proxy look at the grid between moves.
	static void dragTo(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y);
		icon.OnDrag(pointer);
		frame();
	}

	[Fact]
	public void DropOnFreeCellsBuildsAndClosesThem()
	{
		frame();
		icon.OnBeginDrag(pointer);
		// High on the screen the icon only follows the pointer; the proxy appears only at the
		// later point, where the icon snaps to zero.
		dragTo(960, 900);
		Assert.Equal(new Vector3(960, 900), icon.transform.position);
		Assert.Null(GameObject.Find("dom(Clone)"));
		dragTo(960, 540);
		var proxy = GameObject.Find("dom(Clone)");
		Assert.Equal(Vector3.zero, icon.transform.position);
		// Two moves so the proxy made on the previous move gets a frame over the grid before its
		// position is checked.
		dragTo(960, 540);
		dragTo(965, 545);
		Assert.Equal(GameScene.cells[1].transform.position, proxy.transform.position);
		// Pitching the builder camera must not pull the proxy off cells[1]; the pitch goes back to
		// 90 before the drop.
		GameScene.builderCam.transform.rotation = Quaternion.Euler(-90, 0, 0);
		dragTo(965, 545);
		Assert.Equal(GameScene.cells[1].transform.position, proxy.transform.position);
		GameScene.builderCam.transform.rotation = Quaternion.Euler(90, 0, 0);
		// "builded" is not expected yet; it plays only after the drop.
		Assert.Equal(new[] { "spring", "changeItemPos" }, sounds);
		icon.OnEndDrag(pointer);
		frame();
		// The building covers every cell from index 1 on, which all close; cells[0] stays open.
		foreach (var cell in GameScene.cells.Skip(1))
		{
			Assert.Equal("grid_off", cell.tag);
			Assert.False(cell.GetComponent<BoxCollider>().enabled || cell.GetComponent<MeshRenderer>().enabled);
		}
		Assert.Equal("grid_on", GameScene.cells[0].tag);
		Assert.True(proxy.GetComponent<BoxCollider>().enabled);
		Assert.Same(GameScene.cells[1].transform, proxy.transform.parent);
		Assert.Null(proxy.GetComponent<gridRays>());
		Assert.Equal("builded", sounds.Last());
	}

	[Fact]
	public void DropWhereItCannotBeBuiltDiscardsTheProxy()
	{
		frame();
		icon.OnBeginDrag(pointer);
		// At x 1054 gridRays reports that nothing can be built, so the drop must discard the
		// proxy.
		dragTo(1054, 540);
		dragTo(1054, 540);
		var proxy = GameObject.Find("dom(Clone)");
		Assert.False(proxy.GetComponent<gridRays>().canBuild);
		icon.OnEndDrag(pointer);
		frame();
		// Object's == makes a destroyed proxy equal null, which Assert.Null would not see on the
		// live reference.
		Assert.True(proxy == null);
		Assert.All(GameScene.cells, c => Assert.Equal("grid_on", c.tag));
	}

	[Fact]
	public void BuildZoneBecomesTheTargetAndTheGridLogsDrags()
	{
		frame();
		var zone = GameObject.Find("strefaBudowy");
		zone.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Assert.Same(zone.transform, GameScene.hud.buildTarget);
		// Cleared so only the two drag messages are compared.
		Debug.logged.Clear();
		var grid = GameObject.Find("siatka").GetComponent<onDragRebuildGrid>();
		grid.OnDrag(pointer);
		grid.OnDrag(pointer);
		Assert.Equal(new[] { "works", "works" }, Debug.logged);
	}

	[Fact]
	public void ShopOpensAgainstTheJoystickAndPicksTheStoresProduct()
	{
		frame();
		var shop = GameScene.shop.GetComponent<zakupy>();
		// The stick is pushed forward first; opening the shop must hide it and bring the vertical
		// axis to 0, and a second call toggles both back.
		axes(0, 1);
		shop.uruchomSklep();
		Assert.True(GameScene.shop.activeSelf);
		Assert.False(GameScene.stick.gameObject.activeSelf);
		Assert.Equal(0, CnControls.CnInputManager.GetAxis("Vertical"));
		shop.uruchomSklep();
		Assert.False(GameScene.shop.activeSelf);
		Assert.True(GameScene.stick.gameObject.activeSelf);
		// itemToBuy is not public, so it is read by reflection.
		var product = typeof(zakupy).GetField("itemToBuy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		shop.buy("rockets");
		Assert.Equal("solratec.destroyit.100rockets", product.GetValue(shop));
		// "gold" keeps the product chosen before on the same store setting.
		shop.buy("gold");
		Assert.Equal("solratec.destroyit.100rockets", product.GetValue(shop));
		shop.GooglePlay = false;
		shop.iOS = true;
		shop.buy("rockets");
		Assert.Equal("solratec.destroyit.X100Rockets", product.GetValue(shop));
	}

	[Fact]
	public void LobbySavesTheNickAndMakesWayForTheConnection()
	{
		frame();
		var multi = GameScene.lobby.transform.GetChild(0).GetComponent<zacznijLaczycMulti>();
		Assert.Matches("^Quest[0-9]{1,3}$", multi.nick.text);
		multi.nick.text = "Ala";
		multi.ok();
		Assert.Equal("Ala", PlayerPrefs.GetString("playerName"));
		Assert.True(multi.connection.activeSelf);
		// The lobby outlives the first 0.1 s and is gone by 0.2 s.
		run(0.1f);
		Assert.True(GameScene.lobby != null);
		run(0.1f);
		Assert.True(GameScene.lobby == null);
	}

	[Fact]
	public void SmallBehaviours()
	{
		// A 2560x1600 request ends as 1680x1050 full screen; the next test shows 1280x800 kept
		// windowed.
		Screen.SetResolution(2560, 1600, false);
		var popup = GameObject.Find("punkty(Clone)");
		var shard = GameObject.Find("odlamek");
		run(0.6f);
		Assert.True(popup == null);
		Assert.True(shard != null);
		run(1.5f);
		Assert.True(shard == null);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.True(Screen.width == 1680 && Screen.height == 1050 && Screen.fullScreen);
		var offset = GameScene.water.GetComponent<Renderer>().material.mainTextureOffset;
		// The water offset moves 0.1 per second in x and -0.1 in y, checked to 4 decimals.
		Assert.Equal(0.1f * Time.time, offset.x, 4);
		Assert.Equal(-0.1f * Time.time, offset.y, 4);
		GameObject.Find("sklepLink").GetComponent<www>().open();
		Assert.StartsWith("https://play.google.com/store/apps/", Application.openedURL);
	}

	[Fact]
	public void OtherScreensKeepTheirSize()
	{
		Screen.SetResolution(1280, 800, false);
		frame();
		Assert.True(Screen.width == 1280 && Screen.height == 800 && !Screen.fullScreen);
	}
}
