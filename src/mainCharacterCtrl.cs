/*
 * Drives the player character in a Unity scene and keeps its progress in PlayerPrefs. Awake resets
 * the shared globalData.dataGlobal state and publishes this object and its UI references into it.
 * Start then seeds stored defaults and ammo, unlocks power-up and weapon buttons by stored level,
 * gathers spawn points, fills traffic and schedules repeated spawning. Each frame Update turns
 * joystick axes into turning and movement through the CharacterController, aims the firing point
 * at the shared target, and runs the grapple pull while globalData.dataGlobal.uruchomHak is set.
 * The reward and pickup paths both end in dodajIzapiszItemUI, which writes a count and mirrors it
 * into the inventory texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// getInstance is overwritten by each Awake, so if several instances exist, the last one to wake is
/// the one other code reaches.
/// </summary>
public class mainCharacterCtrl : MonoBehaviour
{

    private CharacterController _rBody;
    private Transform _myTransform;
    private Animator _animator;
    /// <summary>
    /// Forward speed in units per second; stepping backward on the ground uses half of it.
    /// </summary>
    public float _speedMovement;
    private GameObject proxyPalmWhole;
    private GameObject proxyPalmParts;
    private bool stopPalmFunc;
    private bool cameIn;
    private GameObject proxy;
    private GameObject gameCtrl;
    private builderHUD bHUD;
    private int hitCount;
    private bool canhit;
    /// <summary>
    /// Turn rate in degrees per second at full horizontal input, scaled by Time.deltaTime in
    /// Update.
    /// </summary>
    public float rotateSpeed;
    private GameObject palmMinerals;
    private bool jump;
    public float jumpVelocity;
    private RaycastHit hit;
    private enemy e;
    public GameObject objToMove;
    public Transform ulica;
    public Transform cywilPkt;
    public Transform auto_target;
    /// <summary>
    /// Position of the last spawn point used. Both spawn routines share it, so a point just used by
    /// either one is skipped on the next pick by both.
    /// </summary>
    private Vector3 wczesniejszy_pkt;
    /// <summary>
    /// Only index 1 is read here; it is published as globalData.dataGlobal.bronDoWlaczenia at the
    /// end of Start.
    /// </summary>
    public GameObject[] bronie;
    public Text level;
    public Text exp;
    public Text score;

    public GameObject[] auta;
    /// <summary>
    /// Indexes 0, 1, 3 and 4 show the iloscPrzyjazdu, iloscJetpack, iloscHak and iloscRobot counts;
    /// index 2 is never written in this class.
    /// </summary>
    public Text[] invetory;
    public GameObject[] cywile;

    public GameObject infoMineraly;
    public Image rodzajItemu;
    public Text iloscItemu;
    /// <summary>
    /// Indexes 0 to 5 and 10 are used by infoItemow, so the array needs at least 11 entries.
    /// </summary>
    public Sprite[] imgItemu;
    public Animator levelUpAnim;
    public Image nagrodyImg;
    public Text iloscNagrody;
    public AudioSource aSourceLevelUp;
    public AudioClip endOfGame;
    public AudioClip graczDostalClip;

    public Text hpGracza;
    public Image hpGraczaImg;

    public ParticleSystem hakEffect;

    public AudioClip hakAudio;

    public LineRenderer hakLineRender;

    public Text iloscHak;

    public List<GameObject> test;

    public RectTransform AdBanner;

	public GameObject comeIn;

    /// <summary>
    /// Set by a grounded addJumpFunc call and cleared one second after the lift ends; while true,
    /// Update uses the air movement branch.
    /// </summary>
    public bool addJump;
    /// <summary>
    /// True only during the 0.15 second lift, so a press during the lift does not start a second
    /// coroutine.
    /// </summary>
    private bool canJump;
    public Transform celownik;
    public RaycastHit hitColl;
    public Transform pktWystrzalu;
    public strzelanieZkarabinu RifleShooting; 

    public GameObject endMission;

    /// <summary>
    /// Lock overlays whose parents hold the Buttons; Start destroys indexes 0, 1 and 2 at levels 5,
    /// 10 and 15, and all of them at level 20.
    /// </summary>
    public GameObject[] lockedPowerUps;
    public GameObject[] lockedWeapons;
    public GameObject infoUnlocked;

    public static mainCharacterCtrl getInstance;

    public GameObject joyStick;

    public GameObject carAudio;

    public Image noAdsImg;

	public GameObject spareObject;

    void OnApplicationFocus(bool status)
    {
        // Zeroes both joystick axes whenever focus changes, so an axis value held when focus
        // changed is not kept afterward.
        if (joyStick != null)
        {
            if (joyStick.GetComponent<CnControls.SimpleJoystick>() != null)
            {
                CnControls.SimpleJoystick j = joyStick.GetComponent<CnControls.SimpleJoystick>();
                if (j.HorizintalAxis != null)
                {
                    j.HorizintalAxis.Value = 0;
                    j.VerticalAxis.Value = 0;
                }
            }
        }
    }

    void Awake()
    {
        getInstance = this;
        // zaladujScene reloads the scene, and globalData.dataGlobal is reached through a static
        // path, so without these resets counts and flags from the previous run would carry over.
        globalData.dataGlobal.auta.Clear();
        globalData.dataGlobal.liczbaAut = 0;
        globalData.dataGlobal.liczbaCywili = 0;
        globalData.dataGlobal.koniecGry = false;
        globalData.dataGlobal.graczGlowny = this.gameObject;
        globalData.dataGlobal.graczDostal = graczDostalClip;
        globalData.dataGlobal.graczAudio = transform.GetComponent<AudioSource>();
        globalData.dataGlobal.liczbaItemow = 0;
        globalData.dataGlobal.liczbaMechow = 0;
        globalData.dataGlobal.naMaszynie = false;
        globalData.dataGlobal.jetpack = false;
        globalData.dataGlobal.jetpackFuel = false;
        globalData.dataGlobal.atakowanie = false;
        // Fresh lists are created rather than cleared, so any reference still held to a previous
        // run's list is left untouched.
        globalData.dataGlobal.atakujaceMniePostacie = new List<GameObject>();
        globalData.dataGlobal.robotyGracza = new List<GameObject>();
        globalData.dataGlobal.p_ulica = new List<GameObject>();
        globalData.dataGlobal.p_cywile = new List<GameObject>();
        globalData.dataGlobal.robotJestWScenie = false;
        globalData.dataGlobal.iloscRobotow = 0;
        globalData.dataGlobal.score = score;
        globalData.dataGlobal.endMission = endMission; 
        globalData.dataGlobal.lvlTxt = level;
        globalData.dataGlobal.expTxt = exp;
        globalData.dataGlobal.hpImg = hpGraczaImg;
        globalData.dataGlobal.hpText = hpGracza;
        globalData.dataGlobal.lockedPowerups = lockedPowerUps;
        globalData.dataGlobal.lockedWeapons = lockedWeapons;
        globalData.dataGlobal.infoUnlocked = infoUnlocked;

    }

    // Use this for initialization
    void Start()
    {
        // Health is forced to 100 on every Start, whether or not the first-run block below runs.
        PlayerPrefs.SetInt("hpGracza", 100);

        // The "exp" key serves as the first-run marker; once it exists, none of these defaults are
        // written again.
        if (!PlayerPrefs.HasKey("exp"))
        {
            PlayerPrefs.SetInt("powerUps", 0);
            PlayerPrefs.SetInt("score", 0);
            PlayerPrefs.SetInt("exp", 0);
            PlayerPrefs.SetInt("lvl", 1);
            PlayerPrefs.SetInt("iloscPrzyjazdu", 3);
            PlayerPrefs.SetInt("iloscJetpack", 5);
            PlayerPrefs.SetInt("iloscRakiet", 100);
            PlayerPrefs.SetInt("hpGracza", 100);
            PlayerPrefs.SetInt("iloscHak", 3);
            PlayerPrefs.SetInt("iloscRobot", 3);
        }

        // Ammo pairs for weapon indexes 0 to 7 are rewritten on every Start, so ammo is not
        // carried from one run to the next.
        PlayerPrefs.SetInt("ammo_a_0", 9);
        PlayerPrefs.SetInt("ammo_b_0", 0);

        PlayerPrefs.SetInt("ammo_a_1", 32);
        PlayerPrefs.SetInt("ammo_b_1", 96);

        PlayerPrefs.SetInt("ammo_a_2", 30);
        PlayerPrefs.SetInt("ammo_b_2", 90);

        PlayerPrefs.SetInt("ammo_a_3", 1);
        PlayerPrefs.SetInt("ammo_b_3", 50);

        PlayerPrefs.SetInt("ammo_a_4", 5);
        PlayerPrefs.SetInt("ammo_b_4", 10);

        PlayerPrefs.SetInt("ammo_a_5", 1);
        PlayerPrefs.SetInt("ammo_b_5", 100);

        PlayerPrefs.SetInt("ammo_a_6", 7);
        PlayerPrefs.SetInt("ammo_b_6", 0);

        PlayerPrefs.SetInt("ammo_a_7", 52);
        PlayerPrefs.SetInt("ammo_b_7", 458);

        RifleShooting.setWeapon(3);

        // Thresholds are tested from highest to lowest, so exactly one branch runs. For example,
        // level 12 fails 20 and 15 and takes the 10 branch, which enables the Buttons behind
        // overlays 0 and 1 and destroys those overlays.
        if (PlayerPrefs.GetInt("lvl") >= 20)
        {
            foreach (GameObject obj in lockedPowerUps)
            {
                obj.transform.parent.GetComponent<Button>().interactable = true;
                Destroy(obj);
            }
        }
        else if (PlayerPrefs.GetInt("lvl") >= 15)
        {
            lockedPowerUps[2].transform.parent.GetComponent<Button>().interactable = true;
            lockedPowerUps[1].transform.parent.GetComponent<Button>().interactable = true;
            lockedPowerUps[0].transform.parent.GetComponent<Button>().interactable = true;
            Destroy(lockedPowerUps[2]);
            Destroy(lockedPowerUps[1]);
            Destroy(lockedPowerUps[0]);
        }
        else if (PlayerPrefs.GetInt("lvl") >= 10)
        {
            lockedPowerUps[1].transform.parent.GetComponent<Button>().interactable = true;
            lockedPowerUps[0].transform.parent.GetComponent<Button>().interactable = true;
            Destroy(lockedPowerUps[1]);
            Destroy(lockedPowerUps[0]);
        }
        else if (PlayerPrefs.GetInt("lvl") >= 5)
        {
            lockedPowerUps[0].transform.parent.GetComponent<Button>().interactable = true;
            Destroy(lockedPowerUps[0]);
        }


        // Having the unlockAllWeapons key at all unlocks every weapon; its stored value is not
        // read. Level 18 would take the 17 branch and unlock indexes 0 to 2.
        if (PlayerPrefs.GetInt("lvl") >= 30 || PlayerPrefs.HasKey("unlockAllWeapons"))
        {
            foreach(GameObject obj in lockedWeapons)
            {
                // Only this branch skips entries that are missing or have no Button parent; the
                // lower branches index the array directly.
                if(obj != null && obj.transform.parent.GetComponent<Button>() != null)
                { 
                    obj.transform.parent.GetComponent<Button>().interactable = true;
                    Destroy(obj);
                }
            }
        }
        else if (PlayerPrefs.GetInt("lvl") >= 25)
        {
            lockedWeapons[3].transform.parent.GetComponent<Button>().interactable = true;
            lockedWeapons[2].transform.parent.GetComponent<Button>().interactable = true;
            lockedWeapons[1].transform.parent.GetComponent<Button>().interactable = true;
            lockedWeapons[0].transform.parent.GetComponent<Button>().interactable = true;
            Destroy(lockedWeapons[3]);
            Destroy(lockedWeapons[2]);
            Destroy(lockedWeapons[1]);
            Destroy(lockedWeapons[0]);
        }
        else if (PlayerPrefs.GetInt("lvl") >= 17)
        {
            lockedWeapons[2].transform.parent.GetComponent<Button>().interactable = true;
            lockedWeapons[1].transform.parent.GetComponent<Button>().interactable = true;
            lockedWeapons[0].transform.parent.GetComponent<Button>().interactable = true;
            Destroy(lockedWeapons[2]);
            Destroy(lockedWeapons[1]);
            Destroy(lockedWeapons[0]);
        }
        else if (PlayerPrefs.GetInt("lvl") >= 12)
        {
            lockedWeapons[1].transform.parent.GetComponent<Button>().interactable = true;
            lockedWeapons[0].transform.parent.GetComponent<Button>().interactable = true;
            Destroy(lockedWeapons[1]);
            Destroy(lockedWeapons[0]);
        }
        else if (PlayerPrefs.GetInt("lvl") >= 4)
        {
            lockedWeapons[0].transform.parent.GetComponent<Button>().interactable = true;
            Destroy(lockedWeapons[0]);
        }


		// Unity's GetInt returns 0 for a missing key, so the score shows 0 until aktualnyWynik has
		// been stored.
		score.text = PlayerPrefs.GetInt("aktualnyWynik").ToString();
        exp.text = "EXP " + PlayerPrefs.GetInt("exp").ToString() + "/100";
        level.text = "Level " + PlayerPrefs.GetInt("lvl").ToString();
        hpGracza.text = "HP" + PlayerPrefs.GetInt("hpGracza").ToString() + "/100";
        // Dividing by 100f keeps the division in floats, so 100 health gives a fill of 1 and 45
        // gives 0.45, rather than integer results.
        hpGraczaImg.fillAmount = PlayerPrefs.GetInt("hpGracza") / 100f;
        invetory[0].text = "x" + PlayerPrefs.GetInt("iloscPrzyjazdu").ToString();
        invetory[1].text = "x" + PlayerPrefs.GetInt("iloscJetpack").ToString();
        invetory[3].text = "x" + PlayerPrefs.GetInt("iloscHak").ToString();
        invetory[4].text = "x" + PlayerPrefs.GetInt("iloscRobot").ToString();

        _rBody = GetComponent<CharacterController>();
        _myTransform = GetComponent<Transform>();
        _animator = GetComponent<Animator>();
        gameCtrl = GameObject.FindGameObjectWithTag("gameCtrl");
        bHUD = gameCtrl.GetComponent<builderHUD>();

        // The children of the tagged object become spawn points in child order. The spawners take
        // the first point that qualifies, so this order decides priority.
        GameObject p_ulica = GameObject.FindGameObjectWithTag("p_ulica");
        for (int i = 0; i < p_ulica.transform.childCount; i++)
        {
            globalData.dataGlobal.p_ulica.Add(p_ulica.transform.GetChild(i).gameObject);
        }

        GameObject p_cywile = GameObject.FindGameObjectWithTag("p_cywile");
        for (int i = 0; i < p_cywile.transform.childCount; i++)
        {
            globalData.dataGlobal.p_cywile.Add(p_cywile.transform.GetChild(i).gameObject);
        }

        TrafficLaneManager.Instance.SetActiveMap(0);
        TrafficLaneManager.Instance.AddMonitoredTransform(this.transform);
        // The loop ends only once TotalAIVehicles reaches 50, so it relies on each spawn call
        // eventually raising that count.
        while (TrafficLaneManager.Instance.TotalAIVehicles < 50)
        {
            TrafficLaneManager.Instance.SpawnRandomTrafficVehicle();
        }
        // Scheduled by method name, so renaming tworzenieCywili stops civilian spawning without
        // any compile error.
        InvokeRepeating("tworzenieCywili", 0.5f, 3f);
        globalData.dataGlobal.bronDoWlaczenia = bronie[1];
    }

    void showIAD()
    {

    }

    public void wylaczDialogUnlocked()
    {
        // The title and weapon name are found by fixed child indexes, so reordering the dialog's
        // hierarchy changes which Text is read.
        Transform t = infoUnlocked.transform.GetChild(0).GetChild(0).GetChild(0);
        Text nazwaWeapon = infoUnlocked.transform.GetChild(0).GetChild(2).GetComponent<Text>();
        Text t2 = t.GetComponent<Text>();
        // Only a title containing WEAPON switches weapons; any other dialog, or a name outside the
        // four cases, just closes.
        if (t2.text.Contains("WEAPON"))
        {
            switch (nazwaWeapon.text)
            {
                case "UZI":
                    RifleShooting.setWeapon(1);
                    break;
                case "MK4":
                    RifleShooting.setWeapon(2);
                    break;
                case "BAZOOKA":
                    RifleShooting.setWeapon(3);
                    break;
                case "GRENADE":
                    RifleShooting.setWeapon(4);
                    break;
            }
        }
        infoUnlocked.SetActive(false);
    }

    public void addJumpFunc()
    {
        // Only a grounded press does anything. Once the lift ends, canJump is false again, so a
        // grounded press during the one second wait can start a new lift.
        if (_rBody.isGrounded)
        {
            addJump = true;
            if (!canJump)
            {
                StartCoroutine("addJumpFunc2");
            }
        }
    }

    IEnumerator addJumpFunc2()
    {
        canJump = true;
        float tmp = 0;
        while (tmp < 0.15f)
        {
            // Moving 70 units per second for 0.15 seconds lifts about 10.5 units, whatever the
            // frame rate.
            _rBody.Move(transform.up * 70 * Time.deltaTime);
            tmp += Time.deltaTime;
            yield return null;
        }
        canJump = false;
        // addJump stays true for one more second after the lift, keeping Update on air movement
        // while the character falls.
        yield return new WaitForSeconds(1f);
        addJump = false;
    }

    // Update is called once per frame
    void Update()
    {
        // This copies the list reference, not its contents, so test shows the live list.
        test = globalData.dataGlobal.robotyGracza;
        float _inputX = CnControls.CnInputManager.GetAxis("Horizontal");
        float _inputZ = CnControls.CnInputManager.GetAxis("Vertical");

        Vector3 _inputVec = new Vector3(_inputX, _inputZ);
        // The ray starts 2 units above the character's origin and points along its forward axis;
        // only the hitColl output is kept, and the return value is ignored.
        Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z), transform.TransformDirection(Vector3.forward), out hitColl, Mathf.Infinity);
        // The crosshair is placed at the screen point of the shared target, so the two stay
        // aligned as the camera moves.
        Vector3 c = Camera.main.WorldToScreenPoint(globalData.dataGlobal.cel); 
        celownik.position = c;


        Vector3 h = globalData.dataGlobal.cel - pktWystrzalu.position;

        pktWystrzalu.rotation = Quaternion.LookRotation(h);
        
        // A squared magnitude of 0.001 is a dead zone of about 0.032 in stick length. Movement is
        // skipped after the game ends or during a grapple, and the else branch then handles both
        // the grapple and idling.
        if (_inputVec.sqrMagnitude > 0.001f && !globalData.dataGlobal.koniecGry && !globalData.dataGlobal.uruchomHak)
        {
            // The IsInvoking check keeps the 0.4 second walk sound loop from being scheduled again
            // every frame.
            if (!bHUD.IsInvoking("walkAudioFunc") && !globalData.dataGlobal.jetpack)
            {
                bHUD.InvokeRepeating("walkAudioFunc", 0, 0.4f);
            }
            // In the air, the character always moves forward at full speed; vertical input is
            // ignored and horizontal input only turns it.
            if (globalData.dataGlobal.jetpack || addJump)
            {
                _myTransform.Rotate(new Vector3(0, _inputVec.x * rotateSpeed, 0) * Time.deltaTime);
                _rBody.Move(transform.forward * _speedMovement * Time.deltaTime);
            }
            else
            {
                Vector3 _movement = transform.forward * _speedMovement;
                // The first branch catches 0 to 0.5, so the next branch only ever sees values of
                // 0.5 or more. For example, 0.3 only turns the character, while 0.7 turns it and
                // moves it forward.
                if (_inputZ >= 0 && _inputZ < 0.5f)
                {
                    _myTransform.Rotate(new Vector3(0, _inputVec.x * rotateSpeed, 0) * Time.deltaTime);
                }
                else if (_inputZ > 0.1f)
                {
                    _myTransform.Rotate(new Vector3(0, _inputVec.x * rotateSpeed, 0) * Time.deltaTime);
                    _rBody.Move(_movement * Time.deltaTime);
                }
                else
                {
                    _myTransform.Rotate(new Vector3(0, _inputVec.x * rotateSpeed, 0) * Time.deltaTime);
                    // Backing up needs the stick nearly straight down: -0.95 with x at 0.2 backs
                    // up at half speed, while -0.95 with x at 0.8 only turns.
                    if (_inputZ <= -0.9f && _inputX >= -0.5f && _inputX <= 0.5f)
                    {
                        _rBody.Move(-(_movement / 2) * Time.deltaTime);
                    }
                }

                _movement.y -= 1 * Time.deltaTime;

            }


            if (globalData.dataGlobal.jetpack == false)
            {
                if (!_animator.GetBool("biegnie"))
                {
                    _animator.SetBool("biegnie", true);
                }
                _animator.SetBool("jetpack", false);
            }
            else
            {
                // Roll is cleared while the jetpack is on, so the character stays upright as it
                // turns.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
                _animator.SetBool("jetpack", true);
                bHUD.CancelInvoke("walkAudioFunc");
            }
        }
        else
        {
            if (globalData.dataGlobal.uruchomHak)
            {
                // A grapple target farther than 600 units, or already within 10, cancels the
                // grapple at once.
                if (Vector3.Distance(transform.position, globalData.dataGlobal.hakPosition) < 600f)
                {
                    bHUD.CancelInvoke("walkAudioFunc");
                    if (Vector3.Distance(transform.position, globalData.dataGlobal.hakPosition) > 10)
                    {
                        // Within a single grapple, the animator state check and the pending Invoke
                        // check together keep the charge, sound and setup from repeating on later
                        // frames.
                        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("bazooka_hak") && globalData.dataGlobal.uruchomHak)
                        {
                            if (!IsInvoking("hakEffectStart"))
                            {
                                AudioSource aa = transform.GetComponent<AudioSource>();
                                aa.enabled = true;
                                aa.PlayOneShot(hakAudio, 1f);
                                // The line's ends are collapsed before it is enabled, so nothing
                                // stale is drawn during the 0.2 second delay.
                                hakLineRender.SetPosition(0, Vector3.zero);
                                hakLineRender.SetPosition(1, Vector3.zero);
                                hakLineRender.enabled = true;
                                int tmp = PlayerPrefs.GetInt("iloscHak");
                                tmp = tmp - 1;
                                PlayerPrefs.SetInt("iloscHak", tmp);
                                PlayerPrefs.Save();
                                iloscHak.text = "x" + tmp.ToString();
                                Invoke("hakEffectStart", 0.2f);
                            }
                        }
                        // The target's height is replaced by the character's own, so it turns only
                        // around the vertical axis.
                        transform.LookAt(new Vector3(globalData.dataGlobal.hakPosition.x, transform.position.y, globalData.dataGlobal.hakPosition.z));
                        if (!IsInvoking("hakEffectStart"))
                        {
                            // Each frame closes 3 percent of the remaining gap, so 100 units
                            // become 97 and then 94.09. Reaching 10 units from 100 takes about 76
                            // frames, so the pull is faster at higher frame rates.
                            transform.position = Vector3.Lerp(transform.position, globalData.dataGlobal.hakPosition, 0.03f);
                            hakLineRender.SetPosition(0, hakLineRender.transform.position);
                            hakLineRender.SetPosition(1, globalData.dataGlobal.hakPosition);
                        }

                        if (Vector3.Distance(transform.position, globalData.dataGlobal.hakPosition) <= 10f)
                        {
                            _animator.SetBool("hak", false);
                            hakEffect.Stop();
                            hakLineRender.enabled = false;
                            // Restores the 60 degree field of view that hakEffectStart widened to
                            // 100.
                            Camera.main.fieldOfView = 60;
                            globalData.dataGlobal.uruchomHak = false;
                        }
                    }
                    else
                    {
                        globalData.dataGlobal.uruchomHak = false;
                    }
                }else
                {
                    globalData.dataGlobal.uruchomHak = false;
                }
            }
            else
            {
                // With no input, no grapple, or the game over, the run animation and walk sound
                // stop.
                _animator.SetBool("biegnie", false);
                bHUD.CancelInvoke("walkAudioFunc");
            }
        }
    }

    private void tworzenieAut()
    {
        // At most 4 cars. A point qualifies only if it is 100 to 250 units from auto_target and is
        // not the last point used, so a point at 80 or 300 units is skipped. Each call spawns at
        // most one car, at the first qualifying point in list order.
        if (globalData.dataGlobal.liczbaAut < 4)
        {
            for (int i = 0; i < globalData.dataGlobal.p_ulica.Count; i++)
            {
                if (Vector3.Distance(auto_target.transform.position, globalData.dataGlobal.p_ulica[i].transform.position) > 100
                    && wczesniejszy_pkt != globalData.dataGlobal.p_ulica[i].transform.position
                    && Vector3.Distance(auto_target.transform.position, globalData.dataGlobal.p_ulica[i].transform.position) < 250)
                {
                    ulica = globalData.dataGlobal.p_ulica[i].transform;
                    wczesniejszy_pkt = globalData.dataGlobal.p_ulica[i].transform.position;
                    GameObject obj = Instantiate(auta[Random.Range(0, auta.Length)], 
                    ulica.transform.position, ulica.transform.rotation);
                    globalData.dataGlobal.auta.Add(obj);
                    globalData.dataGlobal.liczbaAut++;
                    return;
                }
            }
        }
    }

    private void tworzenieCywili()
    {
        // At most 6 civilians. A point qualifies at 30 to 120 units from the player. Spawned
        // civilians are only counted, not kept in a list, and each call spawns at most one.
        if (globalData.dataGlobal.liczbaCywili < 6)
        {
            for (int i = 0; i < globalData.dataGlobal.p_cywile.Count; i++)
            {
                if (Vector3.Distance(transform.position, globalData.dataGlobal.p_cywile[i].transform.position) > 30
                    && wczesniejszy_pkt != globalData.dataGlobal.p_cywile[i].transform.position
                    && Vector3.Distance(transform.position, globalData.dataGlobal.p_cywile[i].transform.position) < 120)
                {
                    cywilPkt = globalData.dataGlobal.p_cywile[i].transform;
                    wczesniejszy_pkt = globalData.dataGlobal.p_cywile[i].transform.position;
                    Instantiate(cywile[Random.Range(0, cywile.Length)], cywilPkt.transform.position, cywilPkt.transform.rotation);
                    globalData.dataGlobal.liczbaCywili++;
                    return;
                }
            }
        }
    }

    private void levelUpAnimFunc()
    {
        // Reward mode only displays x10 for the current item kind; the stored count is changed by
        // dodajNagrode, not here.
        infoItemow(10, true);
        levelUpAnim.Play("anim_levelUp");
    }

    public void comeInFunc()
    {
        // Toggles the panel, but refuses to hide it while vehicleController reports isOnBike.
        if (comeIn.activeInHierarchy)
        {
            if (!transform.GetComponent<vehicleController>().isOnBike)
            {
                comeIn.SetActive(false);
            }
        }else
        {
            comeIn.SetActive(true);
        }
    }

    public void dodajNagrode()
    {
        // Adds 10 to the stored count for the current item kind, matching the x10 shown by
        // levelUpAnimFunc; an unknown kind changes nothing.
        if (globalData.dataGlobal.rodzajItemu == "rakieta")
        {
            int tmp = PlayerPrefs.GetInt("iloscRakiet") + 10;
            dodajIzapiszItemUI("rakieta", tmp);
        }
        else if (globalData.dataGlobal.rodzajItemu == "jetpack")
        {
            int tmp = PlayerPrefs.GetInt("iloscJetpack") + 10;
            dodajIzapiszItemUI("jetpack", tmp);
        }
        else if (globalData.dataGlobal.rodzajItemu == "rower")
        {
            int tmp = PlayerPrefs.GetInt("iloscPrzyjazdu") + 10;
            dodajIzapiszItemUI("rower", tmp);
        }else if (globalData.dataGlobal.rodzajItemu == "hak")
        {
            int tmp = PlayerPrefs.GetInt("iloscHak") + 10;
            dodajIzapiszItemUI("hak", tmp);
        }else if (globalData.dataGlobal.rodzajItemu == "robot")
        {
            int tmp = PlayerPrefs.GetInt("iloscRobot") + 10;
            dodajIzapiszItemUI("robot", tmp);
        }
    }

    public void aktualnijExp()
    {
        // The integer Random.Range excludes its upper bound, so each call adds 1 to 4.
        int tmp = PlayerPrefs.GetInt("exp") + Random.Range(1, 5);
        // Leftover experience is discarded on level up: 98 plus 4 gives 102, and exp is set to 0,
        // not 2. The score is written only in the else branch.
        if (tmp >= 100)
        {
            exp.text = "EXP 0/100";
            int lv = PlayerPrefs.GetInt("lvl") + 1;
			level.text = "Level " + lv.ToString();
            // The reward panel appears one second after the level text changes.
            Invoke("levelUpAnimFunc", 1f);
            aSourceLevelUp.Play();
            PlayerPrefs.SetInt("lvl", lv);
            PlayerPrefs.SetInt("exp", 0);
            PlayerPrefs.Save();
        }
        else
        {
            exp.text = "EXP " + tmp.ToString() + "/100";
            PlayerPrefs.SetInt("exp", tmp);
            PlayerPrefs.SetInt("score", globalData.dataGlobal.wynik);
            PlayerPrefs.Save();
        }
    }

    public void infoItemow(int ileDodac, bool czyToNagroda)
    {
        string tmp = globalData.dataGlobal.rodzajItemu;

        // Every kind in this group shows imgItemu[0]. In pickup mode the sum is based on
        // iloscRakiet, but tmp is passed as the item name, and dodajIzapiszItemUI stores only for
        // "rakieta". For the other names in this group it matches no branch and nothing is
        // written.
        if (tmp == "rakieta" || tmp == "pistolet" || tmp == "uzi" || tmp == "mk4" || tmp == "grenade" || tmp == "hp" || tmp == "case")
        {
            int tmp2 = PlayerPrefs.GetInt("iloscRakiet") + ileDodac;
            if (czyToNagroda)
            {
                nagrodyImg.sprite = imgItemu[0];
                iloscNagrody.text = "x" + ileDodac;
            }
            else
            {
                rodzajItemu.sprite = imgItemu[0];
                iloscItemu.text = "x" + ileDodac;
                dodajIzapiszItemUI(tmp, tmp2);
            }

            // These sprite overrides run after the branch above in both modes, and "case" also
            // clears the count text.
            if (tmp == "hp")
            {
                rodzajItemu.sprite = imgItemu[5];
            }
            if(tmp == "case")
            {
                rodzajItemu.sprite = imgItemu[10];
                iloscItemu.text = string.Empty;
            }

        }
        else if (tmp == "jetpack")
        {
            int tmp2 = PlayerPrefs.GetInt("iloscJetpack") + ileDodac;
            if (czyToNagroda)
            {
                nagrodyImg.sprite = imgItemu[1];
                iloscNagrody.text = "x" + ileDodac;
            }
            else
            {
                rodzajItemu.sprite = imgItemu[1];
                iloscItemu.text = "x" + ileDodac;
                dodajIzapiszItemUI(tmp, tmp2);
            }
        }
        else if (tmp == "rower")
        {
            int tmp2 = PlayerPrefs.GetInt("iloscPrzyjazdu") + ileDodac;
            if (czyToNagroda)
            {
                nagrodyImg.sprite = imgItemu[2];
                iloscNagrody.text = "x" + ileDodac;
            }
            else
            {
                rodzajItemu.sprite = imgItemu[2];
                iloscItemu.text = "x" + ileDodac;
                dodajIzapiszItemUI(tmp, tmp2);
            }
        }
        else if (tmp == "hak")
        {
            int tmp2 = PlayerPrefs.GetInt("iloscHak") + ileDodac;
            if (czyToNagroda)
            {
                nagrodyImg.sprite = imgItemu[3];
                iloscNagrody.text = "x" + ileDodac;
            }
            else
            {
                rodzajItemu.sprite = imgItemu[3];
                iloscItemu.text = "x" + ileDodac;
                dodajIzapiszItemUI(tmp, tmp2);
            }
        }
        else if (tmp == "robot")
        {
            int tmp2 = PlayerPrefs.GetInt("iloscRobot") + ileDodac;
            if (czyToNagroda)
            {
                nagrodyImg.sprite = imgItemu[4];
                iloscNagrody.text = "x" + ileDodac;
            }
            else
            {
                rodzajItemu.sprite = imgItemu[4];
                iloscItemu.text = "x" + ileDodac;
                dodajIzapiszItemUI(tmp, tmp2);
            }
        }
        // The panel is shown for one second in every case, even when the item kind matched no
        // branch.
        infoMineraly.SetActive(true);
        Invoke("infoItemowCd", 1f);
    }

    /// <summary>
    /// ilosc is the new total, not an increment, so callers compute the sum first. This method does
    /// not call PlayerPrefs.Save.
    /// </summary>
    public void dodajIzapiszItemUI(string jakiItem, int ilosc)
    {
        if (jakiItem == "rakieta")
        {
            // The "rakieta" count has no inventory text here; storing it also hides videoAd if
            // that object is active.
            PlayerPrefs.SetInt("iloscRakiet", ilosc);

            if(globalData.dataGlobal.videoAd != null)
            {
                if (globalData.dataGlobal.videoAd.activeInHierarchy)
                {
                    globalData.dataGlobal.videoAd.SetActive(false);
                }
            }

        }
        else if (jakiItem == "jetpack")
        {
            invetory[1].text = "x" + ilosc.ToString();
            PlayerPrefs.SetInt("iloscJetpack", ilosc);
        }
        else if (jakiItem == "rower")
        {
            invetory[0].text = "x" + ilosc.ToString();
            PlayerPrefs.SetInt("iloscPrzyjazdu", ilosc);
        }
        else if (jakiItem == "hak")
        {
            invetory[3].text = "x" + ilosc.ToString();
            PlayerPrefs.SetInt("iloscHak", ilosc);
        }
        else if (jakiItem == "robot")
        {
            invetory[4].text = "x" + ilosc.ToString();
            PlayerPrefs.SetInt("iloscRobot", ilosc);
        }
    }

    public void infoItemowCd()
    {
        infoMineraly.SetActive(false);
    }

    public void resetujScene()
    {
        AdBanner.gameObject.SetActive(true);
        AdBanner.anchoredPosition = new Vector3(0, 0,0);
        AdBanner.sizeDelta = new Vector2(150, 150);
        // The reload happens 10 seconds after this call: 6 seconds until load runs, then 4 more
        // inside load.
        Invoke("load", 6);
        AudioSource aa = transform.GetComponent<AudioSource>();
        aa.enabled = true;
        aa.PlayOneShot(endOfGame, 1f);
    }

    void load()
    {
        Invoke("zaladujScene", 4);
    }

    public void juzMozeStrzelac()
    {
        // globalData.dataGlobal.mozeStrzelac is set to false 0.9 seconds after this call.
        Invoke("juzMozeStrzelacCd", 0.9f);
    }

    void juzMozeStrzelacCd()
    {
        globalData.dataGlobal.mozeStrzelac = false;
    }

    /// <summary>
    /// Any collision cancels the grapple, as arrival does, and snaps to the standing animation.
    /// </summary>
    void OnCollisionEnter(Collision coll)
    {
        _animator.Play("bazooka_stoi");
        globalData.dataGlobal.uruchomHak = false;
        CancelInvoke("hakEffectStart");
        _animator.SetBool("hak", false);
        hakEffect.Stop();
        hakLineRender.enabled = false;
        Camera.main.fieldOfView = 60;
    }

    void hakEffectStart()
    {
        // Runs 0.2 seconds after the grapple starts. While it is still pending, Update does not
        // pull the character.
        Camera.main.fieldOfView = 100;
        _animator.Play("bazooka_hak");
        _animator.SetBool("hak", true);
        hakEffect.Play();
    }

    void uruchomAdmob()
    {
    }

    public void zaladujScene()
    {
        // Reloads the active scene by build index, and Awake then resets the shared state for the
        // new run.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
