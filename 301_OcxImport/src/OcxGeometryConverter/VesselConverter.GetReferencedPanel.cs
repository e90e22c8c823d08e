using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using OcxImport.ExtensionMethods;
using OcxReader.OcxConceptModel;

namespace OcxImport.OcxGeometryConverter
{
    public partial class VesselConverter
    {
        /// <summary>
        /// The reference of the vessel's panel a limit points to; null when it points to no panel of the vessel.
        /// </summary>
        private ExternalReference GetReferencedPanel(OcxItemPtr pointer)
        {
            return Vessel.Panels.FirstOrDefault(x => pointer.IsPointerTo(x))?.ToExternalReference();
        }

        /// <summary>
        /// Hands the import's warnings and counts to the model's import diagnostics tables.
        /// </summary>
        private void WriteImportResultsTables()
        {
            Model.WriteImportResultsTables();
        }
    }
}
