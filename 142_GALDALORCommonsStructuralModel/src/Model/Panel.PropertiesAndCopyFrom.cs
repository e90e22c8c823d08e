/*
 * Panel exposes its plates, seams and stiffeners as lists filtered from its plate and stiffener
 * groups, and copies a whole panel into this one. CopyFrom(Panel, ...) runs in a fixed order
 * inside one InitializationScope: scalar properties first, then plate, stiffener and EPP topology,
 * trimmed surfaces, section table and concepts, and finally start/end positions, projections,
 * LastModified and the copy mapping. Curve seam and limit names in the copied plate topology are
 * rewritten through ICopyMappings, using bounding-box symmetry to choose among one-to-many copies.
 * The steps share _sectionTableSortCriterion, _trimmedSurfaces and the timestamps, so later steps
 * read values that earlier ones set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Extensions;
using GALDALOR.Commons.SurfaceGeometry.Services;
using QuantityTypes;
using GALDALOR.Commons.RefGeometry;
using Enum = System.Enum;

namespace GALDALOR.Commons.StructuralModel.Model
{
	/// <summary>
	/// Model object for panels
	/// </summary>
	public partial class Panel : CompositeConcept, IPanel
	{
		/// <summary>
		/// Assigned in this code only by CopyPropertiesFrom, which takes both coordinates unchanged
		/// from the source panel even when a transformation is given.
		/// </summary>
		[XmlIgnore]
		public double StartCoordinate { get; private set; }
		[XmlIgnore]
		public double EndCoordinate { get; private set; }

		/// <summary>
		/// Needs to be set whenever the panel structure has been changed by an external model operation
		/// </summary>
		[XmlIgnore]
		public DateTime LastModified { get; private set; }

		/// <summary>
		/// Should be set whenever the panel geometry have been changed due to changes in the ref surfaces or
		/// limit curves. This will ensure that updates of any concepts only is done at need.
		/// </summary>
		[XmlIgnore]
		public DateTime GeometryLastLoaded { get; private set; }

		/// <summary>
		/// Projection type
		/// </summary>
		public EnumProjection Projection { get; set; }

		/// <summary>
		/// Value between -1 and 1 to project between boundingbox and linecurve projection (-1)
		/// </summary>		
		public double ProjectionValue { get; set; }

		/// <summary>
		/// Property to get hold of the PanelPart this Model object belongs to.
		/// </summary>
		[XmlIgnore]
		public StructuralPartModel StructuralPart => this.GetAncestor<StructuralPartModel>();

		/// <summary>
		/// Property to get hold of the structural object this Model object belongs
		/// </summary>
		[XmlIgnore]
		public StructuralObject StructuralObject => this.GetParent() as StructuralObject;

		/// <summary>
		/// Not marked XmlIgnore, so unlike the coordinates above it is serialized;
		/// CopyPropertiesFrom copies it from the source panel.
		/// </summary>
		public EnumStrakeDirection PlateStrakeDirection { get; set; }

		/// <summary>
		/// Backed by _bendingEfficiency; every set goes through SetValue and then raises a change
		/// notification by name.
		/// </summary>
		public double BendingEfficiency
		{
			get => _bendingEfficiency;
			set
			{
				SetValue(ref _bendingEfficiency, value, nameof(BendingEfficiency));
				RaisePropertyChanged(nameof(BendingEfficiency));
			}
		}

		/// <summary>
		/// Backed by _shearEfficiency, and set the same way as BendingEfficiency.
		/// </summary>
		public double ShearEfficiency
		{
			get => _shearEfficiency;
			set
			{ 
				SetValue(ref _shearEfficiency, value, nameof(ShearEfficiency));
				RaisePropertyChanged(nameof(ShearEfficiency));
			}
		}
		
		/// <summary>
		/// Returns a list longitudinal stiffeners, with usable input
		/// </summary>
		[XmlIgnore]
		public List<Stiffener> LongitudinalStiffeners => StiffenerGroups.SelectMany((group) => group.LongitudinalStiffeners).ToList();

		/// <summary>
		/// Returns a list transverse stiffeners, with usable input
		/// </summary>
		[XmlIgnore]
		public List<Stiffener> TransverseStiffeners => StiffenerGroups.SelectMany((group) => group.TransverseStiffeners).ToList();

		/// <summary>
		/// Returns a list of transverse stiffeners grouped after stiffener group, with usable input
		/// </summary>
		[XmlIgnore]
		public List<IGrouping<StiffenerGroup, Stiffener>> TransverseStiffenersGrouped => TransverseStiffeners.GroupBy(s => s.ParentGroup).ToList();

		/// <summary>
		/// Returns a list vertical stiffeners, with usable input
		/// </summary>
		[XmlIgnore]
		public List<Stiffener> VerticalStiffeners => StiffenerGroups.SelectMany((group) => group.VerticalStiffeners).ToList();

		/// <summary>
		/// Keeps the result of surf.CreateCopy() rather than surf itself.
		/// </summary>
		private void AddTrimmedSurface(Surface surf)
		{
			var surfaceCopy = surf.CreateCopy();
			_trimmedSurfaces.Add(surfaceCopy);
		}

		public void AddRefSurface(RefSurface refSurf)
		{
			RefSurfaces.Add(refSurf);
			// Stamping GeometryLastLoaded here is the baseline for HaveRefSurfacesChanged below.
			GeometryLastLoaded = DateTime.Now;
		}

		private bool HaveRefSurfacesChanged()
		{
			// Uses >=, so a surface modified at exactly the load time counts as changed; with no
			// ref surfaces the result is false.
			return RefSurfaces.Any(refSurf => refSurf.Surface.LastModified >= GeometryLastLoaded);
		}

		/// <summary>
		/// Returns all level 1 function-types, being part of the references refGeometry
		/// </summary>
		[XmlIgnore]
		public List<EnumSurfaceFunctionType> FunctionTypes => RefSurfaces.Where(s => s.Surface != null).
			SelectMany(s => s.Surface.SubFunctionTypes).ToList();

		/// <summary>
		/// Yields one entry per ref surface that has a Surface, duplicates kept, whereas
		/// FunctionTypes flattens each surface's SubFunctionTypes.
		/// </summary>
		[XmlIgnore]
		public List<EnumSurfaceFunctionTypeLevel2> FunctionTypesLevel2 => RefSurfaces.Where(s => s.Surface != null).
			Select(s => s.Surface.FunctionTypeLevel2).ToList();

		/// <summary>
		/// Checks if all the reference-surfaces are one of the given types.
		/// </summary>
		/// <param name="specifiedLevel1Types"></param>
		/// <returns></returns>
		public bool IsAccordingToSpecifiedTypes(params EnumSurfaceFunctionType[] specifiedLevel1Types)
		{
			// Returns true when the panel has no surface concepts. Otherwise each concept must be
			// purely of the given types and have no girder code on itself or its split surface.
			foreach (SurfaceConceptBase concept in GetSurfaceConceptsOnPanel())
			{
				if (!concept.IsSurfacePurelyOfTypes(specifiedLevel1Types.ToList()))
					return false;
				if (concept.ThisOrSplitSurfaceHasGirderCode())
					return false;
			}
			return true;
		}

		public List<PlateStrake> GetAllPlateStrakes()
		{
			// Keeps the order of PlateGroups; the Select is an identity projection.
			return PlateGroups.OfType<PlateStrake>().Select(gr => gr).ToList();
		}

		public List<GeneralPlateGroup> GetAllGeneralPlateGroups()
		{
			return PlateGroups.OfType<GeneralPlateGroup>().Select(gr => gr).ToList();
		}

		/// <summary>
		/// Gets all PlateGroupIndexedFace in a panel
		/// </summary>
		/// <returns></returns>
		public List<PlateGroupIndexedFace> GetAllIndexedFaceGroups()
		{
			return PlateGroups.OfType<PlateGroupIndexedFace>().Select(gr => gr).ToList();
		}

		public List<PlateStrake> GetAllValidPlateStrakes()
		{
			// Only groups flagged Error are dropped; any other validity value is kept.
			return GetAllPlateStrakes().Where(s => s.Validity != EnumValidation.Error).ToList();
		}

		public List<PlateGroup> GetAllPlateGroups()
		{
			return PlateGroups.ToList();
		}

		public List<PlateGroup> GetAllValidPlateGroups()
		{
			return PlateGroups.Select(gr => gr).
				Where(s => s.Validity != EnumValidation.Error).ToList();
		}

		/// <summary>
		/// Gets all valid plates in a panel
		/// </summary>
		/// <returns></returns>
		public List<Plate> GetAllValidPlates()
		{
			// Validity is checked per plate, so a valid plate inside a group flagged Error is
			// still returned.
			return PlateGroups.SelectMany(gr => gr.Plates).
				Where(s => s.Validity != EnumValidation.Error).ToList();
		}

		public List<PlateSeam> GetAllPlateSeams()
		{
			// Seams come only from GeneralPlateGroup instances; strakes and indexed-face groups
			// contribute none.
			return GetAllGeneralPlateGroups().SelectMany(gr => gr.Seams).ToList();
		}

		public List<PlateSeam> GetAllValidPlateSeams()
		{
			return GetAllGeneralPlateGroups().
				SelectMany(gr => gr.Seams).Where(s => s.Validity != EnumValidation.Error).ToList();
		}

		public List<Stiffener> GetAllStiffeners()
		{
			return StiffenerGroups.SelectMany(g => g.Stiffeners).ToList();
		}


		/// <summary>
		///     Copy the geometry from the given panel
		/// </summary>
		/// <param name="panel">Panel to base geometry on</param>
		/// <param name="transInfo"></param>
		/// <param name="mapping"></param>
		/// <param name="newXStart"></param>
		/// <param name="newXEnd"></param>
		/// <param name="isTransverseBulkheadScantlingsPanelOfSurface"></param>
		public void CopyFrom(Panel panel, TransformationInfo transInfo = null, ICopyMappings mapping = null ,
			LengthParameter newXStart = null, LengthParameter newXEnd = null,  bool isTransverseBulkheadScantlingsPanelOfSurface = false)
		{
			// Every copy step runs inside this scope, which receives the undo/redo, data flow,
			// journal and geometry async services and is disposed when the block exits, also on an
			// exception.
			using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(),
				GetJournalService(), GeometryAsyncService.Service))
			{
				// Do not copy PanelName
				CopyPropertiesFrom(panel, transInfo, newXStart, newXEnd);

				// copy topology
				PlateTopology.CopyFrom(panel.PlateTopology, transInfo);
				// Only curves of the plate topology get their seam and limit names remapped; the
				// stiffener and EPP topologies are copied with their names unchanged.
				MapCurveSeamAndLimitNames(PlateTopology, mapping);
				StiffenerTopology.CopyFrom(panel.StiffenerTopology, transInfo);
				EppTopology.CopyFrom(panel.EppTopology, transInfo);

				// Panels flagged as transverse bulkhead scantlings panels skip the trimmed
				// surfaces here and the face mapping further down.
				if(!isTransverseBulkheadScantlingsPanelOfSurface)
					foreach (var surface in panel._trimmedSurfaces)
					{
						_trimmedSurfaces.Add(surface.CreateCopy(transInfo));
					}


				// Copy the sectiontable
				if (panel.SectionTable != null && UseSectionTable(out var sortUV))
				{
					SectionTable = new SectionTable(RefSurfaces.Select(rs => rs.Surface).ToList(), SectionTableLocationPlane,
						_sectionTableSortCriterion, sortUV);
					SectionTable.CopyFrom(panel.SectionTable, transInfo);

					// UV topology is refreshed only when a section table was rebuilt.
					UpdateUVTopology();
				}

				// Plates are always copied here, after topology and section table are in place.
				CopyConceptsFrom(panel, true, mapping, transInfo);

				// The check uses the source panel's face count: faces are mapped only if the
				// source had any.
				if (!isTransverseBulkheadScantlingsPanelOfSurface && panel.PlateTopology.Faces.Count > 0)
				{
					MapFacesToConcepts(new List<ResultItem>());
				}

				

				// Positions are built from this panel's expressions, which CopyPropertiesFrom
				// already set to newXStart/newXEnd or to the source's values.
				CreatePanelHelper.AddStartEndPositions(StructuralObject, panel,
					new LengthParameter(StartXPosition.Expression), new LengthParameter(EndXPosition.Expression));

				CreatePanelHelper.SetProjections(StructuralObject);

				LastModified = DateTime.Now;

				// The panel-to-panel mapping is recorded last; with a null mapping nothing is
				// recorded.
				mapping?.AddNewMapping(panel, this);
			}
		}

		public void CopyFrom(IEnumerable<Panel> subPanels)
		{
			// Properties come only from the first sub-panel, with no transformation, while
			// concepts from every sub-panel accumulate. An empty sequence copies nothing but still
			// calls UpdateRelations.
			bool onlyOnce = true;
			foreach (var subPanel in subPanels)
			{
				if (onlyOnce)
				{
					CopyPropertiesFrom(subPanel, null);
					onlyOnce = false;
				}

				// With a null mapping, copied names are not remapped.
				CopyConceptsFrom(subPanel, true, null);
			}

			UpdateRelations();
		}

		private void CopyPropertiesFrom(Panel panel, TransformationInfo transInfo,
			LengthParameter newXStart = null, LengthParameter newXEnd = null)
		{
			PlateStrakeDirection = panel.PlateStrakeDirection;
			SectionTableLocationPlane = panel.SectionTableLocationPlane;

			if (transInfo != null)
			{
				// A transformation may change the sort criterion, for example when the copy is
				// mirrored, so it is passed through TransformSortCriterion instead of being
				// copied.
				_sectionTableSortCriterion = transInfo.TransformSortCriterion(panel._sectionTableSortCriterion);
			}
			else
			{
				_sectionTableSortCriterion = panel._sectionTableSortCriterion;
			}

			StartCoordinate = panel.StartCoordinate;
			EndCoordinate = panel.EndCoordinate;

			// Example: with newXStart given as "x1" the start expression becomes "x1", otherwise
			// it takes the source's start expression.
			StartXPosition.Expression = newXStart != null
				? newXStart.Expression
				: panel.StartXPosition.Expression;

			EndXPosition.Expression = newXEnd != null
				? newXEnd.Expression
				: panel.EndXPosition.Expression;

			Projection = panel.Projection;
			ProjectionValue = panel.ProjectionValue;

			PlateStrakeDirection = panel.PlateStrakeDirection;
			BendingEfficiency = panel.BendingEfficiency;
			ShearEfficiency = panel.ShearEfficiency;
			UseAcisIfPossible = panel.UseAcisIfPossible;
		}

		public void RemapPlatesWhenLimitsHaveChanged()
		{
		}

		/// <summary>
		/// For each curve/surface is some limits/seams, map the seam and limit names on curves to surfaceLimitConcept and seamConcept Names
		/// </summary>
		/// <param name="topology"></param>
		/// <param name="mapping"></param>
		private static void MapCurveSeamAndLimitNames(RefTopology topology, ICopyMappings mapping)
		{
			// Seam names and limit names of each curve are mapped with the symmetry taken from
			// that curve's bounding box.
			foreach (var curve in topology.CurveReferences.Select(cr => cr.Curve))
			{
				MapCurveNames(curve.SeamNames, mapping, curve.BoundingBox.GetSymmetryForMappingOfGeneralPanel3d());
				// This snapshot is taken before mapping, so the loop below acts only on limit
				// names that MapCurveNames left unchanged.
				var origLimitNames = new List<string>(curve.LimitNames);
				MapCurveNames(curve.LimitNames, mapping, curve.BoundingBox.GetSymmetryForMappingOfGeneralPanel3d());

				// The loop iterates a copy because LimitNames is modified inside it.
				foreach (var limitName in curve.LimitNames.ToList())
				{
					if (origLimitNames.Contains(limitName))
					{
						// Handles names of the form "old_contour_limit" + X + "new_contour_limit"
						// + Y; both markers are 17 characters long. Example:
						// "old_contour_limitAnew_contour_limitB" finds the second marker at 18, 18
						// + 17 = 35 < 36, so Y = "B".
						if (limitName.StartsWith("old_contour_limit"))
						{
							var index = limitName.IndexOf("new_contour_limit", 17, StringComparison.Ordinal);
							if (index > 16 && index + 17 < limitName.Length)
							{
								var oldName = limitName.Substring(index + 17);

								// If Y was itself an original limit name and has a copy, the name
								// is rebuilt with the copy's name put in place of Y and swapped
								// into the list.
								if (origLimitNames.Contains(oldName) && mapping != null && mapping.TryGetCopy(oldName, out var newName))
								{
									var newLimitName = limitName.Replace(oldName, newName);
									curve.LimitNames.Remove(limitName);
									curve.LimitNames.Add(newLimitName);
								}
							}
						}
					}
				}
			}
		}


		private static void MapCurveNames(List<string> names, ICopyMappings mapping, EnumSymmetry symmetry)
		{
			// With no mapping, a null list or an empty list, the names stay as they are.
			if (mapping == null || names == null || names.Count <= 0)
				return;
			var origNames = new List<string>(names);
			names.Clear();
			foreach (var name in origNames)
			{
				bool add = true;
				// A direct copy mapping wins; otherwise the one-to-many mappings of
				// SurfaceLimitConcept are searched for a key whose limit name equals this name.
				if (mapping.TryGetCopy(name, out string newName))
				{
					names.Add(newName);
					add = false;
				}
				else
				{
					var limitConceptMappingList = mapping.GetOneToManyMappings<SurfaceLimitConcept>()
						.Find(s => s.Key.GetLimitName() == name);

					// When no key matches, Find returns a default pair whose Value is null, and
					// the name falls through to be kept unchanged.
					if (limitConceptMappingList.Value != null && limitConceptMappingList.Value.Count > 0)
					{
						// For PandS symmetry every copy's limit name replaces the original.
						// Otherwise only the first copy whose own symmetry matches takes its
						// place, and if none matches the original name is kept.
						if (symmetry == EnumSymmetry.PandS)
						{
							names.AddRange(limitConceptMappingList.Value.Select(c => c.GetLimitName()));
							add = false;
						}
						else
						{
							var newNameForSymmetry = limitConceptMappingList.Value.Find(lim => GetSymmetry(lim) == symmetry)
								?.GetLimitName();
							if (!string.IsNullOrEmpty(newNameForSymmetry))
							{
								names.Add(newNameForSymmetry);
								add = false;
							}
						}
					}
				}

				if (add)
					names.Add(name);
			}
		}

		/// <summary>
		/// The symmetry of the limit's curve takes precedence over that of its surface limit's
		/// surface. A null limit, or one with neither, yields N.
		/// </summary>
		private static EnumSymmetry GetSymmetry(SurfaceLimitConcept limit)
		{
			if (limit == null)
				return EnumSymmetry.N;
			var curve = limit.Curve.Value?.Curve;
			if (curve != null)
				return curve.BoundingBox.GetSymmetryForMappingOfGeneralPanel3d();
			var surf = limit.SurfaceLimit?.Surface;
			if (surf != null)
				return surf.BoundingBox.GetSymmetryForMappingOfGeneralPanel3d();
			return EnumSymmetry.N;
		}

		/// <summary>
		///     Copy concepts from another panel
		/// </summary>
		/// <param name="panel"></param>
		/// <param name="copyPlates"></param>
		/// <param name="mapping"></param>
		/// <param name="transInfo"></param>
		public void CopyConceptsFrom(Panel panel, bool copyPlates,
			ICopyMappings mapping, TransformationInfo transInfo = null)
		{
			// Face plate groups, stiffener groups and cutouts are copied before plate groups;
			// plates only when copyPlates is true.
			CopyFacePlateGroups(panel, transInfo);
			CopyStiffenerGroups(panel, transInfo, mapping);
			CopyCutOuts(panel, transInfo, mapping);
			if (copyPlates)
				CopyPlateGroups(panel, transInfo, mapping);
		}

		private void CopyPlateGroups(Panel panel, TransformationInfo transInfo, ICopyMappings mapping)
		{
			foreach (var pGroup in panel.PlateGroups)
			{
				var strake = pGroup as PlateStrake;
				if(strake != null)
                {
					// Each strake becomes a new strake on this panel with the source strake's
					// name.
					var copyStrake = CreatePlateStrake(strake.Name);
					copyStrake.CopyFrom(strake, transInfo, mapping);
				}
                else
                {
					var generalPlateGr = pGroup as GeneralPlateGroup;
					if (generalPlateGr != null)
					{
						// Every source GeneralPlateGroup is merged into this panel's first general
						// plate group; a new one, named after the source group, is created only if
						// none exists yet.
						var firstGenPlateGr = GetAllGeneralPlateGroups().FirstOrDefault();
						firstGenPlateGr ??= CreateGeneralPlateGroup(generalPlateGr.Name);
						firstGenPlateGr.CopyFrom(generalPlateGr, transInfo, mapping);
                    }
                    else
                    {
						var indexedFaceGr = pGroup as PlateGroupIndexedFace;
						if (indexedFaceGr != null)
						{ 
							// Indexed-face groups are copied into new groups. A plate group of any
							// other type is not copied.
							var copyIndexedFace = CreatePlateGroupIndexedFace(indexedFaceGr.Name);
							copyIndexedFace.CopyFrom(indexedFaceGr, transInfo, mapping);
						}
					}
				}
			}
		}

		private void CopyFacePlateGroups(Panel panel, TransformationInfo transInfo)
		{
			foreach (var facePlateGr in panel.FacePlateGroups)
			{
				var copyFacePlate = CreateFacePlateGroup(facePlateGr.Name);
				copyFacePlate.CopyFrom(facePlateGr, transInfo);
			}
		}

		private void CopyStiffenerGroups(Panel panel, TransformationInfo transInfo, ICopyMappings mapping)
		{
			foreach (StiffenerGroup stiffenerGr in panel.StiffenerGroups)
			{
				// When the copy is a reflection about the centre line, a group in which no
				// stiffener can be mirrored is skipped entirely; a group with at least one
				// mirrorable stiffener is copied as a whole.
				if (transInfo != null && transInfo.IsReflectionAboutCentreLine() && !stiffenerGr.Stiffeners.Any(s => s.CanMirror()))
						continue;

				var copyStiffenerGr = CreateStiffenerGroup(stiffenerGr.Name);
				copyStiffenerGr.CopyFrom(stiffenerGr, transInfo, mapping);
			}
		}

		private void CopyCutOuts(Panel panel, TransformationInfo transInfo, ICopyMappings mapping = null)
		{
			foreach (var cutout in panel.CutOuts)
			{
				CopyCutOut(cutout, transInfo, mapping, true);
			}
		}

        public void CopyCutOut(CutOut cutout, TransformationInfo transInfo, ICopyMappings mapping = null, bool setInternalBoundaryReference = false)
        {
            CutOut copyCutout;
            // Only GeneralCutOut and SimplifiedCutout are copied; any other cutout type is skipped
            // without creating anything.
            switch (cutout)
            {
                case GeneralCutOut _:
                    copyCutout = CreateGeneralCutOut(cutout.Name, true);
                    break;
                case SimplifiedCutout _:
                    copyCutout = CreateSimplifiedCutout(cutout.Name);
                    break;
                default:
                    return;
            }
            copyCutout.CopyFrom(cutout, transInfo, mapping);

            // Only callers passing true, such as CopyCutOuts, get the internal boundary copied.
            // Example: ScriptableName "CO1" gives a boundary curve named "CO1_Curve" whose seam
            // names are set to ["CO1"].
            if (!setInternalBoundaryReference) return;
            copyCutout.InternalBoundary =
                cutout.InternalBoundary?.CreateCopy(transInfo, copyCutout.ScriptableName + "_Curve");
            if (copyCutout.InternalBoundary != null)
                copyCutout.InternalBoundary.SeamNames = new List<string> { copyCutout.ScriptableName };
        }
    }
}
