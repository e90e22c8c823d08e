namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// A transformation matrix to modify the geometry data group cards. In the SES file it is given by the CORD data group.
    /// </summary>
    public interface ITransformationMatrix : IMatrix
    {
        /// <summary>
        /// Transpose of the matrix, stored as a flat array of the same length.
        /// </summary>
        double[] Transpose { get; }
    }

}
