/*
 * Holds the compartment choices as number-name pairs, together with the chosen number, and derives
 * CanMap from that number.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    class MapCompartmentViewModel : Observable
    {
        private List<KeyValuePair<int, string>> _compartmentsList;
        public List<KeyValuePair<int, string>> CompartmentsList
        {
            get
            {
                return _compartmentsList;
            }
            set
            {
                _compartmentsList = value;
                RaisePropertyChanged("CompartmentsList");
            }
        }
        private int _selectedCompartment;
        public int SelectedCompartment
        {
            get
            {
                return _selectedCompartment;
            }
            set
            {
                _selectedCompartment = value;
                // Setting the selection raises a change for CanMap only. CanMap is true for zero
                // or any positive value and false for negatives.
                RaisePropertyChanged("CanMap");
            }
        }

        public bool CanMap
        {
            get { return SelectedCompartment >= 0; }
        }
    }
}
