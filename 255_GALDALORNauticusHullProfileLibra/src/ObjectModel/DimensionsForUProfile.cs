/*
 * Holds the dimensions of a U profile given by a height, an upper and a lower width, one plate
 * thickness and an outside corner radius, and maps them onto the shared base dimensions. The base
 * flange thickness equals the plate thickness, the base web thickness is kept at twice it, and
 * flange width reads the lower width; the overriding properties keep these pairs in step.
 * Read-only values derive the slope of the sides from the width difference, the sloped side length
 * that also serves as web height, and the inside corner radius. Copying, cloning, interpolation
 * between two U profiles and the display string work on the backing values much as for the T
 * profile.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;
using log4net;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{    
    public class DimensionsForUProfile : DimensionBaseImplementation
    {
        /// <summary>
        /// U-specific backing values, all zero until set. ThicknessLengthValue is the single plate
        /// thickness; the setters below keep the base web and flange thickness values derived from
        /// it.
        /// </summary>
        internal readonly PfLengthValue UpperWidthLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue LowerWidthLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue ThicknessLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue OutsideCornerRadiusLengthValue = new PfLengthValue(0.0);

        public DimensionsForUProfile()
        {
            RussianCode = "";
        }

        /// <summary>
        /// Writes the backing values directly: flange thickness equals the plate thickness and web
        /// thickness is twice it, so 6 mm gives 12 mm. The base flange width value is left unset
        /// because FlangeWidthInMillimeter reads the lower width instead.
        /// </summary>
        public DimensionsForUProfile(double heightInMillimeter, double upperWidthInMillimeter, double thicknessInMillimeter, double lowerWidthInMillimeter, double outerRadiusInMillimeter)
        {
            ProfileHeightLengthValue.ValueInMillimeter = heightInMillimeter;
            UpperWidthLengthValue.ValueInMillimeter = upperWidthInMillimeter;
            ThicknessLengthValue.ValueInMillimeter = thicknessInMillimeter;
            FlangeThicknessLengthValue.ValueInMillimeter = thicknessInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = (2.0 * thicknessInMillimeter);
            LowerWidthLengthValue.ValueInMillimeter = lowerWidthInMillimeter;
            OutsideCornerRadiusLengthValue.ValueInMillimeter = outerRadiusInMillimeter;
            FlangeThicknessLengthValue.ValueInMillimeter = thicknessInMillimeter;
        }

        public double UpperWidthInMillimeter
        {
            get { return UpperWidthLengthValue.ValueInMillimeter; }
            set { UpperWidthLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        public double ThicknessInMillimeter
        {
            get { return ThicknessLengthValue.ValueInMillimeter; }
            // Keeps the web thickness at twice the plate thickness whenever the thickness changes.
            set { ThicknessLengthValue.ValueInMillimeter = value; WebThicknessLengthValue.ValueInMillimeter = 2.0 * value; DimensionIsUpdated = true; }
        }

        public double LowerWidthInMillimeter
        {
            get { return LowerWidthLengthValue.ValueInMillimeter; }
            set { LowerWidthLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        [XmlIgnore]
        public double InsideCornerRadiusInMillimeter
        {
            // Outside radius minus plate thickness, floored at zero: 10 mm and 6 mm give 4 mm,
            // while 5 mm and 6 mm give 0.
            get
            {
                double insideCornerRadiusInMillimeter = OutsideCornerRadiusInMillimeter - ThicknessInMillimeter;
                if (insideCornerRadiusInMillimeter < 0.0)
                {
                    insideCornerRadiusInMillimeter = 0.0;
                }
                return insideCornerRadiusInMillimeter;
            }
        }

        public double OutsideCornerRadiusInMillimeter
        {
            get { return OutsideCornerRadiusLengthValue.ValueInMillimeter; }
            set { OutsideCornerRadiusLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        [XmlIgnore]
        internal PfAngleValue WebAngleValue
        {
            // Half the width difference over the height gives the slope of a side: upper 120,
            // lower 80 and height 100 mm give atan(0.2) ≈ 0.197 rad ≈ 11.3 degrees. A wider lower
            // edge gives a negative angle, and a height of zero or less returns zero instead of
            // dividing.
            get
            {
                PfAngleValue rot = new PfAngleValue(0.0);
                if (ProfileHeightLengthValue > 0.0)
                {
                    rot.ValueInRadians = Math.Atan(0.5 * (UpperWidthLengthValue - LowerWidthLengthValue) / ProfileHeightLengthValue);
                }
                return rot;
            }
        }

        [XmlIgnore]
        public double WebAngleInDegrees
        {
            get
            {
                if (ProfileHeightLengthValue > 0.0)
                {
                    return WebAngleValue.ValueInDegrees;
                }
                return 0.0;
            }
        }

        /// <summary>
        /// Writes backing values straight from the other profile's public getters, so the flange
        /// width receives the other profile's lower width and the web thickness twice its plate
        /// thickness; no setter here runs.
        /// </summary>
        public void CopyFrom(DimensionsForUProfile otherProf)
        {
            ProfileHeightLengthValue.ValueInMillimeter = otherProf.ProfileHeightInMillimeter;
            FlangeWidthLengthValue.ValueInMillimeter = otherProf.FlangeWidthInMillimeter;
            UpperWidthLengthValue.ValueInMillimeter = otherProf.UpperWidthInMillimeter;
            ThicknessLengthValue.ValueInMillimeter = otherProf.ThicknessInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = otherProf.WebThicknessInMillimeter;
            LowerWidthLengthValue.ValueInMillimeter = otherProf.LowerWidthInMillimeter;
            OutsideCornerRadiusLengthValue.ValueInMillimeter = otherProf.OutsideCornerRadiusInMillimeter;
            FlangeThicknessLengthValue.ValueInMillimeter = otherProf.FlangeThicknessInMillimeter;
            TableZmoduleWithStandardPlateValue.ValueInCubicMeter = otherProf.TableZmoduleWithStandardPlateInCubicMeter;
        }

        /// <summary>
        /// A source that is not a U profile falls back to the base copy.
        /// </summary>
        public override void CopyFrom(IDimensionInterface otherDims)
        {
            if (otherDims is DimensionsForUProfile)
            {
                CopyFrom((DimensionsForUProfile)otherDims);
            }
            else
            {
                base.CopyFrom(otherDims);
            }            
        }

        /// <summary>
        /// Setting ThicknessInMillimeter already sets the web thickness. The next line then routes
        /// through the WebThicknessInMillimeter setter, which sets the thickness to half the web
        /// value.
        /// </summary>
        public override IDimensionInterface CopyThis()
        {
            DimensionsForUProfile copyThis = new DimensionsForUProfile();
            copyThis.ProfileHeightInMillimeter = ProfileHeightLengthValue.ValueInMillimeter;
            copyThis.UpperWidthInMillimeter = UpperWidthLengthValue.ValueInMillimeter;
            copyThis.ThicknessInMillimeter = ThicknessLengthValue.ValueInMillimeter;
            copyThis.WebThicknessInMillimeter = WebThicknessLengthValue.ValueInMillimeter;
            copyThis.LowerWidthInMillimeter = LowerWidthLengthValue.ValueInMillimeter;
            copyThis.OutsideCornerRadiusInMillimeter = OutsideCornerRadiusLengthValue.ValueInMillimeter;
            // FlangeThicknessInMillimeter is read from this instance and returns the plate
            // thickness, so this line writes the same thickness into the copy again.
            copyThis.FlangeThicknessInMillimeter = FlangeThicknessInMillimeter;
            copyThis.TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateValue.ValueInCubicMeter;

            return copyThis;
        }

        /// <summary>
        /// Starts from a full copy of this profile and, only when the partner is also a U profile,
        /// interpolates each backing value linearly. Plate and web thickness are interpolated
        /// separately but stay consistent: thicknesses 6 and 8 with webs 12 and 16 at factor 0.5
        /// give 7 and 14.
        /// </summary>
        public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf, double taperingFactor = 0.5)
        {
            DimensionsForUProfile resultProf = new DimensionsForUProfile();
            resultProf.CopyFrom(this);

            if (otherProf is DimensionsForUProfile)
            {
                DimensionsForUProfile otherDim = (DimensionsForUProfile)otherProf;
                resultProf.ProfileHeightLengthValue.ValueInMillimeter = ProfileHeightInMillimeter + taperingFactor * (otherDim.ProfileHeightInMillimeter - ProfileHeightInMillimeter);
                resultProf.FlangeWidthLengthValue.ValueInMillimeter = FlangeWidthInMillimeter + taperingFactor * (otherDim.FlangeWidthInMillimeter - FlangeWidthInMillimeter);
                resultProf.UpperWidthLengthValue.ValueInMillimeter = UpperWidthInMillimeter + taperingFactor * (otherDim.UpperWidthInMillimeter - UpperWidthInMillimeter);
                resultProf.ThicknessLengthValue.ValueInMillimeter = ThicknessInMillimeter + taperingFactor * (otherDim.ThicknessInMillimeter - ThicknessInMillimeter);
                resultProf.WebThicknessLengthValue.ValueInMillimeter = WebThicknessInMillimeter + taperingFactor * (otherDim.WebThicknessInMillimeter - WebThicknessInMillimeter);
                resultProf.LowerWidthLengthValue.ValueInMillimeter = LowerWidthInMillimeter + taperingFactor * (otherDim.LowerWidthInMillimeter - LowerWidthInMillimeter);
                resultProf.OutsideCornerRadiusLengthValue.ValueInMillimeter = OutsideCornerRadiusInMillimeter + taperingFactor * (otherDim.OutsideCornerRadiusInMillimeter - OutsideCornerRadiusInMillimeter);
                resultProf.FlangeThicknessLengthValue.ValueInMillimeter = FlangeThicknessInMillimeter + taperingFactor * (otherDim.FlangeThicknessInMillimeter - FlangeThicknessInMillimeter);
                resultProf.TableZmoduleWithStandardPlateValue.ValueInCubicMeter = TableZmoduleWithStandardPlateInCubicMeter + taperingFactor * (otherDim.TableZmoduleWithStandardPlateInCubicMeter - TableZmoduleWithStandardPlateInCubicMeter);
            }

            return resultProf;
        }

        /// <summary>
        /// Length of a sloped side, which is the height divided by the cosine of the slope: with
        /// the figures above, 100 / cos(11.3°) ≈ 102.0 mm. Equal widths give a slope of zero and
        /// the plain height.
        /// </summary>
        private PfLengthValue CalculateWebHeightLengthValue()
        {
            PfLengthValue currentProfileHeight = ProfileHeightLengthValue;
            double currentWebAngle = Math.Atan(0.5 * (UpperWidthLengthValue - LowerWidthLengthValue) / ProfileHeightLengthValue);
            return (currentProfileHeight / Math.Cos(currentWebAngle));
        }

        /// <summary>
        /// The web height of this shape is reported as the sloped side length, not the vertical
        /// height.
        /// </summary>
        [XmlIgnore]
        internal override PfLengthValue WebHeightLengthValue
        {
            get { return CalculateWebHeightLengthValue(); }
        }

        [XmlIgnore]
        public double SlopedWebLengthInMillimeter
        {
            get
            {
                return CalculateWebHeightLengthValue().ValueInMillimeter;
            }
        }

        /// <summary>
        /// This shape counts no flange outstand.
        /// </summary>
        [XmlIgnore]
        internal override PfLengthValue FlangeOutstandLengthValue => 0.0;

        /// <summary>
        /// The getter reads the lower width, not the base flange width value. The setter writes one
        /// value to the flange, lower and upper widths, which makes the sides vertical and the web
        /// angle zero.
        /// </summary>
        public override double FlangeWidthInMillimeter
        {
            get { return LowerWidthInMillimeter; }
            set { FlangeWidthLengthValue.ValueInMillimeter = value; LowerWidthLengthValue.ValueInMillimeter = value; UpperWidthLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// Flange thickness and plate thickness are one value: reads return the plate thickness and
        /// writes update both.
        /// </summary>
        public override double FlangeThicknessInMillimeter
        {
            get { return ThicknessLengthValue.ValueInMillimeter; }
            set { FlangeThicknessLengthValue.ValueInMillimeter = value; ThicknessLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// The getter returns twice the plate thickness: the setter stores the value and sets the
        /// plate thickness to half of it.
        /// </summary>
        public override double WebThicknessInMillimeter
        {
            get { return (2.0 * ThicknessLengthValue.ValueInMillimeter); }
            set { WebThicknessLengthValue.ValueInMillimeter = value; ThicknessLengthValue.ValueInMillimeter = value / 2.0; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// Formats millimetre doubles directly, so no display unit has to be set: for example
        /// "U-prof.: 100 x 120 x 80 x 6" for height, upper width, lower width and thickness.
        /// </summary>
        public override string ToString()
        {
            String strProf = "U-prof.: " + ProfileHeightInMillimeter.ToString("0.###", CultureInfo.InvariantCulture);
            strProf += " x " + UpperWidthInMillimeter.ToString("0.###", CultureInfo.InvariantCulture);
            strProf += " x " + LowerWidthInMillimeter.ToString("0.###", CultureInfo.InvariantCulture);
            strProf += " x " + ThicknessInMillimeter.ToString("0.###", CultureInfo.InvariantCulture);
            return strProf;
        }
    }
}
