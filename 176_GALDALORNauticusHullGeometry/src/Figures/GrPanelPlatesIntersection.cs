/*
 * Builds and maintains the 2D figures for one panel's intersection view: plate profiles,
 * transverse plates and surfaces, stiffeners and their spans and connections, seams, cut-outs, EPP
 * intersections and span results. Initialize runs a fixed sequence of Create steps once; each step
 * reads a collection of _panelIntersection, builds graphic objects, keeps them in a per-kind
 * private list, links them back through Model2DGrafic and usually adds them to the drawing through
 * Actions. Update later reconciles the same kinds: it collects matching figures from
 * drawing.Figures, creates the missing ones, updates stale ones, removes those whose model object
 * is gone, and reports whether anything changed. GetScantlingsFigures returns the concatenation of
 * all the lists. A static set of connection concepts, shared by every instance, keeps one
 * connection from being drawn twice during a create pass.
 */
using GALDALOR.Commons.Plugin.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

using DynamicGeometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
	public class GrPanelPlatesIntersection : FigureBaseNH, IModel2D
	{
		/// <summary>
		/// Solid style for transverse stiffeners. It is static and shared, and it is passed
		/// together with the dashed and floor styles to GrTrvStiffener, GrTrvStiffenerSpan and
		/// GrTrvStiffenerSpanPlateIntersection, which choose among the three themselves.
		/// </summary>
		private static readonly LineStyle _trvStiffStyle = new LineStyle() { Name = "TrvStiffenerStyle", Color = Colors.Blue, StrokeWidth = 1 };
		/// <summary>
		/// Same colour and width as the solid style, but the WPF dash array alternates a dash and a
		/// gap, measured in stroke widths.
		/// </summary>
		private static readonly LineStyle _trvStiffStyleDash = new LineStyle() { Name = "TrvStiffenerDashStyle", Color = Colors.Blue, StrokeWidth = 1, StrokeDashArray = new System.Windows.Media.DoubleCollection() { 5, 2 } };
		/// <summary>
		/// Third style handed to the transverse stiffener figures next to the two blue ones.
		/// </summary>
		private static readonly LineStyle _floorStyle = new LineStyle() { Name = "FloorStyle", Color = System.Windows.Media.Color.FromRgb(111, 197, 111), StrokeWidth = 1 };

		/// <summary>
		/// Source of every model collection that the Create and Update steps read. Most Update
		/// methods first test whether its Model2DGrafic is a GrPanelPlatesIntersection and return
		/// false when it is not.
		/// </summary>
		private readonly PanelIntersection _panelIntersection;

		/// <summary>
		/// Snapshot of the panel taken after geometry was last built. While it is null,
		/// IsGeometryInSyncWithModel reports false, so UpdatePanelGeometry rebuilds the read-only
		/// curves.
		/// </summary>
		PanelModelProperties _panelProperties;

		/// <summary>
		/// Because the field is static, all instances share one list. It is cleared at the start of
		/// CreateTrvPlateStiffeners and again in DeleteCreateTrvPlateStiffenerSpans, so a clear
		/// from any instance also drops concepts recorded by other instances.
		/// </summary>
		static readonly List<StiffenerConnectionConcept> _existingStiffenerConnectionConcepts = new List<StiffenerConnectionConcept>();

		/// <summary>
		/// Only stores the inputs, including the inherited drawing field that every later step adds
		/// to, and allocates empty lists; nothing is drawn until Initialize is called.
		/// </summary>
		public GrPanelPlatesIntersection(Panel panel, Drawing drawing, PanelIntersection panelIntersection)
		{
			Panel = panel;
			this.drawing = drawing;
			_panelIntersection = panelIntersection;

			PlatesProfileList = new List<GrPlateProfile>();

			TrvPlatesList = new List<GrTrvPlate>();

			TrvSurfaceList = new List<GrTrvSurface>();
			TrvPlateStiffenersList = new List<GrTrvPlateStiffener>();
			TrvPlateStiffenerSpanList = new List<GrTrvPlateStiffenerSpan>();
			ConnectionList = new List<GrConnection>();

			Stiffener2DsList = new List<GrStiffener2D>();
			TrvStiffener2DList = new List<GrTrvStiffener>();
			TrvStiffenerSpanList = new List<GrTrvStiffenerSpan>();

			PlateSeamsPathFigures = new List<IFigure>();
			PlateSeamsList = new List<GrPlateSeam>();

			ReadOnlyIntersectionCurves = new List<IFigure>();

			GeneralStiffenerPathFigures = new List<IFigure>();

			PolygonsList = new List<Polygon>();
			LabelsList = new List<Label>();

			CutoutIntersectionsList = new List<GrCutOut2D>();
			EppPlateIntersectionsList = new List<GrEppPlateIntersection2D>();
			TrvEppPlateIntersectionsList = new List<GrTrvEppPlateIntersection>();
			TrvPlateStiffenerSpanResultList = new List<GrTrvPlateStiffenerSpanPlateIntersection>();
			TrvStiffenerSpanResultList = new List<GrTrvStiffenerSpanPlateIntersection>();
		}

		/// <summary>
		/// The 3D panel that has drawn this 2D view
		/// </summary>
		public Panel Panel { get; }

		/// <summary>
		/// The private lists hold the figures this instance created or took over.
		/// GetScantlingsFigures returns them, while the Update methods search drawing.Figures to
		/// find matches, so code that adds or removes a figure must keep both in step.
		/// </summary>
		private List<GrTrvPlate> TrvPlatesList { get; }
		private List<GrTrvSurface> TrvSurfaceList { get; }


		private List<GrTrvPlateStiffener> TrvPlateStiffenersList { get; }
		private List<GrTrvPlateStiffenerSpan> TrvPlateStiffenerSpanList { get; }
		private List<GrConnection> ConnectionList { get; }

		private List<GrPlateSeam> PlateSeamsList { get; }
		private List<GrPlateProfile> PlatesProfileList { get; }
		private List<GrStiffener2D> Stiffener2DsList { get; }
		private List<GrTrvStiffener> TrvStiffener2DList { get; }
		private List<GrTrvStiffenerSpan> TrvStiffenerSpanList { get; }

		/// <summary>
		/// Emptied at the start of every Update by ClearAllGraphicsElements and refilled by
		/// UpdateCutoutsProfile from the figures still in the drawing.
		/// </summary>
		private List<GrCutOut2D> CutoutIntersectionsList { get; }
		private List<IFigure> PlateSeamsPathFigures { get; }

		/// <summary>
		/// Curves created by CreatePanelGeometry. UpdatePanelGeometry removes and rebuilds them as
		/// a whole, never one curve at a time.
		/// </summary>
		private List<IFigure> ReadOnlyIntersectionCurves { get; }

		private List<IFigure> GeneralStiffenerPathFigures { get; }

		/// <summary>
		/// The EPP and span-result lists are filled only by CreateEpps and
		/// CreateStiffenerSpanResults, which Initialize calls; no Update step rebuilds them.
		/// </summary>
		public List<GrEppPlateIntersection2D> EppPlateIntersectionsList { get; }
		public List<GrTrvEppPlateIntersection> TrvEppPlateIntersectionsList { get; }
		public List<GrTrvPlateStiffenerSpanPlateIntersection> TrvPlateStiffenerSpanResultList { get; }
		public List<GrTrvStiffenerSpanPlateIntersection> TrvStiffenerSpanResultList { get; }


		/// <summary>
		/// Labels and polygons are removed from the drawing and these lists are emptied at the
		/// start of every Update.
		/// </summary>
		private List<Polygon> PolygonsList { get; }
		private List<Label> LabelsList { get; }

		/// <summary>
		/// Method for initial creation (initialize) of panel view from 3D drawing
		/// </summary>
		public void Initialize()
		{
			// Each step appends to its own lists. Items that fail inside a step are logged there
			// and skipped, but an exception that escapes a step skips every step after it.
			try
			{
				// Transverse surfaces come first, then the panel's read-only curves, then the
				// stiffener kinds. CreateTrvPlateStiffeners also builds the transverse plates
				// after clearing the shared connection-concept list.
				CreateTrvSurfaces();
				CreatePanelGeometry();
				CreateTrvStiffeners();
				CreateStiffeners();
				CreateTrvPlateStiffeners();
				CreateGeneralStiffenerPaths();

				CreatePlateSeams();
				CreatePlateSeamsPaths();
				CreatePlatesProfile();
				CreateCutoutsProfile();
				// EPP figures are built without adding them to the drawing. They only reach the
				// public lists, which GetScantlingsFigures exposes.
				CreateEpps();
				CreateStiffenerSpanResults();

				// This snapshot is what IsGeometryInSyncWithModel compares against. It is taken
				// here and again whenever panel geometry is rebuilt.
				_panelProperties = new PanelModelProperties(Panel);
			}
			catch (Exception e)
			{
				// Per-item failures are logged inside each step. This catch only sees a whole step
				// failing, and it leaves _panelProperties null, so the next update rebuilds
				// panel geometry.
				System.Console.WriteLine("Fail to draw intersection. " + e.Message);
			}
		}

		/// <summary>
		/// Method invoked when platepanel should be updated from model when something changes in the 3D drawing
		/// </summary>
		public override void Generate()
		{
			// The boolean returned by Update is dropped here.
			Update();
		}

		/// <summary>
		/// Returns true when any reconciliation step changed, added or removed figures. Labels,
		/// polygons and the cut-out list are cleared before the null check, so they are cleared
		/// even when the method returns false.
		/// </summary>
		public bool Update()
		{
			ClearAllGraphicsElements();
			// A missing panel or structural object stops the update before any figure is matched
			// against the model.
			if (Panel?.StructuralObject == null)
			{
				return false;
			}


			// Each result goes into its own local before the results are OR-ed. Writing the calls
			// directly in one || expression would skip every step after the first that returned
			// true.
			bool platesModified = UpdatePlates();
			bool platePanelModified = UpdatePanelGeometry();
			bool trvStiffeners = UpdateTrvStiffeners();
			bool trvPlateStiffeners = UpdateTrvPlateStiffeners();
			bool trvPlates = UpdateTrvPlates();
			bool trvSurfaces = UpdateTrvSurfaces();
			bool seamsModified = UpdatePlateSeams();
			bool seamsPathModified = UpdatePlateSeamsPath();
			bool generalPathmodified = UpdateGeneralPathStiffeners();
			bool stiffenersModified = UpdateStiffeners();
			bool cutoutsModified = UpdateCutoutsProfile();
			
			return platePanelModified || platesModified || trvPlates || seamsModified || seamsPathModified || trvStiffeners || stiffenersModified || trvPlateStiffeners || generalPathmodified || cutoutsModified || trvSurfaces;
		}

		/// <summary>
		/// Builds a new list on each call. The AddRange order fixes the order of the result. The
		/// list also holds figures that were never added to the drawing, such as the EPP figures
		/// from Initialize and the span results.
		/// </summary>
		public IEnumerable<IFigure> GetScantlingsFigures()
		{
			List<IFigure> returnList = new List<IFigure>();

			returnList.AddRange(PlatesProfileList);
			returnList.AddRange(Stiffener2DsList);
			returnList.AddRange(TrvPlatesList);
			returnList.AddRange(TrvSurfaceList);
			returnList.AddRange(TrvPlateStiffenerSpanList);
			returnList.AddRange(TrvStiffenerSpanList);
			returnList.AddRange(ConnectionList);
			returnList.AddRange(PlateSeamsPathFigures);
			returnList.AddRange(PlateSeamsList);
			returnList.AddRange(TrvPlateStiffenersList);
			returnList.AddRange(GeneralStiffenerPathFigures);

			returnList.AddRange(TrvStiffener2DList);


			returnList.AddRange(CutoutIntersectionsList);


			returnList.AddRange(LabelsList);
			returnList.AddRange(PolygonsList);

			returnList.AddRange(EppPlateIntersectionsList);
			returnList.AddRange(TrvEppPlateIntersectionsList);
			returnList.AddRange(TrvPlateStiffenerSpanResultList);
			returnList.AddRange(TrvStiffenerSpanResultList);
			returnList.AddRange(ReadOnlyIntersectionCurves);
			return returnList;
		}

		/// <summary>
		/// Creates a GrStiffener2D for each stiffener intersection, links it back through
		/// Model2DGrafic and adds it to the drawing one at a time. ShowName is set only after the
		/// figure is in the drawing, which matches UpdateStiffeners.
		/// </summary>
		private void CreateStiffeners()
		{
			foreach (Stiffener2DIntersect stiff in _panelIntersection.Stiffeners.OfType<Stiffener2DIntersect>())
			{
				try
				{
					GrStiffener2D grStiff = new GrStiffener2D(stiff, null);
					Stiffener2DsList.Add(grStiff);
					stiff.Model2DGrafic = grStiff;
					Actions.Add(drawing, grStiff);
					grStiff.ShowName = true;
				}
				catch (Exception e)
				{
					// A failing stiffener is logged and the loop continues, so one bad stiffener
					// does not stop the others.
					LogService.Error("2D view: Failed to create Stiffener " + stiff.Stiffener?.IdNo + " on panel " + stiff.Stiffener?.Panel?.Name, e, true, false);
				}
			}
		}

		/// <summary>
		/// Candidates are the GrStiffener2D figures in the drawing that belong to the panel of the
		/// graphic registered on _panelIntersection. A matched candidate leaves the list only when
		/// it was updated. Example: the model has A and B; the drawing has A (current), B (stale)
		/// and C (stiffener deleted). B is updated and dropped, A stays and is left alone in the
		/// second loop, C is removed there, and the result is true.
		/// </summary>
		public bool UpdateStiffeners()
		{
			if (!(_panelIntersection.Model2DGrafic is GrPanelPlatesIntersection grPanel))
			{
				return false;
			}
			bool platesAreModified = false;

			List<IFigure> figuresToRemove = new List<IFigure>();
			List<IFigure> figuresToAdd = new List<IFigure>();

			// Despite the name, this list is all existing figures of the panel, not only those
			// that will be deleted.
			List<GrStiffener2D> grStiffenersToDelete = drawing.Figures.OfType<GrStiffener2D>().Where(gr => gr.BelongsToPanel(grPanel.Panel)).ToList();
			foreach (var modelStiffener in _panelIntersection.Stiffeners.OfType<Stiffener2DIntersect>())
			{
				try
				{
					// Matching uses ModelStiffenerEquals on the model stiffener, not the identity
					// of the intersect object, so a new intersect for the same stiffener reuses
					// the figure.
					GrStiffener2D graphicStiff = grStiffenersToDelete.FirstOrDefault(gr => gr.ModelStiffenerEquals(modelStiffener.Stiffener));

					if (graphicStiff is null)
					{
						GrStiffener2D grStiff = new GrStiffener2D(modelStiffener, null);
						modelStiffener.Model2DGrafic = grStiff;
						Stiffener2DsList.Add(grStiff);
						figuresToAdd.Add(grStiff);
						platesAreModified = true;
					}
					else if (IsConnectedToModel(graphicStiff.Stiffener?.Stiffener))
					{
						bool outOfUpdate = graphicStiff.IsGraphicsModelOutOfDate();
						// Reference comparison of the connected plate between the intersect stored
						// in the figure and the current one. A change of plate forces an update
						// even when the figure reports itself as current.
						bool hasNewConnectingObject = graphicStiff.Stiffener?.ConnectedPlate != modelStiffener.ConnectedPlate;


						if (outOfUpdate || hasNewConnectingObject)
						{
							graphicStiff.Update(modelStiffener);
							grStiffenersToDelete.Remove(graphicStiff);
							platesAreModified = true;
						}
					}
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create Stiffener " + modelStiffener.Stiffener?.IdNo + " on panel " + modelStiffener.Stiffener?.Panel?.Name, e, true, false);
				}
			}

			// Candidates that are still left are either disconnected, and then removed from the
			// drawing and the list, or still connected, and then updated without a new intersect
			// when they are out of date.
			foreach (GrStiffener2D graphicStiff in grStiffenersToDelete)
			{
				if (!IsConnectedToModel(graphicStiff.Stiffener?.Stiffener))
				{
					graphicStiff.AddToFigureList(figuresToRemove);
					Stiffener2DsList.Remove(graphicStiff);
					platesAreModified = true;
				}
				else if (IsConnectedToModel(graphicStiff.Stiffener?.Stiffener) && graphicStiff.IsGraphicsModelOutOfDate())
				{
					graphicStiff.Update(null);
					platesAreModified = true;
				}
			}

			// Removals are applied before additions, each as one batched Actions call.
			if (figuresToRemove.Count > 0)
			{
				Actions.RemoveMany(drawing, figuresToRemove);
			}
			if (figuresToAdd.Count > 0)
			{
				Actions.AddMany(drawing, figuresToAdd);
				foreach (GrStiffener2D gf in figuresToAdd.OfType<GrStiffener2D>())
				{
					gf.ShowName = true;
				}
			}
			return platesAreModified;
		}

		/// <summary>
		/// A null object yields false through the null-conditional, so a figure without a model
		/// object counts as disconnected.
		/// </summary>
		private static bool IsConnectedToModel(ScantlingsObjectBase scantlingsObject)
		{
			if (scantlingsObject?.GetAncestor<StructuralObject>(false) != null)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Works like UpdateStiffeners, but liveness means having a Panel ancestor. A new
		/// stiffener's spans are added to the drawing immediately inside CreateTrvStiffener, while
		/// the stiffener figure itself waits in figuresToAdd.
		/// </summary>
		private bool UpdateTrvStiffeners()
		{
			if (_panelIntersection.Model2DGrafic is not GrPanelPlatesIntersection grPanel)
			{
				return false;
			}

			bool platesAreModified = false;

			List<IFigure> figuresToRemove = new List<IFigure>();
			List<IFigure> figuresToAdd = new List<IFigure>();

			//Finn de som skal deleteds
			List<GrTrvStiffener> TrvStiffenersToDelete = drawing.Figures.OfType<GrTrvStiffener>().Where(gr => gr.BelongsToPanel(grPanel.Panel)).ToList();
			foreach (TrvStiffener2DIntersect modelStiffener in _panelIntersection.TrvStiffeners.OfType<TrvStiffener2DIntersect>())
			{
				try
				{
					// As with longitudinal stiffeners, matching goes through ModelStiffenerEquals
					// on the model stiffener.
					GrTrvStiffener graphicStiff = TrvStiffenersToDelete.FirstOrDefault(gr => gr.ModelStiffenerEquals(modelStiffener.Stiffener));
					if (graphicStiff is null)
					{
						//Hvis null regn som nye
						var newFigures = CreateTrvStiffener(modelStiffener);
						figuresToAdd.AddRange(newFigures);
						platesAreModified = true;
					}
					else if (graphicStiff.Stiffener?.Stiffener?.GetAncestor<Panel>(false) != null && graphicStiff.IsGraphicsModelOutOfDate())
					{
						//Hvis out of date, Update!
						graphicStiff.Update(modelStiffener);
						// Spans are rebuilt after the stiffener figure is updated, so the new
						// spans read the updated intersect.
						DeleteCreateTrvStiffenerSpans(graphicStiff.Stiffener);

						TrvStiffenersToDelete.Remove(graphicStiff);
						platesAreModified = true;
					}

				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create Stiffener " + modelStiffener.Stiffener?.IdNo + " on panel " + modelStiffener.Stiffener?.Panel?.Name, e, true, false);
				}
			}
			//slette trvstiffenersToDelete

			foreach (GrTrvStiffener existingGrStiff in TrvStiffenersToDelete)
			{
				// A leftover is removed when it has no Panel ancestor, or when its parent panel is
				// no longer listed in the Panels of that panel's own structural object.
				if (existingGrStiff.Stiffener?.Stiffener?.GetAncestor<Panel>(false) == null || !existingGrStiff.Stiffener.Stiffener.ParentGroup.ParentPanel.StructuralObject.Panels.Contains(existingGrStiff.Stiffener.Stiffener.ParentGroup.ParentPanel))
				{
					existingGrStiff.AddToFigureList(figuresToRemove);
					TrvStiffener2DList.Remove(existingGrStiff);
					// Spans are found by reference to the same intersect object the stiffener
					// figure holds, whereas DeleteCreateTrvStiffenerSpans matches on the
					// underlying model stiffener.
					List<GrTrvStiffenerSpan> grSpans = drawing.Figures.OfType<GrTrvStiffenerSpan>().Where(x => x.Stiffener == existingGrStiff.Stiffener).ToList();

					foreach (GrTrvStiffenerSpan span in grSpans)
					{
						span.AddToFigureList(figuresToRemove);
						TrvStiffenerSpanList.Remove(span);
					}
					platesAreModified = true;
				}
				else
				{
					if (existingGrStiff.Stiffener?.Stiffener?.GetAncestor<Panel>(false) != null && existingGrStiff.IsGraphicsModelOutOfDate())
					{
						existingGrStiff.Update(null);
						platesAreModified = true;
					}

				}

			}

			if (figuresToRemove.Count > 0)
			{
				Actions.RemoveMany(drawing, figuresToRemove);
			}
			if (figuresToAdd.Count > 0)
			{
				Actions.AddMany(drawing, figuresToAdd);
			}
			return platesAreModified;
		}

		/// <summary>
		/// Drops the span figures of the model stiffener and creates them again from the
		/// intersect's current spans. Labels are removed first, then the spans leave
		/// drawing.Figures directly rather than through Actions and are taken out of the local
		/// lists. The new spans are then added through Actions.Add.
		/// </summary>
		private void DeleteCreateTrvStiffenerSpans(TrvStiffener2DIntersect stiffener)
		{
			List<GrTrvStiffenerSpan> grSpans = drawing.Figures.OfType<GrTrvStiffenerSpan>().Where(x => x.Stiffener.Stiffener == stiffener.Stiffener).ToList();
			foreach (var gr in grSpans)
			{
				gr.RemoveLabel();
			}
			drawing.Figures.Remove(grSpans);
			RemoveStiffenerFromLocalLists(grSpans);
			CreateTrvStiffenerSpans(stiffener);
		}

		/// <summary>
		/// Same reconciliation pattern for transverse plate stiffeners. Candidates are selected by
		/// the model stiffener's Panel and matched by model stiffener reference. An update rebuilds
		/// both the spans and the connections of that stiffener.
		/// </summary>
		private bool UpdateTrvPlateStiffeners()
		{
			if (_panelIntersection.Model2DGrafic is not GrPanelPlatesIntersection grPanel)
			{
				return false;
			}

			bool platesAreModified = false;

			List<IFigure> figuresToRemove = new List<IFigure>();
			List<IFigure> figuresToAdd = new List<IFigure>();

			// Find all trv plate stiffeners that exists in 2D view;  the ones to be deleted.
			List<GrTrvPlateStiffener> grTrvPlateStiffenersToDelete = drawing.Figures.OfType<GrTrvPlateStiffener>().Where(gr => gr.TrvPlateStiffener.Stiffener.Panel == grPanel.Panel).ToList();

			// Loop through Trv plate stiffeners model objects. 
			// For each model object, find existing figure  to delete, and create new ones.
			foreach (TrvPlateStiffener2DIntersect modelStiffener in _panelIntersection.TrvPlatesStiffeners.OfType<TrvPlateStiffener2DIntersect>())
			{
				try
				{
					// Find existing item, or create new one based on model
					GrTrvPlateStiffener graphicStiff = grTrvPlateStiffenersToDelete.FirstOrDefault(gr => gr.TrvPlateStiffener.Stiffener == modelStiffener.Stiffener);
					if (graphicStiff is null)
					{
						// CreateTrvPlateStiffener has already added the spans and connections to
						// the drawing; only the stiffener figure is returned for the batched add.
						var newFigures = CreateTrvPlateStiffener(modelStiffener);
						figuresToAdd.AddRange(newFigures);
						platesAreModified = true;
					}
					else if (graphicStiff.TrvPlateStiffener?.Stiffener?.GetAncestor<Panel>(false) != null && graphicStiff.IsGraphicsModelOutOfDate())
					{
						graphicStiff.Update(modelStiffener);
						DeleteCreateTrvPlateStiffenerSpans(graphicStiff.TrvPlateStiffener);
						grTrvPlateStiffenersToDelete.Remove(graphicStiff);
						platesAreModified = true;
					}

				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create Stiffener " + modelStiffener.Stiffener?.IdNo + " on panel " + modelStiffener.Stiffener?.Panel?.Name, e, true, false);
				}
			}
			foreach (GrTrvPlateStiffener existingGrStiff in grTrvPlateStiffenersToDelete)
			{
				// Removing a dead plate stiffener also removes every span and every GrConnection
				// that refers to the same model stiffener.
				if (existingGrStiff.TrvPlateStiffener?.Stiffener?.GetAncestor<Panel>(false) == null || !existingGrStiff.TrvPlateStiffener.Stiffener.ParentGroup.ParentPanel.StructuralObject.Panels.Contains(existingGrStiff.TrvPlateStiffener.Stiffener.ParentGroup.ParentPanel))
				{
					existingGrStiff.AddToFigureList(figuresToRemove);
					TrvPlateStiffenersList.Remove(existingGrStiff);
					List<GrTrvPlateStiffenerSpan> grSpans = drawing.Figures.OfType<GrTrvPlateStiffenerSpan>().Where(x => x.TrvPlateStiffener.Stiffener == existingGrStiff.TrvPlateStiffener.Stiffener).ToList();

					foreach (GrTrvPlateStiffenerSpan span in grSpans)
					{
						span.AddToFigureList(figuresToRemove);
						TrvPlateStiffenerSpanList.Remove(span);
					}
					List<GrConnection> connections = drawing.Figures.OfType<GrConnection>().Where(x => x.Stiffener == existingGrStiff.TrvPlateStiffener.Stiffener).ToList();
					foreach (var connection in connections)
					{
						connection.AddToFigureList(figuresToRemove);
						ConnectionList.Remove(connection);
					}
					platesAreModified = true;

				}
				else
				{
					if (existingGrStiff.TrvPlateStiffener?.Stiffener?.GetAncestor<Panel>(false) != null && existingGrStiff.IsGraphicsModelOutOfDate())
					{
						existingGrStiff.Update(null);
						platesAreModified = true;
					}

				}

			}
			if (figuresToRemove.Count > 0)
			{
				Actions.RemoveMany(drawing, figuresToRemove);
			}
			if (figuresToAdd.Count > 0)
			{
				Actions.AddMany(drawing, figuresToAdd);
			}
			return platesAreModified;
		}

		#region Add methods

		/// <summary>
		/// Graphic classes are created from intersections (not actual model objects) from the projections.
		/// </summary>
		public List<IFigure> AddPlates(List<Plate2DIntersect> iplates)
		{
			List<IFigure> trueGrPlates = new List<IFigure>();
			foreach (var modelPlate in iplates)
			{
				try
				{
					GrPlateProfile grPlate = new GrPlateProfile(drawing, modelPlate, false);

					PlatesProfileList.Add(grPlate);
					Actions.Add(drawing, grPlate);
					modelPlate.Model2DGrafic = grPlate;
					trueGrPlates.Add(grPlate);
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create plate " + modelPlate.Plate?.Name + " on panel " + modelPlate.Plate?.ParentGroup?.ParentPanel?.Name, e, true, false);
				}
			}
			UpdateStiffeners();
			return trueGrPlates;
		}

		/// <summary>
		/// Graphic classes are created from intersections (not actual model objects) from the projections.
		/// </summary>
		public List<IFigure> AddPlates(List<TrvPlate2DIntersect> iplates)
		{
			List<IFigure> grTrvPlates = new List<IFigure>();
			foreach (var modelPlate in iplates)
			{
				try
				{
					GrTrvPlate grPlate = new GrTrvPlate(drawing, modelPlate, _panelIntersection.Projection2D);

					TrvPlatesList.Add(grPlate);
					Actions.Add(drawing, grPlate);
					modelPlate.Model2DGrafic = grPlate;
					grTrvPlates.Add(grPlate);
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create trv. plate " + modelPlate.Plate?.Name + " on panel " + modelPlate.Plate?.ParentGroup?.ParentPanel?.Name, e, true, false);
				}
			}

			UpdateStiffeners();
			return grTrvPlates;
		}

		/// <summary>
		/// Graphic classes are created from intersections (not actual model objects) from the projections.
		/// </summary>
		public List<IFigure> AddStiffeners(List<Stiffener2DIntersect> istiffs)
		{

			List<IFigure> resultFigures = new List<IFigure>();
			foreach (var modelStiffener in istiffs)
			{
				try
				{
					GrStiffener2D graphicStiff = new GrStiffener2D(modelStiffener, null);
					modelStiffener.Model2DGrafic = graphicStiff;
					Stiffener2DsList.Add(graphicStiff);

					resultFigures.Add(graphicStiff);
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create Stiffener " + modelStiffener.Stiffener?.IdNo + " on panel " + modelStiffener.Stiffener?.Panel?.Name, e, true, false);
				}
			}

			if (resultFigures.Count > 0)
			{
				Actions.AddMany(drawing, resultFigures);
				foreach (GrStiffener2D gf in resultFigures.OfType<GrStiffener2D>())
				{
					gf.ShowName = true;
				}
			}
			return resultFigures;
		}

		/// <summary>
		/// Takes each figure out of the list that matches its runtime type, testing the types in
		/// the order written. Figures of other types, such as plates, seams or connections, are
		/// ignored.
		/// </summary>
		public void RemoveStiffenerFromLocalLists(IEnumerable<IFigure> figures)
		{
			foreach (IFigure figure in figures)
			{
				if (figure is GrStiffener2D grStiffener)
				{
					Stiffener2DsList.Remove(grStiffener);
				}
				else if (figure is GrTrvStiffener grTrvStiffener)
				{
					TrvStiffener2DList.Remove(grTrvStiffener);
				}
				else if (figure is GrTrvStiffenerSpan grTrvStiffenerSpan)
				{
					TrvStiffenerSpanList.Remove(grTrvStiffenerSpan);
				}
				else if (figure is GrTrvPlateStiffener grTrvPlateStiffener)
				{
					TrvPlateStiffenersList.Remove(grTrvPlateStiffener);
				}
				else if (figure is GrTrvPlateStiffenerSpan grTrvPlateStiffenerSpan)
				{
					TrvPlateStiffenerSpanList.Remove(grTrvPlateStiffenerSpan);
				}
				else if (figure is GrTrvStiffenerSpanPlateIntersection grTrvSpanIsct)
				{
					TrvStiffenerSpanResultList.Remove(grTrvSpanIsct);
				}
				else if (figure is GrUVNode generalUVNode)
				{
					GeneralStiffenerPathFigures.Remove(generalUVNode);
				}
			}
		}

		/// <summary>
		/// The back-link is set before the figure goes into the list and the drawing; a figure
		/// whose constructor throws is logged and not returned.
		/// </summary>
		public List<IFigure> AddCutOuts(List<CutOut2DIntersect> cutouts)
		{
			List<IFigure> grCutOuts = new List<IFigure>();
			foreach (var cutout in cutouts)
			{

				try
				{
					// Create all geometry related to cut-out
					GrCutOut2D grCutOut = new GrCutOut2D(drawing, cutout);

					// Save cut-out geometry where needed
					cutout.Model2DGrafic = grCutOut;
					CutoutIntersectionsList.Add(grCutOut);

					// Add to drawing
					Actions.Add(drawing, grCutOut);
					grCutOuts.Add(grCutOut);
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create cutout " + cutout.CutOut?.Name + " on panel " + cutout.CutOut?.Parent?.Name, e, true, false);
				}
			}
			return grCutOuts;
		}

		/// <summary>
		/// Graphic classes are created from intersections (not actual model objects) from the projections.
		/// </summary>
		public List<IFigure> AddTrvStiffeners(List<TrvStiffener2DIntersect> istiffs)
		{
			List<IFigure> resultFigures = new List<IFigure>();
			foreach (var modelStiffener in istiffs)
			{
				try
				{
					// Create all geometry related to model stiffener
					var stiffenerGeometries = CreateTrvStiffener(modelStiffener);

					// Add all figures
					Actions.AddMany(drawing, stiffenerGeometries);
					resultFigures.AddRange(stiffenerGeometries);
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create Stiffener " + modelStiffener.Stiffener?.IdNo + " on panel " + modelStiffener.Stiffener?.Panel?.Name, e, true, false);
				}
			}
			return resultFigures;
		}
		#endregion Add methods

		#region Create methods
		private void CreateTrvStiffeners()
		{
			foreach (var trvStiff in _panelIntersection.TrvStiffeners.OfType<TrvStiffener2DIntersect>())
			{
				try
				{
					var stiffenerGeometries = CreateTrvStiffener(trvStiff);
					Actions.AddMany(drawing, stiffenerGeometries);
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create Stiffener " + trvStiff.Stiffener?.IdNo + " on panel " + trvStiff.Stiffener?.Panel?.Name, e, true, false);
				}
			}
		}

		/// <summary>
		/// Only the first profile that is built without throwing gets the first-plate flag.
		/// Example: if the first plate's constructor throws, isFirstPlate is still true and the
		/// second plate receives it.
		/// </summary>
		private void CreatePlatesProfile()
		{
			var isFirstPlate = true;

			foreach (var plate in _panelIntersection.Plates.OfType<Plate2DIntersect>())
			{
				try
				{
					GrPlateProfile grPlate = new GrPlateProfile(drawing, plate, isFirstPlate);

					PlatesProfileList.Add(grPlate);
					Actions.Add(drawing, grPlate);

					isFirstPlate = false;
					plate.Model2DGrafic = grPlate;
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create plate " + plate.Plate?.Name + " on panel " + plate.Plate?.ParentGroup?.ParentPanel?.Name, e, true, false);
				}
			}
		}

		/// <summary>
		/// The shared concept list is emptied before any connection is drawn, so concepts from an
		/// earlier pass do not suppress this pass's connections.
		/// </summary>
		private void CreateTrvPlateStiffeners()
		{
			_existingStiffenerConnectionConcepts.Clear();

			foreach (var stiffener in _panelIntersection.TrvPlatesStiffeners.OfType<TrvPlateStiffener2DIntersect>())
			{
				try
				{
					var stiffenerGeometries = CreateTrvPlateStiffener(stiffener);
					Actions.AddMany(drawing, stiffenerGeometries);
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create trv. plate stiffener " + stiffener.Stiffener?.Name + " on panel " + stiffener.Stiffener?.ParentGroup?.ParentPanel?.Name, e, true, false);
				}
			}

			foreach (var plate in _panelIntersection.TrvPlates.OfType<TrvPlate2DIntersect>())
			{
				try
				{
					GrTrvPlate grPlate = new GrTrvPlate(drawing, plate, _panelIntersection.Projection2D);

					TrvPlatesList.Add(grPlate);
					Actions.Add(drawing, grPlate);
					plate.Model2DGrafic = grPlate;
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create trv. plate " + plate.Plate?.Name + " on panel " + plate.Plate?.ParentGroup?.ParentPanel?.Name, e, true, false);
				}
			}
		}

		/// <summary>
		/// Turns off 3D connection graphics on the stiffener's parent part when there is one, then
		/// builds the stiffener figure, its spans and its connections. The spans and connections go
		/// straight into the drawing; the stiffener figure is returned for the caller to add.
		/// </summary>
		private List<IFigure> CreateTrvPlateStiffener(TrvPlateStiffener2DIntersect stiffener)
		{
			var spp = stiffener.Stiffener.ParentPart;

			if (spp != null)
			{
				spp.ShouldCreateConnections3DGraphics = false;
			}

			var result = new List<IFigure>();
			GrTrvPlateStiffener grTrvPlateStiffener = new GrTrvPlateStiffener(drawing, stiffener, _panelIntersection.Projection2D);
			stiffener.Model2DGrafic = grTrvPlateStiffener;

			TrvPlateStiffenersList.Add(grTrvPlateStiffener);
			CreateTrvPlateStiffenerSpans(stiffener);
			CreateTrvPlateStiffenerConnections(stiffener);
			result.Add(grTrvPlateStiffener);
			return result;
		}

		/// <summary>
		/// Iterates the model stiffener's spans. index++ is evaluated before the constructor runs,
		/// so a failing span still uses a number. Example: with spans s1, s2 and s3, where s2
		/// throws, the figures are numbered 1 and 3.
		/// </summary>
		private void CreateTrvPlateStiffenerSpans(TrvPlateStiffener2DIntersect stiffener)
		{
			if (stiffener?.Stiffener == null)
			{
				return;
			}

			int index = 1;
			foreach (var trvSpan in stiffener.Stiffener.Spans)
			{
				try
				{
					GrTrvPlateStiffenerSpan grTrvPlateStiffenerSpan = new GrTrvPlateStiffenerSpan(drawing, stiffener, trvSpan, index++, _panelIntersection.Projection2D);
					TrvPlateStiffenerSpanList.Add(grTrvPlateStiffenerSpan);
					Actions.Add(drawing, grTrvPlateStiffenerSpan);
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create trv. plate stiffener span" + stiffener.Stiffener?.Name + " on panel " + stiffener.Stiffener?.ParentGroup?.ParentPanel?.Name, e, true, false);
				}
			}
		}

		/// <summary>
		/// Every transverse stiffener figure gets the same three static styles, and its spans are
		/// created and added before the figure itself is returned.
		/// </summary>
		private List<IFigure> CreateTrvStiffener(TrvStiffener2DIntersect stiffener)
		{
			var result = new List<IFigure>();


			GrTrvStiffener grTrvStiffener = new GrTrvStiffener(drawing, stiffener, _trvStiffStyle, _trvStiffStyleDash, _floorStyle);
			stiffener.Model2DGrafic = grTrvStiffener;
			TrvStiffener2DList.Add(grTrvStiffener);
			CreateTrvStiffenerSpans(stiffener);
			result.Add(grTrvStiffener);

			return result;
		}

		/// <summary>
		/// Creates TrvSpans to intersection.
		/// Catches error due spans that cannot be drawn.
		/// </summary>

		private void CreateTrvStiffenerSpans(TrvStiffener2DIntersect stiffener)
		{
			if (stiffener?.Stiffener == null)
			{
				return;
			}

			int index = 1;
			foreach (var trvSpan in stiffener.Spans)
			{
				try
				{
					var grTrvStiffenerSpan = new GrTrvStiffenerSpan(drawing, stiffener, trvSpan, index++, _panelIntersection.Projection2D, _trvStiffStyle, _trvStiffStyleDash, _floorStyle);
					if (grTrvStiffenerSpan.IsValid)
					{
						TrvStiffenerSpanList.Add(grTrvStiffenerSpan);
						Actions.Add(drawing, grTrvStiffenerSpan);
					}
				}
				catch (Exception e)
				{
					// Failures on stiffeners with the FalseStiffener purpose are swallowed without
					// logging.
					if (stiffener.Purpose != StiffenerPurpose.FalseStiffener)
					{
						LogService.Error("2D view: Failed to create trv. stiffener span " + stiffener.Stiffener?.Name + " on panel " + stiffener.Stiffener?.ParentGroup?.ParentPanel?.Name, e, true, false);
					}
				}
			}
		}

		/// <summary>
		/// For each span, the start and end connection concepts each get a GrConnection when the
		/// concept is non-null, not terminated, not yet in the shared list, and
		/// IsSpanKillerAConnection accepts the span's connected object. The shared list makes a
		/// concept that appears on several spans produce one figure. The boolean passed to
		/// GrConnection is true for a start and false for an end.
		/// </summary>
		private void CreateTrvPlateStiffenerConnections(TrvPlateStiffener2DIntersect stiffener)
		{
			if (stiffener?.Stiffener == null)
			{
				return;
			}

			foreach (var trvSpan in stiffener.Stiffener.Spans)
			{
				try
				{
					var startConcept = trvSpan.Start_StiffenerConnection;
					if (startConcept != null && !startConcept.IsTerminated && !_existingStiffenerConnectionConcepts.Contains(startConcept))
					{
						// When the start concept is not a connection, no figure is made for it,
						// and the end concept of that same span is still looked at.
						if (IsSpanKillerAConnection(stiffener.Stiffener, trvSpan.StartConnectedObject))
						{
							var startConnectionOld = new GrConnection(drawing, stiffener, startConcept, _panelIntersection.Projection2D, true);
							ConnectionList.Add(startConnectionOld);
							Actions.Add(drawing, startConnectionOld);
							_existingStiffenerConnectionConcepts.Add(startConcept);
						}
					}

					var endConcept = trvSpan.End_StiffenerConnection;
					// An end concept that fails the checks only skips to the next span. The start
					// concept of this span has already been handled above.
					if (endConcept != null && !_existingStiffenerConnectionConcepts.Contains(endConcept))
					{
						if (endConcept.IsTerminated || !IsSpanKillerAConnection(stiffener.Stiffener, trvSpan.EndConnectedObject))
						{
							continue;
						}
						var endConnectionOld = new GrConnection(drawing, stiffener, endConcept, _panelIntersection.Projection2D, false);
						ConnectionList.Add(endConnectionOld);
						Actions.Add(drawing, endConnectionOld);
						_existingStiffenerConnectionConcepts.Add(endConcept);

					}
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create trv. plate stiffener connection" + stiffener.Stiffener?.Name + " on panel " + stiffener.Stiffener?.ParentGroup?.ParentPanel?.Name, e, true, false);
				}
			}
		}

		/// <summary>
		/// Returns false when either argument is null, or when the connected object is a stiffener
		/// on the same panel. Any other object, including a stiffener on another panel, counts as a
		/// connection.
		/// </summary>
		private static bool IsSpanKillerAConnection(Stiffener stiffener, object spanKiller)
		{
			if (spanKiller == null || stiffener == null)
			{
				return false;
			}

			if (spanKiller is Stiffener stiff && stiff.Panel == stiffener.Panel)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Clearing the shared list lets this stiffener's concepts be drawn again, but it also
		/// forgets the concepts recorded for every other stiffener.
		/// </summary>
		private void DeleteCreateTrvPlateStiffenerSpans(TrvPlateStiffener2DIntersect stiffener)
		{
			// Connections are removed from the drawing and from ConnectionList here.
			var grSpans = drawing.Figures.OfType<GrTrvPlateStiffenerSpan>().Where(x => x.TrvPlateStiffener.Stiffener == stiffener.Stiffener).ToList();
			drawing.Figures.Remove(grSpans);
			RemoveStiffenerFromLocalLists(grSpans);
			var grConnections = drawing.Figures.OfType<GrConnection>().Where(x => x.Stiffener == stiffener.Stiffener).ToList();
			drawing.Figures.Remove(grConnections);
			grConnections.ForEach(c => ConnectionList.Remove(c));
			CreateTrvPlateStiffenerSpans(stiffener);
			_existingStiffenerConnectionConcepts.Clear();
			CreateTrvPlateStiffenerConnections(stiffener);
		}


		/// <summary>
		/// Skips panels that sit under an ICrossSectionPart. Otherwise it draws the reference
		/// curves and the free-edge limit curves through CurveDeserializer and keeps the returned
		/// figures for later removal.
		/// </summary>
		private void CreatePanelGeometry()
		{
			if (_panelIntersection?.Panel == null || _panelIntersection.Panel.GetAncestor<ICrossSectionPart>(false) != null)
			{
				return;
			}

			CurveDeserializer deserializer = new CurveDeserializer();

			var curves = _panelIntersection.GetPanelReferenceCurves();
			curves.AddRange(_panelIntersection.GetPanelFreeEdgeLimitCurves());

			List<IFigure> createdFigures = deserializer.AddNewFiguresToDrawing(drawing, null, curves, null, true);
			ReadOnlyIntersectionCurves.AddRange(createdFigures);
		}

		/// <summary>
		/// Returns true only when the curves were actually rebuilt, which needs a registered
		/// graphic and a snapshot that is missing or no longer equal to the panel.
		/// </summary>
		private bool UpdatePanelGeometry()
		{
			if (_panelIntersection?.Panel == null || _panelIntersection.Panel.GetAncestor<ICrossSectionPart>(false) != null)
			{
				return false;
			}
			// Geometry is rebuilt only when it differs from the latest snapshot,
			// or when there is no snapshot.
			if (!(_panelIntersection.Model2DGrafic is GrPanelPlatesIntersection) || IsGeometryInSyncWithModel())
			{
				return false;
			}

			// The old curves leave the drawing and the local list before the curves are rebuilt.
			if (ReadOnlyIntersectionCurves.Count > 0)
			{
				Actions.RemoveMany(drawing, ReadOnlyIntersectionCurves.ToList());
			}
			// Clearing after the removal keeps the list from holding figures that are already gone
			// once CreatePanelGeometry appends the new ones.
			ReadOnlyIntersectionCurves.Clear();
			CreatePanelGeometry();
			// The new snapshot makes the next update skip the rebuild unless the panel changes
			// again.
			_panelProperties = new PanelModelProperties(Panel);
			return true;
		}

		/// <summary>
		/// Equality is decided by PanelModelProperties.Equals between the stored snapshot and a
		/// fresh one built from the current panel.
		/// </summary>
		private bool IsGeometryInSyncWithModel()
		{
			if (_panelProperties == null)
			{
				return false;
			}
			return _panelProperties.Equals(new PanelModelProperties(this.Panel));
		}

		/// <summary>
		/// Only seams whose Path is a GeneralUVPath contribute. Each becomes a copied list of its
		/// panel's UV nodes, passed as node lists rather than as curves.
		/// </summary>
		private void CreatePlateSeamsPaths()
		{
			CurveDeserializer deserializer = new CurveDeserializer();
			var curves = _panelIntersection.TrvPlateSeams.OfType<TrvPlateSeam2DIntersect>()
				.Select(s => s.Seam.Path).OfType<GeneralUVPath>().Select(p => p.GeneralPanel.UVNodes.ToList()).ToList();

			List<IFigure> createdFigures = deserializer.AddNewFiguresToDrawing(drawing, curves, null, null, false);
			PlateSeamsPathFigures.AddRange(createdFigures);
		}

		private void CreatePlateSeams()
		{
			foreach (var s in _panelIntersection.TrvPlateSeams.OfType<TrvPlateSeam2DIntersect>())
			{
				try
				{
					var figures = CreatePlateSeam(s);
					Actions.AddMany(drawing, figures);
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create trv. plate stiffener " + s.Seam.Name + " on panel " + s.Seam?.ParentGroup?.ParentPanel?.Name, e, true, false);
				}
			}
		}

		/// <summary>
		/// Turns off 3D connection graphics on the seam's parent part when present, then creates
		/// one GrPlateSeam. The figure is returned for the caller to add to the drawing.
		/// </summary>
		private List<IFigure> CreatePlateSeam(TrvPlateSeam2DIntersect plateSeamIntersect)
		{
			var spp = plateSeamIntersect.Seam.ParentPart;

			if (spp != null)
			{
				spp.ShouldCreateConnections3DGraphics = false;
			}

			var result = new List<IFigure>();
			GrPlateSeam g = new GrPlateSeam(drawing, plateSeamIntersect);
			plateSeamIntersect.Model2DGraphics = g;
			PlateSeamsList.Add(g);
			result.Add(g);
			return result;
		}

		/// <summary>
		/// Reconciliation of the seam path figures is left to CurveDeserializer.UpdateDrawing,
		/// which receives the existing figures and the current general panels; its result is
		/// returned.
		/// </summary>
		private bool UpdatePlateSeamsPath()
		{
			if (_panelIntersection.Model2DGrafic is not GrPanelPlatesIntersection)
			{
				return false;
			}
			var grSeams = GetGeneralPanelsFromSeams();
			return CurveDeserializer.UpdateDrawing(drawing, PlateSeamsPathFigures, grSeams, false);
		}

		/// <summary>
		/// Candidates also include seam figures whose seam has no Panel. Matched seams are never
		/// taken off the candidate list; live ones are updated in place without setting the
		/// returned flag, and every candidate then goes through the removal check.
		/// </summary>
		private bool UpdatePlateSeams()
		{
			if (!(_panelIntersection.Model2DGrafic is GrPanelPlatesIntersection grPanel))
			{
				return false;
			}

			bool platesAreModified = false;

			List<IFigure> figuresToRemove = new List<IFigure>();
			List<IFigure> figuresToAdd = new List<IFigure>();

			List<GrPlateSeam> grSeamsToDelete = drawing.Figures.OfType<GrPlateSeam>()
				.Where(gr => gr.TrvPlateSeam2DIntersect.Seam.Panel == grPanel.Panel || gr.TrvPlateSeam2DIntersect.Seam.Panel == null).ToList();
			foreach (var trvPlateSeam in _panelIntersection.TrvPlateSeams.OfType<TrvPlateSeam2DIntersect>())
			{
				try
				{
					GrPlateSeam graphicSeam = grSeamsToDelete.FirstOrDefault(gr => gr.TrvPlateSeam2DIntersect.Seam == trvPlateSeam.Seam);

					if (graphicSeam is null)
					{
						List<IFigure> newFigures = CreatePlateSeam(trvPlateSeam);
						figuresToAdd.AddRange(newFigures);
						platesAreModified = true;
					} else if (graphicSeam.TrvPlateSeam2DIntersect.Seam.GetAncestor<Panel>(false) != null)//isAlive
					{
						bool outOfUpdate = graphicSeam.IsGraphicsModelOutOfDate();

						if (outOfUpdate)
						{
							graphicSeam.Update(trvPlateSeam);
						}
					}


				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create Plate Seam " + trvPlateSeam.Seam?.Name + " on panel " + trvPlateSeam.Seam?.Panel?.Name, e, true, false);
				}
			}

			foreach (GrPlateSeam graphicSeam in grSeamsToDelete)
			{

				Panel grParent = graphicSeam.TrvPlateSeam2DIntersect?.Seam?.ParentGroup?.ParentPanel;
				// A seam is removed when it has no Panel ancestor, or when its parent panel is no
				// longer in its structural object's Panels.
				if (graphicSeam.TrvPlateSeam2DIntersect?.Seam?.GetAncestor<Panel>(false) == null || !grParent.StructuralObject.Panels.Contains(grParent))
				{
					graphicSeam.AddToFigureList(figuresToRemove);
					PlateSeamsList.Remove(graphicSeam);
					platesAreModified = true;
				}
			}

			if (figuresToRemove.Count > 0)
			{
				Actions.RemoveMany(drawing, figuresToRemove);
			}
			if (figuresToAdd.Count > 0)
			{
				Actions.AddMany(drawing, figuresToAdd);
			}
			return platesAreModified;
		}

		/// <summary>
		/// Same filter as CreatePlateSeamsPaths, but it returns the GeneralPanel objects that
		/// UpdateDrawing compares against.
		/// </summary>
		private List<GeneralPanel> GetGeneralPanelsFromSeams()
		{
			return _panelIntersection.TrvPlateSeams.OfType<TrvPlateSeam2DIntersect>()
				.Select(s => s.Seam.Path).OfType<GeneralUVPath>()
				.Select(p => p.GeneralPanel).ToList();
		}

		/// <summary>
		/// Works like the seam paths, but the paths come from transverse plate stiffeners; GrUVNode
		/// figures in the result can later be removed through RemoveStiffenerFromLocalLists.
		/// </summary>
		private void CreateGeneralStiffenerPaths()
		{
			CurveDeserializer deserializer = new CurveDeserializer();
			var curves = GetGeneralPanelsFromStiffeners()
				.Select(gp => gp.UVNodes.ToList()).ToList();

			List<IFigure> createdFigures = deserializer.AddNewFiguresToDrawing(drawing, curves, null, null, false);
			GeneralStiffenerPathFigures.AddRange(createdFigures);
		}

		private bool UpdateGeneralPathStiffeners()
		{
			if (_panelIntersection.Model2DGrafic is not GrPanelPlatesIntersection)
			{
				return false;
			}
			var grSeams = GetGeneralPanelsFromStiffeners();
			return CurveDeserializer.UpdateDrawing(drawing, GeneralStiffenerPathFigures, grSeams, false);
		}

		private List<GeneralPanel> GetGeneralPanelsFromStiffeners()
		{
			return _panelIntersection.TrvPlatesStiffeners.OfType<TrvPlateStiffener2DIntersect>()
				.Select(s => s.Stiffener.Path).OfType<GeneralUVPath>()
				.Select(p => p.GeneralPanel).ToList();
		}

		/// <summary>
		/// The first-intersection flag becomes false only once a new profile has been created.
		/// Example: when the first model plate matches a stale profile, it is updated with true; a
		/// second, new plate is then also created with true, and only after that does the flag
		/// become false. Leftover profiles are updated with whatever value remains.
		/// </summary>
		private bool UpdatePlates()
		{
			if (!(_panelIntersection.Model2DGrafic is GrPanelPlatesIntersection grPanel))
			{
				return false;
			}

			List<IFigure> figuresToRemove = new List<IFigure>();
			List<IFigure> figuresToAdd = new List<IFigure>();

			bool platesAreModified = false;
			List<GrPlateProfile> plateProfilesToDelete = drawing.Figures.OfType<GrPlateProfile>().Where(gr => gr.BelongsToPanel(grPanel.Panel)).ToList();
			bool isFirstIntersection = true;
			foreach (Plate2DIntersect modelPlate in _panelIntersection.Plates.OfType<Plate2DIntersect>())
			{
				try
				{
					// A match that AreSimilarPlateIntersections accepts is left unchanged and
					// stays in the candidate list, so the second loop still checks that it is
					// connected.
					GrPlateProfile graphicPlate = plateProfilesToDelete.FirstOrDefault(gr => gr.ModelPlateEquals(modelPlate.Plate));

					if (graphicPlate is null)
					{
						GrPlateProfile grPlate = new GrPlateProfile(drawing, modelPlate, isFirstIntersection);

						modelPlate.Model2DGrafic = grPlate;
						PlatesProfileList.Add(grPlate);
						figuresToAdd.Add(grPlate);
						isFirstIntersection = false;
						platesAreModified = true;
					}
					else if (!graphicPlate.AreSimilarPlateIntersections(modelPlate))
					{
						graphicPlate.Update(modelPlate, isFirstIntersection);
						plateProfilesToDelete.Remove(graphicPlate);
						platesAreModified = true;
					}
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create plate " + modelPlate.Plate?.Name + " on panel " + modelPlate.Plate?.ParentGroup?.ParentPanel?.Name, e, true, false);
				}
			}

			foreach (GrPlateProfile graphicPlate in plateProfilesToDelete)
			{
				if (!IsConnectedToModel(graphicPlate.Plate?.Plate))
				{
					graphicPlate.AddToFigureList(figuresToRemove);
					PlatesProfileList.Remove(graphicPlate);
					platesAreModified = true;
				}
				else if (IsConnectedToModel(graphicPlate.Plate?.Plate) && graphicPlate.IsGraphicsModelOutOfDate())
				{
					graphicPlate.Update(null, isFirstIntersection);
					platesAreModified = true;
				}
			}

			if (figuresToRemove.Count > 0)
			{
				Actions.RemoveMany(drawing, figuresToRemove);
			}
			if (figuresToAdd.Count > 0)
			{
				Actions.AddMany(drawing, figuresToAdd);
			}
			return platesAreModified;
		}

		/// <summary>
		/// Candidates are the transverse plate figures whose plate's parent panel is the registered
		/// panel; matching is by plate reference.
		/// </summary>
		private bool UpdateTrvPlates()
		{
			if (!(_panelIntersection.Model2DGrafic is GrPanelPlatesIntersection grPanel))
			{
				return false;
			}

			List<IFigure> figuresToRemove = new List<IFigure>();
			List<IFigure> figuresToAdd = new List<IFigure>();

			bool platesAreModified = false;
			//Finn de som skal deleteds
			List<GrTrvPlate> trvPlateToDelete = drawing.Figures.OfType<GrTrvPlate>().Where(gr => gr.TrvPlate.Plate.ParentGroup.ParentPanel == grPanel.Panel).ToList();
			foreach (TrvPlate2DIntersect modelPlate in _panelIntersection.TrvPlates.OfType<TrvPlate2DIntersect>())
			{
				try
				{
					GrTrvPlate graphicPlate = trvPlateToDelete.FirstOrDefault(gr => gr.TrvPlate.Plate == modelPlate.Plate);
					if (graphicPlate is null)
					{
						GrTrvPlate grPlate = new GrTrvPlate(drawing, modelPlate, _panelIntersection.Projection2D);
						modelPlate.Model2DGrafic = grPlate;
						TrvPlatesList.Add(grPlate);
						figuresToAdd.Add(grPlate);
						platesAreModified = true;
					}
					else if (graphicPlate.IsGraphicsModelOutOfDate(modelPlate))
					{
						graphicPlate.Update(modelPlate);
						trvPlateToDelete.Remove(graphicPlate);
						platesAreModified = true;
					}
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create plate " + modelPlate.Plate?.Name + " on panel " + modelPlate.Plate?.ParentGroup?.ParentPanel?.Name, e, true, false);
				}
			}

			foreach (GrTrvPlate graphicPlate in trvPlateToDelete)
			{
				// Leftovers whose plate has no StructuralObject ancestor are removed. Connected
				// ones are updated without a new intersect when they are stale against their own
				// stored intersect.
				if (!IsConnectedToModel(graphicPlate.TrvPlate?.Plate))
				{
					graphicPlate.AddToFigureList(figuresToRemove);
					TrvPlatesList.Remove(graphicPlate);
					platesAreModified = true;
				}
				else if (IsConnectedToModel(graphicPlate.TrvPlate?.Plate) && graphicPlate.IsGraphicsModelOutOfDate(graphicPlate.TrvPlate))
				{
					graphicPlate.Update(null);
					platesAreModified = true;
				}
			}

			if (figuresToRemove.Count > 0)
			{
				Actions.RemoveMany(drawing, figuresToRemove);
			}
			if (figuresToAdd.Count > 0)
			{
				Actions.AddMany(drawing, figuresToAdd);
			}
			return platesAreModified;
		}
		/// <summary>
		/// Used to get scantlings when exporting
		/// </summary>
		/// <returns></returns>
		public List<TrvSurface2DIntersect> GetTrvSurfaceScantlingList()
		{
			return _panelIntersection.TrvSurfacesScantlings.OfType<TrvSurface2DIntersect>().ToList();
		}
		/// <summary>
		/// Geometry figures are created before scantling figures, and both kinds go into
		/// TrvSurfaceList.
		/// </summary>
		private void CreateTrvSurfaces()
		{
			CreateTrvSurfacesGeometry();
			CreateTrvSurfacesScantling();
		}
		private bool UpdateTrvSurfaces()
		{
			bool platesAreModified = UpdateTrvSurfacesGeometry();
			// The |= operator always runs the scantling update, even when the geometry update
			// already reported a change.
			platesAreModified |= UpdateTrvSurfacesScantling();
			return platesAreModified;
		}

		/// <summary>
		/// Each surface figure is projected with Projection2D, and the back-link is set only after
		/// it has been added to the drawing.
		/// </summary>
		private void CreateTrvSurfacesGeometry()
		{
			var geometryPanels = _panelIntersection.TrvSurfacesGeometry.OfType<TrvSurfaceGeometry2DIntersect>().ToList();
			foreach (var panel in geometryPanels)
			{
				try
				{
					GrTrvSurfaceGeometry grTrvSurfaceGeomerty = new GrTrvSurfaceGeometry(drawing, panel, _panelIntersection.Projection2D);
					TrvSurfaceList.Add(grTrvSurfaceGeomerty);
					Actions.Add(drawing, grTrvSurfaceGeomerty);
					panel.Model2DGrafic = grTrvSurfaceGeomerty;
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create trv. plate stiffener " + panel.Face.Name, e, true, false);
				}
			}
		}

		/// <summary>
		/// Candidates and matches use the surface's ParentSurface, so a new intersect object for
		/// the same surface updates the existing figure instead of replacing it.
		/// </summary>
		private bool UpdateTrvSurfacesGeometry()
		{
			if (!(_panelIntersection.Model2DGrafic is GrPanelPlatesIntersection grPanel))
			{
				return false;
			}

			List<IFigure> figuresToRemove = new List<IFigure>();
			List<IFigure> figuresToAdd = new List<IFigure>();

			bool platesAreModified = false;
			//Finn de som skal deleteds
			List<GrTrvSurfaceGeometry> trvPlateToDelete = drawing.Figures.OfType<GrTrvSurfaceGeometry>().Where(gr => gr.TrvSurface.ParentSurface?.ScantlingsPanel == grPanel.Panel).ToList();
			foreach (var modelSurface in _panelIntersection.TrvSurfacesGeometry.OfType<TrvSurfaceGeometry2DIntersect>())
			{
				try
				{
					GrTrvSurfaceGeometry graphicPlate = trvPlateToDelete.FirstOrDefault(gr => gr.TrvSurface.ParentSurface == modelSurface.ParentSurface);
					if (graphicPlate is null)
					{
						GrTrvSurfaceGeometry grPlate = new GrTrvSurfaceGeometry(drawing, modelSurface, _panelIntersection.Projection2D);
						modelSurface.Model2DGrafic = grPlate;
						TrvSurfaceList.Add(grPlate);
						figuresToAdd.Add(grPlate);
						platesAreModified = true;
					}
					else if (graphicPlate.IsGraphicsModelOutOfDate(modelSurface))
					{
						graphicPlate.Update(modelSurface);
						trvPlateToDelete.Remove(graphicPlate);
						platesAreModified = true;
					}
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create trv surface  " + modelSurface.Face?.Name + " on panel " + modelSurface.ParentSurface.ScantlingsPanel.Name, e, true, false);
				}
			}

			foreach (GrTrvSurfaceGeometry graphicPlate in trvPlateToDelete)
			{
				// A leftover is removed when its ScantlingsPanel is not a Panel or is no longer in
				// that panel's structural object's Panels; otherwise it is updated without a new
				// intersect when stale.
				if (!(graphicPlate.TrvSurface?.ParentSurface?.ScantlingsPanel is Panel panel) || !panel.StructuralObject.Panels.Contains(graphicPlate.TrvSurface.ParentSurface.ScantlingsPanel))
				{
					graphicPlate.AddToFigureList(figuresToRemove);
					TrvSurfaceList.Remove(graphicPlate);
					platesAreModified = true;
				}
				else if (graphicPlate.IsGraphicsModelOutOfDate(graphicPlate.TrvSurface))
				{
					graphicPlate.Update(null);
					platesAreModified = true;
				}
			}

			if (figuresToRemove.Count > 0)
			{
				Actions.RemoveMany(drawing, figuresToRemove);
			}
			if (figuresToAdd.Count > 0)
			{
				Actions.AddMany(drawing, figuresToAdd);
			}
			return platesAreModified;
		}

		/// <summary>
		/// Mirrors the geometry pass for scantling intersections and adds its figures to the same
		/// TrvSurfaceList.
		/// </summary>
		private void CreateTrvSurfacesScantling()
		{
			var scantlingPanels = _panelIntersection.TrvSurfacesScantlings.OfType<TrvSurfaceScantling2DIntersect>().ToList();
			foreach (var panel in scantlingPanels)
			{
				try
				{
					GrTrvSurfaceScantlings grTrvSurfaceScantlings = new GrTrvSurfaceScantlings(drawing, panel, _panelIntersection.Projection2D);
					TrvSurfaceList.Add(grTrvSurfaceScantlings);
					Actions.Add(drawing, grTrvSurfaceScantlings);
					panel.Model2DGrafic = grTrvSurfaceScantlings;
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create trv. plate stiffener " + panel.Face.Name, e, true, false);
				}
			}
		}

		
		/// <summary>
		/// Each matched figure leaves the candidate list and sets the returned flag even when
		/// nothing was stale, so with at least one surface present the method returns true. Every
		/// candidate still left afterwards is removed without a further check.
		/// </summary>
		private bool UpdateTrvSurfacesScantling()
		{
			if (_panelIntersection.Model2DGrafic is not GrPanelPlatesIntersection grPanel)
			{
				return false;
			}

			List<IFigure> figuresToRemove = new List<IFigure>();
			List<IFigure> figuresToAdd = new List<IFigure>();

			bool platesAreModified = false;

			// Find existing intersections to collect from previous update.
			List<GrTrvSurfaceScantlings> trvPlateToDelete = drawing.Figures.OfType<GrTrvSurfaceScantlings>()
				.Where(gr => gr.TrvSurface.ParentSurface?.ScantlingsPanel == grPanel.Panel).ToList();

			// Try to collect all new scantlings
			foreach (var modelSurface in _panelIntersection.TrvSurfacesScantlings.OfType<TrvSurfaceScantling2DIntersect>())
			{
				try
				{
					// Matching compares the figure's TrvSurface with the intersect object itself,
					// not with its ParentSurface as the geometry pass does.
					GrTrvSurfaceScantlings graphicPlate = trvPlateToDelete.FirstOrDefault(gr => gr.TrvSurface == modelSurface);
					if (graphicPlate is null)
					{
						// Create new collects
						GrTrvSurfaceScantlings grPlate = new GrTrvSurfaceScantlings(drawing, modelSurface, _panelIntersection.Projection2D);
						modelSurface.Model2DGrafic = grPlate;
						TrvSurfaceList.Add(grPlate);
						figuresToAdd.Add(grPlate);
						platesAreModified = true;
					}
					else
					{
						if (graphicPlate.IsGraphicsModelOutOfDate(modelSurface))
						{
							graphicPlate.Update(modelSurface);
						}
						trvPlateToDelete.Remove(graphicPlate);
						platesAreModified = true;
					}
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create trv surface  " + modelSurface.Face?.Name + " on panel " + modelSurface.ParentSurface.ScantlingsPanel.Name, e, true, false);
				}
			}

			// Any remaining intersections from previous step are to be deleted
			if (trvPlateToDelete.Count > 0)
			{
				platesAreModified = true;
				foreach (var graphicPlate in trvPlateToDelete)
				{
					graphicPlate.AddToFigureList(figuresToRemove);
					TrvSurfaceList.Remove(graphicPlate);
				}
			}

			// Update the drawing
			if (figuresToRemove.Count > 0)
			{
				Actions.RemoveMany(drawing, figuresToRemove);
			}
			if (figuresToAdd.Count > 0)
			{
				Actions.AddMany(drawing, figuresToAdd);
			}
			return platesAreModified;
		}

		/// <summary>
		/// Adds one GrCutOut2D per cut-out intersection. The back-link is set after the figure is
		/// in the list and the drawing.
		/// </summary>
		private void CreateCutoutsProfile()
		{
			foreach (var cutout in _panelIntersection.CutOuts.OfType<CutOut2DIntersect>())
			{
				try
				{
					// Create all geometry related to cut-out
					GrCutOut2D grCutOut = new GrCutOut2D(drawing, cutout);

					// Save cut-out geometry where needed
					CutoutIntersectionsList.Add(grCutOut);
					Actions.Add(drawing, grCutOut);
					cutout.Model2DGrafic = grCutOut;
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create cutout " + cutout.CutOut.Name + " on panel " + cutout.CutOut?.Parent?.Name, e, true, false);
				}
			}
		}

		/// <summary>
		/// Runs even when no panel graphic is registered. Candidates are projected cut-outs whose
		/// parent is this Panel, and unprojected cut-outs that BelongsToPanel accepts.
		/// </summary>
		private bool UpdateCutoutsProfile()
		{
			bool platesAreModified = false;

			List<GrCutOut2D> cutOutsToDelete = drawing.Figures.OfType<GrCutOut2D>()
				.Where(b => (b.CutOut?.CutOut?.Parent == Panel && b.CutOut.IsProjected()) || 
							(!b.CutOut.IsProjected() && b.BelongsToPanel(Panel))).ToList();
			// Except removes figures already in the list, and duplicates, so candidates found in
			// the drawing are put back into the list without repeats.
			CutoutIntersectionsList.AddRange(cutOutsToDelete.Except(CutoutIntersectionsList));

			List<IFigure> figuresToRemove = new List<IFigure>();
			List<IFigure> figuresToAdd = new List<IFigure>();

			// Update existing cutouts and create new ones
			foreach (CutOut2DIntersect cutout in _panelIntersection.CutOuts.OfType<CutOut2DIntersect>())
			{
				try
				{
					// Matched figures stay in the candidate list. The second loop keeps them only
					// while their parent still contains their cut-out.
					GrCutOut2D graphicCutOut = cutOutsToDelete.FirstOrDefault(gr => gr.CutOut.CutOut == cutout.CutOut);

					if (graphicCutOut is null)
					{
						GrCutOut2D grCutOut = new GrCutOut2D(drawing, cutout);
						CutoutIntersectionsList.Add(grCutOut);
						figuresToAdd.Add(grCutOut);
						cutout.Model2DGrafic = grCutOut;
						platesAreModified = true;
					}
					else if (graphicCutOut.CutOut?.CutOut?.Panel != null && graphicCutOut.IsGraphicsModelOutOfDate(cutout))
					{
						graphicCutOut.Update(cutout);
						platesAreModified = true;
					}
				}
				catch (Exception e)
				{
					LogService.Error("2D view: Failed to create cutout " + cutout.CutOut.Name + " on panel " + cutout.CutOut?.Parent?.Name, e, true, false);
				}
			}

			// Delete cutouts that are no longer in the panel intersections

			foreach (var graphicCutOut in cutOutsToDelete)
			{
				if (graphicCutOut.CutOut?.CutOut?.Parent != null)
				{
					// The != false test keeps the figure when Contains is true, and also when
					// CutOuts is null and the expression yields null. Only a definite false falls
					// through to removal.
					if (graphicCutOut.CutOut?.CutOut?.Parent?.CutOuts.Contains(graphicCutOut.CutOut.CutOut) != false)
					{
						continue;
					}
				}

				platesAreModified = true;
				// The figure is added directly to the removal list, not through AddToFigureList as
				// the other kinds do.
				figuresToRemove.Add(graphicCutOut);
				CutoutIntersectionsList.Remove(graphicCutOut);
			}

			if (figuresToRemove.Count > 0)
			{
				Actions.RemoveMany(drawing, figuresToRemove);
			}
			if (figuresToAdd.Count > 0)
			{
				Actions.AddMany(drawing, figuresToAdd);
			}

			return platesAreModified;
		}

		/// <summary>
		/// Cleares all graphics elements
		/// </summary>
		private void ClearAllGraphicsElements()
		{
			try
			{
				var figuresToDelete = new List<IFigure>();
				// The figures are copied before the lists are cleared, so the removal still has
				// them.
				figuresToDelete.AddRange(LabelsList);
				figuresToDelete.AddRange(PolygonsList);

				// Clears lists
				LabelsList?.Clear();
				PolygonsList?.Clear();
				// The cut-out list is cleared, but its figures stay in the drawing.
				// UpdateCutoutsProfile finds them again from drawing.Figures and puts them back
				// into this list.
				CutoutIntersectionsList?.Clear();

				Actions.RemoveMany(drawing, figuresToDelete);
			}
			catch (Exception e)
			{
				LogService.Error("Error clearing 2D graphics elements", MethodBase.GetCurrentMethod(), e, false, false);
			}
		}

		#endregion Create methods

		#region EPP intersections
		/// <summary>
		/// Builds EPP figures into the public lists without adding them to the drawing.
		/// </summary>
		public void CreateEpps()
		{
			CreateEpps(_panelIntersection, false);
		}

		/// <summary>
		/// isFirstIntersection is shared across all longitudinal EPPs and becomes false after the
		/// first longitudinal intersection, even when that figure could not be built.
		/// </summary>
		private void CreateEpps(PanelIntersection panelIntersection, bool addToDrawing = true)
		{
			var isFirstIntersection = true;
			var epps = panelIntersection.Epps.OfType<Epp2D>().ToList();

			for (var i = 0; i < epps.Count; i++)
			{
				var epp = epps[i];
				for (int g = 0; g < epp.EppPlateIntersections.Count; g++)
				{
					var epI = epp.EppPlateIntersections[g];

					if (epp.IsLongitudinal)
					{
						try
						{
							bool isLastIntersectionPartOfEppCurve = false;
							// The flag is true when the next intersection lies on a different
							// plate. Example: with plates P, P, Q in one EPP, it is false for the
							// first, true for the second, and for the third it depends on the next
							// EPP's first intersection, or is true if this is the last EPP.
							if (epI != epp.EppPlateIntersections.Last())
							{
								var nextEppIt = epp.EppPlateIntersections[g + 1];
								isLastIntersectionPartOfEppCurve = epI.EppPlateIntersection.Plate != nextEppIt.EppPlateIntersection.Plate;
							}
							else if (epp == epps.Last())
							{
								isLastIntersectionPartOfEppCurve = true;
							}
							else
							{
								// The next EPP is looked at whatever its orientation. If it has no
								// intersections, the flag stays false.
								var nextEPPIt = epps[i + 1].EppPlateIntersections.FirstOrDefault();

								if (nextEPPIt != null)
								{
									isLastIntersectionPartOfEppCurve = epI.EppPlateIntersection.Plate != nextEPPIt.EppPlateIntersection.Plate;
								}
							}

							GrEppPlateIntersection2D grEpp = new GrEppPlateIntersection2D(drawing, epI, isFirstIntersection, isLastIntersectionPartOfEppCurve);

							EppPlateIntersectionsList.Add(grEpp);

							if (addToDrawing)
							{
								Actions.Add(drawing, grEpp);
							}

							epI.Model2DGrafic = grEpp;
						}
						catch (Exception e)
						{
							LogService.Error("2D view: Failed to create epp ", e, true, false);
						}

						isFirstIntersection = false;
					}
					else
					{
						// A failing transverse intersection is logged and the loop goes on.
						try
						{
							GrTrvEppPlateIntersection grEpp = new GrTrvEppPlateIntersection(drawing,
								epI, panelIntersection.Projection2D);
							TrvEppPlateIntersectionsList.Add(grEpp);
							if (addToDrawing)
							{
								Actions.Add(drawing, grEpp);
							}
							// The back-link is set on the EPP rather than on the intersection, so
							// when an EPP has several transverse intersections the last figure
							// built wins.
							epp.Model2DGrafic = grEpp;
						}
						catch (Exception e)
						{
							LogService.Error("2D view: Failed to create epp ", e, true, false);
						}
					}
				}
			}
		}

		#endregion EPP intersections

		#region StiffenerSpanESults
		/// <summary>
		/// Span-result figures are only stored in the public lists; nothing here adds them to the
		/// drawing.
		/// </summary>
		public void CreateStiffenerSpanResults()
		{
			CreateStiffenerSpanResults(_panelIntersection);
		}

		private void CreateStiffenerSpanResults(PanelIntersection panelIntersection)
		{
			foreach (var p2dIstffIsct in panelIntersection.TrvStiffeners)
			{
				if (p2dIstffIsct is TrvStiffener2DIntersect trvStiff && trvStiff.TrvStiffenerSpanPlateIntersections.Count > 0)
				{
					foreach (var span in trvStiff.TrvStiffenerSpanPlateIntersections)
					{
						try
						{
							// Spans without a parent stiffener, or whose start and end are no
							// farther apart than Tolerance.Snap, get no figure. Transverse plate
							// stiffener spans below have no such check.
							if (span?.StiffenerSpan?.ParentStiffener != null && Tolerance.Snap < span.StartPoint.DistanceTo(span.EndPoint))
							{
								GrTrvStiffenerSpanPlateIntersection grStiffenerSpanResult = new GrTrvStiffenerSpanPlateIntersection(drawing, trvStiff, span, _panelIntersection.Projection2D, _trvStiffStyle, _trvStiffStyleDash, _floorStyle);
								TrvStiffenerSpanResultList.Add(grStiffenerSpanResult);
							}
						}
						catch (Exception e)
						{
							// As with span creation, failures on FalseStiffener-purpose stiffeners
							// are not logged.
							if (trvStiff.Purpose != StiffenerPurpose.FalseStiffener)
							{
								LogService.Error("2D view: Failed to create trv. stiffener span " + trvStiff.Stiffener?.Name + " on panel " + trvStiff.Stiffener?.ParentGroup?.ParentPanel?.Name, e, true, false);
							}
						}
					}
				}
			}

			foreach (var p2dIstffIsct in panelIntersection.TrvPlatesStiffeners)
			{
				if (p2dIstffIsct is TrvPlateStiffener2DIntersect trvStiff && trvStiff.TrvPlateStiffenerSpanPlateIntersections.Count > 0)
				{
					foreach (var span in trvStiff.TrvPlateStiffenerSpanPlateIntersections)
					{
						try
						{
							GrTrvPlateStiffenerSpanPlateIntersection grStiffenerSpanResult = new GrTrvPlateStiffenerSpanPlateIntersection(drawing, trvStiff, span, _panelIntersection.Projection2D);
							TrvPlateStiffenerSpanResultList.Add(grStiffenerSpanResult);
						}
						catch (Exception e)
						{
							LogService.Error("2D view: Failed to create trv. plate stiffener span" + trvStiff.Stiffener?.Name + " on panel " + trvStiff.Stiffener?.ParentGroup?.ParentPanel?.Name, e, true, false);
						}
					}
				}
			}
		}
		#endregion StiffenerSpanESults
	}
}
