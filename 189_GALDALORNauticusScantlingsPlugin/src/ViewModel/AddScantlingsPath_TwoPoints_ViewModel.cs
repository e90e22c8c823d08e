using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

/// <summary>
/// A path between two points, each point given by two limits: a first limit on the panel's first in-plane coordinate
/// (End11, End21) and a second on its other coordinate (End12, End22). A limit is a coordinate or an object picked in
/// the drawing.
/// </summary>
public abstract class AddScantlingsPath_TwoPoints_ViewModel : AddScantlingsPathViewModelBase
{
    private EndReference _end11Ref = EndReference.X;
    private EndReference _end12Ref = EndReference.Z;
    private EndReference _end21Ref = EndReference.X;
    private EndReference _end22Ref = EndReference.Z;

    protected AddScantlingsPath_TwoPoints_ViewModel(AddScantlingsObjectsViewModelBase parentViewModel, Commands commands)
        : base(parentViewModel, commands)
    {
        foreach (var expression in new[] { End11Expression, End12Expression, End21Expression, End22Expression })
        {
            expression.ValueChanged += (s, e) => DoPreview();
        }
    }

    public SetPanelViewModel SetPanelViewModel { get; set; }

    public HullExpression End11Expression { get; } = new HullExpression();

    public HullExpression End12Expression { get; } = new HullExpression();

    public HullExpression End21Expression { get; } = new HullExpression();

    public HullExpression End22Expression { get; } = new HullExpression();

    /// <summary>
    /// The first coordinate of each point: Y on a panel normal to X, else X.
    /// </summary>
    public virtual List<KeyValuePair<EndReference, string>> EndReferenceOptions_FirstCoordinate =>
        _panelOrientation == EnumCoordinate.X ? Utilities.EnumEndReference_Y_WithoutBoundary : Utilities.EnumEndReference_X_WithoutBoundary;

    /// <summary>
    /// The second coordinate of each point: Y on a panel normal to Z, Y or Z on a panel of no one orientation, else Z.
    /// </summary>
    public virtual List<KeyValuePair<EndReference, string>> EndReferenceOptions_SecondCoordinate =>
        _panelOrientation == EnumCoordinate.Z ? Utilities.EnumEndReference_Y_WithoutBoundary
        : _panelOrientation == EnumCoordinate.Undefined ? Utilities.EnumEndReference_YZ_ObjectAnyCoordinate
        : Utilities.EnumEndReference_Z_WithoutBoundary;

    public EndReference End11Ref { get => _end11Ref; set => SetEndRef(ref _end11Ref, value, End11Expression, nameof(End11Ref)); }

    public EndReference End12Ref { get => _end12Ref; set => SetEndRef(ref _end12Ref, value, End12Expression, nameof(End12Ref)); }

    public EndReference End21Ref { get => _end21Ref; set => SetEndRef(ref _end21Ref, value, End21Expression, nameof(End21Ref)); }

    public EndReference End22Ref { get => _end22Ref; set => SetEndRef(ref _end22Ref, value, End22Expression, nameof(End22Ref)); }

    /// <summary>
    /// A new reference clears the expression when its axis changes, and starts picking for it.
    /// </summary>
    private void SetEndRef(ref EndReference field, EndReference value, HullExpression expression, string propertyName)
    {
        var endRef = field = value;
        PreviewSession(() =>
        {
            var coordinate = endRef.IsCoordinateRef() ? endRef.ToCoordinate() : EnumCoordinate.Undefined;
            if (expression.Direction != coordinate)
            {
                expression.Direction = coordinate;
                expression.ExpressionUI = string.Empty;
            }
            RaisePropertyChanged(propertyName);
            if (_canActivatePickMode)
                EnablePicker(endRef, expression);
        });
    }

    public override HullExpression SelectedExpressionForPicking
    {
        get => _selectedExpressionForPicking;
        set => _selectedExpressionForPicking = value;
    }

    public void EnablePicker_End11() => EnablePicker(End11Ref, End11Expression);

    public void EnablePicker_End12() => EnablePicker(End12Ref, End12Expression);

    public void EnablePicker_End21() => EnablePicker(End21Ref, End21Expression);

    public void EnablePicker_End22() => EnablePicker(End22Ref, End22Expression);

    internal T GetEnd11Limit<T>() where T : ScantlingsLimitObject => GetEndLimit<T>(End11Ref, End11Expression.Expression);

    internal T GetEnd12Limit<T>() where T : ScantlingsLimitObject => GetEndLimit<T>(End12Ref, End12Expression.Expression);

    internal T GetEnd21Limit<T>() where T : ScantlingsLimitObject => GetEndLimit<T>(End21Ref, End21Expression.Expression);

    internal T GetEnd22Limit<T>() where T : ScantlingsLimitObject => GetEndLimit<T>(End22Ref, End22Expression.Expression);

    /// <summary>
    /// An object reference gives the limit of the picked object, a coordinate reference the limit at that coordinate.
    /// </summary>
    internal T GetEndLimit<T>(EndReference endRef, string expression) where T : ScantlingsLimitObject
    {
        if (endRef.IsObjectRef())
            return ScantlingsLimitObject.TryCreateLimitObject<T>(expression);
        return endRef.IsCoordinateRef() ? ScantlingsLimitObject.Create<T>(endRef.ToCoordinate(), expression) : null;
    }

    protected override void OnPanelSetTypeSpecific(Panel panel)
    {
        UpdateEndReferences();
    }

    protected override bool IsInputValid()
    {
        return IsExpressionDefined(End11Expression, End11Ref) && IsExpressionDefined(End12Expression, End12Ref)
               && IsExpressionDefined(End21Expression, End21Ref) && IsExpressionDefined(End22Expression, End22Ref);
    }

    protected override void UpdateEndReferences()
    {
        RaisePropertyChanged(nameof(EndReferenceOptions_FirstCoordinate));
        RaisePropertyChanged(nameof(EndReferenceOptions_SecondCoordinate));
        DoActionWhileBlockingPickModes(() =>
        {
            End11Ref = GetBestEndReferenceFit(EndReferenceOptions_FirstCoordinate, End11Ref);
            End21Ref = GetBestEndReferenceFit(EndReferenceOptions_FirstCoordinate, End21Ref);
            End12Ref = GetBestEndReferenceFit(EndReferenceOptions_SecondCoordinate, End12Ref);
            End22Ref = GetBestEndReferenceFit(EndReferenceOptions_SecondCoordinate, End22Ref);
        });
    }

    /// <summary>
    /// Each defined limit of the two points adds its line to the preview.
    /// </summary>
    protected override void GetLimitPreview_TypeSpecific(List<List<Point3D>> polygons, List<List<Curve>> intersectionCurves, out BoundingBox reducedBounding)
    {
        var boundingBox = GetInitialBoundingBoxForPreview();
        var outputBoundingBox = new BoundingBoxBuilder();
        foreach (var (endRef, expression) in new[] { (End11Ref, End11Expression), (End12Ref, End12Expression), (End21Ref, End21Expression), (End22Ref, End22Expression) })
        {
            if (IsExpressionDefined(expression, endRef))
            {
                GetLimitPreview_Expression(endRef, expression, boundingBox, outputBoundingBox, polygons, intersectionCurves, _panel, _intersectionOptions);
            }
        }
        AdjustIntersectionCurvesForPanelSide(intersectionCurves);
        reducedBounding = outputBoundingBox.Union(boundingBox);
    }
}
