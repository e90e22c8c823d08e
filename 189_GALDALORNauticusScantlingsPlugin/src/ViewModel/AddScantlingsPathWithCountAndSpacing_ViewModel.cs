/*
 * Holds the inputs for placing a run of scantlings on a panel: a spacing, a count, a start
 * position and two end limits. Each of these positions is a HullExpression whose axis follows the
 * reference chosen for it. DistanceReference drives most of the shared state: changing it may
 * clear the spacing, force the count to 1, switch off along-curve distance and refresh the option
 * lists. UpdateEndReferences then refits the start and end selections to what those lists still
 * offer. Setters that change geometry run inside PreviewSession or call DoPreview, and
 * GetLimitPreview_CountAndSpacing turns the current inputs into preview polygons, curves and a
 * bounding box. IsInputValid and the Get...Limit methods expose the result as
 * ScantlingsLimitObject instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Helpers;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

/// <summary>
/// Abstract base whose option lists and hooks (DistReferences, IncludeStartEnabled,
/// GetEndReferenceOptions, OnDistanceReferenceChanged, MaxErrorString, SpacingDiffExplanation) are
/// virtual, so subtypes can narrow what the user may pick.
/// </summary>
public abstract class AddScantlingsPathWithCountAndSpacing_ViewModel : AddScantlingsPathViewModelBase
{
    /// <summary>
    /// Auto-property initializers run before the base constructor call, so the four expressions
    /// already exist when this body subscribes to them.
    /// </summary>
    protected AddScantlingsPathWithCountAndSpacing_ViewModel(
        AddScantlingsObjectsViewModelBase parentViewModel,
        Commands commands
    )
        : base(parentViewModel, commands)
    {
        // The spacing starts with a visible zero value, while the start and end texts start empty
        // until the user picks or types them.
        Spacing.ExpressionUI = "0 mm";
        StartAtExpression.ExpressionUI = "";
        End1Expression.ExpressionUI = "";
        End2Expression.ExpressionUI = "";
        // Every edit to any of the four expressions goes through the same ValueChanged handler.
        Spacing.ValueChanged += ValueChanged;
        StartAtExpression.ValueChanged += ValueChanged;
        End1Expression.ValueChanged += ValueChanged;
        End2Expression.ValueChanged += ValueChanged;
        // The backing field starts at 0, so this assignment passes the setter's equality check,
        // stores 1 and triggers a first preview.
        NumberOfObjectsToCreate = 1;

        // The field still holds the enum's default value here, so the global X and Y references
        // are not allowed to survive construction.
        if (
            _distanceReference == EnumDistRef.GLOBALX
            || _distanceReference == EnumDistRef.GLOBALY
        )
        {
            // Going through the setter rather than the field also runs UpdateSpacingExpression,
            // the count reset and the end-reference refit.
            DistanceReference = EnumDistRef.LOCALY;
        }
    }

    public HullExpression Spacing { get; set; } = new();

    public HullExpression StartAtExpression { get; set; } = new();

    public HullExpression End1Expression { get; set; } = new();

    public HullExpression End2Expression { get; set; } = new();

    /// <summary>
    /// Start reference begins on the X axis; the two end references begin at the enum default until
    /// UpdateEndReferences refits them.
    /// </summary>
    protected EndReference _startAt3DOption = EndReference.X;
    protected EndReference _end1Ref;
    protected EndReference _end2Ref;
    /// <summary>
    /// Default of 10 model-curve intersections, matching the value recommended for curved panels in
    /// SpacingDiffExplanation.
    /// </summary>
    private int _numberOfModelCurvesIntersections = 10;
    private bool _isIncludeStart = false;
    private int _numberOfObjectsToCreate;
    private EnumDistRef _distanceReference;
    private bool _is3DCurveDistEnabled;
    /// <summary>
    /// These three values are only stored and reported here; the setters below push them to the UI,
    /// and the code in this class never computes them.
    /// </summary>
    private double _maxErrorInMillimeter;
    private double _minResultingSpacing;
    private double _maxResultingSpacing;

    /// <summary>
    /// When a panel is set, its orientation may change which distance and end references are
    /// offered, so both lists are rechecked.
    /// </summary>
    protected override void OnPanelSetTypeSpecific(Panel panel)
    {
        UpdateDistanceReferences();
        UpdateEndReferences();
    }

    public bool IsIncludeStart
    {
        get => _isIncludeStart;
        set
        {
            // The equality check keeps repeated UI writes from rebuilding the preview.
            if (_isIncludeStart == value)
                return;

            _isIncludeStart = value;
            RaisePropertyChanged(nameof(IsIncludeStart));
            // The flag changes how many extra objects the preview counts past the start, so the
            // preview is redrawn.
            DoPreview();
        }
    }

    /// <summary>
    /// Returns false here, so subtypes decide when the include-start option is usable; the
    /// DistanceReference and Is3DCurveDistEnabled setters raise its change so overrides may depend
    /// on either.
    /// </summary>
    public virtual bool IncludeStartEnabled => false;

    /// <summary>
    /// Notifies the UI first so the list is re-read, then falls back to the first entry when the
    /// current reference is no longer offered; the list must hold at least one entry for that
    /// index.
    /// </summary>
    private void UpdateDistanceReferences()
    {
        RaisePropertyChanged(nameof(DistReferences));
        if (DistReferences.All(kv => kv.Key != _distanceReference))
            DistanceReference = DistReferences[0].Key;
    }

    protected override void OnLoadedTypeSpecific()
    {
        UpdateDistanceReferences();
    }

    public SetPanelViewModel SetPanelViewModel { get; set; }

    /// <summary>
    /// Picks the reference list by panel orientation; a null orientation matches no case and falls
    /// through to the plain list at the bottom.
    /// </summary>
    public virtual List<KeyValuePair<EnumDistRef, string>> DistReferences
    {
        get
        {
            switch (_panelOrientation)
            {
                case EnumCoordinate.Z:
                    return Utilities.EnumDistRefList3D_XY;
                case EnumCoordinate.Y:
                    return Utilities.EnumDistRefList3D_XZ;
                case EnumCoordinate.X:
                    return Utilities.EnumDistRefList3D_YZ;
                case EnumCoordinate.Undefined:
                    return Utilities.EnumDistRefList3D_XYZ;
            }

            return Utilities.EnumDistRefList;
        }
    }

    /// <summary>
    /// The start reference list depends on both the distance axis and curve mode: local and
    /// deck-local references of the same axis share a list, and any other reference uses the
    /// general XYZ list in either mode.
    /// </summary>
    public List<KeyValuePair<EndReference, string>> StartAt3DOptions
    {
        get
        {
            // In along-curve mode the "WithoutBoundary" variants are returned instead of the
            // coordinate variants.
            if (Is3DCurveDistEnabled)
            {
                switch (DistanceReference)
                {
                    case EnumDistRef.LOCALX:
                    case EnumDistRef.X_LOCAL_Deck:
                        return Utilities.EnumEndReference_X_WithoutBoundary;
                    case EnumDistRef.LOCALY:
                    case EnumDistRef.Y_LOCAL_Deck:
                        return Utilities.EnumEndReference_Y_WithoutBoundary;
                    case EnumDistRef.LOCALZ:
                    case EnumDistRef.Z_LOCAL_Deck:
                        return Utilities.EnumEndReference_Z_WithoutBoundary;
                    default:
                        return Utilities.EnumEndReference_XYZ_NoUndefined;
                }
            }

            switch (DistanceReference)
            {
                case EnumDistRef.LOCALX:
                case EnumDistRef.X_LOCAL_Deck:
                    return Utilities.EnumEndReference_X_Coordinate;
                case EnumDistRef.LOCALY:
                case EnumDistRef.Y_LOCAL_Deck:
                    return Utilities.EnumEndReference_Y_Coordinate;
                case EnumDistRef.LOCALZ:
                case EnumDistRef.Z_LOCAL_Deck:
                    return Utilities.EnumEndReference_Z_Coordinate;

                default:
                    return Utilities.EnumEndReference_XYZ_NoUndefined;
            }
        }
    }

    /// <summary>
    /// Object references such as stiffeners or model curves have no axis and map to Undefined,
    /// which UpdateExpression then stores as the expression direction.
    /// </summary>
    protected EnumCoordinate GetCoordinateFromEndRef(EndReference endRef)
    {
        if (endRef.IsCoordinateRef())
            return endRef.ToCoordinate();
        return EnumCoordinate.Undefined;
    }

    /// <summary>
    /// Global X and Y are kept out of the coordinate conversion and treated as having no axis.
    /// </summary>
    private EnumCoordinate GetCoordinateFromDistRef(EnumDistRef distRef)
    {
        if (distRef == EnumDistRef.GLOBALX || distRef == EnumDistRef.GLOBALY)
            return EnumCoordinate.Undefined;

        return distRef.ToEnumCoordinate();
    }

    /// <summary>
    /// Removes the axes that cannot serve as end limits: the panel's orientation axis and the axis
    /// along which the spacing runs. For example, orientation Z with LOCALY passes {Z, Y} to
    /// GetEndReferenceOptions.
    /// </summary>
    public List<KeyValuePair<EndReference, string>> EndReferenceOptions
    {
        get
        {
            var invalidCoordinates = new List<EnumCoordinate>();
            if (
                _panelOrientation != null
                && _panelOrientation != EnumCoordinate.Undefined
            )
                invalidCoordinates.Add((EnumCoordinate)_panelOrientation);
            if (TryGetPositionCoordinate(out var coordinate))
                invalidCoordinates.Add(coordinate);

            return GetEndReferenceOptions(invalidCoordinates);
        }
    }

    /// <summary>
    /// Along-curve mode uses a separate Utilities list, but both calls receive the same excluded
    /// axes.
    /// </summary>
    protected virtual List<KeyValuePair<EndReference, string>> GetEndReferenceOptions(
        ICollection<EnumCoordinate> invalidCoordinates
    )
    {
        if (Is3DCurveDistEnabled)
            return Utilities.GetEndReferences_AlongCurve(invalidCoordinates);

        return Utilities.GetEndReferences(invalidCoordinates);
    }

    /// <summary>
    /// Maps local and deck-local references to their axis; every other reference, including the
    /// global ones, yields Undefined and false, so no axis is excluded for it.
    /// </summary>
    private bool TryGetPositionCoordinate(out EnumCoordinate coordinate)
    {
        switch (DistanceReference)
        {
            case EnumDistRef.LOCALX:
            case EnumDistRef.X_LOCAL_Deck:
                coordinate = EnumCoordinate.X;
                return true;
            case EnumDistRef.LOCALY:
            case EnumDistRef.Y_LOCAL_Deck:
                coordinate = EnumCoordinate.Y;
                return true;
            case EnumDistRef.LOCALZ:
            case EnumDistRef.Z_LOCAL_Deck:
                coordinate = EnumCoordinate.Z;
                return true;

            default:
                coordinate = EnumCoordinate.Undefined;
                return false;
        }
    }

    public int NumberOfObjectsToCreate
    {
        get => _numberOfObjectsToCreate;
        set
        {
            // The comparison uses the raw input, so writing -3 while the count is 1 still passes
            // the check, stores 1 and re-raises the change so the UI shows the corrected value.
            if (_numberOfObjectsToCreate == value)
                return;

            // Only negative counts are corrected to 1; zero is stored as given.
            _numberOfObjectsToCreate = value < 0 ? 1 : value;
            RaisePropertyChanged(nameof(NumberOfObjectsToCreate));
            DoPreview();
        }
    }

    /// <summary>
    /// When the count is enabled this assigns the current value to itself, which the setter's
    /// equality check turns into a no-op; when it is disabled the count is forced back to 1.
    /// </summary>
    private void ResetObjectNumberIfNeeded()
    {
        NumberOfObjectsToCreate = NumberOfObjectsIsEnabled ? NumberOfObjectsToCreate : 1;
    }

    /// <summary>
    /// The count is only editable for non-global references; a global reference spreads objects by
    /// spacing alone.
    /// </summary>
    public bool NumberOfObjectsIsEnabled =>
        !Utilities.IsGlobalDistRef(_distanceReference);

    private void ResetSpacingExpression()
    {
        // Checking first avoids a needless write and ValueChanged event when the text is already
        // empty.
        if (!string.IsNullOrEmpty(Spacing.ExpressionUI))
        {
            Spacing.ExpressionUI = string.Empty;
        }
    }

    /// <summary>
    /// Must be called with the old value before the field is overwritten, since every rule compares
    /// old against new.
    /// </summary>
    private void UpdateSpacingExpression(EnumDistRef currentValue, EnumDistRef newValue)
    {
        //Reset if changing between local and global
        if (
            Utilities.IsGlobalDistRef(currentValue) && !Utilities.IsGlobalDistRef(newValue)
            || Utilities.IsGlobalDistRef(newValue) && !Utilities.IsGlobalDistRef(currentValue)
            || currentValue == EnumDistRef.X_LOCAL_Deck && newValue != EnumDistRef.X_LOCAL_Deck
            || newValue == EnumDistRef.X_LOCAL_Deck && currentValue != EnumDistRef.X_LOCAL_Deck
        )
        {
            ResetSpacingExpression();
        }
        // Set direction to X when relevant
        if (Spacing.Direction != EnumCoordinate.X && newValue == EnumDistRef.X_LOCAL_Deck)
        {
            Spacing.Direction = EnumCoordinate.X;
        }
        // Clear direction when no longer relevant
        else if (Spacing.Direction == EnumCoordinate.X && newValue != EnumDistRef.X_LOCAL_Deck)
        {
            Spacing.Direction = EnumCoordinate.Undefined;
        }
    }

    public EnumDistRef DistanceReference
    {
        get => _distanceReference;
        set
        {
            // Repeated writes of the same value leave the preview and the option lists untouched.
            if (_distanceReference == value)
                return;
            PreviewSession(() =>
            {
                // Runs before the field is assigned because it needs both the old and the new
                // reference.
                UpdateSpacingExpression(_distanceReference, value);
                _distanceReference = value;
                RaisePropertyChanged(nameof(NumberOfObjectsIsEnabled));
                RaisePropertyChanged(nameof(IncludeStartEnabled));

                // Reads NumberOfObjectsIsEnabled, which uses the field, so it must follow the
                // assignment; switching to a global reference therefore resets the count to 1.
                ResetObjectNumberIfNeeded();
                // Along-curve distance is switched off for global references, and that setter
                // opens its own PreviewSession and refreshes the end references.
                if (Is3DCurveDistEnabled && Utilities.IsGlobalDistRef(value))
                    Is3DCurveDistEnabled = false;
                // The start and end option lists depend on the distance axis, so the current
                // selections are refit to the new lists before subtypes are notified.
                UpdateEndReferences();
                OnDistanceReferenceChanged();
                RaisePropertyChanged(nameof(DistanceReference));
            });
        }
    }

    protected virtual void OnDistanceReferenceChanged() { }

    /// <summary>
    /// Unlike most setters here this one has no equality check, so each write starts a preview
    /// session and refits the end references.
    /// </summary>
    public bool Is3DCurveDistEnabled
    {
        get => _is3DCurveDistEnabled;
        set
        {
            PreviewSession(() =>
            {
                _is3DCurveDistEnabled = value;
                RaisePropertyChanged(nameof(Is3DCurveDistEnabled));
                RaisePropertyChanged(() => IncludeStartEnabled);
                UpdateEndReferences();
            });
        }
    }

    /// <summary>
    /// The change events come first so the option getters are evaluated against the current state.
    /// Each refit then goes back through the matching property setter, which can clear an
    /// expression whose axis changes.
    /// </summary>
    protected override void UpdateEndReferences()
    {
        RaisePropertyChanged(nameof(StartAt3DOptions));
        RaisePropertyChanged(nameof(EndReferenceOptions));
        DoActionWhileBlockingPickModes(() =>
        {
            StartAt3DOption = GetBestEndReferenceFit(
                StartAt3DOptions,
                StartAt3DOption
            );
            End1Ref = GetBestEndReferenceFit(EndReferenceOptions, End1Ref);
            End2Ref = GetBestEndReferenceFit(EndReferenceOptions, End2Ref);
        });
    }

    protected override void GetLimitPreview_TypeSpecific(
        List<List<Point3D>> polygons,
        List<List<Curve>> intersectionCurves,
        out BoundingBox reducedBounding
    )
    {
        GetLimitPreview_CountAndSpacing(polygons, intersectionCurves, out reducedBounding);
    }

    /// <summary>
    /// The box from GetInitialBoundingBoxForPreview is the reference for the panel-boundary offsets
    /// below, and outputBoundingBox collects what each limit preview adds.
    /// </summary>
    private void GetLimitPreview_CountAndSpacing(
        List<List<Point3D>> polygons,
        List<List<Curve>> intersectionCurves,
        out BoundingBox reducedBounding
    )
    {
        // This might differ from panel bounding box, lets prioritize start and end spacings
        var boundingBox = GetInitialBoundingBoxForPreview();
        var outputBoundingBox = new BoundingBoxBuilder();

        // With a global reference the spacing itself is drawn along the reference's axis, and the
        // start position is not drawn.
        if (Utilities.IsGlobalDistRef(_distanceReference) && Spacing.HasValue)
        {
            // When the reference has no axis, TryGetEndRefCoordinate returns false and this
            // spacing preview is skipped.
            if (TryGetEndRefCoordinate(_distanceReference, out var globalEndRef))
            {
                GetLimitPreview_Expression(
                    globalEndRef,
                    Spacing,
                    boundingBox,
                    outputBoundingBox,
                    polygons,
                    intersectionCurves,
                    _panel,
                    _intersectionOptions
                );
                AdjustIntersectionCurvesForPanelSide(intersectionCurves);
            }
        }
        else if (IsExpressionDefined(StartAtExpression, StartAt3DOption))
        {
            GetLimitPreview_Expression(
                StartAt3DOption,
                StartAtExpression,
                boundingBox,
                outputBoundingBox,
                polygons,
                intersectionCurves,
                _panel,
                _intersectionOptions
            );

            // Counts the positions that follow the start. For example, a count of 4 gives 4 steps
            // after the start, or 3 when the start itself is one of the objects.
            int numberOfExtraObjects = IsIncludeStart
                ? NumberOfObjectsToCreate - 1
                : NumberOfObjectsToCreate;

            // A line for the last object is only drawn for straight-axis distances with an
            // editable count, at least one step, and a spacing larger than 200 mm in either
            // direction.
            if (
                !Is3DCurveDistEnabled
                && NumberOfObjectsIsEnabled
                && numberOfExtraObjects > 0
                && Math.Abs(Spacing.ValueInMillimeter) > 200
            )
            {
                // Millimetres are converted to metres and the last position is start plus steps
                // times spacing: start 1000 mm, spacing 700 mm and 4 steps give 1.0 + 0.7 * 4 =
                // 3.8.
                GetLimitPreview_Meter(
                    StartAt3DOption,
                    StartAtExpression.ValueInMillimeter / 1000
                        + ((Spacing.ValueInMillimeter / 1000) * numberOfExtraObjects),
                    boundingBox,
                    outputBoundingBox,
                    polygons,
                    intersectionCurves,
                    _panel,
                    _intersectionOptions
                );
            }
            // Applied in the start branch whether or not the last-object line was drawn.
            AdjustIntersectionCurvesForPanelSide(intersectionCurves);
        }

        //Limit Begin
        if (End1Ref != EndReference.NA)
        {
            // Panel-boundary starts are drawn 1 inside the minimum of the initial box on their
            // axis, and other references use End1Expression.
            if (End1Ref == EndReference.PanelBoundaryX)
            {
                GetLimitPreview_Meter(
                    EndReference.X,
                    boundingBox.MinPoint.X + 1,
                    boundingBox,
                    outputBoundingBox,
                    polygons,
                    intersectionCurves,
                    _panel,
                    _intersectionOptions
                );
            }
            else if (End1Ref == EndReference.PanelBoundaryY)
            {
                GetLimitPreview_Meter(
                    EndReference.Y,
                    boundingBox.MinPoint.Y + 1,
                    boundingBox,
                    outputBoundingBox,
                    polygons,
                    intersectionCurves,
                    _panel,
                    _intersectionOptions
                );
            }
            else if (End1Ref == EndReference.PanelBoundaryZ)
            {
                GetLimitPreview_Meter(
                    EndReference.Z,
                    boundingBox.MinPoint.Z + 1,
                    boundingBox,
                    outputBoundingBox,
                    polygons,
                    intersectionCurves,
                    _panel,
                    _intersectionOptions
                );
            }
            else
            {
                GetLimitPreview_Expression(
                    End1Ref,
                    End1Expression,
                    boundingBox,
                    outputBoundingBox,
                    polygons,
                    intersectionCurves,
                    _panel,
                    _intersectionOptions
                );
            }
        }

        //Limit End
        if (End2Ref != EndReference.NA)
        {
            // Panel-boundary ends mirror End1 but sit 1 inside the maximum of the initial box.
            if (End2Ref == EndReference.PanelBoundaryX)
            {
                GetLimitPreview_Meter(
                    EndReference.X,
                    boundingBox.MaxPoint.X - 1,
                    boundingBox,
                    outputBoundingBox,
                    polygons,
                    intersectionCurves,
                    _panel,
                    _intersectionOptions
                );
            }
            else if (End2Ref == EndReference.PanelBoundaryY)
            {
                GetLimitPreview_Meter(
                    EndReference.Y,
                    boundingBox.MaxPoint.Y - 1,
                    boundingBox,
                    outputBoundingBox,
                    polygons,
                    intersectionCurves,
                    _panel,
                    _intersectionOptions
                );
            }
            else if (End2Ref == EndReference.PanelBoundaryZ)
            {
                GetLimitPreview_Meter(
                    EndReference.Z,
                    boundingBox.MaxPoint.Z - 1,
                    boundingBox,
                    outputBoundingBox,
                    polygons,
                    intersectionCurves,
                    _panel,
                    _intersectionOptions
                );
            }
            else
            {
                GetLimitPreview_Expression(
                    End2Ref,
                    End2Expression,
                    boundingBox,
                    outputBoundingBox,
                    polygons,
                    intersectionCurves,
                    _panel,
                    _intersectionOptions
                );
            }
        }

        // The result always covers the initial box, extended by whatever the limit previews added.
        reducedBounding = outputBoundingBox.Union(boundingBox);
    }

    /// <summary>
    /// ModelCurve is only a placeholder for the out value when false is returned; an axis value
    /// outside the four known cases throws.
    /// </summary>
    private static bool TryGetEndRefCoordinate(EnumDistRef distRef, out EndReference endRefCoordinate)
    {
        var coordinate = distRef.ToEnumCoordinate();
        endRefCoordinate = EndReference.ModelCurve;
        switch (coordinate)
        {
            case EnumCoordinate.Undefined:
                return false;
            case EnumCoordinate.X:
                endRefCoordinate = EndReference.X;
                return true;
            case EnumCoordinate.Y:
                endRefCoordinate = EndReference.Y;
                return true;
            case EnumCoordinate.Z:
                endRefCoordinate = EndReference.Z;
                return true;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public int NumberOfModelCurvesIntersections
    {
        get => _numberOfModelCurvesIntersections;
        set
        {
            if (_numberOfModelCurvesIntersections == value)
                return;
            // The check again uses the raw value, and any value below 1 becomes 2: 0 or -5 gives
            // 2, while 1 is kept.
            _numberOfModelCurvesIntersections = value < 1 ? 2 : value;
            RaisePropertyChanged(nameof(NumberOfModelCurvesIntersections));
        }
    }

    /// <summary>
    /// These three setters have no equality check and each raises MaxErrorString, although only the
    /// maximum error appears in that text.
    /// </summary>
    public double MaxErrorInMillimeter
    {
        get => _maxErrorInMillimeter;
        set
        {
            _maxErrorInMillimeter = value;
            RaisePropertyChanged(nameof(MaxErrorInMillimeter));
            RaisePropertyChanged(nameof(MaxErrorString));
        }
    }

    public double MinResultingSpacing
    {
        get => _minResultingSpacing;
        set
        {
            _minResultingSpacing = value;
            RaisePropertyChanged(nameof(MinResultingSpacing));
            RaisePropertyChanged(nameof(MaxErrorString));
        }
    }

    public double MaxResultingSpacing
    {
        get => _maxResultingSpacing;
        set
        {
            _maxResultingSpacing = value;
            RaisePropertyChanged(nameof(MaxResultingSpacing));
            RaisePropertyChanged(nameof(MaxErrorString));
        }
    }

    /// <summary>
    /// Formats with one decimal under the invariant culture, so 12.34 is shown as "12.3" whatever
    /// the user's locale.
    /// </summary>
    public virtual string MaxErrorString =>
        $"Max spacing deviation [mm]: {_maxErrorInMillimeter.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";

    /// <summary>
    /// Help text shown to the user; its figures of 2 and 10 intersections match the clamp and the
    /// default of NumberOfModelCurvesIntersections.
    /// </summary>
    public virtual string SpacingDiffExplanation =>
        "The scantlings will be distributed with even spacing at End1, End2 and at intermediate positions\r\n"
        + " defined by the number of intersections. Between these positions, the spacing between the scantlings\r\n"
        + " might deviate from the correct value.\r\n\r\n"
        + " The maximum deviation for the previous scantlings inserted is shown.\r\n"
        + "If it's too high, the number of intersections should be increased. "
        + "For plane panels 2 intersections is enough. \r\n"
        + "For curved panels, like the outer shell, 10 should be accurate enough in most cases.";

    /// <summary>
    /// A spacing value is always required, and global X and Y are rejected outright.
    /// </summary>
    protected override bool IsInputValid()
    {
        if (
            !Spacing.HasValue
            || DistanceReference == EnumDistRef.GLOBALX
            || DistanceReference == EnumDistRef.GLOBALY
        )
        {
            return false;
        }

        // Any other reference that Utilities treats as global needs nothing beyond the spacing.
        if (Utilities.IsGlobalDistRef(_distanceReference))
            return true;

        // A coordinate start needs a parsed value, while an object start only needs non-empty
        // expression text.
        if (_startAt3DOption.IsCoordinateRef())
            return StartAtExpression.HasValue;

        return !string.IsNullOrEmpty(StartAtExpression.Expression);
    }

    /// <summary>
    /// Coordinate starts become axis limits built from the expression text, and object starts are
    /// resolved through TryCreateLimitObject; any other start reference throws.
    /// </summary>
    internal T? GetStartAtLimit<T>()
        where T : ScantlingsLimitObject
    {
        switch (StartAt3DOption)
        {
            case EndReference.X:
                return ScantlingsLimitObject.Create<T>(
                    EnumCoordinate.X,
                    StartAtExpression.Expression
                );
            case EndReference.Y:
                return ScantlingsLimitObject.Create<T>(
                    EnumCoordinate.Y,
                    StartAtExpression.Expression
                );
            case EndReference.Z:
                return ScantlingsLimitObject.Create<T>(
                    EnumCoordinate.Z,
                    StartAtExpression.Expression
                );
            case EndReference.Stiffener:
            case EndReference.Girder:
            case EndReference.DeckScantlings:
            case EndReference.ModelCurve:
                return ScantlingsLimitObject.TryCreateLimitObject<T>(
                    StartAtExpression.Expression
                );

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// End1 takes the shared mapping unchanged, so its panel-boundary references resolve to the
    /// Start boundaries.
    /// </summary>
    internal T? GetEnd1Limit<T>()
        where T : ScantlingsLimitObject
    {
        return GetEndLimit<T>(_end1Ref, End1Expression.Expression);
    }

    internal T? GetEnd2Limit<T>()
        where T : ScantlingsLimitObject
    {
        // Panel-boundary references for End2 are caught here because GetEndLimit would map them to
        // the Start boundaries.
        switch (_end2Ref)
        {
            case EndReference.PanelBoundaryX:
                return ScantlingsLimitObject.Create<T>(PanelBoundaries.EndX);
            case EndReference.PanelBoundaryY:
                return ScantlingsLimitObject.Create<T>(PanelBoundaries.EndY);
            case EndReference.PanelBoundaryZ:
                return ScantlingsLimitObject.Create<T>(PanelBoundaries.EndZ);
        }
        return GetEndLimit<T>(_end2Ref, End2Expression.Expression);
    }

    /// <summary>
    /// Shared mapping for the generic getters. NA yields null, meaning no limit on that side, and
    /// unknown values throw.
    /// </summary>
    internal T? GetEndLimit<T>(EndReference endRef, string expression)
        where T : ScantlingsLimitObject
    {
        switch (endRef)
        {
            case EndReference.Stiffener:
            case EndReference.Girder:
            case EndReference.DeckScantlings:
            case EndReference.ModelCurve:
                return ScantlingsLimitObject.TryCreateLimitObject<T>(expression);
            case EndReference.X:
                return ScantlingsLimitObject.Create<T>(EnumCoordinate.X, expression);
            case EndReference.Y:
                return ScantlingsLimitObject.Create<T>(EnumCoordinate.Y, expression);
            case EndReference.Z:
                return ScantlingsLimitObject.Create<T>(EnumCoordinate.Z, expression);
            case EndReference.PanelBoundaryX:
                return ScantlingsLimitObject.Create<T>(PanelBoundaries.StartX);
            case EndReference.PanelBoundaryY:
                return ScantlingsLimitObject.Create<T>(PanelBoundaries.StartY);
            case EndReference.PanelBoundaryZ:
                return ScantlingsLimitObject.Create<T>(PanelBoundaries.StartZ);
            case EndReference.NA:
                return null;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Builds StiffenerLimitObject instances directly, with End1 boundaries on the Start side. NA
    /// has no case here, so it reaches the throwing default, unlike the generic path.
    /// </summary>
    protected StiffenerLimitObject GetEnd1Limit()
    {
        switch (End1Ref)
        {
            case EndReference.Stiffener:
            case EndReference.Girder:
            case EndReference.DeckScantlings:
            case EndReference.ModelCurve:
                return ScantlingsLimitObject.TryCreateLimitObject<StiffenerLimitObject>(
                    End1Expression.Expression
                );
            case EndReference.X:
                return new StiffenerLimitObject(EnumCoordinate.X, End1Expression.Expression);
            case EndReference.Y:
                return new StiffenerLimitObject(EnumCoordinate.Y, End1Expression.Expression);
            case EndReference.Z:
                return new StiffenerLimitObject(EnumCoordinate.Z, End1Expression.Expression);
            case EndReference.PanelBoundaryX:
                return new StiffenerLimitObject(PanelBoundaries.StartX);
            case EndReference.PanelBoundaryY:
                return new StiffenerLimitObject(PanelBoundaries.StartY);
            case EndReference.PanelBoundaryZ:
                return new StiffenerLimitObject(PanelBoundaries.StartZ);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Same mapping as for End1, but the boundaries resolve to the End side; NA again reaches the
    /// throwing default.
    /// </summary>
    protected StiffenerLimitObject GetEnd2Limit()
    {
        switch (End2Ref)
        {
            case EndReference.Stiffener:
            case EndReference.Girder:
            case EndReference.DeckScantlings:
            case EndReference.ModelCurve:
                return ScantlingsLimitObject.TryCreateLimitObject<StiffenerLimitObject>(
                    End2Expression.Expression
                );
            case EndReference.X:
                return new StiffenerLimitObject(EnumCoordinate.X, End2Expression.Expression);
            case EndReference.Y:
                return new StiffenerLimitObject(EnumCoordinate.Y, End2Expression.Expression);
            case EndReference.Z:
                return new StiffenerLimitObject(EnumCoordinate.Z, End2Expression.Expression);
            case EndReference.PanelBoundaryX:
                return new StiffenerLimitObject(PanelBoundaries.EndX);
            case EndReference.PanelBoundaryY:
                return new StiffenerLimitObject(PanelBoundaries.EndY);
            case EndReference.PanelBoundaryZ:
                return new StiffenerLimitObject(PanelBoundaries.EndZ);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Each change re-raises the three input flags, since each one compares against the expression
    /// currently selected for picking.
    /// </summary>
    public override HullExpression? SelectedExpressionForPicking
    {
        get => _selectedExpressionForPicking;
        set
        {
            _selectedExpressionForPicking = value;
            RaisePropertyChanged(nameof(IsStartInput));
            RaisePropertyChanged(nameof(IsEnd1Input));
            RaisePropertyChanged(nameof(IsEnd2Input));
            RaisePropertyChanged(nameof(ValueInputTooltip));
        }
    }

    public string ValueInputTooltip => "Select object to get coordinate or object reference";

    /// <summary>
    /// The comparison is between object and HullExpression, so it checks instance identity: true
    /// only when this very expression is the one being picked and its reference names an object or
    /// an axis.
    /// </summary>
    protected bool IsValidInput(
        object? selectedExpression,
        HullExpression hullExpression,
        EndReference endReference
    )
    {
        return selectedExpression != null
               && selectedExpression == hullExpression
               && IsInputValidRef(endReference);
    }

    private bool IsInputValidRef(EndReference endReference)
    {
        return endReference.IsObjectRef() || endReference.IsCoordinateRef();
    }

    public EndReference StartAt3DOption
    {
        get => _startAt3DOption;
        set
        {
            // The start is stored before UpdateExpression runs, so the expression axis always
            // follows the new reference.
            PreviewSession(() =>
            {
                _startAt3DOption = value;
                RaisePropertyChanged(nameof(StartAt3DOption));
                UpdateExpression(StartAtExpression, value);
                RaisePropertyChanged(StartAtExpression.ExpressionUI);
                RaisePropertyChanged(nameof(IsStartInput));
                // The picker is only switched on for the new reference when pick modes may be
                // activated.
                if (_canActivatePickMode)
                    EnablePicker(_startAt3DOption, StartAtExpression);
            });
        }
    }

    public bool IsStartAtEnabled =>
        _startAt3DOption.IsObjectRef() || _startAt3DOption.IsCoordinateRef();

    /// <summary>
    /// The text is only cleared when the axis really changes. For example, X to Y clears it, while
    /// Stiffener to Girder keeps it because both map to Undefined.
    /// </summary>
    protected void UpdateExpression(HullExpression expression, EndReference endRef)
    {
        EnumCoordinate calculatedCoordinate = GetCoordinateFromEndRef(endRef);
        if (expression.Direction != calculatedCoordinate)
        {
            expression.Direction = calculatedCoordinate;
            expression.ExpressionUI = string.Empty;
        }
    }

    public EndReference End1Ref
    {
        get => _end1Ref;
        set
        {
            PreviewSession(() =>
            {
                // A stale error from the previous reference is cleared before the new one is
                // validated.
                End1Expression.Error = string.Empty;
                _end1Ref = value;
                UpdateExpression(End1Expression, value);
                RaisePropertyChanged(nameof(End1Expression));
                RaisePropertyChanged(nameof(IsEnd1Input));
                RaisePropertyChanged(nameof(IsEnd1ExpressionEnabled));
                RaisePropertyChanged(nameof(End1Ref));
                if (_canActivatePickMode)
                    EnablePicker(_end1Ref, End1Expression);
            });
        }
    }

    public bool IsEnd1ExpressionEnabled => End1Ref.IsCoordinateRef() || End1Ref.IsObjectRef();

    public EndReference End2Ref
    {
        get => _end2Ref;
        set
        {
            PreviewSession(() =>
            {
                // Same sequence as End1Ref, applied to the second end.
                End2Expression.Error = string.Empty;
                _end2Ref = value;
                UpdateExpression(End2Expression, value);
                RaisePropertyChanged(nameof(End2Expression));
                RaisePropertyChanged(nameof(IsEnd2Input));
                RaisePropertyChanged(nameof(IsEnd2ExpressionEnabled));
                RaisePropertyChanged(nameof(End2Ref));
                if (_canActivatePickMode)
                    EnablePicker(_end2Ref, End2Expression);
            });
        }
    }

    public bool IsEnd2ExpressionEnabled => End2Ref.IsCoordinateRef() || End2Ref.IsObjectRef();

    /// <summary>
    /// Only deck-local references have a pickable spacing position; local and global references
    /// leave picking unchanged.
    /// </summary>
    public void EnablePicker_Position()
    {
        var endReference = EndReference.NA;
        switch (DistanceReference)
        {
            case EnumDistRef.X_LOCAL_Deck:
                endReference = EndReference.X;
                break;
            case EnumDistRef.Y_LOCAL_Deck:
                endReference = EndReference.Y;
                break;
            case EnumDistRef.Z_LOCAL_Deck:
                endReference = EndReference.Z;
                break;
        }

        if (endReference != EndReference.NA)
        {
            SetCurrentPickingExpression(Spacing, endReference);
        }
    }

    public void EnablePicker_StartAt()
    {
        // Object references open the object picker, and every other start reference goes to the
        // coordinate picker with that reference.
        if (StartAt3DOption.IsObjectRef())
            EnableObjectPicker(StartAtExpression);
        else
            EnableCoordinatePicker(StartAt3DOption, StartAtExpression);
    }

    /// <summary>
    /// Same dispatch as EnablePicker_StartAt, for the first end.
    /// </summary>
    public void EnablePicker_End1()
    {
        if (End1Ref.IsObjectRef())
            EnableObjectPicker(End1Expression);
        else
            EnableCoordinatePicker(End1Ref, End1Expression);
    }

    /// <summary>
    /// Same dispatch for the second end.
    /// </summary>
    public void EnablePicker_End2()
    {
        if (End2Ref.IsObjectRef())
            EnableObjectPicker(End2Expression);
        else
            EnableCoordinatePicker(End2Ref, End2Expression);
    }

    /// <summary>
    /// These flags are true only for the expression currently being picked, which
    /// SelectedExpressionForPicking refreshes on each change.
    /// </summary>
    public bool IsStartInput =>
        IsValidInput(_selectedExpressionForPicking, StartAtExpression, _startAt3DOption);

    public bool IsEnd1Input => IsValidInput(_selectedExpressionForPicking, End1Expression, _end1Ref);

    public bool IsEnd2Input => IsValidInput(_selectedExpressionForPicking, End2Expression, _end2Ref);
}
