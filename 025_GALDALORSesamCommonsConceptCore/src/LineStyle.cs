/*
 * Lists the dash patterns a drawn line can use, with Solid as zero.
 */
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public enum LineStyle
    {
        Solid = 0,
        Dot = 1,
        Dash = 2,
        DashDot = 3,
        DashDotDot = 4,
        DashDashDot = 5,
    }
}
