/*
 * Declares a wrapper that exposes a Data target and a CreateData method.
 */
using Ixrivex.SelvaVan.Geometry;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    public interface IData
    {
        Data Target { get; }

        void CreateData(bool usingWindowsCoordinates, int windowHeight);
    }
}
