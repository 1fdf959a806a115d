/// <summary>
/// Plain record of one secretary reward's target, type, amount and claim flag.
/// </summary>
public class Secretary
{
    public int ID; //ID
    public int TargetValue; //目标值
    public int Type; //类型
    public double rewardNmber; //奖励数量
    public bool IsGetReward; //是否领取
}
