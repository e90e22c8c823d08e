using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sigma.Quantities.Extension;
using GALDALOR.Sigma.Quantities.Extensions;
using GALDALOR.Sigma.Quantities.Result;
using QuantityTypes;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Local extensions on <see cref="FrequencySetType" /> for resolving the active X-axis quantity
/// data model and looking up metadata by x-axis value.
/// </summary>
internal static class FrequencySetTypeExtensions
{
    /// <summary>
    /// Returns the x-axis data model for the given frequency set type.
    /// </summary>
    public static AxisInfo GetXAxisInfo(this FrequencySetType frequencySetType) => frequencySetType switch
    {
        FrequencySetType.WithAngularFrequency => ResponseDataModel.AngularWaveFrequency,
        FrequencySetType.WithWavePeriod or FrequencySetType.WithPeriodAndAngle => ResponseDataModel.PeriodWaveFrequency,
        FrequencySetType.WithWaveLength => ResponseDataModel.WaveLength,
        _ => throw new ArgumentOutOfRangeException(nameof(frequencySetType))
    };

    /// <summary>
    /// The null-forgiving reads throw when the item lacks the quantity for the chosen axis. Both
    /// period-based types plot against Period.
    /// </summary>
    public static double GetXValue(this FrequencySetType frequencySetType, PlotDataPoint item) => frequencySetType switch
    {
        FrequencySetType.WithAngularFrequency => item.Angular_Frequency!.Value,
        FrequencySetType.WithWavePeriod or FrequencySetType.WithPeriodAndAngle => item.Period!.Value,
        FrequencySetType.WithWaveLength => item.WaveLength!.Value,
        _ => throw new ArgumentOutOfRangeException(nameof(frequencySetType))
    };

    /// <summary>
    /// Finds the item whose corresponding x-axis value equals <paramref name="xAxisValue" />.
    /// </summary>
    public static FrequencyResultItem? FindByXValue(this FrequencySetType frequencySetType, IEnumerable<FrequencyResultItem> items, double xAxisValue) => frequencySetType switch
    {
        FrequencySetType.WithAngularFrequency => items.FirstOrDefault(x => x.AngularFrequency == xAxisValue),
        FrequencySetType.WithWavePeriod or FrequencySetType.WithPeriodAndAngle => items.FirstOrDefault(x => x.Period == xAxisValue),
        FrequencySetType.WithWaveLength => items.FirstOrDefault(x => x.WaveLength == xAxisValue),
        _ => throw new ArgumentOutOfRangeException(nameof(frequencySetType))
    };
}
