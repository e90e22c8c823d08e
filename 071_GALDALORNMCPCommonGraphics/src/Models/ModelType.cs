/*
 * Enumerates geometry model kinds, from cones and meshes to arrows and measure lines.
 */
namespace GALDALOR.NMCP.Common.Graphics.Models
{
    public enum ModelType
    {
        /// <summary>
        /// Cone model.
        /// </summary>
        Cone,
        Mesh,
        Composite,
        Arrow,
        DoubleArrow,
        CuboidFrame,
        MeasureLine
    }
}
