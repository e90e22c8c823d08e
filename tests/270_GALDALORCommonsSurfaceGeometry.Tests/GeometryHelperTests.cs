using System;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using Xunit;

namespace GALDALORCommonsSurfaceGeometry.Tests
{
    public class GeometryHelperTests
    {
        [Fact]
        public void GetArcLength_OfParabola_MatchesClosedForm()
        {
            // y = t^2 from 0 to 1: the integrand is |c'(t)| = sqrt(1 + 4t^2).
            double length = ArcLengthHelper.GetArcLength(0, 1, t => Math.Sqrt(1 + 4 * t * t));

            double exact = (2 * Math.Sqrt(5) + Math.Log(2 + Math.Sqrt(5))) / 4;
            // the rule accepts a piece once two estimates agree within 0.00015
            Assert.Equal(exact, length, 4);
        }

        [Fact]
        public void DoTheVectorsTurnClockwise_HandlesTurnAcrossPositiveXAxis()
        {
            Assert.True(Vector2D.DoTheVectorsTurnClockwise(new Vector2D(1, 0), new Vector2D(0, -1)));
            Assert.False(Vector2D.DoTheVectorsTurnClockwise(new Vector2D(1, 0), new Vector2D(0, 1)));
            // from just above the x axis to just below it is a small clockwise turn
            Assert.True(Vector2D.DoTheVectorsTurnClockwise(new Vector2D(1, 0.1), new Vector2D(1, -0.1)));
            Assert.False(Vector2D.DoTheVectorsTurnClockwise(new Vector2D(1, -0.1), new Vector2D(1, 0.1)));
        }

        [Fact]
        public void CreateOrthogonalVectorRight_PointsRightWithGivenLength()
        {
            Vector2D right = Vector2D.CreateOrthogonalVectorRight(new Vector2D(0, 1), 2);

            Assert.Equal(2, right.X, 10);
            Assert.Equal(0, right.Y, 10);
        }
    }
}
