using UnityEngine;

public class dronCtrl : MonoBehaviour
{
    Vector3 posGraczaPoprzednia;
    public GameObject SmokePrefab;
    // Use this for initialization
    void Start()
    {
        // The drone raycasts every 0.2 s, starting after 1 s.
        InvokeRepeating("look", 1f, 0.2f);
    }

    void look()
    {
       RaycastHit hit;
       if (!Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, 100f)) return;
        // Smoke is placed where the drone looks, unless it sees the player or nothing within 100 units.
        if(hit.collider.tag == "Player"){

             return;
        }

        Instantiate(SmokePrefab, hit.point, Quaternion.FromToRotation(transform.up,hit.normal));
    }

    // Update is called once per frame
    void Update()
    {

        // It aims one unit above the player's pivot. A Slerp factor of deltaTime closes roughly
        // that fraction of the gap each frame, so it turns smoothly.
        var lookPos = globalData.dataGlobal.graczGlowny.transform.position + Vector3.up - transform.position;

        var rotation = Quaternion.LookRotation(lookPos);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 1 * Time.deltaTime);

    }
}
