namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Global lookup point; null until a bootstrapper's Run has published its container.
    /// </summary>
    public static class ServiceContainer
    {
        public static IContainerFacade Current { get; set; }
    }
}
