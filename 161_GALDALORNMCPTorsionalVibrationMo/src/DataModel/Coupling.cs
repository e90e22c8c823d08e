/*
 * Models a torsional coupling as a Stiffness element whose effective stiffness depends on its
 * Type: either a single nominal stiffness or a torque-dependent table at 0, 25, 50, 75 and 100 %
 * of NominalCouplingTorque. TorsionalStiffness reads McrStiffness, which interpolates that table
 * at the ratio of MCRTorque to NominalCouplingTorque; MCRTorque is computed on demand from
 * TvcDataModel.Current, using transferred power and the speed of the reference mass. Property
 * setters keep the nominal, static and 100 % stiffness fields linked, but only while
 * TvcDataModelHelper.IsSerializing is false, so loading stores values as read. Three type
 * converters make stiffness properties editable only for matching coupling types, for single and
 * multi-selections.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    [Serializable]
    public partial class Coupling : Stiffness
    {
        #region member variables

	    /// <summary>
	    /// Tolerance in N·m used only to treat NominalCouplingTorque as zero in McrStiffness, where
	    /// it would otherwise be the divisor of the torque ratio.
	    /// </summary>
	    private const double EPSILON = 1E-9;

        private string _acceptanceCriteriaMethodDissipatedHeat;
		
        private string _type;

        private RotationalStiffness _nominalStiffness;

        private RotationalStiffness _stiffnessAt0Torque;

        private RotationalStiffness _stiffnessAt25Torque;

        private RotationalStiffness _stiffnessAt50Torque;

        private RotationalStiffness _stiffnessAt75Torque;

        private RotationalStiffness _stiffnessAt100Torque;

        private RotationalStiffness _staticStiffness = new RotationalStiffness();

        private AngularVelocity _characteristicFrequency = new AngularVelocity();

        /// <summary>
        /// Default oil viscosity of 40 mm²/s, applied by the field initializer for both
        /// constructors.
        /// </summary>
        private Viscosity _oilViscosity = 40* Viscosity.MillimeterSquaredPerSecond;

        /// <summary>
        /// The string selectors start at the first entry of their Utility lists, so a new coupling
        /// always holds a value that the matching converter's ValidateValue accepts.
        /// </summary>
        private string _dampingType = Utility.CouplingDampingType[0];
        
        private string _oilSupplyType = Utility.CouplingOilSupplyType[0];

        private string _designType = Utility.CouplingDesignType[0];
        
        /// <summary>
        /// Last computed MCR torque; MCRTorque overwrites it on every read outside serialization
        /// and returns it unchanged while serializing.
        /// </summary>
        private MomentOfForce _mcrTorque = new MomentOfForce(0);

        #endregion

        #region constructors

        /// <summary>
        /// Runs the base Stiffness constructor with the two inertias first, then Initialize sets
        /// the coupling-specific defaults.
        /// </summary>
        public Coupling(Inertia org, Inertia dst)
            : base(org, dst)
        {
            Initialize();
        }

        /// <summary>
        /// Parameterless constructor used for deserialization and default creation; it shares
        /// Initialize so both paths start from the same state.
        /// </summary>
        public Coupling()
        {
            Initialize();
        }

        /// <summary>
        /// Sets Type directly through the field, bypassing the Type setter and its side effects on
        /// the stiffness table and DynamicMagnifier.
        /// </summary>
        private void Initialize()
        {
            _type = Utility.CouplingType[0];
            RelDamping = new TvcDamping();
            _nominalStiffness = new RotationalStiffness();

            // Each table point gets its own new instance, so no two stiffness fields share an
            // object at construction.
            _stiffnessAt0Torque = new RotationalStiffness();
            _stiffnessAt25Torque = new RotationalStiffness();
            _stiffnessAt50Torque = new RotationalStiffness();
            _stiffnessAt75Torque = new RotationalStiffness();
            _stiffnessAt100Torque = new RotationalStiffness();
            // A zero nominal torque makes McrStiffness return the nominal stiffness instead of
            // dividing by it.
            NominalCouplingTorque = new MomentOfForce(0);
            
            DiamInner = new Length(0);
            DiamOuter = new Length(0);
        }

        #endregion

        #region public properties

        [ReadOnly(false), 
        TypeConverter(typeof(AcceptanceCriteriaMethodConverter))]
        [Description("Acceptance criteria method for selected stiffness element")]
        [DisplayName("\r\r\r\r\r\r\rAcceptanceCriteriaDissipatedHeat")]
        [Category("Acceptance criteria")]
        [ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public string AcceptanceCriteriaMethodDissipatedHeat
        {
            // Not set in Initialize, so it stays null until a value is assigned.
            get { return _acceptanceCriteriaMethodDissipatedHeat; }
            set
            {
                // Only values accepted by the converter's list are stored; anything else throws
                // and leaves the previous value in place.
                if (AcceptanceCriteriaMethodConverter.ValidateValue(value))
                {
                    _acceptanceCriteriaMethodDissipatedHeat = value;
                }
                else
                {
                    throw new NmcpException("Not valid acceptance criteria method value");
                }
            }
        }

        /// <summary>
        /// Overrides only to attach the property-grid attributes; reads and writes pass straight
        /// through to the base implementation.
        /// </summary>
        [ReadOnly(false),
        TypeConverter(typeof(AcceptanceCriteriaMethodConverter))]
        [Description("Acceptance criteria method for selected stiffness element")]
        [DisplayName("\r\r\r\r\r\r\r\r\rAcceptanceCriteriaMethodVibratoryStress")]
        [Category("Acceptance criteria")]
        [ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public override string AcceptanceCriteriaMethod
        {
            get { return base.AcceptanceCriteriaMethod; }
            set
            {
                base.AcceptanceCriteriaMethod = value;
            }
        }

        [Browsable(true)]
        public override MomentOfForce MaxTransientElasticTorque { get; set; }

        [Browsable(false)]
        public override string tMR { get; set; }

        [ReadOnly(false),
         DisplayName("Type"),
         Description("Linear, progressive or Geislinger coupling"),
         Category("\r\r\rGeneral Coupling data"),
         TypeConverter(typeof(CouplingTypeConverter)),
         ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public string Type
        {
            get { return _type; }
            set
            {
                // Validation happens before any side effect, so an invalid value throws without
                // touching the stiffness table or DynamicMagnifier.
                if (CouplingTypeConverter.ValidateValue(value))
                {
                    // Cross-field updates are skipped during serialization so that loading a file
                    // restores each stored field as saved, whatever order the properties arrive
                    // in.
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        // Moving from CouplingType[0] to CouplingType[1] seeds the 100 % table
                        // point from the nominal stiffness, which was the only stiffness editable
                        // before.
                        if (_type == Utility.CouplingType[0] && value==Utility.CouplingType[1])
                        {
                            _stiffnessAt100Torque = _nominalStiffness;
                        }
                        // Uses the previous type held in _type, so this runs whenever the coupling
                        // leaves (or is reassigned from) CouplingType[2] while DampingType is the
                        // first entry.
                        if (_type == Utility.CouplingType[2] && DampingType == Utility.CouplingDampingType[0])
                        {
                            DynamicMagnifier = 0;
                        }
                    }
                    _type = value;
                }
                else
                {
                    throw new NmcpException("Not valid coupling type value");
                }
            }
        }
        
        [Browsable(false)]
        public override double TorsionalFlexibility {get; set;}

        [Browsable(false)]
        public override Length DiamInner {get; set;}

        [Browsable(false)]
        public override Length DiamOuter {get; set;}

        /// <summary>
        /// Solvers reading the base stiffness get the torque-dependent McrStiffness; excluded from
        /// XML because it is derived and has no setter.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override RotationalStiffness TorsionalStiffness{
            get { return this.McrStiffness; }
        }

        [Browsable(false)]
        public override TvcDamping RelDamping {get; set;}

        [Browsable(false)]
        public override string Manufacturer {get; set;}

        [Browsable(false)]
        public override string TypeDesignation {get; set;}

        [Browsable(true)]
        public override string Description {get; set;}

        [ReadOnly(true),
        DisplayName("MCRStiffness"),
        Description("Torsional stiffness at MCR torque"),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "E3"),
        TypeConverter(typeof(TvcTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true),
        XmlIgnore]
        [Browsable(true)]
        public RotationalStiffness McrStiffness
        {
            get
            {

                // Zero stiffness is the result when the model is missing or MCRTorque is NaN.
                RotationalStiffness stiffness = new RotationalStiffness(0);
			
				// CouplingType[0] is checked first, so it returns the nominal stiffness even
				// without a current model and never evaluates MCRTorque.
				if(this.Type == Utility.CouplingType[0])// Linear Elastic
				{
					stiffness = this._nominalStiffness;
				}
                else if(TvcDataModel.Current == null)
                {
                    // MCRTorque dereferences TvcDataModel.Current without a null check, so this
                    // branch must stay ahead of any MCRTorque read.
                    return stiffness ;
                }
                else if (Math.Abs(this.NominalCouplingTorque.ConvertTo(MomentOfForce.NewtonMeter) - 0) < EPSILON)
                {
                    // With no nominal torque the ratio cannot be formed, so the nominal stiffness
                    // is used as is.
                    stiffness = this._nominalStiffness;
                }
				else if(!Double.IsNaN(this.MCRTorque.Amount))
				{
					// Reading MCRTorque here recomputes it against the current model on every
					// access of McrStiffness or TorsionalStiffness.
					double value = this.MCRTorque.ConvertTo(MomentOfForce.NewtonMeter) / this.NominalCouplingTorque.ConvertTo(MomentOfForce.NewtonMeter);
					
					// Piecewise-linear interpolation over four 25 % bands. Example: nominal torque
					// 100 kN·m and MCR torque 60 kN·m give a ratio of 0.6, which falls in the
					// (0.5, 0.75] band: (0.6 − 0.5) / 0.25 = 0.4, so stiffness = S50 + 0.4·(S75 −
					// S50).
					if(value>=0 && value <=0.25)
					{
						stiffness = (value / 0.25) * (this.StiffnessAt25Torque - this.StiffnessAt0Torque) + this.StiffnessAt0Torque; 
					}
					else if(value>0.25 && value <= 0.5)
					{
						stiffness = ((value-0.25) / 0.25) * (this.StiffnessAt50Torque - this.StiffnessAt25Torque) + this.StiffnessAt25Torque; 
					}
					else if(value>0.5 && value <= 0.75)
					{
						stiffness = ((value-0.5) / 0.25) * (this.StiffnessAt75Torque - this.StiffnessAt50Torque) + this.StiffnessAt50Torque; 
					}
					else
					{
						// Catches every ratio above 0.75 and also negative ratios, since those
						// fail each earlier band test. Outside [0.75, 1] the last segment is
						// extrapolated. For example, a ratio of 1.2 gives (1.2 − 0.75) / 0.25 =
						// 1.8, so stiffness = S75 + 1.8·(S100 − S75).
						stiffness = ((value-0.75) / 0.25) * (this.StiffnessAt100Torque - this.StiffnessAt75Torque) + this.StiffnessAt75Torque; 
					
					}
				}
				return stiffness;
		
			}
		}
		
        [ReadOnly(false),
        DisplayName("NominalStiffness"),
        Description("Nominal torsional stiffness. For progressive coupling it is equal to stiffness at 100% of nominal torque."),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "E3"),
        TypeConverter(typeof(NominalStiffnessTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public RotationalStiffness NominalStiffness
        {
            get
            {
                return _nominalStiffness;
            }
            set
            {
                // Stored first, so the CouplingType[1] mirror below copies the new value.
                _nominalStiffness = value;
                if (!TvcDataModelHelper.IsSerializing)
                {
                    // For CouplingType[1] the nominal stiffness and the 100 % point are kept
                    // equal; the StiffnessAt100Torque setter performs the reverse copy.
                    if (Type == Utility.CouplingType[1])
                    {
                        _stiffnessAt100Torque = _nominalStiffness;
                    }
                }
            }
        }
        
        [DisplayName("StaticStiffness"),
        Description("Stiffness value at a static nominal torque, for a Geislinger Coupling the static stiffness is practically constant (normally found in the coupling technical data)."),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "E3"),
        TypeConverter(typeof(GeislingerCouplingTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public RotationalStiffness StaticStiffness
        {
            get
            {
                return _staticStiffness;
            }
            set
            {
				_staticStiffness = value;
				if(!TvcDataModelHelper.IsSerializing)
				{
				    // For CouplingType[2] the static stiffness also becomes the nominal stiffness.
				    // Outside serialization, entering static stiffness for such a coupling
				    // overwrites whatever nominal value was held.
				    if (Type == Utility.CouplingType[2])
				    {
				        _nominalStiffness = _staticStiffness;
				    }
				}
            }
        }
        
        [DisplayName("CharacteristicFrequency"),
        Description("Characteristic frequency of coupling at oil viscosity of 40 mm^2/s (normally found in the coupling technical data)."),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "F2"),
        TypeConverter(typeof(GeislingerCouplingTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public AngularVelocity CharacteristicFrequency
        {
            get
            {
                return _characteristicFrequency;
            }
            set
            {
                _characteristicFrequency = value;
            }
        }

        [DisplayName("OilViscosity"),
        Description("Oil viscosity in unit of mm^2/s. (give default value of 40)."),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "F2"),
        TypeConverter(typeof(GeislingerCouplingTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public Viscosity OilViscosity
        {
            get
            {
                return _oilViscosity;
            }
            set
            {
                _oilViscosity = value;
            }
        }

        [DisplayName("DampingType"),
        Description("The method to calculate the coupling damping. Geislinger damping will use the undimensioned damping factor to calculate the damping, while General damping will use dynamic magnifier to calculate."),
        Category("\r\r\rGeneral Coupling data"),
        TypeConverter(typeof(CouplingDampingTypeConverter)),
        ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public string DampingType
        {
            get
            {
                return _dampingType;
            }
            set
            {
                // An invalid value throws before the serialization check, so validation applies
                // both during loading and during normal edits.
                if (CouplingDampingTypeConverter.ValidateValue(value))
                {
                    if (!TvcDataModelHelper.IsSerializing)
                    {
                        _dampingType = value;
                        // Choosing the first damping type clears DynamicMagnifier, the same reset
                        // the Type setter applies to CouplingType[2].
                        if (_dampingType == Utility.CouplingDampingType[0])
                        {
                            DynamicMagnifier = 0;

                        }
                    }
                }
                else
                {
                    throw new NmcpException("Not valid coupling damping type value");
                }
            }
        }

        [DisplayName("OilSupplyType"),
        Description("With pressurized oil supply or not."),
        Category("\r\r\rGeneral Coupling data"),
        TypeConverter(typeof(CouplingOilSupplyTypeConverter)),
        ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public string OilSupplyType
        {
            get
            {
                return _oilSupplyType;
            }
            set
            {
                if (CouplingOilSupplyTypeConverter.ValidateValue(value))
                {
                    _oilSupplyType = value;
                }
                else
                {
                    throw new NmcpException("Not valid coupling oil supply type value");
                }
            }
        }

        [DisplayName("DesignType"),
        Description("Classic (multi-spring) design or conical (dual-spring) design."),
        Category("\r\r\rGeneral Coupling data"),
        TypeConverter(typeof(CouplingDesignTypeConverter)),
        ToolTipAttribute(ShowToolTip = true)]
        [Browsable(true)]
        public string DesignType
        {
            get
            {
                return _designType;
            }
            set
            {
                if (CouplingDesignTypeConverter.ValidateValue(value))
                {
                    _designType = value;
                }
                else
                {
                    throw new NmcpException("Not valid coupling design type value");
                }

            }
        }
        
        [Browsable(true)]
        [DisplayName("StiffnessAt 0Torque"),
        Description("Dynamic stiffness at 0% of nominal torque"),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "E3"),
        TypeConverter(typeof(ProgressiveStiffnessTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true)]
        public RotationalStiffness StiffnessAt0Torque
        {
            get{ return _stiffnessAt0Torque;}
            set
            {
                // Outside serialization, each of the five table setters rejects writes for
                // CouplingType[0], whose stiffness comes only from NominalStiffness.
                if (!TvcDataModelHelper.IsSerializing)
                {
                    if (this.Type == Utility.CouplingType[0])
                    {
                        throw new NmcpException("StiffnessAt0Torque cannot be set for linear elastic coupling.");
                    }
                    else
                    {
                        _stiffnessAt0Torque = value;
                    }
                }
                else
                {
                    // During loading the value is stored regardless of the Type read so far, so
                    // saved tables round-trip for every coupling type.
                    _stiffnessAt0Torque = value;
                }
            }
        }
        
        [Browsable(true)]
        [DisplayName("StiffnessAt 25Torque"),
        Description("Dynamic stiffness at 25% of nominal torque"),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "E3"),
        TypeConverter(typeof(ProgressiveStiffnessTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true)]
        public RotationalStiffness StiffnessAt25Torque
        {
            get { return _stiffnessAt25Torque; }
            set
            {
                if (!TvcDataModelHelper.IsSerializing)
                {
                    if (this.Type == Utility.CouplingType[0])
                    {
                        throw new NmcpException("StiffnessAt25Torque cannot be set for linear elastic coupling.");
                    }
                    else
                    {
                        _stiffnessAt25Torque = value;
                    }
                }
                else
                {
                    _stiffnessAt25Torque = value;
                }
            }
        }
        
        [Browsable(true)]
        [DisplayName("StiffnessAt 50Torque"),
        Description("Dynamic stiffness at 50% of nominal torque"),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "E3"),
        TypeConverter(typeof(ProgressiveStiffnessTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true)]
        public RotationalStiffness StiffnessAt50Torque
        {
            get { return _stiffnessAt50Torque; }
            set
            {
                if (!TvcDataModelHelper.IsSerializing)
                {
                    if (this.Type == Utility.CouplingType[0])
                    {
                        throw new NmcpException("StiffnessAt50Torque cannot be set for linear elastic coupling.");
                    }
                    else
                    {
                        _stiffnessAt50Torque = value;
                    }
                }
                else
                {
                    _stiffnessAt50Torque = value;
                }
            }
        }

        [Browsable(true)]
        [DisplayName("StiffnessAt 75Torque"),
        Description("Dynamic stiffness at 75% of nominal torque"),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "E3"),
        TypeConverter(typeof(ProgressiveStiffnessTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true)]
        public RotationalStiffness StiffnessAt75Torque
        {
            get { return _stiffnessAt75Torque; }
            set
            {
                if (!TvcDataModelHelper.IsSerializing)
                {
                    if (this.Type == Utility.CouplingType[0])
                    {
                        throw new NmcpException("StiffnessAt75Torque cannot be set for linear elastic coupling.");
                    }
                    else
                    {
                        _stiffnessAt75Torque = value;
                    }
                }
                else
                {
                    _stiffnessAt75Torque = value;
                }
            }
        }
        
        [Browsable(true)]
        [DisplayName("StiffnessAt100Torque"),
        Description("Dynamic stiffness at 100% of nominal torque. It is also called nominal stiffness."),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "E3"),
        TypeConverter(typeof(ProgressiveStiffnessTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true)]
        public RotationalStiffness StiffnessAt100Torque
        {
            get { return _stiffnessAt100Torque; }
            set
            {
                if (!TvcDataModelHelper.IsSerializing)
                {
                    if (this.Type == Utility.CouplingType[0])
                    {
                        throw new NmcpException("StiffnessAt100Torque cannot be set for linear elastic coupling.");
                    }
                    else
                    {
                        // The 100 % point and the nominal stiffness stay linked: this copy,
                        // together with the copy in the NominalStiffness setter, keeps both equal
                        // for progressive edits.
                        _stiffnessAt100Torque = value;
                        _nominalStiffness = _stiffnessAt100Torque;
                    }
                }
                else
                {
                    _stiffnessAt100Torque = value;
                }
            }
        }

        [ReadOnly(true)]
        [DisplayName("MCRTorque"),
        Description("The torque in this branch at MCR"),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "E3"),
        TypeConverter(typeof(TvcTypeConverter)),
        ToolTipAttribute(ShowToolTip = true),
        XmlIgnore]
        [Browsable(true)]
        public MomentOfForce MCRTorque
        {
            get
            {
				
                // While serializing, the cached value is returned without touching the model.
                if (TvcDataModelHelper.IsSerializing) return _mcrTorque;

                
                // The torque is computed only if an element with this Oid is part of the current
                // model's stiffness elements; otherwise it is zero. TvcDataModel.Current must be
                // non-null on this path.
                if (TvcDataModel.Current.GetElements<Stiffness>().Any(element => element.Oid == this.Oid))
                {
                    // Called before TransferredMcrPower is read below, so the power figure used in
                    // the torque formula is obtained after this call.
                    TvcDataModelHelper.SetTransferedPower(TvcDataModel.Current, this, true);

    	            PoweredInertia inertia = TvcDataModel.Current.GetReferenceMass();
    	            // Without a reference mass there is no speed to divide by, so the torque is
    	            // zero and is cached.
    	            if (inertia == null)
                    {
                        this._mcrTorque = new MomentOfForce(0);
                        return this._mcrTorque;
			        }
                    // Branch speed is the reference mass's MCR speed scaled by this element's
                    // RpmRatio.
                    RotationalSpeed rpm = this.RpmRatio * inertia.SpeedMCR;

                    // A null or zero speed would give a division by zero in the formula below, so
                    // zero torque is used instead.
                    if (rpm == null || rpm.ConvertTo(RotationalSpeed.rpm) == 0)
                    {
                        this._mcrTorque = 0 * MomentOfForce.NewtonMeter;
                    }
                    else
                    {
                        // Torque = P / ω, with ω in rad/s obtained as rpm·π/30. Example: 1,000,000
                        // W at 600 rpm gives ω ≈ 62.83 rad/s and a torque of about 15,915 N·m.
                        this._mcrTorque = MomentOfForce.NewtonMeter * this.TransferredMcrPower.ConvertTo(RateOfEnergy.W) / (rpm.ConvertTo(RotationalSpeed.rpm) * Math.PI / 30.0);
                    }
                }
                else
                {
                    this._mcrTorque = 0 * MomentOfForce.NewtonMeter;
                }

                return this._mcrTorque;
            }
        }
        
        /// <summary>
        /// Divisor of the MCR torque ratio in McrStiffness; a value within EPSILON of zero makes
        /// McrStiffness fall back to NominalStiffness.
        /// </summary>
        [Browsable(true)]
        [DisplayName("NominalCouplingTorque"),
        Description("The nominal coupling torque (normally found in the coupling catalogue)"),
        Category("\r\r\rGeneral Coupling data"),
        TvcDisplayFormat(DisplayFormat = "E3"),
        TypeConverter(typeof(ProgressiveStiffnessTypeConverter)),
        LargerEqualThanZero(),
        ToolTipAttribute(ShowToolTip = true)]
        public MomentOfForce NominalCouplingTorque { get; set; }

        #endregion
    }

    #region Type converter

    /// <summary>
    /// Makes the stiffness table and nominal torque convertible (editable) only for fitting
    /// couplings; sourceType is not consulted, and context must be non-null because
    /// context.Instance is read unchecked.
    /// </summary>
    sealed class ProgressiveStiffnessTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Coupling)
            {
                Coupling coupling = context.Instance as Coupling;
                // A single selected coupling qualifies when its Type is CouplingType[1] or
                // CouplingType[2].
                if (coupling.Type == Utility.CouplingType[1] || coupling.Type == Utility.CouplingType[2])
                {
                    return true;
                }
            }
            else if (context.Instance is object[])
            {
                // For a multi-selection, every item must be a Coupling of CouplingType[1]; one
                // other item returns false. An empty array returns true because the loop never
                // runs.
                foreach (var obj in context.Instance as object[])
                {
                    if (obj is Coupling)
                    {
                        if ((obj as Coupling).Type != Utility.CouplingType[1])
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Same selection logic, but enables the properties only for CouplingType[2]; this gates
    /// StaticStiffness, CharacteristicFrequency and OilViscosity.
    /// </summary>
    sealed class GeislingerCouplingTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Coupling)
            {
                if ((context.Instance as Coupling).Type == Utility.CouplingType[2])
                {
                    return true;
                }
            }
            else if (context.Instance is object[])
            {
                // Every element of a multi-selection must be a CouplingType[2] coupling; a
                // non-Coupling item or any other type rejects the whole selection.
                foreach (var obj in context.Instance as object[])
                {
                    if (obj is Coupling)
                    {
                        if ((obj as Coupling).Type != Utility.CouplingType[2])
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Enables NominalStiffness only for CouplingType[0] couplings, singly or when every selected
    /// item is one, which keeps progressive couplings editing it through the 100 % point.
    /// </summary>
    sealed class NominalStiffnessTypeConverter : TvcTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (context.Instance is Coupling)
            {
                if ((context.Instance as Coupling).Type == Utility.CouplingType[0])
                {
                    return true;
                }
            }
            else if (context.Instance is object[])
            {
                foreach (var obj in context.Instance as object[])
                {
                    if (obj is Coupling)
                    {
                        if ((obj as Coupling).Type != Utility.CouplingType[0])
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

    }

    #endregion

}
