/*
 * Builds one identifier string for a compartment face's surface and reports one guid through the
 * ref parameter. Ids are read from the NURBS surfaces, then the 3D planes, then the reference
 * planes, then the surface reference's local ref. Each group is appended straight onto the
 * previous one with no separator, so NURBS ids "N1","N2" and plane "P1" give "N1 N2P1".
 */
using OcxReader.OcxConceptModel.Compartments;
using OcxReader.ExtensionMethods;
using OcxReader.Tools;
using System.Collections.Generic;
using System.Linq;

namespace OcxImport.ExtensionMethods
{
    public static class CompartmentFaceExtensionMethods
    {
        public static string GetCompositeSurfaceIdAndGuid(this CompartmentFace compartmentFace, ref string guidRef)
        {
            string result = string.Empty;
            OcxReader.OcxConceptModel.UnboundedGeometry compositeSurface = compartmentFace.Surface;
            if (compositeSurface.NurbsSurface.Any())
            {
                result += AggregateWithSpace(compositeSurface.NurbsSurface.Select(x => x.Id));
                // A later group that has entries overwrites this guid, so the guid comes from the
                // last non-empty group. If no group has entries, the caller's guidRef is left as
                // it was and the result is empty.
                guidRef = compositeSurface.NurbsSurface.First().GuidRef;
            }

            if (compartmentFace.Surface.Plane3D.Any())
            {
                result += AggregateWithSpace(compartmentFace.Surface.Plane3D.Select(x => x.Id));
                guidRef = compositeSurface.Plane3D.First().GuidRef;
            }

            if (compartmentFace.Surface.RefPlane.Any())
            {
                result += AggregateWithSpace(compartmentFace.Surface.RefPlane.Select(x => x.Id));
                guidRef = compositeSurface.RefPlane.First().GuidRef;
            }

            if (compartmentFace.Surface.SurfaceRef != null)
            {
                result += compartmentFace.Surface.SurfaceRef.LocalRef;
                // The local ref is always appended, but the guid replaces the earlier one only
                // when it is valid.
                if (compositeSurface.SurfaceRef.GuidRef.IsValid())
                {
                    guidRef = compositeSurface.SurfaceRef.GuidRef;
                }
            }

            return result;
        }

        /// <summary>
        /// Aggregate without a seed throws on an empty sequence, which is why every caller checks
        /// Any() first. Ids "A","B","C" give "A B C".
        /// </summary>
        private static string AggregateWithSpace(IEnumerable<string> strings)
        {
            return strings.Aggregate((x, y) => $"{x} {y}");
        }
    }
}
