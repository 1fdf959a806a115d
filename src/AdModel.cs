/*
 * Holds advert SDK state for other code to read and write: a loaded flag, a flag for adverts
 * loaded from a red-envelope click, a flag the comments call debug mode (exposed as IsChannel),
 * and an SDK description string. Every field starts false or empty, and the properties get and set
 * it with no checks or side effects.
 */
using UnityEngine;

/// <summary>
/// adsdk数据模型
/// </summary>
public class AdModel
{
    private bool m_IsLoad = false;
    public bool IsLoad
    {
        get { return m_IsLoad; }
        set { m_IsLoad = value; }
    }

    /// <summary>
    /// 标记是否是点击红包加载的广告
    /// </summary>
    private bool m_IsRedEnvelope = false;

    /// <summary>
    /// 标记是否是点击红包加载的广告
    /// </summary>
    public bool IsRedEnvelope
    {
        get
        {
            return m_IsRedEnvelope;
        }

        set
        {
            m_IsRedEnvelope = value;
        }
    }

    /// <summary>
    /// 标记是否进入debug模式
    /// </summary>
    private bool m_IsChannel = false;

    // 标记是否进入debug模式
    public bool IsChannel
    {
        get
        {
            return m_IsChannel;
        }

        set
        {
            m_IsChannel = value;
        }
    }

    public string SDKInfo
    {
        get
        {
            return m_SDKInfo;
        }

        set
        {
            m_SDKInfo = value;
        }
    }
    /// <summary>
    /// sdk相关信息描述
    /// </summary>
    private string m_SDKInfo = "";// sdk相关信息描述
}
