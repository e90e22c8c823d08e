/*
 * Wraps a directory as a tree node with its name, a shell icon and a list of child nodes that is
 * built only when first read. Each child is another wrapper that reads its own children only when
 * asked, so the tree fills one level at a time. Both the child list and the icon are cached on the
 * instance after the first read.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    public class DirectoryData
    {
        private DeferrableObservableCollection<DirectoryData> directories;

        private BitmapSource imageSource;

        private DirectoryInfo info;

        public DirectoryData(DirectoryInfo info)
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
                // The list is built once, and later reads return the same collection even if the
                // directory changes on disk.
                if (directories == null)
                {
                    directories = new DeferrableObservableCollection<DirectoryData>();
                    // The attributes are read through a new DirectoryInfo built from the full
                    // path, not through the stored instance; a hidden directory keeps an empty
                    // child list.
                    var hidiInfo = new DirectoryInfo(info.FullName);
                    if ((hidiInfo.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                    {
                        // Read errors are swallowed, so the list keeps whatever children were
                        // added before the failure, which may be none.
                        try
                        {
                            foreach (DirectoryInfo childDirectoryInfo in Info.GetDirectories())
                            {
                                directories.Add(new DirectoryData(childDirectoryInfo));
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
                    imageSource = ShellIconHelper.GetSystemImageSource(Info.FullName);
                }

                return imageSource;
            }
        }

        public DirectoryInfo Info
        {
            get { return info; }
        }

        public string Name
        {
            get { return Info.Name; }
        }
    }
}
