/*
 * Pops a reward in when it starts. From scale 1 it overshoots to 1.35, dips to 0.9, rebounds to
 * 1.15 and settles at 1, over 0.6 seconds in total, with z held at 1.
 */
using UnityEngine;
using DG.Tweening;

// 奖励弹出效果脚本
public class PopRewardEff : MonoBehaviour
{
    void Awake()
    {
        transform.localScale = new Vector3(1.0f,1.0f,1.0f);
    }
    // Start is called before the first frame update
    void Start()
    {
        DOTween.Sequence()
            .Append(transform.DOScale(new Vector3(1.35f, 1.35f, 1f), 0.17f))
            .Append(transform.DOScale(new Vector3(0.90f, 0.90f, 1f), 0.13f))
            .Append(transform.DOScale(new Vector3(1.15f, 1.15f, 1f), 0.13f))
            .Append(transform.DOScale(new Vector3(1.0f, 1.0f, 1f), 0.17f));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
