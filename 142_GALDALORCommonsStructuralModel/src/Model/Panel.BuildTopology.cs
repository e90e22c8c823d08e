/*
 * Rebuilds a panel's plate, stiffener, cutout and face-plate topology, and reattaches geometry
 * loaded from disk to the panel's concepts. BuildTopology is the main path: it resets the
 * topologies, prepares cutouts, rebuilds plates and/or stiffeners (in parallel when both are
 * needed), maps faces to plate concepts, builds face plates, then stores rounded geometry-check
 * sums and regenerates the patch mesh. Failures are not thrown but collected as ResultItem entries
 * in a list the caller supplies. UpdateRelationsGeometryOpenedFromDisk rebinds curves and edges by
 * name or edge id, then compares freshly computed geometry checks against the persisted ones.
 */
namespace GALDALOR.Commons.StructuralModel.Model
{
	using OBBEBEX.One.Geometry;
	using GALDALOR.Commons.Plugin.Interfaces;
	using GALDALOR.Commons.Plugin.Service;
	using GALDALOR.Commons.Plugin.Service.Model;
	using GALDALOR.Commons.RefGeometry;
	using GALDALOR.Commons.StructuralModel.Helpers;
	using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
	using GALDALOR.Commons.SurfaceConcepts.Interfaces;
	using GALDALOR.Commons.SurfaceGeometry;
	using GALDALOR.Commons.SurfaceGeometry.Helpers;
	using GALDALOR.Commons.Plugin.Model;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using Surface = GALDALOR.Commons.SurfaceGeometry.Surface;

