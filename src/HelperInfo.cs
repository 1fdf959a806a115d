/*
 * Three Helper subclasses, each with its own PlayerPrefs key prefix, and Helper_mier also keeps
 * its id in mID. Each constructor sets the prefix, then loads the stored secretary value and
 * builds the reward tables; both of these steps read the prefix, so it must be set first.
 * UpdateSecretary in each adds to the value, saves it under the bare prefix and publishes it to
 * Sender.mSecretaryValue.
 */
using UnityEngine;

public class Helper_jingjing : Helper
{
    public Helper_jingjing(string name, int id, int lv, string work, int moneyNumber, int maxnumber) : base(name, id, lv, work, moneyNumber, maxnumber)
    {
        mPlayerfabKey = "HELPER_JINGJING_SECRETARY";
        InitSecretary();
        SecretaryRewardInfoInit();
    }

    public override void InitSecretary()
    {
        // Reads 0 when nothing has been stored yet.
        MSecretary = PlayerPrefsExtension.GetPlayerPrefsInt(mPlayerfabKey, 0);
        Debug.Log(mPlayerfabKey + ":" + MSecretary);
    }

    public override void UpdateSecretary(int value)
    {
        // For example, a stored 40 plus a value of 15 gives 55, which is then saved and published;
        // a negative value lowers it.
        MSecretary += value;
        PlayerPrefsExtension.SetPlayerPrefsInt(mPlayerfabKey, MSecretary);
        // All three helpers publish to the same Sender.mSecretaryValue, so listeners see whichever
        // helper updated last.
        Sender.mSecretaryValue.Value = MSecretary;
    }
}

public class Helper_mier : Helper
{
    int mID;
    public Helper_mier(string name, int id, int lv, string work, int moneyNumber, int maxNumber):base(name,id,lv,work,moneyNumber,maxNumber)
    { 
        mID = id;
        mPlayerfabKey = "HELPER_MIER_SECRETARY";
        InitSecretary();
        SecretaryRewardInfoInit();
    }

    public override void InitSecretary()
    {
        MSecretary = PlayerPrefsExtension.GetPlayerPrefsInt(mPlayerfabKey, 0);
        Debug.Log(mPlayerfabKey + ":" + MSecretary);
    }

    public override void UpdateSecretary(int value)
    {
        MSecretary += value;
        PlayerPrefsExtension.SetPlayerPrefsInt(mPlayerfabKey, MSecretary);
        Sender.mSecretaryValue.Value = MSecretary;
    }
}

public class Helper_siyan : Helper
{
    public Helper_siyan(string name, int id, int lv, string work, int moneyNumber, int maxnumber) : base(name, id, lv, work, moneyNumber, maxnumber)
    {
        mPlayerfabKey = "HELPER_SIYAN_SECRETARY";
        InitSecretary();
        SecretaryRewardInfoInit();
    }

    public override void InitSecretary()
    {
        MSecretary = PlayerPrefsExtension.GetPlayerPrefsInt(mPlayerfabKey, 0);
        Debug.Log(mPlayerfabKey + ":" + MSecretary);
    }

    public override void UpdateSecretary(int value)
    {
        MSecretary += value;
        PlayerPrefsExtension.SetPlayerPrefsInt(mPlayerfabKey, MSecretary);
        Sender.mSecretaryValue.Value = MSecretary;
    }
}
