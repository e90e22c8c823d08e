/*
 * Represents one row of a YZ grid: a name, No lines at a given spacing, and a position at either a
 * fixed Y (vertical) or a fixed Z (horizontal), with a symmetry code that is editable only for Y
 * rows. Y and Z are stored as nullable millimetre numbers but edited as text. The Ystart and
 * Zstart properties keep the two axes exclusive. Every axis change drives SymIsReadOnly, which
 * resets Sym to "P+S" or to blank. Static helpers build empty rows and copies with an incremented
 * name.
 */
namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    using GALDALOR.Commons.Plugin.Service.Model;
    using System;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Xml.Serialization;
    using QuantityTypes;

    [Serializable]
    public class YZGridRow : WorkspaceObject
    {
        private string _name;
        private long _no;
        private long _spacing;
        private double? _y;
        private double? _z;
        private string _sym;
        [XmlIgnore]
        private bool _symIsReadOnly;

        public YZGridRow() : base()
        {

        }

        public YZGridRow(string name, long no, long spacing, string y, string z, string sym) : base()
        {
            Name = name;
            No = no;
            Spacing = spacing;
            Y = y;
            Z = z;
            Sym = sym;
        }

        /// <summary>
        /// Both coordinates start empty and Sym is "P+S"; null and blank text match the unset
        /// fields, so no change fires and SymIsReadOnly stays false.
        /// </summary>
        public static YZGridRow sCreateEmpty()
        {
            var newRow = new Plugin.Model.YZGridRow()
            {
                Name = "",
                No = 1,
                Spacing = 0,
                Y = null,
                Z = "",
                Sym = "P+S"
            };

            return newRow;
        }

        /// <summary>
        /// Step 0 keeps the name; otherwise the trailing number is advanced by step. Y and Z are
        /// copied through the text setters, which do not clear the other axis, and Sym is set
        /// before them, so for a Z row the Z setter then blanks Sym.
        /// </summary>
        public static YZGridRow sCreateCopy(YZGridRow origin, long step)
        {
            var name = step == 0 ? origin.Name : sRecommendedName(origin.Name, step);

            var newRow = new Plugin.Model.YZGridRow()
            {
                Name = name,
                Spacing = origin.Spacing,
                No = origin.No,
                Sym = origin.Sym,
                Y = origin.Y,
                Z = origin.Z,
            };

            return newRow;
        }

        /// <summary>
        /// Scans back over the trailing digits, counting the leading zeros of that run, and keeps
        /// the zero padding unless it is a single zero. With step 1: "L9" gives "L10", "L007" gives
        /// "L008", "L07" gives "L8", "L100" gives "L101", and "Abc" gives "Abc1".
        /// </summary>
        public static string sRecommendedName(string lastName, long step = 1)
        {
            int i;
            var nZero = 0;
            for (i = lastName.Length - 1; i >= 0; i--)
            {
                var digit = lastName[i];
                if (!Char.IsDigit(digit))
                {
                    if (nZero == 1)
                    {
                        nZero = 0;
                    }
                    break;
                }
                if (digit == '0')
                {
                    nZero++;
                }
                else
                {
                    nZero = 0;
                }
            }
            // No non-digit was found, so the name is empty or all digits and comes back unchanged.
            if (i < 0)
            {
                return lastName;
            }
            long no;
            if (!long.TryParse(lastName.Substring(i + 1, 
                lastName.Length - (i + 1)), out no))
            {
                // No trailing digits, so the step itself is appended.
                no = step;
            }
            else
            {
                no += step;
            }

            return lastName.Substring(0, i + nZero + 1) 
                + string.Format("{0}", no);
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        public long No
        {
            get { return _no; }
            set
            {
                if (value != _no)
                {
                    _no = value;
                    SetValue(ref _no, value, () => No);
                }
            }
        }
        public long Spacing
        {
            get { return _spacing; }
            set
            {
                if (value != _spacing)
                {
                    _spacing = value;
                    this.RaisePropertyChanged("Spacing");
                }
            }
        }
        public double GetSpacing()
        {
            return Spacing;
        }

        public string Y
        {
            get 
            {
                return _y == null ? string.Empty : _y.Value.ToString(CultureInfo.InvariantCulture);
            }
            // Blank text clears Y. Otherwise an invariant number is taken as millimetres, or a
            // length with units is converted to millimetres. Text that parses neither way also
            // yields null and clears Y.
            set
            {
                double? yDouble = null;
                double doubleValue;
                Length length;
                if (string.IsNullOrWhiteSpace(value))
                {
                    yDouble = null;
                }
                else if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
                {
                    yDouble = doubleValue;
                }
                else if (Length.TryParse(value, CultureInfo.InvariantCulture, null, out length))
                {
                    yDouble = length.ConvertTo(Length.Millimetre);
                }

                // Only a real change notifies both the Y and Ystart views and updates
                // SymIsReadOnly; unlike Ystart, this setter does not clear Z.
                if (yDouble != _y)
                {
                    _y = yDouble;
                    this.RaisePropertyChanged("Y");
                    this.RaisePropertyChanged("Ystart");
                    SymIsReadOnly = !_y.HasValue;
                }
            }
        }



        [XmlIgnore]
        public double? Ystart
        {
            get { return _y; }
            set
            {
                if (value != _y)
                {
                    _y = value;
                    this.RaisePropertyChanged("Ystart");
                    this.RaisePropertyChanged("Y");
                    SymIsReadOnly = !_y.HasValue;
                    // A Y value clears Z, so the row becomes vertical; the nested Zstart(null)
                    // call stops there, because null never triggers the reverse clear.
                    if (_y != null)
                    {
                        Zstart = null;
                    }
                }
            }
        }

        /// <summary>
        /// An unset Y is reported as NaN rather than zero.
        /// </summary>
        public double GetY()
        {
            return _y != null ? _y.Value : double.NaN;
        }

        /// <summary>
        /// Goes through Ystart, so any Z value is cleared.
        /// </summary>
        public void SetY(double y)
        {
            Ystart = y;
        }

        internal bool IsVertical()
        {
            return _y != null;
        }

        public string Z
        {
            get
            {
                return _z == null ? string.Empty : _z.Value.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                double? zDouble = null;
                double doubleValue;
                Length length;
                if (string.IsNullOrWhiteSpace(value))
                {
                    zDouble = null;
                }
                else if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
                {
                    zDouble = doubleValue;
                }
                else if (Length.TryParse(value, CultureInfo.InvariantCulture, null, out length))
                {
                    zDouble = length.ConvertTo(Length.Millimetre);
                }

                if (zDouble != _z)
                {
                    _z = zDouble;
                    this.RaisePropertyChanged("Z");
                    // This is the inverse of the Y rule: a Z value makes Sym read-only and blank,
                    // while clearing Z makes it editable again.
                    SymIsReadOnly = _z.HasValue;
                }
            }
        }

        [XmlIgnore]
        public double? Zstart
        {
            get { return _z; }
            set
            {
                if(value != _z)
                {
                    _z = value;
                    this.RaisePropertyChanged("Zstart");
                    this.RaisePropertyChanged("Z");
                    SymIsReadOnly = _z.HasValue;
                    // Mirrors Ystart: a Z value clears Y, which makes the row horizontal.
                    if(_z != null)
                    {
                        Ystart = null;
                    }
                }
            }
        }

        public double GetZ()
        {
            return _z != null ? _z.Value : double.NaN;
        }

        public void SetZ(double z)
        {
            Zstart = z;
        }

        internal bool IsHorizontal()
        {
            return _z != null;
        }

        public string Sym {
            get
            {
                return _sym;
            }
            set
            {
                if (value != _sym)
                {
                    _sym = value;
                    this.RaisePropertyChanged("Sym");
                }
            }
        }

        public bool SymIsReadOnly
        {
            get
            {
                return _symIsReadOnly;
            }
            set
            {
                // Sym is reset only on a real transition, so a chosen Sym survives repeated
                // assignments of the same flag.
                if (_symIsReadOnly == value)
                    return;

                _symIsReadOnly = value;
                // Read-only rows get a blank Sym, and rows that become editable start again from
                // "P+S"; e.g. Ystart = 500 on a Z row clears Z and sets Sym to "P+S".
                if (value)
                {
                    Sym = "";
                }
                else
                {
                    Sym = "P+S";
                }
                this.RaisePropertyChanged("SymIsReadOnly");
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
