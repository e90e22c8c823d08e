/*
 * Declares export of OcxShell arrays from a structural part, filtered by an export mode of plates,
 * stiffeners or all, and from a part of imported compartments, alongside an enumeration of OCX
 * element types.
 */
namespace OcxImport.Tools.CgeoProvider
{
    using GALDALOR.Commons.StructuralModelConcept;
    using GALDALOR.Commons.SurfaceConcepts;

    public enum EnumGeometryExportMode
    {
        Plates,

        Stiffeners,

        All
    }

    public enum OcxElementTypeEnum
    {
        Plate,
        Stiffener,
        Bracket,
        Pillar,
        Girder,
        Compartment,
        Undefined
    }

    public interface IShellProvider
    {
        OcxShell[] ExportShells(StructuralPart part, EnumGeometryExportMode exportMode);

        OcxShell[] ExportCompartments(ImportedCompartmentsPart part);
    }
}
