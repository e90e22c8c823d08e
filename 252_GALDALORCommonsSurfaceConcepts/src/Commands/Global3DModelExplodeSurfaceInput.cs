/*
 * Turns an existing surface into wizard input for exploding it. The constructor copies the
 * surface's watertightness, function types, name and parent part, allows free edges, and requests
 * splitting into independent surfaces at intersecting geometry. The surface itself is the
 * untrimmed owner, and scripts refer to it by its scriptable name.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public class Global3DModelExplodeSurfaceInput : Global3DModelSurfaceWizardInput
    {
        public SurfaceConceptBase Surface { get; }
        protected override string ScriptMethodName => "Explode";

        public bool AbortIfNoIntersectionsFound { get; set; } = true;

        public Global3DModelExplodeSurfaceInput(SurfaceConceptBase surface, bool createScantlingsPanels = true)
        {
            Surface = surface;

            AllowFreeEdges = true;
            IsWaterTight = Surface.IsWaterTight.Value;
            FunctionType = Surface.FunctionType;
            FunctionType2 = Surface.FunctionTypeLevel2;
            // A blank or whitespace-only name falls back to ScriptableName, so the result always
            // has some name text.
            Name = string.IsNullOrWhiteSpace(surface.Name) ? surface.ScriptableName : surface.Name;
            Part = Surface.ParentPart;
            SplitAtIntersectingGeometry = SplitOptions.SplitToIndependentSurfaces;
            CreateScantlingsPanels = createScantlingsPanels;
            ReportErrorIfNoSurfacesFound = false;
        }

        private protected override Global3DModelOwnerSurface CreateUntrimmedOwnerGeometry()
        {
            return Global3DModelOwnerSurface.CreateIndependentOwner(Surface);
        }

        protected override List<object> GetGeometryScriptParameters()
        {
            return new() { Surface?.ScriptableName! };
        }
    }
}
