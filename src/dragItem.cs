/*
 * Makes an inventory icon draggable on a UI canvas and keeps a per-item count in PlayerPrefs,
 * keyed by the object's tag. Child 0 is a count badge whose own child holds the Text. While
 * dragged, the icon sits under the root so it draws on top. On release it returns to its slot or
 * settles in a new parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class dragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static GameObject itemBeingDragged;


    Vector3 startPosition;
    Transform startParent;
   [HideInInspector]
    public bool craftMode;
    
    public int countOfItem;
  
    void Start()
    {
        // In craft mode the stored count is not loaded; the badge shows only for counts above 1.
        if(!craftMode){
        if (PlayerPrefs.HasKey(transform.tag))
        {
          countOfItem = PlayerPrefs.GetInt(transform.tag);
          if(countOfItem >1)
          {

              transform.GetChild(0).gameObject.SetActive(true);
              transform.GetChild(0).GetChild(0).GetComponent<Text>().text = countOfItem.ToString();
          }

        }
       }
    }

    

    public void OnBeginDrag(PointerEventData eventData)
    {
        itemBeingDragged = gameObject;
        startPosition = transform.position;
        startParent = transform.parent;
        // Turning off raycast blocking lets drop targets under the pointer receive the drop
        // instead of the icon.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        transform.SetParent(transform.root);
        transform.SetAsLastSibling();
    }

    public void OnDrag(PointerEventData eventData)
    {     
        transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        itemBeingDragged = null;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        // Drag start moved the icon under the root. If its parent is still named Canvas, it goes
        // back to its slot, and either way it is centred in its final parent.
        if (transform.parent != startParent)
        {
            if (transform.parent.name == "Canvas")
                transform.SetParent(startParent);

            transform.localPosition = Vector3.zero;

        }
        else
        {
            transform.position = startPosition;
          
            if (transform.parent.name == "Canvas")
                transform.SetParent(startParent);
        }


        countOfItem = PlayerPrefs.GetInt(transform.tag);
        // The badge is hidden for counts of 0 or 1, as in Start.
        if(countOfItem < 2)
        {

            transform.GetChild(0).gameObject.SetActive(false);
        }

    }

   public void activateCount()
    {
        if (PlayerPrefs.HasKey(transform.tag))
        {

            countOfItem = PlayerPrefs.GetInt(transform.tag);
        }

        // Starts from the stored value when present, else from the field; a stored 1 becomes 2 and
        // the badge shows 2.
        countOfItem++;
        PlayerPrefs.SetInt(transform.tag, countOfItem);
        transform.GetChild(0).GetChild(0).GetComponent<Text>().text = countOfItem.ToString();
        transform.GetChild(0).gameObject.SetActive(true);
    }

    public void subtractValue()
    {
        countOfItem = PlayerPrefs.GetInt(transform.tag);

        // At 0 the key is removed and the badge hidden. Otherwise the count drops by one, from 3
        // to 2 for instance, and only the text changes.
        if (countOfItem == 0)
        {
            PlayerPrefs.DeleteKey(transform.tag);
            transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            countOfItem -= 1;
            PlayerPrefs.SetInt(transform.tag, countOfItem);
            transform.GetChild(0).GetChild(0).GetComponent<Text>().text = countOfItem.ToString();
        }

    }
}
