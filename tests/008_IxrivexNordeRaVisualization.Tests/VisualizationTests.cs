/*
 * Checks that the markup model wrapper deletes its native object once and casts null to null, and
 * that a managed ScalarMapper subclass can be created and its override called.
 */
using System;
using Ixrivex.NordeRa;
using Ixrivex.NordeRa.Visualization;
using Xunit;

namespace IxrivexNordeRaVisualization.Tests
{
    public class VisualizationTests
    {
        /// <summary>
        /// Answers red for every value, so the test can tell that its override ran.
        /// </summary>
        private class RedMapper : ScalarMapper
        {
            public override Color3f mapToColor(double scalarValue)
            {
                return new Color3f(1, 0, 0);
            }
        }

        [Fact]
        public void MarkupModelDeletesItsNativeObjectOnce()
        {
            var model = new MarkupModel();
            Assert.NotEqual(IntPtr.Zero, MarkupModel.getCPtr(model).Handle);
            model.Dispose();
            model.Dispose();
            Assert.Equal(IntPtr.Zero, MarkupModel.getCPtr(model).Handle);
            Assert.Null(MarkupModel.castFromBaseClass(null));
        }

        [Fact]
        public void MapperSubclassConnectsAndAnswersWithItsOwnOverride()
        {
            using (var mapper = new RedMapper())
            {
                // Calls through the managed object; an R of 1 shows that the override, not a base
                // behaviour, supplied the colour.
                Assert.Equal(1f, mapper.mapToColor(0.5).R);
            }
        }
    }
}
