/*
 * Holds the ship data and the hull girder bending moments and shear forces, and builds input
 * objects for a rule engine from them. Both constructors zero every load value, store the ship,
 * call GetShipData and then create a DraughtProvider from the ship model. RuleClient picks a rule
 * category from the ship's applicable rules on first use. The Getrlsdef overloads and GetHSRCommon
 * then ask that cached client for dynamic objects. Getrlsdef copies SagHog, Scenario and
 * LoadCaseNo when it is called, so callers must set those properties first.
 */
using System.Windows;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;
using System.Xml.XPath;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        #region GALRETO Consts
        /// <summary>
        /// Load scenario codes 1 to 6, held as short values like the Scenario property that
        /// Getrlsdef passes on as loadScenario.
        /// </summary>
        private const short LSCE_HARBOUR = 1;
        private const short LSCE_SEA = 2;
        private const short LSCE_SEA_BWE = 3;
        private const short LSCE_DAMAGE = 4;
        private const short LSCE_HARB_SD = 5;
        private const short LSCE_DAMAGE_STAT = 6;

        /// <summary>
        /// Bending condition codes, held as short values like SagHog, which Getrlsdef passes on as
        /// swBendingState.
        /// </summary>
        private const short SAGGING_COND = 10;
        private const short HOGGING_COND = 20;
        #endregion

        #region GALRETO Const Variables
         public bool bBilgeFitted = false;
        #endregion

        #region GALRETO_Common Variables
         private readonly DraughtProvider _draughtProvider;
       #endregion

        #region GALRETO Variables
        double _dist_AP=0;
        short _probLevel=0;
        #endregion


        #region  GALRETO Properties
        public double Lbp { get { return ShipHM.MainDimensions.Lbp; } }
        public double L { get { return ShipHM.MainDimensions.L; } }
        public double B { get { return ShipHM.MainDimensions.B; } }
        public double D { get { return ShipHM.MainDimensions.D; } }
        public double Cb { get { return ShipHM.MainDimensions.Cb; } }
        public double Tsc { get { return ShipHM.MainDimensions.T; } } //Moulded draught corresponding to scantling draught

        /// <summary>
        /// Uses the ship length at the upper ice waterline when the ice class data holds one, and
        /// otherwise falls back to the rule length L.
        /// </summary>
        public double L_UIWL
        {
            get
            {
                if (!ShipHM.CsisShip.ShipData.CIceClassDataAttr.IsmShipLengthAtUiwlNull())
                    return ShipHM.CsisShip.ShipData.CIceClassDataAttr.mShipLengthAtUiwl;
                else
                    return ShipHM.MainDimensions.L;
            }
        }
        /// <summary>
        /// Distance from the aft end of Lbp to the aft end of the UIWL length. For example, with
        /// Lbp 200 and L_UIWL 190 the result is 10. With no ice data it is Lbp minus L.
        /// </summary>
        public double x_Aft_UIWL { get { return ShipHM.MainDimensions.Lbp - L_UIWL; } }

        public short SagHog { get; set; }
        public short Scenario { get; set; }

        public short LoadCaseNo { get; set; }

        public double TlcMid { get; set; }

        /// <summary>
        /// Thin wrapper over _probLevel, which starts at 0.
        /// </summary>
        public short probLevel
        {
            get { return _probLevel; }
            set { _probLevel = value; }
        }
        /// <summary>
        /// Backed by _dist_AP, which starts at 0.
        /// </summary>
        public double Xpos { get { return _dist_AP; } set { _dist_AP = value; } }
        public string VesselId { get; set; }

        /// <summary>
        /// This moment and the other load properties below start at zero, because both constructors
        /// set them explicitly.
        /// </summary>
        public double dMsw { get; set; }

        public double dMwv { get; set; }

        public double dMwh { get; set; }

        public double dMwt { get; set; }

        public double dQsw { get; set; }

        public double dQwv { get; set; }

        public double MswSag { get; set; }

        public double MswHog { get; set; }

        public double MwvSag { get; set; }

        public double MwvHog { get; set; }

        public double Mwh { get; set; }

        public double Mwt { get; set; }

        public double QswNeg { get; set; }

        public double QwvNeg { get; set; }

        public double QswPos { get; set; }

        public double QwvPos { get; set; }


        #endregion GALRETO Properties

        #region Constructor
        /// <summary>
        /// Builds the object from a CSIS ship. GetShipData runs before the DraughtProvider is
        /// created, and the provider reads the ship through the ShipHM property.
        /// </summary>
        public GALRETOCommands_HullGirderLoads(GALDALOR.Nauticus.Hull.CsisModel.CsisShip csisShip)
            : base()
        {
            QwvPos = 0;
            QswPos = 0;
            QwvNeg = 0;
            QswNeg = 0;
            Mwt = 0;
            Mwh = 0;
            MwvHog = 0;
            MwvSag = 0;
            MswHog = 0;
            MswSag = 0;
            dQwv = 0;
            dQsw = 0;
            dMwt = 0;
            dMwh = 0;
            dMwv = 0;
            dMsw = 0;
            _csisShip = csisShip;
            GetShipData();
            _draughtProvider = new DraughtProvider(ShipHM);
        }
        /// <summary>
        /// Builds the object from a hull model and takes the CSIS ship from that model. _shipHM and
        /// _csisShip therefore always refer to the same ship.
        /// </summary>
        public GALRETOCommands_HullGirderLoads(Ship shipHM)
            : base()
        {
            QwvPos = 0;
            QswPos = 0;
            QwvNeg = 0;
            QswNeg = 0;
            Mwt = 0;
            Mwh = 0;
            MwvHog = 0;
            MwvSag = 0;
            MswHog = 0;
            MswSag = 0;
            dQwv = 0;
            dQsw = 0;
            dMwt = 0;
            dMwh = 0;
            dMwv = 0;
            dMsw = 0;
            _shipHM = shipHM;
            _csisShip = shipHM.CsisShip;
            GetShipData();
            _draughtProvider = new DraughtProvider(_shipHM);
        }
        /// <summary>
        /// Reads nothing and returns true. Both constructors call it before they create the draught
        /// provider.
        /// </summary>
        public bool GetShipData()
        {
            // ------------- Set return value. -----------------
            bool success = true;

            // ------------- Return success / failure. -----------------
            return success;
        }
        #endregion
        #region Private  properties
      private GALDALOR.ShipRules.Common.RuleInprocClient _ruleClient = null;
        private GALDALOR.ShipRules.Common.RuleInprocClient RuleClient
        {
            get
            {
                // The rule client is built once on first use and cached; the rule set is fixed by
                // the first check that matches, so HSLC wins over RUNAV, then RUYACHT, with
                // GALRETO when none match. Later changes to the applicable rules do not switch the
                // cached client.
                if (_ruleClient == null)
                {
                           if (this.ShipHM.ApplicableRules.IsOBBEBEX_HSLC)
                                _ruleClient = GALDALOR.ShipRules.Common.RuleClientFactory.GetRuleInprocClient(GALDALOR.Nauticus.Hull.CsisModel.RuleCategories.OBBEBEX_HSLC,
                                ShipHM.ApplicableRules.RuleEdition);
                            else if (this.ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
                                _ruleClient = GALDALOR.ShipRules.Common.RuleClientFactory.GetRuleInprocClient(GALDALOR.Nauticus.Hull.CsisModel.RuleCategories.OBBEBEX_RUNAV,
                                ShipHM.ApplicableRules.RuleEdition);
                            else if (this.ShipHM.ApplicableRules.IsOBBEBEX_RUYACHT)
                                _ruleClient = GALDALOR.ShipRules.Common.RuleClientFactory.GetRuleInprocClient(GALDALOR.Nauticus.Hull.CsisModel.RuleCategories.OBBEBEX_RUYACHT,
                                ShipHM.ApplicableRules.RuleEdition);
                            else
                                _ruleClient = GALDALOR.ShipRules.Common.RuleClientFactory.GetRuleInprocClient(GALDALOR.Nauticus.Hull.CsisModel.RuleCategories.GALRETO,
                                ShipHM.ApplicableRules.RuleEdition);
                       
                }

                return _ruleClient;
            }
        }
        /// <summary>
        /// Torsion applies only when the ship is not a tanker and has large deck openings. If
        /// either check fails, the result is false.
        /// </summary>
        bool IsTorsionApplicable
        {
            get { return (!this.ShipHM.ApplicableRules.IsTanker && this.ShipHM.ApplicableRules.HasLargeDeckOpening); }
        }
        #endregion
        #region GALRETO Common Functions
        private const string rulebaseDir = "GALRETO"; //relative to/in Ruleservice bin/debug
        private const string ruleprojectName = "GALRETO_Prescriptive.ruleproj";
        /// <summary>
        /// Uses the scantling draught T as the midship draught.
        /// </summary>
        private object Getrlsdef()
        {

            return Getrlsdef(ShipHM.MainDimensions.T);

        }

        /// <summary>
        /// Each call asks RuleClient for a new RLOAD_SCENARIO and copies the current SagHog,
        /// Scenario and LoadCaseNo into it. For example, SagHog 10 with Scenario 2 describes the
        /// sagging condition in the sea scenario. Setting those properties after the call does not
        /// change objects that were already returned.
        /// </summary>
        private object Getrlsdef(double Tlc)
        {

            dynamic rlsdef = RuleClient.Classes.RLOAD_SCENARIO();
            rlsdef.swBendingState = SagHog;
            rlsdef.loadScenario = Scenario;
            // Set the load case no
            rlsdef.dynLoadCaseNo = LoadCaseNo;

            rlsdef.TlcMid = Tlc;
            return rlsdef;
        }

          /// <summary>
          /// Works like the single-draught overload, but it also sets Tlc to the same draught and
          /// passes the displacement and the waterplane area on to the rule object.
          /// </summary>
          private object Getrlsdef(double Tlc, double displacement, double Aw)
        {
            dynamic rlsdef = RuleClient.Classes.RLOAD_SCENARIO();
            rlsdef.swBendingState = SagHog;
            rlsdef.loadScenario = Scenario;
            // Set the load case no
            rlsdef.dynLoadCaseNo = LoadCaseNo;
            rlsdef.TlcMid = Tlc;
            rlsdef.Tlc = Tlc;
            rlsdef.displacement = displacement; //let it be like this only, because this function applies to GALRETO rules only. Do not change 
            rlsdef.waterPlaneArea = Aw; //let it be like this only, because this function applies to GALRETO rules only. do not change
            return rlsdef;
        }
        #endregion

        #region private reusable functions

        private object GetHSRCommon()
        {
            // Builds a new common-constants object on each call. It holds gravity 9.81, seawater
            // density 1.025 and pi to nine decimals, so rule methods that read these fields get
            // fixed values.
            dynamic rulecommon = RuleClient.Classes.HSRCommonType();
            rulecommon.g = 9.81;
            rulecommon.rho_seawater = 1.025;
            rulecommon.pi = 3.141592653;
            return rulecommon;
        }
        #endregion private reusable functions
    }
}