	public partial class Panel : CompositeConcept, IPanel, ISurfaceConceptProvider
	{
		/// <summary>
		/// Per-object failures go into badResults instead of being thrown. Any exception caught
		/// here turns every plate group, stiffener group and cutout into an Error result marked for
		/// removal, appended after whatever results were already added.
		/// </summary>
		public void BuildTopology(List<ResultItem> badResults, BuildTopologyOptions options)
		{
			try
			{
				// When running update topologies we are stepping through the different tasks, moving forward in dependency order and rebuilding anything that has changed along the way.
				// Since we aren't touching anything that didn't change, we don't risk overwriting ids that are expected to stay the same if nothing else changed
				bool shouldUpdatePlates = options.ScantlingsChange != ScantlingsChange.StiffenersOnly;
				// Example: PlatesOnly sets plates true and stiffeners false, StiffenersOnly does
				// the reverse, and any other value sets both true.
				bool shouldUpdateStiffeners = options.ScantlingsChange != ScantlingsChange.PlatesOnly;

				// Everything inside runs with the data flow service suspended; the timestamp,
				// notification and mesh generation after the block run only once the scope is
				// disposed.
				using (new SuspendDataFlowServiceScope(true))
				{
					// The flags are passed by ref, so the reset can change which parts get
					// rebuilt; every later branch reads the flags as updated here.
					ResetTopologies(ref shouldUpdateStiffeners, ref shouldUpdatePlates);

					// During a non-resource import each rebuilt panel is counted once: as a
					// bracket if any level-2 function type is BRACKET, otherwise as a panel.
					if (ImportOptions.IsImporting && !ImportOptions.IsResourceImporting)
					{
						ImportOptions.UpdateProgress("Updating OCX Panel", "");

						if (FunctionTypesLevel2.Any(t => t == EnumSurfaceFunctionTypeLevel2.BRACKET))
						{
							ImportOptions.PostCountBracket++;
						}
						else
						{
							ImportOptions.PostCountPanel++;
						}
					}

					bool hasSeamsInPlateGroup = false;

					if (shouldUpdatePlates)
					{
						//only do the work of updating cutouts and related topology if we update plates
						hasSeamsInPlateGroup = !PlateGroups.OfType<GeneralPlateGroup>().Any(pg => pg.Seams.Count > 0)
							|| PlateTopology.Faces.Any(f => f.Geometry is SurfaceTrimmedPatch); ;
						// The flag is true when no general plate group has seams, or when some
						// plate topology face is a trimmed patch, and it becomes rebuildGeometry
						// for the general cutouts. These are prepared before the plate rebuild;
						// the non-general cutouts are handled after it, always with
						// rebuildGeometry true.
						UpdateCutoutsOnPlateTopology(CutOuts.OfType<GeneralCutOut>().ToArray(), badResults, hasSeamsInPlateGroup);
					}

					// Each update writes to its own list because the two may run concurrently, and
					// List<T> is not safe for adds from two threads.
					var badResultsPlates = new List<ResultItem>();
					var badResultsStiffeners = new List<ResultItem>();

					if (shouldUpdatePlates && !shouldUpdateStiffeners)
					{
						UpdatePlateTopology(badResultsPlates, options);
					}
					else if (shouldUpdateStiffeners && !shouldUpdatePlates)
					{
						UpdateStiffenerTopology(badResultsStiffeners, options);
					}
					else if (shouldUpdatePlates)
					{
						//Only in this scenario do we know that stiffeners values are incorrect until we rebuild the plates topology. Perform this work in parallel
						var tasks = new List<Action>
						{
							() => UpdatePlateTopology(badResultsPlates, options),
							() => UpdateStiffenerTopology(badResultsStiffeners, options),
						};
						// Parallel.ForEach returns only after both delegates finish, so the merge
						// below sees complete lists.
						Parallel.ForEach(tasks, new SurfaceGeometryParallelOptions(2), task => task());
					}
					// Plate results always precede stiffener results, whichever task finished
					// first.
					badResults.AddRange(badResultsPlates);
					badResults.AddRange(badResultsStiffeners);

					if (shouldUpdatePlates)
					{
						//only do the work of updating cutouts and related topology if we update plates
						UpdateCutoutsOnPlateTopology(CutOuts.Where(c => !(c is GeneralCutOut)).ToArray(), badResults, true);
						// Mapping faces to concepts needs the rebuilt plate topology and both
						// cutout passes, hence this position.
						MapFacesToConcepts(badResults, options);
					}

					// must have built the plates first as well so that they are using the latest 
					UpdateFacePlates(badResults);

					if (shouldUpdatePlates)
					{
						// Geometry checks are recomputed only for the part that was rebuilt; the
						// other stored value keeps its previous number.
						UpdatePersistedGeometryCheckPlates(out double geometryCheckPlates);
						GeometryCheckPlates = geometryCheckPlates;
					}
					if (shouldUpdateStiffeners)
					{
						UpdatePersistedGeometryCheckStiffeners(out double geometryCheckStiffeners);
						GeometryCheckStiffeners = geometryCheckStiffeners;
					}
				}
				// Reached only when no exception was thrown, so a failed rebuild leaves
				// LastModified unchanged and sends no notification.
				LastModified = DateTime.Now;
				NotifyStructurePropertiesChanged();
				if (shouldUpdatePlates)
				{
					// The mesh is built from PlateTopology, so it is regenerated only when plates
					// changed.
					Utilities.GeneratePatchMesh(this, PlateTopology);
				}
			}
			catch (Exception e)
			{
				// The exception is logged and written to the console but not rethrown; callers see
				// the failure only through the error results added below.
				LogService.ErrorMessage(Constants.LogServiceModellingCategory,
					"Not able to regenerate panel: " + e.Message, true);
				LogService.Error(e);
				Console.WriteLine(e.StackTrace);
				Console.WriteLine(e.InnerException);

				badResults.AddRange(from g in PlateGroups
									select new ResultItem
									{
										Status = ResultStatus.Error,
										ObjectCreated = g,
										ObjectToBeRemoved = true
									});

				badResults.AddRange(from g in StiffenerGroups
									select new ResultItem
									{
										Status = ResultStatus.Error,
										ObjectCreated = g,
										ObjectToBeRemoved = true
									});

				badResults.AddRange(from g in CutOuts
									select new ResultItem
									{
										Status = ResultStatus.Error,
										ObjectCreated = g,
										ObjectToBeRemoved = true
									});
			}
		}

		/// <summary>
		/// Only stamps LastModified, with no topology rebuild, geometry check or notification.
		/// </summary>
		public void NotifyUpdatedWithoutBuildingTopology()
		{
			LastModified = DateTime.Now;
		}

