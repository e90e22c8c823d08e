/*
 * Exposes five user settings as bindable properties backed by Settings.Default, saving each change
 * at once and rejecting directory paths that do not exist.
 */
using GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Properties;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    public class OptionsControlViewModel
    {
        /// <summary>
        /// Every setter writes to Settings.Default and calls Save straight away, so each change is
        /// persisted on its own.
        /// </summary>
        public bool AutoLaunch
        {
            get
            {
                return Settings.Default.AutoLaunchLastProject;
            }
            set
            {
                Settings.Default.AutoLaunchLastProject = value;
                Settings.Default.Save();
            }
        }

        public string HullJobDirectory
        {
            get
            {
                return Settings.Default.HullJobDirectory;
            }
            set
            {
                // A path that FileHelper.DirectoryExists rejects is dropped silently. The stored
                // value stays, the getter keeps returning the old one, and nothing is reported
                // back.
                if (FileHelper.DirectoryExists(value))
                {
                    Settings.Default.HullJobDirectory = value;
                    Settings.Default.Save();
                }
            }
        }

        public string PrivateRuleBaseLocation
        {
            get
            {
                return Settings.Default.PrivateRuleBaseLocation;
            }
            set
            {
                if (FileHelper.DirectoryExists(value))
                {
                    Settings.Default.PrivateRuleBaseLocation = value;
                    Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// This is a flag only, with no directory check, unlike the three path properties.
        /// </summary>
        public bool UseEditableCopyOfProfileTable
        {
            get
            {
                return Settings.Default.UseEditableCopyOfProfileTable;
            }
            set
            {
                Settings.Default.UseEditableCopyOfProfileTable = value;
                Settings.Default.Save();
            }
        }

        public string ProfileTableDirectory
        {
            get
            {
                return Settings.Default.ProfileTableDirectory;
            }
            set
            {
                if (FileHelper.DirectoryExists(value))
                {
                    Settings.Default.ProfileTableDirectory = value;
                    Settings.Default.Save();
                }
            }
        }
    }
}
