/*
 * Two enums, each with two values, whose Description attributes hold each member's display text;
 * LC is zero in both.
 */
using System.ComponentModel;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model.Enums
{
    public enum HSLCShipTypeEnums
    {
        [Description("LC")]
        LC = 0,

        [Description("HSLC")]
        HSLC = 1
    }
    public enum RUNAVShipTypeEnums
    {
        [Description("LC")]
        LC = 0,

        [Description("RUNAV")]
        RUNAV = 1
    }
}
