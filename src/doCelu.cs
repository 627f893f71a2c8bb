/*
 * Drives a projectile launched at globalData.dataGlobal.cel. Objects tagged rakieta act on their
 * first collision, damaging a mech or wrecking an auto-tagged object. Other projectiles open a
 * short trigger sphere after three seconds and damage up to three mechs inside it through
 * OnTriggerEnter. A kill updates the shared counters in globalData.dataGlobal and the score kept
 * in PlayerPrefs. dodajWynik is a separate scoring path that shows a random points image and adds
 * to globalData.dataGlobal.wynik.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class doCelu : MonoBehaviour
{
    Vector3 pos;
    builderHUD bHUD;
    GameObject punkty;
    Text wynik;
    Transform wrak;
    public GameObject punktyImg;
    public bool isRobot;
    public GameObject wrakGameObj;
    /// <summary>
    /// Counts the mechs this projectile's blast has damaged; it is capped at three and never reset.
    /// </summary>
    int countOfMech = 0;
    /// <summary>
    /// Set on the first collision, so later contacts of the same projectile are ignored.
    /// </summary>
    bool changeState;

    // Use this for initialization
    void Start()
    {
        transform.LookAt(globalData.dataGlobal.cel);

        // The force is in local space after LookAt, so z pushes toward the target. rakieta gets
        // twice the forward push, 12000 against 6000, with the same lift of 15.
        if (transform.tag == "rakieta") {
            transform.GetComponent<Rigidbody>().AddForce(transform.TransformDirection(new Vector3(0, 15f, 12000f)));
        }else{
            transform.GetComponent<Rigidbody>().AddForce(transform.TransformDirection(new Vector3(0, 15f, 6000f)));
            Invoke("tik",3f);
        }
    }

    void tik() {
        // A trigger sphere of radius 55 at the projectile's centre is the blast area;
        // OnTriggerEnter only acts while it exists.
        var sp = gameObject.AddComponent<SphereCollider>();
        sp.isTrigger = true;
        sp.center = Vector3.zero;
        sp.radius = 55f;             
       GameObject.Instantiate(wrakGameObj, transform.position, transform.rotation);
        // The sphere is removed 0.5 s later, so the blast catches only what enters during that
        // half second.
        Invoke("destroySC",0.5f);

    }

    void destroySC() {
        Destroy(transform.GetComponent<SphereCollider>());

    }

    void OnCollisionEnter(Collision coll)
    {
        if(!changeState){
            changeState = true;
            // Only rakieta reacts to collisions; other tags fall through with changeState already
            // set.
            if(transform.tag == "rakieta"){

                if(coll.collider.tag == "mech"){
                    mechCtrl m = coll.transform.GetComponent<mechCtrl>();              
                    // m.wrakRobota is spawned at the first contact point, and each hit takes 50
                    // health, so a mech with 100 health dies on the second rocket.
                    Instantiate(m.wrakRobota,coll.contacts[0].point, coll.transform.rotation);

                    
                    m.mojeZdrowie -= 50;
                    
                    if(m.mojeZdrowie <= 0)
                    {
                        // Untagging stops later rockets and blasts from treating the dying mech as
                        // a mech.
                        coll.gameObject.tag = "Untagged";

                        Instantiate(Resources.Load<GameObject>("wrakRobota"),coll.transform.position, coll.transform.rotation);

                        m.StopAllCoroutines();
                        m.GetComponent<SphereCollider>().enabled = false;
                        // The dying mech stops its coroutines, loses its sphere collider and sinks
                        // one unit before destroying itself 0.5 s later.
                        m.transform.position =new Vector3( m.transform.position.x, m.transform.position.y -1,
                         m.transform.position.z);
                        m.aSource.Stop();
                        m.Invoke("zniszcz", 0.5f);

                        // The death clip aClips[2] plays only if the mech is still active and its
                        // audio source is enabled.
                        if(m.gameObject.activeInHierarchy && m.aSource.enabled) {
                        m.aSource.PlayOneShot(m.aClips[2]);
                        }

                        globalData.dataGlobal.liczbaMechow--;
                        globalData.dataGlobal.dodajMecha();

                        // The kill count is kept in PlayerPrefs under aktualnyWynik and copied to
                        // the score text; a stored 4 becomes 5.
                        int l  = PlayerPrefs.GetInt("aktualnyWynik") + 1;
                        PlayerPrefs.SetInt("aktualnyWynik", l);
                        globalData.dataGlobal.score.text = l.ToString();
                        globalData.dataGlobal.dodajExp();

                        // Destroyed attackers leave null entries, which are pruned here.
                        globalData.dataGlobal.atakujaceMniePostacie.RemoveAll(pustePostacie => pustePostacie == null);

                    }
                    // The rocket is destroyed one second after hitting a mech, whether or not the
                    // mech died.
                    Invoke("zniszcz",1f);
                }else
                if(coll.collider.tag == "auto"){

                    coll.gameObject.SetActive(false);
                    Instantiate(Resources.Load<GameObject>("wrakRobota"),coll.transform.position, coll.transform.rotation);

                   // comeIn is hidden only when the player is not on a bike.
                   if(!mainCharacterCtrl.getInstance.GetComponent<vehicleController>().isOnBike)
                   {
                    mainCharacterCtrl.getInstance.comeIn.SetActive(false);
                   }

                    // Dropping the renderer hides the rocket for the second before zniszcz
                    // destroys it.
                    DestroyObject(transform.GetComponent<MeshRenderer>());

                    Invoke("zniszcz", 1f);
            
                }
                else
                {
                    // Hitting anything else clears atakowanie once no attackers remain in the
                    // list.
                    if(globalData.dataGlobal.atakujaceMniePostacie.Count == 0)globalData.dataGlobal.atakowanie = false;
                    
                    DestroyObject(transform.GetComponent<MeshRenderer>());

                    Invoke("zniszcz", 1f);
                }
                
            }
        }
        
    }

    /// <summary>
    /// Hides g for 15 seconds, then shows it again.
    /// </summary>
    IEnumerator activateForAwhile(GameObject g) {

        g.SetActive(false);
        yield return new WaitForSeconds(15f);
        g.SetActive(true);

    }

    void OnTriggerEnter(Collider coll)
    {
        // Trigger handling applies only to grenade-tagged projectiles while the blast sphere from
        // tik is present.
        if(transform.tag == "grenade" && transform.GetComponent<SphereCollider>() != null){
        
        // A fourth mech entering the sphere goes to the else branch, like any non-mech.
        if (coll.tag == "mech" && countOfMech < 3)
        {
            ++countOfMech;
            mechCtrl m = coll.transform.GetComponent<mechCtrl>();
            m.anim.Play("bazooka_dostal");

             Instantiate(m.wrakRobota,coll.transform.position, coll.transform.rotation);
            m.mojeZdrowie -= 50; 

            if(m.mojeZdrowie <= 0)
            {
              
                // Same death sequence as a rocket kill, but with the bazooka_koniecgry animation,
                // a 2 s delay, and the death clip played without the active check.
                m.anim.Play("bazooka_koniecgry");
                
                m.StopAllCoroutines();
                m.GetComponent<SphereCollider>().enabled = false;
                m.transform.position = new Vector3(m.transform.position.x, m.transform.position.y - 1, m.transform.position.z);
                m.aSource.Stop();
                m.Invoke("zniszcz", 2f);
                m.aSource.PlayOneShot(m.aClips[2]);

                globalData.dataGlobal.liczbaMechow--;

                globalData.dataGlobal.dodajMecha();

                int l = PlayerPrefs.GetInt("aktualnyWynik") + 1;
                PlayerPrefs.SetInt("aktualnyWynik", l);
                globalData.dataGlobal.score.text = l.ToString();
                 globalData.dataGlobal.dodajExp();

                 
                 globalData.dataGlobal.atakujaceMniePostacie.RemoveAll(pustePostacie => pustePostacie == null);

            }

            Invoke("zniszcz",5f);
            
        }else
        {
            // Non-mech contacts, and mechs past the cap of three, hide the grenade's renderer.
            if (globalData.dataGlobal.atakujaceMniePostacie.Count == 0) globalData.dataGlobal.atakowanie = false;
            

            DestroyObject(transform.GetComponent<MeshRenderer>());

            Invoke("zniszcz", 5f);
        }
       }
        // Any trigger contact, whatever the tag, also schedules destruction after 5 s.
        Invoke("zniszcz",5f);
    }
    
    void zniszcz()
    {
        Destroy(transform.gameObject);
    }

    void zmienKolorTekstu()
    {
        // Ends the red flash set in dodajWynik.
        wynik.color = Color.yellow;
    }

    void dodajWynik(Collision coll)
    {

        StartCoroutine(bHUD.audioManager("peopleScream",0f));
        punkty = Instantiate(punktyImg, Vector3.zero, Quaternion.identity);

        GameObject parentCanvas = GameObject.FindGameObjectWithTag("canvas");

        
        punkty.transform.SetParent(parentCanvas.transform);
        // The popup gets a random tilt from -45 to 45 degrees and the same x and y scale, between
        // 1 and 2.
        punkty.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-45f, 45f));
        float rnd = UnityEngine.Random.Range(1f,2f);
        punkty.transform.localScale = new Vector3(rnd,rnd);


        Image img = punkty.transform.GetComponent<Image>();

        // The image index decides the points: index i adds (i+1)*100, so index 3 adds 400. Indices
        // above 8 add nothing.
        int randomPoints =  UnityEngine.Random.Range(0, bHUD.punktacjaImgs.Length);

        img.sprite = bHUD.punktacjaImgs[randomPoints];


        // The target's world position is projected to screen space, since the popup sits on the
        // canvas.
        punkty.transform.position = Camera.main.WorldToScreenPoint(globalData.dataGlobal.cel);
        wynik = GameObject.FindGameObjectWithTag("wynik").GetComponent<Text>();

        switch (randomPoints)
        {
            case 0:

                globalData.dataGlobal.wynik += 100;
                break;

            case 1:

                globalData.dataGlobal.wynik += 200;
                break;
            case 2:

                globalData.dataGlobal.wynik += 300;

                 break;

            case 3:

                globalData.dataGlobal.wynik += 400;
                 break;

            case 4:

                globalData.dataGlobal.wynik += 500;
                 break;

            case 5:

                globalData.dataGlobal.wynik += 600;
                 break;

            case 6:

                globalData.dataGlobal.wynik += 700;
                 break;

            case 7:

                globalData.dataGlobal.wynik += 800;
                 break;

            case 8:

                globalData.dataGlobal.wynik += 900;
                break;
        }

       

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        mainCharacterCtrl mCC = player.GetComponent< mainCharacterCtrl>();
        mCC.aktualnijExp();


        // Satisfaction rises by 0.2 per hit and is capped at 1; 0.9 becomes 1.1 and is clamped to
        // 1.
        globalData.dataGlobal.poziomZadowolenia += 0.2f;

        if(globalData.dataGlobal.poziomZadowolenia >= 1)
        {

            globalData.dataGlobal.poziomZadowolenia = 1;
        }

        
       
        // The score text flashes red and turns yellow 0.3 s later through zmienKolorTekstu.
        wynik.color = Color.red;
        wynik.text = globalData.dataGlobal.wynik.ToString();

        Invoke("zmienKolorTekstu", 0.3f);
        Invoke("zniszcz", 1f);

        // Removing the Rigidbody and renderer freezes and hides the projectile during the second
        // before it is destroyed.
        DestroyObject(transform.GetComponent<Rigidbody>());
        DestroyObject(transform.GetComponent<MeshRenderer>());

        if(coll.collider.tag == "auto")
        Destroy(coll.transform.gameObject);

    }

    
}
