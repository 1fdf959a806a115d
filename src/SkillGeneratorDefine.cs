/// <summary>
/// A row pairing a skill number with a weight, keyed by ID and Item_ID. ToString prints all four
/// fields.
/// </summary>
public class SkillGeneratorDefine
{
    public int      ID              ;
    public int      Item_ID           ;
    public int      SkillNumber     ;
    public int      SkillWeight     ;

    public override string ToString()
    {
        return string.Format("ID: {0},Item_ID: {1},SkillNumber: {2},SkillWeight: {3}"
              ,ID, Item_ID, SkillNumber, SkillWeight);
    }
}
