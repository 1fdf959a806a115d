/*
 * Unity component holding two ad flags, loaded and shown, both starting false.
 */
using UnityEngine;

public class AdModels : MonoBehaviour
{
    private bool m_IsLoad = false;
    	private bool m_IsShow = false;

    public bool IsLoad
    {
        get { return m_IsLoad; }
        set { m_IsLoad = value; }
    }
    public bool IsShow
    {
        get { return m_IsShow; }
        set { m_IsShow = value; }
    }

}
