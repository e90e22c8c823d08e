/*
 * Wraps a drive as the top node of a folder tree, with a display name, a shell icon and a list of
 * DirectoryData nodes for the root's subdirectories. The child list and icon are cached after the
 * first read, and each child node loads its own children only when asked. A drive that is not
 * ready, or whose listing fails, gives an empty child list.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    public class DriveData
    {
        private DeferrableObservableCollection<DirectoryData> directories;
        private BitmapSource imageSource;
        private DriveInfo info;

        public DriveData(DriveInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            this.info = info;
        }

        public DeferrableObservableCollection<DirectoryData> Directories
        {
            get
            {
                if (directories == null)
                {
                    // The collection is created before the read, so a listing that fails or is
                    // skipped still leaves a cached collection, empty or partly filled.
                    directories = new DeferrableObservableCollection<DirectoryData>();
                    try
                    {
                        // For accessing external HDs w/o drive letter that are mounted as folders
                        if (Info.RootDirectory != null && info.IsReady)
                        {
                            foreach (DirectoryInfo childInfo in Info.RootDirectory.GetDirectories())
                            {                                
                                var sysInfo = new DirectoryInfo(childInfo.FullName);
                                // Subdirectories with the System attribute are left out, while
                                // hidden ones are kept at this level.
                                if ((sysInfo.Attributes & FileAttributes.System) != FileAttributes.System)
                                {
                                    directories.Add(new DirectoryData(childInfo));
                                }
                            }
                        }
                    }
                    catch (DirectoryNotFoundException)
                    {
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }

                return directories;
            }
        }

        public BitmapSource ImageSource
        {
            get
            {
                if (imageSource == null)
                {
                    // The icon is looked up by the drive's root name rather than a full directory
                    // path.
                    imageSource = ShellIconHelper.GetSystemImageSource(Info.Name);
                }

                return imageSource;
            }
        }

        public DriveInfo Info
        {
            get { return info; }
        }

        public string Name
        {
            get
            {
                // The label is "Local Disk" whatever the drive type: for "C:\" the trailing
                // backslash is trimmed and the result is "Local Disk (C:)".
                string driveLetter = Info.Name.TrimEnd('\\');
                string driveType = "Local Disk";

                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1})", driveType, driveLetter);
            }
        }
    }
}
