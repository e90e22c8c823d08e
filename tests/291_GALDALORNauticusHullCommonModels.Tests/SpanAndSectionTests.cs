using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CommonModels.Utils;
using Xunit;

namespace GALDALORNauticusHullCommonModels.Tests
{
    public class SpanAndSectionTests
    {
        private class Girder : IGirderPosition
        {
            public double AxisValue { get; set; }
            public string Label => "";
            public AxisType AxisType => AxisType.Vertical;
            public string XPosition { get; set; }
            public bool HasWebframe { get; set; }
            public bool HasBulkhead { get; set; }
            public bool HasSupportBulkhead { get; set; }
            public bool IsValid => true;
            public int FrameNo => 0;
            public double Distance => AxisValue;
            public bool IsForward => true;
            public void RefreshValue() { }
            public event PropertyChangedEventHandler PropertyChanged;
        }

        private class Girders : IGirdersAndBulkheadsFacade
        {
            public IEnumerable<IGirderPosition> GirderPositions { get; set; }
        }

        [Fact]
        public void WebSpacingAtAStructureIsTheSameWhenThePositionCarriesRoundingError()
        {
            // Webs at 1400, 2100 and 3000 mm; 3 * 0.7 is 2.0999999999999996, the web at 2100 mm.
            var calculator = new WebSpacingCalculator(new Girders
            {
                GirderPositions = new[] { 1400.0, 2100.0, 3000.0 }.Select(x => new Girder { AxisValue = x }).ToList()
            });

            Assert.Equal(0.9, calculator.GetWebSpacingInm(2.1), 9);
            Assert.Equal(0.9, calculator.GetWebSpacingInm(3 * 0.7), 9);
        }

        [Fact]
        public void MaxAbsYSkipsAPanelWithoutSegments()
        {
            var segment = new Segment2D();
            segment.CurvePoints.Add(new Point2D(0, -7.5));
            segment.CurvePoints.Add(new Point2D(3, 2));
            var panel = new PanelIntersection();
            panel.Segments.Add(segment);
            var intersection = new Intersection2D();
            intersection.Panels.Add(new PanelIntersection());
            intersection.Panels.Add(panel);

            Assert.Equal(7.5, intersection.MaxAbsY());
        }
    }
}
