using System.Collections.Generic;
using System.Linq;
using GALDALOR.Belvara.Commons.ElementModel;
using GALDALOR.Belvara.Commons.Geometry.Evaluation;
using GALDALOR.Belvara.Commons.Hydro.ExecutionModel.Contexts;

namespace GALDALOR.Belvara.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A hydrodynamic panel model built from a SuperElementModel.
    /// </summary>
    public class PanelModel : FemModel
    {
        #region Constructors ==========================================
        /// <summary>
        /// Creates new panel model
        /// </summary>
        public PanelModel()
        {
        }

        /// <summary>
        /// Creates new panel model
        /// </summary>
        public PanelModel(SuperElementModel model):base(model)
        {
        }
        #endregion

        /// <summary>
        /// Dipole element numbers and thicknesses are kept as separate lists, so an entry at the
        /// same index in each refers to the same element.
        /// </summary>
        private List<int> _dipoleElementNumbers;
        private List<double> _dipoleThicknesses;
        /// <summary>
        /// These flags only mark symmetry for diffraction; they do not change the mesh held by this
        /// model.
        /// </summary>
        private bool _symmetryXZ;
        private bool _symmetryYZ;

        /// <summary>
        /// True if xz-symmetry should be emphasised for diffraction calculations
        /// </summary>
        public bool SymmetryXZ 
        { 
            get { return _symmetryXZ; } 
            set { _symmetryXZ = value; } 
        }
        /// <summary>
        /// True if yz-symmetry should be emphasised for diffraction calculations
        /// (for cases with 90 degrees wave heading)
        /// </summary>
        public bool SymmetryYZ 
        { 
            get { return _symmetryYZ; } 
            set { _symmetryYZ = value; } 
        }
        /// <summary>
        /// List of dipole element numbers
        /// </summary>
        public List<int> DipoleElementNumbers
        {
            get { return _dipoleElementNumbers; }
            set { _dipoleElementNumbers = value; }
        }
        /// <summary>
        /// List of dipole element thicknesses
        /// </summary>
        public List<double> DipoleThicknesses
        {
            get { return _dipoleThicknesses; }
            set { _dipoleThicknesses = value; }
        }

        #region Public methods ==========================================

        public TriangularMesh3D GetMesh()
        {
            return null;
        }
        #endregion
    }
}
