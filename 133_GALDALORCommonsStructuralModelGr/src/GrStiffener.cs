/*
 * Renders one stiffener as a selectable triangle mesh inside a composite 3D primitive, and handles
 * its colors, label, tooltip, view filtering and related-primitive lookup. Generate clears the
 * children and fills the per-view-case materials. It then builds vertex, normal and index lists
 * through either the main-frame bracket path or the regular path. Both paths get curve points,
 * direction vectors and normal vectors from TransverseStiffenerGeometry and end in
 * PrepareStiffenerWebAndFlange, which dispatches to tube, web and flange builders that append to
 * the same lists. A property snapshot taken in Generate is later checked by
 * IsInSyncWithStiffenerModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.StructuralModel.Graphics.Model;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Service.Model;
using GeomPoint3D = OBBEBEX.One.Geometry.Point3D;
using GeomVector3D = OBBEBEX.One.Geometry.Vector3D;
using MeshGeometry = OBBEBEX.One.Graphics.MeshGeometry;

namespace GALDALOR.Commons.StructuralModel.Graphics
{
    /// <summary>
    /// Graphic for one Stiffener. For transverse stiffeners, GetReference reports the Id of the
    /// first stiffener in the parent group, which is the same stiffener Generate puts into the mesh
    /// Tag.
    /// </summary>
    public class GrStiffener : Primitive3D, IColorCodeToApply, IReferencable<Guid>
    {
		
        #region Fields

        public int NumberBottom;
        public int NumberTop;

		/// <summary>
		/// Snapshot of the stiffener's model properties taken in Generate. It stays null until
		/// Generate runs past the plate-stiffener check, and IsInSyncWithStiffenerModel then
		/// reports false.
		/// </summary>
		StiffenerModelProperties stiffenerProperties;

		/// <summary>
		/// Billboard label showing the stiffener IdNo. It is null while hidden, and only
		/// SetLabelVisibility creates or removes it.
		/// </summary>
		private OBBEBEX.One.Graphics.Model _textModel;

		#endregion

		#region Properties

		/// <summary>
		/// Read from DisplayOptions at every access, so a changed option takes effect on the next
		/// Generate.
		/// </summary>
		private double _boundaryLineThickness => DisplayOptions.BoundaryCurveLineThickness;

		public Stiffener Stiffener { get; }

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="GrStiffener"/> class.
		/// </summary> 
		/// <remarks>Constructor</remarks>
		/// <param name="target">Data flow target </param>
		/// <param name="stiffener">Stiffener associated with graphic</param>
		public GrStiffener(IDataFlowTarget target, IGraphicsFactory factory, Stiffener stiffener)
            : base(target, "GrStiffener_" + stiffener.IdNo, factory)
		{
			// The primitive name passed to the base is "GrStiffener_" plus IdNo, so IdNo 42 gives
			// "GrStiffener_42".
			Stiffener = stiffener;
			RegenOnViewcaseChanged = true;
		}

        /// <summary>
        /// Check is the result visible?
        /// </summary>
        public override bool IsResultVisible(OBBEBEX.One.Graphics.Model model)
        {
            // Plate stiffeners get no result display, and Generate also returns before building
            // any geometry for them.
            if (Stiffener.IsPlateStiffener)
                return false;

            return true;
        }

        #region Methods

        /// <summary>
        /// The graphic elements are created and added to this composite primitive.
        /// </summary>
        /// <param name="viewCases">Specific graphical representation of an entity</param>
		public override void Generate(ICollection<IViewCase> viewCases)
        {
			// Children from an earlier run are removed first, so repeated Generate calls do not
			// stack meshes, edges or normal markers.
			Clear();

			if (Stiffener.IsPlateStiffener)
				return;

			// The snapshot is taken before the path check, so a stiffener without a path still
			// gets a snapshot even though no mesh is built.
			stiffenerProperties = new StiffenerModelProperties(Stiffener);
			if(Stiffener.Path == null)
                return;

            // Must run before the _viewCaseValues lookups below, which read the line color and
            // materials from the slot of the default Scantlings view case.
            CreateViewCaseValues(viewCases, _factory);

            var projectViewCase = ViewCaseHelper.GetDefaultViewCase(viewCases, "Scantlings");

	        // For transverse stiffeners the mesh Tag ends up as the first stiffener of the parent
	        // group, or null when there is no group. This matches what GetReference returns. Other
	        // stiffeners tag themselves.
	        var plate = Stiffener.Type != StiffenerType.Transverse
		        ? Stiffener
		        : Stiffener?.ParentGroup?.Stiffeners.FirstOrDefault();

	            // The name uses the invariant culture, so the IdNo text does not depend on the
	            // machine's number format. The initial Tag is replaced further down.
	            var stiffenerModel = new MeshGeometryModel(_factory)
	            {
		            Name = Stiffener.IdNo.ToString(System.Globalization.CultureInfo.InvariantCulture),
		            Tag = Stiffener,
		            IsSelectable = true
	            };

	            // The builders below append to these three lists. Indices refer to positions in
	            // vertexList, so every builder must append to the same lists in order.
	            var stiffenerMeshGeometry = new MeshGeometry(_factory);
                var vertexList = new List<GeomPoint3D>();
                var meshNormals = new List<GeomVector3D>();
                var indices = new List<int>();

                // Main-frame stiffeners add end-bracket triangles before the regular web and
                // flange. Both builders log and swallow exceptions, which leaves whatever was
                // appended up to that point.
                if (Stiffener.IsMainFrameStiffener)
                {
                    CreateMainFrameStiffenerMeshVertexAndIndices(Stiffener, vertexList, meshNormals, indices);
                }
                else
                {
	                CreateStiffenerMeshVertexAndIndices(Stiffener, vertexList, meshNormals, indices);
                }

                

                // Select(...).ToList() creates new list objects, so the vertex collection and the
                // boundary-edge builder do not hold the builder lists themselves.
                var positions = vertexList.Select(point => point).ToList();
                var vertexCollection = new VertexCollection(_factory)
                {
                    Positions = positions,
                    Normals = meshNormals.Select(vertex => vertex).ToList(),
                    TextureCoordinates = null
                };
                stiffenerMeshGeometry.Vertices = vertexCollection;

                var indexCollection = new IndexCollection(_factory)
                {
                    Indices = indices
                };
                stiffenerMeshGeometry.TriangleIndices = indexCollection;

                stiffenerModel.Geometry = stiffenerMeshGeometry;
                // Boundary edges come from the same triangles. They are drawn in the Scantlings
                // line color with the display-option thickness.
                CreateLinesBoundaryEdges(_factory, this, indices, positions, false, Stiffener,
                    _viewCaseValues[projectViewCase.Index].LineColor, _boundaryLineThickness);

                // This replaces the Tag set at construction with the stiffener chosen above, which
                // for transverse stiffeners is the group's first stiffener.
                stiffenerModel.Tag = plate;
                // Front and back materials both come from the Scantlings slot. For that case,
                // CreateViewCaseValues fills both with the same stiffener color material.
                stiffenerModel.Material = _viewCaseValues[projectViewCase.Index].Material;
                stiffenerModel.BackMaterial = _viewCaseValues[projectViewCase.Index].BackMaterial;
                Add(stiffenerModel);

                // Normal markers are generated only after the mesh has been added. The earlier
                // returns mean this never happens for plate stiffeners or stiffeners without a
                // path.
                GenerateNormals(viewCases);

            if (Stiffener != null)
            {
                // The graphic-model tag list holds only the stiffener itself. It is set only when
                // a mesh was built.
                Stiffener.TagForGraphicModel = new List<object> { Stiffener };
            }
            Tag = Stiffener;

            // Progress is reported during a normal import but not during a resource import.
            if (ImportOptions.IsImporting && !ImportOptions.IsResourceImporting)
            {
                ImportOptions.UpdateProgress("Generating Stiffener graphics", "");
            }
		}

        /// <summary>
        /// Returns false when either argument is missing or when the span killer is a stiffener on
        /// the same panel. Any other object counts as a connection, including stiffeners on other
        /// panels and objects that are not stiffeners.
        /// </summary>
        public static bool IsSpanKillerAConnection (Stiffener stiffener, object spanKiller)
        {
            if (spanKiller == null || stiffener == null)
            {
                return false;
            }
            if (spanKiller is Stiffener && (spanKiller as Stiffener).Panel == stiffener.Panel)
                return false;
            return true;
        }

	    /// <summary>
	    /// Fills one slot per view case in enumeration order, so slot i belongs to the i-th view
	    /// case. Only the Scantlings category is styled. Within it, Scantlings, AnalysisResults and
	    /// ImportDiagnostics always get materials, SurfaceNormals only conditionally, and every
	    /// other case or category is hidden.
	    /// </summary>
	    protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            // Sized to the view case count before the loop, so SetViewCaseValue can address every
            // index.
            ResizeViewCaseValues(viewCases.Count);

            int index = 0;

            foreach (var viewCase in viewCases)
            {
                if (viewCase.Category == "Scantlings")
                {
                    if (viewCase.Name == "Scantlings")
                    {
                        // The same color material goes on front and back, with gray edge lines.
                        var colorMaterial = new ColorMaterial(_factory) {Color = DisplayOptions.StiffenerColor};
                        SetViewCaseValue(index, colorMaterial, colorMaterial, Colors.Gray);
                    }
                    else if (viewCase.Name == "SurfaceNormals")
                    {
                        var parentPanel = Stiffener.ParentGroup?.ParentPanel;
                        // Styled only for a min-max view case on a stiffener with a parent panel.
                        // In that case the IdNo label is also switched on. Otherwise the slot
                        // keeps whatever ResizeViewCaseValues gave it.
                        if (viewCase is ViewCaseMinMax viewCaseMinMax && parentPanel != null)
                        {
                            var material = viewCaseMinMax.GetMaterial(100, factory);
                            SetViewCaseValue(index, material, material, OBBEBEX.One.Graphics.Colors.Black);
                            SetViewCaseLabel(index, Stiffener.IdNo.ToString(), true);
                        }
                    }
                    else if (viewCase.Name == "AnalysisResults")
                    {
                            // The two results-oriented cases use light gray RGB with a different
                            // first color argument, 125 here and 75 for ImportDiagnostics, and
                            // dark gray lines.
                            var colorMaterial2 = new ColorMaterial(_factory){Color = new Color(125, Colors.LightGray.R, Colors.LightGray.G, Colors.LightGray.B)};
                            SetViewCaseValue(index, colorMaterial2, colorMaterial2, Colors.DarkGray);
                    }
					else if (viewCase.Name == "ImportDiagnostics")
		            {
			            var colorMaterial2 = new ColorMaterial(_factory){Color = new Color(75, Colors.LightGray.R, Colors.LightGray.G, Colors.LightGray.B)};
			            SetViewCaseValue(index, colorMaterial2, colorMaterial2, Colors.DarkGray);
		            }
					else
                    {
                        SetViewCaseVisible(index, false);
                    }
                }
                else
                {
                    SetViewCaseVisible(index, false);
                }
                // Incremented for every view case, hidden or not, so slots stay aligned with
                // enumeration order.
                ++index;
            }
        }

        /// <summary>
        /// Builds a main-frame stiffener. Four web and four flange triangles form the end brackets,
        /// then the regular profile mesh is laid along the trimmed curve. All exceptions are logged
        /// and swallowed, so a failure can leave partial geometry in the lists.
        /// </summary>
        private static void CreateMainFrameStiffenerMeshVertexAndIndices(Stiffener stiffener, List<GeomPoint3D> vertexList, List<GeomVector3D> normals, List<int> indices)
        {
            try
            {
                // The arm length read from UpperBracketLa is used to offset the path end, and the
                // one read from LowerBracketLa offsets the path start, after the clamping below.
                var lowerBracketLa = stiffener.MainFrameEndBrackets.UpperBracketLa.ValueInMeter;
                var upperBracketLa = stiffener.MainFrameEndBrackets.LowerBracketLa.ValueInMeter;
                var webHeight = stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;

                var curvePoints = new List<CurvePoint>();
                var directionVectors = new List<GeomVector3D>();
                var normalVectors = new List<GeomVector3D>();

                // GetGeometry and GetWebDirections fill the curve, direction and normal lists.
                // They also return the web direction vectors at both ends and the flag
                // useAtUpperEnd, which swaps lower and upper roles further down.
                TransverseStiffenerGeometry.GetGeometry(stiffener, curvePoints, directionVectors, normalVectors,
                    false);

                TransverseStiffenerGeometry.GetWebDirections(stiffener, curvePoints, directionVectors, normalVectors,
                    out var useAtUpperEnd, out var lowerWebDirection, out var upperWebDirection);

                // Arm lengths are raised to at least the length of the matching web direction
                // vector, measured before normalization. For example, an arm of 0.3 m with a 0.5 m
                // vector gives 0.5 m, while an arm of 0.8 m stays 0.8 m.
                upperBracketLa = Math.Max(upperBracketLa, lowerWebDirection.Length);
                lowerBracketLa = Math.Max(lowerBracketLa, upperWebDirection.Length);

                // Normalized only after their lengths were used above, so the offsets below equal
                // the clamped arm lengths exactly.
                lowerWebDirection.Normalize();
                upperWebDirection.Normalize();

                var p0Lower = stiffener.Path.StartPoint + (GeomVector3D)(lowerWebDirection * upperBracketLa);
                var p0Upper = stiffener.Path.EndPoint + (GeomVector3D)(upperWebDirection * lowerBracketLa);

                // The bracket web height falls back to the profile web height when the calculate
                // flag is set or the stored value is smaller. A stored 0.2 m with a 0.35 m profile
                // web gives 0.35 m, so the result is never below the profile web height.
                var webHeightLower = stiffener.MainFrameEndBrackets.LowerBracketWebHeight.ValueInMeter;
                if (stiffener.MainFrameEndBrackets.CalculateLowerBracketWebHeight.Value ||
                    webHeightLower < webHeight)
                {
                    webHeightLower = webHeight;
                }

                var webHeightUpper = stiffener.MainFrameEndBrackets.UpperBracketWebHeight.ValueInMeter;
                if (stiffener.MainFrameEndBrackets.CalculateUpperBracketWebHeight.Value ||
                    webHeightUpper < webHeight)
                {
                    webHeightUpper = webHeight;
                }

                // Back-side stiffeners flip the web direction with -1; all other panel sides use
                // +1.
                var webFact = stiffener.PanelSideValue == PanelSides.BackSide ? -1.0 : 1.0;
                // The normal comes from the matching end of the normal list and is scaled by the
                // side factor. The ends are swapped when useAtUpperEnd is set.
                var pxLower = TransverseStiffenerGeometry.GetBracketPoint(stiffener.Path.StartPoint,
                    stiffener.Path.EndPoint, p0Lower, webHeightLower,
                    useAtUpperEnd ? normalVectors.Last() * webFact : normalVectors.First() * webFact, webHeight);
                var pxUpper = TransverseStiffenerGeometry.GetBracketPoint(stiffener.Path.EndPoint,
                    stiffener.Path.StartPoint, p0Upper, webHeightUpper,
                    useAtUpperEnd ? normalVectors.First() * webFact : normalVectors.Last() * webFact, webHeight);


                // With useAtUpperEnd set, all three lower/upper point pairs are swapped together,
                // so P0, Px and PLa for one end stay consistent with each other.
                var obj = new MainFrameParameters()
                {
                    P0Lower = useAtUpperEnd ? stiffener.Path.EndPoint : stiffener.Path.StartPoint,
                    P0Upper = useAtUpperEnd ? stiffener.Path.StartPoint : stiffener.Path.EndPoint,
                    PxLower = useAtUpperEnd ? pxUpper : pxLower,
                    PxUpper = useAtUpperEnd ? pxLower : pxUpper,
                    PLaLower = useAtUpperEnd ? p0Upper : p0Lower,
                    PLaUpper = useAtUpperEnd ? p0Lower : p0Upper
                };

                // The bracket points above were computed with the vectors as they were before this
                // call. The web and flange built later use the vectors as modified here.
                TransverseStiffenerGeometry.ModifyVectorsToTopline(stiffener, curvePoints, directionVectors,
                    normalVectors, useAtUpperEnd);

                // The larger of the Z and Y spans between the two bracket points picks the axis
                // for the next two loops. Spans that are equal within Tolerance.Snap choose Z.
                var yDist = obj.PxUpper.Y - obj.PxLower.Y;
                var zDist = obj.PxUpper.Z - obj.PxLower.Z;
                var pntLow = useAtUpperEnd ? stiffener.Path.EndPoint : stiffener.Path.StartPoint;
                var pntUpp = useAtUpperEnd ? stiffener.Path.StartPoint : stiffener.Path.EndPoint;

                // Among interior curve points only, finds the point closest along that axis to
                // each bracket point, starting from the path ends. Example along Z: start 0,
                // PxLower 1, interior points 0.2 then 0.5. Point 0.2 (distance 0.8) beats the
                // start (distance 1), then 0.5 (distance 0.5) beats 0.2, so pntLow is 0.5.
                for (var i = 1; i < curvePoints.Count - 1; i++)
                {
                    if (Math.Abs(zDist) > Math.Abs(yDist) - Tolerance.Snap)
                    {
                        if (Math.Abs(pntLow.Z - obj.PxLower.Z) > Math.Abs(curvePoints[i].Z - obj.PxLower.Z))
                        {
                            pntLow = curvePoints[i].Point3D;
                        }

                        if (Math.Abs(pntUpp.Z - obj.PxUpper.Z) > Math.Abs(curvePoints[i].Z - obj.PxUpper.Z))
                        {
                            pntUpp = curvePoints[i].Point3D;
                        }
                    }
                    else
                    {
                        if (Math.Abs(pntLow.Y - obj.PxLower.Y) > Math.Abs(curvePoints[i].Y - obj.PxLower.Y))
                        {
                            pntLow = curvePoints[i].Point3D;
                        }

                        if (Math.Abs(pntUpp.Y - obj.PxUpper.Y) > Math.Abs(curvePoints[i].Y - obj.PxUpper.Y))
                        {
                            pntUpp = curvePoints[i].Point3D;
                        }
                    }
                }

                var nearestWebCurvePoints = new List<CurvePoint>();
                var nearestWebNormalVectors = new List<GeomVector3D>();
                var nearestWebDirectionVectors = new List<GeomVector3D>();

                // Collects interior points lying outside the span between the two bracket points
                // on that axis, except the two nearest points found above. Continuing the example
                // with PxUpper at 5: 0.2 is collected, 0.5 stays as pntLow, and a point at 3 stays
                // inside the span.
                for (var i = 1; i < curvePoints.Count - 1; i++)
                {
                    if (!curvePoints[i].SamePos(pntLow, Tolerance.Snap) && !curvePoints[i].SamePos(pntUpp, Tolerance.Snap))
                    {
                        if ((Math.Abs(zDist) > Math.Abs(yDist) - Tolerance.Snap &&
                             (curvePoints[i].Z > Math.Max(obj.PxLower.Z, obj.PxUpper.Z) ||
                              curvePoints[i].Z < Math.Min(obj.PxLower.Z, obj.PxUpper.Z))) ||
                            ((Math.Abs(zDist) <= Math.Abs(yDist) - Tolerance.Snap) &&
                             (curvePoints[i].Y > Math.Max(obj.PxLower.Y, obj.PxUpper.Y) ||
                              curvePoints[i].Y < Math.Min(obj.PxLower.Y, obj.PxUpper.Y))))
                        {
                            nearestWebCurvePoints.Add(curvePoints[i]);
                            nearestWebNormalVectors.Add(normalVectors[i]);
                            nearestWebDirectionVectors.Add(directionVectors[i]);
                        }
                    }
                }

                // Points are removed only after the scan finishes, so the indices used during the
                // scan stay valid. All three lists are trimmed by value.
                foreach (var remCurvePoint in nearestWebCurvePoints)
                    curvePoints.Remove(remCurvePoint);
                foreach (var remDirVector in nearestWebDirectionVectors)
                    directionVectors.Remove(remDirVector);
                foreach (var remNormalVector in nearestWebNormalVectors)
                    normalVectors.Remove(remNormalVector);

                // If trimming left any list empty, neither bracket nor profile geometry is added.
                if (!curvePoints.Any() || !directionVectors.Any() || !normalVectors.Any())
                    return;

                obj.CurvePointList = curvePoints;
                obj.DirectionVectors = directionVectors;
                obj.NormalVectors = normalVectors;
                obj.WebFact = webFact;
                // Left flange orientation gives -1 and any other orientation +1. Both bracket ends
                // use the lower bracket flange breadth.
                obj.FlangeFact = stiffener.FlangeOrientationValue == FlangeOrientations.Left ? -1.0 : 1.0;
                obj.WebHeight = webHeight;
                obj.FlangeBreadth = stiffener.MainFrameEndBrackets.LowerBracketFlangeBreadth.ValueInMeter;
                // Order matters here. The web step rewrites the first and last entries of the
                // shared normal list, and both the bracket flange and the profile mesh below read
                // those rewritten vectors.
                PrepareMainFrameBracketsWeb(obj, vertexList, normals, indices);
                PrepareMainFrameBracketsFlange(obj, vertexList, normals, indices);

                // Without a profile, a warning is logged and only the bracket triangles remain.
                if (stiffener.ProfilePropertyEntries == null || stiffener.ProfilePropertyEntries.Count <= 0)
                {
                    LogService.Warning(Constants.LogServiceModellingCategory, "Error on stiffener " + stiffener.Name
                                                                                                    + ": No profile defined.", null, true, false, false);
                    return;
                }

                // The regular profile mesh is laid along the trimmed curve, with the rewritten end
                // normals.
                PrepareStiffenerWebAndFlange(stiffener.ProfilePropertyEntries[0].Properties, stiffener.PanelSideValue,
                    stiffener.FlangeOrientationValue, obj.FlangeBreadth, stiffener.ProfileOffset, curvePoints, directionVectors,
                    normalVectors, vertexList, normals, indices);
            }
            catch (Exception e)
            {
                // The exception is logged with the current method and swallowed. Geometry already
                // appended stays in the lists.
                LogService.Error("", System.Reflection.MethodBase.GetCurrentMethod(), e, false, false);
            }
        }

        /// <summary>
        /// Value type that carries both bracket ends to the two bracket builders. Copies share the
        /// same list instances, so list edits made by one builder are seen by the caller and by the
        /// next builder.
        /// </summary>
        private struct MainFrameParameters
        {
            public GeomPoint3D P0Lower { get; set; }
            public GeomPoint3D PxLower { get; set; }
            public GeomPoint3D PLaLower { get; set; }
            public GeomPoint3D P0Upper { get; set; }
            public GeomPoint3D PxUpper { get; set; }
            public GeomPoint3D PLaUpper { get; set; }
            public List<CurvePoint> CurvePointList { get; set; }
            public List<GeomVector3D> DirectionVectors { get; set; }
            public List<GeomVector3D> NormalVectors { get; set; }
            public double WebFact { get; set; }
            public double FlangeFact { get; set; }
            public double WebHeight { get; set; }
            public double FlangeBreadth { get; set; }
        }
        
        /// <summary>
        /// Adds two web triangles at each end: (PLa, Px, P0) and (first or last curve point, Px,
        /// P0). That makes twelve vertices with none shared. It then rewrites the end normals for
        /// later steps.
        /// </summary>
        private static void PrepareMainFrameBracketsWeb(MainFrameParameters parameters, ICollection<GeomPoint3D> vertexList, ICollection<GeomVector3D> normals, ICollection<int> indices)
        {
            if (parameters.NormalVectors == null || parameters.NormalVectors.Count <= 0 ||
                parameters.DirectionVectors == null || parameters.DirectionVectors.Count <= 0)
            {
                return;
            }
             
            // The index base is taken from the index count. This matches vertex numbering because
            // every triangle here adds three vertices and three indices, and both lists start
            // empty in Generate.
            var iterator = indices.Count;

            // First triangle
            vertexList.Add(parameters.PLaLower);
            vertexList.Add(parameters.PxLower);
            vertexList.Add(parameters.P0Lower);

            indices.Add(iterator);
            indices.Add(iterator + 1);
            indices.Add(iterator + 2);

            // One normal per triangle: the side-corrected end normal crossed with the end
            // direction vector.
            normals.Add(GeomVector3D.CrossProduct(parameters.NormalVectors.First() * parameters.WebFact,
                    parameters.DirectionVectors.First()));

            // Second triangle
            vertexList.Add(parameters.CurvePointList.First().Point3D);
            vertexList.Add(parameters.PxLower);
            vertexList.Add(parameters.P0Lower);

            indices.Add(iterator + 3);
            indices.Add(iterator + 4);
            indices.Add(iterator + 5);

            normals.Add(GeomVector3D.CrossProduct(parameters.NormalVectors.First() * parameters.WebFact,
                    parameters.DirectionVectors.First()));

            // Last triangle
            vertexList.Add(parameters.PLaUpper);
            vertexList.Add(parameters.PxUpper);
            vertexList.Add(parameters.P0Upper);

            indices.Add(iterator + 6);
            indices.Add(iterator + 7);
            indices.Add(iterator + 8);

            normals.Add(GeomVector3D.CrossProduct(parameters.NormalVectors.Last() * parameters.WebFact,
                    parameters.DirectionVectors.Last()));

            // Second last triangle
            vertexList.Add(parameters.CurvePointList.Last().Point3D);
            vertexList.Add(parameters.PxUpper);
            vertexList.Add(parameters.P0Upper);

            indices.Add(iterator + 9);
            indices.Add(iterator + 10);
            indices.Add(iterator + 11);

            normals.Add(GeomVector3D.CrossProduct(parameters.NormalVectors.Last() * parameters.WebFact,
                    parameters.DirectionVectors.Last()));

            // Recalculate first and last web direction (normal vectors)
            if (parameters.CurvePointList.Count < 2)
            {
                return;
            }

            // The end normals become the vector from the curve end point to the bracket point,
            // side-flipped and divided by the web height. Its length is the distance over the web
            // height, so 0.7 m with a 0.35 m web gives length 2.
            parameters.NormalVectors[0] = (parameters.PxLower - parameters.CurvePointList[0].Point3D) * parameters.WebFact /
                                     parameters.WebHeight;
            parameters.NormalVectors[parameters.NormalVectors.Count - 1] = (parameters.PxUpper -
                                                                   parameters.CurvePointList[parameters.CurvePointList.Count - 1]
                                                                       .Point3D) * parameters.WebFact / parameters.WebHeight;
        }

        /// <summary>
        /// Adds a flat flange strip over each bracket's PLa–Px edge, centered on that edge and
        /// FlangeBreadth wide, as two triangles per end. It reads the normal list after
        /// PrepareMainFrameBracketsWeb has rewritten its ends.
        /// </summary>
        private static void PrepareMainFrameBracketsFlange(MainFrameParameters parameters, ICollection<GeomPoint3D> vertexList, ICollection<GeomVector3D> normals, ICollection<int> indices)
        {
            if (parameters.NormalVectors == null || parameters.NormalVectors.Count <= 0 ||
                parameters.DirectionVectors == null || parameters.DirectionVectors.Count <= 0)
            {
                return;
            }

            var iterator = indices.Count;

            // The flange direction is perpendicular to the end direction vector and to the
            // side-corrected web normal, flipped by FlangeFact and normalized. The face normal is
            // the direction vector crossed with it.
            var useVec=parameters.NormalVectors.First() * parameters.WebFact;
            var flangeDirection = (Vector3DS)(GeomVector3D.CrossProduct(parameters.DirectionVectors.First(),useVec) * parameters.FlangeFact);
            flangeDirection.Normalize();

            var normal = GeomVector3D.CrossProduct(parameters.DirectionVectors.First(), flangeDirection);

            // First triangle
            var laMinus = parameters.PLaLower - flangeDirection * parameters.FlangeBreadth / 2.0;
            // The corners sit half the breadth to either side of PLa and Px; a breadth of 0.2 m
            // gives ±0.1 m.
            var laPlus = parameters.PLaLower + flangeDirection * parameters.FlangeBreadth / 2.0;
            var pxMinus = parameters.PxLower - flangeDirection * parameters.FlangeBreadth / 2.0;
            var pxPlus = parameters.PxLower + flangeDirection * parameters.FlangeBreadth / 2.0;

            vertexList.Add(laMinus);
            vertexList.Add(laPlus);
            vertexList.Add(pxMinus);
            indices.Add(iterator);
            indices.Add(iterator + 1);
            indices.Add(iterator + 2);
            normals.Add(normal);

            // Second triangle
            vertexList.Add(pxMinus);
            vertexList.Add(pxPlus);
            vertexList.Add(laPlus);
            indices.Add(iterator + 3);
            indices.Add(iterator + 4);
            indices.Add(iterator + 5);
            normals.Add(normal);

            // Same construction for the last end, using the last direction and normal vectors.
            useVec = parameters.NormalVectors.Last() * parameters.WebFact;
            flangeDirection = (Vector3DS)(GeomVector3D.CrossProduct(parameters.DirectionVectors.Last(),useVec) * parameters.FlangeFact);
            flangeDirection.Normalize();

            normal = GeomVector3D.CrossProduct(parameters.DirectionVectors.Last(), flangeDirection);

            // Third triangle
            laMinus = parameters.PLaUpper - flangeDirection * parameters.FlangeBreadth / 2.0;
            laPlus = parameters.PLaUpper + flangeDirection * parameters.FlangeBreadth / 2.0;
            pxMinus = parameters.PxUpper - flangeDirection * parameters.FlangeBreadth / 2.0;
            pxPlus = parameters.PxUpper + flangeDirection * parameters.FlangeBreadth / 2.0;

            vertexList.Add(laMinus);
            vertexList.Add(laPlus);
            vertexList.Add(pxMinus);
            indices.Add(iterator + 6);
            indices.Add(iterator + 7);
            indices.Add(iterator + 8);
            normals.Add(normal);

            //Fourth triangle
            vertexList.Add(pxMinus);
            vertexList.Add(pxPlus);
            vertexList.Add(laPlus);
            indices.Add(iterator + 9);
            indices.Add(iterator + 10);
            indices.Add(iterator + 11);
            normals.Add(normal);
        }

        /// <summary>
        /// Regular path. Reads profile entry 0, gets the curve and its vectors, adjusts them with
        /// ModifyVectorsToTopline, and passes everything to PrepareStiffenerWebAndFlange. A missing
        /// profile logs a warning, and any exception is logged and swallowed.
        /// </summary>
        public static void CreateStiffenerMeshVertexAndIndices(Stiffener stiffener,
            List<GeomPoint3D> vertexList, List<GeomVector3D> meshNormals, List<int> indices)
        {
            try
            {
                if (stiffener.ProfilePropertyEntries == null || stiffener.ProfilePropertyEntries.Count <= 0)
                {
                    LogService.Warning(Constants.LogServiceModellingCategory, "Error on stiffener " + stiffener.Name
                                                                                                    + ": No profile defined.", null, true, false, false);
                    return;
                }

                var profProperties = stiffener.ProfilePropertyEntries[0].Properties;

                var curvePoints = new List<CurvePoint>();
                var directionVectors = new List<GeomVector3D>();
                var normalVectors = new List<GeomVector3D>();

                TransverseStiffenerGeometry.GetGeometry(stiffener, curvePoints, directionVectors, normalVectors,false);

                // Only useAtUpperEnd is needed here; the end web directions are discarded.
                TransverseStiffenerGeometry.GetWebDirections(stiffener, curvePoints, directionVectors, normalVectors,
                    out var useAtUpperEnd,out _, out _);

                TransverseStiffenerGeometry.ModifyVectorsToTopline(stiffener, curvePoints, directionVectors,
                    normalVectors, useAtUpperEnd);


                PrepareStiffenerWebAndFlange(stiffener.ProfilePropertyEntries[0].Properties, stiffener.PanelSideValue,
                    stiffener.FlangeOrientationValue, profProperties.FlangeBreadth.ValueInMeter, stiffener.ProfileOffset, curvePoints, directionVectors,
                    normalVectors, vertexList, meshNormals, indices);
            }
            catch (Exception e)
            {
                LogService.Error("", System.Reflection.MethodBase.GetCurrentMethod(), e, false, false);
            }
        }

        /// <summary>
        /// Prepares the web and flange for a specific stiffener profile.
        /// </summary>
        /// <param name="profProperties">Profile properties</param>
        /// <param name="panelSideValue">Port, starboard, middle</param>
        /// <param name="flangeOrientationValue">Flange direction</param>
        /// <param name="flangeBreadthInM">Flange breadth in meter.</param>
        /// <param name="profileOffset">Offset of profile</param>
        /// <param name="curvePoints">Curve points</param>
        /// <param name="directionVectors">Direction vectors</param>
        /// <param name="normalVectors">Normal vectors</param>
        /// <param name="vertexList">Vertices</param>
        /// <param name="normals">Normals</param>
        /// <param name="indices">Triangle indices</param>
        public static void PrepareStiffenerWebAndFlange(ProfileProperties profProperties,
            PanelSides panelSideValue, FlangeOrientations flangeOrientationValue, double flangeBreadthInM,
            ProfileOffset profileOffset, List<CurvePoint> curvePoints, List<GeomVector3D> directionVectors,
            List<GeomVector3D> normalVectors, List<GeomPoint3D> vertexList, List<GeomVector3D> normals, List<int> indices)
        {
            // Fewer than two curve points form no segment, so nothing is added.
            if (curvePoints.Count < 2)
            {
                return;
            }

            // A circular tube replaces web and flange with a pipe, and the other profile checks
            // are skipped.
            if (profProperties.IsCircularTube)
            {
                PrepareStiffenerTube(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                    curvePoints, directionVectors, normalVectors, vertexList, normals, indices);
                return;
            }

            // Hollow box: two webs shifted half the flange breadth to either side (boxFact -1 and
            // +1), plus flanges at the root and at the top.
            if (profProperties.IsHollowBox)
            {
                PrepareStiffenerWeb(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                    profProperties.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, -1, normalVectors, vertexList,
                    normals, indices);
                PrepareStiffenerWeb(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                    profProperties.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, 1, normalVectors, vertexList, normals,
                    indices);
                PrepareStiffenerFlange(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                    profProperties.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, false, normalVectors, vertexList,
                    normals, indices);
                PrepareStiffenerFlange(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                    profProperties.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, true, normalVectors, vertexList,
                    normals, indices);
                return;
            }

            // Channel: one web shifted to the -1 side, plus root and top flanges.
            if (profProperties.IsChannelBar)
            {
                PrepareStiffenerWeb(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                    profProperties.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, -1, normalVectors, vertexList,
                    normals, indices);
                PrepareStiffenerFlange(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                    profProperties.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, false, normalVectors, vertexList,
                    normals,
                    indices);
                PrepareStiffenerFlange(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                    profProperties.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, true, normalVectors, vertexList,
                    normals,
                    indices);
                return;
            }

            // All other profiles get one web on the curve line (boxFact 0) and a top flange. The
            // flange builder adds nothing when the breadth is below Tolerance.Snap1D.
            PrepareStiffenerWeb(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                profProperties.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, 0, normalVectors, vertexList, normals,
                indices);
            PrepareStiffenerFlange(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                profProperties.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, false, normalVectors, vertexList, normals,
                indices);
            // I-bars also get a flange at the root.
            if (profProperties.IsIBar)
            {
                PrepareStiffenerFlange(profProperties, panelSideValue, flangeOrientationValue, profileOffset,
                    profProperties.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, true, normalVectors, vertexList,
                    normals, indices);
            }
        }

        /// <summary>
        /// Sweeps a pipe, sized by the profile web height, along the curve. Only positions and
        /// triangle indices from the mesh builder are appended, with positions converted to
        /// GeomPoint3D.
        /// </summary>
        internal static void PrepareStiffenerTube(ProfileProperties profileProperties, PanelSides panelSides,
            FlangeOrientations flangeDirection, ProfileOffset profileOffset, List<CurvePoint> curvePoints, List<GeomVector3D> directionVectors,
            List<GeomVector3D> normalVectors, List<GeomPoint3D> vertexList, List<GeomVector3D> normals, List<int> indices)
        {

            if (curvePoints.Count < 2)
            {
                return;
            }
            if (!profileProperties.IsCircularTube)
                return;

            // The profile offset is split into web and flange components for the current flange
            // orientation. A combined size below Tolerance.Snap counts as no offset.
            profileOffset.GetOffsetInFlangeDirection(flangeDirection, out double offsetWeb, out double offsetFlange);

            bool hasOffset = Math.Abs(offsetWeb) + Math.Abs(offsetFlange) > Tolerance.Snap;

            var facPS = panelSides == PanelSides.BackSide ? -1.0 : 1.0;

            // Two points make one straight pipe. For a centered stiffener without offset the axis
            // lies on the curve. Otherwise it is moved by the offset components plus half the web
            // height along the side-corrected normal, so a 0.2 m web lifts the axis 0.1 m.
            if (curvePoints.Count == 2)
            {
                GeomPoint3D pntFrom, pntTo;

                var webDir = normalVectors[0] * facPS;
                var flgDir = GeomVector3D.CrossProduct(webDir, directionVectors[0]);

                if (panelSides == PanelSides.Centered && !hasOffset)
                {
                    pntFrom = curvePoints[0].Point3D;
                    pntTo = curvePoints[1].Point3D;
                }
                else
                {
                    var sum = offsetFlange * webDir + offsetWeb * flgDir;
                    pntFrom = curvePoints[0].Point3D + sum + webDir * profileProperties.WebHeight.ValueInMeter * 0.5;
                    pntTo = curvePoints[1].Point3D + sum + webDir * profileProperties.WebHeight.ValueInMeter * 0.5;
                }

                var meshBuilder = new MeshGeometryBuilder(false, false);
                meshBuilder.AddPipe(pntFrom, pntTo, 0.0d, 0.0d, profileProperties.WebHeight.ValueInMeter, profileProperties.WebHeight.ValueInMeter, 20);

                vertexList.AddRange(meshBuilder.Positions.Select(p => new GeomPoint3D(p.X, p.Y, p.Z)));
                indices.AddRange(meshBuilder.TriangleIndices);
                return;
            }

            // With more points, curvePointList is built as start/end pairs, one pair per segment,
            // by repeating each inner point. Points A, B, C give A, B, B, C, which is segments A–B
            // and B–C.
            var curvePointList = new List<GeomPoint3D>();
            var locWebDir = normalVectors[0] * facPS;
            var locFlgDir = GeomVector3D.CrossProduct(locWebDir, directionVectors[0]);
            if (panelSides == PanelSides.Centered && !hasOffset)
                curvePointList.Add(curvePoints[0].Point3D);
            else
            {
                var sum = offsetFlange * locWebDir + offsetWeb * locFlgDir;
                curvePointList.Add(curvePoints[0].Point3D + sum + locWebDir * profileProperties.WebHeight.ValueInMeter * 0.5);
            }

            for (int i = 1; i < curvePoints.Count; i++)
            {
                // Coincident points that are not knuckles are skipped, so no zero-length segment
                // is made.
                if (AreCurvePointsEqualAndNotKnuckle(curvePoints[i], curvePoints[i - 1]))
                    continue;

                if (i - 1 > 0)
                    curvePointList.Add(curvePointList[curvePointList.Count - 1]);
                locWebDir = normalVectors[i] * facPS;
                locFlgDir = GeomVector3D.CrossProduct(locWebDir, directionVectors[i]);

                if (panelSides == PanelSides.Centered && !hasOffset)
                    curvePointList.Add(curvePoints[i].Point3D);
                else
                {
                    var sum = offsetFlange * locWebDir + offsetWeb * locFlgDir;
                    curvePointList.Add(curvePoints[i].Point3D + sum + locWebDir * profileProperties.WebHeight.ValueInMeter * 0.5);
                }
            }

            // AddPipes takes one value per listed point: zeros in the first list, and the web
            // height in both size lists.
            var paramList = new List<double>();
            for (var i = 0; i < curvePointList.Count; i++)
                paramList.Add(0.0d);
            var widthInM = profileProperties.WebHeight.ValueInMeter;
            var widthInMList = new List<double>();
            for (var i = 0; i < curvePointList.Count; i++)
                widthInMList.Add(widthInM);
            var heightInMList = new List<double>();
            for (var i = 0; i < curvePointList.Count; i++)
                heightInMList.Add(widthInM);


            var meshcomp= new MeshGeometryBuilder(false, false);
            meshcomp.AddPipes(curvePointList, paramList, widthInMList, heightInMList, 20);

            vertexList.AddRange(meshcomp.Positions.Select(p => new GeomPoint3D(p.X, p.Y, p.Z)));
            indices.AddRange(meshcomp.TriangleIndices);
        }

        /// <summary>
        /// Builds one web face as a strip of quads along the curve. Each kept point gets two
        /// vertices, root and tip along the side-corrected normal, and each pair is stitched to the
        /// previous pair with two triangles. boxFact 0 keeps the web on the curve line; -1 or +1
        /// shift it half the flange breadth to one side.
        /// </summary>
        internal static void PrepareStiffenerWeb(ProfileProperties profileProperties, PanelSides panelSides,
            FlangeOrientations flangeSide, ProfileOffset profileOffset, double flangeBreadthInM, List<CurvePoint> curvePoints, List<GeomVector3D> directionVectors, int boxFact,
            List<GeomVector3D> normalVectors, List<GeomPoint3D> vertexList, List<GeomVector3D> normals, List<int> indices)
        {
            if (curvePoints.Count < 2)
            {
                return;
            }

            // A shifted web needs a flange breadth to shift by, so with a breadth below
            // Tolerance.Snap1D nothing is added.
            if (boxFact != 0 && Math.Abs(flangeBreadthInM) < Tolerance.Snap1D)
                return;

            profileOffset.GetOffsetInFlangeDirection(flangeSide, out var offsetWeb, out var offsetFlange);

            var hasOffset = Math.Abs(offsetWeb) + Math.Abs(offsetFlange) > Tolerance.Snap;

            var facPS = panelSides == PanelSides.BackSide ? -1.0 : 1.0;
            GeomPoint3D p7;

            var normalStart = normalVectors.First() * facPS;
            GeomPoint3D p6;
            var flangeDirStart = GeomVector3D.CrossProduct(normalStart, directionVectors.First());

            int v6v7;
            // For a centered stiffener without offset, the web straddles the curve: a 0.3 m web
            // puts the root at -0.15 m and the tip at +0.15 m along the normal. Otherwise the root
            // sits at the curve plus the offset, and the tip is one full web height beyond it.
            if (panelSides == PanelSides.Centered && !hasOffset)
            {
                if (boxFact == 0)
                {
                    p7 = curvePoints.First().Point3D - normalStart * profileProperties.WebHeight.ValueInMeter * 0.5;
                    p6 = p7 + normalStart * profileProperties.WebHeight.ValueInMeter;
                }
                else
                {
                    // The shift is boxFact times half the breadth along direction × normal. A
                    // breadth of 0.1 m gives +0.05 m for boxFact +1 and -0.05 m for -1.
                    var boxFactorFlgDirection =
                        GeomVector3D.CrossProduct(directionVectors.First(), normalStart).Normalized();

                    p7 = curvePoints.First().Point3D - normalStart * profileProperties.WebHeight.ValueInMeter * 0.5 +
                         boxFactorFlgDirection * boxFact * flangeBreadthInM * 0.5;
                    p6 = p7 + normalStart * profileProperties.WebHeight.ValueInMeter;
                }
            }
            else
            {
                if (boxFact == 0)
                {
                    var sum = offsetFlange * normalStart + offsetWeb * flangeDirStart;
                    p7 = curvePoints.First().Point3D + sum;
                    p6 = p7 + normalStart * profileProperties.WebHeight.ValueInMeter;
                }
                else
                {
                    var boxFactorFlgDirection =
                        GeomVector3D.CrossProduct(directionVectors.First(), normalStart).Normalized();
                    var sum = offsetFlange * normalStart + offsetWeb * flangeDirStart;
                    p7 = curvePoints.First().Point3D + sum +
                         boxFactorFlgDirection * boxFact * flangeBreadthInM * 0.5;
                    p6 = p7 + normalStart * profileProperties.WebHeight.ValueInMeter;
                }
            }

            // v6v7 holds the index of the previous pair's root vertex; that pair's tip is always
            // the next index.
            vertexList.Add(p7);
            normals.Add(flangeDirStart);
            v6v7 = vertexList.Count - 1;
            vertexList.Add(p6);
            normals.Add(flangeDirStart);

            for (var i = 1; i < curvePoints.Count; i++)
            {
                // Coincident non-knuckle points are skipped. At a knuckle the duplicate point
                // keeps its own pair, so the face can take up the new direction there.
                if (AreCurvePointsEqualAndNotKnuckle(curvePoints[i], curvePoints[i - 1]))
                    continue;

                var normalCurr = normalVectors[i] * facPS;
                var flangeDirCurr = GeomVector3D.CrossProduct(normalCurr, directionVectors[i]);

                GeomPoint3D p1;

                GeomPoint3D p0;

                int v0v1;
                if (panelSides == PanelSides.Centered && !hasOffset)
                {
                    if (boxFact == 0)
                    {
                        p1 = curvePoints[i].Point3D - normalCurr * profileProperties.WebHeight.ValueInMeter / 2;
                        p0 = p1 + normalCurr * profileProperties.WebHeight.ValueInMeter;
                    }
                    else
                    {
                        var boxFactorFlgDirection =
                            GeomVector3D.CrossProduct(directionVectors[i], normalCurr).Normalized();
                        p1 = curvePoints[i].Point3D - normalCurr * profileProperties.WebHeight.ValueInMeter / 2 +
                             boxFactorFlgDirection * boxFact * flangeBreadthInM * 0.5;
                        p0 = p1 + normalCurr * profileProperties.WebHeight.ValueInMeter;
                    }
                }
                else
                {
                    if (boxFact == 0)
                    {
                        var sum = offsetFlange * normalCurr + offsetWeb * flangeDirCurr;
                        p1 = curvePoints[i].Point3D + sum;
                        p0 = p1 + normalCurr * profileProperties.WebHeight.ValueInMeter;
                    }
                    else
                    {
                        var boxFactorFlgDirection =
                            GeomVector3D.CrossProduct(directionVectors[i], normalCurr).Normalized();
                        var sum = offsetFlange * normalCurr + offsetWeb * flangeDirCurr;
                        p1 = curvePoints[i].Point3D + sum +
                             boxFactorFlgDirection * boxFact * flangeBreadthInM * 0.5;
                        p0 = p1 + normalCurr * profileProperties.WebHeight.ValueInMeter;
                    }
                }

                // Vertex normals are the side-corrected normal crossed with the direction, which
                // is perpendicular to the web face.
                vertexList.Add(p1);
                normals.Add(flangeDirCurr);
                vertexList.Add(p0);
                normals.Add(flangeDirCurr);
                // Triangles (prevRoot, root, tip) and (prevTip, prevRoot, tip) fill the quad. With
                // the first pair at 0,1 and the next at 2,3, this gives (0,2,3) and (1,0,3), after
                // which v6v7 becomes 2.
                v0v1 = vertexList.Count - 1;

                //  /|
                // / |
                //   /

                indices.Add(v6v7);
                indices.Add(v0v1 - 1);
                indices.Add(v0v1);

                //
                // |/
                // /
                indices.Add(v6v7 + 1);
                indices.Add(v6v7);
                indices.Add(v0v1);

                // Moves to the new root so the next quad joins this pair. Skipped points leave it
                // unchanged.
                v6v7 = vertexList.Count - 2;

            }
        }

        /// <summary>
        /// Builds one flange face as a strip along the curve, at the web top (flangeAtRoot false)
        /// or at the web root (true). Symmetric profiles center the flange on the web line, while
        /// others extend it the full breadth to one side. Stitching follows the same pattern as
        /// PrepareStiffenerWeb.
        /// </summary>
        internal static void PrepareStiffenerFlange(ProfileProperties profileProperties, PanelSides panelSides,
            FlangeOrientations flangeSide,  ProfileOffset profileOffset, double flangeBreadthInM, List<CurvePoint> curvePoints, List<GeomVector3D> directionVectors,
            bool flangeAtRoot,
            List<GeomVector3D> normalVectors, List<GeomPoint3D> vertexList, List<GeomVector3D> normals, List<int> indices)
        {

            // A zero flange breadth means no flange, so nothing is added.
            if (Math.Abs(flangeBreadthInM) < Tolerance.Snap1D)
                return;

            profileOffset.GetOffsetInFlangeDirection(flangeSide, out var offsetWeb, out var offsetFlange);
            var hasOffset = Math.Abs(offsetWeb) + Math.Abs(offsetFlange) > Tolerance.Snap;

            var facPS = panelSides == PanelSides.BackSide ? -1.0 : 1.0;


            var facFS = (flangeSide == FlangeOrientations.Left) && (!profileProperties.IsTBar && !profileProperties.IsIBar && !profileProperties.IsHollowBox) ? -1.0 : 1.0;

            var normalStart = normalVectors.First() * facPS;

            GeomPoint3D p5;

            var flangeDirStart = GeomVector3D.CrossProduct(normalStart, directionVectors.First());


            var flangeNormalStart = (GeomVector3D.CrossProduct(directionVectors.First(), normalStart) * facFS).Normalized();

            // For a centered stiffener without offset, the flange sits at -h/2 (root) or +h/2
            // (top) from the curve. Otherwise it sits at the curve plus the offset (root), or one
            // web height beyond that (top).
            if (panelSides == PanelSides.Centered && !hasOffset)
            {
                p5 = flangeAtRoot
                    ? curvePoints.First().Point3D - normalStart * profileProperties.WebHeight.ValueInMeter / 2.0d
                    : curvePoints.First().Point3D + normalStart * profileProperties.WebHeight.ValueInMeter / 2.0d;
            }
            else
            {
                var sum = offsetFlange * normalStart + offsetWeb * flangeDirStart;
                p5 = flangeAtRoot
                    ? curvePoints.First().Point3D + sum
                    : curvePoints.First().Point3D + sum + normalStart * profileProperties.WebHeight.ValueInMeter;
            }

            GeomPoint3D p4;
            GeomPoint3D p7;
            // T, I, box and channel profiles, and profile names containing TBAR in any letter
            // case, center the flange, so a 0.1 m breadth gives edges at ±0.05 m. Other profiles
            // run from the web line to 0.1 m on one side.
            if (profileProperties.IsTBar || profileProperties.IsIBar || profileProperties.IsHollowBox ||
                profileProperties.IsChannelBar || profileProperties.ProfileName != null && profileProperties.ProfileName.ToUpper().Contains("TBAR"))
            {
                p4 = p5 - flangeNormalStart * flangeBreadthInM / 2.0;
                p7 = p5 + flangeNormalStart * flangeBreadthInM / 2.0;
            }
            else
            {
                p4 = p5;
                p7 = p5 + flangeNormalStart * flangeBreadthInM;
            }

            // Normal of the flange face: the direction vector crossed with the flange direction.
            var n45 = GeomVector3D.CrossProduct(directionVectors.First(), flangeNormalStart);

            vertexList.Add(p4);
            normals.Add(n45);
            var lastAddedVertex = vertexList.Count - 1;
            vertexList.Add(p7);
            normals.Add(n45);

            for (var i = 1; i < curvePoints.Count; i++)
            {
                if (AreCurvePointsEqualAndNotKnuckle(curvePoints[i], curvePoints[i - 1]))
                    continue;

                var normalCurr = normalVectors[i] * facPS;
                var flangeDirCurr = GeomVector3D.CrossProduct(normalCurr, directionVectors[i]);
                var flangeNormalCurr = (GeomVector3D.CrossProduct(directionVectors[i], normalCurr) * facFS).Normalized();

                GeomPoint3D p1, p0;
                if (panelSides == PanelSides.Centered && !hasOffset)
                {
                    p1 = flangeAtRoot
                        ? curvePoints[i].Point3D - normalCurr * profileProperties.WebHeight.ValueInMeter / 2.0d
                        : curvePoints[i].Point3D + normalCurr * profileProperties.WebHeight.ValueInMeter / 2.0d;
                }
                else
                {
                    var sum = offsetFlange * normalCurr + offsetWeb * flangeDirCurr;
                    p1 = flangeAtRoot
                        ? curvePoints[i].Point3D + sum
                        : curvePoints[i].Point3D + sum + normalCurr * profileProperties.WebHeight.ValueInMeter;
                }
                if (profileProperties.IsTBar || profileProperties.IsIBar || profileProperties.IsHollowBox || profileProperties.IsChannelBar
                    || profileProperties.ProfileName != null && profileProperties.ProfileName.ToUpper().Contains("TBAR") )
                {
                    p0 = p1 - flangeNormalCurr * flangeBreadthInM / 2.0;
                    p4 = p1 + flangeNormalCurr * flangeBreadthInM / 2.0;
                }
                else
                {
                    p0 = p1;
                    p4 = p1 + flangeNormalCurr * flangeBreadthInM;
                }

                var n01 = GeomVector3D.CrossProduct(directionVectors[i], flangeNormalCurr);

                vertexList.Add(p0);
                normals.Add(n01);
                vertexList.Add(p4);
                normals.Add(n01);
                // Same stitching as the web: lastAddedVertex is the previous pair's first vertex,
                // so pairs 0,1 and 2,3 give triangles (0,2,3) and (1,0,3).
                var v0v1 = vertexList.Count - 1;

                //  /|
                // / |
                //   /
                indices.Add(lastAddedVertex);
                indices.Add(v0v1 - 1);
                indices.Add(v0v1);

                //
                // |/
                // /
                indices.Add(lastAddedVertex + 1);
                indices.Add(lastAddedVertex);
                indices.Add(v0v1);

                // Moves to the new pair's first vertex; skipped points leave it unchanged.
                lastAddedVertex = v0v1 - 1;
            }
        }

        /// <summary>
        /// True only when neither point is a knuckle and they lie within Tolerance.Snap of each
        /// other. The squared distance is compared, so no square root is needed.
        /// </summary>
        private static bool AreCurvePointsEqualAndNotKnuckle(CurvePoint cp1, CurvePoint cp2) =>
            !cp1.IsKnucklePoint() && !cp2.IsKnucklePoint() && cp1.DistanceToSquared(cp2) <Tolerance.SnapSquared;

        /// <summary>
        /// Alternative builder that takes the stiffener itself. It makes one web strip and one
        /// flange strip at the web top, with no profile offset and no skipping of coincident
        /// points. Only T-profiles, by flag or TBAR in the name, center their flange. The direction
        /// and normal lists must be at least as long as the curve point list.
        /// </summary>
        public static void PrepareStiffenerWebAndFlangeDetailed(Stiffener stiffener, double flangeBreadthInM,
            List<CurvePoint> curvePoints, List<GeomVector3D> directionVectors, List<GeomVector3D> normalVectors, 
            List<GeomPoint3D> vertexList, List<GeomVector3D> normals, List<int> indices)
        {
            if (curvePoints.Count < 2)
            {
                return;
            }

            if (stiffener.ProfilePropertyEntries == null || stiffener.ProfilePropertyEntries.Count <= 0)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Error on stiffener " + stiffener.Name
                                                                                                + ": No profile defined.", null, true, false, false);
                return;
            }

            var profProperties = stiffener.ProfilePropertyEntries[0].Properties;

            var facPS = stiffener.PanelSideValue == PanelSides.BackSide ? -1.0 : 1.0;

            GeomPoint3D p1, p0;
            GeomVector3D wbth;
            GeomVector3D pln;
            // Centered stiffeners straddle the curve by half the web height; others run from the
            // curve one full web height along the side-corrected normal.
            if (stiffener.PanelSideValue == PanelSides.Centered)
            {
                wbth = normalVectors[0] * facPS;
                p1 = curvePoints[0].Point3D - wbth * profProperties.WebHeight.ValueInMeter / 2.0;
                p0 = curvePoints[0].Point3D + wbth * profProperties.WebHeight.ValueInMeter / 2.0;
                pln = GeomVector3D.CrossProduct(wbth, directionVectors[0]);
            }
            else
            {
                p1 = curvePoints[0].Point3D;
                wbth = normalVectors[0] * facPS;
                p0 = p1 + wbth * profProperties.WebHeight.ValueInMeter;
                pln = GeomVector3D.CrossProduct(wbth, directionVectors[0]);
            }

            vertexList.Add(p1);
            normals.Add(pln);

            // v0v1 tracks the previous pair's first vertex. Each new pair adds triangles (prev,
            // new, newTip) and (prevTip, prev, newTip).
            var v0v1 = vertexList.Count - 1;

            vertexList.Add(p0);
            normals.Add(pln);

            for (var i = 1; i < curvePoints.Count; i++)
            {
                if (stiffener.PanelSideValue == PanelSides.Centered)
                {
                    wbth = normalVectors[i] * facPS;
                    p1 = curvePoints[i].Point3D - wbth * profProperties.WebHeight.ValueInMeter / 2.0;
                    p0 = curvePoints[i].Point3D + wbth * profProperties.WebHeight.ValueInMeter / 2.0;
                    pln = GeomVector3D.CrossProduct(wbth, directionVectors[i]);
                }
                else
                {
                    p1 = curvePoints[i].Point3D;
                    wbth = normalVectors[i] * facPS;
                    p0 = p1 + wbth * profProperties.WebHeight.ValueInMeter;
                    pln = GeomVector3D.CrossProduct(wbth, directionVectors[i]);
                }

                vertexList.Add(p1);
                normals.Add(pln);

                vertexList.Add(p0);
                normals.Add(pln);

                var v2v3 = vertexList.Count - 1;

                indices.Add(v0v1);
                indices.Add(v2v3 - 1);
                indices.Add(v2v3);
                indices.Add(v0v1 + 1);
                indices.Add(v0v1);
                indices.Add(v2v3);

                v0v1 = v2v3 - 1;
            }

            // flanges;

            var facFS = stiffener.FlangeOrientationValue == FlangeOrientations.Left ? -1.0 : 1.0;

            // The flange restarts at the curve start and sits at the web tip: +h/2 for centered
            // stiffeners, +h otherwise.
            p1 = curvePoints[0].Point3D;
            wbth = normalVectors[0] * facPS;

            if (stiffener.PanelSideValue == PanelSides.Centered)
            {
                p0 = curvePoints[0].Point3D + wbth * profProperties.WebHeight.ValueInMeter / 2.0;
            }
            else
            {
                p0 = p1 + wbth * profProperties.WebHeight.ValueInMeter;
            }

            // The flange direction is the direction vector crossed with the side-corrected normal,
            // negated for Left orientation and normalized.
            var fld = (Vector3DS)(GeomVector3D.CrossProduct(directionVectors[0], wbth) * facFS);
            fld.Normalize();

            GeomPoint3D p3, p2;
            if (profProperties.IsTBar || profProperties.ProfileName != null && profProperties.ProfileName.ToUpper().Contains("TBAR"))
            {
                p3 = p0 - fld * flangeBreadthInM / 2.0;
                p2 = p0 + fld * flangeBreadthInM / 2.0;
            }
            else
            {
                p3 = p0;
                p2 = p0 + fld * flangeBreadthInM;
            }


            pln = GeomVector3D.CrossProduct(directionVectors[0], fld);

            vertexList.Add(p3);
            normals.Add(pln);

            // Reset to the first flange vertex, so the flange strip never joins the web strip.
            v0v1 = vertexList.Count - 1;

            vertexList.Add(p2);
            normals.Add(pln);

            for (var i = 1; i < curvePoints.Count; i++)
            {
                p1 = curvePoints[i].Point3D;
                wbth = normalVectors[i] * facPS;
                if (stiffener.PanelSideValue == PanelSides.Centered)
                {
                    p0 = curvePoints[i].Point3D + wbth * profProperties.WebHeight.ValueInMeter / 2.0;
                }
                else
                {
                    p0 = p1 + wbth * profProperties.WebHeight.ValueInMeter;
                }
                fld = (Vector3DS)(GeomVector3D.CrossProduct(directionVectors[i], wbth) * facFS);
                fld.Normalize();
                if (profProperties.IsTBar || profProperties.ProfileName != null && profProperties.ProfileName.ToUpper().Contains("TBAR"))
                {
                    p3 = p0 - fld * flangeBreadthInM / 2.0;
                    p2 = p0 + fld * flangeBreadthInM / 2.0;
                }
                else
                {
                    p3 = p0;
                    p2 = p0 + fld * flangeBreadthInM;
                }
                pln = GeomVector3D.CrossProduct(directionVectors[i], fld);
                vertexList.Add(p3);
                normals.Add(pln);
                vertexList.Add(p2);
                normals.Add(pln);

                var v2v3 = vertexList.Count - 1;

                indices.Add(v0v1);
                indices.Add(v2v3 - 1);
                indices.Add(v2v3);
                indices.Add(v0v1 + 1);
                indices.Add(v0v1);
                indices.Add(v2v3);

                v0v1 = v2v3 - 1;

            }
        }

	    /// <summary>
	    /// Compares the snapshot from the last Generate with a fresh one using Equals. It returns
	    /// false when no snapshot exists, because a null result is not equal to true.
	    /// </summary>
	    public bool IsInSyncWithStiffenerModel()
	    {
		    return stiffenerProperties?.Equals(new StiffenerModelProperties(Stiffener)) == true;
	    }

        /// <summary>
        /// Adds one GrNormalAndAngles child per surface normal entry, generated with the same view
        /// cases and given this primitive's name.
        /// </summary>
        private void GenerateNormals(ICollection<IViewCase> viewCases)
        {
            foreach (var surfaceNormalEntry in Stiffener.SurfaceNormals)
            {
                var normalAndAngle = new GrNormalAndAngles( this, _factory, surfaceNormalEntry, Name );
                normalAndAngle.Generate(viewCases);
                Add(normalAndAngle);
            }
        }

        public override string GetTooltipText()
        {
            // Transverse bulkhead stiffeners show N/A for profile and material. All others read
            // profile entry 0 and look up the material name by its id.
            var profileName = Stiffener.Type == StiffenerType.Transverse && Stiffener.Purpose == StiffenerPurpose.Bulkhead
                ? @"N/A"
                : Stiffener.ProfilePropertyEntries[0].Properties.ProfileName;

            var materialName = Stiffener.Type == StiffenerType.Transverse && Stiffener.Purpose == StiffenerPurpose.Bulkhead
                ? "N/A"
                : GALDALOR.Nauticus.ShipData.Plugin.Model.Materials.GetNameFromId(Stiffener.MaterialId);

            var tooltip = $@"ID: {Stiffener.IdNo.ToString()}";

            // The Name line appears only when the parent panel has an external reference, and the
            // scriptable name only for parts of the global model.
            if (Stiffener.ParentGroup.ParentPanel.ExternalReference != null)
            {
                tooltip += $"\nName: {Stiffener.Name}";
            }
            if (Stiffener.ParentPart is not null && Stiffener.ParentPart.IsGlobalModel)
            {
                tooltip += $"\nScriptable name: {Stiffener.ScriptableName}";
            }

            tooltip += $"\nProfile: {profileName}\nMaterial: {materialName}";

            // Length is the straight distance between path start and end, not the distance along a
            // curved path. It is shown only above Tolerance.Snap, converted to millimeters with
            // one decimal, so 2.5 m gives 2500.0 mm.
            var dimension = Stiffener.Path.StartPoint.DistanceTo(Stiffener.Path.EndPoint);
            if (dimension > Tolerance.Snap)
            {
                dimension = dimension* 1000;
                tooltip += $"\nLength: {dimension:F1} mm";
                // Node coordinates are shown in mm using the invariant culture with at most one
                // decimal, so X = 12.3456 m gives 12345.6. When the workspace holds a frame table,
                // X is replaced by a frame expression from the first table found.
                var startFrame = (Stiffener.Path.StartPoint.X*1000).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
                var endFrame = (Stiffener.Path.EndPoint.X*1000).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
                var ft = PluginWorkspace.CurrentInstance().Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>()
                    .FirstOrDefault();
                if (ft != null)
                {
                    startFrame = GALDALOR.Nauticus.FrameTable.Plugin.Utils.FrameUtils.FrameToFrameExpression(ft.GetFrameNoAtPos(Stiffener.Path.StartPoint.X*1000));
                    endFrame = GALDALOR.Nauticus.FrameTable.Plugin.Utils.FrameUtils.FrameToFrameExpression(ft.GetFrameNoAtPos(Stiffener.Path.EndPoint.X*1000));
                }
                tooltip += $"\nNode 0: X = {startFrame}, " +
                           $"Y = {(Stiffener.Path.StartPoint.Y*1000).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture)}, " +
                           $"Z = {(Stiffener.Path.StartPoint.Z*1000).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture)}" +
                           $"\nNode 1: X = {endFrame}, " +
                           $"Y = {(Stiffener.Path.EndPoint.Y*1000).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture)}, " +
                           $"Z = {(Stiffener.Path.EndPoint.Z*1000).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture)}";
            }
            return tooltip;
        }

        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            base.AssignStandardHoverStyleMesh(isMouseOver, isSelected);
        }

        /// <summary>
        /// Parts of the global model react only to the Stiffener filter entry. Other parts send
        /// transverse stiffeners to TrvStiffener and the rest to Stiffener. A handled entry sets
        /// visibility, selectability and label and returns true; anything else, including a
        /// stiffener with no parent part, goes to the base.
        /// </summary>
        public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
	        if (Stiffener.ParentPart is not null)
	        {
		        if (Stiffener.ParentPart.IsGlobalModel)
		        {
			        if (viewFilterEntry.ItemType == SelectionFilterEnum.Stiffener)
			        {
				        SetVisibility(viewFilterEntry.Visible);
				        SetSelectability(viewFilterEntry.Selectable);
				        // The label shows only when the entry is visible and its label mode allows
				        // labels.
				        SetLabelVisibility(viewFilterEntry.Visible && LabelVisisbilityHelper.IsVisible(viewFilterEntry.LabelVisisbilityMode));
				        return true;
			        }
		        }
		        else
		        {
			        bool isTransverse = IsTransverse(Stiffener);
			        if ((viewFilterEntry.ItemType == SelectionFilterEnum.Stiffener && !isTransverse) 
			            || (viewFilterEntry.ItemType == SelectionFilterEnum.TrvStiffener && isTransverse))
			        {
				        SetVisibility(viewFilterEntry.Visible);
				        SetSelectability(viewFilterEntry.Selectable);
				        SetLabelVisibility(viewFilterEntry.Visible && LabelVisisbilityHelper.IsVisible(viewFilterEntry.LabelVisisbilityMode));
				        return true;
			        }
			        
		        }
	        }
	        return base.ApplyViewFilter(viewFilterEntry);
        }

	    public override void SetSelectability(bool isSelectable)
	    {
		    SetSelectabilityExcludeLineModels( isSelectable );
	    }

	    /// <summary>
	    /// A transverse stiffener references the first stiffener of its parent group when there is
	    /// one, so all transverse stiffeners of a group share that Id. Otherwise the stiffener's
	    /// own Id is used.
	    /// </summary>
	    public Guid GetReference()
	    {
		    if (Stiffener.Type == StiffenerType.Transverse)
		    {
			    var connection = Stiffener?.ParentGroup?.Stiffeners.FirstOrDefault();
			    if (connection != null)
			    {
				    return Stiffener.ParentGroup.Stiffeners.FirstOrDefault().Id;
			    }
		    }

		    return Stiffener.Id;
	    }

	    private string LabelContent => Stiffener.IdNo.ToString();

	    /// <summary>
	    /// Creates the label at the centre of the stiffener's bounding box only when it is missing,
	    /// and removes it only when present. Repeated calls with the same value therefore change
	    /// nothing.
	    /// </summary>
	    private void SetLabelVisibility(bool isVisible)
	    {
		    if (isVisible && _textModel == null)
		    {
			    _textModel = CreateBillboardTextModel(_factory,
				    Stiffener.GetBoundingBox().GetCentre(), LabelContent);
			    Add(_textModel);
		    }
		    else if (!isVisible && _textModel != null)
		    {
			    Remove(_textModel);
			    _textModel = null;
		    }
	    }

	    /// <summary>
	    /// Works only under a GrPanelPlate parent and returns null otherwise. Stiffeners of
	    /// global-model parts, or with no part, get every sibling stiffener primitive from the
	    /// plate. Stiffeners of other parts get only those in the same transverse or non-transverse
	    /// class.
	    /// </summary>
	    public override List<Primitive3D> GetRelatedPrimitives()
	    {
		    if (Parent is GrPanelPlate parentGrPlate)
		    {
			    var grStiffeners = parentGrPlate.GetRelatedPrimitives<GrStiffener>();
			    return Stiffener.ParentPart is null || Stiffener.ParentPart.IsGlobalModel 
				    ? grStiffeners 
				    : grStiffeners.Where(c => IsEqualDirection(c)).ToList();
		    }
		    return null;
	    }

	    /// <summary>
	    /// Primitives that are not stiffeners always pass; stiffeners pass when both or neither are
	    /// transverse.
	    /// </summary>
	    private bool IsEqualDirection(Primitive3D primitive3D)
	    {
		    return primitive3D is not GrStiffener grStiffener ||
		           IsTransverse(Stiffener) == IsTransverse(grStiffener.Stiffener);
	    }

	    /// <summary>
	    /// A stiffener counts as transverse when its type is Transverse or its purpose is Bulkhead,
	    /// so a bulkhead stiffener of any type qualifies.
	    /// </summary>
	    private static bool IsTransverse(Stiffener stiffener)
	    {
		    return stiffener.Type == StiffenerType.Transverse ||
		           stiffener.Purpose == StiffenerPurpose.Bulkhead;
	    }

	    #endregion
    }
}
