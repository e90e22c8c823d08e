/*
 * Models a joint element as a Shaft with bending, shear and axial stiffnesses, each checked
 * against a range on assignment unless ObjectXMLSerializerHelper.IsSerializing is true. A joint
 * reports both inner diameters as zero regardless of what is assigned.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models;

#pragma warning disable CS1591

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class Joint : Shaft
    {
        #region Private fields

        private const string JointDefaultDescription = "Joint";

        private RotationalStiffness _bendingStiffness = new RotationalStiffness();
        private TranslationalStiffness _shearStiffness = new TranslationalStiffness();
        private TranslationalStiffness _axialStiffness = new TranslationalStiffness();

        private Length _diameterInner = new Length();
        private Length _diameterInnerFwd = new Length();

        #endregion

        /// <summary>
        /// Outer diameters are set before the inner ones. The inner assignments go through the base
        /// Shaft setters, because Joint overrides only the getters.
        /// </summary>
        public Joint()
        {
            Description = JointDefaultDescription;
            Length = new Length(0.135);
            DiameterOuterAft = new Length(1.2);
            DiameterOuterFwd = new Length(1.2);
            DiameterInner = new Length(0.0);
            DiameterInnerFwd = new Length(0.0);
            Type = ShaftTypeEnum.Joint.ToString();
            Oid = Guid.NewGuid(); // Used in schema v2.0.N
        }

        /// <summary>
        /// Leaves the inner diameters unset, since Joint always reports them as zero. Each
        /// stiffness goes through its validating setter, so an out-of-range argument throws
        /// NmcpException.
        /// </summary>
        public Joint(double length, double diamOuter, RotationalStiffness bendingStiffness,
           TranslationalStiffness shearStiffness, TranslationalStiffness axialStiffness) 
        {
            Description = JointDefaultDescription;
            Length = new Length(length);
            DiameterOuterAft = new Length(diamOuter);
            DiameterOuterFwd = new Length(diamOuter);
            BendingStiffness = bendingStiffness;
            ShearStiffness = shearStiffness;
            AxialStiffness = axialStiffness;
            Type = ShaftTypeEnum.Joint.ToString();
            Oid = Guid.NewGuid(); // Used in schema v2.0.N
        }

        #region Public properties

        [Category("\r\r\r\rJoint data")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Stiffness (bending)")]
        [Description("Bending stiffness")]
        public RotationalStiffness BendingStiffness
        {
            get { return _bendingStiffness; }
            set {
                // Outside serialization, negative amounts throw while zero is accepted. During
                // serialization any value is stored unchecked.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                    {
                        throw new NmcpException("Bending stiffness should be greater than zero");
                    }

                    // The upper bound is tested against the raw Amount, unlike the shear and axial
                    // setters, which compare against a quantity built from
                    // TranslationalStiffness.NewtonPerMeter.
                    if (value.Amount >= 1e20)
                    {
                        throw new NmcpException("Bending stiffness should be smaller than " + 20000000000);
                    }
                }
                _bendingStiffness = value;
            }
        }

        [Category("\r\r\r\rJoint data")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Stiffness (pedestal)")]
        [Description("Shear stiffness")]
        public TranslationalStiffness ShearStiffness
        {
            get { return _shearStiffness; }
            set {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                    {
                        throw new NmcpException("Shear stiffness should be greater than zero");
                    }

                    // Compares the quantity against 1e20 N/m, so the limit applies in newtons per
                    // metre whatever unit the value carries.
                    if (value >= 1e20*TranslationalStiffness.NewtonPerMeter)
                    {
                        throw new NmcpException("Shear stiffness should be smaller than " +
                                                (20000000000 * TranslationalStiffness.NewtonPerMeter).ToString());
                    }
                }
                _shearStiffness = value;
            }
        }

        [Category("\r\r\r\rJoint data")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Stiffness (pedestal)")]
        [Description("Axial stiffness")]
        public TranslationalStiffness AxialStiffness
        {
            get { return _axialStiffness; }
            set {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                    {
                        throw new NmcpException("Axial stiffness should be greater than zero");
                    }

                    // Same range rule as ShearStiffness: negative amounts throw, zero passes, and
                    // 1e20 N/m or more throws.
                    if (value >= 1e20*TranslationalStiffness.NewtonPerMeter)
                    {
                        throw new NmcpException("Axial stiffness should be smaller than " +
                                                (20000000000 * TranslationalStiffness.NewtonPerMeter).ToString());
                    }
                }
                _axialStiffness = value;
            }
        }

        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        [DisplayName("DiameterInner")]
        [Description("Inner diameter of element")]
        public override Length DiameterInner
        {
            // Only the getter is overridden, so assignments reach the Shaft setter, but reads
            // through Joint always return a new zero length.
            get { return new Length(0.0); }
        }

        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        [DescriptionAttribute("Forward inner diameter of element")]
        public override Length DiameterInnerFwd
        {
            get { return new Length(0.0); }
        }


        #endregion
    }
}
#pragma warning restore CS1591
