/*
 * A panel that adds a PanelTransformation reference panel and a boolean UseReferencePanel flag,
 * each held in a RelationalProperty created on first access. The expression properties expose both
 * for editing. UpdateDataFlowRelations registers the flag as a data-flow reference before the base
 * panel's relations.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class TransformedPanel : Panel
    {
        private RelationalProperty<PanelTransformation> _referencePanel;
        private RelationalProperty<BoolParameter> _useReferencePanel;

        public TransformedPanel()
        {
        }

        public TransformedPanel(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        public PanelTransformation ReferencePanel
        {
            get
            {
                // The factory supplies a fresh PanelTransformation as this relational property's
                // default value.
                _referencePanel ??= new RelationalProperty<PanelTransformation>(this, nameof(ReferencePanel),
                    () => new PanelTransformation());
                return _referencePanel.Value;
            }
        }

        public BoolParameter UseReferencePanel
        {
            get
            {
                _useReferencePanel ??= new RelationalProperty<BoolParameter>(this, nameof(UseReferencePanel),
                    CreateParameter<BoolParameter>);
                return _useReferencePanel.Value;
            }
        }

        public string UseReferencePanelExpression
        {
            get => UseReferencePanel.Expression;
            set => UseReferencePanel.Expression = value;
        }

        public PanelTransformation ReferencePanelExpression
        {
            get => ReferencePanel;
            // Setting this does not replace ReferencePanel. SetInput copies the given
            // transformation's panel, axis, type and non-null lengths into the existing instance.
            set => ReferencePanel.SetInput(value);
        }

        public override void UpdateDataFlowRelations()
        {
            AddReference(UseReferencePanel);
            base.UpdateDataFlowRelations();
        }

        /// <summary>
        /// The base action runs once whether UseReferencePanel is true or false.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            if (UseReferencePanel.Value)
            {
                base.PerformAction(sourceArray);
                return;
            }

            base.PerformAction(sourceArray);
        }
    }
}
