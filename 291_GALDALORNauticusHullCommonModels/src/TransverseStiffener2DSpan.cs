/*
 * Pairs a stiffener span plate intersection with start and end curve lengths, stored both for the
 * split piece and for the full span.
 */
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    public class TransverseStiffener2DSpan
    {
        public StiffenerSpanPlateIntersection Span_SplitAtPlateSeam { get; set; }
        /// <summary>
        /// Returns null whenever Span_SplitAtPlateSeam is null.
        /// </summary>
        public StiffenerSpan Span { get { return Span_SplitAtPlateSeam?.StiffenerSpan; } }
        public double CurveLengthAtStartPoint { get; set; }
        public double CurveLengthAtEndPoint { get; set; }
        public double CurveLengthAtStartPoint_FullSpan { get; set; }
        public double CurveLengthAtEndPoint_FullSpan { get; set; }
    }
}
