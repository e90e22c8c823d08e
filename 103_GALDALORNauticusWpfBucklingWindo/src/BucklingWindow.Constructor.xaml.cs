/*
 * Builds and initialises the buckling input window. The constructor fixes units and cultures and
 * sets default selector choices. It then either exports all rule editions and closes, or loads
 * stored settings for the start-up file. It falls back to zero and default inputs when loading
 * fails or yields neither a version number nor a plate length. After setup it clears the
 * initialising flag and calls the stress and stiffener-selection handlers directly, so dependent
 * values and drawings are refreshed. The helpers below format stress text as MPa or kPa, build the
 * stiffener-type caption, and map the four stiffener selectors and library profiles to numeric
 * type codes; the codes for selectors 1 and 2 become the defaults for adjacent selectors 3 and 4.
 */
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using log4net;
using log4net.Repository.Hierarchy;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    public partial class BucklingWindow
    {
        #region Statics, Consts & Fields

        /// <summary>
        /// Filled by LoadAppSettings in the constructor; its FileVersionNumber and PlateLength
        /// decide whether the loaded values count as a usable input file.
        /// </summary>
        private readonly BucklingSettings _storedSettings = new BucklingSettings();

        private string _lastUsedFileName = string.Empty;
        private string _stiff1TypeText = string.Empty;
        private string _stiff2TypeText = string.Empty;

        /// <summary>
        /// Assigned as DataContext before InitializeComponent, so bindings declared in the markup
        /// resolve against it from the start; it also supplies the rule editions list and the
        /// export of all editions.
        /// </summary>
        private readonly BucklingViewModel _viewModel = new BucklingViewModel();

        #endregion Statics, Consts & Fields

        #region Constructor

        public BucklingWindow()
        {
            // Set first so that work triggered while the controls are created and defaulted can
            // tell the window is still being set up; it is cleared only near the end of the
            // constructor.
            _isInitializing = true;
            // Text shown in the controls is formatted with the user's culture, while the invariant
            // culture is kept separately for stored values.
            _displayCulture = CultureInfo.CurrentCulture;
            _storageCulture = CultureInfo.InvariantCulture;

            DataContext = _viewModel;

            InitializeComponent();

            // InputUnit and DisplayUnit are static on Quantity<T>, so these settings apply to
            // every Length and Stress quantity in the process, not just this window.
            Quantity<Length>.InputUnit = Length.Millimeter;
            Quantity<Stress>.InputUnit = Stress.Megapascal;

            //Default conversion to display and storage unit is the same as input
            Quantity<Length>.DisplayUnit = Length.Millimeter;
            Quantity<Stress>.DisplayUnit = Stress.Megapascal;

            //Initial GUI settings
            StiffenerSelection1.SelectedValue = Un_stiffened1;
            StiffenerSelection2.SelectedValue = Un_stiffened2;
            // Both stiffener input groups start collapsed, matching the unstiffened selections
            // just made.
            HideOrShowStiffener1(Visibility.Collapsed);
            HideOrShowStiffener2(Visibility.Collapsed);
            StressesFrom.SelectedValue = FEAStress;
            SpecialCases.SelectedValue = GeneralOrOther;
            AssessmentM.SelectedValue = MethodA;
            TrippingBrackets.SelectedValue = NoBrackets;
            LongSide1.SelectedValue = SimplyLongSide1;
            LongSide2.SelectedValue = SimplyLongSide2;
            ShortSide1.SelectedValue = SimplyShortSide1;
            ShortSide2.SelectedValue = SimplyShortSide2;
            Stiff1End.SelectedValue = FixedFixed1;
            Stiff2End.SelectedValue = FixedFixed2;
            CorHullStrCheck.IsChecked = true;

            string lFilename;

            // A failure to read the start-up argument is not fatal: the file name becomes empty
            // and only a warning is logged.
            try
            {
                lFilename = App.ArgumentStartUpInputFile;
            }
            catch (Exception lException)
            {
                lFilename = string.Empty;
                Log.WarnFormat("BucklingWindow, No input argument is given. Exception: {0}: ", lException);
            }

            // In export mode the window is never used for input: all rule editions are exported
            // for the given file name, and the constructor returns right after Close, skipping
            // every step below.
            if (App.ExportRuleEditions)
            {
                _viewModel.ExportAllRuleEditions(lFilename);
                Close();
                return;
            }

            _currentlyOpenedInputFile = lFilename;
            // The title is the prefix followed by the file name, so with no start-up argument it
            // shows only the prefix.
            Title = WindowTitlePrefixCsrBt + lFilename;
            bool lIsInitialised;

            // Loading has three outcomes: loaded values are filled into the controls; a false
            // result leaves the controls unfilled; an exception is logged at debug level and
            // treated like the false result.
            try
            {
                if (_storedSettings.LoadAppSettings(lFilename))
                {
                    _isInitializing = true;
                    FillValuesFromSettings();
                    lIsInitialised = true;
                }
                else
                {
                    lIsInitialised = false; //GUI then is left empty
                }
            }
            catch (Exception lException)
            {
                lIsInitialised = false;
                Log.DebugFormat("BucklingWindow, isInitialised = false;. Exception: {0}: ", lException);
            }

            // Even a successful load counts as usable only when the settings carry a file version
            // number or a plate length; with both empty, the defaults below are written over
            // whatever was filled in.
            var lFilenameOk = !string.IsNullOrEmpty(_storedSettings.FileVersionNumber) ||
                               !string.IsNullOrEmpty(_storedSettings.PlateLength);

            // The non-short-circuit | evaluates both booleans; defaults apply if loading failed or
            // the loaded data is unusable.
            if (!lIsInitialised | !lFilenameOk)
            {
                _isInitializing = true; //Skip some updates of Stiff PSM warnings until initialisation is done.
                // Written into Contraction below in display-culture format, so 0.30 may appear as
                // 0,30.
                var lSasf = 0.30;

                // Geometry fields start at zero length, formatted with the display culture and the
                // millimetre display unit set above.
                PlateL.Text = new Length(0.0).ToString(_displayCulture);
                PlateW.Text = new Length(0.0).ToString(_displayCulture);
                PlateT.Text = new Length(0.0).ToString(_displayCulture);
                PlateDa.Text = new Length(0.0).ToString(_displayCulture);
                PlateDb.Text = new Length(0.0).ToString(_displayCulture);
                PsmOpeningOptions.SelectedItem = OtherThanPsm;

                // Stress defaults pass through ConvertMegapascalToMPa, so any spelled-out
                // Megapascal in the formatted quantity is shortened to MPa.
                P1StressX1.Text = ConvertMegapascalToMPa(new Stress(0.0).ToString(_displayCulture));
                P1StressX2.Text = ConvertMegapascalToMPa(new Stress(0.0).ToString(_displayCulture));
                P1StressY1.Text = ConvertMegapascalToMPa(new Stress(0.0).ToString(_displayCulture));
                P1StressY2.Text = ConvertMegapascalToMPa(new Stress(0.0).ToString(_displayCulture));

                P1ShearTau.Text = ConvertMegapascalToMPa(new Stress(0.0).ToString(_displayCulture));
                // Panels 2 and 3 and the stiffener stress fields copy the first panel's texts
                // instead of formatting again, so all start with identical strings; thickness
                // copies work the same way, and StiffStrX1 takes P1StressX2.
                P2StressX1.Text = P1StressX1.Text;
                P2StressY1.Text = P1StressY1.Text;
                P2ShearTau.Text = P1ShearTau.Text;
                P2PlateThickn.Text = PlateT.Text;
                P3StressX1.Text = P1StressX1.Text;
                P3StressY1.Text = P1StressY1.Text;
                P3ShearTau.Text = P1ShearTau.Text;
                P3PlateThickn.Text = PlateT.Text;
                StiffStrX1.Text = P1StressX2.Text;
                Stiff1StrX1.Text = StiffStrX1.Text;
                Stiff1StrY1.Text = P1StressY1.Text;
                Stiff2StrY1.Text = P1StressY1.Text;
                Stiff1StrY2.Text = P1StressY2.Text;
                Stiff2StrY2.Text = P1StressY2.Text;
                Stiff1Shear.Text = P1ShearTau.Text;
                Stiff2Shear.Text = P1ShearTau.Text;

                // Pressures are plain kPa literals, the same shape of text that
                // ConvertStressToKiloPa produces.
                Pressure.Text = "0 kPa";
                Pressure2.Text = "0 kPa";
                // ConvertStressToKiloPa divides a parsed Stress amount by 1000 to get kPa, so
                // amounts are in pascals; shown in the MPa display unit, 2.06E+11 becomes 206000
                // and 2.35E+08 below becomes 235.
                EModule.Text = ConvertMegapascalToMPa(new Stress(2.06E+11).ToString(_displayCulture));
                Contraction.Text = lSasf.ToString(_displayCulture);
                Yield.Text = ConvertMegapascalToMPa(new Stress(2.35E+08).ToString(_displayCulture));
                // Both stiffener yield fields start equal to the plate yield.
                YieldStiff1.Text = Yield.Text;
                YieldStiff2.Text = Yield.Text;
                // Factors use two decimals, so 1.0 shows as 1.00, or 1,00 where the user culture
                // uses a decimal comma.
                AllowUF.Text = 1.0.ToString("F2", _displayCulture);
                SafetyF.Text = 1.0.ToString("F2", _displayCulture);
                StiffSafetyFact.Text = 1.0.ToString("F2", _displayCulture);
            }

            //Hide all "opening" input
            InfoPlot.Visibility = Visibility.Collapsed;
            // The optional input groups start hidden whether or not settings were loaded, while
            // the Excel button is always shown.
            MaterialInput.Visibility = Visibility.Collapsed;
            LoadInput.Visibility = Visibility.Collapsed;
            BoundaryInput.Visibility = Visibility.Collapsed;
            BtnOpenExcel.Visibility = Visibility.Visible;
            // The flag is cleared before the handlers below are called directly with null sender
            // and arguments, so those calls see the window as fully initialised.
            _isInitializing = false;
            StressPsiChanged(null, null); //Recalculate values

            StiffenerSelection1SelectionChanged(null, null); //Redraw for correct selected profile

            // If the rule edition box shows no text after loading, the entry at index 0 of
            // AllRuleEditions is selected.
            if (string.IsNullOrEmpty(RuleVersion.Text))
            {
                RuleVersion.SelectedItem = _viewModel.AllRuleEditions[0];
            }

            SetShearPanelVisibility();

            // One text is built once and shared by the title label and the input box, so both show
            // the same l_tor explanation.
            var lToolTipText = "l_tor : Stiffener span, distance equal to spacing between primary supporting members, i.e. l_tor = l." +
                               Environment.NewLine +
                               "When the stiffener is supported by tripping brackets, l_tor should be taken as the" +
                               Environment.NewLine +
                               "maximum spacing between the adjacent primary supporting members and fitted tripping brackets." +
                               Environment.NewLine +
                               "If not given, Plate length is used.";

            LTorTitle.ToolTip = lToolTipText;
            StiffLTor.ToolTip = lToolTipText;

            // Visibility of stress points 4 to 6 is refreshed last, after all values and
            // selections are in place.
            StressPoints4HideOrShow();
            StressPoints5HideOrShow();
            StressPoints6HideOrShow();
        }

        #endregion Constructor

        /// <summary>
        /// Library profile for the first stiffener; while null, GetStiffenerEnumTypeValue treats a
        /// table selection as a rigid girder, giving code 4.
        /// </summary>
        private StiffenerProfile Stiffener1 { get; set; }

        private StiffenerProfile Stiffener2 { get; set; }

        #region BtnClicks

        /// <summary>
        /// OK only redraws the profile, passing true; the window stays open.
        /// </summary>
        public void OnOkButtonPressed()
        {
            DrawProfile(true);
        }

        /// <summary>
        /// Drops the references to the Excel application and the buckling sheet before closing the
        /// window.
        /// </summary>
        public void OnCancelButtonPressed()
        {
            _excelApp = null;
            _bucklingSheet = null;

            Close();
        }

        #endregion BtnClicks

        /// <summary>
        /// Builds the caption from two type strings: ("2","2") and ("1","0") give "Stiff. type 2"
        /// and "Stiff. type 1", ("","3") gives "Stiff. type 3", and ("1","4") gives "Stiff. types 1
        /// &amp; 4". Because the second test comes first, ("","0") gives "Stiff. type " with
        /// nothing after it.
        /// </summary>
        private void UpdateStiffTypeTitle(string stiffType1, string stiffType2)
        {
            string lTitle;
            if (string.IsNullOrEmpty(stiffType1) && string.IsNullOrEmpty(stiffType2))
            {
                lTitle = string.Empty;
            }
            else if (string.IsNullOrEmpty(stiffType2) || stiffType1 == stiffType2 || stiffType2 == "0")
            {
                lTitle = "Stiff. type " + stiffType1;
            }
            else if (string.IsNullOrEmpty(stiffType1))
            {
                lTitle = "Stiff. type " + stiffType2;
            }
            else
            {
                lTitle = "Stiff. types " + stiffType1 + " & " + stiffType2;
            }
            StiffTypeTitle.Text = lTitle;
        }

        /// <summary>
        /// Empty or null input becomes "0 MPa"; text containing Megapascal has every occurrence
        /// replaced by MPa; any other text is returned unchanged.
        /// </summary>
        private string ConvertMegapascalToMPa(string megapascalText)
        {
            if (string.IsNullOrEmpty(megapascalText))
            {
                megapascalText = "0 MPa";
            }
            else if (megapascalText.Contains("Megapascal"))
            {
                return megapascalText.Replace("Megapascal", "MPa");
            }

            return megapascalText;
        }

        /// <summary>
        /// Parses the text as a Stress, divides its amount by 1000 and formats with at most two
        /// decimals, so an amount of 1500 gives "1.5 kPa" and 1234567 gives "1234.57 kPa". Empty
        /// input is first replaced by "0 kPa".
        /// </summary>
        private string ConvertStressToKiloPa(string kiloPascalText, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(kiloPascalText))
            {
                kiloPascalText = "0 kPa";
            }

            try
            {
                var lStressValue = Quantity<Stress>.Parse(kiloPascalText, formatProvider).Amount / 1000;

                return lStressValue.ToString("0.##", formatProvider) + " kPa";
            }
            catch (Exception e)
            {
                Log.InfoFormat("ConvertStressToKiloPa, could not parse " + kiloPascalText + ". Exception: {0}: ", e);
                return kiloPascalText;
            }
        }

        /// <summary>
        /// Maps the numeric stiffener code to its display name; -1 and 0 are distinct, and any code
        /// outside -1 to 8, such as 9, falls to "Rigid Girder", the same as 5.
        /// </summary>
        private string GetStiffenerSelectionText(long profileNumber)
        {
            switch (profileNumber)
            {
                case -1:
                    return "No stiffener";
                case 0:
                    return "Unstiffened";
                case 1:
                    return "Flat bar";
                case 2:
                    return "Bulb profile";
                case 3:
                    return "Angle profile";
                case 4:
                    return "T-profile";
                case 5:
                    return "Rigid Girder";
                case 6:
                    return "L2-profile";
                case 7:
                    return "L3-profile";
                case 8:
                    return "U-profile";
                default:
                    return "Rigid Girder";
            }
        }

        /// <summary>
        /// Converts a library profile's category to a code: built-in 1, user-defined 2,
        /// non-standard 3 (6 for L2, 7 for L3), rigid girder 4, and any other category 0. Only 6
        /// and 7 coincide with the codes that the direct shape selections produce.
        /// </summary>
        private long GetTypeEnumFromCategory(ProfileCategory profCat, ProfileType profType)
        {
            long lType = 0;
            switch (profCat)
            {
                case ProfileCategory.BuildIn:
                    lType = 1;
                    break;

                case ProfileCategory.UserDefined:
                    lType = 2;
                    break;

                case ProfileCategory.NonStandard:
                    lType = 3;
                    if (profType == ProfileType.L2)
                    {
                        lType = 6;
                    }
                    else if (profType == ProfileType.L3)
                    {
                        lType = 7;
                    }
                    break;
                case ProfileCategory.RigidGirder:
                    lType = 4;
                    break;
            }
            return lType;
        }

        /// <summary>
        /// Both codes start at 0, which stays as the result when a selector's value matches none of
        /// the listed options.
        /// </summary>
        private void GetStiffenerEnumTypeValue(out long stiffType1, out long stiffType2)
        {
            stiffType1 = 0;
            stiffType2 = 0;

            // A null selection or a table selection takes its code from the stiffener's library
            // category, not from its shape.
            if (StiffenerSelection1.SelectedValue == null || StiffenerSelection1.SelectedValue.Equals(SelFromTable1))
            {
                ProfileCategory lProfCat;
                ProfileType lProfType;
                if (Stiffener1 == null)
                {
                    lProfCat = ProfileCategory.RigidGirder;
                    lProfType = ProfileType.GirderNonStandard;
                }
                else
                {
                    lProfCat = Stiffener1.Category;
                    lProfType = Stiffener1.ProfileType;
                }
               
                stiffType1 = GetTypeEnumFromCategory(lProfCat, lProfType);
            }
            else if (StiffenerSelection1.SelectedValue.Equals(Un_stiffened1))
            {
                // Unstiffened on the first selector yields -1, not the 0 that
                // GetStiffenerSelectionText names Unstiffened.
                stiffType1 = -1;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(FBarSelected1))
            {
                stiffType1 = 1;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(BulbSelected1))
            {
                stiffType1 = 2;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(LBarSelected1))
            {
                stiffType1 = 3;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(TBarSelected1))
            {
                stiffType1 = 4;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(GirderSelect1))
            {
                stiffType1 = 5;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(L2ProfSelect1))
            {
                stiffType1 = 6;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(L3ProfSelect1))
            {
                stiffType1 = 7;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(U_ProfSelect1))
            {
                stiffType1 = 8;
            }

            /*****************************************************/
            /*******            StiffenerSelection2             **************/
            /*****************************************************/

            if (StiffenerSelection2.SelectedValue == null || StiffenerSelection2.SelectedValue.Equals(SelFromTable2))
            {
                ProfileCategory lProfCat;
                ProfileType lProfType;
                if (Stiffener2 == null)
                {
                    lProfCat = ProfileCategory.RigidGirder;
                    lProfType = ProfileType.GirderNonStandard;
                }
                else
                {
                    lProfCat = Stiffener2.Category;
                    lProfType = Stiffener2.ProfileType;
                }
                
                stiffType2 = GetTypeEnumFromCategory(lProfCat, lProfType);
            }
            else if (StiffenerSelection2.SelectedValue.Equals(Un_stiffened2))
            {
                // Unstiffened on the second selector copies the first selector's code, so
                // stiffType1 must be computed before this point; TBarSelected1 with Un_stiffened2
                // gives 4 for both.
                stiffType2 = stiffType1;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(FBarSelected2))
            {
                stiffType2 = 1;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(BulbSelected2))
            {
                stiffType2 = 2;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(LBarSelected2))
            {
                stiffType2 = 3;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(TBarSelected2))
            {
                stiffType2 = 4;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(GirderSelect2))
            {
                stiffType2 = 5;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(L2ProfSelect2))
            {
                stiffType2 = 6;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(L3ProfSelect2))
            {
                stiffType2 = 7;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(U_ProfSelect2))
            {
                stiffType2 = 8;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(No_stiffener2))
            {
                // The no-stiffener option exists only on the second selector and is the one way to
                // get -1 there directly.
                stiffType2 = -1;
            }
            /*****************************************************/
            /*******      End of StiffenerSelection2        **************/
            /*****************************************************/
        }

        /// <summary>
        /// Derives codes for the neighbouring stiffeners from selectors 3 and 4, defaulting to the
        /// codes already computed for selectors 1 and 2. Neither selector maps a U-profile option,
        /// so code 8 reaches these outputs only through the defaults.
        /// </summary>
        private void GetAdjacentStiffenerEnumTypeValue(long stiffType1, long stiffType2,
            out long stiffTypePrev, out long stiffTypeNext)
        {
            stiffTypePrev = 0;
            stiffTypeNext = 0;

            if (StiffenerSelection3.SelectedValue == null || StiffenerSelection3.SelectedValue.Equals(Un_stiffened3))
            {
                stiffTypePrev = stiffType1;
                // -1 is clamped to 0 for the previous neighbour only; an unstiffened first
                // selector gives stiffTypePrev 0.
                if (stiffType1 == -1)
                {
                    stiffTypePrev = 0;
                }
            }
            else if (StiffenerSelection3.SelectedValue.Equals(FBarSelected3))
            {
                stiffTypePrev = 1;
            }
            else if (StiffenerSelection3.SelectedValue.Equals(BulbSelected3))
            {
                stiffTypePrev = 2;
            }
            else if (StiffenerSelection3.SelectedValue.Equals(LBarSelected3))
            {
                stiffTypePrev = 3;
            }
            else if (StiffenerSelection3.SelectedValue.Equals(TBarSelected3))
            {
                stiffTypePrev = 4;
            }
            else if (StiffenerSelection3.SelectedValue.Equals(GirderSelect3))
            {
                stiffTypePrev = 5;
            }
            else if (StiffenerSelection3.SelectedValue.Equals(L2ProfSelect3))
            {
                stiffTypePrev = 6;
            }
            else if (StiffenerSelection3.SelectedValue.Equals(L3ProfSelect3))
            {
                stiffTypePrev = 7;
            }

            /*****************************************************/
            /*******      Stiffener selection 4            *******************/
            /*****************************************************/

            if (StiffenerSelection4.SelectedValue == null || StiffenerSelection4.SelectedValue.Equals(Un_stiffened4))
            {
                // Unlike the previous-neighbour branch, no clamp applies here, so a stiffType2 of
                // -1 passes through as -1.
                stiffTypeNext = stiffType2;
            }
            else if (StiffenerSelection4.SelectedValue.Equals(FBarSelected4))
            {
                stiffTypeNext = 1;
            }
            else if (StiffenerSelection4.SelectedValue.Equals(BulbSelected4))
            {
                stiffTypeNext = 2;
            }
            else if (StiffenerSelection4.SelectedValue.Equals(LBarSelected4))
            {
                stiffTypeNext = 3;
            }
            else if (StiffenerSelection4.SelectedValue.Equals(TBarSelected4))
            {
                stiffTypeNext = 4;
            }
            else if (StiffenerSelection4.SelectedValue.Equals(GirderSelect4))
            {
                stiffTypeNext = 5;
            }
            else if (StiffenerSelection4.SelectedValue.Equals(L2ProfSelect4))
            {
                stiffTypeNext = 6;
            }
            else if (StiffenerSelection4.SelectedValue.Equals(L3ProfSelect4))
            {
                stiffTypeNext = 7;
            }

            /*****************************************************/
            /*******      End of Stiffener selection 4  *************/
            /*****************************************************/
        }
    }
}
