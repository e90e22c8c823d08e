using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class HYDWAVE
{
    /// <summary>
    /// Card name for the wave input block.
    /// </summary>
    public static readonly string CardName = "HYDWAVE";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits)
    {
        // The frequency set's type, the number of its distinct values and of the wave directions, then the values in
        // database units (periods in s, wave lengths in the length unit, angular frequencies in rad/s) and the
        // directions in degrees. No card without a frequency set.
        var frequencySet = wadamAnalysis.GetFrequencySet();
        if (frequencySet == null)
            return string.Empty;
        var values = frequencySet.GetDistinctValuesInDatabaseUnits(databaseUnits.LengthUnit);
        var directions = wadamAnalysis.GetDirectionSet()?.GenerateDistinctDirections().Select(d => d.ConvertTo(QuantityTypes.Angle.Degree)).ToList() ?? new List<double>();
        var data = new List<double> { (int)frequencySet.Type, values.Count, directions.Count };
        data.AddRange(values);
        data.AddRange(directions);
        return GALDALOR.Sesam.Commons.IO.Formatters.Card(CardName, data.ToArray());
    }
}
