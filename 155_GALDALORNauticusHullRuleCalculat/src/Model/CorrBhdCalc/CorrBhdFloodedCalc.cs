/*
 * Runs the corrugated-bulkhead flooded-condition rule check for one data row and writes the
 * outcome back into that row. Execute validates the row and derives missing web thicknesses,
 * builds the input parameters, notes whether the position lies outside either compartment, and
 * then runs the rule task model through the shared rule client. When the run succeeds, the result
 * object in the first parameter is copied field by field into the row, and the row's overall
 * status is set from five checks. Errors from the task model and from exceptions go to both the
 * log and the shared Messages buffer, which Execute clears at the start of each run.
 */
using System;
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;
using System.Data;
using System.Reflection;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model.CorrBhdCalc
{
    public class CorrBhdFloodedCalc : PressCalcBase
    {
        const string OK = "OK";
        const string NOTOK = "Not OK!";
        /// <summary>
        /// Rule client supplied at construction; it loads and runs the task model and exposes the
        /// execution context holding "ErrorList".
        /// </summary>
        private RuleInprocClient _ruleClient;
        private Dictionary<DataRow, DataTable> _corrugationDict = new Dictionary<DataRow, DataTable>();

        public CorrBhdFloodedCalc(RuleInprocClient ruleClient) : base()
        {
            Log.DebugFormat("{0}", MethodBase.GetCurrentMethod());
            this._ruleClient = ruleClient;
        }

        public override String TableName { get { return "CorrBhdFlooded"; } }
        /// <summary>
        /// Picks the rule client for a rule category: RuleS and RuleF use the RV5 client,
        /// OBBEBEX_HSLC uses the HSLC client, and every other category falls back to the CSRH
        /// client, all built for the given edition.
        /// </summary>
        public static RuleInprocClient MakeRuleClient(RuleCategories ruleCategory, Int32 ruleEdition)
        {
            RuleInprocClient ruleClient;


            if (ruleCategory == RuleCategories.RuleS || ruleCategory == RuleCategories.RuleF)
            {
                ruleClient = RV5RuleCalc.MakeRuleClient(ruleEdition);
            }
            else if (ruleCategory == RuleCategories.OBBEBEX_HSLC)
            {
                ruleClient = HSLCRuleCalc.MakeRuleClient(ruleEdition);
            }
            else
            {
                ruleClient = CSRHRuleCalc.MakeRuleClient(ruleEdition);
            }


            return ruleClient;
        }

        /// <summary>
        /// Processes one CorrBhdFlooded row; any row of another type is rejected at once with
        /// false. Problems are reported through mStatusInfo, and checks that pass or fail are
        /// reported through the row's status fields.
        /// </summary>
        public override bool Execute(DataRow datarow)
        {
            Messages.Clear();
            bool isOk = false;

            PressCalcDS.CorrBhdFloodedRow mRow = datarow as PressCalcDS.CorrBhdFloodedRow;
            if (mRow == null)
                return false;


            try
            {
                Nauticus.Hull.Model.Ship ship = ShipHM;
                // The null check must come before the string cast on the next line, because
                // casting a DBNull frame value to string would throw instead of giving this
                // message.
                if (mRow.IsmXPosNull())
                    throw (new Exception("X-Position [Frame no.] not set"));

                SetBreathAtWaterLine((string)mRow["mXPos"], ship, mRow.Table.DataSet as PressCalcDS);

                // For a corrugation that is not built up, a missing web thickness takes the flange
                // thickness. For example, a null mLow_tw with mLow_tf = 12 becomes mLow_tw = 12,
                // while a web value that is already set is kept.
                if (mRow.IsmIsBuiltUpNull() == false && mRow.mIsBuiltUp == false)
                {
                    if (mRow.IsmLow_twNull() == true && mRow.IsmLow_tfNull() == false)
                        mRow.mLow_tw = mRow.mLow_tf;
                    if (mRow.IsmMid_twNull() == true && mRow.IsmMid_tfNull() == false)
                        mRow.mMid_tw = mRow.mMid_tf;
                    if (mRow.IsmUpp_twNull() == true && mRow.IsmUpp_tfNull() == false)
                        mRow.mUpp_tw = mRow.mUpp_tf;
                }

                // Get parameters 
                object[] parameters;
                // Both ShipHM and this.Ship are passed in, and the input object collects any input
                // problems instead of throwing.
                CorrBhdFloodedInputParams inputParams = new CorrBhdFloodedInputParams(mRow, ship, this.Ship);
                if (inputParams.HasIssues)
                {
                    String msg = "Incorrect/missing input:" + Environment.NewLine;
                    // A single issue is used alone as the status text. With several issues, each
                    // one goes on its own line under the header and is also written to the
                    // console.
                    if (inputParams.InputDataIssues.Count == 1)
                        msg = inputParams.InputDataIssues[0];
                    else
                    {
                        foreach (String s in inputParams.InputDataIssues)
                        {
                            Console.WriteLine(s);
                            msg += s + Environment.NewLine;
                        }
                    }

                    mRow.mStatusInfo = msg;
                    return false;
                }

                parameters = inputParams.Parameters;

                CompAndLoadsDS.CCompartment csideComp = mRow.IsmComp1OIDNull() ? null : GetCsisCompartmentByOID(mRow.mComp1OID);
                CompAndLoadsDS.CCompartment nsideComp = mRow.IsmComp2OIDNull() ? null : GetCsisCompartmentByOID(mRow.mComp2OID);
                // Converts the frame number into a position so it can be compared with the
                // compartment extents, using a tolerance of 300.
                double position = Ship.FrameTable.GetPosOfFrameNo(mRow.mXPos);
                // The position checks only set mStatusInfo and do not stop the calculation. A
                // later exception would overwrite this text through the catch below.
                if (Verifications.IsPosFarFromCompartment(position, mRow.mYPosMM, double.NaN, csideComp, 300d))
                {
                    if (Verifications.IsPosFarFromCompartment(position, mRow.mYPosMM, double.NaN, nsideComp, 300d))
                    {
                        mRow.mStatusInfo = "Position is outside compartment 1 and 2. ";
                    }
                    else
                    {
                        mRow.mStatusInfo = "Position is outside compartment 1. ";
                    }
                }
                else
                {
                    if (Verifications.IsPosFarFromCompartment(position, mRow.mYPosMM, double.NaN, nsideComp, 300d))
                    {
                        mRow.mStatusInfo = "Position is outside compartment 2. ";
                    }
                }

                // Execute CSR-H task model
                if (Invoke_CorrBhdFloodedTaskModel(ship, parameters))
                {
                    // The execution context's "ErrorList" is cast to MessageLog. Logged errors do
                    // not prevent the results from being read into the row.
                    object outObject = _ruleClient.RuleService.TaskExecutionContext["ErrorList"];
                    MessageLog executionErrors;

                    executionErrors = (MessageLog)outObject;
                    if (executionErrors.Count > 0)
                        ReportErrors(executionErrors, "Error during execution of PrescriptiveCalculationsTaskModel:");

                    GetCsrhCorrugatedFloodedResults(mRow, parameters);
                }
            }
            catch (Exception exc)
            {
                // Any exception, including those rethrown by the task-model invocation, ends up
                // here, and only its message is kept in the row's status text.
                Log.ErrorFormat("Problem during executing tast-model. Error: {0}", exc);
                mRow.mStatusInfo = exc.Message;
            }
            return isOk;
        }

        /// <summary>
        /// Invokes the CorrBhdFlooded taskmodel
        /// </summary>
        /// <param name="theShip">Selected ship</param>
        /// <param name="parameters">Input task-model</param>
        /// <returns>
        /// True if the task-model completed successfully, otherwise false.
        /// </returns>
        private bool Invoke_CorrBhdFloodedTaskModel(Nauticus.Hull.Model.Ship theShip, Object[] parameters)
        {
            string taskModelPath = string.Empty;
            string taskModelName = string.Empty;

            taskModelPath = @"Exported\CalculateCSR-H_Prescriptive_TaskModel.jsx";
            taskModelName = "CCSRHPrescriptive_PrescriptiveCalculationsTrvVertCorrBhdFloodedRuleCalcTaskModel";

            try
            {
                _ruleClient.LoadTaskModels(taskModelPath);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Unable to load taskmodel: {0}", ex);
                throw;
            }

            bool successfulRun = false;
            try
            {
                successfulRun = _ruleClient.RunTaskModel(taskModelName, parameters);
            }
            catch (TargetInvocationException exTarget)
            {
                this.ReportErrors(exTarget, "");

                object objTarget = _ruleClient.RuleService.TaskExecutionContext["ErrorList"];
                this.ReportErrors(objTarget as IEnumerable<Message>, "");

                // null pointer exception is often presented within a TargetInvocationException
                // we will try to separate this ugly problem
                if (exTarget.InnerException is NullReferenceException)
                {
                    // Rewraps the inner null reference with its Source in the message, so the
                    // report names the failing component instead of the reflection wrapper.
                    throw new NullReferenceException("Null ref. in " + exTarget.InnerException.Source,
                        exTarget.InnerException);
                }
            }
            catch (Exception ex)
            {
                this.ReportErrors(ex, "");
                object objTarget = _ruleClient.RuleService.TaskExecutionContext["ErrorList"];
                this.ReportErrors(objTarget as IEnumerable<Message>, "");

                throw;
            }

            return successfulRun;
        }

        /// <summary>
        /// extract the Corrugated Bhd's flooded results from the CSR-H-ruleclient
        /// </summary>
        private void GetCsrhCorrugatedFloodedResults(PressCalcDS.CorrBhdFloodedRow row, object[] parameters)
        {
            dynamic results = parameters[0];
            if (results != null)
            {
                row.mLow_treq = results.low_t_gr_req;
                row.mMid_treq = results.mid_t_gr_req;
                row.mUpp_treq = results.upp_t_gr_req;
                row.mLow_wider_treq = results.low_t_gr_req_wider;
                row.mMid_wider_treq = results.mid_t_gr_req_wider;
                row.mUpp_wider_treq = results.upp_t_gr_req_wider;

                row.mRuleStatusPlate = results.plateThicknessOK;
                row.mExpr1 = results.resultLeftSide;
                row.mExpr2 = results.resultRightSide;
                row.mRuleStatusBendingCap = results.bendingCapacityOK;
                row.mW_UE = results.W_UE;
                row.mW_M_req = results.W_M_req;
                row.mRuleStatusSectModUpp = results.sectModUppOK;
                row.mTau = results.tau;
                row.mShearStressReH = results.half_R_eH;
                row.mRuleStatusShearStress = results.shearCapacityOK;
                row.mTau_c = results.tau_C;
                row.mRuleStatusShearBuckling = results.shearBucklingOK;
                // Each pressure and load-condition pair is stored as formatted text rather than as
                // separate values.
                row.mLow_PressureAndLoadCondPlate = GetLoadConditionStringWithPressure(results.low_P_R, results.low_LoadCondPlate);
                row.mMid_PressureAndLoadCondPlate = GetLoadConditionStringWithPressure(results.mid_P_R, results.mid_LoadCondPlate);
                row.mUpp_PressureAndLoadCondPlate = GetLoadConditionStringWithPressure(results.upp_P_R, results.upp_LoadCondPlate);
                row.mLow_used_tc = results.low_t_c_used;
                row.mMid_used_tc = results.mid_t_c_used;
                row.mUpp_used_tc = results.upp_t_c_used;
                row.mForceAndLoadCondBend = GetLoadConditionStringWithPressure(results.F_R_bend, results.LoadCondBend);
                // Both the bending force and bending pressure strings use the same LoadCondBend
                // condition.
                row.mPressureAndLoadCondBend = GetLoadConditionStringWithPressure(results.P_R_bend, results.LoadCondBend);
                row.mSectMod_WLE = results.W_LE;
                row.mSectMod_WM = results.W_M;
                row.mBendingMoment = results.M;
                row.mShearForce = results.Q_bend;
                row.mEffFlangeWidth = results.b_eff;
                row.mEffFlangeCoeff_CE = results.C_E;
                row.mEffFlangeCoeff_beta = results.beta;
                row.mShedder_ISH = results.I_SH;
                row.mGusset_IG = results.I_G;
                row.mForceAndLoadCondShear = GetLoadConditionStringWithPressure(results.F_R_shear, results.LoadCondShear);
                row.mQ_shear = results.Q_shear;
                row.mShearArea_Ashr = results.A_shr;
                row.mPhi = results.phi;
                row.mEulerTau = results.tau_E;

                // overall run status
                row.mStatus = true;
                if (row.mRuleStatusPlate == false)
                {
                    // failed
                    row.mStatus = false;
                    return;
                }
                if (row.mRuleStatusBendingCap == false)
                {
                    // failed
                    row.mStatus = false;
                    return;
                }
                if (row.mRuleStatusSectModUpp == false)
                {
                    // failed
                    row.mStatus = false;
                    return;
                }
                if (row.mRuleStatusShearStress == false)
                {
                    // failed
                    row.mStatus = false;
                    return;
                }
                if (row.mRuleStatusShearBuckling == false)
                {
                    // failed
                    row.mStatus = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Formats the pressure to two decimals with the current culture, then appends the
        /// condition. For example, 123.456 and "LC1" give "123.46 / LC1". Any formatting exception
        /// is replaced by a fixed error text.
        /// </summary>
        private String GetLoadConditionStringWithPressure(double p1, string loadCondition)
        {
            try
            {
                return string.Format("{0} / {1}", p1.ToString("F2"), loadCondition);
            }
            catch
            {
                return "Error: Could not get load condition or pressure";
            }
        }

        /// <summary>
        /// Returns null for null input; otherwise it returns the object's ToString text.
        /// </summary>
        private object GetStringFromObject(object o)
        {
            if (o == null)
                return null;
            return o.ToString();
        }

        /// <summary>
        /// Reads the property list from the first result only, so an empty list throws and every
        /// result is assumed to have that type. Columns are added only when the table has at most
        /// one column; after that, each result becomes one row with a value for each property.
        /// </summary>
        private static void MakeDataTableOfResultInterface(
            DataTable table, List<Object> results)
        {
            PropertyInfo[] properties =
                results[0].GetType().GetProperties();
            if (table.Columns.Count <= 1)
                foreach (PropertyInfo property in properties)
                    table.Columns.Add(property.Name, property.PropertyType);

            foreach (Object result in results)
            {
                DataRow row = table.NewRow();
                foreach (PropertyInfo property in properties)
                    row[property.Name] = property.GetValue(result, null);
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Walks the exception and all its inner exceptions, writing each message with the indent
        /// to both the log and Messages.
        /// </summary>
        private void ReportErrors(Exception exc, string indent = "")
        {
            for (Exception ex = exc; ex != null; ex = ex.InnerException)
            {
                Log.Error(indent + ex.Message);
                Messages.AppendLine(indent + ex.Message);
            }
        }

        /// <summary>
        /// For each message, writes the type, text and description as three lines to both the log
        /// and Messages, then adds its related exception chain indented by a tab. The preText
        /// argument is not written anywhere.
        /// </summary>
        private void ReportErrors(IEnumerable<Message> messages, string preText = "")
        {
            foreach (Message message in messages)
            {
                Log.Error(message.Type.ToString());
                Log.Error("\t" + message.Text);
                Log.Error("\t" + message.Description);
                Messages.AppendLine(message.Type.ToString());
                Messages.AppendLine("\t" + message.Text);
                Messages.AppendLine("\t" + message.Description);
                ReportErrors(message.RelatedException, "\t");
            }
        }
    }
}
