/*
 * Row types for crafting, materials, stats, quest areas, skills and weighted draws. Each is a set
 * of public fields and a ToString that formats them for logging. ConfigDataManager's key map names
 * Craft, Materials and QuestArea files. LoadJson can read such a file into a list of the matching
 * row type when the JSON keys match these field names.
 */
using System;

//制作列表
public class CraftDataDefine {
    public int ID;                  //地图ID	
    public int Item_ID;              //制作ID
    public string Item;             //制作道具	
    /// <summary>
    /// Materials is a single string, and any list inside it is not split.
    /// </summary>
    public string Materials;               //制作材料	
    public int PlayerLevel;           //最低等级
    public int Limit;                //背包数量
    public int Placable;               //可放到背包数量
 	public int Eatable;             //可进食   
    public int HasTabletop;            //拥有桌子 
    public int CanPlace;            //健身区
    public int WallDecor;            //求职区 
    public int IsRug;                //饮食区
    public string Description;          //描述
    public string Effect;         //效果
    /// <summary>
    /// Both sizes are kept as raw strings rather than numbers.
    /// </summary>
    public string HorizontalSize;  //装饰种类      
    public string TableSize;      //地板与墙的关系
    /// <summary>
    /// Offsets is a raw string, and nothing parses it.
    /// </summary>
    public string Offsets;
    /// <summary>
    /// The only floating-point field in the row.
    /// </summary>
    public double Zoom;                //效果系数
    
    public override string ToString()
    {
        // Formats all eighteen fields in declaration order, with placeholder {17} holding Zoom.
        return string.Format("ID: {0},Item_ID: {1} Item: {2}, Materials: {3},PlayerLevel: {4},Limit: {5},Placable: {6},Eatable: {7},HasTabletop: {8},CanPlace: {9},WallDecor: {10},IsRug: {11},Description: {12},Effect: {13},HorizontalSize: {14},TableSize: {15},Offsets: {16},Zoom: {17}", ID, Item_ID,Item,Materials,PlayerLevel,Limit,Placable,Eatable, HasTabletop, CanPlace, WallDecor, IsRug, Description, Effect, HorizontalSize, TableSize, Offsets, Zoom);
    }
}        



//材料列表

public class MaterialsDataDefine {
    public int ID;                  //地图ID	
    public int Item_ID;              //道具ID
    public string Materials;            //材料	
    public int Type;                //类型
    public int Location;           //地点
    public int Obtain_Weight;               //获得权重	
    public int Require_Level;               //开放等级	
    /// <summary>
    /// Price and Value are whole numbers.
    /// </summary>
    public int Price;
    public int Value;
    public string Description;

    /// <summary>
    /// Lowercase, unlike the other fields, so its table key must be spelled time.
    /// </summary>
    public int time;                //完成探险次数

    public override string ToString()
    {
        // The first two labels both read ID. The second value is Item_ID.
        return string.Format("ID: {0},ID: {1}, Materials: {2},Type: {3},Location: {4}, Obtain_Weight: {5}, Require_Level: {6},Price: {7},Value: {8},Description: {9},Time: {10}", ID, Item_ID, Materials, Type, Location, Obtain_Weight, Require_Level, Price, Value, Description, time);
    }

}

//玩家属性列表
public class StatsDataDefine {
    public int ID;                  //地图ID	
    public int Item_ID;              //道具ID
    public string Stats;                //属性	
    public string StatsDescr;                //描述	

    public override string ToString()
    {
        // The second "ID" label shows Item_ID.
        return string.Format("ID: {0},ID: {1}, Stats: {2}, StatsDescr: {3}", ID, Item_ID, Stats, StatsDescr);
    }
}

//探险区域类
public class QuestDataDefine
{
    public int ID;                  //地图ID	
    public int Item_ID;              //探险区域ID
    public int QuestLength;                //探险时长	
    /// <summary>
    /// Both quest values are whole numbers.
    /// </summary>
    public int QuestTimes;                //每日次数	

    public override string ToString()
    {
        // The second "ID" label shows Item_ID.
        return string.Format("ID: {0},ID: {1}, QuestLength: {2}, QuestTimes: {3}", ID, Item_ID, QuestLength, QuestTimes);
    }
}


//玩家技能列表
public class SkillDataDefine {
    /// <summary>
    /// The row key is SkillID rather than ID, so skill tables must use that key name.
    /// </summary>
    public int SkillID;                  //地图ID	
    public int Item_ID;              //技能ID
    public string SkillName;            //技能名称	
    public int CurrentSkillLevel;               //当前等级
    public int ExpRequired;               //习得所需经验	
    public string Description;               //技能描述	
    public int SkillData;              //技能效果
    public int SameSkill;              //相似技能
    /// <summary>
    /// Stored as ints rather than bools, so the table gives numbers for these.
    /// </summary>
    public int GoodBad;              //是否为级别技能
    public int Upgradable;              //是否可升级

    public override string ToString()
    {
        // Lists the ten fields in declaration order.
        return string.Format("SkillID: {0},Item_ID: {1}, SkillName: {2}, CurrentSkillLevel: {3},ExpRequired: {4},Description: {5},SkillData: {6},SameSkill: {7},GoodBad: {8},Upgradable: {9}", SkillID, Item_ID, SkillName, CurrentSkillLevel, ExpRequired, Description, SkillData, SameSkill, GoodBad, Upgradable);
    }
}



//玩家抽取道具列表
public class DrawCardDefine
{
    public int ID;                  //抽卡ID	
    public int Item_ID;              //道具ID
    public string Item;            //道具	
    public int Odds;                //权重
    /// <summary>
    /// Each row belongs to one group by this number, and Odds is kept per row.
    /// </summary>
    public int Group; //抽取权重组别

    public override string ToString()
    {
        // Prints all five fields on one line for logging.
        return string.Format("ID: {0},Item_ID: {1},Item: {2},Odds: {3},Group: {4}", ID, Item_ID, Item, Odds, Group);
    }
}
