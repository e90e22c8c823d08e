/*
 * Holds the acceleration vector of one heavy unit load for a load case and lets the view pick its
 * source: rule values, envelope values or values the user types. The caller supplies rule and
 * envelope values and the centre of gravity through the Set methods. Setting AccelerationType
 * copies the chosen source into AccelerationX/Y/Z and raises the change notifications. Typed user
 * values are saved when the user leaves user mode, so they come back on return. The selection is
 * saved as text by AccelerationValuesToString and read back by ParseStoredAccelerationValues.
 */
using System.Collections.Generic;
using System.Windows;
using System.Globalization;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels
{
    public class HeavyUnitLoadAccelerationViewModel : Observable
    {
        #region Class-level Variable Declarations
        #region Internal Consts
        /// <summary>
        /// These display strings are also the state keys, since AccelerationType is compared
        /// against them by equality.
        /// </summary>
        const string RuleLoadAcc = "Rule load accelerations for this EDW";
        const string EnvelopeAcc = "Envelope accelerations";
        const string UserSpecAcc = "User specified";
        #endregion
        private double _currentCogPosX;
        private double _currentCogPosY;
        private double _currentCogPosZ;
        private double _currentRuleAccX;
        private double _currentRuleAccY;
        private double _currentRuleAccZ;
        private double _currentEnvAccX;
        private double _currentEnvAccY;
        private double _currentEnvAccZ;
        private double _currentUserAccX;
        private double _currentUserAccY;
        private double _currentUserAccZ;
        private string _typeOfAccelerations;
        /// <summary>
        /// Appears in the tooltip, so it has to be set before SetCurrentCog is called.
        /// </summary>
        public string LoadCaseName;
        private string _toolTip;
        #endregion

        #region Constructors
        public HeavyUnitLoadAccelerationViewModel()
        {
            AccelerationFromOptions = new List<string>()
                {RuleLoadAcc, EnvelopeAcc, UserSpecAcc};
        }
        #endregion

        #region Public Setters and Getters
        #region Binding Setters and Getters
        public List<string> AccelerationFromOptions { get; set; }
        public string AccelerationType
        {
            get => _typeOfAccelerations;
            set
            {
                // Saves the values the user typed before they are overwritten, but only when
                // leaving user mode.
                if (_typeOfAccelerations == UserSpecAcc && value != UserSpecAcc)
                {
                    _currentUserAccX = AccelerationX;
                    _currentUserAccY = AccelerationY;
                    _currentUserAccZ = AccelerationZ;
                }
                // Stored before the branches, so IsUserInput and IsRuleAccelerationSet reflect the
                // new type when their notifications are raised. A value matching no option leaves
                // the accelerations unchanged.
                _typeOfAccelerations = value;
                if (value == RuleLoadAcc)
                {
                    AccelerationX = _currentRuleAccX;
                    AccelerationY = _currentRuleAccY;
                    AccelerationZ = _currentRuleAccZ;
                }
                else if (value == EnvelopeAcc)
                {
                    AccelerationX = _currentEnvAccX;
                    AccelerationY = _currentEnvAccY;
                    AccelerationZ = _currentEnvAccZ;
                }
                else if (value == UserSpecAcc)
                {
                    AccelerationX = _currentUserAccX;
                    AccelerationY = _currentUserAccY;
                    AccelerationZ = _currentUserAccZ;
                }

                RaisePropertyChanged("IsUserInput");
                RaisePropertyChanged("AccelerationX");
                RaisePropertyChanged("AccelerationY");
                RaisePropertyChanged("AccelerationZ");
                RaisePropertyChanged("IsRuleAccelerationSet");
            }
        }

        /// <summary>
        /// Hidden only in multi-update mode when the source is not user input.
        /// </summary>
        public Visibility IsRuleAccelerationSet => IsForMultiUpdate && !IsUserInput ? Visibility.Hidden : Visibility.Visible;

        public bool IsUserInput => _typeOfAccelerations == UserSpecAcc;
        /// <summary>
        /// These auto-properties raise no notifications themselves; the AccelerationType setter
        /// raises them after it copies values in.
        /// </summary>
        public double AccelerationX { get; set; }

        public double AccelerationY { get; set; }

        public double AccelerationZ { get; set; }

        /// <summary>
        /// Checks are tried in order: "Rule", then "Enve", then "&lt;". Any other text falls back
        /// to rule accelerations. For "&lt; 1.5; 0; -9.81 &gt;", the split yields 1.5, 0 and -9.81,
        /// which become the user values. With fewer than three tokens, the earlier user values are
        /// kept. A token that is not a number makes double.Parse throw.
        /// </summary>
        public void ParseStoredAccelerationValues(string storedString)
        {
            if (storedString.Contains("Rule"))
            {
                AccelerationType = RuleLoadAcc;
                return;
            }
            if (storedString.Contains("Enve"))
            {
                AccelerationType = EnvelopeAcc;
                return;
            }
            if (storedString.Contains("<"))
            {
                var storedStringArray = storedString.Split(new[] { '<',';' ,'>',' '}, System.StringSplitOptions.RemoveEmptyEntries);
                if (storedStringArray.Length >= 3)
                {
                    // The invariant culture matches the format written by
                    // AccelerationValuesToString.
                    _currentUserAccX = double.Parse(storedStringArray[0],CultureInfo.InvariantCulture);
                    _currentUserAccY = double.Parse(storedStringArray[1],CultureInfo.InvariantCulture);
                    _currentUserAccZ = double.Parse(storedStringArray[2],CultureInfo.InvariantCulture);
                }
                // Setting the type after the fields are filled copies the parsed values into
                // AccelerationX/Y/Z.
                AccelerationType = UserSpecAcc;
                return;
            }
            AccelerationType = RuleLoadAcc;
        }

        public string AccelerationValuesToString()
        {
            var storeString = "";
            // The output uses the same markers the parser looks for. User values are written as "<
            // x; y; z >" with invariant-culture numbers. An unset type is saved as rule.
            if (_typeOfAccelerations == RuleLoadAcc)
                storeString = "Rule acc";
            else if ( _typeOfAccelerations == EnvelopeAcc)
                storeString = "Envelope";
            else if (_typeOfAccelerations == UserSpecAcc)
                storeString = "< "+AccelerationX.ToString(CultureInfo.InvariantCulture)+"; "+AccelerationY.ToString(CultureInfo.InvariantCulture)+"; "+AccelerationZ.ToString(CultureInfo.InvariantCulture)+" >";
            else //safety to recover from possible initial errors. 
                storeString = "Rule acc";
            return storeString;
        }

        /// <summary>
        /// The tooltip is built once, using LoadCaseName as it is at the time of the call.
        /// </summary>
        public void SetCurrentCog(double xPos, double yPos, double zPos)
        {
            _currentCogPosX = xPos;
            _currentCogPosY = yPos;
            _currentCogPosZ = zPos;

            AccelerationToolTip = "Accelerations are for the heavy unit load or equipment mass with " +
                                  "center of gravity: x = " + xPos.ToString(CultureInfo.InvariantCulture) +
                                  ", y = " + yPos.ToString(CultureInfo.InvariantCulture) + ", z = " + zPos.ToString(CultureInfo.InvariantCulture) +
                                  " for load case: " + LoadCaseName;
        }

        /// <summary>
        /// Stored values take effect only at the next AccelerationType assignment; the current
        /// AccelerationX/Y/Z are not touched.
        /// </summary>
        public void SetRuleLoadAccelerationForCurrentCog(double axRule, double ayRule, double azRule)
        {
            _currentRuleAccX = axRule;
            _currentRuleAccY = ayRule;
            _currentRuleAccZ = azRule;
        }

        public void SetEnvelopeAccelerationForCurrentCog(double axEnv, double ayEnv, double azEnv)
        {
            _currentEnvAccX = axEnv;
            _currentEnvAccY = ayEnv;
            _currentEnvAccZ = azEnv;
        }
        public string AccelerationToolTip
        {
            get => _toolTip;
            set
            {
                // A null value keeps the earlier tooltip, but the change notification is still
                // raised.
                if (value != null)
                {
                    _toolTip = value;
                }
                RaisePropertyChanged("AccelerationToolTip");
            }
        }

        /// <summary>
        /// Raises no notification, so it should be set before IsRuleAccelerationSet is first read
        /// or refreshed.
        /// </summary>
        public bool IsForMultiUpdate { get; set; }
        #endregion
        #endregion

    }

}
