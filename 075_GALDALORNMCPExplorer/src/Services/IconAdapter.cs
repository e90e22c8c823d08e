/*
 * Wraps a named, keyed Windows icon so it can be found by key and shown in WPF as a bitmap. The
 * constructors take the icon from a library item, from a given icon, or from a file under the
 * project's Images folder. The two-argument forms reuse the name as the key. IconAdapters is a
 * list searched by key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.IO;
using System.Linq;
using GALDALOR.NMCP.Common.MVVM.Converters;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.Services
{
    public sealed class IconAdapter
    {
        private string _key;
        public IconAdapter(IIconLibraryItem item)
        {
            Name = item.FileName;
            Key = item.ImageKey;
            Icon = item.Icon;
        }

        public IconAdapter(string name, string key, Icon icon)
        {
            Name = name;
            Key = key;
            Icon = icon;
        }

        public IconAdapter(string name, Icon icon)
            : this(name, name, icon)
        {

        }

        public IconAdapter(string name, string key, string icon)
        {
            Name = name;
            Key = key;
            Icon = new Icon(Path.Combine(Util.ProjectDirectory, "Images", icon));
        }

        public IconAdapter(string name, string icon)
            : this(name, name, icon)
        {

        }

        public string Name { get; set; }

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public BitmapImage BitmapImageIcon
        {
            get
            {
                // Converts again on every read, so a caller that shows the image often should keep
                // the result.
                return (BitmapImage)new GALDALOR.NMCP.Common.MVVM.Converters.IconConverter().Convert(Icon, typeof(BitmapImage), null, null);
            }
        }

        public Icon Icon { get; set; }
    }

    public class IconAdapters : List<IconAdapter>
    {
        public BitmapImage GetBitmapImage(string key)
        {
            // Returns null when no adapter has the key. When keys repeat, the adapter added first
            // wins.
            return this.FirstOrDefault(i => i.Key == key)?.BitmapImageIcon;
        }
        public Icon GetIcon(string key)
        {
            return this.FirstOrDefault(i => i.Key == key)?.Icon;
        }
        public Icon GetIcon(string key, Size newSize)
        {
            return new Icon(GetIcon(key), newSize);
        }
    }
}
