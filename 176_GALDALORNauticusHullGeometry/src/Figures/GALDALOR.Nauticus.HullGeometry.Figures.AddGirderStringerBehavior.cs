/*
 * Lets the user pick a node, segment, polyline or Bezier figure and raises an event with the click
 * position and the panel and segment it lies on. MouseMove hit-tests on every move and keeps one
 * highlighted figure in _currentMouseOver. MouseDown acts only when a fresh hit test at the click
 * returns that same figure. ResolvePosition then sets IntersectingSurface and IntersectingSegment,
 * reads two endpoint coordinates from the figure and picks the distance reference from the
 * direction they span. OnItemAdded receives those two properties, and a right click restores the
 * default behavior and raises OnBehaviorExit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using DynamicGeometry;

#nullable enable
namespace GALDALOR.Nauticus.HullGeometry.Figures;

public class AddGirderStringerBehavior : Dragger
{
	/// <summary>
	/// Figure currently highlighted under the cursor; only Highlight sets and clears it, and
	/// MouseDown requires it before acting.
	/// </summary>
	private IFigure? _currentMouseOver;

	public SurfaceConceptBase? IntersectingSurface { get; private set; }

	public UVSegment? IntersectingSegment { get; private set; }

	public event GirderStringerAddedHandler? OnItemAdded;

	public event AddGirderStringerExitHandler? OnBehaviorExit;

	/// <summary>
	/// Snapping is off while the forced flag is set or while Control is held.
	/// </summary>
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
		base.MouseMove(sender, e);
		var point = Coordinates(e);
		Highlight(point);
	}

	public override void MouseDown(object sender, MouseButtonEventArgs e)
	{
		if (_currentMouseOver == null)
		{
			return;
		}
		
		// Hit-testing again guards against a stale highlight: if the cursor is over a different
		// figure or none, the click is ignored and not marked handled.
		if (Hit(Coordinates(e)) != _currentMouseOver)
		{
			return;
		}
		if (ResolvePosition(Coordinates(e), out var clickData))
		{
			// IntersectingSegment can reach handlers as null, because the node branch of
			// ResolvePosition succeeds without a segment when it takes endpoints from a graphics
			// figure on the surface instead.
			OnItemAdded?.Invoke(clickData, IntersectingSurface!, IntersectingSegment!);
		}
		// The click is consumed even when the position could not be resolved.
		e.Handled = true;
	}

	public override void MouseRightDown(object sender, MouseButtonEventArgs e)
	{
		// The drawing is returned to its default behavior before OnBehaviorExit is raised.
		Drawing.SetDefaultBehavior();
		if (OnBehaviorExit != null)
		{
			OnBehaviorExit();
		}
	}

	private IFigure? Hit(Point coordinates)
	{
		// Only visible nodes, UV segments, polylines and Bezier curves can be highlighted or
		// clicked.
		return Drawing.Figures.HitTest(coordinates, (IFigure figure) => figure.Visible && (figure is GrUVNode || figure is IGrUVSegment || figure is Polyline || figure is Bezier));
	}

	private IFigure? Hit(Point coordinates, SurfaceConceptBase panel)
	{
		// Finds a figure on the given surface: a visible UV segment whose segment belongs to that
		// panel, or a polyline or Bezier whose Tag resolves to it.
		return Drawing.Figures.HitTest(coordinates, (IFigure fig) => (fig.Visible && (fig as IGrUVSegment)?.Segment.ParentPanel3D == panel) || GetSurfaceFromTag((fig as Polyline)?.Tag) == panel || GetSurfaceFromTag((fig as Bezier)?.Tag) == panel);
	}

	/// <summary>
	/// Resolves a Tag to a surface in this order: the surface itself, then the nearest surface
	/// ancestor of a relational object, then the same two checks on the first element of a
	/// non-empty list; anything else gives null.
	/// </summary>
	private static SurfaceConceptBase? GetSurfaceFromTag(object? tag)
	{
		if (tag == null)
		{
			return null;
		}
		if (tag is SurfaceConceptBase result)
		{
			return result;
		}
		if (tag is IRelationalObject relationalObject)
		{
			return relationalObject.GetAncestor<SurfaceConceptBase>(false);
		}
		if (tag is IList { Count: >0 } list)
		{
			result = list[0] as SurfaceConceptBase;
			if (result != null)
			{
				return result;
			}
			if (list[0] is IRelationalObject relationalObject2)
			{
				return relationalObject2.GetAncestor<SurfaceConceptBase>(false);
			}
		}
		return null;
	}

	private bool ResolvePosition(Point point, out ClickData clickData)
	{
		// The 2D click maps to Y = point.X and Z = point.Y, with X fixed at 0.
		clickData = new ClickData
		{
			X = 0.0,
			Y = point.X,
			Z = point.Y
		};
		double n1x;
		double n1y;
		double n2x;
		double n2y;
		// A node can sit on several panels; when it sits on exactly one, that panel and its first
		// segment are used.
		if (_currentMouseOver is GrUVNode { Node: not null } gruvNode)
		{
			List<System.Tuple<SurfaceConceptBase, List<UVSegment>>> intersectingPanelsAndSegments = gruvNode.Node.GetIntersectingPanelsAndSegments();
			if (intersectingPanelsAndSegments.Count == 1)
			{
				IntersectingSegment = intersectingPanelsAndSegments[0].Item2?.FirstOrDefault();
				IntersectingSurface = intersectingPanelsAndSegments[0].Item1;
			}
			else
			{
				// With several panels, the first one listing no segments or exactly two is
				// preferred, else the first panel; an empty list yields null and the click fails.
				System.Tuple<SurfaceConceptBase, List<UVSegment>>? panelAndSegments = intersectingPanelsAndSegments.FirstOrDefault(ps => ps.Item2 == null || !ps.Item2.Any() || ps.Item2.Count == 2) ?? intersectingPanelsAndSegments.FirstOrDefault();
				if (panelAndSegments == null)
				{
					return false;
				}
				IntersectingSegment = panelAndSegments.Item2?.FirstOrDefault();
				IntersectingSurface = panelAndSegments.Item1;
			}
			if (IntersectingSegment != null)
			{
				GetCoordinatesFromIntersectionSegment(out n1x, out n1y, out n2x, out n2y);
			}
			else
			{
				// Without a model segment, the endpoints come from a graphics figure of that
				// surface under the click.
				IFigure? figure = Hit(point, IntersectingSurface!);
				if (figure == null)
				{
					return false;
				}
				GetCoordinatesFromGraphicsSegment(figure, out n1x, out n1y, out n2x, out n2y);
			}
		}
		else if (_currentMouseOver is IGrUVSegment gruvSegment && gruvSegment.VertexCoordinates != null)
		{
			IntersectingSegment = gruvSegment.Segment;
			IntersectingSurface = ((IntersectingSegment == null) ? GetSurfaceFromTag(gruvSegment.Segment) : IntersectingSegment.ParentPanel3D);
			if (IntersectingSurface == null)
			{
				return false;
			}
			GetCoordinatesFromGraphicsSegment(gruvSegment, out n1x, out n1y, out n2x, out n2y);
		}
		else if (_currentMouseOver is Polyline polyline && polyline.VertexCoordinates != null)
		{
			IntersectingSegment = IFigureExtensions.GetSegmentFromFigure(polyline);
			IntersectingSurface = ((IntersectingSegment == null) ? GetSurfaceFromTag(polyline.Tag) : IntersectingSegment.ParentPanel3D);
			if (IntersectingSurface == null)
			{
				return false;
			}
			GetCoordinatesFromGraphicsSegment(polyline, out n1x, out n1y, out n2x, out n2y);
		}
		else
		{
			if (!(_currentMouseOver is Bezier bezier))
			{
				// Any other figure, or one without the node or vertex data it needs, is not
				// resolved.
				return false;
			}
			IntersectingSegment = IFigureExtensions.GetSegmentFromFigure(bezier);
			IntersectingSurface = ((IntersectingSegment == null) ? GetSurfaceFromTag(bezier.Tag) : IntersectingSegment.ParentPanel3D);
			if (IntersectingSurface == null)
			{
				return false;
			}
			GetCoordinatesFromGraphicsSegment(bezier, out n1x, out n1y, out n2x, out n2y);
		}
		// Example: endpoints (0,2) and (0,7) differ in X by less than the 1E-05 tolerance, so the
		// Z reference is disabled, and since |dx| = 0 is not greater than |dy| = 5 the reference
		// becomes GLOBALY.
		if (Math.Abs(n1x - n2x) < 1E-05)
		{
			clickData.CanUseGlobalZDistRef = false;
		}
		if (Math.Abs(n1y - n2y) < 1E-05)
		{
			clickData.CanUseGlobalYDistRef = false;
		}
		if (Math.Abs(n1x - n2x) > Math.Abs(n1y - n2y))
		{
			clickData.DistRef = EnumDistRef.GLOBALZ;
		}
		else
		{
			clickData.DistRef = EnumDistRef.GLOBALY;
		}
		return true;
	}

	/// <summary>
	/// Reads the endpoints from IntersectingSegment's start and end nodes; all four stay 0 when it
	/// is null.
	/// </summary>
	private void GetCoordinatesFromIntersectionSegment(out double n1x, out double n1y, out double n2x, out double n2y)
	{
		n1x = (n1y = (n2x = (n2y = 0.0)));
		if (IntersectingSegment == null)
		{
			return;
		}
		n1x = IntersectingSegment.StartNode.Value.X;
		n1y = IntersectingSegment.StartNode.Value.Y;
		n2x = IntersectingSegment.EndNode.Value.X;
		n2y = IntersectingSegment.EndNode.Value.Y;
	}

	/// <summary>
	/// Dispatches on the figure's runtime type to the matching overload; any other type leaves all
	/// four values at zero.
	/// </summary>
	private static void GetCoordinatesFromGraphicsSegment(IFigure figure, out double n1x, out double n1y, out double n2x, out double n2y)
	{
		n1x = (n1y = (n2x = (n2y = 0.0)));
		if (figure is IGrUVSegment gruvSegment)
		{
			GetCoordinatesFromGraphicsSegment(gruvSegment, out n1x, out n1y, out n2x, out n2y);
			return;
		}
		if (figure is Polyline polyline)
		{
			GetCoordinatesFromGraphicsSegment(polyline, out n1x, out n1y, out n2x, out n2y);
			return;
		}
		if (figure is Bezier bezier)
		{
			GetCoordinatesFromGraphicsSegment(bezier, out n1x, out n1y, out n2x, out n2y);
		}
	}

	/// <summary>
	/// Uses the first two vertex coordinates as the endpoints; with no vertex array all four stay
	/// zero.
	/// </summary>
	private static void GetCoordinatesFromGraphicsSegment(IGrUVSegment? figure, out double n1x, out double n1y, out double n2x, out double n2y)
	{
		n1x = (n1y = (n2x = (n2y = 0.0)));
		if (figure?.VertexCoordinates != null)
		{
			n1x = figure.VertexCoordinates[0].X;
			n1y = figure.VertexCoordinates[0].Y;
			n2x = figure.VertexCoordinates[1].X;
			n2y = figure.VertexCoordinates[1].Y;
		}
	}

	private static void GetCoordinatesFromGraphicsSegment(Polyline? polyline, out double n1x, out double n1y, out double n2x, out double n2y)
	{
		n1x = (n1y = (n2x = (n2y = 0.0)));
		if (polyline?.VertexCoordinates != null)
		{
			n1x = polyline.VertexCoordinates[0].X;
			n1y = polyline.VertexCoordinates[0].Y;
			n2x = polyline.VertexCoordinates[1].X;
			n2y = polyline.VertexCoordinates[1].Y;
		}
	}

	/// <summary>
	/// A Bezier's endpoints are taken from the first two entries of Info.Points.
	/// </summary>
	private static void GetCoordinatesFromGraphicsSegment(Bezier bezier, out double n1x, out double n1y, out double n2x, out double n2y)
	{
		n1x = (n1y = (n2x = (n2y = 0.0)));
		if (bezier != null && bezier.Info.Points.Any())
		{
			n1x = bezier.Info.Points[0].X;
			n1y = bezier.Info.Points[0].Y;
			n2x = bezier.Info.Points[1].X;
			n2y = bezier.Info.Points[1].Y;
		}
	}

	/// <summary>
	/// Moves the Selected flag from the previous highlight to the new hit. When nothing is hit, the
	/// highlight is dropped only if it is still selected, so a figure deselected elsewhere stays
	/// remembered.
	/// </summary>
	private void Highlight(Point coordinates)
	{
		IFigure? figure = Hit(coordinates);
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

	public override string Name => "AddGirderStringer";

	public override string HintText => "Click on a segment to add girder stringer";
}