		private bool IsGeometryCheckPlatesSet()
		{
			// A stored check counts as set when it differs from _unsetVal by more than 1e-15,
			// avoiding exact equality on doubles.
			return Math.Abs(GeometryCheckPlates - _unsetVal) > 1e-15;
		}
		private bool IsGeometryCheckStiffenersSet()
		{
			return Math.Abs(GeometryCheckStiffeners - _unsetVal) > 1e-15;
		}
		/// <summary>
		/// Computes both checks from the current topology without storing them on the panel.
		/// </summary>
		private void UpdatePersistedGeometryCheck(out double geometryCheckStiffeners, out double geometryCheckPlates)
		{
			UpdatePersistedGeometryCheckStiffeners(out geometryCheckStiffeners);
			UpdatePersistedGeometryCheckPlates(out geometryCheckPlates);
		}
		private void UpdatePersistedGeometryCheckStiffeners(out double geometryCheckStiffeners)
		{
			//Calculate stiffeners part number
			double temp = 0;
			// Sums the arc length of the first surface edge of each topology edge, rounded once at
			// the end; e.g. 1.2345 + 2.0001 gives 3.2346.
			foreach (var edge in StiffenerTopology.Edges)
			{
				temp += edge.Edges[0].GetArcLength();
			}
			geometryCheckStiffeners = Math.Round(temp, 3);
		}
		private void UpdatePersistedGeometryCheckPlates(out double geometryCheckPlates)
		{
			//Calculate plates part number
			//The panel curve value encoding lengths is based on RefEdge curve values, instead of plate group seams.
			//This way we avoid duplicate values of a common seam shared between several plate groups.
			double temp = 0;
			// Edge lengths and plate areas are summed into one number, rounded once at the end;
			// e.g. total edge length 10.0 plus plate areas 4.5 and 5.5 gives 20.0.
			foreach (var edge in PlateTopology.Edges)
			{
				temp += edge.Edges[0].GetArcLength();
			}
			geometryCheckPlates = temp;
			temp = 0;
			var plates = GetAllPlateGroups().SelectMany(pg => pg.Plates);
			foreach (var plate in plates)
			{
				temp += plate.GetArea();
			}
			geometryCheckPlates += temp;
			geometryCheckPlates = Math.Round(geometryCheckPlates, 3);
		}
		private bool TestPersistedGeometryCheck(double geometryCheckStiffeners, double geometryCheckPlates)
		{
			UpdatePersistedGeometryCheck(out double storedGeometryCheckStiffeners, out double storedGeometryCheckPlates);
			// The arguments are the persisted values and the out values are computed now; the
			// check fails only when a computed value falls short of its persisted one by more than
			// _geometryCheckTolerance, and any excess passes.
			if (storedGeometryCheckStiffeners >= geometryCheckStiffeners - _geometryCheckTolerance
				&& storedGeometryCheckPlates >= geometryCheckPlates - _geometryCheckTolerance)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Matches all the concepts that have faces(RefGeometry) to the respective topology faces
		////For plates, groups the faces accordingly
		/// </summary>
		internal void MapFacesToConcepts(List<ResultItem> badResults, BuildTopologyOptions options = null)
		{
			// Without options, splitting and merging stay disabled, so the helper receives true as
			// its second argument.
			var allowSplittingAndMergingPlates = false;
			if (options != null)
			{
				allowSplittingAndMergingPlates = options.AllowSplittingAndMergingPlates;
			}
			// Strakes and cutout faces are regenerated first so the helper maps against current
			// faces.
			CreatePlatesHelper.RegenStrakes(this);
			CreateCutOutHelper.RegenCutoutFaces(this);
			var helper = new CreateGeneralPlateGroupHelper(this, !allowSplittingAndMergingPlates);
			helper.MapFacesToPlates(options);

			//adding + sending failing GeneralPlate that couldn't find faces
			AddFailingGeneralPlates(badResults);
			// General plates are checked for faces right after mapping, indexed plates only after
			// their own update; plates with zero faces become Error results marked for removal.
			UpdateIndexedPlates();
			//adding + sending failing IndexedPlate that couldn't find faces
			AddFailingIndexedPlates(badResults);
		}

		/// <summary>
		/// Rebinds concepts to the geometry already stored in the topologies instead of splitting
		/// the panel again. Order matters: surface references and strakes first, cutout boundaries
		/// before cutout faces, and faces mapped to plates before face plates are rebuilt from the
		/// plate edges.
		/// </summary>
		public void UpdateRelationsGeometryOpenedFromDisk()
		{
			UpdateSurfaceReferences(StructuralPart.GetSurfacesForScantlings().OfType<Surface>().ToList());

			// The bounding box is cached from the plate geometry part.
			_boundingBox = PlateTopology.GeometryPart.BoundingBox;
			var badResults = new List<ResultItem>();
			CreatePlatesHelper.RegenStrakes(this);
			foreach (var cutout in CutOuts.OfType<GeneralCutOut>().ToArray())
			{
				// General cutout boundaries are looked up by curve reference name, the cutout's
				// ScriptableName followed by "_Curve".
				var cr = PlateTopology.CurveReferences.ToList().Find(c => c.CurveName == cutout.ScriptableName + "_Curve");
				cutout.InternalBoundary = cr.Curve;

			}

			CreateCutOutHelper.RegenCutoutFaces(this);

			var generalPlateGroupHelper = new CreateGeneralPlateGroupHelper(this, true);
			generalPlateGroupHelper.MapFacesToPlates(null);
			UpdateIndexedPlates();

			UpdateFacePlatesFromJsonFile(badResults);
			UpdateStiffenerPathsFromJsonFile();
			UpdateCutoutsFromFile();
			UpdateStartAndEnd();

			// The comparison runs only when both stored checks are set; a mismatch only logs a
			// warning and leaves the loaded panel as it is.
			if (IsGeometryCheckPlatesSet() && IsGeometryCheckStiffenersSet())
			{
				if (!TestPersistedGeometryCheck(GeometryCheckStiffeners, GeometryCheckPlates))
				{
					LogService.WarningMessage("Json",
						$"Warning updating panel '{Name}, geometry do not match original concept.", true);
				}
			}
		}

		/// <summary>
		/// Every stiffener gets this panel as Panel; only those whose path is a CurvePath with a
		/// curve are rebound to the first stiffener curve whose SeamNames contain the stiffener's
		/// name, and then have their edges prepared.
		/// </summary>
		private void UpdateStiffenerPathsFromJsonFile()
		{
			var allStfs = GetAllStiffeners();
			var curves = StiffenerTopology.GeometryPart.Curves;
			foreach (var stiffener in allStfs)
			{
				stiffener.Panel = this;
				var path = stiffener.Path as CurvePath;
				if (path?.Curve != null)
				{
					var pc = path.Curve;
					var c = curves.Find(cr => cr.SeamNames.Contains(stiffener.Name));
					pc.SetCurveWhenOpenedFromFile(c);
					CreateStiffenerHelper.PrepareStiffenerEdges(stiffener);
				}
			}
		}

		private void UpdateCutoutsFromFile()
		{
			var cuts = CutOuts;
			var curveReferences = PlateTopology.CurveReferences;
			foreach (var cutout in cuts)
			{
				// The lookup first tries plate curve references whose seam names contain the
				// cutout's ScriptableName, then the plate geometry part's curves; if neither
				// matches, the boundary and middle point are left as they were.
				var cr = curveReferences.ToList().Find(c => c.Curve.SeamNames.Contains(cutout.ScriptableName));
				Curve curve;
				if (cr != null)
				{
					curve = cr.Curve;
				}
				else
				{
					curve = PlateTopology.GeometryPart.Curves.Find(c => c.SeamNames.Contains(cutout.ScriptableName));
				}
				if (curve != null)
				{
					cutout.InternalBoundary = curve;

					CreateCutOutHelper.SetMiddlePoint(cutout);
				}

				if (cutout is GeneralCutOut generalCutout)
				{
					// A general cutout's path geometry is rebuilt whether or not a curve was
					// found.
					generalCutout.Path?.BuildGeometry();
				}
			}
		}

		private void AddFailingGeneralPlates(List<ResultItem> badResults)
		{
			// Reports general plates with no faces; a null list makes this a no-op.
			badResults?.AddRange(PlateGroups.SelectMany(pg => pg.Plates).OfType<GeneralPlate>()
				.Where(p => p.Faces.Count <= 0).Select(p => new ResultItem
				{
					Status = ResultStatus.Error,
					ObjectCreated = p,
					ObjectToBeRemoved = true
				}));
		}

		private void AddFailingIndexedPlates(List<ResultItem> badResults)
		{
			badResults?.AddRange(PlateGroups.SelectMany(pg => pg.Plates).OfType<PlateIndexedFace>()
				.Where(p => p.Faces.Count <= 0).Select(p => new ResultItem
				{
					Status = ResultStatus.Error,
					ObjectCreated = p,
					ObjectToBeRemoved = true
				}));
		}

		/// <summary>
		/// Returns null when there is no general plate group. If the group has seams outside
		/// newSeams that are valid and have loose ends, a full plates-only BuildTopology with
		/// splitting allowed runs, and each new seam takes the status and message of its first
		/// matching result, or Completed. Otherwise the panel is split with the new seams and faces
		/// are remapped non-geometrically.
		/// </summary>
		public List<ResultItem> SplitPlateTopology(IEnumerable<PlateSeam> newSeams, IntersectionCurveSplitTypes splitType = IntersectionCurveSplitTypes.DoNotSplit)
		{
			var generalPlateGroup = GetAllGeneralPlateGroups().FirstOrDefault();
			if (generalPlateGroup == null)
				return null;
			var newSeamsArray = newSeams.ToArray();
			if (generalPlateGroup.Seams.Any(s =>
				!newSeamsArray.Contains(s) && s.IsValidAndHasLooseEnds()))
			{
				CreateScantlingsObjectsIn3DModelHelper.ConvertPathDefinitionFromLocalToGlobal(newSeamsArray, true);
				var badResultsTopology = new List<ResultItem>();
				BuildTopology(badResultsTopology, new BuildTopologyOptions { ScantlingsChange = ScantlingsChange.PlatesOnly, AllowSplittingAndMergingPlates = true, DeleteFailingObjects = false });
				var badResults = new List<ResultItem>();
				foreach (var seam in newSeamsArray)
				{
					var result = new ResultItem {ObjectCreated = seam};
					var brOfSeam = badResultsTopology.FirstOrDefault(br => br.ObjectCreated == seam);
					if (brOfSeam != null)
					{
						result.Status = brOfSeam.Status;
						result.Message = brOfSeam.Message;
					}
					else
					{
						result.Status = ResultStatus.Completed;
					}

					badResults.Add(result);
				}
				return badResults;
			}

			var badResults2 = CreateGeneralPlateGroupHelper.SplitPanelWithNewSeams(this, newSeamsArray, splitType);
			generalPlateGroup.UpdateSeamWires();
			CreateGeneralPlateGroupHelper generalPlateGroupHelper = new CreateGeneralPlateGroupHelper(this, false, PlateTopology);
			generalPlateGroupHelper.MapFacesToPlates(new BuildTopologyOptions() { AllowSplittingAndMergingPlates = true, UseGeometricalFaceToPlateMapping = false });
			// This path updates the plate check, timestamp, notification and mesh itself;
			// stiffeners, cutouts and face plates are not rebuilt here.
			UpdatePersistedGeometryCheckPlates(out double geometryCheckPlates);
			GeometryCheckPlates = geometryCheckPlates;
			LastModified = DateTime.Now;
			NotifyStructurePropertiesChanged();
			Utilities.GeneratePatchMesh(this, PlateTopology);
			return badResults2;
		}

		private void UpdatePlateTopology(List<ResultItem> badResults, BuildTopologyOptions options)
		{
			// Each plate group gets ScriptableName from Name when empty and points back to this
			// panel before the rebuild.
			foreach (var pg in PlateGroups)
			{
				if (string.IsNullOrEmpty(pg.ScriptableName))
				{
					pg.ScriptableName = pg.Name;
				}
				pg.ParentPanel = this;
			}

			// Strakes take precedence: when any PlateStrake exists, general plate groups are not
			// split. Only the first general plate group is split, and only its non-Completed
			// results are kept.
			if (PlateGroups.OfType<PlateStrake>().Any())
			{
				UpdateRelationsPlateStrakes(badResults, options.AdjustLastPlateStrake);
			}
			else if (PlateGroups.OfType<GeneralPlateGroup>().Any())
			{
				var generalPlateGroup = PlateGroups.OfType<GeneralPlateGroup>().FirstOrDefault();
				var res = CreateGeneralPlateGroupHelper.SplitPanel(this, generalPlateGroup, options.RemoveReferencesToLooseSeams);
				badResults.AddRange(res.Where(r => r.Status != ResultStatus.Completed));
				generalPlateGroup?.UpdateSeamWires();
			}
		}

		private void UpdateCutoutsOnPlateTopology(ICollection<CutOut> cutouts, List<ResultItem> badResults, bool rebuildGeometry)
		{
			// Need to first reset and then rebuild other boundaries
			foreach (var cutout in cutouts)
			{
				// The separate first pass clears every boundary in the set before PrepareCutOut
				// runs for any of them.
				cutout.InternalBoundary = null;
			}
			foreach (var cutout in cutouts)
			{
				// Each cutout starts valid; only an Error result from PrepareCutOut marks it
				// invalid, logs a warning and, during import, adds a surface warning.
				cutout.Validity = EnumValidation.Valid;
				cutout.InternalBoundary?.CurvePoints?.Clear();
				var result = CreateCutOutHelper.PrepareCutOut(this, cutout, rebuildGeometry: rebuildGeometry);
				if (result.Status == ResultStatus.Error)
				{
					badResults.Add(result);
					cutout.Validity = EnumValidation.Error;
					LogService.Warning(Constants.LogServiceModellingCategory,result.Message);
					if (ImportOptions.IsImporting)
					{
						StructuralPart.AddImportWarning(new SurfaceWarning(this, new List<object>(), ExternalReference, result.Message, true, Name, EnumImportWarningCategory.SurfaceWarning));
					}
				}
			}
		}

		private void UpdateIndexedPlates()
		{
			foreach (
				var plateGroup in PlateGroups.OfType<PlateGroupIndexedFace>().ToList())
			{
				plateGroup.UpdateRelations(this);
			}
		}

		private void UpdateStiffenerTopology(List<ResultItem> badResults, BuildTopologyOptions options)
		{
			// Path geometry is rebuilt for all stiffeners only on request, whereas the public
			// overload always rebuilds it for its new stiffeners.
			if (options.RecreateScantlingsPaths)
			{
				CreateStiffenerHelper.BuildPathGeometryIfDefinedByCurve(GetAllStiffeners());
			}

			var validStiffeners = GetValidStiffeners(badResults);
			UpdateStiffenerTopology_Core(validStiffeners, badResults, options);
		}

		/// <summary>
		/// Adds or updates the given stiffeners without a full panel rebuild, then updates the
		/// stiffener check, timestamp and notification itself.
		/// </summary>
		public void UpdateStiffenerTopology(List<Stiffener> newStiffeners, List<ResultItem> badResults, BuildTopologyOptions options)
		{
			CreateStiffenerHelper.BuildPathGeometryIfDefinedByCurve(newStiffeners);
			var validStiffeners = GetValidStiffeners(newStiffeners, badResults);
			UpdateStiffenerTopology_Core(validStiffeners, badResults, options);
			UpdatePersistedGeometryCheckStiffeners(out double geometryCheckStiffeners);
			GeometryCheckStiffeners = geometryCheckStiffeners;
			LastModified = DateTime.Now;
			NotifyStructurePropertiesChanged();
		}

		private void UpdateStiffenerTopology_Core(List<Stiffener> validStiffeners, List<ResultItem> badResults,
			BuildTopologyOptions options)
		{
			// Only non-Completed results for objects in one of this panel's stiffener groups are
			// reported, and the stiffeners among them are flagged Error.
			var stiffenersAndNumPlatesIntersected = CreateStiffenerHelper.SplitPanelForStiffeners(this, validStiffeners, options.UpdateNumbering);
			//Check and send failing stiffeners
			if (stiffenersAndNumPlatesIntersected != null)
			{
				foreach (var result in stiffenersAndNumPlatesIntersected)
				{
					if (result.Status != ResultStatus.Completed && StiffenerGroups.Any(gr => gr.Stiffeners.Contains(result.ObjectCreated)))
					{
						badResults.Add(result);
						if (result.ObjectCreated is Stiffener s)
						{
							s.Validity = EnumValidation.Error;
						}
					}
				}
			}
			// Distance validation runs after every split; spans are created only when the options
			// ask for them.
			ValidateLongitudinalStiffenersAgainstDistance(DisplayOptions.MinScantlingsDistanceMm);

			if (options.CreateStiffenerSpans)
			{
				StiffenerSpansCreator.CreateSpansWithInitializationScope(this, false);
			}
		}

		private void UpdateFacePlates(List<ResultItem> badResults)
		{
			var stiffeners = GetValidFacePlates(badResults);
			foreach (var stiffener in stiffeners)
			{
				// An Error result flags only that stiffener; edge ids are then updated for all
				// face plates.
				var result = CreateFacePlateHelper.BuildFacePlateGeometry(this, stiffener, 0.01);
				if (result.Status == ResultStatus.Error)
				{
					badResults.Add(result);
					stiffener.Validity = EnumValidation.Error;
				}
			}
			CreateFacePlateHelper.UpdateFacePlatesEdgeIds(this);
		}

		private void UpdateFacePlatesFromJsonFile(List<ResultItem> badResults)
		{
			// Each face plate's wire is rebuilt from its persisted EdgeIds: plate topology edges
			// are matched by their first surface edge's EID, and co-edges are made in EdgeIds
			// order, skipping ids with no match.
			foreach (var facePlateGroup in FacePlateGroups)
			{
				facePlateGroup.ParentPanel = this;
				foreach (var facePlate in facePlateGroup.FacePlates)
				{
					facePlate.ParentGroup = facePlateGroup;

					var edgeList = new List<RefEdge>();
					foreach (var refEdge in PlateTopology.Edges)
					{
						var surfOb = refEdge.Edges[0];
						if (facePlate.EdgeIds.Contains(surfOb.EID))
						{
							edgeList.Add(refEdge);
						}
					}

					var refcoedgeList = new List<RefCoEdge>();
					foreach (var eid in facePlate.EdgeIds)
					{
						var edge = edgeList.Find(e => e.Edges[0].EID == eid);
						if (edge != null)
						{
							var refCoEdgeNew = new RefCoEdge
							{
								SurfaceEdge = edge.Edges[0],
								SurfaceFace = null,
								Edge = edge,
								StartPoint = new PointUV(),
								EndPoint = new PointUV(),
								Reverse = false
							};

							refcoedgeList.Add(refCoEdgeNew);
						}
					}
					// The first co-edge is reversed if its start meets either end of the second;
					// each later co-edge is reversed if its end meets either end of the previous
					// one. Example: A runs p0 to p1 and B runs p2 to p1; A's start p0 meets
					// neither end of B, so A stays, while B's end p1 meets A's end, so B is
					// reversed.
					if (refcoedgeList.Count >= 2)
					{
						for (int i = 0; i < refcoedgeList.Count - 1; i++)
						{
							var currentEdge = refcoedgeList[i];
							var nextEdge = refcoedgeList[i + 1];

							//Check the direction of the current edge
							if (i == 0)
							{
								if (currentEdge.Start == nextEdge.Start || currentEdge.Start == nextEdge.End)
									currentEdge.Reverse = true;
							}

							//check the direction of the next edge based on the current
							if (nextEdge.End == currentEdge.End || nextEdge.End == currentEdge.Start)
								nextEdge.Reverse = true;
						}
					}
					//The "Count" list is allways two because of rules of creating facePlates atm
					var currentStiffener = GetValidStiffeners(badResults, facePlate.StiffenerGroup)[0];
					// With no matching edges this face plate is skipped and left without a wire.
					if (edgeList.Count == 0)
						continue;
					CreateFacePlateHelper.SetFacePlateWire(currentStiffener, refcoedgeList);
				}
			}
		}
	}
}
