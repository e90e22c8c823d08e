/*
 * Refers to geometry held outside the document through a reference string, with its geometry
 * format given by the schema enum.
 */
using OcxReader.OcxConceptModel.Attributes;
using OCX_Schema.ocx;

namespace OcxReader.OcxConceptModel;

public class ExternalGeometryRef
{
    public string ExternalRef { get; set; }      // string 1..1
    public geometryFormatType.EnumValues GeometryFormat { get; set; }      // geometryFormatType 1..1
}
