using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A Morison model: the beams of a structure whose buoyancy is taken from their sections.
    /// </summary>
    public class MorisonModel : FemModel
    {
        public MorisonModel()
        {
        }

        public MorisonModel(SuperElementModel model) : base(model)
        {
        }

        /// <summary>
        /// Integrates the buoyancy of the beams, moved by the translation.
        /// </summary>
        public IVolumeIntegrator GetVolumeIntegrator()
        {
            return new MorisonModelVolumeIntegrator(GetModel(), false, false, GetTranslation());
        }
    }
}
