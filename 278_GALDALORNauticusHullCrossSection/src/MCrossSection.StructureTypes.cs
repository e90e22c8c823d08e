namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public partial class MCrossSection
    {
        /// <summary>
        /// The structure-type codes (as FEMCommands_CrossSections maps them to segment positions) of the
        /// members of a transverse bulkhead section: the plating and the upper and lower stools. The
        /// codes 209 to 211 have no segment position in that mapping yet, so they find no segments.
        /// </summary>
        public enum StructureType
        {
            CmnCrossStructTransBulkheadPlatingVC = 108,
            CmnCrossStructTransBulkheadLowerStool = 207,
            CmnCrossStructTransBulkheadUpperStool = 208,
            CmnCrossStructTransBulkheadPlatingTP = 209,
            CmnCrossStructTransBulkheadLowerStool2 = 210,
            CmnCrossStructTransBulkheadUpperStool2 = 211,
        }
    }
}
