/*
 * Describes a welded corrugated profile and derives its upper flange width from the other
 * dimensions. The inputs are overall height and width, upper and lower flange thicknesses, lower
 * flange width, two overlaps and a web angle. Each dimension sits in one readonly unit-value
 * object. The Length/Angle properties and the millimeter properties read and write those same
 * objects, and each write sets DimensionIsUpdated. Only the nine-argument constructor derives the
 * upper flange width, using the web height (total height minus both flange thicknesses). Copying,
 * cloning and averaging two profiles all work over the same set of values, including the inherited
 * FlangeThickness and table Z-module.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    public class DimensionsForWeldCorrugated : DimensionBaseImplementation
    {
        /// <summary>
        /// Leaves every dimension at zero, including the upper flange width, which nothing in this
        /// class derives afterwards.
        /// </summary>
        public DimensionsForWeldCorrugated()
        {
            RussianCode = string.Empty;
        }

        /// <summary>
        /// Takes all lengths in millimeters and the web angle in degrees.
        /// </summary>
        public DimensionsForWeldCorrugated(double totalHeightInMillimeter, double totalWidthInMillimeter, double upperFlangeThicknessInMillimeter,
            double webThicknessInMillimeter, double lowerFlangeWidthInMillimeter, double lowerFlangeThicknessInMillimeter,
            double overlapUpperFlangeInMillimeter, double overlapLowerFlangeInMillimeter, double webAngleInDegrees)
        {
            // Height and both flange thicknesses must be set before CalulateWebHeightLengthValue
            // runs below. The width, web thickness, lower flange width, overlaps and angle must
            // also be set before the upper flange width is derived, so all these assignments come
            // first.
            ProfileHeightLengthValue.ValueInMillimeter = totalHeightInMillimeter;
            FlangeWidthLengthValue.ValueInMillimeter = totalWidthInMillimeter;
            UpperFlangeThicknessLengthValue.ValueInMillimeter = upperFlangeThicknessInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = webThicknessInMillimeter;
            LowerFlangeWidthLengthValue.ValueInMillimeter = lowerFlangeWidthInMillimeter;
            LowerFlangeThicknessLengthValue.ValueInMillimeter = lowerFlangeThicknessInMillimeter;

            OverlapUpperFlangeLengthValue.ValueInMillimeter = overlapUpperFlangeInMillimeter;
            OverlapLowerFlangeLengthValue.ValueInMillimeter = overlapLowerFlangeInMillimeter;

            WebAngleValue.ValueInDegrees = webAngleInDegrees;

            // upper flange width
            var loH = CalulateWebHeightLengthValue();
            // The formula only adds the two overlaps, so their order in this call does not change
            // the result. Example with total width 600, lower flange width 100, overlaps 20 and
            // 20, web thickness 10, web height 200 and a 60 degree web (cos 0.5, sin 0.866): 600 -
            // 100 + 2*(40 + 20 - 173.2) = 500 - 226.4 = 273.6.
            UpperFlangeWidthLengthValue = GetCorrBeamUpperFlangeWidth(LowerFlangeWidthLengthValue, loH, WebThicknessLengthValue,
                WebAngleValue, FlangeWidthLengthValue, OverlapUpperFlangeLengthValue,
                OverlapLowerFlangeLengthValue);
        }

        /// <summary>
        /// Written only by the constructor formula, its setters and the copy and average methods.
        /// Later changes to height, flanges, overlaps or angle leave it as it was.
        /// </summary>
        internal readonly PfLengthValue UpperFlangeWidthLengthValue = new PfLengthValue(0);

        /// <summary>
        /// These fields are readonly references only: the properties change the values inside them,
        /// so each dimension has exactly one stored object.
        /// </summary>
        internal readonly PfLengthValue UpperFlangeThicknessLengthValue = new PfLengthValue(0);

        internal readonly PfLengthValue LowerFlangeWidthLengthValue = new PfLengthValue(0);

        internal readonly PfLengthValue LowerFlangeThicknessLengthValue = new PfLengthValue(0);

        internal readonly PfLengthValue OverlapUpperFlangeLengthValue = new PfLengthValue(0);

        internal readonly PfLengthValue OverlapLowerFlangeLengthValue = new PfLengthValue(0);

        /// <summary>
        /// One object serves both views of the angle. The constructor and WebAngleInDegrees work in
        /// degrees, WebAngle works in radians, and GetCorrBeamUpperFlangeWidth hands it to Math.Cos
        /// and Math.Sin.
        /// </summary>
        internal readonly PfAngleValue WebAngleValue = new PfAngleValue(0);

        /// <summary>
        /// Returns bTot - loW + 2*(loBOut + upBOut + webT/cos - webH*sin). Each term inside the
        /// bracket counts twice, so a larger web height times sine narrows the result and a thicker
        /// web widens it.
        /// </summary>
        private static PfLengthValue GetCorrBeamUpperFlangeWidth(PfLengthValue loW, PfLengthValue webH, PfLengthValue webT, PfAngleValue webAngle,
            PfLengthValue bTot, PfLengthValue loBOut, PfLengthValue upBOut)
        {
            var cosAngle = Math.Cos(webAngle);
            // When the cosine is within 1e-6 of zero, webT/cos would become huge or infinite, so a
            // width of zero is returned instead.
            if (Math.Abs(cosAngle) < 1e-6)
            {
                return new PfLengthValue(0);
            }
            return new PfLengthValue(bTot - loW + 2 * (loBOut + upBOut + webT / cosAngle - webH * Math.Sin(webAngle)));
        }

        #region From interface

        [XmlIgnore]  // For type conversion compatilibity with CFS
        public Length UpperFlangeWidth
        {
            // Builds a new Length from the meter value on every read, so changing the returned
            // object does not touch this profile. The setter treats value.Amount as meters.
            get { return new Length(UpperFlangeWidthLengthValue.ValueInMeter); }
            // Setting one dimension recomputes nothing else, not even the upper flange width; it
            // only stores the value and sets DimensionIsUpdated.
            set { UpperFlangeWidthLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }

        [XmlIgnore]  // For type conversion compatilibity with CFS
        public Length UpperFlangeThickness
        {
            get { return new Length(UpperFlangeThicknessLengthValue.ValueInMeter); }
            set { UpperFlangeThicknessLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }

        [XmlIgnore]  // For type conversion compatilibity with CFS
        public Length LowerFlangeWidth
        {
            get { return new Length(LowerFlangeWidthLengthValue.ValueInMeter); }
            set { LowerFlangeWidthLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }

        [XmlIgnore]  // For type conversion compatilibity with CFS
        public Length LowerFlangeThickness
        {
            get { return new Length(LowerFlangeThicknessLengthValue.ValueInMeter); }
            set { LowerFlangeThicknessLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }

        [XmlIgnore]  // For type conversion compatilibity with CFS
        public Length OverlapUpperFlange
        {
            get { return new Length(OverlapUpperFlangeLengthValue.ValueInMeter); }
            set { OverlapUpperFlangeLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }

        [XmlIgnore]  // For type conversion compatilibity with CFS
        public Length OverlapLowerFlange
        {
            get { return new Length(OverlapLowerFlangeLengthValue.ValueInMeter); }
            set { OverlapLowerFlangeLengthValue.ValueInMeter = value.Amount; DimensionIsUpdated = true; }
        }

        [XmlIgnore]  // For type conversion compatilibity with CFS
        public Angle WebAngle
        {
            // Read and written in radians, through the same object that WebAngleInDegrees uses in
            // degrees.
            get { return new Angle(WebAngleValue.ValueInRadians); }
            set { WebAngleValue.ValueInRadians = value.Amount; DimensionIsUpdated = true; }
        }

        #endregion From interface

        #region Convenient properties for millimeter-users

        /// <summary>
        /// HitSave, HSPROF: UP
        /// </summary>
        public double UpperFlangeWidthInMillimeter
        {
            // Works on the same stored object as UpperFlangeWidth, only in millimeters, so a write
            // through either property is seen by both.
            get { return UpperFlangeWidthLengthValue.ValueInMillimeter; }
            set { UpperFlangeWidthLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// HitSave, HSPROF: TUP
        /// </summary>
        public double UpperFlangeThicknessInMillimeter
        {
            get { return UpperFlangeThicknessLengthValue.ValueInMillimeter; }
            set { UpperFlangeThicknessLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// HitSave, HSPROF: TLO
        /// </summary>
        public double LowerFlangeThicknessInMillimeter
        {
            get { return LowerFlangeThicknessLengthValue.ValueInMillimeter; }
            set { LowerFlangeThicknessLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// HitSave, HSPROF: BL
        /// </summary>
        public double LowerFlangeWidthInMillimeter
        {
            get { return LowerFlangeWidthLengthValue.ValueInMillimeter; }
            set { LowerFlangeWidthLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// HitSave, HSPROF: BU
        /// </summary>
        public double OverlapUpperFlangeInMillimeter
        {
            get { return OverlapUpperFlangeLengthValue.ValueInMillimeter; }
            set { OverlapUpperFlangeLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// HitSave, HSPROF: BLO
        /// </summary>
        public double OverlapLowerFlangeInMillimeter
        {
            get { return OverlapLowerFlangeLengthValue.ValueInMillimeter; }
            set { OverlapLowerFlangeLengthValue.ValueInMillimeter = value; DimensionIsUpdated = true; }
        }

        /// <summary>
        /// HitSave, HSPROF: ANG
        /// </summary>
        public double WebAngleInDegrees
        {
            get { return WebAngleValue.ValueInDegrees; }
            // The value is stored once, so writing degrees here also changes what WebAngle returns
            // in radians.
            set { WebAngleValue.ValueInDegrees = value; DimensionIsUpdated = true; }
        }

        #endregion

        /// <summary>
        /// Writes the other profile's values straight into this instance's value objects, so,
        /// unlike the property setters, it does not set DimensionIsUpdated itself. The upper flange
        /// width is copied as stored rather than derived again. A null argument fails on the first
        /// read.
        /// </summary>
        public void CopyFrom(DimensionsForWeldCorrugated otherProf)
        {
            ProfileHeightLengthValue.ValueInMillimeter = otherProf.ProfileHeightInMillimeter;
            FlangeWidthLengthValue.ValueInMillimeter = otherProf.FlangeWidthInMillimeter;
            UpperFlangeWidthLengthValue.ValueInMillimeter = otherProf.UpperFlangeWidthInMillimeter;
            UpperFlangeThicknessLengthValue.ValueInMillimeter = otherProf.UpperFlangeThicknessInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = otherProf.WebThicknessInMillimeter;
            LowerFlangeThicknessLengthValue.ValueInMillimeter = otherProf.LowerFlangeThicknessInMillimeter;
            LowerFlangeWidthLengthValue.ValueInMillimeter = otherProf.LowerFlangeWidthInMillimeter;
            OverlapUpperFlangeLengthValue.ValueInMillimeter = otherProf.OverlapUpperFlangeInMillimeter;
            OverlapLowerFlangeLengthValue.ValueInMillimeter = otherProf.OverlapLowerFlangeInMillimeter;
            WebAngleValue.ValueInDegrees = otherProf.WebAngleInDegrees;
            FlangeThicknessLengthValue.ValueInMillimeter = otherProf.FlangeThicknessInMillimeter;

            // The inherited table Z-module is carried over in cubic meters, so the copy matches
            // the source as a whole.
            TableZmoduleWithStandardPlateValue.ValueInCubicMeter = otherProf.TableZmoduleWithStandardPlateInCubicMeter;
        }

        /// <summary>
        /// Uses the full copy only when the other object is also a welded corrugated profile. Any
        /// other dimension type falls back to base.CopyFrom.
        /// </summary>
        public override void CopyFrom(IDimensionInterface otherDims)
        {
            if (otherDims is DimensionsForWeldCorrugated)
            {
                var other = (DimensionsForWeldCorrugated)otherDims;
                CopyFrom(other);
            }
            else
            {
                base.CopyFrom(otherDims);
            }
        }

        /// <summary>
        /// Builds the clone through the public millimeter setters, so the setters defined in this
        /// class set DimensionIsUpdated to true on the clone. RussianCode is empty from the default
        /// constructor, and the upper flange width is carried over as stored.
        /// </summary>
        public override IDimensionInterface CopyThis()
        {
            DimensionsForWeldCorrugated cloned = new DimensionsForWeldCorrugated
            {
                ProfileHeightInMillimeter = ProfileHeightLengthValue.ValueInMillimeter,
                FlangeWidthInMillimeter = FlangeWidthLengthValue.ValueInMillimeter,
                UpperFlangeWidthInMillimeter = UpperFlangeWidthLengthValue.ValueInMillimeter,
                UpperFlangeThicknessInMillimeter = UpperFlangeThicknessLengthValue.ValueInMillimeter,
                WebThicknessInMillimeter = WebThicknessLengthValue.ValueInMillimeter,
                LowerFlangeWidthInMillimeter = LowerFlangeWidthLengthValue.ValueInMillimeter,
                LowerFlangeThicknessInMillimeter = LowerFlangeThicknessLengthValue.ValueInMillimeter,
                OverlapUpperFlangeInMillimeter = OverlapUpperFlangeLengthValue.ValueInMillimeter,
                OverlapLowerFlangeInMillimeter = OverlapLowerFlangeLengthValue.ValueInMillimeter,
                WebAngleInDegrees = WebAngleValue.ValueInDegrees,
                FlangeThicknessInMillimeter = FlangeThicknessLengthValue.ValueInMillimeter,
                TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateValue.ValueInCubicMeter
            };
            return cloned;
        }

        /// <summary>
        /// Interpolates each value as this + t*(other - this): t 0 gives this profile, 1 gives the
        /// other and 0.5 the midpoint. Example: heights 300 and 400 with t 0.25 give 300 + 0.25*100
        /// = 325. Nothing clamps t, so values outside 0..1 extrapolate.
        /// </summary>
        public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf, double taperingFactor = 0.5)
        {
            var result = new DimensionsForWeldCorrugated();
            // Starts from a full copy, so if the other profile is of a different type the result
            // is just a copy of this one.
            result.CopyFrom(this);

            if (otherProf is DimensionsForWeldCorrugated)
            {
                var other = (DimensionsForWeldCorrugated)otherProf;
                result.ProfileHeightLengthValue.ValueInMillimeter = ProfileHeightInMillimeter + taperingFactor * (other.ProfileHeightInMillimeter - ProfileHeightInMillimeter);
                result.FlangeWidthLengthValue.ValueInMillimeter = FlangeWidthInMillimeter + taperingFactor * (other.FlangeWidthInMillimeter - FlangeWidthInMillimeter);
                // The upper flange width is interpolated on its own rather than derived from the
                // averaged widths, overlaps and angle. Because the constructor formula uses sine
                // and cosine, the two results can differ.
                result.UpperFlangeWidthLengthValue.ValueInMillimeter = UpperFlangeWidthInMillimeter + taperingFactor * (other.UpperFlangeWidthInMillimeter - UpperFlangeWidthInMillimeter);
                result.UpperFlangeThicknessLengthValue.ValueInMillimeter = UpperFlangeThicknessInMillimeter + taperingFactor * (other.UpperFlangeThicknessInMillimeter - UpperFlangeThicknessInMillimeter);
                result.WebThicknessLengthValue.ValueInMillimeter = WebThicknessInMillimeter + taperingFactor * (other.WebThicknessInMillimeter - WebThicknessInMillimeter);
                result.LowerFlangeThicknessLengthValue.ValueInMillimeter = LowerFlangeThicknessInMillimeter + taperingFactor * (other.LowerFlangeThicknessInMillimeter - LowerFlangeThicknessInMillimeter);
                result.LowerFlangeWidthLengthValue.ValueInMillimeter = LowerFlangeWidthInMillimeter + taperingFactor * (other.LowerFlangeWidthInMillimeter - LowerFlangeWidthInMillimeter);
                result.OverlapUpperFlangeLengthValue.ValueInMillimeter = OverlapUpperFlangeInMillimeter + taperingFactor * (other.OverlapUpperFlangeInMillimeter - OverlapUpperFlangeInMillimeter);
                result.OverlapLowerFlangeLengthValue.ValueInMillimeter = OverlapLowerFlangeInMillimeter + taperingFactor * (other.OverlapLowerFlangeInMillimeter - OverlapLowerFlangeInMillimeter);
                result.WebAngleValue.ValueInDegrees = WebAngleInDegrees + taperingFactor * (other.WebAngleInDegrees - WebAngleInDegrees);

                result.FlangeThicknessLengthValue.ValueInMillimeter = FlangeThicknessInMillimeter + taperingFactor * (other.FlangeThicknessInMillimeter - FlangeThicknessInMillimeter);
                result.TableZmoduleWithStandardPlateValue.ValueInCubicMeter = TableZmoduleWithStandardPlateInCubicMeter + taperingFactor * (other.TableZmoduleWithStandardPlateInCubicMeter - TableZmoduleWithStandardPlateInCubicMeter);

            }
            return result;
        }

        /// <summary>
        /// Example: height 300 with flange thicknesses 12 and 14 gives 300 - 12 - 14 = 274. Flanges
        /// thicker than the height give a negative web height, since nothing limits the result.
        /// </summary>
        private PfLengthValue CalulateWebHeightLengthValue()
        {
            var H = ProfileHeightLengthValue;
            var b1 = UpperFlangeThicknessLengthValue;
            var b2 = LowerFlangeThicknessLengthValue;
            return new PfLengthValue(H - b1 - b2);
        }

        [XmlIgnore]
        internal override PfLengthValue WebHeightLengthValue
        {
            // Derived on every read, so it follows later changes to height or flange thicknesses,
            // unlike the stored upper flange width.
            get { return CalulateWebHeightLengthValue(); }
        }

        [XmlIgnore]
        internal override PfLengthValue FlangeOutstandLengthValue
        {
            // This profile always reports a zero flange outstand, and the public FlangeOutstand
            // below matches it.
            get { return new PfLengthValue(0); }
        }

        [XmlIgnore]
        public Length FlangeOutstand
        {
            get
            {
                return new Length(0.0d);
            }
        }

        public override string ToString()
        {
            // DisplayUnit is a static setting on Quantity<Length>. It is set to millimeter before
            // formatting and is not restored afterwards.
            Quantity<Length>.DisplayUnit = Length.Millimeter;
            // The height is formatted without a pattern, while width and thicknesses are limited
            // to three decimals.
            var formattedString = "Welded corrugated-prof.: " + ProfileHeight.ToString(CultureInfo.InvariantCulture) +
                                      " x " + FlangeWidth.ToString("0.###", CultureInfo.InvariantCulture) +
                                      " x " + WebThickness.ToString("0.###", CultureInfo.InvariantCulture);
            // The comparison is exact: equal web and flange thickness gives three numbers, and any
            // difference, even rounding noise, gives four.
            if (WebThickness != FlangeThickness)
            {
                formattedString += " x " + FlangeThickness.ToString("0.###", CultureInfo.InvariantCulture);
            }

            return formattedString;
        }
    }
}
