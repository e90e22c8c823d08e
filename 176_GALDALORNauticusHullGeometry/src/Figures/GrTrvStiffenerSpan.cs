/*
 * Builds a drawable 2D figure for one span of a transverse stiffener. The constructor collects the
 * span's 3D points and web directions, projects them into `_pointsList`, and only then prepares
 * the shape and label. When either end flag from `GetStartPointOnStiffener` or
 * `GetEndPointOnStiffener` is false, equal spans on other stiffeners join in. Only the span with
 * the greatest web height draws the joined shape, with its pieces chained end to end from this
 * span's start point. A skipped span keeps `IsValid` false. Label text, tooltip and `ToString`
 * depend on `_index` and on the stiffener's panel and names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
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
  public sealed class GrTrvStiffenerSpan : TrvStiffenerElement, IModel2D,
    IResultDisplay, IColorCodeDisplay, IHoverDisplay, IReferencable<Guid>, IStiffenerLabelDisplay, ILabelDisplay
  {
    private readonly Projection2D _projection2D;
    private readonly int _index;
    public TrvStiffenerSpan2DIntersect StiffenerSpan { get; }

    public bool IsValid { get; private set; }

    public GrTrvStiffenerSpan(Drawing draw, TrvStiffener2DIntersect stiffener, TrvStiffenerSpan2DIntersect stiffenerSpan,
      int index,
      Projection2D projection2D, IFigureStyle normalStyle, IFigureStyle dashedStyle, IFigureStyle floorStyle)
      : base(draw, stiffener, normalStyle, dashedStyle, floorStyle)
    {
      StiffenerSpan = stiffenerSpan;
      _projection2D = projection2D;
      _index = index;
      // Shape and label are prepared only after a point list exists, because both read
      // `_pointsList`. When `TrySetPointList` returns false, neither runs and `IsValid` stays
      // false.
      if (TrySetPointList(StiffenerSpan, _projection2D))
      {
        PrepareShape();
        PrepareLabel();
        IsValid = true;
      }
    }

    /// <summary>
    /// Returns false only when equal spans exist on other stiffeners and one of them, not this
    /// span, wins the web-height ordering. In every other case it fills `_pointsList` and returns
    /// true.
    /// </summary>
    private bool TrySetPointList(TrvStiffenerSpan2DIntersect stiffenerSpan, Projection2D proj2D)
    {
      stiffenerSpan.GetStartPointOnStiffener(out var startAtMainStiffener);
      stiffenerSpan.GetEndPointOnStiffener(out var endAtMainStiffener);

      _pointsList = new List<TrvStiffenerPoint>();
      // Entry 0 is always this span, and the reference comparison below relies on that position.
      var spanWithPointsAndWebsList = new List<StiffenerSpanWithPointsAndWebs>() {new(stiffenerSpan)};
      // Equal spans on other stiffeners are looked up only when at least one of the two out flags
      // is false.
      if (!startAtMainStiffener || !endAtMainStiffener)
      {
        var crossSectionSpan = stiffenerSpan.GetCrossSectionSpan();
        var equalSpans = crossSectionSpan.GetEqualSpansOnOtherStiffeners();
        spanWithPointsAndWebsList.AddRange(equalSpans.Select(b => new StiffenerSpanWithPointsAndWebs(new TrvStiffenerSpan2DIntersect(b))));

        if (equalSpans.Count > 0)
        {
          // Only the first profile property entry of each parent stiffener is compared.
          var spanWithMaxWebHeight = spanWithPointsAndWebsList
            .OrderByDescending(o => o.Span.ParentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter)
            .ThenBy(o => o.Span.GetId())
            .First();
          // Reference comparison: if another span has the maximum web height, it draws the joined
          // shape and this one does not. Ties go to the span with the smallest id.
          if (spanWithPointsAndWebsList[0] != spanWithMaxWebHeight)
            return false;
        }
      }
      // The return values of `GetStartPointOnStiffener` and `GetEndPointOnStiffener` act as the
      // span ends here, and their out flags are discarded. Each parent stiffener fills its own
      // points and web directions between those ends.
      foreach (var spanWithPointsAndWebs in spanWithPointsAndWebsList)
      {
        var startAtMainFrame = spanWithPointsAndWebs.Span.GetStartPointOnStiffener(out _);
        var endAtMainFrame = spanWithPointsAndWebs.Span.GetEndPointOnStiffener(out _);
        spanWithPointsAndWebs.Span.ParentStiffener.GetPointsAndWebDirectionsBetweenPoints(startAtMainFrame,
          endAtMainFrame,
          out var pointsMainFrame, out var webDirectionsMainFrame);
        spanWithPointsAndWebs.Points.AddRange(pointsMainFrame);
        spanWithPointsAndWebs.WebDirections.AddRange(webDirectionsMainFrame);
      }

      // A single span is projected directly. Several spans must be chained, starting from this
      // span's `StartPoint`.
      if (spanWithPointsAndWebsList.Count == 1)
      {
        var pointsList = GetTrvStiffPoints(spanWithPointsAndWebsList[0].Points,
          spanWithPointsAndWebsList[0].WebDirections, proj2D);
        _pointsList.AddRange(pointsList);
      }
      else
      {
        var pointsList = GetTrvStiffPoints(spanWithPointsAndWebsList, proj2D, stiffenerSpan.StartPoint);
        _pointsList.AddRange(pointsList);
      }

      return true;
    }

    /// <summary>
    /// Projects each span separately and takes as first piece the list with an end within snap
    /// distance of `startPoint`. Each further piece is the list touching the last collected point,
    /// appended without its first point, which duplicates the joint. Example: A = [p0,p1,p2], B =
    /// [p4,p3,p2], start p0. A is taken as is, B matches at its end, is reversed to [p2,p3,p4], and
    /// p3, p4 are appended, giving p0..p4.
    /// </summary>
    private List<TrvStiffenerPoint> GetTrvStiffPoints(List<StiffenerSpanWithPointsAndWebs> spans,
      Projection2D proj2D, Point3D startPoint)
    {
      var pointList = new List<TrvStiffenerPoint>();
      var pointListInSpans = new List<List<TrvStiffenerPoint>>();

      foreach (var spanWithPointsAndWebs in spans)
      {
        pointListInSpans.Add(GetTrvStiffPoints(spanWithPointsAndWebs.Points, spanWithPointsAndWebs.WebDirections, proj2D));
      }

      var isReversed = false;

      // `First` stops at the first match, so the captured `isReversed` holds the value set for the
      // chosen list. If no list touches `startPoint`, `First` throws `InvalidOperationException`.
      var pointListAtStart = pointListInSpans.First(pl => IsPointListAtPoint(pl, startPoint, out isReversed));
      if (isReversed)
      {
        pointListAtStart.Reverse();
        // Reversed pieces are flagged point by point so later drawing can tell that their
        // direction was flipped.
        pointListAtStart.ForEach(o => o.IsReversedDirection = true);
      }

      pointList.AddRange(pointListAtStart);
      pointListInSpans.Remove(pointListAtStart);

      // The loop runs at most once per remaining list, and each pass removes one list.
      var maxLoops = pointListInSpans.Count;
      var loops = 0;
      while (pointListInSpans.Any() && loops < maxLoops)
      {
        loops++;
        var prevPoint = pointList.Last().CurvePoint.Point3D;
        // Matching uses the last point collected so far. If no remaining list touches it, `First`
        // throws.
        var pointListNext = pointListInSpans.First(pl => IsPointListAtPoint(pl, prevPoint, out isReversed));
        if (isReversed)
        {
          pointListNext.Reverse();
          pointListNext.ForEach(o => o.IsReversedDirection = true);
        }

        // Starting at 1 skips the joint point already added as the previous piece's last point.
        for (int i = 1; i < pointListNext.Count; i++)
        {
          pointList.Add(pointListNext[i]);
        }

        pointListInSpans.Remove(pointListNext);
      }

      return pointList;
    }

    /// <summary>
    /// Checks the list's start before its end, so a list with both ends within tolerance counts as
    /// not reversed. An empty list never matches.
    /// </summary>
    private static bool IsPointListAtPoint(List<TrvStiffenerPoint> pointList, Point3D point, out bool reversed)
    {
      reversed = false;
      if (!pointList.Any())
        return false;

      var startPoint = pointList[0];
      var endPoint = pointList[^1];
      if (startPoint.CurvePoint.Point3D.DistanceToSquared(point) < Tolerance.SnapSquared)
        return true;
      if (endPoint.CurvePoint.Point3D.DistanceToSquared(point) < Tolerance.SnapSquared)
      {
        reversed = true;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Main-frame stiffeners use the base behaviour. Otherwise the first and last points' own web
    /// directions are the defaults. At a point within `Snap` of the span's start or end, the
    /// default is replaced by the vector to the top of the stiffener divided by the web height in
    /// metres. Example: vector (0.3, 0.4) with web height 0.5 gives (0.6, 0.8).
    /// </summary>
    protected override void GetStartEndWebDirection(out System.Tuple<TrvStiffenerPoint, Vector2D> startVector,
      out System.Tuple<TrvStiffenerPoint, Vector2D> endVector)
    {
      if (StiffenerSpan.ParentStiffener.IsMainFrameStiffener)
      {
        base.GetStartEndWebDirection(out startVector, out endVector);
        return;
      }

      var startPoint = _pointsList.First();
      var endPoint = _pointsList.Last();

      startVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(startPoint, startPoint.WebDirection);
      endVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(endPoint, endPoint.WebDirection);

      var webHeight = Stiffener.Stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
      // `FirstOrDefault` gives null when no point lies within `Snap` of the span start, and then
      // the default vector is kept.
      var startPointTransverse = _pointsList.FirstOrDefault(p =>
        (p.CurvePoint.Point3D - StiffenerSpan.StartPoint).Length < Tolerance.Snap);

      var endPointTransverse = _pointsList.FirstOrDefault(p =>
        (p.CurvePoint.Point3D - StiffenerSpan.EndPoint).Length < Tolerance.Snap);

      if (startPointTransverse != null)
      {
        var toHullVector = TransverseStiffenerGeometry.GetVectorToTopOfStiffener(
          startPointTransverse.CurvePoint.Point3D, Stiffener.Stiffener, startPointTransverse.WebDirection,
          StiffenerSpan.Start);

        // A null vector from the geometry helper also leaves the default in place.
        if (toHullVector != null)
        {
          startVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(startPointTransverse,
          new Vector2D(toHullVector.X / webHeight, toHullVector.Y / webHeight));
        }
      }

      if (endPointTransverse != null)
      {
        var toHullVector = TransverseStiffenerGeometry.GetVectorToTopOfStiffener(
          endPointTransverse.CurvePoint.Point3D, Stiffener.Stiffener, endPointTransverse.WebDirection, StiffenerSpan.End);
        if (toHullVector != null)
        {
          endVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(endPointTransverse,
            new Vector2D(toHullVector.X / webHeight, toHullVector.Y / webHeight));
        }
      }
    }

    public override string ToString()
    {
      if (StiffenerSpan != null)
      {
        // The formatted text is used only when the whole chain up to the panel name is non-null.
        if (Stiffener?.Stiffener?.ParentGroup?.ParentPanel?.Name != null)
        {
          var panelName = Stiffener.Stiffener.ParentGroup.ParentPanel.Name;
          return $"Span {_index} of {Stiffener.Stiffener.Name}/{Stiffener.Stiffener.IdNo} - {panelName}";
        }
      }
      return "Span of TrvStiffener";
    }

    public Guid GetReference()
    {
      return StiffenerSpan.GetId();
    }

    /// <summary>
    /// Showing also requires the static `ShowSpans` switch. The setter combines `_canBeVisible` and
    /// `value` with a non-short-circuit `&amp;`, so both are always evaluated.
    /// </summary>
    public override bool Visible
    {
      get => base.Visible && TrvStiffener2DIntersect.ShowSpans;
      set => base.Visible = _canBeVisible & value;
    }

    protected override void PrepareLabel()
    {
      // The label sits at the span's midpoint, transformed into the projection's local frame, and
      // only X and Y are kept.
      var labelPosGlobal = StiffenerSpan.GetMidPoint();
      var labelPos = _projection2D.WorldToLocal.Transform(labelPosGlobal);
      PrepareLabelAt(new Point2D() {X = labelPos.X, Y = labelPos.Y}, Stiffener.WebDirectionAtMidPosition, DefaultLabelContent);
    }

    internal string GetTooltip()
    {
      return "Span " + _index.ToString();
    }
    public string GetElementInfo()
    {
      // A newline follows the panel name only when that name is non-empty, so a null panel name
      // gives just the display name line.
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
        // An empty string marks the value as not yet computed. Assigning an empty string forces
        // recomputation on the next read.
        if (_defaultLabelContent == string.Empty)
        {
          _defaultLabelContent = GrStiffenerLabelHelper.GetDefaultLabelContent(LabelVisisbilityMode.Elements, Stiffener.Stiffener);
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
    /// The helper updates the label first. The Elements and Structure modes then overwrite its
    /// text, and any other mode keeps the helper's result. The visual is recalculated only for a
    /// visible label.
    /// </summary>
    public void UpdateLabelVisibility(LabelVisisbilityMode labelVisibilityMode)
    {
      if (_label == null)
        return;

      GrStiffenerLabelHelper.UpdateStiffenerLabel(this, Stiffener.Stiffener, _label, labelVisibilityMode);

      switch (labelVisibilityMode)
      {
        case LabelVisisbilityMode.Elements:
          _label.Text = _index.ToString();
          break;
        case LabelVisisbilityMode.Structure:
          // A global model names the stiffener by `ScriptableName`, and other models use `Name`.
          _label.Text =
              "Span " + _index.ToString() + " of " + (Stiffener.Stiffener.ParentPart.IsGlobalModel ? Stiffener.Stiffener.ScriptableName : Stiffener.Stiffener.Name);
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

  /// <summary>
  /// Pairs a span with its points and web directions. `TrySetPointList` fills both lists in step
  /// for each span before projection.
  /// </summary>
  public class StiffenerSpanWithPointsAndWebs
  {
    public TrvStiffenerSpan2DIntersect Span { get; }
    public List<CurvePoint> Points { get; }
    public List<Vector3D> WebDirections { get; }

    public StiffenerSpanWithPointsAndWebs(TrvStiffenerSpan2DIntersect span)
    {
      Span = span;
      Points = new List<CurvePoint>();
      WebDirections = new List<Vector3D>();
    }
  }
}
