/*
 * Swaps an image between a locked and an unlocked sprite depending on whether the player level has
 * reached UnlockLv. The first check waits one second. Only if the image is still locked after that
 * does it follow Sender.PlayerLv changes through Listener.
 */
using OfflineGame;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PeopleLvListener : MonoBehaviour
{
    public Sprite LockSprite;
    public Sprite UnlockSprite;
    public int UnlockLv;
    /// <summary>
    /// The last applied state; Listener uses it to skip updates when nothing changed.
    /// </summary>
    bool mBool;

    private void Start()
    {
        Observable
                .Timer(TimeSpan.FromSeconds(1))
                .Subscribe(_ =>
                {
                    bool unLock = UnlockLv <= ControlsBase<UserBaseInfoControl>.Instance.getLv();
                    Debug.Log("是否解锁:" + unLock);
                    transform.GetImage().sprite = unLock ? UnlockSprite : LockSprite;
                    transform.GetImage().SetNativeSize();
                    mBool = unLock;
                    if (!unLock)
                    {
                        // ReactiveProperty sends its current value on subscribe, so Listener runs
                        // once immediately and returns early because mBool already matches.
                        Sender.PlayerLv.Subscribe(lv =>
                        {
                            Listener();
                        }).AddTo(this);
                    }

                })
                .AddTo(this);
    }



    private void Listener()
    {
        bool isLv = UnlockLv <= Sender.PlayerLv.Value;
        // Example: with UnlockLv 5, a level change from 4 to 5 makes isLv true, which differs from
        // mBool, so the unlocked sprite is set.
        if (isLv == mBool)
        {
            return;
        }
        mBool = isLv;
        var image = transform.GetImage();
        if (UnlockLv <= Sender.PlayerLv.Value)
        {
            image.sprite = UnlockSprite;
        }
        else
        {
            image.sprite = LockSprite;

        }
        image.SetNativeSize();
    }
}
