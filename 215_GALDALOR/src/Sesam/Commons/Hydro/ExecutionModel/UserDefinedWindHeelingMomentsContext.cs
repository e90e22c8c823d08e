/*
 * Computes wind heeling moments by looking them up in user tables of torques, rather than deriving
 * them from a force and a lever arm. Each CalculateMomentFor… override serves one table layout. It
 * hands the base Interpolate the Tables, a selector for each table's own key with the value to
 * match, the two axes inside a table with their query values, and a cell reader. Every value is
 * first converted to the context's angle, length or torque unit, and the number that comes back is
 * multiplied by ContextTorqueUnit to make a Torque again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// User defined wind heeling whose tables give the heeling moments themselves.
    /// </summary>
    [XmlInclude(typeof(HeelingMomentTable))]
    [XmlType]
    [Serializable]
    public class UserDefinedWindHeelingMomentsContext : UserDefinedWindHeelingContextBase
    {
        /// <summary>
        /// Parameterless constructor for XmlSerializer, which needs one to create the object before
        /// filling its properties; Tables stays null until set.
        /// </summary>
        public UserDefinedWindHeelingMomentsContext()
        {
        }

        public UserDefinedWindHeelingMomentsContext(UserDefinedWindHeelingMomentsType type) : base(type)
        {
        }

        /// <summary>
        /// The tables to interpolate between; may be null, which TableCount reports as zero tables.
        /// </summary>
        public List<HeelingMomentTable> Tables { get; set; }

        protected override int TableCount => Tables?.Count ?? 0;

        /// <summary>
        /// One table of heeling moments, with a pair of nested lists for each of the three lookup kinds.
        /// </summary>
        [XmlType]
        [Serializable]
        public class HeelingMomentTable : TableBase
        {
            /// <summary>
            /// Needed for XML deserialization; all list properties stay null until set.
            /// </summary>
            public HeelingMomentTable()
            {
            }

            /// <summary>
            /// Copies every sequence into a new list, and each inner row of torques into its own
            /// list, so later changes to the caller's collections don't reach the table; a null
            /// sequence leaves its property null.
            /// </summary>
            public HeelingMomentTable(Angle? azimuth, Length? waterlineZ, Angle? heelAngle,
                IEnumerable<Angle> azimuths, IEnumerable<Length> waterlines, IEnumerable<Angle> heelAngles,
                IEnumerable<IList<Torque>> itemsAzimuth, IEnumerable<IList<Torque>> itemsWaterlineZ, IEnumerable<IList<Torque>> itemsHeelAngle)
                : base(azimuth, waterlineZ, heelAngle)
            {
                Azimuths = azimuths?.ToList();
                Waterlines = waterlines?.ToList();
                HeelAngles = heelAngles?.ToList();
                ItemsAzimuth = itemsAzimuth?.Select(r => r.ToList()).ToList();
                ItemsWaterlineZ = itemsWaterlineZ?.Select(r => r.ToList()).ToList();
                ItemsHeelAngle = itemsHeelAngle?.Select(r => r.ToList()).ToList();
            }

            /// <summary>
            /// Cells for the azimuth-keyed layout, indexed [waterline index][heel angle index].
            /// </summary>
            public List<List<Torque>> ItemsAzimuth { get; set; }

            /// <summary>
            /// Cells for the waterline-keyed layout, indexed [azimuth index][heel angle index].
            /// </summary>
            public List<List<Torque>> ItemsWaterlineZ { get; set; }

            /// <summary>
            /// Cells for the heel-angle-keyed layout, indexed [waterline index][azimuth index].
            /// </summary>
            public List<List<Torque>> ItemsHeelAngle { get; set; }
        }

        /// <summary>
        /// The heeling moment at an azimuth of the rotation axis, a waterline and a heel angle.
        /// </summary>
        public Torque Calculate(Angle rotationAxisAzimuthAngle, Length waterLineZ, Angle heelAngle)
        {
            // Passes default(Position3D) as the centre of lateral resistance; none of the
            // overrides below reads it, since the tables already hold moments.
            return Calculate(rotationAxisAzimuthAngle, waterLineZ, heelAngle, default(Position3D));
        }

        /// <summary>
        /// Tables are matched on their Azimuth after AdjustAngle with the query azimuth; inside a
        /// table, Lengths and Angles give the waterline and heel angle axes, and ItemsAzimuth gives
        /// the cells.
        /// </summary>
        protected override Torque CalculateMomentForAzimuthTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ, Angle heelAngle,
            Position3D centerOflateralResistance)
        {
            // A table per azimuth, waterlines down and heel angles across.
            return Interpolate(Tables, t => AdjustAngle(t.Azimuth, rotationAxisAzimuthAngle).Value.ConvertTo(ContextAngleUnit), rotationAxisAzimuthAngle.ConvertTo(ContextAngleUnit),
                t => Lengths(t.Waterlines), waterLineZ.ConvertTo(ContextLengthUnit), t => Angles(t.HeelAngles), heelAngle.ConvertTo(ContextAngleUnit),
                (t, i, j) => t.ItemsAzimuth[i][j].ConvertTo(ContextTorqueUnit)) * ContextTorqueUnit;
        }

        /// <summary>
        /// Matched on WaterlineZ, which every table must have, since Value is read without a null
        /// check; the azimuth axis goes through Azimuths with the query azimuth.
        /// </summary>
        protected override Torque CalculateMomentForWaterlineZTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ, Angle heelAngle,
            Position3D centerOflateralResistance)
        {
            // A table per waterline, azimuths down and heel angles across.
            return Interpolate(Tables, t => t.WaterlineZ.Value.ConvertTo(ContextLengthUnit), waterLineZ.ConvertTo(ContextLengthUnit),
                t => Azimuths(t.Azimuths, rotationAxisAzimuthAngle), rotationAxisAzimuthAngle.ConvertTo(ContextAngleUnit), t => Angles(t.HeelAngles), heelAngle.ConvertTo(ContextAngleUnit),
                (t, i, j) => t.ItemsWaterlineZ[i][j].ConvertTo(ContextTorqueUnit)) * ContextTorqueUnit;
        }

        /// <summary>
        /// Matched on HeelAngle, which every table must have; rows are waterlines and columns are
        /// the azimuths from Azimuths, read from ItemsHeelAngle.
        /// </summary>
        protected override Torque CalculateMomentForHeelAngleTypeTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ, Angle heelAngle,
            Position3D centerOflateralResistance)
        {
            // A table per heel angle, waterlines down and azimuths across.
            return Interpolate(Tables, t => t.HeelAngle.Value.ConvertTo(ContextAngleUnit), heelAngle.ConvertTo(ContextAngleUnit),
                t => Lengths(t.Waterlines), waterLineZ.ConvertTo(ContextLengthUnit), t => Azimuths(t.Azimuths, rotationAxisAzimuthAngle), rotationAxisAzimuthAngle.ConvertTo(ContextAngleUnit),
                (t, i, j) => t.ItemsHeelAngle[i][j].ConvertTo(ContextTorqueUnit)) * ContextTorqueUnit;
        }
    }
}
