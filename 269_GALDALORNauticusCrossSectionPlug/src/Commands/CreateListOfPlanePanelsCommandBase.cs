/*
 * Adds plane panels, each placed between a start and an end position, to a cross-section part, and
 * rebuilds existing ones. Create filters the requested entries through InputValidation and
 * IsPanelValid and joins one script line per accepted entry. Inside a geometry undo scope with
 * data flow suspended, it then makes each panel through the subclass's CreatePanel, sets it up
 * with InitializeGeneralPanel and builds the surfaces that changed. The new panels are then built
 * in parallel and post-processed. Subclasses supply the range limits and set ScriptCommandBase,
 * includeWatertightInScript and existingPanelsOfSameType, which must be non-null before
 * IsPanelValid runs because its Count is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public abstract class CreateListOfPlanePanelsCommandBase
    {
        protected CrossSectionPart part;
        /// <summary>
        /// Command name given to GetScriptCommand; each entry's line names its object as the part's
        /// ScriptableName, then "_", then the entry ID.
        /// </summary>
        protected string ScriptCommandBase;
        /// <summary>
        /// When true, each entry's WaterTight flag is added as the last script parameter.
        /// </summary>
        protected bool includeWatertightInScript;
        // Can be used to compare against when checking for overlap with new panels.
        protected List<GeneralParameterPanel3D> existingPanelsOfSameType;

        protected CreateListOfPlanePanelsCommandBase(CrossSectionPart csPart)
        {
            this.part = csPart;
        }

        /// <summary>
        /// Clears the panel's nodes so that setup starts from empty, then sets it up again against
        /// the part's referenceable panels. It builds the surfaces reported as changed, then the
        /// panel, and selects it.
        /// </summary>
        protected void RegenerateFromParametersCore(GeneralParameterPanel3D panel)
        {
            using (new SuspendDataFlowServiceScope(false, false))
            {
                panel.DeleteAllNodes(true);
                var panelsAlreadyPresentInPart =
                    part.GetReferenceablePanels(panel).OfType<GeneralPanel3DBase>().ToList();
                var sinputChanged = new HashSet<GeneralPanel3DBase>();
                InitializeGeneralPanel(panel, panelsAlreadyPresentInPart, sinputChanged);

                // Neighbouring surfaces that setup changed are built before the panel itself.
                Parallel.ForEach(sinputChanged, s => s.BuildGeometry(GeometryAsyncService.Service));
                panel.BuildGeometry(GeometryAsyncService.Service);
                part.SetObjectAsSelected(panel);
            }
        }

        /// <summary>
        /// Implementations set up the panel against existingSurfaces and add each surface whose
        /// geometry needs rebuilding to changedSurfaces.
        /// </summary>
        protected abstract void InitializeGeneralPanel(
            GeneralParameterPanel3D panel3D, List<GeneralPanel3DBase> existingSurfaces,
            HashSet<GeneralPanel3DBase> changedSurfaces);

        protected abstract GeneralParameterPanel3D CreatePanel<T>(T entry) where T : PlaneTwoPointsAxis;

        /// <summary>
        /// Min and max make the range test independent of direction, so an entry from 8 to 3 is
        /// tested as 3 to 8. With a range of 0 to 10, an entry from 2 to 12 gives posMax 12, which
        /// is above 10 plus Tolerance.Default, so it is logged and rejected.
        /// </summary>
        protected bool IsPanelValid<T>(List<T> panelsToAdd, T entry) where T : PlaneTwoPointsAxis
        {
            var posStart = entry.PositionStartParameter.ValueInMeter;
            var posEnd = entry.PositionEndParameter.ValueInMeter;
            var posMin = Math.Min(posStart, posEnd);
            var posMax = Math.Max(posStart, posEnd);
            if (posMin < GetRangeMinValue() - Tolerance.Default || posMax > GetRangeMaxValue() + Tolerance.Default)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, $"{entry.ID} not created - value out of range!");
                return false;
            }

            var overlapping = false;
            if (existingPanelsOfSameType.Count > 0)
            {
                // An entry is also rejected when it equals a panel of the same type that is
                // already in the part.
                overlapping = existingPanelsOfSameType.Any(p => p.Equals(entry));
            }

            // Start and end are compared on their own, so sharing just one end is enough to
            // reject. Example: with 2 to 4 already accepted, a new entry from 1 to 4 has an end
            // difference of 0, which is below Snap1D, so it overlaps.
            overlapping |= panelsToAdd.Any(panel =>
                Math.Abs(panel.PositionStartParameter.ValueInMeter - posStart) < Tolerance.Snap1D);
            overlapping |= panelsToAdd.Any(panel =>
                Math.Abs(panel.PositionEndParameter.ValueInMeter - posEnd) < Tolerance.Snap1D);

            // Longitudinal bulkhead entries are also blocked by corrugated bulkheads whose Y
            // extent covers the entry. Example: a box spanning Y 0 to 5 blocks an entry from 1 to
            // 3 but not one from 4 to 6. No tolerance is applied here.
            if (entry is LongitudinalPlaneBulkheadEntry)
            {
                foreach (var bulkhead in part.VerticallyCorrugatedLongitudinalBulkheads)
                {
                    var boundingBox = bulkhead.GetBoundingBox();
                    if (boundingBox.MinPoint.Y <= entry.PositionStartParameter.ValueInMeter)
                    {
                        if (boundingBox.MaxPoint.Y >= entry.PositionEndParameter.ValueInMeter)
                        {
                            overlapping = true;
                        }
                    }

                }
                foreach (var bulkhead in part.HorizontallyCorrugatedLongitudinalBulkheads)
                {
                    var boundingBox = bulkhead.GetBoundingBox();
                    if (boundingBox.MinPoint.Y <= entry.PositionStartParameter.ValueInMeter)
                    {
                        if (boundingBox.MaxPoint.Y >= entry.PositionEndParameter.ValueInMeter)
                        {
                            overlapping = true;
                        }
                    }
                }
            }
            if (overlapping)
                LogService.Warning(Constants.LogServiceModellingCategory,
                    $"{entry.ID} not created - A panel already exists at the given position");
            
            return !overlapping;
        }

        /// <summary>
        /// Entries are checked in input order against those already kept. If two entries share a
        /// start, the first is kept and the later one is dropped.
        /// </summary>
        protected List<T> InputValidation<T>(List<T> positions) where T : PlaneTwoPointsAxis
        {
            var panelsToAdd = new List<T>();
            
            foreach (var entry in positions)
            {
                if (IsPanelValid(panelsToAdd, entry))
                {
                    panelsToAdd.Add(entry);
                }
            }

            return panelsToAdd;
        }

        /// <summary>
        /// Parameters are, in order: part, start parameter, split flag and function type name. The
        /// level-2 type follows only when it is not Normal, and the watertight flag only when
        /// enabled.
        /// </summary>
        protected string GetScriptCommandFromOneEntry<T>(T entry) where T : PlaneTwoPointsAxis
        {
            var scriptParams = new List<object>
            {
                part,
                entry.PositionStartParameter,
                entry.SplitAtInnerStructure,
                entry.FunctionType.ToString()
            };

            if (entry.FunctionType2 != EnumSurfaceFunctionTypeLevel2.Normal)
            {
                scriptParams.Add(entry.FunctionType2.ToString());
            }

            if (includeWatertightInScript)
            {
                scriptParams.Add(entry.WaterTight);
            }

            return GeometryScriptCommandsBase.GetScriptCommand(
                ScriptCommandBase, part.ScriptableName + "_" + entry.ID, scriptParams.ToArray());
        }

        protected abstract double GetRangeMinValue();

        protected abstract double GetRangeMaxValue();

        /// <summary>
        /// Returns false for empty input, when every entry is rejected, or when any panel fails to
        /// build; otherwise it returns true.
        /// </summary>
        protected bool Create<T>(List<T> positions) where T : PlaneTwoPointsAxis
        {
            if (positions.Count == 0)
            {
                return false;
            }

            var panelsToAdd = InputValidation(positions);
            if (panelsToAdd.Count == 0)
            {
                return false;
            }

            // Lines are joined with CRLF with no leading separator, and the resulting script
            // labels the undo scope.
            string script = "";
            foreach (var entry in panelsToAdd)
            {
                if (entry != panelsToAdd.First())
                {
                    script += "\r\n";
                }

                script += GetScriptCommandFromOneEntry(entry);
            }

            // Taken before any panel is made, so each new panel is set up against the panels from
            // before this operation and not against those added earlier in this loop.
            var allPanelsBeforeOperation = part.GetDescendantsOfTypeGeneralPanel3DBase();
            IEnumerable<GeneralPanel3DBase> newAndChangedSurfaces;
            try
            {
                using (var scope = part.BeginGeometryUndoScope(script))
                {
                    using (new SuspendDataFlowServiceScope(false, false))
                    {
                        var panels = new List<GeneralParameterPanel3D>();
                        foreach (var entry in panelsToAdd)
                        {
                            var panel = CreatePanel(entry);
                            var changedSurfaces = new HashSet<GeneralPanel3DBase>();
                            InitializeGeneralPanel(panel, allPanelsBeforeOperation, changedSurfaces);
                            // Throwing here leaves the undo scope without Complete; the catch
                            // below logs a warning and returns false.
                            if (!panel.IsValid())
                            {
                                throw new Exception();
                            }

                            // Surfaces changed by this panel's setup are rebuilt before the next
                            // entry is processed.
                            part.BuildAllGeometry(changedSurfaces.Cast<SurfaceConceptBase>().ToList(),
                                GeometryAsyncService.Service);
                            panels.Add(panel);
                        }

                        DataFlowService.Service.BeginUpdate("Geometry");
                        Parallel.ForEach(panels, p => p.BuildGeometry(GeometryAsyncService.Service));
                        
                        // The post-processed surfaces are kept so that the last one can be
                        // selected after the scope closes.
                        newAndChangedSurfaces = CrossSectionCommandBase.PostProcessNewPanels(panels);
                    }

                    scope.Complete();
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to add one or more of the panels. Check that there are at least two possible intersecting segments.",
                    e);
                return false;
            }
            
            // Selection happens only when post-processing returned at least one surface.
            if (newAndChangedSurfaces != null && newAndChangedSurfaces.Any())
            {
                part.SetObjectAsSelected(newAndChangedSurfaces.Last());
            }

            return true;

        }
    }
}
