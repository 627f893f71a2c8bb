using UnityEngine;

/// <summary>
/// An AI car of the traffic: drives forward along its heading at predkosc units a second.
/// </summary>
public class samochod_ctrl : MonoBehaviour
{
	public float predkosc = 10;

	void Start()
	{
		uruchom();
	}

	public void uruchom()
	{
		InvokeRepeating("jedz", 0, Time.fixedDeltaTime);
	}

	void jedz()
	{
		transform.Translate(Vector3.forward * predkosc * Time.fixedDeltaTime);
	}
}
