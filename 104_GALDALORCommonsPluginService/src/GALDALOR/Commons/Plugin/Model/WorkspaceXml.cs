using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// The workspace file as PluginWorkspace.Save writes it: the list of its item entries. A file without the
    /// shared-data attribute reads as not sharing.
    /// </summary>
    [XmlRoot("ArrayOfWorkspaceFileEntry")]
    public class WorkspaceXml
    {
        [XmlAttribute]
        public bool UseSharedShipDataAndLibaries { get; set; }

        [XmlElement("WorkspaceFileEntry")]
        public List<PluginWorkspace.WorkspaceFileEntry> WorkspaceItemsXml { get; set; } = new List<PluginWorkspace.WorkspaceFileEntry>();

        public static WorkspaceXml Open(Stream stream)
        {
            return (WorkspaceXml)new XmlSerializer(typeof(WorkspaceXml)).Deserialize(stream);
        }
    }
}
