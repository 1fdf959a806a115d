/*
 * Every frame places each transform under this object that carries a ParticleSystem at local
 * position (0, 0, -200) with scale 5, overriding any other change to those values.
 */
using UnityEngine;
using Spine.Unity;

public class UpdatePartical : MonoBehaviour
{
    public bool m_isRelush;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        foreach (var item in GetComponentsInChildren<Transform>())
        {
            // GetComponentsInChildren includes this object's own Transform, so this object is
            // changed as well when it has a ParticleSystem.
            if (item.GetComponent<ParticleSystem>() != null)
            {
                item.localPosition = new Vector3(0, 0, -200);
                item.localScale = new Vector3(5, 5, 5);
            }
        }
    }
}
