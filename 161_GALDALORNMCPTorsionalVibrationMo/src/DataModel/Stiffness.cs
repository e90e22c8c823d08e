using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// The XmlInclude list lets XmlSerializer write and read Crankthrow, Coupling, Mesh and
    /// DamperStiffness objects wherever a Stiffness is declared; the runtime type also decides
    /// which add-rule Init checks.
    /// </summary>
    [TypeConverter(typeof(StiffnessTypeConverter))]
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(Crankthrow))]
    [System.Xml.Serialization.XmlInclude(typeof(Coupling))]
    [System.Xml.Serialization.XmlInclude(typeof(Mesh))]
    [System.Xml.Serialization.XmlInclude(typeof(DamperStiffness))]
    public class Stiffness : Element
    {
        /// <summary>
        /// Paired with _dynamicMagnifierPercent by the two setters; a value of 0 on one side forces
        /// 0 on the other.
        /// </summary>
        private double _dynamicMagnifier;

        private Length _diamOuter;

        private Length _diamInner;

        /// <summary>
        /// Held in nrad/Nm, per the property description; it is the reciprocal of the stiffness in
        /// Nm/rad, multiplied by 1e9.
        /// </summary>
        private double _torsionalFlexibility;

        private RotationalStiffness _torsionalStiffness;

        /// <summary>
        /// Protected, so derived elements can write it directly without going through the setter
        /// that recomputes _dynamicMagnifier.
        /// </summary>
        protected double _dynamicMagnifierPercent;

        /// <summary>
        /// The setter keeps this true on at most one stiffness in the current model at a time,
        /// except while serializing.
        /// </summary>
        private bool _worstPhaseAngleCriteria;

        private string _acceptanceCriteriaMethod;

        private string _shaftType;

        private string _designFeature_1or4;

        private string _designFeature_2;

        private string _designFeature_3;

        private string _vibratoryStressLimit;

        private string _dampingTorqueLimit;

        private string _vibratoryTorqueLimit;

        private string _dissipatedHeatLimit;

        private string _acceptanceCriteriaMethodVibratoryTorque;

        /// <summary>
        /// Starts as a default TvcDamping and is replaced by a fresh default whenever either
        /// dynamic magnifier property is set outside serialization.
        /// </summary>
        private TvcDamping _relDamping = new TvcDamping();

        /// <summary>
        /// Defaults to the first entry of Utility.TMRValues, which is the same kind of list the tMR
        /// setter validates against.
        /// </summary>
        private string _tMR = Utility.TMRValues[0];

        /// <summary>
        /// Goes through Init, so this constructor throws unless both inertias have non-empty,
        /// distinct Oids and are not already linked in TvcDataModel.Current.
        /// </summary>
        public Stiffness(Inertia org, Inertia dst)
        {
            Init(org, dst);
        }

        /// <summary>
        /// Copies the inertia's Oid and its current Index; the index is an int snapshot and is not
        /// refreshed if the inertia is renumbered later.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetOrgInertia(Inertia org)
        {
            OriginalInertiaOid = org.Oid;
            InertiaIndexOrg = org.Index;
        }

        /// <summary>
        /// Same as SetOrgInertia but for the destination end; GetParameterLine writes these indices
        /// and RpmRatio looks up DestinationInertiaOid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDstInertia(Inertia dst)
        {
            DestinationInertiaOid = dst.Oid;
            InertiaIndexDst = dst.Index;
        }

        /// <summary>
        /// Skips every endpoint check, so both Oids stay Guid.Empty until set. It assigns
        /// TorsionalStiffness through its setter, which also recomputes the flexibility unless the
        /// model is serializing.
        /// </summary>
        public Stiffness()
        {
            Init();
        }
        /// <summary>
        /// Always builds a plain Stiffness, even when called on a subclass, so during scripting the
        /// shaft add-rule is applied. Only stiffness and diameters are copied; damping, criteria
        /// and flags fall back to defaults. DiamOuter is assigned before DiamInner on purpose:
        /// InitData has just set both to zero, and setting a nonzero inner diameter first would
        /// throw because it would exceed the outer one.
        /// </summary>
        public Stiffness CreateSplittedCopy(Inertia leftInertia, Inertia rightInertia)
        {
            return new Stiffness(leftInertia, rightInertia) { TorsionalStiffness = this.TorsionalStiffness, DiamOuter = this.DiamOuter, DiamInner = this.DiamInner };
        }
        /// <summary>
        /// The order of checks matters. Cheap Oid checks come first, then the duplicate-link search
        /// in the current model, then the script-only add-rule. The endpoints are stored only after
        /// all checks pass, so a throwing call leaves the object without endpoints. The first two
        /// messages name the role ("org"/"dst") rather than the inertia's name.
        /// </summary>
        public void Init(Inertia org, Inertia dst)
        {
            if (org.Oid == Guid.Empty)
            {
                throw new InvalidOperationException(String.Format("Inertia \"{0}\" doesn't exist in the model", "org"));
            }
            if (dst.Oid == Guid.Empty)
            {
                throw new InvalidOperationException(String.Format("Inertia \"{0}\" doesn't exist in the model", "dst"));
            }
            if (dst.Oid == org.Oid)
            {
                throw new InvalidOperationException(String.Format("OriginalInertia is equal to DestinationInertia"));
            }
            // Looks only at TvcDataModel.Current, so the two inertias are expected to belong to
            // the active model.
            if (TvcDataModelHelper.IsStiffnessExistBetweenInertias(TvcDataModel.Current, org.Oid, dst.Oid))
            {
                throw new NmcpException(String.Format("Stiffness already exsits between \"{0}\" and \"{1}\"", org.Name, dst.Name));
            }
            // Uses the runtime type, and the comparisons below are exact type equality. A type
            // derived from one of the five listed types therefore matches none of them and passes
            // with no add-rule check.
            var ie = this.GetType();
            // Add-rules are only enforced while a script is executing; other callers of Init are
            // not checked against them here.
            if (TvcDataModel.Current.ScriptingService != null && TvcDataModel.Current.ScriptingService.IsExcuting)
            {
                // The endpoints are resolved by Oid and passed as a two-element selection, which
                // is the form the Can...BeAdded helpers take.
                Element orgElement = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, org.Oid);
                Element dstElement = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, dst.Oid);
                List<Element> selectedElements = new List<Element>() { orgElement, dstElement };

                if ((ie == typeof(Stiffness) && !TvcDataModelHelper.CanShaftBeAdded(TvcDataModel.Current, selectedElements))
                    || (ie == typeof(Coupling) && !TvcDataModelHelper.CanCouplingBeAdded(TvcDataModel.Current, selectedElements))
                    || (ie == typeof(Crankthrow) && !TvcDataModelHelper.CanCrankthrowBeAdded(TvcDataModel.Current, selectedElements))
                    || (ie == typeof(Mesh) && !TvcDataModelHelper.CanMeshBeAdded(TvcDataModel.Current, selectedElements))
                    || (ie == typeof(DamperStiffness) && !TvcDataModelHelper.CanDamperStiffnessBeAdded(TvcDataModel.Current, selectedElements)))
                {
                    throw new NmcpException(String.Format("Can not create {0}", ie.Name));
                }
            }

            // InitData runs after the endpoints are stored and resets diameters, selections and
            // limits, but it does not touch TorsionalStiffness.
            SetOrgInertia(org);
            SetDstInertia(dst);
            InitData();
        }

        private void Init()
        {
            InitData();
            TorsionalStiffness = new RotationalStiffness();
        }

        /// <summary>
        /// Writes the diameter fields directly, so the inner/outer ordering checks in the setters
        /// are not involved. Each string selection defaults to the first entry of its Utility list.
        /// RelDamping, tMR, limit paths, flags and AcceptanceCriteriaMethodVibratoryTorque are left
        /// as they are.
        /// </summary>
        private void InitData()
        {
            _diamOuter = new Length(0.0);
            _diamInner = new Length(0.0);
            _shaftType = Utility.ShaftType[0];
            _designFeature_1or4 = Utility.DesignFeature_1or4[0];
            _designFeature_2 = Utility.DesignFeature_2[0];
            _designFeature_3 = Utility.DesignFeature_3[0];
            _acceptanceCriteriaMethod = Utility.AcceptanceCriteriaMethodType[0];
            MaxVibratoryTorque = new MomentOfForce(0.0);
            MaxVibratoryStress = new VibratoryStress(0.0);
            MaxDissipatedHeat = new RateOfEnergy(0.0);
            MaxTransientElasticTorque = new MomentOfForce(0.0);
            TensileStrength = new VibratoryStress(0.0);
            TransferredMcrPower = new RateOfEnergy(0.0);
        }

        /// <summary>
        /// The endpoint identity used by IsOrphan, RpmRatio and the duplicate check; the index
        /// properties below are only display copies.
        /// </summary>
        [Description("Origin node")]
        [Category("\r\r\rGeneral shaft data")]
        [Browsable(false)]
        public Guid OriginalInertiaOid { get; set; }

        /// <summary>
        /// Read-only in the grid; it is only changed through SetOrgInertia.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ReadOnly(true)]
        [Description("Origin node index")]
        [DisplayName("InertiaIndexOrg")]
        [Category("\r\r\rGeneral shaft data")]
        [Browsable(true)]
        public int InertiaIndexOrg { get; set; }

        [Description("Destination node")]
        [Category("\r\r\rGeneral shaft data")]
        [Browsable(false)]
        public Guid DestinationInertiaOid { get; set; }

        /// <summary>
        /// Read-only copy of the destination inertia's Index, set by SetDstInertia.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ReadOnly(true)]
        [Description("Destination node index")]
        [DisplayName("InertiaIndexDst")]
        [Category("\r\r\rGeneral shaft data")]
        [Browsable(true)]
        public int InertiaIndexDst { get; set; }

        /// <summary>
        /// The setter rejects negative values and any value below the current DiamInner. To enlarge
        /// both diameters, set the outer one first; to shrink both, set the inner one first.
        /// Example: with outer 100 and inner 50, setting inner to 120 throws, but setting outer to
        /// 150 and then inner to 120 succeeds.
        /// </summary>
        [Description("Outer diameter")]
        [Category("\r\r\rGeneral shaft data")]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [LargerEqualThanZero]
        [DisplayName("\u200BDiamOuter")]
        [Browsable(true)]
        [Common.Core.ToolTip(ShowToolTip = true)]
        public virtual global::GALDALOR.Brix.Units.Length DiamOuter
        {
            get { return _diamOuter; }
            set
            {
                if (value.Amount >= 0.0)
                {
                    if (DiamInner != null && value < DiamInner)
                    {
                        throw new GALDALOR.NMCP.Common.Core.NmcpException("Should not be possible to have inner diameter greater than outer diameter");
                    }
                    _diamOuter = value;
                }
                else
                {
                    throw new Common.Core.NmcpException("DiamOuter must be larger than or equal to zero");
                }
            }
        }

        /// <summary>
        /// Mirror of DiamOuter: it rejects negative values and any value above the current
        /// DiamOuter, and leaves the field unchanged when it throws.
        /// </summary>
        [Description("Inner diameter")]
        [Category("\r\r\rGeneral shaft data")]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [LargerEqualThanZero]
        [DisplayName("\u200BDiamInner")]
        [Browsable(true)]
        [Common.Core.ToolTip(ShowToolTip = true)]
        public virtual global::GALDALOR.Brix.Units.Length DiamInner
        {
            get { return _diamInner; }
            set
            {
                if (value.Amount >= 0.0)
                {
                    if (DiamOuter != null && value > DiamOuter)
                    {
                        throw new GALDALOR.NMCP.Common.Core.NmcpException("Should not be possible to have inner diameter greater than outer diameter");
                    }
                    _diamInner = value;
                }
                else
                {
                    throw new Common.Core.NmcpException("DiamInner must be larger than or equal to zero");
                }
            }
        }

        /// <summary>
        /// Setting the flexibility f (nrad/Nm) recomputes the stiffness as 1e9 / f Nm/rad. For
        /// example, f = 2 gives 5e8 Nm/rad. The field is stored before the serialization check, so
        /// during loading only the flexibility is restored.
        /// </summary>
        [DisplayName("\u200BTorsional\rFlexibility")]
        [Description("Torsional Flexibility (nrad/Nm)")]
        [Category("\r\r\rGeneral shaft data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [Common.Core.ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public virtual double TorsionalFlexibility
        {
            get
            {
                return _torsionalFlexibility;
            }
            set
            {
                _torsionalFlexibility = value;
                if (TvcDataModelHelper.IsSerializing)
                {
                    return;
                }
                // A zero flexibility maps to a fixed 1e12 Nm/rad rather than the infinity that a
                // double division by zero would give.
                if (value == 0)
                {
                    _torsionalStiffness = 1000000000000 * RotationalStiffness.NewtonMeterPerRadian;
                }
                else
                {
                    _torsionalStiffness = (1000000000 / value) * RotationalStiffness.NewtonMeterPerRadian;
                }
            }
        }

        /// <summary>
        /// Setting the stiffness k recomputes the flexibility as 1e9 / k(Nm/rad), so 5e8 Nm/rad
        /// gives 2 nrad/Nm. This is not an exact inverse of the flexibility setter at zero:
        /// flexibility 0 becomes stiffness 1e12, and setting that stiffness back gives a
        /// flexibility of 0.001, not 0.
        /// </summary>
        [DisplayName("\u200BTorsional\rStiffness")]
        [Description("Torsional stiffness")]
        [Category("\r\r\rGeneral shaft data")]
        [TvcDisplayFormat(DisplayFormat = "E3")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [Browsable(true)]
        [Common.Core.ToolTip(ShowToolTip = true)]
        public virtual RotationalStiffness TorsionalStiffness
        {
            get { return _torsionalStiffness; }
            set
            {
                _torsionalStiffness = value;
                if (TvcDataModelHelper.IsSerializing)
                {
                    return;
                }
                // A zero stiffness gives positive infinity for the flexibility, the opposite limit
                // to the fixed 1e12 used above.
                if (value.Amount == 0)
                {
                    _torsionalFlexibility = double.PositiveInfinity;
                }
                else
                {
                    // Converting to Nm/rad first keeps the flexibility in nrad/Nm whatever unit
                    // the stiffness value carries.
                    _torsionalFlexibility = 1000000000 / value.ConvertTo(RotationalStiffness.NewtonMeterPerRadian);
                }
            }
        }

        /// <summary>
        /// Setting DM outside serialization also recomputes the percent as 1/(2·DM), so DM = 10
        /// gives 0.05. It replaces RelDamping with a fresh default, so choosing a magnifier
        /// discards any relative damping. During serializing only the raw field is stored.
        /// </summary>
        [Description("Dynamic magnifier")]
        [Category("\r\r\rGeneral shaft data")]
        [Common.Core.ToolTip(ShowToolTip = true)]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [Browsable(true)]
        public virtual double DynamicMagnifier
        {
            get
            {
                return _dynamicMagnifier;
            }
            set
            {
                if (TvcDataModelHelper.IsSerializing)
                {
                    _dynamicMagnifier = value;
                    return;
                }
                _relDamping = new TvcDamping();
                _dynamicMagnifier = value;
                if (_dynamicMagnifier == 0)
                {
                    _dynamicMagnifierPercent = 0;
                }
                else
                {
                    _dynamicMagnifierPercent = 1 / (2 * _dynamicMagnifier);
                }
            }
        }
    
        /// <summary>
        /// Inverse of DynamicMagnifier: DM = 1/(2·p). For example, p = 0.07 gives DM ≈ 7.14, and p
        /// = 0 sets DM to 0. Outside serialization it also resets RelDamping to a default
        /// TvcDamping.
        /// </summary>
        [DisplayName("DynamicMagnifierPercent")]
        [Description("Inner damping coefficient (Example: 7% = 0.07)")]
        [Category("\r\r\rGeneral shaft data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F4")]
        [ReadOnly(false)]
        [Common.Core.ToolTip(ShowToolTip = true)]
        [Browsable(true)]

        public virtual double DynamicMagnifierPercent
        {
            set
            {
                if (TvcDataModelHelper.IsSerializing)
                {
                    _dynamicMagnifierPercent = value;
                    return;
                }
                _relDamping = new TvcDamping();
                _dynamicMagnifierPercent = value;
                if (_dynamicMagnifierPercent == 0)
                {
                    _dynamicMagnifier = 0;
                }
                else
                {
                    _dynamicMagnifier = 1 / (2 * _dynamicMagnifierPercent);
                }
            }

            get
            {
                return _dynamicMagnifierPercent;
            }
        }

        /// <summary>
        /// A nonzero damping zeroes both magnifier fields, so the relative and magnifier forms
        /// exclude each other and whichever is set last remains. A zero-amount value leaves the
        /// magnifiers as they are. This setter has no IsSerializing branch, so the clearing also
        /// happens while loading.
        /// </summary>
        [Description("Relative damping")]
        [Category("\r\r\rGeneral shaft data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [Browsable(true)]
        [Common.Core.ToolTip(ShowToolTip = true)]
        public virtual TvcDamping RelDamping
        {
            get { return _relDamping; }
            set
            {
                // The assignment and the clearing only happen when the new value differs from the
                // current one under the != operator.
                if (_relDamping != value)
                {
                    if (0 != value.Amount)
                    {
                        _dynamicMagnifier = 0;
                        _dynamicMagnifierPercent = 0;
                    }
                    _relDamping = value;
                }
            }
        }

        /// <summary>
        /// Resolves both endpoints in the model passed in, not in TvcDataModel.Current. The element
        /// counts as orphaned if either endpoint is missing or if the base check reports it.
        /// </summary>
        public override bool IsOrphan(ITvcModel model)
        {
            Element org = TvcDataModelHelper.FindElementByGuid(model, OriginalInertiaOid);
            Element dst = TvcDataModelHelper.FindElementByGuid(model, DestinationInertiaOid);
            if (org == null || dst == null || base.IsOrphan(model))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Repeats the inner-not-above-outer rule before the base validation. A pair that reached
        /// the fields without the setters' checks therefore still throws here.
        /// </summary>
        public override void Validate()
        {
            if (DiamInner != null && DiamOuter != null)
            {
                if (DiamInner > DiamOuter)
                {
                    throw new GALDALOR.NMCP.Common.Core.NmcpException("Should not be possible to have inner diameter greater than outer diameter");
                }
            }
            base.Validate();
        }

        /// <summary>
        /// Appends one row to stiffnessPart only; the other two builders are left untouched. Every
        /// value after the 20-wide "SHAFT" tag is followed by exactly three spaces, so columns are
        /// space-separated rather than aligned. Example: Index 5 gives "5   ". Numbers use "F3"
        /// with Utility.UsCulture so the decimal separator does not depend on the machine's
        /// culture. Subclasses that keep this method also write the "SHAFT" tag.
        /// </summary>
        public override void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart)
        {
            stiffnessPart.Append("SHAFT".PadRight(20));
            stiffnessPart.Append(Index.ToString("F0").PadRight(Index.ToString("F0").Length + 3));
            // For a Mesh whose RpmRatioReference is Outgoing, the two inertia indices are written
            // in swapped order, destination first.
            if (this is Mesh)
            {
                if ((this as Mesh).RpmRatioReference == RpmRatioReferenceType.Outgoing)
                {
                    stiffnessPart.Append(InertiaIndexDst.ToString("F0").PadRight(InertiaIndexDst.ToString("F0").Length + 3));
                    stiffnessPart.Append(InertiaIndexOrg.ToString("F0").PadRight(InertiaIndexOrg.ToString("F0").Length + 3));
                }
                else
                {
                    stiffnessPart.Append(InertiaIndexOrg.ToString("F0").PadRight(InertiaIndexOrg.ToString("F0").Length + 3));
                    stiffnessPart.Append(InertiaIndexDst.ToString("F0").PadRight(InertiaIndexDst.ToString("F0").Length + 3));
                }
            }
            else
            {
                stiffnessPart.Append(InertiaIndexOrg.ToString("F0").PadRight(InertiaIndexOrg.ToString("F0").Length + 3));
                stiffnessPart.Append(InertiaIndexDst.ToString("F0").PadRight(InertiaIndexDst.ToString("F0").Length + 3));
            }
            // Each column value is formatted twice, once for the text and once for its length; the
            // getters (RpmRatio includes a model lookup) run on every call.
            stiffnessPart.Append(RpmRatio.ToString("F3", Utility.UsCulture).PadRight(RpmRatio.ToString("F3", Utility.UsCulture).Length + 3));
            // The stiffness is written in Nm/rad, the damping in N·s·m/rad, and both diameters in
            // millimetres, whatever units the objects hold.
            stiffnessPart.Append(TorsionalStiffness.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).PadRight(TorsionalStiffness.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).Length + 3));
            stiffnessPart.Append(RelDamping.ConvertTo(TvcDamping.N_s_m_per_rad).ToString("F3", Utility.UsCulture).PadRight(RelDamping.ConvertTo(TvcDamping.N_s_m_per_rad).ToString("F3", Utility.UsCulture).Length + 3));
            stiffnessPart.Append(DynamicMagnifier.ToString("F3", Utility.UsCulture).PadRight(DynamicMagnifier.ToString("F3", Utility.UsCulture).Length + 3));
            stiffnessPart.Append(DiamOuter.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).PadRight(DiamOuter.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).Length + 3));
            stiffnessPart.Append(DiamInner.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).PadRight(DiamInner.ConvertTo(Length.Millimeter).ToString("F3", Utility.UsCulture).Length + 3));
            stiffnessPart.AppendLine();
        }

        /// <summary>
        /// Only the exact Stiffness type is called "Shaft"; subclasses fall through to the base
        /// alias.
        /// </summary>
        public override string GetAliasName()
        {
            if (GetType() == typeof(Stiffness))
            {
                return "Shaft";
            }
            return base.GetAliasName();
        }

        /// <summary>
        /// Read from the destination inertia found in TvcDataModel.Current. If that element is
        /// missing or is not an Inertia, the ratio falls back to 1.0.
        /// </summary>
        [Description("The ratio between the rotational speed of the 'ingoing' and 'outgoing' inertia")]
        [Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(true)]
        public override double RpmRatio
        {
            get
            {
                Inertia inertia=TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, this.DestinationInertiaOid) as Inertia;
                if (inertia != null)
                {
                    return inertia.RpmRatio;
                }
                return 1.0;
            }
        }

        /// <summary>
        /// Hidden from the grid; it passes the base value through unchanged.
        /// </summary>
        [Browsable(false)]
        public override Time FilterTimeConstant
        {
            get
            {
                return base.FilterTimeConstant;
            }
        }

        /// <summary>
        /// Setting true makes this the only reference shaft by setting false on every other
        /// Stiffness returned by the current model. That inner assignment takes the !value branch,
        /// so it does not recurse further. While serializing, the value is stored raw, so data with
        /// several true flags loads as it is.
        /// </summary>
        [Description("Set as 'true' if it is the reference shaft to pick up the torque signal for the calculation of the worst phase angle between ice excitation and engine excitation")]
        [Category("\rTimeDomainRelatedData")]
        [TypeConverter(typeof(IsReferenceMassTypeConverter))]
        [Browsable(true)]
        [TvcDisplayFormat(Scope = "WorstPhaseAngleCriteria")]
        [Common.Core.ToolTip(ShowToolTip = true)]
        public virtual bool WorstPhaseAngleCriteria
        {
            get
            {
                return _worstPhaseAngleCriteria;
            }
            set
            {
                if (TvcDataModelHelper.IsSerializing)
                {
                    _worstPhaseAngleCriteria = value;
                    return;
                }
                if (!value)
                {
                    _worstPhaseAngleCriteria = false;
                    return;
                }
                _worstPhaseAngleCriteria = true;
                var stiffnesses = TvcDataModel.Current.GetElements<Stiffness>();
                foreach (Stiffness item in stiffnesses)
                {
                    if (item != this)
                    {
                        item.WorstPhaseAngleCriteria = false;
                    }
                }
            }
        }

        /// <summary>
        /// Once the flag is true, both overrides return false, so an editor that uses this
        /// converter offers neither a value list nor text conversion for it. It is cleared by
        /// marking another shaft as the reference. A context instance that is not a Stiffness also
        /// gets false.
        /// </summary>
        private sealed class IsReferenceMassTypeConverter : BooleanConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                Stiffness stiffness = context.Instance as Stiffness;
                if (stiffness == null)
                {
                    return false;
                }
                return !stiffness._worstPhaseAngleCriteria;
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                if (context == null)
                {
                    return false;
                }
                Stiffness stiffness = context.Instance as Stiffness;
                if (stiffness == null)
                {
                    return false;
                }
                return !stiffness._worstPhaseAngleCriteria;
            }
        }

        /// <summary>
        /// Accepts only values that AcceptanceCriteriaMethodTypeConverter.ValidateValue approves;
        /// otherwise it throws and keeps the previous value.
        /// </summary>
        [TypeConverter(typeof(AcceptanceCriteriaMethodTypeConverter))]
        [Description("Acceptance criteria method for selected stiffness element")]
        [DisplayName("\r\r\r\r\r\r\r\r\rAcceptanceCriteriaMethodVibratoryStress")]
        [Category("Acceptance criteria")]
        [Common.Core.ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public virtual string AcceptanceCriteriaMethod
        {
            get
            {
                return _acceptanceCriteriaMethod;
            }
            set
            {
                if (AcceptanceCriteriaMethodTypeConverter.ValidateValue(value))
                    _acceptanceCriteriaMethod = value;
                else
                    throw new Common.Core.NmcpException("Not valid acceptance criteria method value");
            }
        }

        /// <summary>
        /// Validated through ShaftTypeConverter; InitData seeds it with the first Utility.ShaftType
        /// entry.
        /// </summary>
        [ReadOnly(false)]
        [Description("Shaft Type")]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\r\r\r\rShaftType")]
        [TypeConverter(typeof(ShaftTypeConverter))]
        [Category("Acceptance criteria")]
        public string ShaftType
        {
            get
            {
                return _shaftType;
            }
            set
            {
                if (ShaftTypeConverter.ValidateValue(value))
                    _shaftType = value;
                else
                    throw new Common.Core.NmcpException("Not valid shaft type value");
            }
        }

        /// <summary>
        /// Validated against DesignFeature1Or4Converter; each of the three design-feature
        /// properties has its own converter and its own default list in Utility.
        /// </summary>
        [ReadOnly(false)]
        [Description("Design feature according to IACS UR table M68.8")]
        [DisplayName("\r\r\r\r\r\r\r\rDesignFeature")]
        [TypeConverter(typeof(DesignFeature1Or4Converter))]
        [Category("Acceptance criteria")]
        [Browsable(true)]
        public string DesignFeature1Or4
        {
            get
            {
                return _designFeature_1or4;
            }
            set
            {
                if (DesignFeature1Or4Converter.ValidateValue(value))
                    _designFeature_1or4 = value;
                else
                    throw new Common.Core.NmcpException("Not valid design feature type value");
            }
        }

        /// <summary>
        /// Same pattern as DesignFeature1Or4, checked by DesignFeature2Converter.
        /// </summary>
        [ReadOnly(false)]
        [Description("Design feature according to IACS UR table M68.8")]
        [DisplayName("\r\r\r\r\r\r\r\rDesignFeature")]
        [TypeConverter(typeof(DesignFeature2Converter))]
        [Category("Acceptance criteria")]
        [Browsable(true)]
        public string DesignFeature2
        {
            get
            {
                return _designFeature_2;
            }
            set
            {
                if (DesignFeature2Converter.ValidateValue(value))
                    _designFeature_2 = value;
                else
                    throw new Common.Core.NmcpException("Not valid design feature type value");
            }
        }

        /// <summary>
        /// Same pattern, checked by DesignFeature3Converter.
        /// </summary>
        [ReadOnly(false)]
        [Description("Design feature according to IACS UR table M68.8")]
        [DisplayName("\r\r\r\r\r\r\r\rDesignFeature")]
        [TypeConverter(typeof(DesignFeature3Converter))]
        [Category("Acceptance criteria")]
        [Browsable(true)]
        public string DesignFeature3
        {
            get
            {
                return _designFeature_3;
            }
            set
            {
                if (DesignFeature3Converter.ValidateValue(value))
                    _designFeature_3 = value;
                else
                    throw new Common.Core.NmcpException("Not valid design feature type value");
            }
        }

        /// <summary>
        /// A plain auto-property with no check in the setter; InitData sets it to a zero stress.
        /// </summary>
        [ReadOnly(false)]
        [Description("Guidance from IACS M68.3 material limitations:\nCarbon and carbon manganese steels - max 600 N/mm2\nAlloy steels - max 800 N/mm2\nPropeller shafts in general - max 600 N/mm2")]
        [DisplayName("\r\r\r\r\r\r\r\rTensileStrength")]
        [TvcDisplayFormat(DisplayFormat = "F0")]
        [LargerEqualThanZero]
        [Category("Acceptance criteria")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [Browsable(true)]
        public VibratoryStress TensileStrength { get; set; }

        /// <summary>
        /// An auto-property whose setter performs no check; InitData gives it a zero torque.
        /// </summary>
        [ReadOnly(false)]
        [Description("Maximum vibratory torque amplitude")]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [LargerEqualThanZero]
        [Category("Acceptance criteria")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [Browsable(true)]
        public virtual MomentOfForce MaxVibratoryTorque
        {
            get; set;
        }

        [ReadOnly(false)]
        [Description("Maximum vibratory torsional stress amplitude")]
        [TvcDisplayFormat(DisplayFormat = "F1")]
        [LargerEqualThanZero]
        [Category("Acceptance criteria")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\r\r\r\rMaxVibratoryStress")]
        public VibratoryStress MaxVibratoryStress { get; set; }

        /// <summary>
        /// Validated like AcceptanceCriteriaMethod, but InitData gives it no default, so it stays
        /// null until assigned.
        /// </summary>
        [ReadOnly(false)]
        [TypeConverter(typeof(AcceptanceCriteriaMethodConverter))]
        [Description("Acceptance criteria method for selected stiffness element")]
        [DisplayName("\r\r\r\r\rAcceptanceCriteriaMethodVibratoryTorque")]
        [Category("Acceptance criteria")]
        [Common.Core.ToolTip(ShowToolTip = true)]
        [Browsable(true)]
        public string AcceptanceCriteriaMethodVibratoryTorque
        {
            get
            {
                return _acceptanceCriteriaMethodVibratoryTorque;
            }
            set
            {
                if (AcceptanceCriteriaMethodTypeConverter.ValidateValue(value))
                    _acceptanceCriteriaMethodVibratoryTorque = value;
                else
                    throw new Common.Core.NmcpException("Not valid acceptance criteria method value");
            }
        }

        /// <summary>
        /// Holds a file path. The path is stored before the file is parsed, so when SetCriteria
        /// throws, the new path remains while CurveData keeps its previous text. An empty or null
        /// path clears CurveData. While serializing only the path is stored.
        /// </summary>
        [ReadOnly(false)]
        [Category("Acceptance criteria")]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\r\r\r\rVibratoryStressLimit")]
        [Editor(typeof(FileDialogEditor), typeof(UITypeEditor))]
        public string VibratoryStressLimit
        {
            get
            {
                return _vibratoryStressLimit;
            }
            set
            {
                _vibratoryStressLimit = value;
                if (TvcDataModelHelper.IsSerializing)
                {
                    return;
                }
                CurveData = SetCriteria(_vibratoryStressLimit);
            }
        }

        /// <summary>
        /// The normalized text of the vibratory stress limit file, filled by the
        /// VibratoryStressLimit setter.
        /// </summary>
        [Browsable(false)]
        public string CurveData { get; set; }

        /// <summary>
        /// Same flow as VibratoryStressLimit, but the loaded text goes into DampingTorque.
        /// </summary>
        [ReadOnly(false)]
        [Category("Acceptance criteria")]
        [Browsable(true)]
        [DisplayName("\r\rDampingTorqueLimit")]
        [Editor(typeof(FileDialogEditor), typeof(UITypeEditor))]
        public string DampingTorqueLimit
        {
            get
            {
                return _dampingTorqueLimit;
            }
            set
            {
                _dampingTorqueLimit = value;
                if (TvcDataModelHelper.IsSerializing)
                {
                    return;
                }
                DampingTorque = SetCriteria(_dampingTorqueLimit);
            }
        }

        /// <summary>
        /// Same flow, with the loaded text written to VibratoryTorque.
        /// </summary>
        [ReadOnly(false)]
        [Category("Acceptance criteria")]
        [Browsable(true)]
        [DisplayName("\r\r\r\rVibratoryTorqueLimit")]
        [Editor(typeof(FileDialogEditor), typeof(UITypeEditor))]
        public string VibratoryTorqueLimit
        {
            get
            {
                return _vibratoryTorqueLimit;
            }
            set
            {
                _vibratoryTorqueLimit = value;
                if (TvcDataModelHelper.IsSerializing)
                {
                    return;
                }
                VibratoryTorque = SetCriteria(_vibratoryTorqueLimit);
            }
        }

        /// <summary>
        /// Same flow, with the loaded text written to DissipatedHeat.
        /// </summary>
        [ReadOnly(false)]
        [Category("Acceptance criteria")]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\r\rDissipatedHeatLimit")]
        [Editor(typeof(FileDialogEditor), typeof(UITypeEditor))]
        public string DissipatedHeatLimit
        {
            get
            {
                return _dissipatedHeatLimit;
            }
            set
            {
                _dissipatedHeatLimit = value;
                if (TvcDataModelHelper.IsSerializing)
                {
                    return;
                }
                DissipatedHeat = SetCriteria(_dissipatedHeatLimit);
            }
        }

        /// <summary>
        /// Accepted only when TMRTypeConverter.ValidateValue approves; it defaults to the first
        /// Utility.TMRValues entry.
        /// </summary>
        [DisplayName("tMR")]
        [Category("Acceptance criteria")]
        [Description("tMR is a passing time allowance [s] for shafts with design features ensuring a low stress concentration factor, SCF ≤ 1.1, e.g. flange with multi radii fillet design or keyless shrink fit connection.")]
        [TypeConverter(typeof(TMRTypeConverter))]
        [Browsable(true)]
        [Common.Core.ToolTip(ShowToolTip = true)]
        public virtual string tMR
        {
            get
            {
                return _tMR;
            }
            set
            {
                if (TMRTypeConverter.ValidateValue(value))
                    _tMR = value;
                else
                    throw new Common.Core.NmcpException("Not valid tMR value");
            }
        }

        /// <summary>
        /// Returns an empty string for a null or empty path and throws for a path that does not
        /// exist. Otherwise it reads the file, replaces Environment.NewLine with "\n", and asks
        /// ResultHelper.GetLstName to parse it. If parsing fails it throws; if it succeeds, the
        /// normalized text itself is returned, not the parsed dictionary.
        /// </summary>
        private string SetCriteria(string criteria)
        {
            string damping;
            if (!string.IsNullOrEmpty(criteria) && !System.IO.File.Exists(criteria))
            {
                damping = string.Empty;
                throw new NmcpException("Invalid Curve Data");
            }
            if (string.IsNullOrEmpty(criteria))
            {
                damping = string.Empty;
            }
            else
            {
                // Only the platform's own newline sequence is replaced; a file using different
                // line endings keeps them.
                string dampingText = System.IO.File.ReadAllText(criteria).Replace(Environment.NewLine, "\n");
                Dictionary<string, List<string>> nameDictionary;
                bool ok;
                GALDALOR.NMCP.TorsionalVibration.Model.Result.ResultHelper.GetLstName(dampingText, out nameDictionary, out ok);
                if (!ok)
                {
                    damping = string.Empty;
                    throw new NmcpException("Invalid Curve Data");
                }
                else
                {
                    damping = dampingText;
                }
            }
            return damping;
        }

        /// <summary>
        /// Text loaded by the DampingTorqueLimit setter; empty when that path is cleared.
        /// </summary>
        [Browsable(false)]
        public string DampingTorque { get; set; }

        /// <summary>
        /// Text loaded by the VibratoryTorqueLimit setter.
        /// </summary>
        [Browsable(false)]
        public string VibratoryTorque { get; set; }

        [Browsable(false)]
        public string VibratoryStress { get; set; }

        /// <summary>
        /// Text loaded by the DissipatedHeatLimit setter.
        /// </summary>
        [Browsable(false)]
        public string DissipatedHeat { get; set; }

        /// <summary>
        /// InitData sets it to a zero rate of energy; no range check runs in the setter.
        /// </summary>
        [Description("Maximum dissipated heat. Acceptance criteria for power loss in dampers and couplings")]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [LargerEqualThanZero]
        [Category("Acceptance criteria")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [Browsable(true)]
        [DisplayName("\r\r\r\r\r\rMaxDissipatedHeat")]
        public RateOfEnergy MaxDissipatedHeat { get; set; }

        /// <summary>
        /// Hidden from the grid and initialized to zero by InitData.
        /// </summary>
        [ReadOnly(false)]
        [Description("Permissible transient elastic torque")]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [LargerEqualThanZero]
        [Category("\rTimeDomainRelatedData")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [Browsable(false)]
        [DisplayName("\r\rMaxTransientElasticTorque")]
        public virtual MomentOfForce MaxTransientElasticTorque { get; set; }

        [Browsable(false)]
        public int Node { get; set; }

        /// <summary>
        /// Hidden, and set to a zero rate of energy by InitData.
        /// </summary>
        [Browsable(false)]
        public RateOfEnergy TransferredMcrPower { get; set; }

        /// <summary>
        /// The polar moment of area of a hollow circular section, π/2·(Ro⁴ − Ri⁴), in m⁴ from
        /// diameters converted to metres. Example: outer 100 mm and inner 0 gives Ro = 0.05 m,
        /// 0.05⁴ = 6.25e-6, and π/2 times that ≈ 9.82e-6 m⁴.
        /// </summary>
        [Browsable(false)]
        public double PolarMomentOfInertia { get { return Math.PI / 2 * (Math.Pow(DiamOuter.ConvertTo(Length.Meter) / 2, 4) - Math.Pow(DiamInner.ConvertTo(Length.Meter) / 2, 4)); } }

        /// <summary>
        /// Outer radius in metres, so a 100 mm outer diameter gives 0.05.
        /// </summary>
        [Browsable(false)]
        public double Radius { get { return DiamOuter.ConvertTo(Length.Meter) / 2; } }
    }
}
