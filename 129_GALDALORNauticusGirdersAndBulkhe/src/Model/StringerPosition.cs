/*
 * Holds one stringer position under a girder position. It keeps the vertical position as text and
 * also feeds it into a LengthParameter that evaluates it, along with an aft-of-bulkhead flag, a
 * connection length and a load breadth. Setting the text reads it as a plain number, a length with
 * units or a script expression. The millimetre, Length and DynamicValue getters read the parameter
 * and re-apply the stored text when it reads zero. Changing the position or the aft flag asks the
 * GirderPositions two parent levels up to redraw its plot lines.
 */
namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceGeometry;
    using System.Linq.Expressions;
    using System.Xml.Serialization;
    using Utils;
    using System.Globalization;
    using QuantityTypes;

    public class StringerPosition : DynamicObject
    {
        private string _zPosition;
        private bool _isAftOfBulkhead;
        private double _connectLenght;
        private double _loadBreadth;

        /// <summary>
        /// Excluded from XML, so the ZPosition text is the form that is written; the parameter is
        /// rebuilt from that text by the setter or, lazily, by the getters below.
        /// </summary>
        [XmlIgnore]
        public LengthParameter Parameter { get; private set; } = new LengthParameter();

        public StringerPosition() : base("Stringer")
        {
        }

        public StringerPosition(string dynamicName, string zPosition, bool isAftOfBulkhead,
            double connectionLength, double loadBreadth) : base(dynamicName)
        {
            this.ZPosition = zPosition;
            this.IsAftOfBulkhead = isAftOfBulkhead;
            this.ConnectionLength = connectionLength;
            this.LoadBreadth = loadBreadth;
        }

        public string ZPosition
        {
            get { return _zPosition; }
            set
            {
                // Unchanged text returns before any parsing, so no plot refresh is triggered.
                if (_zPosition == value)
                {
                    return;
                }

                // There is a bug in Measuretool which uses '.' as thousand separator
                // Therefore there is a need to check the value in the InvariantCulture as well
                var doubleValue = 0D;
                if (!string.IsNullOrEmpty(value))
                {
                    // A bare number is tried in the current culture first, then in the invariant
                    // culture, and always reaches the parameter as invariant millimetres, e.g.
                    // 2500 becomes "2500mm".
                    if (double.TryParse(value, out doubleValue) ||
                        double.TryParse(value, System.Globalization.NumberStyles.Number,
                            CultureInfo.InvariantCulture, out doubleValue))
                    {
                        Parameter.Expression =
                            doubleValue.ToString(CultureInfo.InvariantCulture) + "mm";
                    }
                    else if (Length.TryParse(value, CultureInfo.InvariantCulture, null, out var length))
                    {
                        Parameter.Expression = value;
                        value = Parameter.ValueInMillimeter.ToString("0.#");
                    }
                    else if (GetScriptingService2().TryExecute(value, out object result))
                    {
                        Parameter.Expression = value;
                    }
                }
                else
                {
                    Parameter.Expression = string.Empty;
                }

                base.SetValue(ref _zPosition, value, () => ZPosition);

                ((GetParent() as GirderPosition)?.GetParent() as GirderPositions)?.UpdatePlotLines();
            }
        }

        public bool IsAftOfBulkhead
        {
            get { return _isAftOfBulkhead; }
            set
            {
                base.SetValue(ref _isAftOfBulkhead, value, () => IsAftOfBulkhead);

                ((GetParent() as GirderPosition)?.GetParent() as GirderPositions)?.UpdatePlotLines();
            }
        }
        public double ConnectionLength
        {
            get { return _connectLenght; }
            set { base.SetValue(ref _connectLenght, value, () => ConnectionLength); }
        }

        public double LoadBreadth
        {
            get { return _loadBreadth; }
            set { base.SetValue(ref _loadBreadth, value, () => LoadBreadth); }
        }

        [XmlIgnore]
        public double ZPositionInMillimeter
        {
            get
            {
                // A zero reading with non-blank stored text is treated as "not evaluated yet", for
                // example after DynamicValue replaced the parameter, so the text is applied again;
                // a real zero just evaluates to zero again.
                if (Parameter.ValueInMillimeter == 0 && !string.IsNullOrWhiteSpace(_zPosition))
                {
                    Parameter.Expression = _zPosition;
                }
                return Parameter.ValueInMillimeter;
            }
        }
        [XmlIgnore]
        public Length Length
        {
            get
            {
                if (Parameter.ValueInMillimeter == 0 && !string.IsNullOrWhiteSpace(_zPosition))
                {
                    Parameter.Expression = _zPosition;
                }
                return Parameter.Value;
            }
        }


        [XmlIgnore]
        public override object DynamicValue
        {
            get
            {
                if (Parameter.ValueInMillimeter == 0 && !string.IsNullOrWhiteSpace(_zPosition))
                {
                    Parameter.Expression = _zPosition;
                }
                return this.Parameter;
            }
            set
            {
                // Replaces the parameter outright; a value of any type other than LengthParameter
                // throws InvalidCastException.
                this.Parameter = (LengthParameter)value;
            }
        }
    }
}
