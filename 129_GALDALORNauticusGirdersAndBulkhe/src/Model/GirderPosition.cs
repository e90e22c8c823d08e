/*
 * Models one girder position along the hull's length as a data-flow object whose value is a length
 * parameter derived from a frame-based position string. Setting XPosition rebuilds the frame info
 * and recomputes the parameter's expression through RefreshValue, and XPosition is checked against
 * the parent's frame table when one exists. Reads of Meter and AxisValue recompute lazily whenever
 * IsDirty is set. The web frame and bulkhead flags exclude each other, and changes to them or to
 * the stringer list ask the parent GirderPositions to redraw its plot lines. Static helpers copy a
 * position and derive a numbered follow-on name, and factory methods build stringer positions
 * seeded from the last existing one.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    /// <summary>
    /// Acts as a horizontal axis marker whose axis value is the position in millimetres and whose
    /// label is the frame number.
    /// </summary>
    [Serializable]
    public sealed class GirderPosition : DynamicObject, IGirderPosition, IAxisElement
    {
        /// <summary>
        /// Starts at 1, and the No setter never lets it fall below 1.
        /// </summary>
        private int _no = 1;

        /// <summary>
        /// Holds the computed position. It is added as a reference again when it is replaced and
        /// when the object first gains a parent.
        /// </summary>
        private LengthParameter _lengthParameter;

        /// <summary>
        /// Frame number, distance and direction derived from _xPosition, rebuilt each time a
        /// position string is accepted.
        /// </summary>
        private FrameInfo _frameInfo;

        private bool _hasBulkhead;

        private bool _hasSupportBulkhead;

        private bool _hasSwashBulkhead;

        private bool _hasWebframe;

        private string _xPosition;

        /// <summary>
        /// Stringers attached to this position; every constructor and the Stringers setter keep its
        /// change events wired to Stringers_CollectionChanged.
        /// </summary>
        private RelationalList<StringerPosition> _stringers = null;

        private bool _insertedByUser;

        private string _spacing;
        /// <summary>
        /// Name prefix passed to SuggestNewElementName when new stringers are created.
        /// </summary>
        private const string stringerPrefix = "Stringer";

        /// <summary>
        /// Stores the flags as given and then computes the parameter at once with data flow
        /// suspended, so IsDirty ends up false unless the conversion throws.
        /// </summary>
        public GirderPosition(string name, string xPosition, bool hasWebframe = false, bool hasBulkhead = false,
            bool hasSupportBulkhead = false, bool hasSwashBulkhead = false, bool insertedByUser = false) : base((Concept)null)
        {
            _stringers = new RelationalList<StringerPosition>(this, nameof(Stringers), true);
            Stringers.CollectionChanged += Stringers_CollectionChanged;
            _xPosition = xPosition;
            DynamicName = name;
            _frameInfo = new FrameInfo(xPosition);
            _lengthParameter = CreateParameter<LengthParameter>();
            AddReference(_lengthParameter);
            _hasWebframe = hasWebframe;
            _hasBulkhead = hasBulkhead;
            _hasSupportBulkhead = hasSupportBulkhead;
            _hasSwashBulkhead = hasSwashBulkhead;
            _insertedByUser = insertedByUser;
            IsDirty = true;
            RefreshValue(false);
        }

        /// <summary>
        /// Same sequence as the first constructor, but the swash and support bulkhead flags keep
        /// their default false.
        /// </summary>
        public GirderPosition(string name, string xPosition, bool hasWebframe, bool hasBulkhead,
            bool insertedByUser) : base((Concept)null)
        {
            _stringers = new RelationalList<StringerPosition>(this, nameof(Stringers), true);
            Stringers.CollectionChanged += Stringers_CollectionChanged;
            _xPosition = xPosition;
            DynamicName = name;
            _frameInfo = new FrameInfo(xPosition);
            _lengthParameter = CreateParameter<LengthParameter>();
            AddReference(_lengthParameter);
            _hasWebframe = hasWebframe;
            _hasBulkhead = hasBulkhead;
            _insertedByUser = insertedByUser;
            IsDirty = true;
            RefreshValue(false);
        }

        /// <summary>
        /// Computes no value here: the position is empty and IsDirty stays true, so the first read
        /// of Meter or AxisValue runs RefreshValue. New instances are marked as inserted by the
        /// user.
        /// </summary>
        public GirderPosition() : base((Concept)null)
        {
            _stringers = new RelationalList<StringerPosition>(this, nameof(Stringers), true);
            Stringers.CollectionChanged += Stringers_CollectionChanged;
            _xPosition = string.Empty;
            _frameInfo = new FrameInfo();
            _lengthParameter = CreateParameter<LengthParameter>();
            AddReference(_lengthParameter);
            IsDirty = true;
            _hasWebframe = false;
            _hasBulkhead = false;
            InsertedByUser = true;
        }

        /// <summary>
        /// Any change to the stringer list redraws the parent's plot lines; nothing happens while
        /// the position has no GirderPositions parent.
        /// </summary>
        private void Stringers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            (this.GetParent() as GirderPositions)?.UpdatePlotLines();
        }

        [XmlIgnore]
        public override object DynamicValue
        {
            get { return _lengthParameter; }
            // The current parameter is first unregistered from the Geometry data flow. A
            // LengthParameter value is then not stored directly: its expression is copied into a
            // freshly created parameter, which is added as a reference.
            set
            {
                DataFlowService.Service?.UnRegister(_lengthParameter, "Geometry");
                if (value is LengthParameter p)
                {
                    _lengthParameter = CreateParameter<LengthParameter>();
                    _lengthParameter.Expression = p.Expression;
                    AddReference(_lengthParameter);
                }
            }
        }

        [XmlIgnore]
        public FrameInfo FrameInfo
        {
            get { return _frameInfo; }
        }

        public bool HasSwashBulkhead
        {
            get { return _hasSwashBulkhead; }
            set { SetValue(ref _hasSwashBulkhead, value, () => HasSwashBulkhead); }
        }

        [XmlIgnore]
        public LengthParameter Parameter
        {
            get { return _lengthParameter; }
        }

        [XmlIgnore]
        public int FrameNo
        {
            get { return _frameInfo.FrameNo; }
        }

        [XmlIgnore]
        public double Distance
        {
            get { return _frameInfo.Distance; }
        }

        [XmlIgnore]
        public double Meter
        {
            get
            {
                // Recomputes only when stale, for example right after the parameterless
                // constructor, so the metre value matches the current position string.
                if (IsDirty)
                {
                    RefreshValue(false);
                }

                return _lengthParameter.ValueInMeter;
            }
        }

        [XmlIgnore]
        public bool IsForward
        {
            get { return _frameInfo.IsForward; }
        }

        public string XPosition
        {
            get { return _xPosition; }
            // Without a frame table the string is stored as given. With one, it must pass
            // TryEvaluateXPosString and its trimmed form is stored; a string that fails evaluation
            // is ignored and the old position kept.
            set
            {
                var girderPositions = this.GetParent() as GirderPositions;
                if (girderPositions?.FrameTable == null)
                {
                    SetValue(ref _xPosition, value, () => XPosition, PropertyChangedFlags.AffectsResults);
                    _frameInfo = new FrameInfo(_xPosition);
                    // RefreshValue(true) lets the data flow update run for the new expression.
                    RefreshValue(true);
                }
                else
                {
                    if (girderPositions.FrameTable.TryEvaluateXPosString(value, out string trimmed, out _, out _))
                    {
                        SetValue(ref _xPosition, trimmed, () => XPosition, PropertyChangedFlags.AffectsResults);
                        RefreshValue(true);
                        _frameInfo = new FrameInfo(_xPosition);
                        // SetValue announces only XPosition, so the derived properties that read
                        // the position or the frame info are raised here, and then the parent
                        // redraws its plot lines.
                        RaisePropertyChanged("XPosition");
                        RaisePropertyChanged("DynamicName");
                        RaisePropertyChanged("Distance");
                        RaisePropertyChanged("Meter");
                        RaisePropertyChanged("DynamicValue");
                        RaisePropertyChanged("FrameNo");
                        RaisePropertyChanged(nameof(SortPosValue));
                        girderPositions.UpdatePlotLines();
                    }
                }
            }
        }

        public RelationalList<StringerPosition> Stringers
        {
            get
            {
                return _stringers;
            }
            set
            {
                // Swapping lists moves the handler from the old list to the new one, so only the
                // current list drives plot line updates; null is allowed on either side.
                if (value != _stringers)
                {
                    if (_stringers != null)
                        _stringers.CollectionChanged -= Stringers_CollectionChanged;
                    SetValue(ref _stringers, value, () => Stringers);
                    if (_stringers != null)
                        _stringers.CollectionChanged += Stringers_CollectionChanged;
                }
            }
        }

        public void RefreshValue()
        {
            RefreshValue(true);
        }

        /// <summary>
        /// First resets the value to 0 with data flow suspended, then sets the expression converted
        /// from the position by FrameUtils. When startDataFlowUpdate is false, the whole step runs
        /// inside an outer suspend scope. When it is true, the using statement gets null, which C#
        /// allows and simply skips disposal.
        /// </summary>
        private void RefreshValue(bool startDataFlowUpdate)
        {
            try
            {
                using (startDataFlowUpdate ? null : new SuspendDataFlowServiceScope(true, false))
                {
                    using (new SuspendDataFlowServiceScope(true, false))
                    {
                        _lengthParameter.ValueInMeter = 0;
                    }

                    _lengthParameter.Expression = FrameUtils.FrameToFrameExpression(_xPosition);
                    // Cleared only after the expression is set. If the conversion throws, the
                    // exception is logged and IsDirty stays true, so the next read retries.
                    IsDirty = false;
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex, true, false);
            }
        }

        public bool HasWebframe
        {
            get { return _hasWebframe; }
            set
            {
                // Turning this on while HasBulkhead is true switches the bulkhead off, and that
                // setter's else branch then redraws the plot lines. Either way, this code redraws
                // once per change.
                if (_hasWebframe != value)
                {
                    SetValue(ref _hasWebframe, value, () => HasWebframe);
                    if (value == true && HasBulkhead)
                        HasBulkhead = false;
                    else
                    {
                        (this.GetParent() as GirderPositions)?.UpdatePlotLines();
                    }
                }
            }
        }

        public bool HasBulkhead
        {
            get { return _hasBulkhead; }
            set
            {
                // Mirrors HasWebframe: turning the bulkhead on clears the web frame, and that
                // setter does the redraw.
                if (_hasBulkhead != value)
                {
                    SetValue(ref _hasBulkhead, value, () => HasBulkhead);
                    if (value == true && HasWebframe)
                        HasWebframe = false;
                    else
                    {
                        (this.GetParent() as GirderPositions)?.UpdatePlotLines();
                    }
                }
            }
        }

        [XmlIgnore]
        public bool InsertedByUser
        {
            get { return _insertedByUser; }
            set { SetValue(ref _insertedByUser, value, () => InsertedByUser); }
        }

        public string Spacing
        {
            get { return _spacing; }
            set { SetValue(ref _spacing, value, () => Spacing); }
        }

        public int No
        {
            get { return _no; }
            set
            {
                // Values below 1 and unchanged values are ignored silently, so setting 0 keeps the
                // current number.
                if (value >= 1 && _no != value)
                {
                    SetValue(ref _no, value, () => No);
                }
            }
        }

        [XmlIgnore]
        public double SortPosValue
        {
            get
            {
                // A position with no string gets the fixed key 9999 * 1000 = 9,999,000 mm instead
                // of the parameter value, so an ascending sort places it after any position below
                // that.
                if(string.IsNullOrEmpty(_xPosition))
                {
                    return 9999 * 1000;
                }    
                return Parameter.ValueInMillimeter;
            }
        }
        
        public bool HasSupportBulkhead
        {
            get { return _hasSupportBulkhead; }
            set { SetValue(ref _hasSupportBulkhead, value, () => HasSupportBulkhead); }
        }

        [XmlIgnore]
        public bool IsValid
        {
            get { return true; }
        }

        [XmlIgnore]
        public string Label
        {
            get { return _frameInfo.FrameNo.ToString(CultureInfo.InvariantCulture); }
        }

        [XmlIgnore]
        public double AxisValue
        {
            get
            {
                // Same lazy refresh as Meter, but the result is returned in millimetres.
                if (IsDirty)
                {
                    RefreshValue(false);
                }

                return _lengthParameter.ValueInMillimeter;
            }
        }

        [XmlIgnore]
        public AxisType AxisType
        {
            get
            {
                return AxisType.Horizontal;
            }
        }

        [XmlIgnore]
        public bool IsDirty { get; set; }

        protected override void OnParentRelationChanged(Relation newRelation, Relation oldRelation)
        {
            // No need to subscribe to dynamic in DataFlow Multiple times in the case of two relations because this is only a dynamic object, not a concept.
            if (this.DataFlowEntry == null && newRelation != null)
            {
                // Registers under a new random Guid key in the Geometry group and then adds the
                // parameter reference again.
                DataFlowService.Service.Register("Geometry", Guid.NewGuid().ToString(), this);
                AddReference(_lengthParameter);
            }

            base.OnParentRelationChanged(newRelation, oldRelation);
        }

        /// <summary>
        /// Left empty, so data flow notifications reaching this object trigger no action here.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }

        /// <summary>
        /// Copies the flags, spacing, number and position into a new instance. Step 0 keeps the
        /// name; any other step derives one with sRecommendedName. XPosition is assigned last, and
        /// because the copy has no parent yet, it is stored without a frame-table check. Stringers
        /// and waterline data are not copied.
        /// </summary>
        public static GirderPosition sCreateCopy(GirderPosition origin, long step)
        {
            return new GirderPosition()
            {
                DynamicName = step == 0 ? origin.DynamicName : sRecommendedName(origin.DynamicName, step),
                Spacing = origin.Spacing,
                No = origin.No,
                HasBulkhead = origin.HasBulkhead,
                HasWebframe = origin.HasWebframe,
                HasSwashBulkhead = origin.HasSwashBulkhead,
                HasSupportBulkhead = origin.HasSupportBulkhead,
                XPosition = origin.XPosition
            };
        }

        /// <summary>
        /// Scans back past the trailing digits and adds step to their value, or appends step when
        /// there are none; a name made only of digits is returned unchanged. With step 1,
        /// "Girder09" gives "Girder10", "Web" gives "Web1" and "G007" gives "G008".
        /// </summary>
        public static string sRecommendedName(string lastName, long step = 1)
        {
            var zeroCount = 0;
            for (var i = lastName.Length - 1; i >= 0; --i)
            {
                var c = lastName[i];
                if (char.IsDigit(c))
                {
                    // A nonzero digit resets the count, so at the first non-digit it holds the
                    // zeros leading the numeric suffix.
                    if (c == '0') ++zeroCount;
                    else zeroCount = 0;
                    continue;
                }

                // A single leading zero is dropped, so "09" rolls to "10" rather than "010"; two
                // or more zeros are kept ahead of the new number.
                if (zeroCount == 1)
                    zeroCount = 0;
                if (long.TryParse(lastName.Substring(i + 1, lastName.Length - (i + 1)), out var suffix))
                    suffix += step;
                else
                    suffix = step;
                return lastName.Substring(0, i + zeroCount + 1) + suffix;
            }

            return lastName;
        }

        /// <summary>
        /// Names the new stringer through SuggestNewElementName. It copies z position, aft flag,
        /// connection length and load breadth from the last stringer, or uses "0", false, 0 and 0
        /// when the list is empty. The result is not added to Stringers.
        /// </summary>
        internal StringerPosition CreateNewStringerPosition()
        {
            var newName = SuggestNewElementName(stringerPrefix, Stringers);
            var last = Stringers.LastOrDefault();
            StringerPosition newStringerPos;
            if (last != null)
            {
                newStringerPos = new StringerPosition(newName, last.ZPosition, last.IsAftOfBulkhead,
                    last.ConnectionLength, last.LoadBreadth);
            }
            else
            {
                newStringerPos = new StringerPosition(newName, "0", false, 0, 0);
            }

            return newStringerPos;
        }

        /// <summary>
        /// The millimetre z value is formatted with the invariant culture, so 1250.5 becomes
        /// "1250.5" whatever the machine's decimal separator.
        /// </summary>
        internal StringerPosition CreateNewStringerPosition(double zPosMm, bool isAft, double connLength,
            double loadBreadth)
        {
            return new StringerPosition(SuggestNewElementName(stringerPrefix, Stringers),
                zPosMm.ToString(CultureInfo.InvariantCulture), isAft, connLength, loadBreadth);
        }

        [XmlIgnore]
        public string TypeString
        {
            get
            {
                // Bulkhead wins when both flags are set, which the first constructor allows
                // because it assigns the fields directly.
                if (HasBulkhead)
                    return "Bulkhead";
                if (HasWebframe)
                    return "Web frame";
                return "Other";
            }
            set
            {
                // Only the first letter counts, ignoring case, so the getter's own "Web frame",
                // "Bulkhead" and "Other" round-trip. Any other text clears both flags, and "W" or
                // "B" relies on the flag setters to clear the opposite flag.
                if (value.StartsWith("W", StringComparison.InvariantCultureIgnoreCase))
                {
                    HasWebframe = true;
                }
                else if (value.StartsWith("B", StringComparison.InvariantCultureIgnoreCase))
                {
                    HasBulkhead = true;
                }
                else
                {
                    if (HasBulkhead)
                        HasBulkhead = false;
                    if (HasWebframe)
                        HasWebframe = false;
                }

                // Raised explicitly because TypeString has no field of its own and the flag
                // setters announce only their own names.
                RaisePropertyChanged("TypeString");
            }
        }

        public override string ToString()
        {
            // Falls back to the base text when the position is null, empty or whitespace.
            if (!string.IsNullOrWhiteSpace(XPosition))
                return "GirderPosition at " + XPosition;
            return base.ToString();
        }

        /// <summary>
        /// Created on first access through either accessor; the getter's factory supplies a fresh
        /// DeepestEquilibriumWaterlineData.
        /// </summary>
        private RelationalProperty<DeepestEquilibriumWaterlineData> _deepestEquilibriumWaterline;
		
		public DeepestEquilibriumWaterlineData DeepestEquilibriumWaterline
        {
            get
            {
                if (_deepestEquilibriumWaterline is null)
                    _deepestEquilibriumWaterline = new RelationalProperty<DeepestEquilibriumWaterlineData>(this, nameof(DeepestEquilibriumWaterline), () => new DeepestEquilibriumWaterlineData());
                return _deepestEquilibriumWaterline.Value;
            }
            set
            {
                // Creates the property with the given value as its factory only when none exists
                // yet. Once the getter has run, an assignment here leaves the stored data as it
                // was.
                if (_deepestEquilibriumWaterline is null)
                    _deepestEquilibriumWaterline = new RelationalProperty<DeepestEquilibriumWaterlineData>(this, nameof(DeepestEquilibriumWaterline), () => value);
            }
        }
	}
}
