/*
 * A limit panel whose geometry can be taken from a reference panel through a transformation.
 * ReferencePanel and UseReferenceSurface are relational properties created on first read, and
 * IsTransformed reports the value of UseReferenceSurface. CreateSurface_TransformedPanel copies
 * the referenced limit panel's surface and split surfaces through the transformation built from
 * ReferencePanel. The reference panel is placed first among the sources and added to the data-flow
 * relations, and AreLimitsUnchanged compares this panel's limits pairwise with the reference
 * panel's.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.DataFlow;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// GeneralLimitPanel transformed from a reference panel
    /// </summary>
    public class GeneralLimitPanel3DTransformed : GeneralLimitPanel3D, IGeneralPanel3DTransformed, IRelationalObject
    {
        /// <summary>
        /// Created on first read by UseReferenceSurface through CreateParameter.
        /// </summary>
        private RelationalProperty<BoolParameter> useReferenceSurface;
        /// <summary>
        /// Created on first read by ReferencePanel, holding an empty GeneralPanel3DTransformation
        /// by default.
        /// </summary>
        private RelationalProperty<GeneralPanel3DTransformation> referencePanel;

        #region Construction
        /// <summary>
        /// Default constructor, used when deserialized
        /// </summary>
        public GeneralLimitPanel3DTransformed()
        {
        }

        /// <summary>
        /// Non default constructor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        public GeneralLimitPanel3DTransformed(GALDALOR.Commons.Plugin.Service.Model.CompositeConcept parent, string name) : base(parent, name)
        {
        }
        #endregion

        public GeneralPanel3DTransformation ReferencePanel
        {
            get
            {
                if (referencePanel == null)
                {
                    referencePanel = new RelationalProperty<GeneralPanel3DTransformation>(this, nameof(ReferencePanel), () => new GeneralPanel3DTransformation());
                }
                return referencePanel.Value;
            }
        }

        public BoolParameter UseReferenceSurface
        {
            get
            {
                if (useReferenceSurface == null)
                {
                    useReferenceSurface = new RelationalProperty<BoolParameter>(this, nameof(UseReferenceSurface), CreateParameter<BoolParameter>);
                }
                return useReferenceSurface.Value;
            }
        }

        public string UseReferenceSurfaceExpression
        {
            get { return UseReferenceSurface.Expression; }
            set { UseReferenceSurface.Expression = value; }
        }

        public GeneralPanel3DTransformation ReferencePanelExpression
        {
            get { return ReferencePanel;  }
            // Setting goes through SetInput on the existing transformation instead of replacing
            // the relational property.
            set { ReferencePanel.SetInput(value); }
        }

        [XmlIgnore]
        public override EnumSymmetry SymmetryGUIExpression
        {
            get { return Symmetry.Value; }
            set { this.SetSymmetry(value); }
        }

        protected override void CreateSurface_TransformedPanel()
        {
            // Both are cleared first, so a missing or non-limit reference leaves empty geometry
            // instead of stale geometry.
            SurfaceObject.Clear();
            SplitSurfaces.Clear();

            if (!ReferencePanel.Panel.HasValue)
            {
                return;
            }

            GeneralPanel3DBase referencedPanel = ReferencePanel.Panel.Value;
            GeneralLimitPanel3D generalLimitedPanel = referencedPanel as GeneralLimitPanel3D;
            if (generalLimitedPanel == null)
            {
                return;
            }

            // The copied surface is then renamed so it carries this panel's names rather than the
            // reference panel's.
            SurfaceObject.CopyFrom(generalLimitedPanel.SurfaceObject, ReferencePanel.BuildTransformationInfo());
            SurfaceObject.Name = ScriptableName;
            SurfaceObject.DisplayName = Name;

            for (int i = 0; i < referencedPanel.SplitSurfaces.Count; ++i)
            {
                // A transformation is built again for each split surface, which is copied in the
                // same order as the reference panel's list.
                Surface splitSurface = ReferencePanel.Panel.Value.SplitSurfaces[i].CreateCopy(ReferencePanel.BuildTransformationInfo());
                SplitSurfaces.Add(splitSurface);
                // For example, a panel named P1 gets "P1 Split0 (" plus the function type plus ")"
                // for its first split surface.
                splitSurface.DisplayName = Name + " Split" + i + " (" + splitSurface.FunctionType + ")";
            }
            SetGeneralPanelCurves();
        }

        public override IEnumerable<ISortableObject> GetSources()
        {
            // The reference panel comes first, followed by the base sources such as the limit
            // surfaces.
            var List = new List<ISortableObject>();

            if (ReferencePanel.Panel.HasValue)
            {
                List.Add(ReferencePanel.Panel.Value);
            }

            List.AddRange(base.GetSources());

            return List;
        }

        public override void UpdateDataFlowRelations()
        {
            AddReference(UseReferenceSurface);
            base.UpdateDataFlowRelations();

            ReferencePanel.UpdateDataFlowRelations();
        }

        protected override void OnDeserializedTypeSpecific_GeneralPanel()
        {
            foreach (var limit in OppositeLimits)
            {
                limit.UpdateRelations();
            }

            // The reference is resolved before its data-flow relations are updated, since the
            // relations depend on the resolved panel.
            ReferencePanel.ResolveReference();
            ReferencePanel.UpdateDataFlowRelations();
        }

        public override bool IsTransformed()
        {
            return UseReferenceSurface.Value;
        }

        /// <summary>
        /// Surface and Value should not be used in GLP3DT, OppositeLimits overshadows these properties
        /// </summary>
        protected override bool AreLimitsUnchanged()
        {
            if (!base.AreLimitsUnchanged())
            {
                return false;
            }

            // When the reference is not a limit panel, the limits are treated as unchanged.
            GeneralLimitPanel3D referencedLimitPanel = ReferencePanel.Panel.Value as GeneralLimitPanel3D;
            if (referencedLimitPanel == null)
            {
                return true;
            }

            // Limits are compared by index, in the same order; a panel with more limits than the
            // reference panel counts as changed.
            if (OppositeLimits.Count > referencedLimitPanel.OppositeLimits.Count)
            {
                return false;
            }
            for (int i = 0; i < OppositeLimits.Count; i++)
            {
                GeneralPanelLimit thisLimit = OppositeLimits[i];
                GeneralPanelLimit referencedLimit = referencedLimitPanel.OppositeLimits[i];
                // A pair is checked only when both limits have a surface. This limit's surface
                // must be a transformed panel that uses its reference surface and whose reference
                // panel is the referenced limit's surface. For example, if T references R with
                // UseReferenceSurface true and the referenced limit's surface is R, the pair
                // matches; anything else counts as changed.
                if (thisLimit.Surface.HasValue)
                {
                    if (referencedLimit.Surface.HasValue)
                    {
                        if (thisLimit.Surface.Value is IGeneralPanel3DTransformed thisTransformedLimit)
                        {
                            if (thisTransformedLimit.ReferencePanel.Panel.Value == referencedLimit.Surface.Value &&
                                thisTransformedLimit.UseReferenceSurface.Value)
                            {
                                continue;
                            }
                        }
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
