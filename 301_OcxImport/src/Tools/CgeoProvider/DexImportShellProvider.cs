/*
 * Turns a structural part or a set of imported compartments into OcxShell meshes, one shell per
 * plate, stiffener, pillar or compartment. ExportShells picks the element kinds by export mode and
 * hands one shared list to the private export methods, which walk the part's structural objects,
 * tessellate each element and append the results. Plates and compartments are built from their
 * surface faces through ReadFacesMesh, while stiffeners and pillars get vertex and index lists
 * from the graphics helpers. In every case an NHMeshReader fills the shell, and structural element
 * shells are kept only when IsValid finds both lists set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Graphics;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace OcxImport.Tools.CgeoProvider;

public class DexImportShellProvider : IShellProvider
{
    /// <summary>
    /// Tessellate all elements for the structural part into meshes.
    /// </summary>
    /// <param name="part">STP part with geometry data.</param>
    /// <param name="exportMode">What structures to export.</param>
    /// <returns>List of tessellated mesh data.</returns>
    /// <remarks>
    /// Be prepared to handle unexpected structural objects, which do not have graphical models implemented.
    /// </remarks>
    public OcxShell[] ExportShells(GALDALOR.Commons.StructuralModelConcept.StructuralPart part, EnumGeometryExportMode exportMode)
    {
        // Shared by every export call below, so in All mode the shells come out grouped as plates,
        // stiffeners, pillars, then flange stiffeners.
        List<OcxShell> geometryList = new();

        switch (exportMode)
        {
            case EnumGeometryExportMode.Plates:
                ExportStructuralPartPlates(part, geometryList);
                break;
            case EnumGeometryExportMode.Stiffeners:
                ExportStructuralPartStiffeners(part, geometryList);
                break;
            case EnumGeometryExportMode.All:
                ExportStructuralPartPlates(part, geometryList);
                ExportStructuralPartStiffeners(part, geometryList);
                ExportStructuralPartPillars(part, geometryList);
                ExportStructuralPartFlanges(part, geometryList);
                break;
            default:
                // Any mode outside the three handled ones throws rather than yielding an empty
                // result.
                throw new ArgumentOutOfRangeException(nameof(exportMode), exportMode, null);
        }

        return geometryList.ToArray();
    }

    /// <summary>
    /// Object for exporting compartments with tessellation.
    /// </summary>
    /// <param name="part">STP part with imported compartments.</param>
    /// <returns>List of tessellated compartment mesh data.</returns>
    public OcxShell[] ExportCompartments(ImportedCompartmentsPart part)
    {
        List<OcxShell> geometryList = new();

        // A null part, a null compartment list or an empty list yields an empty array instead of
        // throwing.
        if (part?.Compartments != null && part.Compartments.Any())
        {
            ExportCompartments(part, geometryList);
        }

        return geometryList.ToArray();
    }

    private OcxShell ExportTessellated(GALDALOR.Commons.StructuralModel.Model.Plate plate)
    {
        var geometry = new OcxShell
        {
            ExternalReference = plate.ExternalReference,
            Type = OcxElementTypeEnum.Plate
        };

        // Faces flagged as cut-out faces are left out; the sub-faces of every remaining face are
        // merged into one shell.
        var faces = plate.Faces.Where(x => !x.IsCutCutoutFace).SelectMany(f => f.Faces);

        return ReadFacesMesh(geometry, faces);
    }

    private OcxShell ExportTessellated(CompartmentConcept compartment)
    {
        var geometry = new OcxShell
        {
            ExternalReference = compartment.ExternalReference,
            Type = OcxElementTypeEnum.Compartment,
        };
        // A null RoomLimits gives an empty face sequence and null faces are filtered out, so a
        // compartment with no faces yields a shell whose vertex and index lists stay null.
        var faces = compartment.RoomLimits?
            .SelectMany(x => x.Surface.Value?.Surface?.Faces)
            .Where(x => x != null) ?? Array.Empty<Face>();
        return ReadFacesMesh(geometry, faces);
    }

    private OcxShell ExportTessellated(GALDALOR.Commons.StructuralModel.Model.Stiffener stiffener)
    {
        var meshReader =
            new NHMeshReader(new OcxShell
            {
                ExternalReference = stiffener.ExternalReference,
                Type = OcxElementTypeEnum.Stiffener
            });

        var vertices = new List<Point3D>();
        var normals = new List<Vector3D>();
        var indexes = new List<int>();

        // Fills the three lists in place; the shell keeps only the vertices and indices.
        GrStiffener.CreateStiffenerMeshVertexAndIndices(stiffener, vertices, normals, indexes);

        meshReader.Read(vertices, normals, indexes);

        return meshReader.ShellGeometry;
    }

    private OcxShell ExportTessellated(GALDALOR.Commons.StructuralModel.Model.Pillar pillar)
    {
        var meshReader =
            new NHMeshReader(new OcxShell
            {
                ExternalReference = pillar.ExternalReference,
                Type = OcxElementTypeEnum.Pillar
            });

        var tessellatedMesh = GrPillar.GetMesh(pillar);

        // GetMesh returns a pair of points and triangle indices; a null result or member becomes
        // an empty list, which the reader rejects, leaving the shell with empty lists.
        var vertices = tessellatedMesh?.Item1?.Select(p => new Point3D(p.X, p.Y, p.Z)).ToList() ?? new List<Point3D>();
        // No normals are supplied for pillars; the reader's validation does not look at them.
        var normals = new List<Vector3D>();
        var indexes = tessellatedMesh?.Item2?.ToList() ?? new List<int>();

        meshReader.Read(vertices, normals, indexes);

        return meshReader.ShellGeometry;
    }

    private OcxShell ReadFacesMesh(OcxShell geometry, IEnumerable<Face> faces)
    {
        // One reader per element: each face read appends to the same shell, offsetting its indices
        // past the vertices already stored.
        var reader = new NHMeshReader(geometry);

        foreach (var face in faces)
        {
            if (face?.Geometry != null)
            {
                // A face whose reading throws NullReferenceException is skipped, and the faces
                // after it are still read into the shell.
                try
                {
                    // Only triangle meshes and UV meshes are read; any other mesh type is passed
                    // over without error.
                    switch (face.Geometry.Mesh)
                    {
                        case MeshTriangles triangles:
                            reader.Read(triangles);
                            break;
                        case MeshUV uv:
                            reader.Read(uv);
                            break;
                    }
                }
                catch (NullReferenceException)
                {
                }
            }
        }

        return reader.ShellGeometry;
    }

    #region Private Methods

    private void ExportCompartments(ImportedCompartmentsPart part, List<OcxShell> geometryList)
    {
        // Compartment shells are added without the IsValid check, so shells with null vertex or
        // index lists can be returned.
        geometryList.AddRange(part.Compartments.Select(ExportTessellated));
    }

    private void ExportStructuralPartStiffeners(GALDALOR.Commons.StructuralModel.StructuralPartModel part, List<OcxShell> geometryList)
    {
        geometryList.AddRange(part.StructuralObjects
                                  .SelectMany(x => x.Panels)
                                  .SelectMany(x => x.StiffenerGroups)
                                  .SelectMany(x => x.Stiffeners)
                                  .Select(ExportTessellated)
                                  .Where(IsValid));
    }

    private void ExportStructuralPartPillars(GALDALOR.Commons.StructuralModel.StructuralPartModel part, List<OcxShell> geometryList)
    {
        geometryList.AddRange(part.StructuralObjects
                                  .SelectMany(x => x.Pillars)
                                  .Select(ExportTessellated)
                                  .Where(IsValid));
    }

    private void ExportStructuralPartFlanges(GALDALOR.Commons.StructuralModel.StructuralPartModel part, List<OcxShell> geometryList)
    {
        // Flanges are reached through the stiffener group of each face plate, so these shells are
        // tessellated and typed as stiffeners.
        geometryList.AddRange(part.StructuralObjects
                                  .SelectMany(x => x.Panels)
                                  .SelectMany(x => x.FacePlateGroups)
                                  .SelectMany(x => x.FacePlates)
                                  .SelectMany(x => x.StiffenerGroup.Stiffeners)
                                  .Select(ExportTessellated)
                                  .Where(IsValid));
    }

    /// <summary>
    /// A plate whose faces never reached a reader keeps null lists and is dropped here; lists that
    /// exist but are empty still pass.
    /// </summary>
    private static bool IsValid(OcxShell shell)
    {
        return shell.Vertices != null && shell.Indices != null;
    }

    private void ExportStructuralPartPlates(GALDALOR.Commons.StructuralModel.StructuralPartModel part, List<OcxShell> geometryList)
    {
        geometryList.AddRange(part.StructuralObjects
                                  .SelectMany(x => x.Panels)
                                  .SelectMany(x => x.PlateGroups)
                                  .SelectMany(x => x.Plates)
                                  .Select(ExportTessellated)
                                  .Where(IsValid));
    }

    #endregion Private Methods
}
