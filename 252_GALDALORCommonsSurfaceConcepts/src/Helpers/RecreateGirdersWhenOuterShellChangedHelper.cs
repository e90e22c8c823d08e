/*
 * Collects shell-limited girders whose web and flange panels may be rebuilt after the outer shell
 * changes, and tracks which of them have had all their panels reported. The constructor groups the
 * given surfaces by girder wizard and asks each wizard for its web-and-flange pairs. It keeps a
 * pair only when its web passes the one-curve check and its flange the two-curve check, and it
 * records per pair how many web and flange surfaces it has. IsOnGirder counts those surfaces off
 * as callers meet them, and GetGirdersToUpdate returns every pair whose count has reached zero, so
 * the checks must come before that query.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public class RecreateGirdersWhenOuterShellChangedHelper
    {
        /// <summary>
        /// Per kept pair, the number of its web and flange surfaces not yet reported through
        /// IsOnGirder; it starts at 0, 1 or 2.
        /// </summary>
        private readonly Dictionary<WebAndFlangeToCopy, int> _webFlangePairs;
        /// <summary>
        /// Maps the first surface concept on each kept web or flange panel to its pair; only
        /// lookups that hit this map lower a count.
        /// </summary>
        private readonly Dictionary<SurfaceConceptBase, WebAndFlangeToCopy> _surfaceToGirderMap;
        /// <summary>
        /// Owners and sub-surfaces of kept webs and flanges; IsOnGirder reports them as on a girder
        /// without touching any count.
        /// </summary>
        private readonly Dictionary<SurfaceConceptBase, WebAndFlangeToCopy> _otherSurfacesToGirderMap;

        public RecreateGirdersWhenOuterShellChangedHelper(IEnumerable<SurfaceConceptBase> surfaces)
        {
            Dictionary<ISingleSkinGirderWizardProperties, List<SurfaceConceptBase>> surfacesByWizards = 
                surfaces.GetGirdersLimitedByOuterShellAndWithFreeEdgeCurves();
            
            _webFlangePairs = new Dictionary<WebAndFlangeToCopy, int>();
            _surfaceToGirderMap = new Dictionary<SurfaceConceptBase, WebAndFlangeToCopy>();
            _otherSurfacesToGirderMap = new Dictionary<SurfaceConceptBase, WebAndFlangeToCopy>();
            foreach (KeyValuePair<ISingleSkinGirderWizardProperties, List<SurfaceConceptBase>> wizSurfacesKVP in surfacesByWizards ) 
            {
                List<WebAndFlangeToCopy> websAndFlanges = wizSurfacesKVP.Key.GetWebsAndFlanges(wizSurfacesKVP.Value);
                foreach (var pair in websAndFlanges)
                {
                    SurfaceConceptBase webSurfaceConcept = pair.Web?.GetSurfaceConceptsOnPanel().FirstOrDefault();
                    SurfaceConceptBase flangeSurfaceConcept = pair.Flange?.GetSurfaceConceptsOnPanel().FirstOrDefault();

                    // A pair is skipped only when a web or flange that is present fails its check;
                    // a missing web or flange does not block it. A pair with neither keeps a count
                    // of 0, so GetGirdersToUpdate lists it from the start.
                    if (webSurfaceConcept is not null && !CanRecreateWeb(webSurfaceConcept)
                        || flangeSurfaceConcept is not null && !CanRecreateFlange(flangeSurfaceConcept))
                        continue;
                    
                    _webFlangePairs.Add(pair, 0);
                    
                    if (webSurfaceConcept is not null)
                    {
                        // Dictionary.Add throws on a repeated key, so a surface, owner or
                        // sub-surface can be registered against only one kept pair.
                        _surfaceToGirderMap.Add(webSurfaceConcept, pair);
                        _webFlangePairs[pair]++;
                        AddNestedOwnersAndSubSurfaces(webSurfaceConcept, pair);
                    }

                    if (flangeSurfaceConcept is not null)
                    {
                        _surfaceToGirderMap.Add(flangeSurfaceConcept, pair);
                        _webFlangePairs[pair]++;
                        // Unlike the web path, the flange's sub-surfaces are added without walking
                        // their own owner chains.
                        GetAllOwners(flangeSurfaceConcept).ForEach(o => _otherSurfacesToGirderMap.Add(o, pair));
                        if (flangeSurfaceConcept.IsCombined(out List<SurfaceConceptBase> subSurfaces))
                            subSurfaces.ForEach(s => _otherSurfacesToGirderMap.Add(s, pair));
                    }
                }
            }
        }

        /// <summary>
        /// Registers the web's owner chain, then, when the web is combined, each sub-surface and
        /// each sub-surface's owner chain, all against the same pair.
        /// </summary>
        private void AddNestedOwnersAndSubSurfaces(SurfaceConceptBase surface, WebAndFlangeToCopy webFlangePair)
        {
            GetAllOwners(surface).ForEach(o => _otherSurfacesToGirderMap.Add(o, webFlangePair));
            if (!surface.IsCombined(out List<SurfaceConceptBase> subSurfaces))
                return;

            subSurfaces.ForEach(s => _otherSurfacesToGirderMap.Add(s, webFlangePair));
            foreach (SurfaceConceptBase subSurface in subSurfaces)
            {
                GetAllOwners(subSurface).ForEach(o => _otherSurfacesToGirderMap.Add(o, webFlangePair));
            }
        }

        /// <summary>
        /// Returns true for any registered surface. For a web or flange surface it also lowers the
        /// pair's count, and when that reaches zero the pair comes back with canRecreate true. Each
        /// call lowers the count again, so each such surface should be reported once: with both web
        /// and flange present, the first report leaves 1 and the second yields the pair.
        /// </summary>
        public bool IsOnGirder(SurfaceConceptBase surface, out WebAndFlangeToCopy webAndFlangePair, out bool canRecreate)
        {
            canRecreate = false;
            webAndFlangePair = null;
            if (_surfaceToGirderMap.TryGetValue(surface, out WebAndFlangeToCopy pair))
            {
                _webFlangePairs[pair]--;
                if (_webFlangePairs[pair] == 0)
                {
                    webAndFlangePair = pair;
                    canRecreate = true;
                }
                return true;
            }
            // Owners and sub-surfaces return true but leave the out values at null and false.
            return _otherSurfacesToGirderMap.ContainsKey(surface);
        }

        /// <summary>
        /// A combined panel stands for its sub-surfaces, any other panel for itself, and null for
        /// nothing.
        /// </summary>
        private static HashSet<SurfaceConceptBase> GetAllSurfaceObjectsOnPanel(SurfaceConceptBase panelSurface)
        {
            if (panelSurface is null)
                return [];

            return panelSurface.IsCombined(out List<SurfaceConceptBase> subSurfaces) switch
            {
                true => [..subSurfaces],
                false => [panelSurface]
            };
        }

        /// <summary>
        /// For each surface object with an owner-limited definition, counts the limits that carry a
        /// curve and returns the highest count. Other surfaces are ignored, and the panel must
        /// yield at least one such object, since Max over no items throws.
        /// </summary>
        private static int GetMaxNumberOfFreeEdges(IEnumerable<SurfaceConceptBase> surfaces)
        {
            return surfaces.OfType<SurfaceObjectConcept>().Select(so => so.Definition)
                .OfType<OwnerLimitsSurfaceObjectDefinition>()
                .Max(def => def.SurfaceLimits.Count(l => l.Curve.HasValue));
        }

        /// <summary>
        /// A web qualifies when no surface object on its panel has more than one limit with a
        /// curve; a flange, in the next method, may have two.
        /// </summary>
        private static bool CanRecreateWeb(SurfaceConceptBase web)
        {
            return GetMaxNumberOfFreeEdges(GetAllSurfaceObjectsOnPanel(web)) <= 1;
        }
        private static bool CanRecreateFlange(SurfaceConceptBase flange)
        {
            return GetMaxNumberOfFreeEdges(GetAllSurfaceObjectsOnPanel(flange)) <= 2;
        }

        /// <summary>
        /// Lists pairs at zero: those whose surfaces have all been reported and those registered
        /// with no surface at all.
        /// </summary>
        public List<WebAndFlangeToCopy> GetGirdersToUpdate()
        {
            return _webFlangePairs.Where(p => p.Value == 0).Select(p => p.Key).ToList();
        }
        
        /// <summary>
        /// Walks the owner chain upward; a surface contributes its owner only while its own
        /// definition is owner-limited and the owner is set. Example: A owned by B, B owned by C, C
        /// without an owner-limited definition gives [B, C]; C is listed, but the walk stops there.
        /// </summary>
        private static List<SurfaceConceptBase> GetAllOwners(SurfaceConceptBase surface)
        {
            List<SurfaceConceptBase> result = new();

            if (!IsSurfaceObject(surface, out _, out _, out SurfaceConceptBase owner) || owner is null)
                return result;
            
            // The direct owner is added when it is set and the surface itself has an
            // owner-limited definition.
            result.Add(owner);
            while (owner is not null)
            {
                if (!IsSurfaceObject(owner, out _, out _, out owner) || owner is null)
                    break;
                
                result.Add(owner);
            }

            return result;
        }
        private static bool IsSurfaceObject(SurfaceConceptBase surface, out SurfaceObjectConcept surfaceObject, out OwnerLimitsSurfaceObjectDefinition surfaceObjectDef, out SurfaceConceptBase owner)
        {
            surfaceObject = surface as SurfaceObjectConcept;
            surfaceObjectDef = surfaceObject?.Definition as OwnerLimitsSurfaceObjectDefinition;
            owner = GetOwner(surface);
            return surfaceObjectDef is not null;
        }
        /// <summary>
        /// Null unless the surface is a surface object with an owner-limited definition; otherwise
        /// the owner's Value.
        /// </summary>
        private static SurfaceConceptBase GetOwner(SurfaceConceptBase surface)
        {
            return (surface as SurfaceObjectConcept)?.Definition is not OwnerLimitsSurfaceObjectDefinition definition
                ? null
                : definition.Owner.Value;
        }
    }
}
