using System.Xml.Serialization;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// Base of the plugin model objects: a scriptable relational object that takes part in the
    /// data flow. Its services are those of the workspace it belongs to (its root ancestor), or of
    /// the current workspace while it is not attached to one.
    /// </summary>
    public abstract class PluginModelBase : ScriptableObject, IDataFlowSource, IDataFlowTarget
    {
        protected PluginModelBase()
        {
        }

        protected PluginModelBase(PluginModelBase parent, string name)
            : base(parent, name)
        {
        }

        public string ScriptableName { get; set; }

        [XmlIgnore]
        public IDataFlowEntry DataFlowEntry { get; set; }

        public void NotifyChanged()
        {
            DataFlowEntry?.NotifyChanged(this);
        }

        public void AddReference(IDataFlowSource source)
        {
            if (source == null) return;
            DataFlowEntry?.AddReference(source);
        }

        public virtual void PerformAction(IDataFlowSource[] sourceArray)
        {
        }

        public virtual void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
        }

        public virtual void RegisterInDataFlow(string group)
        {
            GetDataFlowService()?.Register(group, ScriptableName, this);
        }

        /// <summary>
        /// The object holding this one in the model tree, or null for a root.
        /// </summary>
        public IRelationalObject GetParent()
        {
            return RelationalObjectExtensions.GetParent(this);
        }

        public PluginWorkspace GetWorkspace()
        {
            return this as PluginWorkspace
                   ?? this.GetAncestor(a => a is PluginWorkspace) as PluginWorkspace
                   ?? PluginWorkspace.CurrentInstance();
        }

        protected IDataFlowService GetDataFlowService()
        {
            return GetWorkspace()?.GetDataFlowService() ?? DataFlowService.Service;
        }

        protected IScriptingService ScripService => GetScriptingService();

        /// <summary>
        /// Whether the workspace this object belongs to has its services.
        /// </summary>
        public virtual bool AreServicesInitialized()
        {
            return GetWorkspace()?.AreServicesInitialized() ?? false;
        }

        protected internal IGeometryAsyncService GetGeometryAsyncService()
        {
            return ServiceContainer.Current?.TryResolve<IGeometryAsyncService>();
        }

        /// <summary>
        /// Removes this object's script variable and those of its children.
        /// </summary>
        protected void UnbindFromScriptingService(IScriptingService scriptingService)
        {
            if (scriptingService == null) return;
            if (!string.IsNullOrEmpty(ScriptableName) && scriptingService.HasVariable(ScriptableName))
            {
                scriptingService.UnbindVariable(ScriptableName);
            }
            UnbindChildrenFromScriptingService(scriptingService);
        }

        protected void UnbindChildrenFromScriptingService(IScriptingService scriptingService)
        {
            foreach (var child in GetChildren().OfType<PluginModelBase>())
            {
                child.UnbindFromScriptingService(scriptingService);
            }
        }

        protected override string GetVariableName()
        {
            return ScriptableName;
        }

        protected override IJournalService GetJournalService()
        {
            return GetWorkspace()?.GetJournalService();
        }

        protected override IScriptBuilder GetScriptBuilder()
        {
            return GetWorkspace()?.GetScriptBuilder();
        }

        protected override IScriptingService GetScriptingService()
        {
            return GetWorkspace()?.GetScriptingService();
        }

        protected override IUndoRedoService GetUndoRedoService()
        {
            return GetWorkspace()?.GetUndoRedoService();
        }
    }
}
