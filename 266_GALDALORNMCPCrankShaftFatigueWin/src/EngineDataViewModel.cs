/*
 * View model for the engine-data inputs of a Project. Its Angle and Pressure properties read from
 * and write straight through to Model.Engine, and they raise PropertyChanged only when a value
 * actually changes. The Is* flags are view-only state held in private fields. The constructor
 * takes the project and calculation context and sets the flags once; IsFourStrokeTci always
 * returns false, so the charge air, inlet start and exhaust close flags always end up true.
 * ModalDialogs lazily builds a dialog service owned by the current foreground window and registers
 * it with the calculation context.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using Microsoft.Win32;
using Microsoft.Office.Interop.Excel;
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Application = System.Windows.Application;
using DataGrid = System.Windows.Controls.DataGrid;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    public class EngineDataViewModel : ViewModelBase<Project,Project>
    {
        #region private members
        /// <summary>
        /// Created on the first read of ModalDialogs and reused after that.
        /// </summary>
        private BRIX.Explorer.IModalDialogs _modalDialogs = null;
        private bool _isChargeAirPressure;
        private bool _isInletStart;
        private bool _isExhaustClose;
        private bool _isFiringAngleBetweenBanks;
        private bool _isInputFiringOrderA;
        #endregion

        /// <summary>
        /// The four-stroke TCI engine type these inputs special-case is not one of this version's
        /// EngineType values, so no engine takes those branches.
        /// </summary>
        private bool IsFourStrokeTci
        {
            get { return false; }
        }

        #region public members
        /// <summary>
        /// Win32 call that returns the handle of the window currently in the foreground;
        /// ModalDialogs uses it as the dialog owner.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetForegroundWindow();

        public BRIX.Explorer.IModalDialogs ModalDialogs
        {
            get
            {
                // The owner handle is captured only on the first read, so dialogs stay tied to
                // whichever window was in the foreground at that moment, and the service is
                // registered with the calculation context just once.
                if (_modalDialogs == null)
                {
                    IntPtr handle = GetForegroundWindow();
                    _modalDialogs = new BRIX.Explorer.ModalDialogs.WindowModalDialogs(handle);
                    this.CalculationContext.RegisterService(_modalDialogs);
                }

                return _modalDialogs;
            }
        }
        #endregion


        #region constructor

        public EngineDataViewModel(Project project, CalculationContext context)
        {
            // Model must be assigned first, because every property getter and setter below
            // dereferences Model.Engine.
            this.Model = project;
            this.CalculationContext = context;

            // Each of these three assignments passes a property its own current value, so the
            // setter's inequality check normally skips both the write and the notification.
            this.InletStart = this.Model.Engine.InletStart;
            this.ExhaustClose = this.Model.Engine.ExhaustClose;
            this.ChargeAirPressure = this.Model.Engine.ChargeAirPressure;
            // True only for EngineFiringIntervals.EngineEqual; any other interval setting leaves
            // this flag false.
            this.IsInputFiringOrderA = this.Model.Engine.FiringIntervals == EngineFiringIntervals.EngineEqual;
            if(IsFourStrokeTci)
            {
                this.ChargeAirPressure = this.Model.Engine.PressureBelowPiston;
                this.IsChargeAirPressure = false;
                this.IsInletStart = false;
                this.IsExhaustClose = false;
            }
            else
            {
                this.IsChargeAirPressure = true;
                this.IsInletStart = true;
                this.IsExhaustClose = true;
            }
        }

        #endregion

        [ParameterDescription(DisplayName = "Inlet starts (FTDC=0) V4", DisplayNameForCaldelio = "23. Inlet starts (FTDC=0) V4")]
        public Angle InletStart
        {
            get { return this.Model.Engine.InletStart; }
            set
            {
                // Writing and notifying only on a real change keeps two-way bindings from echoing
                // the same value back as a new PropertyChanged.
                if (this.Model.Engine.InletStart != value)
                {
                    this.Model.Engine.InletStart = value;
                    OnPropertyChanged("InletStart");
                }
            }
        }

        [ParameterDescription(DisplayName = "Last inlet/exhaust close (FTDC=0) V5", DisplayNameForCaldelio = "24. Last inlet/exhaust close (FTDC=0) V5")]
        public Angle ExhaustClose
        {
            get { return this.Model.Engine.ExhaustClose; }
            set
            {
                if (this.Model.Engine.ExhaustClose != value)
                {
                    this.Model.Engine.ExhaustClose = value;
                    OnPropertyChanged("ExhaustClose");
                }
            }
        }

        /// <summary>
        /// This flag and the four below are stored only in private fields, not in the project
        /// model.
        /// </summary>
        public bool IsChargeAirPressure
        {
            get { return this._isChargeAirPressure; }
            set
            {
                if (this._isChargeAirPressure != value)
                {
                    this._isChargeAirPressure = value;
                    OnPropertyChanged("IsChargeAirPressure");
                }
            }
        }

        public bool IsInletStart
        {
            get { return this._isInletStart; }
            set
            {
                if (this._isInletStart != value)
                {
                    this._isInletStart = value;
                    OnPropertyChanged("IsInletStart");
                }
            }
        }

        public bool IsExhaustClose
        {
            get { return this._isExhaustClose; }
            set
            {
                if (this._isExhaustClose != value)
                {
                    this._isExhaustClose = value;
                    OnPropertyChanged("IsExhaustClose");
                }
            }
        }

        public bool IsFiringAngleBetweenBanks
        {
            get { return this._isFiringAngleBetweenBanks; }
            set
            {
                if (this._isFiringAngleBetweenBanks != value)
                {
                    this._isFiringAngleBetweenBanks = value;
                    OnPropertyChanged("IsFiringAngleBetweenBanks");
                }
            }
        }

        public bool IsInputFiringOrderA
        {
            get { return this._isInputFiringOrderA; }
            set
            {
                if (this._isInputFiringOrderA != value)
                {
                    this._isInputFiringOrderA = value;
                    OnPropertyChanged("IsInputFiringOrderA");
                }
            }
        }
        /// <summary>
        /// The attribute declares the value required and greater than zero; StringFormat {0:F2}
        /// shows it with two decimals, so 2.5 appears as 2.50.
        /// </summary>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Charge air pressure (abs)", DisplayNameForCaldelio = "13. Charge air pressure (abs)", StringFormat = "{0:F2}")]
        public Pressure ChargeAirPressure
        {
            get { return this.Model.Engine.ChargeAirPressure; }
            set
            {
                if (this.Model.Engine.ChargeAirPressure != value)
                {
                    this.Model.Engine.ChargeAirPressure = value;
                    // Mirroring into PressureBelowPiston applies only in the four-stroke TCI case,
                    // which IsFourStrokeTci never reports.
                    if (IsFourStrokeTci)
                        this.Model.Engine.PressureBelowPiston = value;
                    OnPropertyChanged("ChargeAirPressure");
                }
            }
        }
    }    
}
