/*
 * Formats converted-coin values and keeps the Text on this object showing the latest value from
 * Sender.ConverCoin.
 */
using System;
using UniRx;
using UnityEngine;

public class ConvertCoinListener : MonoBehaviour
{
    /// <summary>
    /// From 100000 up, the value is divided by 1000 and truncated with a "K" suffix, so 123456
    /// gives "123K"; smaller values use plain ToString.
    /// </summary>
    public static string GetConverCoinStr(double value)
    {
        string str = null;
        if (value >= Mathf.Pow(10, 5))
        {
            if (value >= Mathf.Pow(10, 3))
            {
                value /= Mathf.Pow(10, 3);
                str = (int)value + "K";
            }
        }
        else
        {
            str = value.ToString();
        }

        return str;

    }

    private void Start()
    {
        // Binds the text after one second. Both subscriptions end when this object is destroyed.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            UnityEngine.UI.Text mtext = transform.GetText();
            Sender.ConverCoin.Subscribe((double value) => {
                mtext.text = GetConverCoinStr(value);
            }).AddTo(this);
        }).AddTo(this);
    }
}
