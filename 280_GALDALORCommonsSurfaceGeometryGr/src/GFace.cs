/*
 * Builds and manages the 3D display of a single surface face as a selectable mesh, along with
 * optional label, normal-vector and edge line children. A face built from a plain Face uses the
 * "Scantlings" view-case colors. A face built from a RefFace uses the "CellTopology" view-case
 * colors and can also show name, normal-vector and coordinate labels. Those labels are created
 * lazily by the visibility update methods the first time they are switched on in the
 * "CellTopology" view case. Each label child carries a string Tag, which the same methods later
 * match to show or hide it. Generate clears all children and resets the lazy flags, so labels are
 * rebuilt on demand after every regeneration.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics
{
    /// <summary>
    /// Graphic primitive for one face. The face it wraps is fixed at construction, and only the
    /// display children change over its lifetime.
    /// </summary>
    public class GFace : Primitive3D, IColorCodeToApply, IReferencable<System.Guid>
    {
        public delegate void GenerateDelegate();

        /// <summary>
        /// Face that is drawn. When a RefFace is given, this is its first entry in Faces, so names,
        /// geometry and boundaries come from that entry.
        /// </summary>
        private readonly Face face;
        /// <summary>
        /// Non-null only when built from a RefFace. This switches Generate to topology view-case
        /// values and enables all three label generators.
        /// </summary>
        private readonly RefFace refFace;
        /// <summary>
        /// Assigned only by the third constructor and returned by GetReference; the other
        /// constructors never set it.
        /// </summary>
        private readonly System.Guid _id;
        /// <summary>
        /// Count of the face's internal boundaries taken when the mesh was last built, which
        /// IsGFaceInSyncWithModel compares against.
        /// </summary>
        private int internalBoundaries;
        /// <summary>
        /// The three flags record whether each kind of lazily created label already exists, so that
        /// switching it on again does not add duplicates until Generate clears the children.
        /// </summary>
        private bool objectNameLabelsGenerated = false;
        private bool normalVectorLabelsGenerated = false;
        private bool coordinatesLabelsGenerated = false;

        public GFace(IDataFlowTarget target, IGraphicsFactory factory, Face face) :
            base(target, "GSurface_" + face.Name, factory)
        {
            this.face = face;
            refFace = null;
        }

        /// <summary>
        /// Reads refFace.Faces[0] both for the primitive's name and as the drawn face, so the
        /// RefFace must hold at least one face.
        /// </summary>
        public GFace(IDataFlowTarget target, IGraphicsFactory factory, RefFace refFace) :
                    base(target, "GSurface_" + refFace.Faces[0].Name, factory)
        {
            this.face = refFace.Faces[0];
            this.refFace = refFace;
        }

        public GFace(IDataFlowTarget target, IGraphicsFactory factory, Face face, System.Guid id) :
                    base(target, "GSurface_" + face.Name, factory)
        {
            this.face = face;
            refFace = null;
            _id = id;
        }

        public override void Generate(ICollection<IViewCase> viewCases)
        {
            // Clearing removes every child, including any labels created earlier, so the flags
            // below must be reset as well or labels would never be recreated.
            Clear();
            objectNameLabelsGenerated = false;
            normalVectorLabelsGenerated = false;
            coordinatesLabelsGenerated = false;
            // Without geometry the primitive stays empty: the view-case values, error markers and
            // mesh are all skipped.
            if (face.Geometry == null)
            {
                return;
            }

            // The view-case colors depend on how the face was constructed; both branches fill one
            // entry per view case, in collection order.
            if (refFace == null)
            {
                CreateViewCaseValues(viewCases, _factory);
            }
            else
            {
                CreateTopologyViewCaseValues(viewCases, _factory);
            }

            // Error markers are added before the mesh, and one marker is created for each
            // ErrorInfo on the face.
            if (face.ErrorInfoList != null)
            {
                foreach (ErrorInfo e in face.ErrorInfoList)
                {
                    GenerateErrorInfo(_factory, this, viewCases, e);
                }
            }

            // The RefFace overload builds the mesh from the topology face. The plain overload gets
            // an explicit SurfaceTag wrapping the face.
            MeshGeometryModel mesh = (refFace != null) ? GeometryHelper.CreateFaceMesh(this, refFace, _viewCaseValues, viewCases, _factory)
                : GeometryHelper.CreateFaceMesh(this, face, new SurfaceTag(face), _viewCaseValues, viewCases, _factory);

            // Snapshot of the boundary count at build time. For example, if it is built with 2
            // internal boundaries and the model later has 3, IsGFaceInSyncWithModel returns false
            // until Generate runs again.
            internalBoundaries = face.InternalBoundaries.Count;
            mesh.IsSelectable = true;
            Add(mesh);
        }

        /// <summary>
        /// Rebuilds the face to show a single error. It always uses the "Scantlings" colors and the
        /// plain-face mesh, even for a RefFace. It does not reset the label flags.
        /// </summary>
        public void GenerateWithErrorInfo(ICollection<IViewCase> viewCases, ErrorInfo errorInfo)
        {
            Clear();
            if (face.Geometry == null)
            {
                return;
            }

            CreateViewCaseValues(viewCases, _factory);
            // Setting a Tag here also means UpdateLooseEdgeVisibility leaves this face alone,
            // because that method only acts when Tag is null.
            Tag = new ErrorFaceTag(face, errorInfo.GraphicParent);
            GenerateErrorInfo(_factory, this, viewCases, errorInfo, null);

            MeshGeometryModel mesh = GeometryHelper.CreateFaceMesh(this, face, new SurfaceTag(face), _viewCaseValues, viewCases, _factory);
            internalBoundaries = face.InternalBoundaries.Count;
            mesh.IsSelectable = true;
            Add(mesh);
        }

        public bool IsGFaceInSyncWithModel()
        {
            // Detects only a change in the number of internal boundaries. Other model edits that
            // keep the count the same still report true.
            return face.InternalBoundaries.Count == internalBoundaries;
        }

        /// <summary>
        /// Fills one view-case entry per view case, indexed by position in the collection. Only the
        /// view case whose category and name are both "Scantlings" is shown; every other one is
        /// hidden.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);

            int iMaterial = 0;
            foreach (IViewCase vc in viewCases)
            {
                // Both the category and the name must match. A "Scantlings" name under another
                // category stays hidden.
                if (vc.Category == "Scantlings" && vc.Name == "Scantlings")
                {
                    ColorMaterial frontMaterial = null;

                    // A null error list gives light yellow. Any non-null list, even an empty one,
                    // selects the opaque reddish color (alpha 255, RGB 200,100,100).
                    if (face.ErrorInfoList == null)
                    {
                        frontMaterial = new ColorMaterial(_factory)
                        {
                            Color = Colors.LightYellow
                        };
                    }
                    else
                    {
                        frontMaterial = new ColorMaterial(_factory)
                        {
                            Color = Color.FromArgb(255, 200, 100, 100)
                        };
                    }

                    SetViewCaseValue(iMaterial, frontMaterial, frontMaterial, Colors.DarkGray);
                }
                else
                {
                    SetViewCaseVisible(iMaterial, false);
                }
                // Must advance for every view case, shown or hidden, so that the indices stay
                // aligned with the collection order.
                iMaterial++;
            }
        }

        /// <summary>
        /// Topology counterpart of CreateViewCaseValues, with the same values GrCellTopology uses.
        /// Only the "Geometry"/"CellTopology" view case is shown, in a mostly transparent green
        /// (alpha 50 of 255), with its "RoomTopology" label visible.
        /// </summary>
        private void CreateTopologyViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);

            int iMaterial = 0;
            foreach (IViewCase vc in viewCases)
            {
                if (vc.Category == "Geometry" && vc.Name == "CellTopology")
                {
                    ColorMaterial frontMaterial = new ColorMaterial(_factory)
                    {
                        Color = Color.FromArgb(50, 100, 200, 100)
                    };
                    SetViewCaseValue(iMaterial, frontMaterial, frontMaterial, Colors.Blue);
                    SetViewCaseLabel(iMaterial, "RoomTopology", true);
                }
                else
                {
                    SetViewCaseVisible(iMaterial, false);
                }
                iMaterial++;
            }
        }

        /// <summary>
        /// Adds the face name as a text label at the centre of the RefFace bounding box. The
        /// "NameLabel" tag lets UpdateObjectNameVisibility find it.
        /// </summary>
        public void GenerateObjectNameLabels(IGraphicsFactory factory)
        {
            if (refFace == null)
            {
                return;
            }

            // The centre is the midpoint of the box on each axis. For example, min (0,0,0) and max
            // (2,4,6) give (1,2,3).
            BoundingBox bb = refFace.GetBoundingBox();
            Point3D centre = new Point3D((bb.MinPoint.X + bb.MaxPoint.X) / 2,
                                         (bb.MinPoint.Y + bb.MaxPoint.Y) / 2,
                                         (bb.MinPoint.Z + bb.MaxPoint.Z) / 2);

            string labelText = refFace.Faces[0].Name;

            // The text is placed through a bounding box that is collapsed to a single point, the
            // centre, so the label anchors exactly there.
            BoundingBox normalVectorBox = new BoundingBox();
            normalVectorBox.Reset();
            normalVectorBox.Update(centre.X, centre.Y, centre.Z);

            OBBEBEX.One.Graphics.Model model = CreateTextModel(_factory, normalVectorBox, new Vector3D(0, 0, 1),
                                                    labelText, false, "NameLabel");
            Add(model);

            objectNameLabelsGenerated = true;
        }

        /// <summary>
        /// Draws the face normal as a dark-red line of the same length as the Outside vector,
        /// running from the bounding-box centre. The "NormalVector" tag lets
        /// UpdateNormalVectorVisibility find it.
        /// </summary>
        public void GenerateNormalVectorLabels(IGraphicsFactory factory)
        {
            if (refFace == null)
            {
                return;
            }

            BoundingBox bb = refFace.GetBoundingBox();
            Point3D centre = new Point3D((bb.MinPoint.X + bb.MaxPoint.X) / 2,
                                         (bb.MinPoint.Y + bb.MaxPoint.Y) / 2,
                                         (bb.MinPoint.Z + bb.MaxPoint.Z) / 2);

            List<Point3D> vectorPoints = new List<Point3D>();
            List<int> vectorIndices = new List<int>();

            vectorPoints.Add(centre);
            // The tip is the centre moved by the first face's Outside vector. For example, centre
            // (1,2,3) with Outside (0,0,1) gives a tip at (1,2,4).
            Point3D centreTip = centre + refFace.Faces[0].Outside;
            vectorPoints.Add(centreTip);
            vectorIndices.Add(0);
            // Indices 0 and 1 join the two points into one line segment.
            vectorIndices.Add(1);

            LineGeometry normalVectorGeometry = GeometryHelper.CreateLineGeometry(factory, vectorPoints, vectorIndices);
            Add(GeometryHelper.CreateLineModel(factory, normalVectorGeometry, false, "NormalVector", "",
                Colors.DarkRed, 1.0d));


            normalVectorLabelsGenerated = true;
        }

        /// <summary>
        /// Adds one coordinate label per vertex of the face, tagged "CoordinateLabel". The text
        /// reads "(frame (x), y, z)", with the frame part and number formats coming from the
        /// base-class helpers.
        /// </summary>
        public void GenerateCoordinatesLabels(IGraphicsFactory factory)
        {
            if (refFace == null)
            {
                return;
            }

            IEnumerable<Vertex> vertices = face.GetVertices();
            foreach (Vertex v in vertices)
            {
                // Vertices that have no edges get no label.
                if (v.Edges.Count > 0)
                {
                    Point3D vertex = v.Point.Point3D;
                    BoundingBox bb = new BoundingBox();
                    bb.Reset();
                    bb.Update(vertex.X, vertex.Y, vertex.Z);

                    string labelText = "(" + GetFrameNoLabeltext(vertex.X) + " (" + GetDoubleValueLabeltextTwoDecimals(vertex.X) + "), " +
                        GetDoubleValueLabeltextTwoDecimals(vertex.Y) + ", " + GetDoubleValueLabeltextTwoDecimals(vertex.Z) + ")";



                    OBBEBEX.One.Graphics.Model model = CreateTextModel(_factory, bb, new Vector3D(0, 0, 1),
                                                            labelText, false, "CoordinateLabel");
                    Add(model);
                }
            }

            coordinatesLabelsGenerated = true;
        }

        /// <summary>
        /// Coordinate labels are created the first time they are switched on while the current view
        /// case is "CellTopology". After that, and in every other case, only the visibility of the
        /// existing "CoordinateLabel" text children changes. It always returns true.
        /// </summary>
        public override bool UpdateCoordinatesVisibility(bool isVisible, string currentViewCase)
        {
            if (isVisible && !coordinatesLabelsGenerated && currentViewCase == "CellTopology")
            {
                if (refFace != null)
                {
                    GenerateCoordinatesLabels(_factory);
                }
            }
            // Only text models with a string Tag are considered, so other children keep their
            // visibility.
            foreach (OBBEBEX.One.Graphics.Model child in Children)
            {
                if (child is ITextModel)
                {
                    string modelTag = child.Tag as string;
                    if (modelTag != null)
                    {
                        if (modelTag == "CoordinateLabel")
                        {
                            child.IsVisible = isVisible;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Same lazy pattern as UpdateCoordinatesVisibility, applied to the "NameLabel" text child.
        /// It always returns true.
        /// </summary>
        public override bool UpdateObjectNameVisibility(bool isVisible, string currentViewCase)
        {
            if (isVisible && !objectNameLabelsGenerated && currentViewCase == "CellTopology")
            {
                if (refFace != null)
                {
                    GenerateObjectNameLabels(_factory);
                }
            }

            foreach (OBBEBEX.One.Graphics.Model child in Children)
            {
                if (child is ITextModel)
                {
                    string modelTag = child.Tag as string;
                    if (modelTag != null)
                    {
                        if (modelTag == "NameLabel")
                        {
                            child.IsVisible = isVisible;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same lazy pattern, but the normal vector is a line, so it matches LineModel children
        /// tagged "NormalVector" instead of text models.
        /// </summary>
        public override bool UpdateNormalVectorVisibility(bool isVisible, string currentViewCase)
        {
            if (isVisible && !normalVectorLabelsGenerated && currentViewCase == "CellTopology")
            {
                if (refFace != null)
                {
                    GenerateNormalVectorLabels(_factory);
                }
            }

            foreach (OBBEBEX.One.Graphics.Model child in Children)
            {
                if (child is LineModel line)
                {
                    string modelTag = line.Tag as string;
                    if (modelTag != null)
                    {
                        if (modelTag == "NormalVector")
                        {
                            line.IsVisible = isVisible;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Acts only on faces whose Tag is null. Turning the option off makes the whole face
        /// visible again. Turning it on keeps the face visible only if it has a line child tagged
        /// "CoEdgeNr0" or "CoEdgeNr1", and hides it otherwise.
        /// </summary>
        public override bool UpdateLooseEdgeVisibility(bool isVisible)
        {
            // Faces on the roomgraph doesn't have tags on them, but the reference faces do.
            if (Tag == null)
            {
                // If turning off we let the roomgraph decide what should be visible.
                if (!isVisible)
                {
                    IsVisible = true;
                    return true;
                }

                // Set when any line child carries one of the two co-edge tags, in which case the
                // face counts as having a loose edge.
                bool hideBecauseOfCoedge = false;
                // If turning on the visibility we need to see if this GFace is node hidden because of the coedge tag.
                foreach (OBBEBEX.One.Graphics.Model child in Children)
                {
                    if (child is LineModel line)
                    {
                        string modelTag = child.Tag as string;
                        if (modelTag == null)
                        {
                            continue;
                        }

                        if (modelTag == "CoEdgeNr0" || modelTag == "CoEdgeNr1")
                        {
                            hideBecauseOfCoedge = true;
                        }
                    }
                }

                // Here isVisible is always true, so the first branch shows the face and the second
                // hides it.
                if (hideBecauseOfCoedge)
                {
                    IsVisible = isVisible;
                }
                else
                {
                    IsVisible = !isVisible;
                }
            }
            return true;
        }

        /// <summary>
        /// Toggles the line children tagged "CoEdgeNr2". A request to show them on a face that is
        /// itself hidden returns without changing anything, so hidden faces do not expose their
        /// boundary curves.
        /// </summary>
        public override bool UpdateBoundaryCurveVisibility(bool isVisible)
        {
            if (isVisible && !IsVisible)
                return true;

            foreach (OBBEBEX.One.Graphics.Model child in Children)
            {
                if (child is LineModel line)
                {
                    string modelTag = child.Tag as string;
                    if (modelTag != null)
                    {
                        if (modelTag == "CoEdgeNr2")
                        {
                            line.IsVisible = isVisible;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Overridden with an empty body, so no type-specific line coloring is applied for this
        /// primitive.
        /// </summary>
        public override void AssignLineColorTypeSpecific(LineModel lineMode, Color color)
        {
        }


        /// <summary>
        /// A Primitive3D parent gets the first chance to supply the text. Only a null or empty
        /// result falls back to the face name plus its bounding-box description.
        /// </summary>
        public override string GetTooltipText()
        {
            if (Parent is Primitive3D parent)
            {
                string toolTipText = parent.GetTooltipText(this);
                if (!string.IsNullOrEmpty(toolTipText))
                {
                    return toolTipText;
                }
            }

            return face.Name + "\n" + GetBoundingBoxTooltip(face.BoundingBox);
        }

        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            AssignStandardHoverStyleMesh(isMouseOver, isSelected);
        }

        public Face GetFace()
        {
            return face;
        }

        public System.Guid GetReference()
        {
            return _id;
        }

       
    }
}
