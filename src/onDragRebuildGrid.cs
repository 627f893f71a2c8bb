/*
 * Receives UI drag events from the EventSystem; only OnDrag acts, logging a message on every drag
 * movement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class onDragRebuildGrid : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public void OnBeginDrag(PointerEventData eventdata)
    {
    }
 
    public void OnDrag(PointerEventData eventdata)
    {
        Debug.Log("works");

    }
 
    public void OnEndDrag(PointerEventData eventData)
    {
        
    }
}
