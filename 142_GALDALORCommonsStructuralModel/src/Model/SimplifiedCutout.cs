/*
 * A cut-out placed by breadth and by distance from a reference, which is a node, a segment or a
 * stiffener depending on the opening mode. Breadth, distance and mode are parameters created
 * lazily on first access, and the string and enum properties beside them expose the expressions
 * and value for editing and serialization. References are held in Reference wrappers and resolved
 * again after deserialization. CopyFrom carries settings over from another simplified cut-out and
 * remaps references through copy mappings. UpdateDataFlowRelations registers the two length
 * parameters as references of the cut-out and the cut-out as a reference of its parent panel.
 */
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class SimplifiedCutout : CutOut
    {
        /// <summary>
        /// Each relational property is created on first use by its property getter and keyed by the
        /// field's own name.
        /// </summary>
        private RelationalProperty<LengthParameter> _breadth;
        private RelationalProperty<LengthParameter> _distanceFromReference;
        private RelationalProperty<EnumParameter<OpeningMode>> _openingMode;
        private Reference<UVNode> _referenceNode;
        private Reference<UVSegment> _referenceSegment;
        private Reference<Stiffener> _referenceStiffener;


        public SimplifiedCutout()
        {

        }

        public SimplifiedCutout(CompositeConcept parent, string name)
            : base(parent, name)
        {

        }

        public LengthParameter Breadth
        {
            get
            {
                if (_breadth == null)
                {
                    _breadth = new RelationalProperty<LengthParameter>(this, "_breadth", CreateParameter<LengthParameter>);
                }
                return _breadth.Value;
            }
        }

        public LengthParameter DistanceFromReference
        {
            get
            {
                if (_distanceFromReference == null)
                {
                    _distanceFromReference = new RelationalProperty<LengthParameter>(this, "_distanceFromReference", CreateParameter<LengthParameter>);
                }
                return _distanceFromReference.Value;
            }
        }

        public EnumParameter<OpeningMode> OpeningMode
        {
            get
            {
                if (_openingMode == null)
                {
                    _openingMode = new RelationalProperty<EnumParameter<OpeningMode>>(this, "_openingMode", CreateParameter<EnumParameter<OpeningMode>>);
                }
                return _openingMode.Value;
            }
        }

        public Reference<UVNode> ReferenceNode
        {
            get
            {
                return _referenceNode;
            }
            set
            {
                SetReference(ref _referenceNode, value, "ReferenceNode");
            }
        }

        public Reference<UVSegment> ReferenceSegment
        {
            get
            {
                return _referenceSegment;
            }
            set
            {
                SetReference(ref _referenceSegment, value, "ReferenceSegment");
            }
        }

        public Reference<Stiffener> ReferenceStiffener
        {
            get
            {
                return _referenceStiffener;
            }
            set
            {
                // Unlike the node and segment setters, this one passes an expression instead of a
                // string name to SetReference.
                SetReference(ref _referenceStiffener, value, () => ReferenceStiffener);
            }
        }

        /// <summary>
        /// Expression form of Breadth; setting it replaces the expression of the lazily created
        /// parameter.
        /// </summary>
        public string BreadthExpression
        {
            get
            {
                return Breadth.Expression;
            }
            set
            {
                Breadth.Expression = value;
            }
        }

        public string DistanceFromReferenceExpression
        {
            get
            {
                return DistanceFromReference.Expression;
            }
            set
            {
                DistanceFromReference.Expression = value;
            }
        }

        public OpeningMode OpeningModeValue
        {
            get
            {
                return OpeningMode.Value;
            }
            set
            {
                OpeningMode.Value = value;
            }
        }

        protected override void OnDeserialized()
        {
            // Every stored reference is resolved in place after loading, including the ones the
            // current opening mode does not use.
            ResolveReference(ref _referenceNode);
            ResolveReference(ref _referenceSegment);
            ResolveReference(ref _referenceStiffener);
        }

        public override void CopyFrom(CutOut cutout, TransformationInfo transInfo, ICopyMappings mapping = null)
        {
            SimplifiedCutout copiedCutout = cutout as SimplifiedCutout;
            // Any other kind of cut-out is ignored and leaves this one unchanged.
            if (copiedCutout == null)
            {
                return;
            }

            // Expressions are copied rather than evaluated values, so the copy keeps any formulas
            // of the source.
            Breadth.Expression = copiedCutout.Breadth.Expression;
            DistanceFromReference.Expression = copiedCutout.DistanceFromReference.Expression;
            OpeningMode.Value = copiedCutout.OpeningMode.Value;

            if (mapping != null)
            {
                // The segment is rebuilt from the copies of its end nodes. It becomes null when
                // the source has no segment or when no matching segment exists.
                ReferenceSegment = copiedCutout.ReferenceSegment.Value != null ? UpdateSegmentReference(copiedCutout.ReferenceSegment.Value, mapping) : null;

                // Node and stiffener references are remapped only for the mode that uses them, and
                // the other reference keeps its current value.
                if (OpeningMode.Value == StructuralModel.Model.OpeningMode.DistanceFromNode)
                {
                    ReferenceNode = mapping.GetCopies<UVNode>(copiedCutout.ReferenceNode.Value)?.FirstOrDefault();
                }

                if (OpeningMode.Value == StructuralModel.Model.OpeningMode.DistanceFromStiffener)
                {
                    ReferenceStiffener = mapping.GetCopy<Stiffener>(copiedCutout.ReferenceStiffener.Value);
                }
            }
            // On reflection about the centre line, the source is marked P and this copy is marked
            // S.
            if (transInfo != null && transInfo.IsReflectionAboutCentreLine())
            {
                cutout.Symmetry.Value = EnumSymmetry.P;
                Symmetry.Value = EnumSymmetry.S;
            }

            if (mapping != null)
            {
                // Records that this cut-out's scriptable name came from the source's name, but
                // only when mappings are given.
                mapping.AddNewMapping(cutout.ScriptableName, ScriptableName);
            }
        }

        /// <summary>
        /// Takes the first copy of each end node and searches the start node's panel for a segment
        /// running from the new start to the new end. Returns null if either node has no copy.
        /// </summary>
        private static UVSegment UpdateSegmentReference(UVSegment original, ICopyMappings mapping)
        {
            UVNode newStartNode = mapping.GetCopies<UVNode>(original.StartNode.Value)?.FirstOrDefault();
            UVNode newEndNode = mapping.GetCopies<UVNode>(original.EndNode.Value)?.FirstOrDefault();
            if (newStartNode != null && newEndNode != null)
            {
                return newStartNode.ParentPanel.UVSegments.FirstOrDefault(f => f.StartNode.Value == newStartNode && f.EndNode.Value == newEndNode);
            }
            return null;
        }

        public override void UpdateDataFlowRelations()
        {
            // The two length parameters become references of this cut-out, and the cut-out becomes
            // a reference of its parent when that parent is a Panel.
            base.AddReference(Breadth);
            base.AddReference(DistanceFromReference);

            ((this.GetParent() as Panel))?.AddReference(this);
        }
    }
}
