/*
 * Lists the keys an FEA set can be grouped by: the X, Y and Z axes, web frame, hold number,
 * transverse bulkhead, longitudinal and transverse stool, or None, with explicit values 0 to 8.
 */
using DynamicGeometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using System.Windows;
using System.Windows.Controls;


namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    public enum EnumFeaSetGroupBy
    {
        X = 0,
        Y = 1,
        Z = 2,
        WebFrame = 3,
        HoldNo = 4,
        TBHD = 5,
        Stool_Long = 6,
        Stool_Trvs = 7,
        None = 8
    }
}
