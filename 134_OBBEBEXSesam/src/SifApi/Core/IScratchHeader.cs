namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Reader form of the SCRATCH header.
    /// </summary>
    public interface IScratchHeader : IBaseHeader
    {
    }
}
