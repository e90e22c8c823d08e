/*
 * Pairs a RefEdge with the angle RefEdgeComparer writes into it during sorting.
 */
namespace GALDALOR.Commons.RefGeometry
{
    [System.SerializableAttribute()]
    public class RefEdgeEntry
    {        
        public RefEdge Edge { get; set; }
        public double Angle { get; set; }
    }
}
