/*
 * Wraps a Potential model object for binding: the aim potential and reference electrode tolerance
 * are read from and written straight into it, and each setter raises its own change notification.
 * No range checks are made here, so any double reaches the model unchanged.
 */
using SyteLio.GUI.Logging;
using FrazerNash.Utilities.Wpf.MvvM;
using SyteLio.GUI.Model.Iccp;

namespace SyteLio.GUI.ViewModels
{
    public class PotentialVM : ObservableObject
    {
        /// <summary>
        /// Set once by the constructor; the view model keeps no copy of the values, so every read
        /// goes to this object.
        /// </summary>
        private Potential ModelObject;

        public double AimPotential
        {
            get { return ModelObject.AimPotential; }
            set
            {
                ModelObject.AimPotential = value;
                OnPropertyChanged(() => AimPotential);
            }
        }

        public double ReferenceElectrodeTolerance
        {
            get { return ModelObject.ReferenceElectrodeTolerance; }
            set
            {
                ModelObject.ReferenceElectrodeTolerance = value;
                OnPropertyChanged(() => ReferenceElectrodeTolerance);
            }
        }

        public PotentialVM(Potential potential)
        {
            ModelObject = potential;
        }
    }
}
