namespace GALDALOR.NMCP.Common.Core.Interface
{
    /// <summary>
    /// Marks a tool that keeps its state when its window closes: the host hides it instead of
    /// disposing it.
    /// </summary>
    public interface IDontDispose
    {
    }
}
