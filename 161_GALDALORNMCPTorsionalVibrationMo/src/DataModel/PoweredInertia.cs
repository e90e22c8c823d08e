/*
 * Base for inertia elements that carry power. Most of its load properties are views onto the
 * OperatingModeDependentProperties entry for the current operating mode, fetched from the
 * OperatingModeDependentPropertieses list on every get and set. Because that lookup creates a
 * missing entry, reading any of these properties can add to the list. When no mode can be
 * resolved, getters return null, an empty string, false or 0, and setters throw NmcpException.
 * Rated power and speed are stored per element, and RpmRatio, ActualPower and the reference-mass
 * flag derive from them and from the current TvcDataModel.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public abstract class PoweredInertia : Inertia, IPowered
    {
        /// <summary>
        /// Backing flag for IsReferenceMass; outside serialization, setting it clears the flag on
        /// every other PoweredInertia the current model returns.
        /// </summary>
        private bool _isReferenceMass;

        /// <summary>
        /// XmlIgnore and Browsable(false) keep this per-mode value out of this element's own XML
        /// members and out of the property grid; the same pattern applies to the other
        /// mode-dependent properties below.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public byte[] PowerSpeedCurveData
        {
            get
            {
                // Reading resolves the current mode and may add an empty entry for it to the list.
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                return operatingModeDependentProperties != null ? operatingModeDependentProperties.PowerSpeedCurveData : null;
            }
            set
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                if (operatingModeDependentProperties != null)
                {
                    operatingModeDependentProperties.PowerSpeedCurveData = value;
                }
                else
                {
                    // Reached when there is no current operating mode, since GetProperties
                    // otherwise creates the entry.
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public string PowerSpeedCurvePath
        {
            get
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                // Falls back to an empty string rather than null when there is no mode.
                return operatingModeDependentProperties != null ? operatingModeDependentProperties.PowerSpeedCurvePath : string.Empty;
            }
            set
            {
                // Writing the path goes through TvcDataModelHelper.UpdateCustomCurveData with the
                // list and this element, not directly into the entry, so unlike the other setters
                // it has no no-mode check of its own here.
                TvcDataModelHelper.UpdateCustomCurveData(OperatingModeDependentPropertieses, value, this);
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public List<double> Speeds
        {
            get
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                // Lists are returned by reference, so changing them in place edits the current
                // mode's entry without going through the setter.
                return operatingModeDependentProperties != null ? operatingModeDependentProperties.Speeds : null;
            }
            set
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                if (operatingModeDependentProperties != null)
                {
                    operatingModeDependentProperties.Speeds = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        /// <summary>
        /// LimitedPower is a plain value on the element, not per mode, and is not written by the
        /// XML serializer.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double LimitedPower { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public List<double> PitchRatios
        {
            get
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                return operatingModeDependentProperties != null ? operatingModeDependentProperties.PitchRatios : null;
            }
            set
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                if (operatingModeDependentProperties != null)
                {
                    operatingModeDependentProperties.PitchRatios = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public List<List<double>> EntrainedWaters
        {
            get
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                return operatingModeDependentProperties != null ? operatingModeDependentProperties.EntrainedWaters : null;
            }
            set
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                if (operatingModeDependentProperties != null)
                {
                    operatingModeDependentProperties.EntrainedWaters = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public List<double> Powers
        {

            get
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                return operatingModeDependentProperties != null ? operatingModeDependentProperties.Powers : null;
            }
            set
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                if (operatingModeDependentProperties != null)
                {
                    operatingModeDependentProperties.Powers = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }

        }

        [XmlIgnore]
        [Browsable(false)]
        public bool IsCustomLoad
        {
            get
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                // False when no mode exists, so a missing mode reads as a non-custom load.
                return operatingModeDependentProperties != null && operatingModeDependentProperties.IsCustomLoad;
            }
            set
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                if (operatingModeDependentProperties != null)
                {
                    operatingModeDependentProperties.IsCustomLoad = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        /// <summary>
        /// Protected backing fields let subclasses override PowerMCR and SpeedMCR while sharing
        /// storage; both start as default-constructed quantities.
        /// </summary>
        protected RateOfEnergy _powerMcr = new RateOfEnergy();

        [Description("Power at MCR")]
        [Category("\r\r\rGeneral rating data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [Browsable(true)]
        [DisplayName("\rPowerMCR")]
        [ToolTip(ShowToolTip = true)]
        public virtual RateOfEnergy PowerMCR
        {
            get { return _powerMcr; }
            set { _powerMcr = value; }
        }

        protected RotationalSpeed _speedMcr = new RotationalSpeed();

        [Description("Speed at MCR")]
        [Category("\r\r\rGeneral rating data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [Browsable(true)]
        [DisplayName("\rSpeedMCR")]
        [ToolTip(ShowToolTip = true)]
        public virtual RotationalSpeed SpeedMCR
        {
            get { return _speedMcr; }
            set { _speedMcr = value; }
        }

        [Description("RPM reduction ratio")]
        [Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double RpmRatio
        {
            get
            {
                // Branch membership decides whether this element turns at the reference mass's
                // speed or at a speed scaled by the MCR speeds.
                IList<Inertia> inertiasInSameBranch = TvcDataModelHelper.GetAllInertiasInSameBranch(TvcDataModel.Current, this);
                PoweredInertia refMass = TvcDataModel.Current != null ? TvcDataModel.Current.GetReferenceMass() : null;
                // With no model or no reference mass, every element reports a ratio of 1.
                if (refMass != null)
                {
                    if (refMass == this)
                    {
                        return 1;
                    }

                    // Same branch as the reference mass: returns the reference's own ratio, which
                    // for a reference using this getter resolves to 1 through the refMass == this
                    // check.
                    if (inertiasInSameBranch.Contains(refMass))
                    {
                        return refMass.RpmRatio;
                    }
                    else
                    {
                        // Other branch: the ratio of MCR speeds times the reference's ratio. For
                        // example, this element at 500 rpm and a reference at 100 rpm with ratio 1
                        // gives 5; a reference SpeedMCR of 0 yields 1 instead of dividing by zero.
                        return refMass.SpeedMCR.Amount == 0 ? 1 : (SpeedMCR.Amount / refMass.SpeedMCR.Amount) * refMass.RpmRatio;
                    }
                }

                return 1;
            }
        }

        /// <summary>
        /// QuantityRangeValue declares the 0 to 1 range for editors; the getter returns 0 without a
        /// mode, while a newly created mode entry starts at 1.
        /// </summary>
        [Description("Ratio between actual and rated power (Example: 7% = 0.07)")]
        [Category("\r\r\rOperating mode data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [QuantityRangeValue(0, 1)]
        [XmlIgnore]
        [Browsable(false)]
        public double PowerSetting
        {
            get
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);

                return operatingModeDependentProperties != null ? operatingModeDependentProperties.PowerSetting : 0;
            }
            set
            {
                OperatingModeDependentProperties operatingModeDependentProperties = OperatingModeDependentProperties.GetProperties(OperatingModeDependentPropertieses);
                if (operatingModeDependentProperties != null)
                {
                    operatingModeDependentProperties.PowerSetting = value;
                }
                else
                {
                    throw new NmcpException("No valid operating mode.");
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Percentage PowerPercentage
        {
            get
            {
                // Converts the fraction to a percentage quantity; for example, PowerSetting 0.85
                // gives 85 hundredths, i.e. 85%.
                return Percentage.Hundredth * PowerSetting * 100;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                // The amount is read as percent, so 85 becomes 0.85; this goes through
                // PowerSetting, so it throws when no mode exists.
                PowerSetting = value.Amount / 100;
            }
        }

        /// <summary>
        /// Power setting that takes the engage state into account: 0 while Enagaged is false,
        /// otherwise the current mode's PowerSetting.
        /// </summary>
        public double GetPowerSettingValue()
        {
            if (!Enagaged)
            {
                return 0;
            }
            else
            {
                return PowerSetting;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public RateOfEnergy ActualPower
        {
            get
            {
                // Builds a new quantity on each read from PowerMCR's amount. For example, 10000 at
                // PowerSetting 0.85 gives 8500 in the same unit; engage state is not considered
                // here, unlike GetPowerSettingValue.
                var result = new RateOfEnergy();
                result.Amount = PowerMCR.Amount * PowerSetting;
                return result;
            }
        }

        [Description("Set as 'true' if all other inertia- and stiffness-elements shall relate to the reference mass rotational speed")]
        [Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [TypeConverter(typeof(IsReferenceMassTypeConverter))]
        [Browsable(false)]
        [TvcDisplayFormat(Scope = nameof(IsReferenceMass))]
        public virtual bool IsReferenceMass
        {
            get { return _isReferenceMass; }
            set
            {
                // During serialization the flag is stored as read, without touching other
                // elements, so loading a model does not clear flags on elements deserialized
                // earlier.
                if (TvcDataModelHelper.IsSerializing)
                {
                    _isReferenceMass = value;
                    return;
                }

                // Clearing needs no side effects; the loop below also lands in this branch on the
                // other elements, so the cascade stops after one level.
                if (!value)
                {
                    _isReferenceMass = false;
                    return;
                }

                // Outside serialization, setting true requires TvcDataModel.Current, and this
                // element's own flag is set before the others are cleared.
                _isReferenceMass = true;
                foreach (PoweredInertia inertia in TvcDataModel.Current.GetElements<PoweredInertia>())
                {
                    if (inertia != this)
                    {
                        inertia.IsReferenceMass = false;
                    }
                }
                // When the new reference is a Cylinder, each DieselEngine whose ListCylinder
                // contains it has its PhaseAngle reset to 0 degrees.
                if (this is Cylinder)
                {
                    foreach (DieselEngine engine in TvcDataModel.Current.GetElements<DieselEngine>())
                    {
                        if (engine.ListCylinder().Contains(this as Cylinder))
                            engine.PhaseAngle = ( 0 * Angle.Degree);
                    }

                }
            }
        }
    }
}
