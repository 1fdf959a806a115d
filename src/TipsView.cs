/*
 * Animates a tip popup: it scales to full size on Start, and after one second of accumulated frame
 * time it fades its Image and "content" text over 0.3 s, then destroys itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class TipsView : MonoBehaviour
{
    private float m_DeltaTime;

    /// <summary>
    /// Set once, so the fade sequence is built only a single time.
    /// </summary>
    private bool m_isDestroy;
    void Start()
    {
        this.transform.DOScale(new Vector3(1, 1, 1), 0.1f * Time.timeScale);
    }

    void Update()
    {
        m_DeltaTime += Time.deltaTime;
        if (m_DeltaTime >= 1f&&!m_isDestroy)
        {
            m_isDestroy = true;
            Sequence sequence = DOTween.Sequence();

            sequence.AppendCallback(() =>
            {
                this.GetComponent<Image>().DOFade(0,0.3f*Time.timeScale);
                this.transform.Find("content").GetComponent<Text>().DOFade(0, 0.3f * Time.timeScale);
                
            });
            // The wait matches the fade length, so the object is destroyed only after both fades
            // end.
            sequence.AppendInterval(0.3f*Time.timeScale);
            sequence.AppendCallback(() =>
            {
                Destroy(this.gameObject);
            });
        }
    }
}
