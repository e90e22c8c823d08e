/*
 * Handles what follows a parameter change in a geometry part model, and converts its length
 * parameters between fixed values and grid-line expressions. UpdateModelAfterParameterChange gets
 * the objects that depend on the changed parameters from the data-flow service, grouped into
 * levels. It rebuilds one level at a time, and the objects within a level in parallel.
 * DeParameterize and ReParameterize run inside an initialization scope. The class also provides
 * snap-context hooks, an outer-shell lookup and a segment description string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using QuantityTypes;

namespace GALDALOR.Commons.SurfaceConcepts
{   
    public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept
    {
        /// <summary>
        /// A static, so one value is shared by every model instance; it starts as true.
        /// </summary>
        [XmlIgnore]
        public static bool IgnoreNonWatertightPanelsInCompartments { get; set; } = true;

        protected virtual void UpdateModelAfterParameterChange()
        {
            // If the registered service is not a DataFlowService, the cast gives null and the
            // method returns without rebuilding anything.
            var levelled = (DataFlowService.Service as DataFlowService)?.GetLevelledDependencyList("Geometry",
                _parametersInNeedOfUpdate);
            if (levelled == null) return;

            foreach (var level in levelled)
            {
                // Levels run in order and each finishes before the next starts, so objects in
                // later levels see the rebuilt results of earlier ones.
                Parallel.ForEach(level, new SurfaceGeometryParallelOptions(), (obj) =>
                    {
                        // The order of the checks matters: a SurfaceConceptBase uses the
                        // async-service overload even if it also implements IGeometryConcept.
                        // Objects matching no case are skipped.
                        if (obj is SurfaceConceptBase surface)
                        {
                            surface.BuildGeometry(GeometryAsyncService.Service);
                        }
                        else if (obj is IGeometryConcept geometry)
                        {
                            geometry.BuildGeometry();
                        }
                        else if (obj is IPanel panel)
                        {
                            panel.UpdateRelations(false);
                        }
                    }
                );
            }
        }

        public void DeParameterize()
        {
            using (new InitializationScope(false, false))
            {
                foreach (var lengthParameter in GetModellingLengthParameters())
                {
                    // Only parameters without a simple expression are replaced by their fallback
                    // value; simple ones stay as they are.
                    if (!lengthParameter.HasSimpleExpression())
                    {
                        lengthParameter.DeParameterizeToFallbackValue();
                    }
                }

                // Models implementing ISupportLocalCache skip both the post-deserialization
                // refresh and the forced save.
                if (!(this is ISupportLocalCache))
                {
                    OnDeserialized();
                    ForceSaving();
                }
            }
        }
        
        public void ReParameterize()
        {
            // Global parameters from every parameter container in the workspace are gathered once,
            // before the loop.
            List<IModelParameter> gridLines = GetWorkspace().Items.OfType<IModelParameterContainer>()
                .SelectMany(i => i.GetGlobalModelParameters()).ToList();
            using (new InitializationScope(false, false))
            {
                foreach (LengthParameter lp in GetModellingLengthParameters())
                {
                    
                    // Example: a parameter of 3.0 m and a grid line at 3.0 m (within
                    // Tolerance.Snap1D) give the parameter the grid line's ScriptableName as its
                    // expression. The first match wins, and with no match the parameter is left
                    // unchanged.
                    var matchingGridLine = gridLines.OfType<IGridLineConcept>().FirstOrDefault(p =>
                        Math.Abs(lp.ValueInMeter - p.GetValue(0).ConvertTo(Length.Metre)) < Tolerance.Snap1D);
                    if (matchingGridLine != null)
                    {
                        lp.Expression = matchingGridLine.ScriptableName;
                    }
                }
            }
        }

        public void MigrateCompartmentsToNewestVersion(Action migrationFunction)
        {
            // With a null action no migration runs, but the version is still marked as current and
            // the model is saved.
            if (migrationFunction != null)
            {
                migrationFunction.Invoke();
            }
            CurrentCompartmentsVersion = ModelVersion.January2021Version;
            ForceSaving();
        }
        
        /// <summary>
        /// The base returns null, meaning no snapping context; derived models override this.
        /// </summary>
        public virtual IObjectSnappingContext GetSnapContext(IEnumerable<ISnappable> objectsToSnap)
        {
            return null;
        }

        public IObjectSnappingContext GetSnapContext (ISnappable objectToSnap)
        {
            return GetSnapContext(new List<ISnappable>() {objectToSnap});
        }
        
        public virtual bool IsEqualToOrParentItemOf(GeometryPartConceptModel otherPart)
        {
            return this == otherPart;
        }

        /// <summary>
        /// One outer-shell surface returns just that surface. Several return the first combined
        /// one, or all of them if none is combined. None returns false with an empty list.
        /// </summary>
        public bool TryGetOuterShell(out List<SurfaceConceptBase> outerShell)
        {
            outerShell = new List<SurfaceConceptBase>();
            var surfaces = Surfaces.Where(s => s.IsOuterShell()).ToArray();

            if (surfaces.Length == 1)
            {
                outerShell.Add(surfaces.First());
                return true;
            }
            if (surfaces.Length > 1)
            {
                var combined = surfaces.FirstOrDefault(s => s.IsCombined());
                if (combined != null)
                {
                    outerShell.Add(combined);
                    return true;
                }
                outerShell.AddRange(surfaces);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns information about the Position and Watertight status of a segment of this ProjectGeometry
        /// </summary>
        public virtual string GetPositionAndWatertightString(UVSegment segment)
        {
            // Example result: "<type>, <level-2 type>, WaterTight, ". The level-2 type and the
            // watertight flag appear only when set, and the trailing ", " is always added.
            var resultString = segment.FunctionType.Value.ToName();
            if (segment.FunctionTypeLevel2.Value != EnumSurfaceFunctionTypeLevel2.UNDEFINED)
            {
                resultString += ", " + segment.FunctionTypeLevel2.Value.ToName();
            }

            if (segment.IsWaterTight.Value)
            {
                resultString += ", WaterTight";
            }
            resultString += ", ";
            return resultString;
        }
    }
}
