/*
 * Adds scantlings items on a projected panel, with the flow depending on Mode. In AddPlate mode,
 * moves run with snapping forced off, and a click raises OnItemAdded with the resolved position
 * and no panel. In the other modes, moves highlight the UV segment under the cursor and show
 * grid-line tooltips. Alt-clicks toggle a secondary polyline or Bezier whose node's panel name
 * becomes the reference panel, and plain clicks pick a segment and panel and raise OnItemAdded.
 * ResolvePosition maps the click through Projection into world coordinates and picks the distance
 * reference from the segment's direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using DynamicGeometry;
using ToolTip = System.Windows.Controls.ToolTip;

#nullable enable
namespace GALDALOR.Nauticus.HullGeometry.Figures;

public class AddScantlingsItemBehavior : Dragger
{
	/// <summary>
	/// Chooses what a click adds; AddPlate skips highlighting, tooltips and segment lookup.
	/// </summary>
	public ScantlingsAddMode Mode;

	private IFigure? _currentMouseOver;

	/// <summary>
	/// Polyline or Bezier picked with Alt; its first node's panel name is sent as the reference
	/// panel until the next non-Alt click clears it.
	/// </summary>
	private IFigure? _ctrlSecondarySelection;

	private readonly TooltipCreationHelper? _tooltipCreationHelper;

	/// <summary>
	/// Panel whose segments win outright when a click hits segments of several panels.
	/// </summary>
	public Panel? SelectedPanel;

	/// <summary>
	/// Maps local 2D coordinates to world coordinates; with none set, ResolvePosition produces no
	/// click data.
	/// </summary>
	public Projection2D? Projection { get; set; }

	public event ItemAddedHandler? OnItemAdded;

	public AddScantlingsItemBehavior()
	{
		_tooltipCreationHelper = new TooltipCreationHelper();
	}

	protected override bool IsSnappingTemporarilyDisabled
	{
		get
		{
			if (!_forceDisableSnapping)
			{
				return (Keyboard.Modifiers & ModifierKeys.Control) != 0;
			}
			return true;
		}
	}

	public override void MouseMove(object sender, MouseEventArgs e)
	{
		// In AddPlate mode, snapping is forced off only around the base move handling and restored
		// straight after.
		if (Mode == ScantlingsAddMode.AddPlate)
		{
			_forceDisableSnapping = true;
		}
		base.MouseMove(sender, e);
		Point point = Coordinates(e, useSnapping: false);
		if (Mode == ScantlingsAddMode.AddPlate)
		{
			_forceDisableSnapping = false;
		}
		else
		{
			Highlight(point);
			HandleGridTooltip(sender, e);
		}
	}

	private void HandleGridTooltip(object sender, MouseEventArgs e)
	{
		if (_tooltipCreationHelper == null || Drawing?.CoordinateGrid == null)
		{
			return;
		}
		// Only the first grid line under the logical cursor position is described.
		RectangularGridLinesCollection.GridLineInfo? gridLineInfo = Drawing.CoordinateGrid.GridLines.GridLineUnderPoint(ToLogical(e.GetPosition(ParentCanvas))).FirstOrDefault();
		// closeTooltip stays true when no grid line is under the cursor, so any tooltip already open is
		// closed.
		bool closeTooltip = true;
		if (gridLineInfo != null)
		{
			ToolTip toolTip = _tooltipCreationHelper.InitTooltip(sender, 50.0, 0.0);
			StringBuilder stringBuilder = new StringBuilder();
			// A false result means tooltip text was built and the tooltip is shown; true stops the
			// pending delay timer instead.
			closeTooltip = _tooltipCreationHelper.CreateGridLineTooltip(gridLineInfo, stringBuilder);
			if (!closeTooltip)
			{
				_tooltipCreationHelper.AdjustToolTipForDisplay(toolTip, sender, e, stringBuilder);
			}
			else
			{
				_tooltipCreationHelper.StopTooltipDelayTimer();
			}
		}
		// A tooltip attached to the element is collapsed, and the grid-line highlight cleared,
		// only when nothing should be shown.
		if (sender is FrameworkElement frameworkElement && closeTooltip && frameworkElement.ToolTip != null)
		{
			ResetTooltip(sender);
			ResetHighlighted();
		}
	}

	private static void ResetTooltip(object sender)
	{
		if (!(sender is FrameworkElement frameworkElement))
		{
			return;
		}
		if (frameworkElement.ToolTip is ToolTip toolTip)
		{
			toolTip.Visibility = Visibility.Collapsed;
			toolTip.IsOpen = false;
		}
	}

	private void ResetHighlighted()
	{
		_tooltipCreationHelper?.ResetHighlighted();
	}

	private void ForceCloseTooltip(object sender)
	{
		if (sender is FrameworkElement)
		{
			_tooltipCreationHelper?.StopTooltipDelayTimer();
			ResetTooltip(sender);
		}
	}

	/// <summary>
	/// Picks one segment and panel among all UV segments under the point. A hit on SelectedPanel
	/// returns at once; otherwise a single panel hit two or more times wins with its first segment;
	/// otherwise the first hit and its panel are used. Example: hits on panels A, B, A give A; hits
	/// on A, A, B, B count two panels and fall back to the first hit.
	/// </summary>
	private bool GetSegmentAndPanelFromFiguresHitTest(Point point, out UVSegment? foundHitSegment, out Panel? foundHitPanel)
	{
		IGrUVSegment[] hitSegments = Drawing.Figures.HitTestMany(point).OfType<IGrUVSegment>().ToArray();
		foundHitPanel = null;
		foundHitSegment = null;
		int multiHitPanelCount = 0;
		for (int i = 0; i < hitSegments.Length; i++)
		{
			IGrUVSegment gruvSegment = hitSegments[i];
			Panel? panelFromSelection = GetPanelFromSelection(gruvSegment);
			if (SelectedPanel == panelFromSelection)
			{
				foundHitPanel = SelectedPanel;
				foundHitSegment = gruvSegment?.Segment;
				return true;
			}
			for (int j = i + 1; j < hitSegments.Length; j++)
			{
				Panel? otherPanel = GetPanelFromSelection(hitSegments[j]);
				if (panelFromSelection != otherPanel)
				{
					continue;
				}
				// multiHitPanelCount counts the distinct panels that have at least two hits; only a count of
				// exactly 1 gives a clear winner.
				if (multiHitPanelCount != 0)
				{
					if (foundHitPanel != panelFromSelection)
					{
						multiHitPanelCount++;
					}
				}
				else
				{
					multiHitPanelCount++;
					foundHitPanel = panelFromSelection;
					foundHitSegment = gruvSegment.Segment;
				}
			}
		}
		if (multiHitPanelCount == 1)
		{
			return true;
		}
		if (hitSegments.Length != 0)
		{
			foundHitSegment = hitSegments[0].Segment;
			foundHitPanel = GetPanelFromSelection(hitSegments[0]);
			return true;
		}
		return false;
	}

	public override void MouseDown(object sender, MouseButtonEventArgs e)
	{
		MouseCursor.SetBusyState();
		if (Mode == ScantlingsAddMode.AddPlate)
		{
			// The event fires even though ResolvePosition reports false without a segment;
			// clickData then holds only the world position, UV values and reference name, or null
			// when no Projection is set.
			ResolvePosition(Coordinates(e), null, ResolveReferencePanel(_ctrlSecondarySelection), out var clickData);
			this.OnItemAdded?.Invoke(Mode, clickData, null);
			Reset();
		}
		else if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
		{
			IFigure? segmentFigure = Drawing.Figures.HitTest(Coordinates(e, useSnapping: false), (IFigure figure) => figure is IGrUVSegment);
			IFigure? secondaryFigure = Drawing.Figures.HitTest<Polyline>(Coordinates(e));
			if (secondaryFigure == null)
			{
				secondaryFigure = Drawing.Figures.HitTest<Bezier>(Coordinates(e));
			}
			if (secondaryFigure != null && secondaryFigure != segmentFigure)
			{
				_ctrlSecondarySelection = secondaryFigure;
				_ctrlSecondarySelection.Selected = true;
			}
			else if (_ctrlSecondarySelection != null)
			{
				_ctrlSecondarySelection.Selected = false;
				_ctrlSecondarySelection = null;
			}
		}
		else
		{
			// The segment is found at the raw cursor position, while the reported position uses
			// Coordinates(e) without the useSnapping: false argument.
			if (GetSegmentAndPanelFromFiguresHitTest(Coordinates(e, useSnapping: false), out var foundHitSegment, out var foundHitPanel))
			{
				if (ResolvePosition(Coordinates(e), foundHitSegment, ResolveReferencePanel(_ctrlSecondarySelection), out var clickData2))
				{
					this.OnItemAdded?.Invoke(Mode, clickData2, foundHitPanel);
				}
				Reset();
			}
			else
			{
				Reset();
				Console.WriteLine("No Panel set. Could not perform any action.");
				// With no segment hit, the click falls through to the base dragger, and the
				// tooltip close and handled flag below are skipped.
				base.MouseDown(sender, e);
				return;
			}
		}
		ForceCloseTooltip(sender);
		e.Handled = true;
	}

	/// <summary>
	/// The name comes from the first GrUVNode among the selection's dependencies; a missing
	/// selection, node or panel gives an empty string.
	/// </summary>
	private static string ResolveReferencePanel(IFigure? secondarySelection)
	{
		if (secondarySelection == null)
		{
			return string.Empty;
		}
		List<GrUVNode> list = secondarySelection.Dependencies.OfType<GrUVNode>().ToList();
		if (list.Count == 0)
		{
			return string.Empty;
		}
		UVNode uvNode = list[0].Node;
		Panel? panel = ((uvNode != null) ? GALDALOR.Commons.StructuralModel.GeneralPanel3DExtensionMethods.GetScantlingsPanel(uvNode.ParentPanel3D) : null);
		if (panel == null)
		{
			return string.Empty;
		}
		return panel.Name;
	}

	/// <summary>
	/// Follows segment, UV segment and parent 3D panel, returning null at the first missing link,
	/// then maps that panel to its scantlings panel.
	/// </summary>
	private static Panel? GetPanelFromSelection(IGrUVSegment? segment)
	{
		if (segment == null)
		{
			return null;
		}
		UVSegment? uvSegment = segment.Segment;
		if (uvSegment == null)
		{
			return null;
		}
		GeneralPanel3DBase parentPanel3D = uvSegment.ParentPanel3D;
		if (parentPanel3D == null)
		{
			return null;
		}
		return GALDALOR.Commons.StructuralModel.GeneralPanel3DExtensionMethods.GetScantlingsPanel(parentPanel3D);
	}

	private bool ResolvePosition(Point point, UVSegment? segment, string? referencePanelName, out ClickData? clickData)
	{
		if (Projection == null)
		{
			clickData = null;
			return false;
		}
		// The local point is lifted to z = 0 and transformed into world coordinates; U and V keep
		// the untransformed local values.
		Point3D point3D = Projection.LocalToWorld.Transform(new Point3D(point.X, point.Y, 0.0));
		clickData = new ClickData
		{
			X = point3D.X,
			Y = point3D.Y,
			Z = point3D.Z,
			PanelReferenceName = referencePanelName,
			U = point.X,
			V = point.Y,
			UVSpace = Projection
		};
		if (segment == null)
		{
			return false;
		}
		// With only the two segment endpoints as candidates, n1 is the end nearer the click and n2
		// the other end.
		FindClosestTwoNeighbors(point, new List<IPoint2D>
		{
			new global::GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D
			{
				X = segment.StartNode.Value.X,
				Y = segment.StartNode.Value.Y
			},
			new global::GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D
			{
				X = segment.EndNode.Value.X,
				Y = segment.EndNode.Value.Y
			}
		}, out var n1, out var n2);
		// Example: endpoints (3,0) and (3,4) differ in X by less than 0.001, so the Y reference is
		// disabled, and since |dx| = 0 does not exceed |dy| = 4 the reference becomes GLOBALZ.
		if (Math.Abs(n1.X - n2.X) < 0.001)
		{
			clickData.CanUseGlobalYDistRef = false;
		}
		if (Math.Abs(n1.Y - n2.Y) < 0.001)
		{
			clickData.CanUseGlobalZDistRef = false;
		}
		if (Math.Abs(n1.X - n2.X) > Math.Abs(n1.Y - n2.Y))
		{
			clickData.DistRef = EnumDistRef.GLOBALY;
		}
		else
		{
			clickData.DistRef = EnumDistRef.GLOBALZ;
		}
		return true;
	}

	/// <summary>
	/// Uses two passes: the first keeps the nearest point, and the second keeps the nearest point
	/// that is a different reference. On a tie the earlier point stays, since only a strictly
	/// smaller distance replaces it. With fewer than two points, the missing outputs remain fresh
	/// empty Point2D instances.
	/// </summary>
	private static void FindClosestTwoNeighbors(Point point, IList<IPoint2D> points, out IPoint2D n1, out IPoint2D n2)
	{
		n1 = new global::GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D();
		n2 = new global::GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D();
		double nearestDistance = double.MaxValue;
		foreach (IPoint2D item in points)
		{
			double distance = point.Distance(new Point(item.X, item.Y));
			if (distance < nearestDistance)
			{
				n1 = item;
				nearestDistance = distance;
			}
		}
		nearestDistance = double.MaxValue;
		foreach (IPoint2D point2D in points)
		{
			if (point2D != n1)
			{
				double distance = point.Distance(new Point(point2D.X, point2D.Y));
				if (distance < nearestDistance)
				{
					n2 = point2D;
					nearestDistance = distance;
				}
			}
		}
	}

	/// <summary>
	/// Only UV segments qualify. The Selected flag moves from the old figure to the new one, and it
	/// is dropped when nothing is under the cursor and the old figure is still selected.
	/// </summary>
	private void Highlight(Point coordinates)
	{
		IFigure? figure = Drawing.Figures.HitTest(coordinates, (IFigure candidate) => candidate is IGrUVSegment);
		if (figure != null)
		{
			if (figure == _currentMouseOver)
			{
				return;
			}
			if (_currentMouseOver != null)
			{
				_currentMouseOver.Selected = false;
			}
			_currentMouseOver = figure;
			_currentMouseOver.Selected = true;
		}
		else if (_currentMouseOver != null && _currentMouseOver.Selected)
		{
			_currentMouseOver.Selected = false;
			_currentMouseOver = null;
		}
	}

	/// <summary>
	/// Forgets the secondary selection without clearing its Selected flag.
	/// </summary>
	private void Reset()
	{
		_ctrlSecondarySelection = null;
	}

	public override string Name => "AddScantlingsItem";

	public override string HintText => "Click on highlighted panel to add item defined by Mode";

	/// <summary>
	/// Stops both tooltip timers when the behavior ends.
	/// </summary>
	public override void Stopping()
	{
		_tooltipCreationHelper?.StopTooltipAndVanishDelayTimer();
	}
}
