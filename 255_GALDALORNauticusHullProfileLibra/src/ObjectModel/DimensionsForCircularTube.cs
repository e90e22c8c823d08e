/*
 * Holds the dimensions of a circular tube profile that may carry extra plates above and below it.
 * The values are kept in PfLengthValue fields, and the base class supplies the height, web and
 * flange fields. Every public setter here writes its backing value and sets DimensionIsUpdated.
 * The six-argument constructor works out the shared base dimensions from the radius, the wall
 * thickness and the plate thicknesses. CopyFrom, CopyThis and GetAverageBetweenThisAnd move values
 * between instances, and ToString builds the text shown in the profile library.
 */
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;
using System;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    public class DimensionsForCircularTube : DimensionBaseImplementation
    {
        public DimensionsForCircularTube()
        {
            RussianCode = string.Empty;
        }

        /// <summary>
        /// All arguments are in millimetres. The tube wall thickness fills both the web and the
        /// flange thickness slots, and the diameter becomes the flange width.
        /// </summary>
        public DimensionsForCircularTube(double outerRadiusInMilliMeter, double tubeThicknessInMilliMeter,
            double additionalUpperPlateWidthInMilliMeter, double additionalUpperPlThicknessInMilliMeter,
            double additionalLowerPlateWidthInMilliMeter, double additionalLowerPlThicknessInMilliMeter)
        {
            // The total height is the diameter plus both plate thicknesses. For example, a radius
            // of 50 with a lower plate 10 thick and an upper plate 12 thick gives 100 + 10 + 12 =
            // 122.
            this.ProfileHeightLengthValue.ValueInMillimeter = 2 * outerRadiusInMilliMeter +
                                                 additionalLowerPlThicknessInMilliMeter +
                                                 additionalUpperPlThicknessInMilliMeter;
            this.WebThicknessLengthValue.ValueInMillimeter = tubeThicknessInMilliMeter;
            // Only the diameter is used here, so plate widths never change the flange width. A
            // radius of 50 gives 100.
            this.FlangeWidthLengthValue.ValueInMillimeter = (2 * outerRadiusInMilliMeter);
            this.FlangeThicknessLengthValue.ValueInMillimeter = tubeThicknessInMilliMeter;
            this.OuterRadiusLengthValue.ValueInMillimeter = outerRadiusInMilliMeter;
            this.UpperAddFlangeWidthLengthValue.ValueInMillimeter = additionalUpperPlateWidthInMilliMeter;
            this.UpperAddFlangeThicknessLengthValue.ValueInMillimeter = additionalUpperPlThicknessInMilliMeter;
            this.LowerAddFlangeWidthLengthValue.ValueInMillimeter = additionalLowerPlateWidthInMilliMeter;
            this.LowerAddFlangeThicknessLengthValue.ValueInMillimeter = additionalLowerPlThicknessInMilliMeter;
        }

        /// <summary>
        /// These readonly fields keep the same PfLengthValue object for the life of the instance,
        /// and the setters change the value inside it. An instance built with the parameterless
        /// constructor starts with every one of them at zero.
        /// </summary>
        internal readonly PfLengthValue UpperAddFlangeWidthLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue LowerAddFlangeWidthLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue UpperAddFlangeThicknessLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue LowerAddFlangeThicknessLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue OuterRadiusLengthValue = new PfLengthValue(0);

        /// <summary>
        /// XmlSerializer skips the Length properties because of XmlIgnore, so the public millimetre
        /// double properties below carry these values in XML. Setters write value.Amount as metres.
        /// </summary>
        [XmlIgnore]
        public Length UpperAdditionalFlangeWidth
        {
            get { return new Length(UpperAddFlangeWidthLengthValue.ValueInMeter); }
            set
            {
                UpperAddFlangeWidthLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        [XmlIgnore]
        public Length UpperAddFlangeThickness
        {
            get { return new Length(UpperAddFlangeThicknessLengthValue.ValueInMeter); }
            set
            {
                UpperAddFlangeThicknessLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }


        [XmlIgnore]
        public Length LowerAdditionalFlangeWidth
        {
            get { return new Length(LowerAddFlangeWidthLengthValue.ValueInMeter); }
            set
            {
                LowerAddFlangeWidthLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        [XmlIgnore]
        public Length LowerAdditionalFlangeThickness
        {
            get { return new Length(LowerAddFlangeThicknessLengthValue.ValueInMeter); }
            set
            {
                LowerAddFlangeThicknessLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        [XmlIgnore]
        public Length OuterRadius
        {
            get { return new Length(OuterRadiusLengthValue.ValueInMeter); }
            set
            {
                OuterRadiusLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }
        /// <summary>
        /// This value is worked out from the radius on every read and has no setter, so it always
        /// follows OuterRadius. It is twice the radius and leaves out the plate thicknesses, unlike
        /// ProfileHeight.
        /// </summary>
        [XmlIgnore]
        internal override PfLengthValue WebHeightLengthValue
        {
            get { return (PfLengthValue)(2 * (double)this.OuterRadiusLengthValue); }
        }

        /// <summary>
        /// These millimetre properties are the serialized form of the same backing fields that the
        /// Length properties use, so writing one is seen by the other at once.
        /// </summary>
        public double UpperAdditionalFlangeWidthInMillimeter
        {
            get { return UpperAddFlangeWidthLengthValue.ValueInMillimeter; }
            set
            {
                UpperAddFlangeWidthLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double UpperAdditionalFlangeThicknessInMillimeter
        {
            get { return UpperAddFlangeThicknessLengthValue.ValueInMillimeter; }
            set
            {
                UpperAddFlangeThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double LowerAdditionalFlangeWidthInMillimeter
        {
            get { return LowerAddFlangeWidthLengthValue.ValueInMillimeter; }
            set
            {
                LowerAddFlangeWidthLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double LowerAdditionalFlangeThicknessInMillimeter
        {
            get { return LowerAddFlangeThicknessLengthValue.ValueInMillimeter; }
            set
            {
                LowerAddFlangeThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        public double OuterRadiusInMillimeter
        {
            get { return OuterRadiusLengthValue.ValueInMillimeter; }
            set
            {
                OuterRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// A tube source gets a full copy. Any other profile type only supplies the four common
        /// base dimensions, and this instance keeps its own radius and plate values.
        /// </summary>
        public override void CopyFrom(IDimensionInterface otherDim)
        {
            if (otherDim is DimensionsForCircularTube)
            {
                var castedOtherDim = (DimensionsForCircularTube)otherDim;
                // The cast makes the compiler choose the typed overload below; without it this
                // call would recurse into this same method.
                this.CopyFrom(castedOtherDim);
            }
            else
            {
                this.ProfileHeight = otherDim.ProfileHeight;
                this.WebThickness = otherDim.WebThickness;
                this.FlangeWidth = otherDim.FlangeWidth;
                this.FlangeThickness = otherDim.FlangeThickness;
            }
        }

        /// <summary>
        /// This overload writes the backing fields directly rather than going through the public
        /// setters, so it never sets DimensionIsUpdated itself. A null argument throws
        /// NullReferenceException on the first read.
        /// </summary>
        public void CopyFrom(DimensionsForCircularTube otherCProf)
        {
            this.UpperAddFlangeWidthLengthValue.ValueInMillimeter = otherCProf.UpperAdditionalFlangeWidthInMillimeter;
            this.UpperAddFlangeThicknessLengthValue.ValueInMillimeter = otherCProf.UpperAdditionalFlangeThicknessInMillimeter;
            this.LowerAddFlangeWidthLengthValue.ValueInMillimeter = otherCProf.LowerAdditionalFlangeWidthInMillimeter;
            this.LowerAddFlangeThicknessLengthValue.ValueInMillimeter = otherCProf.LowerAdditionalFlangeThicknessInMillimeter;
            this.ProfileHeightLengthValue.ValueInMillimeter = otherCProf.ProfileHeightInMillimeter;
            this.WebThicknessLengthValue.ValueInMillimeter = otherCProf.WebThicknessInMillimeter;
            this.FlangeWidthLengthValue.ValueInMillimeter = otherCProf.FlangeWidthInMillimeter;
            this.FlangeThicknessLengthValue.ValueInMillimeter = otherCProf.FlangeThicknessInMillimeter;
            this.OuterRadiusLengthValue.ValueInMillimeter = otherCProf.OuterRadiusInMillimeter;
        }

        /// <summary>
        /// The object initializer goes through the public millimetre setters, so the new instance's
        /// own setters in this class mark it as updated. Unlike the typed CopyFrom, it also carries
        /// TableZmoduleWithStandardPlateInCubicMeter.
        /// </summary>
        public override IDimensionInterface CopyThis()
        {
            return new DimensionsForCircularTube
            {
                UpperAdditionalFlangeWidthInMillimeter = UpperAddFlangeWidthLengthValue.ValueInMillimeter,
                UpperAdditionalFlangeThicknessInMillimeter = UpperAddFlangeThicknessLengthValue.ValueInMillimeter,
                LowerAdditionalFlangeWidthInMillimeter = LowerAddFlangeWidthLengthValue.ValueInMillimeter,
                LowerAdditionalFlangeThicknessInMillimeter = LowerAddFlangeThicknessLengthValue.ValueInMillimeter,
                ProfileHeightInMillimeter = ProfileHeightLengthValue.ValueInMillimeter,
                WebThicknessInMillimeter = WebThicknessLengthValue.ValueInMillimeter,
                FlangeWidthInMillimeter = FlangeWidthLengthValue.ValueInMillimeter,
                FlangeThicknessInMillimeter = FlangeThicknessLengthValue.ValueInMillimeter,
                OuterRadiusInMillimeter = OuterRadiusLengthValue.ValueInMillimeter,
                TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateValue.ValueInCubicMeter
            };
        }

        /// <summary>
        /// Each value is worked out by linear interpolation: this + factor × (other − this). A
        /// factor of 0 returns this, 1 returns other and 0.5 gives the midpoint. For example, radii
        /// of 50 and 70 give 60 at 0.5 and 55 at 0.25. Factors outside 0 to 1 extrapolate without
        /// any limit.
        /// </summary>
        public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf, double taperingFactor = 0.5)
        {
            var dimNew = new DimensionsForCircularTube();
            // Starting from a copy means dimNew is already filled in when the type check below
            // fails. This instance is never changed.
            dimNew.CopyFrom(this);
            // If the other profile is not a tube, nothing is interpolated and the result is just
            // the copy of this instance.
            if (otherProf is DimensionsForCircularTube)
            {
                var otherDim = (DimensionsForCircularTube)otherProf;
                // The plate values are written straight into dimNew's backing fields. The radius
                // further down goes through its public setter, which sets DimensionIsUpdated on
                // dimNew.
                dimNew.UpperAddFlangeWidthLengthValue.ValueInMillimeter =
                    UpperAdditionalFlangeWidthInMillimeter +
                    taperingFactor * (otherDim.UpperAdditionalFlangeWidthInMillimeter -
                                      UpperAdditionalFlangeWidthInMillimeter);
                dimNew.UpperAddFlangeThicknessLengthValue.ValueInMillimeter =
                    UpperAdditionalFlangeThicknessInMillimeter +
                    taperingFactor * (otherDim.UpperAdditionalFlangeThicknessInMillimeter -
                                      UpperAdditionalFlangeThicknessInMillimeter);
                dimNew.LowerAddFlangeWidthLengthValue.ValueInMillimeter =
                    LowerAdditionalFlangeWidthInMillimeter +
                    taperingFactor * (otherDim.LowerAdditionalFlangeWidthInMillimeter -
                                      LowerAdditionalFlangeWidthInMillimeter);
                dimNew.LowerAddFlangeThicknessLengthValue.ValueInMillimeter =
                    LowerAdditionalFlangeThicknessInMillimeter +
                    taperingFactor * (otherDim.LowerAdditionalFlangeThicknessInMillimeter -
                                      LowerAdditionalFlangeThicknessInMillimeter);
                // Height, web thickness and flange values are interpolated on their own, not
                // worked out again from the interpolated radius and plates. The result only keeps
                // the constructor's height = diameter + plates relation when both inputs already
                // kept it.
                dimNew.ProfileHeightInMillimeter = ProfileHeightInMillimeter +
                                                   taperingFactor * (otherDim.ProfileHeightInMillimeter -
                                                                     ProfileHeightInMillimeter);
                dimNew.WebThicknessInMillimeter = WebThicknessInMillimeter +
                                                  taperingFactor * (otherDim.WebThicknessInMillimeter -
                                                                    WebThicknessInMillimeter);
                dimNew.FlangeWidthInMillimeter = FlangeWidthInMillimeter +
                                                 taperingFactor * (otherDim.FlangeWidthInMillimeter -
                                                                   FlangeWidthInMillimeter);
                dimNew.FlangeThicknessInMillimeter = FlangeThicknessInMillimeter +
                                                     taperingFactor * (otherDim.FlangeThicknessInMillimeter -
                                                                       FlangeThicknessInMillimeter);
                dimNew.OuterRadiusInMillimeter = OuterRadiusInMillimeter +
                                                 taperingFactor * (otherDim.OuterRadiusInMillimeter -
                                                                   OuterRadiusInMillimeter);
                // The Z module is interpolated linearly like the lengths, although it is a cubic
                // quantity. A 0.5 factor gives the plain mean of the two table values.
                dimNew.TableZmoduleWithStandardPlateInCubicMeter =
                    TableZmoduleWithStandardPlateInCubicMeter +
                    taperingFactor * (otherDim.TableZmoduleWithStandardPlateInCubicMeter -
                                      TableZmoduleWithStandardPlateInCubicMeter);
            }
            return dimNew;
        }

        /// <summary>
        /// The ToString method is resposible for creating the string representation of a profiles's dimension.
        /// The string is displayed to the user in the profile library, so extra care must be taken when changing
        /// this method.
        /// </summary>
        public override string ToString()
        {
            // DisplayUnit is static, so this switches every Quantity<Length> display to
            // millimetres, and it stays that way after ToString returns.
            Quantity<Length>.DisplayUnit = Length.Millimeter;
            // The parts read height x width x thickness, where height includes any plate
            // thicknesses and width is the diameter. The invariant culture always uses '.' as the
            // decimal separator. "0.###" allows up to three decimals and drops trailing zeros, so
            // 8.50 shows as 8.5, while ProfileHeight uses its default format.
            return "Circular tube.: " +
                // ReSharper disable once UseStringInterpolation
                // String interpolation in this case causes performance issues
                ProfileHeight.ToString(System.Globalization.CultureInfo.InvariantCulture) + " x " +
                FlangeWidth.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + " x " +
                WebThickness.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
