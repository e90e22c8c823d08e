/*
 * Declares a 2D face as a list of segments with a settable thickness and label.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Intersection2D
{
    public interface IFace2D
    {
        IList<ISegment2D> Segments { get; }
        double Thickness { get; set; }

        string FaceLabel { get; set; }
    }
}
