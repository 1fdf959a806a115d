/*
 * Fades a black backdrop in: Awake makes the Image fully transparent black, and Start tweens it to
 * 70% opacity over 0.27 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SecPageMaskPop : MonoBehaviour
{

    void Awake()
    {
        GetComponent<Image>().color = new Color(0, 0, 0, 0);
    }

    // Start is called before the first frame update
    void Start()
    {
        transform.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0.7f), 0.27f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
