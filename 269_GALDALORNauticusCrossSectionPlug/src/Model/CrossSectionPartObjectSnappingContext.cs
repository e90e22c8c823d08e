using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    /// <summary>
    /// This class supposed to find surfaces to snap to for the cross section part. 
    /// </summary>
    public class CrossSectionPartObjectSnappingContext : IObjectSnappingContext
    {
        /// <summary>
        /// The cross section part.
        /// </summary>
        private readonly CrossSectionPart _crossSectionPart;

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossSectionPartObjectSnappingContext"/> class.
        /// </summary>
        /// <param name="csPart">
        /// The cs part.
        /// </param>
        public CrossSectionPartObjectSnappingContext(CrossSectionPart csPart)
        {
            _crossSectionPart = csPart;
        }

        /// <summary>
        /// Get the list of surfaces to snap to.
        /// </summary>
        /// <returns>
        /// The <see cref="List{SurfaceConceptBase}"/>.
        /// </returns>
        public IEnumerable<SurfaceConceptBase> GetSurfacesToSnapTo()
        {
            // Only descendant surfaces that are general 3D panels or outer shell are kept; the
            // bottom, side and deck references are then added without that filter.
            var surfaceToReturn = _crossSectionPart.GetDescendantsOfTypeSurface().Where(IsSurfaceIntersecting).ToList();
            // References are appended after the filtered descendants, so a surface found both ways
            // appears twice in the result.
            surfaceToReturn.AddRange(_crossSectionPart.BottomSideReferences.Select(s => s.Value));
            surfaceToReturn.AddRange(_crossSectionPart.DeckReferences.Select(s => s.Value));

            return surfaceToReturn;
        }

        /// <summary>
        /// Is the provided surface intersecting the cross section.
        /// </summary>
        /// <param name="surface">
        /// The surface.
        /// </param>
        /// <returns>
        /// Return true if the surface is intersecting the cross section, otherwise false.
        /// </returns>
        private static bool IsSurfaceIntersecting(SurfaceConceptBase surface)
        {
            // The same rule decides both which descendant surfaces are offered and whether a
            // snapped surface counts as intersecting.
            return surface is GeneralPanel3DBase || surface.IsOuterShell();
        }

        /// <summary>
        /// Is the surface snap object intersecting the provided panel.
        /// </summary>
        /// <param name="objectToSnapTo">
        /// The object to snap to.
        /// </param>
        /// <param name="panel">
        /// The panel.
        /// </param>
        /// <returns>
        /// Returns true if the panel is intersecting the surface in the provided panel, otherwise false.
        /// </returns>
        public bool IsSnapObjectIntersecting(IObjectSnappableTo objectToSnapTo, IPanel panel)
        {
            SurfaceConceptBase surface = objectToSnapTo as SurfaceConceptBase;
            if (surface != null)
            {
                return IsSurfaceIntersecting(surface);
            }

            // Any object that is not a surface concept only counts as intersecting when it is a
            // bracket stiffener; the panel argument is not consulted.
            Stiffener stiffener = objectToSnapTo as Stiffener;

            return stiffener != null && stiffener.Type == StiffenerType.Bracket;
        }

        /// <summary>
        /// Get the intersection curves.
        /// </summary>
        /// <param name="surfaceToSnapTo">
        /// The surface to snap to.
        /// </param>
        /// <param name="panel">
        /// The panel.
        /// </param>
        /// <returns>
        /// Returns a list of all the curves to be used for snapping.
        /// </returns>
        public List<Curve> GetIntersectionCurves(SurfaceConceptBase surfaceToSnapTo, IPanel panel)
        {
            // Surfaces that are not general 3D panels give null rather than an empty list, so
            // callers must check for null.
            var generalPanel = surfaceToSnapTo as GeneralPanel3DBase;
            return generalPanel == null
                ? null
                : new List<Curve>
                      {
                          generalPanel.GeneralPanels.FirstOrDefault()?.Curve
                      };
        }

        /// <summary>
        /// Add the provided intersection curves to the provided surface.
        /// </summary>
        /// <param name="surface">
        /// The surface.
        /// </param>
        /// <param name="panel">
        /// The panel.
        /// </param>
        /// <param name="intersectionCurves">
        /// The intersection curves.
        /// </param>
        public void AddIntersectionCurves(SurfaceConceptBase surface, IPanel panel, List<Curve> intersectionCurves)
        {
        }

        /// <summary>
        /// Get the web root and point to snap to.
        /// </summary>
        /// <param name="longStiff">
        /// The long stiff.
        /// </param>
        /// <param name="pRoot">
        /// The web root point.
        /// </param>
        /// <param name="pointToSnap">
        /// The point to snap to.
        /// </param>
        /// <returns>
        /// Returns true if found, otherwise false.
        /// </returns>
        public bool TryGetWebRootAndSnapPoint(IObjectSnappableTo longStiff, out Point3D pRoot, ref Point3D pointToSnap)
        {
            // The out value is set first so it has a defined value on every false return.
            pRoot = default(Point3D);
            var stiff = longStiff as Stiffener;
            if (stiff == null)
            {
                return false;
            }

            // Only the first surface concept on the stiffener's panel is used; a missing panel
            // gives null and ends in false.
            var panel = stiff.Panel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
            var generalPanel3DBase = panel as GeneralPanel3DBase;
            if (generalPanel3DBase == null || generalPanel3DBase.GeneralPanels.Count < 1)
            {
                return false;
            }

            // Both points are projected onto the same first general panel, so the root and the
            // snap point share one UV space.
            pRoot = generalPanel3DBase.GeneralPanels[0].ProjectPointOntoUVSpace(stiff.Path.StartPoint);
            pointToSnap = generalPanel3DBase.GeneralPanels[0].ProjectPointOntoUVSpace(pointToSnap);

            return true;
        }
    }
}
