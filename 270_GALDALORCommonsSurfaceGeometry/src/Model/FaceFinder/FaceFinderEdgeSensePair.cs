/*
 * Pairs a FaceFinderEdge with a boolean sense; the constructor sets both once and they are
 * read-only afterwards.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Model.FaceFinder
{
    public class FaceFinderEdgeSensePair
    {
        public FaceFinderEdge FaceFinderEdge { get; }

        public bool Sense { get; }

        public FaceFinderEdgeSensePair(FaceFinderEdge ffEdge, bool sense)
        {
            FaceFinderEdge = ffEdge;
            Sense = sense;
        }
    }
}
