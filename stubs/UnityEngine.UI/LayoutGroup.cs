// Stand-in for Unity's UnityEngine.UI layout groups (no engine here): present as components so the code
// can get and toggle them; children keep the positions they are given, nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : LayoutGroup { }
}
