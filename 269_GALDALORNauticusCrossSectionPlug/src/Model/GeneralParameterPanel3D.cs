/*
 * Base for plane panels owned by a cross-section part. These panels create a pair of parameter
 * children shown as Aft and Fwd, optionally with matching start and end general panels, and they
 * can compare themselves with a two-point plane axis.
 */
namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
    using System.Linq;
    using System.Xml.Serialization;

    public abstract class GeneralParameterPanel3D : GeneralPanel3D
    {
        /// <summary>
        /// Null when the parent part is not a CrossSectionPart. The panel-creating methods below
        /// dereference it, so they need such a parent.
        /// </summary>
        [XmlIgnore]
        public CrossSectionPart CrossSectionPart => ParentPart as CrossSectionPart;

        protected GeneralParameterPanel3D()
        {
        }

        protected GeneralParameterPanel3D(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        public void CreateParamtersStartEnd<T>()
            where T : CrossSectionParameterBase
        {
            // Children are created under ScriptableName-based names, and then their display Name
            // is overwritten. With ScriptableName P, the start child is named P_ParametersStart
            // and shown as Aft.
            var iCutServiceParameter = CreateChild<T>(ScriptableName + "_ParametersStart", "Geometry", false);
            iCutServiceParameter.Name = "Aft";
            iCutServiceParameter = CreateChild<T>(ScriptableName + "_ParametersEnd", "Geometry", false);
            iCutServiceParameter.Name = "Fwd";

            CreateGeneralPanelStart();
            CreateGeneralPanelEnd();
        }

        public void CreateParamtersStartEndWithoutGp<T>()
           where T : CrossSectionParameterBase
        {
            var iCutServiceParameter = CreateChild<T>(ScriptableName + "_ParametersStart", "Geometry", false);
            iCutServiceParameter.Name = "Aft";
            iCutServiceParameter = CreateChild<T>(ScriptableName + "_ParametersEnd", "Geometry", false);
            iCutServiceParameter.Name = "Fwd";
        }

        public GeneralPanel CreateGeneralPanelStart()
        {
            return CreateGeneralPanel(EnumProjection.WorldXMinus, CrossSectionPart.ScriptableName + ".XStart", "Aft");
        }

        public GeneralPanel CreateGeneralPanelEnd()
        {
            return CreateGeneralPanel(EnumProjection.WorldXMinus, CrossSectionPart.ScriptableName + ".XEnd", "Fwd");
        }

        /// <summary>
        /// Returns false when there are no plane parameters. Otherwise only the first one is
        /// compared with the start position and the last with the end position, and either match is
        /// enough. With a single parameter, both checks use it.
        /// </summary>
        public bool Equals(PlaneTwoPointsAxis parameters)
        {
            if (!Parameters.OfType<PlanePanelParameters>().Any())
            {
                return false;
            }

            return (Parameters.OfType<PlanePanelParameters>().First().Equals(parameters.PositionStartParameter.ValueInMeter)
                || Parameters.OfType<PlanePanelParameters>().Last().Equals(parameters.PositionEndParameter.ValueInMeter));
        }
    }
}
