/*
 * Builds plot titles, series names and axis labels for WADAM results. The title comes from
 * ComputationsBasedPlotService, with added subtitle lines for the project's potential area results
 * and for frequency-dependent coefficient sets. The frequency set type is read through the
 * resolver delegate on each call, so labels follow its current value. Y-axis titles are chosen
 * from the field names in a fixed order: rotational added-mass or damping keys first, then the
 * motion fields Phi and Theta, and otherwise force.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using OBBEBEX.Sesam.Commons.ElementModel;
using GALDALOR.HydroD.Core.Utils;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.Components;
using GALDALOR.Sesam.Commons.Hydro.Geometry.Results;
using GALDALOR.Sesam.Commons.Hydro.Resources;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// WADAM-specific <see cref="IPlotLabelsBuilder"/> that produces DE_*/DN_* axis labels,
/// uses rotational-DOF free-form keys (A44/B44 instead of PHI.PHI), and appends an
/// area note to titles from PotentialAreaResults.
/// </summary>
internal class WadamPlotLabelsBuilder : IPlotLabelsBuilder
{
    // -------------------------------------------------------------------------
    // Helpers
    // -------------------------------------------------------------------------

    // Matches direction labels such as "45 deg" or "22.5°".
    private static readonly Regex DirectionLabelPattern = new(
        @"^(\d+[.,]?\d*)\s*(deg|°)$",
        RegexOptions.Compiled);

    // Returned by the resolver so the builder can decide at Map-time.
    private readonly Func<FrequencySetType> frequencySetTypeResolver;

    /// <summary>
    /// Indices 4 to 6 are the rotational degrees of freedom. ResolveYAxisTitle uses membership in
    /// these sets to choose coefficient titles.
    /// </summary>
    private static readonly HashSet<string> RotationalAddedMassFields = new()
    {
        "A44", "A45", "A46", "A54", "A55", "A56", "A64", "A65", "A66"
    };

    private static readonly HashSet<string> RotationalDampingFields = new()
    {
        "B44", "B45", "B46", "B54", "B55", "B56", "B64", "B65", "B66"
    };

    public WadamPlotLabelsBuilder(Func<FrequencySetType> frequencySetTypeResolver)
    {
        this.frequencySetTypeResolver = frequencySetTypeResolver;
    }

    // -------------------------------------------------------------------------
    // IPlotLabelsBuilder implementation
    // -------------------------------------------------------------------------

    public (string Title, string Subtitle) BuildTitleAndSubtitle(IReadOnlyList<IConcept> conceptNames, string itemsSourceName, string itemsSubSourceName)
    {
        var baseTitleAndSubtitle = ComputationsBasedPlotService.BuildTitleAndSubtitle(conceptNames, itemsSourceName, itemsSubSourceName);
        List<string> subtitleLines = [baseTitleAndSubtitle.Subtitle];

        // Takes the first environment condition of the project above the first Workspace concept.
        // If no workspace, project or condition is found, the result is null and no area line is
        // added.
        var areaResultsProvider = conceptNames.OfType<Workspace>().FirstOrDefault()
            ?.ClosestParentOfType<Project>()
            ?.Conditions.OfType<EnvironmentCondition>()
            ?.Select(c => c.PotentialAreaResults)
            .FirstOrDefault();

        if (areaResultsProvider is not null)
        {
            var areaResults = areaResultsProvider.AreaResults;
            var meshArea = new Area2(areaResults.PlantedMeshArea);
            var lid = new Area2(areaResults.LidArea);
            var nonPlanted = new Area2(areaResults.NonPlantedArea);
            subtitleLines.Add($"Panel Area: {meshArea}, Included Lid Area: {lid}, Non-planted Area: {nonPlanted}");
        }

        // Append "— only for fixed bodies" style note for frequency-dependent ADDMCOL sets.
        var resolvedType = frequencySetTypeResolver();
        // Only the two frequency-dependent set types add the fixed-body note.
        if (resolvedType is FrequencySetType.BetaTimesOmega or FrequencySetType.KappaTimesOmega)
        {
            subtitleLines.Add($"Hydrodynamic coefficients are frequency-dependent ({resolvedType}) — only valid for fixed bodies.");
        }

        return (baseTitleAndSubtitle.Title, string.Join(System.Environment.NewLine, subtitleLines));
    }

    public string BuildPlotConceptName(IReadOnlyList<IConcept> sources)
    {
        var names = new List<string>();
        foreach (var source in sources)
            names.Add(source.TreeConceptName);
        // Tree names are joined in source order with a spaced dash, so sources A and B give "A -
        // B". No sources give an empty string.
        return string.Join(" - ", names);
    }

