using System.Linq;

using System.Xml.Serialization;

using GALDALOR.Commons.Plugin.Model;

using GALDALOR.Commons.Plugin.Service.Model;

using GALDALOR.Commons.SurfaceConcepts;

using GALDALOR.Commons.SurfaceGeometry;


using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Enables to define a panel opening as a closed path which is used to define openings over surface panel surfaces.
    /// </summary>
    /// <remarks>An instance of this definition holds only definition data - i.e. no position information should be set, the position is defined by the corresponding OpeningObject.</remarks>
    [XmlInclude(typeof(GenericTemplateDefinition))]

    [XmlInclude(typeof(HeightWidthRadiusTemplateDefinition))]

    public abstract class ClosedLoopTemplateDefinition : WorkspaceObject
    {
        /// <summary>
        /// Only a reference into the ship's opening template list; the template itself is looked up
        /// each time it is needed.
        /// </summary>
        private int _templateId;

        /// <summary>
        /// Resets a ClosedLoopTemplateDefinition to its default state.
        /// </summary>
        public abstract void Clear();

        /// <summary>
        /// Gets the panel curve as created by this definition and assuming the opening is added at 0,0,0.
        /// </summary>
        /// <returns>The panel curve as created by this definition and assuming the opening is added at 0,0,0. If this ClosedLoopTemplateDefinition is not in a valid state or if the curve could not be computed in time null is returned.</returns>
        public abstract GeneralPanel GetCurve();

        /// <summary>
        /// Gets the height of the ClosedLoopTemplateDefinitione.
        /// </summary>
        /// <returns>The height of the ClosedLoopTemplateDefinition.</returns>
        public abstract double GetHeight();

        /// <summary>
        /// Gets the width of the ClosedLoopTemplateDefinition.
        /// </summary>
        /// <returns>The width of the ClosedLoopTemplateDefinition.</returns>
        public abstract double GetWidth();

        /// <summary>
        /// Validates the ClosedLoopTemplateDefinition.
        /// </summary>
        /// <returns><see cref="ResultItem"/> with status <see cref="ResultStatus.Error"/> if the ClosedLoopTemplateDefinition is invalid, otherwise a <see cref="ResultItem"/> without any status.</returns>
        public abstract ResultItem Validate();

        /// <summary>
        /// Copies parameter content from another ClosedLoopTemplateDefinition.
        /// </summary>
        /// <param name="originalDef">The ClosedLoopTemplateDefinition to copy from.</param>
        public abstract void CopyFrom(ClosedLoopTemplateDefinition originalDef);

        /// <summary>
        /// Gets or sets identifier for the template.
        /// </summary>
        public int TemplateId
        {
            get
            {
                return _templateId;
            }

            set
            {
                // SetValue is given the property expression so the change is raised under the
                // TemplateId name.
                SetValue(ref _templateId, value, () => TemplateId);
            }
        }

        /// <summary>
        /// Gets a class of type <see cref="OpeningTemplate"/> existing in current workspace
        /// </summary>
        /// <param name="template">instance of a class to be set as OpeningTemplate if it exists</param>
        /// <returns>If class exists returns true and template type of class, if not it returns false.</returns>
        protected bool TryGetTemplate(out OpeningTemplate template)
        {
            // The out value is set first so every failure path leaves it null.
            template = null;
            // With no current workspace, or no ShipData child, the lookup fails with false.
            // SingleOrDefault throws if the workspace holds more than one ShipData.
            var shipData = PluginWorkspace.CurrentInstance()?.Children.OfType<ShipData>()
                                          .SingleOrDefault();

            if (shipData == null)
            {
                return false;
            }

            // The stored id is matched against each template's mId; with duplicate ids the first
            // in list order wins, and an id with no match returns false.
            template = shipData.OpeningTemplates.OpeningList.FirstOrDefault(t => t.mId == _templateId);
            return template != null;
        }
    }
}
