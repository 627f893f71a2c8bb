/*
 * Lets the player drag a UI icon into the 3D scene to place a prefab on a grid. OnBeginDrag loads
 * the prefab named by the icon's tag. OnDrag spawns one proxy copy once the pointer is low enough
 * on screen, then moves it with raycasts from cameraS. OnEndDrag either discards the proxy or
 * fixes it in place under the object last hit. The handlers share the proxy, its gridRays
 * component and the created/creating flags, so they rely on the event system calling them in
 * begin, drag, end order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragHandeler : MonoBehaviour, IBeginDragHandler, IDragHandler,IEndDragHandler
{

  
    /// <summary>
    /// Static, so any script can read which icon is mid-drag; it is null outside a drag.
    /// </summary>
    public static GameObject itemBeingDragged;

    GameObject itemToBuild_obj;
    public Camera cameraS;
    GameObject proxy;
    Vector3 startPosition;
    private bool created;
    private bool creating;
    GameObject gameCtrl;

    Transform objectHit;
    RaycastHit hit;

    public static bool placeHere;
    builderHUD sound;

    private bool tagFliped;
    /// <summary>
    /// Instance ID of the last grid cell the proxy snapped to, so the move sound plays only when
    /// the cell changes; it is 0 before any snap.
    /// </summary>
    private int proxyNewID = 0;
   
    private string itemToBuild;

    gridRays gR;
    GameObject buildercamctrl;

    void OnEnable()
    {
        
        gameCtrl = GameObject.FindGameObjectWithTag("gameCtrl");
        // builderHUD on the object tagged gameCtrl supplies the audioManager coroutine used for
        // every sound here.
        sound = gameCtrl.GetComponent<builderHUD>();

    }

 

    public void OnBeginDrag(PointerEventData eventData)
    {
      
        buildercamctrl = GameObject.FindGameObjectWithTag("builder_cam_ctrl");

        itemBeingDragged = gameObject;
        startPosition = transform.position;

        itemToBuild = transform.tag;
        // The icon's tag doubles as the prefab name: a tag X loads the prefab at Resources path
        // environment/X.
        itemToBuild_obj = Resources.Load("environment/" + itemToBuild) as GameObject;
    }

    public void OnDrag(PointerEventData eventData)
    {
       
        Ray ray = cameraS.ScreenPointToRay(Input.mousePosition);

        // Mouse y is measured from the screen bottom, so the proxy spawns only in the lower 68% of
        // the screen. With a 1000-pixel-high screen, y = 600 gives 0.6 and spawns; y = 700 gives
        // 0.7 and does not.
        if(Input.mousePosition.y / Screen.height <= 0.68f)
        if (!created)
        {
            proxy = Instantiate(itemToBuild_obj, Input.mousePosition, Quaternion.identity);
            gR = proxy.GetComponent<gridRays>();
            
            gR.enabled = true;
           
            // created stays true until OnEndDrag, so each drag spawns one proxy.
            created = true;
            StartCoroutine(sound.audioManager("spring", 0f));
        }

        // The proxy snaps only while gR.canBuild is true. Otherwise it follows the raw hit point,
        // and stays where it is if the ray misses.
        if (Physics.Raycast(ray, out hit) && created && gR.canBuild)
        {
            objectHit = hit.transform;
            if (hit.collider.tag == "grid_on" && gR.canBuild)
            {
                proxy.transform.position = objectHit.position;
                int proxyID = objectHit.GetInstanceID();

                if (proxyID != proxyNewID)
                {
                    StartCoroutine(sound.audioManager("changeItemPos", 0f));
                    proxyNewID = proxyID;
                }


            }
            else if (hit.collider.tag != "grid_on")
            {
              
                Vector3 _point = hit.point;
               proxy.transform.position = _point;
            }


        }
        else if (proxy != null && hit.collider != null)
        {
            Vector3 _point = hit.point;
            proxy.transform.position = _point;

        }


        // Until the proxy exists, the icon follows the pointer. After that it is sent back to its
        // start once, and creating stops this from repeating on every drag event.
        if (!created)
            transform.position = Input.mousePosition;
        else
            if (!creating)
            {
                transform.position = startPosition;
                creating = true;
            }

    }

    public void OnEndDrag(PointerEventData eventData)
    {

        itemBeingDragged = null;


        transform.position = startPosition;

        created = false;
        creating = false;

        // No proxy was spawned during this drag, so nothing is placed.
        if (proxy == null) return;

        // A proxy over a spot gridRays rejects is removed instead of placed.
        if(!gR.canBuild){Destroy(proxy); return;};

        // Cells under the placed object are retagged grid_off and lose their collider and
        // renderer, so later drags neither snap to nor raycast against them.
        for(int i = 0; i < gR.hittenObj.Count; i++)
        {
            gR.hittenObj[i].transform.tag = "grid_off";
        }

        foreach (var item in gR.hittenObj)
        {
           BoxCollider col = item.GetComponent<BoxCollider>();
            MeshRenderer rend = item.GetComponent<MeshRenderer>();

             col.enabled = false;
             rend.enabled = false;
        }


        

        StartCoroutine(sound.audioManager("builded", 0f));

        // The placed object's own collider is switched on, with a CapsuleCollider taking
        // precedence over a BoxCollider.
        if (proxy.GetComponent("CapsuleCollider") != null)
              proxy.GetComponent<CapsuleCollider>().enabled = true;
        else
           if (proxy.GetComponent("BoxCollider") != null)
               proxy.GetComponent<BoxCollider>().enabled = true;

           // objectHit comes from the last raycast in OnDrag that ran while canBuild was true, so
           // the object is parented to what the pointer was last over.
           proxy.transform.parent = objectHit;

           // Removing gridRays and clearing proxy ends the placement; the next drag spawns a fresh
           // proxy.
           DestroyObject(proxy.GetComponent<gridRays>());
        proxy = null;
       
        
    }

}
