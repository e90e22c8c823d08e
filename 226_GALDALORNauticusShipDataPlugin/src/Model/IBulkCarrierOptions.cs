/*
 * Bulk carrier options shared by the bulk, Harmonised and Melvenix rule models, with change
 * notification so view models can react.
 */
using System.ComponentModel;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Nauticus.ShipData.Plugin.Common;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public interface IBulkCarrierOptions : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the int key of the chosen entry in the tab view models' int-keyed BulkCarrierList.
        /// </summary>
        BoundValueWithSelection<int> BulkCarrier { get; }

        BoundValueWithSelection<string> Holds { get; }

        BoundValueWithSelection<double> MaxCargoDensity { get; }

        BooleanBoundValue NoMp { get; }

        BoundValue<string> BallastHolds { get; }

        BoundValueWithSelection<double> Grab { get; }
    }
}
