namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Bulk carrier notations (ClassNotationBulkCarrier, mBulkCarrier) that the HSR prescriptive loads tell apart, numbered on
    /// from the last BulkTypes code (h_rmanif).
    /// </summary>
    public enum HSRShipClassNotationBulkCarrierEnum
    {
        Bulk_Carrier_E = 15,
        Bulk_Carrier_ESP = 16,
    }
}
