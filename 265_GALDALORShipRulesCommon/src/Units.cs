/*
 * Lists the unit choices for angle, force, length, mass and time; each enum numbers its members
 * from 1, so a default zero matches no named member.
 */
namespace GALDALOR.ShipRules.Common
{
    public enum AngleUnit
    {
        deg = 1,
        rad = 2
    }

    public enum ForceUnit
    {
        N = 1,
        kN = 2,
        MN = 3,
        kgf = 4,
        kipf = 5,
        lbf = 6
    }

    public enum LengthUnit
    {
        mm = 1,
        cm = 2,
        dm = 3,
        m = 4,
        inc = 5,
        ft = 6
    }

    public enum MassUnit
    {
        kg = 1,
        t = 2
    }

    public enum TimeUnit
    {
        s = 1,
        min = 2,
        hr = 3
    }
}
