/*
 * Builds the inputs for the CSR_H rule engine's hull girder load calculations for one ship. A rule
 * client is created on first use from the ship's rule edition and then reused. The Getrlsdef
 * overloads, GetHSRCommon and GetHSRDesignLoads each create a new rule object from that client and
 * fill it in. Callers must set SagHog, Scenario and LoadCaseNo before calling Getrlsdef, because
 * their values are copied into the scenario at that moment.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;

using GALDALOR.ShipRules.Common;
using HSRCommon = GALDALOR.ShipRules.HSR;


namespace GALDALOR.ShipRules.HSR
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("B79CA6D0-52DD-4A31-8A50-14EAAB1812F4")]

    public partial class HSRCommands_Ch4_Sc3_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        public double Lbp { get { return base.ShipHM.MainDimensions.Lbp; } }
        public double L { get { return base.ShipHM.MainDimensions.L; } }

        private double _dist_AP;
        /// <summary>
        /// Xpos stores whatever value it is given in _dist_AP, with no range check.
        /// </summary>
        public double Xpos { get { return _dist_AP; } set { _dist_AP = value; } }

        private short _probLevel;
        public short probLevel
        {
            get { return _probLevel; }
            set { _probLevel = value; }
        }


        private short LSCE_HARBOUR = 1;
        private short LSCE_SEA = 2;
        private short LSCE_SEA_BWE = 3;
        private short LSCE_DAMAGE = 4;
        private short LSCE_DAMAGE_STAT = 6;

        private short SAGGING_COND = 10;
        private short HOGGING_COND = 20;

        private int CurrentLoadingCondition;
        private string _ruleProjDir;

        private GALDALOR.ShipRules.Common.RuleInprocClient _ruleClient;
        public short SagHog { get; set; }
        public short Scenario { get; set; }
        public short LoadCaseNo { get; set; }

        HSRDesignLoadsType HSRDesignLoads = new HSRDesignLoadsType();

        private double PlusMinus = 1;

        /// <summary>
        /// The client is left null so that it is created only when first needed, not when the
        /// command is constructed.
        /// </summary>
        public HSRCommands_Ch4_Sc3_HullGirderLoads(CsisShip csisShip)
        {
            _csisShip = csisShip;

            _ruleProjDir = Path.Combine(HullPath.InstallDir(), "RuleBase\\CSRH");

            _ruleClient = null;

        }
        /// <summary>
        /// The rule edition is read only on first access, so ShipHM.ApplicableRules must be set by
        /// then; a later change of edition does not replace the cached client.
        /// </summary>
        private GALDALOR.ShipRules.Common.RuleInprocClient RuleClient
        {
            get
            {
                if (_ruleClient == null)
                {
                    _ruleClient = GALDALOR.ShipRules.Common.RuleClientFactory.GetRuleInprocClient(RuleCategories.CSR_H, this.ShipHM.ApplicableRules.RuleEdition);
                }

                return _ruleClient;
            }
        }
        /// <summary>
        /// Uses the ship's design draught T as the mid draught.
        /// </summary>
        private dynamic Getrlsdef()
        {
            return Getrlsdef(_shipHM.MainDimensions.T);
        }
        /// <summary>
        /// Only TlcMid receives the draught here; Tlc, displacement and waterPlaneArea are not set
        /// by this overload.
        /// </summary>
        private dynamic Getrlsdef(double Tlc)
        {
            dynamic rlsdef = RuleClient.Classes.RLOAD_SCENARIO();

            rlsdef.swBendingState = SagHog;
            rlsdef.loadScenario = Scenario;
            rlsdef.dynLoadCaseNo = LoadCaseNo;
            rlsdef.TlcMid = Tlc;

            return rlsdef;
        }
        /// <summary>
        /// Also sets Tlc to the same draught as TlcMid, together with the given displacement and
        /// waterplane area.
        /// </summary>
        private dynamic Getrlsdef(double Tlc, double displacement, double Aw)
        {
            dynamic rlsdef = RuleClient.Classes.RLOAD_SCENARIO();

            rlsdef.swBendingState = SagHog;
            rlsdef.loadScenario = Scenario;
            rlsdef.dynLoadCaseNo = LoadCaseNo;
            rlsdef.TlcMid = Tlc;
            rlsdef.Tlc = Tlc;
            rlsdef.displacement = displacement;
            rlsdef.waterPlaneArea = Aw;

            return rlsdef;
        }
        /// <summary>
        /// A fresh object is created and filled with these constants on every call.
        /// </summary>
        private dynamic GetHSRCommon()
        {
            var Common = RuleClient.Classes.HSRCommonType();
            Common.g = 9.81;
            Common.rho_seawater = 1.025;
            Common.pi = 3.141592653;
            return Common;
        }
        private dynamic GetHSRDesignLoads()
        {
            var DesLoads = RuleClient.Classes.HSRDesignLoadsType();
            // The switches are set as integers: 1 turns prescriptive rule requirements on, and 0
            // turns the other two off.
            DesLoads.IsPrescriptiveRuleRequirements = 1;
            DesLoads.shedderArr = 0;
            DesLoads.IsSectionScantlings = 0;
            return DesLoads;
        }

    }
}
