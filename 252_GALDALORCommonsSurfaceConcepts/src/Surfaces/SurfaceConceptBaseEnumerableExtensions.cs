/*
 * Extensions over surface concepts. They combine bounding boxes, recognise single-skin girder
 * surfaces by their wizard properties, and sort surfaces into groups keyed by the girder wizard
 * properties that created them. The outer-shell test requires a girder wizard plus an owner-limits
 * definition with at least one limit on the outer shell. Because the grouping methods use wizard
 * properties as dictionary keys, surfaces sharing one key end up in one list, in input order.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Surfaces
{
    public static class SurfaceConceptBaseEnumerableExtensions
    {
        public static BoundingBox GetBoundingBox(this IEnumerable<SurfaceConceptBase> surfaceConcepts)
        {
            var boundingBox = new BoundingBox();
            // Reset before merging so the result covers only the given surfaces. An empty sequence
            // leaves the box in its reset state.
            boundingBox.Reset();
            foreach (var surfaceConceptBase in surfaceConcepts)
            {
                boundingBox.Update(surfaceConceptBase.BoundingBox);
            }
            return boundingBox;
        }

        /// <summary>
        /// A surface made by the single-skin girder wizard (its wizard properties are a girder's).
        /// </summary>
        public static bool IsSingleSkinGirder(this SurfaceConceptBase surface)
        {
            // False when no wizard properties are set, or when they belong to another kind of
            // wizard.
            return surface.WizardProperties.HasValue && surface.WizardProperties.Value is ISingleSkinGirderWizardProperties;
        }

        /// <summary>
        /// A single-skin girder surface limited by the outer shell.
        /// </summary>
        public static bool IsSingleSkinGirderOnOuterShell(this SurfaceConceptBase surface)
        {
            // The surface must be a SurfaceObjectConcept whose Definition is an
            // OwnerLimitsSurfaceObjectDefinition. A single limit whose surface is set and is the
            // outer shell is enough.
            return surface.IsSingleSkinGirder()
                   && surface is SurfaceObjectConcept { Definition: OwnerLimitsSurfaceObjectDefinition limits }
                   && limits.SurfaceLimits.Any(l => l.Surface.HasValue && l.Surface.Value.IsOuterShell());
        }

        /// <summary>
        /// Splits the input into two outputs. Outer-shell girders go into girders, grouped by their
        /// wizard properties. Every other surface, including girders not on the outer shell, goes
        /// into regularSurfaces. Empty input gives an empty list and an empty dictionary.
        /// </summary>
        public static void GetGirdersOnOuterShellAndOtherSurfaces(this IEnumerable<SurfaceConceptBase> allSurfaces,
            out List<SurfaceConceptBase> regularSurfaces,
            out Dictionary<ISingleSkinGirderWizardProperties, List<SurfaceConceptBase>> girders)
        {
            regularSurfaces = new List<SurfaceConceptBase>();
            girders = new Dictionary<ISingleSkinGirderWizardProperties, List<SurfaceConceptBase>>();
            foreach (var allSurface in allSurfaces)
            {
                if (allSurface.IsSingleSkinGirderOnOuterShell())
                {
                    // Already known to match after the outer-shell test; the pattern only binds
                    // the typed key.
                    if (allSurface.WizardProperties.Value is ISingleSkinGirderWizardProperties wizProps)
                    {
                        // Example: three outer-shell surfaces from wizard A and one from wizard B
                        // give two keys, A with three surfaces and B with one.
                        if (girders.TryGetValue(wizProps, out var surfaceConcepts))
                        {
                            surfaceConcepts.Add(allSurface);
                        }
                        else
                        {
                            girders.Add(wizProps, new List<SurfaceConceptBase>() { allSurface });
                        }
                    }
                }
                else
                {
                    regularSurfaces.Add(allSurface);
                }
            }
        }

        /// <summary>
        /// Returns all girders limited by outer shell and free edge curves.
        /// </summary>
        /// <param name="allSurfaces">Full collection of surfaces.</param>
        /// <returns>Free edge girders.</returns>
        public static Dictionary<ISingleSkinGirderWizardProperties, List<SurfaceConceptBase>> GetGirdersLimitedByOuterShellAndWithFreeEdgeCurves(this IEnumerable<SurfaceConceptBase> allSurfaces)
        {
            // Works in two passes. First, girders are sorted into those on the outer shell and the
            // remaining girders. Then each group of remaining girders is added to the result when
            // one of its surfaces is limited by the outer shell and also has a curve limit.
            // Non-girder surfaces are ignored.
            Dictionary<ISingleSkinGirderWizardProperties, List<SurfaceConceptBase>> freeEdgeSsgDict = new();
            Dictionary<ISingleSkinGirderWizardProperties, List<SurfaceConceptBase>>
                girdersLimitedByOuterShell = new();

            foreach (var allSurface in allSurfaces)
            {
                //find girder limit surfaces on outer shell
                if (allSurface.IsSingleSkinGirderOnOuterShell())
                {
                    if (allSurface.WizardProperties.Value is ISingleSkinGirderWizardProperties wizProps)
                    {
                        if (girdersLimitedByOuterShell.TryGetValue(wizProps, out var surfaceConcepts))
                        {
                            surfaceConcepts.Add(allSurface);
                        }
                        else
                        {
                            girdersLimitedByOuterShell.Add(wizProps, new List<SurfaceConceptBase>() { allSurface });
                        }
                    }
                }
                //collect other single skin girders
                else if (allSurface.IsSingleSkinGirder())
                {
                    // The remaining girders are those that failed the outer-shell test, grouped by
                    // wizard properties in the same way.
                    if (allSurface.WizardProperties.Value is ISingleSkinGirderWizardProperties wizProps)
                    {
                        if (freeEdgeSsgDict.TryGetValue(wizProps, out var surfaceConcepts))
                        {
                            surfaceConcepts.Add(allSurface);
                        }
                        else
                        {
                            freeEdgeSsgDict.Add(wizProps, new List<SurfaceConceptBase>() { allSurface });
                        }
                    }
                }
            }

            //add girders having a surface limited by outer shell and with a free edge curve
            foreach (var keyValuePair in freeEdgeSsgDict)
            {
                // One surface must pass both tests. Its outer-shell limit and its curve limit may
                // be different limits of that surface.
                if (keyValuePair.Value.Any(s => IsLimitedByOuterShell(s) && HasFreeEdge(s)))
                {
                    // The whole group is added under its key, including any surfaces in it that
                    // fail the tests.
                    girdersLimitedByOuterShell.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            return girdersLimitedByOuterShell;
        }

        private static bool IsLimitedByOuterShell(SurfaceConceptBase surface)
        {
            if (surface is SurfaceObjectConcept surfaceObjectConcept)
            {
                if (surfaceObjectConcept.Definition is OwnerLimitsSurfaceObjectDefinition owner)
                {
                    // A limit whose surface value is null counts as not on the outer shell.
                    return owner.SurfaceLimits.Any(l => l.Surface.Value?.IsOuterShell() ?? false);
                }
            }

            return false;
        }

        private static bool HasFreeEdge(SurfaceConceptBase surface)
        {
            if (surface is SurfaceObjectConcept surfaceObjectConcept)
            {
                if (surfaceObjectConcept.Definition is OwnerLimitsSurfaceObjectDefinition owner)
                {
                    // Any limit that has a curve set counts as a free edge.
                    return owner.SurfaceLimits.Any(l => l.Curve.HasValue);
                }
            }

            return false;
        }
    }
}
