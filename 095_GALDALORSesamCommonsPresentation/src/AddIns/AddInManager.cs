using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.PresentationCore.AddIns
{
    /// <summary>
    /// Reads the add-in files (<c>*.addin</c>) found in the given folders and their subfolders. An add-in file is XML:
    /// <c>&lt;AddIn&gt;&lt;Menu Header="..."&gt;&lt;Item Header="..." Icon="a.png" CommandFile="a.js" Key="F5"
    /// Modifiers="Control" /&gt;&lt;Separator /&gt;&lt;/Menu&gt;&lt;/AddIn&gt;</c>; icon and command file names are relative to the file.
    /// </summary>
    public class AddInManager
    {
        public const string FilePattern = "*.addin";

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(AddIn));
        private readonly List<AddIn> addIns = new List<AddIn>();

        public IEnumerable<AddIn> AddIns
        {
            get { return addIns; }
        }

        /// <summary>Adds the add-ins of a folder; a missing folder adds none, and a file that does not read is traced and skipped.</summary>
        public void Add(string folder)
        {
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
            {
                return;
            }

            foreach (var file in Directory.GetFiles(folder, FilePattern, SearchOption.AllDirectories))
            {
                try
                {
                    using (var stream = File.OpenRead(file))
                    {
                        var addIn = (AddIn)Serializer.Deserialize(stream);
                        addIn.FilePath = Path.GetFullPath(file);
                        addIns.Add(addIn);
                    }
                }
                catch (InvalidOperationException e)
                {
                    Trace.WriteLine(string.Format("Add-in file {0} was not read: {1}", file, e.GetBaseException().Message));
                }
            }
        }
    }

    [XmlRoot("AddIn")]
    public class AddIn
    {
        [XmlIgnore]
        public string FilePath { get; set; }

        [XmlElement("Menu")]
        public List<AddInMenu> Menus { get; set; } = new List<AddInMenu>();
    }

    public class AddInMenu
    {
        [XmlAttribute]
        public string Header { get; set; }

        [XmlElement("Item", typeof(AddInMenuItem))]
        [XmlElement("Separator", typeof(Separator))]
        public List<AddInMenuItem> Items { get; set; } = new List<AddInMenuItem>();
    }

    public class AddInMenuItem
    {
        [XmlAttribute]
        public string Header { get; set; }

        [XmlAttribute]
        public string Icon { get; set; }

        [XmlAttribute]
        public string CommandFile { get; set; }

        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Modifiers { get; set; }
    }

    /// <summary>A line between the items of an add-in menu.</summary>
    public class Separator : AddInMenuItem
    {
    }
}
