/*
 * Unity component holding two login flags, logged in and timed out, both starting false.
 */
using UnityEngine;

public class LoginModel : MonoBehaviour
{
    private bool m_IsLogin = false;
    private bool m_IsTimeOut = false;

    public bool IsLogin
    {
        set { m_IsLogin = value; }
        get { return m_IsLogin; }
    }

    public bool IsTimeOut
    {
        set { m_IsTimeOut = value; }
        get { return m_IsTimeOut; }
    }
}
