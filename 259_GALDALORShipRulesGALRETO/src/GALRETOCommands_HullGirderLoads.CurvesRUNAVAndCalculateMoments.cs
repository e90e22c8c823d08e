using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        /// <summary>
        /// Makes sure the RUNAV curves exist in the ship data set: the still-water curves its loading conditions read
        /// (bending at sea and flooded, shear at sea and, where harbour loads apply, in harbour) and the rule wave
        /// curves at sea. Curves already present are kept, so repeated calls add nothing.
        /// </summary>
        private void CreateMomentAndShearForceCurvesRUNAV()
        {
            if (_csisShip == null)
                return;
            ShipDataDS dataSet = _csisShip.ShipData.DataSet;
            if (dataSet == null)
                return;

            var curves = new List<(CSRCurveBendingOrShear, CSRCurveStillwaterOrWave, CSRCurveCondition, CSRCurveHogOrSag, string)>
            {
                (CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.Seagoing, CSRCurveHogOrSag.Hogging, "User defined/Minimum"),
                (CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.Seagoing, CSRCurveHogOrSag.Sagging, "User defined/Minimum"),
                (CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.Flooding, CSRCurveHogOrSag.Hogging, "User defined/Minimum"),
                (CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.Flooding, CSRCurveHogOrSag.Sagging, "User defined/Minimum"),
                (CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.Seagoing, CSRCurveHogOrSag.Positive, "User defined permissible/Minimum"),
                (CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.Seagoing, CSRCurveHogOrSag.Negative, "User defined permissible/Minimum"),
                (CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.Seagoing, CSRCurveHogOrSag.Hogging, "Rule minimum"),
                (CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.Seagoing, CSRCurveHogOrSag.Sagging, "Rule minimum"),
                (CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.Seagoing, CSRCurveHogOrSag.Positive, "Rule minimum"),
                (CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Wave, CSRCurveCondition.Seagoing, CSRCurveHogOrSag.Negative, "Rule minimum"),
            };
            if (ShipHM.HullGirderLoads.IsHarbourStillWaterLoadsApplicable)
            {
                curves.Add((CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.Harbour, CSRCurveHogOrSag.Positive, "User defined permissible/Minimum"));
                curves.Add((CSRCurveBendingOrShear.Shear, CSRCurveStillwaterOrWave.Stillwater, CSRCurveCondition.Harbour, CSRCurveHogOrSag.Negative, "User defined permissible/Minimum"));
            }

            foreach (var (bendingOrShear, stillOrWave, condition, hogOrSag, description) in curves)
            {
                if (!CurveExist(dataSet, (string)CSRCurveShipType.RUNAV, (string)bendingOrShear, (string)stillOrWave, (string)condition, (string)hogOrSag))
                {
                    CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.RUNAV, (string)bendingOrShear, (string)stillOrWave,
                        (string)condition, (string)hogOrSag, description, (string)CSRCurveType.EnvelopeCurve);
                }
            }
        }

        /// <summary>
        /// Makes sure the vertical wave bending curves of the fatigue condition exist. Offshore units take user-specified
        /// full-load and ballast curves where their unit type admits them (see IsUserValuesApplicable); other ships take
        /// the rule sagging curve (full load) and hogging curve (ballast), labelled with the draught the rule evaluates
        /// them at (see DraughtProvider: Td for container carriers, Tma for ballast, T otherwise).
        /// </summary>
        private void CreateVerticalWaveBendingMomentCurvesForFatigue(ShipDataDS dataSet)
        {
            string bending = (string)CSRCurveBendingOrShear.Bending;
            string wave = (string)CSRCurveStillwaterOrWave.Wave;
            string fatigue = (string)CSRCurveCondition.Fatigue;

            var curves = new List<(CSRCurveHogOrSag, string)>();
            if (ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
            {
                foreach (CSRCurveHogOrSag hogOrSag in new[] { CSRCurveHogOrSag.FullLoad, CSRCurveHogOrSag.Ballast })
                {
                    if (IsUserValuesApplicable(bending, wave, fatigue, (string)hogOrSag))
                        curves.Add((hogOrSag, "User specified"));
                }
            }
            else if (ShipHM.ApplicableRules.IsContainerCarrier)
            {
                curves.Add((CSRCurveHogOrSag.Sagging, "Rule values at design draught (Td)"));
                curves.Add((CSRCurveHogOrSag.Hogging, "Rule values at design draught (Td)"));
            }
            else
            {
                curves.Add((CSRCurveHogOrSag.Sagging, "Rule values at draught moulded (T)"));
                curves.Add((CSRCurveHogOrSag.Hogging, "Rule values at ballast draught (Tma)"));
            }

            foreach (var (hogOrSag, description) in curves)
            {
                if (!CurveExist(dataSet, (string)CSRCurveShipType.GALRETO, bending, wave, fatigue, (string)hogOrSag))
                {
                    CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), (string)CSRCurveShipType.GALRETO, bending, wave, fatigue,
                        (string)hogOrSag, description, (string)CSRCurveType.EnvelopeCurve);
                }
            }
        }

        /// <summary>
        /// Horizontal wave bending moment at XfromAp, read from the rule's Mwh.
        /// </summary>
        public double GetHorWaveMomentForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
            dynamic rule = RuleClient.Rules.Mwh_OK;
            FillWaveRuleInputs(rule);
            return (double)rule.Mwh;
        }

        /// <summary>
        /// Wave torsional moment at XfromAp, read from the rule's Mwt.
        /// </summary>
        public double GetTorsMomentForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
            dynamic rule = RuleClient.Rules.Mwt_OK;
            FillWaveRuleInputs(rule);
            return (double)rule.Mwt;
        }

        /// <summary>
        /// The inputs every wave rule takes, after TransferInputParams has set Xpos and the load scenario; under the
        /// IACS rule set the scenario also carries displacement and waterplane area, as in GetWaveShearForX.
        /// </summary>
        private void FillWaveRuleInputs(dynamic rule)
        {
            double T = ShipHM.MainDimensions.T;
            dynamic rlsdef = Getrlsdef(T);
            if (ShipHM.ApplicableRules.IsCsr_IACS)
                rlsdef = Getrlsdef(T, ShipHM.MainDimensions.Displacement, ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw);
            rule.shipHM = ShipHM;
            rule.HSRCommon = GetHSRCommon();
            rule.dist_AP = Xpos;
            rule.rlsdef = rlsdef;
            rule.HSRDesignLoads = GetHSRDesignLoads();
            rule.assessment = Getassessment();
        }

        /// <summary>
        /// Still-water plus vertical wave bending moment at Lx (sagHog 0 sagging, 1 hogging): the user still-water curve
        /// at sea (seagoing or transit) plus the rule wave moment at sea for full load.
        /// </summary>
        private double GetStillwaterPlusWaveMomentsAtX(double Lx, int sagHog)
        {
            double stillWaterBM = UtilityMethods.GetStillWaterBendingMomentSA(_csisShip, CSRHLoadScenarioEnum.ExtremeSea_SD, (CSRHSagHogEnum)(sagHog + 1), Lx);
            double vertWaveBM = GetVertWaveMomentForX(Lx, sagHog == 0 ? SagOrHogEnum.Sagging : SagOrHogEnum.Hogging, LoadScenarioEnum.Seagoing, AssessmentTypeEnum.Life, LoadingConditionEnum.FullLoad);
            return stillWaterBM + vertWaveBM;
        }

        /// <summary>
        /// Shear counterpart of the moment sum above (sagHog 0 negative, 1 positive shear).
        /// </summary>
        private double GetShearForcesStillwaterPlusWaveAtX(double Lx, int sagHog)
        {
            double stillWaterSF = UtilityMethods.GetStillWaterShearForceSA(_csisShip, CSRHLoadScenarioEnum.ExtremeSea_SD, sagHog != 0, Lx);
            double waveShear = GetWaveShearForX(Lx, sagHog, (int)HarborSeaOrFloodingMode.Sea, 0, 0);
            return stillWaterSF + waveShear;
        }
        /// <summary>
        /// Evaluates one rule curve along the ship: still-water curves at every 0.1 L, wave and combined curves at every
        /// 0.05 L (for offshore units merged with the positions of their user wave bending curves), ice curves at the ice
        /// load positions. valuesOtherSide holds the opposite sag/hog side; on return xAP holds positions from AP.
        /// </summary>
        protected override void CalculateMomentsAndShearForces(int iCurveType, CSRCurveStillwaterOrWave stillwaterOrWave,
            int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4, out double[] xAP, out double[] values, out double[] valuesOtherSide)
        {
            bool shear = iCurveType == (int)BendingShearCurveEnum.DeltaShear;
            if (stillwaterOrWave == CSRCurveStillwaterOrWave.Ice)
                xAP = GetIceXPositions(shear ? CSRCurveBendingOrShear.Shear : CSRCurveBendingOrShear.Bending);
            else if (stillwaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
                xAP = Enumerable.Range(0, 11).Select(i => i * 0.1).ToArray();
            else
            {
                xAP = Enumerable.Range(0, 21).Select(i => i * 0.05).ToArray();
                if (!shear && stillwaterOrWave == CSRCurveStillwaterOrWave.Wave)
                {
                    CSRCurveCondition condition = Harb1Sea2BWE3Flood4 == 12 ? CSRCurveCondition.SeagoingOperating
                        : Harb1Sea2BWE3Flood4 == 13 ? CSRCurveCondition.SeagoingSurvival
                        : Life0Fatigue1 == 1 ? CSRCurveCondition.Fatigue : CSRCurveCondition.Transit;
                    xAP = GetOffshoreCurvePointPositions(xAP, condition);
                }
            }

            values = new double[xAP.Length];
            valuesOtherSide = new double[xAP.Length];
            int sagHogOther = Sag0Hog1 == 0 ? 1 : 0;
            for (int i = 0; i < xAP.Length; i++)
            {
                double Lx = xAP[i] * L + (Lbp - L);
                if (stillwaterOrWave != CSRCurveStillwaterOrWave.Ice)
                {
                    values[i] = RuleValueAt(iCurveType, stillwaterOrWave, Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                    valuesOtherSide[i] = RuleValueAt(iCurveType, stillwaterOrWave, Lx, sagHogOther, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                }
                xAP[i] = Lx;
            }
        }

        private double RuleValueAt(int iCurveType, CSRCurveStillwaterOrWave stillwaterOrWave, double Lx, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            if (iCurveType == (int)BendingShearCurveEnum.DeltaShear)
            {
                if (stillwaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
                    return GetDefaultSWShearForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                if (stillwaterOrWave == CSRCurveStillwaterOrWave.Wave)
                    return GetWaveShearForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
                return GetShearForcesStillwaterPlusWaveAtX(Lx, Sag0Hog1);
            }
            if (stillwaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
                return GetSWMomentForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
            if (stillwaterOrWave == CSRCurveStillwaterOrWave.StillwaterPlusWave)
                return GetStillwaterPlusWaveMomentsAtX(Lx, Sag0Hog1);
            if (iCurveType == (int)BendingIntegrateFactor.Lateral)
                return GetHorWaveMomentForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
            if (iCurveType == (int)BendingShearCurveEnum.Torsion)
                return GetTorsMomentForX(Lx, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
            return GetVertWaveMomentForX(Lx, (SagOrHogEnum)Sag0Hog1, (LoadScenarioEnum)Harb1Sea2BWE3Flood4, (AssessmentTypeEnum)Life0Fatigue1, (LoadingConditionEnum)Full0Bal1Hbal2Homo3Alt4);
        }
    }
}
