using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's cases counter; collected cases unlock weapons.
/// </summary>
public class casesCtrl : MonoBehaviour
{
	public static casesCtrl getInstance;
	public Text casesCount;

	void Awake()
	{
		getInstance = this;
	}

	public void updateCasesCount()
	{
		casesCount.text = "x" + PlayerPrefs.GetInt("casesCount").ToString();
	}

	IEnumerator casePluseAnim()
	{
		transform.localScale = Vector3.one * 1.2f;
		yield return new WaitForSeconds(0.2f);
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Unlocks as mainCharacterCtrl.Start does, when the lock is still there.
	/// </summary>
	public void unlockWeapon(int i)
	{
		GameObject lockObj = globalData.dataGlobal.lockedWeapons[i];
		if (lockObj != null)
		{
			lockObj.transform.parent.GetComponent<Button>().interactable = true;
			Destroy(lockObj);
			globalData.dataGlobal.infoUnlocked.SetActive(true);
		}
	}
}
