using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    /// <summary>
    /// General profile calculations
    /// </summary>
    internal static class PropertiesForGeneralProfile
    {
        #region Method to calculate cross section as a general profile

        /// <summary>
        /// A method to calculate the properties of a profile
        /// </summary>
        /// <param name="stiffProf">Profile to calculate properties for</param>
        /// <param name="calcOpt">Which calculation method to user</param>
        /// <returns>Result of profile calculation</returns>
        internal static PropertiesForInternalUse CalculateGeneralProfile(StiffenerProfile stiffProf,
                                                                         CalculationOptions calcOpt)
        {
            // Only a general-profile dimension set is accepted. Anything else, or an exception
            // while checking, returns an empty result object instead of null.
            DimensionsForGeneralProfile geoDim;
            //Check that this is a vaild calculation object
            try
            {
                if (stiffProf.Dimension is DimensionsForGeneralProfile)
                    geoDim = (DimensionsForGeneralProfile) stiffProf.Dimension;
                else
                    return new PropertiesForInternalUse(stiffProf);
            }
            catch (Exception)
            {
                return new PropertiesForInternalUse(stiffProf);
            }


            PropertiesForInternalUse calcProp;
            //Based on the type of method get the results.
            switch (calcOpt)
            {
                case CalculationOptions.OnlyUsedOnNewVbMethodForAngleAndLFlipFlat:
                case CalculationOptions.UseNewVbCode:
                case CalculationOptions.UseOldSectScantCode:
                    // The outlines are deep-copied so that shifting them to the gravity centre
                    // below never changes the input points kept in geoDim.
                    GeometryForPlot geo = new GeometryForPlot();
                    geo.OuterCircumferencialPoints =
                        DuplicateListValuesToArray(geoDim.OuterCircumferentialPoints);
                    geo.InnerCircumferencialPoints =
                        DuplicateListValuesToArray(geoDim.InnerCircumferentialPoints);
                    stiffProf.Geometry = geo;

                    // A null result here means the outline could not be evaluated, and null is
                    // passed on to the caller.
                    calcProp = CircumferenceCalc.BasicResults(stiffProf);
                    // make sure the automated calculations returned valid results 
                    if (calcProp == null)
                    {
                        return null;
                    }
                    // Warping, section modulus and Ixx cannot be derived from the outline, so the
                    // user-entered values overwrite whatever was computed.
                    calcProp.Cw.ValueInCentimeters6 = geoDim.CwInputInCm6;
                    calcProp.Wx.ValueInCubicCentimeter = geoDim.WxInputInCm3;
                    calcProp.Ixx.ValueInQuadroCentimeters = geoDim.IxInputInCm4;

                    // we need to shift the location of the calculated points to center around the gravity point
                    // calculate the gravity points for each axis
                    // calculate the Cartesian coordinates again, based now on the gravity point
                    calcProp.GetCoordinatesFromGeometry();
                    double gy = calcProp.GravityCentreY.ValueInMeter;
                    double gz = calcProp.GravityCentreZ.ValueInMeter;
                    int numpoints = geo.OuterCircumferencialPoints.Length;
                    for (int i=0; i < numpoints; i++)
                    {
                        // PosX carries the Y axis and PosY the Z axis, so each is offset by the
                        // matching gravity coordinate.
                        geo.OuterCircumferencialPoints[i].PosX -= gy;
                        geo.OuterCircumferencialPoints[i].PosY -= gz;
                    }
                    numpoints = geo.InnerCircumferencialPoints.Length;
                    for (int i = 0; i < numpoints; i++)
                    {
                        geo.InnerCircumferencialPoints[i].PosX -= gy;
                        geo.InnerCircumferencialPoints[i].PosY -= gz;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("calcOpt");
            }
            //Return the results if available
            return calcProp;
        }

        /// <summary>
        /// Copies the points in a List of PlottingPoint into an array
        /// </summary>
        /// <param name="pointList">List to convert</param>
        /// <returns>A new array of the same points</returns>
        private static PlottingPoint[] DuplicateListValuesToArray(List<PlottingPoint> pointList)
        {
            // A null list throws here. An empty list gives an empty array, and the shift loops
            // then do nothing.
            PlottingPoint[] newArray = new PlottingPoint[pointList.Count];
            int i = 0;
            foreach (PlottingPoint p in pointList)
            {
                // A new point is made for each entry, so later edits to the array never touch the
                // source list.
                newArray[i++] = new PlottingPoint(p.PosX, p.PosY, p.RadiusOfNextSegment);
            }

            return newArray;
        }
        #endregion
    }
}
