using UnityEngine;

/// <summary>
/// The on-screen command buttons.
/// </summary>
public class ibotonCtrl : MonoBehaviour
{
	public GameObject[] komendy;

	/// <summary>
	/// Lands when flying; otherwise takes one jetpack, while any are left, and flies.
	/// </summary>
	public void jetpack()
	{
		if (globalData.dataGlobal.jetpackFuel)
		{
			globalData.dataGlobal.jetpack = false;
			globalData.dataGlobal.jetpackFuel = false;
		}
		else if (PlayerPrefs.GetInt("iloscJetpack") > 0)
		{
			mainCharacterCtrl.getInstance.dodajIzapiszItemUI("jetpack", PlayerPrefs.GetInt("iloscJetpack") - 1);
			globalData.dataGlobal.jetpack = true;
			globalData.dataGlobal.jetpackFuel = true;
		}
	}

	/// <summary>
	/// The on-foot commands show only while the player is not on a vehicle.
	/// </summary>
	public void sprawdzKomendy()
	{
		foreach (GameObject k in komendy)
		{
			k.SetActive(!globalData.dataGlobal.naMaszynie);
		}
	}
}
