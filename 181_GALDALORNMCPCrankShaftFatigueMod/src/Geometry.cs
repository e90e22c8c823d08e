/*
 * Holds the crankshaft inputs as observable properties: geometry, oil bores, shrink fit, masses
 * and counterweights. Each setter stores a value only when it differs and then raises a change
 * notification under its own name. Pin overlap S and distance y are derived values. The setters of
 * D, DG, E and DS call two private helpers that recompute S and y from the backing fields once all
 * of their inputs are positive. The Type and CylinderConfiguration setters also flip the backing
 * fields of the semi-built and image flags and announce every dependent name, so bound views
 * switch figures. Validate adds cross-checks between the upper and lower shrink-fit tolerances and
 * then falls back to the base class.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using System;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    /// <summary>
    /// Derives from NotifyPropertyChangedBase. Every setter relies on its OnPropertyChanged, and
    /// the override at the end relies on its Validate hook.
    /// </summary>
    public class Geometry : NotifyPropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// Chooses the solid-forged or semi-built layout. The Type setter derives the semi-built
        /// and dimension-image flags from this field.
        /// </summary>
        private CrankShaftType type;
        /// <summary>
        /// Geometry inputs held as Length quantities. D, DG and E feed the overlap S, and D, DS and
        /// E feed the distance y.
        /// </summary>
        private Length crankpinDiameter;
        private Length webThickness;
        private Length journalRecess;
        private Length crankpinRecess;
        private Length journalBoreDiameter;
        private Length crankpinBoreDiameter;
        private Length journalFilletRadius;
        private Length crankpinFilletRadius;
        private Length journalDiameter;
        private Length crankpinEccentricity;
        private Length webWidth;
        /// <summary>
        /// Usually written by UpdateCrankpinOverlap, which assigns this field directly and so
        /// bypasses the public setter and its tolerance check.
        /// </summary>
        private Length crankpinOverlap;
        private bool oilHoleOutletBothSides;
        /// <summary>
        /// These two flags change only through internal setters, so code outside this assembly can
        /// read them but not set them.
        /// </summary>
        private bool _isMELVENIXSelected;
        private bool _isIACSSelected;
        private Length crankpinOilholeDiameter;
        private Length journalOilholeDiameter;
        /// <summary>
        /// pSIH and pSIG are separate fields from the crankpin and journal Psi fields below, and no
        /// code in this class keeps them in step.
        /// </summary>
        private Angle pSIH;
        private Angle pSIG;
        private Angle crankpinOilHoleAngularPositionPhi;
        private Angle crankpinOilHoleAngularPositionPsi;
        private Angle journalOilHoleAngularPositionPhi;
        private Angle journalOilHoleAngularPositionPsi;
        /// <summary>
        /// Unitless doubles. The safety factor is stored rounded to one decimal, and the friction
        /// coefficient starts at 0.2.
        /// </summary>
        private double safetyAgainstSlipping;
        private double frictionCoefficient;
        private Length diameterShrinkfit;
        private Length lengthShrinkfit;
        private Length diameterWeb;
        /// <summary>
        /// Written both by UpdateDistanceBetweenAdjacentBearings, from E, D and DS, and by its own
        /// public setter.
        /// </summary>
        private Length distanceBetweenAdjacentBearings;
        /// <summary>
        /// Upper and lower shrink-fit tolerances. Validate checks each one against the other.
        /// </summary>
        private Length oversize;
        private Length overSizeLower;
        private double webRatio;
        private double shaftRatio;

        /// <summary>
        /// Axial distances L1 and L2 for each side, plus L3. They are only stored; nothing in this
        /// class derives anything from them.
        /// </summary>
        private Length l1Left;
        private Length l1Right;
        private Length l2Left;
        private Length l2Right;
        private Length l3;
        private Mass massConrod;

        /// <summary>
        /// Rotating masses of the two crank halves and of the two counterweights, with the
        /// counterweights' angular positions.
        /// </summary>
        private Mass massCrank1;
        private Mass massCrank2;
        private Mass massCounterWeight1;
        private Mass massCounterWeight2;
        private Angle angleCounterWeight1;
        private Angle angleCounterWeight2;
        /// <summary>
        /// Inline or V layout. It decides which of the two crank-throw image flags is on.
        /// </summary>
        private EngineCylinderConfiguration cylinderConfiguration;

        /// <summary>
        /// Backing fields for the Show* properties. Only the semi-built, crank-dimension and
        /// crank-throw flags are also written by other setters. The rest change only through their
        /// own setters.
        /// </summary>
        private bool _showSemiBuilt;
        private bool _showCrankDimensionsImage;
        private bool _showCrankDimensionsSemibuiltImage;
        private bool _showCrankThrowForInlineEngineImage;
        private bool _showCrankThrowForVengineImage;
        private bool _showBImage;
        private bool _showDImage;
        private bool _showDAImage;

        private bool _showDBGImage;

        private bool _showDBHImage;

        private bool _showDGImage;

        private bool _showDSImage;

        private bool _showEImage;

        private bool _showLSImage;

        private bool _showPHIImage;

        private bool _showRGImage;

        private bool _showRHImage;

        private bool _showSImage;

        private bool _showTGImage;

        private bool _showTHImage;

        private bool _showWImage;

        private bool _showYImage;

        private bool _showAngleCounterWeightImage;
        #endregion
        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="Geometry"/> class.
        /// </summary>
        public Geometry()
        {
            // Every length starts at zero. This keeps the positive-value guards in both update
            // helpers false, so S and y stay at zero until real D, DG, E and DS values have been
            // entered.
            crankpinBoreDiameter = 0 * Length.Millimeter;
            crankpinDiameter = 0 * Length.Millimeter;
            // Starting as SolidForged matches the flag defaults below: semi-built off and the
            // crank dimensions image on.
            type = CrankShaftType.SolidForged;
            webThickness = 0 * Length.Millimeter;
            journalRecess = 0 * Length.Millimeter;
            crankpinRecess = 0 * Length.Millimeter;
            journalBoreDiameter = 0 * Length.Millimeter;
            crankpinBoreDiameter = 0 * Length.Millimeter;
            journalFilletRadius = 0 * Length.Millimeter;
            crankpinFilletRadius = 0 * Length.Millimeter;
            journalDiameter = 0 * Length.Millimeter;
            crankpinEccentricity = 0 * Length.Millimeter;
            webWidth = 0 * Length.Millimeter;
            crankpinOverlap = 0 * Length.Millimeter;

            oilHoleOutletBothSides = false;
            crankpinOilholeDiameter = 0 * Length.Millimeter;
            journalOilholeDiameter = 0 * Length.Millimeter;
            pSIH = 0 * Angle.Degree;
            // This line goes through the PSIG property rather than the field, so it runs the
            // setter's change check and may raise a notification while the object is still being
            // built.
            PSIG = 0 * Angle.Degree;
            crankpinOilHoleAngularPositionPhi = 0 * Angle.Degree;
            crankpinOilHoleAngularPositionPsi = 0 * Angle.Degree;
            journalOilHoleAngularPositionPhi = 0 * Angle.Degree;
            journalOilHoleAngularPositionPsi = 0 * Angle.Degree;
            safetyAgainstSlipping = 0;
            // The friction coefficient is the only double input given a non-zero default. The
            // safety factor and both ratios start at zero.
            frictionCoefficient = 0.2;
            diameterShrinkfit = 0 * Length.Millimeter;
            lengthShrinkfit = 0 * Length.Millimeter;
            diameterWeb = 0 * Length.Millimeter;
            distanceBetweenAdjacentBearings = 0 * Length.Millimeter;
            oversize = 0 * Length.Millimeter;
            overSizeLower = 0 * Length.Millimeter;
            l1Left = 0 * Length.Millimeter;
            l1Right = 0 * Length.Millimeter;
            l2Left = 0 * Length.Millimeter;
            l2Right = 0 * Length.Millimeter;
            l3 = 0 * Length.Millimeter;
			massConrod = 0 * Mass.Kilogram;

			massCrank1 = 0 * Mass.Kilogram;
			massCrank2 = 0 * Mass.Kilogram;
			massCounterWeight1 = 0 * Mass.Kilogram;
			massCounterWeight2 = 0 * Mass.Kilogram;

			// The counterweights start at 180 degrees from the crank plane. These are the only
			// non-zero angles set here.
			angleCounterWeight1 = 180 * Angle.Degree;
			angleCounterWeight2 = 180 * Angle.Degree;

			// The visibility defaults must match Type = SolidForged and CylinderConfiguration =
			// InLine. Those setters update the flags only when their value changes, so they would
			// never correct a mismatch present at start-up.
			_showSemiBuilt = false;
            _showCrankDimensionsSemibuiltImage = false;
            _showCrankDimensionsImage = true;
            _showCrankThrowForInlineEngineImage = true;
            _showCrankThrowForVengineImage = false;
            _showBImage = false;
            _showDAImage = false;
            _showDBGImage = false;
            _showDBHImage = false;
            _showDGImage = false;
            _showDImage = false;
            _showDSImage = false;
            _showEImage = false;
            _showLSImage = false;
            _showPHIImage = false;
            _showRGImage = false;
            _showRHImage = false;
            _showSImage = false;
            _showTGImage = false;
            _showTHImage = false;
            _showWImage = false;
            _showYImage = false;
            _showAngleCounterWeightImage = false;
            cylinderConfiguration = EngineCylinderConfiguration.InLine;
        }

        #endregion
        #region Properties (Public)

        /// <summary>
        /// Gets or sets the type of crankshaft.
        /// </summary>
        /// <value>
        /// The type of crankshaft.
        /// </value>
        [ParameterDescription(DisplayName = "Type of Crankshaft", DisplayNameForVerit = "42. Type of Crankshaft")]
        public CrankShaftType Type
        {
            // Setting the same type again is a no-op: no flag changes and no notification is
            // raised.
            get => type;
            set
            {
                if (type != value)
                {
                    type = value;

                    // Any type other than SolidForged is treated as semi-built, so a new enum
                    // member would also switch the view to the semi-built figures.
                    if (value == CrankShaftType.SolidForged)
                    {
                        // Writes the backing fields directly instead of going through the Show*
                        // setters, so those setters' own notifications do not fire. The explicit
                        // calls below announce the changes instead.
                        _showSemiBuilt = false;
                        _showCrankDimensionsImage = true;
                        _showCrankDimensionsSemibuiltImage = false;
                    }
                    else
                    {
                        _showSemiBuilt = true;
                        _showCrankDimensionsImage = false;
                        _showCrankDimensionsSemibuiltImage = true;
                    }
                    // Raises every name whose getter depends on Type or on the flags just changed.
                    // ShowOilholeDimensions and IsSolidForged are computed from _showSemiBuilt,
                    // and ShowOilBoreResults reads Type. Leaving any of these out would leave
                    // bound views stale.
                    OnPropertyChanged("Type");
                    OnPropertyChanged("ShowSemiBuilt");
                    OnPropertyChanged("ShowOilholeDimensions");
                    OnPropertyChanged("ShowCrankDimensionsImage");
                    OnPropertyChanged("ShowCrankDimensionsSemibuiltImage");
                    OnPropertyChanged("ShowOilBoreResults");
                    OnPropertyChanged("IsSolidForged");
                }
            }
        }

        /// <summary>
        /// Gets or sets the diameter (d).
        /// </summary>
        /// <value>
        /// The diameter.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Diameter (D)", DisplayNameForVerit = "47. Diameter (D)", StringFormat = "{0:F1}")]
        public Length CrankpinDiameter
        {
            get => crankpinDiameter;
            set
            {
                // D feeds both derived values. The new value must be stored before the helpers
                // run, because they read the backing fields rather than the argument.
                if (crankpinDiameter != value)
                {
                    crankpinDiameter = value;
                    // Property names are passed as string literals here and throughout the class.
                    // Renaming a property therefore needs the matching string updated, or
                    // listeners miss the change.
                    OnPropertyChanged("CrankpinDiameter");
                    // Example: D 300 mm, DG 320 mm and E 250 mm give S = (300 + 320) / 2 - 250 =
                    // 60 mm.
                    UpdateCrankpinOverlap();
                    // Example: with E 400 mm and DS 400 mm, changing D to 300 mm gives y = 400 -
                    // (300 + 400) / 2 = 50 mm.
                    UpdateDistanceBetweenAdjacentBearings();
                }
            }
        }

        /// <summary>
        /// Gets or sets the web thickness (w).
        /// </summary>
        /// <value>
        /// The web thickness.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Web thickness (W)*", DisplayNameForVerit = "55. Web thickness (W)*",
                              Description = "(*) For stress concentration factors calculation, in the case of 2 stroke semi-built crankshafts:\r\n" +
                                            "     - when TH > RH, the web thickness must be considered as equal to:\r\n" +
                                            "                   Wred = W – (TH – RH) \r\n" +
                                            "       The program will use the input W, TH and RH to calculate the Wred for stress concentration factors calculation.\r\n" +
                                            "     - web width B must be taken in way of crankpin fillet radius centre.\r\n\r\n" +
                                            "     - refer to the IACS UR M53 or MELVENIX-CG-0037 for more information.",
                              StringFormat = "{0:F1}")]
        public Length WebThickness
        {
            get => webThickness;
            set
            {
                // Same compare, store and notify pattern as most inputs. Assigning an equal value
                // raises nothing.
                if (webThickness != value)
                {
                    // Only W is stored. The Wred reduction described in the attribute text, for
                    // example W 100, TH 8 and RH 5 giving 97, is not computed anywhere in this
                    // class.
                    webThickness = value;
                    OnPropertyChanged("WebThickness");
                }
            }
        }

        /// <summary>
        /// Gets or sets the journal recess (TG).
        /// </summary>
        /// <value>
        /// The journal recess.
        /// </value>
        [RequiredAndLargerEqualThanZero]
        [ParameterDescription(DisplayName = "Fillet recess (TG)", DisplayNameForVerit = "54. Fillet recess (TG)", StringFormat = "{0:F1}")]
        public Length JournalRecess
        {
            get => journalRecess;
            set
            {
                // Stored only. No derived value in this class reads TG, TH, DBG, DBH, RG or RH.
                if (journalRecess != value)
                {
                    journalRecess = value;
                    OnPropertyChanged("JournalRecess");
                }
            }
        }

        /// <summary>
        /// Gets or sets the crankpin recess (TH).
        /// </summary>
        /// <value>
        /// The crankpin recess.
        /// </value>
        [RequiredAndLargerEqualThanZero]
        [ParameterDescription(DisplayName = "Fillet recess (TH)", DisplayNameForVerit = "50. Fillet recess (TH)", StringFormat = "{0:F1}")]
        public Length CrankpinRecess
        {
            get => crankpinRecess;
            set
            {
                if (crankpinRecess != value)
                {
                    crankpinRecess = value;
                    OnPropertyChanged("CrankpinRecess");
                }
            }
        }

        /// <summary>
        /// Gets or sets the diameter of journal's axial bore (DBG).
        /// </summary>
        /// <value>
        /// The journal bore diameter.
        /// </value>
        [RequiredAndLargerEqualThanZero]
        [ParameterDescription(DisplayName = "Axial bore (DBG)", DisplayNameForVerit = "52. Axial bore (DBG)", StringFormat = "{0:F2}")]
        public Length JournalBoreDiameter
        {
            get => journalBoreDiameter;
            set
            {
                if (journalBoreDiameter != value)
                {
                    journalBoreDiameter = value;
                    OnPropertyChanged("JournalBoreDiameter");
                }
            }
        }

        /// <summary>
        /// Gets or sets the diameter of crankpin's axial bore (DBH).
        /// </summary>
        /// <value>
        /// The crankpin bore diameter.
        /// </value>
        [RequiredAndLargerEqualThanZero]
        [ParameterDescription(DisplayName = "Axial bore (DBH)", DisplayNameForVerit = "48. Axial bore (DBH)", StringFormat = "{0:F1}")]
        public Length CrankpinBoreDiameter
        {
            get => crankpinBoreDiameter;
            set
            {
                if (crankpinBoreDiameter != value)
                {
                    crankpinBoreDiameter = value;
                    OnPropertyChanged("CrankpinBoreDiameter");
                }
            }
        }

        /// <summary>
        /// Gets or sets the journal fillet radius (RG).
        /// </summary>
        /// <value>
        /// The journal fillet radius.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Fillet radius (RG)", DisplayNameForVerit = "53. Fillet radius (RG)", StringFormat = "{0:F2}")]
        public Length JournalFilletRadius
        {
            get => journalFilletRadius;
            set
            {
                if (journalFilletRadius != value)
                {
                    journalFilletRadius = value;
                    OnPropertyChanged("JournalFilletRadius");
                }
            }
        }

        /// <summary>
        /// Gets or sets the crankpin fillet radius (RH).
        /// </summary>
        /// <value>
        /// The crankpin fillet radius.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Fillet radius (RH)", DisplayNameForVerit = "49. Fillet radius (RH)", StringFormat = "{0:F1}")]
        public Length CrankpinFilletRadius
        {
            get => crankpinFilletRadius;
            set
            {
                if (crankpinFilletRadius != value)
                {
                    crankpinFilletRadius = value;
                    OnPropertyChanged("CrankpinFilletRadius");
                }
            }
        }

        /// <summary>
        /// Gets or sets the journal diameter (DG).
        /// </summary>
        /// <value>
        /// The journal diameter.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Diameter (DG)", DisplayNameForVerit = "51. Diameter (DG)", StringFormat = "{0:F1}")]
        public Length JournalDiameter
        {
            get => journalDiameter;
            set
            {
                if (journalDiameter != value)
                {
                    journalDiameter = value;
                    OnPropertyChanged("JournalDiameter");
                    // DG enters only the overlap S, so the distance y is not recomputed here.
                    UpdateCrankpinOverlap();
                }
            }
        }

        /// <summary>
        /// Gets or sets the crankpin eccentricity (E).
        /// </summary>
        /// <value>
        /// The crankpin eccentricity (Throw).
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Pin eccentricity (E)", DisplayNameForVerit = "      Pin eccentricity (E)", StringFormat = "{0:F1}")]
        public Length CrankpinEccentricity
        {
            get => crankpinEccentricity;
            set
            {
                if (crankpinEccentricity != value)
                {
                    crankpinEccentricity = value;
                    OnPropertyChanged("CrankpinEccentricity");
                    // E enters both formulas with opposite signs. Raising E from 250 to 260 mm
                    // with D 300 and DG 320 moves S from 60 to 50 mm and raises y by 10 mm.
                    UpdateCrankpinOverlap();
                    UpdateDistanceBetweenAdjacentBearings();
                }
            }
        }

        /// <summary>
        /// Gets or sets the web width (b).
        /// </summary>
        /// <value>
        /// The web width.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Web width (B)*", DisplayNameForVerit = "56. Web width (B)*",
                              Description = "(*) For stress concentration factors calculation, in the case of 2 stroke semi-built crankshafts:\r\n" +
                                            "     - when TH > RH, the web thickness must be considered as equal to:\r\n" +
                                            "                   Wred = W – (TH – RH) \r\n" +
                                            "       The program will use the input W, TH and RH to calculate the Wred for stress concentration factors calculation.\r\n" +
                                            "     - web width B must be taken in way of crankpin fillet radius centre.\r\n\r\n" +
                                            "     - refer to the IACS UR M53 or MELVENIX-CG-0037 for more information.",
                              StringFormat = "{0:F1}")]
        public Length WebWidth
        {
            get => webWidth;
            set
            {
                if (webWidth != value)
                {
                    webWidth = value;
                    OnPropertyChanged("WebWidth");
                }
            }
        }

        /// <summary>
        /// Gets or sets the crankpin overlap (S).
        /// </summary>
        /// <value>
        /// The crankpin overlap.
        /// </value>
        [ParameterDescription(DisplayName = "Pin overlap (S)", DisplayNameForVerit = "      Pin overlap (S)", StringFormat = "{0:F1}")]
        public Length CrankpinOverlap
        {
            get => crankpinOverlap;
            set
            {
                // Both a non-equal value and an Amount difference above 1e-6 are required, so
                // changes within 1e-6 are ignored and raise no notification. A value set here is
                // replaced the next time D, DG or E changes while all three are positive.
                if (crankpinOverlap != value && Math.Abs(crankpinOverlap.Amount - value.Amount) > 1e-6)
                {
                    crankpinOverlap = value;
                    OnPropertyChanged("CrankpinOverlap");
                }
            }
        }

        /// <summary>
        /// Stored only. No getter or helper in this class reads this flag.
        /// </summary>
        [ParameterDescription(DisplayName = "Oil hole with outlet on both sides of crankpin (use mean bending stresses in calculations)")]
        public bool OilHoleOutletBothSides
        {
            get => oilHoleOutletBothSides;
            set
            {
                if (oilHoleOutletBothSides != value)
                {
                    oilHoleOutletBothSides = value;
                    OnPropertyChanged("OilHoleOutletBothSides");
                }
            }

        }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing this computed value alongside the inputs.
        /// </summary>
        [XmlIgnore]
        public bool ShowOilBoreResults
        {
            get
            {
                // Both diameters are converted to millimetres before the sign test. Example: DO 0
                // and DOG 12 mm give true for a solid-forged shaft, and false once Type is
                // semi-built.
                return ((CrankpinOilholeDiameter.ConvertTo(Length.Millimeter) > 0) || (JournalOilholeDiameter.ConvertTo(Length.Millimeter) > 0)) && Type == CrankShaftType.SolidForged;
            }
        }

        [XmlIgnore]
        public bool IsMELVENIXSelected
        {
            get { return _isMELVENIXSelected; }
            // Nothing in this class keeps this flag and IsIACSSelected exclusive. Both can be
            // true, or both false, depending on the assembly code that sets them.
            internal set
            {
                if (_isMELVENIXSelected != value)
                {
                    _isMELVENIXSelected = value;
                    // Uses the two-argument OnPropertyChanged overload, as the view flags below
                    // also do.
                    OnPropertyChanged("IsMELVENIXSelected", false);
                }
            }
        }

        [XmlIgnore]
        public bool IsIACSSelected
        {
            get { return _isIACSSelected; }
            internal set
            {
                if (_isIACSSelected != value)
                {
                    // Mirrors IsMELVENIXSelected: it is settable only within the assembly and is
                    // not serialized.
                    _isIACSSelected = value;
                    OnPropertyChanged("IsIACSSelected", false);
                }
            }
        }


        /// <summary>
        /// Gets or sets the diameter of the oil hole in crankpin (Dh).
        /// </summary>
        /// <value>
        /// The crankpin oilhole.
        /// </value>
        [RequiredAndLargerEqualThanZero]
        [ParameterDescription(DisplayName = "Diam. of oil bore in crankpin (DO)", DisplayNameForVerit = "61. Diam. of oil bore in crankpin (DO)", StringFormat = "{0:F1}")]
        public Length CrankpinOilholeDiameter
        {
            get => crankpinOilholeDiameter;
            set
            {
                if (crankpinOilholeDiameter != value)
                {
                    crankpinOilholeDiameter = value;
                    OnPropertyChanged("CrankpinOilholeDiameter");
                    // ShowOilBoreResults is computed from this diameter, so its notification is
                    // raised here as well. Without it, the oil-bore result area would not refresh.
                    OnPropertyChanged("ShowOilBoreResults");
                }
            }
        }

        /// <summary>
        /// Gets or sets the diameter of the oil hole in journal (Dg).
        /// </summary>
        /// <value>
        /// The journal oilhole.
        /// </value>
        [RequiredAndLargerEqualThanZero]
        [ParameterDescription(DisplayName = "Diam. of oil bore in journal (DOG)", DisplayNameForVerit = "62. Diam. of oil bore in journal (DOG)", StringFormat = "{0:F1}")]
        public Length JournalOilholeDiameter
        {
            get => journalOilholeDiameter;
            set
            {
                if (journalOilholeDiameter != value)
                {
                    journalOilholeDiameter = value;
                    OnPropertyChanged("JournalOilholeDiameter");
                    // Same reason as for the crankpin bore: the journal diameter is the other
                    // input to ShowOilBoreResults.
                    OnPropertyChanged("ShowOilBoreResults");
                }
            }
        }

        /// <summary>
        /// Gets or sets the angular position of crankpin oilhole.
        /// </summary>
        /// <value>
        /// The PSIH.
        /// </value>
        [ParameterDescription(DisplayName = "Angular position of crankpin oil bore", Symbol = "Ψ<sub>H</sub>", StringFormat = "{0:F1}")]
        public Angle PSIH
        {
            get => pSIH;
            set
            {
                // PSIH is independent of PsiHlower, which is backed by its own field. Setting one
                // never changes the other.
                if (pSIH != value)
                {
                    pSIH = value;
                    OnPropertyChanged("PSIH");
                }
            }

        }

        /// <summary>
        /// Gets or sets the angular position of journal oilhole.
        /// </summary>
        /// <value>
        /// The PSIG.
        /// </value>
        [ParameterDescription(DisplayName = "Angular position of journal oil bore", Symbol ="Ψ<sub>G</sub>", StringFormat = "{0:F1}")]
        public Angle PSIG
        {
            get => pSIG;
            set
            {
                if (pSIG != value)
                {
                    pSIG = value;
                    OnPropertyChanged("PSIG");
                }
            }

        }

        /// <summary>
        /// Gets or sets the angularposition PHI of crankpin oilhole.
        /// </summary>
        /// <value>
        /// The PHI.
        /// </value>
        [ParameterDescription(DisplayName = "Angular deviation of crankpin oil hole", Symbol ="Φ<sub>H</sub>", StringFormat = "{0:F1}")]
        public Angle PhiH
        {
            // The backing field name differs from the property name. The notification must use the
            // property name PhiH so that bindings match.
            get => crankpinOilHoleAngularPositionPhi;
            set
            {
                if (crankpinOilHoleAngularPositionPhi != value)
                {
                    crankpinOilHoleAngularPositionPhi = value;
                    OnPropertyChanged("PhiH");
                }
            }
        }

        /// <summary>
        /// Gets or sets the angular position PSI of crankpin oilhole.
        /// </summary>
        /// <value>
        /// The PSI.
        /// </value>
        [ParameterDescription(DisplayName = "Angular position of crankpin oil hole", DisplayNameForVerit = "      Angular position of crankpin oil hole", Symbol ="ψ", StringFormat = "{0:F1}")]
        public Angle PsiHlower
        {
            // Backed by the crankpin Psi field, not by pSIH. The Symbol text in the attribute is
            // the only thing that tells these two angles apart on screen.
            get => crankpinOilHoleAngularPositionPsi;
            set
            {
                if (crankpinOilHoleAngularPositionPsi != value)
                {
                    crankpinOilHoleAngularPositionPsi = value;
                    OnPropertyChanged("PsiHlower");
                }
            }
        }

        /// <summary>
        /// Gets or sets the angularposition PHI of journal oilhole.
        /// </summary>
        /// <value>
        /// The PHI.
        /// </value>
        [ParameterDescription(DisplayName = "Angular deviation of journal oil hole", Symbol ="Φ<sub>G</sub>", StringFormat = "{0:F1}")]
        public Angle PhiG
        {
            get => journalOilHoleAngularPositionPhi;
            set
            {
                if (journalOilHoleAngularPositionPhi != value)
                {
                    journalOilHoleAngularPositionPhi = value;
                    OnPropertyChanged("PhiG");
                }
            }
        }

        /// <summary>
        /// Gets or sets the angular position PSI of journal oilhole.
        /// </summary>
        /// <value>
        /// The PSI.
        /// </value>
        [ParameterDescription(DisplayName = "Angular position of journal oil hole", Symbol = "ψ<sub>G</sub>", StringFormat = "{0:F1}")]
        public Angle PsiGlower
        {
            // Journal counterpart of PsiHlower, independent of PSIG in the same way.
            get => journalOilHoleAngularPositionPsi;
            set
            {
                if (journalOilHoleAngularPositionPsi != value)
                {
                    journalOilHoleAngularPositionPsi = value;
                    OnPropertyChanged("PsiGlower");
                }
            }
        }

        /// <summary>
        /// Gets or sets the safety agains slipping (sr).
        /// </summary>
        /// <value>
        /// The safety agains slipping.
        /// </value>
        [RequiredAndLargerEqualThanNumberAttribut(2)]
        [ParameterDescription(DisplayName = "Safety factor against slipping (SR)", DisplayNameForVerit = "     Safety factor against slipping (SR)", StringFormat = "{0:F1}")]
        public double SafetyAgainstSlipping
        {
            get => safetyAgainstSlipping;
            set
            {
                // The raw argument is compared with the stored rounded value. Setting 2.04 while
                // 2.0 is stored therefore passes the check, stores 2.0 again and still raises a
                // notification.
                if (safetyAgainstSlipping != value)
                {
                    // Math.Round with one digit uses round-half-to-even by default. For example,
                    // 2.25 is stored as 2.2.
                    safetyAgainstSlipping = Math.Round(value, 1);
                    OnPropertyChanged("SafetyAgainstSlipping");
                }
            }
        }

        /// <summary>
        /// Gets or sets the friction coefficient (my).
        /// </summary>
        /// <value>
        /// The friction coefficient.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Coefficient of static friction (μ)", DisplayNameForVerit = "     Coefficient of static friction (μ)", StringFormat = "{0:F2}")]
        public double FrictionCoefficient
        {
            get => frictionCoefficient;
            set
            {
                // Exact double comparison, so any change in value, however small, is stored and
                // announced.
                if (frictionCoefficient != value)
                {
                    frictionCoefficient = value;
                    OnPropertyChanged("FrictionCoefficient");
                }
            }
        }

        /// <summary>
        /// Gets or sets the diameter shrinkfit (ds).
        /// </summary>
        /// <value>
        /// The diameter shrinkfit.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Shrink diameter (DS)", DisplayNameForVerit = "69. Shrink diameter (DS)", StringFormat = "{0:F1}")]
        public Length DiameterShrinkfit
        {
            get => diameterShrinkfit;
            set
            {
                if (diameterShrinkfit != value)
                {
                    diameterShrinkfit = value;
                    OnPropertyChanged("DiameterShrinkfit");
                    // DS enters only y. For example, E 400 mm, D 300 mm and DS 400 mm give y = 400
                    // - (300 + 400) / 2 = 50 mm.
                    UpdateDistanceBetweenAdjacentBearings();
                }
            }
        }

        /// <summary>
        /// Gets or sets the length shrinkfit (ls).
        /// </summary>
        /// <value>
        /// The length shrinkfit.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Length of shrink-fit (LS)", DisplayNameForVerit = "70. Length of shrink-fit (LS)", StringFormat = "{0:F1}")]
        public Length LengthShrinkfit
        {
            get => lengthShrinkfit;
            set
            {
                if (lengthShrinkfit != value)
                {
                    lengthShrinkfit = value;
                    OnPropertyChanged("LengthShrinkfit");
                }
            }
        }

        /// <summary>
        /// Gets or sets the diameter web (da).
        /// </summary>
        /// <value>
        /// The diameter web.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Outside diameter of web (2X) or (DA), see fig. 8", DisplayNameForVerit = "71. Outside diameter of web (2X) or (DA), see fig. 8", StringFormat = "{0:F1}")]
        public Length DiameterWeb
        {
            get => diameterWeb;
            set
            {
                if (diameterWeb != value)
                {
                    diameterWeb = value;
                    OnPropertyChanged("DiameterWeb");
                }
            }
        }

        /// <summary>
        ///  Gets or sets the distance between adjacent generating lines of journal and pin (y)
        /// </summary>
        /// <value>
        /// The distance between adjacent generating lines of journal and pin.
        /// </value>
        [ParameterDescription(DisplayName = "Distance between adjacent generating lines of journal and pin (y)", DisplayNameForVerit = "72. Distance between adjacent generating lines of journal and pin (y)", StringFormat = "{0:F1}")]
        public Length DistanceBetweenAdjacentBearings
        {
            get => distanceBetweenAdjacentBearings;
            set
            {
                // Same 1e-6 tolerance as CrankpinOverlap. A manually entered value is overwritten
                // when D, E or DS next changes while all three are positive.
                if (distanceBetweenAdjacentBearings != value && Math.Abs(distanceBetweenAdjacentBearings.Amount - value.Amount) > 1e-6)
                {
                    distanceBetweenAdjacentBearings = value;
                    OnPropertyChanged("DistanceBetweenAdjacentBearings");
                }
            }
        }

        /// <summary>
        /// Gets or sets the values of actual value of oversized interference fits (DS), upper tolerance).
        /// </summary>
        /// <value>
        /// The shrinkage value.
        /// </value>
        [RequiredAndLargerEqualThanZero]
        [ParameterDescription(DisplayName = "Amount of shrink-fit (upper tolerance)", DisplayNameForVerit = "73. Amount of shrink-fit (upper tolerance)", StringFormat = "{0:F2}")]
        public Length Oversize
        {
            get => oversize;
            set
            {
                // Validate compares this value against OverSizeLower. This setter itself neither
                // clamps nor rejects anything.
                if (oversize != value)
                {
                    oversize = value;
                    OnPropertyChanged("Oversize");
                }
            }
        }

        /// <summary>
        /// Gets or sets the values of actual value of oversized interference fits (DS), lower tolerance).
        /// </summary>
        /// <value>
        /// The shrinkage value.
        /// </value>
        [RequiredAndLargerEqualThanZero]
        [ParameterDescription(DisplayName = "Amount of shrink-fit (lower tolerance)", DisplayNameForVerit = "73. Amount of shrink-fit (lower tolerance)", StringFormat = "{0:F2}")]
        public Length OverSizeLower
        {
            get => overSizeLower;
            set
            {
                if (overSizeLower != value)
                {
                    // Counterpart of Oversize. Validate requires it not to exceed the upper value.
                    overSizeLower = value;
                    OnPropertyChanged("OverSizeLower");
                }
            }
        }

        /// <summary>
        /// Gets or sets the webratio (qa).
        /// </summary>
        /// <value>
        /// The webratio.
        /// </value>
        [ParameterDescription(DisplayName = "Web ratio (QA)", StringFormat = "{0:F1}")]
        public double WebRatio
        {
            get => webRatio;
            set
            {
                // Stored only. No code in this class computes QA or QS from the other dimensions.
                if (webRatio != value)
                {
                    webRatio = value;
                    OnPropertyChanged("WebRatio");
                }
            }
        }

        /// <summary>
        /// Gets or sets the shaft ratio (Qs).
        /// </summary>
        /// <value>
        /// The shaft ratio.
        /// </value>
        [ParameterDescription(DisplayName = "Shaft ratio (QS)", StringFormat = "{0:F1}")]
        public double ShaftRatio
        {
            get => shaftRatio;
            set
            {
                if (shaftRatio != value)
                {
                    shaftRatio = value;
                    OnPropertyChanged("ShaftRatio");
                }
            }
        }

        /// <summary>
        /// Gets or sets the distance (l1) of left side.
        /// </summary>
        /// <value>
        /// The distance.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Distance (L1, left)", DisplayNameForVerit = "57. Distance (L1, left)", StringFormat = "{0:F1}")]
        public Length L1Left
        {
            get => l1Left;
            set
            {
                // Left and right L1 and L2 are kept as separate values, so asymmetric layouts can
                // be entered.
                if (l1Left != value)
                {
                    l1Left = value;
                    OnPropertyChanged("L1Left");
                }
            }
        }

        /// <summary>
        /// Gets or sets the distance (l1) of right side.
        /// </summary>
        /// <value>
        /// The distance.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Distance (L1, right)", DisplayNameForVerit = "57. Distance (L1, right)", StringFormat = "{0:F1}")]
        public Length L1Right
        {
            get => l1Right;
            set
            {
                if (l1Right != value)
                {
                    l1Right = value;
                    OnPropertyChanged("L1Right");
                }
            }
        }

        /// <summary>
        /// Gets or sets the distance (l2) of left side.
        /// </summary>
        /// <value>
        /// The distance.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Distance (L2, left)", DisplayNameForVerit = "58. Distance (L2, left)", StringFormat = "{0:F1}")]
        public Length L2Left
        {
            get => l2Left;
            set
            {
                if (l2Left != value)
                {
                    l2Left = value;
                    OnPropertyChanged("L2Left");
                }
            }
        }

        /// <summary>
        /// Gets or sets the distance (l2) of right side.
        /// </summary>
        /// <value>
        /// The distance.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Distance (L2, right)", DisplayNameForVerit = "58. Distance (L2, right)", StringFormat = "{0:F1}")]
        public Length L2Right
        {
            get => l2Right;
            set
            {
                if (l2Right != value)
                {
                    l2Right = value;
                    OnPropertyChanged("L2Right");
                }
            }
        }

        /// <summary>
        /// Gets or sets the distance (l3).
        /// </summary>
        /// <value>
        /// The distance.
        /// </value>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Distance (L3)", DisplayNameForVerit = "59. Distance (L3)", StringFormat = "{0:F1}")]
        public Length L3
        {
            get => l3;
            set
            {
                if (l3 != value)
                {
                    l3 = value;
                    OnPropertyChanged("L3");
                }
            }
        }

		/// <summary>
		/// Gets or sets the Rot. mass of connecting rod (Mrot).
		/// </summary>
		/// <value>
		/// The Rot. mass of connecting rod.
		/// </value>
		[RequiredAndLargerThanZero]
		[ParameterDescription(DisplayName = "Rot. mass of connecting rod (Mrot)", StringFormat = "{0:F1}")]
		public Mass MassConrod
		{
			get => massConrod;
			set
			{
				// Mass inputs follow the same change-guarded pattern, with Mass quantities in
				// place of lengths.
				if (massConrod != value)
				{
					massConrod = value;
					OnPropertyChanged("MassConrod");
				}
			}
		}

		/// <summary>
		/// Gets or sets the rot. mass of LEFT part of Crank (mc1).
		/// </summary>
		/// <value>
		/// The mass.
		/// </value>
		[RequiredAndLargerEqualThanZero]
		[ParameterDescription(DisplayName = "Rot. mass of LEFT part of Crank", StringFormat = "{0:F1}")]
		public Mass MassCrank1
		{
			get => massCrank1;
			set
			{
				// The two crank halves are held separately, so they can differ.
				if (massCrank1 != value)
				{
					massCrank1 = value;
					OnPropertyChanged("MassCrank1");
				}
			}
		}

		/// <summary>
		/// Gets or sets the rot. mass of RIGHT part of Crank (mc2).
		/// </summary>
		/// <value>
		/// The mass.
		/// </value>
		[RequiredAndLargerEqualThanZero]
		[ParameterDescription(DisplayName = "Rot. mass of RIGHT part of Crank", StringFormat = "{0:F1}")]
		public Mass MassCrank2
		{
			get => massCrank2;
			set
			{
				if (massCrank2 != value)
				{
					massCrank2 = value;
					OnPropertyChanged("MassCrank2");
				}
			}
		}

		/// <summary>
		/// Gets or sets the mass of C.weight on forward web (Mcw1).
		/// </summary>
		/// <value>
		/// The mass.
		/// </value>
		[RequiredAndLargerEqualThanZero]
		[ParameterDescription(DisplayName = "Mass of c.weight on forward web (Mcw1)", StringFormat = "{0:F1}")]
		public Mass MassCounterWeight1
		{
			get => massCounterWeight1;
			set
			{
				// Counterweight masses are paired with AngleCounterWeight1 and AngleCounterWeight2
				// below.
				if (massCounterWeight1 != value)
				{
					massCounterWeight1 = value;
					OnPropertyChanged("MassCounterWeight1");
				}
			}
		}

		/// <summary>
		/// Gets or sets the mass of C.weight on forward web (Mcw2).
		/// </summary>
		/// <value>
		/// The mass.
		/// </value>
		[RequiredAndLargerEqualThanZero]
		[ParameterDescription(DisplayName = "Mass of c.weight on forward web (Mcw2)", StringFormat = "{0:F1}")]
		public Mass MassCounterWeight2
		{
			get => massCounterWeight2;
			set
			{
				if (massCounterWeight2 != value)
				{
					massCounterWeight2 = value;
					OnPropertyChanged("MassCounterWeight2");
				}
			}
		}

		/// <summary>
		/// Gets or sets the angular position of Mcw1 (from Crank plane).
		/// </summary>
		/// <value>
		/// The Angle.
		/// </value>
		[ParameterDescription(DisplayName = "Angular position of Mcw1 (from Crank plane)", StringFormat = "{0:F1}")]
		public Angle AngleCounterWeight1
		{
			get => angleCounterWeight1;
			set
			{
				// Angles are measured from the crank plane and start at 180 degrees. No
				// normalisation or range check is applied here.
				if (angleCounterWeight1 != value)
				{
					angleCounterWeight1 = value;
					OnPropertyChanged("AngleCounterWeight1");
				}
			}
		}

		/// <summary>
		/// Gets or sets the angular position of Mcw2 (from Crank plane).
		/// </summary>
		/// <value>
		/// The Angle.
		/// </value>
		[ParameterDescription(DisplayName = "Angular position of Mcw2 (from Crank plane)", StringFormat = "{0:F1}")]
		public Angle AngleCounterWeight2
		{
			get => angleCounterWeight2;
			set
			{
				if (angleCounterWeight2 != value)
				{
					angleCounterWeight2 = value;
					OnPropertyChanged("AngleCounterWeight2");
				}
			}
		}

		public EngineCylinderConfiguration CylinderConfiguration
        {
            get => cylinderConfiguration;
            set
            {
                // Same no-op on an unchanged value as Type. The flags below are touched only on a
                // real change.
                if (cylinderConfiguration != value)
                {
                    cylinderConfiguration = value;
                    OnPropertyChanged("CylinderConfiguration");

                    // InLine turns on the inline crank-throw image. Every other configuration
                    // turns on the V-engine image.
                    if (cylinderConfiguration == EngineCylinderConfiguration.InLine)
                    {
                        _showCrankThrowForInlineEngineImage = true;
                        _showCrankThrowForVengineImage = false;
                    }
                    else
                    {
                        _showCrankThrowForInlineEngineImage = false;
                        _showCrankThrowForVengineImage = true;
                    }
                    // The backing fields were written directly, so both names are announced
                    // explicitly to refresh the images.
                    OnPropertyChanged("ShowCrankThrowForInlineEngineImage");
                    OnPropertyChanged("ShowCrankThrowForVengineImage");
                }
            }
        }

        /// <summary>
        /// Computed from _showSemiBuilt and has no field of its own. Its changes are therefore
        /// announced by the Type and ShowSemiBuilt setters.
        /// </summary>
        public bool ShowOilholeDimensions => !_showSemiBuilt;

        public bool ShowSemiBuilt
        {
            get => _showSemiBuilt;
            // Setting this flag directly does not change Type or the dimension-image flags. Only
            // the Type setter moves all of them together.
            set
            {
                if (_showSemiBuilt != value)
                {
                    _showSemiBuilt = value;
                    OnPropertyChanged("ShowSemiBuilt", false);
                    // ShowOilholeDimensions is derived from this flag, so it is announced as well.
                    OnPropertyChanged("ShowOilholeDimensions", false);
                }
            }
        }

        /// <summary>
        /// Reads the semi-built flag, not Type. The two agree while the flag changes only through
        /// the Type setter.
        /// </summary>
        public bool IsSolidForged => !ShowSemiBuilt;

        /// <summary>
        /// Switched together with ShowCrankDimensionsSemibuiltImage by the Type setter. Each one
        /// can also be set alone through its own setter.
        /// </summary>
        public bool ShowCrankDimensionsImage
        {
            get => _showCrankDimensionsImage;
            set
            {
                if (_showCrankDimensionsImage != value)
                {
                    _showCrankDimensionsImage = value;
                    OnPropertyChanged("ShowCrankDimensionsImage", false);
                }
            }
        }

        public bool ShowCrankDimensionsSemibuiltImage
        {
            get => _showCrankDimensionsSemibuiltImage;
            set
            {
                if (_showCrankDimensionsSemibuiltImage != value)
                {
                    _showCrankDimensionsSemibuiltImage = value;
                    OnPropertyChanged("ShowCrankDimensionsSemibuiltImage", false);
                }
            }
        }

        /// <summary>
        /// Paired with ShowCrankThrowForVengineImage. CylinderConfiguration sets exactly one of the
        /// two.
        /// </summary>
        public bool ShowCrankThrowForInlineEngineImage
        {
            get => _showCrankThrowForInlineEngineImage;
            set
            {
                if (_showCrankThrowForInlineEngineImage != value)
                {
                    _showCrankThrowForInlineEngineImage = value;
                    OnPropertyChanged("ShowCrankThrowForInlineEngineImage", false);
                }
            }
        }

        public bool ShowCrankThrowForVengineImage
        {
            get => _showCrankThrowForVengineImage;
            set
            {
                if (_showCrankThrowForVengineImage != value)
                {
                    _showCrankThrowForVengineImage = value;
                    OnPropertyChanged("ShowCrankThrowForVengineImage", false);
                }
            }
        }

        /// <summary>
        /// The single-figure flags from here to the end change only through their own setters. No
        /// code in this class reads or writes them otherwise.
        /// </summary>
        public bool ShowBImage
        {
            get => _showBImage;
            set
            {
                if (_showBImage != value)
                {
                    _showBImage = value;
                    OnPropertyChanged("ShowBImage", false);
                }
            }
        }

        public bool ShowDImage
        {
            get => _showDImage;
            set
            {
                if (_showDImage != value)
                {
                    _showDImage = value;
                    OnPropertyChanged("ShowDImage", false);
                }
            }
        }

        public bool ShowDAImage
        {
            get => _showDAImage;
            set
            {
                if (_showDAImage != value)
                {
                    _showDAImage = value;
                    OnPropertyChanged("ShowDAImage", false);
                }
            }
        }

        public bool ShowDBGImage
        {
            get => _showDBGImage;
            set
            {
                if (_showDBGImage != value)
                {
                    _showDBGImage = value;
                    OnPropertyChanged("ShowDBGImage", false);
                }
            }
        }

        public bool ShowDBHImage
        {
            get => _showDBHImage;
            set
            {
                if (_showDBHImage != value)
                {
                    _showDBHImage = value;
                    OnPropertyChanged("ShowDBHImage", false);
                }
            }
        }

        public bool ShowDGImage
        {
            get => _showDGImage;
            set
            {
                if (_showDGImage != value)
                {
                    _showDGImage = value;
                    OnPropertyChanged("ShowDGImage", false);
                }
            }
        }

        public bool ShowDSImage
        {
            get => _showDSImage;
            set
            {
                if (_showDSImage != value)
                {
                    _showDSImage = value;
                    OnPropertyChanged("ShowDSImage", false);
                }
            }
        }

        public bool ShowEImage
        {
            get => _showEImage;
            set
            {
                if (_showEImage != value)
                {
                    _showEImage = value;
                    OnPropertyChanged("ShowEImage", false);
                }
            }
        }

        public bool ShowLSImage
        {
            get => _showLSImage;
            set
            {
                if (_showLSImage != value)
                {
                    _showLSImage = value;
                    OnPropertyChanged("ShowLSImage", false);
                }
            }
        }

        public bool ShowPHIImage
        {
            get => _showPHIImage;
            set
            {
                if (_showPHIImage != value)
                {
                    _showPHIImage = value;
                    OnPropertyChanged("ShowPHIImage", false);
                }
            }
        }

        public bool ShowRGImage
        {
            get => _showRGImage;
            set
            {
                if (_showRGImage != value)
                {
                    _showRGImage = value;
                    OnPropertyChanged("ShowRGImage", false);
                }
            }
        }

        public bool ShowRHImage
        {
            get => _showRHImage;
            set
            {
                if (_showRHImage != value)
                {
                    _showRHImage = value;
                    OnPropertyChanged("ShowRHImage", false);
                }
            }
        }

        public bool ShowSImage
        {
            get => _showSImage;
            set
            {
                if (_showSImage != value)
                {
                    _showSImage = value;
                    OnPropertyChanged("ShowSImage", false);
                }
            }
        }

        public bool ShowTGImage
        {
            get => _showTGImage;
            set
            {
                if (_showTGImage != value)
                {
                    _showTGImage = value;
                    OnPropertyChanged("ShowTGImage", false);
                }
            }
        }

        public bool ShowTHImage
        {
            get => _showTHImage;
            set
            {
                if (_showTHImage != value)
                {
                    _showTHImage = value;
                    OnPropertyChanged("ShowTHImage", false);
                }
            }
        }

        public bool ShowWImage
        {
            get => _showWImage;
            set
            {
                if (_showWImage != value)
                {
                    _showWImage = value;
                    OnPropertyChanged("ShowWImage", false);
                }
            }
        }

        public bool ShowYImage
        {
            get => _showYImage;
            set
            {
                if (_showYImage != value)
                {
                    _showYImage = value;
                    OnPropertyChanged("ShowYImage", false);
                }
            }
        }

        /// <summary>
        /// The last view flag. It starts false in the constructor like the other single-figure
        /// flags.
        /// </summary>
        public bool ShowAngleCounterWeightImage
        {
            get => _showAngleCounterWeightImage;
            set
            {
                if (_showAngleCounterWeightImage != value)
                {
                    _showAngleCounterWeightImage = value;
                    OnPropertyChanged("ShowAngleCounterWeightImage", false);
                }
            }
        }

        #endregion
        #region Properties (Private)

        /// <summary>
        /// Updates the crankpin overlap.
        /// </summary>
        private void UpdateCrankpinOverlap()
        {
            // All three inputs must be positive in their display unit. Otherwise, for example at
            // construction when they are zero, the previous S is kept.
            if (crankpinDiameter.GetDisplayUnitAmount() > 0 && journalDiameter.GetDisplayUnitAmount() > 0 && crankpinEccentricity.GetDisplayUnitAmount() > 0)
            {
                // Writes the field directly, so the setter's 1e-6 tolerance is skipped. Quantity
                // arithmetic keeps the Length unit.
                crankpinOverlap = (crankpinDiameter + journalDiameter) / 2 - crankpinEccentricity;
            }
            // Raised even when the guard skipped the update or S did not change, so listeners
            // refresh on every change of D, DG or E.
            OnPropertyChanged("CrankpinOverlap");
        }

        /// <summary>
        /// Updates the distance between adjacent bearings.
        /// </summary>
        private void UpdateDistanceBetweenAdjacentBearings()
        {
            // Guards D, DS and E, not DG. A zero input keeps the previous y.
            if (crankpinDiameter.GetDisplayUnitAmount() > 0 && diameterShrinkfit.GetDisplayUnitAmount() > 0 && crankpinEccentricity.GetDisplayUnitAmount() > 0)
            {
                // The result itself is not checked. For example, E 250 mm, D 300 mm and DS 400 mm
                // give y = 250 - 350 = -100 mm.
                distanceBetweenAdjacentBearings = crankpinEccentricity - ((crankpinDiameter + diameterShrinkfit) / 2);
            }
            // Always raised, mirroring UpdateCrankpinOverlap.
            OnPropertyChanged("DistanceBetweenAdjacentBearings");
        }
        #endregion
        #region Validation

        /// <summary>
        /// Returns an error text for the given property name, or the base result when these checks
        /// pass. Only the two tolerance properties get checks of their own here.
        /// </summary>
        protected override string Validate(string propertyName)
        {
            switch (propertyName)
            {
                // The ordering check runs before the zero check. Upper 0.30 with lower 0.35
                // returns the "less than" message, even though the upper value is non-zero.
                case nameof(Oversize):
                    {
                        // When Oversize is null, both of its checks are skipped and control moves
                        // to the base validation.
                        if (Oversize != null)
                        {
                            if (Oversize.Amount < OverSizeLower.Amount)
                            {
                                return "Amount of shrinkage (upper tolerance) should not be less than shrinkage (lower tolerance)";
                            }
                            else if (Math.Abs(Oversize.Amount) < 1e-5)
                            {
                                return "Amount of shrink-fit (upper tolerance) must be bigger than zero";
                            }
                        }

                        // Reached when the upper value is at least the lower one and clearly
                        // non-zero.
                        break;
                    }
                case nameof(OverSizeLower):
                    {
                        if (OverSizeLower != null)
                        {
                            // Mirror of the upper check. Lower 0.40 with upper 0.35 returns the
                            // "bigger than" message before any zero test.
                            if (OverSizeLower.Amount > Oversize.Amount)
                            {
                                return "Amount of shrinkage (lower tolerance) should not be bigger than shrinkage (upper tolerance)";
                            }
                            else if (Math.Abs(OverSizeLower.Amount) < 1e-5)
                            {
                                // Same 1e-5 threshold as the upper tolerance, so 0.000005 is
                                // reported as zero.
                                return "Amount of shrink-fit (lower tolerance) must be bigger than zero";
                            }
                        }

                        break;
                    }
            }
            // Every other property, and tolerance values that pass the checks above, fall through
            // to the base validation.
            return base.Validate(propertyName);
        }
        #endregion
    }
}
