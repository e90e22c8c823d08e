/*
 * Declares RegenerateNodes, a delegate type that takes no arguments and returns nothing.
 */
namespace GALDALOR.Commons.SurfaceConcepts
{
    public delegate void RegenerateNodes();
}
