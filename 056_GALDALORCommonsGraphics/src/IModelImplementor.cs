using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for model implementation
    /// </summary>
    public interface IModelImplementor : IImplementor
    {
        /// <summary>
        /// Model
        /// </summary>
        Model Model { set; }

        /// <summary>
        /// Transform
        /// </summary>
        Matrix3D Transform { set; }

        /// <summary>
        /// Selectability
        /// </summary>
        bool Selectability { set; }

        /// <summary>
        /// Performs initialization when getting the handle of 3D model, used in ensuring that all
        /// properties are set before the 3D scene is initialized.
        /// </summary>
        void BeginInit();

        /// <summary>
        /// Performs ending initialization when getting the handle of 3D model, used in ensuring that all
        /// properties are set before the 3D scene is initialized.
        /// </summary>
        void EndInit();
    }
}
