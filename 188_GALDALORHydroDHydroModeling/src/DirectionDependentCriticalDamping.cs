/*
 * Keeps direction-tagged critical damping items as children and linearly interpolates each of the
 * six coefficients at a requested direction. The item list is rebuilt from Children on every read.
 * It must have strictly ascending directions and is revalidated with a change notification
 * whenever the child collection changes after attachment. The items are also reported as
 * dependencies.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using GALDALOR.Commons.Mathematics;
using Math = System.Math;

namespace GALDALOR.HydroD.HydroModeling;

[ConceptMultiplicity(0, 1)]
[Feature("Wadam")]
[RequiredParent(typeof(AdditionalMatrices))]
[InvisibleChildren]
public class DirectionDependentCriticalDamping : CompositeConcept
{
    #region constructors

    public DirectionDependentCriticalDamping()
    {
    }

    public DirectionDependentCriticalDamping(CompositeConcept parent, string name)
        : base(parent, name)
    {
    }

    #endregion

    #region properties

    /// <summary>
    /// Each access filters Children and builds a new list, so callers get a snapshot, and repeated
    /// reads inside loops redo the filtering.
    /// </summary>
    [XmlIgnore]
    [ValidationMethod(nameof(ValidateDirectionDependentCriticalDampingList))]
    public IList<DirectionDependentCriticalDampingItem> DirectionDependentCriticalDampingItems => Children.OfType<DirectionDependentCriticalDampingItem>().ToList();

    #endregion

    #region methods
    private ValidationResult ValidateDirectionDependentCriticalDampingList(string propertyName, object value)
    {
        // The loop compares neighbouring pairs from index 1, so with zero or one item it never
        // runs and validation succeeds. For directions 0, 45, 45 the last pair passes the order
        // test (45 is not less than 45) and then fails as a duplicate.
        for (var i = 1; i < DirectionDependentCriticalDampingItems.Count; i++)
        {
            Angle previousDirection = DirectionDependentCriticalDampingItems[i - 1].Direction;
            Angle currentDirection = DirectionDependentCriticalDampingItems[i].Direction;

            if (currentDirection < previousDirection)
                return this.CreateLocalizedValidationResult(LocalizationKeys.DirectionsNotInAscendingOrder);
            // Values whose raw Value differs by less than 1e-8 count as duplicates even though the
            // ordering test let them through.
            if (Math.Abs(previousDirection.Value - currentDirection.Value) < 0.00000001)
                return this.CreateLocalizedValidationResult(LocalizationKeys.OnlyUniqueDirections);
        }

        return ValidationResult.Success;
    }

    /// <summary>
    /// Yields every descendant item, not only the direct children that the item list is built from.
    /// </summary>
    protected override IEnumerable<object> GetDependencies()
    {
        foreach (var item in this.GetDescendants<DirectionDependentCriticalDampingItem>())
        {
            yield return item;
        }
    }

    protected override void OnAttachedOverride()
    {
        base.OnAttachedOverride();

        // Removing the handler before adding it leaves a single subscription if the concept is
        // attached more than once.
        Children.CollectionChanged -= OnChildrenChanged;
        Children.CollectionChanged += OnChildrenChanged;
    }

    private void OnChildrenChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
    {
        // The notification comes first and revalidation second, so the list's validation result
        // follows every add or removal of children.
        RaisePropertyChanged(nameof(DirectionDependentCriticalDampingItems));
        ValidateProperty(nameof(DirectionDependentCriticalDampingItems));
    }

    public IReadOnlyList<double> GetInterpolatedCoefficients(double directionItemDirection)
    {
        // Directions and each coefficient series come from separate snapshots taken in the same
        // child order, so index i in every series belongs to the same item. The directions are raw
        // Value numbers, so the requested direction must use the same unit.
        var directionList = DirectionDependentCriticalDampingItems.Select(c => c.Direction.Value).ToList();
        var surgeCoefficients = DirectionDependentCriticalDampingItems.Select(c => c.Surge);
        var surgeInterpolation = new Interpolation(directionList, surgeCoefficients, InterpolationMethod.Linear);
        var interpolatedSurge = surgeInterpolation.GetValueAt(directionItemDirection);

        var swayCoefficients = DirectionDependentCriticalDampingItems.Select(c => c.Sway);
        var swayInterpolation = new Interpolation(directionList, swayCoefficients, InterpolationMethod.Linear);
        var interpolatedSway = swayInterpolation.GetValueAt(directionItemDirection);

        var heaveCoefficients = DirectionDependentCriticalDampingItems.Select(c => c.Heave);
        var heaveInterpolation = new Interpolation(directionList, heaveCoefficients, InterpolationMethod.Linear);
        var interpolatedHeave = heaveInterpolation.GetValueAt(directionItemDirection);

        var rollCoefficients = DirectionDependentCriticalDampingItems.Select(c => c.Roll);
        var rollInterpolation = new Interpolation(directionList, rollCoefficients, InterpolationMethod.Linear);
        var interpolatedRoll = rollInterpolation.GetValueAt(directionItemDirection);

        var pitchCoefficients = DirectionDependentCriticalDampingItems.Select(c => c.Pitch);
        var pitchInterpolation = new Interpolation(directionList, pitchCoefficients, InterpolationMethod.Linear);
        var interpolatedPitch = pitchInterpolation.GetValueAt(directionItemDirection);

        var yawCoefficients = DirectionDependentCriticalDampingItems.Select(c => c.Yaw);
        var yawInterpolation = new Interpolation(directionList, yawCoefficients, InterpolationMethod.Linear);
        var interpolatedYaw = yawInterpolation.GetValueAt(directionItemDirection);

        // The coefficients come back in the fixed order surge, sway, heave, roll, pitch, yaw, the
        // same order the parent properties use elsewhere.
        return new List<double>
        {
            interpolatedSurge,
            interpolatedSway,
            interpolatedHeave,
            interpolatedRoll,
            interpolatedPitch,
            interpolatedYaw
        };
    }
    #endregion

    private enum LocalizationKeys
    {
        DirectionsNotInAscendingOrder,
        OnlyUniqueDirections
    }
}
