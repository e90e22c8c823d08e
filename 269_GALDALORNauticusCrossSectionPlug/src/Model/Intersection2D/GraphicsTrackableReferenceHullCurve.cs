/*
 * Tracks the curve where a constant-X plane cuts a chosen set of reference surfaces. Generate
 * places the plane at the X of the first projection point and passes it to IntersectHelper along
 * with the surfaces of SurfaceConceptsToIntersect, then builds segments. HasModelParent reports
 * whether any of those concepts is still a reference surface of a cross-section part in the
 * current workspace. The curve cannot be deleted.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model.Intersection2D
{
    [Serializable, KnownType(typeof(GALDALOR.Commons.SurfaceGeometry.Surface)), KnownType(typeof(List<GALDALOR.Commons.SurfaceGeometry.Surface>))]
    public class GraphicsTrackableReferenceHullCurve : GraphicsTrackableCurve
    {
        public List<SurfaceConceptBase> SurfaceConceptsToIntersect { get; set; }

        public override string DeleteTitle => "";

        public override bool CanDelete => false;

        public override void Delete()
        {
        }

        private IWorkspaceService workspaceService { get; }

        public GraphicsTrackableReferenceHullCurve()
        {
            // Resolved once per instance, at construction time, from the shared service container.
            workspaceService = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        public override bool HasModelParent()
        {
            // Having no workspace service or no current workspace counts as having no model
            // parent.
            var cspParts = workspaceService?.CurrentWorkspace?.Items.OfType<CrossSectionPart>();
            if (cspParts == null)
            {
                return false;
            }

            var refSurfaces = cspParts.SelectMany(csp => csp.ReferenceSurfaces);

            foreach (var surface in refSurfaces)
            {
                // SurfaceConceptsToIntersect must be set here, because it is read without a null
                // check.
                if (SurfaceConceptsToIntersect.Contains(surface))
                {
                    return true;
                }
            }

            return false;
        }

        public override void Generate()
        {
            if (!ProjectionPoints.Any())
            {
                return;
            }

            // The plane sits at the X of the first projection point.
            var planeObj = new PlaneObject(EnumIntersectPlane.X, ProjectionPoints.First().X);
            IntersectHelper.IntersectPlaneSurfaces(this, planeObj, SurfaceConceptsToIntersect.Select(sc => sc.Surface).ToList(), SortCriterion, null, null);
            CreateProjectionSegments();
            CreateCurveSegments();
        }
    }
}
