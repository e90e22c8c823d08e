/*
 * Sets the symmetry of a multi-panel and its transformed children in one undo transaction while
 * data flow is suspended. The value is copied onto each child's reference panel, and the child's
 * reference-surface use is switched from the child's own symmetry. A geometry update is queued
 * afterwards. The reference-panel check matches the single-panel version.
 */
using System;
using System.Linq;

using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
	public static class IMultiGeneralPanel3DTransformedExtensions
	{
		public static void SetSymmetry(this IMultiGeneralPanel3DTransformed panel, EnumSymmetry value)
		{
			using (new SuspendDataFlowServiceScope(false, false))
			{
				var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
				undoRedoService.BeginUndoTransaction(string.Empty);
				try
				{
					panel.Symmetry.Value = value;
					foreach (var transformedPanel in panel.Panels.OfType<IGeneralPanel3DTransformed>())
					{
						// Only children with a reference panel holding a value receive it.
						if (transformedPanel.ReferencePanel != null && transformedPanel.ReferencePanel.Panel.HasValue)
						{
							transformedPanel.ReferencePanel.Panel.Value.Symmetry.Value = value;
						}
						// The child's own symmetry is read here, not assigned in this loop. P
						// turns the reference surface off, PandS turns it on, and any other value
						// leaves it unchanged.
						if (transformedPanel.Symmetry.Value == EnumSymmetry.P)
						{
							transformedPanel.UseReferenceSurface.Value = false;
						}
						else if (transformedPanel.Symmetry.Value == EnumSymmetry.PandS)
						{
							transformedPanel.UseReferenceSurface.Value = true;
						}
					}
					undoRedoService.EndUndoTransaction();
				}
				catch (Exception)
				{
					// If any child throws, the whole transaction is cancelled instead of ended,
					// together with earlier children's changes, and the exception is rethrown.
					undoRedoService.CancelUndoTransaction();
					throw;
				}
			}

			// Queued once after the suspension scope closes, whatever the number of children.
			DataFlowService.Service.UpdateAsync("Geometry");
		}

		public static bool IsReferencePanelValid(this IMultiGeneralPanel3DTransformed transformedPanel)
		{
			if (transformedPanel.ReferencePanel != null)
			{
				return transformedPanel.ReferencePanel.Panel.HasValue;
			}

			return false;

		}
	}
}
