/*
 * Settable node number NODENO and NDOF value for a load placed on a node.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads;

public interface ILoadOnNode
{
    int NDOF { get; set; }
    int NODENO { get; set; }
}
