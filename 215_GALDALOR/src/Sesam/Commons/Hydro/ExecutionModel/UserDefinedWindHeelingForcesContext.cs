using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// The XmlInclude on HeelingForceTable lets XmlSerializer write and read the nested table type
    /// when the context is saved as XML.
    /// </summary>
    [XmlInclude(typeof(HeelingForceTable))]
    [XmlType]
    [Serializable]
    public class UserDefinedWindHeelingForcesContext : UserDefinedWindHeelingContextBase
    {
        /// <summary>
        /// Every table is of the force kind: each entry holds a heeling force and the height of its
        /// centre, not a ready-made moment.
        /// </summary>
        private List<HeelingForceTable> tables;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild the context when it is
        /// loaded.
        /// </summary>
        public UserDefinedWindHeelingForcesContext()
        {
        }

        public UserDefinedWindHeelingForcesContext(UserDefinedWindHeelingMomentsType type)
        {
        }

        public List<HeelingForceTable> Tables
        {
            get { return tables; }
            set { tables = value; }
        }

        protected override int TableCount
        {
            get { return 0; }
        }

        /// <summary>
        /// One table of heeling forces with their centre heights. It keeps a separate pair of
        /// nested lists for each of the three lookup kinds, and only the pair for the chosen Type
        /// is meant to be read.
        /// </summary>
        [XmlType]
        [Serializable]
        public class HeelingForceTable : TableBase
        {
            /// <summary>
            /// Each outer list is indexed like the matching axis list. Each force list is paired
            /// entry for entry with the centre height list of the same kind.
            /// </summary>
            private List<List<Force>> heelingForceItemsAzimuth;
            private List<List<Length>> heelingForceCenterZItemsAzimuth;
            private List<List<Force>> heelingForceItemsWaterlineZ;
            private List<List<Length>> heelingForceCenterZItemsWaterlineZ;
            private List<List<Force>> heelingForceItemsHeelAngle;
            private List<List<Length>> heelingForceCenterZItemsHeelAngle;

            /// <summary>
            /// XmlSerializer calls this when it loads a table.
            /// </summary>
            public HeelingForceTable()
            {
            }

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

        protected override Torque CalculateMomentForHeelAngleTypeTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOflateralResistance)
        {
            return default(Torque);
        }

        /// <summary>
        /// Public entry point that also returns the interpolated force and centre height, so the
        /// caller can report them next to the moment.
        /// </summary>
        public Torque Calculate(Angle rotationAxisAzimuthAngle, Length waterLineZ, Angle heelAngle,
            Position3D centerOflateralResistance, out Force heelingForce, out Length heelingForceCenterZ)
        {
            heelingForce = default(Force);
            heelingForceCenterZ = default(Length);
            return default(Torque);
        }

        /// <summary>
        /// Public overload of the heel angle lookup that also returns the interpolated force and
        /// centre height. The protected override returns only the moment.
        /// </summary>
        public Torque CalculateMomentForHeelAngleTypeTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOfLateralResistance, out Force heelingForce, out Length heelinfForceCenterZ)
        {
            heelingForce = default(Force);
            heelinfForceCenterZ = default(Length);
            return default(Torque);
        }

        protected override Torque CalculateMomentForWaterlineZTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOfLateralResistance)
        {
            return default(Torque);
        }

        /// <summary>
        /// Private overload of the waterline height lookup that also returns the interpolated force
        /// and its centre height.
        /// </summary>
        private Torque CalculateMomentForWaterlineZTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOfLateralResistance, out Force heelingForce, out Length heelinfForceCenterZ)
        {
            heelingForce = default(Force);
            heelinfForceCenterZ = default(Length);
            return default(Torque);
        }

        protected override Torque CalculateMomentForAzimuthTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ, Angle heelAngle,
            Position3D centerOfLateralResistance)
        {
            return default(Torque);
        }

        /// <summary>
        /// Private overload of the azimuth lookup that also returns the interpolated force and its
        /// centre height.
        /// </summary>
        private Torque CalculateMomentForAzimuthTableType(Angle rotationAxisAzimuthAngle, Length waterLineZ,
            Angle heelAngle, Position3D centerOfLateralResistance, out Force heelingForce, out Length heelinfForceCenterZ)
        {
            heelingForce = default(Force);
            heelinfForceCenterZ = default(Length);
            return default(Torque);
        }
    }
}
