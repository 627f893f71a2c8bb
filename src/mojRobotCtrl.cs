/*
 * Plays audioS each time this object's collider starts a physics collision.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mojRobotCtrl : MonoBehaviour {

	public AudioSource audioS;

	private void OnCollisionEnter(Collision coll) {

		audioS.Play();
		
	}
}
