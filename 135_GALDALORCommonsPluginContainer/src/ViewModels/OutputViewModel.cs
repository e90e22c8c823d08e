/*
 * Holds the OutputWriter shown by an output view, and has a handler that re-raises a change
 * notification for Output through the Observable base.
 */
using System.ComponentModel;
using System.Windows;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    public class OutputViewModel : Model.Observable
    {
        OutputWriter _output;

        public OutputWriter Output {
            get { return _output; }
            set {
                _output = value;
            }
        }

        public OutputViewModel() {            
        }

        void _output_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChanged("Output");
        }

    }
}
