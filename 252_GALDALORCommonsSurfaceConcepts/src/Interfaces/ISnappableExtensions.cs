/*
 * Snap-target helpers. One filters the allowed snap objects down to those the current object may
 * reference. The other copies the snapping context's surfaces into a new list.
 */
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public static class ISnappableExtensions
    {
        public static IEnumerable<IObjectSnappableTo> GetReferenceableSnapObjects(this ISnappable currentObject, IObjectSnappingContext context)
        {
            // This is a two-step query: first the objects allowed by the context, then only those
            // the current object can reference.
            var allowedObjects = currentObject.GetAllowedSnapObjects(context);
            return currentObject.GetReferenceableObjects(allowedObjects);
        }

        /// <summary>
        /// Returns all surfaces of the snapping context this object may snap to.
        /// </summary>
        public static IEnumerable<IObjectSnappableTo> GetAllowedSnapObjects_ExtensionMethod(this ISnappable currentObject, IObjectSnappingContext context)
        {
            // A null context gives an empty list, never null. ToArray enumerates the context's
            // surfaces once before they are copied.
            var surfaces = context?.GetSurfacesToSnapTo().ToArray();

            var ret = new List<IObjectSnappableTo>();

            if (surfaces != null)
            {
                ret.AddRange(surfaces);
            }

            return ret;
        }
    }
}
