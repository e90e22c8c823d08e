using System;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        #region Private Variables/Properties

        private bool IsExternalDeck(MEnumLevel1 position, MEnumLevel2 girder)
        {
            // A position counts as external deck only when the girder is ModelFile; the same deck
            // positions under any other girder value return false.
            if (position == MEnumLevel1.c107Deck && girder == MEnumLevel2.ModelFile
                || position == MEnumLevel1.c119Platform && girder == MEnumLevel2.ModelFile
                || position == MEnumLevel1.c120Catwalk && girder == MEnumLevel2.ModelFile
                || position == MEnumLevel1.c121Gratings && girder == MEnumLevel2.ModelFile
                || position == MEnumLevel1.c122Hatch && girder == MEnumLevel2.ModelFile
                || position == MEnumLevel1.c142Superstructure && girder == MEnumLevel2.ModelFile
                || position == MEnumLevel1.c137UpperDeck && girder == MEnumLevel2.ModelFile)
                return true;
            return false;
        }
        #endregion
        /// <summary>
        ///
        /// One DesignLoadSet(among "HD", "M", "SefM", "Fl", "P1", "P2") for each Compartment,
        /// fit this rule - Main Cl. 4/11.1.1.1.(which is the combination of 9.3.5')
        /// The design load sets to consider are the combination of one or more loaded compartments(among
        /// "Empty", "GC", "OC", "LC Port", "LC Starboard(including draught corrections according to 16.1.30')
        /// and the global hull girder still water envelope conditions("Fl", "P1", "P2") - Main Cl. 4./11.1.1.2.
        /// So there are only one DesignLoadSet for each Compartment.
        /// </summary>
        /// <param name="position">the Compartment Category of interest</param>
        /// <param name="orientationPSM">position orientation</param>
        /// <param name="isOSV">whether is OSV Compartments or not</param>
        /// <param name="hasDeckLoads">whether the upper deck and cargo hatch cover compatments have deck loads</param>
        public ListDesignLoadSetPSM GetDesignLoadSetsPSM(MEnumLevel1 position, OrientationPSM orientationPSM, bool isOSV, bool hasDeckLoads)
        {
            // The rule set is bound at run time, so a misspelt member name only fails when this
            // method runs, not at compile time.
            dynamic psmRc = _ruleClient.Rules.DesignLoadSetPSM_OK;
            psmRc.position = position;
            // The rule service takes a flag rather than the orientation enum, so any orientation
            // other than Transverse counts as non-transverse.
            psmRc.isTransversePSM = (orientationPSM == OrientationPSM.Transverse);
            psmRc.isOSV = isOSV;
            psmRc.hasDeckLoads = hasDeckLoads;
            return psmRc.designLoadSets;
        }

        /// <summary>
        /// Picks the design load set, draught and whether Pex is subtracted for one compartment in
        /// one loading condition. Tanker rules take precedence over dry-cargo rules when both flags
        /// are set; if neither applies the outputs stay at "-", zero draught and no subtraction.
        /// </summary>
        private void getDesignLoadSetForPSM(Ship theShip, MEnumLevel1 position, CSRHLoadScenarioEnum scenario,
            DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, DNVRV5CompartmentData compartment,
            DNVRV5CompartmentLoad compLoad, bool hasCLBHD, out double draught, out bool subtractPex, out string designLoadSet)
        {
            subtractPex = false;
            designLoadSet = "-";

            draught = 0;

            bool isDynamicLoadCase = loadingCondition.IsDynamicCondition(loadCase);
            CompLoadTypeEnum loadType = CompLoadTypeEnum.FullLoad;
            // A compartment with no load record is treated as fully loaded.
            if (compLoad != null)
            {
                loadType = compLoad.LoadType;
            }
            if (theShip.ApplicableRules.IsTanker)
            {
                this.getDesignLoadSetForPSMForTankerRule(theShip, scenario, loadingCondition.Condition,
                    compartment, loadType, position, isDynamicLoadCase, loadingCondition.TlcMid,
                    theShip.MainDimensions.T, hasCLBHD, out draught, out subtractPex, out designLoadSet);
            }
            else if (theShip.ApplicableRules.IsDryCargo)
            {
                this.getDesignLoadSetForPSMForBulkerRule(theShip, scenario, compartment, loadType,
                    isDynamicLoadCase, loadingCondition.Condition, out subtractPex, out designLoadSet);
                // The dry-cargo branch always uses the mid-ship draught of the loading condition,
                // whereas the tanker branch derives the draught from TlcMid and the scantling
                // draught T.
                draught = loadingCondition.TlcMid;
            }
        }
    }
}
