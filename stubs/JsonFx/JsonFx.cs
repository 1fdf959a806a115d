// Stand-in for JsonFx (JsonFx.Json; not served by NuGet here): src/GameView.cs imports the namespace and uses
// nothing from it, so only the namespace exists.

namespace JsonFx.Json
{
    /// <summary>
    /// Holds nothing: a namespace exists in a referenced assembly only while it holds a public type.
    /// </summary>
    public static class JsonFxJsonNamespace
    {
    }
}
