namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    ///Contains all commands relevant to HullGirderLoads category.
    /// </summary>
    /// <p/>
    /// <p class = "MsoNoSpacing">
    /// <b >Document history:</b>
    /// </p>
    /// <table class="MsoTableGrid" border="0" cellspacing="0" cellpadding="0" style="border-collapse: collapse; border: none; mso-border-alt: solid windowtext 1.0pt; mso-yfti-tbllook: 1184; mso-padding-alt: 0in 5.4pt 0in 5.4pt; mso-border-insideh:1.0pt solid windowtext; mso-border-insidev:1.0pt solid windowtext">
    /// <tr style="mso-yfti-irow:0;mso-yfti-firstrow:yes">
    ///  <td width="114" valign="top" style="width:85.5pt;border:solid windowtext 1.0pt;mso-border-alt:solid windowtext .5pt;padding:0in 5.4pt 0in 5.4pt">
    ///  <p>Rule</p>
    ///  </td>
    ///  <td width="71" valign="top" style="width:53.4pt;border:solid windowtext 1.0pt;border-left:none;mso-border-left-alt:solid windowtext .5pt;mso-border-alt:solid windowtext .5pt;padding:0in 5.4pt 0in 5.4pt">
    ///  <p>Revision</p>
    ///  </td>
    ///  <td width="77" style="width:57.6pt;border:solid windowtext 1.0pt;border-left:none;mso-border-left-alt:solid windowtext .5pt;mso-border-alt:solid windowtext .5pt;padding:0in 5.4pt 0in 5.4pt">
    ///  <p>Date</p>
    ///  </td>
    ///  <td width="81" style="width:60.6pt;border:solid windowtext 1.0pt;border-left:none;mso-border-left-alt:solid windowtext .5pt;mso-border-alt:solid windowtext .5pt;padding:0in 5.4pt 0in 5.4pt">
    ///  <p>Comments</p>
    ///  </td>
    /// </tr>
    /// <tr style="mso-yfti-irow:1;mso-yfti-lastrow:yes">
    ///  <td width="262" colspan="4" style="width:196.45pt;border:solid windowtext 1.0pt; border-top:none;mso-border-top-alt:solid windowtext .5pt;mso-border-left-alt: solid windowtext .5pt;mso-border-alt:solid windowtext .5pt;padding:0in 5.4pt 0in 5.4pt">
    ///  <p>Initial revision of the rules in nauticus format</p>
    ///  </td>
    /// </tr>
    /// </table>
    public partial class GALRETOCommands_HullGirderLoads : Common.CommonCommand_HullGirderLoads
    {
        /// <summary>
        /// Vertical shear force in still water in a given section. Section position specified by XfromAp
        /// </summary>
        /// <param name="XfromAp">Longitudinal position, aft end of ship, for point where other Hull Girder Loads to be determined. Given as a distance from ship's aft end measured parallel to the baseline. [m]</param>
        /// <param name="Sag0Hog1">S=0, H=1 – Sagging or Hogging conditions</param>
        /// <param name="Harb1Sea2BWE3Flood4">H1 - Harbour conditions, H2 - Sea conditions, H3 - Homogenous conditions (BW exchange), H4 - Flooded conditions</param>
        /// <param name="Life0Fatigue1">L=0, F=1 – Ultimate (Life) design or lower load conditions for other design phases</param>
        /// <param name="Full0Bal1Hbal2Homo3Alt4">Loading Condition type F0 –Full, F1 – Ballast, F2 – Heeled Ballast, F3 – homogenous, F4 - Alternate Loading </param>
        /// <returns>Design vertical shear Q in still water at XfromAp.  [kN] </returns>
        public double GetSWShearForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {

            // This stores the inputs on the command, and Xpos, used below as dist_AP, comes from
            // here. It must run before the rule object is filled.
            TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);

            dynamic rlsdef = Getrlsdef();
            if (this.ShipHM.ApplicableRules.IsCsr_IACS)
            {
                double T = this.ShipHM.MainDimensions.T;
                double Displacement = this.ShipHM.MainDimensions.Displacement;
                double aw = this.ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
                // For ships under the IACS rule set, the rule definitions are rebuilt from
                // draught, displacement and waterplane area. Otherwise the parameterless defaults
                // stay in use.
                rlsdef = Getrlsdef(T, Displacement, aw);
            }
            dynamic rhullgir = Getrhullgir(); 
            dynamic assessment = Getassessment();

            // The rule object is filled with the ship model and load inputs first. Qsw is read
            // last, so it is evaluated from the assigned position and definitions.
            dynamic dniv = this.RuleClient.Rules.QSW_OK;  // dummy function call to bring set in order
            dniv.shipHM = this.ShipHM; 

            // The position is taken from Xpos as set by TransferInputParams, not from XfromAp
            // directly.
            dniv.dist_AP = Xpos;
            dniv.rlsdef = rlsdef;
            dniv.rhullgir = rhullgir;
            dniv.assessment = assessment;

            // The result is in kN at the position measured from the aft end.
            return dniv.Qsw;
        }


        /// <summary>
        /// Design vertical shear Q in still water at XfromAp.  For RV5 only in Sag and Hog, for Homo and Flooded conditions in Harbour. Harbour conditions in ultimate design are evaluated as sea conditions.
        /// </summary>
        /// <param name="XfromAp">Longitudinal position, aft end of ship, for point where other Hull Girder Loads to be determined. Given as a distance from ship's aft end measured parallel to the baseline. [m]</param>
        /// <param name="Sag0Hog1">S=0, H=1 – Sagging or Hogging conditions</param>
        /// <param name="Harb1Sea2BWE3Flood4">H1 - Harbour conditions, H2 - Sea conditions, H3 - Homogenous conditions (BW exchange), H4 - Flooded conditions</param>
        /// <param name="Life0Fatigue1">L=0, F=1 – Ultimate (Life) design or lower load conditions for other design phases</param>
        /// <param name="Full0Bal1Hbal2Homo3Alt4">Loading Condition type F0 –Full, F1 – Ballast, F2 – Heeled Ballast, F3 – homogenous, F4 - Alternate Loading </param>
        /// <returns>Design vertical shear Q in still water at XfromAp.  [kN] </returns>
        public double GetDefaultSWShearForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            double FlipSign = 1.0;
            // For harbour in ultimate design, use sea conditions
            if ((Harb1Sea2BWE3Flood4 == 1) && (Life0Fatigue1 == 0))
            {
                Harb1Sea2BWE3Flood4 = 2;
                FlipSign = 1.0;
            }

            double retuVal = 0.0;
            // The transfer runs before the fatigue check, so the stored inputs, Xpos among them,
            // are updated even when the method returns 0 without evaluating the rule.
            TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
            // No default still-water shear is given for the fatigue phase. Any value other than 1,
            // including out-of-range ones, goes on to the ultimate evaluation.
            if (Life0Fatigue1 == 1)
                return 0.0;

            dynamic HSRCommon = this.GetHSRCommon();
            dynamic rlsdef = Getrlsdef();
            // Same rule-definition selection as in GetSWShearForX, so both commands use the same
            // definitions for a given ship.
            if (this.ShipHM.ApplicableRules.IsCsr_IACS)
            {
                double T = this.ShipHM.MainDimensions.T;
                double Displacement = this.ShipHM.MainDimensions.Displacement;
                double aw = this.ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
                rlsdef = Getrlsdef(T, Displacement, aw);
            }
            dynamic HSRDesignLoads = this.GetHSRDesignLoads();           
            dynamic bucklinginf = Getbucklinginf();
            dynamic assessment = Getassessment();

            // Every input is assigned to this rule object before Qs is read. Reading Qs earlier
            // would evaluate it without position or load data.
            dynamic dniv = this.RuleClient.Rules.Qsw_min_OK;  // dummy function call to bring set in order
            dniv.shipHM = this.ShipHM;

            dniv.HSRCommon = HSRCommon;
            dniv.dist_AP = Xpos;
            dniv.rlsdef = rlsdef;
            dniv.HSRDesignLoads = HSRDesignLoads;
            dniv.bucklinginf = bucklinginf;
            dniv.assessment = assessment;
            // Only Sag0Hog1 == 1 (hogging) requests the positive value. Sagging and any other
            // integer request the non-positive branch.
            dniv.isPositive = (Sag0Hog1 == 1);

            retuVal = dniv.Qs * FlipSign;
            return retuVal;
        }
    }
}
