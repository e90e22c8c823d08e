using FrazerNash.Utilities.Wpf.MvvM;
using SyteLio.GUI.Model.AnalysisControl;

namespace SyteLio.GUI.ViewModels
{
    /// <summary>
    /// The solver settings shown on the solver and ICCP tabs.
    /// </summary>
    public class AnalysisControlVM : ObservableObject
    {
        public AnalysisControlVM(AnalysisControl analysisControl)
        {
            ModelObject = analysisControl;
        }

        public AnalysisControl ModelObject { get; private set; }
    }
}
