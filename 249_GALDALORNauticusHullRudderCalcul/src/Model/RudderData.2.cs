/*
 * Holds the rudder calculation's inputs and results as change-notifying properties on a workspace
 * node, plus a few values that are only computed or kept in memory. Both constructors run Reset,
 * which inside an initialization scope sets defaults, builds the property list and allocates
 * fixed-size zero-filled arrays. Most setters compare against the backing field, return early when
 * nothing changed and otherwise go through SetValue. Several string properties forward to an
 * expression object's Expression, so XML serialization reads and writes plain text. Rule flags
 * come either from the single ShipData found in the workspace or from the Is202107 and Is202407
 * switches, whose setters also announce their negated twins.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Commons;
using static GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers.Rudder;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    /// <summary>
    ///     The rudder data class.
    /// </summary>
    /// <inheritdoc />
    public partial class RudderData : GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel
    {
        /// <summary>
        /// Marked XmlIgnore, so these chart and plot file paths live only in memory and start as
        /// empty strings on every new or loaded instance rather than coming back from saved XML.
        /// </summary>
        [XmlIgnore] public string BendingChartFile { get; set; } = string.Empty;
        [XmlIgnore] public string BladeConnectionsChartFile { get; set; } = string.Empty;
        [XmlIgnore] public string RudderPlotFile { get; set; } = string.Empty;
        [XmlIgnore] public string HornChartFile { get; set; } = string.Empty;

        /// <summary>
        /// Field initializers run before any constructor body, so this 0.15 is in place before
        /// Reset; anything Reset or its default-setting calls assign to the same field would
        /// replace it.
        /// </summary>
        private double _coneMomCoeff2 = 0.15;

        /// <summary>
        /// Not serialized; starts empty on every new or loaded instance, as does ConeTorqueOptStr0
        /// below.
        /// </summary>
        [XmlIgnore] public string ConeTorqueOptStr2 { get; set; } = string.Empty;

        [XmlIgnore] public string ConeTorqueOptStr0 { get; set; } = string.Empty;

        [XmlIgnore] public string SolePieceChartFile { get; set; } = string.Empty;
        [XmlIgnore] public string StockChartFile { get; set; } = string.Empty;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RudderData" /> class.
        /// </summary>
        private RudderData()
        {
            // This constructor has no parent or name, yet it runs the same Reset so the object
            // gets the same defaults and arrays as one built through the public constructor.
            this.Reset();
        }

        /// <param name="parent">The parent node.</param>
        /// <param name="name">The node name.</param>
        public RudderData(
            GALDALOR.Commons.Plugin.Service.Model.CompositeConcept parent, string name)
            : base(parent, name)
        {
            // Reset runs only after the base constructor has received the parent and name, so
            // default setup works on a fully constructed base.
            this.Reset();
        }

        /// <summary>
        /// Rebuilds the starting state; calling it again drops all previous array contents, because
        /// every array is replaced with a new zero-filled one.
        /// </summary>
        private void Reset()
        {
            // The using block disposes the scope when the block ends, including when one of the
            // calls inside throws.
            using (new GALDALOR.Commons.Plugin.Service.Model.InitializationScope(false, false))
            {
                // The order here is fixed: default values first, then the property list, then the
                // actual item list and arrays.
                this.InitDefaultValues();
                this.SetDefaultValues();
                this.GeneratePropertyList();
                this.ActualItemList = "";
                // Each array gets a fixed length and starts as all zeros: Areas has 10 slots
                // (indices 0 to 9), Heights 8, Breadths 3, Cgs 6; reading or writing past these
                // bounds throws IndexOutOfRangeException.
                this.Areas = new double[10];
                this.Heights = new double[8];
                this.Breadths = new double[3];
                this.Cgs = new double[6];
                // All nine arrays from K1 to Qrmin have length 4, so an index that is valid in one
                // of them is valid in all of them.
                this.K1 = new double[4];
                this.K2 = new double[4];
                this.K3 = new double[4];
                this.CR = new double[4];
                this.Vd = new double[4];
                this.Rmin = new double[4];
                this.R = new double[4];
                this.Qr = new double[4];
                this.Qrmin = new double[4];
            }
        }

        /// <summary>
        /// Nothing extra runs here after deserialization, so values read back from XML are left as
        /// loaded.
        /// </summary>
        protected override void OnDeserialized()
        {
        }

        /// <summary>
        /// Likewise nothing is adjusted before serialization; the properties are written as they
        /// stand.
        /// </summary>
        protected override void OnSerializing()
        {
        }

        /// <summary>
        ///     Gets Ship Engineering rule version.
        /// </summary>
        [XmlIgnore]
        public int RuleVersion
        {
            get
            {
                // Without a workspace the version reads as 0, which makes RuleStartWith201907
                // false.
                var ws = this.GetWorkspace();
                if (ws == null)
                {
                    return 0;
                }

                // Single() needs exactly one ShipData child in the workspace; none or more than
                // one throws InvalidOperationException. The value is looked up again on every read
                // and, being XmlIgnore, is never saved.
                return ws.Children.OfType<ShipData.Plugin.Model.ShipData>().Single().ApplicableRules.RuleVersion;
            }
        }

        /// <summary>
        ///     Gets if the new 'Cr' formula should be used.
        /// </summary>
        [XmlIgnore]
        public bool RuleStartWith201907
        {
            // Strict comparison: 201907 or any later version gives true, 201906 gives false, and
            // the 0 returned without a workspace gives false.
            get { return this.RuleVersion > 201906; }
        }


        /// <summary>
        ///     Rule 2021-07
        /// </summary>
        [XmlIgnore]
        public bool Is202107
        {
            get { return this._is202107; }

            set
            {
                // Early return means assigning the current value raises no notification for this
                // property or for IsNot202107.
                if (value.Equals(this._is202107))
                {
                    return;
                }

                this.SetValue(ref this._is202107, value, () => this.Is202107);
                // IsNot202107 has no field of its own, so its change is announced here; otherwise
                // listeners would not learn that the negated value flipped.
                this.RaisePropertyChanged(nameof(this.IsNot202107));
            }
        }

        /// <summary>
        ///     Gets a value indicating whether is not 202107.
        /// </summary>
        [XmlIgnore]
        public bool IsNot202107
        {
            // Computed from Is202107 on every read and ignored by XML serialization.
            get { return !this.Is202107; }
        }

        /// <summary>
        ///     Rule 2024-07
        /// </summary>
        [XmlIgnore]
        public bool Is202407
        {
            get { return this._is202407; }

            set
            {
                // Same pattern as Is202107: no event for an unchanged value, and on a change
                // IsNot202407 is announced after SetValue.
                if (value.Equals(this._is202407))
                {
                    return;
                }

                this.SetValue(ref this._is202407, value, () => this.Is202407);
                this.RaisePropertyChanged(nameof(this.IsNot202407));
            }
        }

        /// <summary>
        ///     Gets a value indicating whether is not 202407.
        /// </summary>
        [XmlIgnore]
        public bool IsNot202407
        {
            // Derived only; not stored or serialized.
            get { return !this.Is202407; }
        }


        /// <summary>
        /// This and the following double setters compare with double.Equals rather than ==, so NaN
        /// assigned over NaN counts as unchanged and returns early, and 0.0 and -0.0 also count as
        /// equal; only a real change reaches SetValue.
        /// </summary>
        public double VMcrInc
        {
            get => this._vMcrInc;

            set
            {
                if (value.Equals(this._vMcrInc))
                {
                    return;
                }

                this.SetValue(ref this._vMcrInc, value, () => this.VMcrInc);
            }
        }

        /// <summary>
        /// The Fwd and Aft values are stored in separate fields, and each setter notifies only its
        /// own property name.
        /// </summary>
        public double VdFwdMc
        {
            get => this._vdFwdMc;

            set
            {
                if (value.Equals(this._vdFwdMc))
                {
                    return;
                }

                this.SetValue(ref this._vdFwdMc, value, () => this.VdFwdMc);
            }
        }

        public double VdAftMc
        {
            get => this._vdAftMc;

            set
            {
                if (value.Equals(this._vdAftMc))
                {
                    return;
                }

                this.SetValue(ref this._vdAftMc, value, () => this.VdAftMc);
            }
        }

        public double VdFwdIce
        {
            get => this._vdFwdIce;

            set
            {
                if (value.Equals(this._vdFwdIce))
                {
                    return;
                }

                this.SetValue(ref this._vdFwdIce, value, () => this.VdFwdIce);
            }
        }

        public double VdAftIce
        {
            get => this._vdAftIce;

            set
            {
                if (value.Equals(this._vdAftIce))
                {
                    return;
                }

                this.SetValue(ref this._vdAftIce, value, () => this.VdAftIce);
            }
        }


        /// <summary>
        /// Mcr is a plain stored double; its setter recomputes nothing else, VMcrInc included.
        /// </summary>
        public double Mcr
        {
            get => this._mcr;

            set
            {
                if (value.Equals(this._mcr))
                {
                    return;
                }

                this.SetValue(ref this._mcr, value, () => this.Mcr);
            }
        }


        public double MaxOutput
        {
            get => this._maxOutput;

            set
            {
                if (value.Equals(this._maxOutput))
                {
                    return;
                }

                this.SetValue(ref this._maxOutput, value, () => this.MaxOutput);
            }
        }


        /// IMO number
        public string VesselIdNo
        {
            get => this._vesselIdNo;

            set
            {
                // Strings compare with ==, which is value equality in C#, so assigning an equal
                // string, or null over null, returns without calling SetValue.
                if (value == this._vesselIdNo)
                {
                    return;
                }

                this.SetValue(ref this._vesselIdNo, value, () => this.VesselIdNo);
            }
        }

        /// Description
        public string VesselIdText
        {
            get => this._vesselIdText;

            set
            {
                if (value == this._vesselIdText)
                {
                    return;
                }

                this.SetValue(ref this._vesselIdText, value, () => this.VesselIdText);
            }
        }

        public string VesselComments
        {
            get => this._vesselComments;

            set
            {
                if (value == this._vesselComments)
                {
                    return;
                }

                this.SetValue(ref this._vesselComments, value, () => this.VesselComments);
            }
        }

        public string VesselSign
        {
            get => this._vesselSign;

            set
            {
                if (value == this._vesselSign)
                {
                    return;
                }

                this.SetValue(ref this._vesselSign, value, () => this.VesselSign);
            }
        }

        public string VesselDate
        {
            get => this._vesselDate;

            // Unlike the other setters, this one writes the field directly with no equality check
            // and without SetValue, so whatever SetValue does on a change does not happen for
            // VesselDate.
            set { this._vesselDate = value; }
        }

        public string VesselLppExpression
        {
            // The Lpp value itself lives in VesselLpp; this string reads and writes its Expression
            // directly, giving XML serialization a plain text member, and any access throws
            // NullReferenceException if VesselLpp is null.
            get => this.VesselLpp.Expression;
            set => this.VesselLpp.Expression = value;
        }

        public string VesselLRuleExpression
        {
            get => this.VesselLRule.Expression;
            set => this.VesselLRule.Expression = value;
        }

        /// <summary>
        /// Same forwarding as VesselLppExpression; nothing is cached, so the text always reflects
        /// VesselB's current expression.
        /// </summary>
        public string VesselBExpression
        {
            get => this.VesselB.Expression;
            set => this.VesselB.Expression = value;
        }

        public string VesselDExpression
        {
            get => this.VesselD.Expression;
            set => this.VesselD.Expression = value;
        }

        public string VesselTExpression
        {
            get => this.VesselT.Expression;
            set => this.VesselT.Expression = value;
        }

        /// <summary>
        /// Cb is stored as a plain double, unlike the expression-backed main dimensions above.
        /// </summary>
        public double VesselCb
        {
            get => this._vesselCb;

            set
            {
                if (value.Equals(this._vesselCb))
                {
                    return;
                }

                this.SetValue(ref this._vesselCb, value, () => this.VesselCb);
            }
        }

        public double VesselVfwd
        {
            get => this._vesselVfwd;

            set
            {
                if (value.Equals(this._vesselVfwd))
                {
                    return;
                }

                this.SetValue(ref this._vesselVfwd, value, () => this.VesselVfwd);
            }
        }

        public int VesselIceCode
        {
            get => this._vesselIceCode;

            set
            {
                // For an int, Equals behaves like ==, so an unchanged code returns early.
                if (value.Equals(this._vesselIceCode))
                {
                    return;
                }

                this.SetValue(ref this._vesselIceCode, value, () => this.VesselIceCode);
            }
        }

        public int VesselRuleEd
        {
            get => this._vesselRuleEd;

            set
            {
                if (value.Equals(this._vesselRuleEd))
                {
                    return;
                }

                this.SetValue(ref this._vesselRuleEd, value, () => this.VesselRuleEd);
            }
        }


        /// <summary>
        /// Stored as an int so it serializes as a number; the enum view and the description below
        /// are derived from it on each read.
        /// </summary>
        public int RudderType
        {
            get => this._rudderType;

            set
            {
                if (value == this._rudderType)
                {
                    return;
                }

                this.SetValue(ref this._rudderType, value, () => this.RudderType);
            }
        }

        [XmlIgnore]
        public ERudderType RudderTypeEnum
        {
            // A plain cast accepts any int, so a stored number with no named ERudderType member
            // still yields an enum value.
            get => (ERudderType)this._rudderType;
        }

        [XmlIgnore]
        public string RudderTypeDescription
        {
            get
            {
                // Six types map to resource strings; any other value, such as a stored number with
                // no matching member, falls to default and returns null, so displays using this
                // can receive null.
                switch (this.RudderTypeEnum)
                {
                    case ERudderType.BalancedWithShaft:
                        return Properties.Resources.RudderType_BalanceWithShaft;
                    case ERudderType.BalancedWithSternPintle:
                        return Properties.Resources.RudderType_SternPintle;
                    case ERudderType.SemiSpade:
                        return Properties.Resources.RudderType_SemiSpade;
                    case ERudderType.Spade:
                        return Properties.Resources.RudderType_Spade;
                    case ERudderType.TrunkExtended:
                        return Properties.Resources.RudderType_TrunkExtended;
                    case ERudderType.BalancedWithHeel:
                        return Properties.Resources.RudderType_HeelPintle;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// FrdFwd and FrdAft are separate stored values; setting one never touches the other.
        /// </summary>
        public double FrdFwd
        {
            get => this._frdFwd;

            set
            {
                if (value.Equals(this._frdFwd))
                {
                    return;
                }

                this.SetValue(ref this._frdFwd, value, () => this.FrdFwd);
            }
        }

        public double FrdAft
        {
            get => this._frdAft;

            set
            {
                if (value.Equals(this._frdAft))
                {
                    return;
                }

                this.SetValue(ref this._frdAft, value, () => this.FrdAft);
            }
        }

        public double CrMax
        {
            get => this._crMax;

            set
            {
                if (value.Equals(this._crMax))
                {
                    return;
                }

                this.SetValue(ref this._crMax, value, () => this.CrMax);
            }
        }

        /// <summary>
        /// Mtrd, MtrdFwd and MtrdAft are stored independently; no setter here derives one from the
        /// others.
        /// </summary>
        public double Mtrd
        {
            get => this._mtrd;

            set
            {
                if (value.Equals(this._mtrd))
                {
                    return;
                }

                this.SetValue(ref this._mtrd, value, () => this.Mtrd);
            }
        }

        public double MtrdFwd
        {
            get => this._mtrdFwd;

            set
            {
                if (value.Equals(this._mtrdFwd))
                {
                    return;
                }

                this.SetValue(ref this._mtrdFwd, value, () => this.MtrdFwd);
            }
        }

        public double MtrdAft
        {
            get => this._mtrdAft;

            set
            {
                if (value.Equals(this._mtrdAft))
                {
                    return;
                }

                this.SetValue(ref this._mtrdAft, value, () => this.MtrdAft);
            }
        }

        public string RHExpression
        {
            // Forwards to RH's Expression like the vessel expression properties, so RH has to
            // exist before this is read or written; RH1, RH2, HMeasured and RB follow the same
            // pattern.
            get => this.RH.Expression;
            set => this.RH.Expression = value;
        }

        public string RH1Expression
        {
            get => this.RH1.Expression;
            set => this.RH1.Expression = value;
        }

        public string RH2Expression
        {
            get => this.RH2.Expression;
            set => this.RH2.Expression = value;
        }

        public string HMeasuredExpression
        {
            get => this.HMeasured.Expression;
            set => this.HMeasured.Expression = value;
        }

        public string RBExpression
        {
            get => this.RB.Expression;
            set => this.RB.Expression = value;
        }

        /// <summary>
        /// RA and HornA are stored doubles, while the centre-of-gravity positions just below are
        /// expression-backed.
        /// </summary>
        public double RA
        {
            get => this._ra;

            set
            {
                if (value.Equals(this._ra))
                {
                    return;
                }

                this.SetValue(ref this._ra, value, () => this.RA);
            }
        }

        public double HornA
        {
            get => this._hornA;

            set
            {
                if (value.Equals(this._hornA))
                {
                    return;
                }

                this.SetValue(ref this._hornA, value, () => this.HornA);
            }
        }

        public string RaVcgExpression
        {
            // Forwards to RaVcg.Expression; RaHcgExpression does the same for RaHcg.
            get => this.RaVcg.Expression;
            set => this.RaVcg.Expression = value;
        }

        public string RaHcgExpression
        {
            get => this.RaHcg.Expression;
            set => this.RaHcg.Expression = value;
        }
        
      

        public double RAt
        {
            get => this._rAt;

            set
            {
                if (value.Equals(this._rAt))
                {
                    return;
                }

                this.SetValue(ref this._rAt, value, () => this.RAt);
            }
        }

        /// <summary>
        /// RAtRule is kept beside RAt as its own value; neither setter compares against or adjusts
        /// the other.
        /// </summary>
        public double RAtRule
        {
            get => this._rAtRule;

            set
            {
                if (value.Equals(this._rAtRule))
                {
                    return;
                }

                this.SetValue(ref this._rAtRule, value, () => this.RAtRule);
            }
        }

        public double RaBal
        {
            get => this._raBal;

            set
            {
                if (value.Equals(this._raBal))
                {
                    return;
                }

                this.SetValue(ref this._raBal, value, () => this.RaBal);
            }
        }

        /// <summary>
        /// The Rec variants are stored apart from RaBal and LBal, with the same change-only
        /// notification.
        /// </summary>
        public double RaBalRec
        {
            get => this._raBalRec;

            set
            {
                if (value.Equals(this._raBalRec))
                {
                    return;
                }

                this.SetValue(ref this._raBalRec, value, () => this.RaBalRec);
            }
        }

        public double LBal
        {
            get => this._lBal;

            set
            {
                if (value.Equals(this._lBal))
                {
                    return;
                }

                this.SetValue(ref this._lBal, value, () => this.LBal);
            }
        }

        public double LBalRec
        {
            get => this._lBalRec;

            set
            {
                if (value.Equals(this._lBalRec))
                {
                    return;
                }

                this.SetValue(ref this._lBalRec, value, () => this.LBalRec);
            }
        }

        public string LBalHExpression
        {
            get => this.LBalH.Expression;
            // Forwards to LBalH.Expression like the other expression wrappers.
            set => this.LBalH.Expression = value;
        }

        /// <summary>
        /// The four RCo integers share one pattern: Equals compares like ==, and only a different
        /// value goes through SetValue.
        /// </summary>
        public int RCoBf
        {
            get => this._rCoBf;

            set
            {
                if (value.Equals(this._rCoBf))
                {
                    return;
                }

                this.SetValue(ref this._rCoBf, value, () => this.RCoBf);
            }
        }

        public int RCoBa
        {
            get => this._rCoBa;

            set
            {
                if (value.Equals(this._rCoBa))
                {
                    return;
                }

                this.SetValue(ref this._rCoBa, value, () => this.RCoBa);
            }
        }


        public int RCoUf
        {
            get => this._rCoUf;

            set
            {
                if (value.Equals(this._rCoUf))
                {
                    return;
                }

                this.SetValue(ref this._rCoUf, value, () => this.RCoUf);
            }
        }

        public int RCoUa
        {
            get => this._rCoUa;

            set
            {
                if (value.Equals(this._rCoUa))
                {
                    return;
                }

                this.SetValue(ref this._rCoUa, value, () => this.RCoUa);
            }
        }

        public RelationalList<CrossSectionDataHorn> CrossSectionDataHornList
        {
            get
            {
                // Created on first read rather than in Reset, with this object as owner and the
                // property name as the list name; later reads return the same instance, and since
                // there is no setter, callers change its contents rather than replace the list.
                if (this._crossSectionDataHornList == null)
                {
                    this._crossSectionDataHornList =
                        new RelationalList<CrossSectionDataHorn>(this, "CrossSectionDataHornList", true);
                }

                return this._crossSectionDataHornList;
            }
        }


        public double K2AftHighLift
        {
            get => this._k2AftHighLift;

            set
            {
                if (value.Equals(this._k2AftHighLift))
                {
                    return;
                }

                this.SetValue(ref this._k2AftHighLift, value, () => this.K2AftHighLift);
            }
        }

        public double K2AftHighLiftRule
        {
            get => this._k2AftHighLiftRule;

            set
            {
                if (value.Equals(this._k2AftHighLiftRule))
                {
                    return;
                }

                this.SetValue(ref this._k2AftHighLiftRule, value, () => this.K2AftHighLiftRule);
            }
        }

        [XmlIgnore]
        public string K2AftHighLiftRuleCaption
        {
            // Chooses the caption on each read from Is202107: false gives the longer caption
            // ending in main class, true gives the shorter one.
            get => !this.Is202107 ? "Coeff. acc. rudder profile, main class" : "Coeff. acc. rudder profile";
        }

        public double K2FwdMc
        {
            get => this._k2FwdMc;

            set
            {
                if (value.Equals(this._k2FwdMc))
                {
                    return;
                }

                this.SetValue(ref this._k2FwdMc, value, () => this.K2FwdMc);
            }
        }

        public double K3Coeff
        {
            get => this._k3Coeff;

            set
            {
                if (value.Equals(this._k3Coeff))
                {
                    return;
                }

                this.SetValue(ref this._k3Coeff, value, () => this.K3Coeff);
            }
        }

        /// <summary>
        /// The Ice coefficients have their own fields, separate from the values without the Ice
        /// suffix.
        /// </summary>
        public double K1Ice
        {
            get => this._k1Ice;

            set
            {
                if (value.Equals(this._k1Ice))
                {
                    return;
                }

                this.SetValue(ref this._k1Ice, value, () => this.K1Ice);
            }
        }


        public double K2FwdIce
        {
            get => this._k2FwdIce;

            set
            {
                if (value.Equals(this._k2FwdIce))
                {
                    return;
                }

                this.SetValue(ref this._k2FwdIce, value, () => this.K2FwdIce);
            }
        }

        public double K2AftIce
        {
            get => this._k2AftIce;

            set
            {
                if (value.Equals(this._k2AftIce))
                {
                    return;
                }

                this.SetValue(ref this._k2AftIce, value, () => this.K2AftIce);
            }
        }

        public double K3CoeffIce
        {
            get => this._k3CoeffIce;

            set
            {
                if (value.Equals(this._k3CoeffIce))
                {
                    return;
                }

                this.SetValue(ref this._k3CoeffIce, value, () => this.K3CoeffIce);
            }
        }


        public double K1Mc
        {
            get => this._k1Mc;

            set
            {
                if (value.Equals(this._k1Mc))
                {
                    return;
                }

                this.SetValue(ref this._k1Mc, value, () => this.K1Mc);
            }
        }


        public double K2AftMc
        {
            get => this._k2AftMc;

            set
            {
                if (value.Equals(this._k2AftMc))
                {
                    return;
                }

                this.SetValue(ref this._k2AftMc, value, () => this.K2AftMc);
            }
        }

        /// <summary>
        /// Fr, Mtr and Frib values each come in four stored variants, Fwd and Aft crossed with Mc
        /// and Ice, each with its own field and notification.
        /// </summary>
        public double FrFwdMc
        {
            get => this._frFwdMc;

            set
            {
                if (value.Equals(this._frFwdMc))
                {
                    return;
                }

                this.SetValue(ref this._frFwdMc, value, () => this.FrFwdMc);
            }
        }

        public double FrAftMc
        {
            get => this._frAftMc;

            set
            {
                if (value.Equals(this._frAftMc))
                {
                    return;
                }

                this.SetValue(ref this._frAftMc, value, () => this.FrAftMc);
            }
        }

        public double FrFwdIce
        {
            get => this._frFwdIce;

            set
            {
                if (value.Equals(this._frFwdIce))
                {
                    return;
                }

                this.SetValue(ref this._frFwdIce, value, () => this.FrFwdIce);
            }
        }

        public double FrAftIce
        {
            get => this._frAftIce;

            set
            {
                if (value.Equals(this._frAftIce))
                {
                    return;
                }

                this.SetValue(ref this._frAftIce, value, () => this.FrAftIce);
            }
        }


        /// <summary>
        /// Each of these setters notifies only its own name; no related values are refreshed along
        /// with it.
        /// </summary>
        public double MtrFwdMc
        {
            get => this._mtrFwdMc;

            set
            {
                if (value.Equals(this._mtrFwdMc))
                {
                    return;
                }

                this.SetValue(ref this._mtrFwdMc, value, () => this.MtrFwdMc);
            }
        }

        public double MtrAftMc
        {
            get => this._mtrAftMc;

            set
            {
                if (value.Equals(this._mtrAftMc))
                {
                    return;
                }

                this.SetValue(ref this._mtrAftMc, value, () => this.MtrAftMc);
            }
        }

        public double MtrFwdIce
        {
            get => this._mtrFwdIce;

            set
            {
                if (value.Equals(this._mtrFwdIce))
                {
                    return;
                }

                this.SetValue(ref this._mtrFwdIce, value, () => this.MtrFwdIce);
            }
        }

        public double MtrAftIce
        {
            get => this._mtrAftIce;

            set
            {
                if (value.Equals(this._mtrAftIce))
                {
                    return;
                }

                this.SetValue(ref this._mtrAftIce, value, () => this.MtrAftIce);
            }
        }


        /// <summary>
        /// Same change-only setter pattern for the last group of stored values in this class.
        /// </summary>
        public double FribFwdMc
        {
            get => this._fribFwdMc;

            set
            {
                if (value.Equals(this._fribFwdMc))
                {
                    return;
                }

                this.SetValue(ref this._fribFwdMc, value, () => this.FribFwdMc);
            }
        }

        public double FribAftMc
        {
            get => this._fribAftMc;

            set
            {
                if (value.Equals(this._fribAftMc))
                {
                    return;
                }

                this.SetValue(ref this._fribAftMc, value, () => this.FribAftMc);
            }
        }

        public double FribFwdIce
        {
            get => this._fribFwdIce;

            set
            {
                if (value.Equals(this._fribFwdIce))
                {
                    return;
                }

                this.SetValue(ref this._fribFwdIce, value, () => this.FribFwdIce);
            }
        }

        public double FribAftIce
        {
            get => this._fribAftIce;

            set
            {
                if (value.Equals(this._fribAftIce))
                {
                    return;
                }

                this.SetValue(ref this._fribAftIce, value, () => this.FribAftIce);
            }
        }
    }
}
