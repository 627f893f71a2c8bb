// Stand-in for the ad system: its manager publishes itself, and its canvas does nothing here.
using UnityEngine;

public class IAS_Manager : MonoBehaviour
{
	public static IAS_Manager Instance;

	void Awake()
	{
		Instance = this;
	}
}

public class IAS_HandlerCanvas : MonoBehaviour { }
