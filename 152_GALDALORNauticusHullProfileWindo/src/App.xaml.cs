/*
 * Starts the WPF application from its command-line arguments. It configures log4net, stores the
 * arguments and aligns the thread and WPF language with the user culture. It then either opens the
 * page chosen by the second argument, or, in calculation mode, computes one profile, writes its
 * properties to a file and shuts down without a window. The arguments are positional: output file,
 * mode, profile index, dimension list and corrosion list, with list items separated by " ; ". The
 * static argument readers all depend on _inputArgs, which ApplicationStartup fills before they are
 * used; while it is null they return defaults.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;
using log4net.Config;

namespace GALDALOR.Nauticus.Hull.ProfileWindows
{
    /// <summary>
    /// Logging requires an execution configuration file.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Logger shared by every static helper here; its output depends on the configuration that
        /// ApplicationStartup loads.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// First argument, used by CalculateOnly as the output file name; empty when no arguments
        /// were given.
        /// </summary>
        public static string ArgumentStartUpInputFile { get { return _inputArgs == null ? string.Empty : _inputArgs.Length == 0 ? string.Empty : _inputArgs[0]; } }

        /// <summary>
        /// Profile index from the third argument, parsed with the invariant culture. It is -1 when
        /// there are fewer than three arguments or the text is not an integer, and then
        /// CalculateOnly does nothing.
        /// </summary>
        public static int ArgumentStartUpProfileIndex { get
        {
            if (_inputArgs == null) return -1;

                int index;
                if (_inputArgs.Length > 2 && int.TryParse(_inputArgs[2], NumberStyles.Any, CultureInfo.InvariantCulture, out index)) return index;
            
            return -1;
        } }


        /// <summary>
        /// Fills dimensions from the fourth argument and reports whether that argument exists.
        /// Values go into a 16-slot array starting at slot 1, skipping slots whose display setting
        /// is false, so the argument lists only the shown dimensions in order. Text after " ¤ " is
        /// a second list for the tapered end, written to the same slots. Returns false when the
        /// argument is missing or any step throws; dimensions then keeps whatever was written
        /// before.
        /// </summary>
        public static bool HasArgumentStartUpProfileDimensions(bool[] displaySettings, out double[] dimensions, out double[] taperedEndDims)
        {
            var arrayUpperBound = 16;
            dimensions = new double[arrayUpperBound];
            taperedEndDims = null;

            // Try arguments
            try
            {
                if (_inputArgs != null)
                { 
                    if (_inputArgs.Length > 3)
                    {
                        var argumentDims = _inputArgs[3];
                            
                        // Is there a "¤" sign in the argument dimensions. If so it will be considered taperered ends...
                        string[] dimArr = null;
                        // Example: "200 ; 10 ¤ 150 ; 8" gives the main list "200 ; 10" and the
                        // tapered list "150 ; 8". The spaces around ¤ are needed for a match.
                        if (argumentDims.Contains(" ¤ "))
                        {
                            var splittedDims = argumentDims.Split(new []{" ¤ "}, StringSplitOptions.None);
                            if (splittedDims.Length > 1)
                            {
                                argumentDims = splittedDims[0].Trim();
                                var teDims = splittedDims[1].Trim();
                                // A tapered part of three characters or fewer is ignored, so
                                // taperedEndDims stays null and CalculateOnly builds no tapered
                                // end; the main list is still cut to the part before ¤.
                                if (teDims.Length > 3) // new instance, otherwise: null = no tapered end...
                                {
                                    dimArr = teDims.Split(new[] { " ; " }, StringSplitOptions.None);
                                    taperedEndDims = new double[arrayUpperBound];
                                }
                            }
                        }

                        var splitArr = argumentDims.Split(new [] { " ; " }, StringSplitOptions.None);

                        // Slot 0 is never written. Example: with display settings true at slots 1
                        // and 3 and false at slot 2, "10 ; 5" goes to slots 1 and 3.
                        var destArrayIndex = 1;
                        for (var i = 0; i <= splitArr.GetUpperBound(0); i++)
                        { 
                            // The skip loop stops below the last index of displaySettings, so that
                            // final slot is used without its flag being checked.
                            while (destArrayIndex < displaySettings.GetUpperBound(0) && displaySettings[destArrayIndex] == false)
                                destArrayIndex++;
                            // Values beyond slot 15 are dropped rather than overflowing the array.
                            if (destArrayIndex > dimensions.GetUpperBound(0)) break;

                            double value;
                            // Unparsable text is not rejected: TryParse leaves 0 in value, so that
                            // slot becomes 0.
                            double.TryParse(splitArr[i], NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                            dimensions[destArrayIndex] = value;

                            // A tapered list shorter than the main list leaves the remaining
                            // tapered slots at 0; extra tapered values are ignored.
                            if (dimArr != null && i <= dimArr.GetUpperBound(0))
                            {
                                double.TryParse(dimArr[i], NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                                taperedEndDims[destArrayIndex] = value;
                            }

                            destArrayIndex++;
                        }

                        // True as soon as the argument exists, even if some values failed to
                        // parse.
                        return true;
                    }
                }
            }
            catch (Exception exp)
            {
                Log.ErrorFormat("ProfileWindows, HasArgumentStartUpProfileDimensions. Exception: {0}", exp);
            }

            return false;
        }

        /// <summary>
        /// Reads the fifth argument as up to seven " ; "-separated items: plate, stiffener and
        /// flange or outer shell corrosion, flip about Y, flip about Z, neglect Iyz, and a rule
        /// text. Missing trailing items keep their defaults. Returns true whenever the argument
        /// exists.
        /// </summary>
        public static bool HasArgumentStartUpProfileCorrosion(out double plateCorrosion, out double stiffCorrosion, out double flangeOrOuterShellCorrosion, out bool flipY, out bool flipZ, out bool neglectIyz, out string corrosionsRule)
        {
            // Flipping and 'neglect Iyz' are given as arguments. Default to no flip and 'neglect Iyz'. Arguments to give flip and 'return Iyz'.
            flipY = false; 
            flipZ = false; 
            neglectIyz = true;
            // Corrosions default to 0 and the rule to empty; these are also the outputs when false
            // is returned.
            plateCorrosion = stiffCorrosion = flangeOrOuterShellCorrosion = 0;
            corrosionsRule = string.Empty;

            // Try arguments
            try
            {
                if (_inputArgs != null)
                {
                    if (_inputArgs.Length > 4)
                    {
                        var corrDims = _inputArgs[4].Split(new[] { " ; " }, StringSplitOptions.None);

                        double.TryParse(corrDims[0], NumberStyles.Any, CultureInfo.InvariantCulture, out plateCorrosion);
                        if (corrDims.GetUpperBound(0) > 0) double.TryParse(corrDims[1], NumberStyles.Any, CultureInfo.InvariantCulture, out stiffCorrosion);
                        // Without a third item the flange or outer shell value copies the
                        // stiffener value. For example, "1.5 ; 2" gives plate 1.5, stiffener 2 and
                        // flange 2, and a single item leaves both stiffener and flange at 0.
                        if (corrDims.GetUpperBound(0) > 1) double.TryParse(corrDims[2], NumberStyles.Any, CultureInfo.InvariantCulture, out flangeOrOuterShellCorrosion);
                        else flangeOrOuterShellCorrosion = stiffCorrosion;
                        if (corrDims.GetUpperBound(0) > 2) flipY = IsTrueText(corrDims[3]);
                        if (corrDims.GetUpperBound(0) > 3) flipZ = IsTrueText(corrDims[4]);
                        if (corrDims.GetUpperBound(0) > 4) neglectIyz = IsTrueText(corrDims[5]);
                        if (corrDims.GetUpperBound(0) > 5) corrosionsRule = corrDims[6];

                        return true;
                    }
                }
            }
            catch (Exception exp)
            {
                Log.ErrorFormat("ProfileWindows, HasArgumentStartUpProfileCorrosion. Exception: {0}", exp);
            }

            return false;
        }

        /// <summary>
        /// Text counts as false when it is null, empty, exactly "0" or contains the letter f in
        /// either case; anything else, such as "1", "True" or "yes", is true.
        /// </summary>
        private static bool IsTrueText(string txt)
        {
            if (string.IsNullOrEmpty(txt) ||  txt == "0" || txt.Contains("f") || txt.Contains("F")) return false;
            return true;
        }

        /// <summary>
        /// Maps the second argument to a XAML start page by substring, testing in the order shown
        /// so the first match wins. "CalculateOnly" is not a page but a marker that
        /// ApplicationStartup checks. Fewer than two arguments or an unknown mode give the table
        /// edit window.
        /// </summary>
        public static string ArgumentStartUpDialog { get {
            if (_inputArgs == null || _inputArgs.Length < 2) return "ProfileTableEditWindow.xaml";
            var mode = _inputArgs[1];
            if (mode.Contains("ProfileTableEdit")) return "ProfileTableEditWindow.xaml";
            if (mode.Contains("ProfManInput")) return "New3DBeamProfManInput.xaml";
            if (mode.Contains("BeamEdit")) return "New3DBeamEditDialog.xaml";
            if (mode.Contains("Calc")) return "CalculateOnly";
            if (mode.Contains("ProfSelect")) return "ProfileSelectionForm.xaml";

            return "ProfileTableEditWindow.xaml";
        } }

        /// <summary>
        /// Logs the current cultures when debug logging is on, then makes WPF elements and the
        /// thread's UI culture follow the user culture.
        /// </summary>
        private static void SetCurrentCulture()
        {
            try
            {
                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat(DateTime.Now.ToString("f"));
                    Log.Debug("User culture: " + CultureInfo.CurrentCulture.EnglishName);
                    Log.Debug("User UI culture: " + CultureInfo.CurrentUICulture.EnglishName);
                    Log.Debug("Thread culture: " + Thread.CurrentThread.CurrentCulture.EnglishName);
                    Log.Debug("Thread UI culture: " + Thread.CurrentThread.CurrentUICulture.EnglishName);
                    Log.Debug("Decimal seperator in culture: [" + Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]");
                    Log.Debug("Decimal seperator in UI culture: [" + Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberDecimalSeparator + "]");
                    Log.Debug("Are now setting Thread culture and Thread UI culture to be same as User culture");
                }
                var uiCultureName = CultureInfo.CurrentCulture.Name;
                // WPF elements otherwise default their Language to en-US, which sets number and
                // date formatting in bindings; overriding the default on FrameworkElement makes
                // every element use the user culture instead.
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(System.Windows.Markup.XmlLanguage.GetLanguage(uiCultureName)));
                // An exception from the override above skips these two assignments and is only
                // logged.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = CultureInfo.CurrentCulture;
            }
            catch (Exception exp)
            {
                Log.ErrorFormat("ProfileWindows, SetCurrentCulture. Exception: {0}", exp);
            }
        }

        /// <summary>
        /// Startup handler. It must set StartupUri here, before WPF opens the start page, and must
        /// store the arguments before the argument readers are used.
        /// </summary>
        private void ApplicationStartup(object sender, StartupEventArgs e)
        {
            // Loads the log4net configuration from the application configuration file; until then
            // logged messages have no configured output.
            XmlConfigurator.Configure();
            Log.InfoFormat("---------------------- Starting ProfileWindows ---------------------");

            // With no arguments _inputArgs stays null and every reader returns its default, so the
            // table edit window opens.
            if (e.Args.Length != 0)
            {
                var cnt = 0;
                foreach (var arg in e.Args)
                {
                    cnt ++;
                    Log.InfoFormat("Argument {0}: {1}", cnt, arg);
                }
                _inputArgs = e.Args; 
            }

            // Default start uri, but where there can be input arguments
            SetCurrentCulture();

            string startupDialog = ArgumentStartUpDialog;
            // In calculation mode no window is opened; the application shuts down right after the
            // result file is written.
            if (startupDialog == "CalculateOnly")
            {
                CalculateOnly();
                Current.Shutdown();
            }
            else
            {
                StartupUri = new Uri(startupDialog, UriKind.Relative);
                try
                {
                    // Registered once for the TextBox class, so every text box in every window
                    // selects its whole text on focus.
                    EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotFocusEvent, new RoutedEventHandler(TextBox_GotFocus));
                }
                catch (Exception exception)
                {
                    Log.ErrorFormat("----> Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), exception);
                }
            }

            Log.DebugFormat("---------------------- ProfileWindows initialized ---------------------");
        }

        /// <summary>
        /// Select all text in all textboxes when get focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var txtBox = sender as TextBox;
            if (txtBox != null) txtBox.SelectAll();
        }

        /// <summary>
        /// Command-line arguments kept for the static readers; null until ApplicationStartup sees
        /// at least one argument.
        /// </summary>
        private static string[] _inputArgs;

        /// <summary>
        /// Calculate only.
        /// </summary>
        private void CalculateOnly()
        {
            // Set it up from the call arguments
            var profileIndex = ArgumentStartUpProfileIndex;
            // Nothing is written unless both a valid profile index and the dimension argument are
            // present.
            if (profileIndex > -1)
            {
                string[] argNames;
                string[] argDescriptions;
                string[] argDisplayFormat;
                bool[] argDisplaySetting;

                // The display settings returned here decide which slots of the dimension array the
                // argument values fill.
                ViewModel.InputSetupAllProfiles.GetInputSetup(profileIndex, out argNames, out argDescriptions, out argDisplayFormat, out argDisplaySetting);

                double[] argDims;
                double[] argTeDims;
                var hasDims = HasArgumentStartUpProfileDimensions(argDisplaySetting, out argDims, out argTeDims);
                if (hasDims)
                {
                    StiffenerProfile profile = null;
                    var usePlateProfile = false;

                    // Builds the profile for this index from the dimension array through the ref
                    // parameters.
                    ReadDimensionArray.ReadDimensionArrayAllProfiles(profileIndex, argDims, ref profile, ref usePlateProfile);

                    double plateCorrosion;
                    double stiffCorrosion;
                    double flangeOrOuterShellCorrosion;
                    bool flipY;
                    bool flipZ;
                    bool neglectIyz;
                    string corrosionsRule;

                    var hasCorrosion = HasArgumentStartUpProfileCorrosion(out plateCorrosion, out stiffCorrosion, out flangeOrOuterShellCorrosion, out flipY, out flipZ, out neglectIyz, out corrosionsRule);
                    // Corrosion and flip settings are applied only if the fifth argument exists;
                    // otherwise the profile keeps what the reader set.
                    if (hasCorrosion)
                    {
                        profile.CorrosionAdditionFlangeInMilliMeter = flangeOrOuterShellCorrosion;
                        profile.CorrosionAdditionWebInMilliMeter = stiffCorrosion;
                        profile.CorrosionAdditionPlateInMilliMeter = plateCorrosion;
                        profile.FlipGeometryAboutHorizontalAxis = flipY;
                        profile.FlipGeometryAboutVerticalAxis = flipZ;
                        profile.UseSimplifiedSectionModulusCalculation = neglectIyz;
                    }

                    // The tapered end starts as a copy of the main profile, taken after the
                    // corrosion settings above are applied. Its own TaperedEndProfile is cleared,
                    // and its dimensions are then read from the tapered list.
                    if (argTeDims != null)
                    {
                        var teProfile = new StiffenerProfile();
                        teProfile.CopyFrom(profile);
                        teProfile.TaperedEndProfile = null;

                        ReadDimensionArray.ReadDimensionArrayAllProfiles(profileIndex, argTeDims, ref teProfile, ref usePlateProfile);

                        profile.TaperedEndProfile = teProfile;
                    }

                    var fileName = ArgumentStartUpInputFile;
                    // The raw main dimensions and names are written along with the profile;
                    // corrosionsRule is empty when no fifth argument was given.
                    New3DBeamEditViewModel.WriteProfilePropertiesToFile(profileIndex, fileName, profile, argNames, argDescriptions, argDims, argDisplaySetting, corrosionsRule);
                }
            }
        }
    }
}
