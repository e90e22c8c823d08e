/*
 * Models a general panel whose geometry can be taken from another panel through a stored
 * transformation instead of from its own concepts. The stored reference and flag are created
 * lazily as relational properties. GetGeometrySegmentsFromConcepts chooses between the referenced,
 * transformed geometry and the base geometry. CopyPropertiesFrom fills in the reference when a
 * panel is copied, either by remapping the original's reference through the copy mappings or by
 * pointing at the original panel itself.
 */
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class GeneralPanelTransformed : GeneralPanel
    {
        /// <summary>
        /// Stores the flag that the UseReferencePanel property exposes.
        /// </summary>
        private RelationalProperty<BoolParameter> useReferenceSurface;
        private RelationalProperty<GeneralPanelTransformation> referencePanel;

        /// <summary>
        /// Created on first access with a fresh GeneralPanelTransformation as its default value.
        /// </summary>
        public GeneralPanelTransformation ReferencePanel
        {
            get
            {
                if (referencePanel == null)
                {
                    referencePanel = new RelationalProperty<GeneralPanelTransformation>(this, nameof(ReferencePanel), () => new GeneralPanelTransformation());
                }
                return referencePanel.Value;
            }
        }

        /// <summary>
        /// Created on first access through CreateParameter.
        /// </summary>
        public BoolParameter UseReferencePanel
        {
            get
            {
                if (useReferenceSurface == null)
                {
                    useReferenceSurface = new RelationalProperty<BoolParameter>(this, nameof(UseReferencePanel), CreateParameter<BoolParameter>);
                }
                return useReferenceSurface.Value;
            }
        }

        public string UseReferenceSurfaceExpression
        {
            get { return UseReferencePanel.Expression; }
            set { UseReferencePanel.Expression = value; }
        }

        /// <summary>
        /// Assigning here copies the given object's settings into the existing reference through
        /// SetInput rather than replacing the reference object.
        /// </summary>
        public GeneralPanelTransformation ReferencePanelExpression
        {
            get
            {
                return this.ReferencePanel;
            }
            set
            {
                this.ReferencePanel.SetInput(value);
            }
        }
        public GeneralPanelTransformed()
        { }

        public GeneralPanelTransformed(CompositeConcept parent, string name) : base(parent, name)
        { }

        /// <summary>
        /// The decision uses the flag on the node surface, not this panel's own UseReferencePanel.
        /// When that flag is true, the referenced panel must have a value, because Panel.Value is
        /// read without a check.
        /// </summary>
        public override List<ConnectionNodeSurfaceSegment> GetGeometrySegmentsFromConcepts()
        {
            if (NodeSurface is IGeneralPanel3DTransformed generalPanel && ((IGeneralPanel3DTransformed)NodeSurface).UseReferenceSurface.Value)
            {
                return ReferencePanel.Panel.Value.GetGeometrySegmentsFromConcepts(ReferencePanel.BuildTransformationInfo());
            }

            return base.GetGeometrySegmentsFromConcepts();
        }

        /// <summary>
        /// Runs the base copy first, then sets up the reference data, which flows down one of two
        /// paths.
        /// </summary>
        public override void CopyPropertiesFrom(GeneralPanel originalPanel, TransformationInfo transInfo, ICopyMappings mapping = null)
        {
            base.CopyPropertiesFrom(originalPanel, transInfo, mapping);

            var orGenPanelTrans = originalPanel as GeneralPanelTransformed;
            var nsurf = orGenPanelTrans?.NodeSurface as IGeneralPanel3DTransformed;

            // First path: the original is a transformed panel whose node surface is also
            // transformed, and mappings are given. The reference is redirected to the copy of the
            // original's reference 3D panel. If no such copy is found, nothing further is set, and
            // the second path is not tried either.
            if (nsurf != null && mapping != null)
            {
                var orgGenPanel3d = mapping.GetCopy<GeneralPanel3DBase>(nsurf.ReferencePanel.Panel.Value);
                if(orgGenPanel3d != null)
                {
                    this.ReferencePanel.Axis = orGenPanelTrans.ReferencePanel.Axis;
                    this.ReferencePanel.Modification = orGenPanelTrans.ReferencePanel.Modification;
                    // Picks the first sub-panel whose location plane is within Tolerance.Snap1D of
                    // this panel's. For example, if this panel sits at 3.0 m and the sub-panels
                    // are at 0.0 m and 3.0 m, the one at 3.0 m is chosen. If none is close enough,
                    // the result is null.
                    this.ReferencePanel.Panel = orgGenPanel3d.GeneralPanels.FirstOrDefault(gp => Math.Abs(gp.LocationPlaneValue.ValueInMeter - this.LocationPlaneValue.ValueInMeter) < Tolerance.Snap1D);

                    // Only the length component on the axis given by transInfo is copied, read
                    // from the original's reference. If transInfo is null, no length is copied,
                    // while the axis and modification still come from the original.
                    if (transInfo?.Axis == EnumIntersectPlane.X)
                    {
                        this.ReferencePanel.ValueX = new LengthParameter() { Expression = orGenPanelTrans.ReferencePanel.ValueX.Expression };
                    }
                    else if (transInfo?.Axis == EnumIntersectPlane.Y)
                    {
                        this.ReferencePanel.ValueY = new LengthParameter() { Expression = orGenPanelTrans.ReferencePanel.ValueY.Expression };
                    }
                    else if (transInfo?.Axis == EnumIntersectPlane.Z)
                    {
                        this.ReferencePanel.ValueZ = new LengthParameter() { Expression = orGenPanelTrans.ReferencePanel.ValueZ.Expression };
                    }

                    this.UseReferencePanel.Value = true;
                }
            }
            else if (transInfo != null)
            {
                this.ReferencePanel.Axis = transInfo.Axis;
                this.ReferencePanel.Modification = transInfo.Modification;
                this.ReferencePanel.Panel = originalPanel;

                if (transInfo.Axis == EnumIntersectPlane.X)
                {
                    this.ReferencePanel.ValueX = new LengthParameter(transInfo.TransformationValue);
                }
                else if (transInfo.Axis == EnumIntersectPlane.Y)
                {
                    this.ReferencePanel.ValueY = new LengthParameter(transInfo.TransformationValue);
                }
                else if (transInfo.Axis == EnumIntersectPlane.Z)
                {
                    this.ReferencePanel.ValueZ = new LengthParameter(transInfo.TransformationValue);
                }

                this.UseReferencePanel.Value = true;
            }
        }
    }
}
