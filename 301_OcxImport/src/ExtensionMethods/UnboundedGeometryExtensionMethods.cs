/*
 * Answers questions about an OCX unbounded geometry, which may hold lists of cones, cylinders,
 * spheres, NURBS surfaces, planes and extruded surfaces, plus reference planes and one surface
 * reference. GetSurfaceBaseSurfaces gathers the six surface lists in one fixed order, and both the
 * composite test and the name lookup build on it. GetFaceBoundaryCurvesPerPatch walks the same
 * lists in the same order. Every public method accepts a null geometry or null lists and then
 * reports nothing: false, an empty name or an empty list.
 */
namespace OcxImport.ExtensionMethods
{
    using System.Collections.Generic;
    using System.Linq;

    using OcxReader.OcxConceptModel;
    using OcxReader.OcxConceptModel.Attributes;

    public static class UnboundedGeometryExtensionMethods
    {
        /// <summary>
        /// Caps how many patch names are written into a multi-patch name; the count shown in that
        /// name is still the full total.
        /// </summary>
        private const ushort MaxPatchNameCount = 4;

        /// <summary>
        /// Counts every patch: each entry of the six surface lists, each reference plane, and one
        /// for a surface reference. More than one makes the geometry composite, so one Plane3D plus
        /// a SurfaceRef gives 2 and counts as composite.
        /// </summary>
        public static bool IsComposite(this UnboundedGeometry unboundedGeometry)
        {
            return GetSurfaceBaseSurfaces(unboundedGeometry).Count +
                   RefPlaneCount(unboundedGeometry) + ReferencedSurfaceCount(unboundedGeometry) > 1;
        }

        /// <summary>
        /// True only when the geometry is exactly one Plane3D, because the composite check rules
        /// out any other patch or reference beside it.
        /// </summary>
        public static bool IsSinglePlane3D(this UnboundedGeometry unboundedGeometry) =>
            unboundedGeometry?.Plane3D != null && unboundedGeometry.Plane3D.Count == 1 && !IsComposite(unboundedGeometry);

        public static bool HasReferenceSurface(this UnboundedGeometry unboundedGeometry) =>
            unboundedGeometry?.SurfaceRef != null;

        /// <summary>
        /// Cones, cylinders, spheres, and NURBS surfaces not flagged as planes make the geometry
        /// non-planar; planes, extruded surfaces and references never do.
        /// </summary>
        public static bool IsNonPlanar(this UnboundedGeometry unboundedGeometry)
        {
            return unboundedGeometry?.NurbsSurface?.Any(x => !x.IsPlane) == true ||
                   unboundedGeometry?.Cone3D?.Any() == true ||
                   unboundedGeometry?.Cylinder3D?.Any() == true ||
                   unboundedGeometry?.Sphere3D?.Any() == true;
        }

        /// <summary>
        /// Names are collected in patch order, then reference planes, then the surface reference. A
        /// single name is returned as it is, several are folded into a multi-patch name, and none
        /// leaves name empty and returns false.
        /// </summary>
        public static bool TryToGetName(this UnboundedGeometry unboundedGeometry, out string name)
        {
            name = string.Empty;

            var names = GetSurfaceBaseSurfaces(unboundedGeometry)
                .Select(x => x.GetName()).ToList();

            if (unboundedGeometry?.RefPlane != null)
            {
                names.AddRange(unboundedGeometry.RefPlane.Select(x => x.GetName()));
            }

            if (unboundedGeometry?.SurfaceRef != null)
            {
                names.Add(unboundedGeometry.SurfaceRef.GetName());
            }

            if (!names.Any())
            {
                return false;
            }

            name = names.Count == 1 ? names.First() : GetMultiPatchSurfaceName(names);

            return true;
        }

        /// <summary>
        /// Yields one curve per surface patch, in the same order as GetSurfaceBaseSurfaces;
        /// reference planes and the surface reference add no curve.
        /// </summary>
        public static List<OcxCurve> GetFaceBoundaryCurvesPerPatch(this UnboundedGeometry unboundedGeometry)
        {
            var res = new List<OcxCurve>();

            if (unboundedGeometry == null)
            {
                return res;
            }

            if (unboundedGeometry.Cone3D != null)
            {
                res.AddRange(unboundedGeometry.Cone3D.Select(GetCompositeCurve));
            }

            if (unboundedGeometry.Cylinder3D != null)
            {
                res.AddRange(unboundedGeometry.Cylinder3D.Select(GetCompositeCurve));
            }

            if (unboundedGeometry.Sphere3D != null)
            {
                res.AddRange(unboundedGeometry.Sphere3D.Select(GetCompositeCurve));
            }

            if (unboundedGeometry.NurbsSurface != null)
            {
                res.AddRange(unboundedGeometry.NurbsSurface.Select(GetCompositeCurve));
            }

            if (unboundedGeometry.Plane3D != null)
            {
                res.AddRange(unboundedGeometry.Plane3D.Select(GetCompositeCurve));
            }

            if (unboundedGeometry.ExtrudedSurface != null)
            {
                res.AddRange(unboundedGeometry.ExtrudedSurface.Select(GetCompositeCurve));
            }

            return res;
        }

        private static int RefPlaneCount(UnboundedGeometry unboundedGeometry) => unboundedGeometry?.RefPlane?.Count ?? 0;

        private static int ReferencedSurfaceCount(UnboundedGeometry unboundedGeometry) =>
            unboundedGeometry?.SurfaceRef != null ? 1 : 0;

        /// <summary>
        /// Only reached with two or more names, so Aggregate always has input; six names A to F
        /// give "Patches (6): A B C D".
        /// </summary>
        private static string GetMultiPatchSurfaceName(IReadOnlyCollection<string> names)
        {
            int count = System.Math.Min(MaxPatchNameCount, names.Count);
            return $"Patches ({names.Count}): {names.Take(count).Aggregate((x, y) => x + " " + y)}";
        }

        private static List<SurfaceBase> GetSurfaceBaseSurfaces(UnboundedGeometry unboundedGeometry)
        {
            var baseSurfaces = new List<SurfaceBase>();

            if (unboundedGeometry == null)
            {
                return baseSurfaces;
            }

            if (unboundedGeometry.Cone3D != null)
            {
                baseSurfaces.AddRange(unboundedGeometry.Cone3D);
            }

            if (unboundedGeometry.Cylinder3D != null)
            {
                baseSurfaces.AddRange(unboundedGeometry.Cylinder3D);
            }

            if (unboundedGeometry.Sphere3D != null)
            {
                baseSurfaces.AddRange(unboundedGeometry.Sphere3D);
            }

            if (unboundedGeometry.NurbsSurface != null)
            {
                baseSurfaces.AddRange(unboundedGeometry.NurbsSurface);
            }

            if (unboundedGeometry.Plane3D != null)
            {
                baseSurfaces.AddRange(unboundedGeometry.Plane3D);
            }

            if (unboundedGeometry.ExtrudedSurface != null)
            {
                baseSurfaces.AddRange(unboundedGeometry.ExtrudedSurface);
            }

            return baseSurfaces;
        }

        /// <summary>
        /// Uses the patch's face boundary as the curve segments and gives the curve the patch's Id,
        /// Name and GuidRef.
        /// </summary>
        private static OcxCurve GetCompositeCurve(SurfaceBase surface) =>
            new OcxCurve
            {
                Segments = surface.FaceBoundaryCurve,
                Id = surface.Id,
                Name = surface.Name,
                GuidRef = surface.GuidRef
            };
    }
}
