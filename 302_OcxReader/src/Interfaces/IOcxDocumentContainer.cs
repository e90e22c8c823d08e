/*
 * Exposes the parsed OCX_Schema2 document and its top-level sections as read-only properties:
 * vessel, class and cross-section catalogues, units, frame tables, design view, materials, header,
 * plus the schema version string.
 */
using OCX_Schema.ocx;
using OCX_Schema.unitsml;
using System.Collections.Generic;

namespace OcxReader.Interfaces
{
    public interface IOcxDocumentContainer
    {
        OCX_Schema2 DexXmlDocument { get; }
        Vessel_T Vessel { get; }
        ClassCatalogue_T ClassCatalogue { get; }
        XSectionCatalogue_T XSectionCatalogue { get; }
        List<UnitType> Units { get; }
        List<FrameTables_T> FrameTables { get; }
        DesignView_T DesignView { get; }
        List<Material_T> MaterialCatalogue { get; }
        string OcxSchemaVersion { get; }
        Header_T Header { get; }
    }
}
