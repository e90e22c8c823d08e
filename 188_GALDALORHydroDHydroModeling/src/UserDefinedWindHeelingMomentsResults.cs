/*
 * Gives read-only access to a UserDefinedWindHeelingMoments object's results: waterline height,
 * rotation axis azimuth, heel angle, calculator status and moment. Each getter reads through to
 * the wrapped object on every access, so the values follow later changes to it instead of being
 * captured at construction.
 */
using System.Xml.Serialization;
using PropertyTools.DataAnnotations;
using QuantityTypes;
using DescriptionAttribute = System.ComponentModel.DescriptionAttribute;

namespace GALDALOR.HydroD.HydroModeling
{
    public class UserDefinedWindHeelingMomentsResults
    {
        public UserDefinedWindHeelingMomentsResults(UserDefinedWindHeelingMoments userDefinedWindHeelingMoments)
        {
            UserDefinedWindHeelingMoments = userDefinedWindHeelingMoments;
        }

        /// <summary>
        /// Every property is hidden from property grids and excluded from XML serialization, so
        /// these results are neither edited nor saved through this class.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Length WaterlineZ
        {
            get { return UserDefinedWindHeelingMoments.WaterlineZ; }
        }

        [Browsable(false)]
        [XmlIgnore]
        [Description("Azimuth")]
        public Angle RotationAxisAzimuthAngle
        {
            get { return UserDefinedWindHeelingMoments.RotationAxisAzimuthAngle; }
        }

        [Browsable(false)]
        [XmlIgnore]
        [Description("Heel")]
        public Angle RotationAngle
        {
            get { return UserDefinedWindHeelingMoments.RotationAngle; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public string CalculatorStatus
        {
            get { return UserDefinedWindHeelingMoments.CalculatorStatus; }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("Moment")]
        public Torque? WindHeelingMoment
        {
            // Nullable; a missing moment on the wrapped object comes through as null.
            get { return UserDefinedWindHeelingMoments.WindHeelingMoment; }
        }

        private UserDefinedWindHeelingMoments UserDefinedWindHeelingMoments { get; set; }
    }
}
