/*
 * Holds the hydrostatic values of one load case, copied from its LoadCaseResults in the
 * constructor. Setters are private, so the values can only be set there. The two centres can also
 * be read by single axis, through properties that read the stored position on each access.
 */
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis;

public class HydrostaticResult
{
    private Position3D vn;
    private Position3D vo;
    private Mass vp;
    private Angle vq;
    private Length vr;
    private Angle vs;
    private Area vt;
    private Length vu;

    public HydrostaticResult(LoadCaseResults lcr)
    {
        // Both centres are kept as whole positions, so that each one can be read either as a
        // whole position or by single axis.
        CenterOfBuoyancy = lcr.CenterOfBuoyancy;
        CenterOfFlotation = lcr.CenterOfFlotation;
        Displacement = lcr.Displacement;
        HeelAngle = lcr.Heel;
        // Only the transverse metacentric height of the load case is kept.
        MetacentricHeight = lcr.TransverseMetacentricHeight;
        TrimAngle = lcr.Trim;
        WaterlineArea = lcr.WaterlineArea;
        WaterlineZ = lcr.WaterlineZ;
    }

    public Position3D CenterOfBuoyancy
    {
        get => vn;
        private set => vn = value;
    }

    /// <summary>
    /// Computed on each read from the stored centre of buoyancy, not stored separately.
    /// </summary>
    public Length CenterOfBuoyancyX => CenterOfBuoyancy.X;

    public Length CenterOfBuoyancyY => CenterOfBuoyancy.Y;

    public Length CenterOfBuoyancyZ => CenterOfBuoyancy.Z;

    public Position3D CenterOfFlotation
    {
        get => vo;
        private set => vo = value;
    }

    public Length CenterOfFlotationX => CenterOfFlotation.X;

    public Length CenterOfFlotationY => CenterOfFlotation.Y;

    public Length CenterOfFlotationZ => CenterOfFlotation.Z;

    public Mass Displacement
    {
        get => vp;
        private set => vp = value;
    }

    public Angle HeelAngle
    {
        get => vq;
        private set => vq = value;
    }

    public Length MetacentricHeight
    {
        get => vr;
        private set => vr = value;
    }

    public Angle TrimAngle
    {
        get => vs;
        private set => vs = value;
    }

    public Area WaterlineArea
    {
        get => vt;
        private set => vt = value;
    }

    /// <summary>
    /// HydrostaticAnalysis sorts results by this height and merges it into its waterline list. It
    /// is the height reported by the load case, which need not equal the requested one.
    /// </summary>
    public Length WaterlineZ
    {
        get => vu;
        private set => vu = value;
    }
}
