/*
 * Melvenix-rule settings: the shared bulk carrier options plus many switches and choices, each
 * exposed as a bound value so views can bind and observe it.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Common;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public interface IApplicableRulesMelvenixModel : IBulkCarrierOptions
    {
        BooleanBoundValue Conversion { get; }

        BooleanBoundValue Offshore { get; }

        BooleanBoundValue SmallShips { get; }

        BooleanBoundValue LargeShips { get; }

        /// <summary>
        /// Each selection-typed member here has a matching combo list on
        /// IApplicableRulesMelvenixTabViewModel, such as TankerList for this one, IceList for Ice
        /// and GrabList for Grab2007.
        /// </summary>
        BoundValueWithSelection<Tankers.Types> Tanker { get; }

        BooleanBoundValue Ore { get; }

        BooleanBoundValue Barge { get; }

        BooleanBoundValue Supply { get; }

        BoundValueWithSelection<HSLCTypes.Types> Hslc { get; }

        BooleanBoundValue Esp { get; }

        BooleanBoundValue Pwdk { get; }

        BoundValueWithSelection<RestrictedServiceTypes> ServiceRestrictions { get; }

        BoundValueWithSelection<IceClass.Types> Ice { get; }

        BoundValueWithSelection<EnhancedStrength.Types> EnhancedStrength { get; }

        BoundValueWithSelection<double> HeavyLiquid { get; }

        /// <summary>
        /// This is separate from the inherited Grab, which is a double selection rather than a
        /// choice of grab loading types.
        /// </summary>
        BoundValueWithSelection<GrabLoadingIBxTypes.Types> Grab2007 { get; }

        BooleanBoundValue ContainerCarrier { get; }

        BooleanBoundValue LargeDeckOpenings { get; }

        BooleanBoundValue SlenderShip { get; }

        BoundValue<double> AgeAtConversion { get; }

        BooleanBoundValue ShipUnit1A1 { get; }
    }
}
