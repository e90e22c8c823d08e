using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.Model
{
    /// <summary>
    /// Contains all surfaces/surfaces belonging to one plate
    /// </summary>
    public class GSuperSurface : Primitive3D
    {
        public ISurfaceConcept SurfaceConcept { get; }

        public ISurfaceLimitConcept LimitConcept { get; private set; }


        public bool IsInSyncWithModel
        {
            get
            {
                // Only graphics built for a surface concept can be checked against the model.
                if (SurfaceConcept == null)
                {
                    // Generated from the 'Show/Limit Breaker Line', not related to surface concepts
                    return false;
                }

                // The concept changed after the graphics were last built.
                if (SurfaceConcept.LastModified > _graphicsLastLoaded)
                {
                    return false;
                }

                // A surface off the centre line has no cut or mirror state to compare.
                if (!SurfaceConcept.Surface.IsCrossingCentreLine())
                {
                    return true;
                }

                // The cut state is read from the children, which is known only after they are
                // drawn.
                bool areCut = Children.OfType<GSurface>().Any(s => s.IsCutAtCentreLine);
                if (areCut)
                {
                    // Mirror flag is not matching if it is cut.
                    IGeometryPartConcept gp = SurfaceConcept.GetAncestor<IGeometryPartConcept>();
                    if (gp != null && gp.IsMirrored)
                    {
                        // Surface is known to be cut, but not drawed with the cut so far because
                        // the part is flagged to draw on the other side  of the centreline.
                        return false;
                    }
                    return true;
                }

                // This repeats the check above, so it is always false when reached and the branch
                // below always runs.
                bool isMirroredPart = Children.OfType<GSurface>().Any(s => s.IsCutAtCentreLine);
                if (!isMirroredPart)
                {
                    // Part is drawed as-is.
                    IGeometryPartConcept gp = SurfaceConcept.GetAncestor<IGeometryPartConcept>();
                    if (gp != null && !gp.IsMirrored)
                    {
                        // This is not cut, but drawed on location of other side of centreline.
                        return false;
                    }
                    return true;
                }

                return true;
            }
        }

        /// <summary>
        /// Registers itself as the concept's graphic model and as a reference of its graphics
        /// container.
        /// </summary>
        public GSuperSurface(IDataFlowTarget target, IGraphicsFactory factory, ISurfaceConcept surface) :
            base(target, "GSurface_" + surface.Surface.Name, factory)
        {
            SurfaceConcept = surface;
            SurfaceConcept.GraphicModel = this;
            _graphicsLastLoaded = DateTime.Now;
            Tag = surface;
            AddReference(surface.GraphicsContainer);
        }

        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {}

        /// <summary>
        /// Genterate graphical presentaions (aka Vertexes and triangles)
        /// </summary>
        public override void Generate(ICollection<IViewCase> viewCases)
        {
            Clear();
            Surface surface = SurfaceConcept.Surface;
            // Split pieces are drawn as separate children; with fewer than two the whole surface
            // is drawn as one child.
            var surfaces = SurfaceConcept.SplitSurfaces.ToList();

            if (surfaces.Count < 2 && surface != null)
            {
                // No need for a super surface..
                var gSurface = new GSurface(null, _factory, surface, SurfaceConcept);
                Add(gSurface);
                gSurface.Generate(viewCases);
            }
            else
            {
                // A null whole surface with fewer than two pieces also ends here, drawing only the
                // pieces that exist.
                foreach (Surface s in surfaces)
                {
                    var gSurface = new GSurface(null, _factory, s, SurfaceConcept);
                    Add(gSurface);
                    gSurface.Generate(viewCases);
                }
            }

            Tag = SurfaceConcept;
            // Regeneration time is the basis for IsInSyncWithModel.
            _graphicsLastLoaded = DateTime.Now;
        }

        /// <summary>
        /// This should be an extension class off BoudingBox.
        /// Returns true if BoundingBox is a section, thus normal to X exis in this context.
        /// </summary>
        /// <param name="boundingBox">A BoudingBox</param>
        /// <returns>True if BoundingBox is a section, thus normal to X exis in this context.</returns>
        private static bool IsTransverse(BoundingBox boundingBox)
        {
            // Check if the surface is a transverse
            return Math.Abs(boundingBox.MinPoint.X - boundingBox.MaxPoint.X) < 0.1;
        }

        /// <summary>
        /// Static method for default tooltip, used by several classes
        /// </summary>
        public static string GetTooltipName(ISurfaceConcept surfaceConcept)
        {
            if (!IsTransverse(surfaceConcept.Surface.BoundingBox))
            {
                return surfaceConcept.Name;
            }

            // Transverse sections get a prefix, or a concept's own tooltip text when it provides
            // one.
            string tooltipText = "Surface: " + surfaceConcept.Name;
            if (surfaceConcept is IConceptTooltipProvider tooltipProvider)
            {
                tooltipText = tooltipProvider.GetTooltipContent();
            }

            return tooltipText;
        }

        public override string GetTooltipText()
        {
            return GetTooltipName(SurfaceConcept) + "\n" + GetBoundingBoxTooltip(SurfaceConcept.Surface.BoundingBox);
        }


        /// <summary>
        /// Modify graphic representation of surface when hovering mouse over surface or when a surface
        /// is selected.
        /// </summary>
        /// <param name="isMouseOver">Mouse over surface</param>
        /// <param name="isSelected">Surface is selected</param>
        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            foreach (var childModel in Children)
            {
                if (childModel is GSurface childGSurface)
                {
                    childGSurface.AssignHoverStyle(isMouseOver, isSelected);
                }
            }
        }

        public override void EnableAdditionalPickableModels(bool enable)
        {
            foreach (var childModel in Children)
            {
                if (childModel is GSurface childGSurface)
                {
                    childGSurface.EnableAdditionalPickableModels(enable);
                }
            }
        }

        public override void AssignViewCaseMaterial(int viewCaseValue)
        {
            foreach (var childModel in Children)
            {
                if (childModel is GSurface childGSurface)
                {
                    childGSurface.AssignViewCaseMaterial(viewCaseValue);
                }
            }
        }

        public override void UpdateLabels(int iViewCase)
        {
            foreach (var model in Children)
            {
                if (model is GSurface surface)
                {
                    surface.UpdateLabels(iViewCase);
                }
            }
        }

        /// <summary>
        /// Delegate used when adding surfaces to graphics from other threads
        /// </summary>
        public delegate void GenerateDelegate();
        
        private DateTime _graphicsLastLoaded;
    }
}
