/*
 * Slide-out settings menu with sound and vibration switches. Start sets each switch's sprite and
 * knob position from the stored user state, and ClickSound and ClcikVibration flip that state and
 * redraw the same way: crm_voice_02 with the knob at x 40 for on, crm_voice_01 at x -40 for off.
 * ClickMenu toggles m_IsShow, fading the panel's own image and sliding its "background" child by
 * 288 units.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShrinkView : ViewBase<ShrinkView>
{
    public Image m_SoundSwitch;
    public Image m_VibrationSwitch;
    public Image m_SoundIcon;
    public Image m_VibrationIcon;
    public Image m_AdsBtn;
    /// <summary>
    /// Starts false, matching the closed panel whose image Start makes non-blocking.
    /// </summary>
    bool m_IsShow = false;
    void Start()
    {
        // While the menu is closed the panel's own image must not catch clicks meant for the views
        // behind it.
        GetComponent<Image>().raycastTarget = false;
        if (ControlsBase<UserBaseInfoControl>.Instance.getSoundState())
        {
            m_SoundSwitch.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/shrink/crm_voice_02");
            m_SoundSwitch.SetNativeSize();
            m_SoundIcon.transform.localPosition = new Vector3(40, 0);
        }
        else
        {
            m_SoundSwitch.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/shrink/crm_voice_01");
            m_SoundSwitch.SetNativeSize();
            m_SoundIcon.transform.localPosition = new Vector3(-40, 0);
        }

        if (ControlsBase<UserBaseInfoControl>.Instance.getVibrationState())
        {
            m_VibrationSwitch.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/shrink/crm_voice_02");
            m_VibrationSwitch.SetNativeSize();
            m_VibrationIcon.transform.localPosition = new Vector3(40, 0);
        }
        else
        {
            m_VibrationSwitch.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/shrink/crm_voice_01");
            m_VibrationSwitch.SetNativeSize();
            m_VibrationIcon.transform.localPosition = new Vector3(-40, 0);
        }
    }

    void Update()
    {

    }
    public void ClickMenu()
    {
        if (m_IsShow)
        {
            m_IsShow = false;
            // Closing fades the dim image out over 0.5 seconds and stops it catching clicks.
            GetComponent<Image>().DOFade(0, 0.5f);
            GetComponent<Image>().raycastTarget = false;
            // Relative, blendable moves add up, so an open followed by a close returns the panel
            // by +288 then -288 even if the two tweens overlap; the duration is multiplied by
            // Time.timeScale, e.g. 0.25 at a time scale of 0.5.
            transform.Find("background").DOBlendableLocalMoveBy(new Vector3(-288, 0), 0.5f * Time.timeScale);
        }
        else
        {
            m_IsShow = true;
            GetComponent<Image>().DOFade(0.7f, 0.5f);
            GetComponent<Image>().raycastTarget = true;
            transform.Find("background").DOBlendableLocalMoveBy(new Vector3(288, 0), 0.5f * Time.timeScale);
        }
    }
    public void ClickAds()
    {

    }
    /// <summary>
    /// Reads the stored state, stores its opposite, and redraws the switch to match the new value.
    /// </summary>
    public void ClickSound()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getSoundState())
        {
            ControlsBase<UserBaseInfoControl>.Instance.setSoundState(false);
            m_SoundSwitch.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/shrink/crm_voice_01");
            m_SoundSwitch.SetNativeSize();
            m_SoundIcon.transform.localPosition = new Vector3(-40, 0);
        }
        else
        {
            ControlsBase<UserBaseInfoControl>.Instance.setSoundState(true);
            m_SoundSwitch.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/shrink/crm_voice_02");
            m_SoundSwitch.SetNativeSize();
            m_SoundIcon.transform.localPosition = new Vector3(40, 0);
        }
    }
    public void ClcikVibration()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getVibrationState())
        {
            ControlsBase<UserBaseInfoControl>.Instance.setVibrationState(false);
            m_VibrationSwitch.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/shrink/crm_voice_01");
            m_VibrationSwitch.SetNativeSize();
            m_VibrationIcon.transform.localPosition = new Vector3(-40, 0);
        }
        else
        {
            ControlsBase<UserBaseInfoControl>.Instance.setVibrationState(true);
            m_VibrationSwitch.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/shrink/crm_voice_02");
            m_VibrationSwitch.SetNativeSize();
            m_VibrationIcon.transform.localPosition = new Vector3(40, 0);
        }
    }

    public void RefreshView()
    {

    }
}
