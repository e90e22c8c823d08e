/*
 * Builds a drawable 2D figure for a stiffener span segment bounded by the `StartPoint` and
 * `EndPoint` of a span plate intersection. The constructor always builds the points, shape and
 * label from that single segment, with no merging of equal spans. End web directions follow the
 * span figure's rule but take their references from the intersection's start and end references.
 * Label text and tooltip come from `CapacityModelSpanId`. `ToString` numbers the segment by its
 * position in the stiffener's intersection list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Hull.CommonModels;
using DynamicGeometry;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
  public sealed class GrTrvStiffenerSpanPlateIntersection : TrvStiffenerElement, IModel2D,
    IResultDisplay, IColorCodeDisplay, IHoverDisplay, IReferencable<Guid>, IStiffenerLabelDisplay, ILabelDisplay
  {
    private readonly Projection2D _projection2D;
    public StiffenerSpanPlateIntersection StiffenerSpanPlateIntersection { get; }

    public GrTrvStiffenerSpanPlateIntersection(Drawing draw, TrvStiffener2DIntersect stiffener,
      StiffenerSpanPlateIntersection stiffenerSpan, Projection2D projection2D, IFigureStyle normalStyle,
      IFigureStyle dashedStyle, IFigureStyle floorStyle)
      : base(draw, stiffener, normalStyle, dashedStyle, floorStyle)
    {
      StiffenerSpanPlateIntersection = stiffenerSpan;
      _projection2D = projection2D;
      // The point list is set before `PrepareShape` and `PrepareLabel`, because both read
      // `_pointsList`.
      SetPointList(stiffenerSpan, projection2D);
      PrepareShape();
      PrepareLabel();
    }

    private void SetPointList(StiffenerSpanPlateIntersection stiffenerSpan, Projection2D proj2D)
    {
      var startPoint = stiffenerSpan.StartPoint;
      var endPoint = stiffenerSpan.EndPoint;

      _pointsList = new List<TrvStiffenerPoint>();
      // Points and web directions come from the parent stiffener of the underlying span,
      // restricted to the segment between the intersection's ends.
      stiffenerSpan.StiffenerSpan.ParentStiffener.GetPointsAndWebDirectionsBetweenPoints(startPoint, endPoint,
        out var pointsMainFrame, out var webDirectionsMainFrame);
      var pointsList = GetTrvStiffPoints(pointsMainFrame, webDirectionsMainFrame, proj2D);
      _pointsList.AddRange(pointsList);
    }

    /// <summary>
    /// Main-frame stiffeners use the base behaviour. Otherwise the defaults are the end points' own
    /// web directions. At a point within `Snap` of the segment's start or end, the default is
    /// replaced by the vector to the top of the stiffener divided by the web height of
    /// `Stiffener.Stiffener` in metres. Example: vector (0.2, 0.2) with web height 0.4 gives (0.5,
    /// 0.5).
    /// </summary>
    protected override void GetStartEndWebDirection(out System.Tuple<TrvStiffenerPoint, Vector2D> startVector,
      out System.Tuple<TrvStiffenerPoint, Vector2D> endVector)
    {
      if (StiffenerSpanPlateIntersection.StiffenerSpan.ParentStiffener.IsMainFrameStiffener)
      {
        base.GetStartEndWebDirection(out startVector, out endVector);
        return;
      }

      var startPoint = _pointsList.First();
      var endPoint = _pointsList.Last();

      startVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(startPoint, startPoint.WebDirection);
      endVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(endPoint, endPoint.WebDirection);

      var webHeight = Stiffener.Stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
      var startPointTransverse = _pointsList.FirstOrDefault(p =>
        (p.CurvePoint.Point3D - StiffenerSpanPlateIntersection.StartPoint).Length < Tolerance.Snap);

      var endPointTransverse = _pointsList.FirstOrDefault(p =>
        (p.CurvePoint.Point3D - StiffenerSpanPlateIntersection.EndPoint).Length < Tolerance.Snap);

      if (startPointTransverse != null)
      {
        // The geometry here uses the span's parent stiffener and the intersection's start
        // reference, not the span's own start.
        var toHullVector = TransverseStiffenerGeometry.GetVectorToTopOfStiffener(
          startPointTransverse.CurvePoint.Point3D, StiffenerSpanPlateIntersection.StiffenerSpan.ParentStiffener,
          startPointTransverse.WebDirection, StiffenerSpanPlateIntersection.GetStartReference());

        if (toHullVector != null)
        {
          startVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(startPointTransverse,
            new Vector2D(toHullVector.X / webHeight, toHullVector.Y / webHeight));
        }
      }

      if (endPointTransverse != null)
      {
        var toHullVector = TransverseStiffenerGeometry.GetVectorToTopOfStiffener(
          endPointTransverse.CurvePoint.Point3D, StiffenerSpanPlateIntersection.StiffenerSpan.ParentStiffener,
          endPointTransverse.WebDirection, StiffenerSpanPlateIntersection.GetEndReference());
        // A null vector leaves the end default unchanged.
        if (toHullVector != null)
        {
          endVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(endPointTransverse,
            new Vector2D(toHullVector.X / webHeight, toHullVector.Y / webHeight));
        }
      }
    }

    public override string ToString()
    {
      if (StiffenerSpanPlateIntersection.StiffenerSpan != null)
      {
        if (Stiffener?.Stiffener?.ParentGroup?.ParentPanel?.Name != null)
        {
          // `IndexOf` returns -1 when the intersection is not in the stiffener's list, and that
          // value is printed as is.
          var index = Stiffener.Stiffener.StiffenerSpanPlateIntersections.IndexOf(StiffenerSpanPlateIntersection);
          var panelName = Stiffener.Stiffener.ParentGroup.ParentPanel.Name;
          return $"Span {index} of {Stiffener.Stiffener.Name}/{Stiffener.Stiffener.IdNo} - {panelName}";
        }
      }
      return "Span of TrvStiffener";
    }

    public Guid GetReference()
    {
      return StiffenerSpanPlateIntersection.GetReference();
    }

    protected override void PrepareLabel()
    {
      var labelPosGlobal = StiffenerSpanPlateIntersection.MidPoint;
      var labelPos = _projection2D.WorldToLocal.Transform(labelPosGlobal);
      PrepareLabelAt(new Point2D() {X = labelPos.X, Y = labelPos.Y}, Stiffener.WebDirectionAtMidPosition, DefaultLabelContent);
    }

    internal string GetTooltip()
    {
      // Without a capacity model span id, the tooltip reports that analysis is unavailable.
      if (StiffenerSpanPlateIntersection?.CapacityModelSpanId == null)
        return "Analysis not available";

      return StiffenerSpanPlateIntersection.CapacityModelSpanId;
    }
    public string GetElementInfo()
    {
      var info = Stiffener.Stiffener.Panel.Name ?? string.Empty;
      if (info != string.Empty)
      {
        info += "\n";
      }
      info += Stiffener.Stiffener.DisplayName + "\n";

      return info;
    }

    public string DefaultLabelContent
    {
      get
      {
        // The label content is filled from `CapacityModelSpanId` on the first read while the cache
        // is empty.
        if (_defaultLabelContent == string.Empty)
        {
          _defaultLabelContent = StiffenerSpanPlateIntersection.CapacityModelSpanId;
        }
        return _defaultLabelContent;
      }
      set
      {
        _defaultLabelContent = value;
      }
    }

    public double Angle => 0.0;

    public void RestoreDefaultLabelContent()
    {
      SetLabelContent(DefaultLabelContent);
    }

    private string _defaultLabelContent = string.Empty;

    /// <summary>
    /// Elements mode shows the default content alone. Structure mode appends "of" and the
    /// stiffener's scriptable name in a global model, or its plain name otherwise. The visual is
    /// recalculated only for a visible label.
    /// </summary>
    public void UpdateLabelVisibility(LabelVisisbilityMode labelVisibilityMode)
    {
      if (_label == null)
        return;

      GrStiffenerLabelHelper.UpdateStiffenerLabel(this, Stiffener.Stiffener, _label, labelVisibilityMode);

      switch (labelVisibilityMode)
      {
        case LabelVisisbilityMode.Elements:
          _label.Text = DefaultLabelContent;
          break;
        case LabelVisisbilityMode.Structure:
          _label.Text = DefaultLabelContent + " of " +
              (Stiffener.Stiffener.ParentPart.IsGlobalModel ? Stiffener.Stiffener.ScriptableName : Stiffener.Stiffener.Name);
          break;
      }

      if (_label.Visible)
      {
        _label.RecalculateAndUpdateVisual();
      }
    }

    internal void RemoveLabel()
    {
      _label?.RemoveFromDrawing();
    }
  }
}
