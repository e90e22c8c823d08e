namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Collections.Generic;

    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.Core.Interface;
    using GALDALOR.NMCP.Common.MVVM;
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Unit;
    using Unit = GALDALOR.NMCP.TorsionalVibration.Model.Unit;

    using IO = System.IO;


    using EditorBrowsableAttribute = System.ComponentModel.EditorBrowsableAttribute;
    using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;

    /// <summary>
    /// The system element class.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(BaseComponent))]
    [System.Xml.Serialization.XmlInclude(typeof(Inertia))]
    [System.Xml.Serialization.XmlInclude(typeof(Stiffness))]
    public abstract partial class Element : TvcObject, IValidate
    {
        /// <summary>
        /// Null or empty means no torque curve; the two ratio lists then stay empty.
        /// </summary>
        private string _torqueCurvePath;
        /// <summary>
        /// Default 0.05 s; LargerThanZero on the property requires a positive value.
        /// </summary>
        private Time _filterTimeConstant = 0.05 * Time.Second;
        protected List<OperatingModeDependentProperties> _operatingModeDependentProperties = new List<OperatingModeDependentProperties>();
        private bool _engaged = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="Element"/> class.
        /// </summary>
        protected Element()
        {
            // Both lists are created here so the torque-curve setter can clear them without a null
            // check.
            this.TorqueCurveSpeedRatios = new List<double>();
            this.TorqueCurveTorqueRatios = new List<double>();
        }

        /// <summary>
        /// Gets or sets the path to the relative torque curve.
        /// </summary>
        [System.ComponentModel.Description("File path for relative torque curve at overload condition.")]
        [System.ComponentModel.Category("\rTimeDomainRelatedData")]
        [System.ComponentModel.Editor(typeof(RelativeTorqueCurveDialogEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(false)]
        [DisplayName("\r\r\r\rTorqueCurvePath")]
        public virtual string TorqueCurvePath
        {
            get
            {
                return _torqueCurvePath;
            }
            set
            {
                // During deserialization, and for null, only the path is stored and the file is
                // not read, so the ratio lists keep whatever was deserialized.
                if (!TvcDataModelHelper.IsSerializing && value != null)
                {
                    // Clearing first means a failed parse leaves both lists empty while the
                    // previous path is kept, so path and data no longer agree.
                    this.TorqueCurveSpeedRatios.Clear();
                    this.TorqueCurveTorqueRatios.Clear();

                    // An empty string clears the curve without touching the file system.
                    if (value == string.Empty)
                    {
                        _torqueCurvePath = value;
                        return;
                    }

                    List<double> d1, d2;
                    string errorMessage;
                    // d1 and d2 are paired by index (speed ratio, torque ratio); a path is stored
                    // only after a successful parse.
                    if (TvcDataModelHelper.ParseTorqueCapacityCurve(new IO.FileInfo(value), out d1, out d2, out errorMessage))
                    {
                        this.TorqueCurveSpeedRatios = d1;
                        this.TorqueCurveTorqueRatios = d2;
                        _torqueCurvePath = value;
                    }
                    else
                    {
                        // Throws to the caller, the property grid for example, with the parser's
                        // message; the path is not updated.
                        throw new NmcpException(errorMessage);
                    }
                }
                else
                {
                    _torqueCurvePath = value;
                }
            }
        }
  
        /// <summary>
        /// Gets or sets the <see cref="Time"/> constant used in filtering the speed by the 2nd order filter.
        /// </summary>
        [System.ComponentModel.Description("Filter time constant in the unit of [second] and is used in filtering the speed by the 2nd order filtering.")]
        [System.ComponentModel.Category("\rTimeDomainRelatedData")]
        [System.ComponentModel.TypeConverter(typeof(Unit.TvcTypeConverter))]
        [LargerThanZero]
        [Unit.TvcDisplayFormat(DisplayFormat = "F4")]
        [Browsable(true)]
        [DisplayName("FilterTimeConstant")]
        public virtual Time FilterTimeConstant
        {
            get
            {
                return _filterTimeConstant;
            }
            set
            {
                _filterTimeConstant = value;
            }
        }

        /// <summary>
        /// Gets or sets the TorqueCurveSpeedRatios.
        /// </summary>
        [Browsable(false)]
        public List<double> TorqueCurveSpeedRatios { get; set; }

        /// <summary>
        /// Gets or sets the TorqueCurveTorqueRatios.
        /// </summary>
        [Browsable(false)]
        public List<double> TorqueCurveTorqueRatios { get; set; }

        [System.ComponentModel.Description("The name of the element (Example: M1 or M2 for inertia, or S1 or S2 for stiffness)")]
        [System.ComponentModel.Category("\r\r\r\r\r\r\r\r\r\r\rBasis")]
        [Browsable(true)]
        public virtual string Name
        {
            get
            {
                return this.ScriptableName;
            }
            set
            {
                // The current name is passed so that keeping the same name is not rejected as a
                // duplicate.
                if (!TvcDataModelHelper.IsValidName(value, this.ScriptableName))
                {
                    throw new GALDALOR.NMCP.Common.Core.NmcpException(string.Format("The element contains an invalid name: \"{0}\"\r\n", value));
                }

                // The scripting variable is unbound and rebound under the new name before
                // ScriptableName changes, so scripts always see one binding per element.
                if (this.ScriptableName != value)
                {
                    TvcDataModel.Current.ScriptingService.UnbindVariable(this.ScriptableName, null, true);
                    TvcDataModel.Current.ScriptingService.BindVariable(value, this, true);
                    this.ScriptableName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Dependencies Properties.
        /// </summary>
        [Browsable(false)]
        public List<OperatingModeDependentProperties> OperatingModeDependentPropertieses
        {
            // The list is returned and replaced by reference, with no copy made.
            get
            {
                return _operatingModeDependentProperties;
            }
            set
            {
                _operatingModeDependentProperties = value;
            }
        }

        /// <summary>
        /// Gets or sets the description of the element.
        /// </summary>
        [System.ComponentModel.ReadOnly(false)]
        [System.ComponentModel.Description("Write any description here")]
        [System.ComponentModel.Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [Browsable(true)]
        [ToolTip(ShowToolTip = true)]
        public virtual string Description { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer of the element.
        /// </summary>
        [System.ComponentModel.ReadOnly(false)]
        [System.ComponentModel.Description("Manufacturer name")]
        [System.ComponentModel.Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [Browsable(true)]
        [ToolTip(ShowToolTip = true)]
        public virtual string Manufacturer { get; set; }

        /// <summary>
        /// Gets the RPM reduction ratio
        /// </summary>
        [System.ComponentModel.Description("RPM reduction ratio (the ratio between this mass and the reference mass rotational speed")]
        [System.ComponentModel.Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [System.ComponentModel.TypeConverter(typeof(Unit.TvcTypeConverter))]
        [LargerThanZero]
        [Unit.TvcDisplayFormat(DisplayFormat = "F3")]
        [System.ComponentModel.ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual double RpmRatio
        {
            // The base element always reports 1; the setter ignores values, so derived types must
            // override both accessors to carry a real ratio.
            get
            {
                return 1;
            }

            set
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Gets or sets the type designation.
        /// </summary>
        [System.ComponentModel.ReadOnly(false)]
        [System.ComponentModel.Description("Type designation")]
        [System.ComponentModel.Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [Browsable(true)]
        [ToolTip(ShowToolTip = true)]
        public virtual string TypeDesignation { get; set; }

        /// <summary>
        /// Gets or sets the view model object.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ViewObject { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the element is engaged or not
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public virtual bool Enagaged
        {
            // Not serialized; every loaded element starts engaged.
            get
            {
                return _engaged;
            }
            set
            {
                _engaged = value;
            }
        }

        /// <summary>
        /// Check if the element in the model is a not connected anywhere.
        /// </summary>
        /// <param name="model">The TVC model.</param>
        /// <returns>True if the element is an orphan</returns>
        public virtual bool IsOrphan(ITvcModel model)
        {
            // An element is orphaned when the model cannot find its Oid.
            return TvcDataModelHelper.FindElementByGuid(model, Oid) == null;
        }

        /// <summary>
        /// Validate the element's property
        /// </summary>
        public virtual void Validate()
        {
            // Do nothing
        }

        /// <summary>
        /// The Get Parameter Line.
        /// </summary>
        /// <param name="inertiaPart">
        /// The inertia Part.
        /// </param>
        /// <param name="stiffnessPart">
        /// The stiffness Part.
        /// </param>
        /// <param name="componentPart">
        /// The component Part.
        /// </param>
        public virtual void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart)
        {
            // Do Nothing
        }

        /// <summary>
        /// The Get Parameter Line.
        /// </summary>
        /// <param name="inertiaPart">
        /// The inertia Part.
        /// </param>
        /// <param name="stiffnessPart">
        /// The stiffness Part.
        /// </param>
        /// <param name="componentPart">
        /// The component Part.
        /// </param>
        /// <param name="isZeroPitch">
        /// The isZeroPitch Part.
        /// </param>
        /// <param name="loadCase">
        /// The load Case.
        /// </param>
        public virtual void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart, bool isZeroPitch, LoadCase loadCase)
        {
            // Do Nothing
        }

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        [Browsable(false)]
        public virtual string Tooltip
        {
            get
            {
                return TvcDataModelHelper.GetTooltip(this.GetType(), this);
            }
        }

        /// <summary>
        /// Gets the NMCP alias name of the element.
        /// </summary>
        /// <returns>The alias name.</returns>
        public virtual string GetAliasName()
        {
            return this.GetType().Name;
        }
    }
}
