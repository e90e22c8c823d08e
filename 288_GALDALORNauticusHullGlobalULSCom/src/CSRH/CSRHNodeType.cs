/*
 * Node classifications with explicit values, from hard nodes to free edges.
 */
namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.CSRH
{
    public enum CSRHNodeType
    {
        HardNode = 1,
        SoftNodeOnCLonSymmetricCS = 2,
        SoftNodeDamage = 3,
        FreeEdgeNode = 4
    }
}
