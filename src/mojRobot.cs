/*
 * A companion robot that follows the player and fights enemies in the shared atakujaceMniePostacie
 * list. mojRobotE re-runs each second: it raises atakowanie while the list has entries, sets the
 * stopping distance and drives the running animation from velocity. It then either trails the
 * player or moves to a chosen enemy, starting zacznijAtakowacPrzeciwnika once stopped.
 * checkForNull prunes the shared list every 2 s, and odejmnijZdrowie handles damage and death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class mojRobot : MonoBehaviour {

	public int mojeZdrowie = 100;
	public NavMeshAgent nma;
	public Animator mojAnim;
	public Transform pktWystrzalu;
	int przeciwnik;
	bool przeciwnikInt;
	public List<GameObject> przeciwnicy;

	ParticleSystem ps;
	public ParticleSystem ps2;

	float randomZ;
	float randomX;
	float timeT;

	bool atakuje;
	public bool czyAtakuje;
	public GameObject rakieta, wrak;
	
	// Use this for initialization
	void Start () {
		ps = pktWystrzalu.GetComponent<ParticleSystem>();
		InvokeRepeating("checkForNull", 2, 2);
		// List<T> is a reference type, so this field shares the global list rather than copying
		// it.
		przeciwnicy = globalData.dataGlobal.atakujaceMniePostacie;

		// Refreshed by checkForNull, which clears the list only outside an attack.
		czyAtakuje = globalData.dataGlobal.atakowanie;

		// The int overload returns 1 to 4, giving each robot a fixed x/z offset from the player.
		randomX = Random.Range(1, 5);
		randomZ = Random.Range(1, 5);

		StartCoroutine("mojRobotE");
	}

		IEnumerator mojRobotE(){

		if (globalData.dataGlobal.atakujaceMniePostacie.Count > 0){

			globalData.dataGlobal.atakowanie = true;

		} else if (!globalData.dataGlobal.atakowanie){

			globalData.dataGlobal.atakowanie = false;

		}
		if (globalData.dataGlobal.atakowanie)
		{
			// While attacking the robot halts 30 units from its target; otherwise it halts 10 from
			// the player, and the fire effect and attack loop stop.
			if (nma.stoppingDistance != 30)
			{
				nma.stoppingDistance = 30;
			}

		} else if (nma.stoppingDistance != 10){
			
			nma.stoppingDistance = 10;
			ps.Stop();
			StopCoroutine("zacznijAtakowacPrzeciwnika");
			atakuje = false;
		}

		if (Vector3.Magnitude(nma.velocity) > 1f)
		{
			if (mojAnim.GetBool("biegnie") != true)
			{
				mojAnim.SetBool("biegnie", true);
			}
		}
		else
		{
			if (mojAnim.GetBool("biegnie")){

			mojAnim.SetBool("biegnie", false);
			}
		}

		if (!globalData.dataGlobal.atakowanie)
		{
			nma.destination = new Vector3 (globalData.dataGlobal.graczGlowny.transform.position.x + randomX, globalData.dataGlobal.graczGlowny.transform.position.y, globalData.dataGlobal.graczGlowny.transform.position.z + randomZ);
			if (przeciwnikInt){

				przeciwnikInt = false;

			}
		}
		else
		{
			// A target index is drawn once per attack and kept until atakowanie falls, which
			// resets przeciwnikInt.
			if (!przeciwnikInt){

				przeciwnik = Random.Range(0, globalData.dataGlobal.atakujaceMniePostacie.Count);
				przeciwnikInt = !przeciwnikInt;
		}		if (globalData.dataGlobal.atakujaceMniePostacie.Count > 0)
			{if (globalData.dataGlobal.atakujaceMniePostacie.Count > przeciwnik){

				// The bool test on the entry skips enemies destroyed but not yet pruned by
				// checkForNull.
				if (globalData.dataGlobal.atakujaceMniePostacie.Exists(x => x == globalData.dataGlobal.atakujaceMniePostacie[przeciwnik]) && globalData.dataGlobal.atakujaceMniePostacie[przeciwnik])
					{
				nma.SetDestination(globalData.dataGlobal.atakujaceMniePostacie[przeciwnik].transform.position);
				transform.LookAt(globalData.dataGlobal.atakujaceMniePostacie[przeciwnik].transform);

					}
				} else if (globalData.dataGlobal.atakujaceMniePostacie[0]) {

				nma.SetDestination(globalData.dataGlobal.atakujaceMniePostacie[0].transform.position);
			
			}
			}
			// Firing starts only when the agent has stopped and no attack loop runs; atakuje stays
			// true until the non-attacking branch clears it.
			if (nma.velocity == Vector3.zero && atakuje == false && globalData.dataGlobal.atakujaceMniePostacie.Count > przeciwnik)
			{

				if (globalData.dataGlobal.atakujaceMniePostacie.Exists(x => x == globalData.dataGlobal.atakujaceMniePostacie[przeciwnik]))
				{StartCoroutine("zacznijAtakowacPrzeciwnika");
				}

			}
		}

		yield return new WaitForSeconds(1f);

		StartCoroutine("mojRobotE");

	}

	public IEnumerator wlaczChodzenieRobota(){

		yield return new WaitForSeconds(0.5f);

		nma.enabled = true;

	}

	IEnumerator zacznijAtakowacPrzeciwnika(){

		atakuje = true;

		yield return new WaitForSeconds(Random.Range(0.5f, 2.0f));
		nma.updateRotation = true;

		if (globalData.dataGlobal.atakujaceMniePostacie.Count > przeciwnik && globalData.dataGlobal.atakujaceMniePostacie[przeciwnik] != null)
		{
			transform.LookAt(globalData.dataGlobal.atakujaceMniePostacie[przeciwnik].transform);
			pktWystrzalu.LookAt(globalData.dataGlobal.atakujaceMniePostacie[przeciwnik].transform);
		}

		RaycastHit hit;
		// The ray starts 2 units up; the shot effect plays only when it hits something other than
		// the player or a robotGracza.
		Physics.Raycast(new Vector3 (transform.position.x, transform.position.y + 2, transform.position.z), transform.TransformDirection(Vector3.forward), out hit, Mathf.Infinity);
		
		if(hit.collider != null){
			
			if (hit.collider.tag != "Player" && hit.collider.tag != "robotGracza"){
				ps2.Play();
				if (!ps.isPlaying){
				ps.Play();
				}
			}
		}

		yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
		StartCoroutine("zacznijAtakowacPrzeciwnika");
	}

	IEnumerator odejmnijZdrowie(){

		// The int overload removes 1 to 4 points per hit; at zero or below the tag is cleared, the
		// death animation plays and the object is destroyed 5 s later.
		mojeZdrowie = mojeZdrowie - Random.Range(1, 5);

		mojAnim.Play("bazooka_dostal");

		if (mojeZdrowie <= 0){

			transform.tag = "Untagged";
			ps.Stop();
			mojAnim.Play("bazooka_koniecgry");
			yield return new WaitForSeconds(5f);
			Destroy(this.gameObject);
		}

	}

	void checkForNull(){

		czyAtakuje = globalData.dataGlobal.atakowanie;
		if (!czyAtakuje)
		{
			globalData.dataGlobal.atakujaceMniePostacie.Clear();
		}	
		globalData.dataGlobal.atakujaceMniePostacie.RemoveAll(pustePostacie => pustePostacie == null);

	}
}
