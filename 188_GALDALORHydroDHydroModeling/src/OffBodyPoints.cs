/*
 * Defines a set of off-body points for a hydro loading condition or a multi-body model, in one of
 * three modes chosen by Type: taken from the nodes of an element model, generated as a regular X/Y
 * grid on the free surface, or listed point by point. For the grid mode, Initialize sizes the grid
 * from the waterline panels of the panel model, and GetPointsGridGlobal blanks out grid points
 * found near or inside the hull by FindWaterlineSegments,
 * TraverseElementModelToGetPanelCentersAndNormalsOnWaterLine and IsOffbodyPointInsidePanelModel.
 * GetOffbodyPointsFileContent writes that same grid as nodes and quadrilateral elements into SIF
 * text. Render dispatches on Type to one of three drawing paths. In a multi-body model, listed
 * points can be copied from another body's listed points in global coordinates.
 */
using GALDALOR.Commons.Graphics;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using System;

namespace GALDALOR.HydroD.HydroModeling
{
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using OBBEBEX.One.Geometry;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;
    using GALDALOR.Sesam.Commons.ElementModel;
    using GALDALOR.Commons.ModelCore;
    using System.Xml.Serialization;
    using GALDALOR.Sesam.Commons.Hydro.Analysis;
    using GALDALOR.HydroD.Core;
    using GALDALOR.Sesam.Commons.IO;

    /// <summary>
    /// The parent kinds are declared here; IsPartOfMultiBodyModel later tells which kind of parent
    /// this instance actually has, and many methods branch on it.
    /// </summary>
    [RequiredParent(typeof(LoadingCondition), typeof(MultiBodyModel))]
    [ConceptMultiplicity(0, 1)]
    public class OffBodyPoints : CompositeConcept, IElementModelBasedConcept, IRenderable
    {
        /// <summary>
        /// Keys passed to CreateLocalizedValidationResult by the validation methods;
        /// ImportSpecifiedOffbodyPoints is also used as the key of the action registered in the
        /// static constructor.
        /// </summary>
        private enum LocalizationKeys
        {
            MaxPointXEqualToOrLessThanMinPointX,
            MaxPointYEqualToOrLessThanMinPointY,
            ElementModelNotSpecified,
            ElementModelHasError,
            ElementModelHigherOrderSuperelement,
            ElementModelHasOffbodyPointsNotOnFreeSurface,
            InvalidNumberOfSteps,
            ImportSpecifiedOffbodyPoints,
            InputCoordinateSystemIsNotSupportedForMultiBody
        }

        /// <summary>
        /// Created on first access by the OffbodyPoints getter, which also hooks up
        /// OnOffbodyPointsCollectionChanged.
        /// </summary>
        private RelationalList<OffbodyPoint> offbodyPoints;
        /// <summary>
        /// Resolved on each read of ImportSpecifiedOffbodyPointsFrom; only meaningful in a
        /// multi-body model with the Specified type.
        /// </summary>
        private Reference<Body> importSpecifiedOffbodyPointsFrom;
        private SpecifiedOffbodyPointsCoordinateSystemType specifiedOffbodyPointsCoordinateSystemType;
        private OffBodyPointsType type;
        private Reference<ElementModel> elementModel;
        /// <summary>
        /// Read only by the element-model mode: added to node positions when drawing and to node Z
        /// values during validation.
        /// </summary>
        private Direction3D? translation;
        private Color color;
        private Length offbodyPointDiameter;
        private Length minPointX;
        private Length maxPointX;
        /// <summary>
        /// Null is accepted by IsPointsGridDataValid, and GetPointsGridGlobal then uses 20 steps,
        /// but ValidateNumberOfSteps reports null as an error in the grid mode.
        /// </summary>
        private int? numberOfStepsX;
        private Length minPointY;
        private Length maxPointY;
        private int? numberOfStepsY;

        static OffBodyPoints()
        {
            // Registers the import action for every OffBodyPoints instance, with
            // CanImportSpecifiedOffbodyPoints deciding whether it is available.
            ConceptAction.Register<OffBodyPoints>(LocalizationKeys.ImportSpecifiedOffbodyPoints, x =>
            {
                x.ImportSpecifiedOffBodyPoints();
            }, x => x.CanImportSpecifiedOffbodyPoints(), true);


        }

        /// <summary>
        /// Imports specified offbody points from the selected body's off body points (assuming that they are consistent)
        /// </summary>
        public void ImportSpecifiedOffBodyPoints()
        {
            // Repeats the availability check so a direct or scripted call does nothing when the
            // action would be disabled; it also guarantees the reference below has a value.
            if (!CanImportSpecifiedOffbodyPoints())
            {
                return;
            }
            Body sourceBody = ImportSpecifiedOffbodyPointsFrom.Value;
            // Takes the first OffBodyPoints under the source body's loading condition; the
            // null-conditional yields null when the body has no loading condition, and the import
            // then adds nothing.
            OffBodyPoints offbodyPoints = sourceBody.LoadingCondition.Value?.FindFirst<OffBodyPoints>();
            if (offbodyPoints != null)
            {
                // Points stored in the global system need no extra step; points stored in the
                // input system are first mapped by the source loading condition's input-to-global
                // transform.
                Matrix3D sourceBodyLocalOffbodyPointsToSourceBodyGlobalTransform = Matrix3D.Identity;
                if (offbodyPoints.IsSpecifiedInputCoordinateSystem)
                {
                    sourceBodyLocalOffbodyPointsToSourceBodyGlobalTransform = offbodyPoints.GetLoadingCondition().GetInputToGlobalTransform();
                }

                // Existing points in this list are kept, so the copied points are appended, and
                // running the import twice appends the same points again.
                foreach (OffbodyPoint op in offbodyPoints.OffbodyPoints)
                {
                    // Wave elevation points are skipped; only ordinary off-body points are copied.
                    if (!op.IsWaveElevationPoint)
                    {
                        // The coordinate-system transform is combined with the source body's own
                        // transformation matrix, so the copied coordinates are in the multi-body
                        // global frame that this instance requires (CanImport demands the global
                        // system here).
                        Matrix3D totalTransform = sourceBodyLocalOffbodyPointsToSourceBodyGlobalTransform * sourceBody.BodyTransformationMatrix;
                        var offBodyPointLocal = new Position3D(op.X.Value, op.Y.Value, op.Z.Value);
                        var offBodyPointGlobal = totalTransform.Transform(offBodyPointLocal);
                        var newOffBodyPoint = new OffbodyPoint();
                        // The new point is added to the list first and its coordinates are filled
                        // in afterwards.
                        OffbodyPoints.Add(newOffBodyPoint);
                        newOffBodyPoint.X = offBodyPointGlobal.X;
                        newOffBodyPoint.Y = offBodyPointGlobal.Y;
                        newOffBodyPoint.Z = offBodyPointGlobal.Z;

                    }

                }
            }
        }


