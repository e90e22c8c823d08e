using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Contains dimensions of an I-profile (Tee or sniped), including both nominal dimensions and geometrical dimensions used to calculate properties of the profile
    /// </summary>
    public class DimensionsForIprofile : DimensionBaseImplementation
    {
        internal readonly PfLengthValue UpperAddFlangeWidthLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue LowerAddFlangeWidthLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue UpperAddFlangeThicknessLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue LowerAddFlangeThicknessLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue WebToFlangeRadiusLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue WebToFlangeUpperRadiusLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue WebToFlangeLowerRadiusLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue FlangeNoseRadiusLengthValue = new PfLengthValue(0);
        internal readonly PfAngleValue FlangeNeckAngleValue = new PfAngleValue(0);
        internal readonly PfLengthValue FlangeWidthUpperLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue FlangeWidthLowerLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue FlangeThicknessUpperLengthValue = new PfLengthValue(0);
        internal readonly PfLengthValue FlangeThicknessLowerLengthValue = new PfLengthValue(0);
        /// <Summary>
        /// Initializes a new instance of the <see cref="DimensionsForIprofile"/> class.
        /// </summary>
        public DimensionsForIprofile()
        {
            // The default instance starts with RussianCode empty and all I-profile specific sizes
            // at zero.
            RussianCode = string.Empty;
        }

        /// <summary>
        /// Constructs I-beam with sizes taken as specified in input, with all radii, thickness and angles equal
        /// </summary>
        /// <param name="profileHeightInMilliMeter">Overall height h of I-beam</param>
        /// <param name="flangeWidthInMilliMeter">Overall width b of I-beam (upper and lower flanges are taken with the same width b)</param>
        /// <param name="webThicknessInMilliMeter">Thickness s of the web</param>
        /// <param name="flangeThicknessInMilliMeter">Thickness t of both flanges</param>
        /// <param name="webToFlangeRadiusInMilliMeter">Radius r between web and both flanges</param>
        public DimensionsForIprofile(double profileHeightInMilliMeter, double flangeWidthInMilliMeter,
            double webThicknessInMilliMeter, double flangeThicknessInMilliMeter, double webToFlangeRadiusInMilliMeter)
        {
            // Every upper and lower value is set to the same input, making a symmetric beam with
            // no nose radius and no slope.
            ProfileHeightLengthValue.ValueInMillimeter = profileHeightInMilliMeter;
            WebThicknessLengthValue.ValueInMillimeter = webThicknessInMilliMeter;
            FlangeWidthLengthValue.ValueInMillimeter = flangeWidthInMilliMeter;
            FlangeWidthUpperLengthValue.ValueInMillimeter = flangeWidthInMilliMeter;
            FlangeWidthLowerLengthValue.ValueInMillimeter = flangeWidthInMilliMeter;
            FlangeThicknessLengthValue.ValueInMillimeter = flangeThicknessInMilliMeter;
            FlangeThicknessUpperLengthValue.ValueInMillimeter = flangeThicknessInMilliMeter;
            FlangeThicknessLowerLengthValue.ValueInMillimeter = flangeThicknessInMilliMeter;
            WebToFlangeRadiusLengthValue.ValueInMillimeter = webToFlangeRadiusInMilliMeter;
            WebToFlangeUpperRadiusLengthValue.ValueInMillimeter = webToFlangeRadiusInMilliMeter;
            WebToFlangeLowerRadiusLengthValue.ValueInMillimeter = webToFlangeRadiusInMilliMeter;
        }

        /// <summary>
        /// Constructs I-beam with sizes taken as specified in input, with equal upper and lower flanges (average alues are taken for them)
        /// </summary>
        /// <param name="profileHeightInMilliMeter">Overall height h of I-beam</param>
        /// <param name="flangeWidthInMilliMeter">Overall width b of I-beam (upper and lower flanges are taken with the same width b)</param>
        /// <param name="webThicknessInMilliMeter">Thickness s of the web</param>
        /// <param name="averageFlangeThicknessAtB4">Average thickness of 4 flanges</param>
        /// <param name="webToFlangeRadiusInMilliMeter">Radius r between web and all flanges</param>
        /// <param name="noseRadiusInMilliMeter">Nose radius (accept =0 for sharp noses)</param>
        /// <param name="flangeAngleInDegrees">Angle alpha between pairs of equal noses top and bottom (should be 0 for parallel noses, and >0 for not parallel)</param>
        public DimensionsForIprofile(double profileHeightInMilliMeter, double flangeWidthInMilliMeter,
            double webThicknessInMilliMeter, double averageFlangeThicknessAtB4, double webToFlangeRadiusInMilliMeter, double noseRadiusInMilliMeter, double flangeAngleInDegrees)
        {
            // Both flanges get the average thickness, so the slope given by the angle is measured
            // from that one thickness on each flange.
            this.ProfileHeightLengthValue.ValueInMillimeter = profileHeightInMilliMeter;
            WebThicknessLengthValue.ValueInMillimeter = webThicknessInMilliMeter;
            FlangeWidthLengthValue.ValueInMillimeter = flangeWidthInMilliMeter;
            FlangeWidthUpperLengthValue.ValueInMillimeter = flangeWidthInMilliMeter;
            FlangeWidthLowerLengthValue.ValueInMillimeter = flangeWidthInMilliMeter;
            FlangeThicknessLengthValue.ValueInMillimeter = averageFlangeThicknessAtB4;
            FlangeThicknessUpperLengthValue.ValueInMillimeter = averageFlangeThicknessAtB4;
            FlangeThicknessLowerLengthValue.ValueInMillimeter = averageFlangeThicknessAtB4;
            WebToFlangeRadiusLengthValue.ValueInMillimeter = webToFlangeRadiusInMilliMeter;
            WebToFlangeUpperRadiusLengthValue.ValueInMillimeter = webToFlangeRadiusInMilliMeter;
            WebToFlangeLowerRadiusLengthValue.ValueInMillimeter = webToFlangeRadiusInMilliMeter;
            // A nose radius of 0 with an angle of 0 makes the straight nose heights equal to the
            // flange thicknesses.
            FlangeNoseRadiusLengthValue.ValueInMillimeter = noseRadiusInMilliMeter;
            FlangeNeckAngleValue.ValueInDegrees = flangeAngleInDegrees;
        }

        /// <summary>
        /// Gets or sets additional width frm upper flange of I-beam (in addition to main FlangeWidth)
        /// </summary>
        [XmlIgnore]
        public Length UpperAdditionalFlangeWidth
        {
            // The Length properties work in metres and the InMillimeter properties in millimetres.
            // Both read and write the same backing field.
            get { return new Length(UpperAddFlangeWidthLengthValue.ValueInMeter); }
            set
            {
                UpperAddFlangeWidthLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets additional thickness from upper  flange of I-beam (in addition to FlangeThickness)
        /// </summary>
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

        /// <summary>
        /// Gets or sets aadditional width from lower flange of I-beam (in addition to FlangeWidth)
        /// </summary>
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

        /// <summary>
        /// Gets or sets additional thickness from lower flange of I-beam (in addition to FlangeThickness)
        /// </summary>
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

        /// <summary>
        /// Gets or sets radius between web and fangle 
        /// </summary>
        [XmlIgnore]
        public Length WebToFlangeRadius
        {
            get { return new Length(WebToFlangeRadiusLengthValue.ValueInMeter); }
            set
            {
                // Unlike WebToFlangeRadiusInMillimeter, this setter changes only the main radius
                // and leaves the upper and lower radii as they are.
                WebToFlangeRadiusLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets flange nose radius
        /// </summary>
        [XmlIgnore]
        public Length FlangeNoseRadius
        {
            get { return new Length(FlangeNoseRadiusLengthValue.ValueInMeter); }
            set
            {
                FlangeNoseRadiusLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets angle between top and bottom noses (0 if noses are parallel)
        /// </summary>
        [XmlIgnore]
        public Angle FlangeNeckAngle
        {
            get { return new Angle(FlangeNeckAngleValue.ValueInRadians); }
            set
            {
                // The angle is stored through radians here and through degrees in
                // FlangeNeckAngleInDegrees. Both change the same value.
                FlangeNeckAngleValue.ValueInRadians = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets additional width frm upper flange of I-beam (in addition to main FlangeWidth)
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

        /// <summary>
        /// Gets or sets additional thickness from upper  flange of I-beam (in addition to FlangeThickness)
        /// </summary>
        public double UpperAdditionalFlangeThicknessInMillimeter
        {
            get { return UpperAddFlangeThicknessLengthValue.ValueInMillimeter; }
            set
            {
                UpperAddFlangeThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets aadditional width from lower flange of I-beam (in addition to FlangeWidth)
        /// </summary>
        public double LowerAdditionalFlangeWidthInMillimeter
        {
            get { return LowerAddFlangeWidthLengthValue.ValueInMillimeter; }
            set
            {
                LowerAddFlangeWidthLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets additional thickness from lower flange of I-beam (in addition to FlangeThickness)
        /// </summary>
        public double LowerAdditionalFlangeThicknessInMillimeter
        {
            get { return LowerAddFlangeThicknessLengthValue.ValueInMillimeter; }
            set
            {
                LowerAddFlangeThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets radius between web and flanges (both upper and lower)
        /// </summary>
        public double WebToFlangeRadiusInMillimeter
        {
            get { return WebToFlangeRadiusLengthValue.ValueInMillimeter; }
            set
            {
                // All three radii are set together. Set the upper or lower radius after this one
                // to make them differ.
                WebToFlangeUpperRadiusLengthValue.ValueInMillimeter = value;
                WebToFlangeLowerRadiusLengthValue.ValueInMillimeter = value;
                WebToFlangeRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets radius between web and upper flange
        /// </summary>
        public double WebToFlangeUpperRadiusInMillimeter
        {
            get { return WebToFlangeUpperRadiusLengthValue.ValueInMillimeter; }
            set
            {
                WebToFlangeUpperRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets radius between web and lower flange
        /// </summary>
        public double WebToFlangeLowerRadiusInMillimeter
        {
            get { return WebToFlangeLowerRadiusLengthValue.ValueInMillimeter; }
            set
            {
                WebToFlangeLowerRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets flange nose radius
        /// </summary>
        public double FlangeNoseRadiusInMillimeter
        {
            get { return FlangeNoseRadiusLengthValue.ValueInMillimeter; }
            set
            {
                FlangeNoseRadiusLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets angle between top and bottom noses (0 if noses are parallel)
        /// </summary>
        public double FlangeNeckAngleInDegrees
        {
            get { return FlangeNeckAngleValue.ValueInDegrees; }
            set
            {
                FlangeNeckAngleValue.ValueInDegrees = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets main dimension of section b. For sniped beam will give average of upper and lower flange width because them are different for sniped profile
        /// </summary>
        public override double FlangeWidthInMillimeter
        {
            get
            {
                // A positive main width wins. Only a zero or negative width falls back to the mean
                // of the two flanges, so upper 100 and lower 80 mm give 90 mm.
                if (base.FlangeWidthInMillimeter > 0)
                {
                    return base.FlangeWidthInMillimeter;
                }

                return 0.5 * (this.FlangeWidthUpperLengthValue.ValueInMillimeter + this.FlangeWidthLowerLengthValue.ValueInMillimeter);
            }
            set
            {
                // Setting the main width makes both flanges equal to it. Give different upper and
                // lower widths only after this.
                base.FlangeWidthInMillimeter = value;
                FlangeWidthUpperLengthValue.ValueInMillimeter = value;
                FlangeWidthLowerLengthValue.ValueInMillimeter = value;
            }
        }

        /// <summary>
        /// Gets or sets width of upper flange
        /// </summary>
        public virtual double FlangeWidthUpperInMillimeter
        {
            get { return FlangeWidthUpperLengthValue.ValueInMillimeter; }
            set
            {
                FlangeWidthUpperLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets with of bottom flange
        /// </summary>
        public virtual double FlangeWidthLowerInMillimeter
        {
            get { return FlangeWidthLowerLengthValue.ValueInMillimeter; }
            set
            {
                FlangeWidthLowerLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets dimension of thickness of flange (all radii, noses and angle are equal, therefore average value is got for upper and lower flanges)
        /// </summary>
        public override double FlangeThicknessInMillimeter
        {
            get
            {
                // A positive main thickness wins. Otherwise the mean of upper and lower is
                // returned, so 12 and 10 mm give 11 mm.
                if (base.FlangeThicknessInMillimeter > 0)
                {
                    return base.FlangeThicknessInMillimeter;
                }

                return 0.5 * (FlangeThicknessUpperLengthValue.ValueInMillimeter + FlangeThicknessLowerLengthValue.ValueInMillimeter);
            }
            set
            {
                // Setting the main thickness makes both flanges equal to it. Individual
                // thicknesses must be set afterwards.
                base.FlangeThicknessInMillimeter = value;
                FlangeThicknessUpperLengthValue.ValueInMillimeter = value;
                FlangeThicknessLowerLengthValue.ValueInMillimeter = value;
            }
        }

        /// <summary>
        /// Gets or sets thickness of upper flange
        /// </summary>
        public virtual double FlangeThicknessUpperInMillimeter
        {
            get { return FlangeThicknessUpperLengthValue.ValueInMillimeter; }
            set
            {
                FlangeThicknessUpperLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets or sets thickness of lower flange
        /// </summary>
        public virtual double FlangeThicknessLowerInMillimeter
        {
            get { return FlangeThicknessLowerLengthValue.ValueInMillimeter; }
            set
            {
                FlangeThicknessLowerLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Gets height of straight flange part attached to upper nose in vertical direction
        /// </summary>
        [XmlIgnore]
        internal PfLengthValue IprofileStraightNoseUpperHeightLengthValue
        {
            get
            {
                if (FlangeThicknessUpperLengthValue == null)
                {
                    return new PfLengthValue(0);
                }

                if (FlangeNeckAngleValue == null || FlangeWidthUpperLengthValue == null || WebThicknessLengthValue == null)
                {
                    return new PfLengthValue(FlangeThicknessUpperLengthValue);
                }

                var epsPf_degrees = new PfAngleValue(
                    0.000001); // out input needs to be larger than epsilon not to avoid asin div-by0 singularity
                var epsPf_mm = new PfLengthValue(0.000001);

                // With both angle and nose radius at or below 0.000001, the flange is a plain
                // rectangle and its whole thickness counts as straight height.
                if (FlangeNeckAngleValue <= epsPf_degrees && FlangeNoseRadiusLengthValue <= epsPf_mm)
                {
                    return new PfLengthValue(FlangeThicknessUpperLengthValue); // no straight part, we have simple t4
                }

                // here we have at least one of two conditions: if angle==0, then nose radius >0; if nose radius is zero, angle>0
                var heightOfTriangularFlangeUpper = FlangeThicknessUpperLengthValue.CreateCopy();
                var angleCorrection = new PfAngleValue(0);

                // Only a quarter of the flange width is used as the horizontal run of the slope.
                // For t = 10 mm, b = 100 mm and 5 degrees, tan is about 0.0875, so 0.25 * 100 *
                // 0.0875 is about 2.19 mm and the height drops to about 7.81 mm.
                const double outsandFactor = 0.25;

                var flangeNeckAngleTan =
                    FlangeNeckAngleValue; // it's assumed to be < pi/2 because checked in NSCreator SetFlangeAngle method
                // The slope step runs only for angles strictly between epsilon and 90 degrees
                // minus epsilon. Near 90 degrees the tangent grows without bound, so those angles
                // leave the height at t.
                if (Math.Abs(flangeNeckAngleTan) > epsPf_degrees &&
                    Math.Abs(flangeNeckAngleTan.ValueInDegrees) < 90 - epsPf_degrees)
                {
                    // precaution
                    heightOfTriangularFlangeUpper = (PfLengthValue)(FlangeThicknessUpperLengthValue -
                                                                    outsandFactor * (FlangeWidthUpperLengthValue -
                                                                                       0 * WebThicknessLengthValue) *
                                                                    Math.Tan(flangeNeckAngleTan.ValueInRadians));
                    // This is half the angle left over from 90 degrees. It sizes how much of the
                    // nose radius reaches into the straight height on a sloped flange. For 5
                    // degrees it is 42.5 degrees.
                    angleCorrection.ValueInDegrees = (90 - flangeNeckAngleTan.ValueInDegrees) / 2;
                }

                var presumedNoseRadius = FlangeNoseRadiusLengthValue;
                // A nose radius at or below 0.000001 mm is taken as a sharp nose and removes
                // nothing.
                if (presumedNoseRadius > epsPf_mm)
                {
                    if (Math.Abs(flangeNeckAngleTan) <= epsPf_degrees)
                    {
                        // On parallel flanges the rounded nose takes its full radius off the
                        // straight height. For t = 10 mm and r = 2 mm the result is 8 mm.
                        heightOfTriangularFlangeUpper = (PfLengthValue)(heightOfTriangularFlangeUpper -
                                                                        presumedNoseRadius); // because top of noise goes beyond straight height
                    }
                    else // angle is not zero (may be zero if straightHeight != t(),because we need to cut 45 above)
                    {
                        // On sloped flanges only r * tan(correction) is removed. Continuing the 5
                        // degree example with r = 2 mm, tan(42.5) is about 0.916, which takes off
                        // about 1.83 mm and leaves about 5.98 mm.
                        heightOfTriangularFlangeUpper = (PfLengthValue)(heightOfTriangularFlangeUpper -
                                                        presumedNoseRadius * Math.Tan(angleCorrection.ValueInRadians));
                    }
                }

                // A large slope or nose radius relative to t can make the result zero or negative.
                // Nothing here clamps it.
                return heightOfTriangularFlangeUpper;
            }
        }


        /// <summary>
        /// Gets height of straight flange part attached to bottom nose in vertical direction
        /// </summary>
        [XmlIgnore]
        internal PfLengthValue IprofileStraightNoseLowerHeightLengthValue
        {
            get
            {
                if (FlangeThicknessLowerLengthValue == null)
                {
                    return new PfLengthValue(0);
                }

                if (FlangeNeckAngleValue == null || FlangeWidthLowerLengthValue == null ||
                    WebThicknessLengthValue == null)
                {
                    return new PfLengthValue(FlangeThicknessLowerLengthValue);
                }

                var epsPf_degrees = new PfAngleValue(
                    0.000001); // out input needs to be larger than epsilon not to avoid asin div-by0 singularity
                var epsPf_mm = new PfLengthValue(0.000001);

                if (FlangeNeckAngleValue <= epsPf_degrees && FlangeNoseRadiusLengthValue <= epsPf_mm)
                {
                    return new PfLengthValue(FlangeThicknessLowerLengthValue); // no straight part, we have simple t4
                }

                // here we have at least one of two conditions: if angle==0, then nose radius >0; if nose radius is zero, angle>0
                var heightOfTriangularFlangeLower = FlangeThicknessLowerLengthValue.CreateCopy();
                var angleCorrection = new PfAngleValue(0);

                // This mirrors the upper calculation but uses the lower flange width and
                // thickness. The two results differ only when the flanges differ.
                const double outstandWidthFactor = 0.25;

                var flangeNeckAngleTan =
                    FlangeNeckAngleValue; // it's assumed to be < pi/2 because checked in NSCreator SetFlangeAngle method
                // The same angle window as for the upper flange applies: above epsilon and below
                // 90 degrees minus epsilon.
                if (Math.Abs(flangeNeckAngleTan) > epsPf_degrees &&
                    Math.Abs(flangeNeckAngleTan.ValueInDegrees) < 90 - epsPf_degrees)
                {
                    // precaution
                    heightOfTriangularFlangeLower = (PfLengthValue)(FlangeThicknessLowerLengthValue -
                                                                    outstandWidthFactor * (FlangeWidthLowerLengthValue -
                                                                                         0 * WebThicknessLengthValue) *
                                                                    Math.Tan(flangeNeckAngleTan.ValueInRadians));
                    // The correction angle is identical for both flanges because they share one
                    // neck angle.
                    angleCorrection.ValueInDegrees = (90 - flangeNeckAngleTan.ValueInDegrees) / 2;
                }

                var presumedNoseRadius = FlangeNoseRadiusLengthValue;
                if (presumedNoseRadius > epsPf_mm)
                {
                    if (Math.Abs(flangeNeckAngleTan) <= epsPf_degrees)
                    {
                        // With a zero angle the full nose radius is subtracted from the lower
                        // thickness.
                        heightOfTriangularFlangeLower = (PfLengthValue)(heightOfTriangularFlangeLower -
                                                        presumedNoseRadius); // because top of noise goes beyond straight height
                    }
                    else // angle is not zero (may be zero if straightHeight != t(),because we need to cut 45 above)
                    {
                        // With a sloped flange only the part of the radius projected through the
                        // correction angle is subtracted.
                        heightOfTriangularFlangeLower = (PfLengthValue)(heightOfTriangularFlangeLower -
                                                        presumedNoseRadius * Math.Tan(angleCorrection.ValueInRadians));
                    }
                }

                // As for the upper flange, a negative value is returned unchanged.
                return heightOfTriangularFlangeLower;
            }
        }

        /// <summary>
        /// Copies input dimensions to this object
        /// </summary>
        /// <param name="otherDim">Other dimensions interface</param>
        public override void CopyFrom(IDimensionInterface otherDim)
        {
            // An I-profile source gets the full copy with all flange parts. Any other dimension
            // type transfers only the four main sizes.
            if (otherDim is DimensionsForIprofile)
            {
                DimensionsForIprofile other = (DimensionsForIprofile)otherDim;
                this.CopyFrom(other);
                return;
            }

            // Going through the public properties here lets the overriding flange setters spread
            // the width and thickness to both upper and lower flanges.
            ProfileHeight = otherDim.ProfileHeight;
            WebThickness = otherDim.WebThickness;
            FlangeWidth = otherDim.FlangeWidth;
            FlangeThickness = otherDim.FlangeThickness;
        }

        /// <summary>
        /// Copies input dimensions to *this object
        /// </summary>
        /// <param name="otherIProf"> Other I-profile object</param>
        public void CopyFrom(DimensionsForIprofile otherIProf)
        {
            // Values are written straight into the backing fields, so apart from the neck angle
            // this copy does not raise DimensionIsUpdated.
            this.UpperAddFlangeWidthLengthValue.ValueInMillimeter = otherIProf.UpperAdditionalFlangeWidthInMillimeter;
            this.UpperAddFlangeThicknessLengthValue.ValueInMillimeter = otherIProf.UpperAdditionalFlangeThicknessInMillimeter;
            this.LowerAddFlangeWidthLengthValue.ValueInMillimeter = otherIProf.LowerAdditionalFlangeWidthInMillimeter;
            this.LowerAddFlangeThicknessLengthValue.ValueInMillimeter = otherIProf.LowerAdditionalFlangeThicknessInMillimeter;
            this.ProfileHeightLengthValue.ValueInMillimeter = otherIProf.ProfileHeightInMillimeter;
            this.WebThicknessLengthValue.ValueInMillimeter = otherIProf.WebThicknessInMillimeter;
            this.FlangeWidthLengthValue.ValueInMillimeter = otherIProf.FlangeWidthInMillimeter;
            this.FlangeWidthUpperLengthValue.ValueInMillimeter = otherIProf.FlangeWidthUpperInMillimeter;
            this.FlangeWidthLowerLengthValue.ValueInMillimeter = otherIProf.FlangeWidthLowerInMillimeter;
            this.FlangeThicknessLengthValue.ValueInMillimeter = otherIProf.FlangeThicknessInMillimeter;
            this.FlangeThicknessUpperLengthValue.ValueInMillimeter = otherIProf.FlangeThicknessUpperInMillimeter;
            this.FlangeThicknessLowerLengthValue.ValueInMillimeter = otherIProf.FlangeThicknessLowerInMillimeter;
            this.WebToFlangeRadiusLengthValue.ValueInMillimeter = otherIProf.WebToFlangeRadiusInMillimeter;
            this.WebToFlangeUpperRadiusLengthValue.ValueInMillimeter = otherIProf.WebToFlangeUpperRadiusInMillimeter;
            this.WebToFlangeLowerRadiusLengthValue.ValueInMillimeter = otherIProf.WebToFlangeLowerRadiusInMillimeter;
            this.FlangeNoseRadiusLengthValue.ValueInMillimeter = otherIProf.FlangeNoseRadiusInMillimeter;
            // The angle goes through its public setter, which also marks the dimensions as
            // updated.
            this.FlangeNeckAngleInDegrees = otherIProf.FlangeNeckAngleInDegrees;
        }

        /// <summary>
        /// Duplicates object and returns interface
        /// </summary>
        /// <returns>Copy of this object</returns>
        public override IDimensionInterface CopyThis()
        {
            // Object initializer assignments run in the written order. Main flange width and main
            // radius come before their upper and lower parts because their setters overwrite those
            // parts.
            var otherDimensions = new DimensionsForIprofile()
            {
                UpperAdditionalFlangeWidthInMillimeter = this.UpperAddFlangeWidthLengthValue.ValueInMillimeter,
                UpperAdditionalFlangeThicknessInMillimeter = this.UpperAddFlangeThicknessLengthValue.ValueInMillimeter,
                LowerAdditionalFlangeWidthInMillimeter = this.LowerAddFlangeWidthLengthValue.ValueInMillimeter,
                LowerAdditionalFlangeThicknessInMillimeter = this.LowerAddFlangeThicknessLengthValue.ValueInMillimeter,
                ProfileHeightInMillimeter = this.ProfileHeightLengthValue.ValueInMillimeter,
                WebThicknessInMillimeter = this.WebThicknessLengthValue.ValueInMillimeter,                
                FlangeWidthInMillimeter = this.FlangeWidthLengthValue.ValueInMillimeter,
                FlangeWidthUpperInMillimeter = this.FlangeWidthUpperLengthValue.ValueInMillimeter,
                FlangeWidthLowerInMillimeter = this.FlangeWidthLowerLengthValue.ValueInMillimeter,
                FlangeThicknessInMillimeter = this.FlangeThicknessLengthValue.ValueInMillimeter,
                FlangeThicknessUpperInMillimeter = this.FlangeThicknessUpperLengthValue.ValueInMillimeter,
                FlangeThicknessLowerInMillimeter = this.FlangeThicknessLowerLengthValue.ValueInMillimeter,
                WebToFlangeRadiusInMillimeter = this.WebToFlangeRadiusLengthValue.ValueInMillimeter,
                WebToFlangeUpperRadiusInMillimeter = this.WebToFlangeUpperRadiusLengthValue.ValueInMillimeter,
                WebToFlangeLowerRadiusInMillimeter = this.WebToFlangeLowerRadiusLengthValue.ValueInMillimeter,
                FlangeNoseRadiusInMillimeter = this.FlangeNoseRadiusLengthValue.ValueInMillimeter,
                FlangeNeckAngleInDegrees = this.FlangeNeckAngleValue.ValueInDegrees,
                TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateValue.ValueInCubicMeter,
            };
            return otherDimensions;
        }

        /// <summary>
        /// Calculate average between this cross section and other cross section using tapering factor
        /// </summary>
        /// <param name="otherProf"><see cref="IDimensionInterface"/></param>
        /// <param name="taperingFactor">number between 0 and 1</param>
        /// <returns><see cref="IDimensionInterface"/> average between this and other cross section using tapering factor</returns>
        public override IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf, double taperingFactor = 0.5)
        {
            // The start copy brings over every field, including those the blend below does not
            // touch.
            var averageDim = new DimensionsForIprofile();
            averageDim.CopyFrom(this);
            // When the other section is not an I-profile, the result is an unchanged copy of this
            // section, whatever the tapering factor.
            if (otherProf is DimensionsForIprofile)
            {
                var otherDim = (DimensionsForIprofile)otherProf;
                // Each value is blended linearly. Factor 0 gives this section, 1 gives the other,
                // and 0.25 between heights of 300 and 200 mm gives 275 mm.
                averageDim.UpperAddFlangeWidthLengthValue.ValueInMillimeter = UpperAdditionalFlangeWidthInMillimeter + taperingFactor * (otherDim.UpperAdditionalFlangeWidthInMillimeter - UpperAdditionalFlangeWidthInMillimeter);
                averageDim.UpperAddFlangeThicknessLengthValue.ValueInMillimeter = UpperAdditionalFlangeThicknessInMillimeter + taperingFactor * (otherDim.UpperAdditionalFlangeThicknessInMillimeter - UpperAdditionalFlangeThicknessInMillimeter);
                averageDim.LowerAddFlangeWidthLengthValue.ValueInMillimeter = LowerAdditionalFlangeWidthInMillimeter + taperingFactor * (otherDim.LowerAdditionalFlangeWidthInMillimeter - LowerAdditionalFlangeWidthInMillimeter);
                averageDim.LowerAddFlangeThicknessLengthValue.ValueInMillimeter = LowerAddFlangeThicknessLengthValue.ValueInMillimeter + taperingFactor * (otherDim.LowerAdditionalFlangeThicknessInMillimeter - LowerAdditionalFlangeThicknessInMillimeter);
                averageDim.ProfileHeightInMillimeter = ProfileHeightInMillimeter + taperingFactor * (otherDim.ProfileHeightInMillimeter - ProfileHeightInMillimeter);
                averageDim.WebThicknessInMillimeter = WebThicknessInMillimeter + taperingFactor * (otherDim.WebThicknessInMillimeter - WebThicknessInMillimeter);
                // The FlangeWidthInMillimeter setter also overwrites the upper and lower widths,
                // so it must run before the two lines below that restore their own blended values.
                averageDim.FlangeWidthInMillimeter = FlangeWidthInMillimeter + taperingFactor * (otherDim.FlangeWidthInMillimeter - FlangeWidthInMillimeter);
                averageDim.FlangeWidthUpperInMillimeter = FlangeWidthUpperInMillimeter + taperingFactor * (otherDim.FlangeWidthUpperInMillimeter - FlangeWidthUpperInMillimeter);
                averageDim.FlangeWidthLowerInMillimeter = FlangeWidthLowerInMillimeter + taperingFactor * (otherDim.FlangeWidthLowerInMillimeter - FlangeWidthLowerInMillimeter);
                averageDim.FlangeThicknessInMillimeter = FlangeThicknessInMillimeter + taperingFactor * (otherDim.FlangeThicknessInMillimeter - FlangeThicknessInMillimeter);
                averageDim.FlangeThicknessUpperInMillimeter = FlangeThicknessUpperInMillimeter + taperingFactor * (otherDim.FlangeThicknessUpperInMillimeter - FlangeThicknessUpperInMillimeter);
                averageDim.FlangeThicknessLowerInMillimeter = FlangeThicknessLowerInMillimeter + taperingFactor * (otherDim.FlangeThicknessLowerInMillimeter - FlangeThicknessLowerInMillimeter);
                // The WebToFlangeRadiusInMillimeter setter also overwrites the upper and lower
                // radii, so the following two lines must stay after it.
                averageDim.WebToFlangeRadiusInMillimeter = WebToFlangeRadiusInMillimeter + taperingFactor*(otherDim.WebToFlangeRadiusInMillimeter -
                                              WebToFlangeRadiusInMillimeter);
                averageDim.WebToFlangeUpperRadiusInMillimeter = WebToFlangeUpperRadiusInMillimeter + taperingFactor * (otherDim.WebToFlangeUpperRadiusInMillimeter - WebToFlangeUpperRadiusInMillimeter);
                averageDim.WebToFlangeLowerRadiusInMillimeter = WebToFlangeLowerRadiusInMillimeter + taperingFactor * (otherDim.WebToFlangeLowerRadiusInMillimeter - WebToFlangeLowerRadiusInMillimeter);
                averageDim.FlangeNoseRadiusInMillimeter = FlangeNoseRadiusInMillimeter + taperingFactor * (otherDim.FlangeNoseRadiusInMillimeter - FlangeNoseRadiusInMillimeter);
                averageDim.FlangeNeckAngleInDegrees = FlangeNeckAngleInDegrees + taperingFactor * (otherDim.FlangeNeckAngleInDegrees - FlangeNeckAngleInDegrees);
                averageDim.TableZmoduleWithStandardPlateInCubicMeter = TableZmoduleWithStandardPlateInCubicMeter + taperingFactor * (otherDim.TableZmoduleWithStandardPlateInCubicMeter - TableZmoduleWithStandardPlateInCubicMeter);
            }
            return averageDim;
        }

        /// <summary>
        /// Gets outstand of each flange from web.  Sniped profile has different widths of upper and lower flange - minimal is taken
        /// </summary>
        [XmlIgnore]
        internal override PfLengthValue FlangeOutstandLengthValue
        {
            get
            {
                PfLengthValue flangeWidthMinim;
                // The main width is used when positive. Otherwise the narrower flange decides, so
                // upper 100 and lower 80 mm give an outstand of 40 mm.
                if (FlangeWidthLengthValue > 0)
                {
                    flangeWidthMinim = FlangeWidthLengthValue;
                }     
                else
                {
                    flangeWidthMinim = (PfLengthValue)Math.Min(FlangeWidthLowerLengthValue, FlangeWidthUpperLengthValue);
                }

                // Half the width is taken as the outstand on each side of the web, without
                // subtracting the web thickness.
                return (PfLengthValue)(0.5 * flangeWidthMinim);
            }
        }

        /// <summary>
        /// Gets height of web in vertical direction        
        /// </summary>
        [XmlIgnore]
        internal override PfLengthValue WebHeightLengthValue
        {
            get
            {
                // The web height is the overall height minus the upper and lower flange
                // thicknesses, not the main thickness. For 300, 12 and 10 mm it is 278 mm.
                return
                    (PfLengthValue)(ProfileHeightLengthValue - FlangeThicknessUpperLengthValue -
                                      FlangeThicknessLowerLengthValue);
            }
        }

        /// <Summary>
        /// Prints I-beam dimensions
        /// </Summary>
        /// <returns>Formatted section properties as human readcable string</returns>
        public override string ToString()
        {
            // This sets a static display unit shared by every Length, so it also affects output
            // formatted later elsewhere.
            Quantity<Length>.DisplayUnit = Length.Millimeter;
            // The format shows at most three decimals with the invariant culture, so the label
            // does not change with the machine locale.
            string toStr = @"I-beam: " + ProfileHeight.ToString("0.###", CultureInfo.InvariantCulture) + @" x " +
                           FlangeWidth.ToString("0.###", CultureInfo.InvariantCulture) + @" x " +
                           this.WebThickness.ToString("0.###", CultureInfo.InvariantCulture);
            // The flange thickness is added only when it differs from the web thickness. Otherwise
            // the label has three sizes instead of four.
            if (WebThickness != this.FlangeThickness)
            {
                toStr += @" x " + FlangeThickness.ToString("0.###", CultureInfo.InvariantCulture);
            }

            return toStr;
        }
    }
}
