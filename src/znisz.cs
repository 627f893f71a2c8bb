/*
 * Destroys its object after a delay: 0.5 s for clones named punkty(Clone), otherwise
 * czasDoZniszczenia seconds (6 by default).
 */
using UnityEngine;

public class znisz : MonoBehaviour 
{
	public float czasDoZniszczenia = 6;
	
	void Start()
	{
		if (transform.name == "punkty(Clone)")
		{
			Invoke("zniszObj", 0.5f);
		}
		else
		{
			Invoke("zniszObj", czasDoZniszczenia);
		}
	}
	
	void zniszObj()
	{
		Destroy(transform.gameObject);
	}
}