    public string BuildSeriesName(string component, string seriesName, IConcept? concept = null)
    {
        // Only a motion component with no concept counts as a motion RAO; when a concept is given,
        // the series name passes through unchanged.
        var isMotion = string.Equals(component, nameof(Motion), StringComparison.OrdinalIgnoreCase)
                       && concept is null;
        return isMotion
            ? (string.IsNullOrEmpty(seriesName) ? "Motion RAO" : $"Motion RAO {seriesName}")
            : seriesName;
    }

    // Overrides the generic "{seriesName} - {Component}" format.
    public string BuildSeriesLabel(string component, string seriesName, IConcept? concept = null)
    {
        var isMotion = string.Equals(component, nameof(Motion), StringComparison.OrdinalIgnoreCase)
                       && concept is null;
        if (isMotion)
        {
            var legend = string.IsNullOrEmpty(seriesName) ? "Motion RAO" : $"Motion RAO {seriesName}";
            // Component Motion with series name Heave gives "Motion - Motion RAO Heave". For other
            // components, an empty series name leaves only the component.
            return $"{component} - {legend}";
        }
        return string.IsNullOrEmpty(seriesName) ? component : $"{seriesName} - {component}";
    }

    // -------------------------------------------------------------------------
    // Axis info
    // -------------------------------------------------------------------------

    public (string label, string unit) ResolveYAxisInfo(Type itemType, IEnumerable<string> fieldNames, IWorkspace workspace)
    {
        // Null or empty field lists fall back to "Value"; the unit is empty in every case.
        if (fieldNames is null || !fieldNames.Any())
            return ("Value", "");

        var label = ResolveYAxisTitle(itemType, fieldNames);
        return (label, "");
    }

    public AxisInfo ResolveXAxisInfo()
    {
        return new AxisInfo("", "rad/s");
    }

    // -------------------------------------------------------------------------
    // Internal helpers
    // -------------------------------------------------------------------------

    private static string FormatDirectionLabel(string label)
    {
        // Only labels that start with a digit gain the prefix, so "45 deg" becomes "Direction: 45
        // deg", while "-90 deg" is returned unchanged.
        if (!DirectionLabelPattern.IsMatch(label))
            return label;

        return $"Direction: {label.Trim()}";
    }

    /// <summary>
    /// Builds the Y-axis title for motion/force components.
    /// Uses explicit DE_RAO and DN_RAO entries, and for frequency-dependent
    /// sets uses the coefficient name (BETAHYD / KAPPAHYD).
    /// </summary>
    internal string ResolveYAxisTitle(Type itemType, IEnumerable<string> fieldNames)
    {
        // The first field supplies the title, and more than one field switches the title to an RSS
        // form.
        var field = fieldNames.First();
        var hasMultipleFields = fieldNames.Count() > 1;

        // 1. Rotational-DOF coefficients keep their free-form key (e.g. "A44", "B44").
        var isAddedMass = fieldNames.Any(f => RotationalAddedMassFields.Contains(f));
        var isDamping = fieldNames.Any(f => RotationalDampingFields.Contains(f));
        // The title is BETAHYD or KAPPAHYD for the frequency-dependent set types, and otherwise
        // the first field. For example, A44 and A55 with another set type give "A44 RSS".
        if (isAddedMass || isDamping)
        {
            // 2. Check ADDMCOL/ADDDAMP frequency dependency.
            var coefficientField = frequencySetTypeResolver() switch
            {
                FrequencySetType.BetaTimesOmega => "BETAHYD",
                FrequencySetType.KappaTimesOmega => "KAPPAHYD",
                _ => field
            };
            return hasMultipleFields ? $"{coefficientField} RSS" : coefficientField;
        }

        // 3. Determine motion vs. force by field name.
        var isMotion = field is "Phi" or "Theta";

        // Any first field other than Phi or Theta is treated as a force, so a single field FX
        // gives "Force - FX Magnitude".
        if (!isMotion) // Force
        {
            var method = hasMultipleFields ? "RSS" : "Magnitude";
            return $"Force - {field} {method}";
        }
        else // Motion
        {
            var method = hasMultipleFields ? " RSS" : "";
            // Phi maps to DE_RAO and Theta to DN_RAO, so Theta with a second field gives "Motion -
            // DN_RAO RSS".
            var axisLabel = (field == "Phi" ? "DE_RAO" : "DN_RAO") + method;

            return $"Motion - {axisLabel}";
        }
    }

    internal static string GetDirectionLabel(Angle angle)
    {
        // The angle is converted from radians to degrees with at most two invariant decimals, so
        // π/4 becomes "45 deg" and then "Direction: 45 deg".
        var degrees = angle.Value * 180.0 / Math.PI;
        return FormatDirectionLabel(degrees.ToString("0.##", CultureInfo.InvariantCulture) + " deg");
    }
}
