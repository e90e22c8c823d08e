/*
 * Holds the state of a dialog that builds an end-connection template from one of 25 preset
 * previews. Picking a thumbnail in CheckSelectedEndConnection loads that preset's dimensions and
 * type codes, then UpdateVisibilities works out which inputs and hot spots are enabled. The
 * Description setter checks the name against end connections already in the workspace, and
 * CreateEndConnectionTemplate turns the current state into a new EndConnection held in
 * TemplateEndConnection. For editing, UpdateFromEndConnection loads an existing connection and
 * CheckEndConnectionForEdit maps it back to a preview. Most properties raise no change events
 * themselves, so these methods raise them by hand.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using Observable = GALDALOR.Commons.Plugin.Model.Observable;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using Enumerable = System.Linq.Enumerable;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    /// <summary>
    /// The view model for template end connection dialog window.
    /// </summary>
    public class TemplateEndConnectionViewModel : Observable
    {
        /// <summary>
        /// Supplies the canvas collection exposed as EndConCanvas.
        /// </summary>
        private EndConnectionViewModel _endConnectionViewModel;
        /// <summary>
        /// Backing field for the read-only CanAdd. It is recomputed by CheckSelectedEndConnection,
        /// the Description setter, UpdateFromEndConnection and CheckEndConnectionForEdit, and each
        /// of them must raise "CanAdd" itself because the property has no setter.
        /// </summary>
        private bool _canAdd;
        private string _description;
        /// <summary>
        /// Large preview for the chosen preset, loaded from a relative png path. It stays null
        /// until a preset is matched, and whether it is null decides ImageVisibility.
        /// </summary>
        private BitmapImage _imageString;
        /// <summary>
        /// Characters a name may not contain, checked with IndexOfAny in the Description setter.
        /// The set includes a space, so a name such as "Web frame" is rejected, as is one
        /// containing "." or "_".
        /// </summary>
        private static readonly char[] SpecialChars = ".,!@#$%^&*|§()¤/{}[]_<>?;:\"= ~`\\'¨".ToCharArray();
        /// <summary>
        /// Resolved once in the constructor. The Description setter reads its current workspace for
        /// existing names, and UpdateVisibilities reads it for the ship's rule category.
        /// </summary>
        private readonly IWorkspaceService _workspaceService;
        /// <summary>
        /// Each LengthParameter is created once in the constructor and never replaced. Presets and
        /// edited connections only overwrite ValueInMillimeter, so anything bound to these objects
        /// keeps pointing at the same instances.
        /// </summary>
        private LengthParameter _supportedStiffenerHeight;
        private LengthParameter _softToeLength;
        private LengthParameter _softToeRadius;
        private LengthParameter _aftBracketLength;
        private LengthParameter _fwdBracketLength;
        private LengthParameter _aftBracketRadius;
        private LengthParameter _fwdBracketRadius;
        private LengthParameter _distStiffEdgeAndFaceEnd;
        private LengthParameter _triBracketHeightBottom;
        private LengthParameter _triBracketHeightTop;
        private LengthParameter _triBracketHeight;
        private LengthParameter _hotSpotAft;
        private LengthParameter _hotSpotFwd;
        /// <summary>
        /// The two skin flags are kept as opposites: the SingleSkin and DoubleSkin setters,
        /// UpdateValues and UpdateFromEndConnection each write both at once.
        /// </summary>
        private bool _singleSkin;
        private bool _doubleSkin;
        /// <summary>
        /// Heel flags for the three heel choices. Their setters keep at most one of them true and
        /// write the matching HeelType code 0, 1 or 2.
        /// </summary>
        private bool _conventionalHeel;
        private bool _softHeel;
        private bool _tightCollar;

        /// <summary>
        /// Constructor
        /// </summary>
        public TemplateEndConnectionViewModel()
        {
            // _imageString is still null here, so the preview always starts Hidden and
            // NonValidEndConnectionVisibility starts Visible.
            ImageVisibility = _imageString == null ? Visibility.Hidden : Visibility.Visible;
            // Resolved from the service container at construction, so the container must already
            // hold an IWorkspaceService when this view model is created.
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            // Every length parameter must exist before any preset is picked, because UpdateValues
            // and UpdateFromEndConnection write into these objects rather than creating them.
            _supportedStiffenerHeight = new LengthParameter();
            _softToeLength = new LengthParameter();
            _softToeRadius = new LengthParameter();
            _aftBracketLength = new LengthParameter();
            _fwdBracketLength = new LengthParameter();
            _aftBracketRadius = new LengthParameter();
            _fwdBracketRadius = new LengthParameter();
            _distStiffEdgeAndFaceEnd = new LengthParameter();
            _triBracketHeightBottom = new LengthParameter();
            _triBracketHeightTop = new LengthParameter();
            _triBracketHeight = new LengthParameter();
            _hotSpotAft = new LengthParameter();
            _hotSpotFwd = new LengthParameter();
         
            // Double skin is the default. The backing fields are set directly, so no change events
            // fire from these assignments.
            _doubleSkin = true;
            _singleSkin = false;
            ToeScallop = false;

            // EndConCanvas shares the canvas collection owned by this helper view model rather
            // than building its own.
            _endConnectionViewModel = new EndConnectionViewModel();
            EndConCanvas = _endConnectionViewModel.EndConnectionCanvas1;

            // ImageVisibility was assigned without an event above, so the visibility that depends
            // on it is announced explicitly once construction is done.
            RaisePropertyChanged("NonValidEndConnectionVisibility");
        }

        /// <summary>
        /// End connection canvas collection.
        /// </summary>
        public ObservableCollection<Canvas> EndConCanvas { get; set; }

        /// <summary>
        /// Can add new end connection if this is true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool CanAdd
        {
            // There is no setter; the value changes only through _canAdd. A true value requires a
            // selected preset (or a loaded connection) plus a non-empty name.
            get { return _canAdd; }
        }

        /// <summary>
        /// The error visibility depends on error messages in view model.
        /// </summary>
        public Visibility ErrorVisibility
        {
            get
            {
                // Driven only by ValidationError, which the Description setter fills or clears and
                // then raises this property by name.
                if (!string.IsNullOrEmpty(ValidationError))
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Checks if end connection is selected.
        /// </summary>
        public Visibility NonValidEndConnectionVisibility
        {
            get
            {
                // Inverse of ImageVisibility. Hidden and Collapsed both count as no preview, so
                // this returns Visible whenever no preview image is shown.
                return ImageVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Check which end connection canvas is selected.
        /// </summary>
        /// <param name="source"> Canvas source as a string to be able to retrieve canvas preview picture. </param>
        public void CheckSelectedEndConnection(string source)
        {
            // source is the full pack URI of the clicked thumbnail, and each case compares it
            // exactly, so a thumbnail under another path or assembly matches no case. An unmatched
            // source leaves the previous image, preset key and dimensions untouched, yet the
            // visibility, CanAdd and notification steps after the switch still run.
            switch (source)
            {
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon0_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon0.png", UriKind.Relative));
                    // CurrentEndConnection must be set before UpdateValues, which derives
                    // HasHotSpots from it; only "endcon0" yields true.
                    CurrentEndConnection = "endcon0";

                    // Arguments follow UpdateValues' order: aft and fwd bracket type, aft and fwd
                    // bracket length, aft and fwd bracket radius, edge distance (8 in every
                    // preset), double skin (true in every preset), aft and fwd hot spot, heel
                    // type, stiffener type, stiffener height, tripping bracket bottom, height, toe
                    // scallop and top, then soft toe radius and length. Here everything is zero,
                    // with heel type 0 and stiffener type 0.
                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0));

                    // HasHotSpots is true for this preset only, which lets UpdateVisibilities
                    // enable the hot-spot inputs when the ship's rules allow it.
                    HasHotSpots = true;
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon1_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon1.png", UriKind.Relative));
                    CurrentEndConnection = "endcon1";

                    // endcon1 adds a supported stiffener of type 1 and height 500 with heel type
                    // 0. endcon2 is the same with heel type 1. The same pairing repeats for
                    // endcon3 and endcon4, endcon13 and endcon14, endcon17 and endcon18, and
                    // endcon21 and endcon22, while endcon6 (heel 1) and endcon7 (heel 0) pair the
                    // other way round.
                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, 0, 0, 0);
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon2_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon2.png", UriKind.Relative));
                    CurrentEndConnection = "endcon2";

                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, 0, 0, 0);
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon3_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon3.png", UriKind.Relative));
                    CurrentEndConnection = "endcon3";

                    // endcon3 is endcon1 plus a soft toe of radius 500 and length 500, which makes
                    // SoftToeIsEnabled true.
                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(500));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon4_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon4.png", UriKind.Relative));
                    CurrentEndConnection = "endcon4";
                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(500));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon5_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon5.png", UriKind.Relative));
                    CurrentEndConnection = "endcon5";
                    // endcon5 uses bracket type 2 at both ends, but only the forward length and
                    // radius are 500. The aft length and radius flags therefore become false while
                    // the forward pair becomes true. It also carries the 500/500 soft toe.
                    UpdateValues(Convert.ToInt32(2), Convert.ToInt32(2), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(500), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(500));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon6_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon6.png", UriKind.Relative));
                    CurrentEndConnection = "endcon6";
                    // endcon6 uses bracket type 1 with only the aft length at 500, so
                    // AftBracketLengthIsEnabled is the only one of the four bracket flags that
                    // turns on.
                    UpdateValues(Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon7_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon7.png", UriKind.Relative));
                    CurrentEndConnection = "endcon7";
                    UpdateValues(Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon8_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon8.png", UriKind.Relative));
                    CurrentEndConnection = "endcon8";
                    // endcon8 sets both bracket lengths to 500 and leaves both radii at zero.
                    UpdateValues(Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon9_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon9.png", UriKind.Relative));
                    CurrentEndConnection = "endcon9";
                    // endcon9 is endcon5 without the soft toe. CheckEndConnectionForEdit's type-2
                    // pattern requires a soft toe, so a connection shaped like this one is not
                    // matched there.
                    UpdateValues(Convert.ToInt32(2), Convert.ToInt32(2), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(500), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon10_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon10.png", UriKind.Relative));
                    CurrentEndConnection = "endcon10";
                    // endcon10 and endcon11 set only the forward bracket length, the opposite end
                    // from endcon6; endcon11 adds the 500/500 soft toe.
                    UpdateValues(Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon11_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon11.png", UriKind.Relative));
                    CurrentEndConnection = "endcon11";
                    UpdateValues(Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(500));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon12_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon12.png", UriKind.Relative));
                    CurrentEndConnection = "endcon12";
                    // endcon12 is the only preset with all four bracket lengths and radii at 500.
                    UpdateValues(Convert.ToInt32(2), Convert.ToInt32(2), Convert.ToInt32(500), Convert.ToInt32(500), Convert.ToInt32(500), Convert.ToInt32(500), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), false, Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon13_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon13.png", UriKind.Relative));
                    CurrentEndConnection = "endcon13";
                    // endcon13 through endcon24 all use stiffener type 3 with height 0 and a
                    // tripping bracket of height 1800 and top 300. The bottom is 600 up to
                    // endcon16 and 500 after it. Because all three values are positive,
                    // TrippingBracketIsEnabled is true and StiffenerIsEnabled is false.
                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(600), Convert.ToInt32(1800), false, Convert.ToInt32(300), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon14_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon14.png", UriKind.Relative));
                    CurrentEndConnection = "endcon14";
                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(600), Convert.ToInt32(1800), false, Convert.ToInt32(300), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon15_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon15.png", UriKind.Relative));
                    CurrentEndConnection = "endcon15";
                    UpdateValues(Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(600), Convert.ToInt32(1800), false, Convert.ToInt32(300), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon16_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon16.png", UriKind.Relative));
                    CurrentEndConnection = "endcon16";
                    UpdateValues(Convert.ToInt32(2), Convert.ToInt32(2), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(500), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(600), Convert.ToInt32(1800), false, Convert.ToInt32(300), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon17_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon17.png", UriKind.Relative));
                    CurrentEndConnection = "endcon17";
                    // endcon17 to endcon20 combine the tripping bracket with the 500/500 soft toe.
                    // SoftToeIsEnabled is checked first, so ToeScallopIsVisible is false for these
                    // presets.
                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(1800), false, Convert.ToInt32(300), Convert.ToInt32(500), Convert.ToInt32(500));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon18_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon18.png", UriKind.Relative));
                    CurrentEndConnection = "endcon18";
                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(1800), false, Convert.ToInt32(300), Convert.ToInt32(500), Convert.ToInt32(500));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon19_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon19.png", UriKind.Relative));
                    CurrentEndConnection = "endcon19";
                    UpdateValues(Convert.ToInt32(2), Convert.ToInt32(2), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(500), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(1800), false, Convert.ToInt32(300), Convert.ToInt32(500), Convert.ToInt32(500));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon20_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon20.png", UriKind.Relative));
                    CurrentEndConnection = "endcon20";
                    UpdateValues(Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(1800), false, Convert.ToInt32(300), Convert.ToInt32(500), Convert.ToInt32(500));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon21_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon21.png", UriKind.Relative));
                    CurrentEndConnection = "endcon21";
                    // endcon21 to endcon24 pass true for the toe scallop and have no soft toe, so
                    // ToeScallopIsVisible is true and the ToeScallop flag starts checked.
                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(1800), true, Convert.ToInt32(300), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon22_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon22.png", UriKind.Relative));
                    CurrentEndConnection = "endcon22";
                    UpdateValues(Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(1), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(1800), true, Convert.ToInt32(300), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon23_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon23.png", UriKind.Relative));
                    CurrentEndConnection = "endcon23";
                    UpdateValues(Convert.ToInt32(2), Convert.ToInt32(2), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(500), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(1800), true, Convert.ToInt32(300), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
                case "pack://application:,,,/GALDALOR.Nauticus.LibrariesPlugin;component/ResourceFolder/EndConnections/endcon24_small.jpg":
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon24.png", UriKind.Relative));
                    CurrentEndConnection = "endcon24";
                    UpdateValues(Convert.ToInt32(1), Convert.ToInt32(1), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(0), Convert.ToInt32(0), 8, true,
                        Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(0), Convert.ToInt32(3), Convert.ToInt32(0), Convert.ToInt32(500), Convert.ToInt32(1800), true, Convert.ToInt32(300), Convert.ToInt32(0), Convert.ToInt32(0));
                    break;
            }

            // Recomputed from _imageString. After a match the preview shows; after an unmatched
            // source it reflects whatever image was already loaded.
            ImageVisibility = _imageString != null ? Visibility.Visible : Visibility.Hidden;
            // Checks if test name is assigned and end connection is selected.
            if (CurrentEndConnection != null && !string.IsNullOrEmpty(_description))
            {
                // Only these two conditions are tested here; ValidationError is not consulted.
                _canAdd = true;
            }
            else
            {
                _canAdd = false;
            }

            // Runs after UpdateValues so that the enable flags and the hot-spot check read the new
            // preset's lengths and HasHotSpots.
            UpdateVisibilities();
            // Updated values need to be updated visually when EndConnectionCanvas is changed.
            RaisePropertyChanged("CurrentEndConnection");
            RaisePropertyChanged("CanAdd");
            // The ImageString setter raises nothing, and this method writes the backing field
            // anyway. The new preview therefore reaches the view only through this raise and the
            // two visibility raises after it.
            RaisePropertyChanged("ImageString");
            RaisePropertyChanged("ImageVisibility");
            RaisePropertyChanged("NonValidEndConnectionVisibility");
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsFlipped { get; set; }

        /// <summary>
        /// Description/name of ships end connection.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Description
        {
            get { return _description; }
            set
            {
                // Requires a current workspace. The end connections found beneath it hold the
                // names a new connection may not reuse.
                var shipEndConList = _workspaceService.CurrentWorkspace.GetDescendants<EndConnection>(false);
                // Names are matched with string Equals, which is exact and case-sensitive, so
                // "Frame1" and "frame1" count as different names.
                var result = shipEndConList.FirstOrDefault(x => x.mName.Equals(value));
                // IndexOfAny returns -1 when no SpecialChars character appears: "Frame1" gives -1,
                // while "Frame.1" gives 5. The method is called on value, so value must not be
                // null.
                var result1 = value.IndexOfAny(SpecialChars);
                // Checks if test name is assigned and end connection is selected.
                if (CurrentEndConnection != null && !string.IsNullOrEmpty(value))
                {
                    // Computed before the checks below so that either failure can override it with
                    // false.
                    _canAdd = true;
                }
                else
                {
                    _canAdd = false;
                }

                // If name is not unique or contains special characters.
                if (result != null)
             
                {
                    // Sets CanAdd false even when a preset is selected. The message stays until a
                    // later value passes both checks.
                    ValidationError = "Name is already in use";
                    _canAdd = false;
                    RaisePropertyChanged("CanAdd");

                    RaisePropertyChanged("ValidationError");
                    RaisePropertyChanged("ErrorVisibility");
                }
                if (result1 != -1)
             
                {
                    // Checked independently of the duplicate test, so when a name is both taken
                    // and contains a symbol, this message replaces "Name is already in use".
                    ValidationError = "Value contains illegal symbols.";
                    _canAdd = false;
                    RaisePropertyChanged("CanAdd");
                           
                    RaisePropertyChanged("ValidationError");
                    RaisePropertyChanged("ErrorVisibility");
                }
                // The name is stored whether or not it passed. Apart from CanAdd and
                // ValidationError, nothing records a failure.
                _description = value;

                // If name is unique and has no special characters.
                if (result1 == -1 && result == null)
                {
                    // An empty string passes both checks unless an existing connection has an
                    // empty name. In that case the message is cleared while CanAdd stays false
                    // from the check above.
                    ValidationError = "";
                    RaisePropertyChanged("CanAdd");
                             
                    RaisePropertyChanged("ValidationError");
                    RaisePropertyChanged("ErrorVisibility");
                }
            }
        }

        /// <summary>
        /// Sets image visibility.
        /// </summary>
        public Visibility ImageVisibility
        {
            // Plain auto-property with no change event; every writer raises "ImageVisibility"
            // itself after assigning.
            get;
            set;
        }

        /// <summary>
        /// Image string for end connection preview.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public BitmapImage ImageString
        {
            get
            {
                return _imageString;
            }
         
            set
            {
                // Assigning here raises no change event. The methods in this class write
                // _imageString directly and then raise "ImageString" themselves.
                _imageString = value;
            }
        }

        /// <summary>
        /// Preset key such as "endcon5". It stays null until a preset or an edited connection is
        /// matched, and being non-null is one half of the CanAdd rule. UpdateValues compares it
        /// with "endcon0" to set HasHotSpots.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string CurrentEndConnection { get; set; }

        /// <summary>
        /// Filled by CreateEndConnectionTemplate with a new EndConnection, or by
        /// UpdateFromEndConnection with the connection being edited.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public EndConnection TemplateEndConnection { get; set; }
       
        /// <summary>
        /// Null or empty means no error; ErrorVisibility shows the error area only for a non-empty
        /// message.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ValidationError { get; set; }

        /// <summary>
        /// Method for creating a test end connection from the current canvas.
        /// </summary>
        public void CreateEndConnectionTemplate()
        {
            try
            {
                // A null name is turned into an empty one before it is passed on to
                // SetmNameAndInit.
                if (string.IsNullOrEmpty(_description))
                {
                    _description = "";
                }

                // Values are read in millimetres and passed in the order
                // CreateEndConnectionByValues declares them. The skin comes only from _doubleSkin,
                // so single skin is sent as false. Neither CanAdd nor ValidationError is checked
                // here, so the caller decides whether creation should happen.
                TemplateEndConnection = CreateEndConnectionByValues(_description, AftBracketType, FwdBracketType, _aftBracketLength.ValueInMillimeter, _fwdBracketLength.ValueInMillimeter, _aftBracketRadius.ValueInMillimeter, _fwdBracketRadius.ValueInMillimeter, 
                    _distStiffEdgeAndFaceEnd.ValueInMillimeter, _doubleSkin, _hotSpotAft.ValueInMillimeter, _hotSpotFwd.ValueInMillimeter, HeelType, SupportedStiffener, _supportedStiffenerHeight.ValueInMillimeter, _triBracketHeightBottom.ValueInMillimeter, _triBracketHeight.ValueInMillimeter, 
                    ToeScallop, _triBracketHeightTop.ValueInMillimeter, _softToeRadius.ValueInMillimeter, _softToeLength.ValueInMillimeter);             
            }
            catch (Exception e)
            {
                // On any exception the message goes only to the console and TemplateEndConnection
                // keeps its previous value, so this method gives callers no sign of whether
                // creation succeeded.
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Toe scallop choice for the tripping bracket. Presets endcon21 to endcon24 set it true,
        /// and it is passed to the model as mTriBracketToeScallop.
        /// </summary>
        public bool ToeScallop { get; set; }

        /// <summary>
        /// Checks if hull is single skin.
        /// </summary>
        public bool SingleSkin
        {
            get { return _singleSkin; }
            set
            {
                // Setting either flag sets the other to its opposite, so both can never be true
                // together. Both names are raised because both values change.
                _singleSkin = value;
                _doubleSkin = !_singleSkin;
                RaisePropertyChanged("SingleSkin");
                RaisePropertyChanged("DoubleSkin");
            }
        }

        /// <summary>
        /// Checks if hull is double skin.
        /// </summary>
        public bool DoubleSkin
        {
            get { return _doubleSkin; }
            set
            {
                // Mirror of the SingleSkin setter. DoubleSkin is the value that is sent to the
                // model.
                _doubleSkin = value;
                _singleSkin = !_doubleSkin;
                RaisePropertyChanged("SingleSkin");
                RaisePropertyChanged("DoubleSkin");
            }
        }

        /// <summary>
        /// Supported stiffener hight property.
        /// </summary>
        public LengthParameter SupportedStiffenerHeight
        {
            get
            {
                // Read-only: callers change ValueInMillimeter on this fixed instance rather than
                // replacing it, and WebStiffenerIsEnabled tests that value against zero.
                return _supportedStiffenerHeight;
            }
        }

        /// <summary>
        /// Soft toe length property.
        /// </summary>
        public LengthParameter SoftToeLength
        {
            get
            {
                // SoftToeIsEnabled depends on this length alone, not on SoftToeRadius.
                return _softToeLength;
            }
        }

        /// <summary>
        /// Soft toe radius property.
        /// </summary>
        public LengthParameter SoftToeRadius
        {
            get
            {
                return _softToeRadius;
            }
        }

        /// <summary>
        /// Aft bracket length property.
        /// </summary>
        public LengthParameter AftBracketLength
        {
            get
            {
                // AftBracketLengthIsEnabled reads this value. A zero length disables it even when
                // the bracket type is non-zero, as in endcon5 (type 2, aft length 0).
                return _aftBracketLength;
            }
        }

        /// <summary>
        /// Current aft bracket type.
        /// </summary>
        public int AftBracketType { get; set; }



        /// <summary>
        /// Fwd bracket length property.
        /// </summary>
        public LengthParameter FwdBracketLength
        {
            get
            {
                return _fwdBracketLength;
            }
        }

        /// <summary>
        /// Aft bracket radius property.
        /// </summary>
        public LengthParameter AftBracketRadius
        {
            get
            {
                return _aftBracketRadius;
            }
        }

        /// <summary>
        /// Fwd bracket radius property.
        /// </summary>
        public LengthParameter FwdBracketRadius
        {
            get
            {
                return _fwdBracketRadius;
            }
        }

        /// <summary>
        /// Current fwd bracket type.
        /// </summary>
        public int FwdBracketType { get; set; }

        /// <summary>
        /// Distance between stiffener edge and face end property.
        /// </summary>
        public LengthParameter DistStiffEdgeAndFaceEnd
        {
            get
            {
                // Set to 8 by every preset and copied unchanged from an edited connection; none of
                // the enable flags depend on it.
                return _distStiffEdgeAndFaceEnd;
            }
        }

        /// <summary>
        /// Tri bracket height bottom property.
        /// </summary>
        public LengthParameter TriBracketHeightBottom
        {
            get
            {
                return _triBracketHeightBottom;
            }
        }

        /// <summary>
        /// Tri bracket height top property.
        /// </summary>
        public LengthParameter TriBracketHeightTop
        {
            get
            {
                return _triBracketHeightTop;
            }
        }

        /// <summary>
        /// Tri bracket height property.
        /// </summary>
        public LengthParameter TriBracketHeight
        {
            get
            {
                // TrippingBracketIsEnabled needs this height, TriBracketHeightTop and
                // TriBracketHeightBottom all to be above zero.
                return _triBracketHeight;
            }
        }


        /// <summary>
        /// HotSpotAft property.
        /// </summary>
        public LengthParameter HotSpotAft
        {
            get
            {
                // Every preset sets this to 0. Whether it can be edited depends on
                // AftHotSpotIsEnabled, which UpdateVisibilities sets.
                return _hotSpotAft;
            }
        }

        /// <summary>
        /// HotSpotFwd property.
        /// </summary>
        public LengthParameter HotSpotFwd
        {
            get
            {
                return _hotSpotFwd;
            }
        }

        /// <summary>
        /// Current heel type.
        /// </summary>
        public int HeelType { get; set; }

        /// <summary>
        /// Checks if conventional heel is selected.
        /// </summary>
        public bool ConventionalHeel
        {
            get { return _conventionalHeel; }
            set
            {
                _conventionalHeel = value;
                // Only a true value clears the other two heel flags and sets HeelType to 0.
                // Setting false leaves HeelType and the other flags as they were. UpdateValues and
                // UpdateFromEndConnection write HeelType without touching these flags.
                if (value)
                {
                    _softHeel = false;
                    _tightCollar = false;
                    HeelType = 0;
                }

                // All four names are raised because a true value can change the other two flags
                // and HeelType as well.
                RaisePropertyChanged("SoftHeel");
                RaisePropertyChanged("ConventionalHeel");
                RaisePropertyChanged("TightCollar");
                RaisePropertyChanged("HeelType");
            }
        }

        /// <summary>
        /// Checks if soft heel is selected.
        /// </summary>
        public bool SoftHeel
        {
            get { return _softHeel; }
            set
            {
                _softHeel = value;
                if (value)
                {
                    _conventionalHeel = false;
                    _tightCollar = false;
                    // Soft heel maps to HeelType 1, the code used by presets endcon2, endcon4,
                    // endcon6, endcon14, endcon18 and endcon22.
                    HeelType = 1;
                }

                RaisePropertyChanged("SoftHeel");
                RaisePropertyChanged("ConventionalHeel");
                RaisePropertyChanged("TightCollar");
                RaisePropertyChanged("HeelType");
            }
        }

        /// <summary>
        /// Checks if tight collar is selected.
        /// </summary>
        public bool TightCollar
        {
            get { return _tightCollar; }
            set
            {
                _tightCollar = value;
                if (value)
                {
                    _softHeel = false;
                    _conventionalHeel = false;
                    // Tight collar maps to HeelType 2. No preset uses 2, but
                    // CheckEndConnectionForEdit accepts it for endcon0 and endcon5.
                    HeelType = 2;
                }

                RaisePropertyChanged("SoftHeel");
                RaisePropertyChanged("ConventionalHeel");
                RaisePropertyChanged("TightCollar");
                RaisePropertyChanged("HeelType");
            }
        }

        /// <summary>
        /// Indicates what type of web stiffener that is selected.
        /// </summary>
        public int SupportedStiffener { get; set; }

        /// <summary>
        /// Boolean indicating whether or not to enable aft hot spot
        /// </summary>
        public bool AftHotSpotIsEnabled { get; set; }

        /// <summary>
        /// Boolean indicating whether or not to enable fwd hot spot
        /// </summary>
        public bool FwdHotSpotIsEnabled { get; set; }

        /// <summary>
        /// Boolean indicating whether or not to enable aft bracket length
        /// </summary>
        public bool AftBracketLengthIsEnabled
        {
            get
            {
                // Math.Abs(...) > Double.Epsilon is a non-zero test: a length of 500 enables the
                // input, 0 disables it, and a negative length would also enable it.
                return (Math.Abs(AftBracketLength.ValueInMillimeter) > Double.Epsilon ? true : false);
            }
        }

        /// <summary>
        /// Boolean indicating whether or not to enable aft bracket radius
        /// </summary>
        public bool AftBracketRadiusIsEnabled
        {
            get
            {
                return (Math.Abs(AftBracketRadius.ValueInMillimeter)>Double.Epsilon ? true : false);
            }
        }

        /// <summary>
        /// Boolean indicating whether or not to enable fwd bracket length
        /// </summary>
        public bool FwdBracketLengthIsEnabled
        {
            get
            {
                return (Math.Abs(FwdBracketLength.ValueInMillimeter) > Double.Epsilon ? true : false);
            }
        }

        /// <summary>
        /// Boolean indicating whether or not to enable fwd bracket radius
        /// </summary>
        public bool FwdBracketRadiusIsEnabled
        {
            get
            {
                return (Math.Abs(FwdBracketRadius.ValueInMillimeter) > Double.Epsilon ? true : false);
            }
        }

        /// <summary>
        /// Boolean indicating whether or not to enable web stiffener
        /// </summary>
        public bool WebStiffenerIsEnabled
        {
            get
            {
                // The web stiffener input is enabled only when the stiffener height is non-zero.
                // That height is 500 in endcon1 to endcon12 and 0 in endcon0 and from endcon13 on.
                return (Math.Abs(SupportedStiffenerHeight.ValueInMillimeter) > Double.Epsilon ? true : false);
            }
        }

        /// <summary>
        /// Boolean indicating whether or not to enable soft toe
        /// </summary>
        public bool SoftToeIsEnabled
        {
            get
            {
                // Presets endcon3, endcon4, endcon5, endcon11 and endcon17 to endcon20 set this
                // length to 500.
                return (Math.Abs(SoftToeLength.ValueInMillimeter) > Double.Epsilon ? true : false);
            }
        }

        /// <summary>
        /// Boolean indicating whether or not to enable tripping bracket
        /// </summary>
        public bool TrippingBracketIsEnabled
        {
            get
            {
                // Uses a signed > 0 test on all three heights rather than the Epsilon test above,
                // so a single zero or negative height disables the bracket. endcon13 (height 1800,
                // top 300, bottom 600) enables it.
                return (TriBracketHeight.ValueInMillimeter > 0 && TriBracketHeightTop.ValueInMillimeter > 0 && TriBracketHeightBottom.ValueInMillimeter > 0 ? true : false);
            }
        }

        /// <summary>
        /// Boolean indicating whether or not to enable stiffener
        /// </summary>
        public bool StiffenerIsEnabled
        {
            get
            {
                // Exact inverse of TrippingBracketIsEnabled, so the stiffener and tripping bracket
                // inputs are never enabled together.
                return (TrippingBracketIsEnabled ? false : true);
            }
        }

        /// <summary>
        /// Boolean indicating whether or not to show toe scallop
        /// </summary>
        public bool ToeScallopIsVisible
        {
            get
            {
                // The soft toe takes precedence over the tripping bracket: endcon17 has both and
                // hides the scallop, while endcon21 has only the bracket and shows it.
                if (SoftToeIsEnabled)
                    return false;
                else if (TrippingBracketIsEnabled)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Sets the two hot-spot flags and then raises every derived enable flag. The length-based
        /// flags compute themselves on read, so these raises are what make the view read them again
        /// after new values are written.
        /// </summary>
        private void UpdateVisibilities()
        {
            if (HasHotSpots)
            {
                // Hot spots need every condition to hold: HasHotSpots is true, the workspace is a
                // PluginWorkspace, it has a ShipData child, and that ship's rule category is
                // FINISHED or CSR. If any condition fails, both flags are cleared.
                if (_workspaceService.CurrentWorkspace is PluginWorkspace)
                {
                    // The first ShipData child is used, or null when the workspace has none.
                    var shipData = (_workspaceService.CurrentWorkspace as PluginWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    if (shipData != null)
                    {
                        if (shipData.ApplicableRules.RuleCategory == RuleCategory.FINISHED || shipData.ApplicableRules.RuleCategory == RuleCategory.CSR)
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

            // AftHotSpotIsEnabled and FwdHotSpotIsEnabled are auto-properties, so these raises are
            // the only notice the view gets of the values set above.
            RaisePropertyChanged("AftBracketLengthIsEnabled");
            RaisePropertyChanged("AftBracketRadiusIsEnabled");
            RaisePropertyChanged("FwdBracketLengthIsEnabled");
            RaisePropertyChanged("FwdBracketRadiusIsEnabled");
            RaisePropertyChanged("WebStiffenerIsEnabled");
           
            RaisePropertyChanged("AftHotSpotIsEnabled");
            RaisePropertyChanged("FwdHotSpotIsEnabled");
            RaisePropertyChanged("SoftToeIsEnabled");
            RaisePropertyChanged("TrippingBracketIsEnabled");
            RaisePropertyChanged("StiffenerIsEnabled");
            RaisePropertyChanged("ToeScallop");
            RaisePropertyChanged("ToeScallopIsVisible");
            RaisePropertyChanged("TrippingBracketIsEnabled");
            RaisePropertyChanged("StiffenerIsEnabled");
        }

        /// <summary>
        /// Checks if end connection has hotspots.
        /// </summary>
        public bool HasHotSpots { get; set; }

        /// <summary>
        /// Copies one preset's numbers into the view-model state, turning the integer millimetre
        /// values into LengthParameter values. Backing fields are written directly, so setter logic
        /// such as the heel-flag clearing does not run. The derived enable flags are not raised
        /// here; the caller follows with UpdateVisibilities.
        /// </summary>
        private void UpdateValues(int bracketTypeAft, int bracketTypeFwd, int bracketLengthAft, int bracketLengthFwd, int bracketRadiusAft, int bracketRadiusFwd, int distStiffEdgeAndFaceEnd, bool doubleSkin, int hsAft, int hsFwd, 
            int heelType, int supportStiffener, int suppStiffHeight, int triBracketBottom, int triBracketHeight, bool triBracketToeScallop, int triBracketTop, int softToeRadius, int softToeLength)
        {
            // Reads CurrentEndConnection, so callers must assign the preset key first; every
            // preset other than endcon0 turns hot spots off.
            HasHotSpots = CurrentEndConnection == "endcon0";

            AftBracketType = bracketTypeAft;
            FwdBracketType = bracketTypeFwd;
            _aftBracketLength.ValueInMillimeter = bracketLengthAft;
            _fwdBracketLength.ValueInMillimeter = bracketLengthFwd;
            _aftBracketRadius.ValueInMillimeter = bracketRadiusAft;
            _fwdBracketRadius.ValueInMillimeter = bracketRadiusFwd;
            _distStiffEdgeAndFaceEnd.ValueInMillimeter = distStiffEdgeAndFaceEnd;
            // Both skin fields are written here because the setters are bypassed, and writing only
            // one would leave them out of step.
            _doubleSkin = doubleSkin;
            _singleSkin = !doubleSkin;
            _hotSpotAft.ValueInMillimeter = hsAft;
            _hotSpotFwd.ValueInMillimeter = hsFwd;
            HeelType = heelType;
            SupportedStiffener = supportStiffener;
            _supportedStiffenerHeight.ValueInMillimeter = suppStiffHeight;
            _triBracketHeightBottom.ValueInMillimeter = triBracketBottom;
            _triBracketHeight.ValueInMillimeter = triBracketHeight;
            ToeScallop = triBracketToeScallop;
            _triBracketHeightTop.ValueInMillimeter = triBracketTop;
            _softToeRadius.ValueInMillimeter = softToeRadius;
            _softToeLength.ValueInMillimeter = softToeLength;

            // None of the assignments above notify by themselves, hence these raises; HasHotSpots
            // is not among them.
            RaisePropertyChanged("AftBracketType");
            RaisePropertyChanged("FwdBracketType");
            RaisePropertyChanged("AftBracketLength");
            RaisePropertyChanged("FwdBracketLength");
            RaisePropertyChanged("AftBracketRadius");
            RaisePropertyChanged("FwdBracketRadius");
            RaisePropertyChanged("DistStiffEdgeAndFaceEnd");
            RaisePropertyChanged("DoubleSkin");
            RaisePropertyChanged("SingleSkin");
            RaisePropertyChanged("HotSpotAft");
            RaisePropertyChanged("HotSpotFwd");
            RaisePropertyChanged("HeelType");
            RaisePropertyChanged("TriBracketHeight");
            RaisePropertyChanged("TriBracketHeightBottom");
            RaisePropertyChanged("TriBracketHeightTop");
            RaisePropertyChanged("SupportedStiffener");
            RaisePropertyChanged("SupportedStiffenerHeight");
            RaisePropertyChanged("ToeScallop");
            RaisePropertyChanged("SoftToeRadius");
            RaisePropertyChanged("SoftToeLength");

        }

        /// <summary>
        /// Builds a model object from the supplied values, one parameter per model field, with no
        /// validation or range checks.
        /// </summary>
        private EndConnection CreateEndConnectionByValues(string description, int bracketTypeAft, int bracketTypeFwd, double bracketLengthAft, double bracketLengthFwd, double bracketRadiusAft, double bracketRadiusFwd, double distStiffEdgeAndFaceEnd, 
            bool doubleSkin, double hsAft, double hsFwd, int heelType, int supportStiffener, double suppStiffHeight, double triBracketBottom, double triBracketHeight, bool triBracketToeScallop, double triBracketTop, double softToeRadius, double softToeLength)
        {
            EndConnection endCon = new EndConnection
            {
                mBracketTypeAft = bracketTypeAft,
                mBracketTypeFwd = bracketTypeFwd,
                mBracketLengthAft = bracketLengthAft,
                mBracketLengthFwd = bracketLengthFwd,
                mBracketRadiusAft = bracketRadiusAft,
                mBracketRadiusFwd = bracketRadiusFwd,
                mDistStiffEdgeAndFaceEnd = distStiffEdgeAndFaceEnd,
                mDoubleSkin = doubleSkin,
                mMh_HS_Aft = hsAft,
                mMh_HS_Fwd = hsFwd,
                mHeelType = heelType,
                mSupportStiffener = supportStiffener,
                mSuppStiffHeight = suppStiffHeight,
                mTriBracketBottom = triBracketBottom,
                mTriBracketHeight = triBracketHeight,
                mTriBracketToeScallop = triBracketToeScallop,
                mTriBracketTop = triBracketTop,
                mSoftToeRadius = softToeRadius,
                mSoftToeLength = softToeLength,           
            };

            // SetmNameAndInit runs only after the initializer, so it is applied to an object that
            // already holds every dimension.
            endCon.SetmNameAndInit(description);
            return endCon;
        }

        /// <summary>
        /// Used to update model when editing existing end connection.
        /// </summary>
        public void EditEndConnectionTemplate()
        {
            
        }

        /// <summary>
        /// Used for updating fields when selecting an existing end connection in Nauticus.
        /// </summary>
        /// <param name="selEndCon"> Selected end connection. </param>
        public void UpdateFromEndConnection(EndConnection selEndCon)
        {
            // selEndCon must not be null, since its mName is read on the next line.
            // TemplateEndConnection then refers to the passed connection itself.
            TemplateEndConnection = selEndCon;
            // The name goes straight into _description, skipping the Description setter. Through
            // the setter, a name already present among the workspace's end connections would be
            // flagged as in use and CanAdd cleared.
            _description = selEndCon.mName;
          
            // Copied in the same order UpdateValues uses, but from the model's fields. Unlike
            // preset values, these lengths need not be whole numbers.
            AftBracketType = selEndCon.mBracketTypeAft;
            FwdBracketType = selEndCon.mBracketTypeFwd;
            _aftBracketLength.ValueInMillimeter = selEndCon.mBracketLengthAft;
            _fwdBracketLength.ValueInMillimeter = selEndCon.mBracketLengthFwd;
            _aftBracketRadius.ValueInMillimeter = selEndCon.mBracketRadiusAft;
            _fwdBracketRadius.ValueInMillimeter = selEndCon.mBracketRadiusFwd;
            _distStiffEdgeAndFaceEnd.ValueInMillimeter = selEndCon.mDistStiffEdgeAndFaceEnd;
            _doubleSkin = selEndCon.mDoubleSkin;
            _singleSkin = !selEndCon.mDoubleSkin;
            _hotSpotAft.ValueInMillimeter = selEndCon.mMh_HS_Aft;
            _hotSpotFwd.ValueInMillimeter = selEndCon.mMh_HS_Fwd;
            HeelType = selEndCon.mHeelType;
            SupportedStiffener = selEndCon.mSupportStiffener;
            _supportedStiffenerHeight.ValueInMillimeter = selEndCon.mSuppStiffHeight;
            _triBracketHeightBottom.ValueInMillimeter = selEndCon.mTriBracketBottom;
            _triBracketHeight.ValueInMillimeter = selEndCon.mTriBracketHeight;
            ToeScallop = selEndCon.mTriBracketToeScallop;
            _triBracketHeightTop.ValueInMillimeter = selEndCon.mTriBracketTop;
            _softToeRadius.ValueInMillimeter = selEndCon.mSoftToeRadius;
            _softToeLength.ValueInMillimeter = selEndCon.mSoftToeLength;

            // TemplateEndConnection was just set to selEndCon, so CanAdd here depends on the name
            // being non-empty; no preset needs to be selected.
            if (TemplateEndConnection != null && !string.IsNullOrEmpty(_description))
            {
                _canAdd = true;
            }
            else
            {
                _canAdd = false;
            }

            // HeelType is raised but the three heel flags are not. The derived enable flags are
            // not raised either, because UpdateVisibilities is not called here.
            RaisePropertyChanged("TemplateEndConnection");
            RaisePropertyChanged("AftBracketType");
            RaisePropertyChanged("FwdBracketType");
            RaisePropertyChanged("AftBracketLength");
            RaisePropertyChanged("FwdBracketLength");
            RaisePropertyChanged("AftBracketRadius");
            RaisePropertyChanged("FwdBracketRadius");
            RaisePropertyChanged("DistStiffEdgeAndFaceEnd");
            RaisePropertyChanged("DoubleSkin");
            RaisePropertyChanged("SingleSkin");
            RaisePropertyChanged("HotSpotAft");
            RaisePropertyChanged("HotSpotFwd");
            RaisePropertyChanged("HeelType");
            RaisePropertyChanged("TriBracketHeight");
            RaisePropertyChanged("TriBracketHeightBottom");
            RaisePropertyChanged("TriBracketHeightTop");
            RaisePropertyChanged("SupportedStiffener");
            RaisePropertyChanged("SupportedStiffenerHeight");
            RaisePropertyChanged("ToeScallop");
            RaisePropertyChanged("SoftToeRadius");
            RaisePropertyChanged("SoftToeLength");
            RaisePropertyChanged("CanAdd");
        }
       
        /// <summary>
        /// This method checks the values of the end connection, so that the matching end connection can be selected and updated. (For editing purposes)
        /// </summary>
        /// <param name="eC">Selected end connection.</param>
        public void CheckEndConnectionForEdit(EndConnection eC)
        {
            // A null connection returns before anything changes, including ImageVisibility and
            // CanAdd.
            if (eC == null)
            {
                return;
            }
            // If statements for updating correct end connection.
            if (eC.mBracketTypeAft == 0 && eC.mBracketTypeFwd == 0 && eC.mBracketLengthAft == 0 && eC.mBracketLengthFwd == 0 && eC.mBracketRadiusAft == 0 && eC.mBracketRadiusFwd == 0 
                && eC.mSupportStiffener == 0 && eC.mSuppStiffHeight == 0 && eC.mTriBracketBottom == 0 && eC.mTriBracketHeight == 0 && eC.mTriBracketToeScallop == false && eC.mTriBracketTop == 0
                && eC.mSoftToeRadius == 0 && eC.mSoftToeLength == 0)
            {
                // First pattern: no brackets, stiffener, tripping bracket or soft toe. Any of the
                // three heel codes selects endcon0 and enables hot spots; any other heel code
                // leaves the previous selection. Comparisons against 0 are exact, so a length of
                // 0.001 does not count as zero.
                if (eC.mHeelType == 0 || eC.mHeelType == 1 || eC.mHeelType == 2)
                {
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon0.png", UriKind.Relative));
                    CurrentEndConnection = "endcon0";
                    HasHotSpots = true;
                }
            }

            else if (eC.mBracketTypeAft == 0 && eC.mBracketTypeFwd == 0 && eC.mBracketLengthAft == 0 && eC.mBracketLengthFwd == 0 && eC.mBracketRadiusAft == 0 && eC.mBracketRadiusFwd == 0
               && eC.mSupportStiffener == 1 && eC.mSuppStiffHeight > 0 && eC.mTriBracketBottom == 0 && eC.mTriBracketHeight == 0 && eC.mTriBracketToeScallop == false && eC.mTriBracketTop == 0
               && eC.mSoftToeRadius == 0 && eC.mSoftToeLength == 0)
            {
                // Second pattern, a type-1 stiffener with positive height and nothing else: heel 0
                // gives endcon1 and heel 1 gives endcon2. Heel 2 keeps the previous preview but
                // still clears HasHotSpots.
                if (eC.mHeelType == 0)
                {
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon1.png", UriKind.Relative));
                    CurrentEndConnection = "endcon1";
                }

                else if(eC.mHeelType == 1)
                {
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon2.png", UriKind.Relative));
                    CurrentEndConnection = "endcon2";
                }

                HasHotSpots = false;
            }

            else if (eC.mBracketTypeAft == 0 && eC.mBracketTypeFwd == 0 && eC.mBracketLengthAft == 0 && eC.mBracketLengthFwd == 0 && eC.mBracketRadiusAft == 0 && eC.mBracketRadiusFwd == 0
              && eC.mSupportStiffener == 1 && eC.mSuppStiffHeight > 0 && eC.mTriBracketBottom == 0 && eC.mTriBracketHeight == 0 && eC.mTriBracketToeScallop == false && eC.mTriBracketTop == 0
              && eC.mSoftToeRadius > 0 && eC.mSoftToeLength > 0)
            {
                // Third pattern, the second plus a positive soft toe radius and length: heel 0
                // gives endcon3 and heel 1 gives endcon4.
                if (eC.mHeelType == 0)
                {
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon3.png", UriKind.Relative));
                    CurrentEndConnection = "endcon3";
                }

                else if (eC.mHeelType == 1)
                {
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon4.png", UriKind.Relative));
                    CurrentEndConnection = "endcon4";
                }

                HasHotSpots = false;
            }

            else if (eC.mBracketTypeAft == 2 && eC.mBracketTypeFwd == 2 && eC.mBracketLengthAft == 0 && eC.mBracketLengthFwd > 0 && eC.mBracketRadiusAft == 0 && eC.mBracketRadiusFwd > 0
             && eC.mSupportStiffener == 1 && eC.mSuppStiffHeight > 0 && eC.mTriBracketBottom == 0 && eC.mTriBracketHeight == 0 && eC.mTriBracketToeScallop == false && eC.mTriBracketTop == 0
             && eC.mSoftToeRadius > 0 && eC.mSoftToeLength > 0)
            {
                // Fourth pattern, type-2 brackets with only the forward length and radius positive
                // plus a soft toe: it matches endcon5 for any of the three heel codes.
                if (eC.mHeelType == 0 || eC.mHeelType == 1 || eC.mHeelType == 2)
                {
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon5.png", UriKind.Relative));
                    CurrentEndConnection = "endcon5";
                    HasHotSpots = false;
                }
            }

            else if (eC.mBracketTypeAft == 1 && eC.mBracketTypeFwd == 1 && eC.mBracketLengthAft > 0 && eC.mBracketLengthFwd == 0 && eC.mBracketRadiusAft == 0 && eC.mBracketRadiusFwd == 0
             && eC.mSupportStiffener == 1 && eC.mSuppStiffHeight > 0 && eC.mTriBracketBottom == 0 && eC.mTriBracketHeight == 0 && eC.mTriBracketToeScallop == false && eC.mTriBracketTop == 0
             && eC.mSoftToeRadius == 0 && eC.mSoftToeLength == 0)
            {
                // Fifth pattern, type-1 brackets with only the aft length positive: heel 1 gives
                // endcon6 and heel 0 gives endcon7, matching the heel codes those presets use. A
                // connection shaped like endcon8 to endcon24 fits none of the five patterns and
                // keeps the current preview.
                if (eC.mHeelType == 1)
                {
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon6.png", UriKind.Relative));
                    CurrentEndConnection = "endcon6";
                }

                else if (eC.mHeelType == 0)
                {
                    _imageString = new BitmapImage(new Uri("../ResourceFolder/EndConnections/endcon7.png", UriKind.Relative));
                    CurrentEndConnection = "endcon7";
                }
                HasHotSpots = false;
            }

            // This method never touches the parameter fields, so the values already loaded stay in
            // place; only the preview, the preset key and HasHotSpots change.
            ImageVisibility = _imageString != null ? Visibility.Visible : Visibility.Hidden;
            // Checks if test name is assigned and end connection is selected.
            if (CurrentEndConnection != null && !string.IsNullOrEmpty(_description))
            {
                _canAdd = true;
            }
            else
            {
                _canAdd = false;
            }

            // HasHotSpots was set by the matched pattern, so the hot-spot flags follow it. For an
            // unmatched connection they follow whatever HasHotSpots held before.
            UpdateVisibilities();
            // Updated values need to be updated visually when EndConnectionCanvas is changed.
            RaisePropertyChanged("CurrentEndConnection");
            RaisePropertyChanged("CanAdd");
            RaisePropertyChanged("ImageString");
            RaisePropertyChanged("ImageVisibility");
            RaisePropertyChanged("NonValidEndConnectionVisibility");
        }
        
    }
}
