/*
 * Edits a profile's six cross-section dimensions as text and converts between them and one
 * composite dimension string through Utils. A caller can assign ProfileDimensions before showing
 * the dialog to fill the fields, then read it after a true DialogResult to get a string rebuilt
 * from what the user typed. Each dimension property raises PropertyChanged under its own name so
 * bound text boxes refresh.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    /// <summary>
    /// Interaction logic for PSMProfileEdit.xaml
    /// </summary>
    public partial class PSMProfileEdit : Window, INotifyPropertyChanged
    {
        private string _h;
        private string _b1;
        private string _b2;
        private string _tw;
        private string _tf1;
        private string _tf2;
        private string _profileDimensions;
        public PSMProfileEdit()
        {
            InitializeComponent();
            // Fields start empty rather than null, so bound text boxes show blank until
            // ProfileDimensions or the user fills them.
            _h = "";
            _b2 = "";
            _b1 = "";
            _tw = "";
            _tf2 = "";
            _tf1 = "";
            _profileDimensions = "";
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public string ProfileDimensions
        {
            get
            {
                // Rebuilt from the six text fields on every read, so the value last assigned is
                // replaced; the argument order H, B2, B1, Tw, Tf2, Tf1 matches the order the
                // setter reads them back in.
                _profileDimensions = Utils.CreatePSMProfileDimensionString(Utils.StringToDouble(H), Utils.StringToDouble(B2), Utils.StringToDouble(B1), Utils.StringToDouble(Tw), Utils.StringToDouble(Tf2), Utils.StringToDouble(Tf1));
                return _profileDimensions;
            }
            set
            {
                _profileDimensions = value;
                double dParam;
                double dParam2;
                double dParam3;
                double dParam4;
                double dParam5;
                double dParam6;

                Utils.GetPSMProfileDimensionsFromString(_profileDimensions, out dParam, out dParam2, out dParam3, out dParam4, out dParam5, out dParam6);

                // Only positive values are copied in; a zero or negative result leaves that field
                // as it was, so untouched fields stay blank. Each assignment goes through the
                // property setter and raises its PropertyChanged.
                if (dParam > 0)
                {
                    // ToString uses the current culture, so the decimal separator follows the
                    // user's settings.
                    H = dParam.ToString(); 
                }

                if (dParam2 > 0)
                {
                    B2 = dParam2.ToString();
                }

                if (dParam3 > 0)
                {
                    B1 = dParam3.ToString(); 
                }

                if (dParam4 > 0)
                {
                    Tw = dParam4.ToString();
                }

                if (dParam5 > 0)
                {
                    Tf2 = dParam5.ToString(); 
                }

                if (dParam6 > 0)
                {
                    Tf1 = dParam6.ToString(); 
                }
            }
        }
        public string H
        {
            get
            {
                return _h;
            }
            set
            {
                _h = value;
                OnPropertyChanged("H");
            }
        }
        public string B2
        {
            get
            {
                return _b2;
            }
            set
            {
                _b2 = value;
                OnPropertyChanged("B2");
            }
        }
        public string B1
        {
            get
            {
                return _b1;
            }
            set
            {
                _b1 = value;
                OnPropertyChanged("B1");
            }
        }
        public string Tw
        {
            get
            {
                return _tw;
            }
            set
            {
                _tw = value;
                OnPropertyChanged("Tw");
            }
        }
        
        public string Tf2
        {
            get
            {
                return _tf2;
            }
            set
            {
                _tf2 = value;
                OnPropertyChanged("Tf2");
            }
        }
        public string Tf1
        {
            get
            {
                return _tf1;
            }
            set
            {
                _tf1 = value;
                OnPropertyChanged("Tf1");
            }
        }

        /// <summary>
        /// No notification is raised under the name ProfileDimensions, so a binding on it does not
        /// refresh when a single dimension changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null test and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

    }
}
