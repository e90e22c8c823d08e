/*
 * Extension methods for a transformed panel. One sets its symmetry in a single undo transaction
 * while data flow is suspended, then queues a geometry update. The other reports whether a
 * reference panel exists and holds a panel.
 */
using System;

using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
	public static class IGeneralPanel3DTransformedExtensions
	{
		public static void SetSymmetry(this IGeneralPanel3DTransformed panel, EnumSymmetry value)
		{
			using (new SuspendDataFlowServiceScope(false, false))
			{
				var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
				undoRedoService.BeginUndoTransaction(string.Empty);
				try
				{
					panel.Symmetry.Value = value;
					// The branch reads the property back rather than the argument. P turns the
					// reference surface off and PandS turns it on. Any other symmetry leaves
					// UseReferenceSurface and the reference panel's relations untouched.
					if (panel.Symmetry.Value == EnumSymmetry.P)
					{
						panel.UseReferenceSurface.Value = false;
						panel.ReferencePanel.UpdateDataFlowRelations();
					}
					else if (panel.Symmetry.Value == EnumSymmetry.PandS)
					{
						panel.UseReferenceSurface.Value = true;
						panel.ReferencePanel.UpdateDataFlowRelations();
					}

					undoRedoService.EndUndoTransaction();
				}
				catch (Exception)
				{
					// The transaction is cancelled rather than ended, so it is not committed, and
					// the exception is rethrown to the caller.
					undoRedoService.CancelUndoTransaction();
					throw;
				}
			}

			// Runs after the suspension scope has been disposed, so it executes once per call,
			// outside the suspended block.
			DataFlowService.Service.UpdateAsync("Geometry");
		}

		public static bool IsReferencePanelValid(this IGeneralPanel3DTransformed transformedPanel)
		{
			if (transformedPanel.ReferencePanel != null)
			{
				return transformedPanel.ReferencePanel.Panel.HasValue;
			}

			return false;

		}
	}
}
