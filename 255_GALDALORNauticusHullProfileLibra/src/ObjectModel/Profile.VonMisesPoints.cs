/*
 * Derives up to 24 stress-check points for a stiffener cross-section, each with a (y, z) position
 * and the reciprocal section factors (area, section moduli, shear areas) used when evaluating von
 * Mises stress there. CreateStressPointArray is the entry point: it runs
 * CreateStressPointsFromOuterGeometry, which first adds corner points on the four extreme lines of
 * the outer contour, then points where the contour crosses the two axes, then points specific to
 * the profile category. Every candidate goes through AddStressPoint, which merges coincident
 * points and silently drops new ones once the fixed array is full, so the order of these steps
 * decides what survives. The finished set is returned as a copy in a 25-slot array, and
 * NumberOfVonMisesStressPoints tells how many leading slots are filled.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Points used for calculation of Von Mises stress response.
    /// </summary>
    public class VonMisesPoints : IDisposable
    {
        /// <summary>
        /// Number of filled leading slots in _vonMisesPointsArray; only AddStressPoint raises it
        /// and nothing in this class lowers it, so repeated runs on one instance keep adding to the
        /// same set.
        /// </summary>
        private int _vonMisesPointCount;
        /// <summary>
        /// Hard cap on stored points; once reached, further candidates are neither appended nor
        /// merged into existing entries.
        /// </summary>
        private const int MaxVonMisesPoints = 24;        
        /// <summary>
        /// Fixed-size store allocated once in the constructor; entries at index _vonMisesPointCount
        /// and above are unused.
        /// </summary>
        private readonly VonMisesPoint[] _vonMisesPointsArray;

        /// <summary>
        /// Constructor
        /// </summary>
        public VonMisesPoints()
        {
            _vonMisesPointCount = 0;
            // Slots hold default values until AddStressPoint writes them.
            _vonMisesPointsArray = new VonMisesPoint[MaxVonMisesPoints];
        }

        /// <summary>
        /// The number of von Mises stress points
        /// </summary>
        public int NumberOfVonMisesStressPoints => _vonMisesPointCount;

        /// <summary>
        /// Adding a von Mises stress point
        /// </summary>
        /// <param name="stressPoint">The stress point</param>
        public void AddStressPoint(VonMisesPoint stressPoint)
        {
            // The duplicate check only runs while there is room, so at 24 points a coincident
            // candidate with higher factors is ignored rather than merged.
            if (_vonMisesPointCount < MaxVonMisesPoints && !IsAlreadyAdded(stressPoint))
            {
                // Append at the current count, then advance it, keeping the filled part contiguous
                // from index 0.
                _vonMisesPointsArray[_vonMisesPointCount] = stressPoint;
                _vonMisesPointCount++;
            }
        }

        /// <summary>
        /// Check for adding stress point to array four points on a line with the same coordinates ignored, and the highest stress response is taken.
        /// </summary>
        /// <param name="stressPoint">The stress point</param>
        /// <returns>True if point is already added</returns>
        private bool IsAlreadyAdded(VonMisesPoint stressPoint)
        {
            // Linear scan over the filled part only; the first matching entry takes the merge and
            // ends the search.
            for (var i = 0; i < _vonMisesPointCount; i++)
            {
                var dummy = _vonMisesPointsArray[i];
                // Distance is measured as the sum of absolute differences in y and z, e.g. dY =
                // 0.00006 and dZ = 0.00005 give 0.00011, which exceeds 1.0e-4 and counts as a
                // different point.
                var matchInDir1 = Math.Abs(dummy.PosY - stressPoint.PosY);
                var matchInDir2 = Math.Abs(dummy.PosZ - stressPoint.PosZ);
                if (!(matchInDir1 + matchInDir2 <= 1.0e-4))
                {
                    continue;
                }

                //Existing point is updated with highest response.
                dummy.OneOnAx = Math.Max(dummy.OneOnAx, stressPoint.OneOnAx);
                // Math.Max compares signed values, so for OneOnWy or OneOnWz, which carry the sign
                // of the coordinate, -3 against 2 keeps 2 rather than the larger magnitude.
                dummy.OneOnAy = Math.Max(dummy.OneOnAy, stressPoint.OneOnAy);
                dummy.OneOnAz = Math.Max(dummy.OneOnAz, stressPoint.OneOnAz);
                dummy.OneOnWx = Math.Max(dummy.OneOnWx, stressPoint.OneOnWx);
                dummy.OneOnWy = Math.Max(dummy.OneOnWy, stressPoint.OneOnWy);
                dummy.OneOnWz = Math.Max(dummy.OneOnWz, stressPoint.OneOnWz);
                // Returning true tells AddStressPoint not to append the candidate.
                return true;
            }

            // No stored point lies within tolerance, so the candidate may be appended.
            return false;
        }

        /// <summary>
        /// Function calculating the von Mises stress factors, which can be used when calculating von Mises stress response. The stress factors depends on the geometry in the plating. Each stress factor is valid for the stiffener profile.
        /// </summary>
        /// <param name="profile">The profile stiffener for which we calculate von Mises stress factors</param>
        /// <param name="errorMsg">Error description if anything goes wrong</param>
        /// <returns>Should return an array with 24 possible von Mises stress factors with one dimension [1/m^2] and the (y,z) coordinates in mm.</returns>
        public VonMisesPoint[] CreateStressPointArray(in StiffenerProfile profile, out string errorMsg)
        {
            // Stays empty on success; the geometry step may overwrite it through its ref parameter
            // while still letting this method return points.
            errorMsg = string.Empty;
            // Debug position stamped into the error message so a failure can be placed in the
            // sequence of steps.
            var aPoint = -1;
            try
            {
                aPoint = 10;                
                // This call catches its own exceptions and reports them through errorMsg, so it
                // does not itself reach the catch blocks below.
                CreateStressPointsFromOuterGeometry(profile, ref errorMsg);
                aPoint = 1;
                // Snapshot of the count after generation; only this many leading entries are
                // copied.
                var vonMisesPointCounter = NumberOfVonMisesStressPoints;
                // Result is one slot longer than the cap; slots from vonMisesPointCounter onward
                // keep default values, so callers need NumberOfVonMisesStressPoints to know how
                // many are real.
                var newVonMisesPointArray = new VonMisesPoint[MaxVonMisesPoints+1];
                for (var i = 0; i < vonMisesPointCounter; i++)
                {
                    // Each returned entry is a fresh VonMisesPoint filled field by field, so later
                    // changes to the returned array do not touch the stored points.
                    newVonMisesPointArray[i] = new VonMisesPoint();
                    var dummy = _vonMisesPointsArray[i];
                    newVonMisesPointArray[i].PosY = dummy.PosY;
                    newVonMisesPointArray[i].PosZ = dummy.PosZ;
                    newVonMisesPointArray[i].OneOnAx = dummy.OneOnAx;
                    newVonMisesPointArray[i].OneOnAy = dummy.OneOnAy;
                    newVonMisesPointArray[i].OneOnAz = dummy.OneOnAz;
                    newVonMisesPointArray[i].OneOnWx = dummy.OneOnWx;
                    newVonMisesPointArray[i].OneOnWy = dummy.OneOnWy;
                    newVonMisesPointArray[i].OneOnWz = dummy.OneOnWz;
                }
                return newVonMisesPointArray;
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                // ExternalException is caught before the general Exception so its ErrorCode can be
                // added to the message.
                errorMsg = "VonMisesPoint - External Error Calculating von-Mises points for profile, Error description: " + e.Message + ", " + e.InnerException?.Message + e.ErrorCode + ", debug-pos = " + aPoint;               
            }
            catch (Exception e)
            {
                errorMsg = "VonMisesPoint - Error Calculating von-Mises points for profile, Error description: " + e.Message + ", " + e.InnerException?.Message + ", pos = " + aPoint;
            }
            // On failure the caller still gets a 25-slot array, with every slot at its default
            // value, alongside a non-empty errorMsg.
            return new VonMisesPoint[25]; ;
        }

        /// <summary>
        /// From established geometry this functions establishes the points on the outer border, which enables us to use them for deciding the von-Mises-stress points.
        /// </summary>
        /// <param name="profile">Stiffener profile</param>
        /// <param name="errorMsg">Error message in case of problems</param>
        public void CreateStressPointsFromOuterGeometry(in StiffenerProfile profile, ref string errorMsg)
        {
            // Debug position reported in errorMsg; the 100+ and 200+ values identify the loop
            // index at failure.
            var aPoint = -1;

            try
            {
                aPoint = 0;
                // A null profile or null Geometry ends the method with no points added and
                // errorMsg unchanged.
                var geometryPlot = profile?.Geometry;
                aPoint = 1;
                if (geometryPlot == null)
                {
                    return;
                }

                // Sentinels so the first real point replaces them: checkY and checkZ become the
                // minimum and maximum PosX, checkX and checkW the minimum and maximum PosY. With
                // zero outer points they stay at ±1e9 and the bucketing below matches nothing.
                var checkY = 1.0e+9;
                var checkZ = -1.0e+9;
                var checkX = 1.0e+9;
                var checkW = -1.0e+9;
                // The extremes are taken only from the first NumberOfOuterPoints points.
                for (var iPoint = 0; iPoint < geometryPlot.NumberOfOuterPoints; iPoint++)
                {
                    var p = geometryPlot.OuterCircumferencialPoints[iPoint];
                    aPoint = 100 + iPoint;
                    if (p.PosX < checkY)
                    {
                        checkY = p.PosX;
                    }

                    if (p.PosX > checkZ)
                    {
                        checkZ = p.PosX;
                    }

                    if (p.PosY < checkX)
                    {
                        checkX = p.PosY;
                    }

                    if (p.PosY > checkW)
                    {
                        checkW = p.PosY;
                    }
                }
                aPoint = 3;

                // Each bucket holds at most 100 points; a 101st match throws
                // IndexOutOfRangeException, which the catch below turns into errorMsg while
                // keeping points already added.
                var pointLeft = new PlottingPoint[100];
                var pointRight = new PlottingPoint[100];
                var pointTop = new PlottingPoint[100];
                var pointLower = new PlottingPoint[100];
                aPoint = 4;
                var eL = 0;
                var eR = 0;
                var eTop = 0;
                var eLower = 0;

                // This pass walks the whole OuterCircumferencialPoints array, not just the first
                // NumberOfOuterPoints used for the extremes. A point at a corner matches two
                // extremes and lands in two buckets.
                foreach (var dummy in geometryPlot.OuterCircumferencialPoints)
                {
                    // Points within 0.0001 of the minimum PosX go to pointTop, counted by eL; the
                    // bucket and counter names do not follow the extremes, so go by the
                    // comparisons.
                    if (Math.Abs(dummy.PosX - checkY) <= 0.0001)
                    {
                        pointTop[eL] = dummy;
                        eL++;
                    }

                    if (Math.Abs(dummy.PosX - checkZ) <= 0.0001)
                    {
                        pointLower[eR] = dummy;
                        eR++;
                    }

                    if (Math.Abs(dummy.PosY - checkX) <= 0.0001)
                    {
                        pointLeft[eTop] = dummy;
                        eTop++;
                    }

                    // Last bucket: points within tolerance of the maximum PosY; all others skip
                    // it.
                    if (!(Math.Abs(dummy.PosY - checkW) <= 0.0001))
                    {
                        continue;
                    }

                    pointRight[eLower] = dummy;
                    eLower++;
                }
                aPoint = 5;
                // Each extreme line contributes up to two end points, so at most eight corner
                // candidates, before merging of coincident ones.
                CreateStressPointsForLine(profile, pointLeft, eTop);
                CreateStressPointsForLine(profile, pointRight, eLower);
                CreateStressPointsForLine(profile, pointTop, eL);
                CreateStressPointsForLine(profile, pointLower, eR);
                aPoint = 10;
                // Axis crossings: vertPortions collects points on PosX = 0 and horPortions points
                // on PosY = 0, found segment by segment along the outer contour.
                var vertPortions = new List<PlottingPoint>();
                var horPortions = new List<PlottingPoint>();
                // Only consecutive pairs are checked, so the segment from the last point back to
                // the first is not tested for a crossing.
                for (var i = 1; i < geometryPlot.NumberOfOuterPoints; i++)
                {
                    aPoint = 200 + i;
                    var p1 = geometryPlot.OuterCircumferencialPoints[i - 1];
                    var p2 = geometryPlot.OuterCircumferencialPoints[i];

                    // A product of zero or less means the endpoints lie on opposite sides of PosX
                    // = 0 or one touches it; a vertex exactly on the axis is found by both
                    // adjoining segments, and AddStressPoint later merges the two.
                    if (p1.PosX * p2.PosX <= 0)
                    {
                        // Interpolates PosY where the segment meets PosX = 0, so the new point has
                        // PosX 0 and PosY zVert.
                        var zVert = GetInterpolatedCoordinate(p1.PosX, p2.PosX, p1.PosY, p2.PosY);
                        vertPortions.Add(new PlottingPoint(0, zVert, 0));
                    }

                    if (!(p1.PosY * p2.PosY <= 0))
                    {
                        continue;
                    }

                    // Same as above for the other axis: PosX is interpolated where the segment
                    // meets PosY = 0.
                    var yHor = GetInterpolatedCoordinate(p1.PosY, p2.PosY, p1.PosX, p2.PosX);
                    horPortions.Add(new PlottingPoint(yHor, 0, 0));
                }
                aPoint = 20;

                // Crossing points come after all corner points, so if the cap is reached they are
                // the ones dropped.
                foreach (var p in vertPortions)
                {
                    CreateStressPointAtCenter(profile, p);
                }

                foreach (var p in horPortions)
                {
                    CreateStressPointAtCenter(profile, p);
                }

                // Category-specific points come last and are the first to be lost if the 24-point
                // cap is already full.
                CreateProfileSpecificPoints(profile);
            }
            catch (Exception e)
            {
                // Only this catch writes errorMsg here; points added before the failure remain
                // stored.
                errorMsg = "VonMisesPoint - CreateStressPointsFromOuterGeometry - Error Calculating von-Mises points for profile, Error description: " + e.Message + ", " + e.InnerException?.Message + ", pos = " + aPoint;
            }
        }

        /// <summary>
        /// Try to find intersection with the horisontal line (0,0) - (width,0)
        /// </summary>
        private double GetInterpolatedCoordinate(double posOneSide, double posOtherSide, double cord1, double cord2)
        {
            // The midpoint is the fallback when either difference is too small for a stable
            // division.
            var mean = (cord1 + cord2) * 0.5;
            var diffOfCords = cord2 - cord1;
            var diffOfPos = posOneSide - posOtherSide;
            // Example of the fallback: both endpoints at PosX 0 with PosY 3 and 7 make diffOfPos
            // 0, so the result is the midpoint 5.
            if (Math.Abs(diffOfCords) > 1.0e-6 && Math.Abs(diffOfPos) > 1.0e-6)
            {
                // Linear interpolation to the zero of the first coordinate: for positions -2 and 6
                // with coordinates 10 and 18, 10 + (-2)(8)/(-8) = 12, which is the value at
                // position 0.
                mean = cord1 + posOneSide * diffOfCords / diffOfPos;
            }

            return mean;
        }

        /// <summary>
        /// From the points we try to find the two vertical or horisontal end point, and to this the von Mises stress points is added.
        /// </summary>
        /// <param name="profile">The profile stiffener</param>
        /// <param name="pointsOnLine">The points array</param>
        /// <param name="pointCount">The number of points</param>
        private void CreateStressPointsForLine(StiffenerProfile profile, PlottingPoint[] pointsOnLine, int pointCount)
        {
            // With one or two points on the line they are taken as they are, in bucket order, as
            // the line's ends.
            if (pointCount < 3)
            {
                if (pointCount > 0)
                {
                    CreateStressPointAtCorner(profile, pointsOnLine[0]);
                }
                if (pointCount > 1)
                {
                    CreateStressPointAtCorner(profile, pointsOnLine[1]);
                }
            }
            else
            {
                // With three or more points, PosX and PosY are sorted separately, and their minima
                // and maxima form the two end points.
                var pointX = new List<double>();
                var pointY = new List<double>();
                for (var i = 0; i < pointCount; i++)
                {
                    var dummy = pointsOnLine[i];
                    pointX.Add(dummy.PosX);
                    pointY.Add(dummy.PosY);
                }
                // On a line where one coordinate is constant, e.g. (5,1), (5,4), (5,2.5), this
                // yields (5,1) and (5,4); on a line with both coordinates varying the pairs
                // combine independently sorted values.
                pointX.Sort();
                pointY.Sort();
                CreateStressPointAtCorner(profile, new PlottingPoint(pointX[0], pointY[0], 0));
                CreateStressPointAtCorner(profile, new PlottingPoint(pointX[pointX.Count - 1], pointY[pointY.Count - 1], 0));
            }
        }

        /// <summary>
        /// Adding von Mises stress points at corners of the stiffener profile orthogonal to stress axis
        /// </summary>
        /// <param name="profile">The profile stiffener</param>
        /// <param name="point">Position of the point</param>
        private void CreateStressPointAtCorner(StiffenerProfile profile, PlottingPoint point)
        {
            var res = profile.ResultsFromCalculation;
            // The plotting point's PosX becomes the stress point's PosY and its PosY becomes PosZ.
            var dummy = new VonMisesPoint { PosY = point.PosX, PosZ = point.PosY };
            // OneOnWx is set only for geometry with inner points; otherwise it keeps its default
            // value.
            if (profile.Geometry.NumberOfInnerPoints > 0)
            {
                dummy.OneOnWx = res.WxInMeter3 > 1.0e-16 ? 1.0 / res.WxInMeter3 : 0.0;
            }
            // Each factor guards its divisor with a 1.0e-16 threshold and falls back to 0.0, so a
            // zero or unset section property yields a zero factor instead of an infinity.
            dummy.OneOnAx = res.CrossSectionAreaInSquareMeter > 1.0e-16 ? 1.0 / res.CrossSectionAreaInSquareMeter : 0.0;
            // Bending factors scale with distance from the axis, PosZ/Iyy and PosY/Izz, so a point
            // on an axis gets zero for that factor. Shear factors are not set at corners.
            dummy.OneOnWy = res.IyyInMeter4 > 1.0e-16 ? dummy.PosZ / res.IyyInMeter4 : 0.0;
            dummy.OneOnWz = res.IzzInMeter4 > 1.0e-16 ? dummy.PosY / res.IzzInMeter4 : 0.0;
            AddStressPoint(dummy);
        }

        /// <summary>
        /// Try to establish a point a the center, because the eentire point has to be established. This is yyy+/yyy- = XX1, and zzz+/zzz- = XX2.
        /// </summary>
        /// <param name="profile">The profile stiffener</param>
        /// <param name="point">Position of the point</param>
        private void CreateStressPointAtCenter(StiffenerProfile profile, PlottingPoint point)
        {
            var res = profile.ResultsFromCalculation;
            // Same coordinate swap as for corners: PosX goes to PosY and PosY to PosZ.
            var dummy = new VonMisesPoint { PosY = point.PosX, PosZ = point.PosY };

            dummy.OneOnAx = res.CrossSectionAreaInSquareMeter > 1.0e-16 ? 1.0 / res.CrossSectionAreaInSquareMeter : 0.0;
            dummy.OneOnWy = res.IyyInMeter4 > 1.0e-16 ? dummy.PosZ / res.IyyInMeter4 : 0.0;
            dummy.OneOnWz = res.IzzInMeter4 > 1.0e-16 ? dummy.PosY / res.IzzInMeter4 : 0.0;

            // Unlike corner points, OneOnWx is set here whether or not inner points exist.
            dummy.OneOnWx = res.WxInMeter3 > 1.0e-16 ? 1.0 / res.WxInMeter3 : 0.0;

            // With inner contour points, the y shear factor is kept only off the PosZ = 0 line; a
            // point from horPortions has PosZ 0 and so gets OneOnAy 0.
            if (profile.Geometry.InnerCircumferencialPoints.Length != 0)
            {
                dummy.OneOnAy = res.ShearAreaYInMeter2 > 1.0e-16 && Math.Abs(dummy.PosZ) > 0 ? 1.0 / res.ShearAreaYInMeter2 : 0.0;
            }
            else
            {
                dummy.OneOnAy = res.ShearAreaYInMeter2 > 1.0e-16 ? 1.0 / res.ShearAreaYInMeter2 : 0.0;
            }

            // A point from vertPortions has PosY 0, so OneOnAz is 0 for every vertical-axis
            // crossing.
            dummy.OneOnAz = res.ShearAreaZInMeter2 > 1.0e-16 && Math.Abs(dummy.PosY) > 0 ? 1.0 / res.ShearAreaZInMeter2 : 0.0;

            AddStressPoint(dummy);
        }

        /// <summary>
        /// If we have a good characteristic profile, we use that to establish stress points separately.
        /// </summary>
        /// <param name="profile">The profile stiffener</param>
        private void CreateProfileSpecificPoints(StiffenerProfile profile)
        {
            var res = profile.ResultsFromCalculation;
            // Sign factors of -1 mirror the computed positions and lever arms for flipped
            // geometry; unflipped profiles use +1.
            var dirYsign = profile.FlipGeometryAboutVerticalAxis ? -1.0 : 1.0;
            var dirZsign = profile.FlipGeometryAboutHorizontalAxis ? -1.0 : 1.0;

            // Categories without a case here add no profile-specific points.
            switch (profile.Category)
            {
                case ProfileCategory.FlatBarsCategory:
                case ProfileCategory.BulbsCategory:
                case ProfileCategory.LprofilesCategory:
                case ProfileCategory.TprofilesCategory:
                {
                    // Plate strip area from net thickness and effective width; when it is zero or
                    // less the plate point is skipped.
                    var platePartArea = profile.PlateNettoThicknessLengthValue*
                                        profile.PlateEffectiveWidthLengthValue;
                    if (platePartArea > 0)
                    {
                        var pointAtPlate = new VonMisesPoint();
                        pointAtPlate.PosY = 0.0;
                        // Example: a gravity centre z of 50 with plate corrosion addition 0.002
                        // and no flip gives -0.05 - 0.001 = -0.051.
                        pointAtPlate.PosZ = -res.GravityCentreZInMillimeter/1000.0 -
                                            profile.CorrosionAdditionPlateLengthValue*dirZsign/2.0;
                        pointAtPlate.OneOnAx = res.CrossSectionAreaInSquareMeter > 1.0e-16
                            ? 1.0/res.CrossSectionAreaInSquareMeter
                            : 0.0;
                        pointAtPlate.OneOnWx = res.WxInMeter3 > 1.0e-16 ? 1.0/res.WxInMeter3 : 0.0;
                        pointAtPlate.OneOnWy = res.IyyInMeter4 > 1.0e-16 ? pointAtPlate.PosZ/res.IyyInMeter4 : 0.0;
                        pointAtPlate.OneOnWz = res.IzzInMeter4 > 1.0e-16 ? pointAtPlate.PosY/res.IzzInMeter4 : 0.0;

			            // First moment of the plate strip about the neutral axis, using the lever
			            // arm back to the plate middle.
			            var plateStaticMoment = platePartArea * (-pointAtPlate.PosZ * dirZsign + profile.NetPlateThicknessInMilliMeter / 2000.0);
                        // OneOnAz has the beam shear form Q/(I·t) with the web thickness; when the
                        // product is not positive it keeps its default value.
                        if (res.IyyInMeter4 * profile.NetWebThicknessLengthValue > 0)
                        {
                            pointAtPlate.OneOnAz = plateStaticMoment / (res.IyyInMeter4 * profile.NetWebThicknessLengthValue);
                        }
                        // OneOnAy divides the section's stored static moment by Izz times the
                        // summed plate and equivalent flange thicknesses.
                        var webToNeutralAxis = res.StaticMomentAtNeutralAxisZinMeter3;
                        if (res.IzzInMeter4 > 0)
                        {
                            pointAtPlate.OneOnAy = webToNeutralAxis / (res.IzzInMeter4 *
                                                                       (profile.PlateNettoThicknessLengthValue +
                                                                        res.EquivFlangeThickInMillimeter/1000.0));
                        }
                        AddStressPoint(pointAtPlate);
                    }

                    // Computed before the check below and used in webStaticMoment.
                    var webPartArea = profile.NetWebThicknessLengthValue*profile.NetWebHeightLengthValue;
                    // The web point needs both a positive web height and a positive equivalent
                    // flange area.
                    if (profile.NetWebHeightInMilliMeter > 0 && res.EquivFlangeThickInMillimeter*res.EquivFlangeWidthInMillimeter > 0)
                    {
                        // Web slope is taken relative to the plate slope.
                        var webSlopeAngle = new PfAngleValue(profile.WebSlopeAngleValue-profile.PlateSlopeAngleValue);
                        // Rounding sin and cos to six decimals makes a 90° web give exactly 1 and
                        // 0, so its PosY below is exactly 0 instead of a tiny residue. Example:
                        // height 0.2 with corrosion 0.002 gives z1 = 0.199.
                        var z1 = (profile.NetWebHeightLengthValue - profile.CorrosionAdditionPlateLengthValue / 2.0) * Math.Round(Math.Sin(webSlopeAngle.ValueInRadians), 6);
                        if (profile.Category == ProfileCategory.BulbsCategory)
                        {
                            z1 -= res.EquivFlangeThickInMillimeter / 1000.0;
                        }
                        // z2 is the lever arm of the web centre used in webStaticMoment; bulbs
                        // shift it by half the equivalent flange thickness.
                        var z2 = z1 - profile.NetWebHeightLengthValue / 2.0 - dirZsign * res.GravityCentreZInMillimeter / 1000.0;
                        if (profile.Category == ProfileCategory.BulbsCategory)
                        {
                            z2 -= res.EquivFlangeThickInMillimeter / (2.0 * 1000.0);
                        }
                        var pointAtWeb = new VonMisesPoint();
                        // With the 90° example PosY is 0, and with no flip and gravity centre z 50
                        // the next line gives PosZ = 0.199 - 0.05 = 0.149.
                        pointAtWeb.PosY = profile.NetWebHeightLengthValue * Math.Round(Math.Cos(webSlopeAngle.ValueInRadians), 6) * dirYsign;
                        pointAtWeb.PosZ = z1 * dirZsign - res.GravityCentreZInMillimeter / 1000.0;
                        pointAtWeb.OneOnAx = res.CrossSectionAreaInSquareMeter > 1.0e-16 ? 1.0 / res.CrossSectionAreaInSquareMeter : 0.0;
                        pointAtWeb.OneOnWy = res.IyyInMeter4 > 1.0e-16 ? pointAtWeb.PosZ / res.IyyInMeter4 : 0.0;
                        pointAtWeb.OneOnWz = res.IzzInMeter4 > 1.0e-16 ? pointAtWeb.PosY / res.IzzInMeter4 : 0.0;
                        pointAtWeb.OneOnWx = res.WxInMeter3 > 1.0e-16 ? 1.0 / res.WxInMeter3 : 0.0;
			            // Plate moment minus the web's moment about z2 gives the first moment at
			            // this web point for the shear factor below. OneOnAy is not set for the
			            // web point.
			            var webStaticMoment = platePartArea * (dirZsign * res.GravityCentreZInMillimeter / 1000.0 + profile.NetPlateThicknessInMilliMeter / 2000.0 + profile.CorrosionAdditionPlateLengthValue/2.0) - webPartArea * (z2);
                        if (res.IyyInMeter4 * profile.NetWebThicknessLengthValue > 0)
                        {
                            pointAtWeb.OneOnAz = webStaticMoment / (res.IyyInMeter4 * profile.NetWebThicknessLengthValue);
                        }
                        AddStressPoint(pointAtWeb);
                    }
                }
                    break;
                case ProfileCategory.CprofilesCategory:
                {
                    // If Dimension is not a DimensionsForCprofile, dim is null and the member
                    // access throws; the catch in CreateStressPointsFromOuterGeometry reports it.
                    var dim = profile.Dimension as DimensionsForCprofile;
                    // Net areas are clamped at zero, so a corrosion addition larger than a
                    // dimension removes that part instead of giving a negative area.
                    var flangePartLowerArea = Math.Max(0, dim.LowerAddFlangeThicknessLengthValue - profile.CorrosionAdditionFlangeLengthValue)*
                                              Math.Max(0, dim.LowerAddFlangeWidthLengthValue - profile.CorrosionAdditionWebLengthValue);
                    var flangePartUpperArea = profile.NetFlangeThicknessLengthValue*profile.NetFlangeWidthLengthValue;

                    // Both points of this case sit on the web just inside the fillet radii, above
                    // the lower flanges and below the upper end.
                    if (flangePartLowerArea + flangePartUpperArea > 0)
                    {
                        var pointFlLow = new VonMisesPoint();
                        pointFlLow.PosY = -res.GravityCentreYInMillimeter / 1000.0;
                        // Starts at the section bottom relative to the gravity centre and steps up
                        // through the net additional flange, the net flange and the fillet radius,
                        // mirrored by dirZsign.
                        pointFlLow.PosZ = -res.GravityCentreZInMillimeter / 1000.0 + Math.Max(0,
                                              dim.LowerAddFlangeThicknessLengthValue - profile.CorrosionAdditionFlangeLengthValue) * dirZsign + Math.Max(0,
                                              dim.FlangeThicknessLengthValue - profile.CorrosionAdditionFlangeLengthValue) * dirZsign +
                                          dim.WebToFlangeRadiusLengthValue * dirZsign;
                        pointFlLow.OneOnAx = res.CrossSectionAreaInSquareMeter > 1.0e-16
                            ? 1.0 / res.CrossSectionAreaInSquareMeter
                            : 0.0;
                        pointFlLow.OneOnWx = res.WxInMeter3 > 1.0e-16 ? 1.0 / res.WxInMeter3 : 0.0;
                        pointFlLow.OneOnWy = res.IyyInMeter4 > 1.0e-16 ? pointFlLow.PosZ / res.IyyInMeter4 : 0.0;
                        pointFlLow.OneOnWz = res.IzzInMeter4 > 1.0e-16 ? pointFlLow.PosY / res.IzzInMeter4 : 0.0;

			            // Sum of each flange part's area times its lever arm from the point,
			            // giving the first moment used for the web shear factor.
			            var webStaticMoment = flangePartLowerArea * (-pointFlLow.PosZ*dirZsign + Math.Max(0, dim.LowerAddFlangeThicknessLengthValue - profile.CorrosionAdditionFlangeLengthValue) / 2 + Math.Max(0, dim.FlangeThicknessLengthValue - profile.CorrosionAdditionFlangeLengthValue) + dim.WebToFlangeRadiusLengthValue) +
						                      flangePartUpperArea * (-pointFlLow.PosZ*dirZsign + Math.Max(0, dim.FlangeThicknessLengthValue - profile.CorrosionAdditionFlangeLengthValue) / 2 + dim.WebToFlangeRadiusLengthValue);
                        if (res.IyyInMeter4 * profile.NetWebThicknessLengthValue > 0)
                        {
                            pointFlLow.OneOnAz = webStaticMoment / (res.IyyInMeter4 * profile.NetWebThicknessLengthValue);
                        }
                        AddStressPoint(pointFlLow);

                        // The upper web point exists only for a positive web height.
                        if (profile.NetWebHeightLengthValue > 0)
                        {
                            var pointFlUpp = new VonMisesPoint();
                            pointFlUpp.PosY = pointFlLow.PosY;
                            // Moves up by the web height less a fillet radius at each end.
                            pointFlUpp.PosZ = pointFlLow.PosZ + (profile.NetWebHeightLengthValue - 2 *
                                                                 dim.WebToFlangeRadiusLengthValue)*
                                              dirZsign;
                            // Area, torsion and z-bending factors are taken from the lower point;
                            // only OneOnWy is recomputed for the new height.
                            pointFlUpp.OneOnAx = pointFlLow.OneOnAx;
                            pointFlUpp.OneOnWx = pointFlLow.OneOnWx;
                            pointFlUpp.OneOnWy = res.IyyInMeter4 > 1.0e-16 ? pointFlUpp.PosZ / res.IyyInMeter4 : 0.0;
                            pointFlUpp.OneOnWz = pointFlLow.OneOnWz;
                            var webPartArea = profile.NetWebThicknessLengthValue*profile.NetWebHeightLengthValue;
                            var webToMid = pointFlLow.PosZ*dirZsign + profile.NetWebHeightLengthValue/2.0 -
                                           dim.WebToFlangeRadiusLengthValue;
                            // Removes the web's contribution about its mid-height from the lower
                            // point's first moment, giving the value used at the upper point.
                            var neutralAxisStatMoment = webStaticMoment - webPartArea * (webToMid);
                            if (res.IyyInMeter4 * profile.NetWebThicknessLengthValue > 0)
                            {
                                pointFlUpp.OneOnAz = neutralAxisStatMoment / (res.IyyInMeter4 * profile.NetWebThicknessLengthValue);
                            }
                            AddStressPoint(pointFlUpp);
                        }
                    }
                }
                    break;
                case ProfileCategory.IprofilesCategory:
                {
                    var dim = profile.Dimension as DimensionsForIprofile;
                    var flangePartLowerArea = Math.Max(0, dim.LowerAddFlangeThicknessLengthValue - profile.CorrosionAdditionFlangeLengthValue)*
                                              Math.Max(0, dim.LowerAddFlangeWidthLengthValue - profile.CorrosionAdditionWebLengthValue);
                    // Flange width is reduced by the web corrosion addition and thickness by the
                    // flange addition, each clamped at zero.
                    var flangePartUpperArea = Math.Max(0, dim.FlangeWidthLowerLengthValue - profile.CorrosionAdditionWebLengthValue) *
                                              Math.Max(0, dim.FlangeThicknessLowerLengthValue - profile.CorrosionAdditionFlangeLengthValue);

                    if (flangePartLowerArea + flangePartUpperArea > 0)
                    {
                        var pointFlLow = new VonMisesPoint();
                        pointFlLow.PosY = -res.GravityCentreYInMillimeter / 1000.0;
                        pointFlLow.PosZ = -res.GravityCentreZInMillimeter / 1000.0 + Math.Max(0,
                                              dim.LowerAddFlangeThicknessLengthValue - profile.CorrosionAdditionFlangeLengthValue) * dirZsign + Math.Max(0,
                                              dim.FlangeThicknessLowerLengthValue - profile.CorrosionAdditionFlangeLengthValue) * dirZsign +
                                          dim.WebToFlangeLowerRadiusLengthValue * dirZsign;
                        pointFlLow.OneOnAx = res.CrossSectionAreaInSquareMeter > 1.0e-16
                            ? 1.0 / res.CrossSectionAreaInSquareMeter
                            : 0.0;
                        pointFlLow.OneOnWx = res.WxInMeter3 > 1.0e-16 ? 1.0 / res.WxInMeter3 : 0.0;
                        pointFlLow.OneOnWy = res.IyyInMeter4 > 1.0e-16 ? pointFlLow.PosZ / res.IyyInMeter4 : 0.0;
                        pointFlLow.OneOnWz = res.IzzInMeter4 > 1.0e-16 ? pointFlLow.PosY / res.IzzInMeter4 : 0.0;

			            var webStaticMoment = flangePartLowerArea * (-pointFlLow.PosZ*dirZsign + Math.Max(0, dim.LowerAddFlangeThicknessLengthValue - profile.CorrosionAdditionFlangeLengthValue) / 2 + Math.Max(0, dim.FlangeThicknessLowerLengthValue - profile.CorrosionAdditionFlangeLengthValue) + dim.WebToFlangeLowerRadiusLengthValue) +
		                                  flangePartUpperArea * (-pointFlLow.PosZ*dirZsign + Math.Max(0, dim.FlangeThicknessLengthValue - profile.CorrosionAdditionFlangeLengthValue) / 2 + dim.WebToFlangeLowerRadiusLengthValue);
                        if (res.IyyInMeter4 * profile.NetWebThicknessLengthValue > 0)
                        {
                            pointFlLow.OneOnAz = webStaticMoment / (res.IyyInMeter4 * profile.NetWebThicknessLengthValue);
                        }
                        AddStressPoint(pointFlLow);

                        if (profile.NetWebHeightLengthValue > 0)
                        {
                            var pointFlUpp = new VonMisesPoint();
                            pointFlUpp.PosY = pointFlLow.PosY;
                            // Height step removes the lower and the upper fillet radius.
                            pointFlUpp.PosZ = pointFlLow.PosZ +  (profile.NetWebHeightLengthValue - dim.WebToFlangeLowerRadiusLengthValue - dim.WebToFlangeUpperRadiusLengthValue) *
                                              dirZsign;
                            pointFlUpp.OneOnAx = pointFlLow.OneOnAx;
                            pointFlUpp.OneOnWx = pointFlLow.OneOnWx;
                            pointFlUpp.OneOnWy = res.IyyInMeter4 > 1.0e-16 ? pointFlUpp.PosZ / res.IyyInMeter4 : 0.0;
                            pointFlUpp.OneOnWz = pointFlLow.OneOnWz;
                            var webPartArea = profile.NetWebThicknessLengthValue*profile.NetWebHeightLengthValue;
                            // Lever arm to the web mid-height uses only the lower radius.
                            var webToMid = pointFlLow.PosZ*dirZsign + profile.NetWebHeightLengthValue/2.0 -
                                           dim.WebToFlangeLowerRadiusLengthValue;
                            var neutralAxisStatMoment = webStaticMoment - webPartArea * (webToMid);
                            if (res.IyyInMeter4 * profile.NetWebThicknessLengthValue > 0)
                            {
                                pointFlUpp.OneOnAz = neutralAxisStatMoment / (res.IyyInMeter4 * profile.NetWebThicknessLengthValue);
                            }
                            AddStressPoint(pointFlUpp);
                        }
                    }
                }
                    break;
                case ProfileCategory.HollowBoxCategory:
                    // Same null behaviour as the other casts if Dimension is of another type.
                    var dimHB = profile.Dimension as DimensionsForHollowBox;
                    var insideCornerRadius = dimHB.InsideCornerRadiusLengthValue;
                    var outsideCornerRadius = 0.0;
                    // For the two outstand welded box types the outside radius widens the flange
                    // and the inside radius is not used for offsets.
                    if (profile.ProfileType == ProfileType.WeldedBoxFlangeOutstand ||
                        profile.ProfileType == ProfileType.WeldedBoxWebAndFlOutstand)
                    {
                        outsideCornerRadius = dimHB.OutsideCornerRadiusLengthValue;
                        insideCornerRadius = 0.0;
                    }
                    // Decides which thickness takes the flange corrosion addition: by default the
                    // full addition goes to the additional flange; if the additional flange is
                    // narrower than the flange, half goes to the flange thickness instead.
                    // Example: addition 0.002 and a narrower additional flange give dirHorNet
                    // 0.001 and dirVerNet 0.
                    var dirHorNet = 0.0;
                    var dirVerNet = profile.CorrosionAdditionFlangeLengthValue;
                    if (dimHB.LowerAddFlangeWidthLengthValue < dimHB.FlangeWidthLengthValue)
                    {
                        dirHorNet = profile.CorrosionAdditionFlangeLengthValue/2.0;
                        dirVerNet = 0.0;
                    }
                    var flangeLowerPartArea = Math.Max(0, dimHB.LowerAddFlangeThicknessLengthValue - dirVerNet)*
                                              Math.Max(0, dimHB.LowerAddFlangeWidthLengthValue - profile.CorrosionAdditionWebLengthValue);
                    var flangeUpperPartArea = Math.Max(0, dimHB.LowerFlangeThicknessLengthValue - dirHorNet) * 
                                              Math.Max(0, dimHB.FlangeWidthLengthValue + 2*outsideCornerRadius - profile.CorrosionAdditionWebLengthValue);

                    if (flangeLowerPartArea + flangeUpperPartArea > 0)
                    {
                        var pointFlLow = new VonMisesPoint();
                        // Inner face of the left web, half of the flange width less web thickness
                        // and half the web corrosion addition.
                        pointFlLow.PosY = -(dimHB.FlangeWidthLengthValue - dimHB.WebThicknessLengthValue - profile.CorrosionAdditionWebLengthValue/2.0)/2.0;
                        pointFlLow.PosZ = -res.GravityCentreZInMillimeter / 1000.0 + Math.Max(0,
                                              dimHB.LowerAddFlangeThicknessLengthValue - dirVerNet) * dirZsign + Math.Max(0,
                                              dimHB.LowerFlangeThicknessLengthValue - dirHorNet) * dirZsign +
                                          insideCornerRadius * dirZsign;
                        pointFlLow.OneOnAx = res.CrossSectionAreaInSquareMeter > 1.0e-16
                            ? 1.0 / res.CrossSectionAreaInSquareMeter
                            : 0.0;
                        pointFlLow.OneOnWx = res.WxInMeter3 > 1.0e-16 ? 1.0 / res.WxInMeter3 : 0.0;
                        pointFlLow.OneOnWy = res.IyyInMeter4 > 1.0e-16 ? pointFlLow.PosZ / res.IyyInMeter4 : 0.0;
                        pointFlLow.OneOnWz = res.IzzInMeter4 > 1.0e-16 ? pointFlLow.PosY / res.IzzInMeter4 : 0.0;

			            var webStaticMoment = flangeLowerPartArea * (-pointFlLow.PosZ * dirZsign + Math.Max(0, dimHB.LowerAddFlangeThicknessLengthValue - dirVerNet) / 2 + Math.Max(0, dimHB.FlangeThicknessLengthValue - dirHorNet) + insideCornerRadius) +
						                      flangeUpperPartArea * (-pointFlLow.PosZ * dirZsign + Math.Max(0, dimHB.LowerFlangeThicknessLengthValue - dirHorNet + insideCornerRadius) / 2.0);
                        if (res.IyyInMeter4 * profile.NetWebThicknessLengthValue > 0)
                        {
                            // The factor 2 spreads the shear over both webs of the box.
                            pointFlLow.OneOnAz = webStaticMoment / (res.IyyInMeter4 * 2 * profile.NetWebThicknessLengthValue);
                        }
                        AddStressPoint(pointFlLow);
                        // The right-hand twin starts from the left point through the copy
                        // constructor; PosY is negated and OneOnWz negated with it, in line with
                        // OneOnWz = PosY/Izz.
                        var pointFlLowSide = new VonMisesPoint(pointFlLow);
                        pointFlLowSide.PosY = -pointFlLowSide.PosY;
                        pointFlLowSide.OneOnWz *= -1.0;
                        AddStressPoint(pointFlLowSide);

                        if (profile.NetWebHeightLengthValue > 0)
                        {
                            var pointFlUpp = new VonMisesPoint();
                            pointFlUpp.PosY = pointFlLow.PosY;
                            pointFlUpp.PosZ = pointFlLow.PosZ + (profile.NetWebHeightLengthValue - 2 *
                                                                 insideCornerRadius)*
                                              dirZsign;
                            pointFlUpp.OneOnAx = pointFlLow.OneOnAx;
                            pointFlUpp.OneOnWx = pointFlLow.OneOnWx;
                            pointFlUpp.OneOnWy = res.IyyInMeter4 > 1.0e-16 ? pointFlUpp.PosZ / res.IyyInMeter4 : 0.0;
                            pointFlUpp.OneOnWz = pointFlLow.OneOnWz;
                            // Both webs count toward the web area.
                            var webPartArea = 2*profile.NetWebThicknessLengthValue*profile.NetWebHeightLengthValue;
                            var webToMid = pointFlLow.PosZ*dirZsign + profile.NetWebHeightLengthValue/2.0 -
                                           insideCornerRadius;
                            var neutralAxisStatMoment = webStaticMoment - webPartArea * (webToMid);
                            if (res.IyyInMeter4 * profile.NetWebThicknessLengthValue > 0)
                            {
                                pointFlUpp.OneOnAz = neutralAxisStatMoment /
                                                     (res.IyyInMeter4*2*profile.NetWebThicknessLengthValue);
                            }
                            AddStressPoint(pointFlUpp);
                            pointFlLowSide = new VonMisesPoint(pointFlUpp);
                            pointFlLowSide.PosY = -pointFlLowSide.PosY;
                            pointFlLowSide.OneOnWz *= -1.0;
                            AddStressPoint(pointFlLowSide);

                            // Flange shear points are added only for positive Izz, since OneOnAy
                            // divides by it without a threshold check.
                            if (res.IzzInMeter4 > 0)
                            {
                                // Half the clear width between the webs less the inside radius;
                                // plate points sit at plus and minus this value.
                                var widthShearPart = (dimHB.FlangeWidthLengthValue - 2*dimHB.WebThicknessLengthValue)/2.0 - insideCornerRadius;
                                var upThickness = dimHB.UpperFlangeThicknessLengthValue - dirHorNet;
                                // An additional flange counts toward a flange thickness only when
                                // it spans at least the full clear width 2*widthShearPart.
                                if (dimHB.UpperAddFlangeWidthLengthValue >= 2*widthShearPart)
                                {
                                    upThickness += dimHB.UpperAddFlangeThicknessLengthValue - dirVerNet;
                                }
                                var loThickness = dimHB.LowerFlangeThicknessLengthValue - dirHorNet;
                                if (dimHB.LowerAddFlangeWidthLengthValue >= 2*widthShearPart)
                                {
                                    loThickness += dimHB.LowerAddFlangeThicknessLengthValue - dirVerNet;
                                }

                                // Subtracts the moment of the flange strips out to widthShearPart
                                // plus the radius from the section's static moment.
                                var plateStaticMoment = res.StaticMomentAtNeutralAxisZinMeter3 -
                                         (widthShearPart + insideCornerRadius) * (upThickness + loThickness) *
                                         (widthShearPart + insideCornerRadius) / 2.0;
                                var pointPlateYsideUp = new VonMisesPoint();
                                pointPlateYsideUp.PosY = -widthShearPart;
                                // Placed above the upper web point by the radius and half the
                                // upper flange thickness.
                                pointPlateYsideUp.PosZ = pointFlUpp.PosZ + (upThickness / 2.0 + insideCornerRadius) * dirZsign;
                                pointPlateYsideUp.OneOnAx = pointFlLow.OneOnAx;
                                pointPlateYsideUp.OneOnWx = pointFlLow.OneOnWx;
                                pointPlateYsideUp.OneOnWy = res.IyyInMeter4 > 1.0e-16
                                    ? pointPlateYsideUp.PosZ / res.IyyInMeter4
                                    : 0.0;
                                pointPlateYsideUp.OneOnWz = res.IzzInMeter4 > 1.0e-16
                                    ? pointPlateYsideUp.PosY / res.IzzInMeter4
                                    : 0.0;
                                // Shear factor of the form Q/(I·t) with the combined upper and
                                // lower flange thicknesses.
                                pointPlateYsideUp.OneOnAy = plateStaticMoment / (res.IzzInMeter4*(loThickness + upThickness));
                                AddStressPoint(pointPlateYsideUp);

                                // Mirror on the positive y side, with the z-bending factor negated
                                // as for the web points.
                                var pointPlateYsideUpSide = new VonMisesPoint(pointPlateYsideUp);
                                pointPlateYsideUpSide.PosY = widthShearPart;
                                pointPlateYsideUpSide.OneOnWz *= -1.0;
                                AddStressPoint(pointPlateYsideUpSide);

                                // Lower plate point keeps PosY and the other factors of the upper
                                // one; only PosZ and OneOnWy are recomputed.
                                var pointPlateYsideLo = new VonMisesPoint(pointPlateYsideUp);
                                // Placed below the lower web point by the radius and half the
                                // lower flange thickness.
                                pointPlateYsideLo.PosZ = pointFlLow.PosZ -(loThickness / 2.0 + insideCornerRadius) * dirZsign;
                                pointPlateYsideLo.OneOnWy = res.IyyInMeter4 > 1.0e-16
                                    ? pointPlateYsideLo.PosZ / res.IyyInMeter4
                                    : 0.0;
                                AddStressPoint(pointPlateYsideLo);

                                var pointPlateYsideLoSide = new VonMisesPoint(pointPlateYsideLo);
                                pointPlateYsideLoSide.PosY = widthShearPart;
                                pointPlateYsideLoSide.OneOnWz *= -1.0;
                                AddStressPoint(pointPlateYsideLoSide);
                            }
                        }
                    }
                    break;
                // Corrugated categories add no profile-specific points; only the geometry-derived
                // points apply to them.
                case ProfileCategory.CorrugatedBentCategory:
                case ProfileCategory.CorrugatedWeldedCategory:
                    break;
            }
        }

        /// <summary>
        /// Disposing
        /// </summary>
        public void Dispose()
        {
        }
    }
}
