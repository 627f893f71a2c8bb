/*
 * An enemy that chases and attacks the player, or a ridden two-wheel vehicle, after it enters this
 * trigger. OnTriggerEnter starts startAttack, which drives the NavMeshAgent to the target, adds
 * this enemy to the shared atakujaceMniePostacie list, turns toward the target and runs strzelaj
 * when a forward ray meets a player-side collider. OnTriggerExit stops every coroutine and clears
 * the shared atakowanie flag. zniszcz drops a pickup and destroys the enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AI;

public class mechCtrl : MonoBehaviour {

	public AudioSource aSource;
	public AudioClip[] aClips;
	
	public Animator anim;
	public int zmienAnim;
	public GameObject wrakRobota;
	public bool attack;
	GameObject mainChar;
	Vector3 posGracza;
	Vector3[] punkty;
	Animator animGracza;
	mainCharacterCtrl mCh;

	bool playerInBox;
	bool szukajGracza;
	NavMeshAgent nmaRobota;

	public GameObject[] naboje;

	float stopien;
	public int mojeZdrowie = 100;
	NavMeshAgent nma;
	public Transform pktWystrzalu;
	public ParticleSystem ps;
	public ParticleSystem ps2;
	public BoxCollider bc;
	public bool dog;

	float czasObrotu;
	bool inArea;
	public SkinnedMeshRenderer smr;
	bool strzela;

	Collider collA;

	void Start(){

		Invoke("updateHP", 1.0f);
		globalData.dataGlobal.auta.Add(gameObject);
		nma = GetComponent<NavMeshAgent>();
		// Adding a random 1 to 5 spreads instances out: a base of 2 may become 3.4 for one enemy
		// and 6.8 for another.
		nma.stoppingDistance = nma.stoppingDistance + Random.Range(1.0f, 5.0f);
	}

	void updateHP(){

		// With lvl 4 saved this gives 112; with no key GetInt returns 0, giving 100.
		mojeZdrowie = 100 + PlayerPrefs.GetInt("lvl") * 3;

	}

	void OnTriggerEnter(Collider coll){

		// && binds tighter than ||, so the ridden and five-children checks apply only to the
		// vehicle tag, and any Player qualifies.
		if (coll.tag == "Player" || coll.tag == "vehicle_two_wheels" && globalData.dataGlobal.naMaszynie && coll.transform.childCount == 5){

			bc.enabled = true;
			anim.enabled = true;
			transform.GetChild(0).gameObject.SetActive(true);
			inArea = true;
			collA = coll;
			// Stopping first restarts the loop instead of running two copies when a second
			// qualifying collider enters.
			StopCoroutine("startAttack");
			StartCoroutine("startAttack");
		}
	}

	IEnumerator startAttack(){

		if (collA.tag == "Player" || collA.tag == "vehicle_two_wheels" && globalData.dataGlobal.naMaszynie && collA.transform.childCount == 5)
		{
			anim.SetBool("biegnie", true);
			while (Vector3.Distance(this.transform.position, collA.transform.position) > nma.stoppingDistance)
			{
				inArea = false;
				nma.SetDestination(collA.transform.position);
				yield return null;
			}
			anim.SetBool("biegnie", false);

			if (!globalData.dataGlobal.atakujaceMniePostacie.Exists(x => this.gameObject == x))
			{
				globalData.dataGlobal.atakujaceMniePostacie.Add(this.gameObject);
			}			

			// inArea stays true only when the first pass finds the target already within stopping
			// distance, so the alert clip plays at most once per entry.
			if (inArea)
			{
				aSource.PlayOneShot(aClips[0], 1.0f);
				inArea = false;
			}

			Quaternion targetRotation = Quaternion.LookRotation(collA.transform.position - this.transform.position);
			// Each pass turns by 2*deltaTime of the remaining angle, about 3% per frame at 60 fps.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 2*Time.deltaTime);

			RaycastHit hit;
			Physics.Raycast((transform.position + Vector3.up), transform.TransformDirection(Vector3.forward), out hit, Mathf.Infinity);
		
			Debug.DrawRay(transform.position + Vector3.up, transform.TransformDirection(Vector3.forward) * 100, Color.red, 0.1f);
		
			// The dog variant deals 1 damage per pass and then pauses 0.5 to 1.5 s; strzelaj bites once
			// more when the ray below meets the target.
			if (dog)
			{
				globalData.dataGlobal.hpGracza(1);
				yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
			}
			
			if(hit.collider != null){
				
				if (hit.collider.tag == "Player" || hit.collider.tag == "robotGracza" || hit.collider.tag == "vehicle_two_wheels"){

					if (hit.collider.tag == "vehicle_two_wheels"){

						// The child-count test guards GetChild(4), which aims the muzzle at the
						// vehicle's fifth child.
						if (hit.collider != null && hit.collider.transform.childCount == 5)
							{
								pktWystrzalu.LookAt(hit.collider.transform.GetChild(4));
							}
					} else {
						pktWystrzalu.LookAt(hit.collider.transform.GetChild(0).GetChild(2));
					}
					
						// strzela keeps one strzelaj running at a time and is reset when it ends
						// or on exit.
						if(!strzela){
							strzela = true;
							StartCoroutine("strzelaj");
						}
				}
			}
		}
		yield return null;
		// A fresh instance runs next frame, so the loop lasts until OnTriggerExit stops all
		// coroutines.
		StartCoroutine("startAttack");
		// repeat
	}

	void OnTriggerExit(Collider coll){

		if (coll.tag == "Player" || coll.tag == "vehicle_two_wheels" && globalData.dataGlobal.naMaszynie && coll.transform.childCount == 5){

			bc.enabled = false;
			globalData.dataGlobal.atakowanie = false;
			anim.enabled = false;
			StopAllCoroutines();
			strzela = false;
			collA = null;

			zmienUstawieniaAudio();

		}
	}

	IEnumerator strzelaj(){

		if (!dog){
			// After 0.4 to 1 s the gun clip loops with both particle systems for 0.8 to 2 s, then
			// the idle clip is restored.
			yield return new WaitForSeconds(Random.Range(0.4f, 1.0f));
			aSource.clip = aClips[1];
			aSource.loop = true;
			aSource.Play();
			ps.Play();
			ps2.Play();
			yield return new WaitForSeconds(Random.Range(0.8f, 2.0f));
			ps.Stop();
			ps2.Stop();

			zmienUstawieniaAudio();

			strzela = false;
		} else {
			globalData.dataGlobal.hpGracza(1);
		}

		strzela = false;
	}

	IEnumerator logikaAI(){

		yield return new WaitForSeconds(Random.Range(1, 3));
		anim.SetBool("biegnie", true);
		while (czasObrotu < Random.Range(1.0f, 5.0f))
		{
			transform.RotateAround(transform.position, Vector3.up, 45 * Time.deltaTime);
			czasObrotu += Time.deltaTime;
			yield return null;
		}
		czasObrotu = 0;
		anim.SetBool("biegnie", false);
		StartCoroutine("logikaAI");

	}

	void zmienUstawieniaAudio(){

			aSource.clip = aClips[0];
			aSource.loop = true;
			aSource.Stop();

	}

	public void zniszcz(){

		// The int overload excludes the upper bound, so a is 0 to naboje.Length - 1; indices 1 to
		// 4 fall back to 0 unless that weapon's key is saved, e.g. 3 without "bazooka" drops
		// naboje[0].
		int a = Random.Range(0, naboje.Length);

		if (a == 1){

			if (!PlayerPrefs.HasKey("uzi")){
				a = 0;
			}

		} else if (a == 2){

			if (!PlayerPrefs.HasKey("mk4")){

				a = 0;
			}
		
		} else if (a == 3){

			if (!PlayerPrefs.HasKey("bazooka")){

				a = 0;

			}
		} else if (a == 4){

			if (!PlayerPrefs.HasKey("grenade")){

				a = 0;
			}
		}

		Instantiate(naboje[a], new Vector3(transform.position.x, transform.position.y + 4.0f, transform.position.z), Quaternion.identity);
		globalData.dataGlobal.atakujaceMniePostacie.RemoveAll(pustePostacie => pustePostacie == null);
		globalData.dataGlobal.atakowanie = false;

		Destroy(gameObject);
	}
}
