/*
 * Holds a panel reference, a transformation type, an axis and three length parameters. SetInput
 * copies another instance's settings into this one, and the panel reference goes through the
 * property setter.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class PanelTransformation : WorkspaceObject
    {
        private Reference<Panel> _panel;

        public Reference<Panel> Panel
        {
            get => _panel;
            set => SetReference(ref _panel, value, () => Panel);
        }

        public EnumTransformationType Modification { get; set; }

        public LengthParameter ValueX { get; set; }

        public LengthParameter ValueY { get; set; }

        public LengthParameter ValueZ { get; set; }

        public EnumIntersectPlane Axis { get; set; }

        internal void SetInput(PanelTransformation genPan)
        {
            Panel = genPan.Panel;
            Axis = genPan.Axis;
            Modification = genPan.Modification;

            // Each non-null length is rebuilt as a new LengthParameter from its expression, so no
            // parameter object is shared with genPan. A null length in genPan leaves this object's
            // current value as it was.
            if (genPan.ValueX != null)
                ValueX = new LengthParameter(genPan.ValueX.Expression);
            if (genPan.ValueY != null)
                ValueY = new LengthParameter(genPan.ValueY.Expression);
            if (genPan.ValueZ != null)
                ValueZ = new LengthParameter(genPan.ValueZ.Expression);
        }
    }
}
