/*
 * Shows the local time as a short time string in a Text label every frame, using the Text on the
 * same object if none was assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowTime : MonoBehaviour
{
    public Text m_UILabel;

    // Use this for initialization
    void Start()
    {
        if (m_UILabel == null)
        {
            m_UILabel = this.GetComponent<Text>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_UILabel != null)
        {
            m_UILabel.text = DateTime.Now.ToShortTimeString();
        }
	}
}
