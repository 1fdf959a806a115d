/// <summary>
/// A row holding an adventurer name with its ID and Item_ID. ToString prints all three as labeled
/// pairs.
/// </summary>
public class AdventurerNameDefine
{
    public int    ID             ;
    public int    Item_ID          ;
    public string AdventurerName   ;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},AdventurerName: {2}"
              ,ID, Item_ID, AdventurerName);
    }
}
