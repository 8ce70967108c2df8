// Stand-in for the Unity.VisualScripting, Unity.Mathematics and UnityEngine.Assertions namespaces: the scripts only import them, so each holds one hidden placeholder.
namespace Unity.VisualScripting
{
    internal static class Placeholder
    {
    }
}

namespace Unity.Mathematics
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class Placeholder
    {
    }
}
