/*
 * Scrolls this object's main texture every frame by setting its offset to Time.time times m_SpeedU
 * and m_SpeedV, for example (0.5, -0.5) after five seconds with the defaults.
 */
using UnityEngine;

public class WaterFlow : MonoBehaviour
{
    public float m_SpeedU = 0.1f;
    public float m_SpeedV = -0.1f;

    // Update is called once per frame
    void Update()
    {
        float OffsetU = Time.time * m_SpeedU;
        float OffsetV = Time.time * m_SpeedV;

        if (GetComponent<Renderer>())
        {
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(OffsetU, OffsetV);
        }
    }
}
