using System.ComponentModel;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;


namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Provides methods to work with cargo strength notations
    /// </summary>
    public static class DryCargoStrengthNotations
    {
        /// <summary>
        /// The Description texts are the display labels. Declaration order sets the list index used
        /// by the description provider, so reordering members changes stored indices.
        /// </summary>
        public enum Types
        {
            [Description("No additional notation")]
            none,
            [Description("HC(A)")]
            HC_A,
            [Description("HC(B)")]
            HC_B,
            [Description("HC(B*)")]
            HC_BE,
            [Description("HC(C)")]
            HC_C,
            [Description("HC(M)")]
            HC_M,
            [Description("OC(M)")]
            OC_MULT,
            [Description("OC(H)")]
            OC_HOM,

            // Names the hull model uses; no evidence for their codes: appended.
            // Names the GALRETO prescriptive load commands (259) use, numbered on from the last code.
            ESP = 8,
            BulkCGrabCF = 9,
            BulkGrabCF = 10,
            BulkC = 11,
            BulkF = 12,
            BulkCF_ATC = 13,
            BulkCF = 14,
            BulkC_ATC = 15,
            BC_C = 16,
            SOLIDBULK = 17,
            DRY_C = 18,
            DRY_D = 19,
            BC_A = 20,
            BC_B = 21,
            DRY_B = 22,
            // The new CSR notation the FE load-condition editor (277) names, numbered on from the last code.
            [Description("CSR")]
            NewCSR = 23
        }

        private static readonly EnumDescriptionProvider _descriptionProvider;

        /// <summary>
        /// Initializes static members of the <see cref="DryCargoStrengthNotations"/> class
        /// </summary>
        static DryCargoStrengthNotations()
        {
            // The labels are read once from the Description attributes on Types.
            _descriptionProvider = new EnumDescriptionProvider(typeof(Types));
        }

        /// <summary>
        /// Strength notation description provider
        /// </summary>
        public static EnumDescriptionProvider DescriptionProvider
        {
            get { return _descriptionProvider; }
        }
    }
}
