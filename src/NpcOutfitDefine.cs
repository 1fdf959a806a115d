/// <summary>
/// An NPC outfit row with a type, a part and part names. ToString prints every field except
/// PartName_.
/// </summary>
public class NpcOutfitDefine
{
    public int    ID        ;
    public int    Item_ID     ;
    public int    Type        ;
    public string PartName_    ;
    public string Part        ;
    public string PartName    ;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},Type: {2},Part: {3},PartName: {4}"
              , ID, Item_ID, Type, Part, PartName);
    }
}
