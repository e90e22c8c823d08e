using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Commands
{
    /// <summary>
    /// Script-visible entry points for creating transverse bulkheads; both methods convert the
    /// position the same way and differ only in the model the bulkhead is built from.
    /// </summary>
    public class TransverseBulkheadScriptCommands : GeometryScriptCommandsBase
    {
        /// <summary>
        /// Create a Transverse BulkHead Part from Global Model given Name and position.
        /// </summary>
        /// <param name="name">Name of the Part</param>
        /// <param name="xPos">The x position</param>
        [ScriptingVisible]
        public TransverseBulkheadPart CreateTransverseBulkheadFromGlobalModel(string name, object xPos)
        {
            // The script may pass the position as any object, so it is converted to a coordinate
            // before being wrapped as a length parameter.
            var pos = CoordinateConverter(xPos);
            // The current 3D model is cast with "as", so if it is not a GeometryPartConceptModel a
            // null model is passed on rather than an exception being thrown here.
            return TransverseBulkheadCommands.CreateTransverseBulkhead(name, new LengthParameter(pos),
                PluginWorkspace.CurrentInstance().Current3DModel as GeometryPartConceptModel);
        }

        /// <summary>
        /// Create a Transverse BulkHead Part from cross section given Name, position and cross section part.
        /// </summary>
        /// <param name="name">Name of the Part</param>
        /// <param name="xPos">The x position</param>
        /// <param name="crossSection">CrossSection Part</param>
        [ScriptingVisible]
        public TransverseBulkheadPart CreateTransverseBulkheadFromCrossSection(string name, object xPos, CrossSectionPart crossSection)
        {
            var pos = CoordinateConverter(xPos);
            // The given cross section part is used as the source model instead of the current
            // global 3D model.
            return TransverseBulkheadCommands.CreateTransverseBulkhead(name, new LengthParameter(pos), crossSection);
        }
    }
}
