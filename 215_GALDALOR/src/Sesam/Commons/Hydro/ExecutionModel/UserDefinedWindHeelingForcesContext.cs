/*
 * Holds user tables of wind heeling force and of the height of that force's centre, and turns them
 * into a heeling moment. The tables are exposed through public get/set members with XmlSerializer
 * attributes. The Calculate overload with out parameters dispatches on Type to one of three
 * layouts, while the protected overrides used by the base class call the same layouts and discard
 * the outs. Each layout passes its key, row axis and column axis selectors to Lookup. Lookup runs
 * the base Interpolate once for force and once for centre height, then combines them into a
 * moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// XmlInclude lets XmlSerializer handle the nested HeelingForceTable type held in Tables.
    /// </summary>
    [XmlInclude(typeof(HeelingForceTable))]
    [XmlType]
    [Serializable]
    public class UserDefinedWindHeelingForcesContext : UserDefinedWindHeelingContextBase
    {
        /// <summary>
        /// Tables read by the lookups; each one's key and axes must fit the layout chosen by Type.
        /// </summary>
        private List<HeelingForceTable> tables;

        public UserDefinedWindHeelingForcesContext()
        {
        }

        public UserDefinedWindHeelingForcesContext(UserDefinedWindHeelingMomentsType type) : base(type)
        {
        }

        public List<HeelingForceTable> Tables
        {
            get { return tables; }
            set { tables = value; }
        }

        protected override int TableCount
        {
            // A null list counts as empty, so the Calculate overloads throw NoTablesDefined.
            get { return tables?.Count ?? 0; }
        }

        /// <summary>
        /// One table holds a force grid and a grid of force centre heights for each of the three
        /// layouts; a lookup reads only the pair for the context's Type.
        /// </summary>
        [XmlType]
        [Serializable]
        public class HeelingForceTable : TableBase
        {
            /// <summary>
            /// Grids are indexed [row][column], matching the row and column axes of the layout that
            /// reads them.
            /// </summary>
            private List<List<Force>> heelingForceItemsAzimuth;
            private List<List<Length>> heelingForceCenterZItemsAzimuth;
            private List<List<Force>> heelingForceItemsWaterlineZ;
            private List<List<Length>> heelingForceCenterZItemsWaterlineZ;
            private List<List<Force>> heelingForceItemsHeelAngle;
            private List<List<Length>> heelingForceCenterZItemsHeelAngle;

            public HeelingForceTable()
            {
            }

            /// <summary>
            /// Copies each sequence, and each inner row, into new lists; a null argument leaves its
            /// member null.
            /// </summary>
            public HeelingForceTable(Angle? azimuth, Length? waterlineZ, Angle? heelAngle,
                IEnumerable<Angle> azimuths, IEnumerable<Length> waterlines, IEnumerable<Angle> heelAngles,
                IEnumerable<IList<Force>> heelingForceItemsAzimuth,
                IEnumerable<IList<Length>> heelingForceCenterZItemsAzimuth,
                IEnumerable<IList<Force>> heelingForceItemsWaterline,
                IEnumerable<IList<Length>> heelingForceCenterZItemsWaterline,
                IEnumerable<IList<Force>> heelingForceItemsHeelAngle,
                IEnumerable<IList<Length>> heelingForceCenterZItemsHeelAngle)
                : base(azimuth, waterlineZ, heelAngle)
            {
                Azimuths = azimuths?.ToList();
                Waterlines = waterlines?.ToList();
                HeelAngles = heelAngles?.ToList();
                this.heelingForceItemsAzimuth = heelingForceItemsAzimuth?.Select(r => r.ToList()).ToList();
                this.heelingForceCenterZItemsAzimuth = heelingForceCenterZItemsAzimuth?.Select(r => r.ToList()).ToList();
                heelingForceItemsWaterlineZ = heelingForceItemsWaterline?.Select(r => r.ToList()).ToList();
                heelingForceCenterZItemsWaterlineZ = heelingForceCenterZItemsWaterline?.Select(r => r.ToList()).ToList();
                this.heelingForceItemsHeelAngle = heelingForceItemsHeelAngle?.Select(r => r.ToList()).ToList();
                this.heelingForceCenterZItemsHeelAngle = heelingForceCenterZItemsHeelAngle?.Select(r => r.ToList()).ToList();
            }

            public List<List<Force>> HeelingForceItemsAzimuth
            {
                get { return heelingForceItemsAzimuth; }
                set { heelingForceItemsAzimuth = value; }
            }

            public List<List<Length>> HeelingForceCenterZItemsAzimuth
            {
                get { return heelingForceCenterZItemsAzimuth; }
                set { heelingForceCenterZItemsAzimuth = value; }
            }

            public List<List<Force>> HeelingForceItemsWaterlineZ
            {
                get { return heelingForceItemsWaterlineZ; }
                set { heelingForceItemsWaterlineZ = value; }
            }

            public List<List<Length>> HeelingForceCenterZItemsWaterlineZ
            {
                get { return heelingForceCenterZItemsWaterlineZ; }
                set { heelingForceCenterZItemsWaterlineZ = value; }
            }

            public List<List<Force>> HeelingForceItemsHeelAngle
            {
                get { return heelingForceItemsHeelAngle; }
                set { heelingForceItemsHeelAngle = value; }
            }

            public List<List<Length>> HeelingForceCenterZItemsHeelAngle
            {
                get { return heelingForceCenterZItemsHeelAngle; }
                set { heelingForceCenterZItemsHeelAngle = value; }
            }
        }

        /// <summary>
        /// The base class's path: the same lookup with the force and its centre height discarded.
        /// </summary>
        protected override Torque CalculateMomentForHeelAngleTypeTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOflateralResistance)
        {
            return CalculateMomentForHeelAngleTypeTableType(rotationAxisAzimuthAngle, waterLineZ, heelAngle, centerOflateralResistance, out _, out _);
        }

        /// <summary>
        /// Same dispatch as the base Calculate, but it also returns the interpolated force and its
        /// centre height. On an empty table set it throws before assigning them.
        /// </summary>
        public Torque Calculate(Angle rotationAxisAzimuthAngle, Length waterLineZ, Angle heelAngle,
            Position3D centerOflateralResistance, out Force heelingForce, out Length heelingForceCenterZ)
        {
            if (TableCount == 0)
            {
                throw new InvalidOperationException(NoTablesDefined);
            }

            switch (Type)
            {
                case UserDefinedWindHeelingMomentsType.Azimuth:
                    return CalculateMomentForAzimuthTableType(rotationAxisAzimuthAngle, waterLineZ, heelAngle, centerOflateralResistance, out heelingForce, out heelingForceCenterZ);
                case UserDefinedWindHeelingMomentsType.WaterlineZ:
                    return CalculateMomentForWaterlineZTableType(rotationAxisAzimuthAngle, waterLineZ, heelAngle, centerOflateralResistance, out heelingForce, out heelingForceCenterZ);
                default:
                    return CalculateMomentForHeelAngleTypeTableType(rotationAxisAzimuthAngle, waterLineZ, heelAngle, centerOflateralResistance, out heelingForce, out heelingForceCenterZ);
            }
        }

        /// <summary>
        /// Each table needs HeelAngle set, since its key is read through Value, which throws on
        /// null.
        /// </summary>
        public Torque CalculateMomentForHeelAngleTypeTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOfLateralResistance, out Force heelingForce, out Length heelinfForceCenterZ)
        {
            // A table per heel angle, waterlines down and azimuths across.
            return Lookup(t => t.HeelAngle.Value.ConvertTo(ContextAngleUnit), heelAngle.ConvertTo(ContextAngleUnit),
                t => Lengths(t.Waterlines), waterLineZ.ConvertTo(ContextLengthUnit), t => Azimuths(t.Azimuths, rotationAxisAzimuthAngle), rotationAxisAzimuthAngle.ConvertTo(ContextAngleUnit),
                t => t.HeelingForceItemsHeelAngle, t => t.HeelingForceCenterZItemsHeelAngle, centerOfLateralResistance, out heelingForce, out heelinfForceCenterZ);
        }

        protected override Torque CalculateMomentForWaterlineZTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOfLateralResistance)
        {
            return CalculateMomentForWaterlineZTableType(rotationAxisAzimuthAngle, waterLineZ, heelAngle, centerOfLateralResistance, out _, out _);
        }

        /// <summary>
        /// Each table needs WaterlineZ set. The azimuth rows are wrapped towards the looked-up
        /// azimuth, so bracketing works across zero.
        /// </summary>
        private Torque CalculateMomentForWaterlineZTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOfLateralResistance, out Force heelingForce, out Length heelinfForceCenterZ)
        {
            // A table per waterline, azimuths down and heel angles across.
            return Lookup(t => t.WaterlineZ.Value.ConvertTo(ContextLengthUnit), waterLineZ.ConvertTo(ContextLengthUnit),
                t => Azimuths(t.Azimuths, rotationAxisAzimuthAngle), rotationAxisAzimuthAngle.ConvertTo(ContextAngleUnit), t => Angles(t.HeelAngles), heelAngle.ConvertTo(ContextAngleUnit),
                t => t.HeelingForceItemsWaterlineZ, t => t.HeelingForceCenterZItemsWaterlineZ, centerOfLateralResistance, out heelingForce, out heelinfForceCenterZ);
        }

        protected override Torque CalculateMomentForAzimuthTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ, Angle heelAngle,
            Position3D centerOfLateralResistance)
        {
            return CalculateMomentForAzimuthTableType(rotationAxisAzimuthAngle, waterLineZ, heelAngle, centerOfLateralResistance, out _, out _);
        }

        /// <summary>
        /// Each table's own Azimuth is wrapped relative to the looked-up one before bracketing.
        /// Tables at 0 and 330 looked up at 350 become 360 and 330, so the pair 330 and 360 is used
        /// instead of clamping to 330.
        /// </summary>
        private Torque CalculateMomentForAzimuthTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOfLateralResistance, out Force heelingForce, out Length heelinfForceCenterZ)
        {
            // A table per azimuth, waterlines down and heel angles across.
            return Lookup(t => AdjustAngle(t.Azimuth, rotationAxisAzimuthAngle).Value.ConvertTo(ContextAngleUnit), rotationAxisAzimuthAngle.ConvertTo(ContextAngleUnit),
                t => Lengths(t.Waterlines), waterLineZ.ConvertTo(ContextLengthUnit), t => Angles(t.HeelAngles), heelAngle.ConvertTo(ContextAngleUnit),
                t => t.HeelingForceItemsAzimuth, t => t.HeelingForceCenterZItemsAzimuth, centerOfLateralResistance, out heelingForce, out heelinfForceCenterZ);
        }

        /// <summary>
        /// The force and its centre height interpolated in the tables; the moment is the force times the height of
        /// its centre over the centre of lateral resistance.
        /// </summary>
        private Torque Lookup(Func<HeelingForceTable, double> key, double keyValue,
            Func<HeelingForceTable, List<double>> rowAxis, double rowValue, Func<HeelingForceTable, List<double>> columnAxis, double columnValue,
            Func<HeelingForceTable, List<List<Force>>> forceItems, Func<HeelingForceTable, List<List<Length>>> centerZItems,
            Position3D centerOfLateralResistance, out Force heelingForce, out Length heelingForceCenterZ)
        {
            // Runs the full table, row and column interpolation for the grid chosen by item, with
            // the same key and axes each time.
            double Between(Func<HeelingForceTable, int, int, double> item) =>
                Interpolate(tables, key, keyValue, rowAxis, rowValue, columnAxis, columnValue, item);

            // Force and centre height are interpolated separately with the same weights, not as
            // their product.
            var force = Between((t, i, j) => forceItems(t)[i][j].ConvertTo(ContextForceUnit));
            var centerZ = Between((t, i, j) => centerZItems(t)[i][j].ConvertTo(ContextLengthUnit));
            // The out values are given in the context units, newtons and metres.
            heelingForce = force * ContextForceUnit;
            heelingForceCenterZ = centerZ * ContextLengthUnit;
            // The arm is the centre height minus the Z of the centre of lateral resistance, so a
            // centre below it gives a negative moment. A force of 1000 N centred at 12 m over a
            // resistance centre at 2 m gives 10000 N·m.
            return force * (centerZ - centerOfLateralResistance.Z.ConvertTo(ContextLengthUnit)) * ContextTorqueUnit;
        }
    }
}
