/// <summary>
/// Holds a user's seat, room and server identifiers, and a gold balance kept as a base amount plus
/// a running delta whose sum is the total.
/// </summary>
public class BaseInfo
{
    public int dwUserID;                                //用户标识
    public int wChairID;                             //椅子号码
    public short wKindID;                                //类型标识
    public ushort wServerID;                             //房间标识
    public int wRoomID = -1;
    public int wTableID = -1;
    public short wGameGenre;                             //游戏类型
    public short wChairCount;                            //椅子数目
    public int dwVideoAddr = 0;

    public string szKindName;
    public string szServerName;
    public byte cbBufferLen;
    public byte[] szOprionBuf;
}
public class PlayerTreasure
{
    private int userId;
    private long gold;
    private long nDeltaGold;
    private int nYuanBao;

    /// <summary>
    /// Sum of both parts: base 1000 and delta -50 give 950.
    /// </summary>
    public long totalGold
    {
        get { return gold + nDeltaGold; }
    }

    public PlayerTreasure(int userID, long gold)
    {
        userId = userID;
        this.gold = gold;
        nDeltaGold = 0;
    }

    public PlayerTreasure(int userID, long gold, int ndeltaGold)
    {
        userId = userID;
        this.gold = gold;
        nDeltaGold = ndeltaGold;
    }

    //三个函数足够了，平时需要处理的是nDeltaGold
    /// <summary>
    /// 改变金币数量
    /// </summary>
    public bool ChangeDeltaGold(int ndeltaGold)
    {
        // Only the delta changes, so many small changes can build up while the base stays as last
        // set.
        nDeltaGold += ndeltaGold;
        return true;
    }
    /// <summary>
    /// 获取改变金币数量
    /// </summary>
    public long GetDeltaGold()
    {
        return nDeltaGold;
    }
    /// <summary>
    /// 设置金币数量
    /// </summary>
    public void SetGold(long gold, int ndeltaGold)
    {
        // Replaces both parts, so the total becomes exactly gold plus ndeltaGold.
        this.gold = gold;
        nDeltaGold = ndeltaGold;
    }

    public void SetGold(long gold)
    {
        // Replaces only the base and keeps the delta, so the total is the new base plus the old
        // delta.
        this.gold = gold;
    }

    public void AddGoldByTotal(long gold)
    {
        // Moves the delta so the total equals the given value: base 1000, delta 200 and target
        // 1500 give lValue 300 and a delta of 500, with the base unchanged.
        var lValue = gold - (this.gold + nDeltaGold);
        nDeltaGold += lValue;
    }

}
