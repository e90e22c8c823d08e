/*
 * Global facade slot; null until assigned, as ServiceContainerBootstrapper.Run does.
 */
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.ComponentModel
{
    public static class ServiceContainer
    {
        public static IContainerFacade Current { get; set; }
    }
}
