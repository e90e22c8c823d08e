using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A hydrodynamic panel model: the wet surface of the hull, the panels of its first load case.
    /// </summary>
    public class PanelModel : FemModel
    {
        public PanelModel()
        {
        }

        public PanelModel(SuperElementModel model) : base(model)
        {
        }

        /// <summary>
        /// True if the model is half of a structure symmetric about the xz plane.
        /// </summary>
        public bool SymmetryXZ { get; set; }

        /// <summary>
        /// True if the model is half of a structure symmetric about the yz plane.
        /// </summary>
        public bool SymmetryYZ { get; set; }

        /// <summary>
        /// The dipole (thin plate) elements; the entry at the same index of DipoleThicknesses is its thickness.
        /// </summary>
        public List<int> DipoleElementNumbers { get; set; }

        public List<double> DipoleThicknesses { get; set; }

        /// <summary>
        /// Integrates the buoyancy of the wet surface, mirrored by the symmetry planes and moved by the translation.
        /// </summary>
        public IVolumeIntegrator GetVolumeIntegrator()
        {
            return new PanelModelVolumeIntegrator(GetModel(), 1, SymmetryYZ, SymmetryXZ, GetTranslation());
        }
    }
}
