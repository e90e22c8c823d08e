using System;

using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Commons.SurfaceConcepts.UndoRedo
{
	/// <summary>
	/// Scope for UVNode undo/redo that does not regenerate geometry until the end of the scope.
	/// </summary>
	public class UVNodesCollectionChangedTransactionScope : IDisposable
	{
		private readonly IUndoRedoService undoRedoService;
		private readonly UndoTransactionScope scope;
		private readonly GeneralPanel panel;

		/// <summary>
		/// Scope for undo/redo to 2D UVNodes collection changes.
		/// Geometry won't be regenerated until the end of scope.
		/// </summary>
		/// <param name="panel">General panel initiated changes, will be regenerated at the end of scope.</param>
		/// <param name="command">Optional command description.</param>
		public UVNodesCollectionChangedTransactionScope(GeneralPanel panel, string command = null)
		{
			// The service may be absent; every undo action below is then skipped and only the
			// panel's own undo scope records the changes.
			undoRedoService = ServiceContainer.Current?.Resolve<IUndoRedoService>();

			this.panel = panel;
			// The scope opens before the post-processing actions are added so they belong to this
			// transaction.
			scope = panel.BeginUndoScope(command);

			//Stop geometry regeneration during 2D nodes CUD operations. Will do in one go when scope ends.
			undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(false, () => panel
				.GeneralPanelContainer.BeginSuspendBuildGeometry()));

			//Call Redo-Do of EndScopeAction. When Redo is called from scope completion, geometry regeneration will happen synchronously here
			undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(true, EndScopeAction));

		}

		/// <summary>
		/// Call once all node edits are done; without it the transaction is not committed and
		/// geometry stays suspended.
		/// </summary>
		public void Complete()
		{
			//Call Undo-Do of EndScopeAction. When Undo is called from scope completion, geometry regeneration will happen synchronously here
			undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(false, EndScopeAction));
			
			//Restore geometry regeneration during 2D nodes CUD operations. Will be done in background from UnsaveDataService execute queue.
			undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(true, () => panel
				.GeneralPanelContainer.BeginSuspendBuildGeometry()));

			scope?.Complete();
		}

		public void Dispose()
		{
			// Disposing without Complete leaves the scope uncommitted.
			scope.Dispose();
		}

		/// <summary>
		/// BeginUndoTransaction / EndUndoTransaction must be the latest actions. 
		/// They update the undo/redo command stack.
		/// First action must be a geometry regeneration action.
		/// </summary>
		private void EndScopeAction()
		{
			// Suspension must end before BuildGeometry, otherwise the rebuild stays suspended.
			panel.GeneralPanelContainer.EndSuspendBuildGeometry();
			panel.GeneralPanelContainer.BuildGeometry(GeometryAsyncService.Service, null);

			//Notify surface is changed and must be re-analysed
			panel.NodeSurface?.NotifyChanged();
		}
	}
}
