/*
 * Bulk-rule settings: the shared bulk carrier options plus two frame-number strings, of which only
 * the forward one is settable.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public interface IApplicableRulesBulkModel : IBulkCarrierOptions
    {
        string FrameNoOfFwdTbhd { get; set; }

        string FrameNoOfAftTbhd { get; }
    }
}
