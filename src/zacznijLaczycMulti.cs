/*
 * Prefills the nickname field with a random numbered default; ok saves it as playerName, shows the
 * connection object and destroys the parent UI 0.15 s later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class zacznijLaczycMulti : MonoBehaviour
{
	public InputField nick;
	public GameObject connection;

	void Start ()
	{
		// Random.Range with ints excludes the maximum, so the suffix runs from 0 to 999.
		nick.text = "Quest" + Random.Range(0, 1000).ToString();
	}
	
	public void ok()
	{
		PlayerPrefs.SetString("playerName", nick.text);
		connection.SetActive(true);
		StartCoroutine("zniszcz");
	}
	
	IEnumerator zniszcz()
	{
		yield return new WaitForSeconds(0.15f);
		Destroy (transform.parent.gameObject);
	}
}
