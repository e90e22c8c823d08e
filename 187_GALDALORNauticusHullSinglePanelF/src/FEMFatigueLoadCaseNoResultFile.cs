/*
 * Names one load case that UpdateLoadCaseList uses when no result file exists.
 */
namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class FEMFatigueLoadCaseNoResultFile
    {
        public string Name { get; set; }
    }
}
