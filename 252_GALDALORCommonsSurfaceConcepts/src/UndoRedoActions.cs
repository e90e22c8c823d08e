using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts
{
	/// <summary>
	/// Represents a delete undoRedo action
	/// </summary>
	public class DeleteGeneralPanel3DUndoRedoAction : DeleteInstanceUndoRedoAction
	{
		/// <summary>
		/// The surface
		/// </summary>
		private SurfaceConceptBase Target { get; }
		/// <summary>
		/// The parent
		/// </summary>
		private GeometryPartConceptModel Parent { get; }
		/// <summary>
		/// The surfaces
		/// </summary>
		private RelationalList<SurfaceConceptBase> Children { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteGeneralPanel3DUndoRedoAction"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="target">The surface.</param>
		/// <param name="index">The index.</param>
		/// <param name="instanceName">Name of the instance.</param>
		/// <param name="undoCommand">The undo command.</param>
		/// <param name="oldVariableBindings">The old variable bindings.</param>
		public DeleteGeneralPanel3DUndoRedoAction(GeometryPartConceptModel parent, SurfaceConceptBase target, int index, string instanceName, string undoCommand,
			Dictionary<string, object> oldVariableBindings)
			: base(null, null, target, index, instanceName, undoCommand, oldVariableBindings)
		{
			// With a null parent Children stays null, and Do would then throw.
			Parent = parent;
			if (parent != null)
			{
				Children = parent.Surfaces;
			}
			Target = target;
		}

		/// <summary>
		/// Does the specified scripting service.
		/// </summary>
		/// <param name="scriptingService">This parameter is not used here.</param>
		public override UndoRedoActionBase Do(IScriptingService scriptingService)
		{
			// Journaling is suspended so that reinserting the panel is not recorded as a new user
			// change.
			using (NauticusHullUndoRedoService.GetJournalService()?.Suspend())
			{
				// Putting the target back at its old index undoes the delete; the index must still
				// lie within the list.
				Children.Insert(Index, Target);
			}
			// The returned inverse action removes the panel again at the same index, so undo and
			// redo alternate.
			return new NewGeneralPanel3DUndoRedoAction(Parent, Target, Index, InstanceName, Command,
				null);
		}
    }

	/// <summary>
	/// Represents a delete undoRedo action
	/// </summary>
	public class DeleteMultiGeneralPanel3DUndoRedoAction : DeleteInstanceUndoRedoAction
	{
        /// <summary>
        /// The base takes a generated RemoveAt script as its command, while the caller's command is
        /// kept here and handed to the inverse action.
        /// </summary>
        private readonly string _undoCommand;

        /// <summary>
		/// The surface
		/// </summary>
		private MultiGeneralPanel3D Target { get; }
		/// <summary>
		/// The parent
		/// </summary>
		private GeometryPartConceptModel Parent { get; }
		/// <summary>
		/// The surfaces
		/// </summary>
		private RelationalList<MultiGeneralPanel3D> Children { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteMultiGeneralPanel3DUndoRedoAction"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="target">The surface.</param>
		/// <param name="index">The index.</param>
		/// <param name="instanceName">Name of the instance.</param>
		/// <param name="undoCommand">The undo command.</param>
		/// <param name="oldVariableBindings">The old variable bindings.</param>
		public DeleteMultiGeneralPanel3DUndoRedoAction(GeometryPartConceptModel parent, MultiGeneralPanel3D target, int index, string instanceName, string undoCommand,
			Dictionary<string, object> oldVariableBindings)
			: base(null, null, target, index, instanceName, parent?.ScriptableName + ".CombinedPanels.RemoveAt(" + index + ");", oldVariableBindings)
		{
			_undoCommand = undoCommand;
			Parent = parent;
			Target = target;
            // Null when parent is null, in which case Do would throw.
            Children = parent?.CombinedPanels;
		}

		/// <summary>
		/// Does the specified scripting service.
		/// </summary>
		/// <param name="scriptingService">This parameter is not used here.</param>
		public override UndoRedoActionBase Do(IScriptingService scriptingService)
		{
			// Journaling is suspended so the insertion is not recorded as a separate user action.
			using (NauticusHullUndoRedoService.GetJournalService()?.Suspend())
			{
				Children.Insert(Index, Target);
			}
			// The inverse action gets the saved caller command rather than the generated RemoveAt
			// script.
			return new NewMultiGeneralPanel3DUndoRedoAction(Parent, Target, Index, InstanceName, _undoCommand,
				null);
		}
    }

	/// <summary>
	/// Represents a delete undoRedo action
	/// </summary>
	public class DeleteGeneralPanelUndoRedoAction : DeleteInstanceUndoRedoAction
	{
		/// <summary>
		/// The surface
		/// </summary>
		private GeneralPanel Target { get; }
		/// <summary>
		/// The parent
		/// </summary>
		private GeneralPanel3DBase Parent { get; }
		/// <summary>
		/// The surfaces
		/// </summary>
		private RelationalList<GeneralPanel> Children { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteGeneralPanelUndoRedoAction"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="target">The surface.</param>
		/// <param name="index">The index.</param>
		/// <param name="instanceName">Name of the instance.</param>
		/// <param name="undoCommand">The undo command.</param>
		/// <param name="oldVariableBindings">The old variable bindings.</param>
		public DeleteGeneralPanelUndoRedoAction(GeneralPanel3DBase parent, GeneralPanel target, int index, string instanceName, string undoCommand,
			Dictionary<string, object> oldVariableBindings)
			: base(null, null, target, index, instanceName, undoCommand, oldVariableBindings)
		{
			Parent = parent;
			if (parent != null)
			{
				Children = parent.GeneralPanels;
			}
			Target = target;
		}

		/// <summary>
		/// Does the specified scripting service.
		/// </summary>
		/// <param name="scriptingService">This parameter is not used here.</param>
		public override UndoRedoActionBase Do(IScriptingService scriptingService)
		{
			// The panel goes back into the parent's general panels at its old position without
			// being journaled.
			using (NauticusHullUndoRedoService.GetJournalService()?.Suspend())
			{
				Children.Insert(Index, Target);
			}
			return new NewGeneralPanelUndoRedoAction(Parent, Target, Index, InstanceName, Command,
				null);
		}
	}

	/// <summary>
	/// Represents a new undoRedo action
	/// </summary>
	public class NewGeneralPanel3DUndoRedoAction : NewInstanceUndoRedoAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NewGeneralPanel3DUndoRedoAction"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="target">The surface.</param>
		/// <param name="index">The index.</param>
		/// <param name="instanceName">Name of the instance.</param>
		/// <param name="command">The command.</param>
		/// <param name="oldVariableBindings">The old variable bindings.</param>
		public NewGeneralPanel3DUndoRedoAction(GeometryPartConceptModel parent, SurfaceConceptBase target, int index, string instanceName, string command,
			Dictionary<string, object> oldVariableBindings)
			: base(null, null, null, index, instanceName, command, oldVariableBindings)
		{
			Parent = parent;
			if (parent != null)
			{
				Children = parent.Surfaces;
			}
			Target = target;
		}

		/// <summary>
		/// The surface
		/// </summary>
		private SurfaceConceptBase Target { get; }
		/// <summary>
		/// The parent
		/// </summary>
		private GeometryPartConceptModel Parent { get; }
		/// <summary>
		/// The surfaces
		/// </summary>
		protected RelationalList<SurfaceConceptBase> Children { get; set; }

		/// <summary>
		/// Does the specified scripting service.
		/// </summary>
		/// <param name="scriptingService">This parameter is not used here.</param>
		public override UndoRedoActionBase Do(IScriptingService scriptingService)
		{
			using (NauticusHullUndoRedoService.GetJournalService()?.Suspend())
			{
				// Removes by index, not by reference, so the list must be in the same order as
				// when the action was recorded.
				Children.RemoveAt(Index);
			}
			return new DeleteGeneralPanel3DUndoRedoAction(Parent, Target, Index, InstanceName, Command,
				null);
		}
	}

    /// <summary>
    /// Represents a new undoRedo action
    /// </summary>
    public class NewMultiGeneralPanel3DUndoRedoAction : NewInstanceUndoRedoAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NewMultiGeneralPanel3DUndoRedoAction"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="target">The surface.</param>
        /// <param name="index">The index.</param>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="command">The command.</param>
        /// <param name="oldVariableBindings">The old variable bindings.</param>
        public NewMultiGeneralPanel3DUndoRedoAction(GeometryPartConceptModel parent, MultiGeneralPanel3D target, int index, string instanceName, string command,
            Dictionary<string, object> oldVariableBindings)
            : base(null, null, null, index, instanceName, command, oldVariableBindings)
        {
            Parent = parent;
            if (parent != null)
            {
                this.Children = parent.CombinedPanels;
            }
            Target = target;
        }

        /// <summary>
        /// The surface
        /// </summary>
        private MultiGeneralPanel3D Target { get; }
        /// <summary>
        /// The parent
        /// </summary>
        private GeometryPartConceptModel Parent { get; }
        /// <summary>
        /// The surfaces
        /// </summary>
        protected RelationalList<MultiGeneralPanel3D> Children { get; set; }

        /// <summary>
        /// Does the specified scripting service.
        /// </summary>
        /// <param name="scriptingService">This parameter is not used here.</param>
        public override UndoRedoActionBase Do(IScriptingService scriptingService)
        {
            using (NauticusHullUndoRedoService.GetJournalService()?.Suspend())
            {
                // Removes by index; the combined-panel list must keep the order it had when
                // recorded.
                Children.RemoveAt(Index);
            }

            return new DeleteMultiGeneralPanel3DUndoRedoAction(Parent, Target, Index, InstanceName, Command,
                null);
        }
    }

	/// <summary>
	/// Represents a new undoRedo action
	/// </summary>
	public class NewGeneralPanelUndoRedoAction : NewInstanceUndoRedoAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NewGeneralPanelUndoRedoAction"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="target">The surface.</param>
		/// <param name="index">The index.</param>
		/// <param name="instanceName">Name of the instance.</param>
		/// <param name="command">The command.</param>
		/// <param name="oldVariableBindings">The old variable bindings.</param>
		public NewGeneralPanelUndoRedoAction(GeneralPanel3DBase parent, GeneralPanel target, int index, string instanceName, string command,
			Dictionary<string, object> oldVariableBindings)
			: base(null, null, null, index, instanceName, command, oldVariableBindings)
		{
			Parent = parent;
			if (parent != null)
			{
				Children = parent.GeneralPanels;
			}
			Target = target;
		}

		/// <summary>
		/// The surface
		/// </summary>
		private GeneralPanel Target { get; }
		/// <summary>
		/// The parent
		/// </summary>
		private GeneralPanel3DBase Parent { get; }
		/// <summary>
		/// The surfaces
		/// </summary>
		private RelationalList<GeneralPanel> Children { get; }

		/// <summary>
		/// Does the specified scripting service.
		/// </summary>
		/// <param name="scriptingService">This parameter is not used here.</param>
		public override UndoRedoActionBase Do(IScriptingService scriptingService)
		{
			using (NauticusHullUndoRedoService.GetJournalService()?.Suspend())
			{
				// Removes by index from the parent's general panels without journaling; the
				// inverse action puts it back.
				Children.RemoveAt(Index);
			}
			return new DeleteGeneralPanelUndoRedoAction(Parent, Target, Index, InstanceName, Command,
				null);
		}
    }
}
