/*
 * Carries the same scoring routine as doCelu.dodajWynik, but Start, OnCollisionEnter and zniszcz
 * are empty. Nothing in this class calls dodajWynik, and the zniszcz it schedules removes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class doCelu_multi : MonoBehaviour
{
    Vector3 pos;
    builderHUD bHUD;
    GameObject punkty;
    Text wynik;
    Transform wrak;
    public GameObject punktyImg;
    public bool isRobot;

    void Start()
    { 
       
    }

    void OnCollisionEnter(Collision coll)
    {
       
    }
    
    void zniszcz()
    {
        
    }

    void zmienKolorTekstu()
    {
        // Writes cc to the console, then ends the red flash.
        print("cc");
        wynik.color = Color.yellow;
    }

    /// <summary>
    /// Same path as doCelu.dodajWynik: image index i adds (i+1)*100 to wynik, satisfaction rises by
    /// 0.2 up to 1, and the score text flashes red, then yellow.
    /// </summary>
    void dodajWynik(Collision coll)
    {

        StartCoroutine(bHUD.audioManager("peopleScream",0f));
        punkty = Instantiate(punktyImg, Vector3.zero, Quaternion.identity);

        GameObject parentCanvas = GameObject.FindGameObjectWithTag("canvas");

        
        punkty.transform.SetParent(parentCanvas.transform);
        punkty.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-45f, 45f));
        float rnd = UnityEngine.Random.Range(1f,2f);
        punkty.transform.localScale = new Vector3(rnd,rnd);


        Image img = punkty.transform.GetComponent<Image>();

        // The length of punktacjaImgs bounds the index; with nine images, indices 0 to 8 each
        // match a case below.
        int randomPoints =  UnityEngine.Random.Range(0, bHUD.punktacjaImgs.Length);

        img.sprite = bHUD.punktacjaImgs[randomPoints];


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


        globalData.dataGlobal.poziomZadowolenia += 0.2f;

        if(globalData.dataGlobal.poziomZadowolenia >= 1)
        {

            globalData.dataGlobal.poziomZadowolenia = 1;
        }

        
       
        wynik.color = Color.red;
        wynik.text = globalData.dataGlobal.wynik.ToString();

        Invoke("zmienKolorTekstu", 0.3f);
        // zniszcz is empty here, so the object stays in the scene, without its Rigidbody and
        // renderer.
        Invoke("zniszcz", 1f);

        DestroyObject(transform.GetComponent<Rigidbody>());
        DestroyObject(transform.GetComponent<MeshRenderer>());

        // The collided object is destroyed only when it is tagged auto.
        if(coll.collider.tag == "auto")
        Destroy(coll.transform.gameObject);

    }

    
}
