using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// State of one run shared by the scripts through dataGlobal, and the helpers they call on it.
/// mainCharacterCtrl.Awake resets it on every scene load.
/// </summary>
public class globalData
{
	public static globalData dataGlobal = new globalData();

	public GameObject graczGlowny;
	public AudioClip graczDostal;
	public AudioSource graczAudio;
	public List<GameObject> auta = new List<GameObject>();
	public List<GameObject> atakujaceMniePostacie = new List<GameObject>();
	public List<GameObject> robotyGracza = new List<GameObject>();
	public List<GameObject> p_ulica = new List<GameObject>();
	public List<GameObject> p_cywile = new List<GameObject>();
	public int liczbaAut, liczbaCywili, liczbaItemow, liczbaMechow, iloscRobotow, wynik;
	public bool koniecGry, naMaszynie, jetpack, jetpackFuel, atakowanie, robotJestWScenie, uruchomHak, mozeStrzelac;
	public float poziomZadowolenia;
	public Vector3 cel, hakPosition;
	public string rodzajItemu;
	public Text score, lvlTxt, expTxt, hpText;
	public Image hpImg;
	public GameObject endMission, infoUnlocked, videoAd, bronDoWlaczenia;
	public GameObject[] lockedPowerups, lockedWeapons;

	/// <summary>
	/// rodzajItemu comes from an object's name, "uzi(Clone)"; the bare "uzi" is the item type.
	/// </summary>
	public void ustawRodzajItemu()
	{
		rodzajItemu = rodzajItemu.Replace("(Clone)", "").Replace(" ", "");
	}

	public void dodajExp()
	{
		mainCharacterCtrl.getInstance.aktualnijExp();
	}

	public void hpGracza(int ile)
	{
		int hp = PlayerPrefs.GetInt("hpGracza") - ile;
		PlayerPrefs.SetInt("hpGracza", hp);
		hpText.text = "HP" + hp.ToString() + "/100";
		hpImg.fillAmount = hp / 100f;
		graczAudio.PlayOneShot(graczDostal, 1f);

		// The game ends once, when hp first reaches 0.
		if (hp <= 0 && !koniecGry)
		{
			koniecGry = true;
			endMission.SetActive(true);
			mainCharacterCtrl.getInstance.resetujScene();
		}
	}

	/// <summary>
	/// A new walker at a random street point replaces the one just counted out.
	/// </summary>
	public void dodajMecha()
	{
		Transform pkt = p_ulica[Random.Range(0, p_ulica.Count)].transform;
		Object.Instantiate(Resources.Load<GameObject>("mech"), pkt.position, pkt.rotation);
		liczbaMechow++;
	}
}
