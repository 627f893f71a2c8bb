/*
 * Registers its object globally on Awake; wlaczVideoAd hides it and one second later sets the item
 * type to rakieta and calls infoItemow with 10.
 */
using UnityEngine;

public class videoAd : MonoBehaviour
{
	public mainCharacterCtrl mCh;

	void Awake()
	{
		globalData.dataGlobal.videoAd = transform.gameObject;
	}

	public void wlaczVideoAd()
	{
		Invoke("koniecReklamy", 1);
		transform.gameObject.SetActive(false);
	}
	
	void koniecReklamy()
	{
		globalData.dataGlobal.rodzajItemu = "rakieta";
		globalData.dataGlobal.ustawRodzajItemu();
		
		mCh.infoItemow(10, false);
	}
}
