/*
 * Transformation settings for a 2D general panel: a reference to a source GeneralPanel, a
 * transformation type, an axis and three length offsets. BuildTransformationInfo combines them
 * into a TransformationInfo with a vector in meters. UpdateDataFlowRelations registers the source
 * panel and the offsets with the parent panel. SetInput copies another instance's settings and is
 * callable only within this assembly.
 */
namespace GALDALOR.Commons.SurfaceConcepts
{
    using System.Diagnostics.CodeAnalysis;

    using GALDALOR.Commons.DataFlow;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceGeometry;

    using OBBEBEX.One.Geometry;

    public class GeneralPanelTransformation : WorkspaceObject
    {
        /// <summary>
        /// Set through SetReference in the Panel setter and resolved in place by ResolveReference.
        /// </summary>
        private Reference<GeneralPanel> _panel;

        

        public Reference<GeneralPanel> Panel
        {
            get
            {
                return this._panel;
            }

            set
            {
                this.SetReference(ref this._panel, value, () => this.Panel);
            }
        }

        public EnumTransformationType Modification { get; set; }

        public LengthParameter ValueX { get; set; }

        public LengthParameter ValueY { get; set; }

        public LengthParameter ValueZ { get; set; }

        public EnumIntersectPlane Axis { get; set; }

        public void ResolveReference()
        {
            this.ResolveReference(ref this._panel);
        }

        public TransformationInfo BuildTransformationInfo()
        {
            // Unset offsets are taken as zero, so with only ValueY at 0.3 m the vector is (0, 0.3,
            // 0).
            double valueX = 0, valueY = 0, valueZ = 0;
            if (this.ValueX != null)
            {
                valueX = this.ValueX.ValueInMeter;
            }

            if (this.ValueY != null)
            {
                valueY = this.ValueY.ValueInMeter;
            }

            if (this.ValueZ != null)
            {
                valueZ = this.ValueZ.ValueInMeter;
            }

            return new TransformationInfo
                       {
                           Axis = this.Axis,
                           Modification = this.Modification,
                           TransformationVector = new Vector3D(valueX, valueY, valueZ)
                       };
        }

        /// <summary>
        /// Offsets are rebuilt from the source expressions as new LengthParameter objects. An
        /// offset that is null in the source leaves the current one as it is.
        /// </summary>
        internal void SetInput(GeneralPanelTransformation genPan)
        {
           
            this.Panel = genPan.Panel;
            this.Axis = genPan.Axis;
            this.Modification = genPan.Modification;
            if (genPan.ValueX != null)
            {
                this.ValueX = new LengthParameter(genPan.ValueX.Expression);
            }

            if (genPan.ValueY != null)
            {
                this.ValueY = new LengthParameter(genPan.ValueY.Expression);
            }

            if (genPan.ValueZ != null)
            {
                this.ValueZ = new LengthParameter(genPan.ValueZ.Expression);
            }
        }

        /// <summary>
        /// Only a GeneralPanel parent gets inputs. Unlike the 3D variant, there is no switch that
        /// clears them, and only a set reference and non-null offsets are added.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            GeneralPanel generalPanel = this.GetParent() as GeneralPanel;
            if (generalPanel == null)
            {
                return;
            }

            if (this.Panel.HasValue)
            {
                generalPanel.AddReference(this.Panel.Value);
            }

            if (this.ValueX != null)
            {
                generalPanel.AddReference(this.ValueX);
            }

            if (this.ValueY != null)
            {
                generalPanel.AddReference(this.ValueY);
            }

            if (this.ValueZ != null)
            {
                generalPanel.AddReference(this.ValueZ);
            }
        }
    }
}
