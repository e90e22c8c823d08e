using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.ShipRules.Common
{
    // The steps of the target-value calculations that each rule set (HSR, GALRETO) fills in with its
    // own draughts, bulkheads and curves; the common command has none of these and gives neutral values.
    public partial class FEMCommands_LoadConditions
    {
        /// <summary>This command as the hull girder beam command the HSR commands name: it holds the target positions.</summary>
        protected FEMCommands_LoadConditions BeamCmd => this;

        /// <summary>x (m) just aft of target bulkhead <paramref name="bulkhead"/> (1 aft, 2 forward) of the current load condition.</summary>
        public double GetTargetBeamPositionMinusEpsilon(int bulkhead)
        {
            GetTargetTransverseBulkheadPositionsForLoadCondition(ShipHM?.Loads?.CurrentLoadingCondition?.CsisLoadingCondition, out double xAft, out double xFwd);
            return (bulkhead == 1 ? xAft : xFwd) - 0.001;
        }

        /// <summary>Sets the rule values (draught, roll radius, GM, ...) of the given load condition.</summary>
        public virtual void SetLoadingConditionData(CLoadCondition csisLC)
        {
        }

        /// <summary>The aft and forward bulkheads the shear force targets of the load condition are taken at; false when none.</summary>
        public virtual bool GetTargetTransverseBulkheadPositionsForLoadCondition(CLoadCondition csisLC, out double xAft, out double xFwd)
        {
            xAft = 0.0;
            xFwd = 0.0;
            return false;
        }

        /// <summary>The still water shear force (positive or negative limit) at x for the load scenario.</summary>
        protected virtual double GetStillWaterShearForceFromCurve(HSRLoadScenarioEnum loadScenario, bool positive, double x)
        {
            return 0.0;
        }

        /// <summary>Adds the positions the torsional moment target is calculated at; returns how many pos holds.</summary>
        protected virtual double GetTargetCalcPosTM(CLoadCondition loadingCondition, List<double> pos)
        {
            return pos == null ? 0 : pos.Count;
        }
    }
}
