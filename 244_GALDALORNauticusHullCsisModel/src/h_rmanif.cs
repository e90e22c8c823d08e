namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Holds the bulk carrier type codes and rule categories as plain integer enums, so stored
    /// values must keep these exact numbers.
    /// </summary>
    public class h_rmanif
    {
        /// <summary>
        /// Applicable before 2003 version
        /// </summary>
        public enum BulkTypes_Before2003 : int
        {
            BULKCARRIER = 1,
            BULKCARRIER_HC,
            BULKCARRIER_HCE,
            BULKCARRIER_HCEA,
        };

        /// <summary>
        /// Applicable after 2003 version
        /// </summary>
        public enum BulkTypes : int
        {
            /// <summary>
            /// Starts at 11 so these codes never overlap the older bulk carrier codes 1 to 4 and
            /// both sets can share one stored field.
            /// </summary>
            BULKCARRIER_BC_C = 11,
            BULKCARRIER_BC_B,
            BULKCARRIER_BC_A,
            BULKCARRIER_BC_BE,
        };

        public enum RuleCategory : int
        {
            LT100M = 1,
            GT100M = 2,
            OSRULES_ULS = 10,
            RENDAFEN = 20,
            JTPRULES = 30,  // JTP = Joint Tanker Project 
            JBPRULES = 40,  // JBP = Joint Bulker Project 
        };
    };

}
