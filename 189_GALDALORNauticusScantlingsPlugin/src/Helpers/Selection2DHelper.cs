/*
 * Turns a set of picked 2D figures into model objects, such as stiffeners, spans, connections,
 * cut-outs, plate seams, plates, panels, UV nodes, UV segments and surfaces. It marks the matching
 * figures in the drawing as Selected and registers the model objects with the workspace
 * SelectionContext. Most entry points take the same three-way branch on the two flags. With shift,
 * the selection extends from the first picked item to the last, either by index in an ordered
 * collection or by a bounding box in the Y/Z plane. With double-click, it expands to every item of
 * the same parent, and otherwise it keeps only the picked items. Private Select* helpers then
 * sweep drawing.Figures of the matching figure type, and all data flows through parameters, return
 * values and out parameters, with no shared state kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using DynamicGeometry;
using GALDALOR.Commons.Plugin.Model;
using System;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Obrezo.HullGeometry.Figures;
using Math = System.Math;
using Point = System.Windows.Point;
using Rectangle = OBBEBEX.One.Geometry.Rectangle;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
	/// <summary>
	/// Holds only static members and keeps no state between calls, so each call works purely on the
	/// workspace, drawing and figure list it is given.
	/// </summary>
	public class Selection2DHelper
	{
		/// <summary>
		/// Resolves GrStiffener2D figures to their Stiffener models; in every mode the result is
		/// passed to SelectStiffeners, which registers the stiffeners and flags every drawing
		/// figure that shows one of them, not only the picked figures.
		/// </summary>
		public static List<Stiffener> SelectGrStiffener2D(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{
			List<Stiffener> stiffenerlist = new List<Stiffener>();

			if (isShiftKey)
			{
				// In shift mode the order of selectedFigures decides which stiffener counts as
				// first and which as last, so the pick order defines the range.
				List<Stiffener> stiffeners = selectedFigures.OfType<GrStiffener2D>().Select(s => s.Stiffener.Stiffener).ToList();

				if (stiffeners.Count > 0)
				{
					// Distinct keeps the first occurrence of each stiffener in its original order,
					// so a stiffener picked twice does not move the range ends.
					stiffeners = stiffeners.Distinct().ToList();
				}

				// With no GrStiffener2D among the picks both ends are null, none of the branches
				// below runs and the method registers nothing.
				Stiffener firstStiffener = stiffeners.FirstOrDefault();
				Stiffener lastStiffener = stiffeners.LastOrDefault();
				// The panel is reached through ParentGroup.ParentPanel, while
				// GetAllOfTypeGrStiffener2D filters on Stiffener.Panel; both must refer to the
				// same panel object for the IndexOf lookups below to find the stiffeners.
				Panel firstStiffenerPanel = firstStiffener?.ParentGroup.ParentPanel;
				Panel LastStiffenerPanel = lastStiffener?.ParentGroup.ParentPanel;

				//add to stiffenerlist in between first & last
				if (firstStiffenerPanel != null && LastStiffenerPanel != null)
				{
					// A single picked stiffener makes first and last the same, so this branch runs
					// and selects just that one stiffener.
					if (firstStiffenerPanel == LastStiffenerPanel)
					{
						// Stiffeners are in a same panel
						var stiffenersSamePanel = GetAllOfTypeGrStiffener2D(firstStiffenerPanel, drawing.Figures).Where(s => s.Path is PathPositions).ToList();
						// Sorting by distance from the panel start makes the index range follow
						// the physical order; e.g. distances 100, 600, 1200, 1800 with picks at
						// 1800 then 600 give indices 3 and 1, and Min/Max select indices 1 to 3
						// whatever the pick direction.
						stiffenersSamePanel = stiffenersSamePanel.OrderBy(s => (s.Path as PathPositions)?.StartPosition.DistanceFromPanelStartInMillimeter).ToList();
						// IndexOf returns -1 for a stiffener whose path is not a PathPositions,
						// since those were filtered out; with -1 the Min bound becomes -1 and the
						// range starts at index 0.
						int firstIndex = stiffenersSamePanel.IndexOf((firstStiffener));
						int lastIndex = stiffenersSamePanel.IndexOf((lastStiffener));
						stiffenerlist.AddRange(
							stiffenersSamePanel.Where((t, i) => i >= Math.Min(firstIndex, lastIndex) && i <= Math.Max(firstIndex, lastIndex)));
					}
					else
					{
						// Across two panels no sorting is applied, so the drawing's figure order
						// is used: from the first stiffener to the end of its panel, then from the
						// start of the second panel up to the last stiffener. E.g. firstIndex 2 of
						// 5 adds items 2 to 4, and lastIndex 1 adds items 0 and 1.
						var stiffenersFirstPanel = GetAllOfTypeGrStiffener2D(firstStiffenerPanel, drawing.Figures);
						int firstIndex = stiffenersFirstPanel.IndexOf((firstStiffener));

						var stiffenersSecondPanel = GetAllOfTypeGrStiffener2D(LastStiffenerPanel, drawing.Figures);
						int lastIndex = stiffenersSecondPanel.IndexOf(lastStiffener);


						stiffenerlist.AddRange(
						   stiffenersFirstPanel.Where((t, i) => i >= firstIndex));

						stiffenerlist.AddRange(
							stiffenersSecondPanel.Where((t, i) => i <= lastIndex));

					}

				}
				else if (firstStiffenerPanel != null)
				{
					// Reached only when the last stiffener has no panel; the selection runs from
					// the first stiffener to the end of its panel list, or over the whole list if
					// IndexOf returns -1.
					var stiffeners2 = GetAllOfTypeGrStiffener2D(firstStiffenerPanel, drawing.Figures);
					int firstIndex = stiffeners2.IndexOf((firstStiffener));
					stiffenerlist.AddRange(
						stiffeners2.Where((t, i) => i >= firstIndex));
				}
				else if (LastStiffenerPanel != null)
				{
					// Mirror case: from the start of the last stiffener's panel up to it; an index
					// of -1 adds nothing.
					var stiffeners3 = GetAllOfTypeGrStiffener2D(LastStiffenerPanel, drawing.Figures);
					int lastIndex = stiffeners3.IndexOf(lastStiffener);
					stiffenerlist.AddRange(
						stiffeners3.Where((t, i) => i <= lastIndex));
				}

			}
			else if (isDoubleClick)
			{
				// First() throws on an empty list, so double-click needs at least one picked
				// figure; only that figure's panel is used and any other picks are ignored.
				Panel panel = (selectedFigures.First() as GrStiffener2D)?.Stiffener.Stiffener.ParentGroup.ParentPanel;

				if (panel != null)
				{
					stiffenerlist.AddRange(GetAllOfTypeGrStiffener2D(panel, drawing.Figures));
				}
			}
			else
			{
				// The variable lives outside the loop, so a figure that is not a GrStiffener2D
				// adds the stiffener from the most recent matching figure again; figures before
				// the first match add nothing.
				Stiffener stiffener = null;
				foreach (var figure in selectedFigures)
				{
					var fig = figure as GrStiffener2D;

					if (fig != null)
					{
						stiffener = fig.Stiffener.Stiffener;
					}

					if (stiffener != null)
					{
						stiffenerlist.Add(stiffener);
					}
				}
			}
			// This runs after every branch, so plain, shift and double-click results are all
			// registered and flagged the same way.
			SelectStiffeners(workspace, drawing, stiffenerlist);

			return stiffenerlist;
		}

		/// <summary>
		/// Returns stiffeners in drawing figure order, one entry per GrStiffener2D, so a stiffener
		/// drawn by several figures appears several times and shifts the indices used by the range
		/// logic.
		/// </summary>
		private static List<Stiffener> GetAllOfTypeGrStiffener2D(Panel panel, RootFigureList figures)
		{
			return figures.OfType<GrStiffener2D>().Where(c => c.Stiffener.Stiffener.Panel == panel)
				.Select(c => c.Stiffener.Stiffener).ToList();
		}

		/// <summary>
		/// Registers each list entry in order, repeats included, then flags every GrStiffener2D
		/// whose stiffener is in the list; List.Contains makes the sweep linear in the list size
		/// for each figure.
		/// </summary>
		private static void SelectStiffeners(PluginWorkspace workspace, Drawing drawing, List<Stiffener> stiffenerlist)
		{
			foreach (var stiffener in stiffenerlist)
			{
				workspace.SelectionContext.AddSelected(stiffener);
			}

			foreach (GrStiffener2D grStiffener2D in drawing.Figures.OfType<GrStiffener2D>())
			{
				if (stiffenerlist.Contains(grStiffener2D.Stiffener.Stiffener))
				{
					grStiffener2D.Selected = true;
				}
			}
		}

		/// <summary>
		/// Ignores both flags and always treats the picks as a plain click; a concept drawn by
		/// several GrConnection figures is passed to AddSelected once per matching figure.
		/// </summary>
		internal static List<StiffenerConnectionConcept> SelectGrConnection(PluginWorkspace workspace, Drawing currentDrawing,
		   List<IFigure> figures, bool isShiftKey, bool isDoubleClick)
		{
			List<StiffenerConnectionConcept> stiffenerConnectionConcepts = new List<StiffenerConnectionConcept>();

			// Same carry-over as in the plain stiffener loop: a non-GrConnection figure after a
			// match adds the previous concept again.
			StiffenerConnectionConcept stiffenerConnectionConcept = null;
			foreach (var figure in figures)
			{
				var fig = figure as GrConnection;

				if (fig != null)
				{
					stiffenerConnectionConcept = fig.StiffenerConnectionConcept;
				}

				if (stiffenerConnectionConcept != null)
				{
					stiffenerConnectionConcepts.Add(stiffenerConnectionConcept);
				}
			}

			// Registration happens inside the figure sweep, so only concepts that still have a
			// GrConnection in currentDrawing reach the SelectionContext.
			foreach (GrConnection grConn in currentDrawing.Figures.OfType<GrConnection>())
			{
				if (stiffenerConnectionConcepts.Contains(grConn.StiffenerConnectionConcept))
				{
					grConn.Selected = true;
					workspace.SelectionContext.AddSelected(grConn.StiffenerConnectionConcept);
				}

			}

			return stiffenerConnectionConcepts;
		}

		/// <summary>
		/// Follows the same three-way logic as SelectGrStiffener2D, but it reads candidate lists
		/// from the panel model (GetAllValidStiffeners filtered to Transverse) instead of from
		/// drawing figures. In plain mode it registers the stiffeners directly and does not set
		/// Selected on any figure.
		/// </summary>
		public static List<Stiffener> SelectGrTrvStiffener(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{
			List<Stiffener> stiffenerlist = new List<Stiffener>();

			if (isShiftKey)
			{
				List<Stiffener> stiffeners = selectedFigures.OfType<GrTrvStiffener>().Select(s => s.Stiffener.Stiffener).ToList();

				if (stiffeners.Count > 0)
				{
					stiffeners = stiffeners.Distinct().ToList();
				}

				Stiffener firstStiffener = stiffeners.FirstOrDefault();
				Stiffener lastStiffener = stiffeners.LastOrDefault();
				Panel firstStiffenerPanel = firstStiffener?.ParentGroup.ParentPanel;
				Panel LastStiffenerPanel = lastStiffener?.ParentGroup.ParentPanel;

				//add to stiffenerlist in between first & last
				if (firstStiffenerPanel != null && LastStiffenerPanel != null)
				{
					if (firstStiffenerPanel == LastStiffenerPanel)
					{
						// Stiffeners are in a same panel
						var stiffenersSamePanel = firstStiffenerPanel.GetAllValidStiffeners().Where(s => s.Type == StiffenerType.Transverse).Where(s => s.Path is PathPositions).ToList();
						// Same distance ordering as the 2D variant, applied to the model's valid
						// transverse stiffeners, so stiffeners without a drawn figure can also
						// fall inside the range.
						stiffenersSamePanel = stiffenersSamePanel.OrderBy(s => (s.Path as PathPositions)?.StartPosition.DistanceFromPanelStartInMillimeter).ToList();
						int firstIndex = stiffenersSamePanel.IndexOf((firstStiffener));
						int lastIndex = stiffenersSamePanel.IndexOf((lastStiffener));
						stiffenerlist.AddRange(
							stiffenersSamePanel.Where((t, i) => i >= Math.Min(firstIndex, lastIndex) && i <= Math.Max(firstIndex, lastIndex)));
					}
					else
					{
						// Across panels the model's own list order is used without sorting, from
						// the first stiffener onward in its panel and up to the last stiffener in
						// the other.
						var stiffenersFirstPanel = firstStiffenerPanel.GetAllValidStiffeners().Where(s => s.Type == StiffenerType.Transverse).ToList();
						int firstIndex = stiffenersFirstPanel.IndexOf((firstStiffener));

						var stiffenersSecondPanel = LastStiffenerPanel.GetAllValidStiffeners().Where(s => s.Type == StiffenerType.Transverse).ToList();
						int lastIndex = stiffenersSecondPanel.IndexOf(lastStiffener);


						stiffenerlist.AddRange(
						   stiffenersFirstPanel.Where((t, i) => i >= firstIndex));

						stiffenerlist.AddRange(
							stiffenersSecondPanel.Where((t, i) => i <= lastIndex));

					}

				}
				else if (firstStiffenerPanel != null)
				{
					// Reached only when the last stiffener has no panel; the range runs from the
					// first stiffener to the end of its panel's transverse list.
					var stiffeners2 = firstStiffenerPanel.GetAllValidStiffeners().Where(s => s.Type == StiffenerType.Transverse).ToList();
					int firstIndex = stiffeners2.IndexOf((firstStiffener));
					stiffenerlist.AddRange(
						stiffeners2.Where((t, i) => i >= firstIndex));
				}
				else if (LastStiffenerPanel != null)
				{
					var stiffeners3 = LastStiffenerPanel.GetAllValidStiffeners().Where(s => s.Type == StiffenerType.Transverse).ToList();
					int lastIndex = stiffeners3.IndexOf(lastStiffener);
					stiffenerlist.AddRange(
						stiffeners3.Where((t, i) => i <= lastIndex));
				}

			}
			else if (isDoubleClick)
			{
				// Only the first picked figure counts; its wrapper supplies the full stiffener set
				// through GetAllStiffenersOnPanel.
				GrTrvStiffener fig = selectedFigures.First() as GrTrvStiffener;
				if (fig != null)
				{
					stiffenerlist.AddRange(fig.Stiffener.GetAllStiffenersOnPanel());
				}
			}
			else
			{
				Stiffener stiffener = null;
				foreach (var figure in selectedFigures)
				{
					var fig = figure as GrTrvStiffener;

					if (fig != null)
					{
						stiffener = fig.Stiffener.Stiffener;
					}

					if (stiffener != null)
					{
						stiffenerlist.Add(stiffener);
						// Plain mode registers here per figure, with the same carry-over of the
						// previous stiffener for non-matching figures, and leaves figure flags
						// untouched.
						workspace.SelectionContext.AddSelected(stiffener);
					}
				}
			}
			// The non-short-circuit | gives the same result as || for these bools; flagging and
			// registering through SelectTrvStiffeners happen only for shift and double-click.
			if (isShiftKey | isDoubleClick)
			{
				SelectTrvStiffeners(workspace, drawing, stiffenerlist);
			}

			return stiffenerlist;
		}

		/// <summary>
		/// Works on TrvStiffenerSpan2DIntersect figures but returns and registers their
		/// SpanReference objects. In shift mode it keeps the picked spans and adds every other span
		/// whose midpoint lies in the box around the first and last picked spans.
		/// </summary>
		public static List<StiffenerSpan> SelectGrTrvStiffenerSpan(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{
			List<StiffenerSpan> spanList = new List<StiffenerSpan>();

			if (isShiftKey)
			{
				List<TrvStiffenerSpan2DIntersect> selectedSpans = selectedFigures.OfType<GrTrvStiffenerSpan>().Select(s => s.StiffenerSpan).ToList();

				if (selectedSpans.Count > 0)
				{
					selectedSpans = selectedSpans.Distinct().ToList();
				}

				foreach (var selectedSpan in selectedSpans)
				{
					// Several intersect objects can point at the same SpanReference, so the
					// Contains check keeps each reference once.
					if (!spanList.Contains(selectedSpan.SpanReference))
					{
						spanList.Add(selectedSpan.SpanReference);
					}
				}

				TrvStiffenerSpan2DIntersect firstStiffenerSpan = selectedSpans.FirstOrDefault();
				TrvStiffenerSpan2DIntersect lastStiffenerSpan = selectedSpans.LastOrDefault();

				//add to stiffenerlist in between first & last
				if (firstStiffenerSpan != null && lastStiffenerSpan != null && firstStiffenerSpan != lastStiffenerSpan)
				{

					// The rectangle is seeded from the smaller and larger Y and Z of the two start
					// points, and the Union calls widen it to take in both end points, so it spans
					// all four endpoints in the Y/Z plane.
					Rectangle rectangle = new Rectangle(Math.Min(firstStiffenerSpan.StartPoint.Y, lastStiffenerSpan.StartPoint.Y), Math.Min(firstStiffenerSpan.StartPoint.Z, lastStiffenerSpan.StartPoint.Z),
						Math.Max(firstStiffenerSpan.StartPoint.Y, lastStiffenerSpan.StartPoint.Y), Math.Max(firstStiffenerSpan.StartPoint.Z, lastStiffenerSpan.StartPoint.Z));

					Rectangle.Union(ref rectangle, new OBBEBEX.One.Geometry.Point(firstStiffenerSpan.EndPoint.Y, firstStiffenerSpan.EndPoint.Z));
					Rectangle.Union(ref rectangle, new OBBEBEX.One.Geometry.Point(lastStiffenerSpan.EndPoint.Y, lastStiffenerSpan.EndPoint.Z));

					// Each candidate is tested by its midpoint; e.g. with a box covering Y 0 to
					// 1000 and Z 0 to 500, a span from (400, 100) to (400, 300) has midpoint (400,
					// 200) and is added. The model Y and Z become the point's X and Y for
					// IsInRectangle.
					foreach (var stiffenerSpan in drawing.Figures.OfType<GrTrvStiffenerSpan>().Select(s => s.StiffenerSpan).ToList())
					{
						// The two end spans are skipped because their references were already
						// added from the picks.
						if (stiffenerSpan != firstStiffenerSpan && stiffenerSpan != lastStiffenerSpan)
						{
							Point centerPoint = new Point(stiffenerSpan.StartPoint.Y + (stiffenerSpan.EndPoint.Y - stiffenerSpan.StartPoint.Y) / 2, stiffenerSpan.StartPoint.Z + (stiffenerSpan.EndPoint.Z - stiffenerSpan.StartPoint.Z) / 2);
							if (IsInRectangle(rectangle, centerPoint))
							{
								if (!spanList.Contains(stiffenerSpan.SpanReference))
								{
									spanList.Add(stiffenerSpan.SpanReference);
								}
							}
						}
					}

				}
			}

			else if (isDoubleClick)
			{
				// Double-click selects every span of the first picked span's parent stiffener;
				// further picks are ignored.
				Stiffener stiffener = (selectedFigures.First() as GrTrvStiffenerSpan)?.StiffenerSpan.ParentStiffener;
				if (stiffener != null)
				{
					spanList.AddRange(stiffener.Spans);
				}
			}
			else
			{
				// OfType skips non-span figures, so there is no carry-over here; spans whose
				// reference is null are left out.
				foreach (var grSpan in selectedFigures.OfType<GrTrvStiffenerSpan>())
				{
					StiffenerSpan stiffenerSpan = grSpan.StiffenerSpan.SpanReference;

					if (stiffenerSpan != null)
					{
						spanList.Add(stiffenerSpan);
					}
				}
			}
			// Called for all three modes, so every mode both flags the figures and registers the
			// spans.
			SelectTrvStiffenerSpans(workspace, drawing, spanList);

			return spanList;
		}

		/// <summary>
		/// Flags every span figure whose SpanReference is in the list and registers the reference
		/// once per matching figure, so a reference drawn by several figures is registered several
		/// times.
		/// </summary>
		private static void SelectTrvStiffenerSpans(PluginWorkspace workspace, Drawing drawing, List<StiffenerSpan> spanList)
		{
			foreach (GrTrvStiffenerSpan grStiffenerSpan in drawing.Figures.OfType<GrTrvStiffenerSpan>())
			{
				if (spanList.Contains(grStiffenerSpan.StiffenerSpan.SpanReference))
				{
					grStiffenerSpan.Selected = true;
					workspace.SelectionContext.AddSelected(grStiffenerSpan.StiffenerSpan.SpanReference);
				}
			}
		}

		/// <summary>
		/// Flags transverse stiffener figures and registers their stiffeners once per matching
		/// figure; used only by the shift and double-click paths of SelectGrTrvStiffener.
		/// </summary>
		private static void SelectTrvStiffeners(PluginWorkspace workspace, Drawing drawing, List<Stiffener> stiffenerList)
		{
			foreach (GrTrvStiffener grTrvStiffener in drawing.Figures.OfType<GrTrvStiffener>())
			{
				if (stiffenerList.Contains(grTrvStiffener.Stiffener.Stiffener))
				{
					grTrvStiffener.Selected = true;
					workspace.SelectionContext.AddSelected(grTrvStiffener.Stiffener.Stiffener);
				}
			}
		}



		/// <summary>
		/// Has no shift branch, so a shift-click is handled like a plain click; double-click takes
		/// every valid cut-out of the first figure's panel.
		/// </summary>
		internal static List<CutOut> SelectGrCutOut(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{
			List<CutOut> cutoutlist = new List<CutOut>();

			if (isDoubleClick)
			{
				Panel panel = (selectedFigures.First() as GrCutOut2D)?.CutOut.CutOut.Panel;

				if (panel != null)
				{
					cutoutlist.AddRange(panel.GetAllValidCutouts());
				}
			}
			else
			{
				// Same carry-over as elsewhere: a non-cut-out figure after a match repeats the
				// previous cut-out.
				CutOut cutOut = null;
				foreach (var figure in selectedFigures)
				{
					var fig = figure as GrCutOut2D;

					if (fig != null)
					{
						cutOut = fig.CutOut.CutOut;
					}

					if (cutOut != null)
					{
						cutoutlist.Add(cutOut);
					}
				}
			}
			// Select CutOut 2D figures and corresponding models
			SelectSelectedCutOut(workspace, drawing, cutoutlist);

			return cutoutlist;
		}

		private static void SelectSelectedCutOut(PluginWorkspace workspace, Drawing drawing, List<CutOut> cutOutList)
		{
			foreach (GrCutOut2D grCutOut2D in drawing.Figures.OfType<GrCutOut2D>())
			{
				if (cutOutList.Contains(grCutOut2D.CutOut.CutOut))
				{
					grCutOut2D.Selected = true;
					workspace.SelectionContext.AddSelected(grCutOut2D.CutOut.CutOut);
				}
			}
		}

		/// <summary>
		/// Collects the seams behind GrPlateSeam figures without touching figures or the selection
		/// context; the overload below uses it for both plain and shift clicks.
		/// </summary>
		internal static List<PlateSeam> SelectGrPlateSeam(List<IFigure> selectedFigures)
		{
			List<PlateSeam> plateSeams = new List<PlateSeam>();

			// The seam variable persists across iterations, so a non-seam figure after a match
			// adds the previous seam again.
			PlateSeam plateSeam = null;
			foreach (var figure in selectedFigures)
			{
				var fig = figure as GrPlateSeam;

				if (fig != null)
				{
					plateSeam = fig.TrvPlateSeam2DIntersect.Seam;
				}

				if (plateSeam != null)
				{
					plateSeams.Add(plateSeam);
				}
			}

			return plateSeams;
		}

		/// <summary>
		/// Double-click takes all plate seams of the first figure's panel; any other click collects
		/// the picked seams, and both results go through SelectSelectedPlateSeam.
		/// </summary>
		internal static List<PlateSeam> SelectGrPlateSeam(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{
			List<PlateSeam> plateSeams = new List<PlateSeam>();

			if (isDoubleClick)
			{
				var plateseamFig = selectedFigures.First() as GrPlateSeam;
				Panel panel = plateseamFig?.TrvPlateSeam2DIntersect.Seam.Panel;
				if (panel != null)
				{
					plateSeams.AddRange(panel.GetAllPlateSeams());
				}
			}
			else
			{
				plateSeams = SelectGrPlateSeam(selectedFigures);
			}
			SelectSelectedPlateSeam(workspace, drawing, plateSeams);

			return plateSeams;
		}

		/// <summary>
		/// The parameter named cutOutList holds plate seams; each GrPlateSeam whose seam is in it
		/// is flagged and its seam registered once per matching figure.
		/// </summary>
		private static void SelectSelectedPlateSeam(PluginWorkspace workspace, Drawing drawing, List<PlateSeam> cutOutList)
		{
			foreach (GrPlateSeam grCutOut2D in drawing.Figures.OfType<GrPlateSeam>())
			{
				if (cutOutList.Contains(grCutOut2D.TrvPlateSeam2DIntersect.Seam))
				{
					grCutOut2D.Selected = true;
					workspace.SelectionContext.AddSelected(grCutOut2D.TrvPlateSeam2DIntersect.Seam);
				}
			}
		}

		/// <summary>
		/// In shift mode it adds the stiffeners whose path midpoint lies in the box around the
		/// first and last picked stiffeners. Double-click takes every valid stiffener of the panel
		/// with no Transverse filter, unlike SelectGrTrvStiffener.
		/// </summary>
		public static List<Stiffener> SelectGrTrvPlateStiffener(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{
			List<Stiffener> stiffenerlist = new List<Stiffener>();

			if (isShiftKey)
			{
				List<Stiffener> stiffeners = selectedFigures.OfType<GrTrvPlateStiffener>().Select(s => s.TrvPlateStiffener.Stiffener).ToList();

				if (stiffeners.Count > 0)
				{
					stiffeners = stiffeners.Distinct().ToList();
				}

				// Distinct has already removed repeats, so this loop copies the picked stiffeners
				// into the result in pick order.
				foreach (var stiffener in stiffeners)
				{
					if (!stiffenerlist.Contains(stiffener))
					{
						stiffenerlist.Add(stiffener);
					}
				}

				Stiffener firstStiffener = stiffeners.FirstOrDefault();
				Stiffener lastStiffener = stiffeners.LastOrDefault();

				//add to stiffenerlist in between first & last
				if (firstStiffener != null && lastStiffener != null && firstStiffener != lastStiffener)
				{
					// Same box construction as for spans, built from the stiffeners' Path start
					// and end points in the Y/Z plane.
					Rectangle rectangle = new Rectangle(Math.Min(firstStiffener.Path.StartPoint.Y, lastStiffener.Path.StartPoint.Y), Math.Min(firstStiffener.Path.StartPoint.Z, lastStiffener.Path.StartPoint.Z),
						Math.Max(firstStiffener.Path.StartPoint.Y, lastStiffener.Path.StartPoint.Y), Math.Max(firstStiffener.Path.StartPoint.Z, lastStiffener.Path.StartPoint.Z));

					Rectangle.Union(ref rectangle, new OBBEBEX.One.Geometry.Point(firstStiffener.Path.EndPoint.Y, firstStiffener.Path.EndPoint.Z));
					Rectangle.Union(ref rectangle, new OBBEBEX.One.Geometry.Point(lastStiffener.Path.EndPoint.Y, lastStiffener.Path.EndPoint.Z));

					foreach (var stiffener in drawing.Figures.OfType<GrTrvPlateStiffener>().Select(s => s.TrvPlateStiffener.Stiffener).ToList())
					{
						// Stiffeners already in the result, including both ends, are skipped, so
						// each stiffener is added at most once in shift mode.
						if (!stiffenerlist.Contains(stiffener))
						{
							Point centerPoint = new Point(stiffener.Path.StartPoint.Y + (stiffener.Path.EndPoint.Y - stiffener.Path.StartPoint.Y) / 2, stiffener.Path.StartPoint.Z + (stiffener.Path.EndPoint.Z - stiffener.Path.StartPoint.Z) / 2);
							if (IsInRectangle(rectangle, centerPoint))
							{
								stiffenerlist.Add(stiffener);
							}
						}
					}

				}
			}

			else if (isDoubleClick)
			{
				Panel panel = (selectedFigures.First() as GrTrvPlateStiffener)?.TrvPlateStiffener.Stiffener.ParentGroup.ParentPanel;

				if (panel != null)
				{
					stiffenerlist.AddRange(panel.GetAllValidStiffeners());
				}
			}
			else
			{
				// Carry-over again: a non-matching figure after a match adds the previous
				// stiffener a second time.
				Stiffener stiffener = null;
				foreach (var figure in selectedFigures)
				{
					var fig = figure as GrTrvPlateStiffener;

					if (fig != null)
					{
						stiffener = fig.TrvPlateStiffener.Stiffener;
					}

					if (stiffener != null)
					{
						stiffenerlist.Add(stiffener);
					}
				}
			}
			SelectTSelectTrvPlateStiffenersrvStiffeners(workspace, drawing, stiffenerlist);

			return stiffenerlist;
		}

		/// <summary>
		/// Flags every GrTrvPlateStiffener whose stiffener is in the list and registers that
		/// stiffener once per matching figure.
		/// </summary>
		private static void SelectTSelectTrvPlateStiffenersrvStiffeners(PluginWorkspace workspace, Drawing drawing, List<Stiffener> stiffenerlist)
		{
			foreach (GrTrvPlateStiffener grTrvPlateStiffener in drawing.Figures.OfType<GrTrvPlateStiffener>())
			{
				if (stiffenerlist.Contains(grTrvPlateStiffener.TrvPlateStiffener.Stiffener))
				{
					grTrvPlateStiffener.Selected = true;
					workspace.SelectionContext.AddSelected(grTrvPlateStiffener.TrvPlateStiffener.Stiffener);
				}
			}
		}

		/// <summary>
		/// Same logic as SelectGrTrvStiffenerSpan, except the figures hold StiffenerSpan objects
		/// directly, so the spans themselves are returned and registered.
		/// </summary>
		public static List<StiffenerSpan> SelectGrTrvPlateStiffenerSpan(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{
			List<StiffenerSpan> spanList = new List<StiffenerSpan>();

			if (isShiftKey)
			{
				List<StiffenerSpan> selectedSpans = selectedFigures.OfType<GrTrvPlateStiffenerSpan>().Select(s => s.StiffenerSpan).ToList();

				if (selectedSpans.Count > 0)
				{
					selectedSpans = selectedSpans.Distinct().ToList();
				}

				foreach (var selectedSpan in selectedSpans)
				{
					if (!spanList.Contains(selectedSpan))
					{
						spanList.Add(selectedSpan);
					}
				}

				// First and last come from the deduplicated pick order, and the box step below
				// runs only when they are different spans.
				StiffenerSpan firstStiffenerSpan = selectedSpans.FirstOrDefault();
				StiffenerSpan lastStiffenerSpan = selectedSpans.LastOrDefault();

				//add to stiffenerlist in between first & last
				if (firstStiffenerSpan != null && lastStiffenerSpan != null && firstStiffenerSpan != lastStiffenerSpan)
				{
					Rectangle rectangle = new Rectangle(Math.Min(firstStiffenerSpan.StartPoint.Y, lastStiffenerSpan.StartPoint.Y), Math.Min(firstStiffenerSpan.StartPoint.Z, lastStiffenerSpan.StartPoint.Z),
						Math.Max(firstStiffenerSpan.StartPoint.Y, lastStiffenerSpan.StartPoint.Y), Math.Max(firstStiffenerSpan.StartPoint.Z, lastStiffenerSpan.StartPoint.Z));

					Rectangle.Union(ref rectangle, new OBBEBEX.One.Geometry.Point(firstStiffenerSpan.EndPoint.Y, firstStiffenerSpan.EndPoint.Z));
					Rectangle.Union(ref rectangle, new OBBEBEX.One.Geometry.Point(lastStiffenerSpan.EndPoint.Y, lastStiffenerSpan.EndPoint.Z));

					foreach (var stiffenerSpan in drawing.Figures.OfType<GrTrvPlateStiffenerSpan>().Select(s => s.StiffenerSpan).ToList())
					{
						if (stiffenerSpan != firstStiffenerSpan && stiffenerSpan != lastStiffenerSpan)
						{
							Point centerPoint = new Point(stiffenerSpan.StartPoint.Y + (stiffenerSpan.EndPoint.Y - stiffenerSpan.StartPoint.Y) / 2, stiffenerSpan.StartPoint.Z + (stiffenerSpan.EndPoint.Z - stiffenerSpan.StartPoint.Z) / 2);
							// The Contains check keeps a span that is also drawn by another figure
							// from being added twice.
							if (IsInRectangle(rectangle, centerPoint) && !spanList.Contains(stiffenerSpan))
							{
								spanList.Add(stiffenerSpan);
							}
						}
					}

				}
			}

			else if (isDoubleClick)
			{
				Stiffener stiffener = (selectedFigures.First() as GrTrvPlateStiffenerSpan)?.StiffenerSpan.ParentStiffener;
				if (stiffener != null)
				{
					spanList.AddRange(stiffener.Spans);
				}
			}
			else
			{
				foreach (var figure in selectedFigures)
				{
					// The span is looked up fresh for each figure, so non-span figures add nothing
					// and there is no carry-over.
					var grSpan = figure as GrTrvPlateStiffenerSpan;

					StiffenerSpan stiffenerSpan = grSpan?.StiffenerSpan;

					if (stiffenerSpan != null)
					{
						spanList.Add(stiffenerSpan);
					}
				}
			}
			SelectTrvPlateStiffenerSpans(workspace, drawing, spanList);

			return spanList;
		}

		private static void SelectTrvPlateStiffenerSpans(PluginWorkspace workspace, Drawing drawing, List<StiffenerSpan> spanList)
		{
			foreach (GrTrvPlateStiffenerSpan grStiffenerSpan in drawing.Figures.OfType<GrTrvPlateStiffenerSpan>())
			{
				if (spanList.Contains(grStiffenerSpan.StiffenerSpan))
				{
					grStiffenerSpan.Selected = true;
					workspace.SelectionContext.AddSelected(grStiffenerSpan.StiffenerSpan);
				}
			}
		}

		/// <summary>
		/// Even-odd ray test for a point against a polygon given as a vertex list. Each edge from
		/// poly[j] to poly[i] that crosses the horizontal line through the point toggles the result
		/// when the crossing lies left of it. For the square (0,0),(10,0),(10,10),(0,10) and point
		/// (5,5), only the edge at x=0 counts, so the result is true. An empty array gives false.
		/// </summary>
		public static bool IsInPolygon(Point[] poly, Point point)
		{

			bool result = false;

			// j trails i by one vertex and starts at the last one, so the closing edge from the
			// last vertex back to the first is tested first.
			int j = poly.Count() - 1;

			for (int i = 0; i < poly.Count(); i++)
			{

				// One endpoint must be strictly below the point's Y and the other at or above it,
				// so horizontal edges never pass and the division below never has a zero
				// denominator.
				if (poly[i].Y < point.Y && poly[j].Y >= point.Y || poly[j].Y < point.Y && poly[i].Y >= point.Y)
				{

					// Interpolates the X at which the edge meets the point's Y and compares it
					// with the point's X.
					if (poly[i].X + (point.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) * (poly[j].X - poly[i].X) < point.X)
					{

						result = !result;

					}

				}

				j = i;

			}

			return result;

		}

		/// <summary>
		/// Inclusive bounds test: a point on any edge counts as inside. Top is treated as the
		/// smaller Y bound and Bottom as the larger; e.g. with Left 0, Right 1000, Top 0, Bottom
		/// 500, the point (1000, 250) is inside.
		/// </summary>
		public static bool IsInRectangle(Rectangle rec, Point point)
		{

			if (point.X < rec.Left)
			{
				return false;
			}

			if (point.X > rec.Right)
			{
				return false;
			}

			if (point.Y < rec.Top)
			{
				return false;
			}
			if (point.Y > rec.Bottom)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Shift and double-click work on whole PlateGroups, which SelectPlates expands into the
		/// plates drawn in the figure list and flags. A plain click registers the picked plates
		/// only and does not set Selected on the figures.
		/// </summary>
		public static List<Plate> SelectGrPlateProfile(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{
			List<Plate> fpPlates = new List<Plate>();
			List<PlateGroup> fgPlates = new List<PlateGroup>();

			if (isShiftKey)
			{
				// First and Last are taken from the raw figure list without type filtering, so if
				// either end is not a GrPlateProfile its group and panel are null. An empty list
				// makes First() throw.
				GrPlateProfile firstPlateProfile = selectedFigures.First() as GrPlateProfile;
				GrPlateProfile lastPlateProfile = selectedFigures.Last() as GrPlateProfile;

				PlateGroup firstPlateGroup = firstPlateProfile?.Plate.Plate.ParentGroup;
				PlateGroup lastPlateGroup = lastPlateProfile?.Plate.Plate.ParentGroup;
				Panel firstPanel = firstPlateGroup?.ParentPanel;
				Panel lastPanel = lastPlateGroup?.ParentPanel;

				//add to platelist in between first & last
				if (firstPanel != null && lastPanel != null)
				{
					if (firstPanel == lastPanel)
					{
						// Plates are in a same panel
						var platesInSamePanel = firstPanel.GetAllPlateGroups();
						// Ranges use the panel's GetAllPlateGroups order, with no geometric
						// sorting.
						int firstIndex = platesInSamePanel.IndexOf((firstPlateGroup));
						int lastIndex = platesInSamePanel.IndexOf((lastPlateGroup));
						fgPlates.AddRange(
							platesInSamePanel.Where((t, i) => i >= Math.Min(firstIndex, lastIndex) && i <= Math.Max(firstIndex, lastIndex)));
					}
					else
					{
						// Across panels, the selection runs from the first group to the end of its
						// panel's list and from the start of the other panel's list up to the last
						// group.
						var firstPanelPlates = firstPanel.GetAllPlateGroups();
						int firstIndex = firstPanelPlates.IndexOf(firstPlateGroup);

						var secondPanelPlates = lastPanel.GetAllPlateGroups();
						int lastIndex = secondPanelPlates.IndexOf(lastPlateGroup);

						fgPlates.AddRange(
							firstPanelPlates.Where((t, i) => i >= firstIndex));

						fgPlates.AddRange(
							secondPanelPlates.Where((t, i) => i <= lastIndex));
					}
				}
				else if (firstPanel != null)
				{
					var firstPanelPlates = firstPanel.GetAllPlateGroups();
					int firstIndex = firstPanelPlates.IndexOf(firstPlateGroup);
					fgPlates.AddRange(firstPanelPlates.Where((t, i) => i >= firstIndex));
				}
				else if (lastPanel != null)
				{
					var secondPanelPlates = lastPanel.GetAllPlateGroups();
					int lastIndex = secondPanelPlates.IndexOf(lastPlateGroup);
					fgPlates.AddRange(
						secondPanelPlates.Where((t, i) => i <= lastIndex));
				}

				// fpPlates is filled by SelectPlates, so the returned list holds only plates that
				// have a GrPlateProfile in the drawing.
				SelectPlates(workspace, drawing, fgPlates, fpPlates);

			}
			else if (isDoubleClick)
			{
				Panel panel = (selectedFigures.First() as GrPlateProfile)?.Plate.Plate.ParentGroup.ParentPanel;

				if (panel != null)
				{
					fgPlates.AddRange(panel.GetAllPlateGroups());
				}

				SelectPlates(workspace, drawing, fgPlates, fpPlates);
			}
			else
			{
				// Same carry-over: a non-plate figure after a match adds and registers the
				// previous plate again.
				Plate plate = null;
				foreach (var figure in selectedFigures)
				{
					var fig = figure as GrPlateProfile;

					if (fig != null)
					{
						plate = fig.Plate.Plate;
					}

					if (plate != null)
					{
						fpPlates.Add(plate);
						workspace.SelectionContext.AddSelected(plate);
					}
				}
			}

			return fpPlates;
		}

		/// <summary>
		/// Checks every figure against every selected group, so a plate is added to selectedPlates
		/// and registered once per matching (figure, group) pair; plates drawn by several figures
		/// appear more than once.
		/// </summary>
		private static void SelectPlates(PluginWorkspace workspace, Drawing drawing, List<PlateGroup> selectedGroups, List<Plate> selectedPlates)
		{
			foreach (GrPlateProfile grPlateProfiles in drawing.Figures.OfType<GrPlateProfile>())
			{
				foreach (var plateGroup in selectedGroups)
				{
					if (plateGroup.Plates.Contains(grPlateProfiles.Plate.Plate))
					{
						grPlateProfiles.Selected = true;
						workspace.SelectionContext.AddSelected(grPlateProfiles.Plate.Plate);
						selectedPlates.Add(grPlateProfiles.Plate.Plate);
					}
				}
			}
		}

		/// <summary>
		/// Same group-based logic as SelectGrPlateProfile, applied to GrTrvPlate figures and their
		/// TrvPlate.Plate models.
		/// </summary>
		public static List<Plate> SelectGrTrvPlate(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{
			List<Plate> fpPlates = new List<Plate>();
			List<PlateGroup> fgPlates = new List<PlateGroup>();

			if (isShiftKey)
			{
				// As in the profile variant, the ends are typed by cast only, so a non-GrTrvPlate
				// at either end leaves that side null.
				GrTrvPlate firstPlateProfile = selectedFigures.First() as GrTrvPlate;
				GrTrvPlate lastPlateProfile = selectedFigures.Last() as GrTrvPlate;

				PlateGroup firstPlateGroup = firstPlateProfile?.TrvPlate.Plate.ParentGroup;
				PlateGroup lastPlateGroup = lastPlateProfile?.TrvPlate.Plate.ParentGroup;
				Panel firstPanel = firstPlateGroup?.ParentPanel;
				Panel lastPanel = lastPlateGroup?.ParentPanel;

				//add to platelist in between first & last
				if (firstPanel != null && lastPanel != null)
				{
					if (firstPanel == lastPanel)
					{
						// Plates are in a same panel
						var platesInSamePanel = firstPanel.GetAllPlateGroups();
						int firstIndex = platesInSamePanel.IndexOf((firstPlateGroup));
						int lastIndex = platesInSamePanel.IndexOf((lastPlateGroup));
						fgPlates.AddRange(
							platesInSamePanel.Where((t, i) => i >= Math.Min(firstIndex, lastIndex) && i <= Math.Max(firstIndex, lastIndex)));
					}
					else
					{
						var firstPanelPlates = firstPanel.GetAllPlateGroups();
						int firstIndex = firstPanelPlates.IndexOf(firstPlateGroup);

						var secondPanelPlates = lastPanel.GetAllPlateGroups();
						int lastIndex = secondPanelPlates.IndexOf(lastPlateGroup);

						fgPlates.AddRange(
							firstPanelPlates.Where((t, i) => i >= firstIndex));

						fgPlates.AddRange(
							secondPanelPlates.Where((t, i) => i <= lastIndex));
					}
				}
				else if (firstPanel != null)
				{
					var firstPanelPlates = firstPanel.GetAllPlateGroups();
					int firstIndex = firstPanelPlates.IndexOf(firstPlateGroup);
					fgPlates.AddRange(firstPanelPlates.Where((t, i) => i >= firstIndex));
				}
				else if (lastPanel != null)
				{
					var secondPanelPlates = lastPanel.GetAllPlateGroups();
					int lastIndex = secondPanelPlates.IndexOf(lastPlateGroup);
					fgPlates.AddRange(
						secondPanelPlates.Where((t, i) => i <= lastIndex));
				}

				// The output list is filled here with the plates of the chosen groups that have a
				// GrTrvPlate figure.
				SelectTrvPlates(workspace, drawing, fgPlates, fpPlates);

			}
			else if (isDoubleClick)
			{
				Panel panel = (selectedFigures.First() as GrTrvPlate)?.TrvPlate.Plate.ParentGroup.ParentPanel;

				if (panel != null)
				{
					fgPlates.AddRange(panel.GetAllPlateGroups());
				}

				SelectTrvPlates(workspace, drawing, fgPlates, fpPlates);
			}
			else
			{
				// The plate variable carries over to non-matching figures, as in the other
				// plain-click loops.
				Plate plate = null;
				foreach (var figure in selectedFigures)
				{
					var fig = figure as GrTrvPlate;

					if (fig != null)
					{
						plate = fig.TrvPlate.Plate;
					}

					if (plate != null)
					{
						fpPlates.Add(plate);
						workspace.SelectionContext.AddSelected(plate);
					}
				}
			}

			return fpPlates;
		}

		/// <summary>
		/// Mirrors SelectPlates for GrTrvPlate figures, with the same per-pair duplication in
		/// selectedPlates and the selection context.
		/// </summary>
		private static void SelectTrvPlates(PluginWorkspace workspace, Drawing drawing, List<PlateGroup> selectedGroups, List<Plate> selectedPlates)
		{
			foreach (GrTrvPlate grPlateProfiles in drawing.Figures.OfType<GrTrvPlate>())
			{
				foreach (var plateGroup in selectedGroups)
				{
					if (plateGroup.Plates.Contains(grPlateProfiles.TrvPlate.Plate))
					{
						grPlateProfiles.Selected = true;
						workspace.SelectionContext.AddSelected(grPlateProfiles.TrvPlate.Plate);
						selectedPlates.Add(grPlateProfiles.TrvPlate.Plate);
					}
				}
			}
		}

		/// <summary>
		/// Shift and double-click collect ISegment2D segments of PanelIntersections and hand them
		/// to the private overload, which maps them back to panels of strObject. A plain click maps
		/// each picked figure straight to a panel by intersection name.
		/// </summary>
		public static List<Panel> SelectISelectable(PluginWorkspace workspace, Drawing drawing, GALDALOR.Commons.StructuralModel.StructuralObject strObject, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{
			List<ISegment2D> segmentList2D = new List<ISegment2D>();

			if (isShiftKey)
			{
				// The ends come from the raw list by cast; if either is not an ISelectable, its
				// PanelIntersection is null and the one-sided branches below apply.
				var firstISfig = selectedFigures.First() as ISelectable;
				var lastISfig = selectedFigures.Last() as ISelectable;
				PanelIntersection firstPanelIntersection = firstISfig?.Parent;
				PanelIntersection lastPanelIntersection = lastISfig?.Parent;

				//add to selgraphics list in between first & last
				if (firstPanelIntersection != null && lastPanelIntersection != null)
				{
					if (firstPanelIntersection == lastPanelIntersection)
					{
						// Segments are in a same panel
						var cutOutsInSamePanel = firstPanelIntersection.Segments;
						// Indices come from each intersection's Segments order, and the
						// same-intersection case takes the inclusive range between them in either
						// direction.
						int firstIndex = firstPanelIntersection.Segments.IndexOf(firstISfig.Segment);
						int lastIndex = lastPanelIntersection.Segments.IndexOf(lastISfig.Segment);
						segmentList2D.AddRange(
							cutOutsInSamePanel.Where((t, i) => i >= Math.Min(firstIndex, lastIndex) && i <= Math.Max(firstIndex, lastIndex)));
					}
					else
					{
						int firstIndex = firstPanelIntersection.Segments.IndexOf(firstISfig.Segment);
						int lastIndex = lastPanelIntersection.Segments.IndexOf(lastISfig.Segment);

						segmentList2D.AddRange(firstPanelIntersection.Segments.Where((t, i) => i >= firstIndex));

						segmentList2D.AddRange(lastPanelIntersection.Segments.Where((t, i) => i <= lastIndex));
					}

				}
				else if (firstPanelIntersection != null)
				{
					int firstIndex = firstPanelIntersection.Segments.IndexOf(firstISfig.Segment);
					segmentList2D.AddRange(
						firstPanelIntersection.Segments.Where((t, i) => i >= firstIndex));
				}
				else if (lastPanelIntersection != null)
				{
					int lastIndex = lastPanelIntersection.Segments.IndexOf(lastISfig.Segment);
					segmentList2D.AddRange(
						lastPanelIntersection.Segments.Where((t, i) => i <= lastIndex));
				}

				return SelectISelectable(workspace, drawing, strObject, segmentList2D);

			}
			else if (isDoubleClick)
			{
				PanelIntersection panel = (selectedFigures.First() as ISelectable)?.Parent;

				if (panel != null)
				{
					segmentList2D.AddRange(panel.Segments);
				}
				return SelectISelectable(workspace, drawing, strObject, segmentList2D);
			}
			else
			{
				// selectedPanel persists across figures, so once a panel is found later
				// non-matching figures register it again; the last match is what gets returned.
				Panel selectedPanel = null;

				foreach (var figure in selectedFigures)
				{
					var fig = figure as ISelectable;

					if (fig != null && strObject != null)
					{
						foreach (var panel in strObject.Panels)
						{
							// Panels are matched by intersection Name, not by reference, and the
							// first panel with a matching name wins.
							if (panel.PanelIntersectionList.Any(i => i.Name == fig.Parent.Name))
							{
								selectedPanel = panel;
								break;
							}
						}
					}

					if (selectedPanel != null)
					{
						workspace.SelectionContext.AddSelected(selectedPanel);
					}
				}

				// Always returns a one-element list, whose element is null when nothing matched or
				// when strObject is null.
				return new List<Panel>() { selectedPanel };
			}

		}

		/// <summary>
		/// Flags every ISelectable figure whose segment is in the list and maps it to the first
		/// panel of strObject with a same-named intersection. strObject is dereferenced for each
		/// match, so it must be non-null whenever a segment matches.
		/// </summary>
		private static List<Panel> SelectISelectable(PluginWorkspace workspace, Drawing drawing, GALDALOR.Commons.StructuralModel.StructuralObject strObject, List<ISegment2D> segments)
		{
			List<Panel> panels = new List<Panel>();

			foreach (ISelectable fig in drawing.Figures.OfType<ISelectable>())
			{
				if (segments.Contains(fig.Segment))
				{
					((IFigure)fig).Selected = true;

					foreach (var panel in strObject.Panels)
					{
						if (panel.PanelIntersectionList.Any(i => i.Name == fig.Parent.Name))
						{
							panels.Add(panel);
							break;
						}
					}
				}
			}

			// Panels are registered once per matched figure, so a panel owning several selected
			// segments is registered repeatedly.
			foreach (var panel in panels)
			{
				workspace.SelectionContext.AddSelected(panel);
			}

			return panels;
		}

		/// <summary>
		/// Shift and double-click gather UV nodes of GeneralPanels and go through SelectUvNode,
		/// which flags figures and registers nodes. A plain click registers the picked nodes but
		/// leaves the figures unflagged.
		/// </summary>
		public static List<UVNode> SelectNode(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick)
		{

			List<UVNode> nodesList = new List<UVNode>();

			if (isShiftKey)
			{
				GrUVNode firstNode = selectedFigures.First() as GrUVNode;
				GrUVNode lastNode = selectedFigures.Last() as GrUVNode;
				UVNode first = firstNode?.Node;
				UVNode last = lastNode?.Node;
				GeneralPanel firstGeneralPanel = first?.ParentPanel;
				GeneralPanel lastGeneralPanel = last?.ParentPanel;

				//add to selgraphics list in between first & last
				if (firstGeneralPanel != null && lastGeneralPanel != null)
				{
					// Within one panel the node range follows the UVNodes list order, inclusive at
					// both ends whichever end was picked first.
					if (firstGeneralPanel == lastGeneralPanel)
					{
						// UVNodes are in a same panel
						int firstIndex = firstGeneralPanel.UVNodes.IndexOf((first));
						int lastIndex = lastGeneralPanel.UVNodes.IndexOf((last));
						nodesList.AddRange(
							firstGeneralPanel.UVNodes.Where((t, i) => i >= Math.Min(firstIndex, lastIndex) && i <= Math.Max(firstIndex, lastIndex)));
					}
					else
					{
						int firstIndex = firstGeneralPanel.UVNodes.IndexOf((first));
						int lastIndex = lastGeneralPanel.UVNodes.IndexOf((last));


						nodesList.AddRange(
						   firstGeneralPanel.UVNodes.Where((t, i) => i >= firstIndex));

						nodesList.AddRange(
							lastGeneralPanel.UVNodes.Where((t, i) => i <= lastIndex));

					}

				}
				else if (firstGeneralPanel != null)
				{
					int firstIndex = firstGeneralPanel.UVNodes.IndexOf((first));
					nodesList.AddRange(
						firstGeneralPanel.UVNodes.Where((t, i) => i >= firstIndex));
				}
				else if (lastGeneralPanel != null)
				{
					int lastIndex = lastGeneralPanel.UVNodes.IndexOf(last);
					nodesList.AddRange(
						lastGeneralPanel.UVNodes.Where((t, i) => i <= lastIndex));
				}

				// Shift mode returns the same list instance that SelectUvNode was given.
				return SelectUvNode(workspace, drawing, nodesList);
			}
			else if (isDoubleClick)
			{
				UVNode node = (selectedFigures.First() as GrUVNode)?.Node;
				GeneralPanel panel = node?.ParentPanel;

				if (panel != null)
				{
					nodesList.AddRange(panel.UVNodes);
				}
				return SelectUvNode(workspace, drawing, nodesList);
			}
			else
			{
				// selectedNode carries over, so a figure without a node repeats the last found
				// node in both the selection context and the returned list.
				UVNode selectedNode = null;
				List<UVNode> outNodesList = new List<UVNode>();
				foreach (var figure in selectedFigures)
				{
					var fig = figure as GrUVNode;

					if (fig?.Node != null)
					{
						selectedNode = fig.Node;
					}

					if (selectedNode != null)
					{
						workspace.SelectionContext.AddSelected(selectedNode);
						outNodesList.Add(selectedNode);
					}
				}
				return outNodesList;
			}


		}

		/// <summary>
		/// Flags the node figures first, then registers every node in list order, repeats included,
		/// and returns the input list.
		/// </summary>
		private static List<UVNode> SelectUvNode(PluginWorkspace workspace, Drawing drawing, List<UVNode> nodes)
		{
			foreach (GrUVNode grUVNode in drawing.Figures.OfType<GrUVNode>())
			{
				if (nodes.Contains(grUVNode.Node))
				{
					grUVNode.Selected = true;
				}
			}

			foreach (var node in nodes)
			{
				workspace.SelectionContext.AddSelected(node);
			}
			return nodes;
		}

		/// <summary>
		/// The return type is object because the result varies: a List&lt;UVSegment&gt; for several
		/// segments, a single UVSegment for one, a GeneralPanel or structural Panel from other
		/// branches, or null. The out list always holds the gathered segments, possibly empty, so
		/// callers must type-test the return value.
		/// </summary>
		public static object SelectGrUvSegmentsAsSegmentList(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick, out List<UVSegment> selectedSegments)
		{
			selectedSegments = new List<UVSegment>();

			if (isShiftKey)
			{
				// Shift mode only computes the segment range; it neither sets Selected nor
				// registers anything with the workspace.
				UVSegment firstUvSegment = (selectedFigures.First() as IGrUVSegment)?.Segment;
				UVSegment lastUvSegment = (selectedFigures.Last() as IGrUVSegment)?.Segment;
				GeneralPanel firstGeneralPanel = firstUvSegment?.ParentPanel;
				GeneralPanel lastGeneralPanel = lastUvSegment?.ParentPanel;

				if (firstGeneralPanel != null && lastGeneralPanel != null)
				{
					if (firstGeneralPanel == lastGeneralPanel)
					{
						int firstIndex = firstGeneralPanel.UVSegments.IndexOf(firstUvSegment);
						int lastIndex = lastGeneralPanel.UVSegments.IndexOf(lastUvSegment);
						selectedSegments.AddRange(
							firstGeneralPanel.UVSegments.Where((t, i) => i >= Math.Min(firstIndex, lastIndex) && i <= Math.Max(firstIndex, lastIndex)));
					}
					else
					{
						int firstIndex = firstGeneralPanel.UVSegments.IndexOf(firstUvSegment);
						int lastIndex = lastGeneralPanel.UVSegments.IndexOf(lastUvSegment);
						selectedSegments.AddRange(
							firstGeneralPanel.UVSegments.Where((t, i) => i >= firstIndex));

						selectedSegments.AddRange(
							lastGeneralPanel.UVSegments.Where((t, i) => i <= lastIndex));

					}

				}
				else if (firstGeneralPanel != null)
				{
					int firstIndex = firstGeneralPanel.UVSegments.IndexOf(firstUvSegment);
					selectedSegments.AddRange(
						firstGeneralPanel.UVSegments.Where((t, i) => i >= firstIndex));
				}
				else if (lastGeneralPanel != null)
				{
					int lastIndex = lastGeneralPanel.UVSegments.IndexOf(lastUvSegment);
					selectedSegments.AddRange(
						lastGeneralPanel.UVSegments.Where((t, i) => i <= lastIndex));
				}
				// When more than one segment is found the out list itself is returned, so the
				// caller receives the same instance twice.
				if (selectedSegments.Count > 1)
				{
					return selectedSegments;
				}
				return selectedSegments.FirstOrDefault();
			}
			else if (isDoubleClick)
			{
				// If the picked segment has a parent panel, all of that panel's segments are
				// flagged and the GeneralPanel itself is registered and returned.
				var panelFig = selectedFigures.First() as IGrUVSegment;
				GeneralPanel panel = panelFig?.Segment?.ParentPanel;

				if (panel != null)
				{
					selectedSegments.AddRange(panel.UVSegments);
					SetSegmentGraphicsObjectAsSelected(drawing, panel.UVSegments.ToList());
					workspace.SelectionContext.AddSelected(panel);
				}
				else
				{
					// Add corresponding StructurePanel to SelectionContext
					GeneralPanel generalPanel = panelFig?.ParentPanel;

					if (generalPanel != null)
					{
						Panel structuralmodelPanel = SelectionHelper.GetObjectsOfTypeInSelection<Panel>(generalPanel)?.FirstOrDefault();

						if (structuralmodelPanel != null)
						{
							foreach (var grSegment2d in drawing.Figures.OfType<IGrUVSegment>().Where(f => f.ParentPanel == generalPanel))
							{
								grSegment2d.Selected = true;
							}
							workspace.SelectionContext.AddSelected(structuralmodelPanel);
						}
						// This returns even when no structural panel was found, so the caller then
						// gets null.
						return structuralmodelPanel;
					}
				}

				return panel;
			}
			else
			{
				// The first pass maps each segment figure's ParentPanel to a structural Panel, and
				// the first one found is registered and returned. All figures with a parent panel
				// are flagged either way.
				Panel stmPanel = null;

				foreach (var iGrUVSegment in selectedFigures.OfType<IGrUVSegment>().Where(f => f.ParentPanel != null))
				{
					// Add corresponding StructurePanel to SelectionContext
					var structurePanel = SelectionHelper.GetObjectsOfTypeInSelection<Panel>(iGrUVSegment.ParentPanel)?.FirstOrDefault();

					if (stmPanel == null && structurePanel != null)
					{
						stmPanel = structurePanel;
						workspace.SelectionContext.AddSelected(structurePanel);
					}

					iGrUVSegment.Selected = true;
				}

				if (stmPanel != null)
				{
					return stmPanel;
				}

				// Reached only when no structural panel was mapped; the segments are then
				// registered one by one, and these figures were already flagged by the first pass.
				foreach (IGrUVSegment fig in selectedFigures.OfType<IGrUVSegment>().Where(f => f.ParentPanel != null))
				{
					selectedSegments.Add(fig.Segment);
					workspace.SelectionContext.AddSelected(fig.Segment);
					fig.Selected = true;
				}
				if (selectedSegments.Count > 1)
				{
					return selectedSegments;
				}
				return selectedSegments.FirstOrDefault();
			}
		}

		/// <summary>
		/// Only sets Selected on the segment figures and leaves registration to the caller.
		/// </summary>
		private static void SetSegmentGraphicsObjectAsSelected(Drawing drawing, List<UVSegment> segments)
		{
			foreach (IGrUVSegment fig in drawing.Figures.OfType<IGrUVSegment>())
			{
				if (segments.Contains(fig.Segment))
				{
					((IFigure)fig).Selected = true;
				}
			}
		}

		/// <summary>
		/// Has the same return contract as SelectGrUvSegmentsAsSegmentList, but works on generic
		/// FigureBase figures such as polylines and Beziers, whose segment is resolved through
		/// GetSegment.
		/// </summary>
		public static object SelectPolylineOrBezierAsSegmentList(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick, out List<UVSegment> selectedSegments)
		{
			selectedSegments = new List<UVSegment>();
			// The early exit for an empty list also protects the First() and Last() calls below.
			if (selectedFigures.Count == 0)
			{
				return null;
			}
			if (isShiftKey)
			{
				// GetSegment reads figure.Tag without a null check, so the first and last picks
				// must be FigureBase instances.
				UVSegment firstSegment = GetSegment(selectedFigures.First() as FigureBase);
				UVSegment lastSegment = GetSegment(selectedFigures.Last() as FigureBase);
				GeneralPanel firstGeneralPanel = firstSegment?.ParentPanel;
				GeneralPanel lastGeneralPanel = lastSegment?.ParentPanel;
				if (firstGeneralPanel != null && lastGeneralPanel != null)
				{
					if (firstGeneralPanel == lastGeneralPanel)
					{
						int firstIndex = firstGeneralPanel.UVSegments.IndexOf(firstSegment);
						int lastIndex = lastGeneralPanel.UVSegments.IndexOf(lastSegment);
						selectedSegments.AddRange(
							firstGeneralPanel.UVSegments.Where((t, i) => i >= Math.Min(firstIndex, lastIndex) && i <= Math.Max(firstIndex, lastIndex)));
					}
					else
					{
						int firstIndex = firstGeneralPanel.UVSegments.IndexOf(firstSegment);
						int lastIndex = lastGeneralPanel.UVSegments.IndexOf(lastSegment);
						selectedSegments.AddRange(
							firstGeneralPanel.UVSegments.Where((t, i) => i >= firstIndex));

						selectedSegments.AddRange(
							lastGeneralPanel.UVSegments.Where((t, i) => i <= lastIndex));

					}

				}
				else if (firstGeneralPanel != null)
				{
					int firstIndex = firstGeneralPanel.UVSegments.IndexOf(firstSegment);
					selectedSegments.AddRange(
						firstGeneralPanel.UVSegments.Where((t, i) => i >= firstIndex));
				}
				else if (lastGeneralPanel != null)
				{
					int lastIndex = lastGeneralPanel.UVSegments.IndexOf(lastSegment);
					selectedSegments.AddRange(
						lastGeneralPanel.UVSegments.Where((t, i) => i <= lastIndex));
				}
				if (selectedSegments.Count > 1)
				{
					return selectedSegments;
				}
				return selectedSegments.FirstOrDefault();
			}
			else if (isDoubleClick)
			{
				// The same FigureBase requirement applies to the first pick in double-click mode.
				GeneralPanel panel = GetSegment(selectedFigures.First() as FigureBase)?.ParentPanel;

				if (panel != null)
				{
					selectedSegments.AddRange(panel.UVSegments);
					SetSegmentGraphicsObjectAsSelected(drawing, panel.UVSegments.ToList());
					workspace.SelectionContext.AddSelected(panel);
				}
				else
				{
					// Add corresponding StructurePanel to SelectionContext
					var panelTag = selectedFigures.OfType<FigureBase>().FirstOrDefault()?.Tag;

					// Tries, in order, a structural Panel, then a GeneralPanel3DBase surface, then
					// a GeneralPanel for the tag. The first hit flags every figure sharing that
					// Tag and is returned; if none hits, null is returned.
					if (panelTag != null)
					{
						Panel structuralmodelPanel = SelectionHelper.GetObjectsOfTypeInSelection<Panel>(panelTag)?.FirstOrDefault();

						if (structuralmodelPanel != null)
						{
							foreach (var grSegment2d in drawing.Figures.OfType<FigureBase>().Where(f => f.Tag == panelTag))
							{
								grSegment2d.Selected = true;
							}
							workspace.SelectionContext.AddSelected(structuralmodelPanel);
							return structuralmodelPanel;
						}

						var surface = SelectionHelper.GetObjectsOfTypeInSelection<GeneralPanel3DBase>(panelTag)?.FirstOrDefault();
						if (surface != null)
						{
							foreach (var grSegment2d in drawing.Figures.OfType<FigureBase>().Where(f => f.Tag == panelTag))
							{
								grSegment2d.Selected = true;
							}
							workspace.SelectionContext.AddSelected(surface);
							return surface;
						}

						GeneralPanel add = SelectionHelper.GetObjectsOfTypeInSelection<GeneralPanel>(panelTag)?.FirstOrDefault();
						if (add != null)
						{
							foreach (var grSegment2d in drawing.Figures.OfType<FigureBase>().Where(f => f.Tag == panelTag))
							{
								grSegment2d.Selected = true;
							}
							workspace.SelectionContext.AddSelected(add);
							return add;
						}

						return null;
					}
				}

				return panel;
			}
			else
			{
				// A plain click tries results in priority order: a structural Panel, then a
				// surface concept, then resolved UV segments, and finally a GeneralPanel from
				// Polyline or Bezier tags.
				Panel stmPanel = null;
				SurfaceConceptBase geometryPanel3D = null;

				foreach (var iGrUVSegment in selectedFigures.OfType<FigureBase>())
				{
					GetSelectedPanel(iGrUVSegment, ref stmPanel, ref geometryPanel3D, workspace);
				}

				if (stmPanel != null)
				{
					return stmPanel;
				}

				// Flags every drawing figure whose Tag resolves to the same surface concept, not
				// just the picked ones.
				if (geometryPanel3D != null)
				{
					foreach (var drawingFigure in drawing.Figures.OfType<FigureBase>())
					{
						if (SelectionHelper.GetObjectOfTypeInSelection<SurfaceConceptBase>(drawingFigure.Tag) == geometryPanel3D)
						{
							drawingFigure.Selected = true;
						}
					}
					return geometryPanel3D;
				}

				// Only figures whose segment resolves are flagged and counted here.
				foreach (FigureBase fig in selectedFigures.OfType<FigureBase>())
				{
					var uvsegment = GetSegment(fig);
					if (uvsegment != null)
					{
						selectedSegments.Add(uvsegment);
						fig.Selected = true;
					}
				}

				if (selectedSegments.Any())
				{
					foreach (var segment in selectedSegments)
					{
						workspace.SelectionContext.AddSelected(segment);
					}

					if (selectedSegments.Count > 1)
					{
						return selectedSegments;
					}
					// Exactly one segment is returned as the segment itself rather than as a list.
					return selectedSegments[0];
				}

				// Only Polyline and Bezier figures take part; a tagged one is flagged even if no
				// GeneralPanel resolves, and the first panel found is registered and returned.
				GeneralPanel generalPanel = null;
				foreach (var fig in selectedFigures)
				{
					var polyline = fig as Polyline;
					if (polyline?.Tag != null)
					{
						var panel = SelectionHelper.GetObjectsOfTypeInSelection<GeneralPanel>(polyline.Tag)?.FirstOrDefault();
						if (generalPanel == null && panel != null)
						{
							generalPanel = panel;
							workspace.SelectionContext.AddSelected(panel);
						}
						polyline.Selected = true;
					}

					var bezier = fig as Bezier;
					if (bezier?.Tag != null)
					{
						var panel = SelectionHelper.GetObjectsOfTypeInSelection<GeneralPanel>(bezier.Tag)?.FirstOrDefault();
						if (generalPanel == null && panel != null)
						{
							generalPanel = panel;
							workspace.SelectionContext.AddSelected(panel);
						}
						bezier.Selected = true;
					}
				}

				return generalPanel;
			}
		}

		/// <summary>
		/// Updates the caller's running results: the structural Panel is set and registered only
		/// once, while every surface found is registered and overwrites the previous one, so the
		/// last surface wins. The figure is flagged whenever it has a Tag.
		/// </summary>
		private static void GetSelectedPanel(FigureBase figure, ref Panel selectedPanel, ref SurfaceConceptBase selectedGeometryPanel3D, PluginWorkspace workspace)
		{
			// The property pattern fails when ReferenceCurve is null, and == false on a null
			// ReferenceCurveFigure yields null rather than true, so only curves explicitly marked
			// not selectable are skipped.
			if (figure is IGrGraphicsTrackableCurve { ReferenceCurve.IsSelectable: false } ||
				(figure is IGrGraphicsTrackableCurveSegment referenceCurveFigure &&
				 referenceCurveFigure.ReferenceCurveFigure?.ReferenceCurve.IsSelectable == false))
			{
				return;
			}
			if (figure?.Tag != null)
			{
				// Add corresponding StructurePanel to SelectionContext
				var panel = SelectionHelper.GetObjectsOfTypeInSelection<Panel>(figure.Tag)?.FirstOrDefault();

				if (selectedPanel == null && panel != null)
				{
					selectedPanel = panel;
					workspace.SelectionContext.AddSelected(panel);
				}

				var surface = SelectionHelper.GetObjectsOfTypeInSelection<SurfaceConceptBase>(figure.Tag)?.FirstOrDefault();
				if (surface != null)
				{
					selectedGeometryPanel3D = surface;
					workspace.SelectionContext.AddSelected(surface);
				}

				figure.Selected = true;
			}
		}

		/// <summary>
		/// Resolves a figure tagged with a GeneralPanel to a UVSegment. It first matches two
		/// GrUVNode dependencies by node identity, then two GrCurvePoint dependencies by distance,
		/// accepting either direction in both cases.
		/// </summary>
		private static UVSegment GetSegment(FigureBase figure)
		{
			GeneralPanel panel = figure.Tag as GeneralPanel;
			if (panel == null)
			{
				return null;
			}

			UVNode node1 = null;
			UVNode node2 = null;
			CurvePoint cp1 = null;
			CurvePoint cp2 = null;

			// First try with nodes
			var nodes = figure.Dependencies.OfType<GrUVNode>().ToList();
			// Exactly two node dependencies are required; any other count falls through to the
			// curve point check.
			if (nodes.Count == 2)
			{
				node1 = nodes[0].Node;
				node2 = nodes[1].Node;
			}

			if (node1 != null && node2 != null)
			{
				// The search runs in node1's parent panel; if the nodes are found but no segment
				// links them, null is returned without trying the curve points.
				return node1.ParentPanel.UVSegments.FirstOrDefault(s => (s.StartNode.Value == node1 && s.EndNode.Value == node2)
																	 || (s.StartNode.Value == node2 && s.EndNode.Value == node1));
			}

			// Else with directly the curve points
			var haultOrints = figure.Dependencies.OfType<GrCurvePoint>().ToList();
			if (haultOrints.Count == 2)
			{
				// A dependency whose CurvePoint is not a CurvePoint leaves that slot null, and the
				// method then returns null.
				cp1 = haultOrints[0].CurvePoint as CurvePoint;
				cp2 = haultOrints[1].CurvePoint as CurvePoint;
			}

			if (cp1 != null && cp2 != null)
			{
				// Squared distances are compared with Tolerance.SnapSquared, so an endpoint at
				// distance d matches when d*d is below that value, and no square root is taken.
				return panel.UVSegments.FirstOrDefault(s => ((s.StartNode.Value.CurvePoint.DistanceToSquared(cp1) < Tolerance.SnapSquared && s.EndNode.Value.CurvePoint.DistanceToSquared(cp2) < Tolerance.SnapSquared)
															|| (s.StartNode.Value.CurvePoint.DistanceToSquared(cp2) < Tolerance.SnapSquared && s.EndNode.Value.CurvePoint.DistanceToSquared(cp1) < Tolerance.SnapSquared)));
			}
			return null;
		}

		/// <summary>
		/// viewMode decides which figure type SelectTrvSurfaces sweeps. Shift ranges run over
		/// positions in selectedFigures, not over a model collection, so only picked figures can
		/// fall in the range.
		/// </summary>
		internal static List<SurfaceConceptBase> SelectGrTrvSurface(PluginWorkspace workspace, Drawing drawing, List<IFigure> selectedFigures, bool isShiftKey, bool isDoubleClick, PanelViewModeEnum viewMode)
		{
			List<SurfaceConceptBase> surfaces = new();

			if (isShiftKey)
			{
				GrTrvSurface firstPlateProfile = selectedFigures.First() as GrTrvSurface;
				GrTrvSurface lastPlateProfile = selectedFigures.Last() as GrTrvSurface;

				SurfaceConceptBase firstSurface = firstPlateProfile?.TrvSurface.ParentSurface;
				SurfaceConceptBase lastSurface = lastPlateProfile?.TrvSurface.ParentSurface;
				// When both ends are GrTrvSurface, firstFigureIndex is 0 and lastFigureIndex is
				// the first position of the last figure, so the same-surface branch covers all
				// picks up to it.
				int firstFigureIndex = selectedFigures.IndexOf(firstPlateProfile);
				int lastFigureIndex = selectedFigures.IndexOf(lastPlateProfile);

				List<IFigure> figures = new();

				if (firstSurface != null && lastSurface != null)
				{
					if (firstSurface == lastSurface)
					{
						figures.AddRange(
							selectedFigures.Where((t, i) => i >=
							Math.Min(firstFigureIndex, lastFigureIndex) && i <=
							Math.Max(firstFigureIndex, lastFigureIndex)));
					}
					else
					{
						// For different surfaces both ranges usually cover the whole list; e.g. 3
						// figures with indices 0 and 2 add items 0 to 2 twice. The duplicates are
						// harmless because only Contains checks read surfacesWithMatch.
						figures.AddRange(selectedFigures.Where((t, i) => i >= firstFigureIndex));

						figures.AddRange(selectedFigures.Where((t, i) => i <= lastFigureIndex));
					}
				}
				else if (firstSurface != null)
				{
					figures.AddRange(selectedFigures.Where((t, i) => i >= firstFigureIndex));
				}
				else if (lastSurface != null)
				{
					figures.AddRange(selectedFigures.Where((t, i) => i <= lastFigureIndex));
				}

				List<SurfaceConceptBase> surfacesWithMatch = new();
				foreach (var figure in figures)
				{
					var surface = figure as GrTrvSurface;
					if (surface != null)
					{
						surfacesWithMatch.Add(surface.TrvSurface.ParentSurface);
					}
				}

				SelectTrvSurfaces(workspace, drawing, surfacesWithMatch, surfaces, viewMode);
			}
			else if (isDoubleClick)
			{
				GrTrvSurface firstPlateProfile = selectedFigures.First() as GrTrvSurface;
				SurfaceConceptBase surfaceWithMatch = firstPlateProfile?.TrvSurface.ParentSurface;

				// Double-click selects every drawn figure of the first figure's parent surface for
				// the current view mode.
				SelectTrvSurfaces(workspace, drawing, new List<SurfaceConceptBase>() { surfaceWithMatch }, surfaces, viewMode);
			}
			else
			{
				// selectedSurface carries over from earlier figures, but the Contains check stops
				// it from being added twice.
				SurfaceConceptBase selectedSurface = null;

				foreach (var figure in selectedFigures)
				{
					var fig = figure as GrTrvSurface;

					if (fig != null)
					{
						// Plain mode adds the surface returned for the figure's parent surface and
						// Face, not the parent surface itself.
						selectedSurface = SurfaceConceptBase.GetSubSurfaceOfFace4SurfaceConceptBase(fig.TrvSurface.ParentSurface, fig.TrvSurface.Face);
					}

					// Update for only one surface drawing
					if (selectedSurface != null && !surfaces.Contains(selectedSurface))
					{
						// For a scantlings figure with more than one sibling, the parent surface
						// of the first picked figure, not the current one, is selected with all
						// its drawn figures.
						if (figure is GrTrvSurfaceScantlings grTrvSurfaceScantlings && grTrvSurfaceScantlings.GetSiblings().ToList().Count > 1)
						{
							var firstPlateProfile = selectedFigures.First() as GrTrvSurface;
							SurfaceConceptBase surfaceWithMatch = firstPlateProfile?.TrvSurface.ParentSurface;

							SelectTrvSurfaces(workspace, drawing, new List<SurfaceConceptBase>() { surfaceWithMatch }, surfaces, viewMode);
						}
						else
						{
							surfaces.Add(selectedSurface);
							workspace.SelectionContext.AddSelected(selectedSurface);
						}
					}
				}
			}

			return surfaces;
		}

		/// <summary>
		/// Only the Geometry and Scantlings modes flag anything; any other mode value leaves the
		/// drawing and the lists unchanged. Surfaces are registered once per matching figure, while
		/// the output list keeps each surface once.
		/// </summary>
		private static void SelectTrvSurfaces(PluginWorkspace workspace, Drawing drawing, List<SurfaceConceptBase> selectedParentSurfaceList, List<SurfaceConceptBase> selectedSurfaceList, PanelViewModeEnum viewcase)
		{
			if (viewcase == PanelViewModeEnum.Geometry)
			{
				foreach (GrTrvSurfaceGeometry grGeometryPanel3D in drawing.Figures.OfType<GrTrvSurfaceGeometry>())
				{
					if (selectedParentSurfaceList.Contains(grGeometryPanel3D.TrvSurface.ParentSurface))
					{
						grGeometryPanel3D.Selected = true;
						workspace.SelectionContext.AddSelected(grGeometryPanel3D.TrvSurface.ParentSurface);
						if (!selectedSurfaceList.Contains(grGeometryPanel3D.TrvSurface.ParentSurface))
						{
							selectedSurfaceList.Add(grGeometryPanel3D.TrvSurface.ParentSurface);
						}
					}
				}
			}
			else if (viewcase == PanelViewModeEnum.Scantlings)
			{
				foreach (GrTrvSurfaceScantlings grTrvSurfaceScantlings in drawing.Figures.OfType<GrTrvSurfaceScantlings>())
				{
					if (selectedParentSurfaceList.Contains(grTrvSurfaceScantlings.TrvSurface.ParentSurface))
					{
						grTrvSurfaceScantlings.Selected = true;
						workspace.SelectionContext.AddSelected(grTrvSurfaceScantlings.TrvSurface.ParentSurface);
						if (!selectedSurfaceList.Contains(grTrvSurfaceScantlings.TrvSurface.ParentSurface))
						{
							selectedSurfaceList.Add(grTrvSurfaceScantlings.TrvSurface.ParentSurface);
						}
					}
				}
			}
		}
	}
}
