/*
 * Carries one picked location as X, Y, Z coordinates and U, V values in a 2D projection, plus the
 * distance reference and the panel it relates to.
 */
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel;

public class ClickData
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
    public double U { get; set; }
    public double V { get; set; }

    public Projection2D UVSpace { get; set; }

    public EnumDistRef DistRef { get; set; }
    public string PanelReferenceName { get; set; }

    public bool CanUseGlobalYDistRef { get; set; } = true;
    public bool CanUseGlobalZDistRef { get; set; } = true;
}
