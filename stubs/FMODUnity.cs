// Stand-in for FMOD's Unity integration (FMODUnity), which no registry serves. GameMaster imports
// the namespace but calls none of its members, so it holds nothing but a placeholder type that
// keeps the namespace in the assembly.
namespace FMODUnity
{
    internal static class Placeholder
    {
    }
}
