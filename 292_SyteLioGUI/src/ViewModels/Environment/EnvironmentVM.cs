using FrazerNash.Utilities.Wpf.MvvM;
using SyteLio.GUI.Model.ModelEnvironment;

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
    }
}
