/*
 * Secretary reward data. One class holds a target, amount and name fixed by its constructor; the
 * other is a serializable ID with a claimed flag.
 */
using UnityEngine;

public class SecretaryRewardInof
{
    public int TargetValue { get; private set; }
    public int RewardNumber { get; private set; }
    public string RewradName { get; private set; }

    public SecretaryRewardInof(int target, int numebr, string rewardName)
    {
        TargetValue = target;
        RewardNumber = numebr;
        RewradName = rewardName;
    }
}

[System.Serializable]
public class GetSecretaryRewardInfo
{
    public int ID;
    public bool IsGetReward;
}
