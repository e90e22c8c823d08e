namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Reader form of the EXTEND header.
    /// </summary>
    public interface IExtendHeader : IBaseHeader
    {
    }
}
