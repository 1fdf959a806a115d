/*
 * Plain data record for one kind of fish: name, kind and resource IDs, speed, multiplier range,
 * death probability, path index range, death sound and effect settings, and display and
 * screen-shake flags, with no logic of its own.
 */
using Engine;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FishConfigData
{
    public string m_fishName = string.Empty;
    public int m_fishKindID;
    public int m_fishResID;
    public float m_fishMinSpeed;
    public int m_minMultiple;
    public int m_maxMultiple;
    public int m_deadProb;
    public int m_deadProbRange;
    public int m_bonusRate;
    public int m_minPathIndex;
    public int m_maxPathIndex;
    public int m_deadSoundID;
    public float m_deadEffectScale;
    public int m_frameRate;
    public string[] m_killFishes;
    public int m_showNumber;
    public string m_showBoss;
    public int m_isXuan;
    public int particleEffectID;
    public string m_soundEffectName;
    public string m_deadEffectID = "";
    public bool b_shakeScreen;
    public string tag = string.Empty;
}
