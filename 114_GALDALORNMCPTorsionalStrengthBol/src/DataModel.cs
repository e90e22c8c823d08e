/*
 * Holds the inputs for a torque check on a bolted connection and derives values from them, with
 * three parallel groups of inputs for friction bolts, fitted bolts and shear pins. Power and
 * rotational speed give a nominal torque, and in each group the material type picks a list of
 * mechanical property classes from a shared lookup. The selected class then supplies tensile and
 * yield strength, and for the two bolt groups a pretension-to-yield ratio. Each setter raises
 * change notifications for its own property and for every derived property that reads it. Validate
 * rejects a pretension stress that is not below the matching yield strength, and XML serialization
 * writes the inputs and selections while skipping most computed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using System.Linq.Expressions;

namespace GALDALOR.NMCP.TorsionalStrengthBoltConnection
{
    /// <summary>
    /// The root element name comes from nameof, so it is the bare class name with an empty
    /// namespace; members marked XmlIgnore are left out because they are recomputed from the stored
    /// inputs on every read.
    /// </summary>
    [XmlRoot(nameof(TorsionalStrengthBoltConnection), Namespace = "", IsNullable = false)]
    public class DataModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Assigns the backing fields directly rather than the public setters, so no change
        /// notifications fire during construction. Each selection starts as the first class listed
        /// for the material type field's default value, or null if the lookup returns nothing for
        /// that type.
        /// </summary>
        public DataModel()
        {
            mecPropertyFrictionBolts = MechanicalPropertyOptionsFrictionBolts.FirstOrDefault<BoltMechanicalPropertyDataItem>();
            mecPropertyFittedBolts = MechanicalPropertyOptionsFittedBolts.FirstOrDefault<BoltMechanicalPropertyDataItem>();
            mecPropertyShearPins = MechanicalPropertyOptionsShearPins.FirstOrDefault<BoltMechanicalPropertyDataItem>();
        }

        //Input
        private RateOfEnergy power;
        /// <summary>
        /// NominalTorque is also notified here because its getter reads Power; without the second
        /// notification, bound views would keep showing the old torque.
        /// </summary>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Power", Symbol = "P", Description = "100% MCR")]
        public RateOfEnergy Power
        {
            get { return power; }
            set
            {
                if (power != value)
                {
                    power = value;
                    OnPropertyChanged(() => Power);
                    OnPropertyChanged(() => NominalTorque);
                }
            }
        }

        private RotationalSpeed rotationalSpeed;
        /// <summary>
        /// The setter mirrors Power: any change here must also re-announce NominalTorque, which
        /// divides by this value.
        /// </summary>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Rotational Speed", Symbol = "n<sub>0</sub>")]
        public RotationalSpeed RotationalSpeed
        {
            get { return rotationalSpeed; }
            set
            {
                if (rotationalSpeed != value)
                {
                    rotationalSpeed = value;
                    OnPropertyChanged(() => RotationalSpeed);
                    OnPropertyChanged(() => NominalTorque);
                }
            }
        }

        [XmlIgnore]
        [ParameterDescription(DisplayName = "Calculated Nominal Torque", Symbol = "T<sub>0</sub>")]
        public MomentOfForce NominalTorque
        {
            // Computed on every read and never stored, so it always reflects the current Power and
            // RotationalSpeed. Example: a power amount of 1000 and a speed amount of 10 give a
            // torque amount of 1000 / 10 = 100, each taken in the quantity's own stored unit.
            get
            {
                // Both inputs must be present and strictly positive; a zero speed would otherwise
                // divide by zero. If either input is missing, zero or negative, the getter returns
                // null instead of a torque.
                if (Power != null && RotationalSpeed != null && RotationalSpeed.Amount > 0 && Power.Amount > 0)
                {
                    return new MomentOfForce(Power.Amount / RotationalSpeed.Amount);
                }
                return null;
            }
        }

        /// <summary>
        /// A null value means not entered. Only this property is re-announced, because no derived
        /// value in this class reads the coefficient.
        /// </summary>
        private double? frictionCoefficient;
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Coefficient of Friction", Symbol = "μ", Description = "Usually 0.15")]
        public double? FrictionCoefficient
        {
            get { return frictionCoefficient; }
            set
            {
                if (frictionCoefficient != value)
                {
                    frictionCoefficient = value;
                    OnPropertyChanged(() => FrictionCoefficient);
                }
            }
        }

        /// <summary>
        /// The order matters: the options list is announced first, then the selection is reset to
        /// that list's first entry through the public setter, so UTS, yield strength and the
        /// pretension ratio are announced as well. If the new material type has no classes, the
        /// selection becomes null.
        /// </summary>
        private MaterialType materialTypeFrictionBolts;
        [ParameterDescription(DisplayName = "Material type")]
        public MaterialType MaterialTypeFrictionBolts
        {
            get { return materialTypeFrictionBolts; }
            set
            {
                if (materialTypeFrictionBolts != value)
                {
                    materialTypeFrictionBolts = value;
                    OnPropertyChanged(() => MaterialTypeFrictionBolts);
                    OnPropertyChanged(() => MechanicalPropertyOptionsFrictionBolts);
                    MecPropertyFrictionBolts = MechanicalPropertyOptionsFrictionBolts.FirstOrDefault<BoltMechanicalPropertyDataItem>();
                }
            }
        }

        /// <summary>
        /// Resetting goes through MecPropertyFittedBolts, whose setter ignores null. So when the
        /// new material type lists no classes, the previously selected class stays selected even
        /// though it may not belong to the new type.
        /// </summary>
        private MaterialType materialTypeFittedBolts;
        [ParameterDescription(DisplayName = "Material type")]
        public MaterialType MaterialTypeFittedBolts
        {
            get { return materialTypeFittedBolts; }
            set
            {
                if (materialTypeFittedBolts != value)
                {
                    materialTypeFittedBolts = value;
                    OnPropertyChanged(() => MaterialTypeFittedBolts);
                    OnPropertyChanged(() => MechanicalPropertyOptionsFittedBolts);
                    MecPropertyFittedBolts = MechanicalPropertyOptionsFittedBolts.FirstOrDefault<BoltMechanicalPropertyDataItem>();
                }
            }
        }

        /// <summary>
        /// Works the same way as the fitted-bolt material type, including keeping the old shear-pin
        /// class when the new type's list is empty.
        /// </summary>
        private MaterialType materialTypeShearPins;
        [ParameterDescription(DisplayName = "Material type")]
        public MaterialType MaterialTypeShearPins
        {
            get { return materialTypeShearPins; }
            set
            {
                if (materialTypeShearPins != value)
                {
                    materialTypeShearPins = value;
                    OnPropertyChanged(() => MaterialTypeShearPins);
                    OnPropertyChanged(() => MechanicalPropertyOptionsShearPins);
                    MecPropertyShearPins = MechanicalPropertyOptionsShearPins.FirstOrDefault<BoltMechanicalPropertyDataItem>();
                }
            }
        }

        [XmlIgnore]
        public IEnumerable<BoltMechanicalPropertyDataItem> MechanicalPropertyOptionsFrictionBolts
        {
            // Asks the lookup again on every read, with no caching, so the list always matches the
            // current material type.
            get
            {
                return BoltMechanicalPropertyData.GetMechanicalProperties(MaterialTypeFrictionBolts);
            }
        }

        [XmlIgnore]
        public IEnumerable<BoltMechanicalPropertyDataItem> MechanicalPropertyOptionsFittedBolts
        {
            get
            {
                return BoltMechanicalPropertyData.GetMechanicalProperties(MaterialTypeFittedBolts);
            }
        }

        [XmlIgnore]
        public IEnumerable<BoltMechanicalPropertyDataItem> MechanicalPropertyOptionsShearPins
        {
            get
            {
                return BoltMechanicalPropertyData.GetMechanicalProperties(MaterialTypeShearPins);
            }
        }

        private BoltMechanicalPropertyDataItem mecPropertyFrictionBolts;
        [ParameterDescription(DisplayName = "Mechanical Property Class of Bolt")]
        public BoltMechanicalPropertyDataItem MecPropertyFrictionBolts
        {
            get { return mecPropertyFrictionBolts; }
            set
            {
                // Unlike the other two selections, this setter accepts null; a null class makes
                // UtsFrictionBolts, YSFrictionBolts and PretensionToYSFrictionBolts all return
                // null.
                if (value != mecPropertyFrictionBolts)
                {
                    mecPropertyFrictionBolts = value;
                    OnPropertyChanged(() => MecPropertyFrictionBolts);
                    OnPropertyChanged(() => UtsFrictionBolts);
                    OnPropertyChanged(() => YSFrictionBolts);
                    OnPropertyChanged(() => PretensionToYSFrictionBolts);
                }
            }
        }

        private BoltMechanicalPropertyDataItem mecPropertyFittedBolts;
        public BoltMechanicalPropertyDataItem MecPropertyFittedBolts
        {
            get { return mecPropertyFittedBolts; }
            set
            {
                // A null value is silently dropped, and the current class is kept.
                if (value != null && value != mecPropertyFittedBolts)
                {
                    mecPropertyFittedBolts = value;
                    OnPropertyChanged(() => MecPropertyFittedBolts);
                    OnPropertyChanged(() => UtsFittedBolts);
                    OnPropertyChanged(() => YSFittedBolts);
                    OnPropertyChanged(() => PretensionToYSFittedBolts);
                }
            }
        }

        private BoltMechanicalPropertyDataItem mecPropertyShearPins;
        public BoltMechanicalPropertyDataItem MecPropertyShearPins
        {
            get { return mecPropertyShearPins; }
            set
            {
                // Also drops null. Only the strengths are announced, because the shear pins have
                // no pretension ratio.
                if (value != null && value != mecPropertyShearPins)
                {
                    mecPropertyShearPins = value;
                    OnPropertyChanged(() => MecPropertyShearPins);
                    OnPropertyChanged(() => UtsShearPins);
                    OnPropertyChanged(() => YSShearPins);
                }
            }
        }

        /// <summary>
        /// The setter stores any value, including null, zero or negative counts; the positive range
        /// is declared only through the attribute.
        /// </summary>
        private int? numberOfFrictionBolts;
        [LargerThanZero]
        [ParameterDescription(DisplayName = "No. of Bolts", Symbol = "Z")]
        public int? NumberOfFrictionBolts
        {
            get { return numberOfFrictionBolts; }
            set
            {
                if (numberOfFrictionBolts != value)
                {
                    numberOfFrictionBolts = value;
                    OnPropertyChanged(() => NumberOfFrictionBolts);
                }
            }
        }

        private int? numberOfFittedBolts;
        [LargerThanZero]
        [ParameterDescription(DisplayName = "No. of Bolts", Symbol = "Z")]
        public int? NumberOfFittedBolts
        {
            get { return numberOfFittedBolts; }
            set
            {
                if (numberOfFittedBolts != value)
                {
                    numberOfFittedBolts = value;
                    OnPropertyChanged(() => NumberOfFittedBolts);
                }
            }
        }

        private int? numberOfShearPins;
        [LargerThanZero]
        [ParameterDescription(DisplayName = "No. of Bolts", Symbol = "Z")]
        public int? NumberOfShearPins
        {
            get { return numberOfShearPins; }
            set
            {
                if (numberOfShearPins != value)
                {
                    numberOfShearPins = value;
                    OnPropertyChanged(() => NumberOfShearPins);
                }
            }
        }

        /// <summary>
        /// The setter stores null as well, which means not entered; the positive range is again
        /// only declared by the attribute.
        /// </summary>
        private Length minDiameterFrictionBolts;
        [LargerThanZero]
        [ParameterDescription(DisplayName = "Minimum Diameter", Symbol = "d<sub>min</sub>")]
        public Length MinDiameterFrictionBolts
        {
            get { return minDiameterFrictionBolts; }
            set
            {
                if (minDiameterFrictionBolts != value)
                {
                    minDiameterFrictionBolts = value;
                    OnPropertyChanged(() => MinDiameterFrictionBolts);
                }
            }
        }

        private Length shearDiameterFittedBolts;
        [LargerThanZero]
        [ParameterDescription(DisplayName = "Shear Diameter", Symbol = "d<sub>s</sub>")]
        public Length ShearDiameterFittedBolts
        {
            get { return shearDiameterFittedBolts; }
            set
            {
                if (shearDiameterFittedBolts != value)
                {
                    shearDiameterFittedBolts = value;
                    OnPropertyChanged(() => ShearDiameterFittedBolts);
                }
            }
        }

        private Length shearDiameterShearPins;
        [LargerThanZero]
        [ParameterDescription(Symbol = "d<sub>s</sub>")]
        public Length ShearDiameterShearPins
        {
            get { return shearDiameterShearPins; }
            set
            {
                if (shearDiameterShearPins != value)
                {
                    shearDiameterShearPins = value;
                    OnPropertyChanged(() => ShearDiameterShearPins);
                }
            }
        }

        [XmlIgnore]
        [ParameterDescription(DisplayName = "UTS", Symbol = "σ<sub>B</sub>")]
        public ForcePerUnitArea UtsFrictionBolts
        {
            get
            {
                // Reads straight through to the selected class, so the value follows whatever
                // class is selected. The MecPropertyFrictionBolts setter announces this property
                // whenever the selection changes.
                if (MecPropertyFrictionBolts != null)
                {
                    return MecPropertyFrictionBolts.TensileStrength;
                }
                return null;
            }
        }

        [XmlIgnore]
        [ParameterDescription(Symbol = "σ<sub>B</sub>")]
        public ForcePerUnitArea UtsFittedBolts
        {
            get
            {
                // Returns null until a fitted-bolt class is selected.
                if (MecPropertyFittedBolts != null)
                {
                    return MecPropertyFittedBolts.TensileStrength;
                }
                return null;
            }
        }

        [XmlIgnore]
        [ParameterDescription(Symbol = "σ<sub>B</sub>")]
        public ForcePerUnitArea UtsShearPins
        {
            get
            {
                // Returns null until a shear-pin class is selected.
                if (MecPropertyShearPins != null)
                {
                    return MecPropertyShearPins.TensileStrength;
                }
                return null;
            }
        }

        [XmlIgnore]
        [ParameterDescription(DisplayName = "Yield Strength", Symbol = "σ<sub>y</sub>")]
        public ForcePerUnitArea YSFrictionBolts
        {
            get
            {
                // The yield strength feeds both PretensionToYSFrictionBolts and the pretension
                // check in Validate.
                if (MecPropertyFrictionBolts != null)
                {
                    return MecPropertyFrictionBolts.YieldStrength;
                }
                return null;
            }
        }

        [XmlIgnore]
        [ParameterDescription(DisplayName = "Yield Strength", Symbol = "σ<sub>y</sub>")]
        public ForcePerUnitArea YSFittedBolts
        {
            get
            {
                // The matching yield strength for the fitted-bolt ratio and validation.
                if (MecPropertyFittedBolts != null)
                {
                    return MecPropertyFittedBolts.YieldStrength;
                }
                return null;
            }
        }

        [ParameterDescription(DisplayName = "Yield Strength", Symbol = "σ<sub>y</sub>")]
        public ForcePerUnitArea YSShearPins
        {
            get
            {
                // Read-through like the other strengths, and announced by the MecPropertyShearPins
                // setter.
                if (MecPropertyShearPins != null)
                {
                    return MecPropertyShearPins.YieldStrength;
                }
                return null;
            }
        }

        /// <summary>
        /// This setter announces only itself, because no derived value reads pitch diameters.
        /// </summary>
        private Length pitchDiameterFrictionBolts;
        [LargerThanZero]
        [ParameterDescription(DisplayName = "Pitch Diameter", Symbol = "D")]
        public Length PitchDiameterFrictionBolts
        {
            get { return pitchDiameterFrictionBolts; }
            set
            {
                if (pitchDiameterFrictionBolts != value)
                {
                    pitchDiameterFrictionBolts = value;
                    OnPropertyChanged(() => PitchDiameterFrictionBolts);
                }
            }
        }

        private Length pitchDiameterFittedBolts;
        [LargerThanZero]
        [ParameterDescription(Symbol = "D")]
        public Length PitchDiameterFittedBolts
        {
            get { return pitchDiameterFittedBolts; }
            set
            {
                if (pitchDiameterFittedBolts != value)
                {
                    pitchDiameterFittedBolts = value;
                    OnPropertyChanged(() => PitchDiameterFittedBolts);
                }
            }
        }

        private Length pitchDiameterShearPins;
        [LargerThanZero]
        [ParameterDescription(Symbol = "D")]
        public Length PitchDiameterShearPins
        {
            get { return pitchDiameterShearPins; }
            set
            {
                if (pitchDiameterShearPins != value)
                {
                    pitchDiameterShearPins = value;
                    OnPropertyChanged(() => PitchDiameterShearPins);
                }
            }
        }

        /// <summary>
        /// The ratio depends on this stress, so it is announced as well.
        /// </summary>
        private ForcePerUnitArea pretensionStressFrictionBolts;
        [LargerThanZero]
        [ParameterDescription(DisplayName = "Pretension stress", Symbol = "σ<sub>p</sub>")]
        public ForcePerUnitArea PretensionStressFrictionBolts
        {
            get { return pretensionStressFrictionBolts; }
            set
            {
                if (pretensionStressFrictionBolts != value)
                {
                    pretensionStressFrictionBolts = value;
                    OnPropertyChanged(() => PretensionStressFrictionBolts);
                    OnPropertyChanged(() => PretensionToYSFrictionBolts);
                }
            }
        }

        /// <summary>
        /// Same pairing as for friction bolts: a change re-announces the fitted-bolt ratio.
        /// </summary>
        private ForcePerUnitArea pretensionStressFittedBolts;
        [LargerThanZero]
        [ParameterDescription(DisplayName = "Pretension stress", Symbol = "σ<sub>p</sub>")]
        public ForcePerUnitArea PretensionStressFittedBolts
        {
            get { return pretensionStressFittedBolts; }
            set
            {
                if (pretensionStressFittedBolts != value)
                {
                    pretensionStressFittedBolts = value;
                    OnPropertyChanged(() => PretensionStressFittedBolts);
                    OnPropertyChanged(() => PretensionToYSFittedBolts);
                }
            }
        }

        [XmlIgnore]
        [ParameterDescription(DisplayName = "Pretension Related to YS")]
        public Percentage PretensionToYSFrictionBolts
        {
            get
            {
                // The zero check keeps the division defined; a missing pretension or a missing
                // class gives null. Example: a pretension amount of 640 over a yield amount of 800
                // passes 0.8 to Percentage.
                if (YSFrictionBolts != null && YSFrictionBolts.Amount != 0 && PretensionStressFrictionBolts != null)
                {
                    return new Percentage(PretensionStressFrictionBolts.Amount / YSFrictionBolts.Amount);
                }
                return null;
            }
        }

        [XmlIgnore]
        [ParameterDescription(DisplayName = "Pretension Related to YS")]
        public Percentage PretensionToYSFittedBolts
        {
            get
            {
                // Same guard and formula as the friction-bolt ratio, applied to the fitted-bolt
                // inputs.
                if (YSFittedBolts != null && YSFittedBolts.Amount != 0 && PretensionStressFittedBolts != null)
                {
                    return new Percentage(PretensionStressFittedBolts.Amount / YSFittedBolts.Amount);
                }
                return null;
            }
        }

        /// <summary>
        /// These are plain auto-properties with no change notification, so replacing either result
        /// object is not announced to bindings. A DataModel built with the constructor alone leaves
        /// both null.
        /// </summary>
        [ParameterDescription(DisplayName = "Friction bolts")]
        public FrictionBoltsAndFittedBoltsResult FrictionBoltsAndFittedBoltsResult { get; set; }

        [ParameterDescription(DisplayName = "Shear bolts/pins")]
        public FittedBoltsAndShearPinsResult FittedBoltsAndShearPinsResult { get; set; }

        /// <summary>
        /// Use this instead of the constructor when the result objects must exist; it creates the
        /// empty result objects after the constructor has picked the default classes.
        /// </summary>
        public static DataModel CreateInstance()
        {
            var result = new DataModel()
            {
                FrictionBoltsAndFittedBoltsResult = new FrictionBoltsAndFittedBoltsResult(),
                FittedBoltsAndShearPinsResult = new FittedBoltsAndShearPinsResult()
            };
            return result;
        }

        /// <summary>
        /// Validate the data model property based on other data model property.
        /// To use one should override the method in base class NotifyPropertyChangedBase
        /// </summary>
        /// <param name="propertyName">to be validate data model Property name</param>
        /// <returns>error string</returns>
        protected override string Validate(string propertyName)
        {
            // The expression yields the property's name, which is compared with the name being
            // validated. The check uses >=, so equal stresses also count as an error: a pretension
            // of 800 against a yield of 800 fails.
            if (ReflectionHelper.GetName<ForcePerUnitArea>(() => PretensionStressFrictionBolts) == propertyName)
            {
                // If either value is missing, the check is skipped and no error is reported.
                if (PretensionStressFrictionBolts != null && YSFrictionBolts != null
                    && PretensionStressFrictionBolts >= YSFrictionBolts)
                {
                    return FormatLessThanError<ForcePerUnitArea>(() => PretensionStressFrictionBolts,
                       () => YSFrictionBolts);
                }
            }
            else if (ReflectionHelper.GetName<ForcePerUnitArea>(() => PretensionStressFittedBolts) == propertyName)
            {
                // The fitted-bolt branch repeats the same strict less-than rule against
                // YSFittedBolts.
                if (PretensionStressFittedBolts != null && YSFittedBolts != null
                    && PretensionStressFittedBolts >= YSFittedBolts)
                {
                    return FormatLessThanError<ForcePerUnitArea>(() => PretensionStressFittedBolts,
                        () => YSFittedBolts);
                }
            }

            // An empty string means valid. It is returned for every other property name and
            // whenever the compared values are missing or in range.
            return String.Empty;
        }
    }
}
