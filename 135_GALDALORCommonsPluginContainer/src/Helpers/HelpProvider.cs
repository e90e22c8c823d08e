/*
 * Hooks the Help command (F1) on every FrameworkElement and opens a PDF manual at a named
 * destination chosen from attached properties. An element's HelpString that starts with "RUD"
 * selects the rudder manual, and any other string selects the general manual. Static defaults fill
 * in missing values. When the command runs, the help string becomes a bookmark of the form GLHM_
 * plus the rest, and it is passed with the file path to HandlePdf. A warning box is shown if
 * opening fails.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    public static class HelpProvider
    {
        /// <summary>
        /// This sits between the assembly's directory, which has no trailing separator, and the
        /// file name. That is why it has both a leading and a trailing backslash.
        /// </summary>
        private static string mHelpFileFolder = "\\Manuals\\";
        private static string mDefaultHelpFile = "NH_UserManual.pdf";
        private static string mDefaultRudderHelpFile = "NH_RudderUserManual.pdf";
        private static string mDefaultHelpString = "0";

        public static readonly DependencyProperty HelpStringProperty = DependencyProperty.RegisterAttached("HelpString", typeof(string), typeof(HelpProvider));
        public static readonly DependencyProperty HelpFileProperty = DependencyProperty.RegisterAttached("HelpFile", typeof(string), typeof(HelpProvider));
        public static readonly DependencyProperty RudderHelpFileProperty = DependencyProperty.RegisterAttached("RudderHelpFile", typeof(string), typeof(HelpProvider));

        public static string HelpFileFolder
        {
            get
            {
                return mHelpFileFolder;
            }
            set
            {
                mHelpFileFolder = value;
            }
        }

        public static string DefaultHelpString
        {
            get
            {
                return mDefaultHelpString;
            }
            set
            {
                mDefaultHelpString = value;
            }
        }

        public static string DefaultHelpFile
        {
            get
            {
                return mDefaultHelpFile;
            }
            set
            {
                mDefaultHelpFile = value;
            }
        }

        public static string DefaultRudderHelpFile
        {
            get
            {
                return mDefaultRudderHelpFile;
            }
            set
            {
                mDefaultRudderHelpFile = value;
            }
        }

        static HelpProvider()
        {
            // The static constructor runs before the first use of any member and binds Help for
            // the whole FrameworkElement class, so no element needs its own binding.
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement), new CommandBinding(ApplicationCommands.Help, Executed, CanExecute));
        }

        public static string GetHelpString(DependencyObject obj)
        {
            return (string)obj.GetValue(HelpStringProperty);
        }

        public static void SetHelpString(DependencyObject obj, string value)
        {
            obj.SetValue(HelpStringProperty, value);
        }

        public static string GetHelpFile(DependencyObject obj)
        {
            string helpFile = "";
            if (UseRudderHelpFile(obj))
            {
                helpFile = (string)obj.GetValue(RudderHelpFileProperty);
                if (string.IsNullOrEmpty(helpFile))
                {
                    helpFile = DefaultRudderHelpFile;
                }
            }
            else
            {
                helpFile = (string)obj.GetValue(HelpFileProperty);
                if (string.IsNullOrEmpty(helpFile))
                {
                    helpFile = DefaultHelpFile;
                }
            }
            return helpFile;
        }

        /// <summary>
        /// Which property gets written depends on the help string at that moment, so HelpString
        /// must be set before HelpFile. Otherwise the value goes into the other property, and
        /// GetHelpFile falls back to a default.
        /// </summary>
        public static void SetHelpFile(DependencyObject obj, string value)
        {
            if (UseRudderHelpFile(obj))
            {
                obj.SetValue(RudderHelpFileProperty, value);
            }
            else
            {
                obj.SetValue(HelpFileProperty, value);
            }
        }

        public static bool UseRudderHelpFile(DependencyObject obj)
        {
            string helpString = GetHelpString(obj);
            if (string.IsNullOrEmpty(helpString))
            {
                helpString = DefaultHelpString;
            }

            // An element without a help string uses DefaultHelpString, which starts as "0", so it
            // gets the general manual.
            return helpString.StartsWith("RUD");
        }

        private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;

            // Help is enabled for root elements and for any element with a help string. In other
            // cases this handler does not set CanExecute.
            if (VisualTreeHelper.GetParent((DependencyObject)sender) == null)
            {
                e.CanExecute = true;
            }

            if (GetHelpString(fe) != null)
            {
                e.CanExecute = true;
            }
        }

        private static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Int64 err;

            string helpString = DefaultHelpString;
            // The default string with any RUD_ prefix removed is the fallback bookmark.
            helpString = RemovePrefix(helpString, "RUD");

            string helpFile = GetHelpFile(sender as FrameworkElement);
            //Add GLHM_ as prefix
            string bookmark = RemovePrefix(GetHelpString(sender as FrameworkElement), "RUD");
            // For example, "RUD_12" becomes "GLHM_12", and an element without a help string gets
            // "GLHM_0" from the default.
            if (string.IsNullOrEmpty(bookmark))
            {
                bookmark = "GLHM_" + helpString; //Backup
            }
            else
            {
                bookmark =  "GLHM_" + bookmark;
            }
            // Just in case
            if (bookmark == "GLHM_") 
            { 
                // A bare GLHM_ comes up only when both strings are empty. It is cleared so the PDF
                // opens without a named destination.
                bookmark = string.Empty;
            }

            Uri oBasePath = new Uri(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            if (!HandlePdf.OpenPdfAndJumpToBookmark(
                /* file path        */ oBasePath.LocalPath + HelpFileFolder + helpFile,
                /* named destination*/ bookmark,
                /* [out] error code */ out err))
            {
                // Could not open pdf!
                MessageBox.Show("Failed to open Help.", "Failed to open Help", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Removes Prefix plus an underscore: "RUD_12" gives "12", and "RUD" alone or an empty
        /// string gives an empty string. "RUDDER" stays unchanged.
        /// </summary>
        private static string RemovePrefix(string String, string Prefix)
        { 
            string String2 = String;

            if (string.IsNullOrEmpty(String2) || String2 == Prefix)
            {
                return string.Empty;
            }

            if (String2.StartsWith(Prefix + "_") == true)
            {
                String2 = String2.Substring(Prefix.Length + 1);
            }

            return String2;
        }
    }
}
