/*
 * Computes hull girder load values by copying ship and ice data into dynamic rule objects taken
 * from RuleClient.Rules, setting their inputs as properties, then reading one output back as a
 * double. The ice bow force method reads the ice class data row, the position method returns fixed
 * values from 0 to 1, and the wave moment method first sets shared command state (load case,
 * sag/hog code and the loading condition on ShipHM.Loads) and then builds the moment rule's
 * inputs. That loading condition stays set on ShipHM.Loads after the method returns.
 */
using System.Dynamic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO {
public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
{
    /// <summary>
    /// Returns 0 when the class notations or ice data row is missing, or the ice code is null or
    /// zero. Missing ice fields default to 0, except the breadth at UIWL, which falls back to the
    /// main dimension B.
    /// </summary>
    public double GetDesignVerticalIceForceAtBow(Ship ShipHM)
    {
        var result = 0.0;

        var vessel = ShipHM.CsisShip.ShipData.CVesselClassNotationsAttr;
        var iceDataRow = ShipHM.CsisShip.ShipData.CIceClassDataAttr;

        if (vessel != null && iceDataRow != null)
        {
            // A null ice code counts as 0, so it is treated the same as having no ice class.
            var iceType = vessel.IsmIceCodeNull() ? 0 : vessel.mIceCode;

            if (iceType == 0)
                return result;

            var bow_type = iceDataRow.IsmBluntOrWedgeBowNull() ? 0 : iceDataRow.mBluntOrWedgeBow;
            var alpha_stem = iceDataRow.IsmHullWaterlineAngleAtStemNull() ? 0.0 : iceDataRow.mHullWaterlineAngleAtStem;
            var gamma_stem = iceDataRow.IsmStemAngleNull() ? 0.0 : iceDataRow.mStemAngle;
            var Displacement_UI = iceDataRow.IsmIceDisplacementUpperWlNull() ? 0.0 : iceDataRow.mIceDisplacementUpperWl;
            var L_B = iceDataRow.IsmBowLengthAtUiwlNull() ? 0.0 : iceDataRow.mBowLengthAtUiwl;
            var B_UI = iceDataRow.IsmShipBreadthAtUiwlNull() ? ShipHM.MainDimensions.B : iceDataRow.mShipBreadthAtUiwl;
            var eb = iceDataRow.IsmBowShapeExponentNull() ? 0.0 : iceDataRow.mBowShapeExponent;
            var A_wp = iceDataRow.IsmWaterplaneAreaAwpNull() ? 0.0 : iceDataRow.mWaterplaneAreaAwp;

            // F_IB is read only after all nine inputs have been assigned.
            dynamic rules = RuleClient.Rules;
            var asse = rules.DesignVerticalIceForceAtBow;
            asse.iceType = iceType;
            asse.bowType = bow_type;
            asse.alpha_stem = alpha_stem;
            asse.gamma_stem = gamma_stem;
            asse.Displacement_UI = Displacement_UI;
            asse.L_B = L_B;
            asse.B_UI = B_UI;
            asse.eb = eb;
            asse.A_wp = A_wp;
            result = (double)asse.F_IB;
        }
        return result;
    }
    /// <summary>
    /// Bending returns five fixed points. For shear, Union drops the duplicated 0, 0.6 and 1 and
    /// yields 0, 0.6, 0.9, 1, 0.2, 0.8, so OrderBy is needed to give 0, 0.2, 0.6, 0.8, 0.9, 1.
    /// </summary>
    public double[] GetIceXPositions(CSRCurveBendingOrShear bendingOrShear)
    {
        if (bendingOrShear == CSRCurveBendingOrShear.Bending)
        {
            return new double[] { 0, 0.5, 0.7, 0.95, 1 };
        }
        else
        {
            var shearForceLocations = new double[] { 0, 0.6, 0.9, 1 };
            var IceShearForceLocations = new double[] { 0, 0.2, 0.6, 0.8, 1 };
            return shearForceLocations.Union(IceShearForceLocations).OrderBy(x => x).ToArray();
        }
    }

    public double GetVertWaveMomentForX(double distFromAP, SagOrHogEnum sagOrHog, LoadScenarioEnum loadScenario, AssessmentTypeEnum assessmentType, LoadingConditionEnum loadingCondition)
    {
        // The enum arguments are passed as integers, and the fatigue overrides below run after
        // this call.
        TransferInputParams(distFromAP, (int)sagOrHog, (int)loadScenario, (int)assessmentType, (int)loadingCondition);

        // For FAT SAG/HOG:
        if (ShipHM.ApplicableRules.IsCsr_IACS && assessmentType == AssessmentTypeEnum.Fatigue)
        {
            // Only Sagging maps to load case 5; every other value, hogging included, maps to 6.
            if (sagOrHog == SagOrHogEnum.Sagging)
            {
                this.LoadCaseNo = 5;
            }
            else
            {
                this.LoadCaseNo =  6;
            }
        }
        // Applies whether or not the CSR override above also ran, and ignores sagOrHog.
        if (ShipHM.ApplicableRules.IsContainerCarrier && assessmentType == AssessmentTypeEnum.Fatigue)
        {
            this.SagHog = 20;
        }
        // Ballast selects the Actual loading type and every other condition selects Design, which
        // changes shared state on ShipHM.Loads.
        if (loadingCondition == LoadingConditionEnum.Ballast)
        {
            ShipHM.Loads.CurrentCondition = LoadingTypeEnum.Actual;
        }
        else
        {
            ShipHM.Loads.CurrentCondition = LoadingTypeEnum.Design;
        }
        dynamic HSRCommon = GetHSRCommon();
        var aToUse = _draughtProvider.GetDraughtForVerticalWaveBendingMoment(assessmentType, loadingCondition);

        dynamic rlsdef = Getrlsdef(aToUse);
        // For CSR IACS the first rlsdef is replaced by one that also gets the displacement and
        // waterplane area.
        if (ShipHM.ApplicableRules.IsCsr_IACS)
        {
            var displacement = ShipHM.MainDimensions.Displacement;
            var awp = ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
            rlsdef = Getrlsdef(aToUse, displacement, awp);
        }
        dynamic HSRDesignLoads = GetHSRDesignLoads();
        dynamic bucklinginf = Getbucklinginf();
        dynamic assessment = Getassessment();
        dynamic rules = RuleClient.Rules;
        dynamic Mwv_OK = rules.Mwv_OK;
        Mwv_OK.shipHM = ShipHM;
        Mwv_OK.HSRCommon = HSRCommon;
        Mwv_OK.dist_AP = Xpos;
        Mwv_OK.rlsdef = rlsdef;
        Mwv_OK.HSRDesignLoads = HSRDesignLoads;
        Mwv_OK.bucklinginf = bucklinginf;
        Mwv_OK.assessment = assessment;

        var Mwv = (double)Mwv_OK.Mwv;
        return Mwv;
    }
}
}
