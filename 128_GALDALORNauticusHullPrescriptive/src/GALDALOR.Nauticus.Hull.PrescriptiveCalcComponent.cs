/*
 * Models a stiffener for prescriptive rule calculations. It turns the profile dimensions held in
 * StiffenerProperties into a library StiffenerProfile, then derives net, gross and
 * reduced-corrosion section properties from the library's calculation results. These base
 * properties have no attached plate and a web at 90 degrees. They are cached, then extended by
 * AddPlateToProfile, which adds or removes rectangular strips (attached plate, web pieces,
 * flanges) by the parallel axis theorem, with a sine reduction for sloped webs. Corrosion
 * additions, the library profile, the stiffener type and several section moduli are cached lazily,
 * so the setters and reset methods decide when values are recomputed. Span, spacing and effective
 * span values can be overridden while the cross section is iterating.
 */
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using System.Linq;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    #region Files/DLLImporter/PrGeneralStiffenerDLL.cs

    /// <summary>
    /// Abstract stiffener base: subclasses supply yield, angles, the attached plate and the four
    /// corrosion additions, and this class turns the stored profile dimensions into cached section
    /// properties. StiffenerProperties must be assigned before any profile or section value is
    /// read, because GetStiffenerProfile throws when it is null.
    /// </summary>
    [RuleInterfaceVisible("PrGeneralStiffener", "object", false, "The interface to general stiffener")]
    public abstract class PrGeneralStiffener : PrLocalScantling
    {
        #region Interface methods

        /// <summary>
        /// Yield value supplied by the subclass; IterateYield holds a separate override that reads
        /// as non-zero only while the cross section iterates.
        /// </summary>
        public abstract double Yield { get; }

        /// <summary>
        /// Written onto the library profile in GetStiffenerProfile; unlike the web slope it is
        /// never forced to 90 degrees.
        /// </summary>
        protected abstract double FlangeToWebAngleInDegrees { get; }

        /// <summary>
        /// Signed angle between web and plate; the code here uses its absolute value. Angles above
        /// 0.9 and below 74.1, or above 105.9 and below 179.1 degrees, trigger the sine reduction
        /// of section values, e.g. 60 degrees multiplies them by about 0.866.
        /// </summary>
        public abstract double WebSlopeAngleInDegrees { get; }

        /// <returns>
        /// Corrosion addition inlcuding corrosion group factors
        /// </returns>
        protected abstract double GetCorrosionAdditionForWeb();

        /// <returns>
        /// Corrosion addition inlcuding corrosion group factors
        /// </returns>
        protected abstract double GetCorrosionAdditionForPlate();

        /// <returns>
        /// Corrosion addition inlcuding corrosion group factors
        /// </returns>
        protected abstract double GetCorrosionAdditionForFlange();

        /// <returns>
        /// Corrosion addition inlcuding corrosion group factors
        /// </returns>
        protected abstract double GetCorrosionAdditionGeneral();

        /// <summary>
        /// Called once through AttacedPlating, which caches the result.
        /// </summary>
        protected abstract PrPlate GetAttachedPlate();
        #endregion

        #region Fields and properties
        /// <summary>
        /// When true, GetStiffenerFromLibrary asks the library to create a simplified profile from
        /// the dimensions instead of looking one up.
        /// </summary>
        protected bool IsForSimplifiedFiniteElementModelCalculation = false;

        /// <summary>
        /// Web thickness strip removed from the web (with its area and inertia) before plate
        /// properties are computed; zero skips that step.
        /// </summary>
        private double _lateralDeformationAdditionWeb;

        private MPanelObject _stiffener;

        private const double RuleAngleForUseOfPerpendicularStiffener = 75;

        /// <summary>
        /// Compared with the compartment type of the current and adjacent compartments in
        /// IsOnSeaChestBoundary.
        /// </summary>
        private const int SeaTankCompartmentType = 27;
        private const int SeaWaterCompartmentType = 11;

        /// <summary>
        /// Gets the CrossSection stiffener object
        /// </summary>
        protected MPanelObject Stiffener
        {
            get { return _stiffener; }
            set { _stiffener = value; }
        }

        /// <summary>
        /// Gets the script id
        /// </summary>
        public string ScriptId
        {
            // Delegates to the panel object, so Stiffener must be set before ScriptId, Name or
            // Position are read.
            get { return _stiffener.ScriptId; }
        }

        /// <summary>
        /// Gets the name
        /// </summary>
        public string Name
        {
            get { return _stiffener.Name; }
        }

        public MPoint Position
        {
            get
            {
                //$Note:It is assumed the the panel can be described by only two position points.Only the start point is returned
                return _stiffener.Position;
            }
        }


        /// <summary>
        /// Resets per-object state: clears the lateral deformation addition, drops the cached sea
        /// chest result so it is evaluated again, and zeroes the U-profile upper width that
        /// GetStiffenerFromLibrary applies.
        /// </summary>
        protected void InitializePrGenneralStiffener()
        {
            _lateralDeformationAdditionWeb = 0;
            _isSeaChestBoundary = null;
            UProfileB1Value = 0;
        }
        /// <summary>
        /// Override for Spacing, returned only when it exceeds 0.001 and the parent cross section
        /// is iterating; otherwise it reads as 0. For example a stored 0.8 while not iterating
        /// reads 0, so Spacing falls back to its own value. Reading it requires prPanel and its
        /// cross section to be set.
        /// </summary>
        public double IterateSpacing
        {
            get
            {
                if ((_iterateSpacing > 0.001) && (prPanel.prCrossSection.IsIteration))
                {
                    return _iterateSpacing;
                }
                return 0;
            }
            set
            {
                _iterateSpacing = value;
            }
        }
        /// <summary>
        /// Public backing fields for the iteration overrides; a value written here only takes
        /// effect while the matching Iterate property lets it through.
        /// </summary>
        public double _iterateSpacing;
        private double _spacing;

        /// <summary>
        /// Returns the iteration override when it is active (above 0.001) and the stored spacing
        /// otherwise; the setter only changes the stored value.
        /// </summary>
        public virtual double Spacing
        {
            get
            {
                if (IterateSpacing > 0.001)
                {
                    return IterateSpacing;
                }
                return _spacing;
            }
            set
            {
                _spacing = value;
            }
        }

        /// <summary>
        /// Same gating as IterateSpacing: the Span override counts only above 0.001 and while the
        /// cross section iterates.
        /// </summary>
        public double IterateSpan
        {
            get
            {
                if ((_iterateSpan > 0.001) && (prPanel.prCrossSection.IsIteration))
                {
                    return _iterateSpan;
                }
                return 0;
            }
            set
            {
                _iterateSpan = value;
            }
        }
        public double _iterateSpan;
        private double _span;

        /// <summary>
        /// Uses IterateSpan when active, else the stored span, which only this class or subclasses
        /// can set.
        /// </summary>
        public virtual double Span
        {
            get
            {
                if (IterateSpan > 0.001)
                {
                    return IterateSpan;
                }
                return _span;
            }
            protected set { _span = value; }
        }

        /// <summary>
        /// Iteration override for the effective bending span, gated like the other Iterate
        /// properties.
        /// </summary>
        public double IterateEffectiveBendingSpan
        {
            get
            {
                if ((_iterateEffectiveBendingSpan > 0.001) && (prPanel.prCrossSection.IsIteration))
                {
                    return _iterateEffectiveBendingSpan;
                }
                return 0;
            }
            set
            {
                _iterateEffectiveBendingSpan = value;
            }
        }
        public double _iterateEffectiveBendingSpan;
        private double _effectiveBendingSpan;

        /// <summary>
        /// Active override first, then the stored effective bending span.
        /// </summary>
        public virtual double EffectiveBendingSpan
        {
            get
            {
                if (IterateEffectiveBendingSpan > 0.001)
                {
                    return IterateEffectiveBendingSpan;
                }
                return _effectiveBendingSpan;
            }
            protected set { _effectiveBendingSpan = value; }
        }

        /// <summary>
        /// Iteration override for the effective shear span, gated like the other Iterate
        /// properties.
        /// </summary>
        public double IterateEffectiveShearSpan
        {
            get
            {
                if ((_iterateEffectiveShearSpan > 0.001) && (prPanel.prCrossSection.IsIteration))
                {
                    return _iterateEffectiveShearSpan;
                }
                return 0;
            }
            set
            {
                _iterateEffectiveShearSpan = value;
            }
        }
        public double _iterateEffectiveShearSpan;
        private double _effectiveShearSpan;

        /// <summary>
        /// Active override first, then the stored effective shear span.
        /// </summary>
        public virtual double EffectiveShearSpan
        {
            get
            {
                if (IterateEffectiveShearSpan > 0.001)
                {
                    return IterateEffectiveShearSpan;
                }
                return _effectiveShearSpan;
            }
            protected set { _effectiveShearSpan = value; }
        }


        /// <summary>
        /// Set by subclasses; it is the only input to the compartment boundary flags here.
        /// </summary>
        public virtual bool IsWatertight { get; protected set; }

        public virtual bool IsOnCompartmentBoundary
        {
            get
            {
                return IsWatertight;
            }
        }

        /// <summary>
        /// IsCompartmentBoundary returns IsOnCompartmentBoundary, which by default returns
        /// IsWatertight, so overriding either virtual property changes both answers.
        /// </summary>
        public override bool IsCompartmentBoundary
        {
            get
            {
                return IsOnCompartmentBoundary;
            }
        }

        public bool IsOnTankBoundary
        {
            get
            {
                return OnTankBoundary();
            }
        }

        /// <summary>
        /// Leaves the tank classification to PcCompartmentHelper, passing the boundary flag and
        /// both compartments.
        /// </summary>
        private bool OnTankBoundary()
        {
            return PcCompartmentHelper.OnTankBoundary(IsOnCompartmentBoundary, this.GetCurrentCsisCompartment(), this.GetAdjacentCsisCompartment());
        }

        public bool IsOnDryBulkCargoHoldBoundary
        {
            get
            {
                // Classified by the same helper, from the same boundary flag and compartments.
                return PcCompartmentHelper.IsOnDryBulkCargoHoldBoundary(IsOnCompartmentBoundary, this.GetCurrentCsisCompartment(), this.GetAdjacentCsisCompartment());
            }
        }

        public bool IsAtContainerHold
        {
            get
            {
                // Reads the flag from the attached plate, which is fetched and cached on first
                // use.
                return AttacedPlating.IsContainerHoldBoundary;
            }
        }

        /// <summary>
        /// Cached result of IsOnSeaChestBoundary; null means not yet evaluated, and
        /// InitializePrGenneralStiffener resets it to null.
        /// </summary>
        private bool? _isSeaChestBoundary;
        public bool IsOnSeaChestBoundary
        {
            get
            {
                // Once computed the answer is kept, so later compartment changes are not seen
                // until the cache is reset.
                if (_isSeaChestBoundary.HasValue)
                {
                    return _isSeaChestBoundary.Value;
                }
                bool seaChestIsAdjacent = false;
                bool seaChestIsCurrent = false;

                // True when the current compartment has the sea tank type; the adjacent side then
                // counts as sea-chest-adjacent if it is missing or has the sea water type.
                bool seaChestIsCurrentCompCurrent = (this.GetCurrentCsisCompartment() != null && this.GetCurrentCsisCompartment().GetCCompAttr.mCSRCompartmentType == SeaTankCompartmentType);
                if (seaChestIsCurrentCompCurrent)
                {
                    if (this.GetAdjacentCsisCompartment() == null)
                    {
                        seaChestIsAdjacent = true;
                    }
                    else if (this.GetAdjacentCsisCompartment() != null && this.GetAdjacentCsisCompartment().GetCCompAttr.mCSRCompartmentType == SeaWaterCompartmentType)
                    {
                        seaChestIsAdjacent = true;
                    }
                }
                // Same check with the roles swapped: the adjacent compartment is the sea tank and
                // the current side is missing or sea water.
                bool seaChestIsAdjacentCompCurrent = (this.GetAdjacentCsisCompartment() != null && this.GetAdjacentCsisCompartment().GetCCompAttr.mCSRCompartmentType == SeaTankCompartmentType);
                if (seaChestIsAdjacentCompCurrent)
                {
                    if (this.GetCurrentCsisCompartment() == null)
                    {
                        seaChestIsCurrent = true;
                    }
                    else if (this.GetCurrentCsisCompartment() != null && this.GetCurrentCsisCompartment().GetCCompAttr.mCSRCompartmentType == SeaWaterCompartmentType)
                    {
                        seaChestIsCurrent = true;
                    }
                }

                // A boundary counts only when exactly one side has the sea tank type and the other
                // side is present and not sea water. For example, a sea tank on the current side
                // next to a compartment of any other type gives true, while a missing adjacent
                // compartment gives false.
                if (seaChestIsCurrentCompCurrent && !seaChestIsAdjacentCompCurrent && !seaChestIsAdjacent)
                {
                    _isSeaChestBoundary = true;
                    return _isSeaChestBoundary.Value;
                }
                // Symmetric case with the sea tank on the adjacent side.
                if (seaChestIsAdjacentCompCurrent && !seaChestIsCurrentCompCurrent && !seaChestIsCurrent)
                {
                    _isSeaChestBoundary = true;
                    return _isSeaChestBoundary.Value;
                }
                {
                    // Every other combination is stored as false, including sea tank on both sides
                    // or on neither.
                    _isSeaChestBoundary = false;
                    return _isSeaChestBoundary.Value;
                }
            }
        }

        protected override double HeightAboveFreeboard
        {
            // Positive when the load calculation point lies above the freeboard height at side,
            // e.g. Z 14.5 with freeboard height 12.0 gives 2.5.
            get { return this.LCP.Position.Z - this.prPanel.prCrossSection.FreeboardHeightAtSide; }
        }

        private string _dimensionString;
        public string DimensionsString
        {
            get
            {
                // Cached after the first read; SetGeneralStiffenerProperties clears it so a
                // dimension change rebuilds the string. Unlike the dimension getters below, this
                // one does not check StiffenerProperties for null.
                if (_dimensionString != null)
                {
                    return _dimensionString;
                }
                return _dimensionString = StiffenerProperties.DimensionsString;
            }
        }

        public double Height
        {
            get
            {
                // Gross dimensions come straight from StiffenerProperties; each of these getters
                // returns 0 while those properties are null.
                if (StiffenerProperties != null)
                {
                    return StiffenerProperties.h;
                }
                return 0;
            }
        }

        public double WebThickness
        {
            get
            {
                if (StiffenerProperties != null)
                {
                    return StiffenerProperties.tw;
                }
                return 0;
            }
            // Assignments are ignored; the value always comes from StiffenerProperties.
            set { }
        }

        public double WebThicknessNet
        {
            get
            {
                if (StiffenerProperties != null)
                {
                    // Net value is the gross thickness less the web corrosion addition, clamped at
                    // 0: 10 mm with a 1.5 mm addition gives 8.5 mm, and an addition of 12 mm gives
                    // 0.
                    return Math.Max(StiffenerProperties.tw - CorrosionAdditionWeb, 0);
                }
                return 0;
            }
        }

        public double FlangeBreadth
        {
            get
            {
                if (StiffenerProperties != null)
                {
                    return StiffenerProperties.bf;
                }
                return 0;
            }
        }

        public double FlangeBreadthNet
        {
            get
            {
                if (StiffenerProperties != null)
                {
                    // Subtracts CorrosionAdditionWeb from the stored flange breadth and clamps the
                    // result at 0.
                    return Math.Max(StiffenerProperties.bf - CorrosionAdditionWeb, 0);
                }
                return 0;
            }
        }

        public double FlangeThickness
        {
            get
            {
                if (StiffenerProperties != null)
                {
                    return StiffenerProperties.tf;
                }
                return 0;
            }
            set { }
        }

        public double FlangeThicknessNet
        {
            get
            {
                if (StiffenerProperties != null)
                {
                    // Flange thickness less the flange corrosion addition, which for flat-bar
                    // profiles equals the web addition.
                    return Math.Max(StiffenerProperties.tf - CorrosionAdditionFlange, 0);
                }
                return 0;
            }
        }


        /// <summary>
        /// Starts from half the flange outstand beyond the web for angles and flat bars, e.g. bf
        /// 100 and tw 10 give 45, and from the same value less 12 for T-bars. Other stiffener types
        /// start at 0. Library profile types then adjust it: open U profiles subtract a further 12,
        /// the collar variants replace it with fixed values, and every other type keeps the first
        /// result.
        /// </summary>
        public double FlangeEccentricity
        {
            get
            {
                double eccentricity = 0;
                if (this.StiffenerType == StiffenerTypeEnum.RolledAngles || this.StiffenerType == StiffenerTypeEnum.FlatBar)
                {
                    //$Note:web flanges
                    eccentricity = (this.FlangeBreadth - this.WebThickness) / 2;
                }
                else if (this.StiffenerType == StiffenerTypeEnum.TBar)
                {
                    //$Note:open profile with slot
                    eccentricity = (this.FlangeBreadth - this.WebThickness) / 2 - 12;
                }
                // Reading Profile may trigger a library lookup and caches the result.
                var libraryProfile = Profile;
                if (libraryProfile != null)
                {
                    ProfileType profileType = libraryProfile.ProfileType;
                    if (profileType == ProfileType.U_Open_Profile)
                    {
                        //- Followed old way due to not known exactly why
                        eccentricity -= 12;
                    }
                    else if (profileType == ProfileType.U_Profile_With_LeftCollar)
                    {
                        //- Followed old way due to not known exactly why
                        eccentricity = 15.72;
                    }
                    else if (profileType == ProfileType.U_Profile_With_RightCollar)
                    {
                        //- Followed old way due to not known exactly why
                        eccentricity = 16.62;
                    }
                    else if (profileType == ProfileType.L_Profile_With_LeftCollar)
                    {
                        //- Followed old way due to not known exactly why
                        eccentricity = 0;
                    }
                    else if (profileType == ProfileType.L_Profile_With_RightCollar)
                    {
                        //- Followed old way due to not known exactly why
                        eccentricity = 0;
                    }
                }
                return eccentricity;
            }
        }

        /// <summary>
        /// Upper width written into U profiles under plate when they are fetched, so it must be set
        /// before Profile or any section property is first read.
        /// </summary>
        public double UProfileB1Value { get; set; }

        /// <summary>
        /// Source of every stored dimension used here; it must be assigned before profile or
        /// section values are read.
        /// </summary>
        protected MStiffenerProperties StiffenerProperties { get; set; }

        public double IterateYield
        {
            get
            {
                if ((_iterateYield > 0.001) && (prPanel.prCrossSection.IsIteration))
                {
                    return _iterateYield;
                }
                return 0;
            }
            set
            {
                _iterateYield = value;
            }
        }
        public double _iterateYield;

        /// <summary>
        /// Cached library profile resolved without forcing the web to 90 degrees;
        /// resetProfileForIterate clears it.
        /// </summary>
        private StiffenerProfile _libProf;
        protected StiffenerProfile Profile
        {
            get
            {
                if (_libProf != null)
                {
                    return _libProf;
                }
                return _libProf = GetStiffenerProfile();
            }
        }
        /// <summary>
        /// Clears the cached profile, the stiffener type and all three base section caches, so the
        /// next read resolves the profile again from the current dimensions. Call it after changing
        /// StiffenerProperties, because SetGeneralStiffenerProperties does not clear these caches.
        /// </summary>
        public void resetProfileForIterate()
        {
            _libProf = null;
            _stiffenerType = null;
            ResetStiffenerPropertiesCache();
        }


        /// <param name="forcePerpendicular">
        /// Used to force a 90 degree attachment when calculation the stiffener
        /// with a normal perpendicular.
        /// </param>
        public StiffenerProfile GetStiffenerProfile(bool forcePerpendicular = false)
        {
            // Thrown before the identification data is built, because building it reads every
            // stored dimension.
            if (StiffenerProperties == null)
                throw new NullReferenceException("MStiffenerProperties are null.");

            IdentificationData stiffenerIdentificationData = GetStiffenerIdentificationData();

            var libProfile = GetStiffenerFromLibrary(stiffenerIdentificationData);
            // A profile the library cannot supply gives null, and readers of Profile then see
            // null.
            if (libProfile == null)
                return null;
            // Both angles are written onto the returned library object before it is handed out.
            libProfile.FlangeToWebAngleInDegrees = FlangeToWebAngleInDegrees;

            // Forced profiles use a perpendicular web. GetStiffenerProperties always forces it, so
            // base section values ignore the slope, and any slope effect is applied later by sine
            // reduction.
            libProfile.WebSlopeAngleInDegrees = (forcePerpendicular)
                                                    ? 90
                                                    : Math.Abs(WebSlopeAngleInDegrees);

            return libProfile;
        }

        /// <summary>
        /// Returns the identification data object from the internal stiffenerProperties
        /// </summary>
        protected IdentificationData GetStiffenerIdentificationData(bool checkForRequiredHeight = false)
        {
            // Casts the stored integer profile type back to the library enum and packs it with the
            // code and the four gross dimensions.
            var stiffenerInfo = new IdentificationData((GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType)StiffenerProperties.StType,
                StiffenerProperties.RussianCode, StiffenerProperties.h, StiffenerProperties.bf,
                StiffenerProperties.tw, StiffenerProperties.tf);
            return stiffenerInfo;
        }

        protected StiffenerProfile GetStiffenerFromLibrary(IdentificationData stiffenerIdentificationData)
        {

            StiffenerProfile stiffenerProfile;
            if (!IsForSimplifiedFiniteElementModelCalculation)
            {
                stiffenerProfile = Library.GetProfile(stiffenerIdentificationData);
            }
            else
            {
                stiffenerProfile = Library.CreateNewSimplifiedProfile(stiffenerIdentificationData);
            }

            // U profiles under plate take their upper width from UProfileB1Value; any other type,
            // or a null profile, passes through unchanged.
            if ((stiffenerProfile != null) && (stiffenerProfile.ProfileType == ProfileType.UProfileUnderPlate))
            {
                var dims = stiffenerProfile.Dimension as DimensionsForUProfile;
                if (dims != null)
                {
                    dims.UpperWidthInMillimeter = UProfileB1Value;
                }
            }

            return stiffenerProfile;
        }

        /// <summary>
        /// Writes new gross dimensions into the existing StiffenerProperties, which must not be
        /// null. It also clears the lateral deformation addition, the cached dimension string and
        /// the profile type name so these are read again. The cached library profile and base
        /// sections stay until resetProfileForIterate or ResetStiffenerPropertiesCache runs.
        /// </summary>
        public void SetGeneralStiffenerProperties(GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType stType, double h, double bf, double tw, double tf, string russianCode)
        {
            StiffenerProperties.StType = (int)stType;
            StiffenerProperties.RussianCode = russianCode;
            StiffenerProperties.h = h;
            StiffenerProperties.bf = bf;
            StiffenerProperties.tw = tw;
            StiffenerProperties.tf = tf;
            // Sets the field directly, so the property setter's inertia invalidation does not run
            // here.
            _lateralDeformationAdditionWeb = 0;
            // An empty string is the marker that makes ProfileTypeName read again from
            // StiffenerProperties.
            _profileTypeName = "";
            _dimensionString = null;
        }
        /// <summary>
        /// plate and web have to be scalet with this value to compensate lateral deformation of the side panel
        /// </summary>
        public double LateralDeformationAdditionWeb
        {
            get { return _lateralDeformationAdditionWeb; }
            set
            {
                // Changing the value zeroes the cached net inertia so it is recomputed; setting
                // the same value keeps it.
                if (_lateralDeformationAdditionWeb != value)
                    netMomentOfInertiaAxisParallelToPlateEffectiveWidth = 0;
                _lateralDeformationAdditionWeb = value;
            }
        }

        public double CorrosionAdditionWeb
        {
            // Fetched lazily from the subclass and cached. An assigned value overrides the
            // subclass result until ResetS11AProperties sets the cache back to null.
            get { return corrosionAdditionForWeb ?? (corrosionAdditionForWeb = GetCorrosionAdditionForWeb()).Value; }
            set { corrosionAdditionForWeb = value; }
        }
        public double CorrosionAdditionPlate
        {
            get { return corrosionAdditionForPlate ?? (corrosionAdditionForPlate = GetCorrosionAdditionForPlate()).Value; }
            set { corrosionAdditionForPlate = value; }
        }
        public double CorrosionAdditionFlange
        {
            get
            {
                // Flat bars have no separate flange, so their flange addition is the web addition.
                // This check runs before the cache and reads Profile, which may trigger a library
                // lookup.
                if ((Profile != null) && (Profile.Category == ProfileCategory.FlatBarsCategory))
                {
                    return CorrosionAdditionWeb;
                }
                return corrosionAdditionForFlange ?? (corrosionAdditionForFlange = GetCorrosionAdditionForFlange()).Value;
            }
            set { corrosionAdditionForFlange = value; }
        }
        public double CorrosionAdditionGeneral
        {
            get { return corrosionAdditionGeneral ?? (corrosionAdditionGeneral = GetCorrosionAdditionGeneral()).Value; }
            set { corrosionAdditionGeneral = value; }
        }

        /// <summary>
        /// Null means not yet computed; ResetS11AProperties clears the web, flange and plate values
        /// but leaves the general one.
        /// </summary>
        protected double? corrosionAdditionForWeb;
        protected double? corrosionAdditionForPlate;
        protected double? corrosionAdditionForFlange;
        protected double? corrosionAdditionGeneral;

        protected double plateNetThickness;
        protected double plateGrossThickness;
        protected double plateEffectiveWidth;
        protected double netAreaWithPlate;
        /// <summary>
        /// In these three cached values, zero or less means not computed; the plate width, gross
        /// thickness and lateral deformation setters reset them to 0.
        /// </summary>
        protected double netMomentOfInertiaAxisParallelToPlateEffectiveWidth;
        protected double grossSectionModulusTopOfStiffenerPlateEffectiveWidth;
        protected double grossSectionModulusBottomOfStiffenerPlateEffectiveWidth;

        public double GrossArea
        {
            get
            {
                // Comes from the gross base section, built with all corrosion additions at zero;
                // its field is named NetArea but holds the gross value.
                return GrossStiffenerProperties.NetArea;
            }
        }

        public double NetArea
        {
            // Net area of the stiffener alone, with no attached plate, from the net base section.
            get { return NetStiffenerProperties.NetArea; }
        }

        public double PlateNetThickness
        {
            get { return plateNetThickness; }
            set
            {
                // The value is always stored; unlike the plate width setter, this setter resets no
                // cached inertia or modulus.
                if (Math.Abs(plateNetThickness - value) > 0.001)
                    plateNetThickness = value;
                plateNetThickness = value;
            }
        }

        public double PlateGrossThickness
        {
            get { return plateGrossThickness; }
            set
            {
                // A change above 0.001 drops both cached gross section moduli so they are rebuilt
                // with the new thickness; the value is stored in any case.
                if (Math.Abs(plateGrossThickness - value) > 0.001)
                {
                    grossSectionModulusTopOfStiffenerPlateEffectiveWidth = 0;
                    grossSectionModulusBottomOfStiffenerPlateEffectiveWidth = 0;
                }
                plateGrossThickness = value;
            }
        }

        public double PlateEffectiveWidth
        {
            get { return plateEffectiveWidth; }
            set
            {
                // Changes of 0.1 or less are ignored and not stored, e.g. 600 to 600.05 keeps 600.
                // Larger changes store the width and clear the cached net inertia and both gross
                // moduli.
                if (Math.Abs(plateEffectiveWidth - value) > 0.1)
                {
                    plateEffectiveWidth = value;
                    netMomentOfInertiaAxisParallelToPlateEffectiveWidth = 0;
                    grossSectionModulusTopOfStiffenerPlateEffectiveWidth = 0;
                    grossSectionModulusBottomOfStiffenerPlateEffectiveWidth = 0;
                }
            }
        }

        public double PlateEffectiveWidthYield { get; set; }

        public double NetMomentOfInertiaNAParallelToPlate
        {
            get
            {
                // Stiffener alone, with no plate and the actual web slope, so sloped webs get the
                // sine-reduced inertia.
                return GetNetPropertiesWithPlate(0, 0, WebSlopeAngleInDegrees).NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
            }
        }
        public double NetMomentOfInertiaNAParallelToPlateEffectiveWidth
        {
            get
            {
                // When no positive value is cached, it is computed on each read from the current
                // net plate thickness and effective width, without being stored.
                if (netMomentOfInertiaAxisParallelToPlateEffectiveWidth <= 0)
                {
                    //***CrossSection really need effective width plate, as lateral load plate fields are not counted as real structure members (double counting). ***
                    //If we have a problem later in file structure analysis, we need to separate this and fin out who need this values for what purpose
                    return GetNetPropertiesWithPlate(plateNetThickness, plateEffectiveWidth, WebSlopeAngleInDegrees).NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
                }
                return netMomentOfInertiaAxisParallelToPlateEffectiveWidth;
            }
        }

        public double NetMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate()
        {
            // Uses the net plate and a 90 degree angle, so no slope reduction applies.
            return GetNetPropertiesWithPlate(PlateNetThickness, PlateEffectiveWidth, 90).NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
        }

        public double GrossMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate()
        {
            // Same as the net version, but from the gross base section and the gross plate
            // thickness.
            return GetGrossPropertiesWithPlate(PlateGrossThickness, PlateEffectiveWidth, 90).NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
        }

        public double GrossSectionModulusPlateEffectiveWidth
        {
            get
            {
                // The governing gross modulus is the smaller of the two fibre values, each cached
                // separately.
                return Math.Min(GrossSectionModulusBottomOfStiffenerPlateEffectiveWidth, GrossSectionModulusTopOfStiffenerPlateEffectiveWidth);
            }
        }

        public double GrossSectionModulusTopOfStiffenerPlateEffectiveWidth
        {
            get
            {
                if (grossSectionModulusTopOfStiffenerPlateEffectiveWidth <= 0)
                {
                    // Computed with the gross plate at the actual slope, and kept until the plate
                    // thickness or width setter clears it.
                    var nProp = GetGrossPropertiesWithPlate(plateGrossThickness, plateEffectiveWidth, WebSlopeAngleInDegrees);
                    grossSectionModulusTopOfStiffenerPlateEffectiveWidth = nProp.NetSectionModulusTopOfStiffenerPlateEffectiveWidth;
                }
                return grossSectionModulusTopOfStiffenerPlateEffectiveWidth;
            }
        }

        public double GrossSectionModulusBottomOfStiffenerPlateEffectiveWidth
        {
            get
            {
                if (grossSectionModulusBottomOfStiffenerPlateEffectiveWidth <= 0)
                {
                    var nProp = GetGrossPropertiesWithPlate(plateGrossThickness, plateEffectiveWidth, WebSlopeAngleInDegrees);
                    grossSectionModulusBottomOfStiffenerPlateEffectiveWidth = nProp.NetSectionModulusBottomOfStiffenerPlateEffectiveWidth;
                }
                return grossSectionModulusBottomOfStiffenerPlateEffectiveWidth;
            }
        }

        [Obsolete]
        public double NetSectionModulusOfStiffenerPerpendicularToAttachedPlate()
        {
            // Net modulus with a perpendicular web, taking the smaller of the top and bottom
            // values.
            var nProp = GetNetPropertiesWithPlate(plateNetThickness, plateEffectiveWidth, 90);
            return Math.Min(nProp.NetSectionModulusBottomOfStiffenerPlateEffectiveWidth, nProp.NetSectionModulusTopOfStiffenerPlateEffectiveWidth);
        }

        [Obsolete]
        public double TresSectionModulusOfStiffenerPerpendicularToAttachedPlate()
        {
            // Reduced-corrosion variant: the base comes from the tres cache with 0.5 mm additions,
            // and the plate is thinned by 0.5 from its gross thickness.
            var tProp = GetNetPropertiesWithPlate(plateGrossThickness - 0.5, plateEffectiveWidth, 90, true);
            return Math.Min(tProp.NetSectionModulusBottomOfStiffenerPlateEffectiveWidth, tProp.NetSectionModulusTopOfStiffenerPlateEffectiveWidth);
        }

        [Obsolete]
        public double GrossSectionModulusOfStiffenerPerpendicularToAttachedPlate()
        {
            // Gross counterpart, perpendicular web, smaller of the top and bottom values.
            var nProp = GetGrossPropertiesWithPlate(plateGrossThickness, plateEffectiveWidth, 90);
            return Math.Min(nProp.NetSectionModulusBottomOfStiffenerPlateEffectiveWidth, nProp.NetSectionModulusTopOfStiffenerPlateEffectiveWidth);
        }

        /// <summary>
        /// Plain stored values; nothing in this class computes them.
        /// </summary>
        public double ActualNetSectionModulusYielding { get; set; }

        public double ActualTresSectionModulusYielding { get; set; }

        public double ActualGrossSectionModulusYielding { get; set; }

        #endregion

        #region Folling properties are Hopefully not needed anymore

        public StiffenerTypeEnum StiffenerType
        {
            get
            {
                // Derived once from the stored integer type and cached. If StiffenerProperties is
                // null at that time, Undefined is cached until resetProfileForIterate runs.
                if ((_stiffenerType == null) || (_stiffenerType == null))
                {
                    _stiffenerType = (StiffenerProperties == null)
                                         ? StiffenerTypeEnum.Undefined
                                         : PrUtils.GetStiffenerType(StiffenerProperties.StType);
                }
                return _stiffenerType.Value;
            }
        }
        private StiffenerTypeEnum? _stiffenerType;

        public string ProfileTypeName
        {
            get
            {
                // An empty string acts as not loaded, so an empty name from StiffenerProperties is
                // read again on every call.
                if (_profileTypeName == String.Empty && (StiffenerProperties != null))
                {
                    _profileTypeName = StiffenerProperties.ProfileTypeName;
                }
                return _profileTypeName;
            }
        }
        private string _profileTypeName = String.Empty;

        public double EquivalentBulbFlangeThickness
        {
            get
            {
                // For bulbs the base sections hold the library's equivalent flange, so these
                // report that equivalent rather than the stored tf and bf.
                return GrossStiffenerProperties.FlangeThicknessNet;
            }
        }

        public double EquivalentBulbFlangeThicknessNet
        {
            get
            {
                return NetStiffenerProperties.FlangeThicknessNet;
            }
        }

        public double EquivalentBulbFlangeBreadth
        {
            get
            {
                return GrossStiffenerProperties.FlangeBreadthNet;
            }
        }

        public double EquivalentBulbFlangeBreadthNet
        {
            get
            {
                return NetStiffenerProperties.FlangeBreadthNet;
            }
        }

        public bool IsBulbProfile
        {
            get
            {
                // True only for the bulb stiffener type.
                return StiffenerType == StiffenerTypeEnum.Bulb ||
                      (StiffenerType == StiffenerTypeEnum.Bulb &&
                      (StiffenerProperties.Form == 'A' || StiffenerProperties.Form == 'Y'));
            }
        }
        public PrPlate AttacedPlating
        {
            get
            {
                // Fetched once from the subclass; nothing here clears it.
                if (_attachedPlate != null)
                {
                    return _attachedPlate;
                }
                return _attachedPlate = GetAttachedPlate();
            }
        }
        private PrPlate _attachedPlate;

        #region Slenderness
        /// <summary>
        /// Results from slenderness determination 
        /// </summary>
        protected List<object> slendernessResults;

        /// <summary>
        /// Null results are dropped; the list must already exist when this is called.
        /// </summary>
        public void AddSlendernessResult(object result)
        {
            if (result != null)
            {
                slendernessResults.Add(result);
            }
        }
        #endregion

        /// <summary>
        /// Resets baseline required properties
        /// </summary>
        public void ResetS11AProperties()
        {
            // Clears the web, flange and plate corrosion caches and the net and gross base
            // sections, so they follow new corrosion inputs. The general addition, the tres base
            // section and the library profile stay cached.
            corrosionAdditionForWeb = null;
            corrosionAdditionForFlange = null;
            corrosionAdditionForPlate = null;
            _nettoStiffProp = null;
            _grossStiffProp = null;
        }

        #endregion

        #region virtuals from PrLocalScantling for now
        /// <summary>
        /// Return 0 unless a subclass overrides them.
        /// </summary>
        public virtual double MaxY { get { return 0; } }
        public virtual double MinY { get { return 0; } }
        public virtual double MaxZ { get { return 0; } }
        public virtual double MinZ { get { return 0; } }
        #endregion






        #region Calculate Topbracket for stiffeners


        /* *************************************************************
        * 
        * Properties for cargo engineering (Global and Local FEM:S) 
        * 
        ***************************************************************/


        public override bool IsStructureAboveFreeboardDeckNotContributingToLongitudinalStrength
        {
            get
            {
                // Counts only structure above the freeboard deck whose attached plating has a
                // bending efficiency below 0.1.
                return this.IsStructureAboveFreeboardDeck && (AttacedPlating.BendingEfficiency < 0.1);
            }
        }

        /// <summary>
        /// Net base section without plate, built on first read with the subclass corrosion
        /// additions subtracted.
        /// </summary>
        private SectionVariableProperties _nettoStiffProp;
        protected SectionVariableProperties NetStiffenerProperties
        {
            get
            {
                if (_nettoStiffProp == null)
                {
                    _nettoStiffProp = GetStiffenerProperties(true);
                }
                return _nettoStiffProp;
            }
        }
        /// <summary>
        /// Base section built with fixed 0.5 mm additions instead of the subclass values.
        /// </summary>
        private SectionVariableProperties _tresStiffProp;
        protected SectionVariableProperties TresStiffenerProperties
        {
            get
            {
                if (_tresStiffProp == null)
                {
                    _tresStiffProp = GetStiffenerProperties(true, true);
                }
                return _tresStiffProp;
            }
        }
        private SectionVariableProperties _grossStiffProp;

        protected SectionVariableProperties GrossStiffenerProperties
        {

            get
            {
                // Gross base section, built with all corrosion additions at zero.
                return _grossStiffProp ?? (_grossStiffProp = GetStiffenerProperties(false));
            }
        }

        /// <summary>
        /// Clears all three base sections so the next read rebuilds them from the current profile
        /// and corrosion additions.
        /// </summary>
        public void ResetStiffenerPropertiesCache()
        {
            _nettoStiffProp = null;
            _grossStiffProp = null;
            _tresStiffProp = null;
        }
        /// <summary>
        /// Builds a base section without attached plate. It takes a perpendicular-web profile from
        /// the library, sets the corrosion additions on it, reads the library's calculated section
        /// and converts the areas and moduli. The profile must resolve in the library, since its
        /// members are read directly.
        /// </summary>
        private SectionVariableProperties GetStiffenerProperties(bool subtractCorrosion, bool useOnlytres = false)
        {
            var returnValue = new SectionVariableProperties();
            var libProf = GetStiffenerProfile(true);

            if (subtractCorrosion)
            {
                // Net case: the subclass web and flange additions go to the library, and the tres
                // case overwrites both with 0.5 mm.
                libProf.CorrosionAdditionFlangeInMilliMeter = CorrosionAdditionFlange;
                libProf.CorrosionAdditionWebInMilliMeter = CorrosionAdditionWeb;
                if (useOnlytres)
                {
                    libProf.CorrosionAdditionFlangeInMilliMeter = 0.5;
                    libProf.CorrosionAdditionWebInMilliMeter = 0.5;
                }
                // With a plate corrosion addition, a plate strip is modelled whose gross thickness
                // and corrosion addition both equal that addition and whose width equals the net
                // web thickness; the tres case repeats this with 0.5 mm.
                if (CorrosionAdditionPlate > 0)
                {
                    libProf.CorrosionAdditionPlateInMilliMeter = CorrosionAdditionPlate;
                    libProf.PlateBruttoThicknessInMilliMeter = CorrosionAdditionPlate;
                    //$Note: Plate Effective width must be the same as web height to compensate local bending in z-axis direction.
                    libProf.PlateEffectiveWidthInMilliMeter = libProf.NetWebThicknessInMilliMeter;
                    libProf.PlateTotalWidthInMillimeter = libProf.NetWebThicknessInMilliMeter; //$Note: For output
                    if (useOnlytres)
                    {
                        libProf.CorrosionAdditionPlateInMilliMeter = 0.5;
                        libProf.PlateBruttoThicknessInMilliMeter = 0.5;
                        //$Note: Plate Effective width must be the same as web height to compensate local bending in z-axis direction.
                        libProf.PlateEffectiveWidthInMilliMeter = libProf.NetWebThicknessInMilliMeter;
                        libProf.PlateTotalWidthInMillimeter = libProf.NetWebThicknessInMilliMeter; //$Note: For output
                    }
                }
            }
            else
            {
                //$Note: GS = TCorrosion - Werte komplett ohne CorrAdd!! (GALDALOR.Unicus.Hull.ProfileLibrary.Library.GetProfile(iD) liefert immer Korrosionsaddition mit !!!)
                libProf.CorrosionAdditionFlangeInMilliMeter = 0;
                libProf.CorrosionAdditionWebInMilliMeter = 0;
                libProf.CorrosionAdditionPlateInMilliMeter = 0;
            }

            // Set before the calculation results are read, so the library uses its simplified
            // section modulus method for them.
            libProf.UseSimplifiedSectionModulusCalculation = true;


            var section = libProf.ResultsFromCalculation;
            double flangeWidth;
            double flangeThickness;
            double webArea = 0;
            // Bulbs use the library's equivalent flange and leave its thickness out of the web
            // area. For example web height 200, web thickness 10 and equivalent flange thickness
            // 20 give (200 - 20) * 10 / 100 = 18, against 200 * 10 / 100 = 20 for a flanged
            // profile with the same web.
            if (libProf.Category == ProfileCategory.BulbsCategory)
            {
                flangeWidth = section.EquivFlangeWidthInMillimeter;
                flangeThickness = section.EquivFlangeThickInMillimeter;
                webArea = (libProf.NetWebHeightInMilliMeter - flangeThickness) * libProf.NetWebThicknessInMilliMeter / 100;
            }
            else
            {
                flangeWidth = libProf.NetFlangeWidthInMilliMeter;
                flangeThickness = libProf.NetFlangeThicknessInMilliMeter;
                webArea = (libProf.NetWebHeightInMilliMeter * libProf.NetWebThicknessInMilliMeter) / 100;
            }
            double netNeutralAxis = section.GravityCentreZInMillimeter;
            // The net case shifts the gravity centre up by half the plate corrosion addition, e.g.
            // 2 mm moves it by 1 mm.
            if (subtractCorrosion)
            {
                netNeutralAxis += CorrosionAdditionPlate / 2;
            }

            // No plate is included yet: plate width and thickness are zero and the area with plate
            // equals the area alone, which is the starting point that GetNewPropertiesWithPlate
            // and the scaling methods add their plate to.
            returnValue.PlateEffectiveWidth = 0;
            returnValue.PlateNettoThickness = 0;
            returnValue.WebHeightNet = libProf.NetWebHeightInMilliMeter;
            returnValue.WebThicknessNet = libProf.NetWebThicknessInMilliMeter;
            returnValue.FlangeBreadthNet = flangeWidth;
            returnValue.FlangeThicknessNet = flangeThickness;
            returnValue.NetArea = section.CrossSectionAreaInSquareMeter * 10000; //mm2
            returnValue.NetWebArea = webArea;
            returnValue.NetAreaWithPlate = returnValue.NetArea;
            returnValue.NetNeutralAxisPlateEffectiveWidth = netNeutralAxis;
            returnValue.NetMomentOfInertiaNAParallelToPlateEffectiveWidth = section.IyyInMeter4 * 100000000; //mm4
            returnValue.NetSectionModulusTopOfStiffenerPlateEffectiveWidth = section.WyTopInMeter3 * 1000000; //mm3
            returnValue.NetSectionModulusBottomOfStiffenerPlateEffectiveWidth = section.WyBotInMeter3 * 1000000; //mm3

            return returnValue;
        }

        /// <summary>
        /// Rebuilds the net section for a stiffener whose web and flange are scaled by scaleFactor.
        /// Starting from the net base section, it removes or adds rectangular strips so only the
        /// changed parts move the area, neutral axis and inertia. It then adds the attached plate
        /// and derives both section moduli. A positive minReqWebThickInMilliMeter replaces the
        /// scaled web thickness, and negative factors throw.
        /// </summary>
        public SectionVariableProperties GetPropertiesForScaledStiffener(double scaleFactor, double minReqWebThickInMilliMeter = 0)
        {
            if (scaleFactor < 0)
                throw new ArgumentOutOfRangeException("scaleFactor", "Cannot handle negative scale factors in GetPropertiesForScaledStiffener");

            //1. get GetCompletePropertiesOfStiffener
            //get original, not casted profile
            var net = NetStiffenerProperties;

            double area = net.NetArea;
            double zna = net.NetNeutralAxisPlateEffectiveWidth;
            double inertiaIyy = net.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;

            double webHeight = net.WebHeightNet;
            double webThickness = net.WebThicknessNet;
            double flangeThickness = net.FlangeThicknessNet;
            double flangeWidth = net.FlangeBreadthNet;
            double domFlangeTop = webHeight + flangeThickness;

            //$Note:If the bulb flangeWidth and thickness doesn't exit, use rule minimum as default value.
            //Both staement don't work if the profile can't be found in the sheet.
            if (IsBulbProfile && flangeThickness * flangeWidth <= 0)
            {
                // Bulbs without an equivalent flange get a fallback flange thickness of web height
                // / 9.2 - 2, e.g. about 19.74 mm for a 200 mm web, and a width that holds the
                // remaining net area. If that thickness is not positive, a square flange holding
                // the remaining area is used.
                flangeThickness = webHeight / 9.2 - 2;
                double minFArea = NetStiffenerProperties.NetArea - webHeight * webThickness / 100;
                if (flangeThickness > 0)
                {
                    flangeWidth = minFArea * 100 / flangeThickness;
                }
                else
                {
                    flangeThickness = Math.Sqrt(minFArea * 100);
                    flangeWidth = flangeThickness;
                }
            }
            else
            {
                //$Note: Get Effective width from web because of nettoWeb profile calculation !!! Not necessary for Flangeless profiles, but nevertheless...
                flangeWidth -= webThickness;
            }
            zna = net.NetNeutralAxisPlateEffectiveWidth;
            inertiaIyy = net.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
            double attachedPlateNetThickness = 0;
            // The web height is scaled above an offset of half the plate corrosion addition,
            // applied only when a net plate thickness is set and the plate addition has been
            // cached.
            if (PlateNetThickness > 0 && corrosionAdditionForPlate != null)
            {
                attachedPlateNetThickness = (double)corrosionAdditionForPlate.Value * 0.5;
            }

            //$Note:In case of bottom girders (20070421_Test_Aft_Peak_Girder_Complete1.mdb) with double connected side panels on both sides the deformation addition has to be considered, 
            //and the web has to be modelled (scaled) from the topmost edge of the plate respectively the bottom edge of the bottom plate border
            //from this here we have to subtract the deformation addition via AddPlateToProfile...
            if (_lateralDeformationAdditionWeb > 0)
            {
                // Removes the lateral deformation strip over the full web height, centred at
                // mid-height, and thins the web by the same amount before scaling.
                AddPlateToProfile(_lateralDeformationAdditionWeb, webHeight, webHeight / 2, ref area, ref zna, ref inertiaIyy, true);
                webThickness -= _lateralDeformationAdditionWeb;
            }

            //$Note:If we have the above described case evolving, we have to scale from the top edge of the attached plate to consider correct deformation addition corrosion!
            double newWebHeight = (webHeight - attachedPlateNetThickness) * scaleFactor + attachedPlateNetThickness;
            // Heights scale about the offset, e.g. web 200, offset 1 and factor 1.2 give (200 - 1)
            // * 1.2 + 1 = 239.8; thicknesses and flange width scale directly.
            double newWebThickness = webThickness * scaleFactor;
            double newFlangeThickness = flangeThickness * scaleFactor;
            double newFlangeWidth = flangeWidth * scaleFactor;
            double newDomFlangeTop = newWebHeight + newFlangeThickness;

            // Bulbs carry their flange within the web height, so the top of the section is the web
            // top.
            if (IsBulbProfile)
            {
                domFlangeTop = webHeight;
                newDomFlangeTop = newWebHeight;
            }
            //$Note: In Case of Lateral Load Box Girder the Web Thickness of the dom is scaled to the thickness of the inner
            //             stiffener web thickness or the corrosion addition of the lateral load box girder if the stiffener web thickness is normative
            //             both not exceeding the minimim web thickness of the stiffener.
            if (minReqWebThickInMilliMeter > 0)
            {
                newWebThickness = minReqWebThickInMilliMeter;
            }

            // Strip bookkeeping: the web thickness change is applied over the taller of the old
            // and new sections and removed when the web gets thinner. The height change is applied
            // with the thinner of the two web thicknesses and removed when scaleFactor is below 1.
            bool isDomScaled = scaleFactor < 1;
            bool useMinWebThk = newWebThickness < webThickness;
            double scaledWebThickness = Math.Min(webThickness, newWebThickness);
            double domFlangeTopForKg = Math.Max(domFlangeTop, newDomFlangeTop);
            double netZScaling = Math.Abs(newWebHeight - webHeight);
            double scaledWebBackTrack = Math.Abs(newWebThickness - webThickness);




            // Sloped webs, above 0.9 and below 74.1 or above 105.9 and below 179.1 degrees, later
            // get their inertia, moduli and neutral axis multiplied by the sine of the slope;
            // near-perpendicular and near-flat angles are left unchanged.
            bool flangede = true;
            var stiffenerSlopeAngle = Math.Abs(WebSlopeAngleInDegrees);
            if (stiffenerSlopeAngle > 0.9 && stiffenerSlopeAngle < 179.1)
            {
                if (stiffenerSlopeAngle < 74.1 || stiffenerSlopeAngle > 105.9)
                {
                    flangede = false;
                }
            }
            // The web thickness change is a strip of the thickness difference spanning from 0 to
            // the taller top, centred at half that height.
            double addOrSubtractBottomWebWithHeight = 0.5 * domFlangeTopForKg;
            AddPlateToProfile(scaledWebBackTrack, domFlangeTopForKg, addOrSubtractBottomWebWithHeight,
                ref area, ref zna, ref inertiaIyy, useMinWebThk);

            // The height change is a strip spanning between the old and new top, centred half the
            // height change below the taller top.
            addOrSubtractBottomWebWithHeight = domFlangeTopForKg - 0.5 * netZScaling;
            AddPlateToProfile(scaledWebThickness, netZScaling, addOrSubtractBottomWebWithHeight,
                ref area, ref zna, ref inertiaIyy, isDomScaled);


            // Swaps the flange: the old flange is removed at its old position and the scaled one
            // added at the new top, skipped when there is no flange area.
            if (flangeThickness * flangeWidth > 0)
            {
                addOrSubtractBottomWebWithHeight = domFlangeTop - 0.5 * flangeThickness;
                AddPlateToProfile(flangeWidth, flangeThickness, addOrSubtractBottomWebWithHeight,
                    ref area, ref zna, ref inertiaIyy, true);
                addOrSubtractBottomWebWithHeight = newDomFlangeTop - 0.5 * newFlangeThickness;
                AddPlateToProfile(newFlangeWidth, newFlangeThickness, addOrSubtractBottomWebWithHeight,
                    ref area, ref zna, ref inertiaIyy, false);
            }
            var attPlateNettoThickness = plateNetThickness;
            var attPlateEffectiveWidth = plateEffectiveWidth;
            // The attached plate sits below the stiffener base, so its centre is at minus half its
            // thickness; it is added only when both thickness and width are positive.
            if (attPlateNettoThickness * attPlateEffectiveWidth > 0)
            {
                var addOrSubtractBottomWebWith = -0.5 * attPlateNettoThickness;
                AddPlateToProfile(attPlateEffectiveWidth, attPlateNettoThickness, addOrSubtractBottomWebWith,
                    ref area, ref zna, ref inertiaIyy, false);
            }

            // The flange width lost the web thickness before scaling, so adding the new web
            // thickness back reports the full breadth.
            var netFlangeWidth = newFlangeWidth + newWebThickness;

            // Each modulus is the inertia divided by the distance from the neutral axis to an
            // extreme fibre, with millimetres divided by 10. The top fibre is the new section top
            // and the bottom fibre is the underside of the plate.
            double inertiaOverFOfMinZ = inertiaIyy / (Math.Abs(newDomFlangeTop - zna) / 10);
            double inertiaOverFOfMaxZ = inertiaIyy / (Math.Abs(zna + attPlateNettoThickness) / 10);

            if (!flangede)
            {
                //CommentWarning se06a102: W_t, W_b multiplied wrong. Occurd at least in noware2_new, v2-model_from, see also s1502108 below In
                //calculation of WyTop, WyBot, WySea, I_y; for stiffeners with slope unequal 90 degrees.
                //Changed to new calculation including yz > 5 check caused by hereby changed calculation

                double radAlpha = stiffenerSlopeAngle * Math.PI / 180;
                // Inertia, both moduli and the neutral axis are all reduced by the same sine, e.g.
                // 60 degrees multiplies each by about 0.866.
                inertiaIyy *= Math.Sin(radAlpha);
                inertiaOverFOfMinZ *= Math.Sin(radAlpha);
                inertiaOverFOfMaxZ *= Math.Sin(radAlpha);
                zna *= Math.Sin(radAlpha);
            }

            // Plate area in the section's area units, subtracted so NetArea is the stiffener alone
            // while NetAreaWithPlate keeps the plate.
            double attPlateNetWidth = attPlateNettoThickness * attPlateEffectiveWidth / 100;
            double webArea = newWebThickness * newWebHeight / 100;

            return new SectionVariableProperties()
            {
                WebHeightNet = newWebHeight,
                WebThicknessNet = newWebThickness,
                FlangeBreadthNet = netFlangeWidth,
                FlangeThicknessNet = newFlangeThickness,
                PlateNettoThickness = attPlateNettoThickness,
                PlateEffectiveWidth = attPlateEffectiveWidth,
                NetArea = area - attPlateNetWidth,
                NetAreaWithPlate = area,
                NetWebArea = webArea,
                NetMomentOfInertiaNAParallelToPlateEffectiveWidth = inertiaIyy,
                NetNeutralAxisPlateEffectiveWidth = zna,
                NetSectionModulusTopOfStiffenerPlateEffectiveWidth = inertiaOverFOfMinZ,
                NetSectionModulusBottomOfStiffenerPlateEffectiveWidth = inertiaOverFOfMaxZ
            };
        }

        /// <summary>
        /// Net section moduli for the current section with the flange replaced by one of gross
        /// breadth newFlangeBreadthGross. The net breadth is that value less the web corrosion
        /// addition, and only the breadth difference is added or removed as a strip. Only the two
        /// moduli are set in the result; every other field keeps its default.
        /// </summary>
        public SectionVariableProperties GetNetPropertiesForNewFlange(double newFlangeBreadthGross, bool useOnlytres = false)
        {
            SectionVariableProperties pr;

            if (useOnlytres)
            {
                pr = TresStiffenerProperties;
            }
            else
            {
                pr = NetStiffenerProperties;
            }
            double flangeBreadth = pr.FlangeBreadthNet;
            double newFlangeBreadth = newFlangeBreadthGross - CorrosionAdditionWeb;
            double zna = pr.NetNeutralAxisPlateEffectiveWidth;
            double area = pr.NetArea;
            double inertiaIyy = pr.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;

            // A narrower flange removes a strip, e.g. a net 90 against 100 removes 10 mm of
            // breadth at flange mid-height.
            bool useMinWidth = newFlangeBreadth < flangeBreadth;
            double effectiveWidth = Math.Abs(newFlangeBreadth - flangeBreadth);

            bool flangede = true;
            double stiffenerSlopeAngle = Math.Abs(WebSlopeAngleInDegrees);
            if (stiffenerSlopeAngle > 0.9 && stiffenerSlopeAngle < 179.1)
            {
                if (stiffenerSlopeAngle < 74.1 || stiffenerSlopeAngle > 105.9)
                {
                    flangede = false;
                }
            }

            double domFlangeTop = pr.WebHeightNet + pr.FlangeThicknessNet;
            double flangeAddictionToNeutralAxisDistance = pr.WebHeightNet + pr.FlangeThicknessNet * 0.5;

            //$Note:Copied from 'WebFlanged'
            if (StiffenerType == StiffenerTypeEnum.FlatBar)
            {
                flangeAddictionToNeutralAxisDistance -= 12; //$Note:absorb extremely low width difference between web and flange thickness!
                domFlangeTop += 12;  //also effects height of web in getProfile() !
            }


            //$Note:add the flange
            AddPlateToProfile(effectiveWidth, pr.FlangeThicknessNet, flangeAddictionToNeutralAxisDistance, ref area, ref zna, ref inertiaIyy, useMinWidth); //Yes, flanges can hurt!

            var attPlateNettoThickness = plateNetThickness;
            var attPlateEffectiveWidth = plateEffectiveWidth;

            if (attPlateNettoThickness * attPlateEffectiveWidth > 0)
            {
                var attPlateAddOrSubtractWithFromHeightTop = -0.5 * attPlateNettoThickness;
                AddPlateToProfile(attPlateEffectiveWidth, attPlateNettoThickness, attPlateAddOrSubtractWithFromHeightTop, ref area, ref zna, ref inertiaIyy);
            }
            // The top distance uses the flange top and the bottom uses zna plus PlateNetThickness;
            // for sloped webs only the moduli, not the inertia, get the sine reduction.
            double inertiaOverFOfMinZ = inertiaIyy / (Math.Abs(domFlangeTop - zna) / 10);
            double inertiaOverFOfMaxZ = inertiaIyy / (Math.Abs(zna + PlateNetThickness) / 10);
            if (!flangede)
            {
                //CommentWarning se06a102: W_t, W_b multiplied wrong. Occurd at least in noware2_new, v2-model_from, see also s1502108 in Ref1 below
                //In calculation of WyTop, WyBot, WySea, I_y; for stiffeners with slope unequal 90 degrees.
                //Changed to new calculation including yz > 5 check caused by hereby changed calculation

                double radAlpha = stiffenerSlopeAngle * Math.PI / 180;
                inertiaOverFOfMinZ *= Math.Sin(radAlpha);
                inertiaOverFOfMaxZ *= Math.Sin(radAlpha);
            }

            return new SectionVariableProperties()
            {
                NetSectionModulusTopOfStiffenerPlateEffectiveWidth = inertiaOverFOfMinZ,
                NetSectionModulusBottomOfStiffenerPlateEffectiveWidth = inertiaOverFOfMaxZ
            };
        }
        /// <summary>
        /// Scales the net plate thickness and recomputes with a new effective width at the actual
        /// slope; negative inputs throw.
        /// </summary>
        [Obsolete]
        public SectionVariableProperties GetPropertiesForScaledPlate(double scaleFactorForThickness, double newEffectiveWidth)
        {
            if (scaleFactorForThickness < 0)
                throw new ArgumentOutOfRangeException("scaleFactorForThickness", "Cannot handle negative scale factors in GetPropertiesForScaledPlate");
            if (newEffectiveWidth < 0)
                throw new ArgumentOutOfRangeException("newEffectiveWidth", "Cannot handle negative effective plate width in GetPropertiesForScaledPlate");
            double scaledThickness = PlateNetThickness * scaleFactorForThickness;
            return GetNetPropertiesWithPlate(scaledThickness, newEffectiveWidth, WebSlopeAngleInDegrees);
        }


        //Does not need to switch from Stiffener PlateEffectiveWidth to pScriptr.PlateEffectiveWidth

        public SectionVariableProperties GetGrossPropertiesWithPlate(double newPlateThickness, double newEffectiveWidth, double angleBetweenWebAndPlate)
        {
            // Gross base section plus a plate of the given thickness and width.
            return GetNewPropertiesWithPlate(newPlateThickness, newEffectiveWidth, angleBetweenWebAndPlate, false);
        }

        /// <summary>
        /// Net base section, or the tres base when useOnlytres is set, plus the given plate.
        /// </summary>
        public SectionVariableProperties GetNetPropertiesWithPlate(double newPlateThickness, double newEffectiveWidth, double angleBetweenWebAndPlate, bool useOnlytres = false)
        {
            return GetNewPropertiesWithPlate(newPlateThickness, newEffectiveWidth, angleBetweenWebAndPlate, true, useOnlytres);
        }

        /// <summary>
        /// // $Note:This method is exactly the same to the GetNetPropertiesWithPlate, except the GetNetStiffenerProperties uses the GetTresStiffenerProperties here.
        /// </summary>
        public SectionVariableProperties GetTresPropertiesWithPlate(double newPlateThickness, double newEffectiveWidth, double angleBetweenWebAndPlate)
        {
            return GetNewPropertiesWithPlate(newPlateThickness, newEffectiveWidth, angleBetweenWebAndPlate, true, true);
        }

        /// <summary>
        /// Shared path for net, tres and gross plate properties. It picks the matching base
        /// section, removes the lateral deformation strip if one is set, adds the plate below the
        /// base, and divides the inertia by the fibre distances to get the moduli. The base
        /// sections carry no plate, so each call adds exactly one plate of the requested size.
        /// </summary>
        private SectionVariableProperties GetNewPropertiesWithPlate(double newPlateThickness, double newEffectiveWidth, double angleBetweenWebAndPlate, bool subtractCorrosion, bool useOnlytres = false)
        {
            SectionVariableProperties pr;
            if (subtractCorrosion)
            {
                if (useOnlytres)
                {
                    pr = TresStiffenerProperties;
                }
                else
                {
                    pr = NetStiffenerProperties;
                }
            }
            else
            {
                pr = GrossStiffenerProperties;
            }
            double attPlateThickness = newPlateThickness;
            double area = pr.NetAreaWithPlate;
            double zna = pr.NetNeutralAxisPlateEffectiveWidth;
            double inertiaIyy = pr.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;

            double webThickness = pr.WebThicknessNet;
            double webHeight = pr.WebHeightNet;
            double webArea = pr.NetWebArea;

            // The web thinning is also recorded in the returned web thickness and web area, so
            // they match the reduced inertia.
            if (_lateralDeformationAdditionWeb > 0)
            {
                AddPlateToProfile(_lateralDeformationAdditionWeb, webHeight, webHeight / 2, ref area, ref zna, ref inertiaIyy, true);
                webThickness -= _lateralDeformationAdditionWeb;
                webArea -= _lateralDeformationAdditionWeb * webHeight / 100; //only for consistency
            }

            double addOrSubtractWithFromHeightTop = -0.5 * newPlateThickness;

            AddPlateToProfile(newEffectiveWidth, newPlateThickness, addOrSubtractWithFromHeightTop, ref area, ref zna, ref inertiaIyy);
            double inertiaOverFOfMinZ;
            double inertiaOverFOfMaxZ;
            //$Note: domFlangeTop for no flange profiles !!
            double height = StiffenerProperties.h;
            // The top fibre height starts from the stored gross height. For net and tres sections
            // it moves up by half the plate addition and down by half the flange addition, e.g.
            // 250 with 2 and 1.5 gives 250 + 1 - 0.75 = 250.25.
            if (subtractCorrosion)
            {
                height += (CorrosionAdditionPlate / 2) - (CorrosionAdditionFlange / 2);
            }

            var stiffSlope = Math.Abs(angleBetweenWebAndPlate);
            // Distances are in millimetres, divided by 10 to match the centimetre-based areas used
            // throughout.
            inertiaOverFOfMinZ = inertiaIyy / (Math.Abs(height - zna) / 10);
            inertiaOverFOfMaxZ = inertiaIyy / (Math.Abs(zna + newPlateThickness) / 10);

            // Same slope band as the other methods; here the inertia, both moduli and the neutral
            // axis are reduced.
            if (stiffSlope > 0.9 && stiffSlope < 179.1)
            {
                if (stiffSlope < 74.1 || stiffSlope > 105.9)
                {
                    //CommentWarning se06a102: W_t, W_b multiplied wrong. Occurd at least in noware2_new, v2-model_from, see also s1502108 above In
                    //calculation of WyTop, WyBot, WySea, I_y; for stiffeners with slope unequal 90 degrees.
                    //Changed to new calculation including yz > 5 check caused by hereby changed calculation

                    double radAlpha = stiffSlope * Math.PI / 180;
                    inertiaIyy *= Math.Sin(radAlpha);
                    inertiaOverFOfMinZ *= Math.Sin(radAlpha);
                    inertiaOverFOfMaxZ *= Math.Sin(radAlpha);
                    zna *= Math.Sin(radAlpha);
                }
            }
            // NetArea removes the plate area again so it stays the stiffener alone.
            return new SectionVariableProperties()
            {
                WebHeightNet = webHeight,
                WebThicknessNet = webThickness,
                FlangeBreadthNet = pr.FlangeBreadthNet,
                FlangeThicknessNet = pr.FlangeThicknessNet,
                PlateNettoThickness = newPlateThickness,
                PlateEffectiveWidth = newEffectiveWidth,
                NetArea = area - newPlateThickness * newEffectiveWidth / 100,
                NetAreaWithPlate = area,
                NetWebArea = webArea,
                NetMomentOfInertiaNAParallelToPlateEffectiveWidth = inertiaIyy,
                NetNeutralAxisPlateEffectiveWidth = zna,
                NetSectionModulusTopOfStiffenerPlateEffectiveWidth = inertiaOverFOfMinZ,
                NetSectionModulusBottomOfStiffenerPlateEffectiveWidth = inertiaOverFOfMaxZ
            };
        }

        /// <summary>
        /// Get top bracket web height of the profuile casted as stiffenertype OL in getProfile();
        /// </summary>
        public double prGeneralStiffener_hw
        {
            get
            {
                // Web height of the net base section; a zero plate leaves it unchanged.
                return GetNetPropertiesWithPlate(0, 0, 90).WebHeightNet;
            }
        }

        /// <summary>
        /// Adds a rectangle of width b and thickness t centred at height zDist, or removes it when
        /// subtractInstead is set, updating area, neutral axis and inertia by the parallel axis
        /// theorem. b * t / 100 turns millimetre products into square centimetres, and the 0.01
        /// factor does the same for the inertia terms. For example area 10, zna 50 and inertia 100
        /// plus a 100 by 10 plate at -5 give area 20, zna 22.5 and inertia about 252.1.
        /// </summary>
        private static void AddPlateToProfile(double b, double t, double zDist, ref double area, ref double zna, ref double inertiaIyy, bool subtractInstead = false)
        {
            double subtW;
            if (subtractInstead) subtW = -1;
            else subtW = 1;

            double oldArea = area;
            area = oldArea + b * t * subtW / 100;

            double tmpZna = zna;
            zna = (oldArea * tmpZna + (b * t / 100) * zDist * subtW) / area;

            // Adding moves the existing part by the axis shift and takes the new rectangle about
            // the new axis.
            if (!subtractInstead)
            {
                inertiaIyy = inertiaIyy + 0.01 * ((oldArea * (zna - tmpZna) * (zna - tmpZna) +
                    (b * t / 100 * t * t / 12) + (b * t / 100) * (zna - zDist) * (zna - zDist)) * subtW);
            }
            else
            {
                // Removing works backwards: the remaining area moves to the new axis and the
                // removed rectangle is taken about the old axis. Removing a strip just added
                // therefore restores the earlier values; the example above returns to area 10, zna
                // 50 and inertia 100. The resulting area must not be zero, since it divides the
                // neutral axis.
                inertiaIyy = inertiaIyy + 0.01 * ((area * (zna - tmpZna) * (zna - tmpZna) +
                    (b * t / 100 * t * t / 12) + (b * t / 100) * (tmpZna - zDist) * (tmpZna - zDist)) * subtW);
            }
        }

        /// <summary>
        /// All state starts at field defaults; StiffenerProperties must be assigned and
        /// InitializePrGenneralStiffener run before the object is used.
        /// </summary>
        protected PrGeneralStiffener()
        {
        }
        #endregion Calculate Topbracket for stiffeners

    }
    #endregion //PrGeneralStiffenerDLL.cs
}
