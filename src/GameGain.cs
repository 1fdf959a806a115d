/*
 * Global gains. GetGain_coin is the coin gain in percent that UserBaseInfoControl.addGold adds to
 * every gold gain (50 turns 100 gold into 150); helper rewards raise it. It is kept in PlayerPrefs
 * under "GAME_GAIN_COIN", so it lasts from one launch to the next (and a PlayerPrefs.DeleteAll
 * resets it with the rest of the save).
 */
using UnityEngine;

public class GameGain : Util.Singleton<GameGain>
{
    private const string m_gainCoinKey = "GAME_GAIN_COIN";

    /// <summary>
    /// 金币加成(百分比)
    /// </summary>
    public int GetGain_coin
    {
        get { return PlayerPrefs.GetInt(m_gainCoinKey, 0); }
        set { PlayerPrefs.SetInt(m_gainCoinKey, value); }
    }
}
