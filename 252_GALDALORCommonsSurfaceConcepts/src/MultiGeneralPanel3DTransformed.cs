/*
 * Sealed multi-panel used as the transformed copy of a cross section panel. It adds a boolean
 * UseReferenceSurface parameter and a GeneralMultiPanel3DTransformation reference, each built
 * lazily on first access. Each also has an Expression property that serves as its text or settable
 * form. Symmetry changes from the GUI go to SetSymmetry instead of the base loop over subpanels.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public sealed class MultiGeneralPanel3DTransformed : MultiGeneralPanel3D, Interfaces.IMultiGeneralPanel3DTransformed
    {
        private ModelCore.RelationalProperty<Plugin.Service.Model.BoolParameter> useReferenceSurface;
        private ModelCore.RelationalProperty<GeneralMultiPanel3DTransformation> referencePanel;

        public GeneralMultiPanel3DTransformation ReferencePanel
        {
            get { return (referencePanel ?? (referencePanel = new ModelCore.RelationalProperty<GeneralMultiPanel3DTransformation>(this, "ReferencePanel", () => new GeneralMultiPanel3DTransformation()))).Value; }
        }

        public Plugin.Service.Model.BoolParameter UseReferenceSurface
        {
            get { return (useReferenceSurface ?? (useReferenceSurface = new ModelCore.RelationalProperty<Plugin.Service.Model.BoolParameter>(this, "UseReferenceSurface", CreateParameter<Plugin.Service.Model.BoolParameter>))).Value; }
        }

        public string UseReferenceSurfaceExpression
        {
            get { return UseReferenceSurface.Expression; }
            set { UseReferenceSurface.Expression = value; }
        }

        public GeneralMultiPanel3DTransformation ReferencePanelExpression
        {
            get { return ReferencePanel; }

            // The setter keeps the existing ReferencePanel object and passes the given value to
            // its SetInput.
            set { ReferencePanel.SetInput(value); }
        }

        public MultiGeneralPanel3DTransformed()
        {
        }

        public MultiGeneralPanel3DTransformed(Plugin.Service.Model.CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        [XmlIgnore]
        public override Plugin.Model.EnumSymmetry SymmetryGUIExpression
        {
            get { return Symmetry.Value; }
            // This replaces the base setter, so the base undo scope and its per-subpanel symmetry
            // and UseReferenceSurface updates do not run for this type.
            set { this.SetSymmetry(value); }
        }

        public override void CreateNewInstanceUndoRedoAction()
        {
        }


        /// <summary>
        /// The base OnDeserialized calls this override, so after loading the reference is resolved
        /// before its data flow relations are updated.
        /// </summary>
        public override void UpdateRelations()
        {
            base.UpdateRelations();
            ReferencePanel.ResolveReference();
            ReferencePanel.UpdateDataFlowRelations();
        }
    }
}
