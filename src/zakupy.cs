/*
 * Shop panel that shows and hides opposite to the joystick and maps a generic item name to a
 * store-specific product id. buy stores that id in itemToBuy, checking the flags in the order
 * GooglePlay, iOS, Amazon, WindowsPhone, so the first flag that is set wins.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class zakupy : MonoBehaviour
{
	public Text[] waluta;
	public Text[] items;
	
	public GameObject joystick;
	public bool GooglePlay, Amazon, iOS, WindowsPhone;
	
	List<string> entitlements;
    private bool _isInited = false;
    private string itemToBuy;

	void Awake()
	{
	}
	
	/// <summary>
	/// Opening the shop hides the joystick and closing it shows the joystick again, based on
	/// whether the panel is active in the hierarchy.
	/// </summary>
	public void uruchomSklep()
	{
		if (transform.gameObject.activeInHierarchy == true)
		{
			transform.gameObject.SetActive(false);
			joystick.SetActive(true);
		}
		else
		{
			transform.gameObject.SetActive(true);
			joystick.SetActive(false);
		}
	}
	
	/// <summary>
	/// Accepts rockets, jetpacks, bikes or bigpack; any other name, or no flag set, leaves
	/// itemToBuy as it was. The ids differ between stores in wording and letter case.
	/// </summary>
	public void buy(string item)
	{
		if (GooglePlay == true)
		{
			if (item == "rockets")
			{
				itemToBuy = "solratec.destroyit.100rockets";
			}
			else if (item == "jetpacks")
			{
				itemToBuy = "solratec.destroyit.X50Jetpacks";
			}
			else if (item == "bikes")
			{
				itemToBuy = "solratec.destroyit.100bikes";
			}
			else if (item == "bigpack")
			{
				itemToBuy = "solratec.destroyit.x1000bigpack";
			}	
		}
		else if (iOS == true)
		{
			if (item == "rockets")
			{
				itemToBuy = "solratec.destroyit.X100Rockets";
			}
			else if (item == "jetpacks")
			{
				itemToBuy = "solratec.destroyit.X50Jetpacks";
			}
			else if (item == "bikes")
			{
				itemToBuy = "solratec.destroyit.X30Bikes";
			}
			else if (item == "bigpack")
			{
				itemToBuy = "solratec.destroyit.X1000Bigpack";
			}
		}
		else if (Amazon == true)
		{
			if (item == "rockets")
			{
				itemToBuy = "solratec.destroyit.x100rockets";
			}
			else if (item == "jetpacks")
			{
				itemToBuy = "solratec.destroyit.x50jetpacks";
			}
			else if (item == "bikes")
			{
				itemToBuy = "solratec.destroyit.x30bikes";
			}
			else if (item == "bigpack")
			{
				itemToBuy = "solratec.destroyit.x1000bigpack";
			}
		}
		else if (WindowsPhone == true)
		{
			if (item == "rockets")
			{
				itemToBuy = "solratec.destroyit.x100Rockets";
			}
			else if (item == "jetpacks")
			{
				itemToBuy = "solratec.destroyit.x50Jetpacks";
			}
			else if (item == "bikes")
			{
				itemToBuy = "solratec.destroyit.x30Bikes";
			}
			else if (item == "bigpack")
			{
				itemToBuy = "solratec.destroyit.x1000Bigpack";
			}
		}
	}
}
