/*
 * Adds the selected panels to the 3D model as extruded copies inside one subdivision that spans
 * all of their extents. AddPart takes the lowest start and highest end, stops if that span is
 * within the snap tolerance, and then reuses the subdivision closest to the span or creates a new
 * one. Every change sits inside one undo transaction, so it can be undone in one step.
 */
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.StructuralModelConcept.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Scantlings.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using System;
using System.Collections.Generic;
using System.Linq;


namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    public class AddCrossSectionTo3DModel
    {
        public static void AddPart(List<SelectedElement> panels)
        {
            if (panels.Count == 0)
            {
                return;
            }

            // The shared span covers every panel: extents of 10–20 m and 15–30 m give 10 to 30 m.
            double extentFrom = panels.Min(p => p.ExtentFrom.ValueInMeter);
            double extentTo = panels.Max(p => p.ExtentTo.ValueInMeter);


            // This check runs before the undo transaction opens, so returning here leaves no
            // transaction begun.
            if (Math.Abs(extentFrom - extentTo) < Tolerance.Snap1D)
            {
                Console.WriteLine("Panels not added. Extent too short.");
                return;
            }         

            IUndoRedoService undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            undoRedoService.BeginUndoTransaction();
                                           
            StructuralPart part = StructuralPartHelper.GetSubdivisionClosestToPoints(extentFrom, extentTo);
            if (part == null)
            {
                // The name carries both ends with up to three decimals, so a span of 10 to 30.25
                // gives "Subdivision_10_30.25".
                part = GALDALOR.Commons.StructuralModelConcept.Commands.StructuralModelCommands.NewSubdivision("Subdivision_" + extentFrom.ToString("0.###") + "_" + extentTo.ToString("0.###"), extentFrom, extentTo);
            }

            foreach (var p in panels)
            {
                // A panel with no length of its own is skipped, and the other panels are still
                // copied.
                if (Math.Abs(p.ExtentFrom.ValueInMeter - p.ExtentTo.ValueInMeter) < Tolerance.Snap1D)
                {
                    Console.WriteLine(p.GeneralPanel3DBase.ScriptableName + " not added. Extent too short.");
                    continue;
                }
                                                                   
                part.CreateExtrudedCopy(p.GeneralPanel3DBase as GeneralPanel3DBase, p.ExtentFrom, p.ExtentTo);
            }

            undoRedoService.EndUndoTransaction();            
        }
    }
}
