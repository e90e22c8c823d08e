/*
 * Three table layouts: items, groups, and groups of groups.
 */
namespace GALDALOR.Nauticus.Hull.Report.ObjectModel
{
    public enum TableDesignType
    {
        ItemTable,
        GroupTable,
        GroupedGroupTable
    }
}
