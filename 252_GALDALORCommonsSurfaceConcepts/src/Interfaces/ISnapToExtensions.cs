using System;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public static class ISnapToExtensions
    {
        public static bool AllowSnappingTo(this ISnappable obj, Type type)
        {
            //Allow snapping to SurfaceConceptBase, so a derived surface on same level as the current one can be used
            return type == typeof(SurfaceConceptBase) || type == obj.GetType();
        }

        public static bool CanSnapTo(this ISnappable snappable, IObjectSnappableTo snapObject)
        {
            if (snappable == null)
            {
                return false;
            }

            // Both the type rule and the object-level reference rule must pass before the panel
            // check.
            if (!snappable.AllowSnappingTo(snapObject) || !snappable.CanReference(snapObject))
            {
                return false;
            }

            IPanel genPan1 = snappable.GetAncestor<IPanel>();
            if (genPan1 == null)
            {
                // Panel is not part of part tree, or is the part tree root panel. Allow reference.
                return true;
            }

            IPanel genPan2 = snapObject.GetAncestor<IPanel>();
            if (genPan2 == null ||
                genPan1 == genPan2)
            {
                // Snap object is not part of part tree, or is in the same parent panel. Allow reference.
                return true;
            }

            // Across different panels the decision is left to the owning panel's reference rule.
            return genPan1.CanReference(genPan2);
        }
    }
}
