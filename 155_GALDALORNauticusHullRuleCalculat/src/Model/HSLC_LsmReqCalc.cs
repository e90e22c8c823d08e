/*
 * Checks one ReqCalcLSM row of a local scantling table: Execute validates the row's inputs, builds
 * a small temporary cross section with one plate, an optional stiffener and a rough outer shell
 * outline, and runs a task script on it. The plate is modelled and run first; when a stiffener
 * profile is given, a second cross section with the stiffener spacing as its breadth is built and
 * run. Results come back as reflection-built DataTables, are reduced to governing values and
 * written into the row. The Evaluate methods then turn those values into status texts, and
 * UpdateOverallStatus merges them. Per-row yielding tables stay cached in two dictionaries for the
 * detail views.
 */
#region Using

using GALDALOR.Nauticus.Hull.CrossSection;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.ShipRules.Common;
using System.Windows;
using System.Collections.Generic;
using GALDALOR.Common;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Point = System.Windows.Point;
using System.Reflection;
using System.Globalization;

#endregion Using

using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// TableName ties the class to the ReqCalcLSM table. Execute is the entry point and most
    /// private members are called from it; the GetDetail methods only read the tables it cached.
    /// </summary>
    public class HSLC_LsmReqCalc : PressCalcBase
    {
        /// <summary>
        /// These four texts are the only values of mStiffenerOrientation that Execute accepts; any
        /// other non-null text throws "Stiffener orientation not set correctly". STIFF_ARR_TRV and
        /// STIFF_ARR_VERTICAL_ON_TRV_STRUCTURE make Execute swap the plate's and the stiffener
        /// strip's length and breadth.
        /// </summary>
        public const string STIFF_ARR_LONG = "Longitudinal";
        public const string STIFF_ARR_TRV = "Transverse";
        public const string STIFF_ARR_VERTICAL_ON_TRV_STRUCTURE = "Vertical on transverse structure";
        public const string STIFF_ARR_HORIZONTAL_ON_TRV_STRUCTURE = "Horizontal on transverse structure";
        /// <summary>
        /// Overall status texts written by UpdateOverallStatus and the stiffener result readers.
        /// The Evaluate methods write "NOT OK" instead of NOTOK, which UpdateOverallStatus still
        /// catches because it matches the "Not OK" prefix without regard to case.
        /// </summary>
        const string OK = "OK";
        const string NOTOK = "Not OK!";
        /// <summary>
        /// When null, Execute returns false at once without touching the row. Otherwise it runs the
        /// task script, and its task execution context holds the "ErrorList" message log that both
        /// runs share.
        /// </summary>
        readonly RuleInprocClient _ruleClient;
        /// <summary>
        /// Detail tables keyed by the DataRow instance itself. The plate table is created once per
        /// row and cleared on later runs; the stiffener entry is replaced by GetStiffenerResults
        /// but cleared and refilled by GetTrvStiffenerResults. Entries stay for the lifetime of
        /// this calculator.
        /// </summary>
        private Dictionary<DataRow, DataTable> _tablePlateDict = new Dictionary<DataRow, DataTable>();
        private Dictionary<DataRow, DataTable> _tableStiffDict = new Dictionary<DataRow, DataTable>();

        /// <summary>
        /// Only logs and stores the client; no table or ship data is read until Execute.
        /// </summary>
        public HSLC_LsmReqCalc(RuleInprocClient ruleClient)
        {
            Log.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod());
            _ruleClient = ruleClient;
        }

        /// <summary>
        /// Name of the typed table whose rows Execute receives.
        /// </summary>
        public override string TableName
        {
            get { return "ReqCalcLSM"; }
        }

        /// <summary>
        /// Returns true only when validation, both task runs and result reading finish without an
        /// exception. A row of another type or a missing rule client gives false with no change to
        /// the row; any exception also gives false.
        /// </summary>
        public override bool Execute(DataRow datarow)
        {
            // Messages collects the text written by ReportErrors, so clearing it keeps only this
            // run's errors.
            Messages.Clear();

            var row = datarow as PressCalcDS.ReqCalcLSMRow;
            if (row == null || _ruleClient == null) return false;

            var ret = false;

            // The outside-compartment warning below is appended rather than assigned, so the old
            // text must be dropped first or repeated runs would pile up the same warning.
            row.SetmWarningNull();

            // Only the first Options row is read. Without one, showStiffPos is false, so a
            // stiffener may fall back to the plate's Y and Z position.
            var optRow = ((PressCalcDS)row.Table.DataSet).Options.FirstOrDefault();
            var showStiffPos = optRow != null && optRow.mLsmShow_StiffPos;
            // A non-blank profile definition switches on the stiffener checks, the second cross
            // section and the stiffener results; with a blank one only the plate is assessed.
            var stiffenersAreBeingCalculated = !row.IsmStiffDefNull() && !string.IsNullOrWhiteSpace(row.mStiffDef);
            try
            {
                // Checks run in a fixed order and the first failure throws, so the message shown
                // names only the first missing input. Nothing is computed until all required plate
                // inputs exist.
                if (row.IsmXPosMMNull() || row.IsmYNull() || row.IsmZNull())
                    throw new Exception("Please define position");

                if (row.IsmPositionLev1Null())
                    throw new Exception("Please specify Position for load application");

                if (row.IsmSlopeNull())
                    throw new Exception("Please specify Angle");

                // Deadrise is mandatory only for the three listed Level1 positions. Elsewhere a
                // null deadrise leaves deadriseGiven false, and no deadrise is pushed to the
                // prescriptive objects.
                if (row.IsmDeadriseNull())
                    if (row.mPositionLev1 == (int)MEnumLevel1.OuterSideShell ||
                        row.mPositionLev1 == (int)MEnumLevel1.OuterCentreWT ||
                        row.mPositionLev1 == (int)MEnumLevel1.INNERBOTT) 
                        throw new Exception("Please specify Deadrise angle");

                // A missing girder level is filled in, not rejected. The cross section is built
                // with MEnumLevel2.Undefined in any case.
                if (row.IsmGirderLev2Null())
                    row.mGirderLev2 = (int) MEnumLevel2.Undefined;

                if (row.IsmEppBreadthNull())
                    throw new Exception("Please specify EPP breadth");

                if (row.IsmEppLengthNull())
                    throw new Exception("Please specify EPP length");

                if(row.IsmMaterialIdForPlateNull())
                    throw new Exception("Please specify plate material.");

                if (row.IsmPlateThicknessNull())
                    throw new Exception("Please define plate thickness");

                if (row.IsmStiffenerOrientationNull())
                    throw new Exception("Please specify Stiffening arrangement.");

                // Stiffener inputs are demanded only when a profile is given. The stiffener
                // position is required only when the options ask for it to be shown; otherwise the
                // plate position is reused further down.
                if (stiffenersAreBeingCalculated)
                {
                    if (showStiffPos)
                    {
                        if (row.IsmXPosMMNull() || row.IsmYsNull() || row.IsmZsNull())
                            throw new Exception("Please define stiffener position");
                    }

                    if (row.IsmMaterialIdNull())
                        throw new Exception("Please specify stiffener material.");

                    if (row.IsmSpanBendNull())
                        throw new Exception("Please specify bending span.");
                }

                if (row.IsmEppBreadthNull())
                    throw new Exception("Please define EPP breadth");

                if (row.IsmEppLengthNull())
                    throw new Exception("Please define EPP length");

                // -1 stays as the highest-deck value whenever the rules are not CSR or no value is
                // given. Under CSR a given negative value is rejected instead of passed on.
                double highestDeck = -1;
                if (ShipHM.ApplicableRules.IsCSR && !row.IsmZHighestDeckNull() && row.mZHighestDeck < 0)
                    throw new Exception("Please set a positive value of the highest deck at side.");
                if (ShipHM.ApplicableRules.IsCSR && !row.IsmZHighestDeckNull())
                    highestDeck = row.mZHighestDeck;

                Ship theShip = ShipHM;
                // The plate material is always required. The stiffener material may be absent when
                // no stiffener is calculated, because MakeCrossSectionForCalculation reads it only
                // inside its stiffener branch.
                Material matPlate = theShip.Materials.GetMaterialById(row.mMaterialIdForPlate, false);
                if (matPlate == null)
                    throw new System.Exception("Plate material not found.");
                Material matStiff = theShip.Materials.GetMaterialById(row.mMaterialId, false);
                if (matStiff == null && stiffenersAreBeingCalculated)
                    throw new System.Exception("Stiffener material not found.");

                // Called with the row's frame name and the data set that also holds the
                // BreadthInWaterline table queried further down.
                SetBreathAtWaterLine(row.mXPos, theShip, row.Table.DataSet as PressCalcDS);
                // The centroid and the vertical moment of inertia are recomputed from the hull
                // girder properties at the x position on every run, with the centroid Y fixed at
                // the centreline. Any earlier values in these columns are overwritten.
                row.mCsCentroidY = 0d;
                row.mCsCentroidZ = HullGirderProperties_HSLC.Neutral_axis_Z(Ship, row.mXPosMM);
                row.mCsIy = HullGirderProperties_HSLC.Moment_of_inertia_Iy_n50(Ship, row.mXPosMM);
                if (IsCrossSectionDataMissing(row))
                    throw new System.Exception("Please define cross section data");

                // These values are later written over the centroid and Iy of the hull girder
                // object that the generator creates, so both task runs use the row's section
                // properties.
                MPoint centroid = new MPoint(row.mCsCentroidY, row.mCsCentroidZ);
                double Iy = row.mCsIy;

                // Plate start point in the section plane, with Y transverse and Z vertical. The
                // sign of Y decides the mirroring in CalcEndPoint and the stiffener rotation.
                MPoint startPoint = new MPoint(row.mY, row.mZ);
                // Only a placeholder: a null orientation has already thrown above, so the switch
                // either sets the value or throws.
                MEnumStiffeningArrangement stiffeningArrangement = MEnumStiffeningArrangement.LongitudinalOnLongitudinalStructure;
                if (!row.IsmStiffenerOrientationNull())
                {
                    switch (row.mStiffenerOrientation)
                    {
                        case STIFF_ARR_LONG:
                            stiffeningArrangement = MEnumStiffeningArrangement.LongitudinalOnLongitudinalStructure;
                            break;
                        case STIFF_ARR_TRV:
                            stiffeningArrangement = MEnumStiffeningArrangement.TransverseOnLongitudinalStructure;
                            break;
                        case STIFF_ARR_VERTICAL_ON_TRV_STRUCTURE:
                            stiffeningArrangement = MEnumStiffeningArrangement.VerticalOnTransverseStructure;
                            break;
                        case STIFF_ARR_HORIZONTAL_ON_TRV_STRUCTURE:
                            stiffeningArrangement = MEnumStiffeningArrangement.HorizontalOnTransverseStructure;
                            break;
                        default:
                            throw new System.Exception("Stiffener orientation not set correctly");
                    }
                }
                MPoint stiffStartPoint = null;

                // For transverse or vertical-on-transverse stiffening the EPP's sides are swapped.
                // Example: EPP length 1200 and breadth 600 with STIFF_ARR_TRV give a plate 600
                // long in x and 1200 wide in the section plane; with STIFF_ARR_LONG it stays 1200
                // by 600.
                double plateLengthInXdirection = row.mEppLength;
                double plateBreadthInYZplane = row.mEppBreadth;
                if (stiffeningArrangement == MEnumStiffeningArrangement.TransverseOnLongitudinalStructure ||
                    stiffeningArrangement == MEnumStiffeningArrangement.VerticalOnTransverseStructure)
                {
                    plateLengthInXdirection = row.mEppBreadth;
                    plateBreadthInYZplane = row.mEppLength;
                }
                // The stiffener model is a strip one stiffener spacing wide. Example: spacing 600
                // and EPP length 2400 give 2400 in x and 600 in the plane for longitudinal
                // stiffening, and 600 in x and 2400 in the plane for transverse stiffening. Both
                // stay 0 when no stiffener is calculated.
                double stiffBreadthInYZplane = 0;
                double stiffLengthInXdirection = 0;
                if (stiffenersAreBeingCalculated)
                {
                    
                    // Explicit stiffener coordinates win. Without them, the plate point is reused
                    // only when stiffener positions are hidden; when they are shown but missing,
                    // the row fails.
                    if (!row.IsmYsNull() && !row.IsmZsNull())
                        stiffStartPoint = new MPoint(row.mYs, row.mZs);
                    else if(!showStiffPos)
                    {
                        if (row.IsmYNull() || row.IsmZNull())
                            throw new System.Exception("Please specify position.");
                        stiffStartPoint = new MPoint(row.mY, row.mZ);
                    }
                    else
                        throw new System.Exception("Please specify stiffener position.");

                    if (stiffeningArrangement == MEnumStiffeningArrangement.TransverseOnLongitudinalStructure ||
                    stiffeningArrangement == MEnumStiffeningArrangement.VerticalOnTransverseStructure)
                    {
                        stiffLengthInXdirection = row.mStiffSpacing;
                        stiffBreadthInYZplane = row.mEppLength;
                    }
                    else
                    {
                        stiffLengthInXdirection = row.mEppLength;
                        stiffBreadthInYZplane = row.mStiffSpacing;
                    }
                }

                // The flag is derived from the position on every run, so the null test below
                // always finds a value. Transverse positions give 0 and all others 100, which
                // becomes the plate's bending efficiency. Example: mPositionLev1 115 is in
                // IsTransverseStructure's list, so the hull girder stress factor is 0.
                row.mHullGirderStresses = !IsTransverseStructure((MEnumLevel1)row.mPositionLev1);
                double useHullGirderStress = 100.0d;
                if (!row.IsmHullGirderStressesNull() && !row.mHullGirderStresses)
                    useHullGirderStress = 0;
                // Fixed to true, so the rule calculator settings search the governing result
                // across all load scenarios.
                bool useAllLoadScenarios = true;
                // Defaults to 90 degrees. An angle is mandatory only for longitudinal or
                // horizontal-on-transverse stiffeners, where it sets the stiffener's rotation; for
                // transverse stiffeners the default gives no web offset.
                double AngleStiffener = 90d;
                if (row.IsmAngleStiffenerNull())
                {
                    if (stiffenersAreBeingCalculated &&
                        (stiffeningArrangement == MEnumStiffeningArrangement.LongitudinalOnLongitudinalStructure ||
                        stiffeningArrangement == MEnumStiffeningArrangement.HorizontalOnTransverseStructure))
                        throw new System.Exception("The angle between plate and stiffener is not given.");
                }
                else
                    AngleStiffener = row.mAngleStiffener;
                // Breadth rows are matched on the frame name, with single quotes doubled as
                // DataTable filter syntax requires. Example: the frame name Fr'12 becomes the
                // filter mXPos='Fr''12'. An empty result makes the shell outline a plain box.
                PressCalcDS.BreadthInWaterlineRow[] brows = (PressCalcDS.BreadthInWaterlineRow[])((PressCalcDS)row.Table.DataSet).BreadthInWaterline.Select("mXPos='" + row.mXPos.Replace("'", "''") + "'");

                // Either side's compartment may be missing, but not both; the pair is later set on
                // the plate panel as its compartment override.
                CCompartment csisCompPort = row.IsmComp1OIDNull() ? null : GetCsisCompartmentByOID(row.mComp1OID);
                CCompartment csisCompStbd = row.IsmComp2OIDNull() ? null : GetCsisCompartmentByOID(row.mComp2OID);
                if (csisCompPort == null && csisCompStbd == null)
                    throw new Exception("Please spesify at least one compartment.");

                // Being outside a compartment only adds a warning and the calculation goes on. A
                // newline separates it from any text already present.
                var xpos = Ship.FrameTable.GetPosOfFrameNo(row.mXPos);
                if (Verifications.IsPosOutsideCompartment(xpos, row.mY, row.mZ, csisCompPort) ||
                    Verifications.IsPosOutsideCompartment(xpos, row.mY, row.mZ, csisCompStbd))
                {
                    if (!row.IsmWarningNull() && row.mWarning.Length > 0) row.mWarning += Environment.NewLine;
                    row.mWarning += "Position is outside compartment";
                }

                UsePortCompLoadIfNeeded(csisCompPort);
                UsePortCompLoadIfNeeded(csisCompStbd);

                bool loadScenarioValid = false;
                // A stored 0 keeps the default scenario; any other number is cast to the enum.
                HSLCLoadScenarioEnum selectedLoadScenario = HSLCLoadScenarioEnum.Analysed_125_degAngle;
                if (row.IsmLoadScenarioNull())
                    throw new Exception("Please specify load scenario");

                if (row.mLoadScenario == 0) loadScenarioValid = true;
                else selectedLoadScenario = (HSLCLoadScenarioEnum)row.mLoadScenario;

                // Both edges stay 0, which MakeCrossSectionForCalculation maps to continuous
                // long-side stiffeners on the EPP in a plate-only run.
                int boundCondEdge1 = 0; 
                int boundCondEdge2 = 0;
                string stiffDef = string.Empty;
                if (!row.IsmStiffDefNull())
                    stiffDef = row.mStiffDef;

                // Optional inputs are read as value-and-flag pairs; where a flag stays false,
                // MakeCrossSectionForCalculation leaves the prescriptive object's own value alone.
                // A missing bending span, angle, extent or deck pressure simply becomes 0.
                double bendingSpan = 0; 
                if (!row.IsmSpanBendNull())
                    bendingSpan = row.mSpanBend;

                bool overrideTierNumber = false; 
                var tierFront = 0;
                if (!row.IsmTierNumberNull()) { tierFront = row.mTierNumber; overrideTierNumber = true; }                    

                bool alphaGiven = false; double AlphaTier = 0;
                if (!row.IsmAlphaTierNull()) { alphaGiven = true; AlphaTier = row.mAlphaTier; }

                bool overrideM = false; double mFactor = 0;
                if (!row.IsmBendingMomentFactorMNull()) { overrideM = true; mFactor = row.mBendingMomentFactorM; }

                bool deadriseGiven = false; double Deadrise = 0;
                if (!row.IsmDeadriseNull()) { deadriseGiven = true; Deadrise = row.mDeadrise; }

                double horizontalAngle = 0;
                if (!row.IsmWaterlineAngNull()) horizontalAngle = row.mWaterlineAng;

                double verticalAngle = 0;
                if (!row.IsmFlareAngNull()) verticalAngle = row.mFlareAng;

                double e_extent = 0;
                if (!row.IsmExtent_eNull()) e_extent = row.mExtent_e;

                bool collisionBulkhead = false;
                if (!row.IsmIsCollisionBulkheadNull()) collisionBulkhead = row.mIsCollisionBulkhead;

                // A zero deck pressure means no deck load is added to the model.
                double distributedDeckLoadPressure = row.IsmPdl_sNull() ? 0 : row.mPdl_s;

                MPlate mPlate;
                MStiffener mStiff;
                MTransverseStiffener mTrvStiff;
                // First run: the model carries the plate at its own start point and size. When
                // stiffeners are calculated this model carries a stiffener too, but only mPlate is
                // read from it; stiffener results come from the second model.
                var crossSection = MakeCrossSectionForCalculation(theShip, row.mXPos, row.mXPosMM, brows, csisCompPort, csisCompStbd,
                                                                    centroid, Iy,
                                                                    startPoint, plateBreadthInYZplane, plateLengthInXdirection,
                                                                    row.mSlope, AngleStiffener,
                                                                    (MEnumLevel1)row.mPositionLev1, MEnumLevel2.Undefined,
                                                                    useHullGirderStress, collisionBulkhead,
                                                                    row.mPlateThickness,
                                                                    matPlate,
                                                                    stiffenersAreBeingCalculated,
                                                                    (stiffeningArrangement == MEnumStiffeningArrangement.TransverseOnLongitudinalStructure ||
                                                                                    stiffeningArrangement == MEnumStiffeningArrangement.VerticalOnTransverseStructure),
                                                                    stiffDef, matStiff, true, bendingSpan,
                                                                    boundCondEdge1, boundCondEdge2,
                                                                    useAllLoadScenarios, selectedLoadScenario,
                                                                    overrideTierNumber, tierFront,
                                                                    alphaGiven, AlphaTier,
                                                                    horizontalAngle, verticalAngle, e_extent, distributedDeckLoadPressure,
                                                                    highestDeck,
                                                                    overrideM, deadriseGiven, mFactor, Deadrise,
                                                                    row.IsmMaterialIdForPlateNull() ? -1 : row.mMaterialIdForPlate,
                                                                    row.IsmMaterialIdNull() ? -1 : row.mMaterialId,
                                                                    out mPlate, out mStiff, out mTrvStiff);

                // Plate results are read only when the task reports success; on false the plate
                // result and status columns are not written in this run.
                if (Invoke_PrescriptiveCalculationsTaskModel(ShipHM, crossSection, row.mXPosMM))
                {
                    // Messages the task wrote into the shared error list are copied to Messages
                    // and the log, but they do not stop the results being read.
                    MessageLog messageLog = (MessageLog)_ruleClient.RuleService.TaskExecutionContext["ErrorList"];
                    if (messageLog.Count > 0)
                        ReportErrors(messageLog, "Error during execution of PrescriptiveCalculationsTaskModel:");
                    GetPlateResults(row, mPlate);
                    EvaluatePlateYieldResults(row);
                    EvaluatePlateBucklResults(row);
                }

                // Second run with the same inputs except the start point and the strip size, so
                // the stiffener gets its own load point and spacing. The out parameters are
                // replaced, so mStiff and mTrvStiff now refer to this model.
                if (stiffenersAreBeingCalculated)
                {
                    crossSection = MakeCrossSectionForCalculation(theShip, row.mXPos, row.mXPosMM, brows, csisCompPort, csisCompStbd,
                                                                    centroid, Iy,
                                                                    stiffStartPoint, stiffBreadthInYZplane, stiffLengthInXdirection,
                                                                    row.mSlope, AngleStiffener,
                                                                    (MEnumLevel1)row.mPositionLev1, MEnumLevel2.Undefined,
                                                                    useHullGirderStress, collisionBulkhead,
                                                                    row.mPlateThickness,
                                                                    matPlate,
                                                                    stiffenersAreBeingCalculated,
                                                                    (stiffeningArrangement == MEnumStiffeningArrangement.TransverseOnLongitudinalStructure ||
                                                                    stiffeningArrangement == MEnumStiffeningArrangement.VerticalOnTransverseStructure),
                                                                    stiffDef, matStiff, true, bendingSpan,
                                                                    boundCondEdge1, boundCondEdge2,
                                                                    useAllLoadScenarios, selectedLoadScenario,
                                                                    overrideTierNumber, tierFront,
                                                                    alphaGiven, AlphaTier,
                                                                    horizontalAngle, verticalAngle, e_extent, distributedDeckLoadPressure,
                                                                    highestDeck,
                                                                    overrideM, deadriseGiven, mFactor, Deadrise,
                                                                    row.IsmMaterialIdForPlateNull() ? -1 : row.mMaterialIdForPlate,
                                                                    row.IsmMaterialIdNull() ? -1 : row.mMaterialId,
                                                                    out mPlate, out mStiff, out mTrvStiff);

                    if (Invoke_PrescriptiveCalculationsTaskModel(ShipHM, crossSection, row.mXPosMM))
                    {
                        MessageLog messageLog = (MessageLog)_ruleClient.RuleService.TaskExecutionContext["ErrorList"];
                        if (messageLog.Count > 0)
                            ReportErrors(messageLog, "Error during execution of PrescriptiveCalculationsTaskModel:");
                        // Stiffeners on transverse structure skip buckling results in both
                        // readers; only yielding and slenderness are read for them.
                        bool isTrvStructure = false;
                        if (stiffeningArrangement == MEnumStiffeningArrangement.HorizontalOnTransverseStructure ||
                            stiffeningArrangement == MEnumStiffeningArrangement.VerticalOnTransverseStructure)
                            isTrvStructure = true;
                        // MakeCrossSectionForCalculation sets only one of mStiff and mTrvStiff, so
                        // one of these calls does the work and the other returns at its null
                        // check.
                        GetStiffenerResults(row, mStiff, isTrvStructure);
                        GetTrvStiffenerResults(row, mTrvStiff, isTrvStructure);
                        // Evaluation must follow reading, since it works only on the result
                        // columns just written.
                        EvaluateStiffenerYieldResults(row);
                        EvaluateStiffenerBucklResults(row);
                    }
                }
                // Runs last because it replaces mStatus, which the stiffener readers and
                // SetWorstStiffResult also write; only the four rule status columns decide the
                // final value.
                UpdateOverallStatus(row);
                ret = true;
            }
            catch (Exception ex)
            {
                // The failure text is written into the result columns so the grid shows why the
                // row has no results. The stiffener case column is used for this only outside
                // OBBEBEX_HSLC rules.
                if (!ShipHM.ApplicableRules.IsOBBEBEX_HSLC && stiffenersAreBeingCalculated)
                    row.mGovCaseStiff = ex.Message;
                row.mResPltDesMaxP = ex.Message;
                Log.ErrorFormat("Error in {0} {1}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }

            Log.DebugFormat("{0} ret = {1}", System.Reflection.MethodBase.GetCurrentMethod(), ret);
            return ret;
        }

        /// <summary>
        /// Folds the four rule status texts into mStatus. A null or empty status is skipped, "OK"
        /// turns an undecided result true, and any text starting with "Not OK" in any case makes it
        /// false, after which later columns are not read. Example: plate buckling "OK" and plate
        /// yield "NOT OK" give false, so mStatus becomes "Not OK!"; four empty statuses leave it
        /// empty.
        /// </summary>
        private void UpdateOverallStatus(PressCalcDS.ReqCalcLSMRow row)
        {
            bool? overallStatus = null;

            if (overallStatus != false && !row.IsmRuleStatusBucklPlateNull())
            {
                if (row.mRuleStatusBucklPlate == OK && overallStatus == null)
                    overallStatus = true;
                else if (row.mRuleStatusBucklPlate.StartsWith("Not OK", StringComparison.InvariantCultureIgnoreCase))
                    overallStatus = false;
            }
            if (overallStatus != false && !row.IsmRuleStatusYieldPlateNull())
            {
                if (row.mRuleStatusYieldPlate == OK && overallStatus == null)
                    overallStatus = true;
                else if (row.mRuleStatusYieldPlate.StartsWith("Not OK", StringComparison.InvariantCultureIgnoreCase))
                    overallStatus = false;
            }

            if (overallStatus != false && !row.IsmRuleStatusBucklStiffenerNull())
            {
                if (row.mRuleStatusBucklStiffener == OK && overallStatus == null)
                    overallStatus = true;
                else if (row.mRuleStatusBucklStiffener.StartsWith("Not OK", StringComparison.InvariantCultureIgnoreCase))
                    overallStatus = false;
            }
            if (overallStatus != false && !row.IsmRuleStatusYieldStiffenerNull())
            {
                if (row.mRuleStatusYieldStiffener == OK && overallStatus == null)
                    overallStatus = true;
                else if (row.mRuleStatusYieldStiffener.StartsWith("Not OK", StringComparison.InvariantCultureIgnoreCase))
                    overallStatus = false;
            }

            if (overallStatus != null)
                row.mStatus = overallStatus == true ? OK : NOTOK;
            else
                row.mStatus = string.Empty;
        }

        /// <summary>
        /// The enum is compared as its integer value. Only the seven listed values count as
        /// transverse structure; every other position, including values the enum does not name,
        /// counts as longitudinal.
        /// </summary>
        static bool IsTransverseStructure(MEnumLevel1 mPositionLev1)
        {
            switch ((int)mPositionLev1)
            {
                case 115:
                case 116:
                case 133:
                case 135:
                case 138:
                case 140:
                case 154:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the temporary model: a plate panel with one segment, the plate and an optional
        /// stiffener, and a shell panel from the waterline breadths. It then wraps the model in a
        /// PrCrossSection and applies the tier, load scenario, freeboard and edge settings. It
        /// creates hull girder objects with the given centroid and Iy, and pushes the optional
        /// overrides onto every prescriptive stiffener and the first EPP. The returned section is
        /// what the task script receives.
        /// </summary>
        MCrossSection MakeCrossSectionForCalculation(
            Ship theShip,
            string XPos,
            double xPosInmm,
            PressCalcDS.BreadthInWaterlineRow[] brows,
            CCompartment csisComp1,
            CCompartment csisComp2,
            MPoint centroid, double Iy,
            MPoint startPoint, double breadthInYZplane, double lengthInXdirection, double angle, double anglePlateStiffener,
            MEnumLevel1 level1Position, MEnumLevel2 level2Position,
            double bendingEfficiency, bool isCollisionBulkhead,
            double plateThickness,
            Material materialPlate,
            bool calculateStiffener, bool isTransverseStiffener,
            string stiffDef, Material materialStiff, bool isContinousStiffener, double bendingSpan,
            int boundCondEdge1, int boundCondEdge2,
            bool useAllLoadScenarios, HSLCLoadScenarioEnum selectedLoadScenario,  // useAllLoadScenarios==true indicates the governing will be found among all load scenarios
            bool overrideTierNumber, int tierFront,                 // Use only if overrideTierNumber==true
            bool alphaGiven, double AlphaTier,                      // Use only if alphaGiven==true
            double horizontalAngle, double verticalAngle, double e_extent,
            double distributedDeckLoadPressure, double zPosHighestDeck,
            bool overrideM, bool deadriseGiven, double mFactor, double Deadrise,
                        int materialIdPlate, int materialIdStiff,
            out MPlate mPlate, out MStiffener mStiff, out MTransverseStiffener mTrvStiff)
        {
            // The segment ends a tolerance beyond the plate, while the plate itself ends at the
            // exact breadth. Example: start (2000, 500), angle 0 and breadth 600 give a plate end
            // of (2600, 500), and a segment end TOLERANCE further along the same line.
            var startPointPlate = CalcEndPoint(angle, startPoint, breadthInYZplane + MConst.TOLERANCE);
            var endPointPlate = CalcEndPoint(angle, startPoint, breadthInYZplane);
            var mCrossSection = new MCrossSection();
            mCrossSection.XPos = xPosInmm;
            mCrossSection.IsFromRuleCalculator = true;
            mCrossSection.StdLongSpan = lengthInXdirection;
            mCrossSection.IsSymmetric = false;

            // The code below reaches this panel's prescriptive objects as prPanels[0], so it is
            // added before the shell panel.
            var panelOuter = mCrossSection.AddPanel("temp panel");

            var outerSeg = panelOuter.AddSegment(new MNode(startPoint), new MNode(startPointPlate), 0);
            outerSeg.Level1Position = level1Position;
            outerSeg.Level2Position = level2Position;
            // Plate material data is copied field by field from the ship's material. The steel
            // type is cast by number between the two enum types.
            mPlate = new MPlate(ref panelOuter, ref startPoint, ref endPointPlate, plateThickness);
            mPlate.BendingEfficiency = bendingEfficiency;
            mPlate.Material.SigmaF = materialPlate.Yield;
            mPlate.Material.Name = materialPlate.Name;
            mPlate.Material.TensileStrength = materialPlate.TensileStrength;
            mPlate.Material.RefIdToCMaterials = materialPlate.Id;
            mPlate.Material.MaterialTypeId = (GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType)materialPlate.MaterialType;
            mPlate.SteelType = (GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType)materialPlate.MaterialType;


            // Shell outline in millimetres from the centreline. Without breadth rows it is a box:
            // B 20 m and D 8 m give (0,0), (10000,0), (10000,8000). With rows it runs from (0,0)
            // to the first half-breadth at the baseline, through every half-breadth at its draft,
            // and up to half B at depth D.
            List<MNode> pointsShell = new List<MNode>();
            MPanel panelShell;
            if (brows.Length == 0)
            {
                pointsShell.Add(new MNode(0, 0));
                pointsShell.Add(new MNode((theShip.MainDimensions.B / 2.0d) * 1000, 0));
                pointsShell.Add(new MNode((theShip.MainDimensions.B / 2.0d) * 1000, theShip.MainDimensions.D * 1000));
            }
            else
            {
                pointsShell.Add(new MNode(0, 0));
                pointsShell.Add(new MNode(brows[0].mBreadthMM / 2.0d, 0));
                foreach (var br in brows)
                    pointsShell.Add(new MNode(br.mBreadthMM / 2.0d, br.mDraftMM));
                pointsShell.Add(new MNode((theShip.MainDimensions.B / 2.0d) * 1000, theShip.MainDimensions.D * 1000));
            }

            panelShell = mCrossSection.AddPanel("temp Outer Shell");
            // Only the first, bottom segment gets OuterSideShell; every later shell segment is
            // tagged INNERSIDE.
            var segOuter = panelShell.AddSegment(pointsShell[0], pointsShell[1], 0);
            segOuter.Level1Position = MEnumLevel1.OuterSideShell;
            segOuter.Level2Position = MEnumLevel2.Undefined;

            for (int i = 2; i < pointsShell.Count; i++)
            {
                var startShell = pointsShell[i - 1];
                var endShell = pointsShell[i];
                var segOuterSideShell = panelShell.AddSegment(startShell, endShell, 0);
                segOuterSideShell.Level1Position = MEnumLevel1.INNERSIDE;
                segOuterSideShell.Level2Position = MEnumLevel2.Undefined;
            }

            // A positive pressure adds a deck load over the plate segment, on its left side, with
            // the constant 1000 argument.
            if (distributedDeckLoadPressure > 0)
            {
                var mDeckLoad_A = new MDeckLoad(panelOuter, distributedDeckLoadPressure, 1000, MEnumSegmentSide.MLeft,
                                                outerSeg.StartPoint, outerSeg.EndPoint);
            }

            // When a stiffener is calculated, isTransverseStiffener picks which one of these is
            // set; otherwise both stay null.
            mStiff = null;
            mTrvStiff = null;
            if (calculateStiffener)
            {
                if (!isTransverseStiffener)
                {
                    // The stiffener angle is the plate slope plus the plate-to-stiffener angle,
                    // mirrored for negative Y. Example: slope 20 and angle 90 give 110 on the
                    // positive side and 70 on the negative side.
                    var rotatedAngle = angle + anglePlateStiffener;
                    if (panelOuter.StartNode.Y < 0)
                        rotatedAngle = 180 - rotatedAngle;
                    // Two equal stiffeners are placed, one at the segment start and one at
                    // breadthInYZplane, so the plate strip is bounded on both edges. Only the
                    // first is returned and read for results, and both get lengthInXdirection as
                    // web distance.
                    mStiff = panelOuter.AddStiffener(0.0,
                                                    MEnumDistRef.DISTCURVE,
                                                    "TmpStiff",
                                                    stiffDef,
                                                    rotatedAngle,
                                                    bendingSpan,
                                                    0.0,
                                                    materialStiff.Yield,
                                                    0,
                                                    !isContinousStiffener);
                    if (mStiff == null)
                        throw new System.Exception("Can't create stiffener.");
                    mStiff.WebDist = lengthInXdirection;

                    var MassDiBMSTiff = panelOuter.AddStiffener(breadthInYZplane,
                                                    MEnumDistRef.DISTCURVE,
                                                    "EndStiff1",
                                                    stiffDef,
                                                    rotatedAngle,
                                                    bendingSpan,
                                                    0.0,
                                                    materialStiff.Yield,
                                                    0,
                                                    !isContinousStiffener);
                    MassDiBMSTiff.WebDist = lengthInXdirection;

                    mStiff.Material.SigmaF = materialStiff.Yield;
                    mStiff.Material.Name = materialStiff.Name;
                    mStiff.Material.TensileStrength = materialStiff.TensileStrength;
                    mStiff.Material.RefIdToCMaterials = materialStiff.Id;
                    mStiff.Material.MaterialTypeId = (GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType)materialStiff.MaterialType;

                    MassDiBMSTiff.Material.SigmaF = materialStiff.Yield;
                    MassDiBMSTiff.Material.Name = materialStiff.Name;
                    MassDiBMSTiff.Material.TensileStrength = materialStiff.TensileStrength;
                    MassDiBMSTiff.Material.RefIdToCMaterials = materialStiff.Id;
                    MassDiBMSTiff.Material.MaterialTypeId = (GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType)materialStiff.MaterialType;
                }
                else
                {
                    // The stiffener goes on the left side of the segment for negative Y and on the
                    // right otherwise, matching the mirrored geometry.
                    var stiffSide = panelOuter.StartNode.Y < 0 ? MEnumSegmentSide.MLeft : MEnumSegmentSide.MRight;
                    mTrvStiff = panelOuter.AddTransverseStiffener(0.0,
                                                        MEnumDistRef.DISTCURVE,
                                                        breadthInYZplane,
                                                        MEnumDistRef.DISTCURVE,
                                                        stiffSide,
                                                        MEnumLevel3Element.TSTIF,
                                                        stiffDef,
                                                        lengthInXdirection,
                                                        materialStiff.Yield,
                                                        1.9,
                                                        false);
                    // A non-right angle is stored as its deviation from 90. Example: 80 degrees
                    // between plate and stiffener gives a web offset of 10.
                    if (anglePlateStiffener != 90)
                        mTrvStiff.WebPP = 90 - anglePlateStiffener;
                    if (mTrvStiff == null)
                        throw new System.Exception("Can't create stiffener.");
                    mTrvStiff.Material.SigmaF = materialStiff.Yield;
                    mTrvStiff.Material.Name = materialStiff.Name;
                    mTrvStiff.Material.TensileStrength = materialStiff.TensileStrength;
                    mTrvStiff.Material.RefIdToCMaterials = materialStiff.Id;
                    mTrvStiff.Material.MaterialTypeId = (GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType)materialStiff.MaterialType;
                    mTrvStiff.Span = Math.Max(breadthInYZplane, bendingSpan); // If plate breadth is less than the span, assume continuous transverse stiffener
                    mTrvStiff.SpanBending = bendingSpan;
                }
            }

            // The chosen compartments, either of which may be null, are set as overrides on the
            // plate panel before the prescriptive model is built from it.
            panelOuter.SetCsisCompartmentsOverride(csisComp1, csisComp2);

            // The prescriptive model is created only after all geometry exists. Its messages are
            // only logged by severity, with warnings at debug level, and none of them stop the
            // run.
            var prCrossSection = new PrCrossSection(mCrossSection, ShipHM);
            prCrossSection.CreateCapacityModels();
            var messages = prCrossSection.Messages;
            if (messages.Count > 0)
            {
                foreach (Message message in messages)
                {
                    if (message.Type == GALDALOR.Common.MessageType.Error)
                        Log.ErrorFormat("Error in pr: Description = '{0}', Text = '{1}'", message.Description, message.Text);
                    if (message.Type == GALDALOR.Common.MessageType.Information)
                        Log.InfoFormat("Info from pr: Description = '{0}', Text = '{1}'", message.Description, message.Text);
                    if (message.Type == GALDALOR.Common.MessageType.Warning)
                        Log.DebugFormat("Info from pr: Description = '{0}', Text = '{1}'", message.Description, message.Text);
                }
            }

            // Tier override from the row, applied only when a tier number was given.
            if (overrideTierNumber)
            {
                prCrossSection.TierNumberOverridden = tierFront;
                prCrossSection.IsTierNumberOverridden = true;
            }

            prCrossSection.SetShearFlowToZero = true;

            // Settings are initialised from the section before the load scenario choice is
            // applied; a single scenario is set only when not all scenarios are used.
            PrRuleCalculatorSettings prRuleCalculatorSettings = prCrossSection.InitializeRuleCalculatorSettings();
            prRuleCalculatorSettings.UseAllLoadScenarios = useAllLoadScenarios;
            if (!useAllLoadScenarios)
            {
                prRuleCalculatorSettings.SelectedHSLCLoadScenario = selectedLoadScenario;
            }

            // The hull is marked as extending above the freeboard deck when the plate's higher end
            // lies above Dll in millimetres. Example: Dll 6 m with plate ends at Z 5800 and 6300
            // gives 6300 > 6000, so the override is set. A Dll at or below tolerance disables the
            // test.
            if (Math.Max(startPoint.Z, endPointPlate.Z) > theShip.MainDimensions.Dll * 1000 + MConst.TOLERANCE && theShip.MainDimensions.Dll > MConst.TOLERANCE)
            {
                prRuleCalculatorSettings.IsHullExtendedAboveFreeboardDeck_IsOverridden = true;
                prRuleCalculatorSettings.IsHullExtendedAboveFreeboardDeck_Overridden = true;
            }

            // Edge conditions are set only in a plate-only run, and only when the first plate has
            // an EPP. Codes 0 and 1 give continuous, 2 gives sniped, and any other code leaves the
            // EPP's own setting.
            if (!calculateStiffener && prCrossSection.prPanels[0].prPlates.Count > 0 && prCrossSection.prPanels[0].prPlates[0].EPPs.Count > 0)
            {
                var epp = prCrossSection.prPanels[0].prPlates[0].EPPs[0];
                if (boundCondEdge1 == 0 || boundCondEdge1 == 1)
                    epp.SetLongSideStiffener1Type(StiffenerTypeEnum.Continuous);
                else
                    if (boundCondEdge1 == 2)
                    epp.SetLongSideStiffener1Type(StiffenerTypeEnum.Sniped);

                if (boundCondEdge2 == 0 || boundCondEdge2 == 1)
                    epp.SetLongSideStiffener2Type(StiffenerTypeEnum.Continuous);
                else
                    if (boundCondEdge2 == 2)
                    epp.SetLongSideStiffener2Type(StiffenerTypeEnum.Sniped);
            }
            // Hull girder objects are generated first, then their centroid and Iy are replaced
            // with the values Execute computed, so the small model's own section properties are
            // not used.
            var crTask = new CreateHgObjects_Generator();
            crTask.RunCreateHgObjects(mCrossSection, null, ShipHM);

            var hgcs = mCrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            hgcs.Centroid = centroid;
            hgcs.Iy = Iy;

            // Transverse stiffeners carry a list of load points, and each point gets the angles
            // and extent. The optional overrides are then set on the stiffener when their flags
            // are true.
            foreach (var prStf in prCrossSection.prPanels[0].AllPrTransverseStiffeners)
                if (prStf != null)
                {
                    prStf.IsCollisionBulkhead = isCollisionBulkhead;
                    foreach (var lcp in prStf.LCPList)
                    {
                        lcp.AngleHorizontalPlane = horizontalAngle;
                        lcp.AngleBowImpact = verticalAngle;
                        lcp.E_extent = e_extent;
                    }
                    if (overrideM)
                    {
                        prStf.IsFbdgOverridden = true;
                        prStf.FbdgOverridden = mFactor;
                    }

                    if (deadriseGiven)
                    {
                        prStf.IsDeadriseGiven = true;
                        prStf.Deadrise = Deadrise;
                    }

                    if (alphaGiven)
                    {
                        prStf.IsAlphaGiven = true;
                        prStf.AlphaTier = AlphaTier;
                    }
                }

            // Longitudinal stiffeners have a single load point and receive the same settings.
            foreach (var prStf in prCrossSection.prPanels[0].AllPrStiffeners)
                if (prStf != null)
                {
                    prStf.LCP.AngleHorizontalPlane = horizontalAngle;
                    prStf.LCP.AngleBowImpact = verticalAngle;
                    prStf.LCP.E_extent = e_extent;
                    prStf.IsCollisionBulkhead = isCollisionBulkhead;
                    if (overrideM)
                    {
                        prStf.IsFbdgOverridden = true;
                        prStf.FbdgOverridden = mFactor;
                    }

                    if (deadriseGiven)
                    {
                        prStf.IsDeadriseGiven = true;
                        prStf.Deadrise = Deadrise;
                    }

                    if (alphaGiven)
                    {
                        prStf.IsAlphaGiven = true;
                        prStf.AlphaTier = AlphaTier;
                    }
                }

            // Only the first EPP of the first plate gets the angles, extent, collision flag and
            // optional deadrise and alpha; the bending moment factor is not set on it.
            if (prCrossSection.prPanels[0].AllPrPlates.Count > 0 && prCrossSection.prPanels[0].AllPrPlates[0].EPPs.Count > 0)
            {
                var prEpp = prCrossSection.prPanels[0].AllPrPlates[0].EPPs[0];
                if (prEpp != null)
                {
                    prEpp.LCP.AngleHorizontalPlane = horizontalAngle;
                    prEpp.LCP.AngleBowImpact = verticalAngle;
                    prEpp.LCP.E_extent = e_extent;
                    prEpp.IsCollisionBulkhead = isCollisionBulkhead;
                    prCrossSection.prPanels[0].AllPrPlates[0].IsCollisionBulkhead = isCollisionBulkhead;

                    if (deadriseGiven)
                    {
                        prEpp.IsDeadriseGiven = true;
                        prEpp.Deadrise = Deadrise;
                    }

                    if (alphaGiven)
                    {
                        prEpp.IsAlphaGiven = true;
                        prEpp.AlphaTier = AlphaTier;
                    }
                }
            }

            return mCrossSection;
        }

        /// <summary>
        /// Steps breadth along the given angle in degrees, measured from the Y axis; for negative Y
        /// the Y step is mirrored. Rounding each step to 10 decimals removes trigonometric noise.
        /// Example: angle 90, start (1000, 500) and breadth 400 give (1000, 900), since 400 times
        /// cos 90 rounds to 0; angle 0 from (-1000, 500) gives (-1400, 500).
        /// </summary>
        public static MPoint CalcEndPoint(double angle, MPoint startPoint, double breadth)
        {
            var angleInRadians = angle / 180.0 * Math.PI;
            MPoint endPoint;
            if (startPoint.Y >= 0)
            {
                endPoint = new MPoint(startPoint.Y + Math.Round(breadth * Math.Cos(angleInRadians), 10),
                                       startPoint.Z + Math.Round(breadth * Math.Sin(angleInRadians), 10));
            }
            else
            {
                // Aft of symmetry
                endPoint = new MPoint(startPoint.Y - Math.Round(breadth * Math.Cos(angleInRadians), 10),
                                       startPoint.Z + Math.Round(breadth * Math.Sin(angleInRadians), 10));
            }
            return endPoint;
        }
        /// <summary>
        /// Same calculation for a WPF Point, whose X and Y play the roles of Y and Z; X at exactly
        /// 0 counts as the positive side, as in CalcEndPoint.
        /// </summary>
        public static Point CalcEndPoint2(double angle, Point startPoint, double breadth)
        {
            var angleInRadians = angle / 180.0 * Math.PI;
            Point endPoint;
            if (startPoint.X >= 0)
            {
                endPoint = new Point(startPoint.X + Math.Round(breadth * Math.Cos(angleInRadians), 10),
                                       startPoint.Y + Math.Round(breadth * Math.Sin(angleInRadians), 10));
            }
            else
            {
                // Aft of symmetry
                endPoint = new Point(startPoint.X - Math.Round(breadth * Math.Cos(angleInRadians), 10),
                                       startPoint.Y + Math.Round(breadth * Math.Sin(angleInRadians), 10));
            }
            return endPoint;
        }

        /// <summary>
        /// True when any of the three section property columns is null.
        /// </summary>
        private bool IsCrossSectionDataMissing(PressCalcDS.ReqCalcLSMRow row)
        {
            return row.IsmCsCentroidYNull() || row.IsmCsCentroidZNull() || row.IsmCsIyNull();
        }

        /// <summary>
        /// Fills the plate result columns. The governing required net thickness starts at 0 and is
        /// raised in turn by the rounded yield, minimum and buckling thicknesses, each only if
        /// larger. Example: yield 9.5, minimum 10 and buckling 8 give mt_req_net 10, while mGovCase
        /// keeps the yield case, because only yield and buckling set it.
        /// </summary>
        private void GetPlateResults(PressCalcDS.ReqCalcLSMRow row, MPlate plate)
        {
            DataTable table;
            // The plate table for a row is reused and emptied on later runs, so a detail view
            // holding it sees the new rows.
            if (_tablePlateDict.ContainsKey(row))
            {
                table = _tablePlateDict[row];
                table.Clear();
            }
            else
            {
                table = new System.Data.DataTable("PlateYieldingResults");
                _tablePlateDict.Add(row, table);
            }

            PrPlate prPlate = (PrPlate)plate.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc);
            MessageLog prMessages = prPlate.prPanel.prCrossSection.Messages;

            // Without an EPP only mGovCase is set; all other plate results keep their previous
            // values.
            if (prPlate.EPPs.Count == 0)
            {
                row.mGovCase = "Check plate input.";
                return;
            }
            var prEpp = prPlate.EPPs[0];
            // X holds the governing thickness so far and Y the transverse coordinate shown in the
            // load point text, starting at the EPP's load point.
            Point govSx = new Point(0, prEpp.LCP.Position.Y);
            double pressure = 0;

            // Cleared first so that a run without yield results leaves it null and skips the yield
            // summary below.
            row.Setmt_yieldNull();
            List<object> yr = prEpp.YieldingResults;
            if (yr != null && yr.Count > 0)
            {
                MakeDataTableOfResultInterface(table, yr);

                double t_yield = -1.0;
                DataRow r_yield = null;
                foreach (DataRow r in table.Select())
                {
                    double t_min = (double)r["t_min"];
                    double t_act = (double)r["t_act"];
                    string loadScenario = (string)r["loadScenario"];
                    string loadingCondition = (string)r["loadingCondition"];
                    string loadCase = (string)r["loadCase"];
                    string SagHogCreHol = (string)r["SagHogCreHol"];
                    // Rows with load case "-" are kept out of the per-case result store but still
                    // compete for the governing thickness.
                    if (loadCase != "-")
                    {
                        HSLCLoadScenarioEnum hscarioId_Total = (HSLCLoadScenarioEnum)Enum.Parse(typeof(HSLCLoadScenarioEnum), loadScenario);
                        HSLCLoadCaseEnum hscaseId = (HSLCLoadCaseEnum)Enum.Parse(typeof(HSLCLoadCaseEnum), loadCase);
                        row.AddHSLCResultIfAbsIsGreater(loadingCondition, hscaseId, (int)hscarioId_Total, SagHogCreHol,
                            ResultTypes.t_req_net, t_min);
                        row.AddHSLCResultIfAbsIsGreater(loadingCondition, hscaseId, (int)hscarioId_Total, SagHogCreHol,
                            ResultTypes.t_act_net, t_act);
                    }
                    // Strictly greater, so among equal thicknesses the first row wins; t_yield
                    // starts at -1, so a result of 0 is still picked.
                    if (t_min > t_yield)
                    {
                        r_yield = r;
                        t_yield = t_min;
                    }
                }
                if (r_yield != null)
                {
                    row.mt_act_net = (double)r_yield["t_act"];
                    row.mt_yield = RoundToHalfMm((double)r_yield["t_min"]);
                    if (row.mt_yield > govSx.X)
                    {
                        row.mt_req_net = row.mt_yield;
                        govSx.X = row.mt_yield;
                        row.mGovCase = r_yield["loadScenario"].ToString() + "," + r_yield["loadingCondition"].ToString();
                        pressure = (double)r_yield["P"];
                        govSx.Y = (double)r_yield["y_l"];
                    }
                }
                // r_yield is not null here, because in this run mt_yield is set only from it.
                if (!row.Ismt_yieldNull() && row.mt_yield > 1E-6)
                {
                    row.mResPltTYieldGr = row.mt_yield;
                    row.mResPltDesPr = pressure;
                    row.mResPltDesMaxP = r_yield["loadScenario"].ToString() + "," + r_yield["loadingCondition"].ToString();
                }

                // The load point text is the x position, the governing y and the EPP's z, each to
                // whole units with invariant formatting, for example (12500, 3000, 800).
                if (prPlate.EPPs.Count > 1)
                    row.mLcpPlate = "More than one EPP on the plate!";
                else
                {
                    row.mLcpPlate = string.Format(
                        "({0}, {1}, {2})",
                        prEpp.prPanel.prCrossSection.CrossSection.XPos.ToString("F0", CultureInfo.InvariantCulture),
                        govSx.Y.ToString("F0", CultureInfo.InvariantCulture),
                        prEpp.LCP.Position.Z.ToString("F0", CultureInfo.InvariantCulture)
                        );
                }
            }
            // The minimum thickness table is built fresh each run and not cached, unlike the yield
            // table.
            row.Setmt_minNull();
            var tableMinThk = new System.Data.DataTable("PlateMinThickResults");
            var pmr = prEpp.prPlate.MinThicknessResults;
            if (pmr != null && pmr.Count > 0)
            {
                MakeDataTableOfResultInterface(tableMinThk, pmr);

                // Takes the largest t_min over all rows; -1 marks no result, so a t_min of 0 still
                // counts.
                double t_min = -1.0;
                foreach (DataRow r in tableMinThk.Select())
                {
                    double fullLengthMinThk = (double)r["t_min"];
                    if (fullLengthMinThk > t_min)
                    {
                        t_min = fullLengthMinThk;
                    }
                }
                if (t_min >= 0)
                {
                    row.mt_min = RoundToHalfMm(t_min);
                    if (row.mt_min > govSx.X)
                        row.mt_req_net = govSx.X = row.mt_min;
                }
                if (!row.Ismt_minNull() && row.mt_min > 1E-6)
                {
                    row.mResPltTMinGr = row.mt_min;
                }
            }

            // The largest buckling thickness and the largest utilisation ratio are tracked
            // separately and may come from different rows. Example: eta_act 0.8 with eta_all 1.0
            // gives 0.8, and a later row with 0.9 and 1.0 replaces it.
            var buckTable = new System.Data.DataTable("PlateBucklingResults");
            List<object> br = prEpp.BucklingResults;
            if (br != null && br.Count > 0)
            {
                MakeDataTableOfResultInterface(buckTable, br);

                double t_buckl = -1.0;
                DataRow r_t_buckl = null;

                double eta_net = -1.0;
                DataRow r_eta_net = null;
                foreach (DataRow r in buckTable.Select())
                {
                    double t_buc = (double)r["t_buc"];
                    double eta_net2 = (double)r["eta_act"] / (double)r["eta_all"];
                    if (t_buc > t_buckl)
                    {
                        r_t_buckl = r;
                        t_buckl = t_buc;
                    }
                    if (eta_net2 > eta_net)
                    {
                        eta_net = eta_net2;
                        r_eta_net = r;
                    }
                }
                row.mt_buckl = RoundToHalfMm(t_buckl);
                if (r_t_buckl != null && row.mt_buckl > govSx.X)
                {
                    row.mt_req_net = row.mt_buckl;
                    govSx.X = row.mt_buckl;
                    row.mGovCase = "Buckling, " + r_t_buckl["loadScenario"].ToString() + "," + r_t_buckl["loadingCondition"].ToString();
                }
                if (row.mt_buckl > 1E-6)
                {
                    row.mResPltTBucklGr = row.mt_buckl;
                }
                // The ratio is stored only when above 1E-8, together with the scenario and
                // condition of its own row.
                if (eta_net > 1E-8)
                {
                    row.mResPltNPlt = r_eta_net["loadScenario"].ToString() + "," + r_eta_net["loadingCondition"].ToString();
                    row.mResDesPltNPlt = eta_net;
                }
            }
        }

        /// <summary>
        /// Returns the column value when it is already of type T; DBNull or another type gives
        /// default(T) and a warning. Example: a DBNull SagHogCreHol column gives a null string.
        /// </summary>
        private static T ValueOrDefault<T>(DataRow row, string valueName)
        {
            if (row[valueName] is T)
                return (T)row[valueName];
            Log.WarnFormat("Value of {0} is undefined.", valueName);
            return default(T);
        }

        /// <summary>
        /// Reads longitudinal stiffener results: the governing section modulus row and, for
        /// aluminium at some positions under slamming or bow impact scenarios, the governing shear
        /// area row, then buckling and slenderness. It writes mStatus several times;
        /// UpdateOverallStatus replaces it later.
        /// </summary>
        private void GetStiffenerResults(PressCalcDS.ReqCalcLSMRow row, MStiffener stiff, bool isTrvStructure)
        {
            if (stiff == null)
                return;

            stiff.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc);

            DataTable table;
            // Unlike the plate table, a new stiffener table replaces any cached one, so a detail
            // view holding the old table keeps the previous rows.
            if (_tableStiffDict.ContainsKey(row))
                _tableStiffDict.Remove(row);

            table = new System.Data.DataTable("StiffenerYieldingResults");
            _tableStiffDict.Add(row, table);

            PrStiffener prStiffener = (PrStiffener)stiff.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc);
            // X starts at the section's x position and Y at the stiffener's load point.
            Point govSx = new Point(prStiffener.prPanel.prCrossSection.CrossSection.XPos, prStiffener.LCP.Position.Y);
            MessageLog prMessages = prStiffener.prPanel.prCrossSection.Messages;
            // Task messages are only logged here; they do not stop the reading.
            if (prMessages.Count > 0)
            {
                Log.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), prMessages.GetLatestMessage());
            }
            List<object> yr = prStiffener.YieldingResults;
            if (yr != null && yr.Count > 0)
            {
                MakeDataTableOfResultInterface(table, yr);
                double A_req_max = -1.0;
                DataRow A_req_max_row = null;
                double Z_req_max = -1.0;
                DataRow Z_req_max_row = null;
                foreach (DataRow r in table.Select())
                {
                    double A_req = (double)r["A_req"];
                    double Z_min = (double)r["Z_min"];
                    string loadScenario = (string)r["loadScenario"];
                    string loadingCondition = (string)r["loadingCondition"];
                    string loadCase = (string)r["loadCase"];
                    string SagHogCreHol = ValueOrDefault<string>(r, "SagHogCreHol");
                    HSLCLoadScenarioEnum hscarioId_Total = (HSLCLoadScenarioEnum)Enum.Parse(typeof(HSLCLoadScenarioEnum), loadScenario);
                    if (loadCase != "-")
                    {
                        HSLCLoadCaseEnum hscaseId = (HSLCLoadCaseEnum)Enum.Parse(typeof(HSLCLoadCaseEnum), loadCase);
                        row.AddHSLCResultIfAbsIsGreater(loadingCondition, hscaseId, (int)hscarioId_Total, SagHogCreHol,
                            ResultTypes.Z_req_net, Z_min);
                    }

                    // Shear area is tracked only for aluminium at the three listed positions and
                    // only for the four slamming and impact scenarios; the else belongs to the
                    // inner if. In any other case A_req_max_row stays null and SetWorstStiffResult
                    // skips the shear area columns.
                    if (prStiffener.MaterialLib.IsAluminium && (row.mPositionLev1 == (int)MEnumLevel1.OuterCentreWT ||
                        row.mPositionLev1 == (int)MEnumLevel1.OuterSideShell ||
                        row.mPositionLev1 == (int)MEnumLevel1.InnerHull))
                        if (loadScenario == "BottomSlamming_I" || loadScenario == "PitchSlamming_I" || loadScenario == "WetDeckSlamming_I" || loadScenario == "BowImpact_I")
                        {
                            if (A_req > A_req_max)
                            {
                                A_req_max_row = r;
                                A_req_max = A_req;
                                govSx.Y = prStiffener.LCP.Position.Y;
                            }
                        }
                        else
                            A_req = 0;
                    if (Z_min > Z_req_max)
                    {
                        Z_req_max_row = r;
                        Z_req_max = Z_min;
                        govSx.Y = govSx.Y = prStiffener.LCP.Position.Y;
                    }
                }
                // SetWorstStiffResult resets mStatus to OK before judging, so it must run before
                // the slenderness checks below, which can still downgrade it.
                SetWorstStiffResult(row, Z_req_max_row, A_req_max_row);
            }

            // Longitudinal stiffeners have one load point, so the text holds a single triple.
            row.mLcpStiffener = string.Format(
                        "({0}, {1}, {2})",
                        prStiffener.prPanel.prCrossSection.CrossSection.XPos.ToString("F0", CultureInfo.InvariantCulture),
                        govSx.Y.ToString("F0", CultureInfo.InvariantCulture),
                        prStiffener.LCP.Position.Z.ToString("F0", CultureInfo.InvariantCulture)
                        );

            // Cleared first so that a transverse structure or an empty buckling list leaves them
            // null.
            row.Setmn_bucl_actNull();
            row.Setmn_buclNull();
            {
                System.Data.DataTable tableBuckResults = new System.Data.DataTable("StiffBucklingResults");
                List<object> bResults = prStiffener.BucklingResults;
                if (bResults != null && bResults.Count > 0 && !isTrvStructure)
                {
                    MakeDataTableOfResultInterface(tableBuckResults, bResults);
                    double eta_actt = -1.0;
                    double eta_null = -1.0;
                    string govCase = string.Empty;
                    string SagHogCreHol = string.Empty;
                    foreach (DataRow r in tableBuckResults.Select())
                    {
                        double eta_lateral_act = (double)r["eta_lateral_act"];
                        double eta_lateral_all = (double)r["eta_lateral_all"];
                        // A zero allowable gives a ratio of 0, so that mode cannot govern.
                        double eta_lateral_rel = eta_lateral_all == 0 ? 0 : eta_lateral_act / eta_lateral_all;

                        double eta_flange_act = (double)r["eta_flange_act"];
                        double eta_flange_all = (double)r["eta_flange_all"];
                        double eta_flange_rel = eta_flange_all == 0 ? 0 : eta_flange_act / eta_flange_all;

                        double eta_web_act = (double)r["eta_web_act"];
                        double eta_web_all = (double)r["eta_web_all"];
                        double eta_web_rel = eta_web_all == 0 ? 0 : eta_web_act / eta_web_all;

                        double eta_tors_act = (double)r["eta_torsional_act"];
                        double eta_tors_all = (double)r["eta_torsional_all"];
                        double eta_tors_rel = eta_tors_all == 0 ? 0 : eta_tors_act / eta_tors_all;

                        Dictionary<string, double> relValues = new Dictionary<string, double>
                        {
                            { "eta_lateral_rel", eta_lateral_rel },
                            { "eta_web_rel", eta_web_rel },
                            { "eta_flange_rel", eta_flange_rel },
                            { "eta_torsional_rel", eta_tors_rel },
                        };
                        Dictionary<string, double> absValues = new Dictionary<string, double>
                        {
                            { "eta_lateral_act", eta_lateral_act },
                            { "eta_web_act", eta_web_act },
                            { "eta_flange_act", eta_flange_act },
                            { "eta_torsional_act", eta_tors_act }
                        };
                        // The row's utilisation is the largest of the four ratios, while eta_null2
                        // is the largest of the four actual values, possibly from another mode.
                        // Example: ratios 0.6, 0.9, 0.4 and 0.2 give 0.9.
                        double eta_act2 = relValues.Values.Max();
                        double eta_null2 = absValues.Values.Max();

                        // Each row with a ratio above 1E-8 writes the column, so it ends holding
                        // the value from the last such row.
                        if (eta_lateral_rel > 1E-8) row.mResStfBucklLatCap = eta_lateral_rel;
                        if (eta_web_rel > 1E-8) row.mResStfBucklWebCap = eta_web_rel;
                        if (eta_flange_rel > 1E-8) row.mResStfBucklFlCap = eta_flange_rel;
                        if (eta_tors_rel > 1E-8) row.mResStfBucklTorCap = eta_tors_rel;

                        if (eta_act2 > eta_actt)
                        {
                            eta_actt = eta_act2;
                            eta_null = eta_null2;
                            govCase = r["loadScenario"].ToString() + "," + r["loadingCondition"].ToString();
                        }
                    }
                    if (eta_actt > 1E-10)
                        row.mResStfDesUtlzFac = govCase;
                    // Both columns come from the governing row; a utilisation above 1 turns an OK
                    // status into NOTOK and names the buckling case.
                    if (eta_null >= 0)
                    {
                        row.mn_bucl = eta_actt;
                        row.mn_bucl_act = eta_null;
                        if (row.mn_bucl > 1)
                        {
                            if (row.mStatus == OK)
                            {
                                row.mStatus = NOTOK;
                                row.mGovCaseStiff = "Buckling " + govCase;
                            }
                        }
                    }
                }
                // Slenderness columns are cleared first, so a missing result list leaves them
                // null.
                row.Setmtw_slendNull();
                row.Setmtf_slendNull();
                row.Setmtf_slend_actNull();
                row.Setmbf_slendNull();
                row.Setmbf_slend_actNull();
                {
                    System.Data.DataTable tableSlendernessResults = new System.Data.DataTable("StiffSlendernessResults");
                    List<object> slendernessResults = prStiffener.SlendernessResults;
                    if (slendernessResults != null && slendernessResults.Count > 0)
                    {
                        MakeDataTableOfResultInterface(tableSlendernessResults, slendernessResults);
                        // Each row overwrites the columns, so the values of the last row are kept.
                        foreach (DataRow r in tableSlendernessResults.Select())
                        {
                            row.mtw_slend = RoundToHalfMm((double)r["tw_req"]);
                            double tw_act = (double)r["tw_act"];
                            row.mtf_slend = RoundToHalfMm((double)r["tf_req"]);
                            row.mtf_slend_act = (double)r["tf_act"];
                            row.mbf_slend = RoundToHalfMm((double)r["bf_out"]);
                            row.mbf_slend_act = (double)r["bf_act"];
                            // A null actual web thickness is set to 0; a mismatch with the task's
                            // tw_act is only logged.
                            if (row.Ismtw_act_netNull()) row.mtw_act_net = 0;
                            if (!row.Ismtw_act_netNull() && row.mtw_act_net != tw_act)
                            {
                                Log.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), prMessages.GetLatestMessage());
                            }
                        }
                        if (row.mtw_slend > 1E-6)
                        {
                            row.mResStfTwSlendGr = row.mtw_slend;
                        }
                        if (row.mbf_slend > 1E-6)
                            row.mResStfBf = row.mbf_slend;
                        if (row.mtf_slend > 1E-6)
                        {
                            row.mResStfTfSlendGr = row.mtf_slend;
                        }
                    }
                    // A null status is taken as OK. The three checks that follow stop at the first
                    // failure.
                    if (row.IsmStatusNull())
                        row.mStatus = OK;
                    if (row.mStatus == OK)
                    {
                        // The actual net web thickness must reach the rounded slenderness
                        // requirement.
                        if (row.mtw_act_net < row.mtw_slend)
                        {
                            row.mStatus = NOTOK;
                            return;
                        }
                        if (!row.Ismtf_slend_actNull() && !row.Ismtf_slend_actNull() && row.mtf_slend > row.mtf_slend_act)
                        {
                            row.mStatus = NOTOK;
                            return;
                        }
                        if (!row.Ismbf_slend_actNull() && !row.Ismbf_slend_actNull() && row.mbf_slend > row.mbf_slend_act)
                        {
                            row.mStatus = NOTOK;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads transverse stiffener results like GetStiffenerResults, but its table is reused,
        /// every load point is listed in the text, and buckling is judged by moment of inertia
        /// instead of utilisation ratios.
        /// </summary>
        private void GetTrvStiffenerResults(PressCalcDS.ReqCalcLSMRow row, MTransverseStiffener stiff, bool isTrvStructure)
        {
            if (stiff == null)
                return;

            DataTable table;
            // An existing table is cleared and refilled, so a detail view holding it sees the new
            // rows.
            if (_tableStiffDict.ContainsKey(row))
            {
                table = _tableStiffDict[row];
                table.Clear();
            }
            else
            {
                table = new System.Data.DataTable("StiffenerYieldingResults");
                _tableStiffDict.Add(row, table);
            }

            PrTransverseStiffener prStiffener = (PrTransverseStiffener)stiff.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc);
            Point govSx = new Point(prStiffener.prPanel.prCrossSection.CrossSection.XPos, prStiffener.LCP.Position.Y);
            List<object> yr = prStiffener.YieldingResults;
            if (yr != null && yr.Count > 0)
            {
                MakeDataTableOfResultInterface(table, yr);
                double A_req_max = -1.0;
                DataRow A_req_max_row = null;
                double Z_req_max = -1.0;
                DataRow Z_req_max_row = null;
                foreach (DataRow r in table.Select())
                {
                    double A_req = (double)r["A_req"];
                    double A_act = (double)r["A_act"];
                    double Z_min = (double)r["Z_min"];
                    double Z_act = (double)r["Z_act"];
                    string loadScenario = (string)r["loadScenario"];
                    string loadingCondition = (string)r["loadingCondition"];
                    string loadCase = (string)r["loadCase"];
                    string SagHogCreHol = r["SagHogCreHol"] as string;
                    HSLCLoadScenarioEnum hscarioId_Total = (HSLCLoadScenarioEnum)Enum.Parse(typeof(HSLCLoadScenarioEnum), loadScenario);
                    if (loadCase != "-")
                    {
                        HSLCLoadCaseEnum hscaseId = (HSLCLoadCaseEnum)Enum.Parse(typeof(HSLCLoadCaseEnum), loadCase);
                        row.AddHSLCResultIfAbsIsGreater(loadingCondition, hscaseId, (int)hscarioId_Total, SagHogCreHol,
                            ResultTypes.Z_req_net, Z_min);
                    }

                    if (prStiffener.MaterialLib.IsAluminium && (row.mPositionLev1 == (int)MEnumLevel1.OuterCentreWT ||
                        row.mPositionLev1 == (int)MEnumLevel1.OuterSideShell ||
                        row.mPositionLev1 == (int)MEnumLevel1.InnerHull))
                        if (loadScenario == "BottomSlamming_I" || loadScenario == "PitchSlamming_I" || loadScenario == "WetDeckSlamming_I" || loadScenario == "BowImpact_I")
                        {
                            if (A_req > A_req_max)
                            {
                                A_req_max_row = r;
                                A_req_max = A_req;
                                govSx.Y = prStiffener.LCP.Position.Y;
                            }
                        }
                        else
                            A_req = 0;
                    if (Z_min > Z_req_max)
                    {
                        Z_req_max_row = r;
                        Z_req_max = Z_min;
                        govSx.Y = prStiffener.LCP.Position.Y;
                    }
                }
                SetWorstStiffResult(row, Z_req_max_row, A_req_max_row);
            }

            row.mLcpStiffener = "";
            string lcpStr = "";
            // One triple per load point, all with the same governing y. Example: two points at z
            // 1000 and 2500 give "(12500,3000, 1000) (12500,3000, 2500)" once the leading space is
            // trimmed.
            foreach (var lcp in prStiffener.LCPList)
                lcpStr += string.Format(" ({0},{1}, {2})",
                    prStiffener.prPanel.prCrossSection.CrossSection.XPos.ToString("F0", CultureInfo.InvariantCulture),
                    govSx.Y.ToString("F0", CultureInfo.InvariantCulture),
                    lcp.Position.Z.ToString("F0", CultureInfo.InvariantCulture)
                    );
            row.mLcpStiffener = lcpStr.Trim();

            {
                System.Data.DataTable tableBuckResults = new System.Data.DataTable("StiffBucklingResults");
                List<object> bResults = prStiffener.BucklingResults;
                // Buckling is judged by inertia: the required value is the largest over all rows,
                // while mIact keeps the last row's value. A required inertia above the actual one
                // sets NOTOK whatever the current status is.
                if (bResults != null && bResults.Count > 0 && !isTrvStructure)
                {
                    MakeDataTableOfResultInterface(tableBuckResults, bResults);
                    double I_max = 0;
                    string govCase = string.Empty;
                    foreach (DataRow r in tableBuckResults.Select())
                    {
                        row.mIact = (double)r["I_act"];
                        row.mIreq = (double)r["I_req"];
                        if (row.mIreq > I_max)
                        {
                            I_max = row.mIreq;
                            govCase = r["loadScenario"].ToString() + "," + r["loadingCondition"].ToString();
                        }
                    }
                    if (I_max > 1E-6)
                        row.mResStfDesUtlzFac = govCase;
                    if (row.mIact > 1E-6)
                    {
                        row.mResStfBucklIreq = I_max;
                        row.mResStfBucklIact = row.mIact;
                        if (I_max > row.mIact)
                        {
                            row.mStatus = NOTOK;
                            row.mGovCaseStiff = "Buckling " + govCase;
                        }
                    }
                }

                {
                    // Same slenderness reading as for longitudinal stiffeners, except that the web
                    // thickness is not checked.
                    System.Data.DataTable tableSlendernessResults = new System.Data.DataTable("StiffSlendernessResults");
                    List<object> slendResults = prStiffener.SlendernessResults;
                    if (slendResults != null && slendResults.Count > 0)
                    {
                        MakeDataTableOfResultInterface(tableSlendernessResults, slendResults);
                        foreach (DataRow r in tableSlendernessResults.Select())
                        {
                            row.mtw_slend = RoundToHalfMm((double)r["tw_req"]);
                            double tw_act = (double)r["tw_act"];
                            row.mtf_slend = RoundToHalfMm((double)r["tf_req"]);
                            row.mtf_slend_act = (double)r["tf_act"];
                            row.mbf_slend = RoundToHalfMm((double)r["bf_out"]);
                            row.mbf_slend_act = (double)r["bf_act"];
                        }
                        if (row.mtw_slend > 1E-6)
                        {
                            row.mResStfTwSlendGr = row.mtw_slend;
                        }
                        if (row.mbf_slend > 1E-6)
                            row.mResStfBf = row.mbf_slend;
                        if (row.mtf_slend > 1E-6)
                        {
                            row.mResStfTfSlendGr = row.mtf_slend;
                        }
                    }
                    // A null status counts as OK; the flange thickness and flange width checks
                    // stop at the first failure.
                    if (row.IsmStatusNull())
                        row.mStatus = OK;
                    if (row.mStatus == OK)
                    {
                        if (!row.Ismtf_slend_actNull() && !row.Ismtf_slend_actNull() && row.mtf_slend > row.mtf_slend_act)
                        {
                            row.mStatus = NOTOK;
                            return;
                        }
                        if (!row.Ismbf_slend_actNull() && !row.Ismbf_slend_actNull() && row.mbf_slend > row.mbf_slend_act)
                        {
                            row.mStatus = NOTOK;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Z is judged first and A second, and A's case overwrites Z's governing case. Without a
        /// governing Z or A row, all Z and A values are cleared and the status becomes empty.
        /// </summary>
        private void SetWorstStiffResult(PressCalcDS.ReqCalcLSMRow row, DataRow max_Z_req_row, DataRow max_A_req_row)
        {
            // Reset on every call, so any status from an earlier run is dropped before Z and A are
            // judged.
            row.mStatus = OK;
            if (max_Z_req_row != null)
            {
                row.mZact_net = (double)max_Z_req_row["Z_act"];
                row.mZreq_net = (double)max_Z_req_row["Z_min"];
                row.mGovCaseStiff = max_Z_req_row["loadScenario"].ToString() + "," + max_Z_req_row["loadingCondition"].ToString();
                if (row.mZact_net < row.mZreq_net)
                {
                    row.mStatus = NOTOK;
                }

                // The actual value is always copied; the required value, design pressure and case
                // are copied only when the requirement exceeds 1E-7.
                row.mResStfYieldNetOff = row.mZact_net;
                if(row.mZreq_net > 1E-7)
                {
                    row.mResStfYieldNet = row.mZreq_net;
                    row.mResStfDesP = (double)max_Z_req_row["P"];
                    row.mResStfDesMaxP = max_Z_req_row["loadScenario"].ToString() + "," + max_Z_req_row["loadingCondition"].ToString();
                }
            }
            if (max_A_req_row != null)
            {
                row.mAact = (double)max_A_req_row["A_act"];
                row.mAreq = (double)max_A_req_row["A_req"];
                row.mGovCaseStiff = max_A_req_row["loadScenario"].ToString() + "," + max_A_req_row["loadingCondition"].ToString();
                if (row.mAact < row.mAreq)
                    row.mStatus = NOTOK;

                // Same pattern for shear area, but gated on the actual area instead of the
                // required one.
                row.mResStfAact = row.mAact;
                if (row.mAact > 1E-7)
                {
                    row.mResStfAact = row.mAact;
                    row.mResStfAreq = row.mAreq;
                    row.mResStfAdes = max_A_req_row["loadScenario"].ToString() + "," + max_A_req_row["loadingCondition"].ToString();
                }
            }
            else if (max_Z_req_row == null)
            {
                row.SetmZreq_netNull();
                row.SetmZact_netNull();
                row.SetmAreqNull();
                row.SetmAactNull();
                row.mGovCaseStiff = "Invalid results";
                row.mStatus = "";
            }
        }

        /// <summary>
        /// Yield is OK only when the given thickness reaches both the yield and the minimum
        /// thickness rounded to half millimetres. A missing minimum result makes the outcome
        /// inconclusive unless the yield check already failed.
        /// </summary>
        private static void EvaluatePlateYieldResults(PressCalcDS.ReqCalcLSMRow row)
        {
            // An empty text means pass and "inconclusive" means no data. Example: a 10 mm plate
            // with a yield requirement of 10.2 passes, as 10.2 rounds to 10; with 10.3 it fails,
            // as 10.3 rounds to 10.5.
            string ret = "";
            if (row.IsmResPltTYieldGrNull())
            {
                ret = "inconclusive";
            }
            else
            {
                // Is plate thickness >= yield thickness?
                if (row.mPlateThickness < RoundToClosestHalfMm(row.mResPltTYieldGr))
                {
                    ret = String.Format("Req. plate thk, t ({1}mm) > actual plate thickness ({0}mm)",
                                        row.mPlateThickness, RoundToClosestHalfMm(row.mResPltTYieldGr));
                }
            }
            if (row.IsmResPltTMinGrNull())
            {
                ret = ret == "" ? "inconclusive" : ret;
            }
            else
            {
                if (row.mPlateThickness < RoundToClosestHalfMm(row.mResPltTMinGr))
                {
                    ret += Environment.NewLine +
                            string.Format("Required minimum thickness, t ({1}mm)  > actual plate thickness ({0}mm)",
                            row.mPlateThickness, RoundToClosestHalfMm(row.mResPltTMinGr));
                }
            }

            // When only the minimum thickness failed, the text starts with a newline, which
            // TrimStart removes for the tooltip column.
            if (ret == "")
            {
                row.mRuleStatusYieldPlate = OK;
                row.mRuleStatusYieldPlateTt = "";
            }
            else if (ret == "inconclusive")
            {
                row.mRuleStatusYieldPlate = "";
                row.mRuleStatusYieldPlateTt = ret.TrimStart();
            }
            else
            {
                row.mRuleStatusYieldPlate = "NOT OK";
                row.mRuleStatusYieldPlateTt = ret.TrimStart();
            }
        }

        private static void EvaluateStiffenerYieldResults(PressCalcDS.ReqCalcLSMRow row)
        {
            // Each failure adds its own line; when only the shear area fails, the text starts with
            // a newline that TrimStart removes.
            string ret = "";
            if (!row.IsmResStfYieldNetOffNull() && !row.IsmResStfYieldNetNull() && row.mResStfYieldNetOff < row.mResStfYieldNet)
                ret = "Section modulus does not meet requirements";
            if (!row.IsmResStfAactNull() && !row.IsmResStfAreqNull() && row.mResStfAact < row.mResStfAreq)
                ret += Environment.NewLine + "Shear area does not meet requirements";

            var stfProfile = new StiffenerProfile(IdentificationData.Parse(row.mStiffDef));
            var tf = stfProfile.Dimension.FlangeThicknessInMillimeter;

            if (ret == "")
            {
                row.mRuleStatusYieldStiffener = OK;
                row.mRuleStatusYieldStiffenerTt = "";
            }
            else if (ret == "inconclusive")
            {
                row.mRuleStatusYieldStiffener = "";
                row.mRuleStatusYieldStiffenerTt = ret.TrimStart();
            }
            else
            {
                row.mRuleStatusYieldStiffener = "NOT OK";
                row.mRuleStatusYieldStiffenerTt = ret.TrimStart(); 
            }
        }

        private static void EvaluatePlateBucklResults(PressCalcDS.ReqCalcLSMRow row)
        {
            // Inconclusive only when both the buckling and the slenderness thickness columns are
            // null; when one of them is present, only that one is judged.
            string ret = "";

            if (row.IsmResPltTBucklGrNull() && row.IsmResPltTSlendGrNull())
            {
                ret = "inconclusive";
            }
            else
            {
                if (!row.IsmResPltTBucklGrNull())
                    if (row.mPlateThickness < RoundToClosestHalfMm(row.mResPltTBucklGr))
                        ret += string.Format("Req plate buckling thk, t ({1}mm) > actual plate thickness ({0}mm)", row.mPlateThickness, RoundToClosestHalfMm(row.mResPltTBucklGr));
                if (!row.IsmResPltTSlendGrNull())
                    if (row.mPlateThickness < RoundToClosestHalfMm(row.mResPltTSlendGr))
                        ret += Environment.NewLine + string.Format("Req. plate slend thk, t ({1}mm) > actual plate thickness ({0}mm)", row.mPlateThickness, RoundToClosestHalfMm(row.mResPltTSlendGr));
            }
            switch (ret)
            {
                case "":
                    row.mRuleStatusBucklPlate = OK;
                    row.mRuleStatusBucklPlateTt = "";
                    break;
                case "inconclusive":
                    row.mRuleStatusBucklPlate = "";
                    row.mRuleStatusBucklPlateTt = ret.TrimStart();
                    break;
                default:
                    row.mRuleStatusBucklPlate = "NOT OK";
                    row.mRuleStatusBucklPlateTt = ret.TrimStart();
                    break;
            }
        }

        private static void EvaluateStiffenerBucklResults(PressCalcDS.ReqCalcLSMRow row)
        {
            // Actual web thickness, flange thickness and flange width come from the parsed profile
            // definition in millimetres and are compared with requirements rounded to half
            // millimetres. Example: a required web of 8.2 rounds to 8, so an 8 mm web passes.
            string ret = "";

            var stfProfile = new StiffenerProfile(IdentificationData.Parse(row.mStiffDef));
            var tw = stfProfile.Dimension.WebThicknessInMillimeter;
            var tf = stfProfile.Dimension.FlangeThicknessInMillimeter;
            var bf = stfProfile.Dimension.FlangeWidthInMillimeter;

            // Inconclusive only when none of the three slenderness results exist; the capacity and
            // inertia checks are then skipped too.
            if (row.IsmResStfTwSlendGrNull() && row.IsmResStfTfSlendGrNull() && row.IsmResStfBfNull())
            {
                ret = "inconclusive";
            }
            else
            {
                if (!row.IsmResStfTwSlendGrNull())
                    if (tw < RoundToClosestHalfMm(row.mResStfTwSlendGr))
                        ret += Environment.NewLine + "Web slend thk, tw > actual web thk";
                if (!row.IsmResStfTfSlendGrNull())
                    if (tf < RoundToClosestHalfMm(row.mResStfTfSlendGr))
                        ret += Environment.NewLine + "Flange slend thk, tf > actual flange thk";
                if (!row.IsmResStfBfNull())
                    if (bf < RoundToClosestHalfMm(row.mResStfBf))
                        ret += Environment.NewLine + "Req. min flange thk, t > actual flange thk";
                // A capacity ratio above 1 fails; a null capacity column is skipped.
                if (!row.IsmResStfBucklLatCapNull() && row.mResStfBucklLatCap > 1)
                    ret += Environment.NewLine + "Stiffener lateral bucl cap > 1";
                if (!row.IsmResStfBucklWebCapNull() && row.mResStfBucklWebCap > 1)
                    ret += Environment.NewLine + "Stiffener web bucl cap > 1";
                if (!row.IsmResStfBucklFlCapNull() && row.mResStfBucklFlCap > 1)
                    ret += Environment.NewLine + "Stiffener flange bucl cap > 1";
                if (!row.IsmResStfBucklTorCapNull() && row.mResStfBucklTorCap > 1)
                    ret += Environment.NewLine + "Stiffener torsional bucl cap > 1";
                // The required inertia is rounded to a half unit, like the thicknesses, before the
                // comparison.
                if (!row.IsmResStfBucklIactNull())
                    if (row.mResStfBucklIact < RoundToClosestHalfMm(row.mResStfBucklIreq))
                        ret += Environment.NewLine + "Stiffener inertia, I > actual inertia";
            }
            // Every failure line starts with a newline, and TrimStart removes the first one.
            switch (ret)
            {
                case "":
                    row.mRuleStatusBucklStiffener = OK;
                    row.mRuleStatusBucklStiffenerTt = "";
                    break;
                case "inconclusive":
                    row.mRuleStatusBucklStiffener = "";
                    row.mRuleStatusBucklStiffenerTt = ret.TrimStart();
                    break;
                default:
                    row.mRuleStatusBucklStiffener = "NOT OK";
                    row.mRuleStatusBucklStiffenerTt = ret.TrimStart();
                    break;
            }
        }

        /// <summary>
        /// Rounds to the nearest 0.5 with ties away from zero; NaN and infinities pass through
        /// unchanged. Example: 10.25 doubles to 20.5, rounds to 21 and gives 10.5; -10.25 gives
        /// -10.5; 10.24 gives 10.
        /// </summary>
        public static double RoundToClosestHalfMm(double val)
        {
            if (double.IsNaN(val) || double.IsInfinity(val))
                return val;
            return Math.Round(2 * val, MidpointRounding.AwayFromZero) / 2;
        }

        private static void MakeDataTableOfResultInterface(DataTable table, List<object> results)
        {
            // Columns come from the public properties of the first result, so results must not be
            // empty, which every caller checks. Each later result must be of that type or derived
            // from it, or GetValue throws.
            PropertyInfo[] properties = results[0].GetType().GetProperties();
            // Columns are added only while the table has at most one column, so a reused table
            // keeps its schema and only gains rows.
            if (table.Columns.Count <= 1)
                foreach (PropertyInfo property in properties)
                {
                    table.Columns.Add(property.Name, property.PropertyType);
                }

            foreach (object result in results)
            {
                DataRow row = table.NewRow();
                foreach (PropertyInfo property in properties)
                {
                    row[property.Name] = property.GetValue(result);
                }
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Returns the table cached by the last plate run for this row instance, or null if none
        /// ran.
        /// </summary>
        internal DataTable GetDetailPlateYieldingResults(PressCalcDS.ReqCalcLSMRow row)
        {
            if (_tablePlateDict.ContainsKey(row))
                return _tablePlateDict[row];
            return null;
        }

        /// <summary>
        /// Returns the cached stiffener yielding table for this row instance, or null.
        /// </summary>
        internal DataTable GetDetailStiffenerYieldingResults(PressCalcDS.ReqCalcLSMRow row)
        {
            if (_tableStiffDict.ContainsKey(row))
                return _tableStiffDict[row];
            return null;
        }

        /// <summary>
        /// Clears result columns by position: every column from mZreq_net to the last is set to
        /// DBNull, so all result columns must come after it in the table. Deleted or detached rows
        /// are left alone.
        /// </summary>
        public static void ClearResults(PressCalcDS.ReqCalcLSMRow row)
        {
            if (row == null) return;
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) return;

            for (int i = row.Table.Columns.IndexOf("mZreq_net"); i < row.Table.Columns.Count; i++)
                row[i] = Convert.DBNull;

            // Delete result cache also if set
            PressCalcDS.ResultsLSMRow[] rows = row.GetResultsLSMRows();
            // Child ResultsLSM rows are deleted from the last to the first.
            for (int i = rows.Length - 1; i >= 0; i--)
            {
                rows[i].Delete();
            }
        }
        
        /// <summary>
        /// Runs the task script on the cross section, and the rule edition must be set before the
        /// task models are loaded. A TargetInvocationException is reported and leads to false,
        /// unless its inner exception is a NullReferenceException, which is rethrown with its
        /// source. Any other exception is reported and rethrown to Execute.
        /// </summary>
        private bool Invoke_PrescriptiveCalculationsTaskModel(Ship theShip, MCrossSection crossSection, double XPositionInmm)
        {
            string ruleScriptPath;
            string taskName;
            object[] taskArgs;
            // Only OBBEBEX_HSLC rules have a task script here. Any other rule set throws, and
            // Execute's catch then writes that message into the result columns.
            if (theShip.ApplicableRules.IsOBBEBEX_HSLC)
            {
                // The script path and task name are fixed; the task receives the ship, the
                // section, the x position in millimetres and the shared error list.
                ruleScriptPath = @"Exported\CalculateHSLCPrescriptive_TaskModel.jsx";
                taskName = "CHSLCPrescriptive_PrescriptiveCalculationsTaskModel";
                taskArgs = new object[] { theShip, crossSection, XPositionInmm, _ruleClient.RuleService.TaskExecutionContext["ErrorList"] };
            }
            else
                throw new ApplicationException("Not HSLC!");

            _ruleClient.RuleEdition = theShip.ApplicableRules.RuleEdition;
            _ruleClient.LoadTaskModels(ruleScriptPath);
            bool success = false;
            try
            {
                success = _ruleClient.RunTaskModel(taskName, taskArgs);
            }
            catch (TargetInvocationException ex)
            {
                // The exception chain is reported first, then whatever the task wrote into the
                // error list.
                ReportErrors(ex);
                object ver = _ruleClient.RuleService.TaskExecutionContext["ErrorList"];
                var em = ver as IEnumerable<GALDALOR.Common.Message>;
                ReportErrors(em);
                if (ex.InnerException is NullReferenceException)
                {
                    throw new NullReferenceException("Null ref. in " + ex.InnerException.Source, ex.InnerException);
                }
            }
            catch (Exception ex)
            {
                ReportErrors(ex);
                object ver = _ruleClient.RuleService.TaskExecutionContext["ErrorList"];
                var em = ver as IEnumerable<GALDALOR.Common.Message>;
                ReportErrors(em);
                throw;
            }

            return success;
        }

        private void ReportErrors(Exception exc, string indent = "")
        {
            // Walks the inner exception chain, writing each message to the log and to Messages
            // with the same indent; a null exception writes nothing.
            var ex = exc;
            while (ex != null)
            {
                Log.Error(indent + ex.Message);
                Messages.AppendLine(indent + ex.Message);
                ex = ex.InnerException;
            }
        }

        private void ReportErrors(IEnumerable<Message> messages, string preText = "")
        {
            // Each message gives three lines, its type, text and description, the last two
            // indented with a tab, followed by its related exception chain indented by a tab.
            foreach (Message message in messages)
            {
                Log.Error(message.Type);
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
