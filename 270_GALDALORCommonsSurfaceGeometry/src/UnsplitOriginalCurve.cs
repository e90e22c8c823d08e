/*
 * Records the curve a piece was split from, together with the positions on it where the piece
 * starts and ends. IsDefined needs a curve and a SplitEnd strictly after SplitStart.
 * IsIntervalInside tests an interval against that range. When the piece crosses a closed curve's
 * seam, the range is the two outer stretches before SplitStart and after SplitEnd.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class UnsplitOriginalCurve
    {
        private readonly bool _isClosedCurveCrossingEnds;

        public Curve Curve { get; set; }
        internal CurveTValue SplitStart { get; set; }
        internal CurveTValue SplitEnd { get; set; }
        public bool IsDefined => this.Curve != null && SplitEnd > SplitStart;

        private UnsplitOriginalCurve()
        {
            _isClosedCurveCrossingEnds = false;
        }

        private UnsplitOriginalCurve(bool isClosedCurveCrossingEnds)
        {
            _isClosedCurveCrossingEnds = isClosedCurveCrossingEnds;
        }

        /// <summary>
        /// Each split point is located on unSplitCurve within Tolerance.Snap, and a point that is
        /// not found becomes (0, 0).
        /// </summary>
        public UnsplitOriginalCurve(Curve unSplitCurve, CurvePoint splitStart, CurvePoint splitEnd, bool isClosedCurveCrossingEnds = false)
        {
            this.Curve = unSplitCurve;
            this.SplitStart = new CurveTValue(splitStart, unSplitCurve);
            _isClosedCurveCrossingEnds = false;
            this.SplitEnd = new CurveTValue(splitEnd, unSplitCurve);
            _isClosedCurveCrossingEnds = isClosedCurveCrossingEnds;
        }

        public UnsplitOriginalCurve CreateCopy(TransformationInfo transInfo)
        {
            // The split values are shared with the source, not recomputed. The copy keeps the
            // source's _isClosedCurveCrossingEnds value.
            return new UnsplitOriginalCurve(_isClosedCurveCrossingEnds)
            {
                Curve = this.Curve.CreateCopy(transInfo),
                SplitStart = this.SplitStart,
                SplitEnd = this.SplitEnd
            };
        }

        /// <summary>
        /// For a seam-crossing piece, each end is tested on its own, so with SplitStart (1, 0.2)
        /// and SplitEnd (3, 0.5) both (3, 0.7)..(3, 0.9) and (0, 0.1)..(3, 0.9) are inside.
        /// Otherwise, both ends must lie within SplitStart..SplitEnd, with the tolerance applied
        /// only within a segment.
        /// </summary>
        internal bool IsIntervalInside(CurveInterval interval, double tolerance)
        {
            if (_isClosedCurveCrossingEnds)
            {
                if ((interval.Start.LessThanOrEqual(this.SplitStart, tolerance) ||
                     interval.Start.GreaterThanOrEqual(this.SplitEnd, tolerance)) &&
                    (interval.End.LessThanOrEqual(this.SplitStart, tolerance) ||
                     interval.End.GreaterThanOrEqual(this.SplitEnd, tolerance)))
                {
                    return true;
                }
            }
            else
            {
                if (interval.Start.LessThan(this.SplitStart, tolerance))
                    return false;

                if (interval.End.GreaterThan(this.SplitEnd, tolerance))
                    return false;

                return true;
            }

            return false;
        }
    }
}
