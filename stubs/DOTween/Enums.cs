// Stand-in for DOTween (Demigiant, DG.Tweening; not served by NuGet here): the enums and delegates that src/ names,
// plus the namespaces DG.Tweening.Core (DOGetter/DOSetter) and DG.Tweening.Plugins.Options that src/ imports.

namespace DG.Tweening
{
    /// <summary>Easing curves that src/ uses, plus OutQuad, DOTween's default for tweeners.</summary>
    public enum Ease
    {
        Linear,
        InOutSine,
        OutQuad,
        OutCirc
    }

    /// <summary>Path kind of DOPath; Linear = straight segments.</summary>
    public enum PathType
    {
        Linear
    }

    /// <summary>Path mode of DOPath (only affects orientation in DOTween, which src/ doesn't ask for).</summary>
    public enum PathMode
    {
        TopDown2D
    }

    /// <summary>Rotation mode; Fast = the shortest way to the end angles.</summary>
    public enum RotateMode
    {
        Fast
    }

    public delegate void TweenCallback();
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Holds nothing: src/ imports this namespace but uses nothing from it, and a namespace exists in a
    /// referenced assembly only while it holds a public type.
    /// </summary>
    public static class PluginsOptionsNamespace
    {
    }
}
