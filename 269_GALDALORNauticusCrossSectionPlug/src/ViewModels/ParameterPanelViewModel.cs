/*
 * Base class for the parameter panel view models; it reports regeneration as not enabled.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public abstract class ParameterPanelViewModel : Observable
    {
        #region Properties

        public bool IsRegenerateEnabled => false;

        #endregion Properties
    }
}
