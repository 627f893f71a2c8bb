/*
 * A pickup: when the player or a vehicle enters its trigger, it applies an effect chosen by its
 * own tag, reports the item by its object name, hides itself and is destroyed one second later.
 * Ammo goes to the equipped weapon's live reserve or to saved PlayerPrefs for other weapons, cases
 * advance a saved counter, and hp restores full health. Destruction lowers the global liczbaItemow
 * count that the spawner also uses.
 */
using UnityEngine;

public class zabierzObiekt : MonoBehaviour
{
	Transform otoczka;
	Transform obiekt;
	
	public AudioSource aSource;
	mainCharacterCtrl mCh;
	public BoxCollider bc;
	
	public int ileDodacJednostek;
	public float timeToDestroy;
	
	// Use this for initialization
	void Start ()
	{
		// Children 0 and 1 are the two visuals hidden on pickup.
		otoczka = transform.GetChild(0);
		obiekt = transform.GetChild(1);
	}
	
	void OnTriggerEnter(Collider coll)
	{
		// Untagged covers the car the player drives, since it is retagged on entry.
		if (coll.tag == "Player" || coll.tag == "vehicle_two_wheels" || coll.tag == "Untagged" || coll.tag == "auto")
		{
			// mCh is refreshed from the singleton; without one, most effects below are skipped but
			// the pickup is still consumed.
			if (mainCharacterCtrl.getInstance)
			{
				mCh = mainCharacterCtrl.getInstance;
			}
			
			if (transform.tag != "hp")
			{
				int ammo = 0;
				
				switch (transform.tag)
				{
					case "pistolet":
					if (mCh)
					{
						// The equipped weapon's reserve changes live. Other weapons' saved reserve
						// ("ammo_b_N") rises, per weapon index: pistol +27 up to 36, uzi +32 up to 96,
						// mk4 +30 up to 90, rocket +5 up to 50, grenade +5 up to 10.
						if (mCh.RifleShooting.bron == 0)
						{
							mCh.RifleShooting.ammo2 += 27;
							// For example, a reserve of 20 plus 27 gives 47, which is clamped to
							// 36.
							mCh.RifleShooting.ammo2 = Mathf.Clamp(mCh.RifleShooting.ammo2, 0, 36);
						}
						else
						{
							ammo = PlayerPrefs.GetInt("ammo_b_" + 0) + 27;
							ammo = Mathf.Clamp(ammo, 0, 36);
							
							PlayerPrefs.SetInt("ammo_b_" + 0, ammo);
						}
						
						updateAmmo();
					}
					break;
					
					case "uzi":
					if (mCh)
					{
						if (mCh.RifleShooting.bron == 1)
						{
							mCh.RifleShooting.ammo2 += 32;
							mCh.RifleShooting.ammo2 = Mathf.Clamp(mCh.RifleShooting.ammo2, 0, 96);
						}
						else
						{
							ammo = PlayerPrefs.GetInt("ammo_b_" + 1) + 32;
							ammo = Mathf.Clamp(ammo, 0, 96);
							
							PlayerPrefs.SetInt("ammo_b_" + 1, ammo);
						}
						
						updateAmmo();
					}
					break;
					
					case "mk4":
					if (mCh)
					{
						if (mCh.RifleShooting.bron == 2)
						{
							mCh.RifleShooting.ammo2 += 30;
							mCh.RifleShooting.ammo2 = Mathf.Clamp(mCh.RifleShooting.ammo2, 0, 90);
						}
						else
						{
							ammo = PlayerPrefs.GetInt("ammo_b_" + 2) + 30;
							ammo = Mathf.Clamp(ammo, 0, 90);
							
							PlayerPrefs.SetInt("ammo_b_" + 2, ammo);
						}

						updateAmmo();
					}
					break;

					case "rakieta":
					if (mCh)
					{
						if (mCh != null)
						{
							if (mCh.RifleShooting.bron == 3)
							{
								mCh.RifleShooting.ammo2 += 5;
								mCh.RifleShooting.ammo2 = Mathf.Clamp(mCh.RifleShooting.ammo2, 0, 50);
							}
							else
							{
								ammo = PlayerPrefs.GetInt("ammo_b_" + 3) + 5;
								ammo = Mathf.Clamp(ammo, 0, 50);
								
								PlayerPrefs.SetInt("ammo_b_" + 3, ammo);
							}
						}

						updateAmmo();
					}
					break;

					case "grenade":
					if (mCh)
					{
						if (mCh.RifleShooting.bron == 4)
						{
							mCh.RifleShooting.ammo2 += 5;
							mCh.RifleShooting.ammo2 = Mathf.Clamp(mCh.RifleShooting.ammo2, 0, 10);
						}
						else
						{
							ammo = PlayerPrefs.GetInt("ammo_b_" + 4) + 5;
							ammo = Mathf.Clamp(ammo, 0, 10);
							
							PlayerPrefs.SetInt("ammo_b_" + 4, ammo);
						}
						
						updateAmmo();
					}
					break;
					
					case "case":
					if (casesCtrl.getInstance)
					{
						casesCtrl.getInstance.StartCoroutine("casePluseAnim");
						// The case's saved flag is set to 0 and the counter raised; weapon unlocks
						// fire only on reaching exactly 5 or 10, so later cases unlock nothing.
						PlayerPrefs.SetInt("case_" + transform.GetComponent<idOfCase>().ID, 0);
					
						PlayerPrefs.SetInt("casesCount", PlayerPrefs.GetInt("casesCount") + 1);
						casesCtrl.getInstance.updateCasesCount();
						
						if (PlayerPrefs.GetInt("casesCount") == 10)
						{
							casesCtrl.getInstance.unlockWeapon(1);
						}
						else if (PlayerPrefs.GetInt("casesCount") == 5)
						{
							casesCtrl.getInstance.unlockWeapon(0);
						}
						
						// Destroy takes effect at the end of the frame, so the shared steps below
						// still run for a case.
						Destroy(gameObject);
					}
					break;
				}
			}
			else
			{
				if (mCh)
				{
					// An hp pickup resets the saved health and the HUD to 100.
					PlayerPrefs.SetInt("hpGracza", 100);
					globalData.dataGlobal.hpImg.fillAmount = 100;
					globalData.dataGlobal.hpText.text = "HP 100/100";
				}
			}
			
			// The object's name identifies the item type for the HUD message.
			globalData.dataGlobal.rodzajItemu = transform.name;
			globalData.dataGlobal.ustawRodzajItemu();
			
			if (mCh)
			{
				mCh.infoItemow(ileDodacJednostek, false);
			}
			
			if (otoczka)
			{
				otoczka.gameObject.SetActive(false);
			}
			
			if (obiekt)
			{
				obiekt.gameObject.SetActive(false);
			}
			
			// Disabling the collider prevents a second trigger during the 1 s sound delay.
			bc.enabled = false;
			aSource.Play();
			Invoke("zniszcz", 1);
		}
	}
	
	/// <summary>
	/// Reloads when the equipped weapon's magazine is empty, otherwise only refreshes the ammo
	/// text.
	/// </summary>
	void updateAmmo()
	{
		if (mCh)
		{
			if (mCh.RifleShooting.ammo == 0)
			{
				mCh.RifleShooting.reloadFunc();
			}
			else
			{
				mCh.RifleShooting.updateAmmoTxt();
			}
		}
	}
	
	/// <summary>
	/// Frees one slot in the global item count behind the spawner's cap of 50.
	/// </summary>
	void zniszcz()
	{
		Destroy(transform.gameObject);
		globalData.dataGlobal.liczbaItemow--;
	}
}
