using System;
using System.Reflection;
using System.Windows;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;
using LogManagerWrapper = GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel.LogManagerWrapper;

namespace GALDALOR.Nauticus.Hull.ProfileWindows
{
    /// <summary>
    /// Form for effective plate width option.
    /// </summary>
    public partial class EffectivePlateWidthForm : Window, IProfileSelectionParent
    {
        /// <summary>
        /// The form holds no state of its own. Every property below forwards to the view model of
        /// the embedded control.
        /// </summary>
        private static readonly log4net.ILog Log = LogManagerWrapper.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// ViewModel for effetcive plate width
        /// </summary>
        private EffectivePlateWidthViewModel ViewModel { get; set; }


        /// <summary>
        /// User has pressed cancel button state value
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                // Properties are only valid after the constructor has taken the view model from
                // the control.
                return ViewModel.IsCancelled;
            }
        }

        /// <summary>
        /// Get result effetcive plate width factor
        /// </summary>
        public double EffBFactor
        {
            get
            {
                return ViewModel.EffBFactor;
            }
        }


        /// <summary>
        /// Plate width
        /// </summary>
        public double PlWidth
        {
            get
            {
                return ViewModel.PlWidth;
            }
            set
            {
                ViewModel.PlWidth = value;
            }
        }


        /// <summary>
        /// Stiffener span
        /// </summary>
        public double Length
        {
            get
            {
                return ViewModel.Length;
            }
            set
            {
                ViewModel.Length = value;
            }
        }


        /// <summary>
        /// Plate thickness
        /// </summary>
        public double Thickn
        {
            get
            {
                return ViewModel.Thickn;
            }
            set
            {
                ViewModel.Thickn = value;
            }
        }


        /// <summary>
        /// Modulus of elasticity [MPa]
        /// </summary>
        public double EModule
        {
            get
            {
                return ViewModel.EModule;
            }
            set
            {
                ViewModel.EModule = value;
            }
        }


        /// <summary>
        /// Yield stress [MPa]
        /// </summary>
        public double Yield
        {
            get
            {
                return ViewModel.Yield;
            }
            set
            {
                ViewModel.Yield = value;
            }
        }

        /// <summary>
        /// Axial stress Sigma_y [MPa]
        /// </summary>
        public double SigY
        {
            get
            {
                return ViewModel.SigY;
            }
            set
            {
                ViewModel.SigY = value;
            }
        }


        /// <summary>
        /// Shear stress at the plate field level [MPa]
        /// </summary>
        public double Tau
        {
            get
            {
                return ViewModel.Tau;
            }
            set
            {
                ViewModel.Tau = value;
            }
        }


        /// <summary>
        /// Locate actual load response of all attached plates [no uints]
        /// </summary>
        public int PointLoads
        {
            get
            {
                return ViewModel.PointLoads;
            }
            set
            {
                ViewModel.PointLoads = value;
            }
        }


        /// <summary>
        /// Displayed in header of effective plate width page. E.g. "Actual plate with for bottom structure".
        /// </summary>
        public string LocationDescription
        {
            get
            {
                return ViewModel.LocationDescription;
            }
            set
            {
                ViewModel.LocationDescription = value;
            }
        }

        /// <summary>
        /// Form class constructor
        /// </summary>
        public EffectivePlateWidthForm()
        {
            Log.InfoFormat("---------------------- Starting EffectivePlateWidthForm ---------------------");
            Log.InfoFormat(DateTime.Now.ToString("f"));
            // Init components
            InitializeComponent();
            // Init ViewModel
            ViewModel = EffWidthControl.ViewModel;
            // The view model exists only once InitializeComponent has created EffWidthControl.
            // Registering this form lets the control's buttons close it.
            ViewModel.EffWidthControlParent = this;
        }

        /// <summary>
        /// Called from EffectivePlateWidthControl.
        /// </summary>
        public void OnOkButtonPressed()
        {
            // OK and Cancel both close. The caller tells them apart by IsCancelled and reads
            // EffBFactor, both kept in the view model after closing.
            Close();
        }


        /// <summary>
        /// Called from EffectivePlateWidthControl.
        /// </summary>
        public void OnCancelButtonPressed()
        {
            Close();
        }

        /// <summary>
        /// This is required by IProfileSelectionParent. This form takes no action when a dimension
        /// changes.
        /// </summary>
        public void OnInputDimensionChanged()
        {
        }
    }
}
