/*
 * Document view model that adds no members of its own and only passes its injected services to its
 * base class.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.HydroD.HydroDynamics
{
    public class MeshViewModel : DocumentViewModel
    {
        /// <summary>
        /// The base constructor takes the view manager before the event aggregator, which is the
        /// reverse of the order this constructor receives them.
        /// </summary>
        public MeshViewModel(ILocalizationService localizationService, IEventAggregator eventAggregator,
            IViewManager viewManager)
            : base(localizationService, viewManager, eventAggregator)
        {
        }
    }
}
