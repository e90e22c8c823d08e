using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceConcepts.UndoRedo
{
    /// <summary>
    /// When disposed will add an undo action to rebuild geometry.
    /// </summary>
    public class GeometryUndoTransactionScope : IDisposable
    {
        private readonly IUndoRedoService undoRedoService;
        private readonly UndoTransactionScope scope;
        private readonly GeometryPartConceptModel part;
        private readonly List<SurfaceConceptBase> surfaces;
        // The last-modified time of 'part' before transacting:
        private readonly DateTime partLastModifiedBeforeScope;

        public GeometryUndoTransactionScope(GeometryPartConceptModel part, string command = null)
        {
            // The undo service may be absent, and then no rebuild actions are recorded.
            undoRedoService = ServiceContainer.Current?.Resolve<IUndoRedoService>();
            this.part = part;
            partLastModifiedBeforeScope = part.LastModified;
            // Rebuild geometry for this part when undoing or redoing.
            scope = part.BeginUndoScope(command); // Transaction begins when rebuilding has been added to journal:
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(
                true, part.NotifyGeometryUpdated));
        }

        public GeometryUndoTransactionScope(GeometryPartConceptModel part, SurfaceConceptBase surface, string command = null)
        {
            undoRedoService = ServiceContainer.Current?.Resolve<IUndoRedoService>();
            this.part = part;
            surfaces = new List<SurfaceConceptBase> { surface };
            partLastModifiedBeforeScope = part.LastModified;
            // Rebuild geometry for this part when undoing or redoing.
            scope = part.BeginUndoScope(command); // Transaction begins when rebuilding has been added to journal:
            // Build the geometry for the concept in the object cache instead of the one operated by the
            // UI - this was previously solved by simply suspending build geometry temporarily:
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(
                true, () =>
                {
                    surface.BuildGeometry(GeometryAsyncService.Service);
                    part.NotifyGeometryUpdated();
                }));
            // The undo actions run in reverse order: suspension is ended first, then the surface
            // is rebuilt.
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(
                true, surface.EndSuspendBuildGeometry));
            // Applied forward, this suspends building while the transaction's changes are made.
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(
                false, surface.BeginSuspendBuildGeometry));
        }

        public GeometryUndoTransactionScope(GeometryPartConceptModel part, IEnumerable<SurfaceConceptBase> surfacesInTransaction, string command = null)
        {
            undoRedoService = ServiceContainer.Current?.Resolve<IUndoRedoService>();
            this.part = part;
            this.surfaces = surfacesInTransaction.ToList();
            partLastModifiedBeforeScope = part.LastModified;
            // Rebuild geometry for this part when undoing or redoing.
            scope = part.BeginUndoScope(command); // Transaction begins when rebuilding has been added to journal:
            // Build the geometry for the concept in the object cache instead of the one operated by the
            // UI - this was previously solved by simply suspending build geometry temporarily:
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(
                true, () =>
                {
                    part.BuildAllGeometry(surfaces, GeometryAsyncService.Service);
                    part.NotifyGeometryUpdated();
                }));
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(
                true, () =>
                {
                    surfaces.ForEach(s => s.EndSuspendBuildGeometry());
                }));
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(
                false, () =>
                {
                    surfaces.ForEach(s => s.BeginSuspendBuildGeometry());
                }));
        }

        public void Complete()
        {
            // Actions recorded at completion mirror those recorded at the start, so the suspend
            // and resume calls stay paired in both directions.
            if (surfaces?.Count > 0)
            {
                undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(
                    true, () =>
                    {
                        // When the change is undone, building is suspended first so the surfaces
                        // are not rebuilt while reverse changes are replayed.
                        surfaces.ForEach(s => s.BeginSuspendBuildGeometry());
                    }));
                undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(
                    false, () =>
                    {
                        surfaces.ForEach(s => s.EndSuspendBuildGeometry());
                    }));
                // On redo, the surfaces are rebuilt after suspension ends; the notification below
                // follows.
                undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(
                    false, () =>
                    {
                        part.BuildAllGeometry(surfaces, GeometryAsyncService.Service);
                    }));
            }
            undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(false, part.NotifyGeometryUpdated));
            scope?.Complete();
        }

        public void Dispose()
        {
            // If Complete was not called, the part's modification time is restored, because the
            // change is rolled back.
            var completed = scope.IsCompleted;
            if (!completed)
            {
                ResetGeometryPartLastModifiedWhenScopeFails();
            }
            // The data flow is suspended while the scope is disposed, so closing the transaction
            // triggers no evaluations.
            using (new SuspendDataFlowServiceScope())
            {
                scope.Dispose();
            }
        }

        private void ResetGeometryPartLastModifiedWhenScopeFails()
        {
            part.LastModified = partLastModifiedBeforeScope;
        }
    }
}
