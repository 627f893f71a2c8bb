/*
 * Opens a fixed store developer page through Application.OpenURL when open is called.
 */
using UnityEngine;

public class www : MonoBehaviour 
{
	public void open()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
	}
}
