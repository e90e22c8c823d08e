/*
 * Describes a link between one source and one target, both of which callers can replace.
 */
namespace GALDALOR.Commons.DataFlow
{
    public interface IDataFlowReference
    {
        IDataFlowSource Source { get; set; }
        IDataFlowTarget Target { get; set; }
    }
}
