/*
 * Extends the corrugated bulkhead panel with a reference-panel transformation and a flag for
 * whether a reference surface is used. Both are relational properties that are created on first
 * access, so reading or writing their expressions always goes through a getter that builds them
 * first. The GUI symmetry reads the Symmetry parameter and writes through SetSymmetry. Creating an
 * instance adds no undo/redo action, and refreshing relations extends the base step by resolving
 * the reference panel and then updating its data flow.
 */
namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.StructuralModel;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceConcepts.Interfaces;
    using System.Xml.Serialization;

    /// <summary>
    /// HorizontallyCorrugatedLongitudinalBulkhead3DTransformed
    /// </summary>
    public class HorizontallyCorrugatedLongitudinalBulkhead3DTransformed : HorizontallyCorrugatedLongitudinalBulkhead3D, IGeneralPanel3DTransformed
    {
        /// <summary>
        /// Stays null until UseReferenceSurface is first read, for both constructors.
        /// </summary>
        private RelationalProperty<BoolParameter>? useReferenceSurface;
        private RelationalProperty<GeneralPanel3DTransformation>? referencePanel;

        /// <inheritdoc cref="GeneralPanel3DTransformedWithReference.ReferencePanel"/>
        public GeneralPanel3DTransformation ReferencePanel
        {
            get
            {
                if (this.referencePanel is null)
                {
                    // The default value is a new GeneralPanel3DTransformation from this factory,
                    // not a value from WorkspaceObject.CreateParameter as UseReferenceSurface
                    // uses.
                    this.referencePanel = new RelationalProperty<GeneralPanel3DTransformation>(this, "ReferencePanel", () => new GeneralPanel3DTransformation());
                }

                return this.referencePanel.Value;
            }
        }

        /// <inheritdoc cref="GeneralPanel3DTransformedWithReference.IsReflectedFromReferenceSurface"/>
        public BoolParameter UseReferenceSurface
        {
            get
            {
                if (this.useReferenceSurface is null)
                {
                    this.useReferenceSurface = new RelationalProperty<BoolParameter>(this, "UseReferenceSurface", WorkspaceObject.CreateParameter<BoolParameter>);
                }

                return this.useReferenceSurface.Value;
            }
        }

        /// <inheritdoc cref="GeneralPanel3DTransformedWithReference.UseReferenceSurfaceExpression"/>
        public string UseReferenceSurfaceExpression
        {
            get
            {
                return this.UseReferenceSurface.Expression;
            }

            set
            {
                // Going through the UseReferenceSurface getter makes sure the property exists
                // before its expression is written.
                this.UseReferenceSurface.Expression = value;
            }
        }

        /// <inheritdoc cref="GeneralPanel3DTransformedWithReference.ReferencePanelExpression"/>
        public GeneralPanel3DTransformation ReferencePanelExpression
        {
            get
            {
                return this.ReferencePanel;
            }

            set
            {
                // The incoming transformation is copied into the existing object with SetInput
                // rather than assigned, so the relational property keeps the same instance.
                this.ReferencePanel.SetInput(value);
            }
        }

        /// <summary>
        /// The symmetry type to be displayed in the GUI. For backwards compatibility
        /// this will reflect the corresponding GeneralPanel3DTransformation symmetry for instances
        /// that are transformed.
        /// </summary>
        [XmlIgnore]
        public override EnumSymmetry SymmetryGUIExpression
        {
            // Shows the current value of the Symmetry parameter.
            get => Symmetry.Value;
            // Writes go through SetSymmetry instead of being stored directly in Symmetry.
            set => this.SetSymmetry(value);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public HorizontallyCorrugatedLongitudinalBulkhead3DTransformed()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public HorizontallyCorrugatedLongitudinalBulkhead3DTransformed(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <inheritdoc cref="HorizontallyCorrugatedLongitudinalBulkhead3D.CreateNewInstanceUndoRedoAction"/>
        public override void CreateNewInstanceUndoRedoAction()
        {
            // Transformation panels should not be restored.
        }

        /// <inheritdoc cref="HorizontallyCorrugatedLongitudinalBulkhead3D.UpdateRelations"/>
        public override void UpdateRelations()
        {
            // The base relations are refreshed first, before the reference panel is handled.
            base.UpdateRelations();
            this.ReferencePanel.ResolveReference();
            // This runs after ResolveReference, so the data-flow update works with the reference
            // that has just been resolved.
            this.ReferencePanel.UpdateDataFlowRelations();
        }
    }
}
