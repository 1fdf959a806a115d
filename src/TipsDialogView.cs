/*
 * Holds a tip dialog's m_Content text and m_SureImg image; no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipsDialogView : MonoBehaviour
{
    public Text m_Content;
    public Image m_SureImg;
    void Start()
    {
    }

    void Update()
    {
    }
}
