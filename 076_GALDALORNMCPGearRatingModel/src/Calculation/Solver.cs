/*
 * Runs a gear rating calculation over a shared Data object and writes every result into a
 * caller-supplied Output. The constructor and Reset clear the output and fix KFb across load
 * cases. They also collect LoadData for load cases 1 to 10, create one result slot per configured
 * load case, and pick a flash-temperature scuffing calculator by standard. Calculate first
 * computes the load-case-independent geometry, parameters and material limits. It then runs the
 * main pass, which is a simplified ice check on load case 0 followed by a fixed chain of steps for
 * each load case. Last, and only when requested, it runs the ice-class extension over the load
 * blocks. The class-note calculator and the scuffing calculator are shared by all stages and reset
 * between them. The _SimplifedWithIceClassScuffing flag tells the per-load-case scuffing step
 * whether load case 0's path table is already filled.
 */
using System;
using System.Collections.Generic;
using M = GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.GearRating.Model.Calculation
{
    public class Solver
    {
        /// <summary>
        /// Output object supplied by the caller. Reset clears it, every Calculate step writes into
        /// it, and the damage ratio helper is given the same instance.
        /// </summary>
        private readonly Output _output;
        private readonly Data _data;
        /// <summary>
        /// Main class-note calculator, built once over _data. The solver calls its Reset before
        /// each block or load case whose results are read, and again after scuffing.
        /// </summary>
        private readonly ClassNote_41_2 _cn;
        /// <summary>
        /// Rebuilt on every Reset, so it is always constructed with the load case data current at
        /// that point.
        /// </summary>
        private ClassNote_41_2_DamageRatio _damRat;
        /// <summary>
        /// LoadData for load cases 1 to 10, filled by InitializeLoadData. Index 0 is load case 1,
        /// and the per-load-case methods index it with the same zero-based iLC as LoadCaseResults.
        /// </summary>
        private readonly List<LoadData> _lc = new List<LoadData>();
        /// <summary>
        /// Flash-temperature scuffing calculator chosen in Reset. It is shared by the simplified
        /// ice check, the per-load-case scuffing and the ice-class extension, and is reset after
        /// each use.
        /// </summary>
        private IScuffingFlashTemperatureCriteria _cnScuffing;
        /// <summary>
        /// Set when the simplified ice check has run scuffing and already copied its path table
        /// into load case 0's result. CalculateScuffingLoadCapacity reads it to skip refilling that
        /// table.
        /// </summary>
        private bool _SimplifedWithIceClassScuffing;

        /// <summary>
        /// The class-note calculator must exist before Reset, because Reset calls
        /// FixKFbInAllLoadcases on it.
        /// </summary>
        public Solver(Data data, Output output)
        {
            _data = data;
            _output = output;
            _cn = new ClassNote_41_2(_data);
            Reset();
        }

        public void Reset()
        {
            // Output is cleared first, then load case factors are fixed and surplus load cases
            // removed. InitializeLoadData and InitializeOutput run after that trimming, so the
            // result list is sized from LoadCases as it stands then.
            _output.Reset();
            _cn.FixKFbInAllLoadcases();
            Utilities.RemoveExtraLoadCases(_data);
            InitializeLoadData();
            InitializeOutput();
            // Built only after the load data and the result list are set up.
            _damRat = new ClassNote_41_2_DamageRatio(_data, _data.LoadcaseData, _output);

            // Obbebex uses its own flash-temperature method; every other standard uses the ISO
            // 6336 method.
            if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                _cnScuffing = new FlashTemperatureScuffingMelvenixMethod(_data);
            }
            else
            {
                _cnScuffing = new FlashTemperatureScuffingISO6336Method(_data);
            }
        }

        /// <summary>
        /// Translates the Obbebex material selections into ISO type, treatment and quality for both
        /// members. The writes happen inside a serializing scope.
        /// </summary>
        public void PrepareIsoObbebexData()
        {
            using (new M.IsSerializingScope())
            {
                MaterialTypeIso materialTypeIso;
                TreatmentIso treatmentIso;
                MaterialQualityIso materialQualityIso;

                // The three out variables are reused for the wheel, so the pinion's values are
                // assigned before the second conversion overwrites them.
                ConversionUtility.GetEquivalentIsoMaterialTableFromIsoWithObbebex(_data.PMaterialTypeIsoObbebex,
                    out materialTypeIso, out treatmentIso, out materialQualityIso);
                _data.PMaterialTypeIso = materialTypeIso;
                _data.PMaterialQualityIso = materialQualityIso;
                _data.PTreatmentIso = treatmentIso;

                ConversionUtility.GetEquivalentIsoMaterialTableFromIsoWithObbebex(_data.WMaterialTypeIsoObbebex,
                    out materialTypeIso, out treatmentIso, out materialQualityIso);
                _data.WMaterialTypeIso = materialTypeIso;
                _data.WMaterialQualityIso = materialQualityIso;
                _data.WTreatmentIso = treatmentIso;
            }
        }

        /// <summary>
        /// Fills the S-N chart coordinates for both members from the given class note, which is
        /// reset first. CalculateIceClassStrength calls it with its ice-extension instance after
        /// sizing the Y arrays to 2×5 and 2×4. X rows are addressed by m and Y rows by (int)md - 1,
        /// the same indexing other two-element per-member arrays in this class use.
        /// </summary>
        private void SetSnCurveData(ClassNote_41_2 classNote)
        {
            classNote.Reset();

            // The actual-stress X axis is rebuilt from the ice-class load blocks for both members.
            _output.XaxesPointsForActualStress = GetXAxesPointsForActualStress();

            for (int m = 0; m < 2; m++)
            {
                DrivingMember md = m == 0 ? DrivingMember.Pinion : DrivingMember.Wheel;
                // yBase holds the Y_N10 value and scales the last tooth-root point. yRatio holds
                // the Z_N10 value and scales the last contact point.
                var yBase = classNote.Y_N10(md);
                var yRatio = classNote.Z_N10(md);
                double sigmaF3e6;
                double sigmaFPst;

                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    var materialType = md == DrivingMember.Pinion ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
                    var treatment = md == DrivingMember.Pinion ? _data.PTreatmentIso : _data.WTreatmentIso;
                    // In the ISO branch, the contact curve's knee in column 3 is the reference
                    // cycle count for this member's material type and treatment.
                    var refLoadCycles = Utilities.GetRefLoadCyclesContactStressIso(materialType, treatment);
                    _output.XaxesPointsForContactStressSn[m, 3] = refLoadCycles;

                    // Both the static and the reference permissible stress are requested with no
                    // load case (null).
                    var staticSigHpLimit = classNote.GetStaticPermissibleContactStressIso(null, md);
                    var sigHpLimit = classNote.GetRefPermissibleContactStressIso(null, md);
                    // Columns 0 to 2 share the static permissible stress, giving a flat start.
                    // Column 3 is the reference permissible stress, and column 4 is that stress
                    // times yRatio. Example: static 1800, reference 1400 and yRatio 0.9 give 1800,
                    // 1800, 1800, 1400, 1260.
                    _output.YaxesPointsForContactStressSn[((int)md) - 1, 2] = _output.YaxesPointsForContactStressSn[((int)md) - 1, 1] = _output.YaxesPointsForContactStressSn[((int)md) - 1, 0] = staticSigHpLimit;
                    _output.YaxesPointsForContactStressSn[((int)md) - 1, 3] = sigHpLimit;
                    _output.YaxesPointsForContactStressSn[((int)md) - 1, 4] = sigHpLimit * yRatio;

                    // Only the ISO branch sets the static knee of the tooth-root curve; the other
                    // branch leaves XaxesPointsForToothRootSn[m, 1] as it was.
                    var staticCyclesForToothRootStress = Utilities.GetStaticKnucleCyclesForToothRootStress(materialType, treatment);
                    _output.XaxesPointsForToothRootSn[m, 1] = staticCyclesForToothRootStress;
                }
                else
                {
                    var materialType = md == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;
                    // Outside ISO the contact knee depends only on material type: 2e6 cycles for
                    // the two nitrided types and 5e7 for all others.
                    if (materialType ==  MaterialType.GasNitridedApprovedGrade || materialType == MaterialType.BathOrGasNitrided)
                    {
                        _output.XaxesPointsForContactStressSn[m, 3] = 2e6;
                    }
                    else
                    {
                        _output.XaxesPointsForContactStressSn[m, 3] = 5e7;
                    }

                    // strbe removes the life factor from the permissible contact stress. This
                    // gives the base stress that the Z_N_103, Z_N_105, 1 and yRatio multipliers
                    // below scale.
                    var strbe = classNote.Sigma_HP(md) / classNote.SetZ_N_factor(null, md);
                    // Z_N_103 is raised to at least Z_N_105 and written back into the class note's
                    // own array, so the curve cannot rise between 10^3 and 10^5 cycles. Example:
                    // strbe 1000, Z_N_103 1.5 and Z_N_105 1.3 give 1500, 1500, 1300, 1000. If
                    // Z_N_103 were 1.2, it becomes 1.3 and the first three points are 1300.
                    if (classNote.Z_N_103[(int)md - 1] < classNote.Z_N_105[(int)md - 1])
                    {
                        classNote.Z_N_103[(int)md - 1] = classNote.Z_N_105[(int)md - 1];
                    }

                    var s1 = strbe * classNote.Z_N_103[(int)md - 1];
                    _output.YaxesPointsForContactStressSn[((int)md) - 1, 1] = _output.YaxesPointsForContactStressSn[((int)md) - 1, 0] = s1;
                    s1 = strbe * classNote.Z_N_105[(int)md - 1];
                    _output.YaxesPointsForContactStressSn[((int)md) - 1, 2] = s1;
                    s1 = strbe * 1;
                    _output.YaxesPointsForContactStressSn[((int)md) - 1, 3] = s1;
                    s1 = strbe * yRatio;
                    _output.YaxesPointsForContactStressSn[((int)md) - 1, 4] = s1;
                }

                // The tooth-root 3e6 point is divided by _data.Finp, which during
                // CalculateIceClassStrength holds Finp_IceExtension. Columns 0 and 1 hold the
                // static stress, column 2 the 3e6 value and column 3 that value times yBase.
                sigmaF3e6 = classNote.Sigma_FP3e6(md) / _data.Finp;
                sigmaFPst = classNote.Sigma_FPst(md);
                _output.YaxesPointsForToothRootSn[((int)md) - 1, 1] = _output.YaxesPointsForToothRootSn[((int)md) - 1, 0] = sigmaFPst;
                _output.YaxesPointsForToothRootSn[((int)md) - 1, 2] = sigmaF3e6;
                _output.YaxesPointsForToothRootSn[((int)md) - 1, 3] = sigmaF3e6 * yBase;
            }
        }

        /// <summary>
        /// Builds the stepped cycle axis for the actual-stress chart: row 0 pinion, row 1 wheel,
        /// 2·N columns for N load blocks. Column 0 is 1, each block but the last writes its running
        /// cycle sum twice, and the last column adds the final block. Example: pinion blocks 100,
        /// 200, 300 give 1, 100, 100, 300, 300, 600. LoadBlockNumbers must be at least 1, and each
        /// cycle array must hold N entries.
        /// </summary>
        private double[,] GetXAxesPointsForActualStress()
        {
            var loadBlockNumbers = _data.IceClassData.LoadBlockNumbers;
            var loadBlockNumber = loadBlockNumbers - 1;
            var xAxes = new double[2, 2 * loadBlockNumbers];

            xAxes[0, 0] = 1;
            xAxes[1, 0] = 1;

            double sum = 0;
            int iLcCount = 1;
            // The loop stops one block short so that the last block is added once, in the final
            // column, rather than written twice.
            for (int i = 0; i < loadBlockNumber; i++)
            {
                sum += _data.IceClassData.LoadCyclesInEachBlocksPinion[i];
                xAxes[0, iLcCount] = sum;
                iLcCount++;
                xAxes[0, iLcCount] = sum;
                iLcCount++;
            }
            xAxes[0, 2 * loadBlockNumbers - 1] = sum + _data.IceClassData.LoadCyclesInEachBlocksPinion[loadBlockNumber];

            sum = 0;
            iLcCount = 1;
            // Same stepping for the wheel, with the sum and the column counter restarted.
            for (int i = 0; i < loadBlockNumber; i++)
            {
                sum += _data.IceClassData.LoadCyclesInBlocksWheel[i];
                xAxes[1, iLcCount] = sum;
                iLcCount++;
                xAxes[1, iLcCount] = sum;
                iLcCount++;
            }
            xAxes[1, 2 * loadBlockNumbers - 1] = sum + _data.IceClassData.LoadCyclesInBlocksWheel[loadBlockNumber];

            return xAxes;
        }

        /// <summary>
        /// Ice-class extension. It runs the damage ratio for each load block, the scuffing check
        /// and the S-N charts with the ice-extension Finp and Hinp, then combines ice damage with
        /// the main pass's SumD. IsIceClassExtension is set and Finp and Hinp are swapped for the
        /// whole body, and both are restored only at the end, so every call in between sees the ice
        /// values.
        /// </summary>
        private void CalculateIceClassStrength()
        {
            _data.Reset();
            _data.IsIceClassExtension = true;
            var finpOld = _data.Finp;
            var hinpOld = _data.Hinp;
            _data.Finp = _data.Finp_IceExtension;
            _data.Hinp = _data.Hinp_IceExtension;

            // Fresh zeroed two-element arrays, one slot per member, so nothing from an earlier run
            // enters the combined ratios at the end.
            _output.IceDamageRatioContactStress = new double[2];
            _output.IceDamageRatioToothRootStress = new double[2];

            int iLbCount = _data.IceClassData.LoadBlockNumbers;
            // Chart arrays are sized only when there is at least one block. The 4 tooth-root and 5
            // contact columns match what SetSnCurveData writes, and the 2·N actual-stress columns
            // match GetXAxesPointsForActualStress. SubSurfaceFatigue gets one column per block.
            if (iLbCount > 0)
            {
                _output.YaxesPointsForToothRootSn = new double[2, 4]; // 2 series *4 columns
                _output.YaxesPointsForContactStressSn = new double[2, 5];
                _data.IceClassData.SubSurfaceFatigue = new double[2, iLbCount];

                _output.YaxesPointsForToothRoot = new double[2, 2 * iLbCount];
                _output.YaxesPointsForContactStress = new double[2, 2 * iLbCount];
            }

            // A separate class note, constructed after the flag is set and Finp and Hinp are
            // swapped, so the main _cn stays with the main pass.
            var cnIce = new ClassNote_41_2(_data);
            // Per-block face load factors for contact and tooth root are derived from the ice, opt
            // and MCR inputs before the block loop.
            _data.IceClassData.KhBetas = _data.IceClassData.CalculateFaceloadFactors(
                _data.IceClassData.KhBetaIce, _data.IceClassData.KhBetaOpt, _data.IceClassData.KhBetaMCR);
            _data.IceClassData.KfBetasInterpolated = _data.IceClassData.CalculateFaceloadFactors(
                _data.IceClassData.KfBetaMaxIce, _data.IceClassData.KfBetaOpt, _data.IceClassData.KfBetaMcr);
            // Bveff for the ice class is computed only for gears that are not cylindrical.
            if (!cnIce.IsCylGear())
            {
                _data.IceClassData.BveffsForIceClass = _data.IceClassData.CalculateBveffForIceClass();
            }

            for (int j = 0; j <  _data.IceClassData.LoadBlockNumbers; j++)
            {
                // Each block starts from a reset class note. When the dynamic factor is estimated
                // (General or Input), it is recomputed for block j. Then the damage ratios of
                // pinion (index 0) and wheel (index 1) are taken against load case 0 with that
                // block number.
                cnIce.Reset();

                if (_data.IceClassData.CommonClassNoteData.DynamicFactorEstimationMethod
                        == EstimationMethod.General
                    || _data.IceClassData.CommonClassNoteData.DynamicFactorEstimationMethod
                        == EstimationMethod.Input)
                {
                    _data.IceClassData.CommonClassNoteData.DynamicFactor = cnIce.K_v_factor(null, j);
                }

                _damRat.DamRatio((int) DrivingMember.Pinion - 1, iLoadCaseNumber: 0, iLimited: 1, isIceExtension: true, iceBlockNo: j);
                _damRat.DamRatio((int) DrivingMember.Wheel - 1, iLoadCaseNumber: 0, iLimited: 1, isIceExtension: true, iceBlockNo: j);
            }
            
            // This assignment runs for every estimation method, not only the two the loop checks.
            _data.IceClassData.CommonClassNoteData.DynamicFactor =
                cnIce.K_v_factor(null, 0); //returns to original value

            _cnScuffing.Reset();
            // LcNoForBulkTemp is one-based; zero selects load case index 0 and also sets the
            // bollard flag. Example: 0 gives index 0 with bollard true, and 3 gives index 2 with
            // bollard false.
            int lcNo = _data.IceClassData.LcNoForBulkTemp - 1 < 0 ? 0 :_data.IceClassData.LcNoForBulkTemp - 1;
            bool bulkOnly = _data.IceClassData.LcNoForBulkTemp == 0;
            _cnScuffing.Scu_CalcFlashTempCrit(load: _data.LoadcaseData[lcNo], isOldIceClass: false, isIceExtension: true, isBollardCondition: bulkOnly);
            // The scuffing safety is read right after its calculation, before SetSnCurveData works
            // on cnIce.
            _output.SafetyFactorScuffing = _cnScuffing.SafetyBa;
            SetSnCurveData(cnIce);

            // Each guard tests its own sum. A negative sum sets that term to
            // −1000.
            double damageIcePDmrSigmaH = _output.SumD[0, 0] >= 0 ? _output.SumD[0, 0] : -1000;
            double damageIcePDmrSigmaF = _output.SumD[1, 0] >= 0 ? _output.SumD[1, 0] : -1000;
            double damageIceWDmrSigmaH = _output.SumD[0, 1] >= 0 ? _output.SumD[0, 1] : -1000;
            double damageIceWDmrSigmaF = _output.SumD[1, 1] >= 0 ? _output.SumD[1, 1] : -1000;

            // SumD rows are contact (0) and tooth root (1); columns are pinion (0) and wheel (1).
            // Example: ice ratio 0.2 plus SumD 0.5 gives 0.7. A SumD of −1 gives 0.2 − 1000 =
            // −999.8, which keeps the combined value negative.
            _output.MdrContactStressPinion = _output.IceDamageRatioContactStress[(int) DrivingMember.Pinion - 1] +
                                                    damageIcePDmrSigmaH;
            _output.MdrToothRootStressPinion = _output.IceDamageRatioToothRootStress[(int) DrivingMember.Pinion - 1] +
                                                    damageIcePDmrSigmaF;
            _output.MdrContactStressWheel = _output.IceDamageRatioContactStress[(int) DrivingMember.Wheel - 1] +
                                                   damageIceWDmrSigmaH;
            _output.MdrToothRootStressWheel = _output.IceDamageRatioToothRootStress[(int) DrivingMember.Wheel - 1] +
                                                   damageIceWDmrSigmaF;

            // Restores the main-pass inputs and clears the flag; the dynamic factor was already
            // set back above.
            _data.Finp = finpOld;
            _data.Hinp = hinpOld;
            _data.IsIceClassExtension = false;
        }

        /// <summary>
        /// Entry point for a full run. KFb is fixed again first, then come basic results and main
        /// class results. The ice-class extension follows only for GeneralWithIceClass with the
        /// licence flag set, and it reads _output.SumD, so it runs after the main pass.
        /// </summary>
        public void Calculate(bool withIceClassLicense)
        {
            _cn.FixKFbInAllLoadcases();

            CalculateBasicResults();
            CalculateMainClassResults();
            if (_data.CalculationType == CalculationType.GeneralWithIceClass && withIceClassLicense)
            {
                CalculateIceClassStrength();
            }
        }

        /// <summary>
        /// The simplified ice check runs first on load case 0; it changes _lc[0] only temporarily
        /// and restores it. Each load case then goes through factors, stresses, subsurface fatigue,
        /// hardening depth, damage ratio, hardness curve and scuffing, in that order. Scuffing
        /// comes last and resets _cn and the scuffing calculator for the next load case. The
        /// accumulated damage over all load cases is finalised at the end.
        /// </summary>
        public void CalculateMainClassResults()
        {
            CalculateSimplifiedResults();

            for (int iLC = 0; iLC < _data.LoadCases; iLC++)
            {
                CalculateLoaDataBasicFactors(iLC);
                CalculateFactorsForContactStresses(iLC);
                CalculateFactorsForToothRootStresses(iLC);
                CalculateContactStresses(iLC);
                CalculateToothRootStresses(iLC);
                CalculateSubsurfaceFatigue(iLC);
                CalculateHardeningDepth(iLC);
                CalculateDamageRatio(iLC);
                CalculateHardnessCurve(iLC);
                CalculateScuffingLoadCapacity(iLC);
            }

            CalculateAccumulatedDamageRatio();
        }

        public void CalculateSimplifiedResults()
        {
            // Both flags are cleared first, so they stay false whenever the method returns early
            // or the checks below do not run.
            _output.BeSimplifiedWithIceClass = false;
            _SimplifedWithIceClassScuffing = false;

            if (_data.CalculationType != CalculationType.General)
            {
                return;
            }
            
            // Compares two blocks on load case 0: block 1 as entered, and block 2 with 1e6 load
            // cycles on both members and the ICE application factor. For each member it keeps the
            // lowest Safety_H, Safety_F and subsurface safety, and the block that gave each.
            // loadCases holds the block of the lowest Safety_H, loadCasesSubsurf that of the
            // lowest Safety_F, and loadCaseshRootStress that of the lowest subsurface safety.
            if (_lc[0].ICEApplicationFactor > _lc[0].ApplicationFactor)
            {
                _output.BeSimplifiedWithIceClass = true;

                // Subsurface safety is compared only for members whose material type is not
                // CarbonSteel.
                var getK0Force = new bool[2];
                if (_data.PMaterialType != MaterialType.CarbonSteel)
                {
                    getK0Force[0] = true;
                }

                if (_data.WMaterialType != MaterialType.CarbonSteel)
                {
                    getK0Force[1] = true;
                }

                // The safety block markers start at 1. The subsurface marker starts at 0, so a
                // member that is never compared matches neither 1 nor 2 below.
                var loadCases = new double[2] {1, 1};
                var loadCasesSubsurf = new double[2] {1, 1};
                var loadCaseshRootStress = new double[2];
                // Original cycles and application factor, restored after the damage ratios.
                var tem = new[] {_lc[0].PLoadCycles, _lc[0].WLoadCycles};
                var tem1 = _lc[0].ApplicationFactor;
                // The starting subsurface minimum is taken from load case 0 before _cn.Reset.
                // Because the comparison below uses <=, an equal value in block 1 still records
                // block 1.
                _output.SHSubsurfSimple[0] = _cn.S_H_Subsurf(DrivingMember.Pinion, _lc[0]);
                _output.SHSubsurfSimple[1] = _cn.S_H_Subsurf(DrivingMember.Wheel, _lc[0]);
                var temSHSubsurfMinSimple = new[] {_output.SHSubsurfSimple[0], _output.SHSubsurfSimple[1]};
                // The 1000 sentinels let the first real safety factor become the minimum.
                var temSHMinSimple = new[] {1000.0, 1000.0};

                var temSFMinSimple = new[] {1000.0, 1000.0};
                double temSFTempSimple = 1000;
                _cn.Reset();
                for (int iBlock = 1; iBlock <= 2; iBlock++)
                {
                    if (iBlock > 1)
                    {
                        // Block 2 changes _lc[0] in place and resets _cn before any of its values
                        // are read.
                        _lc[0].PLoadCycles = _lc[0].WLoadCycles = 1e6;
                        _lc[0].ApplicationFactor = _lc[0].ICEApplicationFactor;
                        _cn.Reset();
                    }

                    for (int iLtUnit = 0; iLtUnit < 2; iLtUnit++)
                    {
                        var md = iLtUnit == 0 ? DrivingMember.Pinion :
                            DrivingMember.Wheel;
                        temSFTempSimple = _cn.Safety_H(md, _lc[0]);
                        if (temSFTempSimple < temSHMinSimple[iLtUnit])
                        {
                            temSHMinSimple[iLtUnit] = temSFTempSimple;
                            loadCases[iLtUnit] = iBlock;
                        }

                        temSFTempSimple = _cn.Safety_F(md, _lc[0]);
                        if (temSFTempSimple < temSFMinSimple[iLtUnit])
                        {
                            temSFMinSimple[iLtUnit] = temSFTempSimple;
                            loadCasesSubsurf[iLtUnit] = iBlock;
                        }

                        if (getK0Force[iLtUnit])
                        {
                            var s1 = _cn.S_H_Subsurf(md, _lc[0]);
                            if (s1 <= temSHSubsurfMinSimple[iLtUnit])
                            {
                                temSHSubsurfMinSimple[iLtUnit] = s1;
                                loadCaseshRootStress[iLtUnit] = iBlock;
                            }
                        }
                    }

                    // Only block 2's results are copied to the IceClassSimple outputs.
                    if (iBlock <= 1) continue;
                    _output.SigmaHIceClassSimple[0] = _cn.Sigma_H(DrivingMember.Pinion, _lc[0]);
                    _output.SigmaHPermissibleIceClassSimple[0] = _cn.Sigma_HP(DrivingMember.Pinion, _lc[0]);
                    _output.SafetyFactorHIceClassSimple[0] = _cn.Safety_H(DrivingMember.Pinion, _lc[0]);
                    _output.SafetyFactorSubsurfIceClassSimple[0] = _cn.S_H_Subsurf(DrivingMember.Pinion, _lc[0]);
                    _output.SigmaFIceClassSimple[0] = _cn.Sigma_F(
                        DrivingMember.Pinion, _lc[0]);
                    _output.SigmaFPermissibleIceClassSimple[0] = _cn.Sigma_FP(
                        DrivingMember.Pinion, _lc[0]);
                    _output.SigmaFP3E6IceClassSimple[0] = _cn.Sigma_FP3e6(
                        DrivingMember.Pinion, _lc[0]);
                    _output.SigmaFPstIceClassSimple[0] = _cn.Sigma_FPst(
                        DrivingMember.Pinion, _lc[0]);
                    _output.SafetyFactorFIceClassSimple[0] = _cn.Safety_F(DrivingMember.Pinion, _lc[0]);
                    _output.YnFactorIceClassSimple[0] = _cn.Y_N_factor(
                        DrivingMember.Pinion, _lc[0]);
                    _output.ZnFactorIceClassSimple[0] = _cn.SetZ_N_factor(_lc[0], DrivingMember.Pinion);
                    _output.SigmaHIceClassSimple[1] = _cn.Sigma_H(DrivingMember.Wheel, _lc[0]);
                    _output.SigmaHPermissibleIceClassSimple[1] = _cn.Sigma_HP(
                        DrivingMember.Wheel, _lc[0]);
                    _output.SafetyFactorHIceClassSimple[1] = _cn.Safety_H(DrivingMember.Wheel, _lc[0]);
                    _output.SafetyFactorSubsurfIceClassSimple[1] = _cn.S_H_Subsurf(DrivingMember.Wheel, _lc[0]);
                    _output.SigmaFIceClassSimple[1] = _cn.Sigma_F(
                        DrivingMember.Wheel, _lc[0]);
                    _output.SigmaFPermissibleIceClassSimple[1] = _cn.Sigma_FP(
                        DrivingMember.Wheel, _lc[0]);
                    _output.SigmaFP3E6IceClassSimple[1] = _cn.Sigma_FP3e6(
                        DrivingMember.Wheel, _lc[0]);
                    _output.SigmaFPstIceClassSimple[1] = _cn.Sigma_FPst(
                        DrivingMember.Wheel, _lc[0]);
                    _output.SafetyFactorFIceClassSimple[1] = _cn.Safety_F(DrivingMember.Wheel, _lc[0]);
                    _output.YnFactorIceClassSimple[1] = _cn.Y_N_factor(
                        DrivingMember.Wheel, _lc[0]);
                    _output.ZnFactorIceClassSimple[1] = _cn.SetZ_N_factor(_lc[0], DrivingMember.Wheel);
                    // Del values are read from _cn after the S_H_Subsurf calls above, the same
                    // order CalculateSubsurfaceFatigue uses.
                    _output.Del550IceClassSimple[0] = _cn.Del550[0];
                    _output.Del550IceClassSimple[1] = _cn.Del550[1];
                    _output.Del400IceClassSimple[0] = _cn.Del400[0];
                    _output.Del400IceClassSimple[1] = _cn.Del400[1];
                    _output.Del300IceClassSimple[0] = _cn.Del300[0];
                    _output.Del300IceClassSimple[1] = _cn.Del300[1];
                    _output.DelHVsurfIceClassSimple[0] = _cn.DelHVsurf[0];
                    _output.DelHVsurfIceClassSimple[1] = _cn.DelHVsurf[1];
                    _output.DelHVminIceClassSimple[0] = _cn.DelHVmin[0];
                    _output.DelHVminIceClassSimple[1] = _cn.DelHVmin[1];
                }

                // For iBlock = 1 we get results for Z_(N10) and iBlock = 2 for ZN plus standard
                for (int iLtUnit = 0; iLtUnit < 2; iLtUnit++)
                {
                    // Damage ratios run while _lc[0] still carries block 2's cycles and
                    // application factor; the restore comes after.
                    _damRat.DamRatio(iLtUnit, 0, 1);
                    _damRat.Scum(DrivingMember.Pinion, iLtUnit, 1); // To be able to use ScuffingSum in first calc
                }

                // Row 0 of DratioH and DratioF, one column per member, is taken as the simplified
                // ice damage.
                _output.DamageRatioHIceClassSimple[0] = _output.DratioH[0, 0];
                _output.DamageRatioHIceClassSimple[1] = _output.DratioH[0, 1];

                _output.DamageRatioFIceClassSimple[0] = _output.DratioF[0, 0];
                _output.DamageRatioFIceClassSimple[1] = _output.DratioF[0, 1];

                _lc[0].PLoadCycles = tem[0];
                _lc[0].WLoadCycles = tem[1];
                _lc[0].ApplicationFactor = tem1;

                // lcHTempNo is 1 if any contact or tooth-root minimum came from block 1, else 2.
                // lcHNo is 2 if any came from block 2, else lcHTempNo. One set of results is shown
                // only when all minima share a block. Example: pinion Safety_H is lowest in block
                // 1 and the rest in block 2. That gives lcHTempNo 1 and lcHNo 2, so both
                // ShowOneSetOfResults flags are false and both admissibility flags are true.
                int lcHTempNo = 2;
                if (loadCases[0] == 1 || loadCases[1] == 1 || loadCasesSubsurf[0] == 1 || loadCasesSubsurf[1] == 1)
                {
                    lcHTempNo = 1;
                }

                var lcHNo = lcHTempNo;
                if (loadCases[0] == 2 || loadCases[1] == 2 || loadCasesSubsurf[0] == 2 || loadCasesSubsurf[1] == 2)
                {
                    lcHNo = 2;
                }

                _output.ShowOneSetOfResults[0] = lcHTempNo == 1 && lcHNo == 1;
                _output.ShowOneSetOfResults[1] = lcHTempNo == 2 && lcHNo == 2;
                _output.ShowWorstContactResults[0] = loadCases[0] == 1 || loadCases[1] == 1;
                _output.ShowWorstContactResults[1] = loadCases[0] == 2 || loadCases[1] == 2;
                _output.ShowWorstRootResults[0] = loadCasesSubsurf[0] == 1 || loadCasesSubsurf[1] == 1;
                _output.ShowWorstRootResults[1] = loadCasesSubsurf[0] == 2 || loadCasesSubsurf[1] == 2;

                //admissibility
                _output.ShowSimplifiedResult = lcHTempNo == 1;
                _output.ShowSimplifiedIceClassResult = lcHNo == 2;

                //Sub surface
                var lcTempNo = 2;
                if (loadCaseshRootStress[0] == 1 || loadCaseshRootStress[1] == 1)
                {
                    lcTempNo = 1;
                }

                var lcNo = lcTempNo;
                if (loadCaseshRootStress[0] == 2 || loadCaseshRootStress[1] == 2)
                {
                    lcNo = 2;
                }

                _output.ShowOneSetOfResultsSubsurf[0] = lcTempNo == 1 && lcNo == 1;
                _output.ShowOneSetOfResultsSubsurf[1] = lcTempNo == 2 && lcNo == 2;
                // The first index is the block minus one and the second the member.
                _output.ShowWorstCaseResultsSubsurf[0, 0] = getK0Force[0] && loadCaseshRootStress[0] == 1;
                _output.ShowWorstCaseResultsSubsurf[0, 1] = getK0Force[1] && loadCaseshRootStress[1] == 1;
                _output.ShowWorstCaseResultsSubsurf[1, 0] = getK0Force[0] && loadCaseshRootStress[0] == 2;
                _output.ShowWorstCaseResultsSubsurf[1, 1] = getK0Force[1] && loadCaseshRootStress[1] == 2;
            }

            // Simplified ice scuffing depends only on a positive ICE application factor, not on
            // the branch above, but it still runs only for the General type because of the early
            // return. It uses _lc[0] after its values were restored.
            if (_lc[0].ICEApplicationFactor > 0)
            {
                _cn.Reset();
                if (DataUtility.ScuffingIsAvailableIce(_data))
                {
                    _SimplifedWithIceClassScuffing = true;

                    // True is passed here and to Scu_NyOil, Scu_EtaOil and Scu_My below, where the
                    // per-load-case scuffing passes false.
                    _cnScuffing.Scu_CalcFlashTempCrit(_lc[0], true);

                    _output.SafetyFactorScuffingIceClassSimple = _cnScuffing.SafetyBa;
                    _output.ThetaSIceClassSimple = _cnScuffing.ThetaS;
                    _output.ThetaMbIceClassSimple = _cnScuffing.ThetaMb;
                    _output.ThetaBIceClassSimple = _cnScuffing.ThetaB;
                    _output.ThetaflmaxIceClassSimple[0] = _cnScuffing.Thetaflmax[0];
                    _output.ThetaflmaxIceClassSimple[1] = _cnScuffing.Thetaflmax[1];
                    _output.ThetaflAveIceClassSimple[0] = _cnScuffing.ThetaflAve[0];
                    _output.ThetaflAveIceClassSimple[1] = _cnScuffing.ThetaflAve[1];
                    _output.XcorrFlIceClassSimple = _cnScuffing.XcorrFl;
                    _output.RoRedFlIceClassSimple = _cnScuffing.RoRedFl;
                    _output.Ro2FlIceClassSimple = _cnScuffing.Ro2Fl;
                    _output.Ro1FlIceClassSimple = _cnScuffing.Ro1Fl;
                    _output.XgammaFlIceClassSimple = _cnScuffing.XgammaFl;
                    _output.GammaFlIceClassSimple = _cnScuffing.GammaFl;
                    _output.WbtIceClassSimple[0] = _cnScuffing.Wbt[0];
                    _output.WbtIceClassSimple[1] = _cnScuffing.Wbt[1];
                    _output.CeffSIceClassSimple[0] = _cnScuffing.CeffS[0];
                    _output.CeffSIceClassSimple[1] = _cnScuffing.CeffS[1];
                    _output.KhBetaIceClassSimple[0] = _cnScuffing.KhBeta[0];
                    _output.KhBetaIceClassSimple[1] = _cnScuffing.KhBeta[1];
                    _output.KhAlfaIceClassSimple[0] = _cnScuffing.KhAlfa[0];
                    _output.KhAlfaIceClassSimple[1] = _cnScuffing.KhAlfa[1];
                    _output.KvSIceClassSimple[0] = _cnScuffing.KvS[0];
                    _output.KvSIceClassSimple[1] = _cnScuffing.KvS[1];
                    _output.Cae1IceClassSimple = _cnScuffing.Cae1;
                    _output.Cae2IceClassSimple = _cnScuffing.Cae2;
                    _output.GammaAIceClassSimple = _cnScuffing.GammaA;
                    _output.GammaApIceClassSimple = _cnScuffing.GammaAp;
                    _output.GammaBIceClassSimple = _cnScuffing.GammaB;
                    _output.GammaBpIceClassSimple = _cnScuffing.GammaBp;
                    _output.GammaDIceClassSimple = _cnScuffing.GammaD;
                    _output.GammaDpIceClassSimple = _cnScuffing.GammaDp;
                    _output.GammaEIceClassSimple = _cnScuffing.GammaE;
                    _output.GammaEpIceClassSimple = _cnScuffing.GammaEp;
                    _output.GammaFIceClassSimple = _cnScuffing.GammaF;
                    _output.GammaGIceClassSimple = _cnScuffing.GammaG;
                    _output.GammaMIceClassSimple = _cnScuffing.GammaM;
                    _output.GammaHIceClassSimple = _cnScuffing.GammaH;
                    _output.GammaIIceClassSimple = _cnScuffing.GammaI;
                    _output.GetScuffingCategoryIceClassSimple =
                        _cnScuffing.GetScuffingCategory(_cnScuffing.CeffS[0], _lc[0]);
                    _output.Scu_XsIceClassSimple = _cnScuffing.Scu_Xs();
                    _output.Scu_NyOilIceClassSimple = _cnScuffing.Scu_NyOil(true);
                    _output.Scu_EtaOilIceClassSimple = _cnScuffing.Scu_EtaOil(true);
                    _output.Scu_RaIceClassSimple = _cnScuffing.Scu_Ra();
                    _output.Scu_VsumCIceClassSimple = _cnScuffing.Scu_VsumC(_lc[0]);
                    _output.Scu_RoRedCIceClassSimple = _cnScuffing.Scu_RoRedC();
                    _output.Scu_MyIceClassSimple[0] = _cnScuffing.Scu_My(_lc[0], _cnScuffing.Wbt[0], true);
                    _output.Scu_MyIceClassSimple[1] = _cnScuffing.Scu_My(_lc[0], _cnScuffing.Wbt[1], true);
                    _output.AdequateProfileModificationPinionIceClassSimple[0] =
                        _cnScuffing.AdequateProfileModificationPinion[0];
                    _output.AdequateProfileModificationWheelIceClassSimple[0] =
                        _cnScuffing.AdequateProfileModificationWheel[0];
                    _output.AdequateProfileModificationPinionIceClassSimple[1] =
                        _cnScuffing.AdequateProfileModificationPinion[1];
                    _output.AdequateProfileModificationWheelIceClassSimple[1] =
                        _cnScuffing.AdequateProfileModificationWheel[1];
                }

                // Load case 0's path table is filled here only if ice scuffing ran and a result
                // exists. Otherwise the flag is cleared so that CalculateScuffingLoadCapacity
                // fills it.
                if (_SimplifedWithIceClassScuffing && _output.LoadCaseResults?.Count > 0)
                {
                    PathTable(_output.LoadCaseResults[0], _cnScuffing);
                }
                else
                {
                    _SimplifedWithIceClassScuffing = false;
                }

                // Both calculators are reset so that the per-load-case loop does not start from
                // values left by the simplified check.
                _cn.Reset();
                _cnScuffing.Reset();
            }
        }
        

        /// <summary>
        /// Load-case-independent results. The parameters step sets Rho_C, which
        /// CalculateHardnessCurve reads later.
        /// </summary>
        private void CalculateBasicResults()
        {
            CalculateGeometryData();
            CalculateCalculatedParameters();
            CalculateMaterialData();
        }

        /// <summary>
        /// Gear type flags and basic geometry from _cn, with pinion at index 0 and wheel at 1.
        /// </summary>
        private void CalculateGeometryData()
        {
            _output.IsCylGear = _cn.IsCylGear();
            _output.IsISO10300 = _cn.IsIso10300();
            _output.IsISO6336 = _cn.IsIso6336();
            _output.Epsilon_Alfa = _cn.Epsilon_Alfa();
            _output.UndercutExist[0] = _cn.UndercutExist(DrivingMember.Pinion);
            _output.UndercutExist[1] = _cn.UndercutExist(DrivingMember.Wheel);
            _output.ToothHeight[0] = _cn.ToothHeight(DrivingMember.Pinion);
            _output.ToothHeight[1] = _cn.ToothHeight(DrivingMember.Wheel);
        }

        private void CalculateCalculatedParameters()
        {
            _output.CentreDistance_a = _cn.CentreDistance_a();
            _output.M_t_OuterEnd = _cn.M_t_OuterEnd();
            _output.Alfa_t = _cn.Alfa_t();
            _output.Alfa_tw = _cn.Alfa_tw();
            _output.Beta_b = _cn.Beta_b();
            _output.M_t_TransvMod = _cn.M_t_TransvMod();
            _output.CommonToothHeight_y = _cn.CommonToothHeight_y();
            _output.Rho_C = _cn.Rho_C();
            // Overall contact ratios are computed here only outside ISO 10300, with no load case.
            // For ISO 10300, load-case values are set in CalculateFactorsForToothRootStresses.
            if (!_cn.IsIso10300())
            {
                _output.Epsilon_Beta = _cn.Epsilon_Beta(null, 0, true);
                _output.Epsilon_Gamma = _cn.Epsilon_Gamma(null, 0, true);
            }
            _output.GetReferenceDia_d[0] = _cn.GetReferenceDia_d(DrivingMember.Pinion);
            _output.GetReferenceDia_d[1] = _cn.GetReferenceDia_d(DrivingMember.Wheel);
            _output.WorkingPitchDia_d_w[0] = _cn.WorkingPitchDia_d_w(DrivingMember.Pinion);
            _output.WorkingPitchDia_d_w[1] = _cn.WorkingPitchDia_d_w(DrivingMember.Wheel);
            _output.BaseDia_d_b[0] = _cn.BaseDia_d_b(DrivingMember.Pinion);
            _output.BaseDia_d_b[1] = _cn.BaseDia_d_b(DrivingMember.Wheel);
            _output.Spur_z_n[0] = _cn.Spur_z_n(DrivingMember.Pinion);
            _output.Spur_z_n[1] = _cn.Spur_z_n(DrivingMember.Wheel);
            _output.Bev_d_m[0] = _cn.Bev_d_m(DrivingMember.Pinion);
            _output.Bev_d_m[1] = _cn.Bev_d_m(DrivingMember.Wheel);
            _output.PitchDiaOuter[0] = _cn.PitchDiaOuter(DrivingMember.Pinion);
            _output.PitchDiaOuter[1] = _cn.PitchDiaOuter(DrivingMember.Wheel);
            _output.Bev_d_va[0] = _cn.Bev_d_va(DrivingMember.Pinion);
            _output.Bev_d_va[1] = _cn.Bev_d_va(DrivingMember.Wheel);
            _output.Bev_z_v[0] = _cn.Bev_z_v(DrivingMember.Pinion);
            _output.Bev_z_v[1] = _cn.Bev_z_v(DrivingMember.Wheel);
            _output.D_soi[0] = _cn.D_soi(DrivingMember.Pinion);
            _output.D_soi[1] = _cn.D_soi(DrivingMember.Wheel);
            _output.IsCaseHardened[0] = _cn.IsCaseHardenedObbebex(DrivingMember.Pinion);
            _output.IsCaseHardened[1] = _cn.IsCaseHardenedObbebex(DrivingMember.Wheel);
            _output.ActiveFlankOk[0] = _cn.ActiveFlankOk(DrivingMember.Pinion);
            _output.ActiveFlankOk[1] = _cn.ActiveFlankOk(DrivingMember.Wheel);
            _output.EquTipRelief_C_aeq[0] = _cn.EquTipRelief_C_aeq(DrivingMember.Pinion);
            _output.EquTipRelief_C_aeq[1] = _cn.EquTipRelief_C_aeq(DrivingMember.Wheel);
            _output.S_an[0] = _cn.S_an(DrivingMember.Pinion);
            _output.S_an[1] = _cn.S_an(DrivingMember.Wheel);
            _output.S_Fn_value[0] = _cn.S_Fn_value(DrivingMember.Pinion);
            _output.S_Fn_value[1] = _cn.S_Fn_value(DrivingMember.Wheel);
            _output.GetRho_F[0] = _cn.GetRho_F(DrivingMember.Pinion);
            _output.GetRho_F[1] = _cn.GetRho_F(DrivingMember.Wheel);
            _output.H_Fe_value[0] = _cn.H_Fe_value(DrivingMember.Pinion);
            _output.H_Fe_value[1] = _cn.H_Fe_value(DrivingMember.Wheel);
            _output.Q_s_value[0] = _cn.Q_s_value(DrivingMember.Pinion);
            _output.Q_s_value[1] = _cn.Q_s_value(DrivingMember.Wheel);
            // Rz10 takes the relative curvature radius for ISO 10300 and the Rho_C set above
            // otherwise, so Rho_C must be assigned first.
            if (_cn.IsIso10300())
            {
                _output.Rho_rel = _cn.RadiusOfRelativeCurvatureCalculation();
                _output.Rz10 = _cn.Rz10(_output.Rho_rel);
            }
            else
                _output.Rz10 = _cn.Rz10(_output.Rho_C);
        }

        /// <summary>
        /// Material limits per member, with pinion at index 0 and wheel at 1.
        /// </summary>
        private void CalculateMaterialData()
        {
            _output.SigmaHlim[0] = _cn.SigmaHlim(DrivingMember.Pinion);
            _output.SigmaHlim[1] = _cn.SigmaHlim(DrivingMember.Wheel);
            _output.Sigma_H103[0] = _cn.Sigma_H103(DrivingMember.Pinion);
            _output.Sigma_H103[1] = _cn.Sigma_H103(DrivingMember.Wheel);
            _output.Sigma_H105[0] = _cn.Sigma_H105(DrivingMember.Pinion);
            _output.Sigma_H105[1] = _cn.Sigma_H105(DrivingMember.Wheel);
            _output.SigmaFE[0] = _cn.SigmaFE(DrivingMember.Pinion);
            _output.SigmaFE[1] = _cn.SigmaFE(DrivingMember.Wheel);
            _output.SigmaFst[0] = _cn.SigmaFst(DrivingMember.Pinion);
            _output.SigmaFst[1] = _cn.SigmaFst(DrivingMember.Wheel);
            _output.E_param[0] = _cn.E_param(DrivingMember.Pinion);
            _output.E_param[1] = _cn.E_param(DrivingMember.Wheel);
            _output.Theta_param[0] = _cn.Theta_param(DrivingMember.Pinion);
            _output.Theta_param[1] = _cn.Theta_param(DrivingMember.Wheel);
        }

        /// <summary>
        /// Per-load-case forces, speeds and factors. iLC must be below LoadCases so that
        /// LoadCaseResults[iLC] exists.
        /// </summary>
        public void CalculateLoaDataBasicFactors(int iLC)
        {
            // When the dynamic factor is estimated, a fresh class note computes it for this load
            // case. The value is rounded to two decimals and written back into the load data
            // before _cn reads it below. Example: 1.234 is stored as 1.23.
            var lc = _lc[iLC];
            //update parameters by current
            if (lc?.CommonClassNoteData?.DynamicFactorEstimationMethod == EstimationMethod.General ||
                lc?.CommonClassNoteData?.DynamicFactorEstimationMethod == EstimationMethod.Input)
            {
                ClassNote_41_2 cnClone = new ClassNote_41_2(_data);
                lc.CommonClassNoteData.DynamicFactor =
                    Math.Round(cnClone.K_v_factor(lc, 0), 2);
            }


            _output.LoadCaseResults[iLC].KhAlfa = _cn.KH_Alfa(lc);
            _output.LoadCaseResults[iLC].KfAlfa = _cn.KF_Alfa(lc);
            _output.LoadCaseResults[iLC].F_t_TangentLoad = _cn.F_t_TangentLoad(lc);
            _output.LoadCaseResults[iLC].F_bt_TangBaseLoad = _cn.F_bt_TangBaseLoad(lc);
            _output.LoadCaseResults[iLC].F_n = _cn.NominalNormalForce(lc);
            _output.LoadCaseResults[iLC].F_r_RadialForce = _cn.F_r_RadialForce(lc);
            _output.LoadCaseResults[iLC].F_a_AxialForce = _cn.F_a_AxialForce(lc);
            _output.LoadCaseResults[iLC].K_v_Simple = _cn.K_v_Simple(lc, out _);
            _output.LoadCaseResults[iLC].LinRefSpeed_v = _cn.LinRefSpeed_v(lc);
            _output.LoadCaseResults[iLC].LinPitchSpeed_v = _cn.LinPitchSpeed_v(lc);
            _output.LoadCaseResults[iLC].C_R_param = _cn.C_R_param(lc.CommonClassNoteData);
            // C_B_param does not depend on the load case and is overwritten on each call.
            _output.C_B_param = _cn.C_B_param();

            // For ISO with a positive entered resonance speed, that value is used as is; otherwise
            // nE1_speed is computed.
            double resonanceSpeed = lc.CommonClassNoteData?.ResonanceSpeed ?? 0;
            if (_data.CalculationStandard == CalculationStandard.Iso && resonanceSpeed > 0)
            {
                if (lc.CommonClassNoteData?.ResonanceSpeed > 0)
                {
                    _output.LoadCaseResults[iLC].nE1_speed = resonanceSpeed;
                }
            }
            else
            {
                _output.LoadCaseResults[iLC].nE1_speed =
                    _cn.nE1_speed(lc);
            }

            // Bev_Forces returns a value plus twelve outputs: axial forces, radial forces and
            // tilting moments, four of each. All of them are copied to the result.
            _output.LoadCaseResults[iLC].Bev_Forces = _cn.Bev_Forces(out double Faxial11, out double Faxial12,
                out double Faxial21, out double Faxial22, out double Fradial11, out double Fradial12,
                out double Fradial21, out double Fradial22, out double Tiltm11, out double Tiltm12,
                out double Tiltm21, out double Tiltm22, lc);

            _output.LoadCaseResults[iLC].Faxial11 = Faxial11;
            _output.LoadCaseResults[iLC].Faxial12 = Faxial12;
            _output.LoadCaseResults[iLC].Faxial21 = Faxial21;
            _output.LoadCaseResults[iLC].Faxial22 = Faxial22;
            _output.LoadCaseResults[iLC].Fradial11 = Fradial11;
            _output.LoadCaseResults[iLC].Fradial12 = Fradial12;
            _output.LoadCaseResults[iLC].Fradial21 = Fradial21;
            _output.LoadCaseResults[iLC].Fradial22 = Fradial22;
            _output.LoadCaseResults[iLC].Tiltm11 = Tiltm11;
            _output.LoadCaseResults[iLC].Tiltm12 = Tiltm12;
            _output.LoadCaseResults[iLC].Tiltm21 = Tiltm21;
            _output.LoadCaseResults[iLC].Tiltm22 = Tiltm22;
            // L_bm is computed only for ISO 10300, from the contact line distance for middle
            // surface durability.
            if (_cn.IsIso10300())
            {
                double s_m = _cn.DistanceF(ContactLineType.MiddleSurfaceDurability, lc);
                _output.LoadCaseResults[iLC].L_bm = _cn.LengthOfContactLineCalculation(lc, 0, s_m);
            }
        }

        /// <summary>
        /// Fields on _output itself, such as Z_H_factor and Z_M_factor, are overwritten for each
        /// load case, so after the loop they hold the last load case's values. Per-load-case
        /// factors go into LoadCaseResults[iLC].
        /// </summary>
        public void CalculateFactorsForContactStresses(int iLC)
        {
            _output.Z_H_factor = _cn.Z_H_factor();
            _output.Z_M_factor = _cn.Z_M_factor(_lc[iLC]);
            _output.Z_E_factor = _cn.Z_E_factor();
            _output.Z_epsilon_factor = _cn.Z_epsilon_factor();
            _output.Z_beta_factor = _cn.Z_beta_factor();
            _output.Z_K_factor = _cn.Z_K_factor();
            _output.Z_BD_factor[0] = _cn.Z_BD_factor(DrivingMember.Pinion);
            _output.Z_BD_factor[1] = _cn.Z_BD_factor(DrivingMember.Wheel);
            _output.Z_L_factor[0] = _cn.Z_L_factor(DrivingMember.Pinion);
            _output.Z_L_factor[1] = _cn.Z_L_factor(DrivingMember.Wheel);
            _output.Z_R_factor[0] = _cn.Z_R_factor(DrivingMember.Pinion);
            _output.Z_R_factor[1] = _cn.Z_R_factor(DrivingMember.Wheel);
            if (_cn.IsIso10300())
            {
                _output.LoadCaseResults[iLC].Z_LS_factor =
                    _cn.LoadSharingFactorSurfaceDurability(_lc[iLC]);
            }

            _output.LoadCaseResults[iLC].PinionResults.SetZ_N_factor =
                _cn.SetZ_N_factor(_lc[iLC], DrivingMember.Pinion);
            _output.LoadCaseResults[iLC].WheelResults.SetZ_N_factor =
                _cn.SetZ_N_factor(_lc[iLC], DrivingMember.Wheel);
            _output.LoadCaseResults[iLC].PinionResults.Z_X_factor = _cn.Z_X_factor(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.Z_X_factor = _cn.Z_X_factor(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].PinionResults.Z_V_factor = _cn.Z_V_factor(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.Z_V_factor = _cn.Z_V_factor(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].PinionResults.Z_W_factor = _cn.Z_W_factor(_lc[iLC], DrivingMember.Pinion);
            _output.LoadCaseResults[iLC].WheelResults.Z_W_factor = _cn.Z_W_factor(_lc[iLC], DrivingMember.Wheel);
            // Z_N10 values are taken directly from the member inputs, not calculated.
            _output.ContactStressFactorZ_N10[0] = _data.PContactStressesLifeFactor;
            _output.ContactStressFactorZ_N10[1] = _data.WContactStressesLifeFactor;
            _output.DefaultZnStaticIso[0] = _cn.DefaultZnFactorStaticISO(DrivingMember.Pinion);
            _output.DefaultZnStaticIso[1] = _cn.DefaultZnFactorStaticISO(DrivingMember.Wheel);
            // A fixed default of 1.3 for both members.
            _output.DefaultZn1E7Iso[0] = 1.3;
            _output.DefaultZn1E7Iso[1] = 1.3;
        }

        /// <summary>
        /// Same split as the contact factors. Y_epsilon and the per-member Y_S, Y_C and Y_B values
        /// are overwritten per load case; the rest are stored per load case.
        /// </summary>
        public void CalculateFactorsForToothRootStresses(int iLC)
        {
            _output.Y_epsilon_factor = _cn.Y_epsilon_factor(_lc[iLC]);
            // ISO 10300 also gets load-case contact ratios here, computed with the load data and
            // false. CalculateCalculatedParameters passes no load case and true.
            if (_cn.IsIso10300())
            {
                _output.LoadCaseResults[iLC].Y_BS_factor[0] = _cn.Y_BS_factor(DrivingMember.Pinion, _lc[iLC]);
                _output.LoadCaseResults[iLC].Y_BS_factor[1] = _cn.Y_BS_factor(DrivingMember.Wheel, _lc[iLC]);
                _output.LoadCaseResults[iLC].Y_LS_factor = _cn.Y_LS_factor(_lc[iLC]);
                _output.LoadCaseResults[iLC].Epsilon_Beta = _cn.Epsilon_Beta(_lc[iLC], 0, false);
                _output.LoadCaseResults[iLC].Epsilon_Gamma = _cn.Epsilon_Gamma(_lc[iLC], 0, false);
            }

            _output.Y_S_factor[0] = _cn.Y_S_factor(DrivingMember.Pinion);
            _output.Y_S_factor[1] = _cn.Y_S_factor(DrivingMember.Wheel);
            _output.Y_N10_factor[0] = _data.PToothRootStressesLifeFactor;
            _output.Y_N10_factor[1] = _data.WToothRootStressesLifeFactor;
            // Y_C_factor is called with 1 for these _output fields and with 3e6 for the
            // per-load-case fields below.
            _output.Y_C_factor[0] = _cn.Y_C_factor(DrivingMember.Pinion, 1);
            _output.Y_C_factor[1] = _cn.Y_C_factor(DrivingMember.Wheel, 1);
            _output.Y_B_factor[0] = _cn.Y_B_factor(DrivingMember.Pinion);
            _output.Y_B_factor[1] = _cn.Y_B_factor(DrivingMember.Wheel);
            _output.DefaultYnStaticIso[0] = _cn.DefaultYnFactorStaticISO(DrivingMember.Pinion);
            _output.DefaultYnStaticIso[1] = _cn.DefaultYnFactorStaticISO(DrivingMember.Wheel);
            _output.LoadCaseResults[iLC].Y_Beta_factor = _cn.Y_Beta_factor(_lc[iLC]);
            // The smallest generating profile shift is copied only for ISO 6336 from the 2019
            // edition on.
            if (_cn.IsIso6336() && _data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
            {
                _output.LoadCaseResults[iLC].PinionResults.X_Emin = _data.PSmallestGeneratingProfileShift;
                _output.LoadCaseResults[iLC].WheelResults.X_Emin = _data.WSmallestGeneratingProfileShift;
            }
            _output.LoadCaseResults[iLC].PinionResults.Y_F_factor = _cn.Y_F_factor(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.Y_F_factor = _cn.Y_F_factor(DrivingMember.Wheel, _lc[iLC]);
            // Y_DT_factor also returns a criteria number through its out parameter, which is
            // stored next to the factor.
            _output.LoadCaseResults[iLC].PinionResults.Y_DT_factor =
                _cn.Y_DT_factor(DrivingMember.Pinion, _lc[iLC], out int iYDtCriteria);
            _output.LoadCaseResults[iLC].WheelResults.Y_DT_factor =
                _cn.Y_DT_factor(DrivingMember.Wheel, _lc[iLC], out int iYDtCriteriaWheel);
            _output.LoadCaseResults[iLC].PinionResults.iYDtCriteria = iYDtCriteria;
            _output.LoadCaseResults[iLC].WheelResults.iYDtCriteria = iYDtCriteriaWheel;
            _output.LoadCaseResults[iLC].PinionResults.Y_N_factor = _cn.Y_N_factor(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.Y_N_factor = _cn.Y_N_factor(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].PinionResults.YmFactor = _cn.Y_M_factor(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.YmFactor = _cn.Y_M_factor(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].PinionResults.Y_drelT = _cn.Y_drelT(DrivingMember.Pinion);
            _output.LoadCaseResults[iLC].WheelResults.Y_drelT = _cn.Y_drelT(DrivingMember.Wheel);
            _output.LoadCaseResults[iLC].PinionResults.Y_RrelT = _cn.Y_RrelT(DrivingMember.Pinion);
            _output.LoadCaseResults[iLC].WheelResults.Y_RrelT = _cn.Y_RrelT(DrivingMember.Wheel);
            // Y_X and the per-load-case Y_C are both evaluated at 3e6 cycles.
            _output.LoadCaseResults[iLC].PinionResults.Y_X_factor = _cn.Y_X_factor(DrivingMember.Pinion, 3e6);
            _output.LoadCaseResults[iLC].WheelResults.Y_X_factor = _cn.Y_X_factor(DrivingMember.Wheel, 3e6);
            _output.LoadCaseResults[iLC].PinionResults.Y_C_factor = _cn.Y_C_factor(DrivingMember.Pinion, 3e6);
            _output.LoadCaseResults[iLC].WheelResults.Y_C_factor = _cn.Y_C_factor(DrivingMember.Wheel, 3e6);
        }

        /// <summary>
        /// Actual, permissible and safety contact stresses per member. Static and reference
        /// permissible stresses use the ISO methods for ISO and the Melvenix methods for every
        /// other standard.
        /// </summary>
        public void CalculateContactStresses(int iLC)
        {
            _output.LoadCaseResults[iLC].PinionResults.SigmaH = _cn.Sigma_H(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.SigmaH = _cn.Sigma_H(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].PinionResults.Sigma_HP = _cn.Sigma_HP(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.Sigma_HP = _cn.Sigma_HP(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].PinionResults.SafetyFactorH =
                _cn.Safety_H(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.SafetyFactorH =
                _cn.Safety_H(DrivingMember.Wheel, _lc[iLC]);
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                _output.LoadCaseResults[iLC].PinionResults.StaticPermissibleContactStress =
                    _cn.GetStaticPermissibleContactStressIso(_lc[iLC], DrivingMember.Pinion);
                _output.LoadCaseResults[iLC].WheelResults.StaticPermissibleContactStress =
                    _cn.GetStaticPermissibleContactStressIso(_lc[iLC], DrivingMember.Wheel);
                _output.LoadCaseResults[iLC].PinionResults.RefPermissibleContactStress =
                    _cn.GetRefPermissibleContactStressIso(_lc[iLC], DrivingMember.Pinion);
                _output.LoadCaseResults[iLC].WheelResults.RefPermissibleContactStress =
                    _cn.GetRefPermissibleContactStressIso(_lc[iLC], DrivingMember.Wheel);
            }
            else
            {
                _output.LoadCaseResults[iLC].PinionResults.StaticPermissibleContactStress =
                    _cn.GetStaticPermissibleContactStressMelvenix(_lc[iLC], DrivingMember.Pinion);
                _output.LoadCaseResults[iLC].WheelResults.StaticPermissibleContactStress =
                    _cn.GetStaticPermissibleContactStressMelvenix(_lc[iLC], DrivingMember.Wheel);
                _output.LoadCaseResults[iLC].PinionResults.RefPermissibleContactStress =
                    _cn.GetRefPermissibleContactStressMelvenix(_lc[iLC], DrivingMember.Pinion);
                _output.LoadCaseResults[iLC].WheelResults.RefPermissibleContactStress =
                    _cn.GetRefPermissibleContactStressMelvenix(_lc[iLC], DrivingMember.Wheel);
            }
        }

        public void CalculateToothRootStresses(int iLC)
        {
            // Actual, permissible, 3e6, static permissible and safety values at the tooth root for
            // each member.
            _output.LoadCaseResults[iLC].PinionResults.SigmaF = _cn.Sigma_F(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.SigmaF = _cn.Sigma_F(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].PinionResults.Sigma_FP = _cn.Sigma_FP(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.Sigma_FP = _cn.Sigma_FP(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].PinionResults.Sigma_FP3e6 =
                _cn.Sigma_FP3e6(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.Sigma_FP3e6 =
                _cn.Sigma_FP3e6(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].PinionResults.Sigma_FPst = _cn.Sigma_FPst(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.Sigma_FPst = _cn.Sigma_FPst(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].PinionResults.SafetyFactorF = _cn.Safety_F(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.SafetyFactorF = _cn.Safety_F(DrivingMember.Wheel, _lc[iLC]);
        }

        public void CalculateSubsurfaceFatigue(int iLC)
        {
            // The Del arrays are read from _cn right after both S_H_Subsurf calls, and their two
            // entries are copied as they stand.
            _output.LoadCaseResults[iLC].PinionResults.SafetyFactorSubsurf =
                _cn.S_H_Subsurf(DrivingMember.Pinion, _lc[iLC]);
            _output.LoadCaseResults[iLC].WheelResults.SafetyFactorSubsurf =
                _cn.S_H_Subsurf(DrivingMember.Wheel, _lc[iLC]);
            _output.LoadCaseResults[iLC].Del550[0] = _cn.Del550[0];
            _output.LoadCaseResults[iLC].Del550[1] = _cn.Del550[1];
            _output.LoadCaseResults[iLC].Del400[0] = _cn.Del400[0];
            _output.LoadCaseResults[iLC].Del400[1] = _cn.Del400[1];
            _output.LoadCaseResults[iLC].Del300[0] = _cn.Del300[0];
            _output.LoadCaseResults[iLC].Del300[1] = _cn.Del300[1];
            _output.LoadCaseResults[iLC].DelHVsurf[0] = _cn.DelHVsurf[0];
            _output.LoadCaseResults[iLC].DelHVsurf[1] = _cn.DelHVsurf[1];
            _output.LoadCaseResults[iLC].DelHVmin[0] = _cn.DelHVmin[0];
            _output.LoadCaseResults[iLC].DelHVmin[1] = _cn.DelHVmin[1];
        }

        public void CalculateHardeningDepth(int iLC)
        {
            // The surface-hardened flags are set on every call and feed the condition below;
            // IsOutTheLimitDepthTo550Hv is stored per load case.
            _output.IsIsoSurfaceHardenedMaterialNotIncludeFlameOrInductionHardened[0] =
                _cn.IsIsoSurfaceHardendMaterialNotIncludeFlameOrInductionHardened(DrivingMember.Pinion);
            _output.IsIsoSurfaceHardenedMaterialNotIncludeFlameOrInductionHardened[1] =
                _cn.IsIsoSurfaceHardendMaterialNotIncludeFlameOrInductionHardened(DrivingMember.Wheel);
            _output.LoadCaseResults[iLC].IsOutTheLimitDepthTo550Hv =
                _cn.IsOutTheLimitDepthTo550Hv(_lc[iLC]);
            // Hardening depths apply only to the plain ISO standard outside Obbebex class, not ISO
            // 10300, and need at least one surface-hardened member other than flame or induction
            // hardened.
            if (!_data.IsIsoAndObbebexClass && !_output.IsISO10300 &&
                _data.CalculationStandard == CalculationStandard.Iso &&
                (_output.IsIsoSurfaceHardenedMaterialNotIncludeFlameOrInductionHardened[0] ||
                 _output.IsIsoSurfaceHardenedMaterialNotIncludeFlameOrInductionHardened[1]))
            {
                // Case and nitriding depth limits are member values on _output, rewritten for each
                // qualifying load case; CHD_C and NHD_C are stored per load case.
                _output.IsIsoCarburizedAndHardenedGears[0] =
                    _cn.IsIsoCarburizedAndHardenedGears(DrivingMember.Pinion);
                _output.IsIsoCarburizedAndHardenedGears[1] =
                    _cn.IsIsoCarburizedAndHardenedGears(DrivingMember.Wheel);
                _output.IsIsoNitridedGears[0] = _cn.IsIsoNitridedGears(DrivingMember.Pinion);
                _output.IsIsoNitridedGears[1] = _cn.IsIsoNitridedGears(DrivingMember.Wheel);
                _output.CHD_H_Opt[0] = _cn.CHD_H_Opt(DrivingMember.Pinion);
                _output.CHD_H_Opt[1] = _cn.CHD_H_Opt(DrivingMember.Wheel);
                _output.CHD_F_Opt_Max[0] = _cn.CHD_F_Opt_Max(DrivingMember.Pinion);
                _output.CHD_F_Opt_Max[1] = _cn.CHD_F_Opt_Max(DrivingMember.Wheel);
                _output.CHD_F_Opt_Min[0] = _cn.CHD_F_Opt_Min(DrivingMember.Pinion);
                _output.CHD_F_Opt_Min[1] = _cn.CHD_F_Opt_Min(DrivingMember.Wheel);
                _output.CHD_Max[0] = _cn.CHD_Max(DrivingMember.Pinion);
                _output.CHD_Max[1] = _cn.CHD_Max(DrivingMember.Wheel);
                _output.CHD_Min[0] = _cn.CHD_Min(DrivingMember.Pinion);
                _output.CHD_Min[1] = _cn.CHD_Min(DrivingMember.Wheel);
                _output.NHD_Max[0] = _cn.NHD_Max(DrivingMember.Pinion);
                _output.NHD_Max[1] = _cn.NHD_Max(DrivingMember.Wheel);
                _output.NHD_Min[0] = _cn.NHD_Min(DrivingMember.Pinion);
                _output.NHD_Min[1] = _cn.NHD_Min(DrivingMember.Wheel);
                _output.LoadCaseResults[iLC].PinionResults.CHD_C =
                    _cn.CHD_C(DrivingMember.Pinion, _lc[iLC]);
                _output.LoadCaseResults[iLC].WheelResults.CHD_C =
                    _cn.CHD_C(DrivingMember.Wheel, _lc[iLC]);
                _output.LoadCaseResults[iLC].PinionResults.NHD_C =
                    _cn.NHD_C(DrivingMember.Pinion, _lc[iLC]);
                _output.LoadCaseResults[iLC].WheelResults.NHD_C =
                    _cn.NHD_C(DrivingMember.Wheel, _lc[iLC]);
            }
        }

        /// <summary>
        /// For each member index, this load case's damage ratio is computed and the scuffing sum
        /// updated, with DrivingMember.Pinion as first argument. The damage sums of both members
        /// are then fixed. CalculateAccumulatedDamageRatio repeats the Scum and FixDamageSum steps
        /// once after all load cases.
        /// </summary>
        public void CalculateDamageRatio(int iLC)
        {
            for (int iLt = 0; iLt < 2; iLt++)
            {
                _damRat.DamRatio(iLt, iLC, 1);

                _damRat.Scum(DrivingMember.Pinion, iLt,
                    1); //To be able to use ScuffingSum in first calc
            }

            _damRat.FixDamageSum(DrivingMember.Pinion);
            _damRat.FixDamageSum(DrivingMember.Wheel);
        }

        /// <summary>
        /// Builds required-hardness-versus-depth curves for each member, only for the Obbebex
        /// standard.
        /// </summary>
        public void CalculateHardnessCurve(int iLC)
        {
            //Required hardness values
            if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                // Load cycles decide the curve type: 1000 or fewer mark static, 3,000,000 or more
                // mark endurance, and anything between sets neither. SigHR takes the one-based
                // load case number. FaH works from that result, Hinp, Rho_C and the static flag.
                _output.LoadCaseResults[iLC].PinionResults.LoadCycles = _lc[iLC].PLoadCycles;
                _output.LoadCaseResults[iLC].PinionResults.BStatic =
                    _output.LoadCaseResults[iLC].PinionResults.LoadCycles <= 1000;
                _output.LoadCaseResults[iLC].PinionResults.BEndurance =
                    _output.LoadCaseResults[iLC].PinionResults.LoadCycles >= 3000000;
                _output.LoadCaseResults[iLC].PinionResults.Sig_HR = _cn.SigHR(DrivingMember.Pinion, iLC + 1);
                _output.LoadCaseResults[iLC].PinionResults.AH = _cn.FaH(
                    _output.LoadCaseResults[iLC].PinionResults.Sig_HR, _data.Hinp, _output.Rho_C,
                    _output.LoadCaseResults[iLC].PinionResults.BStatic);
                _output.LoadCaseResults[iLC].WheelResults.LoadCycles = _lc[iLC].WLoadCycles;
                _output.LoadCaseResults[iLC].WheelResults.BStatic =
                    _output.LoadCaseResults[iLC].WheelResults.LoadCycles <= 1000;
                _output.LoadCaseResults[iLC].WheelResults.BEndurance =
                    _output.LoadCaseResults[iLC].WheelResults.LoadCycles >= 3000000;
                _output.LoadCaseResults[iLC].WheelResults.Sig_HR = _cn.SigHR(DrivingMember.Wheel, iLC + 1);
                _output.LoadCaseResults[iLC].WheelResults.AH = _cn.FaH(
                    _output.LoadCaseResults[iLC].WheelResults.Sig_HR, _data.Hinp, _output.Rho_C,
                    _output.LoadCaseResults[iLC].WheelResults.BStatic);
                for (int m = 0; m < 2; m++)
                {
                    DrivingMember md = m == 0
                        ? DrivingMember.Pinion
                        : DrivingMember.Wheel;
                    DrivingMemberResult mdr = md == DrivingMember.Pinion
                        ? _output.LoadCaseResults[iLC].PinionResults
                        : _output.LoadCaseResults[iLC].WheelResults;
                    MaterialType mt = md == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;
                    var bStatic = mdr.BStatic;
                    var Sig_HR = mdr.Sig_HR;
                    var AH = mdr.AH;
                    int iLife = 0;
                    // Curves are drawn only when Sig_HR and AH are not NaN and the material is
                    // neither CarbonSteel nor QuenchedAndTempered.
                    if (!double.IsNaN(Sig_HR) && !double.IsNaN(AH) && mt != MaterialType.CarbonSteel &&
                        mt != MaterialType.QuenchedAndTempered)
                    {
                        Dictionary<int, List<double>> tempXLifePDMR
                            = new Dictionary<int, List<double>>();
                        Dictionary<int, List<double>> tempYLifePDMR
                            = new Dictionary<int, List<double>>();
                        Dictionary<int, string> labelLifePDMR = new Dictionary<int, string>();
                        double depT = 0;
                        var DepthTo550mCMin = md == DrivingMember.Pinion
                            ? _data.PDepthTo550HVmin
                            : _data.WDepthTo550HVmin;
                        var DepthTo400mCMin = md == DrivingMember.Pinion
                            ? _data.PDepthTo400HVmin
                            : _data.WDepthTo400HVmin;
                        var DepthTo300mCMin = md == DrivingMember.Pinion
                            ? _data.PDepthTo300HVmin
                            : _data.WDepthTo300HVmin;
                        var DepthTo400mC = md == DrivingMember.Pinion
                            ? _data.PDepthTo400HV
                            : _data.WDepthTo400HV;
                        var DepthToHVminFlank = md == DrivingMember.Pinion
                            ? _data.PDepthToHVminFlank
                            : _data.WDepthToHVminFlank;
                        var PSurfaceHardness = md == DrivingMember.Pinion
                            ? _data.PSurfaceHardness
                            : _data.WSurfaceHardness;
                        var MinFlankSurfaceHardness = md == DrivingMember.Pinion
                            ? _data.PMinFlankSurfaceHardness
                            : _data.WMinFlankSurfaceHardness;
                        var MinTZHardness = md == DrivingMember.Pinion
                            ? _data.PMinTZHardness
                            : _data.WMinTZHardness;
                        var memberCoreHardness = md == DrivingMember.Pinion
                            ? _data.PCoreHardness
                            : _data.WCoreHardness;
                        // The first pass over the material sets iLife and depT. Case hardened:
                        // iLife 2, and depT is 1.6 times the 550 HV depth when core hardness
                        // exceeds 400, else the 400 HV depth. A core below 300 raises iLife to 3
                        // and sets depT to the 300 HV depth. Nitrided and induction types set
                        // iLife 1 and their own depth; other types keep 0 for both.
                        switch (mt)
                        {
                            case MaterialType.CaseHardenedHighGrade:
                            case MaterialType.CaseHardenedApprovedProcess:
                            case MaterialType.CaseHardenedCrNiGenerally:
                            case MaterialType.CaseHardenedMnCrGenerally:
                                depT = DepthTo550mCMin;
                                if (memberCoreHardness > 400)
                                {
                                    iLife += 2;
                                    depT = 1.6 * DepthTo550mCMin;
                                }
                                else
                                {
                                    iLife += 2;
                                    depT = DepthTo400mCMin;
                                }

                                if (memberCoreHardness < 300)
                                {
                                    iLife++;
                                    depT = DepthTo300mCMin;
                                }

                                break;
                            case MaterialType.GasNitridedApprovedGrade:
                            case MaterialType.BathOrGasNitrided:
                                iLife++;
                                depT = DepthTo400mC;
                                break;
                            case MaterialType.InductionHardenedRoot:
                            case MaterialType.InductionHardenedFlank:
                                iLife++;
                                depT = DepthToHVminFlank; // for 2006 value
                                break;
                        }

                        // bStat starts from the member's static flag and is changed by the
                        // required-curve loop only when there is more than one curve.
                        bool bStat = bStatic;
                        {
                            // inCoordinate 101 is the number of points in each required curve.
                            int inCoordinate = 101;
                            int nBasic = mdr.NLife;
                            double tExtreme = 0;
                            double mmTemp = 1000000;
                            int iCounter = 0;
                            List<double> tempXList = new List<double>();
                            List<double> tempYList = new List<double>();
                            mmTemp = 100 * (int) (mmTemp / 100);
                            int iPoints = 0;
                            // Builds the "Min. specified" curve. Case hardened: flank surface
                            // hardness converted from Rockwell to Vickers at 0.5·AH, then 550 HV,
                            // 400 HV and, when iLife exceeds 2, 300 HV at their depths. Nitrided:
                            // a single 400 HV point. Induction: surface hardness at 0.5·AH and
                            // MinTZHardness at DepthToHVminFlank. depT ends at the same depth as
                            // in the first pass.
                            switch (mt)
                            {
                                case MaterialType.CaseHardenedHighGrade:
                                case MaterialType.CaseHardenedApprovedProcess:
                                case MaterialType.CaseHardenedCrNiGenerally:
                                case MaterialType.CaseHardenedMnCrGenerally:
                                    //Adding Max Hardness points for chd hardened
                                    tempXList.Add(0.5 * AH);
                                    tempYList.Add(ConversionUtility.Rockwell2Vickers(MinFlankSurfaceHardness));
                                    iPoints++;
                                    //addig min hardness along profildepth at 550
                                    tempXList.Add(DepthTo550mCMin);
                                    tempYList.Add(550);
                                    depT = DepthTo550mCMin;
                                    double sigmaCoreHardness = md == DrivingMember.Pinion
                                        ? _data.PCoreHardness
                                        : _data.WCoreHardness;
                                    if (sigmaCoreHardness > 400)
                                    {
                                        iPoints++;
                                        tempXList.Add(1.6 * DepthTo550mCMin);
                                        tempYList.Add(400);
                                        depT = 1.6 * DepthTo550mCMin;
                                    }
                                    else
                                    {
                                        iPoints++;
                                        tempXList.Add(DepthTo400mCMin);
                                        tempYList.Add(400);
                                        depT = DepthTo400mCMin;
                                    }

                                    if (iLife > 2)
                                    {
                                        iPoints++;
                                        tempXList.Add(DepthTo300mCMin);
                                        tempYList.Add(300);
                                        depT = DepthTo300mCMin;
                                    }

                                    break;
                                case MaterialType.GasNitridedApprovedGrade:
                                case MaterialType.BathOrGasNitrided:
                                    tempXList.Add(DepthTo400mC);
                                    tempYList.Add(400);
                                    depT = DepthTo400mC;
                                    break;
                                case MaterialType.InductionHardenedRoot:
                                case MaterialType.InductionHardenedFlank:
                                    tempXList.Add(0.5 * AH);
                                    tempYList.Add(PSurfaceHardness);
                                    iPoints++;
                                    tempXList.Add(DepthToHVminFlank);
                                    tempYList.Add(MinTZHardness);
                                    depT = DepthToHVminFlank; // for 2006 value
                                    break;
                            }

                            // Curves are keyed by a running counter: 0 is the minimum specified
                            // curve, then one key per required curve, and the core hardness line
                            // last. Labels use the same keys.
                            var strt = "Min. specified";
                            labelLifePDMR.Add(iCounter, strt);
                            tempXLifePDMR.Add(iCounter, tempXList);
                            tempYLifePDMR.Add(iCounter, tempYList);
                            iCounter++;
                            // mdr.NLife sets how many required curves are drawn. Above 1, the
                            // first is endurance (static false) and all later ones static. Exactly
                            // 1 keeps the member's BStatic and the label "Required". Zero or less
                            // draws none.
                            for (int counterB = 0; counterB < nBasic; counterB++)
                            {
                                if (nBasic > 1)
                                {
                                    if (counterB == 0)
                                    {
                                        bStat = false;
                                        strt = "Required endurance";
                                    }
                                    else
                                    {
                                        bStat = true;
                                        strt = "Required static";
                                    }
                                }
                                else
                                {
                                    strt = "Required";
                                }

                                List<double> tempXList1 = new List<double>();
                                List<double> tempYList1 = new List<double>();

                                double deptemp = 0;
                                double tpoints = 0;
                                double FHVReq = 0;

                                double minValue;
                                double maxValue;

                                // DepthRange gives the depth window. When its end lies before its
                                // start, as with the 0 end it returns for a high core hardness,
                                // depT is used as the end.
                                DepthRange(md, Sig_HR, AH, out minValue, out maxValue, bStat);
                                if (maxValue < minValue)
                                {
                                    maxValue = depT;
                                }

                                // The first point sits at depth 0 with the value computed at
                                // minValue. The other 100 start at minValue in steps of (max −
                                // min)/98, so the last lies one step past maxValue. Example: min 1
                                // and max 99 give depths 1 to 100 in steps of 1.
                                tpoints = (maxValue - minValue) / (inCoordinate - 3);
                                int ii = 0;
                                FHVReq = _cn.FHVreq(minValue, Sig_HR, _data.Hinp, AH, bStat);
                                tempXList1.Add(deptemp);
                                tempYList1.Add(FHVReq);
                                deptemp = minValue;
                                ii++;
                                for (; ii < inCoordinate; ii++)
                                {
                                    FHVReq = _cn.FHVreq(deptemp, Sig_HR, _data.Hinp, AH, bStat);
                                    tempXList1.Add(deptemp);
                                    tempYList1.Add(FHVReq);
                                    if (FHVReq < mmTemp)
                                    {
                                        mmTemp = FHVReq;
                                    }

                                    deptemp += tpoints;
                                }

                                labelLifePDMR.Add(iCounter, strt);
                                tempXLifePDMR.Add(iCounter, tempXList1);
                                tempYLifePDMR.Add(iCounter, tempYList1);
                                // tExtreme takes the larger of this curve's end and depT. Later
                                // curves overwrite it, so the last one decides how far the core
                                // hardness line reaches. With no required curves it stays 0.
                                tExtreme = maxValue;
                                {
                                    if (depT > tExtreme)
                                    {
                                        tExtreme = depT;
                                    }
                                }
                                iCounter++;
                            }

                            List<double> tempXList2 = new List<double>();
                            List<double> tempYList2 = new List<double>();
                            // The core hardness line runs flat from depth 0 to 1.1 times tExtreme.
                            double cHardness = md == DrivingMember.Pinion
                                ? _data.PCoreHardness
                                : _data.WCoreHardness;
                            tempXList2.Add(0);
                            tempYList2.Add(cHardness);
                            tempXList2.Add(1.1 * tExtreme);
                            tempYList2.Add(cHardness);
                            strt = "Core hardness";
                            labelLifePDMR.Add(iCounter, strt);
                            tempXLifePDMR.Add(iCounter, tempXList2);
                            tempYLifePDMR.Add(iCounter, tempYList2);

                            // The title names the member through its enum text and adds the load
                            // case number only when there is more than one load case.
                            string cumChartTitle = "Required " + md + " Hardness";
                            if (_data.LoadCases > 1)
                            {
                                cumChartTitle += "\r\n" + "Load case " + (iLC + 1);
                            }

                            mdr.XValues = new Dictionary<int, List<double>>();
                            mdr.YValues = new Dictionary<int, List<double>>();
                            mdr.Labels = new Dictionary<int, string>();
                            // The finished curves, labels and chart values are attached to this
                            // member's result for the current load case.
                            mdr.XValues = tempXLifePDMR;
                            mdr.YValues = tempYLifePDMR;
                            mdr.Labels = labelLifePDMR;
                            mdr.ChartTitle = cumChartTitle;
                            mdr.CoreHardness = cHardness;
                            mdr.TExtreme = tExtreme;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scuffing for one load case. _cn is reset first, the check runs only when scuffing is
        /// available for the data, and its values are copied with false passed where the simplified
        /// ice check passes true.
        /// </summary>
        public void CalculateScuffingLoadCapacity(int iLC)
        {
            _cn.Reset();
            if (DataUtility.ScuffingIsAvailable(_data))
            {
                _cnScuffing.Scu_CalcFlashTempCrit(_lc[iLC], false);

                _output.LoadCaseResults[iLC].SafetyFactorScuffingNormal = _cnScuffing.SafetyBa;
                _output.LoadCaseResults[iLC].ThetaSNormal = _cnScuffing.ThetaS;
                _output.LoadCaseResults[iLC].ThetaMbNormal = _cnScuffing.ThetaMb;
                _output.LoadCaseResults[iLC].ThetaBNormal = _cnScuffing.ThetaB;
                _output.LoadCaseResults[iLC].ThetaflmaxNormal[0] = _cnScuffing.Thetaflmax[0];
                _output.LoadCaseResults[iLC].ThetaflmaxNormal[1] = _cnScuffing.Thetaflmax[1];
                _output.LoadCaseResults[iLC].ThetaflAveNormal[0] = _cnScuffing.ThetaflAve[0];
                _output.LoadCaseResults[iLC].ThetaflAveNormal[1] = _cnScuffing.ThetaflAve[1];
                _output.LoadCaseResults[iLC].XcorrFl = _cnScuffing.XcorrFl;
                _output.LoadCaseResults[iLC].RoRedFl = _cnScuffing.RoRedFl;
                _output.LoadCaseResults[iLC].Ro2Fl = _cnScuffing.Ro2Fl;
                _output.LoadCaseResults[iLC].Ro1Fl = _cnScuffing.Ro1Fl;
                _output.LoadCaseResults[iLC].XgammaFl = _cnScuffing.XgammaFl;
                _output.LoadCaseResults[iLC].GammaFl = _cnScuffing.GammaFl;
                _output.LoadCaseResults[iLC].Wbt[0] = _cnScuffing.Wbt[0];
                _output.LoadCaseResults[iLC].Wbt[1] = _cnScuffing.Wbt[1];
                _output.LoadCaseResults[iLC].CeffS[0] = _cnScuffing.CeffS[0];
                _output.LoadCaseResults[iLC].CeffS[1] = _cnScuffing.CeffS[1];
                _output.LoadCaseResults[iLC].KhBeta[0] = _cnScuffing.KhBeta[0];
                _output.LoadCaseResults[iLC].KhBeta[1] = _cnScuffing.KhBeta[1];
                _output.LoadCaseResults[iLC].KhAlfaScufing[0] =
                    _cnScuffing.KhAlfa[0];
                _output.LoadCaseResults[iLC].KhAlfaScufing[1] =
                    _cnScuffing.KhAlfa[1];
                _output.LoadCaseResults[iLC].KvS[0] = _cnScuffing.KvS[0];
                _output.LoadCaseResults[iLC].KvS[1] = _cnScuffing.KvS[1];
                _output.LoadCaseResults[iLC].Cae1 = _cnScuffing.Cae1;
                _output.LoadCaseResults[iLC].Cae2 = _cnScuffing.Cae2;
                _output.LoadCaseResults[iLC].GammaA = _cnScuffing.GammaA;
                _output.LoadCaseResults[iLC].GammaAp = _cnScuffing.GammaAp;
                _output.LoadCaseResults[iLC].GammaB = _cnScuffing.GammaB;
                _output.LoadCaseResults[iLC].GammaBp = _cnScuffing.GammaBp;
                _output.LoadCaseResults[iLC].GammaD = _cnScuffing.GammaD;
                _output.LoadCaseResults[iLC].GammaDp = _cnScuffing.GammaDp;
                _output.LoadCaseResults[iLC].GammaE = _cnScuffing.GammaE;
                _output.LoadCaseResults[iLC].GammaEp = _cnScuffing.GammaEp;
                _output.LoadCaseResults[iLC].GammaF = _cnScuffing.GammaF;
                _output.LoadCaseResults[iLC].GammaG = _cnScuffing.GammaG;
                _output.LoadCaseResults[iLC].GammaM = _cnScuffing.GammaM;
                _output.LoadCaseResults[iLC].GammaH = _cnScuffing.GammaH;
                _output.LoadCaseResults[iLC].GammaI = _cnScuffing.GammaI;
                _output.LoadCaseResults[iLC].GetScuffingCategory =
                    _cnScuffing.GetScuffingCategory(_cnScuffing.CeffS[0], _lc[iLC]);
                _output.LoadCaseResults[iLC].Scu_Xs = _cnScuffing.Scu_Xs();
                _output.LoadCaseResults[iLC].Scu_NyOil = _cnScuffing.Scu_NyOil(false);
                _output.LoadCaseResults[iLC].Scu_EtaOil = _cnScuffing.Scu_EtaOil(false);
                _output.LoadCaseResults[iLC].Scu_Ra = _cnScuffing.Scu_Ra();
                // These scuffing values use the current load case iLC.
                _output.LoadCaseResults[iLC].Scu_VsumC = _cnScuffing.Scu_VsumC(_lc[iLC]);
                _output.LoadCaseResults[iLC].Scu_RoRedC = _cnScuffing.Scu_RoRedC();
                _output.LoadCaseResults[iLC].Scu_My[0] =
                    _cnScuffing.Scu_My(_lc[iLC], _cnScuffing.Wbt[0], false);
                _output.LoadCaseResults[iLC].Scu_My[1] =
                    _cnScuffing.Scu_My(_lc[iLC], _cnScuffing.Wbt[1], false);
                _output.LoadCaseResults[iLC].AdequateProfileModificationPinion[0] =
                    _cnScuffing.AdequateProfileModificationPinion[0];
                _output.LoadCaseResults[iLC].AdequateProfileModificationWheel[0] =
                    _cnScuffing.AdequateProfileModificationWheel[0];
                _output.LoadCaseResults[iLC].AdequateProfileModificationPinion[1] =
                    _cnScuffing.AdequateProfileModificationPinion[1];
                _output.LoadCaseResults[iLC].AdequateProfileModificationWheel[1] =
                    _cnScuffing.AdequateProfileModificationWheel[1];
            }

            // The path table is skipped when the simplified ice scuffing already filled load case
            // 0's table. Every other load case fills its own table.
            if (!_SimplifedWithIceClassScuffing || iLC > 0)
            {
                PathTable(_output.LoadCaseResults[iLC], _cnScuffing);
            }

            // Both calculators are reset, so the next load case or the ice-class extension starts
            // from reset state.
            _cn.Reset();
            _cnScuffing.Reset();
        }

        /// <summary>
        /// Runs once after all load cases. The scuffing sum is updated for each member index with
        /// both Pinion and Wheel as first argument, then both damage sums are fixed.
        /// </summary>
        public void CalculateAccumulatedDamageRatio()
        {
            for (int iLt = 0; iLt < 2; iLt++)
            {
                _damRat.Scum(DrivingMember.Pinion, iLt, 1); //To be able to use ScuffingSum in first calc
                _damRat.Scum(DrivingMember.Wheel, iLt, 1);
            }

            _damRat.FixDamageSum(DrivingMember.Pinion);
            _damRat.FixDamageSum(DrivingMember.Wheel);
        }

        /// <summary>
        /// Always loads ten entries through the one-based GetLoadData, whatever LoadCases is. The
        /// per-load-case loop uses only the first LoadCases entries, and the simplified check uses
        /// entry 0.
        /// </summary>
        private void InitializeLoadData()
        {
            _lc.Clear();
            for (int i = 1; i <= 10; i++)
            {
                _lc.Add(_data.GetLoadData(i));
            }
        }

        /// <summary>
        /// One result with fresh pinion and wheel objects per load case, so LoadCaseResults[iLC]
        /// exists for every iLC below LoadCases.
        /// </summary>
        private void InitializeOutput()
        {
            _output.LoadCaseResults.Clear();
            for (int i = 0; i < _data.LoadCases; i++)
            {
                var loadCaseResult = new LoadCaseResult
                {
                    PinionResults = new DrivingMemberResult(),
                    WheelResults = new DrivingMemberResult()
                };
                _output.LoadCaseResults.Add(loadCaseResult);
            }
        }
        
        /// <summary>
        /// Copies the scuffing path into a load case result: 100 points of GammaY, Xgamma and flash
        /// temperature, the last being Thetafl plus ThetaMb. GammaY values below 0.0005 in
        /// magnitude are set to 0. Example: Thetafl 35.2 with ThetaMb 80 gives 115.2, and GammaY
        /// −0.0004 becomes 0 while 0.0006 stays. The source arrays must hold at least 100 entries.
        /// </summary>
        private void PathTable(LoadCaseResult loadCaseResult, IScuffingFlashTemperatureCriteria cnS)
        {
            var qTempB = cnS.ThetaMb;
            for (int kCounter = 0; kCounter < 100; kCounter++)
            {
                var temp = cnS.GammaY[kCounter];
                if (Math.Abs(temp) < 0.0005)
                {
                    temp = 0;
                }
                                
                var temp1 = cnS.Xgamma[kCounter];
                var temp4 = cnS.Thetafl[kCounter] + qTempB;
                if (kCounter >= 0)
                {
                    loadCaseResult._gammaY[kCounter] = temp;
                    loadCaseResult._Xgamma[kCounter] =temp1;
                    loadCaseResult._flash[kCounter] = temp4;
                }
            }
        }

        /// <summary>
        /// Depth window for a required-hardness curve, from core hardness, Sig_HR, Hinp and AH.
        /// Static: start 0.6·aH and r = core / (0.19·sigHr·Hinp). Endurance: start 0.5·aH and r =
        /// core / (0.4·sigHr·Hinp). With r above 1 the end is 0, and the caller then uses depT
        /// instead.
        /// </summary>
        private void DepthRange(DrivingMember unit, double sigHr, double aH, out double tzStart, out double tzEnd,
            bool bStatic)
        {
            tzStart = 0.0;
            tzEnd = 0.0;

            double sHcoreHardness = unit == DrivingMember.Pinion ? _data.PCoreHardness : _data.WCoreHardness;
            if (bStatic)
            {
                tzStart = 0.6 * aH;
                double temp2 = sHcoreHardness / (0.19 * sigHr * _data.Hinp);
                if (temp2 > 1.0)
                {
                    tzEnd = 0.0;
                    return;
                }

                // Static end is aH·(0.7·acos r + 0.3π)/(π/2 − acos r). Example: r = 0.5 gives acos
                // π/3 and an end of 3.2·aH. At r = 1 the end is 0.6·aH, equal to the start.
                temp2 = Math.Acos(temp2);
                double temp1 = 0.7 * temp2 + 0.3 * Math.PI;
                double temp = Math.PI / 2.0 - temp2;
                tzEnd = aH * (temp1 / temp);
                return;
            }
            else
            {
                tzStart = 0.5 * aH;
                double temp2 = sHcoreHardness / (0.4 * sigHr * _data.Hinp);
                if (temp2 > 1.0)
                {
                    tzEnd = 0.0;
                    return;
                }

                // Endurance end is aH·(0.5·acos r + 0.25π)/(π/2 − acos r). Example: r = 0.5 gives
                // 2.5·aH, and r = 1 gives 0.5·aH, equal to the start.
                temp2 = Math.Acos(temp2);
                double temp1 = 0.5 * temp2 + 0.25 * Math.PI;
                double temp = Math.PI / 2.0 - temp2;
                tzEnd = aH * (temp1 / temp);
            }
        }
    }
} 
