// Stand-ins for namespaces src names only in `using` lines: FullInspector and FullSerializer (10 files),
// HedgehogTeam.EasyTouch (RankingChange). No type of theirs is used. A namespace reaches another assembly
// only through a type in it, hence one empty internal marker class in each.

namespace FullInspector
{
    internal static class NamespaceMarker
    {
    }
}

namespace FullSerializer
{
    internal static class NamespaceMarker
    {
    }
}

namespace HedgehogTeam.EasyTouch
{
    internal static class NamespaceMarker
    {
    }
}
