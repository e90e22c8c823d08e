/*
 * Describes how a 3D panel's surface is derived from another 3D panel, using a reference to the
 * source panel, a transformation type, an axis and three length offsets. BuildTransformationInfo
 * turns these into a TransformationInfo whose vector is in meters, and the owning transformed
 * panel uses it when copying surfaces. The owning panel's data flow receives the source panel and
 * the three offsets as inputs, either when a single property changes or through
 * UpdateDataFlowRelations. It loses those inputs again while its UseReferenceSurface flag is
 * false. SetInput copies the settings of another instance into this one.
 */
namespace GALDALOR.Commons.SurfaceConcepts
{
    using System.Diagnostics.CodeAnalysis;

    using GALDALOR.Commons.DataFlow;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceConcepts.Interfaces;
    using GALDALOR.Commons.SurfaceGeometry;

    using OBBEBEX.One.Geometry;

    public class GeneralPanel3DTransformation : WorkspaceObject
    {
        /// <summary>
        /// Written only through SetReference in the Panel setter and through ResolveReference, both
        /// of which take it by ref.
        /// </summary>
        private Reference<GeneralPanel3DBase> _panel;

        

        public Reference<GeneralPanel3DBase> Panel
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

        /// <summary>
        /// Resolves the stored panel reference in place. The owning transformed panel calls this
        /// after deserialization and before UpdateDataFlowRelations, which reads Panel.Value.
        /// </summary>
        public void ResolveReference()
        {
            this.ResolveReference(ref this._panel);
        }

        public TransformationInfo BuildTransformationInfo() 
        {
            // A missing offset counts as zero, so with ValueX 1.5 m, ValueY null and ValueZ 0.2 m
            // the vector is (1.5, 0, 0.2) in meters.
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
        /// Copies another instance's settings. The offsets become new LengthParameter objects built
        /// from the source expressions, so later edits to one instance's parameter objects do not
        /// reach the other. An offset that is null in the source leaves this instance's current
        /// value as it is.
        /// </summary>
        public void SetInput(GeneralPanel3DTransformation genPan)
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
        /// Keeps the parent panel's data flow in step with single property changes. Only a parent
        /// of type GeneralPanel3DBase is updated, and nothing is added while a transformed parent
        /// has UseReferenceSurface set to false.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);
            GeneralPanel3DBase generalPanel = this.GetParent() as GeneralPanel3DBase;
            if (generalPanel == null)
            {
                return;
                
            }

            IGeneralPanel3DTransformed referencePanel = this.GetParent() as IGeneralPanel3DTransformed;
            if (referencePanel is IGeneralPanel3DTransformed &&
                !referencePanel.UseReferenceSurface.Value)
            {
                return;
            }

                // Only a set reference is added, so clearing Panel adds nothing.
                if (e.PropertyName == nameof(this.Panel))
            {
                if (this.Panel.HasValue)
                {
                    generalPanel.AddReference(this.Panel.Value);
                }
            }

            if (e.PropertyName == nameof(ValueX))
            {
                generalPanel.AddReference(this.ValueX);
            }

            if (e.PropertyName == nameof(ValueY))
            {
                generalPanel.AddReference(this.ValueY);
            }

            if (e.PropertyName == nameof(ValueZ))
            {
                generalPanel.AddReference(this.ValueZ);
            }
        }

        /// <summary>
        /// Rebuilds the parent's data-flow inputs in full. With no parent panel or no DataFlowEntry
        /// nothing happens. With the reference surface switched off, the source panel and all three
        /// offsets are cleared from the entry; otherwise each one that is set is added.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            GeneralPanel3DBase generalPanel = this.GetParent() as GeneralPanel3DBase;
            if (generalPanel?.DataFlowEntry == null)
            {
                return;

            }

            IGeneralPanel3DTransformed referencePanel = this.GetParent() as IGeneralPanel3DTransformed;
            if (referencePanel is IGeneralPanel3DTransformed &&
                !referencePanel.UseReferenceSurface.Value)
            {
                // Panel.Value is read only when a reference is set, as in the add branch below.
                if (this.Panel.HasValue)
                {
                    generalPanel.DataFlowEntry.ClearReference(this.Panel.Value);
                }
                generalPanel.DataFlowEntry.ClearReference(this.ValueX);
                generalPanel.DataFlowEntry.ClearReference(this.ValueY);
                generalPanel.DataFlowEntry.ClearReference(this.ValueZ);
            }
            else
            {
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

        /// <summary>
        /// After the base cleanup, removes only the three length parameters this object holds; the
        /// referenced source panel is not removed here.
        /// </summary>
        protected override void DeleteChildrenFromDataFlow()
        {
            base.DeleteChildrenFromDataFlow();
            DeleteFromDataFlow(this.ValueX);
            DeleteFromDataFlow(this.ValueY);
            DeleteFromDataFlow(this.ValueZ);
        }
    }
}
