/*
 * Shared calculation paths for stiffener profiles. CalcPropertiesForProfile sends a profile to a
 * calculator chosen by its category, then mirrors the geometry and the sign-dependent results when
 * a horizontal flip is requested. RemoveDoublePoints compacts coordinate arrays in place, and
 * ConvertFromArraysToPlottingPoints builds on it to produce points shifted by the centre of
 * gravity. AddStandardPlateToProfile picks a plate size from height bands, AddPlateToProfile wraps
 * CommonCalculations.AddPlateToProfile with millimetre-to-metre conversions, and
 * GetLeftAndRightFlangeWidth splits a flange into outstands by profile type. Two further routines
 * rotate inertias and add a plate below a stiffener.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    /// <summary>
    /// This is the main calculation that holds common calculational
    /// paths for the profiles.
    /// </summary>
    public static class MainCalculations
    {
        /// <summary>
        /// Encapsulates a small code block that will try to assign a plate to a profile.
        /// </summary>
        /// <param name="stiffProf"></param>
        public static void AddStandardPlateToProfile(StiffenerProfile stiffProf)
        {
            // Width and thickness come from the height bands in GetProfileStandardPlate. Total and
            // effective width are both set to the same value, so any effective-width reduction has
            // to be applied afterwards.
            double width;
            double thick;
            GetProfileStandardPlate(stiffProf.Dimension, out width, out thick);
            stiffProf.PlateTotalWidthInMillimeter = width;
            stiffProf.PlateEffectiveWidthInMilliMeter = width;
            stiffProf.PlateBruttoThicknessInMilliMeter = thick;
        }

        /// <summary>
        /// Tolerance below which a length counts as zero. RemoveDoublePoints compares coordinate
        /// differences against it through its double conversion.
        /// </summary>
        internal static readonly PfLengthValue IsZeroLengthTolerance = new PfLengthValue(0.000001);
        internal static readonly PfAreaValue IsZeroAreaTolerance = new PfAreaValue(0.0000000001);

        /// <summary>
        /// This method will remove all the identical points from the doubles array
        /// <paramref name="xvalues"/> and <paramref name="yvalues"/>.
        /// </summary>
        /// <param name="xvalues">Coordinates to check.</param>
        /// <param name="yvalues">Coordinates to check.</param>
        /// <returns></returns>
        public static long RemoveDoublePoints(ref double[] xvalues, ref double[] yvalues)
        {
            // A null radii array makes the three-array overload skip every radius update.
            double[] radivalues = null;
            return RemoveDoublePoints(ref xvalues, ref yvalues, ref radivalues);
        }

        /// <summary>
        /// This method will remove all the identical points from the doubles arrays
        /// <paramref name="xvalues"/> and <paramref name="yvalues"/> and radii array
        /// <paramref name="radivalues"/>.
        /// </summary>
        /// <param name="xvalues">Coordinates to check.</param>
        /// <param name="yvalues">Coordinates to check.</param>
        /// <param name="radivalues">Radii arry.</param>
        /// <returns></returns>
        public static long RemoveDoublePoints(ref double[] xvalues, ref double[] yvalues, ref double[] radivalues)
        {
            // j is the index of the last kept point and k the next candidate, while i is the last
            // index. Each candidate is compared to the last kept point, not to its predecessor, so
            // a run of near-equal points collapses to its first member. Equal points that are not
            // adjacent, such as a closing point repeating the first, are kept. Only the array
            // contents change; the array references are not replaced.
            long i = xvalues.GetUpperBound(0);
            long j = 0;
            long k = 1;
            while (k <= i)
            {
                double dx = xvalues[j] - xvalues[k];
                double dy = yvalues[j] - yvalues[k];
                // A point counts as a duplicate only when both x and y differ by less than the
                // tolerance. A point that differs in just one coordinate is kept.
                if (System.Math.Abs((double) dx) < (double)IsZeroLengthTolerance &&
                    System.Math.Abs((double) dy) < (double)IsZeroLengthTolerance)
                {
                    k = k + 1;
                }
                else
                {
                    // Copying is needed only once a gap has opened. Until then, kept points
                    // already sit in their final slots.
                    if ((j + 1) != k)
                    {
                        xvalues[j + 1] = xvalues[k];
                        yvalues[j + 1] = yvalues[k];
                        if (radivalues != null)
                        {
                            // The kept point j takes the radius stored just before k, which
                            // belongs to the last skipped duplicate, and the moved point brings
                            // its own. Example: x={0,0,1}, y={0,0,0}. k=1 is skipped, then k=2
                            // moves to slot 1 with r[0]=r[1] and r[1]=r[2], and the method returns
                            // 1.
                            radivalues[j] = radivalues[k - 1];
                            radivalues[j + 1] = radivalues[k];
                        }
                    }
                    k = k + 1;
                    j = j + 1;
                }
            }

            // Returns the last kept index, which is the kept count minus one. Entries after it
            // keep stale values because the arrays are compacted, not resized.
            return j;
        }

        /// <summary>
        /// Converts from arrays to plotting points using the center of
        /// gravity coordinate values.
        /// </summary>
        /// <param name="xVals"></param>
        /// <param name="yVals"></param>
        /// <param name="rVals"></param>
        /// <param name="cogX"></param>
        /// <param name="cogY"></param>
        /// <returns></returns>
        internal static PlottingPoint[] ConvertFromArraysToPlottingPoints(ref double[] xVals, ref double[] yVals,
            ref double[] rVals, ref PfLengthValue cogX, ref PfLengthValue cogY)
        {
            // numValues is the last kept index, so numValues + 1 points are built below.
            long numValues = RemoveDoublePoints(ref xVals, ref yVals, ref rVals);
            if (rVals != null)
            {
                // The slot after the last kept point is zeroed when the array has one; if no point
                // was removed there is no such slot and nothing is written.
                if (numValues + 1 < rVals.Length)
                {
                    rVals[numValues + 1] = 0.0;
                }
            }

            PlottingPoint[] plotPoints = new PlottingPoint[numValues + 1];
            for (int i = 0; i <= numValues; i++)
            {
                // Radii are negated as they are copied. A null radii array gives every point a
                // zero radius.
                double r = 0.0;
                if (rVals != null)
                {
                    r = -rVals[i];
                }
                // Each point is shifted so that the centre of gravity becomes the origin. cogX and
                // cogY are only read.
                PlottingPoint actualValue = new PlottingPoint(xVals[i] - (double) cogX, yVals[i] - (double) cogY, r);
                plotPoints[i] = actualValue;
            }

            return plotPoints;
        }

        /// <summary>
        /// This method takes the profile to calculate and the
        /// calculation options to use.  It returns a
        /// <see cref="PropertiesForInternalUse"/> object.
        /// </summary>
        /// <param name="stiffProf"></param>
        /// <param name="calcOpt"></param>
        /// <returns></returns>
        internal static PropertiesForInternalUse CalcPropertiesForProfile(StiffenerProfile stiffProf, CalculationOptions calcOpt)
        {
            PropertiesForInternalUse prop;
            // Each category goes to its own calculator. AllProfilesCategory uses the
            // circumference-based calculation when a geometry is present and otherwise falls back
            // to the L-profile calculation. An unlisted category throws
            // ArgumentOutOfRangeException.
            switch (stiffProf.Category)
            {
                case ProfileCategory.AllProfilesCategory:
                    {
                        if (stiffProf.Geometry != null)
                        {
                            prop = CircumferenceCalc.BasicResults(stiffProf);
                            prop.GetCoordinatesFromGeometry();
                        }
                        else
                        {
                            prop = PropertiesForLprofile.CalculateLProfile(stiffProf, calcOpt);
                        }

                        break;
                    }
                case ProfileCategory.FlatBarsCategory:
                    {
                        prop = PropertiesForFlatBar.CalculateFlatBar(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.BulbsCategory:
                    {
                        prop = PropertiesForBulb.CalculateBulbProfile(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.LprofilesCategory:
                    {
                        prop = PropertiesForLprofile.CalculateLProfile(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.TprofilesCategory:
                    {
                        prop = PropertiesForTprofile.CalculateTProfile(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.HollowBoxCategory:
                    {
                        prop = PropertiesForHollowBox.CalculateHollowBoxProfile(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.CorrugatedBentCategory:
                    {
                        prop = PropertiesForCorrugBent.CalculateCorrugatedBentProfile(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.CorrugatedWeldedCategory:
                    {
                        prop = PropertiesForCorrugWeld.CalculateCorrugatedWeldedProfile(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.CprofilesCategory:
                    {
                        prop = PropertiesForCprofile.CalculateCProfile(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.IprofilesCategory:
                    {
                        prop = PropertiesForIprofile.CalculateIProfile(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.CircularTubeCategory:
                    {
                        prop = PropertiesForCircularTube.CalculateCircularTube(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.UProfileCategory:
                    {
                        prop = PropertiesForUprofile.CalculateUProfile(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.SpecifiedPropCategory:
                    {
                        prop = SpecifiedPropertiesProfile.CalculateProfile(stiffProf, calcOpt);
                        break;
                    }
                case ProfileCategory.GeneralProfileCategory:
                {
                    prop = PropertiesForGeneralProfile.CalculateGeneralProfile(stiffProf, calcOpt);
                        break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The flip runs after whichever calculator was chosen, so every category is mirrored
            // the same way when FlipGeometryAboutHorizontalAxis is set. It changes
            // stiffProf.Geometry in place.
            FlipAboutHorizontalAxis(stiffProf, prop);
            return prop;
        }

        /// <summary>
        /// Rotates Iy, Iz and Iyz to axes at angle alpha by passing through the principal axes. phi
        /// is the principal angle, Ip1 and Ip2 are the principal moments, and Iay, Iaz and Iayz are
        /// the moments and the product about the alpha axes.
        /// </summary>
        internal static void ObsoleteSectScantInertiaIaxis(PfInertiaValue inertiaIy, PfInertiaValue inertiaIz,
            PfInertiaValue inertiaIyz, PfAngleValue alpha, out PfAngleValue phi, out PfInertiaValue inertiaIp1,
            out PfInertiaValue inertiaIp2, out PfInertiaValue inertiaIay, out PfInertiaValue inertiaIaz,
            out PfInertiaValue inertiaIayz)
        {
            // Here we calculates the angle phi according to the formula:
            // tan(2*phi) = -2*Iyz/(Iy -Iz).
            if (Math.Abs((double) inertiaIy - (double) inertiaIz) < 1e-16)
            {
                // phi is set to pi/4 whatever the sign of Iyz, which avoids dividing by a
                // near-zero difference.
                phi = (PfAngleValue) 0.7853981633974483;
            }
            else
            {
                // Math.Atan returns values in (-pi/2, pi/2), so on this branch phi lies in (-pi/4,
                // pi/4).
                phi = (PfAngleValue) (Math.Atan((-2.0)*(double) inertiaIyz/((double) inertiaIy - (double) inertiaIz))/2.0);
            }

            // thetap = alpha - phi is the angle from the first principal axis to the axis system
            // at angle alpha.
            PfAngleValue thetap = (PfAngleValue) ((-1.0)*((double) phi - (double) alpha));
            double cosphi = Math.Cos((double) phi);
            double sinphi = Math.Sin((double) phi);
            double costhetap = Math.Cos((double) thetap);
            double sinthetap = Math.Sin((double) thetap);
            // With Iyz = 0, phi is 0, which gives a11 = cos²(alpha), a22 = sin²(alpha) and ti4 =
            // 0. Iay then reduces to Iy·cos²(alpha) + Iz·sin²(alpha).
            double a11 = (cosphi*cosphi*costhetap*costhetap) + (sinphi*sinphi*sinthetap*sinthetap);
            double a22 = (sinphi*sinphi*costhetap*costhetap) + (cosphi*cosphi*sinthetap*sinthetap);
            PfInertiaValue ti4 = (PfInertiaValue) (2*(double) inertiaIyz*sinphi*cosphi*((costhetap*costhetap) - (sinthetap*sinthetap)));

            // Standard rotation of Iy, Iz and Iyz by phi. Because phi satisfies tan(2·phi) =
            // -2·Iyz/(Iy - Iz), the rotated product vanishes, so these are the principal moments.
            inertiaIp1 = (PfInertiaValue) (((double) inertiaIy*cosphi*cosphi) + ((double) inertiaIz*sinphi*sinphi) -
                         (2.0*(double) inertiaIyz*sinphi*cosphi));
            inertiaIp2 = (PfInertiaValue) (((double) inertiaIy*sinphi*sinphi) + ((double) inertiaIz*cosphi*cosphi) +
                         (2.0*(double) inertiaIyz*sinphi*cosphi));
            inertiaIay = (PfInertiaValue) (((double) inertiaIy*a11) + ((double) inertiaIz*a22) - ((double) ti4));
            inertiaIaz = (PfInertiaValue) (((double) inertiaIy*a22) + ((double) inertiaIz*a11) + ((double) ti4));
            // The product about the alpha axes follows from the principal moments and is zero when
            // thetap is 0.
            inertiaIayz = (PfInertiaValue) (((double) inertiaIp1 - (double) inertiaIp2)*sinthetap*costhetap);
        }

        /// <summary>
        /// Adds a plate of width bpl and thickness tpl, with its top face on z = 0, to a stiffener
        /// of area stiffA and centroid (cogY, cogZ). Returns the combined area, centroid and
        /// inertia about the horizontal axis through the new centroid.
        /// </summary>
        internal static void ObsoleteSectScantAddPlateToStiff(PfAreaValue stiffA, PfLengthValue cogY,
            PfLengthValue cogZ, PfInertiaValue inertiaI, PfLengthValue bpl, PfLengthValue tpl, out PfAreaValue totalAp,
            out PfLengthValue newYp, out PfLengthValue newZp, out PfInertiaValue newIp)
        {
            // The plate centroid is taken at y = 0 and z = -tpl/2, below the reference line.
            PfAreaValue plateA = (PfAreaValue) ((double) bpl*(double) tpl);
            totalAp = (PfAreaValue) ((double) stiffA + (double) plateA);
            // A total area at or below 1e-12 returns zeros instead of dividing.
            if ((double) totalAp > 1e-12)
            {
                // Example: stiffA 0.002, cogZ 0.1, plate 0.5 by 0.01 gives plateA 0.005 and total
                // 0.007. newZp is then (0.0002 - 0.000025)/0.007 = 0.025.
                newYp = (PfLengthValue) ((((double) stiffA*(double) cogY) - (((double) plateA*0.0)))/(double) totalAp);
                newZp = (PfLengthValue) ((((double) stiffA*(double) cogZ) - (((double) plateA*(double) tpl/2.0)))/(double) totalAp);
                // Parallel-axis sum: the stiffener inertia, plus each part's area times its
                // squared distance from the new centroid, plus the plate's own b·t³/12, written as
                // plateA·tpl²/12.
                newIp = (PfInertiaValue) ((double) inertiaI + (double) new PfInertiaValue(((double) stiffA*((double) cogZ - (double) newZp)*((double) cogZ - (double) newZp)) +
                                        ((double) plateA*((double) newZp + (double) tpl/2.0)*((double) newZp + (double) tpl/2.0)) + ((double) plateA*(double) tpl*(double) tpl/12.0)));
            }
            else
            {
                newYp = new PfLengthValue(0.0);
                newZp = new PfLengthValue(0.0);
                newIp = new PfInertiaValue(0.0);
            }
        }

        /// <summary>
        /// Gets the width and thickness for a standard plate
        /// depending on the profile height provided.
        /// </summary>
        /// <param name="profDim"></param>
        /// <param name="standardPlateWidthInMillimeter"></param>
        /// <param name="standardPlateThicknessInMillimeter"></param>
        private static void GetProfileStandardPlate(IDimensionInterface profDim, out double standardPlateWidthInMillimeter,
            out double standardPlateThicknessInMillimeter)
        {
            double width;
            double thick;
            // A null dimension uses height 200. That lands in the 700 × 15 band because 200
            // exceeds 199.99.
            double height = profDim != null ? profDim.ProfileHeightInMillimeter : 200;
            // Bands end at .99, so 199.995 already falls in the next band. Examples: height 250
            // gives 700 × 15, and 900 gives 1000 × 27.
            if (height <= 199.99)
            {
                width = 600;
                thick = 10;
            }
            else if (height <= 399.99)
            {
                width = 700;
                thick = 15;
            }
            else if (height <= 599.99)
            {
                width = 800;
                thick = 19;
            }
            else if (height <= 799.99)
            {
                width = 900;
                thick = 23;
            }
            else
            {
                width = 1000;
                thick = 27;
            }

            standardPlateWidthInMillimeter = width;
            standardPlateThicknessInMillimeter = thick;
        }

        /// <summary>
        /// Given a single plate with a particular geometry (dimensions in meters at postion y and z
        /// from the reference point) this will add the properties to the existing properties in
        /// the profile, or subtract.
        /// </summary>
        /// <param name="plateBinMilliMeter"></param>
        /// <param name="plateTinMillimeter"></param>
        /// <param name="yDistInMillimeter"></param>
        /// <param name="zDistInMillimeeter"></param>
        /// <param name="areaInSquareMeter"></param>
        /// <param name="neutralAxisYnaInMillimeter"></param>
        /// <param name="neutralAxisZnaInMillimeter"></param>
        /// <param name="inertiaIxxInMeter4"></param>
        /// <param name="inertiaIyyInMeter4"></param>
        /// <param name="inertiaIzzInMeter4"></param>
        /// <param name="inertiaIyzInMeter4"></param>
        /// <param name="subtractInstead"></param>
        public static void AddPlateToProfile(double plateBinMilliMeter, double plateTinMillimeter, double yDistInMillimeter,
            double zDistInMillimeeter, ref double areaInSquareMeter, ref double neutralAxisYnaInMillimeter,
            ref double neutralAxisZnaInMillimeter, ref double inertiaIxxInMeter4, ref double inertiaIyyInMeter4,
            ref double inertiaIzzInMeter4, ref double inertiaIyzInMeter4, bool subtractInstead=false)
        {
            // Plate size, position and neutral axes are divided by 1000 before being wrapped in
            // length values. Area and inertias are passed in unchanged.
            PfLengthValue plateB = new PfLengthValue(plateBinMilliMeter/1000);
            PfLengthValue plateT = new PfLengthValue(plateTinMillimeter/1000);
            PfLengthValue yDist = new PfLengthValue(yDistInMillimeter/1000);
            PfLengthValue zDist = new PfLengthValue(zDistInMillimeeter / 1000);

            //InOut parameters
            PfAreaValue subject = new PfAreaValue(areaInSquareMeter);
            PfLengthValue naY = new PfLengthValue(neutralAxisYnaInMillimeter / 1000);
            PfLengthValue naZ = new PfLengthValue(neutralAxisZnaInMillimeter / 1000); 
            PfInertiaValue inX = new PfInertiaValue(inertiaIxxInMeter4);
            PfInertiaValue inY = new PfInertiaValue(inertiaIyyInMeter4);
            PfInertiaValue inZ = new PfInertiaValue(inertiaIzzInMeter4);
            PfInertiaValue inYz = new PfInertiaValue(inertiaIyzInMeter4);

            // false is passed as the prebuilt flag of CommonCalculations.AddPlateToProfile, and
            // subtractInstead is forwarded as given.
            bool isPrebuiltPrebuilt = false;

            CommonCalculations.AddPlateToProfile(plateB, plateT, yDist, zDist, ref subject, ref naY, ref naZ,
                ref inX, ref inY, ref inZ, ref inYz, isPrebuiltPrebuilt, subtractInstead);

            // Results are read back in the caller's units: neutral axes in millimetres, area in
            // square metres and inertias in metres to the fourth.
            areaInSquareMeter = subject.ValueInSquareMeter;
            neutralAxisYnaInMillimeter = naY.ValueInMillimeter;
            neutralAxisZnaInMillimeter = naZ.ValueInMillimeter;
            inertiaIxxInMeter4 = inX.ValueInQuadroMeter;
            inertiaIyyInMeter4 = inY.ValueInQuadroMeter;
            inertiaIzzInMeter4 = inZ.ValueInQuadroMeter;
            inertiaIyzInMeter4 = inYz.ValueInQuadroMeter;
        }

        /// <summary>
        /// Flips the profile about the horizontal axis.
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="prop"></param>
        private static void FlipAboutHorizontalAxis(StiffenerProfile profile, PropertiesForInternalUse prop)
        {
            // Returns without changes for a null profile or when no flip is requested.
            if (profile == null)
            {
                return;
            }

            if (!profile.FlipGeometryAboutHorizontalAxis)
            {
                return;
            }

            // Both outlines are mirrored point by point. Each next-segment radius is negated
            // together with PosY, because mirroring reverses the direction of an arc.
            GeometryForPlot geom = profile.Geometry;
            for (int i = 0; i < geom.NumberOfOuterPoints; i++)
            {
                geom.OuterCircumferencialPoints[i].PosY = geom.OuterCircumferencialPoints[i].PosY*-1;
                geom.OuterCircumferencialPoints[i].RadiusOfNextSegment = 
                    geom.OuterCircumferencialPoints[i].RadiusOfNextSegment*-1;
            }

            for (int i = 0; i < geom.NumberOfInnerPoints; i++)
            {
                geom.InnerCircumferencialPoints[i].PosY = geom.InnerCircumferencialPoints[i].PosY*-1;
                geom.InnerCircumferencialPoints[i].RadiusOfNextSegment =
                    geom.InnerCircumferencialPoints[i].RadiusOfNextSegment * -1;
            }

            // Mirroring one axis reverses the sign of the product of inertia and of the vertical
            // centroid. The shear centre z is flipped only when it is present.
            prop.Iyz = (PfInertiaValue) ((double) prop.Iyz * -1);
            prop.GravityCentreZ = (PfLengthValue) ((double) prop.GravityCentreZ * -1);
            if (prop.ShearCentreZ != null)
            {
                prop.ShearCentreZ = (PfLengthValue) ((double) prop.ShearCentreZ * -1);
            }
            
            // Coordinates are re-derived after the outlines are mirrored, so they match the
            // flipped shape.
            prop.GetCoordinatesFromGeometry();
        }

        /// <summary>
        /// Get the flange width for each side, this will depend on
        /// the profile type.
        /// </summary>
        /// <param name="stiffProf"></param>
        /// <param name="leftFlangeWidthInMeter"></param>
        /// <param name="rightFlangeWidthInMeter"></param>
        public static void GetLeftAndRightFlangeWidth(StiffenerProfile stiffProf, out double leftFlangeWidthInMeter, out double rightFlangeWidthInMeter)
        {
            // Default split, evenly on both sides of the web: half the flange width minus half the
            // web thickness minus half the web corrosion addition. Dividing millimetres by 2000
            // gives half in metres. Example: flange 100, web 10, corrosion 2 gives 0.05 - 0.005 -
            // 0.001 = 0.044 m each side.
            leftFlangeWidthInMeter = (stiffProf.Dimension.FlangeWidthInMillimeter / 2000) -
                                            (stiffProf.Dimension.WebThicknessInMillimeter / 2000) -
                                            (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
            rightFlangeWidthInMeter = (stiffProf.Dimension.FlangeWidthInMillimeter / 2000) -
                                            (stiffProf.Dimension.WebThicknessInMillimeter / 2000) -
                                            (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
            // AngleFlangeOnTop is tested before the L category, so it wins for a profile matching
            // both. One side gets a fixed 12 mm less half the corrosion, the other gets the rest
            // of the flange, and a vertical flip swaps the sides.
            if (stiffProf.ProfileType == ProfileType.AngleFlangeOnTop)
            {
                if (stiffProf.FlipGeometryAboutVerticalAxis)
                {
                    leftFlangeWidthInMeter = (stiffProf.Dimension.FlangeWidthInMillimeter / 1000) - 0.012 -
                                             (stiffProf.Dimension.WebThicknessInMillimeter / 2000) -
                                             (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
                    rightFlangeWidthInMeter = 0.012 - (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
                }
                else
                {
                    leftFlangeWidthInMeter = 0.012 - (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
                    rightFlangeWidthInMeter = (stiffProf.Dimension.FlangeWidthInMillimeter / 1000) - 0.012 -
                                              (stiffProf.Dimension.WebThicknessInMillimeter / 2000) -
                                              (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
                }
            }
            else if (stiffProf.Category == ProfileCategory.LprofilesCategory)
            {
                // L profiles put the whole outstand on one side and zero on the other. With the
                // numbers above, unflipped gives left 0 and right 0.1 - 0.005 - 0.001 = 0.094 m; a
                // vertical flip swaps them.
                if (stiffProf.FlipGeometryAboutVerticalAxis)
                {
                    leftFlangeWidthInMeter = (stiffProf.Dimension.FlangeWidthInMillimeter / 1000) -
                                             (stiffProf.Dimension.WebThicknessInMillimeter / 2000) -
                                             (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
                    rightFlangeWidthInMeter = 0.0;
                }
                else
                {
                    leftFlangeWidthInMeter = 0.0;
                    rightFlangeWidthInMeter = (stiffProf.Dimension.FlangeWidthInMillimeter / 1000) -
                                              (stiffProf.Dimension.WebThicknessInMillimeter / 2000) -
                                              (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
                }
            }
            else if (stiffProf.ProfileType == ProfileType.FundiaAtb ||
                     stiffProf.ProfileType == ProfileType.FundiaAtb125X40 ||
                     stiffProf.ProfileType == ProfileType.FundiaAtb125X45)
            {
                // These three types shift the even split by 22.5 mm toward one side. With the
                // numbers above, unflipped gives 0.0215 m left and 0.0665 m right, and a flip
                // swaps them. Every other type keeps the default split.
                if (stiffProf.FlipGeometryAboutVerticalAxis)
                {
                    leftFlangeWidthInMeter = (stiffProf.Dimension.FlangeWidthInMillimeter / 2000) + 0.0225 -
                                             (stiffProf.Dimension.WebThicknessInMillimeter / 2000) -
                                             (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
                    rightFlangeWidthInMeter = (stiffProf.Dimension.FlangeWidthInMillimeter / 2000) - 0.0225 -
                                             (stiffProf.Dimension.WebThicknessInMillimeter / 2000) -
                                             (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
                }
                else
                {
                    leftFlangeWidthInMeter = (stiffProf.Dimension.FlangeWidthInMillimeter / 2000) - 0.0225 -
                                             (stiffProf.Dimension.WebThicknessInMillimeter / 2000) -
                                             (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
                    rightFlangeWidthInMeter = (stiffProf.Dimension.FlangeWidthInMillimeter / 2000) + 0.0225 -
                                              (stiffProf.Dimension.WebThicknessInMillimeter / 2000) -
                                              (stiffProf.CorrosionAdditionWebInMilliMeter / 2000);
                }
            }
        }
    }
}
