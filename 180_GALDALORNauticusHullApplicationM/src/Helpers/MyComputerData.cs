using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    /// <summary>
    /// Root node of the browse tree. Drives and the icon are loaded once, on first read.
    /// </summary>
    public class MyComputerData
    {
        #region Fields

        /// <summary>
        /// The collection of drives on the local computer.
        /// </summary>
        private DeferrableObservableCollection<DriveData> drives;

        /// <summary>
        /// Holds a reference to the image of the computer.
        /// </summary>
        private BitmapSource imageSource;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <c>MyComputerData</c> class.
        /// </summary>
        public MyComputerData()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a collection of drives.
        /// </summary>
        public DeferrableObservableCollection<DriveData> Drives
        {
            get
            {
                // Drives are enumerated only once. A failure leaves an empty or partial list that
                // is not retried.
                if (drives == null)
                {
                    drives = new DeferrableObservableCollection<DriveData>();
                    try
                    {
                        foreach (DriveInfo info in DriveInfo.GetDrives())
                        {
                            // Only drives whose root begins with the path root of the current
                            // directory are listed. This normally leaves just the drive the
                            // process runs from, e.g. current directory "C:\Jobs" gives only
                            // "C:\".
                            if (info.RootDirectory.FullName.ToString().StartsWith(Path.GetPathRoot(Environment.CurrentDirectory)))
                            {
                                drives.Add(new DriveData(info));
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

                return drives;
            }
        }

        /// <summary>
        /// Gets an image source that displays the image of the computer.
        /// </summary>
        public BitmapSource ImageSource
        {
            get
            {
                if (imageSource == null)
                {
                    // The icon is a pack URI into this assembly's resources, so the image must
                    // stay an embedded resource at that path.
                    imageSource = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.ApplicationMenuPlugin;component/ResourceFolder/Images/Computer16.png", UriKind.Absolute));
                }

                return imageSource;
            }
        }

        /// <summary>
        /// Gets the name of the computer.
        /// </summary>
        public string Name
        {
            // Fixed display text. It is not read from the operating system.
            get { return "My Computer"; }
        }
        #endregion

    }
}
