/*
 * Closes a dialog when its button is clicked. Particles and texts under the page are destroyed at
 * once, images and Spine skeletons fade out, and input fields are emptied. The page then shrinks
 * to half size before the parent's backdrop image fades. The parent object, which holds the page
 * and its backdrop, is destroyed 0.4 seconds after the click.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class SecPageClose : MonoBehaviour
{
    public Image SecPage;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(onClick);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void onClick()
    {
        if (SecPage == null)
        {
            return;
        }

        ParticleSystem[] particleSystems = SecPage.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particleSystems.Length; i++)
        {
            var child = particleSystems[i];
            Destroy(child.gameObject);
        }

        Image[] images = SecPage.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            var child = images[i];
            // Durations are multiplied by Time.timeScale, so at timeScale 2 this 0.17-second fade
            // is given 0.34.
            child.DOFade(0, 0.17f * Time.timeScale);
        }

        Text[] texts = SecPage.GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            var child = texts[i];
            Destroy(child.gameObject);
        }

        InputField[] inputs = SecPage.GetComponentsInChildren<InputField>();
        for (int i = 0; i < inputs.Length; i++)
        {
            var child = inputs[i];
            child.text = string.Empty;
        }

        SkeletonAnimation[] animations = SecPage.GetComponentsInChildren<SkeletonAnimation>();
        for (int i = 0; i < animations.Length; i++)
        {
            var child = animations[i];
            DOTween.To(() => child.skeleton.a, x => child.skeleton.a = x, 0, 0.17f * Time.timeScale);
        }

        DOTween.Sequence()
            .Append(SecPage.transform.DOScale(new Vector3(0.5f, 0.5f, 0), 0.17f * Time.timeScale))
            .AppendCallback(() =>
            {
                SecPage.transform.parent.GetComponent<Image>().DOFade(0, 0.23f * Time.timeScale);
            });

        // This timer runs apart from the scale sequence. Its 0.4 seconds cover the 0.17 shrink
        // plus the 0.23 backdrop fade before the parent is removed.
        DOTween.Sequence()
            .AppendInterval(0.4f * Time.timeScale)
            .AppendCallback(() =>
            {
                Destroy(SecPage.transform.parent.gameObject);
            });
    }
}
