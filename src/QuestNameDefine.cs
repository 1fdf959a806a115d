/// <summary>
/// A row holding a quest name with its ID and Item_ID. ToString prints all three.
/// </summary>
public class QuestNameDefine
{
    public int    ID         ;
    public int    Item_ID      ;
    public string QuestName    ;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},QuestName: {2}"
              ,ID, Item_ID, QuestName);
    }
}
