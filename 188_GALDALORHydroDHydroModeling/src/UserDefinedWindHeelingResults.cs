/*
 * Presents a user defined wind heeling object as a read-only row: each property reads the wrapped
 * object live, so the row always shows its current values and status rather than a snapshot.
 */
using System.Xml.Serialization;
using PropertyTools.DataAnnotations;
using QuantityTypes;
using DescriptionAttribute = System.ComponentModel.DescriptionAttribute;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// The calculator row of user defined wind heeling (moments or forces): its input and the moment found.
    /// </summary>
    public class UserDefinedWindHeelingResults
    {
        /// <summary>
        /// The wrapped object is fixed for the life of the row; a null one makes every property
        /// throw on read.
        /// </summary>
        public UserDefinedWindHeelingResults(UserDefinedWindHeelingBase userDefinedWindHeeling)
        {
            UserDefinedWindHeeling = userDefinedWindHeeling;
        }

        private UserDefinedWindHeelingBase UserDefinedWindHeeling { get; }

        [Browsable(false)]
        [XmlIgnore]
        public Length WaterlineZ => UserDefinedWindHeeling.WaterlineZ;

        [Browsable(false)]
        [XmlIgnore]
        [Description("Azimuth")]
        public Angle RotationAxisAzimuthAngle => UserDefinedWindHeeling.RotationAxisAzimuthAngle;

        [Browsable(false)]
        [XmlIgnore]
        [Description("Heel")]
        public Angle RotationAngle => UserDefinedWindHeeling.RotationAngle;

        [XmlIgnore]
        [Browsable(false)]
        public string CalculatorStatus => UserDefinedWindHeeling.CalculatorStatus;

        [XmlIgnore]
        [Browsable(false)]
        [Description("Moment")]
        public Torque? WindHeelingMoment => UserDefinedWindHeeling.WindHeelingMoment;
    }
}
