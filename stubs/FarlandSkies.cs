// Stand-in for the Farland Skies skybox asset: the tutorial names its namespace and calls nothing
// of it.
namespace Borodar.FarlandSkies.RawLantern
{
    internal static class NamespaceOnly { }
}
