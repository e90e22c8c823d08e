/*
 * Backs the dialog that creates a new rudder. It holds the entered name, an action text and the
 * chosen rudder type, and CanCreate enables creation once a name exists.
 */
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    public class NewRudderWindowViewModel : Observable
    {
        private Rudder _selectedRudder;

        private string _rudderName = "";
        private string _rudderAction = "";


        public NewRudderWindowViewModel()
        {
            // The dialog starts with the balanced rudder with stern pintle selected.
            SelectedRudder = Rudder.GetRudderFromList(Rudder.ERudderType.BalancedWithSternPintle);
        }
        #region Properties

        public string RudderName
        {
            get { return _rudderName; }
            set
            {
                _rudderName = value;
                // Only CanCreate is raised here, not RudderName, so bindings that read RudderName
                // do not get a notification when it changes.
                RaisePropertyChanged("CanCreate");
            }
        }

        public string RudderAction
        {
            get { return _rudderAction; }
            set
            {
                _rudderAction = value;
                RaisePropertyChanged("RudderAction");
            }
        }


        public Rudder SelectedRudder
        {
            get { return _selectedRudder; }
            set
            {
                _selectedRudder = value;
                RaisePropertyChanged("CanCreate");
                RaisePropertyChanged("SelectedRudder");
            }
        }

        /// <summary>
        /// The value is true for any non-empty name, so "  " passes and "" does not. It does not
        /// depend on SelectedRudder.
        /// </summary>
        public bool CanCreate
        {
            get { return !string.IsNullOrEmpty(RudderName); }
        }
        #endregion

    }
}
