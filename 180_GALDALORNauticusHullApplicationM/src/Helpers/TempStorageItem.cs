/*
 * A serializable record of a stored file: its name, relative path, root, description and last
 * change time.
 */
using System;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    [Serializable]
    public class TempStorageItem
    {
        public string FileName { get; set; }
        public string RelativePath { get; set; }
        public string fileDescription { get; set; }
        public string Root { get; set; }
        public DateTime LastChanged { get; set; }
    }
}
