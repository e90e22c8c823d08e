/*
 * Base for workspace model items that carry a scriptable name and keep it bound in the scripting
 * service. A concept built with a parent adds itself to that parent inside an initialization scope
 * and then records an undo step. Attaching binds the concept and its descendants as script
 * variables; detaching moves any selection to the parent and then unbinds the concept.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.Plugin.Service.Model
{
	public abstract class Concept : WorkspaceObject
	{
		[XmlIgnore]
		public WorkspaceItemXml ItemForLateLoading { get; set; }

		public ExternalReference ExternalReference { get; set; }

		#region Ctor

		protected Concept()
		{
		}

		protected Concept(CompositeConcept parent, string name) : base(parent, name)
		{
			// The name is set before the concept joins its parent, since scripting binding uses
			// this name.
			ScriptableName = name;
			if (parent != null)
			{
				var undoRedoService = parent.GetUndoRedoService();
				using (new InitializationScope(undoRedoService, parent.GetDataFlowService(), parent.GetJournalService(), parent.GetGeometryAsyncService()))
				{
					((ICompositeConcept)parent).Add(this);
				}

				// The undo step records the last child index, which is the slot the concept was
				// just appended to; with no undo service, or with an empty list, nothing is
				// recorded.
				if (undoRedoService != null && parent.Children.Count > 0)
				{
					undoRedoService.AddUndoRedoAction(new NewInstanceUndoRedoAction(parent, parent.Children, this, parent.Children.Count - 1, name));
				}
			}
		}

		#endregion Ctor

		#region Methods

		protected override string GetVariableName()
		{
			return this.ScriptableName;
		}

		protected override void OnDetaching()
		{
			var workspace = this.GetAncestor<PluginWorkspace>();
			if (workspace != null && workspace.SelectionContext.SelectedObjects.Contains(this))
			{
				// The selection moves to the parent before the item leaves the tree, so the
				// selection does not keep pointing at the detached item.
				workspace.SelectionContext.SetSelected(this.GetParent());
			}

			base.OnDetaching();
			UnbindFromScriptingService(GetScriptingService());
		}

		protected override void OnAttached()
		{
			BindToScriptingService(GetScriptingService());
			base.OnAttached();
		}

		protected void BindToScriptingService(IScriptingService scriptingService = null)
		{
			if (scriptingService == null)
				scriptingService = GetScriptingService();

			// A name that is already bound is left alone, so binding again does not replace the
			// existing variable.
			if (ScriptableName != null && !scriptingService.HasVariable(ScriptableName))
				scriptingService.BindVariable(ScriptableName, this);

			var workspaceItemWithDataFlow = this as IWorkspaceItemScriptingAndDataFlowBlockable;
			// A blocking item is still bound itself, but its children are not visited.
			if (workspaceItemWithDataFlow != null && workspaceItemWithDataFlow.BlockRegistrationToScriptingAndDataFlow)
				return;

			foreach (var child in GetChildren().OfType<Concept>())
			{
				child.BindToScriptingService(scriptingService);
			}
		}

		protected override IScriptingService GetScriptingService()
		{
			return ServiceContainer.Current.Resolve<IScriptingService>();
		}

		protected ScriptingService GetScriptingService2()
		{
			// Returns null when the resolved service is not the concrete ScriptingService type.
			return GetScriptingService() as ScriptingService;
		}

		public void SetObjectAsSelected()
		{
			PluginWorkspace workspace = this.GetAncestor<PluginWorkspace>();
			if (workspace != null)
			{
				if (this is IWorkspaceItem)
				{
					workspace.CurrentItem = this as IWorkspaceItem;
				}
				workspace.SelectionContext.SetSelected(this);
			}
		}

		#endregion Methods
	}
}
