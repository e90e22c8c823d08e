using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase {
    /// <summary>
    /// Interface class to the rudder rule calculations.
    /// </summary>
    public static partial class OBBEBEXRudderRuleBase {

        /// <summary>
        /// Interface function to calculate minimum thickness.
        /// </summary>
        public static bool OBBEBEX_Pt3_Ch14_Sec1_8_1_1_tmin
        (
            int    iMode,        // Go into calculation mode when 1 is given as parameter
            out double otmin_metallic, // Value of tmin for metallic rudders
            out double otmin_lignum,   // Value of tmin for lignum vitae rudders
            out int    oNumErr,       // Error indicator from calculation core
            MessageLog uMessageLog
        ) {

            // Out parameters must be assigned before the early return; 1e+99 marks "no result" so
            // a caller that ignores the false return gets an implausibly large thickness rather
            // than zero.
            otmin_metallic = 1e+99;
            otmin_lignum   = 1e+99;
            oNumErr   = 0;
            
            // No rudder engine loaded: report failure, leaving the 1e+99 placeholders and oNumErr
            // 0 in place.
            if(OBBEBEXTaskModelRunner.RudderClient == null) {
                return false;
            }
            
            // Late-bound lookup of the rule object by name; a misspelled or absent member fails
            // only at run time with a binder exception, not at compile time.
            dynamic _Rules = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_8_1_1_tmin;

            // The caller's iMode is ignored; calculation mode is always requested with 1, so
            // passing another value changes nothing.
            _Rules.iMode = 1;
            _Rules.uMessageLog = uMessageLog;

            // Results are read only after every input is set, since the engine computes from the
            // values assigned above.
            otmin_metallic = _Rules.otmin_metallic;
            otmin_lignum   = _Rules.otmin_lignum;
            oNumErr        = _Rules.oNumErr;
            return true;
        }

        /// <summary>
        /// Interface function to calculate thickness.
        /// </summary>
        public static bool OBBEBEX_Pt3_Ch14_Sec1_8_1_2_t
        (
            int    iMode,    // Go into calculation mode when 1 is given as parameter
            double iB,       // Input from calculation tree. Unit: [m]
            double itmin,    // Minimum thickness from previous calculation
            out double ot,       // Value of thickness
            out int    oNumErr,  // Error indicator from calculation core
            MessageLog uMessageLog
        ) {

            ot      = 1e+99;
            oNumErr = 0;

            if (OBBEBEXTaskModelRunner.RudderClient == null) {
                return false;
            }

            dynamic _Rules = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_8_1_2_t;

            _Rules.iMode    = 1;
            _Rules.iB       = iB;
            _Rules.itmin    = itmin;
            _Rules.uMessageLog = uMessageLog;

            ot      = _Rules.ot;
            oNumErr = _Rules.oNumErr;
            return true;
        }

        /// <summary>
        /// Interface function to calculate effective rudder blade area.
        /// </summary>
        public static bool OBBEBEX_Pt3_Ch14_Sec1_8_2_1_Ab
        (
            int    iMode,    // Go into calculation mode when 1 is given as parameter
            double iF,       // Input from calculation tree. Unit: [m]
            double iPa,      // Input from calculation tree. Unit: [m]
            out double oAb,      // Output value. Unit: [m2]
            out int    oNumErr,  // Error indicator from calculation component
            MessageLog uMessageLog
        ) {

            oAb     = 1e+99;
            oNumErr = 0;

            if (OBBEBEXTaskModelRunner.RudderClient == null) {
                return false;
            }

            dynamic _Rules = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_8_2_1_Ab;

            // As in the other checks, iMode from the caller is overridden with 1.
            _Rules.iMode    = 1;
            _Rules.iF       = iF;
            _Rules.iPa      = iPa;
            _Rules.uMessageLog = uMessageLog;

            // Reading oAb here yields the area in m2 from the inputs just assigned.
            oAb     = _Rules.oAb;
            oNumErr = _Rules.oNumErr;
            return true;
        }
    }
}
