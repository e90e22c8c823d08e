/*
 * Adds a private nested enum of five numbered members to the partial sea pressure script class.
 */
namespace GALDALOR.ShipRules.HSR
{
    internal partial class HSR_IACSFEMCommands_SeaPressureScript : GALDALOR.ShipRules.Common.CommonSeaPressureScript
    {
        private enum PressureCoefficientPositionEnum_dummy
        {
            /// <summary>
            /// Numbering starts at 1, so the rest follow as 2 to 5 (CL = 5), and the default value
            /// 0 matches no member.
            /// </summary>
            WL_PS = 1,
            WL_SB,
            BL_PS,
            BL_SB,
            CL
        };
    }
}
