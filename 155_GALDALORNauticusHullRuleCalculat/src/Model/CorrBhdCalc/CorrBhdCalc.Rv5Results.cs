/*
 * Copies the results of an RV5 corrugated bulkhead check from a dynamic result object into a typed
 * dataset row, then derives pass/fail flags from them. Whether the corrugation is built up decides
 * which yield thicknesses become the required flange and web thicknesses. A per-row DataTable kept
 * in _corrugationDict is created the first time and cleared on later calls. mStatus starts true
 * and becomes false at the first failing check, and no later checks run after that.
 */
using System.Data;
using GALDALOR.Nauticus.Hull.RuleCalculator;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
 
using log4net;
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model.CorrBhdCalc
{
        public partial class CorrBhdCalc : PressCalcBase
        {
            
            /// <summary>
            /// Only parameters[27] is read, so the array needs at least 28 elements. Members are
            /// resolved at run time through dynamic binding, so a result object without one of the
            /// read members throws when that line runs.
            /// </summary>
            private void GetRv5CorrutationResults(PressCalcDS.CorrBhdRow row, dynamic[] parameters)
            {
                dynamic firstParameter = parameters[27];
                #region RV5 Calculation
                {
                    row.mDesignPressLocalPlt = firstParameter.DesignPressureForPlate;
                    // When the result has no design case, mDesignLoadSetMaxP is not written and
                    // keeps whatever value the row already held.
                    if (firstParameter.DesignCaseForMaxPlatePressure != null)
                    {
                        row.mDesignLoadSetMaxP = GetDesignCase(firstParameter.DesignCaseForMaxPlatePressure);
                    }

                    // When mBuiltUpCorr is null, neither required thickness is written here. The
                    // flange and web comparisons further down may then skip because of their own
                    // null guards.
                    if (!row.IsmBuiltUpCorrNull())
                    {
                        // A built-up corrugation takes separate flange and web yield thicknesses.
                        // Otherwise one value, t_yield_gr, is written to both.
                        if (row.mBuiltUpCorr)
                        {
                            row.mGrossReqFlPltThk = firstParameter.t_f_yield_gr;
                            row.mGrossReqWebPltThk = firstParameter.t_w_yield_gr;
                        }
                        else
                        {
                            row.mGrossReqFlPltThk = firstParameter.t_yield_gr;
                            row.mGrossReqWebPltThk = firstParameter.t_yield_gr;
                        }
                    }
                    
                    row.mGrossReqMinThk = firstParameter.t_min_gr;

                    row.mDesignPressSctnMd = firstParameter.DesignPressureForSectionModulus;

                    // As with the plate case, the section modulus design case is only written when
                    // present.
                    if (firstParameter.DesignCaseForMaxSMPressure != null)
                    {
                        row.mDesignLoadSetMaxP2 =GetDesignCase(firstParameter.DesignCaseForMaxSMPressure);
                    }

                    row.mGrossReqPltSlenThk  = firstParameter.t_p_slenderness_gr_a;
                    row.mGrossReqPltSlenThk1 = firstParameter.t_p_slenderness_gr_c;
                    row.mPermBndStrC = firstParameter.C_CB;
                    row.mCoeffBCb    = firstParameter.beta_CB;
                    row.mCoeffACb    = firstParameter.alpha_CB;
                    row.mLCPSectMod  = firstParameter.Z_lcp;
                    row.mPermBndStressC = firstParameter.C_s;
                    row.mCoeffBs = firstParameter.beta_s;
                    row.mCoeffAs = firstParameter.alpha_s;
                    row.mSigmaHgPlate = firstParameter.sigma_hg_Plate;
                    row.mSigmaHgSectionModulus = firstParameter.sigma_hg_SectionModulus;
                    row.mSlendCoeffC = firstParameter.C_slenderness;
                    row.mM = firstParameter.M;
                    row.mArea = firstParameter.A;
                    row.mSigma_b = firstParameter.sigma_b;
                    row.mSigma_EC = firstParameter.sigma_EC;
                    row.mSigma_cr = firstParameter.sigma_cr;
                    row.mMomOfInertia = firstParameter.I;
                    row.meta_act = firstParameter.eta_act;
                    row.meta_act_OK = firstParameter.eta_act_OK;
                    row.mEtaActColumn = firstParameter.eta_act_column;
                    row.mEtaActColumnOK = firstParameter.eta_act_column_OK;
                    row.meta_all = firstParameter.eta_all;
                    row.msigma_hg_SectionModulus = firstParameter.sigma_hg_SectionModulus;
                    row.msigma_x = firstParameter.sigma_x;
                    row.msigma_x_ultimate = firstParameter.sigma_x_ultimate;
                    row.mt_c_SM = firstParameter.t_c_SM;
                    row.mt_c_PlatePoint = firstParameter.t_c_PlatePoint;
                    row.mt_f_yield_net = firstParameter.t_f_yield_net;
                    row.mt_w_yield_net = firstParameter.t_w_yield_net;
                    row.mt_yield_net = firstParameter.t_yield_net;
                    row.mZ_act_gr = firstParameter.Z_act_gr;
                    row.mZ_act_net = firstParameter.Z_act_net;
                    row.mZ_OK = firstParameter.Z_OK;
                    row.mz_req = firstParameter.Z_rel;
                    row.mZ_yield_net = firstParameter.Z_yield_net;
                    row.mAcceptanceCriteriaPlate = firstParameter.AcceptanceCriteriaPlate;
                    row.mAcceptanceCriteriaSM = firstParameter.AcceptanceCriteriaSM;

                    DataTable datatable;
                    // One table is kept per row. Repeated calls for the same row reuse it rather
                    // than adding a second dictionary entry, which would make Add throw for the
                    // duplicate key.
                    if (_corrugationDict.ContainsKey(row))
                    {
                        datatable = _corrugationDict[row];
                        // Clear removes the table's rows but keeps its columns.
                        datatable.Clear();
                    }
                    else
                    {
                        datatable = new DataTable("CorrugatedBulkheadResults");
                        _corrugationDict.Add(row, datatable);
                    }
                }

                #region Check whether the criteria for plate and section modulus assessment are satisfied
                // The flange passes when the required gross thickness does not exceed the actual
                // flange thickness. For example, 12.5 required against 13.0 fitted gives true. If
                // either value is null, the flag is left as it was.
                if (!row.IsmGrossReqFlPltThkNull() && !row.IsmCorrBhdDimTfNull())
                    row.mStatusFlangeOK = (row.mGrossReqFlPltThk <= row.mCorrBhdDimTf);
                // Same rule for the web, comparing against the actual web thickness Tw.
                if (!row.IsmGrossReqWebPltThkNull() && !row.IsmCorrBhdDimTwNull())
                    row.mStatusWebOK = (row.mGrossReqWebPltThk <= row.mCorrBhdDimTw);
                // Status is assumed to pass, and each check below can only clear it. A null flag
                // counts as no objection.
                row.mStatus = true;
                if (!row.IsmStatusFlangeOKNull() && !row.mStatusFlangeOK)
                {
                    row.mStatus = false;
                    return;
                }
                if (!row.IsmStatusWebOKNull() && !row.mStatusWebOK)
                {
                    row.mStatus = false;
                    return;
                }
                if (!row.IsmZ_OKNull() && !row.mZ_OK)
                {
                    row.mStatus = false;
                    return;
                }
                if (!row.Ismeta_act_OKNull() && !row.meta_act_OK)
                {
                    row.mStatus = false;
                    return;
                }
                // This check is guarded by the eta_act_OK null test rather than a test on
                // mEtaActColumnOK itself. So the column flag is read only when eta_act_OK is set,
                // and it is the last check, so no return is needed.
                if (!row.Ismeta_act_OKNull() && !row.mEtaActColumnOK)
                    row.mStatus = false;
                #endregion
                #endregion
            }
        }
}
