/*
 * Names the chosen transverse bulkhead: aft, forward, or none.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
    public enum SelectedTransverseBulkheadEnum
    {
        Aft,
        Forward,
        None
    }
}
