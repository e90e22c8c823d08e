using System;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// The FE load editor's commands on the edited ship (for the HSR rules and for the MELVENIX RV5 rules), each
    /// made on first use for the selected vessel and cross-section model, and the state they work on.
    /// </summary>
    public partial class FEMLoadCondAndCompLoadsCtrl
    {
        /// <summary>Sea water density (t/m^3).</summary>
        private const double DensitySw = 1.025;

        /// <summary>Set by tests: the dialogs are not shown, their set-up values are taken as accepted.</summary>
        private bool _testMode;

        private int _currentMidHoldNo = -1;

        /// <summary>The mid-hold whose loading conditions are shown; negative for all.</summary>
        public int CurrentMidHoldNo
        {
            get { return _currentMidHoldNo; }
            set { _currentMidHoldNo = value; }
        }

        /// <summary>The FE analysis whose loading conditions are edited.</summary>
        public Guid FeAnalysisId { get; set; }

        private GALDALOR.Nauticus.Hull.Model.Ship ShipHm
        {
            get { return _ctrl.ShipHM; }
        }

        private HSRFEMCommands_LoadConditions _hsrCommandLoad;
        private HSRFEMCommands_Compartments _hsrCommandComp;
        private GALRETOFEMCommands_LoadConditions _melvenixRv5CommandLoad;
        private GALRETOFEMCommands_Compartments _melvenixRv5CommandComp;

        private T Prepared<T>(T command) where T : FEMCommands_Parent
        {
            command.SetVesselID(_ctrl.SelectedVesselId);
            command.GetVesselData();
            command.CrossSectionComponent = _ctrl.CrossSectionComponent;
            return command;
        }

        internal HSRFEMCommands_LoadConditions HsrCommandLoad
        {
            get { return _hsrCommandLoad ?? (_hsrCommandLoad = Prepared(new HSRFEMCommands_LoadConditions(_ctrl.Ship))); }
        }

        internal HSRFEMCommands_Compartments HsrCommandComp
        {
            get { return _hsrCommandComp ?? (_hsrCommandComp = Prepared(new HSRFEMCommands_Compartments(_ctrl.Ship))); }
        }

        internal GALRETOFEMCommands_LoadConditions MelvenixRv5CommandLoad
        {
            get { return _melvenixRv5CommandLoad ?? (_melvenixRv5CommandLoad = Prepared(new GALRETOFEMCommands_LoadConditions(_ctrl.Ship))); }
        }

        internal GALRETOFEMCommands_Compartments MelvenixRv5CommandComp
        {
            get { return _melvenixRv5CommandComp ?? (_melvenixRv5CommandComp = Prepared(new GALRETOFEMCommands_Compartments(_ctrl.Ship))); }
        }

        private FEMCommands_Containers _cmdContainers;
        private FEMCommands_HatchCovers _cmdHatchCovers;

        internal FEMCommands_Containers CmdContainers
        {
            get { return _cmdContainers ?? (_cmdContainers = Prepared(new FEMCommands_Containers(_ctrl.Ship))); }
        }

        internal FEMCommands_HatchCovers CmdHatchCovers
        {
            get { return _cmdHatchCovers ?? (_cmdHatchCovers = Prepared(new FEMCommands_HatchCovers(_ctrl.Ship))); }
        }

        /// <summary>The load commands of the ship's rules, for the loads both rule sets keep alike.</summary>
        private FEMCommands_LoadConditions _cmdLoad
        {
            get { return _ctrl.RuleCategory == (int)GALDALOR.Nauticus.Hull.CsisModel.RuleCategories.CSR_H ? HsrCommandLoad : MelvenixRv5CommandLoad; }
        }
    }
}
