/*
 * Receives UI drop events on this object and only logs them; calling Drop directly logs the same
 * way.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PickUpDrop : MonoBehaviour,IDropHandler
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Drop()
    {
        Debug.Log("Drop");
    }

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("OnDrop");
    }
}
