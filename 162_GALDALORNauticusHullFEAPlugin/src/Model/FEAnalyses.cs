/*
 * Workspace category that groups FEAnalysis children, shows them in the browser under "GeniE
 * exports" and saves itself as FEAnalyses.xml. On attach it binds to scripting, registers in data
 * flow and adds itself to the workspace items; on detach it removes itself. Deletion runs through
 * IDeletable. CanDelete accepts FEAnalysis items, and Delete asks the user to confirm. It then
 * removes the child inside an undo scope and finally selects this category and publishes a
 * workspace Removed event.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.Annotations;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Services;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{

	/// <summary>
	/// Registers FEAnalysis and GeneralSettings with XmlSerializer so instances of them in this
	/// object's graph can be written and read.
	/// </summary>
	[XmlInclude(typeof(FEAnalysis))]
	[XmlInclude(typeof(GeneralSettings))]
    public class FEAnalyses : CompositeConcept, IConceptCategory, IWorkspaceItem, IHasChanged, IDeletable
    {
        #region Constructors           
        /// <summary>
        /// Both constructors set FileName to FEAnalyses.xml; the parameterless one is the one
        /// XmlSerializer uses.
        /// </summary>
        public FEAnalyses() 
        {
            FileName = "FEAnalyses.xml";
        }

        public FEAnalyses(CompositeConcept parent, string name) : base(parent, name) 
        {
            FileName = "FEAnalyses.xml";
        }

        #endregion Constructors

        #region Properties

        public Guid NpsId { get; set; }

        public string Category
        {
            get { return "Analyses"; }
        }

        public string FileName { get; set; }

        public string ImageUri { get; set; }

        public string Name 
        {
            get { return "FEAnalyses"; }
            // The name is fixed, and the setter discards any value, including one read back from
            // XML.
            set {}
        }

        public string RelativePath
        {
            get { return "FEAnalyses"; }
        }

        public StorageLevel StorageLevel { get; set; }

        /// <summary>
        /// Fills the given browser node. It expands the node when it is a BrowserNode, then sets
        /// the icon, title and help context. If any FEAnalysis children exist, it appends one child
        /// node per analysis.
        /// </summary>
        public void GetBrowserView(IBrowserNode parentNode)
        {
            var node = parentNode as BrowserNode;
            if (node != null)
                node.IsExpanded = true;

            parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png";
            parentNode.Name = "GeniE exports";
            parentNode.HelpContext = "7_2";
            if (FEAnalysesList.Any())
                AddNode(Enumerable.Cast<IBrowserNodeProvider>(FEAnalysesList).ToList(), parentNode as BrowserNode);
        }

        [XmlIgnore]
        public List<FEAnalysis> FEAnalysesList
        {
            // Built from Children on every access as a new list, so adding to it does not add
            // children.
            get
            {
                return Children.OfType<FEAnalysis>().ToList();
            }
        }
        private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum>{PanelViewModeEnum.Instance};

        public void Open(Stream stream) { }

        /// <summary>
        /// Appends each provider's node to parentNode.Children in list order.
        /// </summary>
        private static void AddNode<T>(List<T> objects, BrowserNode parentNode)
            where T : IBrowserNodeProvider
        {
            foreach (T iObj in objects)
            {
                parentNode.Children.Add(iObj.GetBrowserNode());
            }
        }

        public IModelFacade ModelFacade
        {
            get { return null; }
        }

        public void Save(Stream stream)
        {
            // Writes this category into the stream through the generic category serializer for
            // FEAnalyses.
            IConceptCategorySerializer serializer = new DefaultConceptCategorySerializer<FEAnalyses>();
            serializer.Serialize(stream, this);
        }

        public bool HasChanged()
        {
            // Returns true unconditionally, because no change tracking is kept.
            return true;
        }

        protected override void OnAttached()
        {

            // Binding and data-flow registration run before the workspace check. The Contains test
            // keeps the object from being listed twice.
            BindToScriptingService();
            RegisterInDataFlow();
            
            // Ensure the item exists in the workspace
            if (!GetWorkspace().Items.Contains(this))
            {
                GetWorkspace().Items.Add(this);
            }
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {

        }

        protected override void OnDetaching()
        {
            // Removes itself from the workspace items before the base detach logic runs, undoing
            // the add made in OnAttached.
            GetWorkspace().Items.Remove(this);
            base.OnDetaching();
        }

        #region IPanelWorkspaceModel

        public IEnumerable<PanelViewModeEnum> SupportedModes
        {
            get { return _supportedModes; }
        }

        public PanelViewModeEnum DefaultMode
        {
            get { return PanelViewModeEnum.Instance; }
        }

        public bool IsModeSupported(PanelViewModeEnum mode)
        {
            // Instance is the only mode in the list, so this is true just for that mode.
            return SupportedModes.Contains(mode);
        }

        #endregion IPanelWorkspaceModel

        #region ILateLoadingWorkspaceModel

        [XmlIgnore]
        public DateTime LastTimeActivated { get; set; }
        public bool IsSupportingLateLoading { get; set; }

        #endregion ILateLoadingWorkspaceModel

        #region IDeletable

        public bool CanDelete(object sender, object item)
        {
            // Only FEAnalysis items can be deleted; the category itself cannot.
            return (item is FEAnalysis);
        }

        /// <summary>
        /// Returns true for any item other than this object, whether or not anything was removed. A
        /// non-FEAnalysis item casts to null and nothing happens. OnDeleted runs only when the user
        /// confirmed and the child was removed.
        /// </summary>
        public bool Delete(object sender, object item)
        {
            if (item == this)
                return false;

            FEAnalysis fea = item as FEAnalysis;
            bool deleted = Delete(fea);

            if (deleted)
                OnDeleted();

            return true;
        }

        /// <summary>
        /// Shows a modal Yes/No box naming the export. Answering No leaves the children unchanged
        /// and returns false.
        /// </summary>
        protected bool Delete(FEAnalysis fea)
        {
            if (fea == null)
                return false;

            if (MessageBox.Show(string.Format("Delete the GeniE export {0}?", fea.Name), "Delete", MessageBoxButton.YesNo
                       , MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                DeleteFEAnalyses(fea);
                return true;
            }
                
            return false;
        }

        public virtual void DeleteFEAnalyses(FEAnalysis fea)
        {
            // The removal is made inside an undo scope and committed with Complete.
            using (var ut = BeginUndoScope())
            {
                Children.Remove(fea);
                ut.Complete();
            }
        }

        /// <summary>
        /// Selects this category, then publishes a Removed workspace change if both the event
        /// aggregator and a PluginWorkspace current workspace resolve. Deleted objects are attached
        /// only when a non-empty list is passed, and Delete passes none.
        /// </summary>
        public void OnDeleted(List<object> deletedObjects = null)
        {
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            SetObjectAsSelected(this);
            if (eventAggregator != null && workspace != null)
            {
                if (deletedObjects != null && deletedObjects.Count > 0 )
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
        /// Works through this object's PluginWorkspace ancestor. The ancestor's current item
        /// becomes this category, while the concept argument becomes the selected object. Without
        /// such an ancestor nothing happens.
        /// </summary>
        public void SetObjectAsSelected(Concept concept)
        {
            var workspace = this.GetAncestor<PluginWorkspace>();
            if (workspace != null)
            {
                workspace.CurrentItem = this;
                workspace.SelectionContext.SetSelected(concept);
            }
        }

        #endregion IDeletable
        /// <summary>
        /// Explicit interface member that forwards to the base ScriptableName.
        /// </summary>
        string IWorkspaceItem.ScriptableName
        {
            get { return base.ScriptableName; }
            set { base.ScriptableName = value; }
        }

        /// <summary>Nothing to prepare: the analyses are created by the New command or read from FEAnalyses.xml.</summary>
        void IWorkspaceItem.Initialize()
        {
        }
    }

        #endregion Properties
    }
