using System.Collections.Generic;

[System.Serializable]
public class MemberInfo
{
    public string id;             //Id
    public string name;           //成员名字
    public string outfit;         //打扮方案
    public string outfitRgb;         //打扮方案
    public int lv;            //等级
}

[System.Serializable]
public class GuildInfo
{
    public string Id;            //Id
    public string Name;          //名字
    public string Badge;         //徽章;
    public int Lv;           //等级
    public int PeopleNum;        //人数
    public string PresidentId;       //id
    public string PresidentName;     //会长名字
    public List<string> Activity;    //活动
    public string Notice;        //通知
    public int LvLimit;      //自动加入公会等级限制
    public int JoinType;      //申请模式 1：申请加入 2：自动加入
}

[System.Serializable]
public class GuildPresent
{
    public string Id;            //Id
    public int Type;         //礼物类型
    public int Countdown;        //生产倒计时;
}

[System.Serializable]
public class HelpQuickenInfo
{
    public MemberInfo Member;        //成员信息
    public int Schedule;     //进度
    public string QuestId;   //任务

}

[System.Serializable]
public class RankInfo
{
	public int season; //赛季
	public MemberInfo memberInfo;
	public int voteNum;//投票数量
    public int ranking;//排名
}
