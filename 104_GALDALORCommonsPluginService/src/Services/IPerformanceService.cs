namespace GALDALOR.Commons.Plugin.Service.Services
{
    /// <summary>
    /// The service that times named functions of a run (see <see cref="PerformanceService"/>).
    /// </summary>
    public interface IPerformanceService
    {
    }
}
