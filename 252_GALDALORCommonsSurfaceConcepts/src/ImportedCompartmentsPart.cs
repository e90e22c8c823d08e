/*
 * After deserialization, reconnects each room limit of each compartment to the surface of this
 * part that has the same Id.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using System.Linq;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class ImportedCompartmentsPart : GeometryPartConceptModel
    {
        public override void DestroyGraphicModel()
        {
        }

        public void OnDeserializedAndUpdateConceptRelations()
        {
            // The base relation update runs before the room limits are relinked.
            base.UpdateConceptRelationsOnDeserialized();
            UpdateRelations();
        }

        public void UpdateRelations()
        {
            foreach (var compartment in Compartments)
            {
                foreach (var roomLimit in compartment.RoomLimits)
                {
                    (roomLimit as IRelationalObject)?.OnDeserialized();

                    // A room limit whose surface Id has no match in Surfaces ends up with a null
                    // surface.
                    var surface = Surfaces.FirstOrDefault(s => s.Id == roomLimit.Surface.Id);
                    roomLimit.Surface = surface;
                }
            }
        }
    }
}
