// Stand-in for the outside desktop-library reader iTunesAnalyze: namespaces the program imports
// without using anything from them; each needs one type to exist.
namespace iTunesAnalyze.Manager
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace iTunesAnalyze.Utilities
{
    internal static class NamespacePlaceholder
    {
    }
}
