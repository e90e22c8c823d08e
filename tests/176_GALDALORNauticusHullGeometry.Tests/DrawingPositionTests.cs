using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using Xunit;

namespace GALDALOR.Nauticus.HullGeometry.Tests
{
    public class DrawingPositionTests
    {
        // Job: a plate seam, stiffener or plate of a transverse section is drawn where its model point lies: in the
        // section at x = 10 m, a point's y and z are the drawing's horizontal and vertical position.
        [Fact]
        public void ModelPointOfATransverseSectionIsDrawnAtItsYAndZ()
        {
            var section = new Projection2D();
            section.SetXProjection(10);

            var drawn = new Point3DS(10, 2.5, -4).ConvertTo2D(section);

            Assert.Equal(2.5, drawn.X, 9);
            Assert.Equal(-4, drawn.Y, 9);
        }

        // The depth across the drawing plane is dropped: a point off the section is drawn where it projects.
        [Fact]
        public void PointOffTheSectionIsDrawnWhereItProjects()
        {
            var section = new Projection2D();
            section.SetXProjection(10);

            Assert.Equal(new Point3DS(10, 1, 2).ConvertTo2D(section), new Point3DS(12.5, 1, 2).ConvertTo2D(section));
        }
    }
}
