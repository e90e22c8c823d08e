/*
 * Copies the selected panels into the 3D model as extruded copies within one subdivision, all
 * inside a single undo transaction. The subdivision spans the smallest start to the largest end of
 * the panels' extents. It reuses the subdivision the helper finds closest to that range, or
 * creates one named after the range. Panels whose own extent is shorter than the snap tolerance
 * are skipped with a console message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.StructuralModelConcept.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public class AddCrossSectionTo3DModelCommand
    {
        public static void AddPart(List<SelectedElement> panels)
        {
            // An empty list would make Min and Max throw, so the method returns before reaching
            // them.
            if (panels.Count == 0) return;
            
            // For panel extents 10–20 and 15–30, from becomes 10 and to becomes 30, the range the
            // subdivision must cover.
            double from = panels.Select(p => p.ExtentFrom.ValueInMeter).Min();
            double to = panels.Select(p => p.ExtentTo.ValueInMeter).Max();
        
            if (Math.Abs(from - to) < Tolerance.Snap1D) // 2D planes for example. 
            {
                Console.WriteLine("Panels not added. Extent too short.");
                return;
            }
            
            IUndoRedoService undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            undoRedoService.BeginUndoTransaction();

            StructuralPart sub = StructuralPartHelper.GetSubdivisionClosestToPoints(from, to);
            if (sub == null)
            {
                // The bounds are formatted with up to three decimals, so from 10 and to 30.5 give
                // "Subdivision_10_30.5".
                sub = StructuralModelCommands.NewSubdivision("Subdivision_" + from.ToString("0.###") + "_" + to.ToString("0.###"), from, to);
            }

            foreach (var p in panels)
            {
                if (Math.Abs(p.ExtentFrom.ValueInMeter - p.ExtentTo.ValueInMeter) < Tolerance.Snap1D) // 2D planes for example. 
                {
                    Console.WriteLine(p.GeneralPanel3DBase.ScriptableName + " not added. Extent too short.");
                    continue;
                }
                sub.CreateExtrudedCopy(p.GeneralPanel3DBase as GeneralPanel3DBase, p.ExtentFrom, p.ExtentTo);
            }
            undoRedoService.EndUndoTransaction();
        }
    }
}
