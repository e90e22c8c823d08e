/*
 * Holds one entry of the shell mapping that is serialized to JSON: the shell's external reference
 * ID, optional GUID and name, and the positions of its geometry parts.
 */
using System;

namespace OcxImport.Tools.CgeoProvider
{
    public class CgeoEntry
    {
        public string ID { get; set; }
        public Guid? GuidID { get; set; }
        public string Name { get; set; }
        public int[] Indexes { get; set; }

        public CgeoEntry(string id, Guid? guidId, string name, int[] indexes)
        {
            ID = id;
            GuidID = guidId;
            Name = name;
            Indexes = indexes;
        }
    }
}
