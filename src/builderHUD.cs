using System.Collections;
using UnityEngine;

/// <summary>
/// Builder HUD on the gameCtrl object: the build target, the score sprites and the sound effects,
/// played by clip name.
/// </summary>
public class builderHUD : MonoBehaviour
{
	public Transform buildTarget;
	public Sprite[] punktacjaImgs;
	public AudioSource aSource;
	public AudioClip[] aClips;

	public IEnumerator audioManager(string name, float delay)
	{
		yield return new WaitForSeconds(delay);
		graj(name);
	}

	public void walkAudioFunc()
	{
		graj("walk");
	}

	void graj(string name)
	{
		aSource.PlayOneShot(System.Array.Find(aClips, c => c.name == name), 1f);
	}
}
