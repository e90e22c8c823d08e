using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModelConcept;
using OcxImport.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxImport.OcxGeometryConverter
{
    /// <summary>
    /// Sets the vessel's transformation to the world from its global coordinate system: origin, primary (x) and
    /// secondary (y) axes; without one, vessel and world coordinates are the same.
    /// </summary>
    public class CoordinateSystemConverter : DexConverterBase
    {
        public CoordinateSystemConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory)
            : base(model, geometryService, vessel, factory)
        {
        }

        protected override void Validate()
        {
        }

        public void ConvertGlobalCoordinateSystem()
        {
            var transformation = Vessel?.GlobalCoordinateSystem?.Transformation;
            if (Vessel == null)
                return;

            if (transformation == null)
            {
                Vessel.VesselToWorldTransformation = Matrix3D.Identity;
                return;
            }

            var x = transformation.PrimaryAxis;
            var y = transformation.SecondaryAxis;
            x.Normalize();
            y.Normalize();
            var z = Vector3D.CrossProduct(x, y);
            var o = transformation.Origin;
            // Points are row vectors: the rows are the axes, the last row the origin.
            Vessel.VesselToWorldTransformation = new Matrix3D(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, o.X, o.Y, o.Z, 1);
        }
    }
}
