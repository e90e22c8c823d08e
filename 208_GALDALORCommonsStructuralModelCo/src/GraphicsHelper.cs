/*
 * Builds and refreshes a composite graphics tree for a structural part, with one plate graphic per
 * included panel, one graphic per pillar, and a child composite of cross-section profile curve
 * plots. It also registers view cases and creates a color code handler for the result. Each
 * builder first checks that the view cases contain "Scantlings"; without it they produce an empty
 * composite or do nothing. CreateStructuralGraphics builds the whole tree once, and
 * UpdateStructuralGraphics later changes that same tree in place. Exceptions are caught, written
 * to the console and logged, so a failure partway leaves a partly filled or partly updated model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Graphics;
using GALDALOR.Commons.StructuralModel.Graphics.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using DataFlowTarget = GALDALOR.Commons.DataFlow.IDataFlowTarget;
using static System.String;

namespace GALDALOR.Commons.StructuralModelConcept
{
    public class GraphicsHelper
    {
        /// <summary>
        /// Appended to the exception message written to the console by each of the three catch
        /// blocks.
        /// </summary>
        private const string ErrorString = " CreateStructuralGraphics Error";
        /// <summary>
        /// Returns null for a null part; otherwise returns the "StructurePart" composite, or an
        /// unnamed empty composite when the "Scantlings" view case is missing.
        /// </summary>
        public static CompositeModel CreateStructuralGraphics(DataFlowTarget target, IGraphicsFactory factory,
                                                              StructuralPartModel part,
                                                              ICollection<IViewCase> viewCases)
        {
            if (part == null)
            {
                return null;
            }

            var ret = new CompositeModel(factory)
            {
                Name = "StructurePart"
            };
            try
            {
                if (ViewCaseHelper.GetViewCase(viewCases, "Scantlings") == null)
                {
                    return new CompositeModel(factory);
                }

                foreach (var so in part.StructuralObjects)
                {
                    // The index restarts at 0 for every structural object and counts only panels
                    // that pass the filter, so an object with panels A (excluded), B and C passes
                    // 0 to B and 1 to C.
                    var i = 0;
                    foreach (var panel in so.Panels.Where(IncludePanelInGraphics))
                    {
                        var criticality = new GrPanelPlate(target, factory, panel, i, viewCases);
                        criticality.Generate(viewCases);
                        ret.Add(criticality);
                        i++;
                    }

                    foreach (var pillar in so.Pillars)
                    {
                        var gPart = new GrPillar(target, factory, pillar);
                        gPart.Generate(viewCases);
                        ret.Add(gPart);
                    }
                }

                // Plots go in as one child composite; CreatePlotGraphics catches its own
                // exceptions, so a failure there does not reach the catch below.
                ret.Add(CreatePlotGraphics(target, factory, part, viewCases));
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message + ErrorString);
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodInfo.GetCurrentMethod(), exp);
            }

            return ret;
        }

        /// <summary>
        /// A panel is drawn only if it is non-null and has a structural part; reference panels are
        /// also skipped unless ShowReferenceSurfaces is set.
        /// </summary>
        private static bool IncludePanelInGraphics(Panel panel)
        {
            if (panel?.StructuralPart == null)
            {
                return false;
            }

            return GeometryPartConceptModel.ShowReferenceSurfaces || !panel.IsReferencePanel;
        }

        /// <summary>
        /// Changes model in place and appends every graphic it creates to newModels, which must not
        /// be null; a null part or model leaves everything unchanged.
        /// </summary>
        public static void UpdateStructuralGraphics(CompositeModel model, DataFlowTarget target,
                                                    IGraphicsFactory factory,
                                                    StructuralPartModel   part,
                                                    ICollection<IViewCase> viewCases,
                                                    List<Model>            newModels)
        {
            if (part == null || model == null)
            {
                return;
            }

            try
            {
                if (ViewCaseHelper.GetViewCase(viewCases, "Scantlings") == null)
                {
                    return;
                }

                // Copying the plates into a separate list means removing them from the model
                // inside the loop does not change the sequence being enumerated.
                var panels = new List<GrPanelPlate>();
                panels.AddRange(model.Children.OfType<GrPanelPlate>());

                foreach (var panelGr in panels)
                {
                    // A panel with no parent has left the structure, so its graphic is
                    // unregistered from the data flow and dropped.
                    if (panelGr.Panel.GetParent() == null)
                    {
                        GeometryHelper.UnRegisterPrimitivesFromDataFlow(panelGr);
                        model.Remove(panelGr);
                    }
                    else if (!panelGr.IsInSyncWithModel)
                    {
                        // Clearing the tag makes the condition in the rebuild loop below true for
                        // this panel, so it gets a fresh graphic.
                        GeometryHelper.UnRegisterPrimitivesFromDataFlow(panelGr);
                        model.Remove(panelGr);
                        panelGr.Panel.TagForGraphicModel = null;
                    }
                }

                // Pillar graphics are never kept: all are removed here and recreated for each
                // pillar in the loop further down.
                foreach (var gPart in model.Children.OfType<GrPillar>().ToList())
                {
                    GeometryHelper.UnRegisterPrimitivesFromDataFlow(gPart);
                    model.Remove(gPart);
                }

                // Taken after stale and orphaned plates are removed, so only plates still in sync
                // remain here; those not rebuilt below get Update with the newly created models at
                // the end.
                var toBeDeleted = model.Children.OfType<GrPanelPlate>().ToList();

                foreach (var so in part.StructuralObjects)
                {
                    // Indices for rebuilt plates start at the object's total panel count, so for
                    // an object with 5 panels the first rebuilt plate gets 5, the next 6.
                    var i = so.Panels.Count;
                    foreach (var panel in so.Panels.Where(IncludePanelInGraphics))
                    {
                        // Panels with no tag need a graphic; when detailed graphics are on, every
                        // included panel is rebuilt, even one whose plate is still in sync.
                        if (panel.TagForGraphicModel == null || DisplayOptions.ShowDetailedGraphics)
                        {
                            // A match exists only when detailed graphics force a rebuild of a
                            // plate that is still in sync; it is removed first so the panel does
                            // not end up with two graphics.
                            var existing = toBeDeleted.FirstOrDefault(p => p.Panel == panel);
                            if (existing != null)
                            {
                                GeometryHelper.UnRegisterPrimitivesFromDataFlow(existing);
                                model.Remove(existing);
                                toBeDeleted.Remove(existing);
                            }

                            var criticality = new GrPanelPlate(target, factory, panel, i, viewCases);
                            criticality.Generate(viewCases);
                            model.Add(criticality);
                            newModels.Add(criticality);
                            i++;
                            // This instance was just created and is not in the list, so the call
                            // removes nothing.
                            toBeDeleted.Remove(criticality);
                        }
                    }

                    foreach (var pillar in so.Pillars)
                    {
                        var gPart = new GrPillar(target, factory, pillar);
                        gPart.Generate(viewCases);
                        model.Add(gPart);
                        newModels.Add(gPart);
                    }
                }

                // Plates that survived without being rebuilt receive the complete list of new
                // graphics, including the pillars.
                foreach (var gr in toBeDeleted)
                {
                    gr.Update(newModels);
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message + ErrorString);
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodInfo.GetCurrentMethod(), exp);
            }
        }

        /// <summary>
        /// Returns null for a null part and an unnamed empty composite when "Scantlings" is
        /// missing; otherwise returns "StructurePartPlots" with one curve plot graphic for each
        /// curve of each profile plot.
        /// </summary>
        private static Model CreatePlotGraphics(DataFlowTarget target, IGraphicsFactory factory,
                                                StructuralPartModel part,
                                                ICollection<IViewCase> viewCases)
        {
            if (part == null)
            {
                return null;
            }

            var ret = new CompositeModel(factory)
            {
                Name = "StructurePartPlots"
            };
            try
            {
                if (ViewCaseHelper.GetViewCase(viewCases, "Scantlings") == null)
                {
                    return new CompositeModel(factory);
                }

                foreach (var so in part.StructuralObjects)
                {
                    foreach (var analyse in so.Analyses)
                    {
                        // Only cross-section analyses that have a profile plot add graphics; other
                        // analysis types are skipped.
                        if (analyse is CrossSectionAnalyses csa)
                        {
                            if (csa.ProfilePlot != null)
                            {
                                foreach (var pcurv in csa.ProfilePlot.CurvePlots)
                                {
                                    var criticality = new GrProfileCurvePlot(target, factory, pcurv);
                                    criticality.Generate(viewCases);
                                    ret.Add(criticality);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message + ErrorString);
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodInfo.GetCurrentMethod(), exp);
            }

            return ret;
        }

        /// <summary>
        /// Registers the two min/max view cases only when they are not already present, so repeated
        /// calls add no duplicates.
        /// </summary>
        public static void AddScantlingsViewCases(ICollection<IViewCase> viewCases)
        {
            // "Scantlings" is the view case that every builder above checks for, so graphics are
            // produced only after this registration.
            ViewCaseHelper.AddIfNotExistingMinMax(viewCases, "Scantlings", "Scantlings", "Scantlings", 0, 20, true);
            ViewCaseHelper.AddIfNotExistingMinMax(viewCases, "SurfaceNormals", "   Surface Normals", "Scantlings", 0, 100, false);
        }

        /// <summary>
        /// Adds the OK/not-OK view case for analysis results if it is missing, with "Scantlings" as
        /// the third argument like the others.
        /// </summary>
        public static void AddResultViewCases(ICollection<IViewCase> viewCases)
        {
            ViewCaseHelper.AddIfNotExistingOkNotOk(viewCases, "AnalysisResults", "Results", "Scantlings", false);
        }

        /// <summary>
        /// Same pattern as the results view case, for import diagnostics.
        /// </summary>
        public static void AddImportResultViewCases(ICollection<IViewCase> viewCases)
        {
            ViewCaseHelper.AddIfNotExistingOkNotOk(viewCases, "ImportDiagnostics", "Import Diagnostics", "Scantlings",
                                                   false);
        }

        /// <summary>
        /// The handler is bound to the given graphics model and copies its legend step count and
        /// percent steps from DisplayOptions when it is created.
        /// </summary>
        public static IColorCodeHandler CreateStructuralGraphicsColorCodeHandler(Model model)
        {
            var ret = new ColorCodeHandlerStructuralPart()
            {
                GraphicsModel           = model,
                UserdefinedMaxSteps     = DisplayOptions.LegendNumberOFEntries,
                UserdefinedLegendPercentSteps = DisplayOptions.LegendPercentSteps,
            };
            return ret;
        }
    }
}
