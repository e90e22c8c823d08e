/*
 * Keeps the user's last profile selection (type number, name, dimension strings and the last-used
 * bulb, L-bar and T-bar type numbers) in an XML file named "ProfileSelect" in per-user,
 * per-assembly isolated storage. Each setter marks the settings dirty only when the value really
 * changes, and SaveAppSettings serializes the whole object only while that flag is set.
 * LoadAppSettings reads the file back straight into the private fields, then falls back to type
 * number 10 when the stored one is not positive. Errors in either direction are logged as warnings
 * and shown in a message box instead of being thrown to the caller.
 */
using log4net;
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    public class ProfileSelectionSettings
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Dirty flag, set by any setter that receives a different value and by the fallback in
        /// LoadAppSettings; nothing in this class clears it, so once set, every later
        /// SaveAppSettings call rewrites the file.
        /// </summary>
        private bool appSettingsChanged;
        private long profileTypeNumber = 0;
        private string profileName;
        private string profileHeight;
        private string profileThick;
        private string profileFlangeB;
        private string profileFlangeT;
        private long lastUsedBulbProfileType;
        private long lastUsedLBarProfileType;
        private long lastUsedTBarProfileType;

        /// <summary>
        /// Starts at 0; LoadAppSettings turns any value of 0 or less into 10.
        /// </summary>
        public long ProfileTypeNumber
        {
            get
            {
                return profileTypeNumber;
            }
            set
            {
                if (value != profileTypeNumber)
                {
                    profileTypeNumber = value;
                    appSettingsChanged = true;
                }
            }
        }

        public string ProfileName
        {
            get { return profileName; }
            set
            {
                if (value != profileName)
                {
                    profileName = value;
                    appSettingsChanged = true;
                }
            }
        }

        public string ProfileHeight
        {
            get { return profileHeight; }
            set
            {
                if (value != profileHeight)
                {
                    profileHeight = value;
                    appSettingsChanged = true;
                }
            }
        }

        public string ProfileThick
        {
            get { return profileThick; }
            set
            {
                if (value != profileThick)
                {
                    profileThick = value;
                    appSettingsChanged = true;
                }
            }
        }

        public string FlangeBreadth
        {
            get { return profileFlangeB; }
            set
            {
                if (value != profileFlangeB)
                {
                    profileFlangeB = value;
                    appSettingsChanged = true;
                }
            }
        }

        public string FlangeThick
        {
            get { return profileFlangeT; }
            set
            {
                if (value != profileFlangeT)
                {
                    profileFlangeT = value;
                    appSettingsChanged = true;
                }
            }
        }

        public long LastUsedBulbProfileType
        {
            get { return lastUsedBulbProfileType; }
            set
            {
                if (value != lastUsedBulbProfileType)
                {
                    lastUsedBulbProfileType = value;
                    appSettingsChanged = true;
                }
            }
        }

        public long LastUsedLBarProfileType
        {
            get { return lastUsedLBarProfileType; }
            set
            {
                if (value != lastUsedLBarProfileType)
                {
                    lastUsedLBarProfileType = value;
                    appSettingsChanged = true;
                }
            }
        }

        public long LastUsedTBarProfileType
        {
            get { return lastUsedTBarProfileType; }
            set
            {
                if (value != lastUsedTBarProfileType)
                {
                    lastUsedTBarProfileType = value;
                    appSettingsChanged = true;
                }
            }
        }

        /// <summary>
        /// Returns whether the settings were dirty, not whether the write worked: a failed
        /// serialization still returns true after the warning and message box.
        /// </summary>
        public bool SaveAppSettings()
        {
            if (appSettingsChanged)
            {
                StreamWriter streamWriter = null;

                try
                {
                    // XmlSerializer writes the public read/write properties and needs the public
                    // parameterless constructor below; the private dirty flag is not written.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProfileSelectionSettings));

                    IsolatedStorageFile isolatedProviderStore = IsolatedStorageFile.GetUserStoreForAssembly();
                    // FileMode.Create truncates an existing file, so each save replaces the XML as
                    // a whole rather than appending to it.
                    Stream stream = new IsolatedStorageFileStream(
                                      "ProfileSelect", FileMode.Create,
                                       isolatedProviderStore);
                    streamWriter = new StreamWriter(stream);

                    xmlSerializer.Serialize(streamWriter, this);
                }
                catch (Exception ex)
                {
                    Log.WarnFormat("ProfileSelectionSettings, SaveAppSettings failed. Exception: {0}: ", ex);

                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    // Closing the writer flushes its buffer and closes the isolated storage stream
                    // under it; skipping this could leave a partly written file.
                    if (streamWriter != null)
                    {
                        streamWriter.Close();
                    }
                }
            }
            return appSettingsChanged;
        }


        // Mandatory Parameterless constructor to serialize the class to XML
        public ProfileSelectionSettings() { }


        /// <summary>
        /// Returns true only when a non-empty file was deserialized; on the first run OpenOrCreate
        /// makes an empty file, EndOfStream is true, and the fields keep their current values.
        /// </summary>
        public bool LoadAppSettings()
        {
            XmlSerializer xmlSerializer;
            StreamReader streamReader = null;
            bool flag = false;

            try
            {
                xmlSerializer = new XmlSerializer(
                 typeof(ProfileSelectionSettings));

                IsolatedStorageFile isolatedProviderStore =
                    IsolatedStorageFile.GetUserStoreForAssembly();
                Stream stream = new IsolatedStorageFileStream(
                                  "ProfileSelect", FileMode.OpenOrCreate,
                                 isolatedProviderStore);
                streamReader = new StreamReader(stream);

                if (!streamReader.EndOfStream)
                {
                    // Values are copied into the fields rather than through the setters, so
                    // loading alone leaves appSettingsChanged untouched and a later save writes
                    // nothing unless something changes.
                    ProfileSelectionSettings temSettings =
                              (ProfileSelectionSettings)xmlSerializer.Deserialize(streamReader);

                    profileTypeNumber = temSettings.ProfileTypeNumber;
                    profileName = temSettings.ProfileName;
                    profileHeight = temSettings.ProfileHeight;
                    profileThick = temSettings.ProfileThick;
                    profileFlangeB = temSettings.FlangeBreadth;
                    profileFlangeT = temSettings.FlangeThick;
                    lastUsedBulbProfileType = temSettings.lastUsedBulbProfileType;
                    lastUsedLBarProfileType = temSettings.lastUsedLBarProfileType;
                    lastUsedTBarProfileType = temSettings.lastUsedTBarProfileType;
                    flag = true;
                }
            }
            catch (Exception ex)
            {

                Log.WarnFormat("ProfileSelectionSettings, LoadAppSettings failed. Exception: {0}: ", ex);

                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }

            // Runs even after a failed or skipped read: on a first run profileTypeNumber is still
            // 0, so it becomes 10 and the dirty flag makes the next SaveAppSettings create the
            // file, while this call still returns false.
            if (profileTypeNumber <= 0)
            {
                profileTypeNumber = 10;
                appSettingsChanged = true;
            }

            return flag;
        }
    }
}
