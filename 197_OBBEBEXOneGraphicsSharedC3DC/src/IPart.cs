using Ixrivex.SelvaVan.Geometry;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    /// <summary>Interface IPart</summary>
    public interface IPart
    {
        /// <summary>Gets the target.</summary>
        /// <value>The target.</value>
        global::Ixrivex.SelvaVan.Geometry.Part Target { get; }
        /// <summary>Gets a value indicating whether [using windows coordinates].</summary>
        /// <value><c>true</c> if [using windows coordinates]; otherwise, <c>false</c>.</value>
        bool UsingWindowsCoordinates { get; }
        /// <summary>Sets the data.</summary>
        /// <param name="data">The data.</param>
        /// <param name="usingWindowsCoordinates">if set to <c>true</c> [using windows coordinates].</param>
        /// <param name="windowHeight">Height of the window.</param>
        void SetData(IData data, bool usingWindowsCoordinates, int windowHeight);
    }
}
