/*
 * Collects the panel's valid scantlings objects (plate seams, stiffeners, face plate stiffeners,
 * cutouts) and builds three reference topologies (plate, stiffener and EPP) from the panel's
 * reference surfaces. InitializeTopology clears the topologies, feeds the resolved reference
 * surfaces in, trimming cross-section surfaces to the panel's X range, then measures the start and
 * end curves and optionally installs a UV transformation or a section table. The SectionTable
 * setter pushes the table's transform into all three topologies. ResetTopologies either
 * reinitializes everything when the reference geometry changed, or refills only the changed
 * topologies from the trimmed surfaces. The UpdateRelations and BuildTopology overloads turn flags
 * into BuildTopologyOptions and can delete failed objects afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Helpers;

namespace GALDALOR.Commons.StructuralModel.Model
{
	public partial class Panel : CompositeConcept, IPanel, ISurfaceConceptProvider
	{
		/// <summary>
		/// This returns all stiffeners in the panel, which are not Invalid
		/// Lock validity of all stiffeners status has been added,
		/// and a stiffener might be locked manually as invalid.
		/// </summary>
		public List<Stiffener> GetAllValidStiffeners()
		{
			// Flattens every group's stiffeners; only the Error state is excluded, so any other
			// validity value is kept.
			return StiffenerGroups.SelectMany(g => g.Stiffeners).Where(s => s.Validity != EnumValidation.Error).ToList();
		}

		/// <summary>
		/// This returns all facePlate stiffeners in the panel, which are not Invalid
		/// Lock validity of all stiffeners status has been added,
		/// and a stiffener might be locked manually as invalid.
		/// </summary>
		public List<Stiffener> GetAllValidFacePlateStiffeners()
		{
			// Null face plates, and face plates without a stiffener group, contribute nothing
			// instead of throwing; Error validity is filtered out as for ordinary stiffeners.
			return FacePlateGroups.SelectMany(g => g.FacePlates).SelectMany(fp => fp?.StiffenerGroup?.Stiffeners ?? Enumerable.Empty<Stiffener>()).Where(s => s.Validity != EnumValidation.Error).ToList();
		}


		/// <summary>
		/// This returns all CutOuts in the panel, which are not Invalid
		/// </summary>
		public List<CutOut> GetAllValidCutouts()
		{
			// Unlike the stiffener queries, this requires exactly Valid, and a cutout without an
			// internal boundary is dropped even when marked valid.
			return CutOuts.Where(c => c.Validity == EnumValidation.Valid && c.InternalBoundary != null).ToList();
		}

		/// <summary>
		/// Returns all valid scantlings objects in the panel (stiffeners, plates)
		/// </summary>
		public List<IScantlingsObjectWithPathDefinition> GetAllValidScantlingsObjectsWithPath()
		{
			// Result order is plate seams, then stiffeners, then face plate stiffeners; cutouts
			// are not part of this list.
			List<IScantlingsObjectWithPathDefinition> scantlingsObjectsWithPath = new List<IScantlingsObjectWithPathDefinition>();

			scantlingsObjectsWithPath.AddRange(GetAllValidPlateSeams());
			scantlingsObjectsWithPath.AddRange(GetAllValidStiffeners());
			scantlingsObjectsWithPath.AddRange(GetAllValidFacePlateStiffeners());

			return scantlingsObjectsWithPath;
		}

		/// <summary>
		/// Returns all valid scantlings objects of Type T in the panel
		/// </summary>
		public List<T> GetAllValidScantlingsObjectsOfType<T>() where T : IScantlingsObjectWithPathDefinition
		{
			// Dispatch is on the exact type argument, so any other T, including a base type or
			// interface, yields an empty list; OfType<T> also drops items of the source list that
			// are not T.
			if (typeof(T) == typeof(PlateSeam))
			{
				return GetAllValidPlateSeams().OfType<T>().ToList();
			}
			if (typeof(T) == typeof(Stiffener))
			{
				return GetAllValidStiffeners().OfType<T>().ToList();
			}
			if (typeof(T) == typeof(GeneralCutOut))
			{
				return GetAllValidCutouts().OfType<T>().ToList();
			}
			return new List<T>();
		}

        /// <summary>
		/// Get all descendants of part type path definition
		/// </summary>
		public List<PathDefinition> GetDescendantsOfTypePathDefinition()
		{
			List<PathDefinition> descendants = new List<PathDefinition>();

            foreach (PlateGroup plateGroup in PlateGroups)
            {
                // A plate strake contributes only its end seam path, skipped when null; a general
                // plate group contributes the path of each seam; other plate group kinds add
                // nothing.
                if (plateGroup is PlateStrake strake)
                {
                    if (strake.SeamEnd != null)
                    {
                        descendants.Add(strake.SeamEnd);
                    }

                }
                else if (plateGroup is GeneralPlateGroup generalPG)
				{
					descendants.AddRange(generalPG.Seams.Select(s => s.Path));
                }
            }

            foreach (StiffenerGroup sg in StiffenerGroups)
            {
                descendants.AddRange(sg.Stiffeners.Select(s => s.Path));
            }

            foreach (FacePlateGroup fpg in FacePlateGroups)
            {
                // Face plate stiffeners are included regardless of validity, and every face plate
                // must have a stiffener group here or the lambda throws.
                descendants.AddRange(fpg.FacePlates.SelectMany(fp => fp.StiffenerGroup.Stiffeners).Select(s => s.Path));
            }

            return descendants;
		}

		/// <summary>
		/// Gets the generalPanels from all valid scantlings objects that have a GeneralUVPath
		/// </summary>
		public List<GeneralPanel> GetScantlingsGeneralPanels()
		{
			// Only objects whose path is a GeneralUVPath contribute, one entry per object, so a
			// panel shared by several objects appears more than once.
			return GetAllValidScantlingsObjectsWithPath().Select(o => o.Path).OfType<GeneralUVPath>().Select(p => p.GeneralPanel).ToList();
		}

		/// <summary>
		/// Not serialized; these topologies must exist before SectionTable is assigned, because its
		/// setter dereferences all three.
		/// </summary>
		[XmlIgnore]
		public RefTopology PlateTopology { get; private set; }

		[XmlIgnore]
		public RefTopology StiffenerTopology { get; private set; }

		[XmlIgnore]
		public RefTopology EppTopology { get; private set; }

		public bool UseSectionTable(out EnumUVPlane uvPlane)
		{
			// uvPlane is always assigned; the section table is usable whenever the plane is
			// anything but Undefined.
			uvPlane = GetUVPlane();
			return uvPlane != EnumUVPlane.Undefined;
		}

		/// <summary>
		/// False when there is no table, when the table reports invalid, or when the panel has any
		/// cutout, whatever its validity.
		/// </summary>
		public bool IsSectionTableValid => (SectionTable?.IsValid ?? false) && !CutOuts.Any();

		[XmlIgnore]
		public SectionTable SectionTable
		{
			get => _sectionTable;
			// Keeps the UV-to-3D transform of all three topologies in step with the table;
			// assigning null strips the transform from each.
			private set
			{
				_sectionTable = value;
				if (value == null)
				{
					this.PlateTopology.TranformFunctionUv3D = null;
					this.StiffenerTopology.TranformFunctionUv3D = null;
					this.EppTopology.TranformFunctionUv3D = null;
				}
				else
				{
					this.PlateTopology.TranformFunctionUv3D = value.TransformFunction;
					this.StiffenerTopology.TranformFunctionUv3D = value.TransformFunction;
					this.EppTopology.TranformFunctionUv3D = value.TransformFunction;
				}
			}
		}

		public void GetReferences(List<RefSurface> refSurfaces)
		{
			// Appends to the caller's list without clearing it.
			refSurfaces.AddRange(RefSurfaces);
		}

		private void UpdateSurfaceReferences(List<Surface> surfaces)
		{
			// With no surfaces, a reference naming a surface (non-whitespace name) is an error,
			// while unnamed references are tolerated.
			if (surfaces.Count == 0)
			{
				foreach (RefSurface refSurface in RefSurfaces)
				{
					if (!string.IsNullOrWhiteSpace(refSurface.SurfaceName))
					{
						throw new Exception("Can't update references. Geometry workspace is not loaded or no surfaces are defined.");
					}
				}
			}

			foreach (RefSurface refSurf in RefSurfaces)
			{
				// Matching is by exact name, first match wins; an unmatched reference keeps its
				// previous Surface and is only reported on the console.
				var surface = surfaces.FirstOrDefault(s => s.Name == refSurf.SurfaceName);
				if (surface != null)
				{
					refSurf.Surface = surface;
				}
				else
				{
					Console.WriteLine("Could not find the referenced surface " + refSurf.SurfaceName);
				}
			}
			// Set even when some references could not be resolved.
			GeometryLastLoaded = DateTime.Now;
		}

		#region Topology creation

		/// <summary>
		/// Ensures PlateStrakeSeam is called the same name as the PlateStrake
		/// </summary>
		public void UpdatePlateStrakeSeamNames()
		{
			for(int i = 0; i < PlateGroups.Count; i++)
			{
				// Every group is renamed from its index, overwriting earlier names, and a strake's
				// end seam becomes "Seam" plus that group name.
				PlateGroups[i].Name = Utilities.GetColumnNameFromIndex(i);
				if (PlateGroups[i] is PlateStrake strake && strake.SeamEnd != null)
				{
					strake.SeamEnd.Name = "Seam" + PlateGroups[i].Name;
				}
			}
		}

		private List<SurfaceLimit> CreateLimits()
		{
			// Lower and upper X bounds, in meters, taken from the panel's start and end positions.
			return new List<SurfaceLimit>
			{
				new SurfaceLimit(EnumIntersectPlane.X, this.StartXPosition.ValueInMeter, GeometryRestrictions.GreaterThan),
				new SurfaceLimit(EnumIntersectPlane.X, this.EndXPosition.ValueInMeter, GeometryRestrictions.LessThan)
			};
		}

		private void AddSurfaces(IEnumerable<Surface> surfaces)
		{
			// Clearing first makes each call rebuild from scratch.
			this.ClearTopologies();
			_trimmedSurfaces.Clear();
			if (StructureType == StructuralType.CrossSection)
			{
				// Trimming applies only to cross sections (including panels without a
				// StructuralObject parent) where at least one X position is nonzero; otherwise
				// every surface is added untrimmed.
				if (Math.Abs(StartXPosition.ValueInMeter) > 0 || Math.Abs(EndXPosition.ValueInMeter) > 0)
				{
					List<SurfaceLimit> limits = null;
					foreach (Surface refSurf in surfaces)
					{
						if (IsRefSurfaceAlreadyTrimmed(refSurf))
						{
							this.AddSurface(refSurf);
						}
						else
						{
							// Limits are built lazily, at most once per call, and only if some
							// surface needs trimming.
							limits = limits ?? this.CreateLimits();
							this.AddTrimmedSurface(refSurf, limits);
						}
					}
					return;
				}
			}

			foreach (Surface refSurf in surfaces)
			{
				this.AddSurface(refSurf);
			}
		}

		private bool IsRefSurfaceAlreadyTrimmed(Surface surface)
		{
			if (surface is ConnectionNodeSurface cnsSurf)
			{
				EnumProjection projection = cnsSurf.LocationPlane.ToCurveLocationPlane();
				// Side effect: UseAcisIfPossible follows this surface's projection, so with
				// several node surfaces the last one checked decides.
				this.UseAcisIfPossible = projection == EnumProjection.XY;
				// A node surface counts as trimmed when it has more than one location-plane curve,
				// the first lying in the start X plane and the last in the end X plane.
				return (cnsSurf.LocationPlaneCurves.Count > 1 && cnsSurf.LocationPlaneCurves.First().Curve.IsInPlane(projection, this.StartXPosition.ValueInMeter) && cnsSurf.LocationPlaneCurves.Last().Curve.IsInPlane(projection, this.EndXPosition.ValueInMeter));
			}

			var bb = surface.BoundingBox;
			// Other surfaces count as trimmed when their bounding box lies inside the X range,
			// e.g. a box spanning 2 to 5 with a range of 1 to 6.
			return bb.MinPoint.X >= this.StartXPosition.ValueInMeter && bb.MaxPoint.X <= this.EndXPosition.ValueInMeter;
		}

		private void AddTrimmedSurface(Surface surf, List<SurfaceLimit> limits)
		{
			// Trimming happens inside PlateTopology.Add; the trimmed result is read back as the
			// last surface of its geometry part, and that surface, not the original, goes to the
			// other two topologies.
			this.PlateTopology.Add(surf, limits);
			Surface trimmed = this.PlateTopology.GeometryPart.Surfaces.LastOrDefault();
			if (trimmed == null)
			{
				Console.WriteLine("Panel " + ScriptableName + ": Failed to add surface to topology");
				return;
			}
			this.AddTrimmedSurface(trimmed);
			this.StiffenerTopology.Add(trimmed);
			this.EppTopology.Add(trimmed);
		}

		private void AddSurface(Surface surf)
		{
			// The untrimmed surface goes unchanged into all three topologies.
			this.PlateTopology.Add(surf);
			this.StiffenerTopology.Add(surf);
			this.EppTopology.Add(surf);
			this.AddTrimmedSurface(surf);
		}

		public void UpdateTopologyBase(double xStart, double xEnd)
		{
			LengthParameter xStartParam = new LengthParameter(xStart);
			LengthParameter xEndParam = new LengthParameter(xEnd);
			UpdateTopologyBase(xStartParam, xEndParam);
		}

		private void UpdateTopologyBase(LengthParameter xStartParam, LengthParameter xEndParam)
		{
			// Data flow notifications stay suspended for the whole update.
			using (new SuspendDataFlowServiceScope())
			{
				// The intersection list is cleared even when the range is unchanged and the method
				// returns early.
				this.PanelIntersectionList.Clear();

				// Only a change beyond Tolerance.Default at either end triggers reinitialization.
				if (Math.Abs(StartXPosition.ValueInMeter - xStartParam.ValueInMeter) < Tolerance.Default &&
				    Math.Abs(EndXPosition.ValueInMeter - xEndParam.ValueInMeter) < Tolerance.Default)
				{
					return;
				}

				StartXPosition.Value = xStartParam.Value;
				EndXPosition.Value = xEndParam.Value;

				this.InitializeTopology();
			}
		}

		public void InitializeTopology()
		{
			InitializeTopology(null);
		}

		public void InitializeTopology(TransformFunctionUv3D uvTransformation)
		{
			// Clears topologies and caches, including the bounding box, before rebuilding.
			this.ClearTopologies();
			PlateTopology.Name = Name + " Plate topology";
			StiffenerTopology.Name = Name + " Stiffener topology";
			EppTopology.Name = Name + " EPP topology";


			this._trimmedSurfaces.Clear();
			this._initialCurvesUVTransformed.Clear();
			this._boundingBox = null;

			if (SectionTable != null)
			{
				// Dropping the table also strips the transform from all three topologies through
				// the setter.
				this.SectionTable = null;
			}

			// If any reference surface is unresolved, the method stops here, leaving empty
			// topologies.
			if (RefSurfaces.Any(rs => rs.Surface == null))
			{
				Console.WriteLine("Missing geometry on panel " + Name);
				return;
			}
			AddSurfaces(RefSurfaces.Select(s => s.Surface).ToList());

			var startCurve = IntersectionHelper.GetPanelStartCurve(this, this.PlateTopology)?.Curve;
			var endCurve = IntersectionHelper.GetPanelEndCurve(this, this.PlateTopology)?.Curve;
			if (startCurve != null)
			{
				// Arc length is converted from meters to millimeters, e.g. 2.5 m gives 2500; a
				// missing curve leaves the previous value untouched.
				LengthStartMillimeter = startCurve.GetArcLength() * 1000;
			}

			if (endCurve != null)
			{
				LengthEndMillimeter = endCurve.GetArcLength() * 1000;
			}


			UpdateStartAndEnd();

			// UseAcisIfPossible was set during AddSurfaces; a supplied transformation goes to the
			// plate topology only, and no section table is created in that case.
			if (uvTransformation != null && UseAcisIfPossible)
			{
				PlateTopology.TranformFunctionUv3D = uvTransformation;
				UpdateUVTopology();
				return;
			}

			if (UseAcisIfPossible && UseSectionTable(out EnumUVPlane uvPlane))
			{
				CreateSectionTable(uvPlane);
				UpdateUVTopology();
			}
		}

		private StructuralType StructureType
		{
			get
			{
				// A panel without a StructuralObject parent is treated as a cross section.
				var structure = this.GetParent() as StructuralObject;
				if (structure == null)
				{
					return StructuralType.CrossSection;
				}
				return structure.Type;
			}
		}

		private void ClearTopologies(bool stiffenersChanged = true, bool platesChanged = true)
		{
			// Each cleared topology gets a fresh GeometryPart; the EPP topology is cleared
			// whenever either plates or stiffeners change.
			if (platesChanged)
			{
				this.PlateTopology.Clear();
				this.PlateTopology.GeometryPart = new GeometryPart();
			}

			if (stiffenersChanged)
			{
				this.StiffenerTopology.Clear();
				this.StiffenerTopology.GeometryPart = new GeometryPart();
			}

			if (platesChanged || stiffenersChanged)
			{
				this.EppTopology.Clear();
				this.EppTopology.GeometryPart = new GeometryPart();
			}
		}

		public bool HasPanelGeometryChanged()
		{
			// Geometry counts as changed when the trimmed surface count differs from the reference
			// surface count, or when HaveRefSurfacesChanged reports it.
			return _trimmedSurfaces.Count != RefSurfaces.Count || HaveRefSurfacesChanged();
		}

		public void ResetTopologies(ref bool stiffenersChanged, ref bool platesChanged)
		{
			if (HasPanelGeometryChanged())
			{
				// reference geometry has changed, reinitialize topology
				this.InitializeTopology();
				GeometryLastLoaded = DateTime.Now;
				// Both flags are forced true so the caller treats both topologies as rebuilt.
				platesChanged = true;
				stiffenersChanged = true;
				return;
			}
			else
			{
				// only clear plate/stiffener data that has changed
				this.ClearTopologies(stiffenersChanged, platesChanged);
				// Refills only the changed topologies from the existing trimmed surfaces, without
				// trimming again; EPP is refilled if either kind changed.
				foreach (Surface surf in _trimmedSurfaces)
				{
					if (platesChanged)
					{
						this.PlateTopology.Add(surf);
					}
					if (stiffenersChanged)
					{
						this.StiffenerTopology.Add(surf);
					}
					if (platesChanged || stiffenersChanged)
					{
						this.EppTopology.Add(surf);
					}
				}
			}

			// Restores section table curves for rebuilt topologies; the stiffener topology only
			// when it still carries a UV transform.
			if (SectionTable != null)
			{
				if (platesChanged)
				{
					this.ResetSectionTable(this.PlateTopology);
				}

				if (stiffenersChanged && StiffenerTopology.TranformFunctionUv3D != null)
				{
					this.ResetSectionTable(this.StiffenerTopology);
				}
			}
		}

		private void ResetSectionTable(RefTopology topology)
		{
			// Curves are matched by name against the cached UV-transformed originals; unmatched
			// curves are left as they are.
			foreach (var curve in topology.GetCurvesForAcisTopology())
			{
				Curve initialCurveUVTransformed;
				if (_initialCurvesUVTransformed.TryGetValue(curve.Name, out initialCurveUVTransformed))
				{
					// Seam names are captured before CopyFrom and restored only when there were
					// some, so an empty list takes the cached names.
					var oldSeamNames = curve.SeamNames.ToList();
					curve.CopyFrom(initialCurveUVTransformed);
					if (oldSeamNames.Count > 0)
					{
						curve.SeamNames.Clear();
						curve.SeamNames.AddRange(oldSeamNames);
					}
				}
			}
			// Post-processing runs once after all curves are restored.
			topology.PostProcessAfterUVTransform();
		}

		public void UpdateRelations(bool removeBadResults = true)
		{
			List<ResultItem> results = new List<ResultItem>();
			// Uses defaults apart from disabling plate splitting and merging; failed objects are
			// deleted unless the caller opts out.
			this.UpdateRelations(results, allowSplittingAndMergingPlates: false);
			if (removeBadResults)
			{
				StructuralPartModel.DeleteFailedObjects(results);
			}
		}

		/// <summary>
		/// Updates relations and optionally deletes objects (plates/stiffeners) which failed to be created on the geometry (e.g. for plates too small or stiffeners outside plating)
		/// </summary>
		/// <param name="removeBadResults"> true if the objects failing should be removed from the model, false if they will remain.</param>
		/// <param name="scantlingsChange"> the type of scantlings affected. Plate changes can result in the merging/splitting of plates.</param>
		/// <param name="allowSplittingAndMergingPlates">Only apply to changes to plates, ignored otherwise</param>
		public void UpdateRelations(bool removeBadResults, ScantlingsChange scantlingsChange, bool allowSplittingAndMergingPlates = false)
		{
			List<ResultItem> results = new List<ResultItem>();
			// PlatesOnly skips stiffeners and StiffenersOnly skips plates; any other value updates
			// both. Numbering is never updated from this overload.
			this.UpdateRelations(results,
								 updateNumbering: false,
								 adjustLastPlateStrake: true,
								 updatePlates: scantlingsChange != ScantlingsChange.StiffenersOnly,
								 updateStiffeners: scantlingsChange != ScantlingsChange.PlatesOnly,
								 allowSplittingAndMergingPlates: allowSplittingAndMergingPlates);
			if (removeBadResults)
			{
				StructuralPartModel.DeleteFailedObjects(results);
			}
		}

		/// <summary>
		/// Runs synchronously, so its exceptions propagate to the caller.
		/// </summary>
		public void UpdateRelations(List<ResultItem> badResults, bool updateNumbering = false, bool adjustLastPlateStrake = true, bool updatePlates = true,
			bool updateStiffeners = true, bool allowSplittingAndMergingPlates = false)
		{
			// DeleteFailingObjects is false, so failures are only collected in badResults and
			// deletion is left to the caller.
			var options = new BuildTopologyOptions()
			{
				UpdateNumbering = updateNumbering,
				AdjustLastPlateStrake = adjustLastPlateStrake,
				AllowSplittingAndMergingPlates = allowSplittingAndMergingPlates,
				DeleteFailingObjects = false,
			};

			// When both flags or neither are set, ScantlingsChange keeps its default value.
			if (updatePlates && !updateStiffeners)
			{
				options.ScantlingsChange = ScantlingsChange.PlatesOnly;
			}
			else if (!updatePlates && updateStiffeners)
			{
				options.ScantlingsChange = ScantlingsChange.StiffenersOnly;
			}

			this.BuildTopology(badResults, options);
		}



		public void BuildTopology()
		{
			// Runs with default options; whether failed objects are deleted depends on the default
			// of DeleteFailingObjects.
			this.BuildTopology(new BuildTopologyOptions());
		}

		public void BuildTopology(BuildTopologyOptions options)
		{
			List<ResultItem> result = new List<ResultItem>();
			this.BuildTopology(result, options);
			// Here deletion follows the options, unlike the UpdateRelations overloads, which
			// decide it with their own flag.
			if (options.DeleteFailingObjects)
			{
				StructuralPartModel.DeleteFailedObjects(result);
			}
		}
		#endregion Topology creation
	}
}
