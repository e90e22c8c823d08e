/*
 * Empty view model with only a parameterless constructor and no state.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.ViewModels
{
    public class ScriptEditorControlViewModel
    {

        public ScriptEditorControlViewModel()
        {

        }

        
    }
}
