/*
 * Gives grid view models an overridable, by default empty, notify-all hook.
 */
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class ObservableGrid : Observable, IObservableGrid
    {
        public virtual void RaisePropertyChange()
        { }
    }
}
