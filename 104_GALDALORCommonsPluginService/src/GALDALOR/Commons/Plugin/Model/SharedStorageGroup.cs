/*
 * Shapes data for XML serialization: a named group of storage files, where each file lists the
 * workspace items tied to it by scriptable name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace GALDALOR.Commons.Plugin.Model
{
    public class SharedStorageGroup
    {
        public System.String Name { get; set; }

        public List<StorageItemEntry> StorageItems { get; set; } = new List<StorageItemEntry>();
    }

    public class StorageItemEntry
    {
        public System.String FileName { get; set; }

        public System.Boolean NotifyStorageItemChanged { get; set; }

        public List<WorkspaceItemEntry> WorkspaceItemEntries { get; set; } = new List<WorkspaceItemEntry>();
    }

    public class WorkspaceItemEntry
    {
        public System.String ScriptableName { get; set; }

        /// <summary>
        /// Skipped by the XML serializer, so after loading, this reference stays null until it is
        /// set again.
        /// </summary>
        [XmlIgnore()]
        public Interfaces.IWorkspaceItem WorkspaceItem { get; set; }
    }
}
