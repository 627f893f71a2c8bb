/*
 * When the player enters this trigger, sets this object as the builder HUD's build target, finding
 * gameCtrl only once.
 */
using UnityEngine;

public class objBuildTrigger : MonoBehaviour {

	GameObject gameCtrl;
	builderHUD bHUD;
	
    void OnTriggerEnter(Collider coll){

		if (coll.tag == "Player")
		{
			if (gameCtrl == null)
			{
				gameCtrl = GameObject.Find("gameCtrl");
				bHUD = gameCtrl.GetComponent<builderHUD>();
			}

			bHUD.buildTarget = this.gameObject.transform;
		}
    }
}
