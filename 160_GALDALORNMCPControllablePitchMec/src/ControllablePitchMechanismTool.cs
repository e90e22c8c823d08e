/*
 * Supplies a pitch-mechanism calculation tool with its view model and merges its XAML resources
 * into the running WPF application.
 */
using GALDALOR.NMCP.ControllablePitchMechanism.ViewModel;
using GALDALOR.NMCP.Common.MVVM;
using System;
using System.Windows;

namespace GALDALOR.NMCP.ControllablePitchMechanism
{
    public class ControllablePitchMechanismTool : MvvmCalculationToolBase
    {
        /// <summary>
        /// Runs once before first use, so the resources are merged before any view needs them.
        /// </summary>
        static ControllablePitchMechanismTool()
        {
            // Merge resources.
            EnsureApplicationResources();

        }

        protected override NotifyPropertyChangedBase CreateViewModel()
        {
            // Each call returns a new, separate view model.
            return new ControllablePitchMechanismViewModel();
        }

        public static void EnsureApplicationResources()
        {
            // Without a current Application, nothing is merged.
            if (Application.Current != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(
                                            new Uri(@"GALDALOR.NMCP.ControllablePitchMechanism;component/ControllablePitchMechanismResources.xaml", UriKind.Relative))
                                            as ResourceDictionary);
            }
        }
    }
}
