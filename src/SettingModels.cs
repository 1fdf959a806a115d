/*
 * Unity component holding user settings. Language defaults to "EN", music, sound and notifications
 * default to on, and the rename count starts at 0. Two int-to-int dictionaries track schedules.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingModels : MonoBehaviour
{
    private string m_Language = "EN";
    private bool m_MusicState = true;
    private bool m_SoundState = true;
    private bool m_NotificationState = true;
    private int m_ReNameCount = 0;

    private Dictionary<int, int> m_MaterialSchedule = new Dictionary<int, int>();
    private Dictionary<int, int> m_CreateSchedule = new Dictionary<int, int>();

    public string Language
    {
        get { return m_Language; }
        set { m_Language = value; }
    }

    public bool MusicState
    {
        get { return m_MusicState; }
        set { m_MusicState = value; }
    }

    public bool SoundState
    {
        get { return m_SoundState; }
        set { m_SoundState = value; }
    }
    public bool NotificationState
    {
        get { return m_NotificationState; }
        set { m_NotificationState = value; }
    }

    public int ReNameCount
    {
        get { return m_ReNameCount; }
        set { m_ReNameCount = value; }
    }

    /// <summary>
    /// The getter hands out the live dictionary, so callers' edits change this model. The setter
    /// replaces the reference outright, and anyone holding the old dictionary keeps editing a
    /// detached copy.
    /// </summary>
    public Dictionary<int, int> MaterialSchedule
    {
        get { return m_MaterialSchedule; }
        set { m_MaterialSchedule = value; }
    }
    public Dictionary<int, int> CreateSchedule
    {
        get { return m_CreateSchedule; }
        set { m_CreateSchedule = value; }
    }

}
