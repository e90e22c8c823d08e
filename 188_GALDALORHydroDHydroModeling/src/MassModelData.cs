/*
 * Gives a read-only view of a MassModel: mass, centre of gravity, radii of gyration and specific
 * products of inertia, all as nullable quantities with short Description captions. Each getter
 * reads the wrapped model on every access, so nothing is cached and the values follow later
 * changes to the model. Every property except Mass is marked XmlIgnore and Browsable(false). Three
 * of them also carry IgnoreInDataSource.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class MassModelData
    {
        public MassModelData(MassModel massModel)
        {
            MassModel = massModel;
        }

        /// <summary>
        /// Mass is the only member without the XmlIgnore and Browsable(false) attributes.
        /// </summary>
        [Description("Mass")]
        public Mass? Mass{ get { return MassModel.Mass; } }
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG X")]
        public Length? CenterOfGravityX
        {
            get
            { 
                // The nullable type is passed through unchanged, so a missing value in the model
                // reaches the caller as null rather than as zero.
                return MassModel.CenterOfGravityX;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Y")]
        public Length? CenterOfGravityY
        {
            get
            {
                return MassModel.CenterOfGravityY;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG Z")]
        public Length? CenterOfGravityZ
        {
            get
            {
                return MassModel.CenterOfGravityZ;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [IgnoreInDataSource]
        [Description("COG L")]
        public Length? LongitudinalCenterOfGravity
        {
            get
            {
                return MassModel.LongitudinalCenterOfGravity;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [IgnoreInDataSource]
        [Description("COG T")]
        public Length? TransverseCenterOfGravity
        {
            get
            {
                return MassModel.TransverseCenterOfGravity;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("COG V")]
        public Length? VerticalCenterOfGravity
        {
            get
            {
                return MassModel.VerticalCenterOfGravity;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [IgnoreInDataSource]
        [Description("KG UPRIGHT")]
        public Length? KeelToCenterOfGravity
        {
            get
            {
                return MassModel.KeelToCenterOfGravity;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("RX")]
        public Length? RadiusOfGyrationX
        {
            // The radii of gyration RX, RY and RZ come straight from the model with no unit
            // conversion.
            get
            {
                return MassModel.RadiusOfGyrationX;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("RY")]
        public Length? RadiusOfGyrationY
        {
            get
            {
                return MassModel.RadiusOfGyrationY;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("RZ")]
        public Length? RadiusOfGyrationZ
        {
            get
            {
                return MassModel.RadiusOfGyrationZ;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("Rxy")]
        public Length? SpecificProductOfInertiaRadiusXY
        {
            get
            {
                return MassModel.SpecificProductOfInertiaRadiusXY;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("Rxz")]
        public Length? SpecificProductOfInertiaRadiusXZ
        {
            get
            {
                return MassModel.SpecificProductOfInertiaRadiusXZ;
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        [Description("Ryz")]
        public Length? SpecificProductOfInertiaRadiusYZ
        {
            get
            {
                return MassModel.SpecificProductOfInertiaRadiusYZ;
            }
        }

        /// <summary>
        /// The model is set only in the constructor, and every getter dereferences it on each read.
        /// </summary>
        private MassModel MassModel { get; set; }
    }
}
