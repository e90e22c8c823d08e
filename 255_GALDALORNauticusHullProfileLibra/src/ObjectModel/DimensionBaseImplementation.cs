using System;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Base class defining all the dimensions of profile
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DimensionsForFlatBar))]
    [XmlInclude(typeof(DimensionsForBulb))]
    [XmlInclude(typeof(DimensionsForLprofile))]
    [XmlInclude(typeof(DimensionsForTprofile))]
    [XmlInclude(typeof(DimensionsForHollowBox))]
    [XmlInclude(typeof(DimensionsForBentCorrugated))]
    [XmlInclude(typeof(DimensionsForWeldCorrugated))]
    [XmlInclude(typeof(DimensionsForCircularTube))]
    [XmlInclude(typeof(DimensionsForCprofile))]
    [XmlInclude(typeof(DimensionsForIprofile))]
    [XmlInclude(typeof(DimensionsForUProfile))]
    [XmlInclude(typeof(DimensionsForSpecifiedProperties))]
    [XmlInclude(typeof(DimensionsForGeneralProfile))]
    public abstract class DimensionBaseImplementation : IDimensionInterface
    {
        #region Variables

        /// <summary>
        /// Length value defining height of the profile.
        /// </summary>
        internal readonly PfLengthValue ProfileHeightLengthValue = new PfLengthValue(0);
        /// <summary>
        /// Length value defining web thickness of the profile.
        /// </summary>
        internal readonly PfLengthValue WebThicknessLengthValue = new PfLengthValue(0);
        /// <summary>
        /// Length value defining flange width of the profile.
        /// </summary>
        internal readonly PfLengthValue FlangeWidthLengthValue = new PfLengthValue(0);
        /// <summary>
        /// Length value defining flange thickness of the profile.
        /// </summary>
        internal readonly PfLengthValue FlangeThicknessLengthValue = new PfLengthValue(0);
        /// <summary>
        /// Length value defining section modulus of the profile.
        /// </summary>
        internal readonly PfSecModValue TableZmoduleWithStandardPlateValue = new PfSecModValue(0);

        #endregion

        #region Constructors

        /// <summary>
        /// Class constructor
        /// </summary>
        protected DimensionBaseImplementation()
        {
            // Sets the profile code to empty so that it is never null after construction.
            RussianCode = string.Empty;
        }

        #endregion

        #region User input data

        #region Float values in metric and imperial units

        /// <summary>
        /// Set by the public setters to flag a user change. It is never cleared inside these
        /// classes.
        /// </summary>
        [XmlIgnore]
        public bool DimensionIsUpdated { get; set; }

        /// <summary>
        /// Flange width of the profile in millimeters.
        /// </summary>
        public virtual double FlangeWidthInMillimeter
        {
            get { return FlangeWidthLengthValue.ValueInMillimeter; }
            set
            {
                FlangeWidthLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Profile height of the profile in millimeters.
        /// </summary>
        public virtual double ProfileHeightInMillimeter
        {
            get { return ProfileHeightLengthValue.ValueInMillimeter; }
            set
            {
                ProfileHeightLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Flange thickness of the profile in millimeters.
        /// </summary>
        public virtual double FlangeThicknessInMillimeter
        {
            get { return FlangeThicknessLengthValue.ValueInMillimeter; }
            set
            {
                FlangeThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Web thickness of the profile in millimeters
        /// </summary>
        public virtual double WebThicknessInMillimeter
        {
            get { return WebThicknessLengthValue.ValueInMillimeter; }
            set
            {
                WebThicknessLengthValue.ValueInMillimeter = value;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Profile height of the profile
        /// </summary>
        [XmlIgnore]
        public Length ProfileHeight
        {
            get { return new Length(ProfileHeightLengthValue.ValueInMeter); }
            set
            {
                ProfileHeightLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Web height of the profile.
        /// </summary>
        [XmlIgnore]
        internal virtual PfLengthValue WebHeightLengthValue
        {
            // By default the whole profile height counts as web height. Profile types with flanges
            // or bends override this.
            get { return ProfileHeightLengthValue; }
        }

        /// <summary>
        /// Flange outstand (width of unsupported part) of the profile.
        /// </summary>
        [XmlIgnore]
        internal virtual PfLengthValue FlangeOutstandLengthValue
        {
            // A PfLengthValue is returned from a plain double, which relies on the implicit
            // conversion in PfLengthValue.
            get { return 0.0; }
        }

        /// <summary>
        /// Flange width of the profile
        /// </summary>
        [XmlIgnore]
        public virtual Length FlangeWidth
        {
            get { return new Length(FlangeWidthLengthValue.ValueInMeter); }
            set
            {
                FlangeWidthLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Web thickness of the profile.
        /// </summary>
        [XmlIgnore]
        public Length WebThickness
        {
            get { return new Length(WebThicknessLengthValue.ValueInMeter); }
            set
            {
                WebThicknessLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        /// <summary>
        /// Flange thickness of the profile.
        /// </summary>
        [XmlIgnore]
        public virtual Length FlangeThickness
        {
            get { return new Length(FlangeThicknessLengthValue.ValueInMeter); }
            set
            {
                FlangeThicknessLengthValue.ValueInMeter = value.Amount;
                DimensionIsUpdated = true;
            }
        }

        #endregion
        
        /// <summary>
        /// Profile code (Applicable for NDS GT only)
        /// </summary>
        public string RussianCode { get; set; }
        
        /// <summary>
        /// Section modulus with CSR standard plate.
        /// </summary>
        [XmlIgnore]
        public SectionModulus TableZmoduleWithStandardPlate
        {
            get { return new SectionModulus(TableZmoduleWithStandardPlateValue.ValueInCubicMeter); }
            // Unlike the other setters, this one does not raise DimensionIsUpdated.
            set { TableZmoduleWithStandardPlateValue.ValueInCubicMeter = value.Amount; }
        }

        /// <summary>
        /// Gets or sets the section modulus in cubic meter.
        /// </summary>
        public double TableZmoduleWithStandardPlateInCubicMeter
        {
            get { return TableZmoduleWithStandardPlateValue.ValueInCubicMeter; }
            set
            {
                TableZmoduleWithStandardPlateValue.ValueInCubicMeter = value;
                DimensionIsUpdated = true;
            }
        }
        #endregion

        /// <summary>
        /// Copies other profile dimensions to this profile dimensions
        /// </summary>
        /// <param name="otherDims">Profile dimensions to copy.</param>
        public virtual void CopyFrom(IDimensionInterface otherDims)
        {
            // The web thickness goes through its public setter, so copying raises
            // DimensionIsUpdated. The other values write their fields directly.
            ProfileHeightLengthValue.ValueInMillimeter = otherDims.ProfileHeightInMillimeter;
            FlangeWidthLengthValue.ValueInMillimeter = otherDims.FlangeWidthInMillimeter;
            WebThicknessInMillimeter = otherDims.WebThicknessInMillimeter;
            FlangeThicknessLengthValue.ValueInMillimeter = otherDims.FlangeThicknessInMillimeter;
            RussianCode = otherDims.RussianCode;
            TableZmoduleWithStandardPlateValue.ValueInCubicMeter =
                otherDims.TableZmoduleWithStandardPlate.Amount;
        }

        /// <summary>
        /// Creates new profile dimension instance as copy of this profile.
        /// </summary>
        /// <returns>Copied profile dimension instance.</returns>
        public virtual IDimensionInterface CopyThis()
        {
            // The base copy is a BasicDimensions, not an instance of the same subtype, so
            // subtype-specific fields are lost unless a subclass overrides this.
            return new BasicDimensions(this);
        }

        /// <summary>
        /// Calculates average dimensions between this and other profile dimensions
        /// </summary>
        /// <param name="otherProf">Other profile dimensions to calculate average with.</param>
        /// <param name="taperingFactor">Tapering factor in calculation, 0 to 1.</param>
        /// <returns>Resulting dimensions.</returns>
        public virtual IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf,
                                                                    double taperingFactor = 0.5)
        {
            // The result takes the type of the other profile, not of this one. Only flat bar,
            // bulb, T and L profiles are handled here.
            IDimensionInterface newProf;
            if (otherProf is DimensionsForFlatBar)
            {
                newProf = new DimensionsForFlatBar();
            }
            else if (otherProf is DimensionsForBulb)
            {
                newProf = new DimensionsForBulb();
            }
            else if (otherProf is DimensionsForTprofile)
            {
                newProf = new DimensionsForTprofile();
            }
            else if (otherProf is DimensionsForLprofile)
            {
                newProf = new DimensionsForLprofile();
            }
            else
            {
                // Any other type of other profile, including a null one, throws here.
                throw new NotImplementedException();
            }

            // This copies the common base values from this profile into the new one, so the other
            // profile's extra fields are not carried over.
            newProf.CopyFrom(this);

            IDimensionInterface P2 = otherProf;
            // The blend goes through the public setters, so the result always has
            // DimensionIsUpdated set. A factor of 0.5 gives the midpoint.
            newProf.ProfileHeightInMillimeter = ProfileHeightInMillimeter +
                taperingFactor*(P2.ProfileHeightInMillimeter - ProfileHeightInMillimeter);
            newProf.WebThicknessInMillimeter = WebThicknessInMillimeter +
                taperingFactor*(P2.WebThicknessInMillimeter - WebThicknessInMillimeter);
            newProf.FlangeWidthInMillimeter = FlangeWidthInMillimeter +
                taperingFactor*(P2.FlangeWidthInMillimeter - FlangeWidthInMillimeter);
            newProf.FlangeThicknessInMillimeter = FlangeThicknessInMillimeter + taperingFactor*
                                                  (P2.FlangeThicknessInMillimeter - FlangeThicknessInMillimeter);
            newProf.TableZmoduleWithStandardPlateInCubicMeter =
                TableZmoduleWithStandardPlateInCubicMeter +
                taperingFactor*
                (P2.
                     TableZmoduleWithStandardPlateInCubicMeter - TableZmoduleWithStandardPlateInCubicMeter);

            return newProf;
        }
    }
}
