namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface IPhongMaterialImplementor : IMaterialImplementor, IImplementor
    {
        /// <summary>
        /// Ambient
        /// </summary>
        Color Ambient { set; }

        /// <summary>
        /// Diffuse
        /// </summary>
        Color Diffuse { set; }

        /// <summary>
        /// Shininess
        /// </summary>
        double Shininess { set; }

        /// <summary>
        /// Specular
        /// </summary>
        Color Specular { set; }
    }
}
