/*
 * Describes a rectangular or two-radii opening by height, width, corner radius and type, and
 * builds its outline as a closed GeneralPanel in the XY plane. The public GetCurve reads the
 * dimensions from an opening template when TryGetTemplate finds one, or else from this object's
 * properties. The private GetCurve then picks one of two builders by type. Each builder clamps the
 * radius, adds nodes in order with the last repeating the first, and turns chosen segments into
 * arcs.
 */
using System;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Commons.StructuralModel.Model;

public class HeightWidthRadiusTemplateDefinition : ClosedLoopTemplateDefinition
{
    private RelationalProperty<LengthParameter> _width;
    private RelationalProperty<LengthParameter> _height;
    private double _radius;
    private OpeningTypes _type;

    public LengthParameter Height
    {
        get
        {
            return (_height ??= new (this, "Height", WorkspaceObject.CreateParameter<LengthParameter>)).Value;
        }
        set
        {
            // The setter keeps the existing parameter and copies only the incoming parameter's
            // Expression into it, inside a SuspendDataFlowServiceScope. Width works the same way.
            using (new SuspendDataFlowServiceScope())
            {
                Height.Expression = value.Expression;
            }
        }
    }

    public LengthParameter Width
    {
        get
        {
            return (_width ??= new(this, "Width", WorkspaceObject.CreateParameter<LengthParameter>)).Value;
        }
        set
        {
            using (new SuspendDataFlowServiceScope())
            {
                Width.Expression = value.Expression;
            }
        }
    }

    public double Radius
    {
        get => _radius;
        set => SetValue(ref _radius, value, () => Radius);
    }

    public OpeningTypes Type
    {
        get => _type;
        set => SetValue(ref _type, value, () => Type);
    }



    public string GetTypeName()
    {
        // Height and width are rounded to whole millimetres, so 600.4 mm and 400 mm give
        // "600x400".
        var res = $"{Height.ValueInMillimeter.ToString("0", System.Globalization.CultureInfo.InvariantCulture)}x{Width.ValueInMillimeter.ToString("0", System.Globalization.CultureInfo.InvariantCulture)}";
        if (Type == OpeningTypes.TwoRadii)
        {
            // Only two-radii openings append the radius. It is stored in metres and printed in
            // millimetres with no format string, so 0.1 m adds "x100" and fractional millimetres
            // keep their decimals.
            res += $"x{(_radius*1000).ToString(System.Globalization.CultureInfo.InvariantCulture)}";
        }
        return res;
    }

