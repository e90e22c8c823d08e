/*
 * Edits the geometry of one end connection through bindable properties and redraws its picture
 * after each change. InitEndConValues must run after StiffenerHeight is set and before any
 * geometry property is used, because it binds the EndConnection model and creates the drawing
 * object the geometry setters write to. Most geometry setters skip unchanged values, write the
 * model, copy the value into the drawing for the selected slot, rebuild that slot's canvas and
 * raise change notifications. SetDefaultEndConnectionType fills or clears groups of dimensions for
 * a connection type, and UpdateValues then recomputes rule values and refreshes the bindings. The
 * constructor separately draws a fixed set of preset icons.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using Observable = GALDALOR.Commons.Plugin.Model.Observable;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.Hull.CsisModel;
using EndConnection = GALDALOR.Nauticus.ShipData.Plugin.Model.EndConnection;
using ShipDataModel = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;
using RuleCategory = GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.RuleCategory;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    public class EndConnectionViewModel : Observable
    {
        // Fields
        public EndConnectionVisuals[] EndConnectionImages;
        /// <summary>
        /// Model behind most properties here, and null until InitEndConValues runs. The geometry
        /// properties use it directly. The stiffness-check properties below return null or 0 and
        /// ignore writes while it is null.
        /// </summary>
        public EndConnection EndConnectionValueses;
        public ShipDataDS.ESuppStiffener ESuppStiffener;
        /// <summary>
        /// Resolved once, when the view model is created, from the current service container.
        /// SetDefaultEndConnectionType reads its current workspace to find the ship data.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        /// <summary>
        /// Index of the drawing slot (0 to 2) that the geometry setters update. It starts at the
        /// first slot.
        /// </summary>
        private int _endConnectionSelected = 0;
        /// <summary>
        /// Holds the ship data found during the last hotspot check in SetDefaultEndConnectionType,
        /// and is read only there.
        /// </summary>
        private ShipDataModel _shipData;

        /// <summary>
        /// Preset icon canvases built once by the constructor, each collection holding a single
        /// canvas. Only the setters are public, so code outside this class can assign these
        /// collections but cannot read them back.
        /// </summary>
        public ObservableCollection<Canvas> TrippingBracketBaseCanvas { private get; set; }
        public ObservableCollection<Canvas> TrippingBracketBaseNoBracket { private get; set; }
        public ObservableCollection<Canvas> TrippingBracketBaseWithBracket { private get; set; }
        public ObservableCollection<Canvas> TrippingBracketBaseWithBracketRadius { private get; set; }
        public ObservableCollection<Canvas> TrippingBracketSoftToeBaseCanvas { private get; set; }
        public ObservableCollection<Canvas> TrippingBracketSoftToeBaseNoBracket { private get; set; }
        public ObservableCollection<Canvas> TrippingBracketSoftToeBaseWithBracket { private get; set; }
        public ObservableCollection<Canvas> TrippingBracketSoftToeBaseWithBracketRadius { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerBaseCanvas { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerBaseNoBracket { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerBaseWithBracket { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerBaseWithBracketRadius { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerBracketAftBaseCanvas { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerBracketAftBaseNoBracket { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerBracketAftBaseWithBracket { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerBracketAftBaseWithBracketRadius { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerSoftToeBaseCanvas { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerSoftToeBaseNoBracket { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerSoftToeBaseWithBracket { private get; set; }
        public ObservableCollection<Canvas> WebStiffenerSoftToeBaseWithBracketRadius { private get; set; }
        #region IconVisualBindings

        /// <summary>
        /// Bound canvases for the three drawing slots. UpdateEndConnectionDrawing replaces a slot's
        /// whole collection and raises a notification instead of editing the collection in place.
        /// InitEndConValues creates only the first slot.
        /// </summary>
        public ObservableCollection<Canvas> EndConnectionCanvas1 { get; set; }
        public ObservableCollection<Canvas> EndConnectionCanvas2 { get; set; }
        public ObservableCollection<Canvas> EndConnectionCanvas3 { get; set; }

        #endregion

        /// <summary>
        /// Feeds the initial drawing and the DefaultValue properties. While it is 0 or negative,
        /// those properties fall back to fixed numbers. Setting it raises no notification and does
        /// not redraw.
        /// </summary>
        public double StiffenerHeight { get; set; }
        /// <summary>
        /// Binds an end connection to this view model. Call it before using any geometry property,
        /// because those properties read the model without a null check.
        /// </summary>
        public void InitEndConValues(EndConnection endCon)
        {
            // Delegates to InitializeStartupValues, which also resets the fatigue inputs, so
            // calling this again for a new model discards any fatigue values entered before.
            InitializeStartupValues(endCon);
        }

        // Constructor
        public EndConnectionViewModel()
        {
            InitializeEndConnectionIcons();
        }

        /// <summary>
        /// Builds every preset the same way: construct an EndConnectionVisuals from eleven numeric
        /// arguments, draw it once and wrap the canvas in a new one-item collection. All presets
        /// share the first two arguments (100, 80) and differ only in the rest, so changing a
        /// preset means changing its argument list. The presets are drawn once here and are never
        /// redrawn by the geometry setters.
        /// </summary>
        private void InitializeEndConnectionIcons()
        {
            // Tripping icons
            var TrippingBracketBase = new EndConnectionVisuals(100, 80, 0, 0, 0, 0, 0, 0, 0, 0, 0);
            TrippingBracketBaseCanvas = new ObservableCollection<Canvas>();
            TrippingBracketBaseCanvas.Add(TrippingBracketBase.DrawEndConnection());

            var TrippingBracketBaseNoBracketVisuals = new EndConnectionVisuals(
                100, 80,
                100, 45, 300, 0, 0, 0, 0, 0, 0
            );
            TrippingBracketBaseNoBracket = new ObservableCollection<Canvas>();
            TrippingBracketBaseNoBracket.Add(TrippingBracketBaseNoBracketVisuals.DrawEndConnection());

            var TrippingBracketBaseWithBracketVisuals = new EndConnectionVisuals(
                100, 80,
                100, 40, 300, 0, 0, 100, 0, 0, 0
            );
            TrippingBracketBaseWithBracket = new ObservableCollection<Canvas>();
            TrippingBracketBaseWithBracket.Add(TrippingBracketBaseWithBracketVisuals.DrawEndConnection());

            var TrippingBracketBaseWithBracketRadiusVisuals = new EndConnectionVisuals(
                100, 80,
                100, 40, 300, 0, 0, 100, 75, 0, 0
            );
            TrippingBracketBaseWithBracketRadius = new ObservableCollection<Canvas>();
            TrippingBracketBaseWithBracketRadius.Add(TrippingBracketBaseWithBracketRadiusVisuals.DrawEndConnection());

            // SoftToe Tripping icons
            var TrippingBracketBaseSoftToe = new EndConnectionVisuals(100, 80, 0, 0, 0, 0, 0, 0, 0, 0, 0);
            TrippingBracketSoftToeBaseCanvas = new ObservableCollection<Canvas>();
            TrippingBracketSoftToeBaseCanvas.Add(TrippingBracketBaseSoftToe.DrawEndConnection());

            var TrippingBracketBaseSoftToeNoBracket = new EndConnectionVisuals(
                100, 80,
                100, 40, 300, 40, 40, 0, 0, 0, 0
            );
            TrippingBracketSoftToeBaseNoBracket = new ObservableCollection<Canvas>();
            TrippingBracketSoftToeBaseNoBracket.Add(TrippingBracketBaseSoftToeNoBracket.DrawEndConnection());

            var TrippingBracketBaseSoftToeWithBracket = new EndConnectionVisuals(
                100, 80,
                100, 40, 300,
                40, 40, 100, 0, 0, 0
            );
            TrippingBracketSoftToeBaseWithBracket = new ObservableCollection<Canvas>();
            TrippingBracketSoftToeBaseWithBracket.Add(TrippingBracketBaseSoftToeWithBracket.DrawEndConnection());

            var TrippingBracketSoftToeBaseWithBracketRadiusVisuals = new EndConnectionVisuals(
                100, 80,
                100, 40, 300,
                40, 40,
                100, 75, 0, 0
            );
            TrippingBracketSoftToeBaseWithBracketRadius = new ObservableCollection<Canvas>();
            TrippingBracketSoftToeBaseWithBracketRadius.Add(TrippingBracketSoftToeBaseWithBracketRadiusVisuals
                .DrawEndConnection());

            // Web Icons
            var WebStiffenerBaseStiffenerBottom = new EndConnectionVisuals(100, 80, 0, 0, 0, 0, 0, 0, 0, 0, 0);
            WebStiffenerBaseCanvas = new ObservableCollection<Canvas>();
            WebStiffenerBaseCanvas.Add(WebStiffenerBaseStiffenerBottom.DrawEndConnection());

            var WebStiffenerBase = new EndConnectionVisuals(
                100, 80,
                60, 60, 0, 0, 0, 0, 0, 0, 0
            );
            WebStiffenerBaseNoBracket = new ObservableCollection<Canvas>();
            WebStiffenerBaseNoBracket.Add(WebStiffenerBase.DrawEndConnection());

            var WebStiffenerBaseWithBracketVisuals = new EndConnectionVisuals(
                100, 80,
                60, 60, 0, 0, 0, 100, 0, 0, 0
            );
            WebStiffenerBaseWithBracket = new ObservableCollection<Canvas>();
            WebStiffenerBaseWithBracket.Add(WebStiffenerBaseWithBracketVisuals.DrawEndConnection());

            var WebStiffenerBaseWithBracketRadiusVisuals = new EndConnectionVisuals(
                100, 80,
                60, 60, 0, 0, 0, 100, 75, 0, 0
            );
            WebStiffenerBaseWithBracketRadius = new ObservableCollection<Canvas>();
            WebStiffenerBaseWithBracketRadius.Add(WebStiffenerBaseWithBracketRadiusVisuals.DrawEndConnection());

            // Aft icons
            var WebStiffenerBracketAftBaseStiffenerBottom = new EndConnectionVisuals(100, 80, 0, 0, 0, 0, 0, 0, 0, 100, 0);
            // The other base presets pass zeros after the first two arguments. The aft base preset
            // instead sets the tenth argument to 100.
            WebStiffenerBracketAftBaseCanvas = new ObservableCollection<Canvas>();
            WebStiffenerBracketAftBaseCanvas.Add(WebStiffenerBracketAftBaseStiffenerBottom.DrawEndConnection());

            var WebStiffenerBracketAftBase = new EndConnectionVisuals(
                100, 80,
                60, 60, 0, 0, 0, 0, 0, 100, 100
            );
            WebStiffenerBracketAftBaseNoBracket = new ObservableCollection<Canvas>();
            WebStiffenerBracketAftBaseNoBracket.Add(WebStiffenerBracketAftBase.DrawEndConnection());

            var WebStiffenerBracketAftBaseWithBracketVisuals = new EndConnectionVisuals(
                100, 80,
                60, 60, 0, 0, 0, 100, 0, 100, 0
            );
            WebStiffenerBracketAftBaseWithBracket = new ObservableCollection<Canvas>();
            WebStiffenerBracketAftBaseWithBracket.Add(WebStiffenerBracketAftBaseWithBracketVisuals.DrawEndConnection());

            var WebStiffenerBracketAftBaseWithBracketRadiusVisuals = new EndConnectionVisuals(
                100, 80,
                60, 60, 0, 0, 0,
                100, 75, 100, 75
            );
            WebStiffenerBracketAftBaseWithBracketRadius = new ObservableCollection<Canvas>();
            WebStiffenerBracketAftBaseWithBracketRadius.Add(
                WebStiffenerBracketAftBaseWithBracketRadiusVisuals.DrawEndConnection());

            // SoftToe Web icons
            var WebStiffenerSoftToeBaseStiffenerBottom = new EndConnectionVisuals(100, 80, 0, 0, 0, 0, 0, 0, 0, 0, 0);
            WebStiffenerSoftToeBaseCanvas = new ObservableCollection<Canvas>();
            WebStiffenerSoftToeBaseCanvas.Add(WebStiffenerSoftToeBaseStiffenerBottom.DrawEndConnection());

            var WebStiffenerSoftToeBase = new EndConnectionVisuals(
                100, 80,
                60, 0, 0, 40, 40, 0, 0, 0, 0
            );
            WebStiffenerSoftToeBaseNoBracket = new ObservableCollection<Canvas>();
            WebStiffenerSoftToeBaseNoBracket.Add(WebStiffenerSoftToeBase.DrawEndConnection());

            var WebStiffenerSoftToeBaseWithBracketVisuals = new EndConnectionVisuals(
                100, 80,
                60, 0, 0, 40, 40,
                100, 0, 0, 0
            );
            WebStiffenerSoftToeBaseWithBracket = new ObservableCollection<Canvas>();
            WebStiffenerSoftToeBaseWithBracket.Add(WebStiffenerSoftToeBaseWithBracketVisuals.DrawEndConnection());

            var WebStiffenerSoftToeBaseWithBracketRadiusVisuals = new EndConnectionVisuals(
                100, 80,
                60, 0, 0, 40, 40,
                100, 75, 0, 0
            );
            WebStiffenerSoftToeBaseWithBracketRadius = new ObservableCollection<Canvas>();
            WebStiffenerSoftToeBaseWithBracketRadius.Add(WebStiffenerSoftToeBaseWithBracketRadiusVisuals
                .DrawEndConnection());
        }

        /// <summary>
        /// Default for the bottom length: 1.0 × StiffenerHeight rounded to the nearest 10 when
        /// StiffenerHeight is positive, otherwise 500. The forward and aft bracket defaults and the
        /// soft toe defaults below use the same factor and fallback.
        /// </summary>
        public double BracketLengthBottomDefaultValue
        {
            get
            {
                return StiffenerHeight > 0
                    ? GetRoundedReasonableValueFor(1.0)
                    : 500;
            }
        }

        public double FwdBracketLengthDefaultValue
        {
            get
            {
                return StiffenerHeight > 0
                    ? GetRoundedReasonableValueFor(1.0)
                    : 500;
            }
        }

        public double FwdBracketRadiusDefaultValue
        {
            get
            {
                return StiffenerHeight > 0
                    ? GetRoundedReasonableValueFor(1.0)
                    : 500;
            }
        }

        public double AftBracketLengthDefaultValue
        {
            get
            {
                return StiffenerHeight > 0
                    ? GetRoundedReasonableValueFor(1.0)
                    : 500;
            }
        }

        public double AftBracketRadiusDefaultValue
        {
            get
            {
                return StiffenerHeight > 0
                    ? GetRoundedReasonableValueFor(1.0)
                    : 500;
            }
        }


        public double HotSpotAft { get; set; }

        public double HotSpotFwd { get; set; }

        /// <summary>
        /// Uses a factor of 0.8 and a fallback of 300. With StiffenerHeight 347: 0.8 × 347 = 277.6,
        /// divided by 10 gives 27.76, which rounds to 28, giving 280.
        /// </summary>
        public double BracketLengthTopDefaultValue
        {
            get
            {
                return StiffenerHeight > 0
                    ? GetRoundedReasonableValueFor(0.8)
                    : 300;
            }
        }

        /// <summary>
        /// Uses a factor of 3.0 and a fallback of 1800. With StiffenerHeight 250: 3.0 × 250 = 750,
        /// and 75 rounds to itself, giving 750.
        /// </summary>
        public double BracketHeightDefaultValue
        {
            get
            {
                return StiffenerHeight > 0
                    ? GetRoundedReasonableValueFor(3.0)
                    : 1800;
            }
        }

        public double SoftToeLengthDefaultValue
        {
            get
            {
                return StiffenerHeight > 0
                    ? GetRoundedReasonableValueFor(1.0)
                    : 500;
            }
        }

        public double SoftToeRadiusDefaultValue
        {
            get
            {
                return StiffenerHeight > 0
                    ? GetRoundedReasonableValueFor(1.0)
                    : 500;
            }
        }

        /// <summary>
        /// Rounds to the nearest multiple of 10 by rounding the value divided by 10 and multiplying
        /// back. Math.Round rounds halves to the even neighbour by default. So with factor 1.0, a
        /// height of 345 gives 34.5, which rounds to 34, so 340, while 355 gives 35.5, which rounds
        /// to 36, so 360.
        /// </summary>
        private double GetRoundedReasonableValueFor(double factor)
        {
            return Math.Round(factor * StiffenerHeight / 10) * 10;
        }

        #region FatigueRelatedProperties

        /// <summary>
        /// Fatigue inputs for the two hotspots. InitializeStartupValues gives them fixed starting
        /// values, and changing them raises no notification.
        /// </summary>
        public double FatigueSpanHotSpot1 { get; set; }
        public double FatigueSpanHotSpot2 { get; set; }
        public double FatigueEffectiveSpanHotSpot1 { get; set; }
        public double FatigueEffectiveSpanHotSpot2 { get; set; }
        public string FatigueWeldingClassHotSpot1 { get; set; }
        public string FatigueWeldingClassHotSpot2 { get; set; }
        public double FatigueMomentFactorHotSpot1 { get; set; }
        public double FatigueMomentFactorHotSpot2 { get; set; }
        public double FatigueStressFactorBendingStress1 { get; set; }
        public double FatigueStressFactorBendingStress2 { get; set; }
        public bool FatigueTabSelected { get; set; }

        #endregion

        /// <summary>
        /// Resets the fatigue inputs, binds the model and creates the drawing for the first slot.
        /// StiffenerHeight is passed to the drawing by value at this point, so a later change to
        /// StiffenerHeight does not reach the existing drawing.
        /// </summary>
        private void InitializeStartupValues(EndConnection endCon)
        {
            FatigueSpanHotSpot1 = 4250;
            FatigueSpanHotSpot2 = 4250;
            FatigueEffectiveSpanHotSpot1 = 4050;
            FatigueEffectiveSpanHotSpot2 = 4050;
            FatigueWeldingClassHotSpot1 = "F2";
            FatigueWeldingClassHotSpot2 = "F2";
            FatigueMomentFactorHotSpot1 = 1.0;
            FatigueMomentFactorHotSpot2 = 1.0;
            FatigueStressFactorBendingStress1 = 1.0;
            FatigueStressFactorBendingStress2 = 1.0;
            EndConnectionValueses = endCon;
            // Creates a single drawing slot. The geometry setters index this array with
            // EndConnectionSelected.
            EndConnectionImages = new EndConnectionVisuals[1];
            EndConnectionImages[0] = new EndConnectionVisuals(200, StiffenerHeight);
            EndConnectionCanvas1 = new ObservableCollection<Canvas>();
            // No notification is raised for this first canvas. UpdateEndConnectionDrawing, by
            // contrast, notifies each time it replaces a slot's collection.
            EndConnectionCanvas1.Add(EndConnectionImages[0].DrawEndConnection());
            // DoubleSkin1 is a plain auto-property, so this assignment does not notify.
            // UpdateValues raises its notification later.
            DoubleSkin1 = true;
        }

        /// <summary>
        /// Flips the current EndConnection
        /// </summary>
        public void FlipEndConnection()
        {
            // Goes through the EndConnectionFlipped setter, so the model, the drawing and the
            // canvas are updated together. Flipping twice restores the original state and redraws
            // both times.
            EndConnectionFlipped = !EndConnectionFlipped;
        }


        /// <summary>
        /// Clamps negative input to 0 before it is stored on the model, and passes non-negative
        /// values through. NaN also passes through, because NaN &lt; 0 is false. For example, -25
        /// becomes 0 and 40 stays 40.
        /// </summary>
        public double ConvertNegativeNumberToZero(double number)
        {
            if (number < 0)
            {
                return 0;
            }
            return number;
        }

        /// <summary>
        /// Set by SetDefaultEndConnectionType. They are plain properties, so UpdateValues raises
        /// their notifications afterwards.
        /// </summary>
        public bool AftHotSpotIsEnabled { get; set; }
        public bool FwdHotSpotIsEnabled { get; set; }

        /// <summary>
        /// Chooses which drawing slot the geometry setters and UpdateEndConnectionDrawing work on.
        /// Changing it neither redraws nor notifies.
        /// </summary>
        public int EndConnectionSelected
        {
            get => _endConnectionSelected;
            set
            {
                // Accepts only 0 to 2, the three slots that UpdateEndConnectionDrawing handles.
                // For example, 3 or -1 throws an ApplicationException and keeps the previous
                // selection.
                if (value < 0 || value > 2)
                {
                    throw new ApplicationException("EndConnectionSeleted must be between 0 and 2");
                }
                _endConnectionSelected = value;
            }
        }

        /// <summary>
        /// The flip state lives on the model, so a newly bound model brings its own state. The
        /// setter redraws the selected slot but raises no change notification.
        /// </summary>
        public bool EndConnectionFlipped
        {
            get => EndConnectionValueses.EndConnectionFlipped;
            set
            {
                if (EndConnectionValueses.EndConnectionFlipped == value)
                {
                    return;
                }
                EndConnectionValueses.EndConnectionFlipped = value;
                EndConnectionImages[EndConnectionSelected].EndConnectionFlipped = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
            }
        }

        /// <summary>
        /// Pattern shared by the geometry setters below. Return early when the value is unchanged,
        /// so repeated binding writes cause no redraw. Otherwise store the value on the model
        /// (through ConvertNegativeNumberToZero where it is applied), pass the value to the
        /// selected drawing, rebuild that slot's canvas, then notify this property and the related
        /// enabled flag.
        /// </summary>
        public double SupportedStiffenerHeightBottom
        {
            get => EndConnectionValueses.mTriBracketBottom;
            set
            {
                // The comparison is against the stored model value. For example, writing -50 while
                // 0 is stored passes this check, stores 0 and still redraws.
                if (SupportedStiffenerHeightBottom == value)
                {
                    return;
                }
                EndConnectionValueses.mTriBracketBottom = ConvertNegativeNumberToZero(value);
                EndConnectionImages[EndConnectionSelected].SupportedStiffenerHeightBottom = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
                RaisePropertyChanged("SupportedStiffenerHeightBottom");
                RaisePropertyChanged("WebStiffenerIsEnabled");
            }
        }

        public double SupportedStiffenerHeightTop
        {
            get => EndConnectionValueses.mTriBracketTop;
            set
            {
                if (SupportedStiffenerHeightTop == value)
                {
                    return;
                }
                EndConnectionValueses.mTriBracketTop = ConvertNegativeNumberToZero(value);
                EndConnectionImages[EndConnectionSelected].SupportedStiffenerHeightTop = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
                RaisePropertyChanged("SupportedStiffenerHeightTop");
            }
        }

        public double SupportedStiffenerHeight
        {
            get => EndConnectionValueses.mSuppStiffHeight;
            set
            {
                if (SupportedStiffenerHeight == value)
                {
                    return;
                }
                EndConnectionValueses.mSuppStiffHeight = ConvertNegativeNumberToZero(value);
                // A positive height turns ToeScallop off through its setter, which redraws once
                // before this setter redraws again. A zero or negative height leaves ToeScallop
                // unchanged.
                if (value > 0)
                {
                    ToeScallop = false;
                }
                EndConnectionImages[EndConnectionSelected].SupportedStiffenerHeight = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
                RaisePropertyChanged("SupportedStiffenerHeight");
                RaisePropertyChanged("WebStiffenerIsEnabled");
            }
        }

        /// <summary>
        /// Keeps soft toe length and radius coupled. When a positive radius is smaller than the new
        /// length, the radius is first raised to the new length through its setter, and only then
        /// is the length stored.
        /// </summary>
        public double SoftToeLength
        {
            get => EndConnectionValueses.mSoftToeLength;
            set
            {
                if (SoftToeLength == value)
                {
                    return;
                }
                // For example, with length 300 and radius 100, setting 500 calls the radius setter
                // with 500. Since 500 is not ≤ 300 there, that setter just stores radius 500, and
                // the length is then stored as 500.
                if (SoftToeRadius > 0 && SoftToeRadius < ConvertNegativeNumberToZero(value))
                {
                    SoftToeRadius = ConvertNegativeNumberToZero(value);
                }
                EndConnectionValueses.mSoftToeLength = ConvertNegativeNumberToZero(value);
                EndConnectionImages[EndConnectionSelected].SoftToeLength = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
                RaisePropertyChanged("SoftToeLength");
                RaisePropertyChanged("SoftToeIsEnabled");
            }
        }

        /// <summary>
        /// The counterpart of the length coupling. A positive radius that is not larger than the
        /// current length pulls the length down to it before the radius itself is stored.
        /// </summary>
        public double SoftToeRadius
        {
            get => EndConnectionValueses.SoftToeRadius;
            set
            {
                if (SoftToeRadius == value)
                {
                    return;
                }
                // For example, with length 500 and radius 0, setting 200 calls the length setter
                // with 200. The radius is still 0 there, so that setter stores length 200 without
                // calling back, and the radius is then stored as 200.
                if (ConvertNegativeNumberToZero(value) <= SoftToeLength && ConvertNegativeNumberToZero(value) > 0)
                {
                    SoftToeLength = ConvertNegativeNumberToZero(value);
                }
                EndConnectionValueses.SoftToeRadius = ConvertNegativeNumberToZero(value);
                EndConnectionImages[EndConnectionSelected].SoftToeRadius = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
                RaisePropertyChanged("SoftToeRadius");
                RaisePropertyChanged("SoftToeIsEnabled");
            }
        }

        /// <summary>
        /// The forward and aft bracket setters below follow the shared pattern. Only the forward
        /// length goes through ConvertNegativeNumberToZero; the forward radius and both aft values
        /// are stored as given.
        /// </summary>
        public double FwdBracketLength
        {
            get => EndConnectionValueses.mBracketLengthFwd;
            set
            {
                if (FwdBracketLength == value)
                {
                    return;
                }
                EndConnectionValueses.mBracketLengthFwd = ConvertNegativeNumberToZero(value);
                EndConnectionImages[EndConnectionSelected].FwdBracketLength = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
                RaisePropertyChanged("FwdBracketLength");
                RaisePropertyChanged("FwdBracketLengthIsEnabled");
            }
        }

        public double FwdBracketRadius
        {
            get => EndConnectionValueses.mBracketRadiusFwd;
            set
            {
                if (FwdBracketRadius == value)
                {
                    return;
                }
                EndConnectionValueses.mBracketRadiusFwd = value;
                EndConnectionImages[EndConnectionSelected].FwdBracketRadius = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
                RaisePropertyChanged("FwdBracketRadius");
                RaisePropertyChanged("FwdBracketRadiusIsEnabled");
            }
        }

        public double AftBracketLength
        {
            get => EndConnectionValueses.mBracketLengthAft;
            set
            {
                if (AftBracketLength == value)
                {
                    return;
                }
                EndConnectionValueses.mBracketLengthAft = value;
                EndConnectionImages[EndConnectionSelected].AftBracketLength = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
                RaisePropertyChanged("AftBracketLength");
                // Also notifies AftBracketRadius, so its binding re-reads the radius whenever the
                // aft length changes.
                RaisePropertyChanged("AftBracketRadius");
                RaisePropertyChanged("AftBracketLengthIsEnabled");
            }
        }

        public double AftBracketRadius
        {
            get => EndConnectionValueses.mBracketRadiusAft;
            set
            {
                if (AftBracketRadius == value)
                {
                    return;
                }
                EndConnectionValueses.mBracketRadiusAft = value;
                EndConnectionImages[EndConnectionSelected].AftBracketRadius = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
                RaisePropertyChanged("AftBracketRadius");
                RaisePropertyChanged("AftBracketRadiusIsEnabled");
            }
        }

        public bool DoubleSkin1 { get; set; }

        /// <summary>
        /// No early return: every write, even of the same value, updates the model and the drawing
        /// and rebuilds the canvas. No notification is raised here; UpdateValues raises ToeScallop.
        /// </summary>
        public bool ToeScallop
        {
            get => EndConnectionValueses.mTriBracketToeScallop;
            set
            {
                EndConnectionValueses.mTriBracketToeScallop = value;
                EndConnectionImages[EndConnectionSelected].ToeScallop = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
            }
        }

        /// <summary>
        /// Writes only the model and rebuilds the selected slot's canvas. The value is not handed
        /// to the drawing object, and no notification is raised.
        /// </summary>
        public double DistStiffEdgeAndFaceEnd
        {
            get => EndConnectionValueses.mDistStiffEdgeAndFaceEnd;
            set
            {
                EndConnectionValueses.mDistStiffEdgeAndFaceEnd = value;
                UpdateEndConnectionDrawing(EndConnectionSelected);
            }
        }


        /// <summary>
        /// The three heel options are kept mutually exclusive: setting one true sets the other two
        /// false through their setters. Those nested calls pass false, so they do not cascade
        /// further, but each one redraws. Choosing an option therefore rebuilds the canvas three
        /// times.
        /// </summary>
        public bool ConventionalHeel
        {
            get => EndConnectionValueses.ConventionalHeel;
            set
            {
                EndConnectionValueses.ConventionalHeel = value;
                EndConnectionImages[EndConnectionSelected].ConventionalHeel = value;
                if (value)
                {
                    // The new value is already on the model and the drawing before the other two
                    // options are cleared, so their redraws show this option as selected.
                    SoftHeel = false;
                    TightCollar = false;
                }
                UpdateEndConnectionDrawing(EndConnectionSelected);
            }
        }

        public bool SoftHeel
        {
            get => EndConnectionValueses.SoftHeel;
            set
            {
                EndConnectionValueses.SoftHeel = value;
                EndConnectionImages[EndConnectionSelected].SoftHeel = value;
                if (value)
                {
                    ConventionalHeel = false;
                    TightCollar = false;
                }
                UpdateEndConnectionDrawing(EndConnectionSelected);
            }
        }

        public bool TightCollar
        {
            get => EndConnectionValueses.TightCollar;
            set
            {
                EndConnectionValueses.TightCollar = value;
                EndConnectionImages[EndConnectionSelected].TightCollar = value;
                if (value)
                {
                    ConventionalHeel = false;
                    SoftHeel = false;
                }
                UpdateEndConnectionDrawing(EndConnectionSelected);
            }
        }
        //
        // STIFFNESS CHECK
        //
        public double? KaPointA
        {
            // The stiffness-check inputs (this one and the Kb and Dw values below) are nullable,
            // so that a missing model shows as empty. Writes are dropped while no model is bound,
            // and these setters raise no notification themselves; UpdateValues raises them.
            get
            {
                if (EndConnectionValueses != null)
                {
                    return EndConnectionValueses.mKaPointA;
                }
                return null;
            }
            set
            {
                if (EndConnectionValueses != null)
                {
                    if (EndConnectionValueses.mKaPointA != value)
                    {
                        EndConnectionValueses.mKaPointA = value;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only rule value held on the model, shown rounded to 2 decimals, or 0 when no model
        /// is bound. The model recomputes it in UpdateKaKbRuleValues, which UpdateValues calls.
        /// </summary>
        public double KaPointA_Rule
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    // Rounding affects only what is displayed; the model keeps its unrounded
                    // value. For example, 1.23456 shows as 1.23.
                    return Math.Round(EndConnectionValueses.mKaPointA_Rule, 2);
                }
                return 0;
            }
        }


        public double? KaPointB
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return EndConnectionValueses.mKaPointB;
                }
                return null;
            }
            set
            {
                if (EndConnectionValueses != null)
                {
                    if (EndConnectionValueses.mKaPointB != value)
                    {
                        EndConnectionValueses.mKaPointB = value;
                    }
                }
            }
        }

        public double KaPointB_Rule
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return Math.Round(EndConnectionValueses.mKaPointB_Rule, 2);
                }
                return 0;
            }
        }

        public double? KbPointA
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return EndConnectionValueses.mKbPointA;
                }
                return null;
            }
            set
            {
                if (EndConnectionValueses != null)
                {
                    if (EndConnectionValueses.mKbPointA != value)
                    {
                        EndConnectionValueses.mKbPointA = value;
                    }
                }
            }
        }

        public double KbPointA_Rule
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return Math.Round(EndConnectionValueses.mKbPointA_Rule, 2);
                }
                return 0;
            }
        }

        public double? KbPointB
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return EndConnectionValueses.mKbPointB;
                }
                return null;
            }
            set
            {
                if (EndConnectionValueses != null)
                {
                    if (EndConnectionValueses.mKbPointB != value)
                    {
                        EndConnectionValueses.mKbPointB = value;
                    }
                }
            }
        }

        public double KbPointB_Rule
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return Math.Round(EndConnectionValueses.mKbPointB_Rule, 2);
                }
                return 0;
            }
        }

        public double? DwAft
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return EndConnectionValueses.mDwAft;
                }
                return null;
            }
            set
            {
                if (EndConnectionValueses != null)
                {
                    if (EndConnectionValueses.mDwAft != value)
                    {
                        EndConnectionValueses.mDwAft = value;
                    }
                }
            }
        }

        public double? DwFwd
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return EndConnectionValueses.mDwFwd;
                }
                return null;
            }
            set
            {
                if (EndConnectionValueses != null)
                {
                    if (EndConnectionValueses.mDwFwd != value)
                    {
                        EndConnectionValueses.mDwFwd = value;
                    }
                }
            }
        }

        public double? DwcAft
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return EndConnectionValueses.mDwcAft;
                }
                return null;
            }
            set
            {
                if (EndConnectionValueses != null)
                {
                    if (EndConnectionValueses.mDwcAft != value)
                    {
                        EndConnectionValueses.mDwcAft = value;
                    }
                }
            }
        }

        public double? DwcFwd
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return EndConnectionValueses.mDwcFwd;
                }
                return null;
            }
            set
            {
                if (EndConnectionValueses != null)
                {
                    if (EndConnectionValueses.mDwcFwd != value)
                    {
                        EndConnectionValueses.mDwcFwd = value;
                    }
                }
            }
        }

        /// <summary>
        /// The Dw rule values are rounded to whole numbers, unlike the 2 decimals used for the Ka
        /// and Kb rule values, and return 0 when no model is bound. For example, 12.5 rounds half
        /// to even and shows as 12.
        /// </summary>
        public double DwAftRule
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return Math.Round(EndConnectionValueses.mDwAftRule);
                }
                return 0;
            }
        }

        public double DwFwdRule
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return Math.Round(EndConnectionValueses.mDwFwdRule);
                }
                return 0;
            }
        }

        public double DwcAftRule
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return Math.Round(EndConnectionValueses.mDwcAftRule);
                }

                return 0;
            }
        }

        public double DwcFwdRule
        {
            get
            {
                if (EndConnectionValueses != null)
                {
                    return Math.Round(EndConnectionValueses.mDwcFwdRule);
                }
                return 0;
            }
        }

        /// <summary>
        /// Applies one connection type by handling each dimension group in turn. A dimension the
        /// type needs gets its default only when it is currently 0, so values already entered
        /// survive. A dimension the type lacks is set to 0 only when it is positive. Every
        /// assignment goes through a property setter, so each one redraws and notifies, and
        /// UpdateValues runs once at the end.
        /// </summary>
        public void SetDefaultEndConnectionType(bool isTrippingBracket, bool hasStiffener,
            bool hasSoftToe, bool hasFwdBracket, bool hasFwdBracketRadius,
            bool hasAftBracket, bool hasAftBracketRadius, bool hasHotspots)
        {
            if (hasStiffener)
            {
                if (isTrippingBracket)
                {
                    // For a tripping bracket, the bottom value is set to its default whenever
                    // either bottom or top is 0. For example, bottom 400 with top 0 becomes
                    // BracketLengthBottomDefaultValue, and top then becomes
                    // BracketLengthTopDefaultValue.
                    if (SupportedStiffenerHeightBottom == 0 || SupportedStiffenerHeightTop == 0)
                    {
                        SupportedStiffenerHeightBottom = BracketLengthBottomDefaultValue;
                    }

                    if (SupportedStiffenerHeightTop == 0)
                    {
                        SupportedStiffenerHeightTop = BracketLengthTopDefaultValue;
                    }

                    if (SupportedStiffenerHeight == 0)
                    {
                        SupportedStiffenerHeight = BracketHeightDefaultValue;
                    }
                }
                else
                {
                    // Without a tripping bracket, only the bottom value is kept or defaulted, and
                    // top and height are cleared. Clearing the height to 0 leaves ToeScallop
                    // unchanged, because only a positive height turns it off.
                    if (SupportedStiffenerHeightBottom == 0)
                    {
                        SupportedStiffenerHeightBottom = BracketLengthBottomDefaultValue;
                    }

                    if (SupportedStiffenerHeightTop > 0)
                    {
                        SupportedStiffenerHeightTop = 0;
                    }

                    if (SupportedStiffenerHeight > 0)
                    {
                        SupportedStiffenerHeight = 0;
                    }
                }
            }
            else
            {
                // With no stiffener, all three supported stiffener values are cleared.
                if (SupportedStiffenerHeightBottom > 0)
                {
                    SupportedStiffenerHeightBottom = 0;
                }

                if (SupportedStiffenerHeightTop > 0)
                {
                    SupportedStiffenerHeightTop = 0;
                }
                if (SupportedStiffenerHeight > 0)
                {
                    SupportedStiffenerHeight = 0;
                }
            }
            // The length is defaulted before the radius. With both defaults at 500 and both values
            // at 0, the length setter stores 500. The radius setter then finds 500 ≤ 500, calls
            // the length setter with 500, which returns early as unchanged, and stores radius 500.
            if (hasSoftToe)
            {
                if (SoftToeLength == 0)
                {
                    SoftToeLength = SoftToeLengthDefaultValue;
                }

                if (SoftToeRadius == 0)
                {
                    SoftToeRadius = SoftToeRadiusDefaultValue;
                }
            }
            else
            {
                if (SoftToeLength > 0)
                {
                    SoftToeLength = 0;
                }

                if (SoftToeRadius > 0)
                {
                    SoftToeRadius = 0;
                }
            }

            // Bracket lengths and radii are handled independently, so a radius can be defaulted or
            // cleared without its length.
            if (hasFwdBracket)
            {
                if (FwdBracketLength == 0)
                {
                    FwdBracketLength = FwdBracketLengthDefaultValue;
                }
            }
            else
            {
                if (FwdBracketLength > 0)
                {
                    FwdBracketLength = 0;
                }
            }

            if (hasFwdBracketRadius)
            {
                if (FwdBracketRadius == 0)
                {
                    FwdBracketRadius = FwdBracketRadiusDefaultValue;
                }
            }
            else
            {
                if (FwdBracketRadius > 0)
                {
                    FwdBracketRadius = 0;
                }
            }

            if (hasAftBracket)
            {
                if (AftBracketLength == 0)
                {
                    AftBracketLength = AftBracketLengthDefaultValue;
                }
            }
            else
            {
                if (AftBracketLength > 0)
                {
                    AftBracketLength = 0;
                }
            }

            if (hasAftBracketRadius)
            {
                if (AftBracketRadius == 0)
                {
                    AftBracketRadius = AftBracketRadiusDefaultValue;
                }
            }
            else
            {
                if (AftBracketRadius > 0)
                {
                    AftBracketRadius = 0;
                }
            }

            // Hotspots are enabled only when requested, the current workspace is a
            // PluginWorkspace, and its ship data uses the Rules2018 or Rules2020 category. Every
            // other branch disables both flags.
            if (hasHotspots)
            {
                if (_workspaceService.CurrentWorkspace is PluginWorkspace)
                {
                    var lService = _workspaceService.CurrentWorkspace as PluginWorkspace;
                    // Single throws unless the workspace has exactly one ShipData child. In that
                    // case this method stops before UpdateValues runs, after the dimension changes
                    // above have already been applied.
                    _shipData = lService.Children.OfType<ShipDataModel>().Single();

                    if (_shipData != null)
                    {
                        if (_shipData.ApplicableRules.RuleCategory == RuleCategory.Rules2018 ||
                            _shipData.ApplicableRules.RuleCategory == RuleCategory.Rules2020)
                        {
                            AftHotSpotIsEnabled = true;
                            FwdHotSpotIsEnabled = true;
                        }
                        else
                        {
                            AftHotSpotIsEnabled = false;
                            FwdHotSpotIsEnabled = false;
                        }
                    }
                    else
                    {
                        AftHotSpotIsEnabled = false;
                        FwdHotSpotIsEnabled = false;
                    }
                }
                else
                {
                    AftHotSpotIsEnabled = false;
                    FwdHotSpotIsEnabled = false;
                }
            }
            else
            {
                AftHotSpotIsEnabled = false;
                FwdHotSpotIsEnabled = false;
            }

            // Runs once after all defaults, so the rule values are recomputed and every bound
            // property, including the hotspot flags set above, is refreshed together.
            UpdateValues();
        }

        /// <summary>
        /// Recomputes the Ka and Kb rule values on the model, then raises change notifications for
        /// the bound properties. The model call comes first, so the rule getters return the new
        /// values when the bindings re-read them. It needs a bound model.
        /// </summary>
        public void UpdateValues()
        {
            EndConnectionValueses.UpdateKaKbRuleValues();
            RaisePropertyChanged("SupportedStiffenerHeightBottom");
            RaisePropertyChanged("SupportedStiffenerHeightTop");
            RaisePropertyChanged("SupportedStiffenerHeight");
            RaisePropertyChanged("SoftToeLength");
            RaisePropertyChanged("SoftToeRadius");
            RaisePropertyChanged("FwdBracketLength");
            RaisePropertyChanged("FwdBracketRadius");
            RaisePropertyChanged("AftBracketLength");
            RaisePropertyChanged("AftBracketRadius");
            RaisePropertyChanged("AftBracketLengthIsEnabled");
            RaisePropertyChanged("AftBracketRadiusIsEnabled");
            RaisePropertyChanged("FwdBracketLengthIsEnabled");
            RaisePropertyChanged("FwdBracketRadiusIsEnabled");
            RaisePropertyChanged("WebStiffenerIsEnabled");
            RaisePropertyChanged("AftHotSpotIsEnabled");
            RaisePropertyChanged("FwdHotSpotIsEnabled");
            RaisePropertyChanged("SoftToeIsEnabled");
            RaisePropertyChanged("TrippingBracketIsVisible");
            RaisePropertyChanged("StiffenerIsVisible");
            RaisePropertyChanged("ToeScallop");
            RaisePropertyChanged("ToeScallopIsVisible");
            RaisePropertyChanged("TrippingBracketIsVisible");
            RaisePropertyChanged("StiffenerIsVisible");
            RaisePropertyChanged("DoubleSkin1");
            RaisePropertyChanged("DoubleSkin2");
            RaisePropertyChanged("DoubleSkin3");
            RaisePropertyChanged("EndConnection1Selected");
            RaisePropertyChanged("EndConnection2Selected");
            RaisePropertyChanged("EndConnection3Selected");
            RaisePropertyChanged("DwAft");
            RaisePropertyChanged("DwFwd");
            RaisePropertyChanged("DwcAft");
            RaisePropertyChanged("DwcFwd");
            RaisePropertyChanged("DwAftRule");
            RaisePropertyChanged("DwFwdRule");
            RaisePropertyChanged("DwcAftRule");
            RaisePropertyChanged("DwcFwdRule");
            RaisePropertyChanged("KaPointA");
            RaisePropertyChanged("KaPointB");
            RaisePropertyChanged("KbPointA");
            RaisePropertyChanged("KbPointB");
            RaisePropertyChanged("KaPointA_Rule");
            RaisePropertyChanged("KaPointB_Rule");
            RaisePropertyChanged("KbPointA_Rule");
            RaisePropertyChanged("KbPointB_Rule");
        }

        /// <summary>
        /// Redraws only the given slot. A new collection holding a freshly drawn canvas replaces
        /// the old one, and the matching property is notified so bindings pick up the new instance.
        /// Values other than 0, 1 or 2 redraw nothing.
        /// </summary>
        private void UpdateEndConnectionDrawing(int endConnectionSelected)
        {
            if (endConnectionSelected == 0)
            {
                EndConnectionCanvas1 = new ObservableCollection<Canvas>();
                EndConnectionCanvas1.Add(EndConnectionImages[endConnectionSelected].DrawEndConnection());
                RaisePropertyChanged("EndConnectionCanvas1");
            }

            if (endConnectionSelected == 1)
            {
                EndConnectionCanvas2 = new ObservableCollection<Canvas>();
                EndConnectionCanvas2.Add(EndConnectionImages[endConnectionSelected].DrawEndConnection());
                RaisePropertyChanged("EndConnectionCanvas2");
            }

            if (endConnectionSelected == 2)
            {
                EndConnectionCanvas3 = new ObservableCollection<Canvas>();
                EndConnectionCanvas3.Add(EndConnectionImages[endConnectionSelected].DrawEndConnection());
                RaisePropertyChanged("EndConnectionCanvas3");
            }
        }
    }
}
