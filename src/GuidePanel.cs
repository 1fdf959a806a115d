/*
 * Runs a step-by-step tutorial overlay whose progress is saved in PlayerPrefs under
 * "GAME_GUIDESTEP". Two seconds after Awake it either destroys itself or waits for Car.IsLoaded
 * and then starts at step 1. ClickGuide saves the current step and shows the next one. ShowGuide
 * swaps the caption sprite, tweens a mask through the material's _Center, _SliderX and _SliderY,
 * and retargets the GuideFollwo hand. The guide ends on a click at the step equal to
 * TextIcons.Length.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GuidePanel : MonoBehaviour
{
    public static GuidePanel Instance;

    /// <summary>
    /// Publishes the instance through the static Instance, which ConvertCoinGetPanel checks before
    /// advancing or gating on the guide.
    /// </summary>
    public GuidePanel()
    {
        Instance = this;
    }

    public int GetGuideStep
    {
        get { return PlayerPrefsExtension.GetPlayerPrefsInt("GAME_GUIDESTEP", 0); }
        private set { PlayerPrefsExtension.SetPlayerPrefsInt("GAME_GUIDESTEP", value); }
    }

    public Material mMaterial;
    public Transform Close,SkipBtn;
    GuideFollwo mGuideFollow;
    int CountGuideStpe = 5;
    public Sprite[] TextIcons;
    public Image ShowImage;
    int ShowingIndex = 0;

    private void Awake()
    {
        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ =>
        {
            Close.HideCanvasGroup();
            SkipBtn.HideCanvasGroup();
            // IsReset defaults to true, which sets the saved step back to 0 on every start.
            if(IsReset)
            {
                GetGuideStep = 0;
            }

            ShowingIndex = GetGuideStep;
            // The guide is dropped when the saved step already equals TextIcons.Length or the
            // unlock car level is above 1.
            if (ShowingIndex == TextIcons.Length || ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() > 1)
            {
                transform.HideCanvasGroup();
                Destroy(gameObject);
            }
            else
            {
                // Clears only the guide's saved step; the rest of the save stays.
                PlayerPrefs.DeleteKey("GAME_GUIDESTEP");
                bool isStart = false;
                // Polls once a second. isStart makes ShowGuide(1) run only once, and AddTo stops
                // the polling when this object is destroyed.
                Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_1 =>
                {
                    if (isStart)
                        return;
                    if (Car.IsLoaded)
                    {
                        isStart = true;
                        ShowGuide(1);
                    }
                }).AddTo(this);
            }

            Close.GetButton().onClick.AddListener(() =>
            {
                ClickGuide(0f);
            });

            SkipBtn.GetButton().onClick.AddListener(() =>
            {
                ClickGuide(0f);
            });
        });
    }

    void Start()
    {
        Transform tHander = transform.Find("Hander");
        mGuideFollow = tHander.GetComponent<GuideFollwo>();
    }

    private void Update()
    {
        // Moves the guide to the end of its parent's children each frame so it draws over siblings
        // added later.
        transform.SetAsLastSibling();
        // At step 5, any key or mouse press advances the guide.
        if (ShowingIndex == 5 && Input.anyKeyDown)
        {
            ClickGuide(0f);
        }
    }

    public void ClickGuide(float delayTime)
    {
        // The current step is saved first, so a run with IsReset false resumes here. With 7
        // caption sprites, a click at step 7 destroys the guide, while a click at step 4 shows
        // step 5 after delayTime.
        GetGuideStep = ShowingIndex;
        if (ShowingIndex == TextIcons.Length)
        {
            Debug.Log("删除引导");
            transform.HideCanvasGroup();
            Destroy(gameObject);
            
        }
        else
        {
            Observable.Timer(TimeSpan.FromSeconds(delayTime)).Subscribe(_ => {
                ShowGuide(ShowingIndex + 1);
            });
        }
    }

    /// <summary>
    /// 获取引导的步数
    /// 1-1级车升级引导
    /// 2-升级车5级并转盘引导
    /// 3-拿换算中手指
    /// 4-抢机器引导
    /// 5-点击屏幕继续引导
    /// 6-点赚钱金币引导
    /// 7-引导结束，关闭引导界面
    /// </summary>
    public int GetGuideIndex
    {
        get {
            Debug.Log(ShowingIndex);
            return ShowingIndex;
        }
    }

    public void ShowGuide(int index)
    {
        Debug.Log("ShowGuide:" + index);
        ShowingIndex = index;
        SetText(index);
        // Steps 1–2 point at "buyBtn", and step 3 widens the mask to 1500 with no target. Step 4
        // points at Btn1 in the popup, step 5 shows SkipBtn, step 6 targets an image under the
        // GameView progress node, and step 7 collapses the mask and shows Close.
        switch (index)
        {
            case 1:
            case 2:
                float hadY = AutoFitScreen(-580,-681);
                SetAni(0, hadY, 120, 70);
                mGuideFollow.Target = GameObject.Find("buyBtn").transform;
                break;
            case 3:
                SetAni(0, 0, 1500, 1500);
                mGuideFollow.Target = null;
                break;
            case 4:
                float hadY3 = AutoFitScreen(-560.8f, -565);
                SetAni(0, hadY3, 120, 50);
                mGuideFollow.Target = GameObject.Find("ConvertCoinGetPanel(Clone)").transform.Find("Btn1");
                break;
            case 5:
                SetScale(0f,0f);
                float hadY5 = AutoFitScreen(618, 730);
                SetAni(-201.8f, hadY5, 70, 20);
                SkipBtn.ShowCanvasGroup();
                mGuideFollow.Target = transform.Find("SkipBtn");
                mGuideFollow.Target = null;
                break;
            case 6:
                SkipBtn.HideCanvasGroup();
                float hadY6 = AutoFitScreen(618, 730);
                SetAni(-90, hadY6, 40, 30);
                mGuideFollow.Target = GameObject.Find("Canvas/GameView").transform.
                    Find("UI/Anchor_Top/progress/Image (2)");
                break;
            case 7:
                SetPos(0,0);
                SetScale(0, 0);
                Close.ShowCanvasGroup();
                mGuideFollow.Target = null;
                break;
        }
    }

    private void SetText(int index)
    {
        // Step n uses TextIcons[n - 1], so step 1 shows the first sprite.
        ShowImage.sprite = TextIcons[index - 1];
        ShowImage.SetNativeSize();
    }

    public void ShowPanel()
    {
        SetScale(1500f, 1500f);
        transform.ShowCanvasGroup();
        transform.SettingLast();
    }

    public void HidePanel()
    {
        transform.HideCanvasGroup();
    }

    /// <summary>
    /// Tweens the mask's centre and size over one second with DOTween; SetPos and SetScale below
    /// set the same properties immediately.
    /// </summary>
    public void SetAni(float posx, float posy, float showWitch, float showHeight)
    {
        mMaterial.DOVector(new Vector4(posx, posy, 0,0), "_Center", 1);
        mMaterial.DOFloat(showWitch, "_SliderX", 1);
        mMaterial.DOFloat(showHeight, "_SliderY", 1);
    }

    private void SetPos(float x,float y)
    {
        mMaterial.SetVector("_Center", new Vector4(x, y, 0, 0));
    }
    private void SetScale(float x,float y)
    {
        mMaterial.SetFloat("_SliderX", x);
        mMaterial.SetFloat("_SliderY", y);
    }

    private float AutoFitScreen(float y1,float y2)
    {
        // Passes M_Math.GetY two reference aspect ratios, 750/1334 ≈ 0.562 and 1440/2960 ≈ 0.486,
        // along with their y values and the current width/height ratio.
        float targetWidth = 750, targetHeight = 1334;
        float nativeWidth = Screen.width;
        float nativeHeight = Screen.height;

        float x1 = targetWidth;
        float x2 = 1440;
        float y3 = 2960;
        float lk = x1 / targetHeight;
        float lk1 = x2 / y3;
        float screenGBL = nativeWidth / nativeHeight;
        return M_Math.GetY(lk, y1, lk1, y2, screenGBL);
    }

    public bool IsReset = true;
}
