/*
 * Loops a tap hint forever. The hand grows to 1.3 over 0.75 s and back over 0.6 s. The circle then
 * restarts at zero scale, fully opaque, and grows to 1.25 while fading out over 1.35 s. All
 * durations scale with Time.timeScale.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Guide : MonoBehaviour
{
    public Image m_Hand;
    public Image m_Circle;

    // Start is called before the first frame update
    void Start()
    {
        DOTween.Sequence()
            .Append(m_Hand.transform.DOScale(new Vector3(1.3f, 1.3f), 0.75f * Time.timeScale))
            .Append(m_Hand.transform.DOScale(new Vector3(1.0f, 1.0f), 0.6f * Time.timeScale))
            .AppendCallback(() => {
                m_Circle.transform.localScale = Vector3.zero;
                m_Circle.DOFade(1.0f, 0.0f * Time.timeScale);
                m_Circle.transform.DOScale(new Vector3(1.25f, 1.25f), 0.75f * Time.timeScale);
                m_Circle.DOFade(0.0f, 1.35f * Time.timeScale);
            })
            .SetLoops(-1);            
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
