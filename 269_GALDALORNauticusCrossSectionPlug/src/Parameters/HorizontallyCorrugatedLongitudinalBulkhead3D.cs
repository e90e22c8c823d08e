/*
 * Holds horizontally corrugated bulkhead parameter sets for a 3D panel in the inherited Parameters
 * collection and exposes the first of them as BulkheadParameters. Copying makes one new parameter
 * set on the target panel for each source set and fills it through the bulkhead's CopyFrom,
 * passing the transformation so a reflection about the centre line mirrors the copy. Regeneration
 * hands the panel to the same command that created it. The undo/redo entry saves a script line
 * built from the cross-section part's name and the bulkhead's YPosition expression.
 */
namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.StructuralModel;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;
    using global::System.Linq;

    /// <summary>
    /// Concept for the <see cref="HorizontallyCorrugatedLongitudinalBulkhead"/> geometry.
    /// </summary>
    public class HorizontallyCorrugatedLongitudinalBulkhead3D : GALDALOR.Nauticus.CrossSection.Plugin.Model.GeneralParameterPanel3D
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public HorizontallyCorrugatedLongitudinalBulkhead3D()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public HorizontallyCorrugatedLongitudinalBulkhead3D(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <inheritdoc cref="GeneralParameterPanel3D.BulkheadParameters"/>
        public HorizontallyCorrugatedLongitudinalBulkhead BulkheadParameters
        {
            get
            {
                // OfType skips parameter sets of any other type, and FirstOrDefault gives null
                // when no bulkhead set is present; if several are present, only the first is used.
                return this.Parameters.OfType<HorizontallyCorrugatedLongitudinalBulkhead>().FirstOrDefault();
            }
        }

        /// <inheritdoc cref="GeneralParameterPanel3D.CreateParametersCopiesTo(GeneralPanel3DBase, TransformationInfo, ICopyMappings)"/>
        protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo? transInfo = null, ICopyMappings mapping = null)
        {
            // Each source set gets its own new set on the target, so an empty Parameters
            // collection copies nothing.
            foreach (var parameters in this.Parameters)
            {
                var newParameters = panelToCopyTo.CreateParameterSet<HorizontallyCorrugatedLongitudinalBulkhead>();
                // With a centre-line reflection the copy negates the YPosition expression, flips
                // the first inclined direction and swaps the intersection panels for their
                // reflected surfaces; a null transInfo gives a plain copy.
                newParameters.CopyFrom(parameters, transInfo);
                if (mapping != null)
                {
                    // The source-to-copy pair is recorded only when a mapping is supplied, so a
                    // caller can later look up the new set from the old one.
                    mapping.AddNewMapping<CrossSectionParameterBase>(parameters, newParameters);
                }
            }
        }

        /// <inheritdoc cref="GeneralParameterPanel3D.RegenerateFromParametersTypeSpecific"/>
        protected override void RegenerateFromParametersTypeSpecific()
        {
            // Execute the same command as used when the panel was created.
            Commands.CreateHorizontallyCorrugatedLongitudinalBulkheadCommand.RegenerateFromParameters(this);
        }

        /// <inheritdoc cref="GeneralParameterPanel3D.CreateNewInstanceUndoRedoAction"/>
        public override void CreateNewInstanceUndoRedoAction()
        {
            // Saves a new general panel object to the workspace
            this.GetUndoRedoService().AddUndoRedoAction(
                new Model.NewGeneralScantlingsPanel3DUndoRedoAction(
                this.CrossSectionPart,
                this.CrossSectionPart.LongitudinalStructure,
                this,
                this.CrossSectionPart.Surfaces.Count - 1,
                this.ScriptableName,
                this.ScriptableName + " = CreateHorizontallyCorrugatedLongitudinalBulkhead(" + this.CrossSectionPart.ScriptableName + ", " + this.BulkheadParameters.YPosition.GetExpressionScript() + ");", null));
        }
    }
}
