/*
 * Imports the SIF and result libraries and declares BuildRvstrain, which has no members.
 */
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public class BuildRvstrain
    {
    }
}
