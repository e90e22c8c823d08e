/*
 * Declares a three-member enum whose members default to 0, 1 and 2.
 */
namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    public enum EnumHDF5Replace
    {
        ReplaceAll,
        ReplaceByKey,
        ReplaceRows,
    }
}
