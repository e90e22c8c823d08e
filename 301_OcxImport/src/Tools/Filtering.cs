using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using OCX_Schema.ocx;
using OcxImport.Interfaces;
using OcxImport.OcxGeometryConverter;
using OcxImport.OcxGeometryConverter.Tools;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxImport.Tools
{
    /// <summary>
    /// The import filter set by the import options: which kinds of items are read and converted, and which
    /// panels lie outside the chosen region or side.
    /// </summary>
    public class Filtering : IFiltering
    {
        public Filtering(IOcxConverterFactory converterFactory, IOcxLogger logger)
        {
            ConverterFactory = converterFactory;
            Logger = logger;
        }

        private IOcxConverterFactory ConverterFactory { get; }
        private IOcxLogger Logger { get; }

        public bool IncludeBrackets => ImportOptions.IncludeBrackets;
        public bool IncludeCutouts => ImportOptions.IncludeCutouts;
        public bool IncludePlates => ImportOptions.IncludePlates;
        public bool IncludeStiffeners => ImportOptions.IncludeStiffeners;
        public bool IncludeStructuralModel => ImportOptions.IncludeStructuralModel;
        public bool IncludeCompartments => ImportOptions.IncludeCompartmentModel;
        public bool IncludeFrameTable => ImportOptions.IncludeFrameTable;
        public bool IncludeMainStructuralArrangements => ImportOptions.IncludeMainStructuralArrangement;
        public bool IncludeEndConsSlotsAndGenData => ImportOptions.IncludeEndConsSlotsAndGenData;

        private static readonly EnumSurfaceFunctionType[] Shell =
            { EnumSurfaceFunctionType.OUTERSHELL, EnumSurfaceFunctionType.GBOTTOM, EnumSurfaceFunctionType.BILGE, EnumSurfaceFunctionType.SIDE, EnumSurfaceFunctionType.SHEER };

        private static readonly EnumSurfaceFunctionType[] Decks =
        {
            EnumSurfaceFunctionType.STRDECK, EnumSurfaceFunctionType.TWEENDECK, EnumSurfaceFunctionType.WEATHERDECK, EnumSurfaceFunctionType.FCLE_DECK,
            EnumSurfaceFunctionType.INNERDECK, EnumSurfaceFunctionType.INNERBOTT, EnumSurfaceFunctionType.HOPPERTANKTOP, EnumSurfaceFunctionType.PLATFORM,
            EnumSurfaceFunctionType.ACCOM_DECK, EnumSurfaceFunctionType.HOUSE_DECK, EnumSurfaceFunctionType.HOUSE_TOP, EnumSurfaceFunctionType.SUPER_DECK,
            EnumSurfaceFunctionType.SUPER_TOP, EnumSurfaceFunctionType.WETDECK
        };

        private static readonly EnumSurfaceFunctionType[] Transverse =
        {
            EnumSurfaceFunctionType.TRANSVBHD, EnumSurfaceFunctionType.HENDCOAMING, EnumSurfaceFunctionType.LSTOOL_TBHD, EnumSurfaceFunctionType.USTOOL_TBHD,
            EnumSurfaceFunctionType.LSTOOLTOP_TBHD, EnumSurfaceFunctionType.USTOOLBOT_TBHD, EnumSurfaceFunctionType.HOUSE_FRONT, EnumSurfaceFunctionType.HOUSE_AFT,
            EnumSurfaceFunctionType.SUPER_FRONT, EnumSurfaceFunctionType.SUPER_AFT
        };

        private static readonly EnumSurfaceFunctionType[] Longitudinal =
        {
            EnumSurfaceFunctionType.LONGBHD, EnumSurfaceFunctionType.INNERSIDE, EnumSurfaceFunctionType.TOPSIDE, EnumSurfaceFunctionType.HSIDECOAMING,
            EnumSurfaceFunctionType.LSTOOL_LBHD, EnumSurfaceFunctionType.USTOOL_LBHD, EnumSurfaceFunctionType.LSTOOLTOP_LBHD, EnumSurfaceFunctionType.USTOOLBOT_LBHD,
            EnumSurfaceFunctionType.HOUSE_SIDE, EnumSurfaceFunctionType.SUPER_SIDE
        };

        /// <summary>
        /// A function type is left out when the import options exclude its kind of structure (shell, decks,
        /// transverse or longitudinal structure, or structure of no defined type), judged on the surface function
        /// type it maps to.
        /// </summary>
        public bool IsIncluded(functionTypeType.EnumValues functionType)
        {
            var type = new FunctionTypeMapper(Logger).GetSurfaceFunctionType(functionType);
            return !(ImportOptions.ExcludeShell && Shell.Contains(type) ||
                     ImportOptions.ExcludeDeckStructures && Decks.Contains(type) ||
                     ImportOptions.ExcludeTransStructures && Transverse.Contains(type) ||
                     ImportOptions.ExcludeLongStructures && Longitudinal.Contains(type) ||
                     ImportOptions.ExcludeUndefinedStructures && type == EnumSurfaceFunctionType.UNDEFINED);
        }

        /// <summary>
        /// A panel is excluded when its outer contour lies wholly outside the region (x) or wholly on a side
        /// (y) that is not imported.
        /// </summary>
        public bool IsExcluded(List<OcxCurve> panelBaseOuterContour)
        {
            var points = ConverterFactory.Create<OcxCurvesConverter>().ConvertToGlobalCoordsContours(panelBaseOuterContour)
                .SelectMany(x => x.GetPoints()).ToList();
            if (!points.Any())
                return false;

            if (ImportOptions.IncludeRegionOnly &&
                (points.All(p => p.X < ImportOptions.RegionStartInM) || points.All(p => p.X > ImportOptions.RegionEndInM)))
                return true;

            // As the grid of the model has it, y from zero up is starboard and negative y is port side.
            if (!ImportOptions.IncludePort && points.All(p => p.Y < 0))
                return true;

            return !ImportOptions.IncludeSB && points.All(p => p.Y >= 0);
        }
    }
}
