/*
 * WindowPart is one window calculation held as a workspace item, with its WindowData stored as the
 * first child concept. It builds its browser node and two child nodes, "Example" and
 * "Calculation", which point at models inside that WindowData and are greyed out when disabled.
 * Save writes the part as XML through a generic serializer. WorkSpace2DataSetString reuses that
 * output, minus the rule set list, as a dataset string, and DataSetString2Workspace reads such a
 * string back from a rule set entry into the live WindowData. Deletion asks for confirmation,
 * removes the part from the workspace items inside an undo scope, and publishes a workspace
 * change. Attaching and detaching keep the workspace item list in step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using System.Linq.Expressions;

using System.ComponentModel;
using System.Xml.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.GenericDataControl;
using System.IO;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers;
using System.Collections.ObjectModel;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model
{
    [XmlInclude(typeof(WindowData))]
    public class WindowPart : CompositeConcept, IConceptCategory, IWorkspaceItem, IHasChanged, IBrowserNodeProvider, IDeletable
    {
        /// <summary>
        /// A cache of Children[0], filled on first access by WindowDataChild.
        /// </summary>
        private WindowData _windowDataChild;
        /// <summary>
        /// Resolved in both constructors and read by AddChildBrowserNodes.
        /// </summary>
        private readonly IWorkspaceService _workspaceService;

        public Guid NpsId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The category string also serves as RelativePath.
        /// </summary>
        public string Category { get { return "Window"; } }
        private string _fileName = "";
        public string FileName { get { return _fileName; } set { _fileName = value; } }
        public string RelativePath { get { return Category; } }
        public DateTime LastTimeActivated { get; set; } = DateTime.Now;
        public StorageLevel StorageLevel { get; set; }
        public string ImageUri { get; set; }

        /// <summary>
        /// Collapses the node when it is a concrete BrowserNode, sets the icon and name, then
        /// appends the Example and Calculation children. A null Name is formatted as an empty
        /// string.
        /// </summary>
        public void GetBrowserView(IBrowserNode parentNode)
        {
            if (parentNode is GALDALOR.Commons.Plugin.Model.BrowserNode node)
            {
                node.IsExpanded = false;
            }
            parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_NewWindow16.png";
            parentNode.Name = string.Format("{0}", Name);
            parentNode.HelpContext = "CTT";
            AddChildBrowserNodes(parentNode);
        }

        public IBrowserNode GetBrowserNode()
        {
            var browserNode = new BrowserNode
            {
                Name = Name,
                HelpContext = "Y",
                Object = this,
                WorkspaceItem = this,
                ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png",
            };
            return browserNode;
        }


        public void Open(Stream stream)
        {
        }

        /// <summary>
        /// Serializes with DefaultConceptCategorySerializer&lt;WindowPart&gt; rather than
        /// WindowPartSerializer. WorkSpace2DataSetString parses this output as XML.
        /// </summary>
        public void Save(Stream stream)
        {
            IConceptCategorySerializer myCunstomSerilazer = new DefaultConceptCategorySerializer<WindowPart>();
            myCunstomSerilazer.Serialize(stream, this);
        }

        /// <summary>
        /// Reports a change on every call, whatever the actual state.
        /// </summary>
        public bool HasChanged()
        {
            return true;
        }

        /// <summary>
        /// Requires WindowDataChild and both its ExampleModel and CalcModel to be present. Each
        /// child node takes its enabled state from the model's IsEnabled(), and that state picks
        /// the normal or grey bullet icon.
        /// </summary>
        public void AddChildBrowserNodes(IBrowserNode parentNode)
        {
            var workspace = _workspaceService.CurrentWorkspace;
            var currentNode = RelationalObjectExtensions.GetAncestor<PluginWorkspace>(this, false);

            var exampleNode = new BrowserNode
            {
                Name = "Example",
                HelpContext = "X_3_3_2_2_1",
                Object = this.WindowDataChild.ExampleModel,
                WorkspaceItem = this,
                IsEnabled = this.WindowDataChild.ExampleModel.IsEnabled(),
            };
            exampleNode.ImageUri = exampleNode.IsEnabled ?
                "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png" :
                "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bulletgray.png";
            
            parentNode.Children.Add(exampleNode);

            var calculationNode = new BrowserNode
            {
                Name = "Calculation",
                HelpContext = "W_1",
                Object = this.WindowDataChild.CalcModel,
                WorkspaceItem = this,
                IsEnabled = this.WindowDataChild.CalcModel.IsEnabled(),
            };
            calculationNode.ImageUri = calculationNode.IsEnabled ?
                "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png" :
                "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bulletgray.png";
            parentNode.Children.Add(calculationNode);
        }

        public IModelFacade ModelFacade { get; }
        public IEnumerable<PanelViewModeEnum> SupportedModes { get; }
        public PanelViewModeEnum DefaultMode { get; }
        /// <summary>
        /// No panel view mode is supported, whatever is passed in.
        /// </summary>
        public bool IsModeSupported(PanelViewModeEnum mode)
        {
            return false;
        }


        public bool IsSupportingLateLoading { get; set; }

        /// <summary>
        /// Accepts any WindowPart, including this one, although Delete refuses to remove this part
        /// itself.
        /// </summary>
        public bool CanDelete(object sender, object item)
        {
            return item is WindowPart;
        }

        /// <summary>
        /// Returns false only when asked to delete itself. Otherwise it returns true, even when the
        /// user declines or the item is not a WindowPart. OnDeleted runs only after a confirmed
        /// removal.
        /// </summary>
        public bool Delete(object sender, object item)
        {
            if (item == this)
            {
                return false;
            }

            var windowCalc = item as WindowPart;

            if (Delete(windowCalc))
            {
                OnDeleted();
            }

            return true;
        }


        /// <summary>
        /// Asks for confirmation and deletes the given window calculation
        /// </summary>
        protected bool Delete(WindowPart windowCalc)
        {
            // An item that is not a WindowPart reaches this point as null through the 'as' cast.
            if (windowCalc == null)
            {
                return false;
            }
            // Any answer other than Yes, including closing the box, aborts the deletion.
            if (MessageBox.Show(string.Format("Delete the window calculation {0}?", windowCalc.Name), "Delete", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return false;

            DeleteWindowCalculations(windowCalc);

            return true;
        }

        /// <summary>
        /// Removes the given window calculation from the workspace in an undo scope
        /// </summary>
        public virtual void DeleteWindowCalculations(WindowPart windowCalc)
        {
            // Complete is reached only if Remove returns normally, so an exception leaves the undo
            // scope uncompleted.
            using (var transactionscope = BeginUndoScope(null, null))
            {
                GetWorkspace().Items.Remove(windowCalc);
                transactionscope.Complete();
            }
        }

        /// <summary>
        /// Saves to memory, parses the XML and strips the RuleSetEntryList element under
        /// Children/Concept, so the dataset string does not embed the list. The null-conditional
        /// chain makes a missing path a no-op. Any exception is written to the console and null is
        /// returned.
        /// </summary>
        public string WorkSpace2DataSetString()
        {
            try
            {
                var stream = new MemoryStream();
                Save(stream);
                // Rewinds the stream so that the reader starts at the beginning of the saved XML.
                stream.Position = 0;
                XElement root = XElement.Parse(new StreamReader(stream).ReadToEnd());
                root.Element("Children")?.Element("Concept")?.Element("RuleSetEntryList")?.Remove();
                return root.ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// Replaces the live WindowData values with the dataset stored in the rule set entry at
        /// dataSetIndex. An index outside the list throws from the collection indexer. Validation
        /// follows the validate argument during the load and is switched back on only on normal
        /// completion.
        /// </summary>
        public void DataSetString2Workspace(WindowData rulesdata, int dataSetIndex, bool validate = false)
        {
            this.WindowDataChild.IsPerformValidation = validate;

            System.IO.Stream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(rulesdata.RuleSetEntryList[dataSetIndex].DataSet);
            writer.Flush();
            stream.Seek(0, SeekOrigin.Begin);

            ObservableCollection<RuleSetEntry> ruleSetEntries = rulesdata.RuleSetEntryList;
            // If the target entry is already the selected one, the entry selected before it
            // (GetOldRuleSetEntry) is used as the previous one. Otherwise the current selection
            // is.
            RuleSetEntry previousEntry = ReferenceEquals(rulesdata.RuleSetEntry, rulesdata.RuleSetEntryList[dataSetIndex])
                ? rulesdata.GetOldRuleSetEntry()
                : rulesdata.RuleSetEntry;
            RuleSetEntry selectedEntry = rulesdata.RuleSetEntryList[dataSetIndex];

            var tTempWindow = (WindowPart)ServiceContainer.Current.Resolve<IConceptCategorySerializationService>().Deserialize(typeof(WindowPart), stream);
            // The deserialized copy has no rule set list, because WorkSpace2DataSetString removed
            // it, so the full list is copied in before entries are selected on it.
            foreach (RuleSetEntry entry in ruleSetEntries)
            {
                tTempWindow.WindowDataChild.RuleSetEntryList.Add(entry);
            }

            // Previous is set before selected on both objects, so the selected entry ends up
            // current on each.
            tTempWindow.WindowDataChild.SetRuleSetEntryWithoutRefresh(previousEntry);
            tTempWindow.WindowDataChild.SetRuleSetEntryWithoutRefresh(selectedEntry);
            this.WindowDataChild.SetRuleSetEntryWithoutRefresh(previousEntry);
            this.WindowDataChild.SetRuleSetEntryWithoutRefresh(selectedEntry);

            // Copies values from the temporary part into the live WindowData, leaving the rule set
            // selection, the rule set list and ActualItemList as they are.
            this.WindowDataChild.SetRulesData(tTempWindow.WindowDataChild,
                new string[] {"RuleSetEntry", "RuleSetEntryList", "ActualItemList"});

            this.WindowDataChild.IsPerformValidation = true;
        }

        /// <summary>
        /// Selects this part, then publishes a Removed workspace change, carrying deletedObjects
        /// only when the list is non-empty. Nothing is published if the event aggregator or a
        /// PluginWorkspace cannot be resolved.
        /// </summary>
        public void OnDeleted(List<object> deletedObjects = null)
        {
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;

            SetObjectAsSelected(this);

            if (eventAggregator != null && workspace != null)
            {
                if (deletedObjects != null && deletedObjects.Count > 0)
                {
                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Removed, workspace, null, deletedObjects));
                }
                else
                {
                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Removed, workspace));
                }
            }
        }

        /// <summary>
        /// The Contains check keeps a repeated attach from listing the part twice.
        /// </summary>
        protected override void OnAttached()
        {
            base.BindToScriptingService();
            base.RegisterInDataFlow();
            if (!GetWorkspace().Items.Contains(this))
            {
                GetWorkspace().Items.Add(this);
            }
        }

        /// <summary>
        /// The part is removed from the workspace items before the base class detaches it.
        /// </summary>
        protected override void OnDetaching()
        {
            GetWorkspace().Items.Remove(this);
            base.OnDetaching();
        }

        private void OnCategoryChanged(CategoryChanged obj)
        {
            if (obj.CategoryName == "WindowPart")
            {

            }
        }


        /// <summary>
        /// Depends on the first child being the WindowData, otherwise the cast fails. Once cached,
        /// later changes to Children are not seen.
        /// </summary>
        [XmlIgnore]
        public WindowData WindowDataChild
        {
            get
            {
                if (_windowDataChild == null)
                {
                    _windowDataChild = (WindowData)Children[0];
                }
                return _windowDataChild;
            }
        }
        /// <summary>
        /// Both constructors resolve the workspace service from the global service container, so
        /// the container must be set up before a part is created.
        /// </summary>
        public WindowPart()
            : base()
        {
            this._workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        public WindowPart(CompositeConcept parent, string name)
            : base(parent, name)
        {
            this._workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        private string _folderName;
        public string FolderName
        {
            get
            {
                return _folderName;
            }
            set
            {
                SetValue(ref _folderName, value, () => this.FolderName);
            }
        }

        /// <summary>
        /// Finds the nearest PluginWorkspace ancestor, makes this part its current item and selects
        /// the given concept. Nothing happens when there is no such ancestor.
        /// </summary>
        public void SetObjectAsSelected(Concept concept)
        {
            if (this == null) return;
            var tCurrentNode = RelationalObjectExtensions.GetAncestor<PluginWorkspace>(this, false);
            if (tCurrentNode != null)
            {
                tCurrentNode.CurrentItem = this;
                tCurrentNode.SelectionContext.SetSelected(concept);
            }
        }

        /// <summary>
        /// The explicit interface member forwards to the inherited ScriptableName.
        /// </summary>
        string IWorkspaceItem.ScriptableName { get => ScriptableName; set => ScriptableName = value; }

        /// <summary>Nothing to prepare: the part's data is built by the New command or read by Open.</summary>
        void IWorkspaceItem.Initialize()
        {
        }
    }
}
