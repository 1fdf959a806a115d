/*
 * Plays music, sound effects and the helper's voice on AudioSources of a hidden object that lives
 * across scenes ("AudioManager", made on first use, DontDestroyOnLoad). Clips come from Resources:
 * Audio/BGM/<name>, Audio/Effect/<name>, Audio/Helper/<name>. Volumes: music = SetBGMVolume value,
 * effects and voice = SetEffectVolum value, each times GameSet's toggle (m_toggleMusicBG,
 * m_toggleMusicEffect) and times 0 while the saved sound setting (UserInfo.SoundState, the
 * ShrinkView switch) is off. Every play is logged.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AudioManager
{
    private const string BGM_PATH = "Audio/BGM/";
    private const string EFFECT_PATH = "Audio/Effect/";
    private const string HELPER_PATH = "Audio/Helper/";

    private static GameObject m_Root;
    private static AudioSource m_BGMSource;
    private static AudioSource m_EffectSource;
    private static AudioSource m_HelperSource;
    private static Dictionary<string, AudioClip> m_Clips = new Dictionary<string, AudioClip>();

    private static float m_BGMVolume = 1f;
    private static float m_EffectVolume = 1f;

    /// <summary>
    /// 背景音乐: replaces the music playing, looped.
    /// </summary>
    public static void PlayBGM(string name)
    {
        Play(true, BGM_PATH, name, "music");
    }

    public static void SetBGMVolume(float volume)
    {
        m_BGMVolume = Mathf.Clamp01(volume);
        if (m_BGMSource != null)
        {
            m_BGMSource.volume = BGMVolume();
        }
        Debug.Log("[Audio] music volume " + m_BGMVolume);
    }

    public static void SetEffectVolum(float volume)
    {
        m_EffectVolume = Mathf.Clamp01(volume);
        if (m_Root != null)
        {
            m_EffectSource.volume = EffectVolume(1f);
            m_HelperSource.volume = EffectVolume(1f);
        }
        Debug.Log("[Audio] effect volume " + m_EffectVolume);
    }

    /// <summary>
    /// 音效: played once over the others; every caller passes loop and exclusive false.
    /// </summary>
    public static void PlayEffectAudio(string name, bool loop = false, bool exclusive = false)
    {
        PlayEffectAudio(name, loop, 1f, exclusive);
    }

    /// <param name="volume">0..1, times the effect volume</param>
    public static void PlayEffectAudio(string name, bool loop, float volume, bool exclusive)
    {
        Ensure();
        AudioClip clip = GetClip(EFFECT_PATH + name);
        if (clip == null)
        {
            Debug.LogWarning("[Audio] no effect clip " + EFFECT_PATH + name);
            return;
        }
        volume = Mathf.Clamp01(volume);
        m_EffectSource.volume = EffectVolume(1f);
        m_EffectSource.PlayOneShot(clip, volume);
        Debug.Log("[Audio] effect " + name + Describe(EffectVolume(volume)));
    }

    /// <summary>
    /// 助手语音: a new line cuts off the one playing.
    /// </summary>
    public static void PlayHelperAudio(string name)
    {
        Play(false, HELPER_PATH, name, "helper voice");
    }

    /// <summary>
    /// Music (looped, at the music volume) or the helper's voice (once, at the effect volume) on
    /// its own source, cutting off what that source plays.
    /// </summary>
    private static void Play(bool music, string path, string name, string what)
    {
        Ensure();
        AudioClip clip = GetClip(path + name);
        if (clip == null)
        {
            Debug.LogWarning("[Audio] no " + what + " clip " + path + name);
            return;
        }
        AudioSource source = music ? m_BGMSource : m_HelperSource;
        source.Stop();
        source.clip = clip;
        source.loop = music;
        source.volume = music ? BGMVolume() : EffectVolume(1f);
        source.Play();
        Debug.Log("[Audio] " + what + " " + name + Describe(source.volume));
    }

    private static void Ensure()
    {
        if (m_Root != null)
        {
            return;
        }
        m_Root = new GameObject("AudioManager");
        Object.DontDestroyOnLoad(m_Root);
        m_BGMSource = m_Root.AddComponent<AudioSource>();
        m_EffectSource = m_Root.AddComponent<AudioSource>();
        m_HelperSource = m_Root.AddComponent<AudioSource>();
    }

    private static AudioClip GetClip(string path)
    {
        AudioClip clip;
        if (!m_Clips.TryGetValue(path, out clip) || clip == null)
        {
            clip = Resources.Load<AudioClip>(path);
            m_Clips[path] = clip;
        }
        return clip;
    }

    private static bool SoundOn()
    {
        UserInfo info = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo;
        return info == null || info.SoundState;
    }

    private static float BGMVolume()
    {
        return SoundOn() ? m_BGMVolume * GameSet.m_toggleMusicBG : 0f;
    }

    private static float EffectVolume(float volume)
    {
        return SoundOn() ? m_EffectVolume * GameSet.m_toggleMusicEffect * volume : 0f;
    }

    private static string Describe(float volume)
    {
        return volume > 0f ? " volume " + volume.ToString("0.##") : " (muted)";
    }
}
