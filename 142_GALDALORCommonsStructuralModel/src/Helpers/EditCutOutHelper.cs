using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// A static utility class with methods for modifying properties of cut outs using some logic:
    /// <list type="bullet">
    /// <item>Update cut out path for template changes</item>
    /// <item>Rebuild topology after changes</item>
    /// <item>Undo and Redo scopes</item>
    /// </list> This way of modifying properties will be more easily exposed
    /// (i.e. later api). Also, topology is properly updated (this is non-trivial and will then be
    /// done by program instead of reapplying, and the logic is easier to follow by setting an
    /// expected state)
    /// </summary>
    public static class EditCutOutHelper
    {
        /// <summary>
        /// Topology rebuilds after these edits only touch plates, so stiffener scantlings on the
        /// panel are left as they are.
        /// </summary>
        private static readonly BuildTopologyOptions _defaultOptions = new BuildTopologyOptions() { ScantlingsChange = ScantlingsChange.PlatesOnly };

        private static void BuildTopology(CutOut cutout)
        {
            // Both the cut out and its panel may be null here; the rebuild is then skipped instead
            // of throwing.
            cutout?.Panel?.BuildTopology(_defaultOptions);
        }

        public static void SetTemplate(GeneralCutOut cutout, OpeningTemplate newValue)
        {
            // Only cut outs placed by a template and reference point can be edited; any other path
            // leaves the cut out unchanged, records no undo step and rebuilds nothing.
            if (!(cutout.Path is ClosedLoopTemplateAndReferencePointPath path))
            {
                return;
            }

            // The script command is created before the shape changes, so it records the new
            // template name to replay.
            using (var scope = cutout.Panel.BeginScantlingsUndoScope(
                       GeometryScriptCommandsBase.GetScriptCommand("SetOpeningTemplate", null ,cutout,
                                                                   newValue.mName),
                       ScantlingsChange.Undefined, PanelUpdateTypeInUndoTransaction.BuildTopology))
            {
                path.SetShape(newValue);
                // Without Complete the scope is disposed as incomplete, so the step is not
                // committed as done.
                scope.Complete();
            }

            // Runs after the scope closes, so the rebuild sees the committed path.
            BuildTopology(cutout);
        }

        public static void SetPosition(GeneralCutOut cutout, OpeningReferencePointTypes referenceType, LengthParameter insertPointU,
                                       LengthParameter insertPointV, LengthParameter offsetU, LengthParameter offsetV,
                                       double rotation)
        {
            if (!(cutout.Path is ClosedLoopTemplateAndReferencePointPath path))
            {
                return;
            }

            using (var scope = cutout.Panel.BeginScantlingsUndoScope(
                       GeometryScriptCommandsBase.GetScriptCommand("SetOpeningPosition", null ,cutout,
                                                                   referenceType, insertPointU, insertPointV, offsetU, offsetV, rotation),
                       ScantlingsChange.Undefined, PanelUpdateTypeInUndoTransaction.BuildTopology))
            {
                // All six values are set inside one scope so they undo and replay as a single
                // step.
                path.ReferencePointType = referenceType;
                path.InsertPointU = insertPointU;
                path.InsertPointV = insertPointV;
                path.OffsetU = offsetU;
                path.OffsetV = offsetV;
                path.RotationInDegrees = rotation;
                scope.Complete();
            }

            BuildTopology(cutout);
        }
    }
}
