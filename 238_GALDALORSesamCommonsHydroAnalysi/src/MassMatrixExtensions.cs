using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ElementModel;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis;

/// <summary>
/// Some extensions to the <see cref="MassMatrix"/> class
/// </summary>
public static class MassMatrixExtensions
{
    /// <summary>
    /// Transforms a global mass matrix represented in an input system back to input
    /// </summary>
    /// <param name="source">Source to transform</param>
    /// <param name="inputToGlobal">The transform to the global system</param>
    /// <returns>The same mass matrix in input system</returns>
    public static MassMatrix GlobalGlobalToInput(this MassMatrix source, Matrix3D inputToGlobal)
    {
        return null;
    }

    /// <summary>
    /// Converts a mixed input-global matrix to input coordinates
    /// </summary>
    /// <param name="mixedMassMatrix">The mixed mass matrix</param>
    /// <param name="inputToGlobal">The transform to global coordinates</param>
    /// <returns>A mass matrix in input coordinates</returns>
    public static MassMatrix InputGlobalToInput(this MassMatrix mixedMassMatrix, Matrix3D inputToGlobal)
    {
        return null;
    }

    /// <summary>
    /// Transforms a mass matrix in input coordinates to a cog centered matrix in input coordinates
    /// </summary>
    /// <param name="source">The source mass to transform</param>
    /// <returns>A cog centered mass matrix</returns>
    public static MassMatrix InputCogCenteredToInput(this MassMatrix source)
    {
        return null;
    }

    /// <summary>
    /// Transforms a mass matrix in global coordinates to an input matrix
    /// </summary>
    /// <param name="source">The source mass to transform</param>
    /// <param name="inputToGlobal">The transform to input coordinates</param>
    /// <returns>An input mass matrix</returns>
    public static MassMatrix GlobalInputToInput(this MassMatrix source, Matrix3D inputToGlobal)
    {
        return null;
    }

    /// <summary>
    /// Transforms a global cog centered matrix to an input input matrix
    /// </summary>
    /// <param name="source">The source to transform</param>
    /// <param name="inputToGlobal">The transform to input coordinates</param>
    /// <returns>An input mass matrix</returns>
    public static MassMatrix GlobalCogCenteredToInput(this MassMatrix source, Matrix3D inputToGlobal)
    {
        return null;
    }

    /// <summary>
    /// Transforms a mass matrix in input coordinates to a mass matrix in global coordinates
    /// </summary>
    /// <param name="source">The source mass matrix to transform</param>
    /// <param name="inputToGlobal">The transform to global coordinates</param>
    /// <returns>A mass matrix in global coordinates</returns>
    public static MassMatrix InputToGlobalInput(this MassMatrix source, Matrix3D inputToGlobal)
    {
        return null;
    }

    /// <summary>
    /// Transforms a mass matrix in input coordinates to a mass matrix in the global system with cog in the origin
    /// </summary>
    /// <param name="source">The mass matrix in input coordinates</param>
    /// <param name="inputToGlobal">The transform from input to global coordinates</param>
    /// <returns>A mass matrix in the global system with cog in the origin</returns>
    public static MassMatrix InputToGlobalCogCentered(this MassMatrix source, Matrix3D inputToGlobal)
    {
        return null;
    }

    /// <summary>
    /// Transforms a mass matrix in input coordinates to a mass matrix in the global coordinate system
    /// </summary>
    /// <param name="source">The mass matrix in input coordinates</param>
    /// <param name="inputToGlobal">The transform from input coordinate to global coordinates</param>
    /// <returns>The mass matrix in global coordinates</returns>
    public static MassMatrix InputToGlobalGlobal(this MassMatrix source, Matrix3D inputToGlobal)
    {
        return null;
    }

    /// <summary>
    /// Transforms a mass matrix in input coordinates to a mixed input-global matrix
    /// </summary>
    /// <param name="source">The source mass matrix to transform</param>
    /// <param name="inputToGlobal">The transform to global coordinates</param>
    /// <returns>A mixed local-input matrix</returns>
    public static MassMatrix InputToInputGlobal(this MassMatrix source, Matrix3D inputToGlobal)
    {
        return null;
    }

    /// <summary>
    /// Transforms a mass matrix in input coordinates to a cog centered matrix in the input system
    /// </summary>
    /// <param name="source">The source mas matrix</param>
    /// <returns>The transformed mass matrix</returns>
    public static MassMatrix InputToInputCogCentered(this MassMatrix source)
    {
        return null;
    }
}
