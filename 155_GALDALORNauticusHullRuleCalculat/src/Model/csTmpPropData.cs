/*
 * Holds one row of section property data for a bindable list, with a selection flag and values
 * such as Zn, Iz, Iy, IBh and Bx. Only Select raises PropertyChanged. The other properties and the
 * public fields change without any notice to listeners.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public class csTmpPropData : INotifyPropertyChanged
    {
        private bool _selected;
        public bool Select
        {
            get { return _selected; }
            set
            {
                _selected = value;
                // The name is passed explicitly, so the CallerMemberName default is not used here.
                OnPropertyChanged("Select");
            }
        }
        public string Name { get; set; }
        public string Pos { get; set; }
        public double Zn { get; set; }
        public double Iz { get; set; }
        public double Iy { get; set; }
        /// <summary>
        /// These are public fields, not properties, so they are not exposed the way the get/set
        /// members are.
        /// </summary>
        public double Iyz;
        public string XPosMid;
        public double XMid;
        public double XFrom;
        public double XTo;

        public double IBh { get; set; }

        public double Bx { get; set; }

        public double Z_DeckCorner;
        public double Z_VD;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            // With no subscribers the event is null, and nothing is raised.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion //INotifyPropertyChanged Members
    }
}
