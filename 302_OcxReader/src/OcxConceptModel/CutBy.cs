/*
 * Describes what cuts an item: a list of hole contours, an optional slot contour and inner
 * contours, each held as its own curve list.
 */
using System.Collections.Generic;

namespace OcxReader.OcxConceptModel;

public class CutBy
{
    public List<Hole2DContour> Hole2DContours { get; set; }
    public Hole2DContour SlotContour { get; set; }   // 0..1
    public List<List<OcxCurve>> InnerContours { get; set; }   // 0..loads
}
