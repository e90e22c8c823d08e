using System;
using System.Globalization;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Corrugated profile DimensionBase class.
    /// </summary>
    public class DimensionsForBentCorrugated : DimensionBaseImplementation
    {
        /// <summary>
        /// Length expressing an upper flange width in racks.
        /// </summary>
        internal readonly PfLengthValue UpperFlangeWidthLengthValue = new PfLengthValue(0.0);
        /// <summary>
        /// Length value expressing upper flange thickness in racks.
        /// </summary>
        internal readonly PfLengthValue UpperFlangeThicknessLengthValue = new PfLengthValue(0.0);
        /// <summary>
        /// Length value expressing lower flange width in racks.
        /// </summary>
        internal readonly PfLengthValue LowerFlangeWidthLengthValue = new PfLengthValue(0.0);
        /// <summary>
        /// Length value expressing Lower Flange Thickness in racks.
        /// </summary>
        internal readonly PfLengthValue LowerFlangeThicknessLengthValue = new PfLengthValue(0.0);
        /// <summary>
        /// Length value expressing Outside Corner Radius in racks.
        /// </summary>
        internal readonly PfLengthValue OutsideCornerRadiusLengthValue = new PfLengthValue(0.0);
        /// <summary>
        /// Length value expressing an Inside Corner Radius in racks.
        /// </summary>
        internal readonly PfLengthValue InsideCornerRadiusLengthValue = new PfLengthValue(0.0);
        /// <summary>
        /// An angle value expressing Web Angle in racks.
        /// </summary>
        internal readonly PfAngleValue WebAngleValue = new PfAngleValue(0.0);

        /// <summary>
        /// Simple constructor for empty corrugated beam
        /// </summary>
        public DimensionsForBentCorrugated()
        {
            // Clears the profile code again; the base constructor has already done this, so an
            // empty profile never holds a null code.
            RussianCode = string.Empty;
        }

        /// <summary>
        /// Advanced constructor for regular corrugated beam
        /// </summary>
        /// <param name="totalHeightInMillimeter">Height of the profile.</param>
        /// <param name="totalWidthInMillimeter">Width of the profile.</param>
        /// <param name="upperFlangeThicknessInMillimeter">Thickness of the upper (outer) flange.</param>
        /// <param name="webThicknessInMillimeter">Thickness of the central web.</param>
        /// <param name="lowerFlangeWidthInMillimeter">Width of the lower (inner) flange.</param>
        /// <param name="lowerFlangeThicknessInMillimeter">Thickness of the inner flange.</param>
        /// <param name="outerRadiusInMillimeter">Value of outer profile radius.</param>
        /// <param name="innerRadiusInMillimeter">Value of inner profile radius.</param>
        /// <param name="webAngleInDegrees">Value of a web angle (angle between upper flange and web).</param>
        public DimensionsForBentCorrugated(double totalHeightInMillimeter, double totalWidthInMillimeter,
                                       double upperFlangeThicknessInMillimeter,
                                       double webThicknessInMillimeter,
                                       double lowerFlangeWidthInMillimeter, double lowerFlangeThicknessInMillimeter,
                                       double outerRadiusInMillimeter,
                                       double innerRadiusInMillimeter, double webAngleInDegrees)
        {
            // The fields are set before the derived values below are worked out, because the web
            // height and the free upper flange width both read these fields.
            ProfileHeightLengthValue.ValueInMillimeter = totalHeightInMillimeter;
            FlangeWidthLengthValue.ValueInMillimeter = totalWidthInMillimeter;
            UpperFlangeThicknessLengthValue.ValueInMillimeter = upperFlangeThicknessInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = webThicknessInMillimeter;
            LowerFlangeWidthLengthValue.ValueInMillimeter = lowerFlangeWidthInMillimeter;
            LowerFlangeThicknessLengthValue.ValueInMillimeter = lowerFlangeThicknessInMillimeter;
            InsideCornerRadiusLengthValue.ValueInMillimeter = innerRadiusInMillimeter;
            OutsideCornerRadiusLengthValue.ValueInMillimeter = outerRadiusInMillimeter;
            WebAngleValue.ValueInDegrees = webAngleInDegrees;

            // The web height has to be known before the upper flange width, because the flange
            // width formula takes it as input.
            PfLengthValue webH = CalculateWebHeightLengthValue();
            // The free upper flange width is worked out once here, not on every read. Later
            // changes to height, width, radii or angle through the setters do not recompute it.
            UpperFlangeWidthLengthValue = GetCorrBeamUpperFlangeWidth(LowerFlangeWidthLengthValue, webH, WebAngleValue,
                                                                      FlangeWidthLengthValue,
                                                                      OutsideCornerRadiusLengthValue,
                                                                      InsideCornerRadiusLengthValue);
        }

        /// <summary>
        /// Advanced constructor for corrugated profile with constant thickness.
        /// Can be used to create a profile from DIAGR file.
        /// </summary>
        /// <param name="totalHeightInMillimeter">Height of the profile.</param>
        /// <param name="totalWidthInMillimeter">Width of the profile.</param>
        /// <param name="plateThicknessInMillimeter">Thickness of the corrugation.</param>
        /// <param name="lowerFlangeWidthInMillimeter">Width of the lower (inner) flange.</param>
        /// <param name="outerRadiusInMillimeter">Value of outer profile radius.</param>
        /// <param name="webAngleInDegrees">Value of a web angle (angle between upper flange and web).</param>
        public DimensionsForBentCorrugated(double totalHeightInMillimeter, double totalWidthInMillimeter,
                                       double plateThicknessInMillimeter,                                       
                                       double lowerFlangeWidthInMillimeter, double outerRadiusInMillimeter,
                                       double webAngleInDegrees)
        {
            // In this constructor one plate thickness is used for the upper flange, the web and
            // the lower flange.
            ProfileHeightLengthValue.ValueInMillimeter = totalHeightInMillimeter;
            FlangeWidthLengthValue.ValueInMillimeter = totalWidthInMillimeter;
            UpperFlangeThicknessLengthValue.ValueInMillimeter = plateThicknessInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = plateThicknessInMillimeter;
            LowerFlangeWidthLengthValue.ValueInMillimeter = lowerFlangeWidthInMillimeter;
            LowerFlangeThicknessLengthValue.ValueInMillimeter = plateThicknessInMillimeter;
            OutsideCornerRadiusLengthValue.ValueInMillimeter = outerRadiusInMillimeter;
            WebAngleValue.ValueInDegrees = webAngleInDegrees;

            // The inner radius of a bent plate is the outer radius less the plate thickness. For
            // example, a 30 mm outer radius and a 12 mm plate give an 18 mm inner radius.
            double innerR = outerRadiusInMillimeter - plateThicknessInMillimeter;
            // An outer radius smaller than the plate thickness would give a negative inner radius,
            // so it is clamped to zero. A negative radius would distort the web height and the
            // flange width.
            if (innerR < 0.0)
            {
                innerR = 0.0;
            }

            // The inner radius must be stored before the web height is calculated, because that
            // calculation reads this field.
            InsideCornerRadiusLengthValue.ValueInMillimeter = innerR;
            PfLengthValue webH = CalculateWebHeightLengthValue();
            UpperFlangeWidthLengthValue = GetCorrBeamUpperFlangeWidth(LowerFlangeWidthLengthValue, webH, WebAngleValue,
                                                                      FlangeWidthLengthValue,
                                                                      OutsideCornerRadiusLengthValue,
                                                                      InsideCornerRadiusLengthValue);
        }

        /// <summary>
        /// Calculates the width of the free part of upper flange.
        /// </summary>
        /// <param name="loW">Width of the lower flange.</param>
        /// <param name="webH">Height of the web.</param>
        /// <param name="webAngle">Angle between the web and upper flange</param>
        /// <param name="bTot">Total width of the profile.</param>
        /// <param name="outR">Outer radius of the profile.</param>
        /// <param name="innR">Inner radius of the profile.</param>
        /// <returns>The calculated upper flange width in length value.</returns>
        private static PfLengthValue GetCorrBeamUpperFlangeWidth(PfLengthValue loW, PfLengthValue webH,
                                                                 PfAngleValue webAngle, PfLengthValue bTot,
                                                                 PfLengthValue outR, PfLengthValue innR)
        {
            // The free upper flange is the total width less the lower flange and less the
            // horizontal reach of the two sloped sides. Each side covers (outR + innR)·cos(angle)
            // + webH·sin(angle). For example, with bTot 1000, loW 300, outR + innR 40, angle 90°
            // and webH 300, the result is 1000 − 300 − (0 + 300)·2 = 100 mm.
            return
                bTot -
                loW -
                ((((double) outR + (double) innR) * Math.Cos(webAngle) + webH * Math.Sin(webAngle)) * 2);
        }

        #region overrides for CopyThis, GetAverageBetweenThisAnd

        /// <summary>
        /// Upper flange width of corrugated profile.
        /// </summary>
        [XmlIgnore]
        public Length UpperFlangeWidth
        {
            // The Length quantities are built from and written as metres, while the *InMillimeter
            // properties use millimetres. Both views share the same backing field.
            get { return new Length(UpperFlangeWidthLengthValue.ValueInMeter); }
            set
            {
                UpperFlangeWidthLengthValue.ValueInMeter = value.Amount;
                // Every setter raises DimensionIsUpdated, so callers can tell that the user has
                // changed a dimension.
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Upper flange thickness of corrugated profile.
        /// </summary>
        [XmlIgnore]
        public Length UpperFlangeThickness
        {
            get { return new Length(UpperFlangeThicknessLengthValue.ValueInMeter); }
            set
            {
                UpperFlangeThicknessLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Lower flange width of corrugated profile.
        /// </summary>
        [XmlIgnore]
        public Length LowerFlangeWidth
        {
            get { return new Length(LowerFlangeWidthLengthValue.ValueInMeter); }
            set
            {
                LowerFlangeWidthLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Lower flange thickness of corrugated profile.
        /// </summary>
        [XmlIgnore]
        public Length LowerFlangeThickness
        {
            get { return new Length(LowerFlangeThicknessLengthValue.ValueInMeter); }
            set
            {
                LowerFlangeThicknessLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Inside corner radius.
        /// </summary>
        [XmlIgnore]
        public Length InsideCornerRadius
        {
            get { return new Length(InsideCornerRadiusLengthValue.ValueInMeter); }
            set
            {
                InsideCornerRadiusLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Outside corner radius.
        /// </summary>
        [XmlIgnore]
        public Length OutsideCornerRadius
        {
            get { return new Length(OutsideCornerRadiusLengthValue.ValueInMeter); }
            set
            {
                OutsideCornerRadiusLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Web angle.
        /// </summary>
        [XmlIgnore]
        public Angle WebAngle
        {
            // The Angle quantity carries radians, while WebAngleInDegrees exposes the same field
            // in degrees.
            get { return new Angle(WebAngleValue.ValueInRadians); }
            set
            {
                WebAngleValue.ValueInRadians = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets the upper flange width in millimeter.
        /// </summary>
        public double UpperFlangeWidthInMillimeter
        {
            get { return UpperFlangeWidthLengthValue.ValueInMillimeter; }
            set
            {
                UpperFlangeWidthLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets the upper flange thickness in millimeter.
        /// </summary>
        public double UpperFlangeThicknessInMillimeter
        {
            get { return UpperFlangeThicknessLengthValue.ValueInMillimeter; }
            set
            {
                UpperFlangeThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets the lower flange thickness in millimeters.
        /// </summary>
        public double LowerFlangeThicknessInMillimeter
        {
            get { return LowerFlangeThicknessLengthValue.ValueInMillimeter; }
            set
            {
                LowerFlangeThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or Sets the lower flange width in millimeters
        /// </summary>
        public double LowerFlangeWidthInMillimeter
        {
            get { return LowerFlangeWidthLengthValue.ValueInMillimeter; }
            set
            {
                LowerFlangeWidthLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// gets or sets the inner web radius in millimeters.
        /// </summary>
        public double InsideCornerRadiusInMillimeter
        {
            get { return InsideCornerRadiusLengthValue.ValueInMillimeter; }
            set
            {
                InsideCornerRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets the outside corner radius in millimeters.
        /// </summary>
        public double OutsideCornerRadiusInMillimeter
        {
            get { return OutsideCornerRadiusLengthValue.ValueInMillimeter; }
            set
            {
                OutsideCornerRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets the web angle in degrees.
        /// </summary>
        public double WebAngleInDegrees
        {
            get { return WebAngleValue.ValueInDegrees; }
            set
            {
                WebAngleValue.ValueInDegrees = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Copies given corrugated profile into current profile.
        /// </summary>
        /// <param name="otherProf">Profile to copy dimensions from.</param>
        public void CopyFrom(DimensionsForBentCorrugated otherProf)
        {
            // Both the derived upper flange width and the base FlangeThickness and section modulus
            // are copied. A copy therefore keeps the stored width rather than recomputing it.
            ProfileHeightLengthValue.ValueInMillimeter = otherProf.ProfileHeightInMillimeter;
            FlangeWidthLengthValue.ValueInMillimeter = otherProf.FlangeWidthInMillimeter;
            UpperFlangeWidthLengthValue.ValueInMillimeter = otherProf.UpperFlangeWidthInMillimeter;
            UpperFlangeThicknessLengthValue.ValueInMillimeter = otherProf.UpperFlangeThicknessInMillimeter;
            WebThicknessLengthValue.ValueInMillimeter = otherProf.WebThicknessInMillimeter;
            LowerFlangeThicknessLengthValue.ValueInMillimeter = otherProf.LowerFlangeThicknessInMillimeter;
            LowerFlangeWidthLengthValue.ValueInMillimeter = otherProf.LowerFlangeWidthInMillimeter;
            InsideCornerRadiusLengthValue.ValueInMillimeter = otherProf.InsideCornerRadiusInMillimeter;
            OutsideCornerRadiusLengthValue.ValueInMillimeter = otherProf.OutsideCornerRadiusInMillimeter;
            WebAngleValue.ValueInDegrees = otherProf.WebAngleInDegrees;
            FlangeThicknessLengthValue.ValueInMillimeter = otherProf.FlangeThicknessInMillimeter;
            TableZmoduleWithStandardPlateValue.ValueInCubicMeter = otherProf.TableZmoduleWithStandardPlateInCubicMeter;
        }

        /// <summary>
        /// A bent corrugated source takes the full copy. Any other profile type falls back to
        /// copying only the common base dimensions.
        /// </summary>
        public override void CopyFrom(IDimensionInterface otherDims)
        {
            if (otherDims is DimensionsForBentCorrugated )
            {
                CopyFrom((DimensionsForBentCorrugated)otherDims);
                return;
            }
            base.CopyFrom(otherDims);
        }


        /// <summary>
        /// The copy is built through the public setters, so the new instance always has
        /// DimensionIsUpdated set. RussianCode is left empty.
        /// </summary>
        public override IDimensionInterface CopyThis()
        {
            var newProf = new DimensionsForBentCorrugated
                              {
                                  ProfileHeightInMillimeter = ProfileHeightLengthValue.ValueInMillimeter,
                                  FlangeWidthInMillimeter = FlangeWidthLengthValue.ValueInMillimeter,
                                  UpperFlangeWidthInMillimeter = UpperFlangeWidthLengthValue.ValueInMillimeter,
                                  UpperFlangeThicknessInMillimeter = UpperFlangeThicknessLengthValue.ValueInMillimeter,
                                  WebThicknessInMillimeter = WebThicknessLengthValue.ValueInMillimeter,
                                  LowerFlangeWidthInMillimeter = LowerFlangeWidthLengthValue.ValueInMillimeter,
                                  LowerFlangeThicknessInMillimeter = LowerFlangeThicknessLengthValue.ValueInMillimeter,
                                  InsideCornerRadiusInMillimeter = InsideCornerRadiusLengthValue.ValueInMillimeter,
                                  OutsideCornerRadiusInMillimeter = OutsideCornerRadiusLengthValue.ValueInMillimeter,
                                  WebAngleInDegrees = WebAngleValue.ValueInDegrees,
                                  FlangeThicknessInMillimeter = FlangeThicknessLengthValue.ValueInMillimeter,
                                  TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateValue.ValueInCubicMeter
                              };

            return newProf;
        }

        /// <summary>
        /// Every dimension is interpolated linearly: value = this + factor·(other − this). A factor
        /// of 0 gives this profile and 1 gives the other. For example, heights of 300 and 400 at
        /// 0.25 give 325.
        /// </summary>
        public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf,
                                                                     double taperingFactor = 0.5)
        {
            // The result always starts as a full copy of this profile. When the other profile is
            // not bent corrugated, the result is returned unchanged as a copy of this one.
            var newProf = new DimensionsForBentCorrugated();
            newProf.CopyFrom(this);
            if (otherProf is DimensionsForBentCorrugated)
            {
                var P2 = (DimensionsForBentCorrugated)otherProf;
                newProf.ProfileHeightLengthValue.ValueInMillimeter = ProfileHeightInMillimeter +
                    taperingFactor*
                    (P2.ProfileHeightInMillimeter - ProfileHeightInMillimeter);
                newProf.FlangeWidthLengthValue.ValueInMillimeter = FlangeWidthInMillimeter +
                    taperingFactor*
                    (P2.FlangeWidthInMillimeter - FlangeWidthInMillimeter);

                // The upper flange width is interpolated on its own, not recomputed from the
                // blended geometry. It can therefore differ from what the formula gives for the
                // blended dimensions.
                newProf.UpperFlangeWidthLengthValue.ValueInMillimeter = UpperFlangeWidthInMillimeter +
                    taperingFactor*
                    (P2.UpperFlangeWidthInMillimeter -
                     UpperFlangeWidthInMillimeter);

                newProf.UpperFlangeThicknessLengthValue.ValueInMillimeter = UpperFlangeThicknessInMillimeter +
                    taperingFactor*
                    (P2.UpperFlangeThicknessInMillimeter - UpperFlangeThicknessInMillimeter);

                newProf.WebThicknessLengthValue.ValueInMillimeter = WebThicknessInMillimeter +
                    taperingFactor*
                    (P2.WebThicknessInMillimeter - WebThicknessInMillimeter);

                newProf.LowerFlangeThicknessLengthValue.ValueInMillimeter = LowerFlangeThicknessInMillimeter +
                    taperingFactor*
                    (P2.LowerFlangeThicknessInMillimeter -
                     LowerFlangeThicknessInMillimeter);

                newProf.LowerFlangeWidthLengthValue.ValueInMillimeter = LowerFlangeWidthInMillimeter +
                    taperingFactor*
                    (P2.LowerFlangeWidthInMillimeter -
                     LowerFlangeWidthInMillimeter);

                newProf.InsideCornerRadiusLengthValue.ValueInMillimeter = InsideCornerRadiusInMillimeter +
                    taperingFactor*
                    (P2.InsideCornerRadiusInMillimeter -
                     InsideCornerRadiusInMillimeter);

                newProf.OutsideCornerRadiusLengthValue.ValueInMillimeter = OutsideCornerRadiusInMillimeter +
                    taperingFactor*
                    (P2.OutsideCornerRadiusInMillimeter -
                     OutsideCornerRadiusInMillimeter);

                // The angle is blended in degrees. A linear blend gives the same midpoint whether
                // degrees or radians are used.
                newProf.WebAngleValue.ValueInDegrees = WebAngleInDegrees +
                    taperingFactor*
                    (P2.WebAngleInDegrees - WebAngleInDegrees);

                newProf.FlangeThicknessLengthValue.ValueInMillimeter = FlangeThicknessInMillimeter +
                    taperingFactor*
                    (P2.FlangeThicknessInMillimeter - FlangeThicknessInMillimeter);

                newProf.TableZmoduleWithStandardPlateValue.ValueInCubicMeter = TableZmoduleWithStandardPlateInCubicMeter +
                    taperingFactor*
                    (P2.TableZmoduleWithStandardPlateInCubicMeter
                     - TableZmoduleWithStandardPlateInCubicMeter);
            }

            return newProf;
        }

        #endregion

        #region Override line rows for single profile

        /// <summary>
        /// Gets and Sets web height length value depending on it's other dimensions.
        /// </summary>
        [XmlIgnore]
        internal override PfLengthValue WebHeightLengthValue
        {
            // The web height is calculated on every read from the current fields, so it always
            // follows later setter changes. The stored upper flange width does not.
            get { return CalculateWebHeightLengthValue(); }
        }

        /// <summary>
        /// Calculates web height length value based on other profile dimensions.
        /// </summary>
        /// <returns>Calculated web height.</returns>
        private PfLengthValue CalculateWebHeightLengthValue()
        {
            PfLengthValue tot = ProfileHeightLengthValue;
            PfLengthValue upperWeb = UpperFlangeThicknessLengthValue;
            PfLengthValue outCorR = OutsideCornerRadiusLengthValue;
            PfLengthValue inCorR = InsideCornerRadiusLengthValue;
            PfAngleValue webAngle = WebAngleValue;

            // Web height is the total height less the upper flange thickness less the part of the
            // corner bends not along the web: (outR + innR)·(1 − sin(angle)). For example, 320 −
            // 10 − 40·(1 − 1) = 310 mm at a 90° web angle.
            return tot -
                   upperWeb -
                   ((outCorR + inCorR) *
                    (1.0 - Math.Sin(webAngle)));
        }

        /// <summary>
        /// Corr profile doesn't have flange outstand length.
        /// </summary>
        [XmlIgnore]
        internal override PfLengthValue FlangeOutstandLengthValue
        {
            // This returns zero, so rules that use the flange outstand see none for this profile.
            get { return 0.0; }
        }

        /// <summary>
        /// Flange outstand value (flange width) of the profile.
        /// </summary>
        [XmlIgnore]
        public Length FlangeOutstand
        {
            get { return new Length(0.0); }
        }

        #endregion

        #region To string

        /// <summary>
        /// Corr profile to string.
        /// </summary>
        /// <returns>Resulting string</returns>
        public override string ToString()
        {
            // This changes the static display unit for all Length quantities, not just this
            // string. The change affects later formatting elsewhere in the process.
            Quantity<Length>.DisplayUnit = Length.Millimeter;
            // The height is printed without the "0.###" format, so it is not rounded to three
            // decimals like the other numbers.
            string thisDims = @"Bent corrugated-prof.: " + ProfileHeight.ToString(CultureInfo.InvariantCulture) + @" x " + FlangeWidth.ToString("0.###",
                                                                                                                                                 CultureInfo.
                                                                                                                                                     InvariantCulture) + @" x " +
                              WebThickness.ToString("0.###", CultureInfo.InvariantCulture);
            // The flange thickness is added only when it differs from the web thickness. The
            // comparison is on the base FlangeThickness field, not on the upper or lower flange
            // thickness fields.
            if (WebThickness != FlangeThickness)
            {
                thisDims = thisDims + @" x " + FlangeThickness.ToString("0.###", CultureInfo.InvariantCulture);
            }

            return thisDims;
        }

        #endregion
    }
}
