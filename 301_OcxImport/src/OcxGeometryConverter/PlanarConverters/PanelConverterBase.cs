/*
 * Base class for panel converters. Its constructors forward to DexConverterBase, one of them also
 * passing an item transformation. IsExcluded decides whether a panel's outer contour is filtered
 * out of the import.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceGeometry;
using OcxReader.OcxConceptModel;
using OcxReader.ExtensionMethods;
using OcxReader.Tools;
using OcxImport.ExtensionMethods;
using OcxImport.Interfaces;
using OcxImport.OcxGeometryConverter.Tools;

namespace OcxImport.OcxGeometryConverter.PlanarConverters
{
    public abstract class PanelConverterBase : DexConverterBase
    {
        public PanelConverterBase(StructuralPart model, IGeometryAsyncService geometryService,
            Vessel vessel, IOcxConverterFactory dexConverterFactory, Matrix3D itemTransformation)
            : base(model, geometryService, vessel, dexConverterFactory, itemTransformation)
        {
        }

        public PanelConverterBase(StructuralPart model, IGeometryAsyncService geometryService, Vessel dexVessel,
            IOcxConverterFactory dexConverterFactory)
            : base(model, geometryService, dexVessel, dexConverterFactory)
        {
        }

        /// <summary>
        /// A null item or a null outer contour gives false. An exception from reading the contour
        /// or from FilteringHelper is logged as a warning and reported to import diagnostics as a
        /// panel region problem. The panel then counts as not excluded.
        /// </summary>
        protected bool IsExcluded(PanelBase panelBaseItem)
        {
            var isExcluded = false;
            try
            {
                isExcluded = panelBaseItem?.OuterContour != null && FilteringHelper.IsExcluded(panelBaseItem.OuterContour);
            }
            catch (System.Exception e)
            {
                LogWarning($"Error while getting outer contour of panel {panelBaseItem.DescriptionInfo()}: {e}");
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(GALDALOR.Commons.Plugin.Interfaces.EnumImportWarningCategory.PanelRegionConversion, Model, panelBaseItem, "Error while getting outer contour of panel");
            }
            return isExcluded;
        }
    }
}
