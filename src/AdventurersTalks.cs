/// <summary>
/// A row holding a talk string with its ID and Item_ID. ToString prints all three.
/// </summary>
public class AdventurersTalks
{
    public int    ID    ;
    public int    Item_ID ;
    public string Talks ;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},Talks: {2}"
              ,ID, Item_ID, Talks);
    }
}
