/// <summary>
/// A row holding one content string, keyed by ID and Item_ID. ToString prints all three.
/// </summary>
public class LanguageTextDataDefine
{
    public int    ID         ;
    public int    Item_ID      ;
    public string Content    ;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},Content: {2}"
              , ID, Item_ID, Content);
    }
}
