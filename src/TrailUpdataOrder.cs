/*
 * Sets the TrailRenderer on this object to sorting order 2 once at start, drawing the trail above
 * lower orders in its sorting layer.
 */
using UnityEngine;

public class TrailUpdataOrder : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<TrailRenderer>().sortingOrder = 2;
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
