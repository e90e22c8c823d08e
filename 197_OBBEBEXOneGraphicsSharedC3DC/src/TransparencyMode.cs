/*
 * Lists six transparency modes, from Auto to None.
 */
using Ixrivex.SelvaVan.Visualization;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    public enum TransparencyMode
    {
        Auto,
        DepthPeeling,
        DepthPeelingFront,
        WeightedAverage,
        Simple,
        None
    }
}
