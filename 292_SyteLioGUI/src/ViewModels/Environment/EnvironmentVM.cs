using FrazerNash.Utilities.Wpf.MvvM;
using SyteLio.GUI.Model.ModelEnvironment;
using SyteLio.GUI.Utilities.Messaging;

namespace SyteLio.GUI.ViewModels.Environment
{
    /// <summary>
    /// The model environment shown on the solver tab.
    /// </summary>
    public class EnvironmentVM : ObservableObject
    {
        public EnvironmentVM(ModelEnvironment environment)
        {
            ModelObject = environment;
        }

        public ModelEnvironment ModelObject { get; private set; }

        /// <summary>
        /// Written to the model, which the .dat file takes it from; the change is published as
        /// "Environment Changed", like the materials' changes.
        /// </summary>
        public double Conductivity
        {
            get { return ModelObject.Conductivity; }
            set
            {
                ModelObject.Conductivity = value;
                OnPropertyChanged(() => Conductivity);
                MessageBus.Instance.Publish(new MessageBusMsgArgs(this, "Environment Changed"));
            }
        }
    }
}
