// Stand-in for the JsonFx.Json namespace, which src names only in `using` lines (BaseStatus, Quality).
// A namespace reaches another assembly only through a type in it, hence the empty marker class.

namespace JsonFx.Json
{
    internal static class NamespaceMarker
    {
    }
}
