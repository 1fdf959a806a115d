/*
 * Static settings: string keys for music volume, effect volume, last weapon and the two music
 * toggles, plus the current volume and toggle values with their starting defaults.
 */
using UnityEngine;
using DG.Tweening;
public class GameSet
{
    public static readonly string m_Key_MusicVolume = "key_musicvolume";
    public static readonly string m_Key_MusicEffectVolume = "key_musiceffectvolume";

    public static readonly string m_Key_Last_Weapon = "key_lastweapon";

    /// <summary>
    /// 音乐 和音乐特效包含在一起。
    /// </summary>
    public static float m_gameMusicVolume = 5.0f;
    public static float m_toggleMusicBG = 1.0f;
    public static float m_toggleMusicEffect = 1.0f;
    public static readonly string m_Key_MusicBG = "key_musicbg";
    public static readonly string m_Key_MusicEffect = "key_musiceffect";
}
