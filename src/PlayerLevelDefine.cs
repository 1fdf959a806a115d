/// <summary>
/// A player level row giving the experience required and a reward string for each level. ToString
/// prints all five fields.
/// </summary>
public class PlayerLevelDefine
{
    public int    ID              ;
    public int    Item_ID           ;
    public int    Level           ;
    public int    ExpRequired     ;
    public string LevelupReward   ;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},Level: {2},ExpRequired: {3},LevelupReward: {4}"
              ,ID, Item_ID, Level, ExpRequired, LevelupReward);
    }
}
