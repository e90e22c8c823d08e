using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        ///<summary>
        ///Rudder Stock section modulus
        /// 
        ///Ch4 Sec5 C102 MELVENIX-RU-SHIP Pt3 Ch14
        /// 
        /// </summary>
        /// <param name="iMode">0 - requested condition, 1 - one rack failed</param>
        /// <param name="iIsAhead">If TRUE - calculate rudder loads when vessel proceeding ahead. Default is to full rudder profile</param>
        /// <param name="iCr">Mean breadth (or cord) of the rudder (rudder horn included)</param>
        /// <param name="ic">Mean breadth (or cord) of the movable rudder blade</param>
        /// <param name="iA">Total rudder area</param>
        /// <param name="iAf">Movable rudder area</param>
        /// <param name="iAlpha1">Angle between profiles quarter chord line and centre sheets chord</param>
        /// <param name="iAlpha2">Angle between profiles quarter chord line and top plate chord</param>
        /// <param name="oRmin">30D<sup>2</sup> bending up to mid-thinkness of the rudder(N/mm<sup>2</sup>)</param>
        /// <param name="oR">Yield Stess (N/mm<sup>2</sup>)</param>
        /// <param name="oQrmin">11.5D<sup>2</sup> torque(N/mm<sup>2</sup>)</param>
        /// <param name="oQr">Yield Stress(N/mm<sup>2</sup>)</param>
        /// <param name="oNumErr"> Number of errors found</param>
        /// <param name="uMessageLog"> Error message log</param>
        /// <returns>FALSE if no rule client is available</returns>
        public static bool OBBEBEX_Pt3_Ch14_Sec1_2_1_2( int  iMode, bool  iIsAhead, double  iCr, double  ic, double  iA, double  iAf, double  iAlpha1, double  iAlpha2,
out double  oRmin, out double  oR, out double  oQrmin, out double  oQr, out int  oNumErr, MessageLog uMessageLog )
        {
            // Each output starts at 1.0e99 so a caller that ignores the false return still sees a
            // strength requirement no section can meet, never a zero one.
            oRmin = 1.0e99;
            oR = 1.0e99;
            oQrmin = 1.0e99;
            oQr = 1.0e99;
            // Every out parameter must be assigned before the early return, so these defaults stay
            // ahead of the client check.
            oNumErr = 0;

            // With no rudder client, no rule is run and the defaults above are returned.
            if (OBBEBEXTaskModelRunner.RudderClient == null)
            {
                return false;
            }

            // Member names are bound at run time through the dynamic binder; a misspelt input or
            // output name compiles but throws when reached.
            dynamic rulesClient = OBBEBEXTaskModelRunner.RudderClient.Rules;
            dynamic result = rulesClient.OBBEBEX_Pt3_Ch14_Sec1_2_1_2;
            result.iMode = 1;
            result.iIsAhead = iIsAhead;
            result.iCr = iCr;
            result.ic = ic;
            result.iA = iA;
            result.iAf = iAf;
            result.iAlpha1 = iAlpha1;
            result.iAlpha2 = iAlpha2;
            result.uMessageLog = uMessageLog;
            // Outputs are read only after every input has been set; keep this order when adding
            // inputs.
            oRmin = result.oRmin;
            oR = result.oR;
            oQrmin = result.oQrmin;
            oQr = result.oQr;
            oNumErr = result.oNumErr;

            return true;
        }

    }
}
