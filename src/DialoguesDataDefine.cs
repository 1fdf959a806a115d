/// <summary>
/// A row holding a dialogue string and an integer TalkLabel, keyed by ID and Item_ID. ToString
/// prints all four fields.
/// </summary>
public class DialoguesDataDefine
{
    public int    ID              ;
    public int    Item_ID           ;
    public string Dialogues       ;
    public int    TalkLabel       ;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},Dialogues: {2},TalkLabel: {3}"
              , ID, Item_ID, Dialogues, TalkLabel);
    }
}
