/*
 * Holds the display settings a hydrodynamic model uses to draw panels, solids, beams, point
 * masses, pressure arrows, compartments, openings, markers and thruster forces, as a child concept
 * of a ViewSetting. The constructor that takes a parent copies every static Default member into
 * its backing field. Instance Get*Style methods pack this object's own property values into style
 * objects. The static GetDefault*Style methods instead query a ViewSetting through
 * GetModelSettingValue, passing a static default and a selector over HydroViewSetting, so they
 * need no instance. Every property setter hands its value to the base SetValue tagged
 * AffectsRender.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Colors = GALDALOR.Commons.Graphics.Colors;

namespace GALDALOR.HydroD.Core
{
    /// <summary>
    /// Declares ViewSetting as the required parent and a multiplicity of zero to one. The
    /// ViewSetting property, GetCompartmentStyle and GetDiameter depend on that parent being
    /// present.
    /// </summary>
    [RequiredParent(typeof(ViewSetting))]
    [ConceptMultiplicity(0, 1)]
    public class HydroViewSetting : Concept
    {
        #region Static Default Values Declarations

        /// <summary>
        /// Static defaults are shared by every instance in two ways: the constructor that takes a
        /// parent copies them into the fields, and the static GetDefault*Style methods pass them to
        /// GetModelSettingValue. Their setters are private, and the shown code assigns them only in
        /// these initializers, so editing a value here changes both newly created settings and the
        /// default styles.
        /// </summary>
        public static Length DefaultThrusterForceRadius { get; private set; } = 1.0 * Length.Metre;
        public static Color DefaultThrusterForceColor { get; private set; } = (Color)Colors.Orange;
        public static Length DefaultPerpendicularHeight { get; private set; } = 30.0 * Length.Metre;
        public static Length DefaultKeelLineDiameter { get; private set; } = 0.1 * Length.Metre;
        /// <summary>
        /// Keel line and base line colors both default to Colors.Automatic. Their properties
        /// declare NotTransparentColor and NotUndefinedColor rather than ColorRequired.
        /// </summary>
        public static Color DefaultKeelLineColor { get; private set; } = (Color)Colors.Automatic;
        public static Color DefaultBaseLineColor { get; private set; } = (Color)Colors.Automatic;
        /// <summary>
        /// Each division default lies inside its property's declared range: 6 in 2–20 for point
        /// masses, 4 in 2–100 for pressure arrows and 18 in 2–100 for beams.
        /// </summary>
        public static int DefaultPointMassDivisions { get; private set; } = 6;
        public static Length DefaultPointMassDiameter { get; private set; } = 5.0 * Length.Metre;
        public static Color DefaultPointMassColor { get; private set; } = (Color)Colors.Black;
        /// <summary>
        /// Thickness defaults are ints, while the matching fields and properties are double. The
        /// constructor therefore widens 1 to 1.0, whereas GetDefaultBeamStyle passes the int 1 to
        /// BeamStyle unchanged.
        /// </summary>
        public static int DefaultBeamThickness { get; private set; } = 1;
        public static int DefaultBeamDivisions { get; private set; } = 18;
        public static Color DefaultBeamColor { get; private set; } = (Color)Colors.Gray;
        public static int DefaultHydroPressureLoadArrowDivisions { get; private set; } = 4;
        public static Length DefaultHydroPressureLoadArrowDiameter { get; private set; } = 0.5 * Length.Metre;
        public static Length DefaultHydroPressureLoadArrowLength { get; private set; } = 3.0 * Length.Metre;
        public static Color DefaultHydroPressureLoadArrowColor { get; private set; } = (Color)Colors.LightBlue;
        public static Color DefaultSolidColor { get; private set; } = (Color)Colors.Green;
        public static Color DefaultSolidBackColor { get; private set; } = (Color)Colors.Blue;
        public static int DefaultPanelEdgeThickness { get; private set; } = 1;
        public static Color DefaultPanelEdgeColor { get; private set; } = (Color)Colors.Black;
        /// <summary>
        /// Ten percent lies inside the 0%–100% range declared on PanelShrinkFactor. Style builders
        /// pass this value only when shrinking is requested and 0 otherwise.
        /// </summary>
        public static Fraction DefaultPanelShrinkFactor { get; private set; } = 10.0 * Fraction.Percent;
        public static Color DefaultBuoyancyModelColor { get; private set; } = (Color)Colors.Teal;
        public static Length DefaultGlobalCoordinateSystemSize { get; private set; } = 3.0 * Length.Metre;
        public static Length DefaultGlobalCoordinateSystemDiameter { get; private set; } = 0.5 * Length.Metre;
        public static Color DefaultMarkerColor { get; private set; } = (Color)Colors.Aqua;
        public static Length DefaultMarkerDiameter { get; private set; } = 0.5 * Length.Metre;
        public static Length DefaultOpeningDiameter { get; private set; } = 1.0 * Length.Metre;
        public static Color DefaultCompartmentPlateColor { get; private set; } = (Color)Colors.Thistle;
        public static Color DefaultCompartmentPlateBackColor { get; private set; } = (Color)Colors.SpringGreen;
        public static Color DefaultCompartmentDeckTankColor { get; private set; } = (Color)Colors.Tomato;
        public static Color DefaultCompartmentDamageColor { get; private set; } = (Color)Colors.Bisque;
        public static Color DefaultCompartmentFloodedByOpeningColor { get; private set; } = (Color)Colors.BurlyWood;
        /// <summary>
        /// Forty-five degrees lies within the 0–180 degree range declared on
        /// CompartmentSharpEdgeLimit.
        /// </summary>
        public static Angle DefaultCompartmentSharpEdgeLimit { get; private set; } = 45.0 * Angle.Degree;
        public static Color DefaultCompartmentEdgeColor { get; private set; } = (Color)Colors.Black;
        public static int DefaultCompartmentEdgeThickness { get; private set; } = 2;
        /// <summary>
        /// Load cross-section arrow, point and frame defaults are 10 m, 2 m, 3 m and thickness 1,
        /// all satisfying the GreaterThanZero constraints on their properties.
        /// </summary>
        public static Length DefaultLoadCrossSectionArrowLength { get; private set; } = 10.0 * Length.Metre;
        public static Length DefaultLoadCrossSectionArrowDiameter { get; private set; } = 2.0 * Length.Metre;
        public static Length DefaultLoadCrossSectionPointSize { get; private set; } = 3.0 * Length.Metre;
        public static int DefaultLoadCrossSectionFrameThickness { get; private set; } = 1;
        public static Color DefaultLoadCrossSectionFrameColor { get; private set; } = (Color)Colors.Black;
        /// <summary>
        /// Each opening category defaults to its own color: orange for unprotected, red for
        /// weathertight and green for watertight openings.
        /// </summary>
        public static Color DefaultUnprotectedOpeningColor { get; private set; } = (Color)Colors.Orange;
        public static Color DefaultWeathertightOpeningColor { get; private set; } = (Color)Colors.Red;
        public static Color DefaultWatertightOpeningColor { get; private set; } = (Color)Colors.Green;
        public static Length DefaultDeckEdgePointSize { get; private set; } = 1.0 * Length.Metre;
        public static Color DefaultPlateBackColor { get; private set; } = (Color)Colors.Orange;
        public static Color DefaultPlateColor { get; private set; } = (Color)Colors.Red;
        #endregion

        #region Private Fields

        /// <summary>
        /// These are the backing fields for the scriptable properties below. The constructor that
        /// takes a parent fills every field except the three Specify*BackColor flags, which keep
        /// their false default.
        /// </summary>
        private Fraction panelShrinkFactor;
        private Color panelEdgeColor;
        /// <summary>
        /// Thickness fields are double, so scripts can set fractional values even though the
        /// defaults are whole numbers.
        /// </summary>
        private double panelEdgeThickness;
        private Color plateColor;
        /// <summary>
        /// Starts false in both constructors. In the shown code it drives only the VisibleBy
        /// attribute on PlateBackColor.
        /// </summary>
        private bool specifyPlateBackColor;
        private Color plateBackColor;
        private Color solidColor;
        private bool specifySolidBackColor;
        private Color solidBackColor;
        private Color hydroPressureLoadArrowColor;
        private Length hydroPressureLoadArrowLength;
        private Length hydroPressureLoadArrowDiameter;
        private int hydroPressureLoadArrowDivisions;
        private Color beamColor;
        private double beamThickness;
        private int beamDivisions;
        private Color pointMassColor;
        private Length pointMassDiameter;
        private int pointMassDivisions;
        private Color baseLineColor;
        private Color keelLineColor;
        private Length keelLineDiameter;
        private Length perpendicularHeight;
        private Color buoyancyModelColor;
        private Length globalCoordinateSystemSize;
        private Length globalCoordinateSystemDiameter;
        private Color compartmentPlateColor;
        private bool specifyCompartmentPlateBackColor;
        private Color compartmentPlateBackColor;
        private Color compartmentDeckTankColor;
        private Color compartmentDamageColor;
        private Color compartmentFloodedByOpeningColor;
        private Angle compartmentSharpEdgeLimit;
        private Color compartmentEdgeColor;
        private double compartmentEdgeThickness;
        private Length loadCrossSectionArrowLength;
        private Length loadCrossSectionArrowDiameter;
        private Length loadCrossSectionPointSize;
        private double loadCrossSectionFrameThickness;
        private Color loadCrossSectionFrameColor;
        private Length markerDiameter;
        private Color markerColor;
        private Length openingDiameter;
        private Color unprotectedOpeningColor;
        private Color weathertightOpeningColor;
        private Color watertightOpeningColor;
        private Length deckEdgePointSize;
        private Length thrusterForceRadius;
        private Color thrusterForceColor;
        #endregion
        #region Public Properties
        /// <summary>
        /// Resolves the parent with an as-cast, so the result is null when there is no parent or
        /// the parent is some other concept. GetDiameter checks for null; GetCompartmentStyle calls
        /// through it directly.
        /// </summary>
        public ViewSetting ViewSetting
        {
            get { return GetParent() as ViewSetting; }
        }
        #endregion
        #region Constructor and Destructor
        /// <summary>
        /// Sets no parent and leaves every field at its type default: false, 0, and default Color
        /// and quantity values. None of the static defaults apply until values are assigned through
        /// the properties.
        /// </summary>
        public HydroViewSetting() { }

        /// <summary>
        /// Registers the setting under the given parent and seeds each field from its static
        /// default. The assignments write fields directly, so SetValue is not called during
        /// construction.
        /// </summary>
        public HydroViewSetting(CompositeConcept parent, string name) : base(parent, name)
        {
            panelShrinkFactor = DefaultPanelShrinkFactor;
            panelEdgeColor = DefaultPanelEdgeColor;
            // Widens the int default to double, so 1 becomes 1.0.
            panelEdgeThickness = DefaultPanelEdgeThickness;
            plateColor = DefaultPlateColor;
            // Back colors are seeded even though the matching Specify flags stay false, so a back
            // color already holds a value when a user turns the flag on.
            plateBackColor = DefaultPlateBackColor;
            solidColor = DefaultSolidColor;
            solidBackColor = DefaultSolidBackColor;
            hydroPressureLoadArrowColor = DefaultHydroPressureLoadArrowColor;
            hydroPressureLoadArrowLength = DefaultHydroPressureLoadArrowLength;
            hydroPressureLoadArrowDiameter = DefaultHydroPressureLoadArrowDiameter;
            hydroPressureLoadArrowDivisions = DefaultHydroPressureLoadArrowDivisions;
            beamColor = DefaultBeamColor;
            // Widens the beam thickness default in the same way, from 1 to 1.0.
            beamThickness = DefaultBeamThickness;
            beamDivisions = DefaultBeamDivisions;
            pointMassColor = DefaultPointMassColor;
            pointMassDiameter = DefaultPointMassDiameter;
            pointMassDivisions = DefaultPointMassDivisions;
            baseLineColor = DefaultBaseLineColor;
            keelLineColor = DefaultKeelLineColor;
            keelLineDiameter = DefaultKeelLineDiameter;
            perpendicularHeight = DefaultPerpendicularHeight;
            buoyancyModelColor = DefaultBuoyancyModelColor;
            globalCoordinateSystemSize = DefaultGlobalCoordinateSystemSize;
            globalCoordinateSystemDiameter = DefaultGlobalCoordinateSystemDiameter;
            compartmentPlateColor = DefaultCompartmentPlateColor;
            compartmentPlateBackColor = DefaultCompartmentPlateBackColor;
            compartmentDeckTankColor = DefaultCompartmentDeckTankColor;
            compartmentDamageColor = DefaultCompartmentDamageColor;
            compartmentFloodedByOpeningColor = DefaultCompartmentFloodedByOpeningColor;
            compartmentSharpEdgeLimit = DefaultCompartmentSharpEdgeLimit;
            compartmentEdgeColor = DefaultCompartmentEdgeColor;
            // Compartment edge thickness is widened from 2 to 2.0.
            compartmentEdgeThickness = DefaultCompartmentEdgeThickness;
            loadCrossSectionArrowLength = DefaultLoadCrossSectionArrowLength;
            loadCrossSectionArrowDiameter = DefaultLoadCrossSectionArrowDiameter;
            loadCrossSectionPointSize = DefaultLoadCrossSectionPointSize;
            loadCrossSectionFrameThickness = DefaultLoadCrossSectionFrameThickness;
            loadCrossSectionFrameColor = DefaultLoadCrossSectionFrameColor;
            markerDiameter = DefaultMarkerDiameter;
            markerColor = DefaultMarkerColor;
            openingDiameter = DefaultOpeningDiameter;
            unprotectedOpeningColor = DefaultUnprotectedOpeningColor;
            weathertightOpeningColor = DefaultWeathertightOpeningColor;
            watertightOpeningColor = DefaultWatertightOpeningColor;
            deckEdgePointSize = DefaultDeckEdgePointSize;
            thrusterForceRadius = DefaultThrusterForceRadius;
            thrusterForceColor = DefaultThrusterForceColor;
        }
        #endregion Constructor and Destructor
        #region Public Get Methods
        /// <summary>
        /// Builds a beam style from static defaults only, with no ViewSetting lookup. The arguments
        /// are Colors.Automatic, the gray default color, the int thickness 1, and true.
        /// GetBeamStyle fills the same positions from this instance.
        /// </summary>
        public static BeamStyle GetDefaultBeamStyle()
        {
            return new BeamStyle
              (
                Colors.Automatic,
                DefaultBeamColor,
                DefaultBeamThickness,
                true
             );
        }
        /// <summary>
        /// Resolves each plate value through the given ViewSetting, pairing the static default with
        /// a selector for the matching HydroViewSetting property. The shrink factor is looked up
        /// only when shrinkPanels is true; otherwise 0 is passed, so with default settings the
        /// factor is 10% or 0. The edge thickness result is cast to double for the PanelStyle
        /// argument.
        /// </summary>
        public static PanelStyle GetDefaultPlateStyle(ViewSetting viewSetting, bool showPanels, bool showEdges, bool shrinkPanels)
        {
            return new PanelStyle
            (
               viewSetting.GetModelSettingValue(DefaultPlateColor, (HydroViewSetting x) => x.PlateColor),
               shrinkPanels ? viewSetting.GetModelSettingValue(DefaultPanelShrinkFactor, (HydroViewSetting x) => x.PanelShrinkFactor) : 0,
               showPanels,
               viewSetting.GetModelSettingValue(DefaultPanelEdgeColor, (HydroViewSetting x) => x.PanelEdgeColor),
               (double)viewSetting.GetModelSettingValue(DefaultPanelEdgeThickness, (HydroViewSetting x) => x.PanelEdgeThickness),
               showEdges,
               viewSetting.GetModelSettingValue(DefaultPlateBackColor, (HydroViewSetting x) => x.PlateBackColor)
            );
        }
        /// <summary>
        /// Arguments follow PointMassStyle's constructor order: point mass color, divisions and
        /// diameter, then the solid color and solid back color. Each is resolved through the
        /// ViewSetting with its default: black, 6, 5 m, green and blue.
        /// </summary>
        public static PointMassStyle GetDefaultPointMassStyle(ViewSetting viewSetting)
        {
            return new PointMassStyle
            (
               viewSetting.GetModelSettingValue(DefaultPointMassColor, (HydroViewSetting x) => x.PointMassColor),
               viewSetting.GetModelSettingValue(DefaultPointMassDivisions, (HydroViewSetting x) => x.PointMassDivisions),
               viewSetting.GetModelSettingValue(DefaultPointMassDiameter, (HydroViewSetting x) => x.PointMassDiameter),
               viewSetting.GetModelSettingValue(DefaultSolidColor, (HydroViewSetting x) => x.SolidColor),
               viewSetting.GetModelSettingValue(DefaultSolidBackColor, (HydroViewSetting x) => x.SolidBackColor)
            );
        }
        /// <summary>
        /// Has the same shape as GetDefaultPlateStyle, but the face and back colors come from
        /// SolidColor and SolidBackColor, which default to green and blue. The shrink factor and
        /// the edge color and thickness are the same panel settings that plates use.
        /// </summary>
        public static PanelStyle GetDefaultSolidStyle(ViewSetting viewSetting, bool showPanels, bool showEdges, bool shrinkPanels)
        {
            return new PanelStyle
            (
                viewSetting.GetModelSettingValue(DefaultSolidColor, (HydroViewSetting x) => x.SolidColor),
                shrinkPanels ? viewSetting.GetModelSettingValue(DefaultPanelShrinkFactor, (HydroViewSetting x) => x.PanelShrinkFactor) : 0,
                showPanels,
                viewSetting.GetModelSettingValue(DefaultPanelEdgeColor, (HydroViewSetting x) => x.PanelEdgeColor),
                (double)viewSetting.GetModelSettingValue(DefaultPanelEdgeThickness, (HydroViewSetting x) => x.PanelEdgeThickness),
                showEdges,
                viewSetting.GetModelSettingValue(DefaultSolidBackColor, (HydroViewSetting x) => x.SolidBackColor)
            );
        }
        /// <summary>
        /// The face and back colors come from the caller, not from the compartment color
        /// properties; only the shrink factor and the edge color and thickness are looked up on the
        /// ViewSetting. showSharpEdgesOnly is stored as ShowPlateEdgesOnly, next to the separate
        /// ShowPlateEdges flag.
        /// </summary>
        public static PanelStyle GetDefaultCompartmentStyle(ViewSetting viewSetting, bool showPanels, bool showEdges, bool showSharpEdgesOnly, bool shrinkPanels, Color color, Color backColor)
        {
            return new PanelStyle()
            {
                Color = color,
                ShrinkFactor = shrinkPanels ? viewSetting.GetModelSettingValue(DefaultPanelShrinkFactor, (HydroViewSetting x) => x.PanelShrinkFactor) : 0,
                ShowPlates = showPanels,
                PlateEdgeColor = viewSetting.GetModelSettingValue(DefaultPanelEdgeColor, (HydroViewSetting x) => x.PanelEdgeColor),
                PlateEdgeThickness = (double)viewSetting.GetModelSettingValue(DefaultPanelEdgeThickness, (HydroViewSetting x) => x.PanelEdgeThickness),
                ShowPlateEdgesOnly = showSharpEdgesOnly,
                ShowPlateEdges = showEdges,
                BackColor = backColor
            };
        }
        /// <summary>
        /// Counterpart of GetDefaultBeamStyle for an instance. It keeps the same constant first and
        /// last arguments but uses this object's BeamColor and BeamThickness, so a thickness of 2.5
        /// set by script reaches the style unchanged.
        /// </summary>
        public BeamStyle GetBeamStyle()
        {
            return new BeamStyle
              (
                Colors.Automatic,
                BeamColor,
                BeamThickness,
                true
             );
        }
        /// <summary>
        /// Unlike the other instance builders, this method does not read its own panel properties.
        /// It looks up the shrink factor, edge color and edge thickness through the parent
        /// ViewSetting, so it depends on that parent being present. The face and back colors still
        /// come from the caller.
        /// </summary>
        public PanelStyle GetCompartmentStyle(bool showPanels, bool showEdges, bool showSharpEdgesOnly, bool shrinkPanels, Color color, Color backColor)
        {
            return new PanelStyle()
            {
                Color = color,
                ShrinkFactor = shrinkPanels ? ViewSetting.GetModelSettingValue(DefaultPanelShrinkFactor, (HydroViewSetting x) => x.PanelShrinkFactor) : 0,
                ShowPlates = showPanels,
                PlateEdgeColor = ViewSetting.GetModelSettingValue(DefaultPanelEdgeColor, (HydroViewSetting x) => x.PanelEdgeColor),
                PlateEdgeThickness = (double)ViewSetting.GetModelSettingValue(DefaultPanelEdgeThickness, (HydroViewSetting x) => x.PanelEdgeThickness),
                ShowPlateEdgesOnly = showSharpEdgesOnly,
                ShowPlateEdges = showEdges,
                BackColor = backColor
            };
        }
        /// <summary>
        /// Arguments go in constructor order: color, divisions, diameter and length. Each is
        /// resolved through the ViewSetting with its static default: light blue, 4, 0.5 m and 3 m.
        /// </summary>
        public static HydroPressureArrowStyle GetDefaultHydroPressureArrowStyle(ViewSetting viewSetting)
        {
            return new HydroPressureArrowStyle
            (
                viewSetting.GetModelSettingValue(DefaultHydroPressureLoadArrowColor, (HydroViewSetting x) => x.HydroPressureLoadArrowColor),
                viewSetting.GetModelSettingValue(DefaultHydroPressureLoadArrowDivisions, (HydroViewSetting x) => x.HydroPressureLoadArrowDivisions),
                viewSetting.GetModelSettingValue(DefaultHydroPressureLoadArrowDiameter, (HydroViewSetting x) => x.HydroPressureLoadArrowDiameter),
                viewSetting.GetModelSettingValue(DefaultHydroPressureLoadArrowLength, (HydroViewSetting x) => x.HydroPressureLoadArrowLength)
            );
        }
        /// <summary>
        /// Builds the same arrow style from this instance's four properties, using an object
        /// initializer instead of the positional constructor.
        /// </summary>
        public HydroPressureArrowStyle GetHydroPressureArrowStyle()
        {
            return new HydroPressureArrowStyle()
            {
                Color = HydroPressureLoadArrowColor,
                Divisions = HydroPressureLoadArrowDivisions,
                ArrowDiameter = HydroPressureLoadArrowDiameter,
                ArrowLength = HydroPressureLoadArrowLength
            };
        }
        /// <summary>
        /// Reads only this instance's values. With default settings and shrinkPanels true, the
        /// style gets red faces, orange back faces, a 10% shrink and black edges of thickness 1.0.
        /// With shrinkPanels false, the shrink factor becomes 0. BackColor is taken from
        /// PlateBackColor whatever SpecifyPlateBackColor holds.
        /// </summary>
        public PanelStyle GetPlateStyle(bool showPanels, bool showEdges, bool shrinkPanels)
        {
            return new PanelStyle
            {
                Color = PlateColor,
                ShrinkFactor = shrinkPanels ? PanelShrinkFactor : 0,
                ShowPlates = showPanels,
                PlateEdgeColor = PanelEdgeColor,
                PlateEdgeThickness = PanelEdgeThickness,
                ShowPlateEdges = showEdges,
                BackColor = PlateBackColor
            };
        }
        /// <summary>
        /// Fills the style's Color and BackColor from the solid colors. Changing SolidColor or
        /// SolidBackColor therefore also changes point mass styles built here.
        /// </summary>
        public PointMassStyle GetPointMassStyle()
        {
            return new PointMassStyle()
            {
                PointMassColor = PointMassColor,
                PointMassDiameter = PointMassDiameter,
                PointMassDivisions = PointMassDivisions,
                Color = SolidColor,
                BackColor = SolidBackColor
            };
        }
        /// <summary>
        /// Mirrors GetPlateStyle using SolidColor and SolidBackColor. shrinkSolids chooses between
        /// PanelShrinkFactor and 0, and the edges reuse the panel edge color and thickness.
        /// </summary>
        public PanelStyle GetSolidStyle(bool showSolids, bool showEdges, bool shrinkSolids)
        {
            return new PanelStyle
            {
                Color = SolidColor,
                ShrinkFactor = shrinkSolids ? PanelShrinkFactor : 0,
                ShowPlates = showSolids,
                PlateEdgeColor = PanelEdgeColor,
                PlateEdgeThickness = PanelEdgeThickness,
                ShowPlateEdges = showEdges,
                BackColor = SolidBackColor
            };
        }
        /// <summary>
        /// The plate style with panels and edges shown and the panels shrunk by the set shrink factor.
        /// </summary>
        public PanelStyle GetPlateStyle()
        {
            return GetPlateStyle(true, true, true);
        }
        /// <summary>
        /// The solid style with solids and edges shown and shrunk by the set shrink factor.
        /// </summary>
        public PanelStyle GetSolidStyle()
        {
            return GetSolidStyle(true, true, true);
        }
        /// <summary>
        /// The default plate style with panels and edges shown and the panels shrunk by the set shrink factor.
        /// </summary>
        public static PanelStyle GetDefaultPlateStyle(ViewSetting viewSetting)
        {
            return GetDefaultPlateStyle(viewSetting, true, true, true);
        }
        /// <summary>
        /// The default solid style with solids and edges shown and shrunk by the set shrink factor.
        /// </summary>
        public static PanelStyle GetDefaultSolidStyle(ViewSetting viewSetting)
        {
            return GetDefaultSolidStyle(viewSetting, true, true, true);
        }
        #endregion Public Get Methods
        #region Private Helper Methods
        /// <summary>
        /// Returns the thickness unchanged when no ViewSetting parent is found; otherwise the
        /// result comes from ViewSetting.GetDiameter.
        /// </summary>
        private double GetDiameter(double thickness)
        {
            return (ViewSetting == null) ? thickness : ViewSetting.GetDiameter(thickness);
        }
        /// <summary>
        /// Converts the length to a plain number of metres before passing it to GetDiameter. For
        /// example, 0.5 m gives 0.5 when there is no ViewSetting parent.
        /// </summary>
        private double Convert(Length length)
        {
            return GetDiameter(length.ConvertTo(Length.Metre));
        }
        #endregion Private Helper Methods
        #region Panel Graphics
        /// <summary>
        /// The declared constraints are greater than zero and at most 100%. The setter does no
        /// checking itself; like every property below, it passes the value to SetValue with
        /// AffectsRender. Style builders use this value only when shrinking is requested.
        /// </summary>
        [GreaterThanZero, QuantityRange(typeof(Fraction), "0%", "100%"), DataMember, Scriptable(true)]
        public Fraction PanelShrinkFactor
        {
            get { return panelShrinkFactor; }
            set
            {
                SetValue(ref panelShrinkFactor, value, nameof(PanelShrinkFactor), PropertyChangedFlags.AffectsRender);
            }
        }

        [ColorRequired, DataMember, Scriptable(true)]
        public Color PanelEdgeColor
        {
            get { return panelEdgeColor; }
            set
            {
                SetValue(ref panelEdgeColor, value, nameof(PanelEdgeColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Must be a valid number above zero. It is stored as double even though the default is the
        /// int 1.
        /// </summary>
        [ValidNumber, GreaterThanZero, DataMember, Scriptable(true)]
        public double PanelEdgeThickness
        {
            get { return panelEdgeThickness; }
            set
            {
                SetValue(ref panelEdgeThickness, value, nameof(PanelEdgeThickness), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Used as the face color of plate styles, both directly in GetPlateStyle and via the
        /// selector in GetDefaultPlateStyle.
        /// </summary>
        [ColorRequired, DataMember, Scriptable(true)]
        public Color PlateColor
        {
            get { return plateColor; }
            set
            {
                SetValue(ref plateColor, value, nameof(PlateColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// In the shown code, this flag only controls whether PlateBackColor is visible, through
        /// that property's VisibleBy attribute.
        /// </summary>
        [DataMember, Scriptable(true)]
        public bool SpecifyPlateBackColor
        {
            get { return specifyPlateBackColor; }
            set
            {
                SetValue(ref specifyPlateBackColor, value, nameof(SpecifyPlateBackColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Seeded to orange by the constructor that takes a parent, even while
        /// SpecifyPlateBackColor is false. Plate styles read it unconditionally.
        /// </summary>
        [ColorRequired, DataMember, Scriptable(true), VisibleBy("SpecifyPlateBackColor")]
        public Color PlateBackColor
        {
            get { return plateBackColor; }
            set
            {
                SetValue(ref plateBackColor, value, nameof(PlateBackColor), PropertyChangedFlags.AffectsRender);
            }
        }
        #endregion Panel Graphics
        #region Solid Panel Graphics
        /// <summary>
        /// Used as the face color both for solid panel styles and for point mass styles.
        /// </summary>
        [ColorRequired, DataMember, Scriptable(true)]
        public Color SolidColor
        {
            get { return solidColor; }
            set
            {
                SetValue(ref solidColor, value, nameof(SolidColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Controls only the visibility of SolidBackColor through its VisibleBy attribute.
        /// </summary>
        [DataMember, Scriptable(true)]
        public bool SpecifySolidBackColor
        {
            get { return specifySolidBackColor; }
            set
            {
                SetValue(ref specifySolidBackColor, value, nameof(SpecifySolidBackColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Seeded to blue and read unconditionally by the solid and point mass style builders.
        /// </summary>
        [ColorRequired, DataMember, Scriptable(true), VisibleBy("SpecifySolidBackColor")]
        public Color SolidBackColor
        {
            get { return solidBackColor; }
            set
            {
                SetValue(ref solidBackColor, value, nameof(SolidBackColor), PropertyChangedFlags.AffectsRender);
            }
        }
        #endregion Solid Panel Graphics
        #region Hydro Pressure Load Graphics
        [ColorRequired, DataMember, Scriptable(true)]
        public Color HydroPressureLoadArrowColor
        {
            get { return hydroPressureLoadArrowColor; }
            set
            {
                SetValue(ref hydroPressureLoadArrowColor, value, nameof(HydroPressureLoadArrowColor), PropertyChangedFlags.AffectsRender);
            }
        }

        /// <summary>
        /// Arrow length and diameter must be above zero; they default to 3 m and 0.5 m.
        /// </summary>
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length HydroPressureLoadArrowLength
        {
            get { return hydroPressureLoadArrowLength; }
            set
            {
                SetValue(ref hydroPressureLoadArrowLength, value, nameof(HydroPressureLoadArrowLength), PropertyChangedFlags.AffectsRender);
            }
        }
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length HydroPressureLoadArrowDiameter
        {
            get { return hydroPressureLoadArrowDiameter; }
            set
            {
                SetValue(ref hydroPressureLoadArrowDiameter, value, nameof(HydroPressureLoadArrowDiameter), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Declared range is 2 to 100. The default 4 fits the range; an instance made with the
        /// parameterless constructor holds 0 until a value is assigned.
        /// </summary>
        [Range(2, 100), DataMember, Scriptable(true)]
        public int HydroPressureLoadArrowDivisions
        {
            get { return hydroPressureLoadArrowDivisions; }
            set
            {
                SetValue(ref hydroPressureLoadArrowDivisions, value, nameof(HydroPressureLoadArrowDivisions), PropertyChangedFlags.AffectsRender);
            }
        }
        #endregion Hydro Pressure Load Graphics
        #region Beam Graphics    
        [ColorRequired, DataMember, Scriptable(true)]
        public Color BeamColor
        {
            get { return beamColor; }
            set
            {
                SetValue(ref beamColor, value, nameof(BeamColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Must be a valid number above zero. GetBeamStyle passes it to BeamStyle as it stands.
        /// </summary>
        [ValidNumber, GreaterThanZero, DataMember, Scriptable(true)]
        public double BeamThickness
        {
            get { return beamThickness; }
            set
            {
                SetValue(ref beamThickness, value, nameof(BeamThickness), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Declared range is 2 to 100, with a default of 18.
        /// </summary>
        [Range(2, 100), DataMember, Scriptable(true)]
        public int BeamDivisions
        {
            get { return beamDivisions; }
            set
            {
                SetValue(ref beamDivisions, value, nameof(BeamDivisions), PropertyChangedFlags.AffectsRender);
            }
        }
        #endregion Beam Graphics
        #region Mass Point Graphics
        [ColorRequired, DataMember, Scriptable(true)]
        public Color PointMassColor
        {
            get { return pointMassColor; }
            set
            {
                SetValue(ref pointMassColor, value, nameof(PointMassColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Must be above zero; defaults to 5 m.
        /// </summary>
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length PointMassDiameter
        {
            get { return pointMassDiameter; }
            set
            {
                SetValue(ref pointMassDiameter, value, nameof(PointMassDiameter), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Has a narrower range than the other division counts, 2 to 20, with a default of 6.
        /// </summary>
        [Range(2, 20), DataMember, Scriptable(true)]
        public int PointMassDivisions
        {
            get { return pointMassDivisions; }
            set
            {
                SetValue(ref pointMassDivisions, value, nameof(PointMassDivisions), PropertyChangedFlags.AffectsRender);
            }
        }
        #endregion Mass Point Graphics
        #region Coordinate Systems and Lines Graphics
        /// <summary>
        /// Declares NotTransparentColor and NotUndefinedColor instead of ColorRequired; the default
        /// is Colors.Automatic.
        /// </summary>
        [NotTransparentColor, NotUndefinedColor, DataMember, Scriptable(true)]
        public Color BaseLineColor
        {
            get { return baseLineColor; }
            set
            {
                SetValue(ref baseLineColor, value, nameof(BaseLineColor), PropertyChangedFlags.AffectsRender);
            }
        }

        [NotTransparentColor, NotUndefinedColor, DataMember, Scriptable(true)]
        public Color KeelLineColor
        {
            get { return keelLineColor; }
            set
            {
                SetValue(ref keelLineColor, value, nameof(KeelLineColor), PropertyChangedFlags.AffectsRender);
            }
        }

        /// <summary>
        /// Declares no GreaterThanZero constraint, unlike most lengths here; defaults to 0.1 m.
        /// </summary>
        [DataMember, Scriptable(true)]
        public Length KeelLineDiameter
        {
            get { return keelLineDiameter; }
            set
            {
                SetValue(ref keelLineDiameter, value, nameof(KeelLineDiameter), PropertyChangedFlags.AffectsRender);
            }
        }

        /// <summary>
        /// Declares no range constraint; defaults to 30 m.
        /// </summary>
        [DataMember, Scriptable(true)]
        public Length PerpendicularHeight
        {
            get { return perpendicularHeight; }
            set
            {
                SetValue(ref perpendicularHeight, value, nameof(PerpendicularHeight), PropertyChangedFlags.AffectsRender);
            }
        }

        [ColorRequired, DataMember, Scriptable(true)]
        public Color BuoyancyModelColor
        {
            get { return buoyancyModelColor; }
            set
            {
                SetValue(ref buoyancyModelColor, value, nameof(BuoyancyModelColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Must be above zero and defaults to 3 m. It is paired with
        /// GlobalCoordinateSystemDiameter, which defaults to 0.5 m.
        /// </summary>
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length GlobalCoordinateSystemSize
        {
            get { return globalCoordinateSystemSize; }
            set
            {
                SetValue(ref globalCoordinateSystemSize, value, nameof(GlobalCoordinateSystemSize), PropertyChangedFlags.AffectsRender);
            }
        }
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length GlobalCoordinateSystemDiameter
        {
            get { return globalCoordinateSystemDiameter; }
            set
            {
                SetValue(ref globalCoordinateSystemDiameter, value, nameof(GlobalCoordinateSystemDiameter), PropertyChangedFlags.AffectsRender);
            }
        }
        #endregion Coordinate Systems and Lines Graphics
        #region Compartment Model Graphics
        [ColorRequired, DataMember, Scriptable(true)]
        public Color CompartmentPlateColor
        {
            get { return compartmentPlateColor; }
            set
            {
                SetValue(ref compartmentPlateColor, value, nameof(CompartmentPlateColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Controls only the visibility of CompartmentPlateBackColor, through its VisibleBy
        /// attribute.
        /// </summary>
        [DataMember, Scriptable(true)]
        public bool SpecifyCompartmentPlateBackColor
        {
            get { return specifyCompartmentPlateBackColor; }
            set
            {
                SetValue(ref specifyCompartmentPlateBackColor, value, nameof(SpecifyCompartmentPlateBackColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Seeded to spring green by the constructor that takes a parent, independent of the flag
        /// above.
        /// </summary>
        [ColorRequired, DataMember, Scriptable(true), VisibleBy("SpecifyCompartmentPlateBackColor")]
        public Color CompartmentPlateBackColor
        {
            get { return compartmentPlateBackColor; }
            set
            {
                SetValue(ref compartmentPlateBackColor, value, nameof(CompartmentPlateBackColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// The deck tank, damage and flooded-by-opening colors are stored here. The compartment
        /// style builders take their face and back colors from their callers instead.
        /// </summary>
        [ColorRequired, DataMember, Scriptable(true)]
        public Color CompartmentDeckTankColor
        {
            get { return compartmentDeckTankColor; }
            set
            {
                SetValue(ref compartmentDeckTankColor, value, nameof(CompartmentDeckTankColor), PropertyChangedFlags.AffectsRender);
            }
        }
        [ColorRequired, DataMember, Scriptable(true)]
        public Color CompartmentDamageColor
        {
            get { return compartmentDamageColor; }
            set
            {
                SetValue(ref compartmentDamageColor, value, nameof(CompartmentDamageColor), PropertyChangedFlags.AffectsRender);
            }
        }
        [ColorRequired, DataMember, Scriptable(true)]
        public Color CompartmentFloodedByOpeningColor
        {
            get { return compartmentFloodedByOpeningColor; }
            set
            {
                SetValue(ref compartmentFloodedByOpeningColor, value, nameof(CompartmentFloodedByOpeningColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Declared range is 0 to 180 degrees; the default is 45 degrees.
        /// </summary>
        [QuantityRange(typeof(Angle), "0 deg", "180 deg"), DataMember, Scriptable(true)]
        public Angle CompartmentSharpEdgeLimit
        {
            get { return compartmentSharpEdgeLimit; }
            set
            {
                SetValue(ref compartmentSharpEdgeLimit, value, nameof(CompartmentSharpEdgeLimit), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Carries only the serialization and scripting attributes; it declares no color
        /// constraint.
        /// </summary>
        [DataMember, Scriptable(true)]
        public Color CompartmentEdgeColor
        {
            get { return compartmentEdgeColor; }
            set
            {
                SetValue(ref compartmentEdgeColor, value, nameof(CompartmentEdgeColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Must be above zero and a valid number; the int default 2 is stored as 2.0.
        /// </summary>
        [GreaterThanZero, ValidNumber, DataMember, Scriptable(true)]
        public double CompartmentEdgeThickness
        {
            get { return compartmentEdgeThickness; }
            set
            {
                SetValue(ref compartmentEdgeThickness, value, nameof(CompartmentEdgeThickness), PropertyChangedFlags.AffectsRender);
            }
        }
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length LoadCrossSectionArrowLength
        {
            get { return loadCrossSectionArrowLength; }
            set
            {
                SetValue(ref loadCrossSectionArrowLength, value, nameof(LoadCrossSectionArrowLength), PropertyChangedFlags.AffectsRender);
            }
        }
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length LoadCrossSectionArrowDiameter
        {
            get { return loadCrossSectionArrowDiameter; }
            set
            {
                SetValue(ref loadCrossSectionArrowDiameter, value, nameof(LoadCrossSectionArrowDiameter), PropertyChangedFlags.AffectsRender);
            }
        }
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length LoadCrossSectionPointSize
        {
            get { return loadCrossSectionPointSize; }
            set
            {
                SetValue(ref loadCrossSectionPointSize, value, nameof(LoadCrossSectionPointSize), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Must be a valid number above zero; the int default 1 is stored as 1.0.
        /// </summary>
        [ValidNumber, GreaterThanZero, DataMember, Scriptable(true)]
        public double LoadCrossSectionFrameThickness
        {
            get { return loadCrossSectionFrameThickness; }
            set
            {
                SetValue(ref loadCrossSectionFrameThickness, value, nameof(LoadCrossSectionFrameThickness), PropertyChangedFlags.AffectsRender);
            }
        }
        [ColorRequired, DataMember, Scriptable(true)]
        public Color LoadCrossSectionFrameColor
        {
            get { return loadCrossSectionFrameColor; }
            set
            {
                SetValue(ref loadCrossSectionFrameColor, value, nameof(LoadCrossSectionFrameColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Must be above zero; defaults to 0.5 m, with the marker color defaulting to aqua.
        /// </summary>
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length MarkerDiameter
        {
            get { return markerDiameter; }
            set
            {
                SetValue(ref markerDiameter, value, nameof(MarkerDiameter), PropertyChangedFlags.AffectsRender);
            }
        }
        [ColorRequired, DataMember, Scriptable(true)]
        public Color MarkerColor
        {
            get { return markerColor; }
            set
            {
                SetValue(ref markerColor, value, nameof(MarkerColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Must be above zero; defaults to 1 m. The three opening colors below set the color for
        /// each opening category.
        /// </summary>
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length OpeningDiameter
        {
            get { return openingDiameter; }
            set
            {
                SetValue(ref openingDiameter, value, nameof(OpeningDiameter), PropertyChangedFlags.AffectsRender);
            }
        }
        [ColorRequired, DataMember, Scriptable(true)]
        public Color UnprotectedOpeningColor
        {
            get { return unprotectedOpeningColor; }
            set
            {
                SetValue(ref unprotectedOpeningColor, value, nameof(UnprotectedOpeningColor), PropertyChangedFlags.AffectsRender);
            }
        }
        [ColorRequired, DataMember, Scriptable(true)]
        public Color WeathertightOpeningColor
        {
            get { return weathertightOpeningColor; }
            set
            {
                SetValue(ref weathertightOpeningColor, value, nameof(WeathertightOpeningColor), PropertyChangedFlags.AffectsRender);
            }
        }
        [ColorRequired, DataMember, Scriptable(true)]
        public Color WatertightOpeningColor
        {
            get { return watertightOpeningColor; }
            set
            {
                SetValue(ref watertightOpeningColor, value, nameof(WatertightOpeningColor), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Declares no GreaterThanZero constraint; defaults to 1 m.
        /// </summary>
        [DataMember, Scriptable(true)]
        public Length DeckEdgePointSize
        {
            get { return deckEdgePointSize; }
            set
            {
                SetValue(ref deckEdgePointSize, value, nameof(DeckEdgePointSize), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Must be above zero; defaults to 1 m.
        /// </summary>
        [GreaterThanZero, DataMember, Scriptable(true)]
        public Length ThrusterForceRadius
        {
            get { return thrusterForceRadius; }
            set
            {
                SetValue(ref thrusterForceRadius, value, nameof(ThrusterForceRadius), PropertyChangedFlags.AffectsRender);
            }
        }
        /// <summary>
        /// Must hold a required color; defaults to orange, the same color as unprotected openings
        /// and plate back faces.
        /// </summary>
        [ColorRequired, DataMember, Scriptable(true)]
        public Color ThrusterForceColor
        {
            get { return thrusterForceColor; }
            set
            {
                SetValue(ref thrusterForceColor, value, nameof(ThrusterForceColor), PropertyChangedFlags.AffectsRender);
            }
        }
        #endregion Compartment Model Graphics
    }
}
