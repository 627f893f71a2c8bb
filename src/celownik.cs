using System.Collections;
using UnityEngine;

/// <summary>
/// The crosshair: keeps the shared target point on what the player's forward ray hits.
/// </summary>
public class celownik : MonoBehaviour
{
	void Start()
	{
		StartCoroutine("ustawCelownik");
	}

	IEnumerator ustawCelownik()
	{
		while (true)
		{
			Transform gracz = mainCharacterCtrl.getInstance.transform;
			RaycastHit hit = mainCharacterCtrl.getInstance.hitColl;

			// With nothing hit, the target is 100 units ahead at the ray's height.
			if (hit.collider != null)
			{
				globalData.dataGlobal.cel = hit.point;
			}
			else
			{
				globalData.dataGlobal.cel = gracz.position + Vector3.up * 2f + gracz.forward * 100f;
			}
			yield return null;
		}
	}
}
