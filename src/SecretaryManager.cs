/*
 * Keeps the one list of three secretary helpers and checks each helper's unlock against the player
 * level. This happens at creation and again whenever the level stream emits. The helpers are added
 * in a fixed order, and GetHelperInfo indexes by that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using static Helper;

public class SecretaryManager
{
    private static SecretaryManager mInstace;
    public static SecretaryManager Instance
    {
        get
        {
            if (mInstace == null)
            {
                mInstace = new SecretaryManager();
            }
            return mInstace;
        }
    }

    public List<Helper> mHelperList = new List<Helper>(3);

    public SecretaryManager()
    {
        HelperInit();
        // The subscription lasts as long as the singleton. The emitted level is ignored, because
        // CheckUnlock reads the level again from UserBaseInfoControl.
        Sender.PlayerLv.Subscribe((lv) =>
        {
            CheckUnlock();
        });
    }

    public void Init()
    {

    }

    private void HelperInit()
    {
        Helper_mier helper_Mier = new Helper_mier("蜜儿", 1, 0, "接电话", 100, 1000000);
        Helper_jingjing helper_Jing = new Helper_jingjing("晶晶", 2, 11, "处理文件", 1, 30);
        Helper_siyan helper_Siyan = new Helper_siyan("思嫣", 3, 15, "接待访客", 800, 1000000);
        mHelperList.Add(helper_Mier);
        mHelperList.Add(helper_Jing);
        mHelperList.Add(helper_Siyan);
        CheckUnlock();
    }

    private void CheckUnlock()
    {
        foreach (var helper in mHelperList)
        {
            var lv = UserBaseInfoControl.Instance.getLv();
            // The unlock test itself runs inside each helper, which gets the current player level.
            helper.CheckUnlock(lv);
        }
    }

    /// <summary>
    /// 显示第几个秘书信息
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public Helper GetHelperInfo(int i)
    {
        // Index 0 to 2, in the order HelperInit added the helpers.
        return mHelperList[i];
    }
}
