using System;
using System.Collections.Generic;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Base for wind heeling contexts whose moments come from user-entered tables rather than from
    /// projected wind area. Method always reports UserDefined.
    /// </summary>
    public abstract class UserDefinedWindHeelingContextBase : WindHeelingMomentsContext
    {
        protected const string NoTablesDefined = "No wind heeling tables defined.";
        protected readonly Angle ContextAngleUnit;
        protected readonly Force ContextForceUnit;
        protected readonly Torque ContextTorqueUnit;
        protected readonly Length ContextLengthUnit;
        /// <summary>
        /// Selects which of the three table kinds is used: by azimuth, by waterline height or by
        /// heel angle. Each kind has its own abstract moment calculation below.
        /// </summary>
        private UserDefinedWindHeelingMomentsType type;
        private int resolution;

        protected UserDefinedWindHeelingContextBase()
        {
        }

        protected UserDefinedWindHeelingContextBase(UserDefinedWindHeelingMomentsType type)
        {
        }

        /// <summary>
        /// Number of tables held by the derived context. NoTablesDefined is the message for when
        /// this is zero.
        /// </summary>
        protected abstract int TableCount { get; }

        protected abstract Torque CalculateMomentForWaterlineZTableType(Angle rotationAxisAzimuthAngle,
            Length waterLineZ, Angle heelAngle, Position3D centerOflateralResistance);

        protected abstract Torque CalculateMomentForAzimuthTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOflateralResistance);

        protected abstract Torque CalculateMomentForHeelAngleTypeTableType(Angle rotationAxisAzimuthAngle,
            Length waterLineZ, Angle heelAngle, Position3D centerOflateralResistance);

        /// <summary>
        /// Produces the heeling moment result for one heel angle. Calculate collects these over the
        /// sequence of heel angles it is given.
        /// </summary>
        protected HeelingMomentResult Sample(SuperElementModelProjectedAreaIntegrator projectedAreaIntegrator,
            Interpolation heelInterpolation, Interpolation trimInterpolation, Interpolation yawInterpolation,
            Interpolation zwlInterpolation, double displacementWeight, Angle rotationAxisAzimuthAngle,
            Action<HeelingMomentResult> callback, double zwl0Heel, Angle heelAngle, Length lengthUnit)
        {
            return null;
        }

        /// <summary>
        /// Common axes of one user table. The nullable Azimuth, WaterlineZ and HeelAngle give the
        /// fixed value of the table, while the lists hold the sample points the table is tabulated
        /// over.
        /// </summary>
        public abstract class TableBase
        {
            private Angle? azimuth;
            private Length? waterlineZ;
            private Angle? heelAngle;
            private List<Length> waterlines;
            private List<Angle> azimuths;
            private List<Angle> heelAngles;

            public TableBase()
            {
            }

            public TableBase(Angle? azimuth, Length? waterlineZ, Angle? heelAngle)
            {
            }

            public Angle? Azimuth
            {
                get { return null; }
                set { }
            }

            public Length? WaterlineZ
            {
                get { return null; }
                set { }
            }

            public Angle? HeelAngle
            {
                get { return null; }
                set { }
            }

            public List<Length> Waterlines
            {
                get { return null; }
                set { }
            }

            public List<Angle> Azimuths
            {
                get { return null; }
                set { }
            }

            public List<Angle> HeelAngles
            {
                get { return null; }
                set { }
            }
        }

        public UserDefinedWindHeelingMomentsType Type
        {
            get { return type; }
            set { type = value; }
        }

        public int Resolution
        {
            get { return resolution; }
            set { resolution = value; }
        }

        public override WindHeelingMomentMethods Method
        {
            get { return WindHeelingMomentMethods.UserDefined; }
        }

        public override HeelingMomentResult[] Calculate(IEnumerable<Angle> heelAngles, Angle rotationAxisAzimuthAngle,
            StructureModel structureModel, GzSampler.ResultSet gzResultSet, Length lengthUnit, Torque torqueUnit,
            bool parallelize, Action<HeelingMomentResult> callback)
        {
            return null;
        }

        /// <summary>
        /// Always false, since user tables vary with heel angle, waterline and azimuth, so the
        /// moment is never treated as one value for all heel angles.
        /// </summary>
        public override bool IsConstant()
        {
            return false;
        }

        public Torque Calculate(Angle rotationAxisAzimuthAngle, Length waterLineZ, Angle heelAngle,
            Position3D centerOflateralResistance)
        {
            return default(Torque);
        }

        /// <summary>
        /// Takes the list as unsorted and returns the indices of the entries that bracket the
        /// target, so callers need not sort the table axes first.
        /// </summary>
        protected static void FindLowerAndUpperBound(IList<double> unsortedList, double target, out int lowerIndex,
            out int upperIndex)
        {
            lowerIndex = 0;
            upperIndex = 0;
        }

        /// <summary>
        /// Straight-line value at x between (x0, v0) and (x1, v1). With x0 = 0, x1 = 10, v0 = 100
        /// and v1 = 200, x = 4 gives 140.
        /// </summary>
        protected static double LinearInterpolation(double x, double x0, double x1, double v0, double v1)
        {
            return 0;
        }

        /// <summary>
        /// Brings an angle into relation with a reference angle before it is compared or
        /// interpolated; a null angle or reference stays null.
        /// </summary>
        protected static Angle? AdjustAngle(Angle? angle, Angle? referenceAngle)
        {
            return null;
        }
    }
}
