/*
 * Extends IBaseHeader with a super element reference and a long pointer to that super element's
 * pointer table.
 */
namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IResultsHeader: IBaseHeader {
        long PointerToPointerTableForThisSuperElement { get; }
        int SuperElementReferenceForThisSuperElement { get; }
    }
}
