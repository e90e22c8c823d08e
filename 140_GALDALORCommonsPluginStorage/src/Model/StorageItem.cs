/*
 * Concrete storage item whose history list is empty from construction, plus StorageItemXml, the
 * same shape holding concrete HistoryEntry objects.
 */
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Storage.Model
{
    public class StorageItem : IStorageItem
    {
        public StorageItem()
        {
            History = new List<IHistoryEntry>();
        }

        public IList<IHistoryEntry> History { get; set; }

        public string FileName { get; set; }

        public string RelativePath { get; set; }

        public override string ToString()
        {
            // Returns the type name plus the path. For RelativePath "docs" and FileName "a.txt" it
            // gives "GALDALOR.Commons.Plugin.Storage.Model.StorageItem - docs\a.txt".
            return base.ToString() + " - " + RelativePath + @"\" + FileName;
        }
    }

    public class StorageItemXml
    {
        public StorageItemXml()
        {
            History = new List<HistoryEntry>();
        }

        /// <summary>
        /// Uses the concrete element type, since XmlSerializer cannot serialize interface-typed
        /// members such as IHistoryEntry.
        /// </summary>
        public List<HistoryEntry> History { get; set; }

        public string FileName { get; set; }

        public string RelativePath { get; set; }
    }
}
