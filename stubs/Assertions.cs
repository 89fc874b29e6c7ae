// Stand-in for the Unity engine's UnityEngine.Assertions. StateDoor imports the namespace but
// calls none of its members, so it holds nothing but a placeholder type that keeps the namespace
// in the assembly.
namespace UnityEngine.Assertions
{
    internal static class Placeholder
    {
    }
}
