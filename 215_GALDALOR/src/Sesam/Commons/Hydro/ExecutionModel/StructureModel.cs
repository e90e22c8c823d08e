using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// The structure model (super element model) that the wind and thruster forces act on, with a text about it and
    /// its translation.
    /// </summary>
    public class StructureModel
    {
        private readonly SuperElementModel model;

        public StructureModel()
        {
        }

        public StructureModel(SuperElementModel model)
        {
            this.model = model;
        }

        /// <summary>
        /// Text with info on the model.
        /// </summary>
        public string StructureModelInfo { get; set; }

        /// <summary>
        /// The translation of the model; null for none.
        /// </summary>
        public Direction3D? Translation { get; set; }

        /// <summary>
        /// The wrapped model.
        /// </summary>
        public SuperElementModel GetModel()
        {
            return model;
        }
    }
}
