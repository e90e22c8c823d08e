/*
 * Holds a list of angle intervals (from, to, step) and turns them into a sorted list of distinct
 * wave directions. The intervals are converted to degrees, merged by
 * Interval.GenerateDistinctValues and converted back to Angle values; DistinctDirectionItems wraps
 * each result for display. Validation needs a non-empty list, intervals without errors and at
 * least one generated direction, and only warns when the directions span a full turn. Edits to the
 * list or to any interval request an update through the change callback and the dependency list.
 */
#nullable enable
using System.Collections.Generic;
using QuantityTypes;
using System.Linq;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using OBBEBEX.Sigma.ModelCore;
using Concept = GALDALOR.Sesam.Commons.ConceptCore.Concept;
using GALDALOR.Sesam.Commons;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(Directions))]
public class DirectionSet : AngleListBase<AngleInterval>
{
    private RelationalList<AngleInterval>? items;

    public DirectionSet()
    {
    }

    public DirectionSet(CompositeConcept parent, string name) : base(parent, name)
    {
    }

    [Scriptable]
    [ValidationMethod(nameof(ValidateAngleItems))]
    public RelationalList<AngleInterval> Items
    {
        get
        {
            // Created on first read; the callback runs RequestUpdate on every change to the list,
            // so dependent concepts re-evaluate.
            RelationalListHelper.InitializeRelationalList(ref items, this, nameof(Items),
                (_, _) => RequestUpdate());
            return items!;
        }
    }


    private ValidationResult? ValidateAngleItems(string propertyName, object? value)
    {
        var relList = Items;
        if (relList.IsNullOrEmpty())
        {
            return this.CreateLocalizedValidationResult(LocalizationKeys.Empty);
        }

        // Both this check and the span check below rebuild the direction list from scratch, so
        // each validation pass generates it twice.
        if (relList.Any(x => x.HasErrors()) || DistinctDirectionItems.IsNullOrEmpty())
        {
            return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidAngleIntervals);
        }

        var directions = GenerateDistinctDirections();

        // The comparison is >=, so a span of exactly 360 degrees, such as 0 and 360 both present,
        // already gives the warning, with Warning severity rather than an error.
        if ((directions.Max() - directions.Min()).ToDegrees() >= 360)
        {
            return this.CreateLocalizedValidationResult(LocalizationKeys.DirectionRangeTooLarge, Severity.Warning);
        }

        return ValidationResult.Success;
    }

    protected override IEnumerable<object?> GetDependencies()
    {
        // Each interval is a dependency, so editing its From, To or Step, not only adding or
        // removing it, triggers an update.
        foreach (var item in Items)
        {
            yield return item;
        }
    }

    private enum LocalizationKeys
    {
        Empty,
        InvalidAngleIntervals,
        DirectionRangeTooLarge
    }

    protected override void Initialize()
    {
        base.Initialize();
        // First Item in items need to be initialized for making validation valid
        Items.Add(new AngleInterval());
        // The bounds are set on the instance already in the list, through the indexer, after Add.
        Items[0].From = 0 * Angle.Degree;
        Items[0].To = 360 * Angle.Degree;
        Items[0].Step = 45 * Angle.Degree;
    }

    protected override RelationalList<AngleInterval> AngleItems => Items;

    /// <summary>
    /// Calculates and returns an ordered list of distinct directions derived from the angle intervals in <c>AngleItems</c>.
    /// </summary>
    /// <returns>
    /// A sorted list of distinct interpolated direction values, removing any numbers within a given epsilon.
    /// </returns>
    public List<Angle> GenerateDistinctDirections(double epsilon = 1e-6)
    {
        // Collect all angle values from intervals
        var angleList = new List<Interval>();
        // Everything is converted to degrees first, so the epsilon is in degrees: with the default
        // 1e-6, directions closer than a millionth of a degree count as one.
        var unit = Angle.Degree;
        foreach (var interval in AngleItems)
        {
            angleList.Add(new Interval(interval.From.ConvertTo(unit), interval.To.ConvertTo(unit),
                interval.Step.ConvertTo(unit)));
        }

        // Get ordered, distinct angle values
        return Interval.GenerateDistinctValues(angleList, epsilon, 8).Select(d => d * unit).ToList();
    }

    // Returns the distinct directions as result items
    public List<DirectionSetResultItem> DistinctDirectionItems
    {
        get
        {
            // A new list is built on every read; nothing is cached, so callers see the current
            // intervals.
            var distinctResults = new List<DirectionSetResultItem>();
            // Get unique directions considering a small epsilon of 1e-6 degree
            foreach (var uniqueDirection in GenerateDistinctDirections())
            {
                distinctResults.Add(new DirectionSetResultItem(uniqueDirection));
            }

            return distinctResults;
        }
    }
}

public class DirectionSetResultItem
{

    public DirectionSetResultItem()
    {
    }

    public DirectionSetResultItem(Angle direction)
    {
        Direction = direction;
    }
    /// <summary>
    /// Direction
    /// </summary>
    public Angle Direction { get; set; }
   
}
