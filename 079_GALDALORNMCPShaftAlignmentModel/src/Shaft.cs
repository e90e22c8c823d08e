/*
 * Models one segment of a shaft line as an editable element: its geometry (length, aft and forward
 * outer and inner diameters), material data held in a MaterialProperties object, stored masses and
 * inertias, and a list of per-operating-condition inputs. Property setters check ranges and the
 * neighbouring shafts found through the owning DataModel. They skip those checks while
 * ObjectXMLSerializerHelper.IsSerializing is set, so stored values load unchanged. Generator
 * settings (magnetic-force flag, UMP, air gap, eccentricities, reference condition) are kept in
 * step across shafts: enabling the flag adopts values from other magnetic shafts, and editing a
 * value can copy it to them after a Yes/No dialog. Condition entries are created by
 * UpdateConditionDependentInput and read back sorted by condition index. Summary string properties
 * report whether any condition holds nonzero entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model.Properties;
using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// The XmlInclude attributes let XmlSerializer write and read Flange, Joint, ShrinkFit and
    /// Spacerring instances wherever a Shaft is declared, because those four types are handled as
    /// Shaft throughout this class.
    /// </summary>
    [XmlInclude(typeof(Flange))]
    [XmlInclude(typeof(Joint))]
    [XmlInclude(typeof(ShrinkFit))]
    [XmlInclude(typeof(Spacerring))]
    [TypeConverter(typeof(ShaftTypeConverter))]
    public class Shaft : ModelElementBase
    {
        #region Constructors

        private const string ShaftDefaultDescription = "Shaft";

        /// <summary>
        /// Backing object for every material pass-through property below. It is null only until the
        /// constructor assigns a fresh MaterialProperties. If it is later set to null,
        /// MaterialName, Density and the other pass-throughs throw on access.
        /// </summary>
        private MaterialProperties _material = null;
        /// <summary>
        /// Slope limit in mm/m. The MaxSlope setter zeroes this field on every other shaft in the
        /// model, so after an edit through that setter only the edited shaft keeps a nonzero limit.
        /// </summary>
        private double _maxSlope = 0.0;
        private bool _considerMagneticForce = false;
        private bool _applyToOpenCondition = false;

        /// <summary>
        /// The three balance offsets start as null and are marked XmlIgnore, so they are never
        /// stored and must be assigned before use.
        /// </summary>
        private Length _initialBalanceOffsetVertical = null;
        private Length _initialBalanceOffsetHorizontal = null;

        private Length _initialBalanceOffsetVerticalJack = null;

        /// <summary>
        /// Chains through the three- and four-argument constructors down to the five-argument one,
        /// so every construction path ends in the same body. XmlSerializer also needs this
        /// parameterless form to rebuild elements.
        /// </summary>
        public Shaft() : this(1, 0.8, 0.0)// default 1m length, 0.8m diameter
        { }

        /// <summary>
        /// Passes the single outer diameter as both the aft and the forward value, giving a
        /// cylinder rather than a cone; for example Shaft(2, 0.5, 0.1) yields outer 0.5 at both
        /// ends and inner 0.1 at both ends.
        /// </summary>
        public Shaft(double length, double diamOuter, double diamInner) : this(length, diamOuter, diamOuter, diamInner) // double diameter value
        { }

        /// <summary>
        /// Repeats the one inner diameter for the aft and forward ends; only the outer diameter may
        /// differ between the ends.
        /// </summary>
        public Shaft(double length, double diameterOuterAft,
            double diameterOuterFwd, double diameterInner) : this(length, diameterOuterAft, diameterOuterFwd, diameterInner,
            diameterInner)
        { }

        /// <summary>
        /// Holds the enum member's name as text; the Type property exposes it read-only in the
        /// grid.
        /// </summary>
        private string _type = ShaftTypeEnum.Shaft.ToString();
        private Length _length = new Length();
        
        private Length _diameterOuterAft = new Length();
        private Length _diameterOuterFwd = new Length();
        private Length _diameterInner = new Length();
        private Length _diameterInnerFwd = new Length();
        private Length _position = new Length();
        private Length _positionFwd = new Length();
        private Mass _massConcentrated = new Mass();
        private string _massName = "";
        private Mass _massCalculated = new Mass();
        private Mass _massCalculatedTotal = new Mass();
        private MassMomentOfInertia _polarMassMomentOfInertia = new MassMomentOfInertia();
        private MassMomentOfInertia _diametralMassMomentOfInertia = new MassMomentOfInertia();
        private Mass _massBuoyancy = new Mass();
        
        /// <summary>
        /// Public field, so XmlSerializer stores the condition entries through it, while the
        /// ConditionalInput property is XmlIgnore. After UpdateConditionDependentInput it holds one
        /// entry per operating condition.
        /// </summary>
        public List<ConditionDependentPropertiesShaft> conditionalInput = new List<ConditionDependentPropertiesShaft>();

        private TranslationalStiffness _unbalancedMagneticPull = new TranslationalStiffness();
        /// <summary>
        /// The 2 mm starting value is also the figure SetAirGap(list) treats as "not yet chosen"
        /// when adopting another generator shaft's air gap.
        /// </summary>
        private Length _airGap = 2 * Length.Millimeter;
        /// <summary>
        /// Holds an operating condition's IndexAndName text; the ReferenceCondition setter only
        /// accepts text that matches an existing condition.
        /// </summary>
        private string _referenceCondition = string.Empty;
        private Length _initialEccentricityVertical = new Length();
        private Length _initialEccentricityHorizontal = new Length();

        /// <summary>
        /// Writes the backing fields directly, so none of the property setters' range or neighbour
        /// checks run during construction; Validate can check the outer-versus-inner rule
        /// afterwards.
        /// </summary>
        public Shaft(double length, double diameterOuterAft, double diameterOuterFwd, double diameterInnerAft,
            double diameterInnerFwd)
        {
            _description = ShaftDefaultDescription;
            _length = new Length(length);
            _diameterOuterAft = new Length(diameterOuterAft);
            _diameterOuterFwd = new Length(diameterOuterFwd);
            _diameterInner = new Length(diameterInnerAft);
            _diameterInnerFwd = new Length(diameterInnerFwd);
            // Each shaft gets its own material object here, which is why the pass-through
            // properties can be used right after construction.
            MaterialProperties = new MaterialProperties();
            _maxSlope = 0.0;
            // A fresh identity per instance. MaxSlope uses it to tell this shaft apart from the
            // others in the model, and OidString displays it.
            _oid = Guid.NewGuid();
        }

        #endregion

        #region Condition independent properties
       
        /// <summary>
        /// Returns an upcast copy of the entry list. The list is new, but the entries are the same
        /// objects. It is XmlIgnore because the conditionalInput field already carries the data.
        /// </summary>
        [XmlIgnore]
        public override IEnumerable<ConditionDependentProperties> ConditionInputBase => conditionalInput.Cast<ConditionDependentProperties>().ToList();

        /// <summary>
        /// Builds the copy through the parameterless constructor, which gives it a new Oid and its
        /// own MaterialProperties. The material values are then written through the pass-through
        /// setters into that new object. Only Length is cloned explicitly. Diameters go to the
        /// fields, so no neighbour checks run. Condition entries, masses, positions and generator
        /// settings are not carried over; CloneConditionalInput handles the entries.
        /// </summary>
        public override ModelElementBase Clone()
        {
            return new Shaft()
            {
                _description = _description,
                _length = (Length)_length.Clone(),
                _diameterOuterAft = _diameterOuterAft,
                _diameterOuterFwd = _diameterOuterFwd,
                _diameterInner = _diameterInner,
                _diameterInnerFwd = _diameterInnerFwd,
                _maxSlope = _maxSlope,
                MaterialName = MaterialName,
                Density = Density,
                ElasticModulus = ElasticModulus,
                ShearModulus = ShearModulus,
                BuoyancyCorrection = BuoyancyCorrection,
                WaterDensity = WaterDensity,
                OilDensity = OilDensity,
                DataModel = DataModel
            };
        }

        /// <summary>
        /// Returns an otherwise default Shaft whose only payload is a cloned list of condition
        /// entries. Each clone is built with the source entry's own OperatingCondition and Owner,
        /// and the result is cast back to the shaft-specific entry type.
        /// </summary>
        public ModelElementBase CloneConditionalInput()
        {
            return new Shaft()
            {
               conditionalInput = conditionalInput.Select(x => x.Clone(x.OperatingCondition, x.Owner)).Cast<ConditionDependentPropertiesShaft>().ToList()
            };
        }

        /// <summary>
        /// Only the description, length, four diameters and MaxSlope move to the new Flange.
        /// Material data, masses, positions, condition entries and generator settings stay at the
        /// new object's own defaults.
        /// </summary>
        public Flange ConvertToFlange()
        {
            return new Flange()
            {
                _description = this._description,
                _length = this._length,
                _diameterOuterAft = _diameterOuterAft,
                _diameterOuterFwd = _diameterOuterFwd,
                _diameterInner = _diameterInner,
                _diameterInnerFwd = _diameterInnerFwd,
                _maxSlope = _maxSlope
            };
        }

        /// <summary>
        /// Same transfer as ConvertToFlange, except that MaxSlope is not copied to the Joint.
        /// </summary>
        public Joint ConvertToJoint()
        {
            return new Joint()
            {
                _description = this._description,
                _length = this._length,
                _diameterOuterAft = _diameterOuterAft,
                _diameterOuterFwd = _diameterOuterFwd,
                _diameterInner = _diameterInner,
                _diameterInnerFwd = _diameterInnerFwd
            };
        }

        /// <summary>
        /// Same transfer as ConvertToJoint, targeting a Spacerring; MaxSlope is not copied.
        /// </summary>
        public Spacerring ConvertToSpacerring()
        {
            return new Spacerring()
            {
                _description = this._description,
                _length = this._length,
                _diameterOuterAft = _diameterOuterAft,
                _diameterOuterFwd = _diameterOuterFwd,
                _diameterInner = _diameterInner,
                _diameterInnerFwd = _diameterInnerFwd
            };
        }
       
        #endregion

        #region Condition dependent properties

        /// <summary>
        /// Entries of any other ConditionDependentProperties type are ignored without an error.
        /// There is no duplicate test, and the list is not re-sorted here; ordering happens in
        /// UpdateConditionDependentInput and in the ConditionalInput getter.
        /// </summary>
        public override void AddConditionalInput(ConditionDependentProperties cdp)
        {
            if (cdp is ConditionDependentPropertiesShaft cdps)
            {
                conditionalInput.Add(cdps);
            }
        }

        /// <summary>
        /// Matches entries by their Oid. The scan runs to the end, so if several entries share an
        /// Oid, only the last one is removed; with no match the list is left as it is.
        /// </summary>
        public override void DeleteConditionalInput(ConditionDependentProperties cdp)
        {
            int indexToRemove = -1;

            for (int i = 0; i < conditionalInput.Count; i++)
            {
                if (conditionalInput[i].Oid == cdp.Oid)
                {
                    indexToRemove = i;
                }
            }

            if (indexToRemove >= 0)
            {
                conditionalInput.RemoveAt(indexToRemove);
            }
        }

        public void DeleteAllConditionInput()
        {
            conditionalInput.Clear();
        }

        /// <summary>
        /// Adds entries for missing operating conditions, but only while this shaft has fewer
        /// entries than the model has conditions. For example, with three conditions and entries
        /// for indexes 0 and 2, the count 2 is below 3, so an entry for condition 1 is added and
        /// the sort gives 0, 1, 2. When the count already reaches the condition count, no entries
        /// are added.
        /// </summary>
        public override void UpdateConditionDependentInput(DataModel model)
        {
            if (ConditionalInput.Count < model.GetOperatingConditionsWithIndex().Count)
            {
                for (int i = 0; i < model.GetOperatingConditionsWithIndex().Count; i++)
                {
                    if (!HasConditionalInput(model.GetOperatingConditionsWithIndex()[i]))
                    {
                        AddConditionalInput(new ConditionDependentPropertiesShaft(model.GetOperatingConditionsWithIndex()[i],
                            this));
                    }
                }
            }
            // Sorting before the base call means the base update sees the entries in
            // condition-index order.
            conditionalInput.Sort((i1, i2) => i1.OperatingConditionIndex.CompareTo(i2.OperatingConditionIndex));
            base.UpdateConditionDependentInput(model);
        }

        /// <summary>
        /// For each of five load kinds, sets the flag when any condition has a nonzero amount. Once
        /// a flag is true, its block is skipped, so the sign comes from the first condition with a
        /// nonzero value. Example: vertical loads 0, -5, +3 give verticalPointLoad true and
        /// directions[0] = -1, because the +3 entry is never examined.
        /// </summary>
        public void HasExternalLoads(out bool verticalPointLoad, out bool horizontalPointLoad, out bool verticalMoment, out bool horizontalMoment, out bool distributedLoad, out int[] directions)
        {
            verticalPointLoad = false;
            horizontalPointLoad = false;
            verticalMoment = false;
            horizontalMoment = false;
            distributedLoad = false;
            // Slot order: 0 vertical point load, 1 horizontal point load, 2 vertical moment, 3
            // horizontal moment, 4 vertical distributed load.
            directions = new int[5];
            bool positiveVL = true, positiveHL = true, positiveVM = true, positiveHM = true, positiveDL = true;

            foreach (var cdp in conditionalInput)
            {

                #region Point Load and Moment caused 
                // A zero amount leaves both the flag and the sign untouched, so zero entries
                // before the first nonzero one do not affect the direction.
                if (!verticalPointLoad)
                {
                    verticalPointLoad = Math.Abs(cdp.ExternalLoadVertical.Amount) > 0;
                    if (cdp.ExternalLoadVertical.Amount > 0)
                        positiveVL = true;

                    if (cdp.ExternalLoadVertical.Amount < 0)
                        positiveVL = false;
                }

                if (!horizontalPointLoad)
                {
                    horizontalPointLoad = Math.Abs(cdp.ExternalLoadHorizontal.Amount) > 0;
                    if (cdp.ExternalLoadHorizontal.Amount > 0)
                        positiveHL = true;

                    if (cdp.ExternalLoadHorizontal.Amount < 0)
                        positiveHL = false;
                }

                if (!verticalMoment)
                {
                    verticalMoment = Math.Abs(cdp.ExternalMomentVertical.Amount) > 0;
                    if (cdp.ExternalMomentVertical.Amount > 0)
                        positiveVM = true;

                    if (cdp.ExternalMomentVertical.Amount < 0)
                        positiveVM = false;
                }

                if (!horizontalMoment)
                {
                    horizontalMoment = Math.Abs(cdp.ExternalMomentHorizontal.Amount) > 0;
                    if (cdp.ExternalMomentHorizontal.Amount > 0)
                        positiveHM = true;

                    if (cdp.ExternalMomentHorizontal.Amount < 0)
                        positiveHM = false;
                }

                if (!distributedLoad)
                {
                    distributedLoad = Math.Abs(cdp.DistributedLoadVertical.Amount) > 0;
                    if (cdp.DistributedLoadVertical.Amount > 0)
                        positiveDL = true;

                    if (cdp.DistributedLoadVertical.Amount < 0)
                        positiveDL = false;
                }

                #endregion
            }

            // A kind with no nonzero amount in any condition keeps its default sign and reports
            // +1.
            directions[0] = positiveVL ? 1 : -1;
            directions[1] = positiveHL ? 1 : -1;
            directions[2] = positiveVM ? 1 : -1;
            directions[3] = positiveHM ? 1 : -1;
            directions[4] = positiveDL ? 1 : -1;
        }
        /// <summary>
        /// Each flag latches to true at the first condition that has a jack or temporary support
        /// and stays true for the rest of the loop.
        /// </summary>
        public void HasJackOrTemporarySupport(out bool hasJack, out bool hasTemporarySupport)
        {
            hasJack = false;
            hasTemporarySupport = false;
            foreach (var cdp in conditionalInput)
            {

                if (!hasJack)
                {
                    hasJack = cdp.Jack;
                }

                if (!hasTemporarySupport)
                {
                    hasTemporarySupport = cdp.TemporarySupport;
                }

            }
        }

        /// <summary>
        /// Matches the condition by Oid, so an entry that refers to another object with the same
        /// Oid still counts; a condition without an entry gives false.
        /// </summary>
        public bool HasJackInCondition(OperatingCondition oc)
        {
            bool hasJack = false;

            foreach (var cdp in conditionalInput.Where(cdp => cdp.OperatingCondition.Oid == oc.Oid))
            {
                if (cdp.Jack)
                {
                    hasJack = true;

                }
            }
            return hasJack;
        }

        /// <summary>
        /// Same Oid match as HasJackInCondition, reporting the temporary-support flag instead; a
        /// condition without an entry gives false.
        /// </summary>
        public bool HasTempSupport(OperatingCondition oc)
        {
            bool hasTempSupport = false;

            foreach (var cdp in conditionalInput.Where(cdp => cdp.OperatingCondition.Oid == oc.Oid))
            {
                if (cdp.TemporarySupport)
                {
                    hasTempSupport = true;
                }
            }

            return hasTempSupport;
        }

        /// <summary>
        /// Each read sorts the underlying list in place by condition index and copies it into a new
        /// BindingList. Adding or removing items in the returned list does not change this shaft,
        /// but the entries are the same objects, so edits to their properties do.
        /// </summary>
        [XmlIgnore]
        public BindingList<ConditionDependentPropertiesShaft> ConditionalInput
        {
            get
            {
                BindingList<ConditionDependentPropertiesShaft> cdp = new BindingList<ConditionDependentPropertiesShaft>();
                conditionalInput.Sort((i1, i2) => i1.OperatingConditionIndex.CompareTo(i2.OperatingConditionIndex));
                foreach (ConditionDependentPropertiesShaft c in conditionalInput)
                {
                    cdp.Add(c);
                }
                return cdp;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// The leading \r characters in the Category names are there to order the categories in a
        /// property grid; the visible category name is the text after them.
        /// </summary>
        [Description("Type of element")]
        [Category("\r\r\r\r\r\rBasis")]
        [ReadOnly(true)]
        public string Type
        {
            get => _type;
            set => _type = value;
        }

        /// <summary>
        /// Accepts lengths strictly between zero and 1000 m: 0 throws, 999.9 m is accepted, and
        /// exactly 1000 m throws.
        /// </summary>
        [Description("Length of element")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        public virtual Length Length
        {
            get => _length;
            set
            {
                // While the model is being loaded from XML, the stored value is taken as it is, so
                // a file cannot fail to load on these range checks.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount <= 0)
                    {
                        throw new NmcpException("Length should be greater than zero");
                    }
                    else if (value >= (1000 * Length.Meter))
                    {
                        throw new NmcpException("Length should be smaller than 1000 m");
                    }
                }
                _length = value;
            }
        }

        /// <summary>
        /// Setting the aft outer diameter writes the same value to the forward end as well, turning
        /// a cone back into a cylinder. To make a cone, set DiameterOuterFwd afterwards. Example:
        /// aft 0.5 and fwd 0.4, then set aft 0.6, gives 0.6 at both ends.
        /// </summary>
        [Description("Aft outer diameter of element")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        public Length DiameterOuterAft
        {
            get => _diameterOuterAft;
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    // An equal value returns before any check or write, so re-entering the current
                    // aft diameter keeps an existing cone: aft 0.5 with fwd 0.4 stays a cone when
                    // 0.5 is set again.
                    if (_diameterOuterAft == value)
                    {
                        return;
                    }

                    if (value.Amount <= 0)
                    {
                        throw new NmcpException("DiameterOuterAft should be greater than zero");
                    }
                    else if (value >= (1000 * Length.Meter))
                    {
                        throw new NmcpException("DiameterOuterAft should be smaller than 1000 m");
                    }
                    else if (value <= _diameterInner)
                    {
                        throw new NmcpException("DiameterOuterAft should be greater than DiameterInner");
                    }

                    if (_dataModel != null)
                    {
                        // FindShaftAtPosition is looked up with this element's aft position; its
                        // forward bore must stay narrower than this aft outer diameter so the two
                        // elements still overlap at the joint.
                        var shaftBefore = _dataModel.FindShaftAtPosition(Position.Amount);
                        if (shaftBefore != null)
                        {
                            if (value <= shaftBefore.DiameterInnerFwd)
                            {
                                throw new NmcpException(
                                    "DiameterOuterAft should be greater than DiameterInnerFwd of aft shaft.");
                            }
                        }
                    }

                    // The forward end is written first; both fields then hold the new value before
                    // the cone check runs.
                    _diameterOuterFwd = value;
                    _diameterOuterAft = value;
                    ClearJackAndTempSupportIfCone();
                }
                else
                {
                    _diameterOuterAft = value;
                }
            }
        }

        /// <summary>
        /// Accepts values strictly between zero and 1000 m that exceed this element's forward bore
        /// and the aft bore of the element found at PositionFwd. A new value that differs from the
        /// aft diameter makes the element a cone. That clears jack and temporary-support settings
        /// in every condition.
        /// </summary>
        [Description("Forward outer diameter of element")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        public virtual Length DiameterOuterFwd
        {
            get => _diameterOuterFwd;
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount <= 0)
                    {
                        throw new NmcpException("DiameterOuterFwd should be greater than zero");
                    }
                    else if (value >= (1000 * Length.Meter))
                    {
                        throw new NmcpException("DiameterOuterFwd should be smaller than 1000 m");
                    }
                    else if (value <= _diameterInnerFwd)
                    {
                        throw new NmcpException("DiameterOuterFwd should be greater than DiameterInnerFwd");
                    }

                    if (_dataModel != null)
                    {
                        // The forward neighbour is located from PositionFwd; its aft bore must
                        // stay below this forward outer diameter.
                        var shaftFwd = _dataModel.FindFwdShaftAtPosition(PositionFwd.Amount);
                        if (shaftFwd != null)
                        {
                            if (value <= shaftFwd.DiameterInner)
                            {
                                throw new NmcpException(
                                    "DiameterOuterFwd should be greater than DiameterInner of fwd shaft.");
                            }
                        }
                    }

                    _diameterOuterFwd = value;
                    ClearJackAndTempSupportIfCone();
                }
                else
                {
                    _diameterOuterFwd = value;
                }
            }
        }

        /// <summary>
        /// Shown as DiameterInnerAft in the grid. Zero is allowed, for a solid section. The value
        /// must stay below this aft outer diameter and below the forward outer diameter of the
        /// element found at Position.
        /// </summary>
        [Description("Inner diameter of element")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        [DisplayName("DiameterInnerAft")]
        public virtual Length DiameterInner
        {
            get => _diameterInner;
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                    {
                        throw new NmcpException("DiameterInnerAft should be greater than or equal to zero");
                    }
                    else if (value >= (1000 * Length.Meter))
                    {
                        throw new NmcpException("DiameterInnerAft should be smaller than 1000");
                    }
                    else if (value >= _diameterOuterAft)
                    {
                        throw new NmcpException("DiameterInnerAft should be smaller than DiameterOuterAft");
                    }

                    if (_dataModel != null)
                    {
                        var shaftBefore = _dataModel.FindShaftAtPosition(Position.Amount);
                        if (shaftBefore != null)
                        {
                            if (value >= shaftBefore.DiameterOuterFwd)
                            {
                                throw new NmcpException(
                                    "DiameterInnerAft should be smaller than DiameterOuterFwd of aft shaft.");
                            }
                        }
                    }

                    _diameterInner = value;
                    // The forward bore follows the aft bore when it is still zero or when the new
                    // value fits inside the forward outer diameter. Example: outer fwd 0.4, inner
                    // fwd 0.1, set inner aft 0.2: because 0.2 < 0.4, inner fwd also becomes 0.2.
                    if (_diameterInnerFwd.Amount == 0 || value < _diameterOuterFwd)
                    {
                        _diameterInnerFwd = value;
                    }
                }
                else
                {
                    _diameterInner = value;
                }
            }
        }

        /// <summary>
        /// Zero is allowed; the value must stay below this element's forward outer diameter and
        /// below the aft outer diameter of the element found at PositionFwd.
        /// </summary>
        [Description("Forward inner diameter of element")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        public virtual Length DiameterInnerFwd
        {
            get => _diameterInnerFwd;
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                    {
                        throw new NmcpException("DiameterInnerFwd should be greater than or equal to zero");
                    }
                    else if (value >= (1000 * Length.Meter))
                    {
                        throw new NmcpException("DiameterInnerFwd should be smaller than 1000");
                    }
                    else if (value >= _diameterOuterFwd)
                    {
                        throw new NmcpException("DiameterInnerFwd should be smaller than DiameterOuterFwd");
                    }

                    if (_dataModel != null)
                    {
                        var shaftFwd = _dataModel.FindFwdShaftAtPosition(PositionFwd.Amount);
                        if (shaftFwd != null)
                        {
                            if (value >= shaftFwd.DiameterOuterAft)
                            {
                                throw new NmcpException(
                                    "DiameterInnerFwd should be smaller than DiameterOuterAft of fwd shaft.");
                            }
                        }
                    }
                }

                // This write sits outside the serialization test, so it runs both while loading
                // and after the checks pass.
                _diameterInnerFwd = value;
            }
        }

        /// <summary>
        /// ReadOnly only blocks editing in the property grid. The diameter setters use this value
        /// to look up the aft neighbour, so it must be current before diameters are edited.
        /// </summary>
        [Description("Position of element")]
        [Category("\r\r\r\r\rGeneral")]
        [ReadOnly(true)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (large)")]
        public override Length Position
        {
            get => _position;
            set => _position = value;
        }

        /// <summary>
        /// The forward-diameter setters look up the forward neighbour with this value.
        /// </summary>
        [Description("Forward position of element")]
        [Category("\r\r\r\r\rGeneral")]
        [ReadOnly(true)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (large)")]
        public Length PositionFwd
        {
            get => _positionFwd;
            set => _positionFwd = value;
        }

        /// <summary>
        /// A plain stored value; nothing in this class computes or refreshes it.
        /// </summary>
        [Description("Calculated mass according to the the shaft geometry and density")]
        [Category("\r\r\r\r\rGeneral")]
        [ReadOnly(true)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Mass")]
        public Mass MassCalculated
        {
            get => _massCalculated;
            set => _massCalculated = value;
        }

        /// <summary>
        /// Also stored as given; the summing it describes happens elsewhere.
        /// </summary>
        [Description("The sum of MassCalculated for selected shaft elements")]
        [Category("\r\r\r\r\rGeneral")]
        [ReadOnly(true)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Mass")]
        public Mass MassCalculatedTotal
        {
            get => _massCalculatedTotal;
            set => _massCalculatedTotal = value;
        }

        [Description("Concentrated mass")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Mass")]
        public Mass MassConcentrated
        {
            get => _massConcentrated;
            set => _massConcentrated = value;
        }

        [Description("Concentrated mass name")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(ConcentratedMassTypeConvert))]
        public string MassName
        {
            get => _massName;
            set => _massName = value;
        }

        /// <summary>
        /// After storing Jp, fills in the diametral inertia when that is zero or negative, writing
        /// its Amount in place. Example: Jp 10 with Jd 0 gives Jd 5; with Jd already 3, Jd stays 3.
        /// </summary>
        [Description("Polar mass moment of inertia \n" +
                     "Apply to the concentrated mass")]
        [Category("\r\r\rWhirling (mass concentrated)")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Mass moment of inertia")]
        public MassMomentOfInertia PolarMassMomentOfInertia
        {
            get => _polarMassMomentOfInertia;
            set
            {
                _polarMassMomentOfInertia = value;
                // Default Jd=0.5*Jp
                if (!ObjectXMLSerializerHelper.IsSerializing && _diametralMassMomentOfInertia.Amount <= 0)
                {
                    _diametralMassMomentOfInertia.Amount = 0.5 * _polarMassMomentOfInertia.Amount;
                }
            }
        }

        /// <summary>
        /// A zero or negative Jd is replaced at once by half of the current Jp. Example: Jp 10 and
        /// Jd set to 0 gives Jd 5. With Jp still 0, Jd becomes 0.
        /// </summary>
        [Description("Diametral mass moment of inertia \n" +
                     "Apply to the concentrated mass \n" +
                     "Default value Jd=0.5*Jp")]
        [Category("\r\r\rWhirling (mass concentrated)")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Mass moment of inertia")]
        public MassMomentOfInertia DiametralMassMomentOfInertia
        {
            get => _diametralMassMomentOfInertia;
            set
            {
                _diametralMassMomentOfInertia = value;
                // Default Jd=0.5*Jp
                if (!ObjectXMLSerializerHelper.IsSerializing && _diametralMassMomentOfInertia.Amount <= 0)
                {
                    _diametralMassMomentOfInertia.Amount = 0.5 * _polarMassMomentOfInertia.Amount;
                }
            }
        }

        public Propeller Propeller { get; set; }

        #endregion properties

        #region material properties

        /// <summary>
        /// This object is serialized, while the pass-through properties below are XmlIgnore, so
        /// material data is stored once through this member.
        /// </summary>
        public MaterialProperties MaterialProperties
        {
            get => _material;
            set => _material = value;
        }

        /// <summary>
        /// The material properties below read and write the shared material object directly, so an
        /// edit made here is visible to every holder of that same MaterialProperties instance.
        /// </summary>
        [Description("Material name of element")]
        [Category("\r\r\r\rMaterial data")]
        [XmlIgnore]
        public string MaterialName
        {
            get => _material.Type;
            set => _material.Type = value;
        }

        [Description("Density of element")]
        [Category("\r\r\r\rMaterial data")]
        [XmlIgnore]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Density")]
        public MassDensity Density
        {
            get => _material.Density;
            set => _material.Density = value;
        }

        [Description("Elastic modulus of element")]
        [Category("\r\r\r\rMaterial data")]
        [XmlIgnore]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Elastic and shear modulus")]
        public Stress ElasticModulus
        {
            get => _material.ElasticModulus;
            set => _material.ElasticModulus = value;
        }

        [Description("Shear modulus of element")]
        [Category("\r\r\r\rMaterial data")]
        [XmlIgnore]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Elastic and shear modulus")]
        public Stress ShearModulus
        {
            get => _material.ShearModulus;
            set => _material.ShearModulus = value;
        }

        /// <summary>
        /// The chosen buoyancy case also decides which fluid density, if any, GetToolTipText lists.
        /// </summary>
        [Description("Buoyancy correction of element")]
        [Category("\r\r\r\rMaterial data")]
        [XmlIgnore]
        public MaterialProperties.BuoyancyEnum BuoyancyCorrection
        {
            get => _material.Buoyancy;
            set => _material.Buoyancy = value;
        }

        [Description("Water Density")]
        [Category("\r\r\r\rMaterial data")]
        [XmlIgnore]
        [TypeConverter(typeof(WaterDensityTypeConverter))]
        [SaDisplayFormat(UnitName = "Density")]
        public MassDensity WaterDensity
        {
            get => _material.WaterDensity;
            set => _material.WaterDensity = value;
        }

        [Description("Oil Density")]
        [Category("\r\r\r\rMaterial data")]
        [XmlIgnore]
        [TypeConverter(typeof(OilDensityTypeConverter))]
        [SaDisplayFormat(UnitName = "Density")]
        public MassDensity OilDensity
        {
            get => _material.OilDensity;
            set => _material.OilDensity = value;
        }

        /// <summary>
        /// Stored as given and shown read-only; this class does not compute it.
        /// </summary>
        [Description("Buoyancy effect by the shaft geometry and the density of immersed fluid.")]
        [Category("\r\r\r\rMaterial data")]
        [ReadOnly(true)]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Mass")]
        public Mass MassBuoyancy
        {
            get => _massBuoyancy;
            set => _massBuoyancy = value;
        }

        #endregion

        /// <summary>
        /// Returns the second ConditionDependentState text when any condition has a nonzero
        /// distributed load, point load, moment or force offset, and the first text otherwise. It
        /// is read-only text; editing goes through ShaftLoadsEditor.
        /// </summary>
        [XmlIgnore]
        [ReadOnly(true)]
        [Editor(typeof(ShaftLoadsEditor), typeof(UITypeEditor))]
        [Category("\r\r\r\rCondition dependent")]
        [Description("Specify external load")]
        public string Loads
        {
            get
            {
                string state = SaUtilities.ConditionDependentState[0];
                if (ConditionalInput != null)
                {
                    foreach (var cdp in conditionalInput)
                    {
                        if (!cdp.DistributedLoadVertical.Amount.AreEqual(0) ||
                            !cdp.ExternalLoadVertical.Amount.AreEqual(0) ||
                            !cdp.ExternalMomentVertical.Amount.AreEqual(0) ||
                            !cdp.ExternalMomentHorizontal.Amount.AreEqual(0) ||
                            !cdp.ExternalLoadHorizontal.Amount.AreEqual(0) ||
                            !cdp.ExternalForceOffset.Amount.AreEqual(0)
                        )
                        {
                            state = SaUtilities.ConditionDependentState[1];
                        }
                    }
                }
                return state;
            }
        }

        /// <summary>
        /// The test depends on the runtime type. For Flange and ShrinkFit (including subclasses),
        /// only gap/sag or a jack counts. For every other type, a jack, a temporary support or a
        /// nonzero temporary-support offset counts.
        /// </summary>
        [XmlIgnore]
        [ReadOnly(true)]
        [Editor(typeof(ShaftVerificationEditor), typeof(UITypeEditor))]
        [Category("\r\r\r\rCondition dependent")]
        [Description("Specify jack, temporary support, gap and sag")]
        public string Verification
        {
            get
            {
                string state = SaUtilities.ConditionDependentState[0];
                if (ConditionalInput != null)
                {
                    foreach (var cdp in conditionalInput)
                    {
                        if (this is Flange)
                        {
                            if (cdp.GapSag || cdp.Jack)
                                state = SaUtilities.ConditionDependentState[1];
                        }
                        else if (this is ShrinkFit)
                        {
                            if (cdp.GapSag || cdp.Jack)
                                state = SaUtilities.ConditionDependentState[1];
                        }
                        else if (cdp.Jack ||
                                 cdp.TemporarySupport ||
                                 !cdp.TemporarySupportOffset.Amount.AreEqual(0))
                        {
                            state = SaUtilities.ConditionDependentState[1];
                        }
                    }
                }
                return state;
            }
        }

        /// <summary>
        /// Hidden from the property grid by Browsable(false), so it can only be set from code.
        /// </summary>
        [Description("Set slope limitations")]
        [Category("\r\rOptimization data")]
        [Browsable(false)]
        public bool SetSlopeLimits{ get; set; } = false;

        /// <summary>
        /// Setting the value it already holds does nothing, and a negative value throws. Otherwise
        /// every other shaft's limit is reset to zero. Example: shaft A at 2.0 mm/m, then B set to
        /// 1.5, leaves A at 0. Setting B to 0 also clears the others.
        /// </summary>
        [Description("Max slope, [mm/m]")]
        [Category("\r\rOptimization data")]
        [TypeConverter(typeof(OptimizationSlopeTypeConverter))]
        [Browsable(false)]
        public double MaxSlope
        {
            get => _maxSlope;
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing && !_maxSlope.AreEqual(value))
                {
                    if (value < 0.0)
                    {
                        throw new NmcpException("MaxSlope should be greater than or equal to zero");
                    }
                    _maxSlope = value;
                    if (DataModel != null)
                    {
                        // The foreach casts every element to Shaft, so all of DataModel.Elements
                        // must be Shaft instances here or the loop throws InvalidCastException.
                        foreach (Shaft shaft in DataModel.Elements)
                        {
                            if (shaft.Oid != Oid)
                                shaft._maxSlope = 0.0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The flag is stored before the serialization test, so it loads from XML like a plain
        /// field. Switching it on with a model attached adopts generator settings from other shafts
        /// that already have the flag and a reference condition. Switching it off changes nothing
        /// else.
        /// </summary>
        [Description("Set as 'true' if consider magnetic force during the calculation. This applies a magnetic pull at " +
                     "the right side of the chosen element.")]
        [Category("\rShaft generator data")]
        public bool ConsiderMagneticForce
        {
            get => _considerMagneticForce;
            set 
            {
                _considerMagneticForce = value;

                if (ObjectXMLSerializerHelper.IsSerializing) return; // Should not perform this logic for serialisation

                if (_considerMagneticForce && DataModel != null)
                {
                    // Candidates exclude this shaft and the exact types Flange, ShrinkFit and
                    // Spacerring; subclasses of those three are not filtered by these exact-type
                    // tests.
                    var shaftWithMagneticExisting = DataModel
                        .Elements.OfType<Shaft>().ToList()
                        .FindAll(shaft => shaft != this 
                                          && shaft.ConsiderMagneticForce 
                                          && !string.IsNullOrEmpty(shaft.ReferenceCondition)
                                          && shaft.GetType() != typeof(Flange)
                                          && shaft.GetType() != typeof(ShrinkFit)
                                          && shaft.GetType() != typeof(Spacerring));

                    var shaftWithMagneticFirst = shaftWithMagneticExisting?.FirstOrDefault();

                    // The reference condition is settled first, then the open-condition flag, then
                    // the numeric generator values.
                    SetReferenceCondition(shaftWithMagneticFirst);
                    SetApplyToOpenCondition(shaftWithMagneticFirst);
                    SetMagneticProperties(shaftWithMagneticExisting);
                }
            }
        }

        /// <summary>
        /// With no operating conditions, nothing changes. If another magnetic shaft exists, its
        /// reference is copied through the public setter, which also resolves the condition Oid.
        /// Otherwise an empty or no-longer-matching reference falls back to the first condition's
        /// IndexAndName.
        /// </summary>
        private void SetReferenceCondition(Shaft shaftWithMagneticFirst)
        {
            if (DataModel.OperatingConditions == null || DataModel.OperatingConditions.Count == 0) return;

            if (shaftWithMagneticFirst != null)
            {
                ReferenceCondition = shaftWithMagneticFirst.ReferenceCondition;
            }
            else if (string.IsNullOrEmpty(ReferenceCondition) || 
                     !DataModel.OperatingConditions.Any(oc => oc.IndexAndName == ReferenceCondition))
            {
                ReferenceCondition = DataModel.OperatingConditions.FirstOrDefault().IndexAndName;
            }
        }

        /// <summary>
        /// Without another magnetic shaft, this shaft keeps its own open-condition flag.
        /// </summary>
        private void SetApplyToOpenCondition(Shaft shaftWithMagneticFirst)
        {
            if (shaftWithMagneticFirst != null)
            {
                ApplyToOpenCondition = shaftWithMagneticFirst.ApplyToOpenCondition;
            }
        }

        /// <summary>
        /// Returning on an empty list matters because each helper below reads element [0] of the
        /// values it collects.
        /// </summary>
        private void SetMagneticProperties(List<Shaft> shaftWithMagneticExisting)
        {
            if (!shaftWithMagneticExisting.Any()) return;

            SetUMP(shaftWithMagneticExisting);
            SetAirGap(shaftWithMagneticExisting);
            SetInitialEccentricityVertical(shaftWithMagneticExisting);
            SetInitialEccentricityHorizontal(shaftWithMagneticExisting);
        }

        /// <summary>
        /// Adopts the other shafts' UMP only when they all compare equal and this shaft's own value
        /// is still zero. Example: others at 5 and 5 with this at 0 gives 5; others at 5 and 6
        /// leave 0.
        /// </summary>
        private void SetUMP(List<Shaft> shaftWithMagneticExisting)
        {
            List<TranslationalStiffness> uMPValuesExisting = shaftWithMagneticExisting.Select(s => s.UMP).ToList();

            if (uMPValuesExisting.All(e => e == uMPValuesExisting[0]) && _unbalancedMagneticPull.Amount == 0.0)
            {
                SetUMP(uMPValuesExisting[0]);
            }
        }

        /// <summary>
        /// Adopts the shared air gap when all others agree and this shaft's gap is zero or still
        /// the 2 mm starting value; any other user-entered gap is kept.
        /// </summary>
        private void SetAirGap(List<Shaft> shaftWithMagneticExisting)
        {
            List<Length> airGapValuesExisting = shaftWithMagneticExisting.Select(s => s.AirGap).ToList();

            if (airGapValuesExisting.All(e => e == airGapValuesExisting[0]))
            {
                if (_airGap.Amount == 0.0 || _airGap == 2*Length.Millimeter)
                {
                    SetAirGap(airGapValuesExisting[0]);
                }
            }
        }

        /// <summary>
        /// Adopts the shared vertical eccentricity only when all others agree and this shaft's own
        /// value is still zero.
        /// </summary>
        private void SetInitialEccentricityVertical (List<Shaft> shaftWithMagneticExisting)
        {
            List<Length> eccentricityVerticalValuesExisting = shaftWithMagneticExisting.Select(s => s.InitialEccentricityVertical).ToList();

            if (eccentricityVerticalValuesExisting.All(e => e == eccentricityVerticalValuesExisting[0]) && _initialEccentricityVertical.Amount == 0.0)
            {
                SetInitialEccentricityVertical(eccentricityVerticalValuesExisting[0]);
            }
        }

        /// <summary>
        /// Same rule as the vertical case, applied to the horizontal eccentricity.
        /// </summary>
        private void SetInitialEccentricityHorizontal(List<Shaft> shaftWithMagneticExisting)
        {
            List<Length> eccentricityHorizontalValuesExisting = shaftWithMagneticExisting.Select(s => s.InitialEccentricityHorizontal).ToList();

            if (eccentricityHorizontalValuesExisting.All(e => e == eccentricityHorizontalValuesExisting[0]) && _initialEccentricityHorizontal.Amount == 0.0)
            {
                SetInitialEccentricityHorizontal(eccentricityHorizontalValuesExisting[0]);
            }
        }

        /// <summary>
        /// Zero and positive values are accepted; a negative value throws. When at least two
        /// qualifying generator shafts exist (this one can be one of them), a Yes/No dialog asks
        /// whether to copy the value to the rest. The copy uses the private SetUMP, so the other
        /// shafts neither re-check nor prompt again.
        /// </summary>
        [Description("Unbalanced magnetic pull force per unit of eccentricity.")]
        [Category("\rShaft generator data")]
        [TypeConverter(typeof(ShaftGeneratorConverter))]
        [SaDisplayFormat(UnitName = "Stiffness (pedestal)")]
        public TranslationalStiffness UMP
        {
            get => _unbalancedMagneticPull;
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount >= 0.0)
                    {
                        _unbalancedMagneticPull = value;

                        if (DataModel != null)
                        {
                            var shaftWithMagneticExisting = DataModel
                                .Elements.OfType<Shaft>().ToList()
                                .FindAll(shaft => shaft.ConsiderMagneticForce
                                                  && !string.IsNullOrEmpty(shaft.ReferenceCondition)
                                                  && shaft.GetType() != typeof(Flange)
                                                  && shaft.GetType() != typeof(ShrinkFit)
                                                  && shaft.GetType() != typeof(Spacerring));

                            // The dialog is raised from the model setter itself, so any set made
                            // from code with a model attached, outside XML loading, can open it.
                            if (shaftWithMagneticExisting?.Count >= 2 &&
                                MessageBox.Show("Would you like to set all UMP values to be the same?",
                                    "UMP", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                foreach (var shaft in shaftWithMagneticExisting)
                                {
                                    if (shaft != this)
                                        shaft.SetUMP(value);
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new NmcpException("Unbalanced magnetic pull should be no less than 0.0.");
                    }
                }
                else
                {
                    _unbalancedMagneticPull = value;
                }
            }
        }

        /// <summary>
        /// Writes the field without range checks, propagation or a dialog; it is used when copying
        /// values between shafts.
        /// </summary>
        private void SetUMP(TranslationalStiffness value)
        {
            _unbalancedMagneticPull = value;
        }

        /// <summary>
        /// Must be strictly positive: zero is rejected here, unlike UMP, which accepts zero.
        /// Propagation to other generator shafts follows the same dialog pattern as UMP.
        /// </summary>
        [Description("Generator diametrical air gap")]
        [Category("\rShaft generator data")]
        [TypeConverter(typeof(ShaftGeneratorConverter))]
        [SaDisplayFormat(UnitName = "Length (very small)")]
        public Length AirGap
        {
            get => _airGap;
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount > 0.0)
                    {
                        _airGap = value;

                        if (DataModel != null)
                        {
                            var shaftWithMagneticExisting = DataModel
                                .Elements.OfType<Shaft>().ToList()
                                .FindAll(shaft => shaft.ConsiderMagneticForce
                                                  && !string.IsNullOrEmpty(shaft.ReferenceCondition)
                                                  && shaft.GetType() != typeof(Flange)
                                                  && shaft.GetType() != typeof(ShrinkFit)
                                                  && shaft.GetType() != typeof(Spacerring));

                            if (shaftWithMagneticExisting?.Count >= 2 &&
                                MessageBox.Show("Would you like to set all AirGap values to be the same?",
                                    "AirGap", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                foreach (var shaft in shaftWithMagneticExisting)
                                {
                                    if (shaft != this)
                                        shaft.SetAirGap(value);
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new NmcpException("AirGap should be greater than 0.0.");
                    }
                }
                else
                {
                    _airGap = value;
                }
            }
        }

        /// <summary>
        /// Field-only write used by propagation and by SetAirGap(list); it skips the positive-value
        /// check.
        /// </summary>
        private void SetAirGap(Length value)
        {
            _airGap = value;
        }

        /// <summary>
        /// Text that is empty, unchanged or not an existing condition's IndexAndName is ignored
        /// without an error. An accepted value also stores the condition's Oid. It is then pushed
        /// to the other flagged shafts whose exact type is Shaft. Each of those calls this setter
        /// again, and the recursion stops because a shaft that already holds the value fails the
        /// inequality test.
        /// </summary>
        [Description("Reference condition.")]
        [Category("\rShaft generator data")]
        [TypeConverter(typeof(ReferenceConditionConverter))]
        public string ReferenceCondition
        {
            get => _referenceCondition;
            set 
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (!string.IsNullOrEmpty(value)
                        && _referenceCondition != value
                        && DataModel != null 
                        && DataModel.OperatingConditions != null
                        && DataModel.OperatingConditions.Count > 0
                        && DataModel.OperatingConditions.Any(q => q.IndexAndName == value))
                    {
                        var conditionReference = DataModel.OperatingConditions.FirstOrDefault(q => q.IndexAndName == value);
                        _referenceCondition = value;
                        ReferenceConditionOid = conditionReference.Oid;

                        foreach (var shaft in DataModel.Elements.OfType<Shaft>())
                        {
                            if (shaft != null
                                && shaft != this
                                && shaft.ConsiderMagneticForce
                                && shaft.GetType() == typeof(Shaft)
                                && shaft.GetType() != typeof(Flange)
                                && shaft.GetType() != typeof(ShrinkFit)
                                && shaft.GetType() != typeof(Spacerring))
                            {
                                shaft.ReferenceCondition = value;
                                shaft.ReferenceConditionOid = conditionReference.Oid;
                            }
                        }
                    }
                }
                else
                {
                    _referenceCondition = value;
                }
            }
        }
        /// <summary>
        /// Kept in step with ReferenceCondition by its setter, so the chosen condition can be
        /// matched by identity rather than by its display text.
        /// </summary>
        public Guid ReferenceConditionOid { get; set; }

        /// <summary>
        /// Any sign is accepted; the sign gives the direction described above. The value is stored
        /// before the serialization test and is offered to the other generator shafts through the
        /// same Yes/No dialog.
        /// </summary>
        [Description("Vertical initial eccentricity, this values will be referred to the reference condition. " +
                     "Positive eccentricity means the shaft center is above the stator center.")]
        [Category("\rShaft generator data")]
        [TypeConverter(typeof(ShaftGeneratorConverter))]
        [SaDisplayFormat(UnitName = "Length (very small)")]
        public Length InitialEccentricityVertical
        {
            get => _initialEccentricityVertical;
            set 
            {
                _initialEccentricityVertical = value;

                if (!ObjectXMLSerializerHelper.IsSerializing && DataModel != null)
                {
                    var shaftWithMagneticExisting = DataModel
                                                        .Elements.OfType<Shaft>().ToList()
                                                        .FindAll(shaft => shaft.ConsiderMagneticForce
                                                                          && !string.IsNullOrEmpty(shaft.ReferenceCondition)
                                                                          && shaft.GetType() != typeof(Flange)
                                                                          && shaft.GetType() != typeof(ShrinkFit)
                                                                          && shaft.GetType() != typeof(Spacerring));

                    if (shaftWithMagneticExisting?.Count >= 2 &&
                        MessageBox.Show("Would you like to set all InitialEccentricityVertical values to be the same?",
                            "InitialEccentricityVertical", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        foreach (var shaft in shaftWithMagneticExisting)
                        {
                            if (shaft != this)
                                shaft.SetInitialEccentricityVertical(value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Field-only write used when another shaft copies its vertical eccentricity here.
        /// </summary>
        private void SetInitialEccentricityVertical(Length value)
        {
            _initialEccentricityVertical = value;
        }

        [Description("Horizontal initial eccentricity, this values will be referred to the reference condition. " +
                     "Positive eccentricity means the shaft center is on port side of the stator center.")]
        [Category("\rShaft generator data")]
        [TypeConverter(typeof(ShaftGeneratorConverter))]
        [SaDisplayFormat(UnitName = "Length (very small)")]
        public Length InitialEccentricityHorizontal
        {
            get => _initialEccentricityHorizontal;
            set 
            {
                _initialEccentricityHorizontal = value;

                if (!ObjectXMLSerializerHelper.IsSerializing && DataModel != null)
                {
                    var shaftWithMagneticExisting = DataModel
                                                        .Elements.OfType<Shaft>().ToList()
                                                        .FindAll(shaft => shaft.ConsiderMagneticForce
                                                                          && !string.IsNullOrEmpty(shaft.ReferenceCondition)
                                                                          && shaft.GetType() != typeof(Flange)
                                                                          && shaft.GetType() != typeof(ShrinkFit)
                                                                          && shaft.GetType() != typeof(Spacerring));

                    if (shaftWithMagneticExisting?.Count >= 2 &&
                        MessageBox.Show("Would you like to set all InitialEccentricityHorizontal values to be the same?",
                            "InitialEccentricityHorizontal", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        foreach (var shaft in shaftWithMagneticExisting)
                        {
                            if (shaft != this)
                                shaft.SetInitialEccentricityHorizontal(value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Field-only write used when another shaft copies its horizontal eccentricity here.
        /// </summary>
        private void SetInitialEccentricityHorizontal(Length value)
        {
            _initialEccentricityHorizontal = value;
        }

        /// <summary>
        /// Returns the second state text when any condition has a nonzero hull deflection or
        /// vertical thermal expansion, and the first state text otherwise.
        /// </summary>
        [Description("Generator stator offset for each condition.")]
        [Category("\rShaft generator data")]
        [Editor(typeof(ShaftGeneratorOffsetsEditor), typeof(UITypeEditor))]
        public string OffsetsCorrection
        {
            get
            {
                string state = SaUtilities.ConditionDependentState[0];
                if (ConditionalInput != null)
                {
                    if (conditionalInput.Any(cdpb => !cdpb.HullDeflection.Amount.AreEqual(0) ||
                                                     !cdpb.ThermalExpansionVertical.Amount.AreEqual(0)))
                    {
                        state = SaUtilities.ConditionDependentState[1];
                    }
                }
                return state;
            }
        }

        [Description("Set as 'True' to include magnetic force to the open shaft condition calculation.")]
        [Category("\rShaft generator data")]
        [TypeConverter(typeof(ApplyToOpenConditionTypeConverter))]
        public bool ApplyToOpenCondition
        {
            get => _applyToOpenCondition;
            set => _applyToOpenCondition = value;
        }

        [XmlIgnore]
        public Length InitialBalanceOffsetVertical
        {
            get => _initialBalanceOffsetVertical;
            set => _initialBalanceOffsetVertical = value;
        }

        [XmlIgnore]
        public Length InitialBalanceOffsetHorizontal
        {
            get => _initialBalanceOffsetHorizontal;
            set => _initialBalanceOffsetHorizontal = value;
        }

        [XmlIgnore]
        public Length InitialBalanceOffsetVerticalJack
        {
            get => _initialBalanceOffsetVerticalJack;
            set => _initialBalanceOffsetVerticalJack = value;
        }

        /// <summary>
        /// Returns |UMP| times the vertical eccentricity when the flag is on and both amounts are
        /// nonzero, and 0 otherwise, so the sign comes from the eccentricity alone. Example: UMP
        /// amount 2,000,000 and eccentricity -0.0005 give -1000.
        /// </summary>
        [XmlIgnore]
        public double InitialMagneticForceVertical
        {
            get
            {
                if (ConsiderMagneticForce
                    && Math.Abs(UMP.Amount) > 0.0
                    && Math.Abs(InitialEccentricityVertical.Amount) > 0.0)
                {
                    return Math.Abs(UMP.Amount) * InitialEccentricityVertical.Amount;
                }
                return 0.0;
            }
        }

        /// <summary>
        /// Same rule as the vertical force, using the horizontal eccentricity: UMP amount 2,000,000
        /// and eccentricity 0.001 give 2000.
        /// </summary>
        [XmlIgnore]
        public double InitialMagneticForceHorizontal
        {
            get
            {
                if (ConsiderMagneticForce
                    && Math.Abs(UMP.Amount) > 0.0
                    && Math.Abs(InitialEccentricityHorizontal.Amount) > 0.0)
                {
                    return Math.Abs(UMP.Amount) * InitialEccentricityHorizontal.Amount;
                }
                return 0.0;
            }
        }

        public string OidString => " [" + _oid + "]";

        /// <summary>
        /// Builds multi-line tooltip text. The geometry and material lines are added only for
        /// shaft-related object types, and the fluid density line appears only for the in-water and
        /// in-oil buoyancy cases.
        /// </summary>
        public override string GetToolTipText(ShaftObjectType type)
        {
            string info = type + "\n";

            if (_diameterOuterAft != _diameterOuterFwd)
            {
                // A cone replaces the whole header, so the object type name is not shown for
                // cones.
                info = "Cone\n";
            }
            info += "\n";

            if (ModelUtilities.IsShaftRelatedType(type))
            {
                info += "Index:\t" + _index + "\n";
                info += "Pos:\t" + UnitSettingMgr.GetDisplayString(_position, "Length (large)", true, false) + "\n";
                info += "Length:\t" + UnitSettingMgr.GetDisplayString(_length, "Length (small)", true, false) + "\n";
                info += "Daft:\t" + UnitSettingMgr.GetDisplayString(_diameterOuterAft, "Length (small)", true, false) + "\n";
                info += "Dfwd:\t" + UnitSettingMgr.GetDisplayString(_diameterOuterFwd, "Length (small)", true, false) + "\n";
                info += "DiAft:\t" + UnitSettingMgr.GetDisplayString(_diameterInner, "Length (small)", true, false) + "\n";
                info += "DiFwd:\t" + UnitSettingMgr.GetDisplayString(_diameterInnerFwd, "Length (small)", true, false) + "\n\n";

                string strDensity, strWaterDensity,strElasMod, strSheaMod,strOilDensity;
                MaterialProperties mp = MaterialProperties;
                if (mp != null)
                {
                    // The density amounts are wrapped as kg/m³ quantities before formatting, so
                    // the display uses the user's chosen density unit.
                    strDensity = UnitSettingMgr.GetDisplayString(mp.Density.Amount * MassDensity.KilogramPerMeterCubed, "Density", true, false);
                    strWaterDensity = UnitSettingMgr.GetDisplayString(mp.WaterDensity.Amount * MassDensity.KilogramPerMeterCubed, "Density", true, false);
                    strOilDensity = UnitSettingMgr.GetDisplayString(mp.OilDensity.Amount * MassDensity.KilogramPerMeterCubed, "Density", true, false);
                    strElasMod = UnitSettingMgr.GetDisplayString(mp.ElasticModulus, "Elastic and shear modulus", true, false);
                    strSheaMod = UnitSettingMgr.GetDisplayString(mp.ShearModulus, "Elastic and shear modulus", true, false);
                }
                else
                {
                    // Without a material, the type name comes from a fresh MaterialProperties, and
                    // the densities and moduli come from the application defaults, with the moduli
                    // scaled from GPa.
                    mp = new MaterialProperties();
                    strDensity = UnitSettingMgr.GetDisplayString(Settings.Default.Density * MassDensity.KilogramPerMeterCubed, "Density", true, false);
                    strWaterDensity = UnitSettingMgr.GetDisplayString(Settings.Default.WaterDensity * MassDensity.KilogramPerMeterCubed, "Density", true, false);
                    strOilDensity = UnitSettingMgr.GetDisplayString(Settings.Default.OilDensity * MassDensity.KilogramPerMeterCubed, "Density", true, false);
                    strElasMod = UnitSettingMgr.GetDisplayString(Settings.Default.ElasticModulus * UnitSettingMgr.GPa, "Elastic and shear modulus", true, false);
                    strSheaMod = UnitSettingMgr.GetDisplayString(Settings.Default.ShearModulus * UnitSettingMgr.GPa, "Elastic and shear modulus", true, false);
                }

                info += "Material type:\t\t" + mp.Type + "\n";
                info += "Density:  \t\t" + strDensity + "\n";
                info += "E-modulus:\t\t" + strElasMod + "\n";
                info += "Shear-modulus:\t\t" + strSheaMod + "\n";
                info += "Buoyancy correction:\t" + BuoyancyCorrection + "\n";
                switch (BuoyancyCorrection)
                {
                    case MaterialProperties.BuoyancyEnum.InWater:
                        info += "Water Density:  \t\t" + strWaterDensity + "\n";
                        break;
                    case MaterialProperties.BuoyancyEnum.InOil:
                        info += "Oil Density:  \t\t" + strOilDensity + "\n";
                        break;
                }
            }
            return info;
        }

        public string GetPosition()
        {
            return "Position:\t" + UnitSettingMgr.GetDisplayString(_position, "Length (large)", true, false) + "\n";
        }

        /// <summary>
        /// Ignores sources that are not shafts or that have no material. Otherwise it clones the
        /// source's material, so later edits to one element's material do not reach the other.
        /// </summary>
        public override void CopyMaterialFromElement(ModelElementBase m)
        {
            Shaft shaft = m as Shaft;
            if (shaft == null || shaft.MaterialProperties == null)
                return;
            MaterialProperties = shaft.MaterialProperties.Clone();
        }

        /// <summary>
        /// A plain Shaft is never reported open. Subclasses are open when the matching condition's
        /// entry has GapSag set. If several entries match, the last one decides; with no entry the
        /// result is false.
        /// </summary>
        public bool IsOpenInCondition(OperatingCondition oc)
        {
            bool retOpen = false;
            foreach (var cdp in conditionalInput)
            {
                if (cdp.OperatingCondition.Oid == oc.Oid)
                {
                    retOpen = GetType() != typeof(Shaft) && cdp.GapSag;
                }
            }
            return retOpen;
        }

        /// <summary>
        /// Compares only the outer diameter amounts: equal ends return at once, while a cone resets
        /// jack, temporary support and the support offset in every condition, with the offset
        /// zeroed in place.
        /// </summary>
        private void ClearJackAndTempSupportIfCone()
        {
            if (DiameterOuterAft.Amount.AreEqual(DiameterOuterFwd.Amount))
            {
                // diameter AFT <-> FWD are the same
                return;
            }

            // diameter is different so it is a cone and jack and temp. should be removed
            foreach (var cdp in conditionalInput)
            {
                cdp.Jack = false;
                cdp.TemporarySupport = false;
                cdp.TemporarySupportOffset.Amount = 0.0;
            }
        }

        /// <summary>
        /// Repeats only the outer-greater-than-inner test at each end and throws on the first one
        /// that fails; the range and neighbour checks from the setters are not repeated here.
        /// </summary>
        public override void Validate()
        {
            if (DiameterOuterAft <= _diameterInner)
            {
                throw new NmcpException("DiameterOuterAft should be greater than DiameterInner");
            }

            if (DiameterOuterFwd <= _diameterInnerFwd)
            {
                throw new NmcpException("DiameterOutFwd should be greater than DiameterInnerFwd");
            }
        }
    }
}
