/*
 * Declares a provider of the single ICommand that runs analyses.
 */
using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IRunAnalysesCommandProvider
    {
        ICommand RunAnalysesCommand { get; }
    }
}
