/*
 * Builds the 3D display of one compartment from its cells. Generate clears earlier children, then
 * stops if there are no cells or no "Compartments" view case; otherwise it sets per-view-case
 * colours and labels and adds one mesh per cell face, boundary edge lines per cell, and a text
 * label. While drawing a compartment whose volume is below tolerance, it writes a temporary volume
 * and centre of gravity into the compartment and sets them back to zero afterwards. With shrunk
 * display on, faces and edges are pulled toward that centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using CompositeModel = OBBEBEX.One.Graphics.CompositeModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.RefGeometry;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics
{
    /// <summary>
    /// Graphics part for a single Compartment whose children are face meshes, edge lines and one
    /// text label.
    /// </summary>
    public class GrCompartment : Primitive3D
    {
        public delegate void GenerateDelegate();

        /// <summary>
        /// The drawn compartment; Generate can write to its Volume and Cg values while drawing.
        /// </summary>
        public Compartment _compartment;

        /// <summary>
        /// Most recent label model, kept so the next UpdateLabels call can hide it.
        /// </summary>
        private OBBEBEX.One.Graphics.Model _textModel;

        public GrCompartment(IGraphicsFactory factory, Compartment compartment) : base(null, "GrCompartment_" + compartment.Name, factory)
        {
            _compartment = compartment;
        }

        // From IGraphicsPart
        public override void Generate(ICollection<IViewCase> viewCases)
        {
            // Clearing first keeps repeated Generate calls from stacking duplicate meshes and
            // labels.
            base.Clear();

            // Ignore compartments with no cells.
            if (_compartment.Cells.Count <= 0)
            {
                return;
            }

            // Check ViewCase
            IViewCase viewCaseCompartment = ViewCaseHelper.GetViewCase(viewCases, "Compartments");
            if (viewCaseCompartment == null)
            {
                return;
            }

            // Must run before GenerateCell, because GenerateFace reads materials from
            // _viewCaseValues at the view case index.
            CreateViewCaseValues(viewCases, _factory);

            bool wasZero = false;
            // GenerateCell uses CgX/CgY/CgZ as the shrink centre, so a compartment with no volume
            // gets its bounding box centre as a temporary centre.
            if (_compartment.Volume < Tolerance.Default)
            {
                wasZero = true;

                foreach (RefCell3D cell in _compartment.Cells)
                {
                    _compartment.Volume += cell.GetBoundingBox().Volume;
                }

                _compartment.CgX = _compartment.BoundingBox.GetCentre().X;
                _compartment.CgY = _compartment.BoundingBox.GetCentre().Y;
                _compartment.CgZ = _compartment.BoundingBox.GetCentre().Z;
            }

            foreach (RefCell3D refCell in _compartment.Cells)
            {
                GenerateCell(refCell, viewCaseCompartment);
            }

            // Labels are built after the meshes, for the index of the "Compartments" view case.
            UpdateLabels(viewCaseCompartment.Index);

            // Sets the temporary values back to zero so the compartment model does not keep them
            // after drawing.
            if (wasZero)
            {
                _compartment.Volume = 0.0;

                _compartment.CgX = 0.0;
                _compartment.CgY = 0.0;
                _compartment.CgZ = 0.0;
            }
        }

        private void GenerateCell(RefCell3D cell, IViewCase defaultViewCase)
        {
            // Every face and edge of this cell is shrunk toward the compartment centre, not the
            // cell's own centre.
            Point3D centre = new Point3D(_compartment.CgX, _compartment.CgY, _compartment.CgZ);
            double moveFractionTowardsCentre;
            if (DisplayOptions.ShowShrunkObjects)
            {
                Vector3D diffShip = _compartment.GeometryPart.BoundingBox.MaxPoint - _compartment.GeometryPart.BoundingBox.MinPoint;
                double maxDiffShip = Math.Max(Math.Max(diffShip.X, diffShip.Y), diffShip.Z);
                Vector3D diffComp = _compartment.BoundingBox.MaxPoint - _compartment.BoundingBox.MinPoint;
                double maxDiffComp = Math.Max(Math.Max(diffComp.X, diffComp.Y), diffComp.Z);
                // The fraction is 0.1 for compartments up to a tenth of the part size and falls
                // linearly toward 0.001 at full part size. Example: part size 100 and compartment
                // size 55 give 0.1 - 0.099 * 45 / 90 = 0.0505.
                moveFractionTowardsCentre = maxDiffComp > maxDiffShip / 10.0 ? 0.1 - 0.099 * (maxDiffComp - maxDiffShip / 10.0) / (maxDiffShip - maxDiffShip / 10.0) : 0.1;
                // A compartment larger than about 1.009 times the part size would give zero or a
                // negative fraction, so it falls back to 0.1.
                if (moveFractionTowardsCentre <= 0.0) moveFractionTowardsCentre = 0.1;
            }
            else
            {
                moveFractionTowardsCentre = 0.0;
            }
            // The faces are collected so that the edge lines use the same centre and fraction and
            // line up with the shrunk meshes.
            List<RefFace> refFaces = new();
            foreach (RefCoFace coFace in cell.Faces)
            {
                GenerateFace(coFace, centre, defaultViewCase, moveFractionTowardsCentre);
                refFaces.Add(coFace.Face);
            }

            // Test generating edges
            Primitive3D.CreateLinesBoundaryEdges(_factory, this, refFaces, false, null, moveFractionTowardsCentre, -1, centre);
        }

        private void GenerateFace(RefCoFace coFace, Point3D centre, IViewCase defaultViewCase, double moveFractionTowardsCentre)
        {
            RefFace refFace = coFace.Face;

            SurfacePatch geom = refFace.Geometry;
            // A face without surface geometry adds no mesh.
            if (geom == null) return;
            MeshBase mesh = geom.Mesh;

            // The mesh takes its name from the first entry of the face's Faces list, so that list
            // must not be empty.
            MeshGeometryModel meshGeomModel = new MeshGeometryModel(_factory)
            {
                Name = refFace.Faces[0].Name,
                IsSelectable = true
            };

            MeshGeometry meshGeometry = new MeshGeometry(_factory);

            List<Point3D> vertices = new();
            List<Vector3D> normals = new();
            List<int> indices = new();

            // The face's and co-face's reversed flags are passed so that triangle winding and
            // normals face the right way for this cell.
            GeometryMeshHelper.CreateMeshVertexAndIndices(mesh, vertices, normals, indices, turnNormalInside: false, refFace.IsReversed, coFace.IsReversed);

            // Only positions move; normals stay as computed, and the mesh lines below use the
            // unshifted vertices.
            var offsetPoints = DisplayOptions.ShowShrunkObjects ? OffsetPointsTowardsCentre(vertices, centre, moveFractionTowardsCentre) : vertices;
            OBBEBEX.One.Graphics.VertexCollection vertexCollection = new OBBEBEX.One.Graphics.VertexCollection(_factory)
            {
                Positions = offsetPoints,
                Normals = normals
            };
            meshGeometry.Vertices = vertexCollection;

            IndexCollection indicesCollection = new IndexCollection(_factory)
            {
                Indices = indices
            };
            meshGeometry.TriangleIndices = indicesCollection;
            meshGeomModel.Geometry = meshGeometry;

            // If there is no view case, the mesh keeps whatever default material the model has.
            if (defaultViewCase != null)
            {
                meshGeomModel.Material = _viewCaseValues[defaultViewCase.Index].Material;
                meshGeomModel.BackMaterial = _viewCaseValues[defaultViewCase.Index].BackMaterial;
            }
            

            // The tag links a picked mesh back to its compartment.
            meshGeomModel.Tag = _compartment;
            base.Add(meshGeomModel);

            if (DisplayOptions.ShowGraphicsMeshLines)
            {
                MeshHelper.CreateMeshLines(_factory, this, mesh, vertices, indices);
            }
        }

        /// <summary>
        /// The index counts the position in the collection, so value slots line up with the order
        /// of viewCases. Only the Geometry/Compartments case gets a material and label; every other
        /// case is hidden.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);

            int index = 0;
            foreach (IViewCase viewCase in viewCases)
            {
                if (viewCase.Category == "Geometry" && viewCase.Name == "Compartments")
                {
                    ColorMaterial material = new ColorMaterial(_factory)
                    {
                        Color = ColorFromCompartmentType()
                    };

                    SetViewCaseValue(index, material, material, Colors.Black);

                    // The label is shown only when the name is not empty; it keeps a trailing
                    // space either way.
                    string labelText = _compartment.Name + " ";
                    if (_compartment.Name != "")
                    {
                        SetViewCaseLabel(index, labelText, true);
                    }
                    else
                    {
                        SetViewCaseLabel(index, labelText, false);
                    }
                }
                else
                {
                    SetViewCaseVisible(index, false);
                }
                index++;
            }
        }

        /// <summary>
        /// Refreshes colour and label for one view case slot, for example after the compartment
        /// type changes. Unlike CreateViewCaseValues, it also hides labels for names made only of
        /// whitespace.
        /// </summary>
        public void UpdateViewCaseFromCompartmentType(int viewcaseIndex)
        {
            ColorMaterial material = new ColorMaterial(_factory)
            {
                Color = ColorFromCompartmentType()
            };

            SetViewCaseValue(viewcaseIndex, material, material, Colors.Black);

            if (String.IsNullOrWhiteSpace(_compartment.Name))
            {
                SetViewCaseLabel(viewcaseIndex, " ", false);
            }
            else
            {
                SetViewCaseLabel(viewcaseIndex, _compartment.Name, true);
            }
        }

        /// <summary>
        /// Maps the compartment type code to a colour group with alpha 155; type -1 gets a fainter
        /// alpha of 50, and unlisted codes get grey.
        /// </summary>
        private Color ColorFromCompartmentType()
        {
            byte alpha = 155;

            switch (_compartment.GetCompartmentType())
            {
                case 1:
                    return Color.FromArgb(alpha, 145, 255, 255); // <== SHADED OF LIGHT BLUE
                case 2:
                case 3:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 24:
                case 12:
                    return Color.FromArgb(alpha, 150, 255, 149); // <== SHADED OF LIGHT GREEN
                case 4:
                case 5:
                case 9:
                case 10:
                case 11:
                case 22:
                case 23:
                case 25:
                case 26:
                    return Color.FromArgb(alpha, 210, 170, 170); // <== SHADED OF GREY/BROWN
                case 6:
                case 7:
                case 8:
                case 13:
                case 14:
                case 21:
                    return Color.FromArgb(alpha, 255, 255, 151); // <== SHADED OF YELLOW
                case -1:
                    return Color.FromArgb(50, 200, 200, 200); // <== SHADED OF GREY
                default:
                    return Color.FromArgb(alpha, 200, 200, 200); // <== SHADED OF GREY
            }
        }

        /// <summary>
        /// When asked to show lines while the whole part is hidden, it leaves the lines as they
        /// are. It returns true on every path.
        /// </summary>
        public override bool UpdateBoundaryCurveVisibility(bool isVisible)
        {
            if (isVisible && !base.IsVisible)
            {
                return true;
            }

            // Find all line children
            foreach (OBBEBEX.One.Graphics.Model child in base.Children)
            {
                LineModel line = child as LineModel;
                if (line != null)
                {
                    line.IsVisible = isVisible;
                }
            }
            return true;
        }

        /// <summary>
        /// Updates the text-label of a compartment.
        /// </summary>
        /// <param name="iViewCase">Which ViewCase we are generating. Can be Child-ViewCase or GrAssembly.ActiveViewCaseIndex</param>
        public override void UpdateLabels(int iViewCase)
        {
            // The old label is only hidden, not removed, before the new one is added; Generate's
            // Clear removes old labels.
            if (_textModel != null)
            {
                _textModel.IsVisible = false;
            }

            // Returns null for a compartment without cells; Generate calls this only after
            // checking that cells exist.
            BoundingBox minCell = FindCellClosestMidpoint(_compartment);

            string labelText = (_compartment.Name + " (" + _compartment.PosAftFr + " - " + _compartment.PosFwdFr + " )");

            // A label stored in the view case overrides the default name with aft/forward
            // positions.
            if (_viewCaseValues[iViewCase].Label != null)
            {
                labelText = _viewCaseValues[iViewCase].Label;
            }

            Vector3D offset = new(1.0, 0.0, 0.0);
            // The label is positioned from the chosen cell's bounding box, shifted one unit along
            // X.
            _textModel = CreateTextModel(_factory, minCell, offset, labelText, false, null);
            base.Add(_textModel);
        }

        /// <summary>
        /// This is a function to find the Cell with the closest Midpoint to the Compartment bounding box midpoint.
        /// </summary>
        /// <param name="comp">The Compartment</param>
        /// <returns>BoundingBox of the cell closest to the midpoint of the compartment bounding box</returns>
        private static BoundingBox FindCellClosestMidpoint(Compartment comp)
        {
            if (comp.Cells.Count <= 0)
            {
                return null;
            }

            Point3D maxPoint = comp.BoundingBox.MaxPoint;
            Point3D minPoint = comp.BoundingBox.MinPoint;
            double midX = (maxPoint.X + minPoint.X) / 2.0;
            double midY = (maxPoint.Y + minPoint.Y) / 2.0;
            double midZ = (maxPoint.Z + minPoint.Z) / 2.0;
            Point3D midPoint = new Point3D(midX, midY, midZ);
            RefCell3D minCell = comp.Cells[0];
            double minDist = midPoint.DistanceTo(new Point3D(minCell.CgX, minCell.CgY, minCell.CgZ));
            for (int i = 1; i < comp.Cells.Count; i++)
            {
                RefCell3D thisCell = comp.Cells[i];
                double thisDist = midPoint.DistanceTo(new Point3D(thisCell.CgX, thisCell.CgY, thisCell.CgZ));
                if (thisDist < minDist)
                {
                    minCell = thisCell;
                    minDist = thisDist;
                }
            }

            return minCell.GetBoundingBox();
        }

        public override string GetTooltipText()
        {
            // The tooltip is the compartment name followed by its bounding box description on a
            // new line.
            return _compartment.Name + "\n" + GetBoundingBoxTooltip(_compartment.BoundingBox);
        }

        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            // Uses the shared mesh hover style for mouse-over and selection.
            AssignStandardHoverStyleMesh(isMouseOver, isSelected);
        }
    }
}
