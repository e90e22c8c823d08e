/*
 * Builds the 3D display of a whole cell topology. It creates one GFace per RefFace that has
 * geometry, and logs a warning for each RefFace that lacks it. Every GFace is built from a
 * RefFace, so each takes the topology color path and supports lazy labels. Generation needs the
 * "CellTopology" view case; without it the primitive stays empty. The class also has a helper that
 * writes debug labels into a given composite model: co-edge sort angles, co-edge counts per edge,
 * face normals and names, and coordinates for every topology vertex.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics
{
    public class GrCellTopology : Primitive3D
    {
        public delegate void GenerateDelegate();

        /// <summary>
        /// Topology whose faces and vertices are drawn. Generate reads it on every call, so later
        /// changes appear after regeneration.
        /// </summary>
        public RefCellTopology _topology;

        public GrCellTopology(IGraphicsFactory factory, RefCellTopology topology)
            : base(null, "GCellTopology", factory)
        {
            _topology = topology;
        }

        /// <summary>
        /// The order matters: clear, check for faces and the view case, set the shrink option, fill
        /// view-case values, build the faces, then apply label visibility for the "CellTopology"
        /// view case.
        /// </summary>
        public override void Generate(ICollection<IViewCase> viewCases)
        {
            Clear();
            if (_topology.Faces.Count == 0)
            {
                return;
            }
            // Without a "CellTopology" view case nothing is built, and after Clear the primitive
            // is left empty.
            IViewCase roomTopology = ViewCaseHelper.GetViewCase(viewCases, "CellTopology");
            if (roomTopology == null) return;


            // Assigned before any face is built, so the value is already in place when each
            // GFace.Generate calls GeometryHelper.CreateFaceMesh.
            GeometryHelper.DoShrinkFaces = DisplayOptions.ShowShrunkObjects;

            CreateViewCaseValues(viewCases, _factory);
            foreach (RefFace face in _topology.Faces)
            {
                // Faces without geometry are skipped and logged with their extent, so a missing
                // compartment can be traced to a location.
                if (face.Faces[0].Geometry == null)
                {
                    string minX, maxX;
                    // X is given as a frame number when a frame table exists. Otherwise it is
                    // printed as a number like Y and Z.
                    IFrameTable frameTable = MeterToFrameConverter.FrameTable;
                    if(frameTable != null)
                    {
                        // Coordinates are scaled by 1000 before the frame lookup, and also before
                        // formatting in the other branch.
                        minX = frameTable.GetFrameNoAtPos(face.Faces[0].BoundingBox.MinPoint.X * 1000d);
                        maxX = frameTable.GetFrameNoAtPos(face.Faces[0].BoundingBox.MaxPoint.X * 1000d);
                    }
                    else
                    {
                        // The "0.#" format keeps at most one decimal. For example, 1.23456 times
                        // 1000 is 1234.56, which prints as "1234.6".
                        minX = (face.Faces[0].BoundingBox.MinPoint.X * 1000d).ToString("0.#");
                        maxX = (face.Faces[0].BoundingBox.MaxPoint.X * 1000d).ToString("0.#");
                    }

                    string minY = (face.Faces[0].BoundingBox.MinPoint.Y * 1000d).ToString("0.#");
                    string maxY = (face.Faces[0].BoundingBox.MaxPoint.Y * 1000d).ToString("0.#");
                    string minZ = (face.Faces[0].BoundingBox.MinPoint.Z * 1000d).ToString("0.#");
                    string maxZ = (face.Faces[0].BoundingBox.MaxPoint.Z * 1000d).ToString("0.#");

                    LogService.WarningMessage(Constants.LogServiceCompartmentCategory, 
                        $"Face without geometry detected. This may cause missing compartments, Xmin, Xmax: {minX}, {maxX} Ymin, Ymax: {minY}, {maxY} Zmin, Zmax: {minZ} {maxZ}", 
                        true, false, null, null);

                    continue;
                }

                // Built with the RefFace constructor, so the GFace uses the topology view-case
                // colors and can create its own labels later.
                GFace gFace = new GFace(null, _factory, face);
                gFace.Generate(viewCases);

                Add(gFace);
            }

            UpdateLabels(roomTopology.Index);
        }

        /// <summary>
        /// Shows or hides every text child according to the LabelVisible value stored for the given
        /// view-case index. It requires that index to be within the values filled by
        /// CreateViewCaseValues.
        /// </summary>
        public override void UpdateLabels(int iViewCase)
        {
            foreach (OBBEBEX.One.Graphics.Model child in Children)
            {
                if (child is ITextModel)
                {
                    child.IsVisible = _viewCaseValues[iViewCase].LabelVisible;
                }
            }
        }

        /// <summary>
        /// Only the "Geometry"/"CellTopology" view case is shown, in mostly transparent green
        /// (alpha 50) with its "RoomTopology" label on. All others are hidden, and the index
        /// advances for every view case to stay aligned with the collection.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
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
        /// Writes debug graphics for the given faces into the supplied model rather than into this
        /// primitive. Each co-edge gets an angle label and a dark-blue normal line, each edge gets
        /// a label with its co-edge count, and each face gets a dark-red normal and its name. Every
        /// topology vertex gets a coordinate label.
        /// </summary>
        protected void CreateTopologyLabels(IGraphicsFactory factory, CompositeModel model, List<RefFace> faces, bool isSelectable = true, object tag = null, double moveFractionTowardsBbCentre = 0.0f)
        {
            // Co-edges seen so far across all faces, so a co-edge reached again from another edge
            // or face is labelled only once.
            List<RefCoEdge> coedgesHandled = new List<RefCoEdge>();
            foreach (RefFace f in faces)
            {
                List<RefEdge> refEdges = new List<RefEdge>();
                refEdges.AddRange(f.RefEdges);

                BoundingBox bb = f.GetBoundingBox();
                Point3D faceCentre = new Point3D((bb.MinPoint.X + bb.MaxPoint.X) / 2,
                                                 (bb.MinPoint.Y + bb.MaxPoint.Y) / 2,
                                                 (bb.MinPoint.Z + bb.MaxPoint.Z) / 2);

                for (int i = 0; i < refEdges.Count; i++)
                {
                    RefEdge edge = refEdges[i];
                    CurvePoint p1 = edge.Vertex1.Vertex.Point;
                    CurvePoint p2 = edge.Vertex2.Vertex.Point;
                    Point3D edgeCentre = new Point3D((p1.X + p2.X) / 2,
                                                     (p1.Y + p2.Y) / 2,
                                                     (p1.Z + p2.Z) / 2);
                    // Each co-edge is placed from the midpoint of its edge, pulled towards the
                    // centre of its own face by a fraction of 0.1, so labels of co-edges on the
                    // same edge sit apart.
                    foreach (RefCoEdge coedge in edge.CoEdges)
                    {
                        if (!coedgesHandled.Contains(coedge))
                        {

                            coedgesHandled.Add(coedge);

                            BoundingBox coedgeBoundingBox = coedge.Wire.Face.GetBoundingBox();
                            Point3D wireCentre = new Point3D((coedgeBoundingBox.MinPoint.X + coedgeBoundingBox.MaxPoint.X) / 2,
                                                             (coedgeBoundingBox.MinPoint.Y + coedgeBoundingBox.MaxPoint.Y) / 2,
                                                             (coedgeBoundingBox.MinPoint.Z + coedgeBoundingBox.MaxPoint.Z) / 2);

                            Point3D cetrePnt = OffsetPointAgainstCentre(edgeCentre, wireCentre, 0.1d);
                            // The line runs from the offset point along the co-edge's face normal,
                            // scaled by 0.3, and the angle label sits at its tip.
                            Point3D centreTip = cetrePnt + coedge.FaceNormal * 0.3d;

                            BoundingBox normalVectorBox = new BoundingBox();
                            normalVectorBox.Reset();
                            normalVectorBox.Update(centreTip.X, centreTip.Y, centreTip.Z);

                            // The sort angle is converted from radians to degrees with one
                            // decimal. For example, π/2 gives "90.0".
                            string labelText = (coedge.SortAngle * 180.0d / Math.PI).ToString("F1");

                            OBBEBEX.One.Graphics.Model model1 = CreateTextModel(_factory, normalVectorBox, new Vector3D(0, 0, 1),
                                                                    labelText, false);
                            model.Add(model1);

                            List<Point3D> vectorPoints = new List<Point3D>();
                            List<int> vectorIndices = new List<int>();

                            vectorPoints.Add(cetrePnt);
                            vectorPoints.Add(centreTip);
                            vectorIndices.Add(0);
                            vectorIndices.Add(1);

                            LineGeometry normalVectorGeometry = GeometryHelper.CreateLineGeometry(factory, vectorPoints, vectorIndices);
                            model.Add(GeometryHelper.CreateLineModel(factory, normalVectorGeometry, isSelectable, tag, "",
                                Colors.DarkBlue, 1.0d));
                        }
                    }

                    BoundingBox normalVectorBox2 = new BoundingBox();
                    normalVectorBox2.Reset();
                    normalVectorBox2.Update(edgeCentre.X, edgeCentre.Y, edgeCentre.Z);

                    // The count of co-edges is placed at the edge midpoint and added for every
                    // edge, including edges whose co-edges were all handled earlier.
                    string labelText2 = edge.CoEdges.Count.ToString();

                    OBBEBEX.One.Graphics.Model model2 = CreateTextModel(_factory, normalVectorBox2, new Vector3D(0, 0, 1),
                                                        labelText2, false);
                    model.Add(model2);
                }

                List<Point3D> vectorPoints2 = new List<Point3D>();
                List<int> vectorIndices2 = new List<int>();

                vectorPoints2.Add(faceCentre);
                // The face normal runs from the face bounding-box centre by the first face's
                // Outside vector, and the face name is placed at that same centre.
                Point3D faceTip = faceCentre + f.Faces[0].Outside;
                vectorPoints2.Add(faceTip);
                vectorIndices2.Add(0);
                vectorIndices2.Add(1);

                LineGeometry normalVectorGeometry2 = GeometryHelper.CreateLineGeometry(factory, vectorPoints2, vectorIndices2);

                model.Add(GeometryHelper.CreateLineModel(factory, normalVectorGeometry2, isSelectable, tag, "",
                    Colors.DarkRed, 1.0d));

                string labelText3 = f.Faces[0].Name;
                BoundingBox normalVectorBox3 = new BoundingBox();
                normalVectorBox3.Reset();
                normalVectorBox3.Update(faceCentre.X, faceCentre.Y, faceCentre.Z);

                OBBEBEX.One.Graphics.Model model3 = CreateTextModel(_factory, normalVectorBox3, new Vector3D(0, 0, 1),
                                                        labelText3, false);
                model.Add(model3);
            }

            // Labels every vertex of the whole topology, not only those of the faces passed in,
            // using one decimal per coordinate. For example, (1.25, 0, 3) becomes "(1.3, 0.0,
            // 3.0)" under the default rounding.
            foreach (RefVertex refV in _topology.Vertices)
            {
                Point3D p = refV.Vertex.Point.Point3D;
                BoundingBox meshBb = new BoundingBox();
                meshBb.Reset();
                meshBb.Update(p.X, p.Y, p.Z);
                string labelText = "(" + p.X.ToString("F1") + ", " + p.Y.ToString("F1") + ", " + p.Z.ToString("F1") + ")";

                OBBEBEX.One.Graphics.Model model1 = CreateTextModel(_factory, meshBb, new Vector3D(0, 0, 1),
                                                        labelText, false);
                model.Add(model1);
            }
        }
    }
}