    private GeneralPanel GetCurve(double? height, double? width, double? radius, OpeningTypes type)
    {
        // Missing template dimensions count as 0, so a null radius gives square corners.
        height ??= 0;
        width ??= 0;
        radius ??= 0;
        
        using (new InitializationScope())
        {
            var retVal = new GeneralPanel();
            retVal.LocationPlane = EnumProjection.XY;
            retVal.LocationPlaneValue.ValueInMeter = 0;
            var h = height!.Value;
            var w = width!.Value;
            var r = radius!.Value;
            switch (type)
            {
                case OpeningTypes.Standard:
                    {
                        return GetCurveStandard(h, w, r);
                    }
                case OpeningTypes.TwoRadii:
                    {
                        return GetCurveTwoRadii(h, w, r);
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }

    private GeneralPanel GetCurveStandard(double h, double w, double r)
    {
        // The radius is clamped so the two arcs along one edge can meet but not overlap: with h =
        // 2 and w = 1, r = 0.8 becomes 0.5.
        if (r > w / 2)
            r = w / 2;
        if (r > h / 2)
            r = h / 2;
        using (new InitializationScope(true))
        {
            var retVal = new GeneralPanel();
            retVal.LocationPlane = EnumProjection.XY;
            retVal.LocationPlaneValue.ValueInMeter = 0;

            // The outline starts on the left edge just above the bottom-left corner. With h = 2, w
            // = 1 and r = 0.3 this point is (-0.5, -0.7).
            UVNode n = retVal.NewNode(false, out var lastSeg);
            n.UPos.ValueInMeter = -w / 2;
            n.VPos.ValueInMeter = -h / 2 + r;

            // The straight run up the left edge is added only when it is longer than Snap1D. When
            // r is about h/2, the two left arcs join directly and form a rounded end.
            if (r < h / 2 - Tolerance.Snap1D)
            {
                n = retVal.NewNode(false, out lastSeg);
                n.UPos.ValueInMeter = -w / 2;
                n.VPos.ValueInMeter = h / 2 - r;
            }

            // Each corner with r > 0 adds the node where its arc ends and gives that node's
            // segment the radius. This makes the step from the previous node the corner arc, for
            // example from (-0.5, 0.7) to (-0.2, 1).
            if (r > 0)
            {
                UVNode n2 = retVal.NewNode(false, out var seg);
                n2.UPos.ValueInMeter = -w / 2 + r;
                n2.VPos.ValueInMeter = h / 2;
                seg.Radius.ValueInMeter = r;
                seg.IsStraight.Value = false;
                seg.UseAlternativeRoundCentre.Value = true;
                if (r < w / 2 - Tolerance.Snap1D)
                {
                    UVNode n3 = retVal.NewNode(false, out lastSeg);
                    n3.UPos.ValueInMeter = w / 2 - r;
                    n3.VPos.ValueInMeter = h / 2;
                }
            }
            n = retVal.NewNode(false, out var lastSegToUse2);
            n.UPos.ValueInMeter = w / 2;
            n.VPos.ValueInMeter = h / 2 - r;
            if (r > 0)
            {
                lastSegToUse2.Radius.ValueInMeter = r;
                lastSegToUse2.IsStraight.Value = false;
                lastSegToUse2.UseAlternativeRoundCentre.Value = true;
            }
            if (r < h / 2 - Tolerance.Snap1D)
            {
                n = retVal.NewNode(false, out lastSeg);
                n.UPos.ValueInMeter = w / 2;
                n.VPos.ValueInMeter = -h / 2 + r;
            }

            if (r > 0)
            {
                n = retVal.NewNode(false, out var segment2);
                n.UPos.ValueInMeter = w / 2 - r;
                n.VPos.ValueInMeter = -h / 2;
                segment2.Radius.ValueInMeter = r;
                segment2.IsStraight.Value = false;
                segment2.UseAlternativeRoundCentre.Value = true;

                if (r < w / 2 - Tolerance.Snap1D)
                {
                    n = retVal.NewNode(false, out lastSeg);
                    n.UPos.ValueInMeter = -w / 2 + r;
                    n.VPos.ValueInMeter = -h / 2;
                }
            }

            // The last node repeats the start and closes the loop. With r = 0 the outline is the
            // five nodes (-w/2,-h/2), (-w/2,h/2), (w/2,h/2), (w/2,-h/2), (-w/2,-h/2).
            n = retVal.NewNode(false, out lastSegToUse2);
            n.UPos.ValueInMeter = -w / 2;
            n.VPos.ValueInMeter = -h / 2 + r;
            if (r > 0)
            {
                lastSegToUse2.Radius.ValueInMeter = r;
                lastSegToUse2.IsStraight.Value = false;
                lastSegToUse2.UseAlternativeRoundCentre.Value = true;
            }

            retVal.BuildGeometry(true);
            return retVal;
        }
    }

    private static GeneralPanel GetCurveTwoRadii(double h, double w, double r)
    {
        // The top arc always has radius w/2, taken before the clamp, with its centre at (0, h/2 -
        // w/2). Only the bottom radius r is clamped.
        var bigR = w / 2;
        if (r > w/2)
            r = w / 2;
        if (r > h/2)
            r = h / 2;
                    
        var cirleSmallR = r;
        var offsetBigR = new Point2D(0, h / 2 - bigR);
        var offsetSmallR = new Point2D(0, -h / 2 + cirleSmallR);

        // alfa sets the tangent lines that touch both circles. The centres are h - R - r apart,
        // and cos(alfa) = (R - r) / distance. With h = 2, w = 1 and r = 0.2: R = 0.5, the distance
        // is 1.3, cos(alfa) ≈ 0.231 and alfa ≈ 1.34 rad.
        var alfa = Math.Acos((bigR - cirleSmallR) / (h - bigR - cirleSmallR));
        var l_sin_alfa = bigR * Math.Sin(alfa);
        var l_cos_alfa = bigR * Math.Cos(alfa);
        var l_sin_alfa2 = cirleSmallR * Math.Sin(alfa);
        var l_cos_alfa2 = cirleSmallR * Math.Cos(alfa);

        // The tangent points lie ±R·sin(alfa) to either side of each centre and R·cos(alfa) below
        // it, using r for the small circle. The example gives point1 ≈ (0.487, 0.385) and point4 ≈
        // (0.195, -0.846).
        var point1 = new Point2D(l_sin_alfa, offsetBigR.Y - l_cos_alfa);
        var point2 = new Point2D(-l_sin_alfa, offsetBigR.Y - l_cos_alfa);
        var point3 = new Point2D(-l_sin_alfa2, offsetSmallR.Y - l_cos_alfa2);
        var point4 = new Point2D(l_sin_alfa2, offsetSmallR.Y - l_cos_alfa2);

        using (new InitializationScope(true))
        {
            var retVal = new GeneralPanel();
            retVal.LocationPlane = EnumProjection.XY;
            retVal.LocationPlaneValue.ValueInMeter = 0;

            // The loop runs from the bottom-left tangent point straight up the left flank, then
            // over the top arc through (0, h/2) to point1.
            CreateNode(retVal, point3.X, point3.Y); //1

            CreateNode(retVal, point2.X, point2.Y); //2

            CreateNode(retVal, 0, h / 2, out var seg3); //3
            SetRadius(seg3, bigR);
                    
            CreateNode(retVal, point1.X, point1.Y, out var seg4); //4
            SetRadius(seg4, bigR);

            // With r > 0 the right flank runs straight down to point4, and the bottom arc passes
            // through (0, -h/2) back to point3.
            if (cirleSmallR > 0)
            {
                CreateNode(retVal, point4.X, point4.Y); //5
                CreateNode(retVal, 0, -h / 2, out var seg6); //6
                SetRadius(seg6, cirleSmallR);
            }

            // With r = 0, point3 and point4 both equal (0, -h/2). The closing segment is then the
            // straight right flank, and the bottom ends in a point.
            CreateNode(retVal, point3.X, point3.Y, out var seg7); //7
            if (cirleSmallR > 0)
            {
                SetRadius(seg7, cirleSmallR);
            }

            retVal.BuildGeometry(true);
            return retVal;
        }
    }

    private static void CreateNode(GeneralPanel gp, double u, double v, out UVSegment seg)
    {
        var n = gp.NewNode(false, out seg);
        n.UPos.ValueInMeter = u;
        n.VPos.ValueInMeter = v;
    }

    private static void CreateNode(GeneralPanel gp, double u, double v)
    {
        var n = gp.NewNode(false, out _);
        n.UPos.ValueInMeter = u;
        n.VPos.ValueInMeter = v;
    }

    /// <summary>
    /// Turns a node's segment into an arc of radius r using the alternative round centre, as the
    /// Standard builder does inline.
    /// </summary>
    private static void SetRadius(UVSegment seg, double r)
    {
        seg.Radius.ValueInMeter = r;
        seg.IsStraight.Value = false;
        seg.UseAlternativeRoundCentre.Value = true;
    }

    public override void Clear()
    {
        Height.ValueInMeter = 0;
        Width.ValueInMeter = 0;
        Radius = 0;
        Type = default;
    }

    public override GeneralPanel GetCurve()
    {
        // Template values take precedence here only; GetHeight and GetWidth still report this
        // object's own parameters.
        if (TryGetTemplate(out OpeningTemplate temp))
            return GetCurve(temp.mHeight, temp.mWidth, temp.mRadius, temp.mOpeningType);
        return GetCurve(Height.ValueInMeter, Width.ValueInMeter, Radius,Type);
    }

    public override double GetHeight()
    {
        return Height.ValueInMeter;
    }

    public override double GetWidth()
    {
        return Width.ValueInMeter;
    }

    public override ResultItem Validate()
    {
        // Radius is not checked here; the curve builders clamp it. A two-radii opening needs a
        // height above its width, or its flanks have no angle.
        if (Height.ValueInMeter > 0 && Width.ValueInMeter > 0 && (Type != OpeningTypes.TwoRadii || Height.ValueInMeter > Width.ValueInMeter))
            return new ResultItem() { Status = ResultStatus.Completed };
        return new ResultItem() { Status = ResultStatus.Error };
    }

    public override void CopyFrom(ClosedLoopTemplateDefinition originalDef)
    {
        // Only another HeightWidthRadiusTemplateDefinition is copied from; any other definition
        // leaves this one unchanged.
        if (originalDef is not HeightWidthRadiusTemplateDefinition hwrDef)
            return;
        Type = hwrDef._type;
        // The setters copy the new parameters' expressions into the existing parameters rather
        // than replacing them.
        Height = new LengthParameter(hwrDef.Height.ValueInMeter);
        Width = new LengthParameter(hwrDef.Width.ValueInMeter);
        Radius = hwrDef.Radius;
    }
}
