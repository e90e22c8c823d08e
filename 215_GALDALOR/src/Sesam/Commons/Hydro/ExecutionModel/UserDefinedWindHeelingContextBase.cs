/*
 * Turns user-defined wind heeling tables into heeling moments and heeling arms over a range of
 * heel angles. Calculate first builds interpolations of heel, trim, yaw and waterline against
 * angle of rotation from the GZ results. Sample then poses the model at each heel angle and
 * projects its area in the wind direction to find the centre of lateral resistance. It then asks
 * the table lookup for the moment. That lookup dispatches on Type to one of three abstract layouts
 * that derived classes supply, and the static helpers here give them bracketing, linear and table
 * interpolation and azimuth wrap-around. Table values are handled as doubles in the context units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    public abstract class UserDefinedWindHeelingContextBase : WindHeelingMomentsContext
    {
        /// <summary>
        /// Thrown by both Calculate overloads when no tables exist, before any other work is done.
        /// </summary>
        protected const string NoTablesDefined = "No wind heeling tables defined.";
        /// <summary>
        /// Units in which table values become plain doubles for interpolation and are turned back
        /// into quantities; they are set only in the constructor, to degree, newton, newton metre
        /// and metre.
        /// </summary>
        protected readonly Angle ContextAngleUnit;
        protected readonly Force ContextForceUnit;
        protected readonly Torque ContextTorqueUnit;
        protected readonly Length ContextLengthUnit;
        /// <summary>
        /// Chooses the table layout in Calculate; any value other than Azimuth or WaterlineZ goes
        /// to the heel-angle layout.
        /// </summary>
        private UserDefinedWindHeelingMomentsType type;
        /// <summary>
        /// Grid size handed to the projected area integrator in the GZ-based Calculate.
        /// </summary>
        private int resolution;

        protected UserDefinedWindHeelingContextBase()
        {
            ContextAngleUnit = Angle.Degree;
            ContextForceUnit = Force.Newton;
            ContextTorqueUnit = Torque.NewtonMetre;
            ContextLengthUnit = Length.Metre;
            // The picture of the projected area is as fine as the calculator's (200 by 200).
            resolution = 200;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the units and resolution are set
        /// before the type.
        /// </summary>
        protected UserDefinedWindHeelingContextBase(UserDefinedWindHeelingMomentsType type) : this()
        {
            this.type = type;
        }

        /// <summary>
        /// Zero makes both Calculate overloads throw NoTablesDefined.
        /// </summary>
        protected abstract int TableCount { get; }

        protected abstract Torque CalculateMomentForWaterlineZTableType(Angle rotationAxisAzimuthAngle,
            Length waterLineZ, Angle heelAngle, Position3D centerOflateralResistance);

        protected abstract Torque CalculateMomentForAzimuthTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOflateralResistance);

        protected abstract Torque CalculateMomentForHeelAngleTypeTableType(Angle rotationAxisAzimuthAngle,
            Length waterLineZ, Angle heelAngle, Position3D centerOflateralResistance);

        /// <summary>
        /// Produces the result for one heel angle and passes it to callback before returning it.
        /// </summary>
        protected HeelingMomentResult Sample(SuperElementModelProjectedAreaIntegrator projectedAreaIntegrator,
            Interpolation heelInterpolation, Interpolation trimInterpolation, Interpolation yawInterpolation,
            Interpolation zwlInterpolation, double displacementWeight, Angle rotationAxisAzimuthAngle,
            Action<HeelingMomentResult> callback, double zwl0Heel, Angle heelAngle, Length lengthUnit)
        {
            // The body in the attitude of the GZ curve at this heel angle; the wind blows square to the rotation axis.
            var angle = heelAngle.ConvertTo(Angle.Degree);
            // Heel, trim, yaw and waterline at this heel angle are read from the GZ interpolations
            // and define where the model's input coordinates lie globally.
            var inputToGlobal = TransformationHelper.CreateInputToGlobalTransform(heelInterpolation.GetValueAt(angle), trimInterpolation.GetValueAt(angle),
                yawInterpolation.GetValueAt(angle), zwlInterpolation.GetValueAt(angle));
            var windAzimuth = HeelingForceSampler<HeelingForceResult>.GetWindAzimuthAngle(rotationAxisAzimuthAngle.ConvertTo(Angle.Degree));
            var area = projectedAreaIntegrator.Integrate(inputToGlobal, windAzimuth);
            // The centre of the area below, mapped to global coordinates, is the centre of lateral
            // resistance passed to the table lookup.
            var lateralResistance = inputToGlobal.Transform(area.CenterOfAreaBelow).ToPosition3D(lengthUnit);

            // The tables are entered with the upright waterline of the loading condition.
            var moment = Calculate(rotationAxisAzimuthAngle, zwl0Heel * lengthUnit, heelAngle, lateralResistance);
            // CenterOfAreaBelow is reported as the integrator returned it, while
            // CenterOfLateralResistanceGlobal holds the mapped point. ProjectedAreaAbove is
            // converted from the model's squared length unit: 2,000,000 mm² times 0.001 twice
            // gives 2 m².
            var result = new HeelingMomentResult
            {
                AngleOfRotation = heelAngle,
                HeelingMoment = moment,
                // The weight in newtons gives the arm in metres.
                HeelingArm = moment.ConvertTo(Torque.NewtonMetre) / displacementWeight * Length.Metre,
                CenterOfAreaBelow = area.CenterOfAreaBelow.ToPosition3D(lengthUnit),
                CenterOfLateralResistanceGlobal = lateralResistance,
                ProjectedAreaAbove = area.AreaAbove * lengthUnit.ConvertTo(Length.Metre) * lengthUnit.ConvertTo(Length.Metre) * Area.SquareMetre
            };
            // In the parallel path this runs on worker threads, so results reach the callback out
            // of heel angle order.
            callback?.Invoke(result);
            return result;
        }

        /// <summary>
        /// Common axes of a table. One nullable key (Azimuth, WaterlineZ or HeelAngle) places the
        /// table among the others, and two of the three lists serve as its row and column axes.
        /// Which ones are used depends on the layout chosen by Type.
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
                this.azimuth = azimuth;
                this.waterlineZ = waterlineZ;
                this.heelAngle = heelAngle;
            }

            public Angle? Azimuth
            {
                get { return azimuth; }
                set { azimuth = value; }
            }

            public Length? WaterlineZ
            {
                get { return waterlineZ; }
                set { waterlineZ = value; }
            }

            public Angle? HeelAngle
            {
                get { return heelAngle; }
                set { heelAngle = value; }
            }

            public List<Length> Waterlines
            {
                get { return waterlines; }
                set { waterlines = value; }
            }

            public List<Angle> Azimuths
            {
                get { return azimuths; }
                set { azimuths = value; }
            }

            public List<Angle> HeelAngles
            {
                get { return heelAngles; }
                set { heelAngles = value; }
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

        /// <summary>
        /// Fails on an empty table set before any GZ or area work. It needs at least one non-null
        /// GZ result, because the displacement weight is read from the first one.
        /// </summary>
        public override HeelingMomentResult[] Calculate(IEnumerable<Angle> heelAngles, Angle rotationAxisAzimuthAngle,
            StructureModel structureModel, GzSampler.ResultSet gzResultSet, Length lengthUnit, Torque torqueUnit,
            bool parallelize, Action<HeelingMomentResult> callback)
        {
            if (TableCount == 0)
            {
                throw new InvalidOperationException(NoTablesDefined);
            }

            // Null entries are dropped, so the weight below comes from the first non-null result.
            var gzResults = gzResultSet.Results.Where(r => r != null).ToArray();
            var heel = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Heel);
            var trim = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Trim);
            var yaw = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Yaw);
            var zwl = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Zwl);
            // One integrator is built here and shared by every heel angle at the chosen
            // resolution.
            var integrator = new SuperElementModelProjectedAreaIntegrator(structureModel.GetModel(), resolution);
            var angles = heelAngles.ToArray();
            // The displacement weight in newtons: the model's force unit is its torque unit over its length unit.
            var displacementWeight = gzResults[0].DisplacementWeight * torqueUnit.ConvertTo(Torque.NewtonMetre) / lengthUnit.ConvertTo(Length.Metre);
            // SampleAt binds everything except the angle, so every angle is looked up with the
            // same upright waterline Zwl0Heel.
            HeelingMomentResult SampleAt(Angle angle) => Sample(integrator, heel, trim, yaw, zwl, displacementWeight, rotationAxisAzimuthAngle,
                callback, gzResultSet.Zwl0Heel, angle, lengthUnit);
            // AsOrdered keeps the results in the order of heelAngles even when they are sampled in
            // parallel.
            return parallelize ? angles.AsParallel().AsOrdered().Select(SampleAt).ToArray() : angles.Select(SampleAt).ToArray();
        }

        /// <summary>
        /// The moment depends on heel angle through the posed area and the tables, so it is never
        /// reported as constant.
        /// </summary>
        public override bool IsConstant()
        {
            return false;
        }

        /// <summary>
        /// Gives one moment: it throws when there are no tables, then dispatches on Type to the
        /// derived layout.
        /// </summary>
        public Torque Calculate(Angle rotationAxisAzimuthAngle, Length waterLineZ, Angle heelAngle,
            Position3D centerOflateralResistance)
        {
            if (TableCount == 0)
            {
                throw new InvalidOperationException(NoTablesDefined);
            }

            switch (type)
            {
                case UserDefinedWindHeelingMomentsType.Azimuth:
                    return CalculateMomentForAzimuthTableType(rotationAxisAzimuthAngle, waterLineZ, heelAngle, centerOflateralResistance);
                case UserDefinedWindHeelingMomentsType.WaterlineZ:
                    return CalculateMomentForWaterlineZTableType(rotationAxisAzimuthAngle, waterLineZ, heelAngle, centerOflateralResistance);
                // Any Type other than Azimuth and WaterlineZ, including the heel-angle type, uses
                // the heel-angle layout.
                default:
                    return CalculateMomentForHeelAngleTypeTableType(rotationAxisAzimuthAngle, waterLineZ, heelAngle, centerOflateralResistance);
            }
        }

        protected static void FindLowerAndUpperBound(IList<double> unsortedList, double target, out int lowerIndex,
            out int upperIndex)
        {
            // The closest entry at or below the target and the closest at or above it; outside the
            // range both are the nearest end.
            lowerIndex = -1;
            upperIndex = -1;
            for (var i = 0; i < unsortedList.Count; i++)
            {
                var value = unsortedList[i];
                // Strict comparisons keep the first index among equal values. For [10, 0, 20],
                // target 15 gives 0 and 2, and target 10 gives 0 and 0. Target 25 gives 2 and 2
                // once the fallback below applies.
                if (value <= target && (lowerIndex < 0 || value > unsortedList[lowerIndex]))
                    lowerIndex = i;
                if (value >= target && (upperIndex < 0 || value < unsortedList[upperIndex]))
                    upperIndex = i;
            }

            // On an empty list both indices stay -1.
            if (lowerIndex < 0)
                lowerIndex = upperIndex;
            if (upperIndex < 0)
                upperIndex = lowerIndex;
        }

        /// <summary>
        /// A table value interpolated linearly between the two tables whose key brackets the value looked up, and
        /// in each of them between the rows and columns that bracket it.
        /// </summary>
        protected static double Interpolate<TTable>(IList<TTable> tables, Func<TTable, double> key, double keyValue,
            Func<TTable, List<double>> rowAxis, double rowValue, Func<TTable, List<double>> columnAxis, double columnValue,
            Func<TTable, int, int, double> item)
        {
            // The two tables whose key brackets keyValue are found first. Each is then
            // interpolated on its own grid, and the two results are blended by key. Keys 0 and 10
            // with keyValue 4 and in-table values 100 and 200 give 140.
            FindLowerAndUpperBound(tables.Select(key).ToList(), keyValue, out var lower, out var upper);

            double InTable(TTable table)
            {
                var rows = rowAxis(table);
                var columns = columnAxis(table);
                // Rows and columns are bracketed independently, so the axes need not be sorted.
                // Each axis must have as many entries as the item grid has rows or columns.
                FindLowerAndUpperBound(rows, rowValue, out var r0, out var r1);
                FindLowerAndUpperBound(columns, columnValue, out var c0, out var c1);
                // Bilinear step: first across the columns in both bracketing rows, then between
                // those rows.
                var v0 = LinearInterpolation(columnValue, columns[c0], columns[c1], item(table, r0, c0), item(table, r0, c1));
                var v1 = LinearInterpolation(columnValue, columns[c0], columns[c1], item(table, r1, c0), item(table, r1, c1));
                return LinearInterpolation(rowValue, rows[r0], rows[r1], v0, v1);
            }

            return LinearInterpolation(keyValue, key(tables[lower]), key(tables[upper]), InTable(tables[lower]), InTable(tables[upper]));
        }

        protected List<double> Lengths(IEnumerable<Length> values) => values.Select(v => v.ConvertTo(ContextLengthUnit)).ToList();

        protected List<double> Angles(IEnumerable<Angle> values) => values.Select(v => v.ConvertTo(ContextAngleUnit)).ToList();

        /// <summary>
        /// Azimuths turned by whole turns to lie within half a turn of the one looked up.
        /// </summary>
        protected List<double> Azimuths(IEnumerable<Angle> values, Angle reference) => values.Select(v => AdjustAngle(v, reference).Value.ConvertTo(ContextAngleUnit)).ToList();

        /// <summary>
        /// Equal bounds return v0, so bounds from FindLowerAndUpperBound clamp values outside an
        /// axis to its edge instead of extrapolating. For example, x 15 between 10 and 20 with
        /// values 2 and 4 gives 3.
        /// </summary>
        protected static double LinearInterpolation(double x, double x0, double x1, double v0, double v1)
        {
            return x1 == x0 ? v0 : v0 + (x - x0) / (x1 - x0) * (v1 - v0);
        }

        /// <summary>
        /// Null in either argument gives null.
        /// </summary>
        protected static Angle? AdjustAngle(Angle? angle, Angle? referenceAngle)
        {
            if (angle == null || referenceAngle == null)
            {
                return null;
            }

            // Turned by whole turns to lie within half a turn of the reference.
            var degrees = angle.Value.ConvertTo(Angle.Degree);
            var reference = referenceAngle.Value.ConvertTo(Angle.Degree);
            // 350 against 10 gives -10, and 0 against 350 gives 360. Math.Round rounds halves to
            // even, so an angle exactly half a turn away, such as 190 against 10, stays 190.
            return (degrees - 360 * Math.Round((degrees - reference) / 360)) * Angle.Degree;
        }
    }
}
