using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using GALDALOR.NMCP.Common.Unit;
using MathNet.Numerics.LinearAlgebra;
using GALDALOR.Brix.Units;
using Time = GALDALOR.Brix.Units.Time;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
#pragma warning disable 0612
    /// <summary>
    /// Define inertia, including general mass data, dynamic magnifier, displacements analysis and RPM reduction ratio.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(GasTurbine))]
    [XmlInclude(typeof(Generator))]
    [XmlInclude(typeof(Propeller))]
    [XmlInclude(typeof(ElectricMotor))]
    [XmlInclude(typeof(SteamTurbine))]
    [XmlInclude(typeof(Cylinder))]
    [XmlInclude(typeof(Gear))]
    [XmlInclude(typeof(CentrifugalPump))]
    [XmlInclude(typeof(PumpCylinder))]
    [TypeConverter(typeof(InertiaTypeConverter))]
    public class Inertia : Element
    {
        /// <summary>
        /// backup field of dynamic magnifier value
        /// </summary>
        protected double _dynamicMagnifier;

        /// <summary>
        /// backup field of dynamic magnifier percent
        /// </summary>
        protected double _dynamicMagnifierPercent;
        /// <summary>
        /// At most one inertia in the current model should have this flag set. The
        /// IsSpeedSignalRefMass setter enforces that rule.
        /// </summary>
        private bool _isSpeedSignalRefMass;

        /// <summary>
        /// backup field of absDamping value;
        /// </summary>
        protected TvcDamping _absDamping = new TvcDamping();

        /// <summary>
        /// backup field of moment of inertia;
        /// </summary>
        private MassMomentOfInertia _momentOfInertia = new MassMomentOfInertia();

        /// <summary>
        /// backup field of RpmRatio.
        /// For some cases the user may need to modify the RpmRatio instead of changing the reduction ratio in the relative gear,
        /// so the selected RpmRatio is stored here and used when no reference mass or powered element determines it.
        /// </summary>
        private double _rpmRatio = 1.0;

        /// <summary>
        /// Initializes a new instance of the <see cref="Inertia"/> class.
        /// </summary>
        public Inertia()
        {
            MaxVibratoryDisplacement = new AngularDisplacement();
            MaxVibratoryVelocity = new AngularVelocity();
            MaxVibratoryAcceleration = new AngularAcceleration();
        }


        #region General data
        /// <summary>
        /// Gets or sets the abs damping.
        /// </summary>
        /// <value>The abs damping.</value>
        [Description("Mass damping (absolute value)")]
        [CategoryAttribute("\r\r\rGeneral mass data")]
        [TypeConverterAttribute(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(Scope = "AbsDamping&DynamicMagnifier")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public virtual TvcDamping AbsDamping
        {
            get { return _absDamping; }
            set
            {
                // Setting a different damping object clears both magnifier forms, so only one way
                // of giving damping is active at a time. The solver line writes both, and the one
                // not in use is zero.
                if (_absDamping != value)
                {
                    _dynamicMagnifier = 0;
                    _dynamicMagnifierPercent = 0;
                    _absDamping = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the dynamic magnifier.
        /// </summary>
        /// <value>The dynamic magnifier.</value>
        [Description("Mass damping (dynamic magnifier)")]
        [CategoryAttribute("\r\r\rGeneral mass data")]
        [ReadOnly(false)]
        [TypeConverterAttribute(typeof(InertiaDynamicMagnifierConverter))]
        [TvcDisplayFormat(Scope = "AbsDamping&DynamicMagnifier", DisplayFormat = "F2")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public virtual double DynamicMagnifier
        {
            get { return _dynamicMagnifier; }
            set
            {
                // While loading, the stored value is taken as is. Otherwise the stored damping and
                // percent would be reset or worked out again, in the order the properties happen
                // to be read.
                if (TvcDataModelHelper.IsSerializing)
                {
                    _dynamicMagnifier = value;
                }
                else
                {
                    // Entering a magnifier replaces absolute damping with a new empty one, so the
                    // two kinds of damping are exclusive.
                    _absDamping = new TvcDamping();
                    _dynamicMagnifier = value;
                    if (_dynamicMagnifier == 0)
                    {
                        _dynamicMagnifierPercent = 0;
                    }
                    else
                    {
                        // The percent is the damping ratio 1/(2·M). For example, M = 9.0 gives
                        // 0.0556, matching the 5.5% example. Zero stays zero to avoid dividing by
                        // zero.
                        _dynamicMagnifierPercent = 1 / (2 * _dynamicMagnifier);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the dynamic magnifier percent.
        /// NOTE: Field name must be verbatim identifier of "DynamicMagnifierPercent"!
        /// </summary>
        /// <value>The dynamic magnifier percent.</value>
        [DisplayName("DynamicMagnifierPercent")]
        [Description("Absolute torsional damping as percent of critical damping. A value of 5.5% will correspond to a dynamic magnifier of 9.0 (Example: 5.5% = 0.055)")]
        [CategoryAttribute("\r\r\rGeneral mass data")]
        [TypeConverterAttribute(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F4")]
        [ReadOnly(false)]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public virtual double DynamicMagnifierPercent
        {
            get { return _dynamicMagnifierPercent; }
            set
            {
                if (TvcDataModelHelper.IsSerializing)
                {
                    _dynamicMagnifierPercent = value;
                }
                else
                {
                    _absDamping = new TvcDamping();
                    _dynamicMagnifierPercent = value;
                    if (_dynamicMagnifierPercent == 0)
                    {
                        _dynamicMagnifier = 0;
                    }
                    else
                    {
                        // This is the inverse of the magnifier setter: 0.055 gives 1/(0.11) =
                        // 9.09. Zero maps to zero instead of infinity.
                        _dynamicMagnifier = 1 / (2 * _dynamicMagnifierPercent);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the moment of inertia.
        /// </summary>
        /// <value>The moment of inertia.</value>
        [Description("Mass moment of inertia")]
        [CategoryAttribute("\r\r\rGeneral mass data")]
        [TypeConverterAttribute(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F5")]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public virtual MassMomentOfInertia MomentOfInertia
        {
            get { return _momentOfInertia; }
            set { _momentOfInertia = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is speed signal ref mass].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is speed signal ref mass]; otherwise, <c>false</c>.
        /// </value>
        [Description("Set as \'true\' if it is the reference mass to pick up the speed signal")]
        [Category("\rTimeDomainRelatedData")]
        [TypeConverter(typeof(IsReferenceMassTypeConverter))]
        [Browsable(true)]
        [DisplayName("\rIsSpeedSignalRefMass")]
        [TvcDisplayFormat(Scope = "IsSpeedSignalRefMass")]
        [ToolTip(ShowToolTip = true)]
        public virtual bool IsSpeedSignalRefMass
        {
            get { return _isSpeedSignalRefMass; }

            set
            {
                if (TvcDataModelHelper.IsSerializing)
                {
                    _isSpeedSignalRefMass = value;
                }
                else
                {
                    // Clearing the flag touches only this mass. No other mass is promoted in its
                    // place, so the model can end up with no reference mass.
                    if (false == value)
                    {
                        _isSpeedSignalRefMass = false;
                    }
                    else
                    {
                        _isSpeedSignalRefMass = true;
                        // Each other mass is cleared through its property setter, which takes the
                        // false branch, so this does not recurse further. TvcDataModel.Current
                        // must be set at this point, or this line throws.
                        foreach (Inertia massItem in TvcDataModel.Current.GetElements<Inertia>())
                        {
                            if (massItem != this)
                            {
                                massItem.IsSpeedSignalRefMass = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the X.
        /// </summary>
        /// <value>The X.</value>
        [Browsable(false)]
        [Description("X position")]
        [Category("\r\r\rGeneral")]
        public int X { get; set; }

        /// <summary>
        /// Gets or sets the Y.
        /// </summary>
        /// <value>The Y.</value>
        [Browsable(false)]
        [Description("Y position")]
        [Category("\r\r\rGeneral")]
        public int Y { get; set; }

        [Browsable(true)]
        [Description("Location")]
        [Category("\r\r\r\r\r\r\r\r\r\r\rBasis")]
        public string Location
        {
            // Read-only text for the grid, built from the hidden X and Y coordinates.
            get { return $"{this.X}; {this.Y}"; }
        }
        #endregion

        #region Acceptance criteria
        /// <summary>
        /// Gets or sets the max vibratory displacement.
        /// </summary>
        /// <value>The max vibratory displacement.</value>
        [Description("Max vibratory displacement")]
        [Category("Acceptance criteria")]
        [TypeConverterAttribute(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [DisplayName("\r\rMaxVibratoryDisplacement")]
        [ReadOnly(false)]
        [Browsable(true)]
        public AngularDisplacement MaxVibratoryDisplacement
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the max vibratory velocity.
        /// </summary>
        /// <value>The max vibratory velocity.</value>
        [Description("Max vibratory velocity")]

        [Category("Acceptance criteria")]
        [TypeConverterAttribute(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [DisplayName("\rMaxVibratoryVelocity")]
        [ReadOnly(false)]
        [Browsable(true)]
        public AngularVelocity MaxVibratoryVelocity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the max vibratory acceleration.
        /// </summary>
        /// <value>The max vibratory acceleration.</value>
        [Description("Max vibratory acceleration")]
        [Category("Acceptance criteria")]
        [TypeConverterAttribute(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [DisplayName("MaxVibratoryAcceleration")]
        [ReadOnly(false)]
        [Browsable(true)]
        public AngularAcceleration MaxVibratoryAcceleration
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Gets the parameter line.
        /// </summary>
        /// <param name="inertiaPart">The inertia PART.</param>
        /// <param name="stiffnessPart">The stiffness PART.</param>
        /// <param name="componentPart">The component PART.</param>
        public override void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart)
        {
            // The INERTIA line holds the index, RPM ratio, inertia in kg·m², absolute damping in
            // N·s·m/rad and the magnifier. Each field is F3 or F5 in the US culture and followed
            // by three spaces.
            inertiaPart.Append("INERTIA".PadRight(20));
            inertiaPart.Append(Index.ToString().PadRight(Index.ToString().Length + 3));
            // RpmRatio is the computed value, so it can come from the reference mass or a powered
            // element rather than from this mass's stored value.
            inertiaPart.Append(RpmRatio.ToString("F3", Utility.UsCulture).PadRight(RpmRatio.ToString("F3", Utility.UsCulture).Length + 3));
            inertiaPart.Append(MomentOfInertia.ConvertTo(MassMomentOfInertia.KilogramMeterSquared).ToString("F5", Utility.UsCulture).PadRight(MomentOfInertia.ConvertTo(MassMomentOfInertia.KilogramMeterSquared).ToString("F5", Utility.UsCulture).Length + 3));
            inertiaPart.Append(AbsDamping.ConvertTo(TvcDamping.N_s_m_per_rad).ToString("F3", Utility.UsCulture).PadRight(AbsDamping.ConvertTo(TvcDamping.N_s_m_per_rad).ToString("F3", Utility.UsCulture).Length + 3));
            inertiaPart.Append(DynamicMagnifier.ToString("F3", Utility.UsCulture).PadRight(DynamicMagnifier.ToString("F3", Utility.UsCulture).Length + 3));
            inertiaPart.AppendLine();
        }

        /// <summary>
        /// Gets the name of the alias.
        /// </summary>
        /// <returns>Name</returns>
        public override string GetAliasName()
        {
            // Only plain lumped masses get this alias. Subclasses keep the base name even if they
            // do not override it.
            if (GetType() == typeof(Inertia))
            {
                return "Lump mass";
            }
            else
            {
                return base.GetAliasName();
            }
        }

        #region General data

        /// <summary>
        /// Gets or sets the RPM ratio.
        /// </summary>
        /// <value>The RPM ratio.</value>
        [Description("RPM reduction ratio (the ratio between this mass and the reference mass rotational speed)")]
        [Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [TypeConverter(typeof(RpmRatioTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [ReadOnly(false)]
        [ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public override double RpmRatio
        {
            get
            {
                // if there is a reference mass, return its rpm ratio.
                IList<Inertia> otherMasses = TvcDataModelHelper.GetAllInertiasInSameBranch(TvcDataModel.Current, this);

                // Order of precedence: the reference mass in the same branch comes first, then a
                // powered element in the branch, and only then the value stored here. A stored
                // value is therefore ignored while either of the others exists.
                PoweredInertia refMass = TvcDataModel.Current != null ? TvcDataModel.Current.GetReferenceMass() : null;
                if (refMass != null && otherMasses.Contains(refMass))
                {
                    return refMass.RpmRatio;
                }

                // if there is an element don't need gear box, return its rpm ratio.
                IPowered freeEnd = TvcDataModelHelper.FindPoweredElement(TvcDataModel.Current, otherMasses);
                // Returning the powered element's ratio matches RpmRatioTypeConverter, which makes
                // the field read-only in that same case.
                if (freeEnd != null)
                {
                    return freeEnd.RpmRatio;
                }

                return _rpmRatio;
            }

            set
            {
                // While loading, only this mass's field is set, because branch lookups need a
                // fully built model.
                if (TvcDataModelHelper.IsSerializing)
                {
                    _rpmRatio = value;
                }
                else
                {
                    IList<Inertia> otherMasses = TvcDataModelHelper.GetAllInertiasInSameBranch(TvcDataModel.Current, this);
                    foreach (Inertia element in otherMasses)
                    {
                        // use _rpmRatio instead of property.
                        element._rpmRatio = value;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// the index corresponding to its related node
        /// </summary>
        [Browsable(false)]
        public int Node { get; set; }

        #region Converter
        /// <summary>
        /// InertiaDynamicMagnifierConverter , implemente CanConvertFrom
        /// </summary>
        private class InertiaDynamicMagnifierConverter : TvcTypeConverter
        {
            /// <summary>
            /// we can customize converter form a specific type or not
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="sourceType">Type of the source.</param>
            /// <returns>
            /// Or not
            /// </returns>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                if (context.Instance is object[])
                {
                    // For a multi-selection, the magnifier can be edited only when every selected
                    // damper stiffness is of the Rubber type. Selections with no dampers count as
                    // editable.
                    return (context.Instance as object[]).OfType<DamperStiffness>().Select(obj => obj).All(damperStiffness => damperStiffness.Type == DamperStiffnessType.Rubber);
                }
                return true;
            }
        }

        /// <summary>
        /// Inertia  RpmRatio converter define
        /// Used to report the property is in browsable or read only attribut if there is no correct
        /// </summary>
        private sealed class RpmRatioTypeConverter : TvcTypeConverter
        {
            /// <summary>
            /// Inertia  RpmRatio converter define
            /// can convert from a specific type or not
            /// </summary>
            /// <param name="context"></param>
            /// <param name="sourceType"></param>
            /// <returns></returns>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                Inertia inertia = context.Instance as Inertia;
                if (inertia != null)
                {
                    IList<Inertia> otherMasses = TvcDataModelHelper.GetAllInertiasInSameBranch(TvcDataModel.Current, inertia);
                    IPowered freeEnd = TvcDataModelHelper.FindPoweredElement(TvcDataModel.Current, otherMasses);
                    if (freeEnd != null)
                    {
                        // When a powered element in the branch sets the ratio, the grid field is
                        // read-only, because edits would be hidden by the getter.
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// IsReferenceMassTypeConverter converter define
        /// Used to report whether there is already a rreference mass.
        /// </summary>
        private sealed class IsReferenceMassTypeConverter : BooleanConverter
        {
            /// <summary>
            /// IsReferenceMassTypeConverter converter define
            /// can convert from a specific type or not
            /// </summary>
            /// <param name="context"></param>
            /// <param name="sourceType"></param>
            /// <returns></returns>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                Inertia inertia = context.Instance as Inertia;
                if (inertia == null)
                {
                    return false;
                }

                // Check for already set speed signal reference mass
                return !inertia._isSpeedSignalRefMass;
            }

            /// <summary>
            /// Gets a value indicating whether the data type has predefined values.
            /// </summary>
            /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
            /// <returns>
            /// true if the data type has predefined values, meaning <see cref="M:System.ComponentModel.TypeConverter.GetStandardValues"/> returned a valid collection; otherwise, false.
            /// </returns>
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                if (context != null)
                {
                    Inertia inertia = context.Instance as Inertia;
                    if (inertia == null)
                    {
                        return false;
                    }

                    // Check for already set speed signal reference mass
                    return !inertia._isSpeedSignalRefMass;
                }
                return false;
            }
        }
        #endregion
    }
}
