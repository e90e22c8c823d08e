/*
 * A plain set of properties describing one file entry: location, root, name, description, owner,
 * template and dates, with no behavior.
 */
using System;
namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    public class GetFilesHelper
    {
        public DateTime fileAccess { get; set; }
        public string fileAdress { get; set; }
        public DateTime fileDate { get; set; }
        public string fileDescription { get; set; }
        public string fileName { get; set; }
        public string fileOwner { get; set; }
        public string Root { get; set; }
        public string fileTemplate { get; set; }
    }
}
