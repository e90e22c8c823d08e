/*
 * A 3D general panel that can take its surface from another 3D panel instead of building its own.
 * ReferencePanel holds the source panel and the transformation, UseReferenceSurface switches this
 * behaviour on, and IsTransformed reports that switch. When building,
 * CreateSurface_TransformedPanel copies the source's node surface and each split surface through
 * the transformation, then reconnects the UV nodes to their panel curves. Data-flow wiring adds
 * the switch, the base inputs and the transformation's inputs. After deserialization the source
 * reference is resolved before those relations are rebuilt.
 */
namespace GALDALOR.Commons.SurfaceConcepts
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;

    using GALDALOR.Commons.DataFlow;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceConcepts.Interfaces;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Graphics;

    using OBBEBEX.One.Geometry;

    /// <summary>
    /// 3D general panel whose surface can be a transformed copy of a reference panel
    /// </summary>
    public class GeneralPanel3DTransformed : GeneralPanel3D, IGeneralPanel3DTransformed
    {
        /// <summary>
        /// Both relational properties are created on the first read of their public property, with
        /// this panel as owner and the property name as key.
        /// </summary>
        private RelationalProperty<BoolParameter> useReferenceSurface;

        private RelationalProperty<SurfaceConcepts.GeneralPanel3DTransformation> referencePanel;

        public SurfaceConcepts.GeneralPanel3DTransformation ReferencePanel
        {
            get
            {
                if (this.referencePanel == null)
                {
                    this.referencePanel = new RelationalProperty<SurfaceConcepts.GeneralPanel3DTransformation>(this, "ReferencePanel", () => new SurfaceConcepts.GeneralPanel3DTransformation());
                }
        
                return this.referencePanel.Value;
            }
        }

        public BoolParameter UseReferenceSurface
        {
            get
            {
                if (this.useReferenceSurface == null)
                {
                    this.useReferenceSurface = new RelationalProperty<BoolParameter>(this, "UseReferenceSurface", WorkspaceObject.CreateParameter<BoolParameter>);
                }

                return this.useReferenceSurface.Value;
            }
        }

        public string UseReferenceSurfaceExpression
        {
            get
            {
                return this.UseReferenceSurface.Expression;
            }

            set
            {
                this.UseReferenceSurface.Expression = value;
            }
        }

        /// <summary>
        /// The setter does not replace the transformation object; it copies the settings of the
        /// given one into the existing ReferencePanel through SetInput.
        /// </summary>
        public SurfaceConcepts.GeneralPanel3DTransformation ReferencePanelExpression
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

        public GeneralPanel3DTransformed()
        {
         
        }

        public GeneralPanel3DTransformed(CompositeConcept parent, string name) : base(parent, name)
        {
         

        }

        [XmlIgnore]
        public override EnumSymmetry SymmetryGUIExpression
        {
            get
            {
                return this.Symmetry.Value;
            }

            set
            {
                this.SetSymmetry(value);
            }
        }

        /// <summary>
        /// The source panel, when set, comes first in the list, ahead of the sources from the base
        /// class.
        /// </summary>
        public override IEnumerable<ISortableObject> GetSources()
        {
            List<ISortableObject> sources = new List<ISortableObject>();

            if (this.ReferencePanel.Panel.HasValue)
            {
                sources.Add(this.ReferencePanel.Panel.Value);
            }

            sources.AddRange(base.GetSources());

            return sources;
        }

        /// <summary>
        /// The switch is added first, then the base inputs, then the transformation, which adds or
        /// clears the source panel and offsets depending on the switch.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            this.AddReference(this.UseReferenceSurface);
            base.UpdateDataFlowRelations();
            this.ReferencePanel.UpdateDataFlowRelations();
        }

        /// <summary>
        /// Requires ReferencePanel.Panel to hold a value, since its Value is read without a check.
        /// Each split surface of the source gets a new Surface, transformed by a freshly built
        /// TransformationInfo and appended to SplitSurfaces. The third split of a panel named P is
        /// shown as "P Split2 (" followed by its function type.
        /// </summary>
        protected override void CreateSurface_TransformedPanel()
        {
            Surface.Name = ScriptableName;
            Surface.DisplayName = Name;
            NodeSurface.CopyFrom(ReferencePanel.Panel.Value.Surface as ConnectionNodeSurface, ReferencePanel.BuildTransformationInfo());

            for (int splitSurfaceIndex = 0; splitSurfaceIndex < ReferencePanel.Panel.Value.SplitSurfaces.Count; splitSurfaceIndex++)
            {
                Surface splitSurface = ReferencePanel.Panel.Value.SplitSurfaces[splitSurfaceIndex];

                Surface newSplitSurface = new Surface();
                newSplitSurface.CopyFrom(splitSurface as ConnectionNodeSurface, ReferencePanel.BuildTransformationInfo());
                this.SplitSurfaces.Add(newSplitSurface);
                newSplitSurface.DisplayName = $"{this.Name} Split{splitSurfaceIndex} ({newSplitSurface.FunctionType})";
            }

            // Once the panel curves are set, every UV node's curve point is pointed at the curve
            // of its own parent panel.
            SetGeneralPanelCurves();
            foreach (UVNode node in GeneralPanels.SelectMany(gp => gp.UVNodes))
            {
                node.CurvePoint.Curve = node.ParentPanel.Curve;
            }
        }

        /// <summary>
        /// Resolution has to come first, because UpdateDataFlowRelations reads Panel.Value from the
        /// resolved reference.
        /// </summary>
        protected override void OnDeserializedTypeSpecific_GeneralPanel()
        {
            this.ReferencePanel.ResolveReference();
            this.ReferencePanel.UpdateDataFlowRelations();
        }

        public override bool IsTransformed()
        {
            return this.UseReferenceSurface.Value;
        }
    }
}