        /// <summary>
        /// True only when this instance is in a multi-body model, uses the Specified type with
        /// global coordinates, has a source body selected, and that body's off-body points are also
        /// of the Specified type.
        /// </summary>
        public bool CanImportSpecifiedOffbodyPoints()
        {
            if (IsPartOfMultiBodyModel && this.Type == OffBodyPointsType.Specified && this.IsSpecifiedGlobalCoordinateSystem)
            {
                if (ImportSpecifiedOffbodyPointsFrom.HasValue)
                {
                    // A missing loading condition or missing off-body points on the source body
                    // makes the comparison null-versus-Specified, which gives false.
                    return ImportSpecifiedOffbodyPointsFrom.Value.LoadingCondition.Value?.GetOffBodyPoints()?.Type == OffBodyPointsType.Specified;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Leaves color, point diameter and coordinate system type at their field defaults; only
        /// the two-argument constructor sets them.
        /// </summary>
        public OffBodyPoints()
        {

        }

        /// <summary>
        /// New instances start red, with a 1 m point diameter and points in the global coordinate
        /// system.
        /// </summary>
        public OffBodyPoints(CompositeConcept parent, string name)
            : base(parent, name)
        {
            color = (Color)Colors.Red;

            offbodyPointDiameter = 1.0 * Length.Metre;
            specifiedOffbodyPointsCoordinateSystemType = SpecifiedOffbodyPointsCoordinateSystemType.Global;
        }

        protected override void Initialize()
        {
            // Twenty steps on each axis give 21 points per axis, 441 grid points in all.
            NumberOfStepsX = 20;
            NumberOfStepsY = 20;

            //Set offbody point coordinate ranges:
            GetPanelModel();
            // Fallback range of -100 m to 100 m on both axes, kept when no waterline panels are
            // found.
            MinPointX = -100.0 * Length.Metre;
            MinPointY = -100.0 * Length.Metre;
            MaxPointX = 100.0 * Length.Metre;
            MaxPointY = 100.0 * Length.Metre;

            //Calculate waterline segments:
            var panelCentersGlobal = new List<Position3D>();
            var panelNormalsGlobal = new List<Vector3D>();
            var panelDimensions = new List<Length>();
            // Fills three parallel lists, one entry per panel cutting the waterline: centre,
            // normal and diagonal length.
            FindWaterlineSegments(panelCentersGlobal, panelNormalsGlobal, panelDimensions);
            if (panelCentersGlobal.Count > 0)
            {
                Length minx = panelCentersGlobal.Min(point => point.X);
                Length miny = panelCentersGlobal.Min(point => point.Y);
                Length maxx = panelCentersGlobal.Max(point => point.X);
                Length maxy = panelCentersGlobal.Max(point => point.Y);

                //Set offbody point coordinate ranges:
                if (minx < maxx)
                {
                    Length diff = (maxx - minx);
                    Length meanx = 0.5 * (maxx + minx);
                    MinPointX = meanx - diff;
                    MaxPointX = meanx + diff;
                }
                // Same rule for Y; e.g. centres from -10 m to 10 m give a grid from -20 m to 20 m.
                if (miny < maxy)
                {
                    Length diff = (maxy - miny);
                    Length meany = 0.5 * (maxy + miny);
                    MinPointY = meany - diff;
                    MaxPointY = meany + diff;
                }
            }
        }

        /// <summary>
        /// Yields only the objects the current mode reads, so changes to them lead to an update of
        /// this concept.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            if (IsTypeFromElementModel)
            {
                yield return ElementModel.Value;
            }

            if (IsTypeFromPointsGrid)
            {
                yield return GetPanelModel();
            }

            if (IsTypeSpecified)
            {
                foreach (var offbodyPoint in OffbodyPoints)
                {
                    yield return offbodyPoint;
                }
            }

            // In a multi-body model the grid and import logic read every body and its loading
            // condition, so all of them are listed as dependencies.
            if (IsPartOfMultiBodyModel)
            {
                var mbm = this.GetAncestor<MultiBodyModel>();
                yield return mbm;

                foreach (var body in mbm.Bodies)
                {
                    yield return body;
                    yield return body.LoadingCondition.Value;
                }
            }
        }

        /// <summary>
        /// Candidate element models offered for the ElementModel property.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<ElementModel> ElementModelList => ElementModelHelper.GetCandidateElementModels(this);

        /// <summary>
        /// Checks the grid setup used by GetPointsGridGlobal and the renderers: each max must be
        /// strictly above its min and any given step count must be positive; a null step count
        /// passes here.
        /// </summary>
        private bool IsPointsGridDataValid()
        {
            if (MaxPointX <= MinPointX)
            {
                return false;
            }
            if (NumberOfStepsX.HasValue)
            {
                if (NumberOfStepsX.Value <= 0)
                {
                    return false;
                }
            }
            if (MaxPointY <= MinPointY)
            {
                return false;
            }
            if (NumberOfStepsY.HasValue)
            {
                if (NumberOfStepsY.Value <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Estimates of waterline panel centers and normals are made with point to plane distances. 
        /// The points may not be inside the model even if in the hull volume.
        /// </summary>
        /// <param name="waterlinePanelNormalsGlobal">Should point outwards, positive direction</param>
        /// <param name="waterlinePanelDimensions">Largest panel diagonal length in panel</param>
        static private bool IsOffbodyPointInsidePanelModel(Position3D pointGlobal, List<Position3D> waterlinePanelCentersGlobal, List<Vector3D> waterlinePanelNormalsGlobal, List<Length> waterlinePanelDimensions)
        {
            // Starts at double.MaxValue so the first panel measured always becomes the closest.
            double mindist = double.MaxValue;
            Length lengthUnit = Length.Metre;
            int npanels = waterlinePanelCentersGlobal.Count;
            // Without waterline panels nothing counts as inside, so every grid point is kept.
            if (npanels == 0)
            {
                return false;
            }
            int closestPanelIndex = -1;
            // Linear search for the waterline panel whose centre is nearest to the point, measured
            // in metres.
            for (int ip = 0; ip < npanels; ip++)
            {
                double dist = waterlinePanelCentersGlobal[ip].ToPoint3D(lengthUnit).DistanceTo(pointGlobal.ToPoint3D(lengthUnit));
                if (dist < mindist)
                {
                    mindist = dist;
                    closestPanelIndex = ip;
                }
            }
            if (closestPanelIndex < 0)
            {
                return false;
            }
            Position3D closestPanelPosition = waterlinePanelCentersGlobal[closestPanelIndex];
            // Cosine of the angle between the panel normal and the direction from the panel centre
            // to the point; multiplied by the distance below it gives the signed distance along
            // the normal.
            double proj = Vector3D.DotProduct((pointGlobal - closestPanelPosition).ToVector3D(lengthUnit).Normalized(), waterlinePanelNormalsGlobal[closestPanelIndex]);
            // A point more than a tenth of the panel diagonal behind the panel, against the
            // normal, counts as inside.
            if (proj * mindist < -0.1 * waterlinePanelDimensions[closestPanelIndex].ConvertTo(lengthUnit))
            {
                //Inside
                return true;
            }
            // Points up to half a diagonal in front of the panel also count; e.g. with a 2 m
            // diagonal a point 0.8 m out along the normal gives 0.8 < 1.0 and is excluded, while
            // one 1.5 m out is kept.
            if (proj * mindist < 0.5 * waterlinePanelDimensions[closestPanelIndex].ConvertTo(lengthUnit))
            {
                //Inside if on free surface
                return true;
            }
            return false;
        }

        private void FindWaterlineSegments(List<Position3D> panelCentersGlobal, List<Vector3D> panelNormalsGlobal, List<Length> panelDimensions)
        {
            // The lists are cleared first, so callers may pass lists that already hold data.
            panelCentersGlobal.Clear();
            panelNormalsGlobal.Clear();
            panelDimensions.Clear();

            if (this.IsPartOfMultiBodyModel)
            {
                // Only bodies whose hydro model has a panel model contribute.
                foreach (Body b in this.FindParent<MultiBodyModel>().Bodies.Where(b => b.HydroModel.HasValue && b.HydroModel.Value.GetPanelModel() != null))
                {
                    var pm = b.HydroModel.Value.GetPanelModel();
                    var em = pm.ElementModel.Value?.GetModel();
                    // A body without an element model or a loading condition ends the whole
                    // search; segments already collected from earlier bodies stay in the lists.
                    if (em == null)
                    {
                        return;
                    }
                    var lc = b.LoadingCondition.Value;
                    if (lc == null)
                    {
                        return;
                    }

                    // Each body's transformation matrix is passed so the segments of all bodies
                    // end up in one common global frame.
                    TraverseElementModelToGetPanelCentersAndNormalsOnWaterLine(panelCentersGlobal, panelNormalsGlobal, panelDimensions, pm, em, lc, b.BodyTransformationMatrix);
                }
            }
            else
            {
                // Single-body case: uses the panel model of the parent loading condition.
                LoadingCondition lc = this.GetLoadingCondition();
                PanelModel pm = lc?.GetPanelModel();
                if (pm == null || !pm.ElementModel.HasValue)
                {
                    return;
                }
                var em = pm.ElementModel.Value?.GetModel();
                if (em == null)
                {
                    return;
                }
                // No body matrix is passed, so the traversal uses the identity for it.
                TraverseElementModelToGetPanelCentersAndNormalsOnWaterLine(panelCentersGlobal, panelNormalsGlobal, panelDimensions, pm, em, lc);
            }
        }

        private void TraverseElementModelToGetPanelCentersAndNormalsOnWaterLine(List<Position3D> panelCentersGlobal, List<Vector3D> panelNormalsGlobal,
            List<Length> panelDimensions, PanelModel pm, SuperElementModel model, LoadingCondition lc, Matrix3D? multiBodyTranslation = null)
        {
            Length lengthUnit = Length.Metre;

            var inputToGlobal = lc.GetInputToGlobalTransform();
            bool symmetryYZ = pm.SymmetryYZ;
            bool symmetryXZ = pm.SymmetryXZ;
            // A panel model without a translation contributes a zero translation vector.
            var transformation = (pm.Translation?.ToVector3D(lengthUnit)) ?? default(Vector3D);
            var multiBodyTranslationMatrix = multiBodyTranslation ?? Matrix3D.Identity;

            // The symmetry flags and the translation are handed to the traversal, which calls the
            // callback with a matrix m for each superelement it visits.
            model.TraverseSuperElements(symmetryYZ, symmetryXZ, transformation, (shn, se, m) =>
            {
                // Maps superelement coordinates to global: superelement matrix, then the loading
                // condition's input-to-global transform, then the body matrix (identity for a
                // single body).
                var totalTransformation = m * inputToGlobal * multiBodyTranslationMatrix;

                foreach (Plate element in se.Elements.OfType<Plate>())
                {
                    // Plates listed in any dipole element group are not treated as waterline
                    // panels.
                    if (pm.DipoleElements.Any(de => de.ElementNumbers.Contains(element.ElementNumber)))
                    {

                        continue;

                    }
                    // Only the first returned pressure-side centre and normal are used, and only
                    // when both arrays exist and have matching lengths.
                    element.GetHydroPressureSideNormals(se, 1, out Point3D[] cp, out Vector3D[] no);
                    if (cp != null && no != null && cp.Length == no.Length)
                    {
                        var nodeCoordinates = element.GetPoints(se);
                        if (nodeCoordinates == null || nodeCoordinates.Length == 0)
                        {
                            // A plate without node coordinates leaves the callback, so the
                            // remaining plates of that superelement are not examined.
                            return;
                        }

                        var pt = cp[0];
                        // The normal is carried through the transformation as a second point,
                        // centre minus normal; subtracting the two transformed points later
                        // cancels the translation. The stored normal is therefore the transformed
                        // negation of the pressure-side normal.
                        var p2 = pt - no[0];
                        var centergl = totalTransformation.Transform(pt.ToPosition3D(lengthUnit)).ToPoint3D(lengthUnit);
                        var midnormalgl = totalTransformation.Transform(p2.ToPosition3D(lengthUnit)).ToPoint3D(lengthUnit);

                        var fullPanelgl = new Point3D[nodeCoordinates.Length];
                        for (int i = 0; i < nodeCoordinates.Length; i++)
                        {
                            // All corner nodes are transformed to global so the panel's vertical
                            // extent can be tested.
                            fullPanelgl[i] = totalTransformation.Transform(nodeCoordinates[i].ToPosition3D(lengthUnit)).ToPoint3D(lengthUnit);
                        }

                        double minz = fullPanelgl.Min(x => x.Z);
                        double maxz = fullPanelgl.Max(x => x.Z);

                        // Panels lying flat at z = 0 within 1e-6 are not counted as waterline
                        // panels.
                        if ((maxz - minz) < 1e-6 && Math.Abs(maxz) < 1e-6)
                        {
                            //Panel in free surface (any panel parallel to free surface within numeric precision) is allowed
                            //so that offbody points are not included in the free surface
                        }
                        else if (maxz >= 0 && minz <= 0)
                        {
                            // Panels that reach from at or below z = 0 to at or above it are kept,
                            // e.g. corners at z = -2 and z = 1; panels wholly above or below are
                            // ignored. The diagonal comes from the element bounds in superelement
                            // coordinates and is stored as metres.
                            double diag = Hydrostatics.GetDiagonalLength(element.GetBounds(se));
                            panelCentersGlobal.Add(centergl.ToPosition3D(lengthUnit));
                            panelNormalsGlobal.Add((midnormalgl - centergl).Normalized());
                            panelDimensions.Add(diag * lengthUnit);
                        }
                    }
                }
            });
        }

        internal Position3D[,] GetPointsGridGlobal()
        {
            // Returns null for an invalid setup, which RenderPointsGrid and
            // GetOffbodyPointsFileContent both check.
            if (!IsPointsGridDataValid())
            {
                return null;
            }

            // A null step count falls back to 20.
            var noOfStepsX = NumberOfStepsX.GetValueOrDefault(20);
            var noOfStepsY = NumberOfStepsY.GetValueOrDefault(20);

            // Step counts are intervals, so each axis has one more point than steps.
            var pnts = new Position3D[noOfStepsX + 1, noOfStepsY + 1];

            // Spacing per axis; e.g. -100 m to 100 m in 20 steps gives 10 m.
            var dx = (MaxPointX - MinPointX) / noOfStepsX;
            var dy = (MaxPointY - MinPointY) / noOfStepsY;

            var panelCentersGlobal = new List<Position3D>();
            var panelNormalsGlobal = new List<Vector3D>();
            var panelDimensions = new List<Length>();
            // Waterline segments are rebuilt on each call, so the grid always reflects the current
            // panel model.
            FindWaterlineSegments(panelCentersGlobal, panelNormalsGlobal, panelDimensions);

            for (int ix = 0; ix < noOfStepsX + 1; ix++)
            {
                for (int iy = 0; iy < noOfStepsY + 1; iy++)
                {
                    // All grid points lie on the free surface, z = 0 in the global frame.
                    var pntgl = new Position3D(MinPointX + ix * dx, MinPointY + iy * dy, 0 * Length.Metre);
                    if (!IsOffbodyPointInsidePanelModel(pntgl, panelCentersGlobal, panelNormalsGlobal, panelDimensions))
                    {
                        pnts[ix, iy] = pntgl;
                    }
                    else
                    {
                        // Points found inside or close to the hull are kept in the array as
                        // Undefined, so the grid shape and indices stay fixed for the file writer.
                        pnts[ix, iy] = Position3D.Undefined;
                    }
                }
            }

            return pnts;
        }

        private void RenderFromElementModel(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            if (!this.ElementModel.HasValue)
            {
                return;
            }

            // Nothing is drawn when the element model has no loaded model.
            var se = this.ElementModel.Value?.GetModel();
            if (se == null)
            {
                return;
            }
            var lc = GetLoadingCondition();
            // Without a loading condition points are drawn in the global frame unchanged.
            var globalToInputTransformInputFrame = lc?.GetGlobalToInputTransform() ?? Matrix3D.Identity;
            var translationTransform = Translation.ToTranslationMatrix3D(Length.Metre);

            // Nodes more than 1e-6 m above or below the free surface disqualify their element.
            var freeSurfaceTolerance = options.Convert(1e-6 * Length.Metre);
            const int duplicatePointToleranceDecimals = 6;
            double pointRadius = options.Convert(OffbodyPointDiameter);

            int sphereDiv = options.GetSphereDivisions();
            var mb = new MeshGeometryBuilder();
            // Used as a set of rounded points so a node shared by several elements gets one
            // sphere.
            var offbodyPointDict = new Dictionary<Point3D, Point3D>();

            se.TraverseSuperElements((shn, se, m) =>
            {
                // Each node is mapped through the inverse of the traversal matrix and then through
                // Translation.
                var globalToLocalTransformMatrix = m.Inverse();

                foreach (var el in se.Elements.Where(e => e.ElementType == ElementType.ELMTYPE_OFFBODYP))
                {
                    bool found = true;
                    var corners = new List<Point3D>();
                    foreach (var i in el.NodeIndices)
                    {
                        var p = se.NodeCoordinates[i];

                        //local to global
                        var pgl = translationTransform.Transform(globalToLocalTransformMatrix.Transform(p));
                        // One off-surface node drops the whole element, including corners already
                        // gathered.
                        if (Math.Abs(pgl.Z) > freeSurfaceTolerance)
                        {
                            found = false;
                            break;
                        }

                        //Global to input frame
                        var pLocal = globalToInputTransformInputFrame.Transform(pgl);
                        // Rounding to six decimals makes near-equal positions share one key; e.g.
                        // 1.0000004 and 0.9999996 both become 1.000000 and yield one sphere.
                        var p2 = new Point3D(Math.Round(pLocal.X, duplicatePointToleranceDecimals),
                            Math.Round(pLocal.Y, duplicatePointToleranceDecimals),
                            Math.Round(pLocal.Z, duplicatePointToleranceDecimals));
                        corners.Add(p2);
                    }
                    if (found)
                    {
                        foreach (var c in corners)
                        {
                            if (!offbodyPointDict.ContainsKey(c))
                            {
                                mb.AddSphere(c, pointRadius, sphereDiv);
                                offbodyPointDict.Add(c, c);
                            }
                        }
                    }
                }
            });
            // All spheres of this mode go into one mesh drawn in the concept's color.
            var mg = mb.ToMeshGeometry(factory);
            var geometryModelOffbodyPoints = context.Create<MeshGeometryModel>(factory, 666);
            geometryModelOffbodyPoints.Material = geometryModelOffbodyPoints.BackMaterial = new ColorMaterial(factory, (GALDALOR.Commons.Graphics.Color)this.Color);
            geometryModelOffbodyPoints.Geometry = mg;

            context.AddModel(geometryModelOffbodyPoints, false);
        }

        private void RenderPointsGrid(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            if (!IsPointsGridDataValid())
            {
                return;
            }

            var lc = this.GetLoadingCondition();
            var pnts = GetPointsGridGlobal();
            // Leaves when the grid could not be built or has no entries.
            if (pnts == null || pnts.Length == 0)
            {
                return;
            }

            var mb = new MeshGeometryBuilder();
            double pointRadius = options.Convert(OffbodyPointDiameter);
            int sphereDiv = options.GetSphereDivisions();
            // Grid points are global; they are drawn in the loading condition's input frame when
            // there is one.
            var globalToInputTransform = lc?.GetGlobalToInputTransform() ?? Matrix3D.Identity;
            for (int ix = 0; ix < pnts.GetLength(0); ix++)
            {
                for (int iy = 0; iy < pnts.GetLength(1); iy++)
                {
                    var pntgl = pnts[ix, iy];
                    var pintInput = globalToInputTransform.Transform(pntgl);
                    // Undefined entries, the points removed near the hull, are skipped here.
                    if (!Position3D.IsUndefined(pintInput))
                    {
                        var p = new Point3D(options.Convert(pintInput.X), options.Convert(pintInput.Y), options.Convert(pintInput.Z));
                        mb.AddSphere(p, pointRadius, sphereDiv);
                    }
                }
            }

            var geometryModelOffbodyPoints = context.Create<MeshGeometryModel>(factory, 777);
            geometryModelOffbodyPoints.Material = geometryModelOffbodyPoints.BackMaterial = new ColorMaterial(factory, (GALDALOR.Commons.Graphics.Color)this.Color);
            geometryModelOffbodyPoints.Geometry = mb.ToMeshGeometry(factory);

            context.AddModel(geometryModelOffbodyPoints, false);
        }

        private void RenderSpecified(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            var lc = GetLoadingCondition();
            // A single body needs a loading condition to draw; in a multi-body model drawing goes
            // on without one.
            if (lc == null && !IsPartOfMultiBodyModel)
            {
                return;
            }

            double pointRadius = options.Convert(OffbodyPointDiameter);
            var globalToInputTransform = GetGlobalToInputTransformForSpecified(lc);
            // Taken once so both meshes below test against the same set of highlighted objects.
            var highlightedObjects = GetHighlightedObjectsSnapshot(options);

            // Returns one mesh builder for normal spheres and one for highlighted spheres.
            var (builder, highlightBuilder) = BuildSpecifiedSpheres(options, globalToInputTransform, pointRadius, lc, highlightedObjects);

            var geometryModelOffbodyPoints = context.Create<MeshGeometryModel>(factory, 888);
            geometryModelOffbodyPoints.Material = geometryModelOffbodyPoints.BackMaterial = new ColorMaterial(factory, (GALDALOR.Commons.Graphics.Color)this.Color);
            geometryModelOffbodyPoints.Geometry = builder.ToMeshGeometry(factory);
            context.AddModel(geometryModelOffbodyPoints, false);

            // The highlight mesh is added after the normal mesh as its own yellow model.
            AddHighlightModel(factory, context, highlightBuilder, highlightedObjects);
        }

        /// <summary>
        /// Only listed points in the global system of a single body are moved into the input frame;
        /// input-system points and all multi-body points are drawn as stored.
        /// </summary>
        private Matrix3D GetGlobalToInputTransformForSpecified(LoadingCondition lc)
        {
            if (IsSpecifiedGlobalCoordinateSystem && !IsPartOfMultiBodyModel)
            {
                return lc.GetGlobalToInputTransform();
            }
            return Matrix3D.Identity;
        }

        private static HashSet<object> GetHighlightedObjectsSnapshot(RenderOptions options)
        {
            // Copies the highlighted objects into a set; null when the render state has none.
            return options.State?.HighlightedWorkspaceObjects != null
                ? new HashSet<object>(options.State.HighlightedWorkspaceObjects)
                : null;
        }

        /// <summary>
        /// Highlighted points go into the second builder. Normal points whose transformed position
        /// exactly equals that of any highlighted point are left out, so a coincident normal sphere
        /// does not cover the yellow one.
        /// </summary>
        private (MeshGeometryBuilder builder, MeshGeometryBuilder highlightBuilder) BuildSpecifiedSpheres(
            RenderOptions options, Matrix3D globalToInputTransform, double pointRadius, LoadingCondition lc,
            HashSet<object> highlightedObjects)
        {
            var builder = new MeshGeometryBuilder();
            var highlightBuilder = new MeshGeometryBuilder();
            int sphereDiv = options.GetSphereDivisions();

            HashSet<(double X, double Y, double Z)> highlightedTransformedPoints = null;
            // The position set is built only when something is highlighted; a null set means no
            // filtering at all.
            if (highlightedObjects != null && highlightedObjects.Count > 0)
            {
                highlightedTransformedPoints = new HashSet<(double X, double Y, double Z)>();
                foreach (var o in highlightedObjects)
                {
                    if (o is OffbodyPoint op)
                    {
                        // Any highlighted OffbodyPoint adds its position, using the same Z rule
                        // and transform as the drawing loop, so the tuple comparison below can
                        // match.
                        var local = new Point3D(
                            options.Convert(op.X), options.Convert(op.Y), options.Convert(GetZLengthForOffbodyPoint(op, lc)));
                        var t = globalToInputTransform.Transform(local);
                        highlightedTransformedPoints.Add((t.X, t.Y, t.Z));
                    }
                }
            }

            foreach (var offbodyPoint in OffbodyPoints)
            {
                var pointLocal = new Point3D(options.Convert(offbodyPoint.X), options.Convert(offbodyPoint.Y), options.Convert(GetZLengthForOffbodyPoint(offbodyPoint, lc)));
                var pointInput = globalToInputTransform.Transform(pointLocal);

                // Membership is tested on the object itself; the position set only decides which
                // other points to skip.
                if (highlightedTransformedPoints != null && highlightedObjects.Contains(offbodyPoint))
                {
                    highlightBuilder.AddSphere(pointInput, pointRadius, sphereDiv);
                }
                else if (highlightedTransformedPoints == null ||
                         !highlightedTransformedPoints.Contains((pointInput.X, pointInput.Y, pointInput.Z)))
                {
                    // Reached when nothing is highlighted, or when the point is neither
                    // highlighted nor at a highlighted position.
                    builder.AddSphere(pointInput, pointRadius, sphereDiv);
                }
            }

            return (builder, highlightBuilder);
        }

        private Length GetZLengthForOffbodyPoint(OffbodyPoint offbodyPoint, LoadingCondition lc)
        {
            // Wave elevation points of a single body are drawn on the free surface: z = 0 in the
            // global system, or the Z that the point reports for the input system of the loading
            // condition, taken as metres.
            if (offbodyPoint.IsWaveElevationPoint && !IsPartOfMultiBodyModel)
            {
                return IsSpecifiedGlobalCoordinateSystem
                    ? 0.0 * Length.Metre
                    : offbodyPoint.GetZCoordinateOfWaveElevationPointInInputSystem(lc) * Length.Metre;
            }
            // Multi-body points and ordinary points use their stored Z.
            return offbodyPoint.Z;
        }

        private static void AddHighlightModel(IGraphicsFactory factory, RenderContext context,
            MeshGeometryBuilder highlightBuilder, HashSet<object> highlightedObjects)
        {
            // The yellow model is added whenever anything is highlighted, even when no highlighted
            // object is one of these points.
            if (highlightedObjects == null || highlightedObjects.Count <= 0)
                return;

            var model = context.Create<MeshGeometryModel>(factory, 889);
            model.Material = model.BackMaterial = new ColorMaterial(factory, Colors.Yellow);
            model.Geometry = highlightBuilder.ToMeshGeometry(factory);
            context.AddModel(model, false);
        }

        public void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            switch (Type)
            {
                case OffBodyPointsType.FromElementModel:
                    RenderFromElementModel(factory, context, options);
                    break;
                case OffBodyPointsType.PointsGrid:
                    RenderPointsGrid(factory, context, options);
                    break;
                case OffBodyPointsType.Specified:
                    RenderSpecified(factory, context, options);
                    break;
                default:
                    // Any Type value outside the three modes throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        [Browsable(false)]
        public bool IsTypeFromElementModel => this.Type == OffBodyPointsType.FromElementModel;

        [Browsable(false)]
        public bool IsTypeFromPointsGrid => this.Type == OffBodyPointsType.PointsGrid;

        [Browsable(false)]
        public bool IsTypeSpecified => this.Type == OffBodyPointsType.Specified;

        /// <summary>
        /// Reports problems only in the element-model mode: a missing reference, an element model
        /// with errors, more than one superelement, or a top-level node off the free surface.
        /// </summary>
        private ValidationResult ValidateElementModel(string propertyName, object obj)
        {
            if (this.Type != OffBodyPointsType.FromElementModel)
            {
                return ValidationResult.Success;
            }
            if (!ElementModel.HasValue)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.ElementModelNotSpecified);
            }
            var em = ElementModel.Value;
            if (em.HasErrors())
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.ElementModelHasError);
            }
            var superelementModel = em.GetModel();
            if (superelementModel != null)
            {
                if (superelementModel.SuperElements.Count > 1)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.ElementModelHigherOrderSuperelement);
                }
                double translationZ = 0.0;
                if (Translation.HasValue)
                {
                    // The translation Z is converted with GetLengthUnit before being added to raw
                    // node Z values.
                    translationZ = Translation.Value.Z.ConvertTo(this.GetLengthUnit());
                }
                foreach (var p in superelementModel.TopLevelSuperElement.NodeCoordinates)
                {
                    // A node passes when its shifted Z is within 1e-4 of zero; e.g. node z 0.5
                    // with translation z -0.5 passes.
                    if (Math.Abs(p.Z + translationZ) > 1e-4)
                    {
                        return this.CreateLocalizedValidationResult(LocalizationKeys.ElementModelHasOffbodyPointsNotOnFreeSurface);
                    }
                }
            }
            return ValidationResult.Success;
        }

