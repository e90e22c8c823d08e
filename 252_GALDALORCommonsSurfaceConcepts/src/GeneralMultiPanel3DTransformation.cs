/*
 * Describes a transformation applied to a referenced multi-panel 3D object: an axis, a
 * modification type and up to three length offsets. BuildTransformationInfo turns these settings
 * into a TransformationInfo, and SetInput copies them from another instance. When the owner is a
 * MultiGeneralPanel3D, the referenced panel and the length parameters are registered with that
 * parent as references. Registration happens when a property change arrives and again in bulk in
 * UpdateDataFlowRelations.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class GeneralMultiPanel3DTransformation : WorkspaceObject
    {
        /// <summary>
        /// Backing field written only through SetReference in the Panel setter.
        /// </summary>
        private Reference<MultiGeneralPanel3D> _panel;
        public Reference<MultiGeneralPanel3D> Panel
        {
            get { return _panel; }
            set { SetReference(ref _panel, value, () => Panel, PropertyChangedFlags.None); }
        }

        public EnumTransformationType Modification { get; set; }

        public LengthParameter ValueX { get; set; }

        public LengthParameter ValueY { get; set; }

        public LengthParameter ValueZ { get; set; }

        public EnumIntersectPlane Axis { get; set; }

        /// <summary>
        /// Assigns null and then the old value so the Panel setter, and so SetReference, runs
        /// twice. This re-establishes the reference while keeping the same target.
        /// </summary>
        public void ResolveReference()
        {
            var temp = Panel;
            Panel = (MultiGeneralPanel3D)null;
            Panel = temp;
        }

        /// <summary>
        /// Each length parameter left null counts as zero. For example, ValueX of 2 m with ValueY
        /// and ValueZ unset gives the vector (2, 0, 0) in meters.
        /// </summary>
        public TransformationInfo BuildTransformationInfo()
        {
            double X = 0;
            double Y = 0;
            double Z = 0;

            if (ValueX != null) { X = ValueX.ValueInMeter; }
            if (ValueY != null) { Y = ValueY.ValueInMeter; }
            if (ValueZ != null) { Z = ValueZ.ValueInMeter; }

            var transInfo = new TransformationInfo()
            {
                Axis = this.Axis,
                Modification = this.Modification,
                TransformationVector = new Vector3D(X, Y, Z)
            };

            return transInfo;
        }

        /// <summary>
        /// Panel, Axis and Modification are copied as they are. Each length is rebuilt from its
        /// expression, so the two instances do not share parameter objects. A length that is null
        /// on the source keeps this instance's current value.
        /// </summary>
        public void SetInput(GeneralMultiPanel3DTransformation genPan)
        {
            Panel = genPan.Panel;
            Axis = genPan.Axis;
            Modification = genPan.Modification;

            if (genPan.ValueX != null)
            {
                ValueX = new LengthParameter(genPan.ValueX.Expression);
            }
            if (genPan.ValueY != null)
            {
                ValueY = new LengthParameter(genPan.ValueY.Expression);
            }
            if (genPan.ValueZ != null)
            {
                ValueZ = new LengthParameter(genPan.ValueZ.Expression);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);

            // Registration only applies when the parent is a MultiGeneralPanel3D. Under any other
            // parent, or with no parent, nothing is added.
            if(!(this.GetParent() is MultiGeneralPanel3D parent))
            {
                return;
            }
            // These string comparisons must match the property names exactly, or the reference is
            // silently never registered.
            if (e.PropertyName == "Panel")
            {
                if (Panel.HasValue)
                {
                    parent.AddReference(Panel.Value);
                }
            }
            if (e.PropertyName == "ValueX")
            {
                parent.AddReference(ValueX);
            }
            if (e.PropertyName == "ValueY")
            {
                parent.AddReference(ValueY);
            }
            if (e.PropertyName == "ValueZ")
            {
                parent.AddReference(ValueZ);
            }
        }
        /// <summary>
        /// Registers every reference that is currently set in one pass, unlike OnPropertyChanged,
        /// which handles one property at a time.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            if (!(this.GetParent() is MultiGeneralPanel3D parent))
            {
                return;
            }
            if (Panel.HasValue)
            {
                parent.AddReference(Panel.Value);
            }
            if (ValueX != null)
            {
                parent.AddReference(ValueX);
            }
            if (ValueY != null)
            {
                parent.AddReference(ValueY);
            }
            if (ValueZ != null)
            {
                parent.AddReference(ValueZ);
            }
        }
    }
}
