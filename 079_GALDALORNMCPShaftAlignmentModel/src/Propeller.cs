/*
 * Holds one propeller's data for the shaft model: position, blade and hub diameters, blade count,
 * area and pitch ratios, skew, masses and mass moments of inertia. Its attributes and type
 * converters expose these to a property grid. Setters clamp or default several inputs, such as the
 * blade count, diameter caps and the diametral inertia taken from the polar one. Through DataModel
 * it reports whether any shaft condition carries condition-dependent masses. Through the current
 * model's scripting service it keeps its name bound as a script variable. It also computes
 * entrained-water mass and inertia terms from density, diameter, blade count and the two ratios.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Xml.Serialization;

    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.Core.Interface;
    using GALDALOR.NMCP.Common.Graphics;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.ShaftAlignment.Solver;

    using GALDALOR.Brix.Units;

    /// <summary>
    /// The propeller.
    /// </summary>
    [TypeConverter(typeof(PropellerTypeConverter))]
    public class Propeller : IScriptableObject
    {
        #region Fields

        private double _positionPrevious;
        private int _numberOfBlades;
        private double _bladeAreaRatio;
        private double _pitchRatio;
        private string _scriptName;

        /// <summary>
        /// Has no setter, so a new value is made on each construction and XML serialization does
        /// not carry it.
        /// </summary>
        private readonly Guid _oid = Guid.NewGuid();
        /// <summary>
        /// Diameters and position are Length objects whose Amount is written in place by the
        /// setters, so other holders of these instances see the changes.
        /// </summary>
        private Length _position = new Length();
        private readonly Length _diameterBlade = new Length();
        private readonly Length _diameterHub = new Length();
        private PropellerSkew _skewType = PropellerSkew.Generic;

        /// <summary>
        /// These per-condition lists are replaced whole by their setters rather than copied.
        /// </summary>
        private List<double> _massInWater = new List<double>();
        private List<double> _thrustMomentVertical = new List<double>();
        private List<double> _thrustMomentHorizontal = new List<double>();

        private MassMomentOfInertia _polarMassMomentOfInertia = new MassMomentOfInertia();
        private MassMomentOfInertia _diametralMassMomentOfInertia = new MassMomentOfInertia();
        private Mass _massInAir = new Mass();

        #endregion

        #region Constructors and Destructors

        public Propeller()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xPos">
        /// The x position.
        /// </param>
        /// <param name="diameterBlade">
        /// Diameter Of Blade, mm
        /// </param>
        /// <param name="diameterHub">
        /// Diameter Of Hub, mm
        /// </param>
        /// <param name="numberOfBlades">
        /// Number of blades
        /// </param>
        /// <param name="ratedPower">
        /// Rated power, kW
        /// </param>
        /// <param name="skewType">
        /// Skew type
        /// </param>
        public Propeller(double xPos, double diameterBlade, double diameterHub, int numberOfBlades, double ratedPower, PropellerSkew skewType)
        {
            // Sets the previous position equal to the new one, so no move is seen right after
            // construction.
            this._position = new Length(xPos);
            this._positionPrevious = xPos;
            this._diameterBlade = new Length(diameterBlade);
            this._diameterHub = new Length(diameterHub);
            // Writes the field directly, so the 1 to 100 clamp in NumberOfBlades does not apply
            // here.
            this._numberOfBlades = numberOfBlades;
            this._skewType = skewType;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xPos">
        /// The x position.
        /// </param>
        /// <param name="diameterBlade">
        /// Diameter Of Blade, mm
        /// </param>
        /// <param name="diameterHub">
        /// Diameter Of Hub, mm
        /// </param>
        /// <param name="numberOfBlades">
        /// Number of blades
        /// </param>
        /// <param name="ratedPower">
        /// Rated power, kW
        /// </param>
        public Propeller(double xPos, double diameterBlade, double diameterHub, int numberOfBlades, double ratedPower)
        {
            this._position = new Length(xPos);
            this._positionPrevious = xPos;
            this._diameterBlade = new Length(diameterBlade);
            this._diameterHub = new Length(diameterHub);
            this._numberOfBlades = numberOfBlades;
            // With no skew given, this constructor picks RotatoryPosNormal, while the
            // parameterless one keeps Generic.
            this._skewType = PropellerSkew.RotatoryPosNormal;
        }

        #endregion
        
        public Guid Oid
        {
            get
            {
                return this._oid;
            }
        }

        #region Public Properties

        [Description(UtilShaftAlignment.PropPositionDescr)]
        [Category(UtilShaftAlignment.CatGeneral)]
        [ReadOnly(true)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (large)")]
        public Length Position
        {
            get
            {
                return this._position;
            }

            set
            {
                // A null assignment is ignored and leaves the position unchanged.
                if (value == null)
                {
                    return;
                }

                if (this._position == value)
                {
                    return;
                }

                // Copies only the amount into the existing Length, so the object held in _position
                // is kept.
                this._position.Amount = value.Amount;
            }
        }

        [XmlIgnore]
        public double PositionPrevious
        {
            get
            {
                // A stored value that is zero, negative or NaN is treated as unset and falls back
                // to the current position; this covers the parameterless constructor, which leaves
                // it at 0.
                if (!(this._positionPrevious > 0))
                {
                    return this._position.Amount;
                }

                return this._positionPrevious;
            }

            set
            {
                if (this._positionPrevious == value)
                {
                    return;
                }

                this._positionPrevious = value;
            }
        }

        /// <summary>
        ///  Gets or sets NumberOfBlades.
        /// </summary>        
        [Description(UtilShaftAlignment.PropNumberOfBladesDescr)]
        [Category(UtilShaftAlignment.CatGeneral)]
        public int NumberOfBlades
        {
            get
            {
                return this._numberOfBlades;
            }

            set
            {
                const int MaxBlades = 100;
                const int MinBlades = 1;

                // Clamps into 1 to 100: 0 becomes 1 and 150 becomes 100. This also keeps the
                // divisor in CalculateEntrainedWarterSchwanecke non-zero when set through this
                // property.
                this._numberOfBlades = value > MaxBlades ? MaxBlades : value < MinBlades ? MinBlades : value;
            }
        }

        [Description(UtilShaftAlignment.PropMassInAir)]
        [Category(UtilShaftAlignment.CatGeneral)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Mass")]
        public Mass MassInAir
        {
            get
            {
                return this._massInAir;
            }

            set
            {
                this._massInAir = value;
            }
        }
        
        /// <summary>
        ///  Gets or sets DiameterHub.
        /// </summary>        
        [Description(UtilShaftAlignment.PropDiameterHub)]
        [Category(UtilShaftAlignment.CatVisualData)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        public Length DiameterHub
        {
            get
            {
                return this._diameterHub;
            }

            set
            {
                const int MaxDiameter = 2000;
                // Caps the amount at 2000 with no lower bound and writes into the existing Length;
                // a null value throws.
                this._diameterHub.Amount = value.Amount > MaxDiameter ? MaxDiameter : value.Amount;
            }
        }

        /// <summary>
        ///  Gets or sets DiameterBlade.
        /// </summary>        
        [Description(UtilShaftAlignment.PropDiameterBladeDescr)]
        [Category(UtilShaftAlignment.CatVisualData)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        public Length DiameterBlade
        {
            get
            {
                return this._diameterBlade;
            }

            set
            {
                const int MaxDiameter = 12000;
                // Same in-place write as DiameterHub, with the cap at 12000.
                this._diameterBlade.Amount = value.Amount > MaxDiameter ? MaxDiameter : value.Amount;
            }
        }
        
        /// <summary>
        ///  Gets or sets BladeAreaRatio.
        /// </summary>        
        [Description(UtilShaftAlignment.PropBladeAreaRatioDescr)]
        [Category(UtilShaftAlignment.CatVisualData)]
        public double BladeAreaRatio
        {
            get
            {
                return this._bladeAreaRatio;
            }

            set
            {
                // Negative ratios become 0; the same rule holds for PitchRatio.
                this._bladeAreaRatio = value < 0 ? 0 : value;
            }
        }

        /// <summary>
        ///  Gets or sets PitchRatio.
        /// </summary>        
        [Description(UtilShaftAlignment.PropPitchRatioDescr)]
        [Category(UtilShaftAlignment.CatVisualData)]
        public double PitchRatio
        {
            get
            {
                return this._pitchRatio;
            }

            set
            {
                this._pitchRatio = value < 0 ? 0 : value;
            }
        }

        /// <summary>
        ///  Gets or sets SkewType.
        /// </summary>        
        [Description(UtilShaftAlignment.PropSkewDescr)]
        [Category(UtilShaftAlignment.CatVisualData)]
        public PropellerSkew SkewType
        {
            get
            {
                return this._skewType;
            }

            set
            {
                this._skewType = value;
            }
        }
        
        public double MassEntrainedWater { get; set; }
        
        [Description(UtilShaftAlignment.PropPolarMassMomentOfInertiaDescr)]
        [Category(UtilShaftAlignment.CatWhirling)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Mass moment of inertia")]
        public MassMomentOfInertia PolarMassMomentOfInertia
        {
            get
            {
                return this._polarMassMomentOfInertia;
            }

            set
            {
                // Keeps the passed instance itself, not a copy of its amount.
                this._polarMassMomentOfInertia = value;
                // PropTypeConvertor uses properties in reverse order
                if (ObjectXMLSerializerHelper.IsSerializing == false && this._diametralMassMomentOfInertia.Amount <= 0)
                {
                    this._diametralMassMomentOfInertia.Amount = 0.5*this._polarMassMomentOfInertia.Amount;                    
                }
            }
        }

        public double PolarMassEntrainedWater { get; set; }

        /// <summary>
        /// Default value Jd=0.5*Jp 
        ///  Gets or sets DiametralMassMomentOfInertia.
        /// </summary>        
        [Description(UtilShaftAlignment.PropDiametralMassMomentOfInertiaDescr)]
        [Category(UtilShaftAlignment.CatWhirling)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Mass moment of inertia")]
        public MassMomentOfInertia DiametralMassMomentOfInertia
        {
            get
            {
                return this._diametralMassMomentOfInertia;
            }

            set
            {
                this._diametralMassMomentOfInertia = value;
                // PropTypeConvertor uses properties in reverse order
                if (ObjectXMLSerializerHelper.IsSerializing == false && this._diametralMassMomentOfInertia.Amount < 0)
                {
                    this._diametralMassMomentOfInertia.Amount = 0.5 * this._polarMassMomentOfInertia.Amount;                    
                }
            }
        }

        [Description(UtilShaftAlignment.PropertyMassesDescr)]
        [Category(UtilShaftAlignment.CatConditionDependent)]
        [Editor(typeof(PropellerMassesEditor), typeof(UITypeEditor))]
        public string Masses
        {
            get
            {
                // Starts from the first state text and returns the second as soon as one condition
                // differs. DataModel must be set before this is read.
                string ret = SaUtilities.ConditionDependentState[0];

                Shaft shaft = this.DataModel.GetPropellerShaft();

                if (shaft == null || shaft.ConditionalInput == null)
                {
                    // No shaft found
                    return ret;
                }
                
                foreach (ConditionDependentPropertiesShaft dependentCondition in shaft.ConditionalInput)
                {
                    // A condition counts as dependent when its in-water mass is non-zero and
                    // differs from MassInAir, or when any of its four entrained-water terms is
                    // non-zero.
                    if ((dependentCondition.MassInWater != this.MassInAir && !DoubleHelper.AreEqual(dependentCondition.MassInWater.Amount, 0)) || !DoubleHelper.AreEqual(dependentCondition.EntrainedWaterMassAxial.Amount, 0) || !DoubleHelper.AreEqual(dependentCondition.EntrainedWaterMass.Amount, 0) || !DoubleHelper.AreEqual(dependentCondition.EntrainedDiametralMassMoment.Amount, 0) || !DoubleHelper.AreEqual(dependentCondition.EntrainedPolarMassMoment.Amount, 0))
                    {
                        ret = SaUtilities.ConditionDependentState[1];
                        return ret;
                    }
                }

                return ret;
            }
        }
        
        public double DiametralMassEntrainedWater { get; set; }
        
        /// <summary>
        /// Get or set MassInWater.
        /// </summary>
        public List<double> MassInWater
        {
            get
            {
                return this._massInWater;
            }

            set
            {
                this._massInWater = value;
            }
        }
        
        /// <summary>
        /// Get or set ThrustMomentVertical.
        /// </summary>
        public List<double> ThrustMomentVertical
        {
            get
            {
                return this._thrustMomentVertical;
            }

            set
            {
                this._thrustMomentVertical = value;
            }
        }

        /// <summary>
        /// Get or set ThrustMomentHorizontal.
        /// </summary>
        public List<double> ThrustMomentHorizontal
        {
            get
            {
                return this._thrustMomentHorizontal;
            }

            set
            {
                this._thrustMomentHorizontal = value;
            }
        }

        [XmlIgnore]
        public DataModel DataModel { get; set; }

        #endregion

        #region Implementation of IScriptableObject

        public string ScriptableName
        {
            get
            {
                if (string.IsNullOrEmpty(this._scriptName))
                {
                    // With no script name set, this gives the type name followed by "1", that is
                    // "Propeller1", for every unnamed instance.
                    return this.GetType().Name + 1;
                }

                return this._scriptName;
            }

            set
            {
                this._scriptName = value;
            }
        }
        
        [Description(UtilShaftAlignment.PropName)]
        [Category(UtilShaftAlignment.CatBasic)]        
        public string Name
        {
            get
            {
                return this.ScriptableName;
            }

            set
            {
                // Rejects an invalid name with an NmcpException before anything is changed.
                if (!SaUtilities.IsValidName(value, this.ScriptableName))
                {
                    throw new NmcpException(string.Format("The element contains an invalid name: \"{0}\"\r\n", value));
                }

                if (this.ScriptableName != value)
                {                       
                    // The old name is unbound before ScriptableName is overwritten, since the
                    // unbind call reads the current name. This uses the static DataModel.Current,
                    // not this object's DataModel property.
                    DataModel.Current.ScriptingService.UnbindVariable(this.ScriptableName, null, true);
                    DataModel.Current.ScriptingService.BindVariable(value, this, true);

                    this.ScriptableName = value;
                }
            }
        }

        #endregion
        /// <summary>
        /// Returns four entrained-water terms through out parameters and stores none of them on the
        /// propeller. dscd3 is density in kg/m³ times the cube of the blade diameter in metres,
        /// divided by the blade count; dscd5 uses the fifth power of the diameter's Amount instead.
        /// </summary>
        public void CalculateEntrainedWarterSchwanecke(MassDensity waterDensity, out double entrainedWaterMass,
                                                       out double entrainedWaterMassAxial,
                                                       out double entrainedPolarMassMoment,
                                                       out double entrainedDiametralMassMoment)
        {
            double dscd3 = waterDensity.ConvertTo(MassDensity.KilogramPerMeterCubed) * Math.Pow(this.DiameterBlade.ConvertTo(Length.Meter), 3) / NumberOfBlades;
            double dscd5 = waterDensity.ConvertTo(MassDensity.KilogramPerMeterCubed) * Math.Pow(this.DiameterBlade.Amount, 5) / NumberOfBlades;

            // Worked case: density 1025, diameter 1 m, 4 blades gives dscd3 = 256.25. With pitch
            // ratio 1 and area ratio 0.5, the mass is 0.6363 × 256.25 × 1 × 0.25 / π ≈ 13.0. An
            // area ratio of 0 makes all four results zero.
            entrainedWaterMass = 0.6363 * dscd3 * Math.Pow(this.PitchRatio, 2) * Math.Pow(this.BladeAreaRatio, 2) / Math.PI;
            // The axial mass and the diametral moment depend only on the blade area ratio, not on
            // the pitch ratio.
            entrainedWaterMassAxial = 0.88341585418944979485059239676202 * dscd3 * Math.Pow(this.BladeAreaRatio, 2);

            entrainedPolarMassMoment = 0.0703 * dscd5 * Math.Pow(this.PitchRatio, 2) * Math.Pow(this.BladeAreaRatio, 2) / Math.PI;
            entrainedDiametralMassMoment = 0.0386415896391544563146918685955915 * dscd5 * Math.Pow(this.BladeAreaRatio, 2);
        }
    }
}
