/*
 * Computes the section properties and plot geometry of a T-shaped stiffener, and updates the given
 * profile as it goes. The profile's dimension is first brought into T-profile form, and a non-T
 * dimension is replaced on the profile itself. The calculation option then selects how the
 * properties are computed. Each path also stores plot geometry on the profile. The result finally
 * passes through the shared effective-width check before it is returned.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    internal static partial class PropertiesForTprofile
    {
        #region Logic

        /// <summary>
        /// Returns null when reading or converting the dimension throws for any reason, but throws
        /// for an unknown calculation option.
        /// </summary>
        internal static PropertiesForInternalUse CalculateTProfile(StiffenerProfile stiffProf, CalculationOptions calcOpt)
        {
            DimensionsForTprofile dimProf;
            // if the given profile dimension is the right type, use it
            try
            {
                if (stiffProf.Dimension is DimensionsForTprofile)
                {
                    dimProf = (DimensionsForTprofile)stiffProf.Dimension;
                }
                else // Create a new TProfile-Dimension
                {
                    // Only height, flange width, web thickness and flange thickness carry over,
                    // and the six remaining constructor values are set to zero.
                    dimProf = new DimensionsForTprofile(
                        stiffProf.Dimension.ProfileHeightInMillimeter, stiffProf.Dimension.FlangeWidthInMillimeter,
                        stiffProf.Dimension.WebThicknessInMillimeter, stiffProf.Dimension.FlangeThicknessInMillimeter,
                        0, 0, 0, 0, 0, 0);

                    // Writing the converted dimension back means the plotting and calculation
                    // steps below, which read the profile, see the same T form.
                    stiffProf.Dimension = dimProf;
                }
            }
            catch (Exception)
            {
                return null;
            }


            // select basis method
            PropertiesForInternalUse props;
            switch (calcOpt)
            {
                case CalculationOptions.UseOldSectScantCode:
                    // Double-bulb and added-plate profile types use the bulb routine, and every
                    // other type uses the plain T routine.
                    switch (stiffProf.ProfileType)
                    {
                        case ProfileType.Dp2SidedBulb:
                        case ProfileType.RussianDoubleBulb:
                        case ProfileType.BulbWithAdditionalPlate:
                        case ProfileType.FbWithAdditionalPlate:
                        case ProfileType.AngleWithAdditionalPlate:
                        case ProfileType.TprofileWithAdditionalPlate:
                            props = TbulbProp(dimProf, stiffProf);
                            break;

                        default:
                            props = TprofileProp(dimProf, stiffProf);
                            break;
                    }

                    stiffProf.Geometry = GetTprofilePlotPoints(stiffProf, dimProf, props);
                    break;
                case CalculationOptions.UseNewVbCode:
                    props = GetTprofileResults(stiffProf, dimProf);
                    stiffProf.Geometry = GetTprofilePlotPoints(stiffProf, dimProf, props);
                    break;
                case CalculationOptions.UseCircureferentialCode:
                    // need to create geometery first
                    stiffProf.Geometry = GetTprofilePlotPoints(stiffProf, dimProf, null);
                    // then call basic results which plot will be redone again below
                    props = CircumferenceCalc.BasicResults(stiffProf);
                    // calc the plotting coordinates based on the actual props calculated from the basic results call above
                    stiffProf.Geometry = GetTprofilePlotPoints(stiffProf, dimProf, props);
                    // take the coordinates from the recalculated geometry
                    props.GetCoordinatesFromGeometry();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("calcOpt");
            }
            // Props is passed by reference, so this check can replace the object that is returned,
            // not only change its fields.
            CommonCalculations.CheckEffectiveWidths(stiffProf, ref props);
            return props;
        }
        #endregion
    }
}
