/// <summary>
/// A speed-up row with an item name, speed-up time, diamond value, ad odds and a double GemPerSec.
/// ToString prints all seven fields, with GemPerSec in default double formatting.
/// </summary>
public class SpeedUpDefine
{
    public int    ID              ;
    public int    Item_ID           ;
    public string ItemName          ;
    public int    SpeedUpTime       ;
    public int    DiamondValue      ;
    public int    AdSpeedUpOdds     ;
    public double GemPerSec         ;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},ItemName: {2},SpeedUpTime: {3},DiamondValue: {4},AdSpeedUpOdds: {5},GemPerSec: {6}"
              , ID, Item_ID, ItemName, SpeedUpTime, DiamondValue, AdSpeedUpOdds, GemPerSec);
    }
}
