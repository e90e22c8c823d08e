/*
 * Holds up to three table dimensions, set directly or decoded from one table dimension value.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    public interface IDataGroupTableDimension
    {

        long First { get; set; }
        long Second { get; set; }
        long Third { get; set; }
        void DimensionsToBeDecoded(long tableDimension, int numberOfReferenceValues = 0);
    }
}
