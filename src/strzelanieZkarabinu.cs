/*
 * Handles firing, ammunition and reloading for the weapon selected by bron, and the effects of
 * particle hits. strzelaj is the entry point: indexes 0 and 6 fire through the repeating
 * strzlajZPistoletu coroutine, the others through subtractAmmo, and przestanStrzelac ends firing.
 * Magazine (ammo) and reserve (ammo2) counts are saved per weapon in PlayerPrefs under the ammo_a_
 * and ammo_b_ keys, and setWeapon reads them back. The coroutines share the reloading and strzela
 * flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class strzelanieZkarabinu : MonoBehaviour {

	public AudioSource source;
    public int ammo=9;
    public int ammo2=36;
    public ParticleSystem ps;
    public ParticleSystem ps2;
	public Transform mainChar;
	public GameObject[] weapons;
    public Text ammoCountTxt;
    public GameObject reloadingObj;
    public int bron;
    public AudioClip[] gunSounds;
    public GameObject rakieta,grenade;
    /// <summary>
    /// reloading is true while the reload coroutine runs; strzela is true while a firing coroutine
    /// is active and keeps a second subtractAmmo from starting.
    /// </summary>
    bool reloading,strzela;

   /// <summary>
   /// Hides the current weapon, shows index i, takes its muzzle particle systems from children 0
   /// and 1, and moves the character's firing point to child 0. PlayerPrefs.GetInt returns 0 for an
   /// unsaved key, so a weapon with no saved counts starts empty.
   /// </summary>
   public void setWeapon(int i)
    {
        weapons[bron].SetActive(false);
        bron = i;
        weapons[bron].SetActive(true);
        ps = weapons[bron].transform.GetChild(0).GetComponent<ParticleSystem>();
        ps2 = weapons[bron].transform.GetChild(1).GetComponent<ParticleSystem>();
        mainChar.GetComponent<mainCharacterCtrl>().pktWystrzalu= weapons[bron].transform.GetChild(0);
        ammo = PlayerPrefs.GetInt("ammo_a_"+i);
        ammo2 = PlayerPrefs.GetInt("ammo_b_"+i);
        updateAmmoTxt();
        
       
    }

    public void strzelaj()
    {
        // Indexes 0 and 6 have no reserve and go straight to the pistol coroutine when not
        // reloading.
        if(bron != 0 && bron !=6)
        {
            if(ammo>0 && !reloading)
            {
            // Within this branch only the automatic weapons 1, 2 and 7 start the particle systems;
            // subtractAmmo then counts their particles.
            if (bron == 0 || bron == 1 || bron == 2||bron==6||bron==7) {
                if(!source.isPlaying){
				    ps.Play();
                    ps2.Play();
                }
			}
            if(!strzela)
            {  
                StartCoroutine("subtractAmmo");
                
            }
            }else if (ammo2 > 0 && !reloading)
            {
                reloadFunc();
            }
        }else if(!reloading)
        {
          StartCoroutine("strzlajZPistoletu");
        }
        
    }
    /// <summary>
    /// Fires one shot every 0.2 seconds by restarting itself, until przestanStrzelac stops it or
    /// the magazine is empty, which starts a reload and ends the loop.
    /// </summary>
    IEnumerator strzlajZPistoletu()
    {
        strzela = true;
        if(ammo>0)
        {
        source.PlayOneShot(gunSounds[bron]);
        ps.Emit(1);
        ps2.Play();
        ammo=ammo-1;
        updateAmmoTxt();
        }else{
            reloadFunc();
            yield break;
        }
        yield return new WaitForSeconds(0.2f);
         StartCoroutine("strzlajZPistoletu");
    }

    /// <summary>
    /// Performs one firing action for weapons 1 to 5 and 7, then saves both counts. For automatics
    /// it polls each frame while the muzzle system plays, turning particles to the character's yaw
    /// and charging one round whenever the particle count changes.
    /// </summary>
    IEnumerator subtractAmmo()
    {
        
        strzela = true;
        int pCount = 0;
        if (bron == 1||bron==2||bron==7)
        {
            
			while (ps.isPlaying)
            {
                var main = ps.main;
                main.startRotationY = -mainChar.rotation.eulerAngles.y*Mathf.Deg2Rad;
                if(ammo>0)
                {
                    if(ps.particleCount!=pCount)
                    {
					    source.PlayOneShot(gunSounds[bron]);
                        ps2.Play();
                        pCount = ps.particleCount;
                        ammo=ammo-1;
                        updateAmmoTxt();
                    }
                }else
                {
                    przestanStrzelac();
                    if (ammo2 > 0 && !reloading)
                    {
                          reloadFunc();  
                    }
                    
                }
                
                yield return  null;
            }
            
           
        }
        else if(bron==3)
        {
            // Launcher 3 fires one rocket toward the character's hit point and reloads at once,
            // since its magazine holds one.
            if(ammo>0)
            {
            Transform positionTransform = weapons[3].transform.GetChild(0);
            GameObject rakietaObj = Instantiate(rakieta, positionTransform.position, Quaternion.identity);
            rakietaObj.transform.LookAt(mainChar.GetComponent<mainCharacterCtrl>().hitColl.point);
            ammo -= 1;
            reloadFunc();
            updateAmmoTxt();
            }
        }
        else if(bron==4)
        {
            if(ammo>0)
            {
            Transform positionTransform = weapons[4].transform.GetChild(0);
            GameObject rakietaObj = Instantiate(grenade, positionTransform.position, Quaternion.identity);
            rakietaObj.transform.LookAt(mainChar.GetComponent<mainCharacterCtrl>().hitColl.point);
            ammo -= 1;
            updateAmmoTxt();
            if(ammo == 0)
            {
                reloadFunc();
                updateAmmoTxt();
            }
            }
        }
        else if(bron==5)
        {
            // Launcher 5 also checks reloading, and its reload skips the animation.
            if (ammo > 0 && !reloading)
            {
                Transform positionTransform = weapons[5].transform.GetChild(0);
                GameObject rakietaObj = Instantiate(rakieta, positionTransform.position, Quaternion.identity);
                    rakietaObj.transform.LookAt(mainChar.GetComponent<mainCharacterCtrl>().hitColl.point);
                    ammo -= 1;
                    reloadFunc();
                updateAmmoTxt();
            }
        }
        PlayerPrefs.SetInt("ammo_a_" + bron, ammo);
        PlayerPrefs.SetInt("ammo_b_" + bron, ammo2);

        strzela = false;

    }

    /// <summary>
    /// Picks the magazine size for the current weapon and starts a reload only if the magazine is
    /// below it; an index outside 0 to 7 leaves the size at 0, so nothing happens.
    /// </summary>
    public void reloadFunc()
    {
        int ammoTmp=0;
        switch(bron)
        {
            case 0:
            ammoTmp=9;
            break;
            case 1:
            ammoTmp=32;
            break;
            case 2:
            ammoTmp=30;
            break;
            case 3:
            ammoTmp=1;
            break;
            case 4:
            ammoTmp=4;
            break;
            case 5:
            ammoTmp=1;
            break;
            case 6:
            ammoTmp=7;
            break;
            case 7:
            ammoTmp=52;
            break;
        }
        if(ammo<ammoTmp)
        {
          StartCoroutine("reload",ammoTmp);
        }
    }

    /// <summary>
    /// Shows the reloading animation for 1.4 seconds (except for weapon 5), then refills the
    /// magazine: weapons 0 and 6 are simply set full, others draw rounds from the reserve.
    /// </summary>
    IEnumerator reload(int countToReload)
    {
        reloading=true;
        if(bron!=5)
        {
        reloadingObj.SetActive(true);
        reloadingObj.GetComponent<Animator>().Play("reloading_anim",-1,0);
        yield return new WaitForSeconds(1.4f);
        reloadingObj.SetActive(false);
        }
        if(bron!=0&&bron!=6)
        {
        if (ammo2 > 0)
        {

            // Example: size 32, ammo 10 and ammo2 36 moves 22 rounds, giving 32 / 14; with ammo2
            // at 5 the magazine gets only 15 and the reserve drops to 0.
            if(ammo2 >= countToReload-ammo){

            // The reserve is reduced first because both lines use the old ammo value.
            ammo2-=countToReload-ammo;
            ammo += countToReload-ammo;
            }else{
            ammo+=ammo2;
            ammo2=0;
            }
            yield return new WaitForSeconds(0.5f);
        }
        }else if (bron == 0)
        {
            ammo = 9;
        }else if (bron == 6)
        {
            ammo = 7;
        }
        PlayerPrefs.SetInt("ammo_a_" + bron, ammo);
        PlayerPrefs.SetInt("ammo_b_" + bron, ammo2);
        updateAmmoTxt();
        reloading =false;
    }
    public void updateAmmoTxt()
    {
        if (bron != 0 && bron != 6)
        {
            ammoCountTxt.text = string.Format("{0} / {1}", ammo.ToString(), ammo2.ToString());
        }
        else
        {
            ammoCountTxt.text = string.Format("{0} /  ∞", ammo.ToString());
        }
    }

    /// <summary>
    /// Ends the pistol loop and clears strzela; stopping ps also ends the automatic loop in
    /// subtractAmmo, which only runs while ps plays.
    /// </summary>
    public void przestanStrzelac()
    {
        StopCoroutine("strzlajZPistoletu");
        strzela = false; 
        ps2.Stop();
            if(!ps.isStopped){
		    ps.Stop();
            }
    }

    /// <summary>
    /// Unity calls this on particle collisions, with other as the GameObject involved. Each hit
    /// plays the source's clip, then applies an effect chosen by tag.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        source.PlayOneShot(source.clip, 1f);
			
		if (other.tag == "mech") {
                mechCtrl robotScript = other.GetComponent<mechCtrl>();
			// Each hit removes 1 to 7 times bron+1 health, e.g. 3 to 21 for weapon 2. The kill
			// branch runs on the first hit that finds health already at or below zero.
			if (robotScript.mojeZdrowie > 0) {

                    robotScript.mojeZdrowie -= UnityEngine.Random.Range(1, 8)*(bron+1);
			}else
            {
            // Untagging makes later hits on this object skip the mech branch.
            other.tag = "Untagged";

			globalData.dataGlobal.atakowanie = false;
            // Find returns the first entry equal to other and Remove drops it; the RemoveAll below
            // clears destroyed entries.
            globalData.dataGlobal.atakujaceMniePostacie.Remove(globalData.dataGlobal.atakujaceMniePostacie.Find(x => other == x));
            robotScript.StopAllCoroutines();
            robotScript.GetComponent<SphereCollider>().enabled=false;
            robotScript.transform.position = new Vector3(robotScript.transform.position.x, robotScript.transform.position.y-1.0f,robotScript.transform.position.z);
            robotScript.aSource.Stop();
            robotScript.Invoke("zniszcz",0.1f);
            Instantiate(Resources.Load<GameObject>("wrakRobota"), other.transform.position+Vector3.up, other.transform.rotation);
			robotScript.aSource.PlayOneShot(robotScript.aClips[2], 1f);
			globalData.dataGlobal.liczbaMechow -= 1;
            globalData.dataGlobal.dodajMecha();
			int aktualnyWynik = PlayerPrefs.GetInt("aktualnyWynik")+1;
			PlayerPrefs.SetInt("aktualnyWynik",aktualnyWynik);
			globalData.dataGlobal.score.text = aktualnyWynik.ToString();
            globalData.dataGlobal.dodajExp();
                    globalData.dataGlobal.atakujaceMniePostacie.RemoveAll(pustePostacie => pustePostacie == null);

			}
            robotScript.ps.Stop();
		} else if(other.tag == "robotGracza") {
			other.GetComponent<mojRobot>().StartCoroutine("odejmnijZdrowie");
		} else if (other.tag == "Player" || (other.tag == "vehicle_two_wheels" && globalData.dataGlobal.naMaszynie &&(other.transform.childCount == 5))){
			globalData.dataGlobal.hpGracza(1);
		}
        	
    }
    

}
