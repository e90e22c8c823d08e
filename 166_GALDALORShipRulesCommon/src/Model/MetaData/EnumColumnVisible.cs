/*
 * Names four visibility states for a metadata column.
 */
namespace GALDALOR.ShipRules.Common.Model.MetaData
{

    public enum EnumColumnVisible
    {
        Visible,
        Hidden,
        SystemColumn,
        DefaultPlotColumn
    };
}
