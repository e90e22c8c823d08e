/*
 * Merges the bounding boxes of a set of faces into one box, skipping faces whose box is null.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry;

public static class FeaFaceListExtensions
{
    public static BoundingBox GetBoundingBox(this IEnumerable<FeaFace> faces)
    {
        var facesList = faces.Where(f => f.BoundingBox != null).ToList();
        // First throws InvalidOperationException when no face has a box, including when the
        // sequence is empty.
        var bbox = facesList.First().BoundingBox;

        foreach (var face in facesList)
        {
            bbox.Update(face.BoundingBox);
        }

        return bbox;
    }
}
