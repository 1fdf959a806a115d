using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using UniRx;

public class Gift : MonoBehaviour
{
    private Action mAction;
    public void SetDelete(Action action)
    {
        mAction += action;
    }

    public Transform BoxIcon;
    public Transform BoxBg;

    private bool mStaratClick = false;
    /// <summary>
    /// 点击礼物盒
    /// </summary>
    public void ClickGift()
    {
        mStaratClick = true;
        // Turning off raycasts stops a second tap from starting another shake and a second reward
        // while the box is opening.
        GetComponent<Image>().raycastTarget = false;
        transform.DOShakePosition(1 * Time.timeScale, new Vector3(10, 10, 0))
            .SetEase(Ease.Linear);

        // The callback waits as long as the shake, then spawns the opening effect at the box
        // position, runs the delete actions and destroys the box. A box destroyed meanwhile (a
        // theme switch) does nothing; its saved record brings it back.
        DOTween.Sequence()
            .AppendInterval(1 * Time.timeScale)
            .AppendCallback(() =>
             {
                 if (this == null) return;
                 AudioManager.PlayEffectAudio("lvup");
                 GameObject obj = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_baohekai"));
                 obj.transform.SetParent(transform.parent.transform, false);
                 obj.transform.localPosition = transform.localPosition;
                 GameView.Instance.CarGift();
                 // SetDelete uses +=, so every registered action runs here in the order it was
                 // added.
                 if(mAction!= null)
                    mAction.Invoke();
                 GameObject.Destroy(gameObject);
             });
    }

    private void Start()
    {

        // An untapped box opens itself after 10 seconds, unless a tap has already started opening
        // it; the subscription is tied to this object, so it ends when the box is destroyed.
        Observable.Timer(TimeSpan.FromSeconds(10))
        .Where(_ => !mStaratClick)
        .Subscribe(_ =>
        {
            ClickGift();
        })
        .AddTo(this);

        // Once opening has started, the wobble stops.
        Observable.Interval(TimeSpan.FromSeconds(1))
       .Where(_ => !mStaratClick)
        .Subscribe(_ =>
       {
            Ani();
       })
       .AddTo(this);

    }

    void Ani()
    {
        // One wobble takes 400 ms in total (50 + 100 + 100 + 100 + 50) and ends at zero rotation,
        // so it finishes before the next one-second tick.
        DOTween.Sequence()
            .Append(BoxIcon.DOLocalRotate(new Vector3(0, 0, -10), 50 / 1000.0f))
            .Append(BoxIcon.DOLocalRotate(new Vector3(0, 0, 10), 100 / 1000.0f))
            .Append(BoxIcon.DOLocalRotate(new Vector3(0, 0, -10), 100 / 1000.0f))
            .Append(BoxIcon.DOLocalRotate(new Vector3(0, 0, 10), 100 / 1000.0f))
            .Append(BoxIcon.DOLocalRotate(new Vector3(0, 0, 0), 50 / 1000.0f));
    }

}
