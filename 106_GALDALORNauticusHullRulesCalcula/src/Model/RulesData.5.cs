/*
 * Computes hull girder load combination factors and related per-load-case values along the ship
 * length, and turns the rule engine's message log into the lists that the view binds to. The two
 * refresh methods use CSR-H or the other prescriptive rule base depending on the ship's applicable
 * rules. Each evaluates one row at the current position mXdL and then samples fixed fractions of
 * the length into tables and graph collections. RefreshPre resets the lists, loads CSIS data and
 * restores the property list. RefreshPost splits the collected messages into rule, error, warning,
 * debug and variable lists, builds the RuleMessages text and raises change notifications.
 */
using GALDALOR.Nauticus.RuleInprocService.RuleBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    /// <summary>
    /// Class used to map RULE execution to visuals.
    /// </summary>
    public partial class RulesData : GenericDataBaseModel
    {
        /// <summary>
        /// Recomputes the load combination factors and fills four collections: a one-row table at
        /// mXdL, an 11-row table, and two 31-point graphs for the factors and the hull girder
        /// values. It always returns true, and propertyName is not read.
        /// </summary>
        private bool RefreshIACSLoadCalculationFactors(string propertyName)
        {
            this.RulesInfo = "Hull girder loads - load combination factors";

            // When no ship data or applicable rules are available, the null-conditional chain
            // yields null, which is not true, so the OBBEBEX rule base is used.
            if (this.GetShipData()?.ApplicableRules?.IsCsrH == true)
            {
                // These coefficients are stored in fields before any per-position calculation
                // below, so CalcOnePosition and CalcHullGirderOnePosition may read them. The two
                // branches call the same set of methods with the same arguments.
                mCBLC = CSRHPrescriptiveRuleBase.IACS_Cb_LC_OK(ShipHM, mTLC.ValueInMeter, mDisplLC);
                mfTLLC = CSRHPrescriptiveRuleBase.IACS_fTL_LC_OK(ShipHM, mTLC.ValueInMeter);
                mfBL = CSRHPrescriptiveRuleBase.IACS_fBL_OK(ShipHM);
                mCwpLC = CSRHPrescriptiveRuleBase.IACS_Cwp_LC_OK(_shipHM, mAwLC);
                mTr = CSRHPrescriptiveRuleBase.IACS_Tr_OK(ShipHM, mKrLC, mGMLC);
            }
            else
            {
                mCBLC = OBBEBEXPrescriptiveRuleBase.IACS_Cb_LC_OK(ShipHM, mTLC.ValueInMeter, mDisplLC);
                mfTLLC = OBBEBEXPrescriptiveRuleBase.IACS_fTL_LC_OK(ShipHM, mTLC.ValueInMeter);
                mfBL = OBBEBEXPrescriptiveRuleBase.IACS_fBL_OK(ShipHM);
                mCwpLC = OBBEBEXPrescriptiveRuleBase.IACS_Cwp_LC_OK(_shipHM, mAwLC);
                mTr = OBBEBEXPrescriptiveRuleBase.IACS_Tr_OK(ShipHM, mKrLC, mGMLC);
            }

            // The graph and table collections are cleared so that each refresh replaces the
            // previous results rather than appending to them.
            IACSLoadCalculationFactorsModel.IACS_LCFsGraph.Clear();
            IACSLoadCalculationFactorsModel.IACS_HullGirderGraph.Clear();

            IACS_LCFsTable.Clear();
            IACS_LCFsTableOneLine.Clear();

            double HSM1, HSM2, HSA1, HSA2, FSM1, FSM2, BSR1P, BSR2P, BSR1S, BSR2S, BSP1P, BSP2P, BSP1S, BSP2S, OST1P, OST2P, OST1S, OST2S, OSA1P, OSA2P, OSA1S, OSA2S;
            // The one-line table holds the 22 factors at the user-selected position mXdL,
            // independent of the sampled positions below.
            CalcOnePosition(mXdL, mIACS_CWVetcType, mIsStrengthAssessment, mIACS_SagHogType, out HSM1, out HSM2, out HSA1, out HSA2, out FSM1, out FSM2, out BSR1P, out BSR2P, out BSR1S, out BSR2S, out BSP1P, out BSP2P, out BSP1S, out BSP2S, out OST1P, out OST2P, out OST1S, out OST2S, out OSA1P, out OSA2P, out OSA1S, out OSA2S);
            IACS_LCFsTableOneLine.Add(new IACS_LCFs() { fxL = mXdL, HSM1 = HSM1, HSM2 = HSM2, HSA1 = HSA1, HSA2 = HSA2, FSM1 = FSM1, FSM2 = FSM2, BSR1P = BSR1P, BSR2P = BSR2P, BSR1S = BSR1S, BSR2S = BSR2S, BSP1P = BSP1P, BSP2P = BSP2P, BSP1S = BSP1S, BSP2S = BSP2S, OST1P = OST1P, OST2P = OST2P, OST1S = OST1S, OST2S = OST2S, OSA1P = OSA1P, OSA2P = OSA2P, OSA1S = OSA1S, OSA2S = OSA2S });

            double POST, POSP, POSA, POSF;
            // There are 31 sample positions, given as fractions of the length from 0 to 1 in steps
            // of about 1/30.
            double[] xl = new double[] { 0, 0.033, 0.066, 0.1, 0.133, 0.166, 0.2, 0.233, 0.266, 0.3, 0.333, 0.366, 0.4, 0.433, 0.466, 0.5, 0.533, 0.566, 0.6, 0.633, 0.666, 0.7, 0.733, 0.766, 0.8, 0.833, 0.866, 0.9, 0.933, 0.966, 1 };
            double POSM, POSW;
            // These start at -1e66 and are overwritten by every branch for types 1 to 22. For any
            // other type they keep the previous position's values, or -1e66 at the first position.
            double maxZsm = -1e66, maxZsw = -1e66;
            for (int i = 0; i < xl.Length; i++)
            {
                CalcOnePosition(xl[i], mIACS_CWVetcType, mIsStrengthAssessment, mIACS_SagHogType, out HSM1, out HSM2, out HSA1, out HSA2, out FSM1, out FSM2, out BSR1P, out BSR2P, out BSR1S, out BSR2S, out BSP1P, out BSP2P, out BSP1S, out BSP2S, out OST1P, out OST2P, out OST1S, out OST2S, out OSA1P, out OSA2P, out OSA1S, out OSA2S);
                // mIACS_EDW_ShortType selects which pair of the 22 factors is plotted, using the
                // same 1-to-22 numbering as the dynamic load case numbers in
                // CalcFnlForOnePosition. For types 1 to 6 both plotted series receive the same
                // pair. For any type outside 1 to 22, POSM and POSW are 0.
                if (mIACS_EDW_ShortType == 1 || mIACS_EDW_ShortType == 2)
                {
                    POSM = maxZsm = HSM1;
                    POSW = maxZsw = HSM2;
                }
                else if (mIACS_EDW_ShortType == 3 || mIACS_EDW_ShortType == 4)
                {
                    POSM = maxZsm = HSA1;
                    POSW = maxZsw = HSA2;
                }
                else if (mIACS_EDW_ShortType == 5 || mIACS_EDW_ShortType == 6)
                {
                    POSM = maxZsm = FSM1;
                    POSW = maxZsw = FSM2;
                }
                else if (mIACS_EDW_ShortType == 7 || mIACS_EDW_ShortType == 8 || mIACS_EDW_ShortType == 9 || mIACS_EDW_ShortType == 10)
                {
                    // For types 7 to 22 the graph gets the P pair as POSM/POSW and the S pair as
                    // maxZsm/maxZsw, so all four series differ.
                    POSM = BSR1P;
                    POSW = BSR2P;
                    maxZsm = BSR1S;
                    maxZsw = BSR2S;
                }
                else if (mIACS_EDW_ShortType == 11 || mIACS_EDW_ShortType == 12 || mIACS_EDW_ShortType == 13 || mIACS_EDW_ShortType == 14)
                {
                    POSM = BSP1P;
                    POSW = BSP2P;
                    maxZsm = BSP1S;
                    maxZsw = BSP2S;
                }
                else if (mIACS_EDW_ShortType == 15 || mIACS_EDW_ShortType == 16 || mIACS_EDW_ShortType == 17 || mIACS_EDW_ShortType == 18)
                {
                    POSM = OST1P;
                    POSW = OST2P;
                    maxZsm = OST1S;
                    maxZsw = OST2S;
                }
                else if (mIACS_EDW_ShortType == 19 || mIACS_EDW_ShortType == 20 || mIACS_EDW_ShortType == 21 || mIACS_EDW_ShortType == 22)
                {
                    POSM = OSA1P;
                    POSW = OSA2P;
                    maxZsm = OSA1S;
                    maxZsw = OSA2S;
                }
                else
                    POSM = POSW = 0;

                // Every sampled position adds a graph point, so the graph ends with 31 entries,
                // with an empty first argument.
                IACSLoadCalculationFactorsModel.IACS_LCFsGraph.Add(new IACSLoadCalculationFactorsModel.IACS_LCFsGraphEntry("", xl[i], POSM, POSW, maxZsm, maxZsw));
                // Only every third index goes into the table: indices 0, 3, ..., 30 give xl values
                // 0, 0.1, 0.2, ..., 1, for 11 rows.
                if (i % 3 == 0)
                    IACS_LCFsTable.Add(new IACS_LCFs() { fxL = xl[i], HSM1 = HSM1, HSM2 = HSM2, HSA1 = HSA1, HSA2 = HSA2, FSM1 = FSM1, FSM2 = FSM2, BSR1P = BSR1P, BSR2P = BSR2P, BSR1S = BSR1S, BSR2S = BSR2S, BSP1P = BSP1P, BSP2P = BSP2P, BSP1S = BSP1S, BSP2S = BSP2S, OST1P = OST1P, OST2P = OST2P, OST1S = OST1S, OST2S = OST2S, OSA1P = OSA1P, OSA2P = OSA2P, OSA1S = OSA1S, OSA2S = OSA2S });

                // The hull girder values come from a separate calculation that uses the same
                // position, assessment flag and selected type, and they are added as a second
                // graph with one point per position.
                CalcHullGirderOnePosition(xl[i], mIsStrengthAssessment, mIACS_EDW_ShortType, out POST, out POSA, out POSP, out POSF);
                IACSLoadCalculationFactorsModel.IACS_HullGirderGraph.Add(new IACSLoadCalculationFactorsModel.IACS_HullGirderGraphEntry("", xl[i], POST, POSA, POSP, POSF));
            }

            return true;
        }

        
        /// <summary>
        /// Converts the fraction of length ifxL to a longitudinal position with the chosen rule
        /// base's XdLToXp and asks that rule base for the value of one dynamic load case. Both
        /// calls use the ShipHM property; the iShipHM argument is not read.
        /// </summary>
        private double IACS_Fnl_OK(Ship iShipHM, double ifxL, int iLoadScenario, int idynLoadCaseNo, bool iIsStrengthAssessment)
        {
            if (this.GetShipData()?.ApplicableRules?.IsCsrH == true)
                return CSRHPrescriptiveRuleBase.IACS_Fnl_OK(ShipHM, CSRHPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL), iLoadScenario, idynLoadCaseNo, iIsStrengthAssessment);
            else
                return OBBEBEXPrescriptiveRuleBase.IACS_Fnl_OK(ShipHM, OBBEBEXPrescriptiveRuleBase.XdLToXp(ShipHM, ifxL), iLoadScenario, idynLoadCaseNo, iIsStrengthAssessment);
        }

        /// <summary>
        /// Evaluates IACS_Fnl_OK for dynamic load cases 1 to 22 at one position. It writes them in
        /// order to the 22 outputs, from HSM1 for case 1 through OSA2S for case 22. The out
        /// parameters keep the same order as those of CalcOnePosition, so callers fill table rows
        /// the same way.
        /// </summary>
        private void CalcFnlForOnePosition(double ifxL, bool iIsStrengthAssessment, int loadScenario, out double oHSM1, out double oHSM2, out double oHSA1, out double oHSA2, out double oFSM1, out double oFSM2, out double oBSR1P, out double oBSR2P, out double oBSR1S, out double oBSR2S, out double oBSP1P, out double oBSP2P, out double oBSP1S, out double oBSP2S, out double oOST1P, out double oOST2P, out double oOST1S, out double oOST2S, out double oOSA1P, out double oOSA2P, out double oOSA1S, out double oOSA2S)
        {
            oHSM1 = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 1, iIsStrengthAssessment);
            oHSM2 = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 2, iIsStrengthAssessment);
            oHSA1 = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 3, iIsStrengthAssessment);
            oHSA2 = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 4, iIsStrengthAssessment);
            oFSM1 = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 5, iIsStrengthAssessment);
            oFSM2 = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 6, iIsStrengthAssessment);
            oBSR1P = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 7, iIsStrengthAssessment);
            oBSR2P = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 8, iIsStrengthAssessment);
            oBSR1S = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 9, iIsStrengthAssessment);
            oBSR2S = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 10, iIsStrengthAssessment);
            oBSP1P = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 11, iIsStrengthAssessment);
            oBSP2P = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 12, iIsStrengthAssessment);
            oBSP1S = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 13, iIsStrengthAssessment);
            oBSP2S = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 14, iIsStrengthAssessment);
            oOST1P = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 15, iIsStrengthAssessment);
            oOST2P = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 16, iIsStrengthAssessment);
            oOST1S = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 17, iIsStrengthAssessment);
            oOST2S = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 18, iIsStrengthAssessment);
            oOSA1P = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 19, iIsStrengthAssessment);
            oOSA2P = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 20, iIsStrengthAssessment);
            oOSA1S = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 21, iIsStrengthAssessment);
            oOSA2S = IACS_Fnl_OK(ShipHM, ifxL, loadScenario, 22, iIsStrengthAssessment);
        }

        /// <summary>
        /// Fills the per-load-case value tables: one row at mXdL and 11 rows at tenths of the
        /// length. Every evaluation passes true as the strength assessment flag, and the method
        /// always returns true.
        /// </summary>
        private bool RefreshIACSPressures(string propertyName)
        {
            this.RulesInfo = "Hull girder loads - load combination factors";

            IACS_FnlsTable.Clear();
            IACS_FnlsTableOneLine.Clear();

            double HSM1, HSM2, HSA1, HSA2, FSM1, FSM2, BSR1P, BSR2P, BSR1S, BSR2S, BSP1P, BSP2P, BSP1S, BSP2S, OST1P, OST2P, OST1S, OST2S, OSA1P, OSA2P, OSA1S, OSA2S;
            // The load scenario passed to the rule base is 3 when mIACS_LoadScenario_ShortType is
            // 2, and 2 for every other value.
            int loadScenario = 2;
            if (mIACS_LoadScenario_ShortType == 2)
                loadScenario = 3;

            CalcFnlForOnePosition(mXdL, true, loadScenario, out HSM1, out HSM2, out HSA1, out HSA2, out FSM1, out FSM2, out BSR1P, out BSR2P, out BSR1S, out BSR2S, out BSP1P, out BSP2P, out BSP1S, out BSP2S, out OST1P, out OST2P, out OST1S, out OST2S, out OSA1P, out OSA2P, out OSA1S, out OSA2S);
            IACS_FnlsTableOneLine.Add(new IACS_Fnls() { fxL = mXdL, HSM1 = HSM1, HSM2 = HSM2, HSA1 = HSA1, HSA2 = HSA2, FSM1 = FSM1, FSM2 = FSM2, BSR1P = BSR1P, BSR2P = BSR2P, BSR1S = BSR1S, BSR2S = BSR2S, BSP1P = BSP1P, BSP2P = BSP2P, BSP1S = BSP1S, BSP2S = BSP2S, OST1P = OST1P, OST2P = OST2P, OST1S = OST1S, OST2S = OST2S, OSA1P = OSA1P, OSA2P = OSA2P, OSA1S = OSA1S, OSA2S = OSA2S });

            // Here the positions are exact tenths, 0 to 1, so every sample becomes a table row; no
            // graph is produced.
            double[] xl = new double[] { 0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1 };
            for (int i = 0; i < xl.Length; i++)
            {
                CalcFnlForOnePosition(xl[i], true, loadScenario, out HSM1, out HSM2, out HSA1, out HSA2, out FSM1, out FSM2, out BSR1P, out BSR2P, out BSR1S, out BSR2S, out BSP1P, out BSP2P, out BSP1S, out BSP2S, out OST1P, out OST2P, out OST1S, out OST2S, out OSA1P, out OSA2P, out OSA1S, out OSA2S);
                IACS_FnlsTable.Add(new IACS_Fnls() { fxL = xl[i], HSM1 = HSM1, HSM2 = HSM2, HSA1 = HSA1, HSA2 = HSA2, FSM1 = FSM1, FSM2 = FSM2, BSR1P = BSR1P, BSR2P = BSR2P, BSR1S = BSR1S, BSR2S = BSR2S, BSP1P = BSP1P, BSP2P = BSP2P, BSP1S = BSP1S, BSP2S = BSP2S, OST1P = OST1P, OST2P = OST2P, OST1S = OST1S, OST2S = OST2S, OSA1P = OSA1P, OSA2P = OSA2P, OSA1S = OSA1S, OSA2S = OSA2S });
            }
            return true;
        }

        /// <summary>
        /// Every message in messageLog whose Text equals iType and whose Description equals
        /// iOldName gets iNewName as its Description. The Text match is ordinal and case-sensitive;
        /// the Description match uses string equality.
        /// </summary>
        private void MessageLogReplaceName(String iType, String iOldName, String iNewName)
        {
            foreach (GALDALOR.Common.Message m in this.messageLog)
            {
                if (m.Text.Equals(iType) && (m.Description == iOldName))
                {
                    m.Description = iNewName;
                }
            }
        }

        /// <summary>
        /// This parses a link such as "Pt.3 Ch.4 Sec.2 [3.1]" into book MELVENIX-RU-SHIP-Pt3,
        /// chapter 4, section 2 and subsection "3_1". An unknown first token leaves every output at
        /// -1 or "".
        /// </summary>
        private static void SplitRuleLink(String iLink, out String oRuleBook, out int oChapter, out int oSection, out int oAppendix, out string oSubSection)
        {
            // Tokens are split on single spaces, so a double space yields an empty token and
            // shifts the later tokens out of their expected positions.
            string[] links = iLink.Split(' ');
            int ch = -1;
            int se = -1;
            string su = "";

            oRuleBook = "";
            oChapter = -1;
            oSection = -1;
            oAppendix = -1;
            oSubSection = "";
            // String.Split always returns at least one element, so this check always passes.
            if (links.Length > 0)
            {
                if (links[0] == "Pt.3")
                    oRuleBook = "MELVENIX-RU-SHIP-Pt3";
                else if (links[0] == "Pt.5")
                    oRuleBook = "MELVENIX-RU-SHIP-Pt5";
                else if (links[0] == "Pt.6")
                    oRuleBook = "MELVENIX-RU-SHIP-Pt6";
                else if (links[0] == "RUNAVAL_Pt.3")
                    oRuleBook = "MELVENIX-RU-NAVAL-Pt3";
                else if (links[0] == "RUNAV_Pt.3")
                    oRuleBook = "MELVENIX-RU-NAV-Pt3";
                else if (links[0] == "RUYACHT_Pt.3")
                    oRuleBook = "MELVENIX-RU-YACHT-Pt3";
            }
            // Chapter, section, appendix and subsection are parsed only when the book token was
            // recognised.
            if (oRuleBook.Length > 0)
            {
                // The token must start with "Ch." and contain exactly one dot. For example, "Ch.4"
                // gives 4, while "Ch.4.1" or "Ch.x" leaves the chapter at -1.
                if ((links.Length > 1) && (links[1].IndexOf("Ch.") == 0))
                {
                    string[] sp = links[1].Split('.');
                    if (sp.Length == 2)
                    {
                        if (!Int32.TryParse(sp[1], out ch))
                            ch = -1;
                    }
                }
                // Section and appendix are both read from the third token, so a link gives either
                // a section ("Sec.2" gives 2) or an appendix, never both.
                if ((links.Length > 2) && (links[2].IndexOf("Sec.") == 0))
                {
                    string[] sp = links[2].Split('.');
                    if (sp.Length == 2)
                    {
                        if (!Int32.TryParse(sp[1], out se))
                            se = -1;
                    }

                }
                if ((links.Length > 2) && (links[2].IndexOf("App.") == 0))
                {
                    string[] sp = links[2].Split('.');
                    if (sp.Length == 2)
                    {
                        // Only appendix letters A and B are recognised, as 1 and 2; any other
                        // letter leaves -1.
                        if (sp[1] == "A")
                            oAppendix = 1;
                        else if (sp[1] == "B")
                            oAppendix = 2;
                        else
                            oAppendix = -1;
                    }
                }
                // The fourth token must start with "[" and contain "]" later. Its inner text has
                // dots replaced by underscores, so "[3.1]" gives "3_1".
                if ((links.Length > 3) && (links[3].IndexOf("[") == 0) && (links[3].IndexOf("]") > 0))
                {
                    Int32 i1 = links[3].IndexOf("[");
                    Int32 i2 = links[3].IndexOf("]");
                    su = links[3].Substring(i1 + 1, i2 - i1 - 1);
                    if (su.Length > 0)
                    {
                        su = su.Replace(".", "_");
                    }
                }
            }

            // Chapter, section and subsection are written from locals at the end, so any parse
            // failure leaves them at -1 or "".
            oChapter = ch;
            oSection = se;
            oSubSection = su;
        }

        /// <summary>
        /// Builds a lookup key from the parsed link and returns the matching title from a
        /// two-column table, or "" when nothing matches.
        /// </summary>
        private static string GetRuleLinkText(String iLink)
        {
            String s = "";
            String l;
            String ss = "";
            String ref_c = "";
            int ch = -1;
            int se = -1;
            int ap = -1;

            // For example, "Pt.3 Ch.4 Sec.2 [3.1]" gives l = "MELVENIX-RU-SHIP-Pt3", ch = 4, se =
            // 2, ap = -1 and ss = "3_1".
            SplitRuleLink(iLink, out l, out ch, out se, out ap, out ss);

            // The chapter part is "C" plus two digits for chapters 1 to 9 ("C04") and the plain
            // number from 10 up ("C12"). It is empty when no chapter was parsed. The extra format
            // arguments are ignored.
            if (ch > 0)
            {
                if (ch < 10)
                    ref_c = string.Format("C0{0:0}", ch, se, ss);
                else
                    ref_c = string.Format("C{0:0}", ch, se, ss);
            }
            // With a section, the key is the chapter part, "S", the two-digit section and
            // "_subsection" when there is one. In the example above this traces to "C04S02_3_1",
            // or "C04S02" without "[3.1]".
            if (se > 0)
            {
                if (se < 10)
                {
                    if (ss != "")
                        s = string.Format("{0}S0{1:0}_{2}", ref_c, se, ss);
                    else
                        s = string.Format("{0}S0{1:0}", ref_c, se);
                }
                else
                {
                    if (ss != "")
                        s = string.Format("{0}S{1:00}_{2}", ref_c, se, ss);
                    else
                        s = string.Format("{0}S{1:00}", ref_c, se);
                }
            }
            else if (ap > 0)
            {
                // Appendix links have se = -1, so this branch takes the first form. "Ch.4 App.A"
                // with no subsection gives "C04A01_", keeping a trailing underscore. Without a
                // section or appendix, the key stays "".
                if (se < 10)
                    s = string.Format("{0}A0{1:0}_{2}", ref_c, ap, ss);
                else
                    s = string.Format("{0}A{1:00}_{2}", ref_c, se, ss);
            }


            string[,] v;
            // Only the RU-NAV and RU-YACHT books have their own title tables; every other book,
            // including RU-NAVAL, uses gRules_Dest_Title.
            if (l == "MELVENIX-RU-NAV-Pt3")
                v = gRuNaval_Dest_Title;
            else if (l == "MELVENIX-RU-YACHT-Pt3")
                v = gRuYacht_Dest_Title;
            else
                v = gRules_Dest_Title;

            // For an array with two columns, v.Length / 2 is the row count. Row 0 is never
            // compared, and the first row whose column 0 equals the key supplies the title.
            for (int k = 1; k < v.Length / 2; k++)
            {
                if (s == v[k, 0])
                    return (v[k, 1]);
            }

            return ("");
        }


        /// <summary>
        /// Created empty on first read, so binding code never receives null unless null is assigned
        /// through the setter.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<RulesMissingEntry> RulesGeneralShipDataList
        {
            get
            {
                if (_rulesGeneralShipDataList == null)
                {
                    _rulesGeneralShipDataList = new ObservableCollection<RulesMissingEntry>();
                }
                return _rulesGeneralShipDataList;
            }
            set { _rulesGeneralShipDataList = value;  }
        }


        /// <summary>
        /// Unlike the list above, this getter does not create the collection; RefreshPre creates it
        /// when it is null.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<RulesEntry> RulesEntryList
        {
            get { return _rulesEntryList; }
            set { _rulesEntryList = value; }
        }


        /// <summary>
        /// Returns a header line followed by each rule entry's ToString on its own line; with no
        /// entries, only the header is returned.
        /// </summary>
        public string RulesListToString()
        {
            string completeList = "Used rule sections\n";

            foreach (RulesData.RulesEntry s in this.RulesEntryList)
            {
                completeList += s.ToString();
                completeList += "\n";
            }

            return (completeList);
        }

        

        /// <summary>
        /// Each error line is the entry's Text, a separator and the caption of the RulesData
        /// property named by that Text. A missing caption leaves nothing after the separator.
        /// </summary>
        public string RulesErrListToString()
        {
            RulesDataElement rde = new RulesDataElement(this, "ConePullCoeff0");
            string completeList = "ERROR:\n";

            foreach (RulesErrEntry s in this.RulesErrList)
            {
                completeList += s.Text;
                completeList += "     : ";
                rde = new RulesDataElement(this, s.Text);
                completeList += rde.Caption?.ToString();
                completeList += "\n";
            }

            return (completeList);
        }
        /// <summary>
        /// Returns a header line followed by one line per warning text.
        /// </summary>
        public string RulesWngListToString()
        {
            string completeList = "WARNING:\n";

            foreach (RulesWngEntry s in this.RulesWngList)
            {
                completeList += s.Text;
                completeList += "\n";
            }

            return (completeList);
        }

        /// <summary>
        /// The base lists are reset first, then the message log and the rule and error lists are
        /// emptied.
        /// </summary>
        protected override void ResetLists()
        {
            base.ResetLists();

            messageLog.Clear();
            RulesEntryList.Clear();
            RulesErrorList.Clear();

        }

        /// <summary>
        /// RulesEntryList is created before ResetLists runs, because ResetLists calls Clear on it
        /// and would fail on null. CSIS data is loaded and the property list restored after the
        /// reset.
        /// </summary>
        protected override void RefreshPre(bool iRefreshAll)
        {
            base.RefreshPre(iRefreshAll);

            if (RulesEntryList == null)
                RulesEntryList = new ObservableCollection<RulesEntry>();

            ResetLists();
            GetCsisData();
            RefreshGlobalPropertyList();
        }

        /// <summary>
        /// The messages are split into the lists before the log is cleared, since RuleSplitMessages
        /// reads them from messageLog.
        /// </summary>
        protected override void RefreshPost()
        {
            base.RefreshPost();
            RuleSplitMessages(messageLog);
            messageLog.Clear();

            string s;

            // RuleMessages is built as warnings, errors, debug entries and variables, each section
            // separated by a blank line.
            s = RulesWngListToString();
            s += "\n";
            s += RulesErrListToString();
            s += "\n";
            s += RulesDbgListToString();
            s += "\n";
            RuleMessages = s + RulesVarListToString();

            // Change notifications are raised only for these four lists, after they have been
            // refilled.
            RaisePropertyChanged(() => RulesEntryList);
            RaisePropertyChanged(() => RulesGeneralShipDataList);
            RaisePropertyChanged(() => RulesMissingEntryList);
            RaisePropertyChanged(() => RulesErrorList);

        }

        /// <summary>
        /// Sorts each message by its Text: "ERROR", "RULE", "WNG" or "DBG", with ordinal,
        /// case-sensitive matching; messages with any other Text are skipped. The six lists cleared
        /// here are rebuilt from the given log only.
        /// </summary>
        public void RuleSplitMessages(GALDALOR.Common.MessageLog iMessageLog)
        {
            string[] sep = new string[] { ";" };
            RulesEntryList.Clear();
            RulesMissingEntryList.Clear();
            RulesErrorList.Clear();
            RulesWngList.Clear();
            RulesDbgList.Clear();
            RulesVarList.Clear();


            foreach (GALDALOR.Common.Message msg in iMessageLog)
            {
                // An error is handled only once per distinct RulesErrEntry. Its Description names
                // the failing input, which is then looked up in ActualItemList, a ";"-separated
                // list of property names.
                if (msg.Text.Equals("ERROR"))
                {
                    string errModel = "";
                    var err = new RulesErrEntry("", msg.Description);
                    if (!RulesErrList.Contains(err))
                    {
                        RulesErrList.Add(err);
                        string desc = msg.Description;
                        // A "%" in the description stands for an index from 0 to 3. For example,
                        // "Thk%" is tried as "Thk0;" to "Thk3;", and each hit adds
                        // "RulesData.Thk0" and so on, with the semicolon removed.
                        if (desc.IndexOf("%") >= 0)
                        {
                            errModel = desc.Replace("%", "0;");
                            if (ActualItemList.IndexOf(errModel) >= 0)
                            {
                                errModel = errModel.Replace(";", "");
                                RulesErrorList.Add("RulesData." + errModel);
                            }

                            errModel = desc.Replace("%", "1;");
                            if (ActualItemList.IndexOf(errModel) >= 0)
                            {
                                errModel = errModel.Replace(";", "");
                                RulesErrorList.Add("RulesData." + errModel);
                            }

                            errModel = desc.Replace("%", "2;");
                            if (ActualItemList.IndexOf(errModel) >= 0)
                            {
                                errModel = errModel.Replace(";", "");
                                RulesErrorList.Add("RulesData." + errModel);
                            }

                            errModel = desc.Replace("%", "3;");
                            if (ActualItemList.IndexOf(errModel) >= 0)
                            {
                                errModel = errModel.Replace(";", "");
                                RulesErrorList.Add("RulesData." + errModel);
                            }
                        }
                        else
                        {
                            // Entries of the form ";short->long;" map a short name to a property
                            // name, and every occurrence of the short name is collected.
                            desc = ";" + msg.Description + "->";
                            if (ActualItemList.IndexOf(desc) >= 0)
                            {
                                string al = ActualItemList;
                                while (al.IndexOf(desc) >= 0)
                                {
                                    // Worked example: al = ";A->LongA;B;" and desc = ";A->". After
                                    // the substring, al is "A->LongA;B;", i1 = 1 and the first ";"
                                    // is at 8, so i2 = 7. errModel becomes Substring(3, 5) =
                                    // "LongA". The Remove then drops "A->LongA;" (4 + 5
                                    // characters), leaving "B;" so the loop ends.
                                    al = al.Substring(al.IndexOf(desc) + 1);
                                    Int32 i1 = al.IndexOf("->");
                                    // Math.Max keeps the substring length at 0 or more even when
                                    // no ";" follows.
                                    Int32 i2 = Math.Max(al.IndexOf(";") - i1, 2);
                                    errModel = al.Substring(i1 + 2, i2 - 2);
                                    RulesErrorList.Add("RulesData." + errModel);
                                    al = al.Remove(al.IndexOf((desc.Substring(1))), desc.Length + errModel.Length);
                                }
                            }
                            else
                            {
                                // Without a "->" mapping, the description must appear as a whole
                                // entry between semicolons to count as a property.
                                desc = ";" + msg.Description + ";";
                                if (ActualItemList.IndexOf(desc) >= 0)
                                {
                                    desc = "RulesData." + msg.Description;
                                    RulesErrorList.Add(desc);
                                    errModel = msg.Description;
                                }
                            }

                            if (errModel == "")
                            {
                                //Special entries without long name from CSIS, eg Corner
                                if (msg.Description == "Corner" || msg.Description == "GeometryRulesList")
                                    errModel = msg.Description;
                            }

                            // For each resolved property, a missing-input row is added with its
                            // caption, symbol, unit and current value.
                            if (errModel != "")
                            {
                                var rr = new RulesDataElement(this, errModel);
                                object propVal = null;
                                String pVal;

                                // Any exception while reading the value is treated as a missing
                                // value, shown as "".
                                try
                                {
                                    if (rr.PropertyValue != null)
                                        propVal = rr.PropertyValue;
                                }
                                catch
                                {
                                    propVal = null;
                                }

                                if (propVal == null)
                                    pVal = "";
                                else if (propVal is double)
                                {
                                    // Doubles use the element's own format when it has one,
                                    // otherwise three decimals, so 1.23456 shows as "1.235".
                                    if (rr.StringFormat != null)
                                        pVal = string.Format(rr.StringFormat, Convert.ToDouble(propVal));
                                    else
                                        pVal = string.Format("{0:0.000}", Convert.ToDouble(propVal));
                                }
                                else if (propVal is int)
                                    pVal = Convert.ToInt32(propVal).ToString();
                                else
                                    pVal = propVal.ToString();


                                // The caption falls back to the tooltip and then to the property
                                // name, so a row always has a non-empty caption.
                                string c = "";
                                if (rr.Caption != null)
                                {
                                    c = rr.Caption.ToString();
                                }
                                if ((c == "") && (rr.Tooltip != null))
                                {
                                    c = rr.Tooltip.ToString();
                                }
                                if ((c == null) || (c == "") || (c == "null"))
                                {
                                    c = errModel;
                                }
                                string sy = "";
                                if (rr.Symbol != null)
                                {
                                    sy = rr.Symbol.ToString();
                                }
                                string u = "";
                                if (rr.PropertyUnit != null)
                                    u = string.Format("{0}", rr.PropertyUnit.ToString());

                                RulesMissingEntryList.Add(new RulesMissingEntry() { MRCaption = c, MRSymbol = sy, MRUnit = u, MRProperty = errModel, MRValue = pVal });
                            }
                        }
                    }
                }
                else if (msg.Text.Equals("RULE"))
                {
                    // A RULE description is ";"-separated: the first field is the rule reference
                    // and each later field names a variable used by that rule.
                    string[] info = msg.Description.Split(sep, StringSplitOptions.None);
                    RulesEntry re;
                    // References containing "RUNAVAL" are stored with "RUNAV", the book name that
                    // GetRuleLinkText maps to the naval title table.
                    if (info[0].Contains("RUNAVAL"))
                        re = new RulesEntry("", info[0].Replace("RUNAVAL", "RUNAV"), "");
                    else
                        re = new RulesEntry("", info[0], "");
                    if (!RulesEntryList.Contains(re))
                    {
                        RulesEntryList.Add(re);
                    }
                    // Each variable is recorded with the rule reference as given, before the
                    // RUNAVAL replacement, and each is added only if the list does not already
                    // contain it.
                    for (int i = 1; i < info.Length; i++)
                    {
                        RulesVarEntry rv = new RulesVarEntry(info[i], info[0]);
                        if (!RulesVarList.Contains(rv))
                        {
                            RulesVarList.Add(rv);
                        }
                    }
                }
                else if (msg.Text.Equals("WNG"))
                {
                    RulesWngEntry wn = new RulesWngEntry(msg.Text, msg.Description);
                    if (!RulesWngList.Contains(wn))
                    {
                        RulesWngList.Add(wn);
                    }
                }
                else if (msg.Text.Equals("DBG"))
                {
                    // Debug messages are added without a duplicate check, so repeated messages
                    // appear repeatedly.
                    RulesDbgList.Add(new RulesDbgEntry(msg.Text, "", msg.Description, ""));
                }
            }
        }
        /// <summary>
        /// Restores PropertyList from PropertyListCopy by assigning the reference.
        /// </summary>
        private void RefreshGlobalPropertyList()
        {
            PropertyList = PropertyListCopy;
        }
    }
}
