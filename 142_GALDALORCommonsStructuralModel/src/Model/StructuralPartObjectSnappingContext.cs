/*
 * Precomputes which surface concepts intersect which panels of the snapped objects and where
 * longitudinal stiffeners meet a panel, then answers snapping queries from these tables. The
 * constructor runs Initialize once. Initialize fills the surface-panel curve table first and only
 * then asks the snappable objects for their allowed snap objects, passing this context, so those
 * calls already see the table. Stiffener points are found last, using IsSnapObjectIntersecting
 * against the finished table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class StructuralPartObjectSnappingContext : IObjectSnappingContext
    {
        private readonly StructuralPartModel _structuralPart;

        // Tolerance used to find long. stiffener intersecting boundary of panel.
        // The stiff. normally start from boundary so we want to find intersection of stiff. and the boundary. 
        private const double _tolerancePanelBoundaryIntersection = 1e-3;

        /// <summary>
        /// Keyed by the surface and panel pair. Initialize records a pair only when it finds
        /// intersection curves for it; AddIntersectionCurves stores the list it is given, even an
        /// empty one.
        /// </summary>
        private readonly Dictionary<SurfaceConceptBase, IPanel, List<Curve>> _intersectingSurfaces =
            new Dictionary<SurfaceConceptBase, IPanel, List<Curve>>();

        /// <summary>
        /// Maps a stiffener's panel to every surface concept on it, with combined concepts expanded
        /// into their parts. IsSnapObjectIntersecting fills it lazily, and entries are never
        /// removed.
        /// </summary>
        private readonly Dictionary<IPanel, List<SurfaceConceptBase>> _panelsAndAllSurfaces =
            new Dictionary<IPanel, List<SurfaceConceptBase>>();

        /// <summary>
        /// Stores one web root point per stiffener, the first hit found by
        /// FindLongitudinalStiffenerIntersectionPoints. A stiffener with no hit has no entry.
        /// </summary>
        private readonly Dictionary<Stiffener, Point3D> _longitudinalStiffenerIntersectionPoints =
            new Dictionary<Stiffener, Point3D>();

        public StructuralPartObjectSnappingContext(StructuralPartModel part,
            IEnumerable<IScantlingsObjectWithPathDefinition> objectsToSnap)
        {
            _structuralPart = part;
            Initialize(objectsToSnap);
        }

        public IEnumerable<SurfaceConceptBase> GetSurfacesToSnapTo()
        {
            var set = new HashSet<SurfaceConceptBase>();
            foreach (var k in _intersectingSurfaces.Keys)
            {
                set.Add(k.Item1);
            }

            return set;
        }

        /// <summary>
        /// Returns null when surface is null or the pair was never recorded. An empty list can only
        /// come from AddIntersectionCurves.
        /// </summary>
        public List<Curve> GetIntersectionCurves(SurfaceConceptBase surface, IPanel panel)
        {
            if (surface != null && _intersectingSurfaces.TryGetValue(surface, panel, out var curves))
            {
                return curves;
            }

            return null;
        }

        public void AddIntersectionCurves(SurfaceConceptBase surface, IPanel panel, List<Curve> intersectionCurves)
        {
            if (surface == null || panel == null)
            {
                return;
            }

            // An existing entry is refilled in place rather than replaced, so the list stored for
            // the pair keeps its identity.
            if (_intersectingSurfaces.TryGetValue(surface, panel, out var curves))
            {
                curves.Clear();
                curves.AddRange(intersectionCurves);
            }
            else
            {
                _intersectingSurfaces.Add(surface, panel, intersectionCurves);
            }
        }

        /// <summary>
        /// Only Panel instances can match; any other IPanel gives false.
        /// </summary>
        public bool IsSnapObjectIntersecting(IObjectSnappableTo objectToSnapTo, IPanel iPanel)
        {
            if (!(iPanel is Panel panel))
            {
                return false;
            }

            switch (objectToSnapTo)
            {
                case SurfaceConceptBase snappingTarget:
                    return _intersectingSurfaces.ContainsKey(snappingTarget, panel);

                // The stiffener check is indirect: it is true when any surface concept on the
                // stiffener's own panel has a recorded intersection with iPanel.
                case Stiffener stiffener:
                    if (_panelsAndAllSurfaces.TryGetValue(stiffener.Panel, out var existingSurfaces))
                    {
                        return existingSurfaces.Any(s => _intersectingSurfaces.ContainsKey(s, panel));
                    }

                    // The first query for a stiffener's panel builds and caches its surface list.
                    // Expanding combined concepts matters because Initialize skips combined
                    // surfaces, so only their parts can appear as keys.
                    var allSurfaces = GetAllSurfaceConceptsOnPanel(stiffener.Panel);
                    _panelsAndAllSurfaces.Add(stiffener.Panel, allSurfaces);
                    return allSurfaces.Any(s => _intersectingSurfaces.ContainsKey(s, panel));
                default:
                    return false;
            }
        }

        private void Initialize(IEnumerable<IScantlingsObjectWithPathDefinition> scantlingsObjects)
        {
            // A null input leaves every table empty. So does a first object whose path is not a
            // GeneralUVPath with a panel.
            var scantlingsObjectsWithPathDefinitions = scantlingsObjects?.ToList();

            // Single-panel assumption
            var panel = (scantlingsObjectsWithPathDefinitions?.FirstOrDefault()?.Path as GeneralUVPath)
                ?.GeneralPanel;

            if (panel == null)
            {
                return;
            }

            // Every distinct panel of the input objects is a candidate, but the projection and the
            // projection flag come only from the first object's panel.
            var possiblePanels = scantlingsObjectsWithPathDefinitions
                .Select(so => so.Panel)
                .Distinct()
                .ToList();

            Projection2D projection = panel.GetProjection();


            if (!possiblePanels.Any())
            {
                return;
            }

            var needsToBeProjectedOntoAncestorPanel = panel.NeedsToBeProjectedOntoAncestorPanel();

            // Owner surfaces and combined surfaces are skipped. Each remaining surface is tried
            // against each candidate panel, and only pairs with at least one curve are recorded.
            foreach (var surface in _structuralPart.GetDescendantsOfTypeSurface().Where(s => !s.IsOwner && !s.IsCombined()))
            {
                foreach (var currentPanel in possiblePanels)
                {
                    // When the first panel needs projecting onto an ancestor panel, every surface
                    // is intersected. Otherwise the part first decides whether the surface's
                    // intersection belongs in that projection.
                    if (needsToBeProjectedOntoAncestorPanel)
                    {
                        var intersectingCurves = GetIntersectionCurveWithPanel(surface, currentPanel);
                        if (intersectingCurves != null && intersectingCurves.Any())
                        {
                            _intersectingSurfaces.Add(surface, currentPanel, intersectingCurves);
                        }
                    }
                    else
                    {
                        if (_structuralPart.IncludeSurfaceConceptIntersectionInProjection(surface, projection,
                            out _)) 
                        {
                            var intersectingCurves = GetIntersectionCurveWithPanel(surface, currentPanel);
                            if (intersectingCurves != null && intersectingCurves.Any())
                            {
                                _intersectingSurfaces.Add(surface, currentPanel, intersectingCurves);
                            }
                        }
                    }
                }
            }

            // The set keeps a stiffener only once when several objects offer it.
            var longitudinalStiffeners = new HashSet<Stiffener>(scantlingsObjectsWithPathDefinitions.OfType<ISnappable>()
                .SelectMany(so => so.GetAllowedSnapObjects(this)).OfType<Stiffener>());
            FindLongitudinalStiffenerIntersectionPoints(longitudinalStiffeners, possiblePanels);
        }

        private bool IsStiffenerIntersecting(Stiffener stiffener, List<Panel> possiblePanels)
        {
            return possiblePanels.Any(p =>
                IsSnapObjectIntersecting(stiffener, p));
        }

        private static List<SurfaceConceptBase> GetAllSurfaceConceptsOnPanel(Panel panel)
        {
            return panel.GetSurfaceConceptsOnPanel().SelectMany(s =>
                s.IsCombined(out List<SurfaceConceptBase> surfaces) 
                    ? surfaces 
                    : new List<SurfaceConceptBase> { s }).ToList();
        }

        /// <summary>
        /// Intersects only with the first surface concept on the panel, and returns an empty list,
        /// not null, when the panel has none.
        /// </summary>
        private static List<Curve> GetIntersectionCurveWithPanel(SurfaceConceptBase surface, Panel panel) 
        {
            var curves = new List<Curve>();
            var panelSurface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();

            if (panelSurface != null)
            {
                curves.AddRange(surface.Surface.GetIntersectionCurves(panelSurface.Surface, false));
            }

            return  curves;
        }

        /// <summary>
        /// Each stiffener that intersects some candidate panel has its curve intersected with each
        /// panel's first surface concept in turn. The first point of the first panel with any hit
        /// is stored, and the remaining panels are skipped.
        /// </summary>
        private void FindLongitudinalStiffenerIntersectionPoints(IEnumerable<Stiffener> stiffeners,
            IEnumerable<Panel> possiblePanels)
        {
            var possiblePanelsCopy = possiblePanels.ToList();
            foreach (var longiStiff in stiffeners)
            {
                if (IsStiffenerIntersecting(longiStiff, possiblePanelsCopy))
                {
                    Curve curve = longiStiff.GetCurve();
                    foreach (Panel panelToCheck in possiblePanelsCopy)
                    {
                        var surface = panelToCheck.GetSurfaceConceptsOnPanel().FirstOrDefault();
                        if (surface != null)
                        {
                            var intersectionPoints =
                                surface.Surface.IntersectCurve(curve, false, _tolerancePanelBoundaryIntersection);
                            if (intersectionPoints.Any())
                            {
                                // Add cannot meet an existing key here, because the only caller
                                // passes a HashSet of stiffeners.
                                _longitudinalStiffenerIntersectionPoints.Add(longiStiff, intersectionPoints[0]);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Succeeds only for a Stiffener with a stored point, which is returned as pRoot.
        /// pointToSnap is never changed, and pRoot is default on failure.
        /// </summary>
        public bool TryGetWebRootAndSnapPoint(IObjectSnappableTo longStiff, out Point3D pRoot, ref Point3D pointToSnap)
        {
            pRoot = default;

            if (longStiff is not Stiffener stiff)
            {
                return false;
            }

            if (_longitudinalStiffenerIntersectionPoints.TryGetValue(stiff, out var webRoot))
            {
                pRoot = webRoot;
                return true;
            }

            return false;
        }
    }
}
