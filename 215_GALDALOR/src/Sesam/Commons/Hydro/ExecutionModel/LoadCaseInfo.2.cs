/*
 * Extends the hydrostatic load case evaluation with hull and beam displacement, moulded draft,
 * breadth, waterline dimensions and block coefficient for one analysis load case. The overridden
 * EvaluateLoadCase runs the base evaluation first, then integrates the hull and beam volumes below
 * the current water plane, and then fills the draft and size properties in a fixed order. That
 * order matters because the block coefficient reads the waterline length, breadth and midsection
 * draft set just before it. Draft is found by slicing the logged triangles of the integrated
 * volume with three vertical planes between APx and FPx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using LoadCase = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.LoadCase;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    public partial class InvalidInputException : HydroException
    {
        /// <summary>
        /// Passes the message and the optional inner exception unchanged to HydroException.
        /// </summary>
        public InvalidInputException(string message, Exception innerException = null) : base(message, innerException)
        {

        }
    }

    public class LoadCaseInfo : Analysis.LoadCaseInfo
    {
        /// <summary>
        /// Kept so the dry mass, dry centre of gravity, volume integrators and the AP/FP positions
        /// can be read after construction.
        /// </summary>
        private readonly LoadCase.AnalysisLoadCaseImplementation loadCase;

        public LoadCaseInfo(LoadCase.AnalysisLoadCaseImplementation loadCase)
            : base(loadCase)
        {
            this.loadCase = loadCase;

            // Copied once at construction; the setter allows a later override without changing the
            // load case.
            BaselineZ = loadCase.BaselineZ;
        }

        public double BlockCoefficient { get; private set; }

        #region Hull displacement properties

        public double HullDisplacement { get; private set; }
        public Point3D HullDisplacementCenterOfVolume { get; private set; }
        public double HullDisplacementVolume { get; private set; }

        #endregion

        #region Beam displacement properties

        public double BeamDisplacement { get; private set; }
        public Point3D BeamDisplacementCenterOfVolume { get; private set; }
        public double BeamDisplacementVolume { get; private set; }

        #endregion

        public double MeanMouldedDraft { get; private set; }

        public bool HaveInvalidDraftCuttingPlane { get; private set; }

        public double MouldedDraftAtMidsection { get; private set; }

        public double MouldedBreadth { get; private set; }

        public double WaterlineLength { get; private set; }

        public double WaterlineBreadth { get; private set; }

        public double BaselineZ { get; set; }

        public double DryMass
        {
            get
            {
                // Falls back to zero mass when no load case is held, instead of dereferencing
                // null.
                if (loadCase != null)
                    return loadCase.DryMass;
                else
                    return 0; 
            }
        }

        public Point3D DryCenterOfGravity
        {
            get
            {
                if (loadCase != null)
                    return loadCase.DryCenterOfGravity;
                else
                    return Point3D.Undefined;
            }
        }
        
        /// <summary>
        /// The base evaluation must run first, because CenterOfGravity, DisplacementVolume and
        /// BoundsOfIntegratedVolume used below come from it.
        /// </summary>
        protected override void EvaluateLoadCase(bool calculateStabilityProperties, Vector3D rotationAxis)
        {
            base.EvaluateLoadCase(calculateStabilityProperties, rotationAxis);

            var lc = loadCase.LoadCase;

            var waterPlane = GetWaterPlane();

            // One options object is shared by the hull and the beam integration, so both take
            // their moments about the same CenterOfGravity.
            var volumeOptions = new VolumeIntegrationOptions
            {
                CenterOfIntegration = CenterOfGravity,
                CalculateArea = true,
                CalculateMass = false,
                CalculateSecondMoment = true,
                CorrectForSurfaceThickness = LoadCase.PlateThicknessCorrection,
            };

            // Either integrator may be absent; its properties then keep their previous values,
            // which are zero or default on a first evaluation.
            if (lc.HullVolumeIntegrator != null)
            {
                var volumeResult = lc.HullVolumeIntegrator.Integrate(waterPlane, volumeOptions);

                HullDisplacementVolume = volumeResult.Volume;
                HullDisplacementCenterOfVolume = volumeResult.CenterOfVolume;
                // Mass follows as volume times density, e.g. 1000 in volume with a WaterDensity of
                // 1025 gives 1025000.
                HullDisplacement = volumeResult.Volume * LoadCase.WaterDensity;
            }

            if (lc.BeamVolumeIntegrator != null)
            {
                var beamVolumeResult = lc.BeamVolumeIntegrator.Integrate(waterPlane, volumeOptions);

                BeamDisplacementVolume = beamVolumeResult.Volume;
                BeamDisplacementCenterOfVolume = beamVolumeResult.CenterOfVolume;
                BeamDisplacement = beamVolumeResult.Volume * LoadCase.WaterDensity;
            }

            // Must precede CalculateBlockCoefficient, which reads MouldedDraftAtMidsection set
            // here.
            CalculateMeanDraft();

            MouldedBreadth = CalculateMouldedBreadth();

            double waterlineBreadth;
            WaterlineLength = CalculateWaterlineLengthAndBreadth(out waterlineBreadth);
            WaterlineBreadth = waterlineBreadth;

            BlockCoefficient = CalculateBlockCoefficient();
        }

        /// <summary>
        /// Divides the base DisplacementVolume by the bounding block; e.g. L 100, B 20, T 5 gives a
        /// block of 10000, and a volume of 7000 gives 0.7. A NaN midsection draft makes the result
        /// NaN.
        /// </summary>
        private double CalculateBlockCoefficient()
        {
            var blockVolume = WaterlineLength * WaterlineBreadth * MouldedDraftAtMidsection;
            var blockCoefficient = DisplacementVolume / blockVolume;
            return blockCoefficient;
        }

        private void CalculateMeanDraft()
        {
            var waterPlane = GetWaterPlane();

            var options = new VolumeIntegrationOptions
            {
                LogTriangleResults = true,
            };
            // Integrates without a cutting plane and logs the triangles, so the slices see the
            // whole surface and not only its submerged part.
            var volumeResult = loadCase.GetVolumeIntegrator().Integrate(null, options);
            
            var draftResults = new double[3];
            var minX = loadCase.APx;
            var maxX = loadCase.FPx;

            // Calculate draft in three points in the range: Quarter length, Half length, Three quarter length.
            var step = (maxX - minX)/4.0;
            // For APx 0 and FPx 100 the step is 25, so the slices are at x = 25, 50 and 75.
            for (var i = 0; i < 3; ++i)
            {
                // Set to "not a number" to be able to skip unset values later...
                draftResults[i] = double.NaN;

                // Find the vertical plane.
                var x = minX + (i + 1) * step; // We skip 0 (ie. starting at 1) to prevent intersecting a "center" plane
                                               // twice and get it calculated for both sides of the hull.

                // Find all the intersection lines on the plane.
                var intersectionLines = new List<Point3D>();
                // Every triangle crossing the slice adds one segment as two consecutive points;
                // only the points are used below, not their pairing.
                foreach (var tr in volumeResult.TriangleResults)
                {
                    Point3D p1, p2;
                    if (FindIntersectionPointsX(tr.Points, x, out p1, out p2))
                    {
                        intersectionLines.Add(p1);
                        intersectionLines.Add(p2);
                    }
                }

                // Find the lowest point relative to the water plane.
                if (intersectionLines.Count != 0)
                {
                    var p = Point3D.Undefined;
                    var d = double.NaN;
                    // Points are compared in global coordinates, so "lowest" means lowest in the
                    // water plane's global Z, not in input Z.
                    var tr = waterPlane.InputToGlobal;
                    foreach (var q in intersectionLines)
                    {
                        var gq = tr.Transform(q);
                        if (double.IsNaN(d) || gq.Z < d)
                        {
                            d = gq.Z;
                            p = q;
                        }
                    }

                    // Skips the slice if no point was chosen, leaving its result as NaN.
                    if (!double.IsNaN(d) && !p.Equals(Point3D.Undefined))
                    {
                        // Now, measure the distance from this point to the water plane along the Z axis
                        var r = new Ray3D(p, Vector3D.UnitZ);
                        var wp = r.GetIntersection(waterPlane.Plane);
                        if (wp.Equals(Point3D.Undefined))
                        {
                            // No intersection with the water plane. Skip this calculation.
                        }
                        else
                        {
                            // A second vertical ray, offset 100 in Y, tests whether the water
                            // plane is tilted across the breadth.
                            var q = new Ray3D(new Point3D(p.X, p.Y + 100, p.Z), Vector3D.UnitZ);
                            var dp = q.GetIntersection(waterPlane.Plane);

                            var pgp = tr.Transform(p);

                            if (dp.Equals(wp))
                            {
                                // The water plane is level in this direction, so the vertical distance is the draft.
                                draftResults[i] = -Math.Sign(pgp.Z)*p.DistanceTo(wp);
                            }
                            else
                            {
                                // ...but if (as is the case with a triangle before the corner) the points are not
                                // very close together, then we need to find the vector between p and dp and find
                                // the distance from where water plane and that vector intersects to the point, p.
                                
                                var dvr = new Ray3D(wp, wp - dp);
                                // With a heeled plane the draft is the perpendicular distance from
                                // p to the line through wp in the direction wp - dp.
                                var dist = GetPointDistanceToLine(p, dvr);

                                draftResults[i] = -Math.Sign(pgp.Z) * dist;
                            }
                        }
                    }
                }
            }

            // Slices that found no geometry or missed the water plane stay NaN and are dropped
            // here.
            var draftResultsFiltered = draftResults.Where(x => !double.IsNaN(x)).ToArray();
            // Flags the case where at least one of the three slices failed, even though a mean may
            // still be produced.
            HaveInvalidDraftCuttingPlane = draftResultsFiltered.Length < 3;
            MeanMouldedDraft = draftResultsFiltered.Length != 0 ? draftResultsFiltered.Average() : double.NaN;
            // Taken unfiltered, so the midsection draft is NaN whenever the middle slice failed.
            MouldedDraftAtMidsection = draftResults[1];
        }

        /// <summary>
        /// Projects p onto the line with u = ((p - l1)·d) / |d|², then returns the distance from p
        /// to that foot point.
        /// </summary>
        private static double GetPointDistanceToLine(Point3D p, Ray3D line)
        {
            var l1 = line.Origin;
            var l2 = line.Origin + line.Direction;

            var lengthSquared = line.Direction.LengthSquared;
            // A zero-length direction would make u a division by zero, so it is rejected with an
            // exception.
            if (lengthSquared.Equals(0))
            {
                throw new InvalidOperationException("Ray direction is not defined.");
            }

            var u = ((p.X - l1.X) * (l2.X - l1.X) + (p.Y - l1.Y) * (l2.Y - l1.Y) + (p.Z - l1.Z) * (l2.Z - l1.Z)) / lengthSquared;
            var v = line.Origin + u*line.Direction;
            return p.DistanceTo(v);
        }

        /// <summary>
        /// Returns the two points where the triangle's edges cross the plane X = x, using linear
        /// interpolation along each edge.
        /// </summary>
        private bool FindIntersectionPointsX(Point3D[] triangle, double x, out Point3D point1, out Point3D point2)
        {
            var found = false;
            point1 = Point3D.Undefined;
            point2 = Point3D.Undefined;
            for (int i = 0; i < 3; ++i)
            {
                var p1 = triangle[i];
                var p2 = triangle[(i + 1)%3];
                var x1 = p1.X;
                var x2 = p2.X;
                // The half-open test counts a vertex lying exactly at x on the upper side only; an
                // edge with x1 equal to x2 can never pass, so the division below never divides by
                // zero.
                if (x1 >= x && x2 < x || x2 >= x && x1 < x)
                {
                    var u = (x - x1) / (x2 - x1);
                    if (found)
                    {
                        // This is the second found point for this this particular triangle. We're done now.
                        point2 = p1 + (p2 - p1) * u;
                        return true;
                    }
                    point1 = p1 + (p2 - p1) * u;
                    found = true;
                }
            }
            // Exactly one crossing edge raises InvalidOperationException instead of returning one
            // point.
            if (found)
            {
                throw new InvalidOperationException();
            }
            // no results
            return false;
        }

        private double CalculateMouldedBreadth()
        {
            // Taken as the full Y extent of the base class's integrated volume bounds, not the
            // width at the waterline.
            return BoundsOfIntegratedVolume.SizeY;
        }

        private double CalculateWaterlineLengthAndBreadth(out double waterlineBreadth)
        {
            var waterPlane = GetWaterPlane();
            var options = new VolumeIntegrationOptions
            {
                CalculateBoundsOfPlaneIntersection = true,
            };
            // Cuts with the water plane and asks for the bounds of the cut section; the width is
            // returned as the length and the height as the breadth.
            var volumeResult = loadCase.GetVolumeIntegrator().Integrate(waterPlane, options);
            waterlineBreadth = volumeResult.BoundsOfPlaneIntersection.Height;
            return volumeResult.BoundsOfPlaneIntersection.Width;
        }
    }
}
