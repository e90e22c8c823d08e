using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    /// <summary>
    /// Abstract class defining a multi general panel on a cross section part
    /// </summary>
    public abstract class MultiGeneralParametersPanel3D : MultiGeneralPanel3D
    {
        #region Properties

        /// <summary>
        /// Gets the cross section part this panel is on
        /// </summary>
        [XmlIgnore]
        public CrossSectionPart CrossSectionPart => ParentPart as CrossSectionPart;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Handles serialization
        /// </summary>
        protected MultiGeneralParametersPanel3D()
        {
        }

        /// <summary>
        /// Constructor for parameters panel
        /// </summary>
        /// <param name="parent">Given as cross section part</param>
        /// <param name="name">Name of panel</param>
        protected MultiGeneralParametersPanel3D(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Creates a general parameter panel with the given name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public GeneralParameterPanel3D CreateGeneralParameterPanel(string name)
        {
            // Prefixing the child name with this panel's ScriptableName keeps the names of general
            // parameter panels unique across parent panels.
            return CreateChild<GeneralParameterPanel3D>(ScriptableName + "_" + name, "Geometry", false);
        }

        #endregion Constructors
    }
}
