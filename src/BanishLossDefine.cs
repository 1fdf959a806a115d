/// <summary>
/// A row pairing a loss amount with a weight, keyed by ID and Item_ID. ToString prints all four
/// fields as labeled pairs.
/// </summary>
public class BanishLossDefine
{
    public int      ID              ;
    public int      Item_ID           ;
    public int      LossAmount      ;
    public int      LossWeight      ;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},LossAmount: {2},LossWeight: {3}"
              ,ID, Item_ID, LossAmount, LossWeight);
    }
}
