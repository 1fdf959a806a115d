/*
 * Every frame moves this object and all its descendants onto the "Top" layer. At start,
 * m_mainCamera is set to render only that layer, and its GameObject is switched off and on after
 * the mask changes.
 */
using UnityEngine;

public class UpdateLayer : MonoBehaviour
{
    public Camera m_mainCamera;
    // Use this for initialization
    void Start()
    {
        m_mainCamera.cullingMask =  1 << LayerMask.NameToLayer("Top");
        m_mainCamera.gameObject.SetActive(false);
        m_mainCamera.gameObject.SetActive(true);

    }

    // Update is called once per frame
    void Update()
    {
        // Running each frame also catches children added later; by default only active objects are
        // returned.
        var getComponent = GetComponentsInChildren<Transform>();
        foreach (var item in getComponent)
        {
            item.gameObject.layer = LayerMask.NameToLayer("Top"); ;
        }
    }
}
