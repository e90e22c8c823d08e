/*
 * Holds the editable state of one axis setting for data binding, and copies it to and from an
 * AxisSetting model object. Each numeric value is exposed twice: as a double and as a formatted
 * string whose format comes from Format and Decimals. Every setter raises change notifications for
 * both forms, so bound controls stay in step. Changing Format or Decimals only re-raises the three
 * text properties, because the stored numbers stay the same. LoadFrom fills the view model through
 * its setters, and SaveTo writes the current values back.
 */
using System.Globalization;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    public class AxisSettingViewModel : INotifyPropertyChanged
    {
        private bool _useSpecifiedSetting;
        private double _step;
        private double _minimum;
        private double _maximum;
        private int _decimals;
        private string _format;

        public AxisSettingViewModel()
        {
            // Sets the display defaults before any value is loaded so the text getters always have
            // a format; with these defaults, values show as fixed-point with one decimal.
            Format = "Number";
            Decimals = 1;
        }

        #region Properties
        public bool UseSpecifiedSetting 
        { 
            get { return _useSpecifiedSetting; }
            set
            {
                _useSpecifiedSetting = value;
                OnPropertyChanged();
            }
        }

        public double Step 
        {
            get { return _step; }
            set
            {
                _step = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(StepText));
            }
        }

        public double Minimum 
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(MinimumText));
            }
        }

        public double Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(MaximumText));
            }
        }

        /// <summary>
        /// Builds a standard .NET numeric format string: "Scientific" gives exponential and any
        /// other value gives fixed-point. For example, "Number" with Decimals 1 gives "F1", so
        /// 12.345 shows as "12.3"; "Scientific" with 3 gives "E3", so 2500 shows as "2.500E+003".
        /// </summary>
        private string FormatSpecifier
        {
            get { return (_format == "Scientific" ? "E" : "F") + _decimals; }
        }

        /// <summary>
        /// Writing the text sets the backing field directly instead of going through Step, then
        /// raises StepText and Step once each itself.
        /// </summary>
        public string StepText
        {
            get { return _step.ToString(FormatSpecifier); }
            set
            {
                // Parses with the current culture, which is the same culture ToString uses in the
                // getter, so displayed text parses back. NumberStyles.Float accepts a sign, a
                // decimal point and an exponent, but not thousands separators. Text that fails to
                // parse is ignored: the previous number is kept and no event is raised.
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed))
                {
                    _step = parsed;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(Step));
                }
            }
        }

        public string MinimumText
        {
            get { return _minimum.ToString(FormatSpecifier); }
            set
            {
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed))
                {
                    _minimum = parsed;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(Minimum));
                }
            }
        }

        public string MaximumText
        {
            get { return _maximum.ToString(FormatSpecifier); }
            set
            {
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed))
                {
                    _maximum = parsed;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(Maximum));
                }
            }
        }

        /// <summary>
        /// Only affects how the three values are shown; the stored doubles are not rounded, so a
        /// parsed value keeps its extra digits even though the text shows fewer.
        /// </summary>
        public int Decimals
        {
            get { return _decimals; }
            set
            {
                _decimals = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(StepText));
                OnPropertyChanged(nameof(MinimumText));
                OnPropertyChanged(nameof(MaximumText));
            }
        }

        public string Format
        {
            get { return _format; }
            set
            {
                _format = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(StepText));
                OnPropertyChanged(nameof(MinimumText));
                OnPropertyChanged(nameof(MaximumText));
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Assigns through the public setters so every bound control is notified; a null model
        /// leaves the current values as they are.
        /// </summary>
        public void LoadFrom(AxisSetting setting)
        {
            if (setting == null) return;
            UseSpecifiedSetting = setting.UseSpecifiedSetting;
            Step = setting.Step;
            Minimum = setting.Minimum;
            Maximum = setting.Maximum;
            Decimals = setting.Decimals;
            // A null Format in the model falls back to "Number", the same default the constructor
            // sets, so FormatSpecifier yields fixed-point.
            Format = setting.Format ?? "Number";
        }

        /// <summary>
        /// Copies the full-precision doubles, not the formatted text; a null target is ignored.
        /// </summary>
        public void SaveTo(AxisSetting setting)
        {
            if (setting == null) return;
            setting.UseSpecifiedSetting = UseSpecifiedSetting;
            setting.Step = Step;
            setting.Minimum = Minimum;
            setting.Maximum = Maximum;
            setting.Decimals = Decimals;
            setting.Format = Format;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name when no argument is passed;
        /// setters pass explicit names for the dependent text or numeric property.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
