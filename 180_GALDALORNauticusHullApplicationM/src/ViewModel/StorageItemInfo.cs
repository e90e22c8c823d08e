/*
 * Holds display data for one stored file, such as its name, relative path, owner, client and
 * server modification times, status text and colour, and history type, as plain settable
 * properties.
 */
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using System;
using System.Windows.Media;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    public class StorageItemInfo
    {
        public String FileName { get; set; }
        public String RelativePath { get; set; }
        public String Owner { get; set; }
        public DateTime LastModifiedClient { get; set; }
        public DateTime LastModifiedServer { get; set; }
        public String StatusText { get; set; }
        public Brush StatusColor { get; set; }
        public EnumHistoryType HistoryType { get; set; }
    }
}
