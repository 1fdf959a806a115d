//玩家汽车的属性获取

public class EquipDefine
{
	/// <summary>
	/// When read through LoadJson, LitJson fills these public fields by key name, so a renamed
	/// field must match its table key.
	/// </summary>
	public int ID;                  //地图ID	
	public int type;                //类型
    public int lv;         //解锁等级
    public double effect;                //效果
    public string content;            //描述
    public double goldNum;                //需要的钻石数量


    /// <summary>
    /// Prints all six fields for logging, for example "ID: 1,type: 2 lv: 3, effect: 0.5, content:
    /// x, goldNum: 10".
    /// </summary>
    public override string ToString()
    {
        return string.Format("ID: {0},type: {1} lv: {2}, effect: {3}, content: {4}, goldNum: {5}", ID, type,lv, effect,content, goldNum);
    }
}

public class TaskDefine
{
    public int ID;                  //地图ID	
    public int type;                //类型
    public string content;            //描述
    /// <summary>
    /// Condition is kept as raw text, and nothing here parses it.
    /// </summary>
    public string condition;         //条件
    public int reward;     //奖励

    public override string ToString()
    {
        return string.Format("ID: {0},type: {1} content: {2}, condition: {3}, reward: {4}", ID, type, content, condition, reward);
    }
}

public class GainDefine
{
    public int ID;                  //地图ID	
    public int type;                //类型
    public int lv;         //解锁等级
    public double rate;                //效果
    /// <summary>
    /// A level and a count of vehicles stored alongside the level and rate.
    /// </summary>
    public int carLv;
    public int carNum;

    public override string ToString()
    {
        return string.Format("ID: {0},type: {1} lv: {2}, rate: {3}, carLv: {4}, carNum: {5}", ID, type, lv, rate, carLv, carNum);
    }
}
    #region 巴士信息
    public class CarRGBDefine
    {
        /// <summary>
        /// Colour channels are kept as whole numbers per id.
        /// </summary>
        public int ID;
        public int R;
        public int G;
        public int B;


        public override string ToString()
        {
            // The output ends with a trailing comma after B.
            return string.Format("ID: {0},R: {1} G: {2}, B: {3},", ID, R, G, B);
        }
    }

    public class CarPriceDefine
    {
        public int ID;
        /// <summary>
        /// Prices are longs, unlike the double price on CarInfo.
        /// </summary>
        public long FirstPrice;
        public long SecondPrice;

        public override string ToString()
        {
            return string.Format("ID: {0},FirstPrice: {1} SecondPrice: {2}", ID, FirstPrice, SecondPrice);
        }
    }
    #endregion
