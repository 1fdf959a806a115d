/*
 * Opens a dialog. Awake collapses the page to zero scale and clears its parent's backdrop alpha.
 * Start then scales the page up to 1.1 and back to 1 while the backdrop fades to 0.7 alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SecPagePop : MonoBehaviour
{
    public GameObject SecPage;

    void Awake()
    {
        if (SecPage != null)
        {
            SecPage.transform.localScale = new Vector3(0f, 0f, 0f);

            if (SecPage.transform.parent.GetComponent<Image>() != null)
            {
                // A zero-length fade to 0 hides the backdrop until Start fades it in.
                SecPage.transform.parent.GetComponent<Image>().DOFade(0f, 0f);


            }

        }

    }

    // Start is called before the first frame update
    void Start()
    {
        if (SecPage != null)
        {
            DOTween.Sequence()
                .Append(SecPage.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.17f * Time.timeScale))
                .Append(SecPage.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f * Time.timeScale));


            if (SecPage.transform.parent.GetComponent<Image>() != null)
            {
                DOTween.Sequence()
                .Append(SecPage.transform.parent.GetComponent<Image>().DOFade(0.7f, 0.23f * Time.timeScale));
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
