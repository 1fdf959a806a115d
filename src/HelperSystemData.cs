/*
 * Keeps one lazily created instance that loads the "Helper_Secretary" config rows once, when it is
 * constructed. It groups the rows into lists keyed by HelperID, keeping config order within each
 * list. GetData returns one helper's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelperSystemData
{
    private static HelperSystemData mInstace;
    private Dictionary<int, List<Attribute>> mDic_data;
    public static HelperSystemData Instance
    {
        get
        {
            if (mInstace == null)
            {
                mInstace = new HelperSystemData();
            }
            return mInstace;
        }
    }

    public HelperSystemData()
    {
        ParseData();
    }

    /// <summary>
    /// Does nothing itself; calling Instance.Init() only forces the first construction, and with it
    /// the parse.
    /// </summary>
    public void Init()
    { }



    public class Attribute
    {
        public int ID;
        public int HelperID;
        public int TargetValue;
        public int Type;
        public double rewardNmber;
    }


    private void ParseData()
    {
        List<Attribute> List_data = Util.Singleton<ConfigDataManager>.Instance.LoadJson<Attribute>("Helper_Secretary");

        mDic_data = new Dictionary<int, List<Attribute>>(List_data.Count);

        foreach (Attribute value in List_data)
        {
            if (!mDic_data.ContainsKey(value.HelperID))
            {

                // Guesses a third of all rows per helper as the initial capacity; lists grow past
                // it as needed.
                List<Attribute> tmpDataList = new List<Attribute>(List_data.Count / 3);
                tmpDataList.Add(value);
                mDic_data.Add(value.HelperID, tmpDataList);
            }
            else
            {
                List<Attribute> tmpDataList = mDic_data[value.HelperID];
                // Appends to the list that is already stored, so each helper's rows keep their
                // config order.
                tmpDataList.Add(value);

                mDic_data[value.HelperID] = tmpDataList;
            }
        }
    }

    public List<Attribute> GetData(int helperId)
    {
        // Helper reads Count on the result and loops over it, so every helper ID it uses needs a
        // list here.
        return mDic_data.TryGet(helperId);
    }
}
