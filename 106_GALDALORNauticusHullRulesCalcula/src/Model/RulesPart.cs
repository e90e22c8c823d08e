/*
 * Holds one rules-calculation part in a plugin workspace. The part is a composite concept whose
 * first child is a RulesData object. That object carries the calculation models and a list of
 * named rule-set entries, and each entry stores an XML snapshot of the whole part. GetBrowserView
 * moves freshly loaded RulesData into Children, seeds a Default entry when the list is empty, and
 * builds the browser tree of rule chapters and calculation nodes. WorkSpace2DataSetString makes
 * snapshots by serializing the part without its entry list, and DataSetString2Workspace loads one
 * back by deserializing a copy and copying its data into the live child. Deletion asks for
 * confirmation, removes the part from the workspace items inside an undo scope and publishes a
 * removal message.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using System.Xml.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.IO;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    /// <summary>
    /// RulesDataChild casts Children[0] to RulesData, so every member that uses it needs the first
    /// child to be a RulesData. For a part read from storage, GetBrowserView puts it there.
    /// </summary>
    public class RulesPart : CompositeConcept, IConceptCategory, IWorkspaceItem, IHasChanged, IBrowserNodeProvider, IDeletable

    {
        public Guid NpsId { get; set; }
        private readonly IWorkspaceService _workspaceService;

        #region *** Attributes ***************************************
        /// <summary>
        /// Marked XmlIgnore so XML serialization skips it, and the value is the time the object was
        /// constructed.
        /// </summary>
        [XmlIgnore]
        public DateTime LastTimeActivated { get; set; } = DateTime.Now;
        #endregion

        #region Overrides
        /// <summary>
        /// Holds the RulesData read from storage until GetBrowserView moves it into Children and
        /// clears this field. After that the data is reached only through RulesDataChild.
        /// </summary>
        private RulesData _rulesData;
        /// <summary>
        /// Cache for Children[0], filled on the first read of RulesDataChild and not refreshed
        /// afterwards.
        /// </summary>
        private RulesData _rulesDataChild;

        /// <summary>
        /// Both constructors resolve the workspace service from the global service container, so
        /// the container must be set up before any part is created.
        /// </summary>
        public RulesPart()
        {
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        /// <summary>
        /// Passes parent and name to the base composite concept; the Name property declared below
        /// is a separate value that this constructor does not set.
        /// </summary>
        public RulesPart(CompositeConcept parent, string name) : base(parent, name)
        {
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        #endregion
        #region IConcept implementation
        /// <summary>
        /// Used as the label of the part's browser node, and copied into the RulesData
        /// ScriptableName when GetBrowserView moves the loaded data into Children.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Fixed value that RelativePath also returns, so every part of this type reports the same
        /// relative path.
        /// </summary>
        public string Category { get { return "Rules"; } }

        private string _fileName = "";
        public string FileName
        {
            get
            {
                // The missing extension is appended to the backing field itself, so "Hull" reads
                // as "Hull.rdpart" and later reads return that value without appending again. A
                // name that already ends in .rdpart is returned unchanged.
                if (!_fileName.EndsWith(".rdpart"))
                    _fileName += ".rdpart";
                return _fileName;
            }
            // Stores the value as given; the extension is added only on the next read through the
            // getter.
            set { _fileName = value; }
        }
        public string RelativePath { get { return Category; } }


        public StorageLevel StorageLevel { get; set; }
        #endregion
        #region IWorkspaceItem implementation

        public string ImageUri { get; set; }

        /// <summary>
        /// Fills the part's own browser node. It expands the node, makes sure the RulesData child
        /// and at least one rule-set entry exist, sets the node's icon, name and help context, and
        /// then adds the chapter tree below it.
        /// </summary>
        public void GetBrowserView(IBrowserNode parentNode)
        {
            BrowserNode node = parentNode as BrowserNode;
            // Only a BrowserNode exposes IsExpanded, so other IBrowserNode implementations skip
            // the expansion and are still filled below.
            if (node != null)
            {
                node.IsExpanded = true;
            }

            // On the first view after loading, the data is still held in the RulesData field and
            // Children is empty. The data is named after the part and moved into Children, and
            // clearing the field makes this move happen once.
            if (RulesData != null && Children.Count == 0) // AfterLoad rule
            {
                RulesData.ScriptableName = Name;
                Children.Add(RulesData);
                // With the field cleared, the RulesData property returns null from here on, and
                // later calls skip this block because Children is no longer empty.
                _rulesData = null;
            }
            // From here on Children[0] must be a RulesData; the cast needs that child to exist.
            var dataSetList = ((RulesData) Children[0]).RuleSetEntryList;
            // A part with no rule-set entries gets a Default entry whose DataSet is a snapshot of
            // the current state. That entry is selected, so the list holds at least one entry
            // after this call.
            if (dataSetList.Count == 0)
            {
                // WorkSpace2DataSetString saves this part to a memory stream, so the snapshot
                // reflects the RulesData just moved into Children.
                dataSetList.Add(new RuleSetEntry()
                { Name = "Default", Description = "First Workspace, cannot be deleted", DataSet = WorkSpace2DataSetString()});
                ((RulesData)Children[0]).RuleSetEntry = dataSetList[0];
            }
            // The part node gets its own rules icon; the nodes below it use the bullet and folder
            // icons set in AddChildBrowserNodes.
            parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_NewRules16.png";
            parentNode.Name = Name;
            parentNode.HelpContext = "X";
            AddChildBrowserNodes(parentNode);
        }

        /// <summary>
        /// Returns a standalone leaf node for the part, with the bullet icon and this part as both
        /// the node's object and its workspace item. Unlike GetBrowserView, it adds no children and
        /// touches no RulesData.
        /// </summary>
        public IBrowserNode GetBrowserNode()
        {
            string bulletImgUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png";
            return new BrowserNode
            {
                Name = Name,
                HelpContext = "Y",
                Object = this,
                WorkspaceItem = this,
                ImageUri = bulletImgUri
            };
        }

        public void Open(Stream stream)
        {
        }

        /// <summary>
        /// Writes the part as XML through the default concept serializer. For a file stream, it
        /// first stores the live edits in the selected entry and loads entry 0, so the file's
        /// top-level data is entry 0's snapshot; afterwards it reloads the selected entry. Other
        /// streams, such as the memory stream used by WorkSpace2DataSetString, receive the live
        /// state with no swapping.
        /// </summary>
        public void Save(Stream stream)
        {
            // Stays -1 for non-file streams, where the restore step below does not run.
            int index = -1;
            if (stream is FileStream)
            {
                // Example: with entries Default, A and B and B selected, index is 2. B's DataSet
                // receives the current edits, Default is loaded into the live data for writing,
                // and afterwards B is loaded back and selected again.
                index = RulesDataChild.RuleSetEntryList.IndexOf(RulesDataChild.RuleSetEntry);
                // The snapshot is taken before entry 0 is loaded; in the other order, the edits
                // not yet stored in an entry would be overwritten by entry 0's data and lost.
                RulesDataChild.RuleSetEntry.DataSet = WorkSpace2DataSetString();
                DataSetString2Workspace(RulesDataChild, 0);
            }
            
            // The serialized output includes the RulesData entry list with every entry's snapshot
            // string, which is why WorkSpace2DataSetString has to strip that list from its own
            // output.
            var service = new DefaultConceptCategorySerializer<RulesPart>();
            service.Serialize(stream, this);

            if (stream is FileStream)
            {
                // Reloads the snapshot refreshed above, so after the save the user continues with
                // the same data they had before it.
                DataSetString2Workspace(RulesDataChild, index);
                // The combo value is cleared and then set to the restored entry before
                // RuleSetEntry itself is assigned.
                RulesDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(null);
                RulesDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(RulesDataChild.RuleSetEntryList[index]);
                RulesDataChild.RuleSetEntry = RulesDataChild.RuleSetEntryList[index];
            }
        }


        public bool HasChanged()
        {
            return true;
        }

        /// <summary>
        /// Adds the child nodes under the parent node.
        /// </summary>
        /// <param name="parentNode">The nodes parent.</param>
        public void AddChildBrowserNodes(IBrowserNode parentNode)
        {
            // The nodes are built bottom-up: each folder's children are attached to it first, and
            // the finished folders are attached to parentNode in one step at the end.
            var workspace = _workspaceService.CurrentWorkspace;
            // Enabled calculation nodes show the bullet icon and disabled ones the grey bullet.
            // Every folder node in this method uses the folder icon.
            string bulletImgUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png";
            string bulletGreyImgUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bulletgray.png";
            string folderImgUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Folder32.png";

            PluginWorkspace pluginWorkspace = this.GetAncestor<PluginWorkspace>();
            BrowserNode rulesDesignBumBrowserNode = new BrowserNode
            {
                Name = "Rules design",
                HelpContext = "X_1",
                Object = RulesDataChild.RulesDesignModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RulesDesignModel.IsEnabled()
            };

            rulesDesignBumBrowserNode.ImageUri = rulesDesignBumBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;

            BrowserNode rulesBendingBrowserNode = new BrowserNode
            {
                Name = "Rules bending",
                HelpContext = "X_1",
                Object = RulesDataChild.RulesBendingModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RulesBendingModel.IsEnabled()
            };

            rulesBendingBrowserNode.ImageUri = rulesBendingBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;

            BrowserNode rulesS11ASigPermBrowserNode = new BrowserNode
            {
                Name = "hull girder stresses",
                HelpContext = "X_2",
                Object = RulesDataChild.RulesS11ASigPermModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RulesS11ASigPermModel.IsEnabled()
            };

            rulesS11ASigPermBrowserNode.ImageUri = rulesS11ASigPermBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;

            BrowserNode rulesS11AIyBrowserNode = new BrowserNode
            {
                Name = "Moment of inertia",
                HelpContext = "X_3",
                Object = RulesDataChild.RulesS11AIyModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RulesS11AIyModel.IsEnabled()
            };

            rulesS11AIyBrowserNode.ImageUri = rulesS11AIyBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;

            // RU-SHIP-PT5 holds Ch2 with the bending, hull girder stress, moment of inertia and
            // large-breadth nodes. The folder's enabled state follows RulesBendingModel. Folder
            // nodes carry a new RulesFolder as their object instead of a model, and start
            // collapsed.
            BrowserNode rulesPt5BrowserNode = new BrowserNode
            {
                Name = "RU-SHIP-PT5",
                HelpContext = "X_4",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false,
                IsEnabled = RulesDataChild.RulesBendingModel.IsEnabled()
            };

            BrowserNode rulesPt5Ch2BrowserNode = new BrowserNode
            {
                Name = "Ch2",
                HelpContext = "X_4",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            // The Ch2 folder is attached before its leaves are added, which works because its
            // Children collection is filled in place on the same object.
            rulesPt5BrowserNode.Children.Add(rulesPt5Ch2BrowserNode);

            // Each calculation leaf takes the model it edits as its Object and its enabled state
            // from that model's IsEnabled(). Icons and enablement therefore reflect the models'
            // state when the tree is built and change only when it is built again.
            BrowserNode RulesBendingBrowserNode = new BrowserNode
            {
                Name = "Vertical wave BM and SF",
                HelpContext = "X_5_2",
                Object = RulesDataChild.RulesBendingModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RulesBendingModel.IsEnabled()
            };

            RulesBendingBrowserNode.ImageUri = RulesBendingBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt5Ch2BrowserNode.Children.Add(RulesBendingBrowserNode);

            BrowserNode RulesS11ASigPermBrowserNode = new BrowserNode
            {
                Name = "Hull girder stresses",
                HelpContext = "X_5_3",
                Object = RulesDataChild.RulesS11ASigPermModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RulesS11ASigPermModel.IsEnabled()
            };

            RulesS11ASigPermBrowserNode.ImageUri = RulesS11ASigPermBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt5Ch2BrowserNode.Children.Add(RulesS11ASigPermBrowserNode);

            BrowserNode RulesS11AIyBrowserNode = new BrowserNode
            {
                Name = "Moment of inertia",
                HelpContext = "X_5_3",
                Object = RulesDataChild.RulesS11AIyModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RulesS11AIyModel.IsEnabled()
            };

            RulesS11AIyBrowserNode.ImageUri = RulesS11AIyBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt5Ch2BrowserNode.Children.Add(RulesS11AIyBrowserNode);

            // This node edits RulesPt5Ch2Model but takes its enabled state from RulesBendingModel,
            // as the RU-SHIP-PT5 folder does.
            BrowserNode RulesPT5Ch2BrowserNode = new BrowserNode
            {
                Name = "HGUS add. req. for ships with B>32.26 m",
                HelpContext = "X_5_4",
                Object = RulesDataChild.RulesPt5Ch2Model,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RulesBendingModel.IsEnabled()
            };

            RulesPT5Ch2BrowserNode.ImageUri = RulesPT5Ch2BrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt5Ch2BrowserNode.Children.Add(RulesPT5Ch2BrowserNode);

            BrowserNode iACSBrowserNode = null;
            // Enum.IsDefined with a string argument checks for a member named IACS in
            // RuleEditionsGALRETO_HEnum. Only when that member exists are the IACS folder and its
            // load-calculation-factors node built; otherwise iACSBrowserNode stays null and is
            // skipped when attaching.
            if (Enum.IsDefined(typeof(RuleEditionsGALRETO_HEnum), "IACS"))
            {
                iACSBrowserNode = new BrowserNode
                {
                    Name = "IACS",
                    HelpContext = "X_4",
                    Object = new RulesFolder(),
                    WorkspaceItem = this,
                    ImageUri = folderImgUri,
                    IsExpanded = false,
                    IsEnabled = RulesDataChild.IACSLoadCalculationFactorsModel.IsEnabled()
                };

                BrowserNode IACSLoadCalculationFactorsBrowserNode = new BrowserNode
                {
                    Name = "IACS LCFs",
                    HelpContext = "",
                    Object = RulesDataChild.IACSLoadCalculationFactorsModel,
                    WorkspaceItem = this,
                    IsEnabled = RulesDataChild.IACSLoadCalculationFactorsModel.IsEnabled()
                };
                IACSLoadCalculationFactorsBrowserNode.ImageUri = IACSLoadCalculationFactorsBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
                iACSBrowserNode.Children.Add(IACSLoadCalculationFactorsBrowserNode);
            }

            // The RU-NAV-PT3 folder is enabled by the general data model. Its General Data leaf
            // sits directly under the folder, ahead of the Chapter_4, Chapter_5 and Chapter_6
            // folders.
            BrowserNode rulesPt3BrowserNode = new BrowserNode
            {
                Name = "RU-NAV-PT3",
                HelpContext = "X_3",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1GeneralDataModel.IsEnabled()
            };
            BrowserNode RuNavalPt3Ch1GeneralDataBrowserNode = new BrowserNode
            {
                Name = "General Data",
                HelpContext = "X_3_1",
                Object = RulesDataChild.RuNavalPt3Ch1GeneralDataModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1GeneralDataModel.IsEnabled()
            };

            RuNavalPt3Ch1GeneralDataBrowserNode.ImageUri = RuNavalPt3Ch1GeneralDataBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt3BrowserNode.Children.Add(RuNavalPt3Ch1GeneralDataBrowserNode);

            BrowserNode rulesPt3Ch4BrowserNode = new BrowserNode
            {
                Name = "Chapter_4",
                HelpContext = "X_3_1",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            rulesPt3BrowserNode.Children.Add(rulesPt3Ch4BrowserNode);
            // The leaves under these chapter folders edit models whose property names contain Ch1,
            // while the node names refer to Ch4 to Ch6 sections, so tracing a node to its model
            // goes by the Object assignment, not by the node name.
            BrowserNode RuNavalPt3Ch4Sect3AccelerationBrowserNode = new BrowserNode
            {
                Name = "Acceleration components",
                HelpContext = "X_3_1_5_2",
                Object = RulesDataChild.RuNavalPt3Ch1AccelerationModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1AccelerationModel.IsEnabled()
            };

            RuNavalPt3Ch4Sect3AccelerationBrowserNode.ImageUri = RuNavalPt3Ch4Sect3AccelerationBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt3Ch4BrowserNode.Children.Add(RuNavalPt3Ch4Sect3AccelerationBrowserNode);

            BrowserNode RuNavalPt3Ch4Sect5HullGirderLoadsBrowserNode = new BrowserNode
            {
                Name = "Hull girder loads",
                HelpContext = "X_3_1_6",
                Object = RulesDataChild.RuNavalPt3Ch1HullGirderLoadsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1HullGirderLoadsModel.IsEnabled()
            };

            RuNavalPt3Ch4Sect5HullGirderLoadsBrowserNode.ImageUri = RuNavalPt3Ch4Sect5HullGirderLoadsBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt3Ch4BrowserNode.Children.Add(RuNavalPt3Ch4Sect5HullGirderLoadsBrowserNode);

            BrowserNode RuNavalPt3Ch4Sect5ExternalLoadBrowserNode = new BrowserNode
            {
                Name = "External Loads",
                HelpContext = "X_3_1_5_3_1",
                Object = RulesDataChild.RuNavalPt3Ch1SeaLoadsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1SeaLoadsModel.IsEnabled()
            };

            RuNavalPt3Ch4Sect5ExternalLoadBrowserNode.ImageUri = RuNavalPt3Ch4Sect5ExternalLoadBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt3Ch4BrowserNode.Children.Add(RuNavalPt3Ch4Sect5ExternalLoadBrowserNode);

            BrowserNode RuNavalPt3Ch4Sect5InternalLoadBrowserNode = new BrowserNode
            {
                Name = "Deck Loads",
                HelpContext = "X_3_1_5_5",
                Object = RulesDataChild.RuNavalPt3Ch1DeckLoadsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1DeckLoadsModel.IsEnabled()
            };

            RuNavalPt3Ch4Sect5InternalLoadBrowserNode.ImageUri = RuNavalPt3Ch4Sect5InternalLoadBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt3Ch4BrowserNode.Children.Add(RuNavalPt3Ch4Sect5InternalLoadBrowserNode);

            BrowserNode RuNavalPt3Ch4Sect5TankLoadBrowserNode = new BrowserNode
            {
                Name = "Tank and Bulkhead loads",
                HelpContext = "X_3_1_5_6",
                Object = RulesDataChild.RuNavalPt3Ch1TankLoadsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1TankLoadsModel.IsEnabled()
            };

            RuNavalPt3Ch4Sect5TankLoadBrowserNode.ImageUri = RuNavalPt3Ch4Sect5TankLoadBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt3Ch4BrowserNode.Children.Add(RuNavalPt3Ch4Sect5TankLoadBrowserNode);

            BrowserNode rulesPt3Ch5BrowserNode = new BrowserNode
            {
                Name = "Chapter_5",
                HelpContext = "X_3_1",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            rulesPt3BrowserNode.Children.Add(rulesPt3Ch5BrowserNode);
            // Chapter_5 holds the ultimate capacity and 2D design stress leaves; both use the same
            // help context.
            BrowserNode RuNavalPt3Ch5Sect6UltimateLoadsBrowserNode = new BrowserNode
            {
                Name = "Ultimate capacity",
                HelpContext = "X_3_1_6_4_3",
                Object = RulesDataChild.RuNavalPt3Ch1UltimateLoadsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1UltimateLoadsModel.IsEnabled()
            };

            RuNavalPt3Ch5Sect6UltimateLoadsBrowserNode.ImageUri = RuNavalPt3Ch5Sect6UltimateLoadsBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt3Ch5BrowserNode.Children.Add(RuNavalPt3Ch5Sect6UltimateLoadsBrowserNode);

            BrowserNode RuNavalPt3Ch5Sect6DesignStressesBrowserNode = new BrowserNode
            {
                Name = "Design stresses, 2D",
                HelpContext = "X_3_1_6_4_3",
                Object = RulesDataChild.RuNavalPt3Ch1HGStressModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1HGStressModel.IsEnabled()
            };

            RuNavalPt3Ch5Sect6DesignStressesBrowserNode.ImageUri = RuNavalPt3Ch5Sect6DesignStressesBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            rulesPt3Ch5BrowserNode.Children.Add(RuNavalPt3Ch5Sect6DesignStressesBrowserNode);

            BrowserNode RuNavalPt3Ch6BrowserNode = new BrowserNode
            {
                Name = "Chapter_6",
                HelpContext = "X_3_1",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            rulesPt3BrowserNode.Children.Add(RuNavalPt3Ch6BrowserNode);

            // Chapter_6 holds the plating, stiffener, girder and pillar leaves, each tied to its
            // own Part 3 model.
            BrowserNode RuNavalPt3Ch6Sect3PlatingBrowserNode = new BrowserNode
            {
                Name = "Plating",
                HelpContext = "X_3_1_4_2_4",
                Object = RulesDataChild.RuNavalPt3Ch1PlateThicknessModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1PlateThicknessModel.IsEnabled()
            };

            RuNavalPt3Ch6Sect3PlatingBrowserNode.ImageUri = RuNavalPt3Ch6Sect3PlatingBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            RuNavalPt3Ch6BrowserNode.Children.Add(RuNavalPt3Ch6Sect3PlatingBrowserNode);

            BrowserNode RuNavalPt3Ch6Sect3StiffenerBrowserNode = new BrowserNode
            {
                Name = "Stiffener",
                HelpContext = "X_3_1_4_3",
                Object = RulesDataChild.RuNavalPt3Ch1StiffenerAsWelModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1StiffenerAsWelModel.IsEnabled()
            };

            RuNavalPt3Ch6Sect3StiffenerBrowserNode.ImageUri = RuNavalPt3Ch6Sect3StiffenerBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            RuNavalPt3Ch6BrowserNode.Children.Add(RuNavalPt3Ch6Sect3StiffenerBrowserNode);

            BrowserNode RuNavalPt3Ch6Sect3GirderBrowserNode = new BrowserNode
            {
                Name = "Girder",
                HelpContext = "X_3_1_4_3",
                Object = RulesDataChild.RuNavalPt3Ch1GirderAsWelModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1GirderAsWelModel.IsEnabled()
            };

            RuNavalPt3Ch6Sect3GirderBrowserNode.ImageUri = RuNavalPt3Ch6Sect3GirderBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            RuNavalPt3Ch6BrowserNode.Children.Add(RuNavalPt3Ch6Sect3GirderBrowserNode);

            BrowserNode RuNavalPt3Ch6Sect4PillarsBrowserNode = new BrowserNode
            {
                Name = "Pillars",
                HelpContext = "X_3_1_4_3",
                Object = RulesDataChild.RuNavalPt3Ch1PillarsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuNavalPt3Ch1PillarsModel.IsEnabled()
            };

            RuNavalPt3Ch6Sect4PillarsBrowserNode.ImageUri = RuNavalPt3Ch6Sect4PillarsBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            RuNavalPt3Ch6BrowserNode.Children.Add(RuNavalPt3Ch6Sect4PillarsBrowserNode);

            // The yacht folder's enabled state follows the Section 3 general data model. Chapter 3
            // splits into Section_2 and Section_3 folders, whose tooltips name the sailing and
            // motor yacht cases.
            BrowserNode rulesYachtPt3BrowserNode = new BrowserNode
            {
                Name = "RU-YACHT-PT3",
                HelpContext = "X_3",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect3GeneralDataModel.IsEnabled(),
                IsExpanded = false
            };

            // Only the yacht folders set a ToolTip, giving the chapter or section title that the
            // node name leaves out.
            BrowserNode Ch3Node = new BrowserNode
            {
                Name = "Chapter_3",
                ToolTip = "Loads",
                HelpContext = "X_3_3",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            rulesYachtPt3BrowserNode.Children.Add(Ch3Node);

            BrowserNode Sect2BrowserNode = new BrowserNode
            {
                Name = "Section_2",
                ToolTip = "Sailing yacht",
                HelpContext = "X_3_3_2",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            Ch3Node.Children.Add(Sect2BrowserNode);

            BrowserNode Sect3BrowserNode = new BrowserNode
            {
                Name = "Section_3",
                ToolTip = "Motor yacht",
                HelpContext = "X_3_3_3",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            Ch3Node.Children.Add(Sect3BrowserNode);

            BrowserNode RuYachtPt3Ch3Sect2SeaPressuresBrowserNode = new BrowserNode
            {
                Name = "Sea pressures",
                HelpContext = "X_3_3_2_2_1",
                Object = RulesDataChild.RuYachtPt3Ch3Sect2SeaPressuresModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect2SeaPressuresModel.IsEnabled()
            };
            RuYachtPt3Ch3Sect2SeaPressuresBrowserNode.ImageUri = RuYachtPt3Ch3Sect2SeaPressuresBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect2BrowserNode.Children.Add(RuYachtPt3Ch3Sect2SeaPressuresBrowserNode);

            BrowserNode RuYachtPt3Ch3Sect2DeckLoadsBrowserNode = new BrowserNode
            {
                Name = "Deck Loads",
                HelpContext = "X_3_3_2_2_2",
                Object = RulesDataChild.RuYachtPt3Ch3Sect2DeckLoadsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect2DeckLoadsModel.IsEnabled()
            };
            RuYachtPt3Ch3Sect2DeckLoadsBrowserNode.ImageUri = RuYachtPt3Ch3Sect2DeckLoadsBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect2BrowserNode.Children.Add(RuYachtPt3Ch3Sect2DeckLoadsBrowserNode);

            BrowserNode RuYachtPt3Ch3Sect2TankPressuresBrowserNode = new BrowserNode
            {
                Name = "Tank Pressures",
                HelpContext = "X_3_3_2_2_10",
                Object = RulesDataChild.RuYachtPt3Ch3Sect2TankPressuresModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect2TankPressuresModel.IsEnabled()
            };
            RuYachtPt3Ch3Sect2TankPressuresBrowserNode.ImageUri = RuYachtPt3Ch3Sect2TankPressuresBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect2BrowserNode.Children.Add(RuYachtPt3Ch3Sect2TankPressuresBrowserNode);

            BrowserNode RuYachtPt3Ch3Sect2HullGirderLoadsBrowserNode = new BrowserNode
            {
                Name = "Hull girder loads",
                HelpContext = "X_3_3_2_3",
                Object = RulesDataChild.RuYachtPt3Ch3Sect2HullGirderLoadsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect2HullGirderLoadsModel.IsEnabled()
            };
            RuYachtPt3Ch3Sect2HullGirderLoadsBrowserNode.ImageUri = RuYachtPt3Ch3Sect2HullGirderLoadsBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect2BrowserNode.Children.Add(RuYachtPt3Ch3Sect2HullGirderLoadsBrowserNode);

            // Section_3 starts with its general data leaf, followed by accelerations, hull girder
            // loads, sea pressures, tank pressures and deck loads.
            BrowserNode RuYachtPt3Ch3Sect3GeneralDataBrowserNode = new BrowserNode
            {
                Name = "General Data",
                HelpContext = "X_3_3_3",
                Object = RulesDataChild.RuYachtPt3Ch3Sect3GeneralDataModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect3GeneralDataModel.IsEnabled()
            };
            RuYachtPt3Ch3Sect3GeneralDataBrowserNode.ImageUri = RuYachtPt3Ch3Sect3GeneralDataBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect3BrowserNode.Children.Add(RuYachtPt3Ch3Sect3GeneralDataBrowserNode);

            BrowserNode RuYachtPt3Ch3Sect3AccelerationsBrowserNode = new BrowserNode
            {
                Name = "Accelerations",
                HelpContext = "X_3_3_3_1",
                Object = RulesDataChild.RuYachtPt3Ch3Sect3AccelerationModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect3AccelerationModel.IsEnabled()
            };
            RuYachtPt3Ch3Sect3AccelerationsBrowserNode.ImageUri = RuYachtPt3Ch3Sect3AccelerationsBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect3BrowserNode.Children.Add(RuYachtPt3Ch3Sect3AccelerationsBrowserNode);

            BrowserNode RuYachtPt3Ch3Sect3HullGirderLoadsBrowserNode = new BrowserNode
            {
                Name = "Hull girder loads",
                HelpContext = "X_3_3_3_2",
                Object = RulesDataChild.RuYachtPt3Ch3Sect3HullGirderLoadsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect3HullGirderLoadsModel.IsEnabled()
            };
            RuYachtPt3Ch3Sect3HullGirderLoadsBrowserNode.ImageUri = RuYachtPt3Ch3Sect3HullGirderLoadsBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect3BrowserNode.Children.Add(RuYachtPt3Ch3Sect3HullGirderLoadsBrowserNode);

            BrowserNode RuYachtPt3Ch3Sect3SeaPressuresBrowserNode = new BrowserNode
            {
                Name = "Sea pressures",
                HelpContext = "X_3_3_3_3",
                Object = RulesDataChild.RuYachtPt3Ch3Sect3SeaPressuresModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect3SeaPressuresModel.IsEnabled()
            };
            RuYachtPt3Ch3Sect3SeaPressuresBrowserNode.ImageUri = RuYachtPt3Ch3Sect3SeaPressuresBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect3BrowserNode.Children.Add(RuYachtPt3Ch3Sect3SeaPressuresBrowserNode);

            BrowserNode RuYachtPt3Ch3Sect3TankPressuresBrowserNode = new BrowserNode
            {
                Name = "Tank pressures",
                HelpContext = "X_3_3_3_3",
                Object = RulesDataChild.RuYachtPt3Ch3Sect3TankPressuresModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect3TankPressuresModel.IsEnabled()
            };
            RuYachtPt3Ch3Sect3TankPressuresBrowserNode.ImageUri = RuYachtPt3Ch3Sect3TankPressuresBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect3BrowserNode.Children.Add(RuYachtPt3Ch3Sect3TankPressuresBrowserNode);

            BrowserNode RuYachtPt3Ch3Sect3DeckLoadsBrowserNode = new BrowserNode
            {
                Name = "Deck Loads",
                HelpContext = "X_3_3_3_3",
                Object = RulesDataChild.RuYachtPt3Ch3Sect3DeckLoadsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch3Sect3DeckLoadsModel.IsEnabled()
            };
            RuYachtPt3Ch3Sect3DeckLoadsBrowserNode.ImageUri = RuYachtPt3Ch3Sect3DeckLoadsBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect3BrowserNode.Children.Add(RuYachtPt3Ch3Sect3DeckLoadsBrowserNode);

            BrowserNode Ch4Node = new BrowserNode
            {
                Name = "Chapter_4",
                HelpContext = "X_3_4",
                ToolTip = "Scantlings",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            // Chapter_4 holds a single Section_3 folder with plating, stiffener, girder and pillar
            // leaves for metal scantlings.
            rulesYachtPt3BrowserNode.Children.Add(Ch4Node);

            BrowserNode Sect3Node = new BrowserNode
            {
                Name = "Section_3",
                ToolTip = "plating (metal)",
                HelpContext = "X_3_4_3",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            Ch4Node.Children.Add(Sect3Node);
            BrowserNode RuYachtPt3Ch4Sect3PlatingBrowserNode = new BrowserNode
            {
                Name = "Plating",
                HelpContext = "X_3_4_3_5",
                Object = RulesDataChild.RuYachtPt3Ch4Sect3PlateThicknessModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch4Sect3PlateThicknessModel.IsEnabled()
            };
            RuYachtPt3Ch4Sect3PlatingBrowserNode.ImageUri = RuYachtPt3Ch4Sect3PlatingBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect3Node.Children.Add(RuYachtPt3Ch4Sect3PlatingBrowserNode);

            BrowserNode RuYachtPt3Ch4Sect3StiffenerBrowserNode = new BrowserNode
            {
                Name = "Stiffener",
                HelpContext = "X_3_4_3_6",
                Object = RulesDataChild.RuYachtPt3Ch4Sect3StiffenerAshrWelModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch4Sect3StiffenerAshrWelModel.IsEnabled()
            };
            RuYachtPt3Ch4Sect3StiffenerBrowserNode.ImageUri = RuYachtPt3Ch4Sect3StiffenerBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect3Node.Children.Add(RuYachtPt3Ch4Sect3StiffenerBrowserNode);

            BrowserNode RuYachtPt3Ch4Sect3GirderBrowserNode = new BrowserNode
            {
                Name = "Girder",
                HelpContext = "X_3_4_3_6",
                Object = RulesDataChild.RuYachtPt3Ch4Sect3GirderAshrWelModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch4Sect3GirderAshrWelModel.IsEnabled()
            };
            RuYachtPt3Ch4Sect3GirderBrowserNode.ImageUri = RuYachtPt3Ch4Sect3GirderBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect3Node.Children.Add(RuYachtPt3Ch4Sect3GirderBrowserNode);

            BrowserNode RuYachtPt3Ch4Sect3PillarsBrowserNode = new BrowserNode
            {
                Name = "Pillars",
                HelpContext = "X_3_4_3_7",
                Object = RulesDataChild.RuYachtPt3Ch4Sect3PillarsModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch4Sect3PillarsModel.IsEnabled()
            };
            RuYachtPt3Ch4Sect3PillarsBrowserNode.ImageUri = RuYachtPt3Ch4Sect3PillarsBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect3Node.Children.Add(RuYachtPt3Ch4Sect3PillarsBrowserNode);

            BrowserNode Ch5Node = new BrowserNode
            {
                Name = "Chapter_5",
                HelpContext = "X_3_5",
                ToolTip = "Composite Scantlings",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            // Chapter_5 holds a single Section_6 folder whose leaves run from constituent
            // materials through ply and core definitions to panel and beam bending.
            rulesYachtPt3BrowserNode.Children.Add(Ch5Node);

            BrowserNode Sect6BrowserNode = new BrowserNode
            {
                Name = "Section_6",
                ToolTip = "Scantlings",
                HelpContext = "X_3_5_6",
                Object = new RulesFolder(),
                WorkspaceItem = this,
                ImageUri = folderImgUri,
                IsExpanded = false
            };
            Ch5Node.Children.Add(Sect6BrowserNode);
            BrowserNode RuYachtPt3Ch5Sect6FibreMatrixBrowserNode = new BrowserNode
            {
                Name = "Generic consistuent material",
                HelpContext = "X_3_5_6_2",
                Object = RulesDataChild.RuYachtPt3Ch5Sect6FibreMatrixModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch5Sect6FibreMatrixModel.IsEnabled()
            };
            RuYachtPt3Ch5Sect6FibreMatrixBrowserNode.ImageUri = RuYachtPt3Ch5Sect6FibreMatrixBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect6BrowserNode.Children.Add(RuYachtPt3Ch5Sect6FibreMatrixBrowserNode);

            BrowserNode RuYachtPt3Ch5Sect6PlyBrowserNode = new BrowserNode
            {
                Name = "Ply definition",
                HelpContext = "X_3_5_6_2",
                Object = RulesDataChild.RuYachtPt3Ch5Sect6PlyModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch5Sect6PlyModel.IsEnabled()
            };
            RuYachtPt3Ch5Sect6PlyBrowserNode.ImageUri = RuYachtPt3Ch5Sect6PlyBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect6BrowserNode.Children.Add(RuYachtPt3Ch5Sect6PlyBrowserNode);

            BrowserNode RuYachtPt3Ch5Sect6CoreBrowserNode = new BrowserNode
            {
                Name = "Core material definition",
                HelpContext = "X_3_5_6_3",
                Object = RulesDataChild.RuYachtPt3Ch5Sect6CoreModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch5Sect6CoreModel.IsEnabled()
            };
            RuYachtPt3Ch5Sect6CoreBrowserNode.ImageUri = RuYachtPt3Ch5Sect6CoreBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect6BrowserNode.Children.Add(RuYachtPt3Ch5Sect6CoreBrowserNode);

            BrowserNode RuYachtPt3Ch5Sect6PanelBendingBrowserNode = new BrowserNode
            {
                Name = "Panel Bending calculation",
                HelpContext = "X_3_5_6_3",
                Object = RulesDataChild.RuYachtPt3Ch5Sect6PanelBendingModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch5Sect6PanelBendingModel.IsEnabled()
            };
            RuYachtPt3Ch5Sect6PanelBendingBrowserNode.ImageUri = RuYachtPt3Ch5Sect6PanelBendingBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect6BrowserNode.Children.Add(RuYachtPt3Ch5Sect6PanelBendingBrowserNode);

            BrowserNode RuYachtPt3Ch5Sect6BeamBendingBrowserNode = new BrowserNode
            {
                Name = "Beam Bending calculation (beta)",
                HelpContext = "X_3_5_6_4",
                Object = RulesDataChild.RuYachtPt3Ch5Sect6BeamBendingModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.RuYachtPt3Ch5Sect6BeamBendingModel.IsEnabled()
            };
            RuYachtPt3Ch5Sect6BeamBendingBrowserNode.ImageUri = RuYachtPt3Ch5Sect6BeamBendingBrowserNode.IsEnabled ? bulletImgUri : bulletGreyImgUri;
            Sect6BrowserNode.Children.Add(RuYachtPt3Ch5Sect6BeamBendingBrowserNode);

            // The order of these calls sets the display order under the part node. The IACS folder
            // goes between the ship and naval folders only when it was created above.
            parentNode.Children.Add(rulesPt5BrowserNode);
            if (iACSBrowserNode != null)
                parentNode.Children.Add(iACSBrowserNode);
            parentNode.Children.Add(rulesPt3BrowserNode);
            parentNode.Children.Add(rulesYachtPt3BrowserNode);
        }


        public IModelFacade ModelFacade { get; }

        #endregion
        #region IModelConfigurable
        public IEnumerable<PanelViewModeEnum> SupportedModes { get; }
        public PanelViewModeEnum DefaultMode { get; }
        public bool IsModeSupported(PanelViewModeEnum mode)
        {
            return false;
        }

        [XmlIgnore]
        public bool IsSupportingLateLoading { get; set; }
        #endregion
        #region IDeletable Implementation


        /// <summary>
        /// should the child be able to be deleted
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="item1">The child to be deleted</param>
        /// <returns>true if deletable</returns>
        public bool CanDelete(object sender, object item1)
        {
            // Only another RulesPart qualifies; any other object, including null, gives false. An
            // item that is this part itself passes here but is refused by Delete.
            return item1 is RulesPart;
        }

        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="item2">An object representing who should be deleted.</param>
        /// <returns>False if the item is this object itself, otherwise true.</returns>
        public bool Delete(object sender, object item2)
        {
            RulesPart toBeDeleted;
            // The return value reports that the request was handled, not that anything was
            // removed. A non-RulesPart item, which the cast turns into null, or a declined prompt
            // still returns true. OnDeleted runs only after an actual removal.
            if (item2 == this)
            {
                return false;
            }
            toBeDeleted = item2 as RulesPart;
            if (Delete(toBeDeleted))
            {
                // Called without a deleted-object list, so OnDeleted publishes the short form of
                // the Removed message.
                OnDeleted();
            }
            return true;
        }

        /// <summary>
        /// Returns false for null without prompting. Otherwise it shows a modal yes/no warning
        /// naming the part and removes it only when the answer is Yes.
        /// </summary>
        protected bool Delete(RulesPart rud)
        {
            if (rud == null)
            {
                return false;
            }
            if (MessageBox.Show(string.Format("Delete the rules {0}?", rud.Name), "Delete", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                DeleteRulesCalculations(rud);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deletes the specified rulesCalculations.
        /// </summary>
        /// <param name="rud">The rulesCalculations.</param>
        public virtual void DeleteRulesCalculations(RulesPart rud)
        {
            // The part is removed from the workspace item list inside an undo scope, and Complete
            // is called before the using block disposes the scope. The method is virtual, so a
            // derived part can replace this removal.
            using (var undoScope = BeginUndoScope())
            {
                GetWorkspace().Items.Remove(rud);
                undoScope.Complete();
            }
        }

        /// <summary>
        /// Selects this part in its workspace, then publishes a Removed WorkspaceChanged message
        /// for the current plugin workspace. The deleted objects are attached only when a non-empty
        /// list is passed. No message is sent when no event aggregator is registered or the current
        /// workspace is not a PluginWorkspace.
        /// </summary>
        public void OnDeleted(List<object> deletedObjects = null)
        {
            var eventaggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            var pluginWorkspace = workspaceService.CurrentWorkspace as PluginWorkspace;
            // Selection happens before the null checks, so it takes place even when no message is
            // published.
            SetObjectAsSelected(this);
            if (eventaggregator != null && pluginWorkspace != null)
            {
                if (deletedObjects != null && deletedObjects.Count > 0)
                {
                    eventaggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Removed, pluginWorkspace, null, deletedObjects));
                }
                else
                {
                    eventaggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Removed, pluginWorkspace));
                }

            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// When the part is attached to a parent, it binds to scripting, registers in the data flow
        /// and joins the workspace item list. The Contains check keeps the part from being listed
        /// twice.
        /// </summary>
        protected override void OnAttached()
        {
            BindToScriptingService();
            RegisterInDataFlow(); 
            if (!GetWorkspace().Items.Contains(this))
                GetWorkspace().Items.Add(this);
        }

        protected override void OnDetaching()
        {
            // The part leaves the workspace item list before the base detach logic runs.
            GetWorkspace().Items.Remove(this);
            base.OnDetaching();
        }
        #endregion

        #region OnReceiveMessage

        /// <summary>
        /// This method is called when receives a new CategoryChanged message.
        /// </summary>
        /// <param name="obj">The Msg</param>
        private void OnCategoryChanged(CategoryChanged obj)
        {
            var myName = "RulesPart";

            if (obj.CategoryName != myName)
                return;
        }
        #endregion
        /// <summary>
        /// Set with the data read from storage. After GetBrowserView moves that data into Children,
        /// this returns null, and RulesDataChild is the way to reach the live data.
        /// </summary>
        public RulesData RulesData
        {
            get
            {
                return _rulesData;
            }
            set
            {
                _rulesData = value;
            }
        }
        /// <summary>
        /// Reads Children[0] as RulesData on first access and caches it. Later reads return the
        /// cached object even if Children changes, and reading before Children holds a RulesData
        /// fails.
        /// </summary>
        public RulesData RulesDataChild
        {
            get
            {
                if (_rulesDataChild == null)
                    _rulesDataChild = (RulesData) Children[0];
                return _rulesDataChild;
            }

        }
        /// <summary>
        /// Makes this part the workspace's current item and selects concept, which need not be this
        /// part. A part without a PluginWorkspace ancestor is left as it is.
        /// </summary>
        public void SetObjectAsSelected(Concept concept)
        {
            if (this == null)
            {
                return;
            }
            var workspace = this.GetAncestor<PluginWorkspace>();
            if (workspace != null)
            {
                workspace.CurrentItem = this;
                workspace.SelectionContext.SetSelected(concept);
            }
        }

        #region Folder
        private string _folderName;
        public string FolderName
        {
            get
            {
                return _folderName;
            }
            set
            {
                SetValue(ref _folderName, value, () => FolderName);
            }
        }
        #endregion
        #region Copy/paste and DataSetString
        /// <summary>
        /// Produces the snapshot string stored in a RuleSetEntry's DataSet. The part is saved to a
        /// memory stream, parsed as XML and stripped of the RulesData entry list under
        /// Children/Concept before it is returned. Any exception is written to the console and
        /// yields null, which callers then store as the entry's DataSet.
        /// </summary>
        public string WorkSpace2DataSetString()
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                // A memory stream is needed here: Save with a file stream calls this method
                // itself, so only a non-file stream keeps the two from calling each other in turn.
                Save(ms);
                ms.Position = 0;

                StreamReader reader = new StreamReader(ms);
                String xml = reader.ReadToEnd();

                XElement root = XElement.Parse(xml);
                // Only the first Concept element under Children is inspected. The null-conditional
                // chain returns the XML unchanged when any of these levels is missing.
                XElement children = root.Element("Children") ;
                XElement concept = children?.Element("Concept");
                XElement element = concept?.Element("RuleSetEntryList");
                // Removing the list keeps snapshots from nesting. Without it, each entry's
                // snapshot would embed every other entry's snapshot, and the stored text would
                // grow with every save.
                element?.Remove();
                return root.ToString();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// Loads the snapshot at dataSetIndex into the live RulesData. The entry list and the
        /// RuleSetEntry selection are kept, and the index must lie within RuleSetEntryList.
        /// </summary>
        /// <summary>Loads the snapshot of rulesdata's current entry into the live RulesData.</summary>
        public void DataSetString2Workspace(RulesData rulesdata)
        {
            // Looks up the selected entry's position with IndexOf and loads it with validation
            // off, because the overload's validate parameter defaults to false.
            DataSetString2Workspace(rulesdata, rulesdata.RuleSetEntryList.IndexOf(rulesdata.RuleSetEntry));
        }

        /// <summary>
        /// Loads entry dataSetIndex's snapshot by deserializing it into a separate RulesPart and
        /// giving that copy the live entry list and selection. The copy's RulesData is then copied
        /// into the live child, keeping the live RuleSetEntry, RuleSetEntryList and ActualItemList.
        /// The copied part itself is not kept after this method.
        /// </summary>
        public void DataSetString2Workspace(RulesData rulesdata, int dataSetIndex, bool validate = false)
        {
            // Validation is set to the validate argument for the duration of the load.
            this.RulesDataChild.IsPerformValidation = validate;
            System.IO.Stream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            // The stored XML string is written to a memory stream and rewound so the deserializer
            // reads it from the start. Flush is needed because StreamWriter buffers its output.
            writer.Write(rulesdata.RuleSetEntryList[dataSetIndex].DataSet);
            writer.Flush();
            stream.Seek(0, SeekOrigin.Begin);
            var ruleSetEntryList = rulesdata.RuleSetEntryList;
            // When the target entry is already selected, the old entry is whatever
            // GetOldRuleSetEntry returns; otherwise it is the current selection. Example: with A
            // selected, loading B gives old A and new B, while loading A again gives old from
            // GetOldRuleSetEntry and new A.
            var oldRuleSetEntry = rulesdata.RuleSetEntry == rulesdata.RuleSetEntryList[dataSetIndex]
                ? rulesdata.GetOldRuleSetEntry()
                : rulesdata.RuleSetEntry;
            var newRuleSetEntry = rulesdata.RuleSetEntryList[dataSetIndex];

            // The copy comes from the registered serialization service; only its RulesDataChild,
            // read from its own Children, is used afterwards.
            var deserialize = (RulesPart)ServiceContainer.Current.Resolve<IConceptCategorySerializationService>().Deserialize(typeof(RulesPart), stream);

            // The snapshot carries no entry list, because WorkSpace2DataSetString removed it, so
            // the live list's entries are appended to the copy's list here.
            foreach (RuleSetEntry ruleSetEntry in ruleSetEntryList)
                deserialize.RulesDataChild.RuleSetEntryList.Add(ruleSetEntry);

            // Setting old and then new without refresh leaves new as the selection, with old
            // assigned just before it. This is done on the copy and on the live data alike.
            deserialize.RulesDataChild.SetRuleSetEntryWithoutRefresh(oldRuleSetEntry);
            deserialize.RulesDataChild.SetRuleSetEntryWithoutRefresh(newRuleSetEntry);

            this.RulesDataChild.SetRuleSetEntryWithoutRefresh(oldRuleSetEntry);
            this.RulesDataChild.SetRuleSetEntryWithoutRefresh(newRuleSetEntry);

            // The named properties are left out of the copy, so the live entry list, the selection
            // just set and ActualItemList survive the load.
            this.RulesDataChild.SetRulesData(deserialize.RulesDataChild, new[] { "RuleSetEntry", "RuleSetEntryList", "ActualItemList" });
            // Validation is turned back on whatever validate was, so passing false only suppresses
            // it during the copy.
            this.RulesDataChild.IsPerformValidation = true;
        }
        #endregion

        /// <summary>
        /// Routes IWorkspaceItem.ScriptableName to the base concept's ScriptableName, so both names
        /// read and write one value.
        /// </summary>
        string IWorkspaceItem.ScriptableName
        {
            get { return base.ScriptableName; }
            set { base.ScriptableName = value; }
        }

        /// <summary>Nothing to prepare: the part's data is built by the New command or read by Open.</summary>
        void IWorkspaceItem.Initialize()
        {
        }
    }
}
