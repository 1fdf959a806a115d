/*
 * Loads the car price table from a text resource and turns it into a map from purchase count to a
 * list of 90 level prices. The constructor parses the table once, so GetCarPrise only reads the
 * filled map.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

public class ParseTable
{
    List<double> mCarPrise;
    Dictionary<int, List<double>> mDic_CarPrise = new Dictionary<int, List<double>>(90);
    public ParseTable()
    {
        CarLvTable();
    }

    public void CarLvTable()
    {
        string data = Resources.Load<TextAsset>("FileData/CarLvTabel").text;
        if (data.IsNullOrEmpty())
        {
            Debug.LogError("该文件为空");
            return;
        }
        // Brackets and opening braces are removed and each "}," becomes "@", so every record ends
        // up as one comma-separated run of key:value fields.
        data = data.Replace("[", "");
        data = data.Replace("]", "");
        data = data.Replace("{", "");
        data = data.Replace("},", "@");
        data = data.Replace("}", "");
        string[] DataLine = data.Split('@');
        foreach (string dataLine in DataLine)
        {
            var str = dataLine.Split(new char[] { ',' });
            List<double> mPriseList = new List<double>(90);
            int key = 0;

            // Field 0 gives the purchase-count key and fields 1 to 90 give the prices, so each
            // record needs at least 91 fields.
            for (int i = 0; i <= 90; i++)
            {
                if (i == 0)
                {
                    key = (str[i].Split(new char[] { ':' })[1]).TryParseInt();
                }
                else
                {
                    mPriseList.Add((str[i].Split(new char[] { ':' })[1]).TryParseDouble());
                }
            }
            mDic_CarPrise.AddData(key, mPriseList);
        }

    }

    public double GetCarPrise(int mBuyTime, int mcarlv)
    {
        // Level is 1-based: level 1 reads index 0, which is field 1 of the record.
        return mDic_CarPrise.TryGet(mBuyTime)[mcarlv - 1];
    }
}
