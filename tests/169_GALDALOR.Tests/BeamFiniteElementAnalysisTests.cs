/*
 * Tests for the beam finite element solver, comparing its results with closed-form beam
 * deflections. SimplySupported builds a two-element beam on three nodes, with a point load at the
 * middle node. Each test calls Initialize, then Analysis, and reads displacements and reactions
 * back from the node and beam objects it built. E = 2.1e11 for Material.Steel is used in the
 * expected values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using Xunit;

namespace GALDALOR.Tests
{
    public class BeamFiniteElementAnalysisTests
    {
        /// <summary>
        /// Results are written into a shared folder under the system temp directory.
        /// </summary>
        private static readonly string ResultFolder = Path.Combine(Path.GetTempPath(), "169_GALDALOR.Tests");

        /// <summary>
        /// A middle node can be passed in, so the same model can carry a bearing with a gap at
        /// midspan.
        /// </summary>
        private static BeamFiniteElementAnalysis SimplySupported(double length, double load, out Node middle, Node midNode = null)
        {
            var start = new Node(0, 0, 0);
            middle = midNode ?? new Node(length / 2, 0, 0);
            var end = new Node(length, 0, 0);
            // The start node has its first four degrees of freedom fixed.
            for (int i = 0; i < 4; i++)
                start.BoundaryCondition[i].UC = BoundaryConditionType.Fixed;
            // The end node fixes only degrees 1 and 2.
            end.BoundaryCondition[1].UC = BoundaryConditionType.Fixed;
            end.BoundaryCondition[2].UC = BoundaryConditionType.Fixed;
            // The load goes into row 1 of the middle node's force vector as -load, the same row
            // whose displacement is checked.
            middle.ExternalForce[1, 0] = -load;
            var section = new Circular(0.1, 0);
            var up = new Direction(0, 1, 0);
            var beams = new List<Beam>
            {
                new Beam(start, middle, section, Material.Steel, up),
                new Beam(middle, end, section, Material.Steel, up)
            };
            return new BeamFiniteElementAnalysis(new List<Node> { start, middle, end }, beams, ResultFolder);
        }

        [Fact]
        public void MidspanDeflectionOfSimplySupportedBeamMatchesHandValue()
        {
            double length = 2.0, load = 1000.0;
            var analysis = SimplySupported(length, load, out var middle);
            Assert.True(analysis.Initialize());
            Assert.True(analysis.Analysis());

            // I = pi * 0.1^4 / 64, about 4.909e-6, for the solid circular section of diameter 0.1.
            double inertia = Math.PI * Math.Pow(0.1, 4) / 64.0;
            double expected = -load * Math.Pow(length, 3) / (48 * 2.1e11 * inertia);
            // PL^3/(48EI) = 1000 * 8 / (48 * 2.1e11 * 4.909e-6), about -1.617e-4, to nine places.
            Assert.Equal(expected, middle.Displacement[1, 0], 9);
        }

        [Fact]
        public void MidspanBearingWithClearanceStopsDeflectionAtTheGap()
        {
            // The gap of 5e-5 is smaller than the free midspan deflection of about 1.617e-4, so
            // the bearing must close.
            double gap = 5e-5;
            var bearing = new NodeWithRadialGap(new Coordinate(1.0, 0, 0), gap);
            var analysis = SimplySupported(2.0, 1000.0, out var middle, bearing);
            Assert.True(analysis.Initialize());
            Assert.True(analysis.Analysis());
            Assert.True(bearing.IsContacting);
            // Once contact is made the deflection stops at the gap, and the bearing carries the
            // rest of the load.
            Assert.Equal(-gap, middle.Displacement[1, 0], 7);
            // The bearing pushes back against the downward load, so its reaction is positive.
            Assert.True(middle.ReactionForce[1, 0] > 0);
        }

        [Fact]
        public void CantileverUnderLoadRisingToTheTipMatchesHandValues()
        {
            double length = 2.0, q = -1000.0;
            var start = new Node(0, 0, 0);
            var end = new Node(length, 0, 0);
            for (int i = 0; i < 6; i++)
                start.BoundaryCondition[i].UC = BoundaryConditionType.Fixed;
            var beam = new Beam(start, end, new Circular(0.1, 0), Material.Steel, new Direction(0, 1, 0));
            // Only the end intensity is set, so the distributed load rises from the start to q at
            // the tip.
            beam.PEnd.FY = q;
            var analysis = new BeamFiniteElementAnalysis(new List<Node> { start, end }, new List<Beam> { beam }, ResultFolder)
            {
                WillCalculateBeamLineResults = true
            };
            Assert.True(analysis.Initialize());
            Assert.True(analysis.Analysis());

            double qL4OverEI = q * Math.Pow(length, 4) / (2.1e11 * Math.PI * Math.Pow(0.1, 4) / 64.0);
            // The tip deflection of a cantilever under a load rising to the tip is 11qL^4/(120EI).
            Assert.Equal(11.0 / 120.0 * qL4OverEI, end.Displacement[1, 0], 7);
            // w(x) = q/(EI) (x^5/(120L) - L x^3/12 + L^2 x^2/6), at x = L/2
            Assert.Equal((1.0 / 3840 - 1.0 / 96 + 1.0 / 24) * qL4OverEI, beam.BeamPointDisplacement[2].DeltaY, 7);
        }

        [Fact]
        public void UnloadedModelIsRejected()
        {
            // With a zero load the model is rejected at Initialize.
            var analysis = SimplySupported(2.0, 0.0, out _);
            Assert.False(analysis.Initialize());
            // Running Analysis after a failed Initialize throws instead of returning false.
            Assert.Throws<InvalidOperationException>(() => analysis.Analysis());
        }
    }
}
