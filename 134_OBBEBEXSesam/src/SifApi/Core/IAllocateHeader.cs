namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Reader form of the ALLOCATE header.
    /// </summary>
    public interface IAllocateHeader : IBaseHeader
    {
    }
}
