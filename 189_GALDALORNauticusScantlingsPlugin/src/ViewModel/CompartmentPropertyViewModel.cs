/*
 * Observable view model with only a parameterless constructor and no state.
 */
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class CompartmentPropertyViewModel: Observable
    {
        public CompartmentPropertyViewModel() { }
        
    }
}
