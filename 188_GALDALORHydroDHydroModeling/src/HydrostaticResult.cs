/*
 * Holds one hydrostatic answer, copied once from a LoadCaseResults in the constructor into
 * read-only properties, so later changes to the load case results do not reach it. The two centre
 * positions stay private and are exposed only as separate X, Y and Z lengths, which lets a table
 * of results show them as plain columns.
 */
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class HydrostaticResult
    {
        public HydrostaticResult(LoadCaseResults lcr)
        {
            // The rotation axis vector is stored only as its azimuth angle, matching the angle
            // that HydrostaticsTable used to build the load case.
            RotationAxisAzimuthAngle = lcr.RotationAxis.ToAzimuthAngle();
            WaterlineZ = lcr.WaterlineZ;
            HeelAngle = lcr.Heel;
            TrimAngle = lcr.Trim;
            Displacement = lcr.Displacement;
            CenterOfBuoyancy = lcr.CenterOfBuoyancy;
            // MetacenterZ is filled from the transverse metacentric height of the results.
            MetacenterZ = lcr.TransverseMetacentricHeight;
            WaterlineArea = lcr.WaterlineArea;
            CenterOfFlotation = lcr.CenterOfFlotation;
        }

        public Length WaterlineZ { get; private set; }

        public Angle HeelAngle { get; private set; }

        public Angle TrimAngle { get; private set; }

        public Angle RotationAxisAzimuthAngle { get; private set; }

        public Mass Displacement { get; private set; }

        /// <summary>
        /// Kept private so callers read the centre of buoyancy only through the three component
        /// properties below.
        /// </summary>
        Position3D CenterOfBuoyancy { get; set; }

        public Length CenterOfBuoyancyX => CenterOfBuoyancy.X;

        public Length CenterOfBuoyancyY => CenterOfBuoyancy.Y;

        public Length CenterOfBuoyancyZ => CenterOfBuoyancy.Z;

        Position3D CenterOfFlotation { get; set; }

        public Length CenterOfFlotationX => CenterOfFlotation.X;

        public Length CenterOfFlotationY => CenterOfFlotation.Y;

        public Length CenterOfFlotationZ => CenterOfFlotation.Z;

        public Area WaterlineArea { get; private set; }

        public Length MetacenterZ { get; private set; }
    }
}
