namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Collections.Generic;

    using OBBEBEX.One.Graphics;

    using GALDALOR.Commons.ModelCore;

    public interface IGeometryPart
    {
        #region Public Properties

        /// <summary>Gets the name.</summary>
        /// <value>The name.</value>
        string Name { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>Gets the all curves.</summary>
        /// <returns>
        /// </returns>
        List<ICurve> GetAllCurves();

        /// <summary>Gets the all surfaces.</summary>
        /// <returns>
        /// </returns>
        List<ISurface> GetAllSurfaces();

        /// <summary>
        /// Returns only the surfaces used for scantlings.
        /// </summary>
        List<ISurface> GetSurfacesForScantlings();

        /// <summary>Finds the curve.</summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        ICurve FindCurve(string name);

        /// <summary>Finds the surface.</summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        ISurface FindSurface(string name);

        /// <summary>
        /// Mirrors the part, for example about the centre line.
        /// </summary>
        void Mirror();

        ITopology GetRoomArrangement();

        /// <summary>
        /// Returns true when the import recorded diagnostics.
        /// </summary>
        bool HasImportDiagnostics();

        #endregion
    }
}
