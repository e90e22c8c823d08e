using System;

namespace Sesam.Hullshape.Translator.ApplicationMenu.Helpers
{
    /// <summary>
    /// One vessel or job file entry shown in the application menu lists.
    /// </summary>
    public class GetFilesHelper
    {
        public DateTime fileAccess { get; set; }
        public string fileAdress { get; set; }
        public DateTime fileDate { get; set; }
        public string fileDescription { get; set; }
        public string fileName { get; set; }
        public string fileOwner { get; set; }
        public string fileTemplate { get; set; }
    }
}