        [DataMember]
        [EnableBy(nameof(IsTypeSpecified))]
        [Scriptable]
        public RelationalList<OffbodyPoint> OffbodyPoints
        {
            get
            {
                // Creates the list on first use and connects the change handler.
                RelationalListHelper.InitializeRelationalList(ref offbodyPoints, this, nameof(OffbodyPoints), OnOffbodyPointsCollectionChanged);
                return offbodyPoints;
            }
        }

        [Scriptable(false)]
        [Browsable(false)]
        [XmlIgnore]
        public string HiddenProperty { get; set; }

        /// <summary>
        /// Edits to the list trigger an update and a redraw only in the Specified mode, the only
        /// mode that draws these points.
        /// </summary>
        private void OnOffbodyPointsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (this.Type == OffBodyPointsType.Specified)
            {
                RequestUpdate();
                this.RaiseRenderRequest(false);
            }
        }

        /// <summary>
        /// Used for both NumberOfStepsX and NumberOfStepsY; in grid mode a null or non-positive
        /// count is an error.
        /// </summary>
        private ValidationResult ValidateNumberOfSteps(string propertyName, int? step)
        {
            if (Type == OffBodyPointsType.PointsGrid)
            {
                if (!step.HasValue || step.Value <= 0)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidNumberOfSteps);
                }
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Tests the min/max pair, not just the value passed in; the MaxPointX setter raises
        /// MinPointX so this check runs again when the max changes.
        /// </summary>
        private ValidationResult ValidateMinPointX(string propertyName, Length value)
        {
            if (Type == OffBodyPointsType.PointsGrid)
            {
                if (MinPointX >= MaxPointX)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.MaxPointXEqualToOrLessThanMinPointX);
                }
            }
            return ValidationResult.Success;
        }
        private ValidationResult ValidateMinPointY(string propertyName, Length value)
        {
            if (Type == OffBodyPointsType.PointsGrid)
            {
                if (MinPointY >= MaxPointY)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.MaxPointYEqualToOrLessThanMinPointY);
                }
            }
            return ValidationResult.Success;
        }


        public string GetOffbodyPointsFileContent(int superElementNumber, Length lengthUnit)
        {
            // An empty string is the result whenever the grid mode is not active, the setup is
            // invalid or no grid could be built.
            string fileContents = String.Empty;
            if (!IsTypeFromPointsGrid || !this.IsPointsGridDataValid())
            {
                return fileContents;
            }
            // Nodes and elements are added to the top-level superelement of a new model with the
            // given superelement number.
            var se = SuperElementModel.Create(superElementNumber).TopLevelSuperElement;

            var pnts = this.GetPointsGridGlobal();
            if (pnts == null)
            {
                return fileContents;
            }

            int pointNo = 1, counter = 0;
            // Maps each grid position to its zero-based node index; entries for undefined
            // positions are never read, because elements need all four corners defined.
            var pointCounters = new int[pnts.GetLength(0), pnts.GetLength(1)];
            for (int ix = 0; ix < pnts.GetLength(0); ix++)
            {
                for (int iy = 0; iy < pnts.GetLength(1); iy++)
                {
                    var pntgl = pnts[ix, iy];
                    if (!Position3D.IsUndefined(pntgl))
                    {
                        // Defined points become nodes in ix-major order with external numbers
                        // counting up from 1 and no node mass; the index grows only for defined
                        // points.
                        pointCounters[ix, iy] = counter;
                        se.NodeCoordinates.Add(pntgl.ToPoint3D(lengthUnit));
                        se.NodeMasses.Add(null);
                        se.ExternalNodeNumbers.Add(pointNo);
                        pointNo += 1;
                        counter += 1;
                    }
                }
            }
            int elementNumber = 1;
            // Each grid cell becomes one quadrilateral element when all four corners are defined;
            // a fully defined 21 by 21 grid yields 441 nodes and 400 elements, numbered from 1.
            for (int ix = 0; ix < pnts.GetLength(0) - 1; ix++)
            {
                for (int iy = 0; iy < pnts.GetLength(1) - 1; iy++)
                {
                    if (!Position3D.IsUndefined(pnts[ix, iy]) && !Position3D.IsUndefined(pnts[ix + 1, iy]) && !Position3D.IsUndefined(pnts[ix, iy + 1]) && !Position3D.IsUndefined(pnts[ix + 1, iy + 1]))
                    {
                        // Corners are listed around the cell: (ix,iy), (ix+1,iy), (ix+1,iy+1),
                        // (ix,iy+1).
                        var plt = new Plate
                        {
                            ElementType = ElementType.ELMTYPE_OFFBODYP,
                            ElementNumber = elementNumber,
                            ExternalElementNumber = elementNumber,
                            NodeIndices = new[] { pointCounters[ix, iy], pointCounters[ix + 1, iy], pointCounters[ix + 1, iy + 1], pointCounters[ix, iy + 1] },
                            Thicknesses = new Thickness[0]
                        };
                        se.AddElement(plt);
                        elementNumber += 1;
                    }
                }
            }
            var ms = new System.IO.MemoryStream();
            using (var writer = new SifWriter(ms))
            {
                // The superelement is written into the memory stream, which is rewound before
                // reading so the whole text is returned.
                se.Save(writer);
                ms.Position = 0;
                using (var sr = new System.IO.StreamReader(ms))
                {
                    fileContents = sr.ReadToEnd();
                }
            }
            ms.Dispose();
            return fileContents;
        }

        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);
            if (source is ElementModel)
            {
                // When the referenced element model changes state, the reference is rebuilt from
                // its Id.
                this.ElementModel = Reference<ElementModel>.Parse(source.Id);
            }
        }

        private PanelModel GetPanelModel()
        {
            // Null when there is no parent loading condition or it has no panel model.
            var lc = this.GetLoadingCondition();
            return lc?.GetPanelModel();
        }

        [DataMember]
        [ItemsSourceProperty(nameof(BodyWithSpecifiedOffBodyPointsList))]
        [EnableBy(nameof(IsMultiBodyModelAndTypeIsSpecified))]
        [VisibleBy(nameof(IsPartOfMultiBodyModel))]
        [Scriptable]
        public Reference<Body> ImportSpecifiedOffbodyPointsFrom
        {
            get
            {
                // The stored reference is resolved on each read before being returned.
                this.ResolveReference(ref importSpecifiedOffbodyPointsFrom);
                return importSpecifiedOffbodyPointsFrom;
            }
            set
            {
                this.SetReference(ref importSpecifiedOffbodyPointsFrom, value);              
            }

        }

        [Browsable(false)]
        public IEnumerable<Body> BodyWithSpecifiedOffBodyPointsList
        {
            get 
            {
                List<Body> bodies = new List<Body>();
                var mbm = this.FindParent<MultiBodyModel>();
                if (mbm != null)
                {
                    // Keeps bodies whose loading condition's first OffBodyPoints uses the
                    // Specified type.
                    var specifiedOffbodyPointsBodies = mbm.Bodies.Where(b =>
                    {
                        if (b.LoadingCondition.HasValue)
                        {
                            if (b.LoadingCondition.Value.FindFirst<OffBodyPoints>() != null)
                            {
                                return b.LoadingCondition.Value.FindFirst<OffBodyPoints>().IsTypeSpecified;
                            }
                        }
                        return false;
                    });
                    bodies.AddRange(specifiedOffbodyPointsBodies);
                    
                }
                // A null entry is always appended at the end, also when there is no multi-body
                // parent.
                bodies.Add(null);
                return bodies;
            }
        }

        /// <summary>
        /// Any value other than Input counts as the global coordinate system.
        /// </summary>
        public bool IsSpecifiedInputCoordinateSystem => this.SpecifiedOffbodyPointsCoordinateSystemType == SpecifiedOffbodyPointsCoordinateSystemType.Input;

        public bool IsSpecifiedGlobalCoordinateSystem => !IsSpecifiedInputCoordinateSystem;

        /// <summary>
        /// True when FindParent finds a MultiBodyModel.
        /// </summary>
        [Browsable(false)]
        public bool IsPartOfMultiBodyModel => this.FindParent<MultiBodyModel>() != null;


        [Browsable(false)]
        public bool IsMultiBodyModelAndTypeIsSpecified => IsPartOfMultiBodyModel && IsTypeSpecified;


        public LoadingCondition GetLoadingCondition()
        {
            return this.FindParent<LoadingCondition>();
        }

        public IElementModelConcept GetElementModel()
        {
            return ElementModel.Value;
        }

        /// <summary>
        /// Returns a new list of the ordinary points, leaving out wave elevation points.
        /// </summary>
        public List<OffbodyPoint> GetOffbodyPoints()
        {
            return OffbodyPoints.Where(op => !op.IsWaveElevationPoint).ToList();
        }

        /// <summary>
        /// Returns a new list holding only the wave elevation points.
        /// </summary>
        public List<OffbodyPoint> GetWaveElevationPoints()
        {
            return OffbodyPoints.Where(op => op.IsWaveElevationPoint).ToList();
        }

        private ValidationResult ValidateCoordinateSystemType(string propertyName, object value)
        {
            // The input system is rejected for listed points in a multi-body model; import and
            // drawing treat multi-body points as global.
            if (this.IsMultiBodyModelAndTypeIsSpecified)
            {
                if (this.SpecifiedOffbodyPointsCoordinateSystemType == SpecifiedOffbodyPointsCoordinateSystemType.Input)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.InputCoordinateSystemIsNotSupportedForMultiBody);
                }
            }
            return ValidationResult.Success;
        }

        [DataMember]
        [ValidationMethod(nameof(ValidateCoordinateSystemType))]
        [EnableBy(nameof(IsTypeSpecified))]
        [Scriptable]
        public SpecifiedOffbodyPointsCoordinateSystemType SpecifiedOffbodyPointsCoordinateSystemType
        {
            get => specifiedOffbodyPointsCoordinateSystemType;
            set
            {
                this.SetValue(ref specifiedOffbodyPointsCoordinateSystemType, value);
            }

        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [DataMember]
        [Scriptable]
        public OffBodyPointsType Type
        {
            get
            {
                return type;
            }
            set
            {
                // When the mode changes, change notifications are raised for every property whose
                // enabled state or validation depends on the mode.
                if (this.SetValue(ref type, value))
                {
                    RaisePropertyChanged(nameof(ElementModel));
                    RaisePropertyChanged(nameof(Translation));
                    RaisePropertyChanged(nameof(MinPointX));
                    RaisePropertyChanged(nameof(MaxPointX));
                    RaisePropertyChanged(nameof(NumberOfStepsX));
                    RaisePropertyChanged(nameof(MinPointY));
                    RaisePropertyChanged(nameof(MaxPointY));
                    RaisePropertyChanged(nameof(NumberOfStepsY));

                    RaisePropertyChanged(nameof(OffbodyPoints));

                    RaisePropertyChanged(nameof(ImportSpecifiedOffbodyPointsFrom));
                    RaisePropertyChanged(nameof(IsTypeFromElementModel));
                    RaisePropertyChanged(nameof(IsTypeFromPointsGrid));
                    RaisePropertyChanged(nameof(IsTypeSpecified));
                    RaisePropertyChanged(nameof(IsMultiBodyModelAndTypeIsSpecified));
                }
            }
        }

        /// <summary>
        /// Gets or sets the element model all the coordinates are relative to.
        /// </summary>
        [DataMember]
        [EnableBy(nameof(IsTypeFromElementModel))]
        [ItemsSourceProperty(nameof(ElementModelList))]
        [ValidationMethod(nameof(ValidateElementModel))]
        [Scriptable]
        public Reference<ElementModel> ElementModel
        {
            get
            {
                this.ResolveReference(ref elementModel);
                return elementModel;
            }
            set
            {
                this.SetReference(ref elementModel, value);
            }
        }

        [DataMember]
        [EnableBy(nameof(IsTypeFromElementModel))]
        [Optional]
        [Scriptable]
        public Direction3D? Translation
        {
            get
            {
                return translation;
            }
            set
            {
                this.SetValue(ref translation, value);
            }
        }

        [DataMember]
        [Scriptable]
        public Color Color
        {
            get => color;
            // Color and diameter changes are marked as affecting rendering.
            set => this.SetValue(ref color, value, PropertyChangedFlags.AffectsRender);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable]
        public Length OffbodyPointDiameter
        {
            get => offbodyPointDiameter;
            set => this.SetValue(ref offbodyPointDiameter, value, PropertyChangedFlags.AffectsRender);
        }

        //The minimum x value to check (local coordinate)
        [DataMember]
        [EnableBy(nameof(IsTypeFromPointsGrid))]
        [ValidationMethod(nameof(ValidateMinPointX))]
        [Scriptable]
        public Length MinPointX
        {
            get { return minPointX; }
            set
            {
                this.SetValue(ref minPointX, value);
            }
        }

        //The maximum x value to check (local coordinate)
        [DataMember]
        [EnableBy(nameof(IsTypeFromPointsGrid))]
        [Scriptable]
        public Length MaxPointX
        {
            get { return maxPointX; }
            set
            {
                // Raising MinPointX makes its validation, which compares the pair, run again.
                if (this.SetValue(ref maxPointX, value))
                {
                    RaisePropertyChanged(nameof(MinPointX));
                }
            }
        }

        //The desired number of points in x direction
        [DataMember]
        [EnableBy(nameof(IsTypeFromPointsGrid))]
        [ValidationMethod(nameof(ValidateNumberOfSteps))]
        [Scriptable]
        public int? NumberOfStepsX
        {
            get { return numberOfStepsX; }
            set
            {
                // Validation of the count runs through ValidateNumberOfSteps, shared with
                // NumberOfStepsY.
                this.SetValue(ref numberOfStepsX, value);
            }
        }

        //The minimum y value to check (local coordinate)
        [DataMember]
        [EnableBy(nameof(IsTypeFromPointsGrid))]
        [ValidationMethod(nameof(ValidateMinPointY))]
        [Scriptable]
        public Length MinPointY
        {
            get { return minPointY; }
            set
            {
                this.SetValue(ref minPointY, value);
            }
        }

        //The maximum y value to check (local coordinate)
        [DataMember]
        [EnableBy(nameof(IsTypeFromPointsGrid))]
        [Scriptable]
        public Length MaxPointY
        {
            get { return maxPointY; }
            set
            {
                // Raising MinPointY makes its validation, which compares the pair, run again.
                if (this.SetValue(ref maxPointY, value))
                {
                    RaisePropertyChanged(nameof(MinPointY));
                }
            }
        }

        //The desired number of points in y direction
        [DataMember]
        [EnableBy(nameof(IsTypeFromPointsGrid))]
        [ValidationMethod(nameof(ValidateNumberOfSteps))]
        [Scriptable]
        public int? NumberOfStepsY
        {
            get { return numberOfStepsY; }
            set
            {
                this.SetValue(ref numberOfStepsY, value);
            }
        }
    }
}
