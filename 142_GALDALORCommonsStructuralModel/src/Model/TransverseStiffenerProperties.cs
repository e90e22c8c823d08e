/*
 * Holds upper and lower spacings for transverse stiffeners as lazily created length parameters,
 * each with an expression string accessor. UpdateDataFlowRelations registers both spacings as
 * references, and PerformAction does nothing, so the object only carries input values. CopyFrom
 * copies expressions, while Equals compares evaluated values.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;


namespace GALDALOR.Commons.StructuralModel.Model
{
    public class TransverseStiffenerProperties : WorkspaceObject
    {
        private RelationalProperty<LengthParameter> _upperSpacing;
        private RelationalProperty<LengthParameter> _lowerSpacing;

        public LengthParameter UpperSpacing
        {
            get
            {
                // The relational property is named after the backing field, "_upperSpacing", not
                // after the public property.
                _upperSpacing ??= new RelationalProperty<LengthParameter>(this, nameof(_upperSpacing), () => new LengthParameter());
                return _upperSpacing.Value;
            }
        }

        [XmlIgnore]
        public bool HasUpperSpacing => UpperSpacing.ValueInMillimeter > 0;


        public LengthParameter LowerSpacing
        {
            get
            {
                _lowerSpacing ??= new RelationalProperty<LengthParameter>(this, nameof(_lowerSpacing), () => new LengthParameter());
                return _lowerSpacing.Value;
            }
        }

        [XmlIgnore]
        public bool HasLowerSpacing => LowerSpacing.ValueInMillimeter > 0;

        public TransverseStiffenerProperties()
        {
        }

        public TransverseStiffenerProperties(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        public string UpperSpacingExpression
        {
            get => UpperSpacing.Expression;
            set => UpperSpacing.Expression = value;
        }

        public string LowerSpacingExpression
        {
            get => LowerSpacing.Expression;
            set => LowerSpacing.Expression = value;
        }

        public override void UpdateDataFlowRelations()
        {
            AddReference(UpperSpacing);
            AddReference(LowerSpacing);
        }

        public override void PerformAction(DataFlow.IDataFlowSource[] sourceArray)
        {
        }
        /// <summary>
        /// Copies expression text, not evaluated values. A null b throws.
        /// </summary>
        public void CopyFrom(TransverseStiffenerProperties b)
        {
            UpperSpacing.Expression = b.UpperSpacing.Expression;
            LowerSpacing.Expression = b.LowerSpacing.Expression;
        }

        /// <summary>
        /// Compares the evaluated Value of each spacing, so two different expressions that give the
        /// same length count as equal. This is an overload and does not override object.Equals.
        /// </summary>
        public bool Equals(TransverseStiffenerProperties b)
        {
            if (!UpperSpacing.Value.Equals(b.UpperSpacing.Value)) return false;
            return LowerSpacing.Value.Equals(b.LowerSpacing.Value);
        }
    }
}
