// Stands in for the UnityEngine.EventSystems namespace, which src names in a using line and nothing else.
// A namespace reaches another assembly only through a type in it, hence one empty internal marker class.
namespace UnityEngine.EventSystems
{
    internal static class NamespaceMarker
    {
    }
}
