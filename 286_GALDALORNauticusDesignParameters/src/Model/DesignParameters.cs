/*
 * The workspace item holding design-parameter groups. It shows itself in the browser under a
 * ship-data node and is stored as XML through DesignParameterSerializer. Save writes the whole
 * object. Open reads a file into a temporary instance, moves its groups over and rebinds each
 * group's script variable. Children hides the base collection with a typed list that serializes as
 * Groups/Group elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.DesignParameters.Plugin.Utils;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Model
{
    /// <summary>
    /// XmlInclude lets the serializer handle DesignParameterGroup instances found in the object
    /// graph.
    /// </summary>
    [XmlInclude(typeof(DesignParameterGroup))]
    public class DesignParameters : CompositeConcept, IConceptCategory, IWorkspaceItem
    {
        public  void GetBrowserView(IBrowserNode parentNode) 
        {
            // Sets the parent node's icon, then appends one node that refers back to this item.
            parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_ShipIconInBrowserWhite32.png";
            var node = new BrowserNode()
            {
                Name = "1.8 Design parameters",
                ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet32.png",
                Object = this,
                WorkspaceItem = this
            };

            parentNode.Children.Add(node);
        }

        /// <summary>
        /// Does nothing; loading goes through the import command's deserializer instead.
        /// </summary>
        /// <summary>
        /// Reads the groups written by <see cref="Save"/> (the workspace opens its items through
        /// Open, so the file is read here with the registered serializer's format).
        /// </summary>
        public  void Open(Stream stream)
        {
            // Existing groups are cleared first, so Open replaces the contents instead of merging
            // them.
            var loaded = (DesignParameters)new DesignParameterSerializer().Deserialize(stream);
            Children.Clear();
            foreach (var group in loaded.Children.ToList())
            {
                // Each group is removed from the loaded instance before it is added here. ToList
                // snapshots the list because it shrinks inside the loop.
                loaded.Children.Remove(group);
                Children.Add(group);
                // Binding happens after the group is attached to this item, so the script variable
                // refers to the group now held here.
                group.BindInScripting();
            }
        }

        public  void Save(Stream stream)
        {
            var serializer = new DesignParameterSerializer();
            serializer.Serialize(stream, this);
        }

        /// <summary>
        /// Returns true on every call, so the item is always treated as changed.
        /// </summary>
        public  bool HasChanged()
        {
            return true;
        }

        public string Name { get; set; }

        /// <summary>
        /// Category and RelativePath are fixed values and are left out of the XML.
        /// </summary>
        [XmlIgnore]
        public string Category
        {
            get { return "ShipData"; }
        }

        [XmlIgnore]
        public string RelativePath
        {
            get { return "ShipData"; }
        }

        public StorageLevel StorageLevel { get; set; }

        public string ImageUri { get; set; }

        public string FileName { get; set;}

        public IModelFacade ModelFacade { get { return null; } }

        /// <summary>
        /// LIVE is the only supported mode and is also the default.
        /// </summary>
        private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum>()
        {
            PanelViewModeEnum.LIVE
        };
        public IEnumerable<PanelViewModeEnum> SupportedModes { get { return _supportedModes; } }
        public PanelViewModeEnum DefaultMode { get { return PanelViewModeEnum.LIVE; } }
        public bool IsModeSupported(PanelViewModeEnum mode) { return SupportedModes.Contains(mode); }

        public DateTime LastTimeActivated { get; set; }
        public bool IsSupportingLateLoading { get; set; }
        /// <summary>
        /// The explicit interface member reads and writes the base ScriptableName.
        /// </summary>
        string IWorkspaceItem.ScriptableName { get { return ScriptableName; } set { ScriptableName = value; } }

        public Guid NpsId { get; set; }

        /// <summary>Nothing to prepare: the groups come with the file (see DesignParameterSerializer).</summary>
        void IWorkspaceItem.Initialize()
        {
        }

        public DesignParameters(CompositeConcept parent, string name) : 
            base(parent, name)
        {
        }

        public DesignParameters() : base()
        {
        }

        private RelationalList<DesignParameterGroup> _children;

        [XmlArray("Groups")]
        [XmlArrayItem("Group")]
        public new RelationalList<DesignParameterGroup> Children
        {
            // Created on first access and owned by this item. Because it hides the base Children,
            // this typed list is the one that XML serialization writes.
            get { return _children ?? (_children = new RelationalList<DesignParameterGroup>(this, () => Children, true)); }
        }
    }

}
