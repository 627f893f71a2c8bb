using UnityEngine;

/// <summary>
/// Caps the frame rate and lowers three large native resolutions to fullscreen modes with the same
/// aspect ratio. All other screens keep their size.
/// </summary>
public class targetFrameRate : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		// Example: 2560x1600 and 1680x1050 are both 16:10, 2048x1536 and 1400x1050 are both 4:3,
		// and 2560x2048 and 1280x1024 are both 5:4.
		Application.targetFrameRate = 60;
         // The resolution you wish to use
        if (Screen.width == 2560 && Screen.height == 1600)
            Screen.SetResolution(1680, 1050, true); // Normal Aspect Ratio
        else if (Screen.width == 2048 && Screen.height == 1536)
            Screen.SetResolution(1400, 1050, true); // Normal Aspect Ratio
        else if (Screen.width == 2560 && Screen.height == 2048)
            Screen.SetResolution(1280, 1024, true); // Normal Aspect Ratio

    }
}
