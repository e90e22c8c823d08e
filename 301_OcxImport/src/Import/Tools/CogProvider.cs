using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using OBBEBEX.One.Geometry;

namespace Import.Tools
{
    /// <summary>
    /// The centre of gravity of an imported item, in m; NaN in each coordinate when the item has no mass.
    /// </summary>
    public class CogProvider
    {
        private readonly ModelDataProvider _modelDataProvider;

        public CogProvider(StructuralPartModel model)
        {
            _modelDataProvider = new ModelDataProvider(model);
        }

        public Vector3D GetCog(CompositeConcept item)
        {
            var points = _modelDataProvider.GetMassPoints(item).ToList();
            var mass = points.Sum(x => x.Item2);
            return new Vector3D(points.Sum(x => x.Item1.X * x.Item2) / mass, points.Sum(x => x.Item1.Y * x.Item2) / mass, points.Sum(x => x.Item1.Z * x.Item2) / mass);
        }
    }
}
