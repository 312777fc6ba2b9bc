// Stand-in for Boo.Lang.Runtime.RuntimeServices, the script runtime's helpers.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object lhs, object rhs) => Equals(lhs, rhs);
    }
}

// Stand-in for the engine's UI namespace, which the scripts name but do not use.
namespace UnityEngine.UI
{
    public static class Namespace { }
}
