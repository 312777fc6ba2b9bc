// Stand-in for the engine's UI namespace, which the scripts name but do not use.
namespace UnityEngine.UI
{
    public static class Namespace { }
}
