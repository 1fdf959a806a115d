/*
 * Close button for a popup. A click removes the particle systems under TrdPage and fades its
 * images, texts and Spine skeletons to transparent over 0.17 s while TrdPage shrinks to half size.
 * The Image on TrdPage's parent then fades over 0.23 s, and that parent is destroyed after 0.4 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class TrdPageClose : MonoBehaviour
{
    public GameObject TrdPage;

    // Use this for initialization
    void Start()
    {

        // A Button is required on this object, and the listener is added once.
        GetComponent<Button>().onClick.AddListener(onClick);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void onClick()
    {
        if (TrdPage == null)
        {
            return;
        }
        var particleSystems = TrdPage.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in particleSystems)
        {
            // Destroying the component removes only the ParticleSystem, not its GameObject.
            Destroy(item);
        }
        var images = TrdPage.GetComponentsInChildren<Image>();
        foreach (var item in images)
        {
            item.DOFade(0, 0.17f);
        }
        var texts = TrdPage.GetComponentsInChildren<Text>();
        foreach (var item in texts)
        {
            item.DOFade(0, 0.17f);
        }
        var spines = TrdPage.GetComponentsInChildren<SkeletonAnimation>();
        foreach (var item in spines)
        {
            DOTween.To(() => item.skeleton.a, x => item.skeleton.a = x, 0, 0.17f);
        }
        DOTween.Sequence().Append(TrdPage.transform.DOScale(new Vector3(0.5f, 0.5f), 0.17f))
            .Append(TrdPage.transform.parent.GetComponent<Image>().DOFade(0.0f, 0.23f));
        // The 0.4 s delay equals 0.17 + 0.23, the length of the sequence above, so the parent, and
        // TrdPage with it, is destroyed as the fade ends.
        DOTween.Sequence().AppendInterval(0.4f).AppendCallback(() =>
           {
               Destroy(TrdPage.transform.parent.gameObject);
           });
    }
}
