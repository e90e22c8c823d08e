/*
 * Holds T-profile section dimensions on top of the L-profile base and adds a left and a right
 * straight nose height. Each nose height is stored in a PfLengthValue, read in metres through a
 * Length property or in millimetres through a double property. Two constructors fill the same
 * backing values: one takes Length and Angle quantities, the other takes millimetres and degrees.
 * Copying between T-profiles, cloning, linear interpolation towards another T-profile, the flange
 * outstand and the display string all work on those backing values. A partner that is not a
 * T-profile gets reduced handling: copying takes only four main dimensions, and interpolation
 * returns a plain copy.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;
using log4net;


namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Adds the two nose heights to the L-profile dimensions; the remaining dimensions and their
    /// backing values come from the base class.
    /// </summary>
    public class DimensionsForTprofile : DimensionsForLprofile
    {
        /// <summary>
        /// Backing values for the nose heights, zero until set; the Length properties read and
        /// write them in metres, the InMillimeter properties in millimetres, and each of those
        /// setters also raises DimensionIsUpdated.
        /// </summary>
        internal readonly PfLengthValue LeftStraightNoseHeightLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue RightStraightNoseHeightLengthValue = new PfLengthValue(0.0);

        public DimensionsForTprofile()
        {
            RussianCode = "";
        }

        /// <summary>
        /// Sets each dimension through its Length property. The two head arguments are used twice:
        /// dimHhOrT1 becomes both the head height above slab and the left nose height, and
        /// dimThOrT2 becomes both the head web thickness and the right nose height, so each pair
        /// starts equal. Weld overlap starts at zero.
        /// </summary>
        public DimensionsForTprofile(Length hw, Length bf, Length tw, Length tf, Length radi1, Length radi2, Length radi3, Length dimHhOrT1, Length dimThOrT2, Angle bulbAngle, SectionModulus standardPlateZ)
        {
            ProfileHeight = hw;

            WebThickness = tw;
            FlangeWidth = bf;
            FlangeThickness = tf;

            WebToFlangeRadius = radi1;
            FlangeRadius = radi2;
            SlabWebRadius = radi3;

            HeadHeightAboveSlab = dimHhOrT1;
            HeadWebThickness = dimThOrT2;
            FlangeNeckAngle = bulbAngle;

            WeldOverlapFlangeToWeb = new Length(0.0);

            LeftStraightNoseHeight = dimHhOrT1;
            RightStraightNoseHeight = dimThOrT2;

            TableZmoduleWithStandardPlate = standardPlateZ;
        }

        /// <summary>
        /// Millimetre and degree counterpart of the constructor above. It writes the backing values
        /// directly instead of going through the setters, zeroes both weld overlap values, and
        /// leaves the table section modulus unset because no argument supplies it.
        /// </summary>
        public DimensionsForTprofile(double profileHeightInMilliMeter, double flangeWidthInMilliMeter, double webThicknessInMilliMeter, double flangeThicknessInMilliMeter, double radi1InMilliMeter, double radi2InMilliMeter, double radi3InMilliMeter, double dimHhOrT1InMilliMeter, double dimThOrT2InMilliMeter, double bulbAngleInDegrees)
        {
            ProfileHeightLengthValue.ValueInMillimeter = profileHeightInMilliMeter;
            WebThicknessLengthValue.ValueInMillimeter = webThicknessInMilliMeter;
            FlangeWidthLengthValue.ValueInMillimeter = flangeWidthInMilliMeter;
            FlangeThicknessLengthValue.ValueInMillimeter = flangeThicknessInMilliMeter;

            WebToFlangeRadiusLengthValue.ValueInMillimeter = radi1InMilliMeter;
            FlangeRadiusLengthValue.ValueInMillimeter = radi2InMilliMeter;
            SlabWebRadiusLengthValue.ValueInMillimeter = radi3InMilliMeter;

            HeadHeightAboveSlabLengthValue.ValueInMillimeter = dimHhOrT1InMilliMeter;
            HeadWebThicknessLengthValue.ValueInMillimeter = dimThOrT2InMilliMeter;
            FlangeNeckAngleValue.ValueInDegrees = bulbAngleInDegrees;

            WeldOverlapFlangeToWebOnWebLengthValue.ValueInMillimeter = 0.0;
            WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMillimeter = 0.0;

            LeftStraightNoseHeightLengthValue.ValueInMillimeter = dimHhOrT1InMilliMeter;
            RightStraightNoseHeightLengthValue.ValueInMillimeter = dimThOrT2InMilliMeter;
        }

        [XmlIgnore]
        public Length LeftStraightNoseHeight
        {
            get { return new Length(LeftStraightNoseHeightLengthValue.ValueInMeter); }
            set { LeftStraightNoseHeightLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }

        [XmlIgnore]
        public Length RightStraightNoseHeight
        {
            get { return new Length(RightStraightNoseHeightLengthValue.ValueInMeter); }
            set { RightStraightNoseHeightLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }

        public double LeftStraightNoseHeightInMillimeter
        {
            get { return LeftStraightNoseHeightLengthValue.ValueInMillimeter; }
            set { LeftStraightNoseHeightLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        public double RightStraightNoseHeightInMillimeter
        {
            get { return RightStraightNoseHeightLengthValue.ValueInMillimeter; }
            set { RightStraightNoseHeightLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// Only another T-profile gives a full copy; any other profile supplies just height, web
        /// thickness, flange width and flange thickness, and every other value here keeps its
        /// current setting.
        /// </summary>
        public override void CopyFrom(IDimensionInterface otherDim)
        {
            if (otherDim is DimensionsForTprofile)
            {
                DimensionsForTprofile dimsTProf = (DimensionsForTprofile)otherDim;
                // The cast gives the argument the static type DimensionsForTprofile, so overload
                // resolution picks the typed CopyFrom below instead of calling this method again.
                CopyFrom(dimsTProf);
            }
            else
            {
                ProfileHeight = otherDim.ProfileHeight;
                WebThickness = otherDim.WebThickness;
                FlangeWidth = otherDim.FlangeWidth;
                FlangeThickness = otherDim.FlangeThickness;
            }
        }

        /// <summary>
        /// Copies all fifteen values, including the nose heights and the table section modulus, by
        /// writing straight into the backing values, so none of the property setters run.
        /// </summary>
        public void CopyFrom(DimensionsForTprofile otherTProf)
        {
            ProfileHeightLengthValue.ValueInMillimeter = otherTProf.ProfileHeightInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = otherTProf.WebThicknessInMillimeter;
            FlangeWidthLengthValue.ValueInMillimeter = otherTProf.FlangeWidthInMillimeter;
            FlangeThicknessLengthValue.ValueInMillimeter = otherTProf.FlangeThicknessInMillimeter;
            WebToFlangeRadiusLengthValue.ValueInMillimeter = otherTProf.WebToFlangeRadiusInMillimeter;
            FlangeRadiusLengthValue.ValueInMillimeter = otherTProf.FlangeRadiusInMillimeter;
            SlabWebRadiusLengthValue.ValueInMillimeter = otherTProf.SlabWebRadiusInMillimeter;
            HeadHeightAboveSlabLengthValue.ValueInMillimeter = otherTProf.HeadHeightAboveSlabInMillimeter;
            HeadWebThicknessLengthValue.ValueInMillimeter = otherTProf.HeadWebThicknessInMillimeter;
            FlangeNeckAngleValue.ValueInDegrees = otherTProf.FlangeNeckAngleInDegrees;
            WeldOverlapFlangeToWebOnWebLengthValue.ValueInMillimeter = otherTProf.WeldOverlapFlangeToWebOnWebInMillimeter;
            WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMillimeter = otherTProf.WeldOverlapFlangeToWebInMillimeter;
            TableZmoduleWithStandardPlateValue.ValueInCubicMeter = otherTProf.TableZmoduleWithStandardPlateInCubicMeter;
            LeftStraightNoseHeightLengthValue.ValueInMillimeter = otherTProf.LeftStraightNoseHeightInMillimeter;
            RightStraightNoseHeightLengthValue.ValueInMillimeter = otherTProf.RightStraightNoseHeightInMillimeter;
        }

        /// <summary>
        /// Builds a separate instance through its public millimetre setters, so the clone holds the
        /// same fifteen values as CopyFrom(DimensionsForTprofile) but in its own backing values.
        /// </summary>
        public override IDimensionInterface CopyThis()
        {
            DimensionsForTprofile copyThis = new DimensionsForTprofile();
            copyThis.ProfileHeightInMillimeter = ProfileHeightLengthValue.ValueInMillimeter;
            copyThis.WebThicknessInMillimeter = WebThicknessLengthValue.ValueInMillimeter;
            copyThis.FlangeWidthInMillimeter = FlangeWidthLengthValue.ValueInMillimeter;
            copyThis.FlangeThicknessInMillimeter = FlangeThicknessLengthValue.ValueInMillimeter;
            copyThis.WebToFlangeRadiusInMillimeter = WebToFlangeRadiusLengthValue.ValueInMillimeter;
            copyThis.FlangeRadiusInMillimeter = FlangeRadiusLengthValue.ValueInMillimeter;
            copyThis.SlabWebRadiusInMillimeter = SlabWebRadiusLengthValue.ValueInMillimeter;
            copyThis.HeadHeightAboveSlabInMillimeter = HeadHeightAboveSlabLengthValue.ValueInMillimeter;
            copyThis.HeadWebThicknessInMillimeter = HeadWebThicknessLengthValue.ValueInMillimeter;
            copyThis.FlangeNeckAngleInDegrees = FlangeNeckAngleValue.ValueInDegrees;
            copyThis.WeldOverlapFlangeToWebOnWebInMillimeter = WeldOverlapFlangeToWebOnWebLengthValue.ValueInMillimeter;
            copyThis.WeldOverlapFlangeToWebInMillimeter = WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMillimeter;
            copyThis.TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateValue.ValueInCubicMeter;
            copyThis.LeftStraightNoseHeightInMillimeter = LeftStraightNoseHeightLengthValue.ValueInMillimeter;
            copyThis.RightStraightNoseHeightInMillimeter = RightStraightNoseHeightLengthValue.ValueInMillimeter;

            return copyThis;
        }

        /// <summary>
        /// Starts from a full copy of this profile. Only when the partner is also a T-profile does
        /// it interpolate each value linearly as this + taperingFactor * (other - this). With
        /// heights of 200 and 300 mm, a factor of 0.5 gives 250, 0 gives 200 and 1 gives 300. A
        /// partner of another type returns the unchanged copy.
        /// </summary>
        public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf, double taperingFactor = 0.5)
        {
            DimensionsForTprofile resultProf = new DimensionsForTprofile();
            resultProf.CopyFrom(this);

            if (otherProf is DimensionsForTprofile)
            {
                DimensionsForTprofile otherDim = (DimensionsForTprofile)otherProf;
                resultProf.ProfileHeightInMillimeter = ProfileHeightInMillimeter + taperingFactor * (otherDim.ProfileHeightInMillimeter - ProfileHeightInMillimeter);
                resultProf.WebThicknessInMillimeter = WebThicknessInMillimeter + taperingFactor * (otherDim.WebThicknessInMillimeter - WebThicknessInMillimeter);
                resultProf.FlangeWidthInMillimeter = FlangeWidthInMillimeter + taperingFactor * (otherDim.FlangeWidthInMillimeter - FlangeWidthInMillimeter);
                resultProf.FlangeThicknessInMillimeter = FlangeThicknessInMillimeter + taperingFactor * (otherDim.FlangeThicknessInMillimeter - FlangeThicknessInMillimeter);
                resultProf.WebToFlangeRadiusInMillimeter = WebToFlangeRadiusInMillimeter + taperingFactor * (otherDim.WebToFlangeRadiusInMillimeter - WebToFlangeRadiusInMillimeter);
                resultProf.FlangeRadiusInMillimeter = FlangeRadiusInMillimeter + taperingFactor * (otherDim.FlangeRadiusInMillimeter - FlangeRadiusInMillimeter);
                resultProf.SlabWebRadiusInMillimeter = SlabWebRadiusInMillimeter + taperingFactor * (otherDim.SlabWebRadiusInMillimeter - SlabWebRadiusInMillimeter);
                resultProf.HeadHeightAboveSlabInMillimeter = HeadHeightAboveSlabInMillimeter + taperingFactor * (otherDim.HeadHeightAboveSlabInMillimeter - HeadHeightAboveSlabInMillimeter);
                resultProf.HeadWebThicknessInMillimeter = HeadWebThicknessInMillimeter + taperingFactor * (otherDim.HeadWebThicknessInMillimeter - HeadWebThicknessInMillimeter);
                resultProf.FlangeNeckAngleInDegrees = FlangeNeckAngleInDegrees + taperingFactor * (otherDim.FlangeNeckAngleInDegrees - FlangeNeckAngleInDegrees);
                resultProf.WeldOverlapFlangeToWebInMillimeter = WeldOverlapFlangeToWebInMillimeter + taperingFactor * (otherDim.WeldOverlapFlangeToWebInMillimeter - WeldOverlapFlangeToWebInMillimeter);
                resultProf.TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateInCubicMeter + taperingFactor * (otherDim.TableZmoduleWithStandardPlateInCubicMeter - TableZmoduleWithStandardPlateInCubicMeter);
            }

            // The nose heights and the on-web weld overlap are not interpolated above, so they
            // keep this profile's values from the copy.
            return resultProf;
        }

        /// <summary>
        /// The outstand is half the flange width plus the magnitude of the on-flange weld overlap,
        /// whatever its sign: bf 150 mm with an overlap of -5 mm gives 75 + 5 = 80 mm.
        /// </summary>
        [XmlIgnore]
        internal override PfLengthValue FlangeOutstandLengthValue => (PfLengthValue)(0.5 * (double)FlangeWidthLengthValue + Math.Abs((double)WeldOverlapFlangeToWebOnFlangeLengthValue));

        public override string ToString()
        {
            // DisplayUnit is set on the Quantity<Length> type itself, so millimetre display stays
            // in force for every Length formatted afterwards, not only for this string.
            Quantity<Length>.DisplayUnit = GALDALOR.Brix.Units.Length.Millimeter;

            // Format "0.###" with the invariant culture prints at most three decimals with a point
            // separator, whatever the machine's regional settings.
            string strProf = "T-prof.: " + ProfileHeight.ToString("0.###", CultureInfo.InvariantCulture);
            strProf += " x " + FlangeWidth.ToString("0.###", CultureInfo.InvariantCulture);
            strProf += " x " + WebThickness.ToString("0.###", CultureInfo.InvariantCulture);

            // The flange thickness is appended only when it differs from the web thickness: tw 10
            // and tf 12 give "T-prof.: 200 x 100 x 10 x 12", while equal thicknesses stop after
            // three numbers.
            if (WebThickness != FlangeThickness)
            {
                strProf += " x " + FlangeThickness.ToString("0.###", CultureInfo.InvariantCulture);
            }

            return strProf;
        }

    }
}
