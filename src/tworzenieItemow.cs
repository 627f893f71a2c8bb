/*
 * Keeps up to 50 pickups in the world by spawning a random prefab under a random empty spawn point
 * every 0.1 s, and in Update makes them spin or expire. The global liczbaItemow counter is shared
 * with the pickups, which lower it again when they are collected.
 */
using UnityEngine;

public class tworzenieItemow : MonoBehaviour
{
	public GameObject[] items;
	private Transform t;
	private float timeToDestroy;

	void Start ()
	{
		// The first spawn attempt comes after 1 s, then one every 0.1 s.
		InvokeRepeating("tworzItem", 1, 0.1f);
	}
	
	void tworzItem()
	{
		if (globalData.dataGlobal.liczbaItemow < 50)
		{
			// Children of this object are spawn points; one that already holds a child is
			// occupied, so this tick is skipped rather than retried.
			int kt = Random.Range(0, transform.childCount);
			t = transform.GetChild(kt);
			
			if (t.childCount > 0)
			{
				return;
			}
			
			// A roll of 0–8 picks a candidate, and several candidates are gated by a PlayerPrefs
			// key or the powerUps level, where a failed gate skips this tick. kt is reused as the
			// prefab index: roll 6 needs powerUps ≥ 4 and spawns items[6], while roll 4 spawns
			// items[9], so items needs at least ten entries.
			int itemTMP = Random.Range(0, 9);
			
			if (itemTMP == 0)
			{
				if (!PlayerPrefs.HasKey("grenade"))
				{
					return;
				}
				
				kt = 0;
			}
			else if (itemTMP == 1)
			{
				if (PlayerPrefs.GetInt("powerUps") < 3)
				{
					return;
				}
				
				kt = 1;
			}
			else if (itemTMP == 2)
			{
				if (PlayerPrefs.GetInt("powerUps") < 1)
				{
					return;
				}
				
				kt = 2;
			}
			else if (itemTMP == 3)
			{
				if (!PlayerPrefs.HasKey("mk4"))
				{
					return;
				}
				
				kt = 3;
			}
			else if (itemTMP == 4)
			{
				kt = 9;
			}
			else if (itemTMP == 5)
			{
				kt = 5;
			}
			else if (itemTMP == 6)
			{
				if (PlayerPrefs.GetInt("powerUps") < 4)
				{
					return;
				}
				
				kt = 6;
			}
			else if (itemTMP == 7)
			{
				if (PlayerPrefs.GetInt("powerUps") < 2)
				{
					return;
				}
				
				kt = 7;
			}
			else if (itemTMP == 8)
			{
				if (!PlayerPrefs.HasKey("uzi"))
				{
					return;
				}
				
				kt = 8;
			}
			
			// Parenting the pickup under the spawn point marks that point occupied for later
			// rolls.
			GameObject tmp = Instantiate(items[kt], t.position, Quaternion.identity);
			tmp.transform.parent = t;
			
			globalData.dataGlobal.liczbaItemow++;
		}
	}
	
	void Update()
	{
		// A spawn point whose pickup is within 100 units of the player faces the camera and turns
		// its inner visual 5 degrees per frame. A far one, unless this spawner is tagged case,
		// adds to a single timer shared by all spawn points, and the one that takes it past 10 s
		// loses its pickup.
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).childCount > 0)
			{
				if (Vector3.Distance(globalData.dataGlobal.graczGlowny.transform.position, transform.GetChild(i).position) < 100)
				{
					if (Camera.main != null)
					{
						transform.GetChild(i).GetChild(0).LookAt(Camera.main.transform.position);
					}
					
					transform.GetChild(i).GetChild(0).GetChild(1).RotateAround(transform.GetChild(i).GetChild(0).GetChild(1).transform.position, Vector3.up, 5);
				}
				else
				{
					if (transform.tag != "case")
					{
						timeToDestroy += Time.deltaTime;
						
						if (timeToDestroy >= 10)
						{
							zniszcz(i);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys the pickup under spawn point item, frees one slot in the global count and resets
	/// the shared timer.
	/// </summary>
	void zniszcz(int item)
	{
		Destroy(transform.GetChild(item).GetChild(0).gameObject);
		globalData.dataGlobal.liczbaItemow--;
		timeToDestroy = 0;
	}
}
