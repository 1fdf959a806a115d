/// <summary>
/// A model derived from ModelsBase holding one integer Tag that starts at zero.
/// </summary>
public class ReNameModels : ModelsBase
{
    private int tag = 0;

    public int Tag
    {
        get { return tag; }
        set { tag = value; }
    }

}
