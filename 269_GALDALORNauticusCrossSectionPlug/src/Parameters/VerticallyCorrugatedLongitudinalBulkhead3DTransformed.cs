/*
 * Adds a reference panel transformation and a boolean reference-surface flag to the vertically
 * corrugated longitudinal bulkhead, each held in a relational property that this object creates on
 * first access. The Expression properties pass straight through to these two members, and
 * UpdateRelations wires the reference panel in after the base relations.
 */
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    public class VerticallyCorrugatedLongitudinalBulkhead3DTransformed : VerticallyCorrugatedLongitudinalBulkhead3D, IMultiGeneralPanel3DTransformed
    {
        private RelationalProperty<BoolParameter> useReferenceSurface;

        /// <summary>
        /// Built on first read with a new GeneralMultiPanel3DTransformation as its default, and
        /// later reads reuse the same relational property.
        /// </summary>
        public GeneralMultiPanel3DTransformation ReferencePanel => (referencePanel ??
            (referencePanel = new RelationalProperty<GeneralMultiPanel3DTransformation>(
                this, nameof(ReferencePanel), () => new GeneralMultiPanel3DTransformation()))).Value;

        public BoolParameter UseReferenceSurface => (useReferenceSurface ??
            (useReferenceSurface = new RelationalProperty<BoolParameter>(this, nameof(UseReferenceSurface), CreateParameter<BoolParameter>))).Value;

        /// <summary>
        /// Reads and writes only the flag's expression text, not the parameter object.
        /// </summary>
        public string UseReferenceSurfaceExpression
        {
            get { return UseReferenceSurface.Expression; }
            set { UseReferenceSurface.Expression = value; }
        }

        private RelationalProperty<GeneralMultiPanel3DTransformation> referencePanel;

        /// <summary>
        /// Setting copies the given transformation into the existing ReferencePanel through
        /// SetInput instead of replacing it, and getting returns that same instance.
        /// </summary>
        public GeneralMultiPanel3DTransformation ReferencePanelExpression
        {
            get { return ReferencePanel; }
            set { ReferencePanel.SetInput(value); }
        }

        /// <summary>
        /// Left out of XML serialization; it reads the current Symmetry value and writes through
        /// SetSymmetry.
        /// </summary>
        [XmlIgnore]
        public override EnumSymmetry SymmetryGUIExpression
        {
            get { return this.Symmetry.Value; }
            set { this.SetSymmetry(value); }
        }

        public VerticallyCorrugatedLongitudinalBulkhead3DTransformed()
        {
        }

        public VerticallyCorrugatedLongitudinalBulkhead3DTransformed(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Empty override, so calling it does nothing and never reaches the base implementation.
        /// </summary>
        public override void CreateNewInstanceUndoRedoAction()
        {
        }

        public override void UpdateRelations()
        {
            base.UpdateRelations();
            // Runs after the base update; the panel resolves its reference before its data-flow
            // relations are refreshed.
            ReferencePanel.ResolveReference();
            ReferencePanel.UpdateDataFlowRelations();
        }
    }
}
