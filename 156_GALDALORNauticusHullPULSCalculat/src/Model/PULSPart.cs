/*
 * Represents one PULS calculation as a workspace item: it shows itself and its pages in the
 * browser tree, saves itself as XML and keeps named rule sets, each holding an XML snapshot of the
 * part. The data assigned to PULSData is moved into Children on the first tree build, and from
 * then on RulesDataChild (Children[0]) is the live data the other methods use. Switching rule sets
 * round-trips through XML. WorkSpace2DataSetString serializes the part with its entry list
 * stripped, and DataSetString2Workspace deserializes such a snapshot into a temporary part and
 * copies its values into the live data.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{

    public class PULSPart : CompositeConcept, IConceptCategory, IWorkspaceItem, IHasChanged, IBrowserNodeProvider, IDeletable
    {
        /// <summary>
        /// Resolved in both constructors from the service container.
        /// </summary>
        private readonly IWorkspaceService _workspaceService;
        /// <summary>
        /// Holds data assigned through PULSData until GetBrowserView moves it into Children and
        /// sets this back to null.
        /// </summary>
        private PULSData _rulesData;
        /// <summary>
        /// Cache of Children[0], filled on the first read of RulesDataChild and not re-read
        /// afterwards.
        /// </summary>
        private PULSData _rulesDataChild;

        /// <summary>
        /// Excluded from XML, so a loaded part carries the time it was constructed.
        /// </summary>
        [XmlIgnore]
        public DateTime LastTimeActivated { get; set; } = DateTime.Now;
        /// <summary>
        /// Parameterless constructor, which XmlSerializer in PULSPartSerializer needs to create the
        /// part when reading.
        /// </summary>
        public PULSPart()
        {
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        /// <summary>
        /// Starts empty, so FileName reads ".rdpart" until a name is set.
        /// </summary>
        private string _fileName = "";

        public PULSPart(CompositeConcept parent, string name)
            : base(parent, name)
        {
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        public Guid NpsId { get; set; }

        public string Name { get; set; }

        public string Category { get { return "PULS"; } }

        /// <summary>
        /// The getter appends the extension once and stores it. "Deck" becomes "Deck.rdpart", and a
        /// name already ending in ".rdpart" is returned unchanged.
        /// </summary>
        public string FileName
        {
            get
            {
                if (!_fileName.EndsWith(".rdpart"))
                {
                    _fileName = _fileName + ".rdpart";
                }
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        private string _folderName;

        public string RelativePath { get { return Category; } }

        public string FolderName
        {
            get { return _folderName; }
            set
            {
                SetValue(ref _folderName, value, () => FolderName);
            }
        }

        /// <summary>
        /// Makes this part the workspace's current item and selects the given concept. Does nothing
        /// when the part has no PluginWorkspace ancestor.
        /// </summary>
        public void SetObjectAsSelected(Concept concept)

        {
            if (this == null)
                return;
            var workspace = this.GetAncestor<PluginWorkspace>();
            if (workspace != null)
            {
                workspace.CurrentItem = this;
                workspace.SelectionContext.SetSelected(concept);
            }
        }

        public StorageLevel StorageLevel { get; set; }

        public string ImageUri { get; set; }

        /// <summary>
        /// Builds this part's tree node in order. It collapses the node, makes sure the data sits
        /// in Children, guarantees a Default rule set, sets the icon, name and help context, and
        /// then adds the page nodes.
        /// </summary>
        public void GetBrowserView(IBrowserNode parentNode)
        {
            var parentNodeView = parentNode as BrowserNode;
            if (parentNodeView != null)
                parentNodeView.IsExpanded = false;

            // First build only: the assigned data becomes Children[0], named after the part.
            // PULSData then returns null, and the data is reached through RulesDataChild.
            if (PULSData != null && Children.Count == 0)
            {
                PULSData.ScriptableName = Name;
                Children.Add(PULSData);
                _rulesData = null;
            }

            // Requires Children[0] to be a PULSData at this point.
            ObservableCollection<PULSSetEntry> ruleSetEntryList = ((PULSData)Children[0]).RuleSetEntryList;
            // A part without rule sets gets a Default entry whose DataSet is a snapshot of the
            // current state, and that entry becomes the selected one.
            if (ruleSetEntryList.Count == 0)
            {
                string dataSet = WorkSpace2DataSetString();

                //if this part dos not have ruleset, add Default rule set base on RuleData file
                ruleSetEntryList.Add(new PULSSetEntry { Name = "Default", Description = "First Workspace, cannot be deleted", DataSet = dataSet });
                ((PULSData)Children[0]).PULSSetEntry = ruleSetEntryList[0];
            }

            parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_NewRules16.png";
            parentNode.Name = Name;
            parentNode.HelpContext = "X";

            AddChildBrowserNodes(parentNode);
        }

        /// <summary>
        /// Returns a new node on each call, always with the plain bullet icon, pointing back to
        /// this part as both its object and its workspace item.
        /// </summary>
        public IBrowserNode GetBrowserNode()
        {
            string activeImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png";

            return new BrowserNode
            {
                Name = Name,
                HelpContext = "Y",
                Object = this,
                WorkspaceItem = this,
                ImageUri = activeImageUri
            };
        }

        public void Open(Stream stream)
        {
        }

        /// <summary>
        /// Only file saves swap the data. Memory streams, as used by WorkSpace2DataSetString,
        /// serialize the current state directly, which also keeps that nested Save call out of this
        /// branch.
        /// </summary>
        public void Save(Stream stream)
        {
            int index = -1;
            if (stream is FileStream)
            {
                // Remember the selected rule set, write the current state into it, then load entry
                // 0 so the file's top-level values are the Default set's. Example: with three sets
                // and set 2 selected, set 2's DataSet is refreshed, set 0 is loaded, and the file
                // holds set 0's values plus all three entries.
                index = RulesDataChild.RuleSetEntryList.IndexOf(RulesDataChild.PULSSetEntry);
                RulesDataChild.PULSSetEntry.DataSet = WorkSpace2DataSetString();
                DataSetString2Workspace(RulesDataChild, 0);
            }

            var serializer = new DefaultConceptCategorySerializer<PULSPart>();
            serializer.Serialize(stream, this);

            if (stream is FileStream)
            {
                // Load the remembered set back and point both the combo selection and PULSSetEntry
                // at it, so after saving the user is on the set they were editing.
                DataSetString2Workspace(RulesDataChild, index);
                RulesDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(null);
                RulesDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(RulesDataChild.RuleSetEntryList[index]);
                RulesDataChild.PULSSetEntry = RulesDataChild.RuleSetEntryList[index];
            }
        }

        /// <summary>
        /// Always reports a change.
        /// </summary>
        public bool HasChanged()
        {
            return true;
        }

        /// <summary>
        /// Adds the unstiffened, stiffened, one 3D-result and the capacity-curve nodes, in that
        /// order. Each node's IsEnabled comes from its model, and disabled nodes get the grey
        /// bullet.
        /// </summary>
        public void AddChildBrowserNodes(IBrowserNode parentNode)
        {
            var workspace = _workspaceService.CurrentWorkspace;
            string imageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png";
            string grayImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bulletgray.png";

            var ws = this.GetAncestor<PluginWorkspace>();

            var unstiffenedPanelModelNode = new BrowserNode()
            {
                Name = "Unstiffened panel",
                HelpContext = "X_1",
                Object = RulesDataChild.PULSUnstiffenedPanelModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.PULSUnstiffenedPanelModel.IsEnabled()
            };
            unstiffenedPanelModelNode.ImageUri = unstiffenedPanelModelNode.IsEnabled ? imageUri : grayImageUri;

            parentNode.Children.Add(unstiffenedPanelModelNode);

            var stiffenedPanelModelNode = new BrowserNode()
            {
                Name = "Stiffened panel",
                HelpContext = "X_1",
                Object = RulesDataChild.PULSStiffenedPanelModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.PULSStiffenedPanelModel.IsEnabled()
            };
            stiffenedPanelModelNode.ImageUri = stiffenedPanelModelNode.IsEnabled ? imageUri : grayImageUri;

            parentNode.Children.Add(stiffenedPanelModelNode);

            // Only one 3D node is added: the plain one when its model is enabled (unstiffened data
            // or the debug flag), otherwise the stiffened one. With the debug flag on, the
            // stiffened 3D node is never listed. With stiffened data and the flag off, it is
            // listed and enabled.
            if (RulesDataChild.PULS3DResultModel.IsEnabled())
            {
                var button3DResultModelNode = new BrowserNode()
                {
                    Name = "3D Results",
                    HelpContext = "X_1",
                    Object = RulesDataChild.PULS3DResultModel,
                    WorkspaceItem = this,
                    IsEnabled = RulesDataChild.PULS3DResultModel.IsEnabled()
                };
                button3DResultModelNode.ImageUri = button3DResultModelNode.IsEnabled ? imageUri : grayImageUri;

                parentNode.Children.Add(button3DResultModelNode);
            }
            else
            {
                var button2Stiffened3DResultModelNode = new BrowserNode()
                {
                    Name = "3D Results stiffened",
                    HelpContext = "X_1",
                    Object = RulesDataChild.PULSStiffened3DResultModel,
                    WorkspaceItem = this,
                    IsEnabled = RulesDataChild.PULSStiffened3DResultModel.IsEnabled()
                };
                button2Stiffened3DResultModelNode.ImageUri = button2Stiffened3DResultModelNode.IsEnabled ? imageUri : grayImageUri;

                parentNode.Children.Add(button2Stiffened3DResultModelNode);
            }
            var capacityCurvesModelNode = new BrowserNode()
            {
                Name = "Capacity curves",
                HelpContext = "X_1",
                Object = RulesDataChild.PULSCapacityCurvesModel,
                WorkspaceItem = this,
                IsEnabled = RulesDataChild.PULSCapacityCurvesModel.IsEnabled()
            };
            capacityCurvesModelNode.ImageUri = capacityCurvesModelNode.IsEnabled ? imageUri : grayImageUri;

            parentNode.Children.Add(capacityCurvesModelNode);
        }

        /// <summary>
        /// Hooks up scripting and data flow, then adds the part to the workspace items unless it is
        /// already there, so attaching again does not list it twice.
        /// </summary>
        protected override void OnAttached()
        {
            BindToScriptingService(null);
            base.RegisterInDataFlow();
            if (!base.GetWorkspace().Items.Contains(this))
                base.GetWorkspace().Items.Add(this);
        }

        /// <summary>
        /// Takes the part off the workspace items before base detaching runs.
        /// </summary>
        protected override void OnDetaching()
        {
            PluginWorkspace workspace = base.GetWorkspace();
            workspace.Items.Remove(this);
            base.OnDetaching();
        }

        void OnCategoryChanged(CategoryChanged obj)
        {
            if (obj.CategoryName != "PULSPart")
                return;
        }

        public IModelFacade ModelFacade
        {
            get;
        }

        public PULSData PULSData
        {
            get { return _rulesData; }
            set { _rulesData = value; }
        }

        public PULSData RulesDataChild
        {
            get
            {
                if (_rulesDataChild == null)
                {
                    _rulesDataChild = (PULSData)Children[0];
                }
                return _rulesDataChild;
            }
        }

        public IEnumerable<PanelViewModeEnum> SupportedModes
        {
            get;
        }

        public PanelViewModeEnum DefaultMode
        {
            get;
        }

        /// <summary>
        /// No panel view mode is supported.
        /// </summary>
        public bool IsModeSupported(PanelViewModeEnum mode) { return false; }

        public bool IsSupportingLateLoading
        {
            get;
            set;
        }

        /// <summary>
        /// True for every PULSPart, this one included. Delete is where deleting this part itself is
        /// refused.
        /// </summary>
        public bool CanDelete(object sender, object item1)
        {
            return item1 is PULSPart;
        }

        /// <summary>
        /// Returns false only when asked to delete this part itself. For any other item it returns
        /// true, whether the user confirms, declines, or the item is not a PULSPart. OnDeleted runs
        /// only after a confirmed removal.
        /// </summary>
        public bool Delete(object sender, object item2)
        {
            if (item2 == this)
                return false;

            var childRud = item2 as PULSPart;

            if (Delete(childRud))
                OnDeleted();

            return true;
        }

        /// <summary>
        /// A null part returns false without a prompt. Otherwise a Yes/No warning box asks first,
        /// and the part is removed only on Yes.
        /// </summary>
        protected bool Delete(PULSPart rud)
        {
            if (rud == null)
                return false;

            if (MessageBox.Show(string.Format("Delete the rules {0}?", rud.Name), "Delete", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                DeleteRulesCalculations(rud);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the part from the workspace items inside an undo scope that is completed before
        /// it is disposed.
        /// </summary>
        public virtual void DeleteRulesCalculations(PULSPart rud)
        {
            using (var undoScope = base.BeginUndoScope())
            {
                GetWorkspace().Items.Remove(rud);
                undoScope.Complete();
            }
        }

        /// <summary>
        /// Reselects this part, then publishes GroupDeleted, with the deleted objects if a
        /// non-empty list is given and without them otherwise. Nothing is published when the
        /// aggregator or a PluginWorkspace cannot be resolved.
        /// </summary>
        public void OnDeleted(List<object> deletedObjects = null)
        {
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

            SetObjectAsSelected(this);

            if (eventAggregator != null && workspace != null)
            {
                if (deletedObjects != null && deletedObjects.Count > 0)
                {
                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.GroupDeleted, workspace, null, deletedObjects));
                }
                else
                {
                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.GroupDeleted, workspace));
                }
            }
        }

        /// <summary>
        /// Serializes the part to XML in memory and returns it as a rule-set snapshot, or null if
        /// any step throws.
        /// </summary>
        public string WorkSpace2DataSetString()
        {
            try
            {
                var msIn = new MemoryStream();

                Save(msIn);
                msIn.Position = 0;
                var tr = new StreamReader(msIn);
                string textData = tr.ReadToEnd();
                var doc = System.Xml.Linq.XElement.Parse(textData);
                // The entry list is dropped from the snapshot so no entry's DataSet holds the
                // other entries' snapshots, which would otherwise nest deeper on every save. If
                // any element along the path is missing, the XML is left as is.
                doc.Element("Children")?.Element("Concept")?.Element("RuleSetEntryList")?.Remove();
                return doc.ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// Loads the snapshot at dataSetIndex into the live data. It deserializes the snapshot into
        /// a temporary part and gives that part the full entry list the snapshot lacks. It then
        /// copies the values over, keeping the live PULSSetEntry, RuleSetEntryList and
        /// ActualItemList.
        /// </summary>
        public void DataSetString2Workspace(PULSData PULSData, int dataSetIndex, bool validate = false)
        {
            // Validation follows validate during the load and is switched back on at the end
            // whatever validate was.
            RulesDataChild.IsPerformValidation = validate;

            Stream stream = new MemoryStream();
            StreamWriter streamWriter = new StreamWriter(stream);
            streamWriter.Write(PULSData.RuleSetEntryList[dataSetIndex].DataSet);
            streamWriter.Flush();
            stream.Seek(0, SeekOrigin.Begin);

            ObservableCollection<PULSSetEntry> ruleSetEntryList = PULSData.RuleSetEntryList;
            // When the target is already selected, the previous entry comes from
            // GetOldRuleSetEntry; otherwise it is the current selection. Example: Save with set 2
            // selected and index 0 gives old set 2 and new set 0.
            PULSSetEntry oldEntry = (PULSData.PULSSetEntry == PULSData.RuleSetEntryList[dataSetIndex]) ? PULSData.GetOldRuleSetEntry() : PULSData.PULSSetEntry;
            PULSSetEntry newEntry = PULSData.RuleSetEntryList[dataSetIndex];

            var serializationService = ServiceContainer.Current.Resolve<IConceptCategorySerializationService>();
            var pluginWorkSpace = (PULSPart)serializationService.Deserialize(typeof(PULSPart), stream);

            foreach (PULSSetEntry item in ruleSetEntryList)
            {
                pluginWorkSpace.RulesDataChild.RuleSetEntryList.Add(item);
            }
            // Old and then new is set on both the temporary and the live data without refresh, so
            // both agree on the selection before values are copied.
            pluginWorkSpace.RulesDataChild.SetRuleSetEntryWithoutRefresh(oldEntry);
            pluginWorkSpace.RulesDataChild.SetRuleSetEntryWithoutRefresh(newEntry);

            RulesDataChild.SetRuleSetEntryWithoutRefresh(oldEntry);
            RulesDataChild.SetRuleSetEntryWithoutRefresh(newEntry);

            RulesDataChild.SetRulesData(pluginWorkSpace.RulesDataChild, new string[] { "PULSSetEntry", "RuleSetEntryList", "ActualItemList" });

            RulesDataChild.IsPerformValidation = true;
        }


        string IWorkspaceItem.ScriptableName
        {
            get
            {
                return ScriptableName;
            }
            set
            {
                ScriptableName = value;
            }
        }

        /// <summary>
        /// The part is set up by its constructor and Open; the plugin interface's Initialize has nothing to add.
        /// </summary>
        void IWorkspaceItem.Initialize()
        {
        }
    }
}
