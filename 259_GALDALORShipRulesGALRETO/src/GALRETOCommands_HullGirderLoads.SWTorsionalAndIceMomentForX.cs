/*
 * Computes hull girder load values at a position along the ship by passing inputs to rule objects
 * resolved dynamically from RuleClient.Rules and reading back one result property. Each method
 * sets the rule's inputs before reading its output, so that order must be kept. The ice moment
 * reads stem data from the ship model passed in, while the torsional moment uses the base class
 * ship.
 */
#region Using directives
using HM = GALDALOR.Nauticus.Hull.Model;
using CSM = GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
#endregion
namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        public double GetSWTorsionalMomentForX(
            double XfromAp,
            int Harb1Sea2BWE3Flood4)
        {
            double mtx = 0.0;
            // A mode of 1 selects the Mst_p rule and its result; every other value uses Mst.
            if (Harb1Sea2BWE3Flood4 == 1)
            {
                dynamic Mst_p_OK = RuleClient.Rules.Mst_p_OK;
                Mst_p_OK.shipHM = base.ShipHM;
                mtx = Mst_p_OK.Mst_p;
            }
            else
            {
                dynamic Mst_OK = RuleClient.Rules.Mst_OK;
                Mst_OK.shipHM = base.ShipHM;
                mtx = Mst_OK.Mst;
            }
            return mtx;
        }
        public double GetIceMomentForX(double xAp, double F_IB, GALDALOR.Nauticus.Hull.Model.Ship ShipHM)
        {
            CSM.ShipDataDS.CIceClassDataAttrRow iceData = ShipHM.CsisShip.ShipData.CIceClassDataAttr;

            // A missing stem angle reaches the rule as 0.0 rather than failing.
            double stemAngle = iceData.IsmStemAngleNull() ? 0.0 : iceData.mStemAngle;
            dynamic MI = RuleClient.Rules.DesignVerticalIceBendingMomentAtX;
            MI.F_IB = F_IB;
            MI.gamma_stem = stemAngle;
            MI.L_UI = this.L_UIWL;
            MI.xAP = xAp;
            double mI = MI.M_I;
            return mI;
        }


        public double GetIceShearForceForX(double xAp, double F_IB, int Sag0Hog1)
        {
            // Only 1 requests the positive force; 0 and any other value give false.
            bool isPositive = Sag0Hog1 == 1;

            dynamic FI = RuleClient.Rules.DesignVerticalIceShearForceAtX;
            FI.F_IB = F_IB;
            FI.xAP = xAp;
            FI.isPositive = isPositive;
            double fI = FI.F_I;
            return fI;
        }
    }
}
