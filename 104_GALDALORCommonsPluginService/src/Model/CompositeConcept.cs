/*
 * Manages concepts that own child concepts, kept in a relational list that is created on first
 * read. A child joins either through the explicit interface Add, which first checks the
 * overridable CanAdd, or through CreateChild, which builds it with the workspace service and then
 * registers it with the data flow and scripting services. The other methods undo those
 * registrations when items are deleted and record an undo step for a new instance.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.Plugin.Service.Model
{
	public abstract class CompositeConcept : Concept, ICompositeConcept
	{
		RelationalList<Concept> children;

		#region Ctor

		protected CompositeConcept()
		{
		}

		protected CompositeConcept(CompositeConcept parent, string name) : base(parent, name)
		{
		}

		#endregion Ctor

		#region Properties

		public RelationalList<Concept> Children
		{
			// The list is built on first read and reused after that; it is given its owner and an
			// accessor back to this property.
			get { return children ?? (children = new RelationalList<Concept>(this, () => Children, true)); }
		}

		#endregion Properties

		#region Methods

		public virtual bool CanAdd(System.Type childType, bool throwException = false)
		{
			return true;
		}

		void ICompositeConcept.Add(Concept concept)
		{
			// Passing true asks CanAdd to throw rather than return false for a rejected type; the
			// base version accepts every type.
			if (CanAdd(concept.GetType(), true))
			{
				AddChild(concept);
			}
		}

		protected virtual void AddChild(Concept concept)
		{
			Children.Add(concept);
		}

		IWorkspaceService _workspaceService;

		IScriptingService _scriptingService;

		protected T CreateChild<T>(string name, string dataFlowGroupName, bool forceSuggestedName = false) where T : Concept
		{
			var parent = this;

			// Each service is resolved once per instance and cached in a field, but the data flow
			// service sits in a shared static slot, so the first resolve serves every concept.
			if (_workspaceService == null)
			{
				_workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();				
			}

			if (DataFlowService.Service == null)
			{
				DataFlowService.Service = ServiceContainer.Current.Resolve<IDataFlowService>();
			}

			if (_scriptingService == null)
			{
                this._scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();
            }

            var child = _workspaceService.CreateConcept<T>(parent, name, forceSuggestedName);
			// The child is registered only after it is created because both registrations use its
			// ScriptableName.
			DataFlowService.Service.Register(dataFlowGroupName, child.ScriptableName, child);
			
			_scriptingService.BindVariable(child.ScriptableName, child);

			return child;
		}

		/// <summary>
		/// Clear all the children of CompositeConcept.
		/// </summary>
		public virtual void ClearChildren()
		{
			// The loop walks backwards from Count. The guard skips the first pass, where i equals
			// Count and is out of range, and it also skips any index left behind if one removal
			// shrinks the list by more than one.
			for (var i = Children.Count; i >= 0; i--)
			{
				if (Children.Count > i)
				{
					Children.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Remove the item from the services. To be called upon deletion.
		/// </summary>
		public virtual void RemoveItselfAndChildrenFromServices()
		{
			UnbindFromScriptingService(GetScriptingService());
			DeleteFromDataFlow(this);
		}

		public virtual void RemoveChildrenFromServices()
		{
			UnbindChildrenFromScriptingService(GetScriptingService());
			DeleteChildrenFromDataFlow();
		}

		public void CreateNewInstanceUndoRedoAction(string command)
		{
			// The item's position is given as the workspace's last child index, which fits an item
			// that was just appended to the workspace.
			GetUndoRedoService().AddUndoRedoAction(new NewWorkspaceItemUndoRedoActionWithCustomCommand(GetWorkspace(), this, GetWorkspace().Children.Count - 1, ScriptableName, command));
		}

		#endregion Methods
	}
}
