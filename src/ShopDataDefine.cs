/// <summary>
/// A shop row giving a gem amount, extra gems and a price, keyed by ID and Item_ID. ToString prints
/// all five fields.
/// </summary>
public class ShopDataDefine
{
    public int ID;
    public int Item_ID;
    public int GemAmount;
    public int ExtraGems;
    public int Price;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},GemAmount: {2},ExtraGems: {3},Price: {4}"
                , ID
                , Item_ID
                , GemAmount
                , ExtraGems
                , Price
              );
    }
}
