using OBBEBEX.Sesam.SifApi.DataTypes;
using GALDALOR.Nauticus.SifWrapper;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// Beam element (2 or 3 nodes). For load mapping it is a line element like the truss: one
    /// node line, mapped on its chord, with its axial force per result case.
    /// </summary>
    public class Beam : Truss
    {
        public Beam(SifApiReader reader, Gelmnt1 gelmnt1) : base(reader, gelmnt1)
        {
        }
    }
}
