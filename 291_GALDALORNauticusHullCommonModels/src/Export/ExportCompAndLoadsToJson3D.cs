/*
 * Writes compartment geometry and a categorical colour view case to disk for a 3D JSON viewer.
 * Export first fills the view case with one coloured entry for each compartment type id, then
 * BuildCompartmentGraphics walks every compartment of every part. For each compartment it adds a
 * labelled value to the view case and writes one JSON entry to a zip archive. Each JSON entry
 * holds the compartment's cell face meshes and the edges where three faces meet. The view case
 * file is saved last, once its values and archive name are complete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Export;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using OBBEBEX.One.Geometry;
using System.Linq;
using Point3D = OBBEBEX.One.Geometry.Point3D;



namespace GALDALOR.Nauticus.Hull.CommonModels.Export
{
    public class ExportCompAndLoadsToJson3D
    {
        /// <summary>
        /// The output directory is created by BuildCompartmentGraphics, which runs before SaveJson
        /// writes the .jvc file, so the save below has an existing folder.
        /// </summary>
        public static void Export(List<GeometryPartConceptModel> partsToUse, string filePathGraphics)
        {
            
            var jsonViewCase = new JsonViewCase() { Name = "Compartment types", Type = ViewCaseType.Categorical };
            
            // The entries must exist before the graphics are built, because each compartment value
            // refers to an entry through its compartment type id.
            CreateViewCaseEntriesForAllCompartmentTypes(jsonViewCase);
            
            BuildCompartmentGraphics(partsToUse, filePathGraphics, jsonViewCase);
            
            Console.WriteLine("Saving json to: " + filePathGraphics);
            GraphicsJsonSerializer.SaveJson(Path.Combine(filePathGraphics, "CompartmentTypeVC.jvc"), jsonViewCase, true);
        }
        
        /// <summary>
        /// The view case records the archive name even if no compartments exist, and in that case
        /// no zip file is written.
        /// </summary>
        private static void BuildCompartmentGraphics(List<GeometryPartConceptModel> partsToUse, string filePath, JsonViewCase jvc)
        {
            
            DirectoryInfo dInfo = new DirectoryInfo(filePath);
            if (!dInfo.Exists)
            {
                dInfo.Create();
            }
            string archiveName = "CompartmentsGraphics.zip";

            string archive = Path.Combine(filePath, archiveName);

            jvc.GraphicsFileName = archiveName;

            // The first compartment creates or truncates the archive, and each later one reopens
            // it for update. An archive left over from an earlier run is therefore replaced, not
            // appended to.
            bool archiveFirstTime = true;
            
            foreach (var structPart in partsToUse)
            {
                foreach (var compartment in structPart.GetCompartmentGeometryPart().Compartments)
                {

                    // A compartment without an imported GUID gets Guid.Empty, so several such
                    // compartments share the same Oid and the same entry-name suffix.
                    JsonNode compartmentNode = new JsonNode() { TypeName = "Compartment", Name = compartment.ImportedName, Oid = compartment.ImportedGuid ?? Guid.Empty };
                    jvc.Values.Add(new JsonValue() { EntryId = compartment.GetCompartmentType(), Oid = compartmentNode.Oid, Label=compartmentNode.Name});
                    
                    
                    // Outside compartments still get a view-case value and an archive entry, but
                    // their node has no cells or meshes.
                    if (!(compartment.IsOutside))
                    {
                        foreach (var cell in compartment.Cells)
                        {
                            JsonNode cellNode = new JsonNode()
                            { TypeName = "Cell" };
                            compartmentNode.Children.Add(cellNode);

                            foreach (var face in cell.Faces)
                            {
                                JsonMesh jsMesh = GenerateFace(face);

                                cellNode.Meshes.Add(jsMesh);
                            }
                        }
                    }

                    FileStream tempfilestream = null;

                    if (archiveFirstTime)
                    {
                        tempfilestream = new FileStream(archive, FileMode.Create);
                        archiveFirstTime = false;
                    }
                    else 
                    {
                        tempfilestream = new FileStream(archive, FileMode.Open);
                    }

                    // The stream is closed after each compartment so the next iteration can reopen
                    // the archive file.
                    using (FileStream zipStream = tempfilestream)
                    {
                        // create an archive for graphics
                        string archiveEntryName = compartmentNode.Name + compartmentNode.Oid.ToString() +".json";

                        using (ZipArchive zip = new ZipArchive(zipStream, ZipArchiveMode.Update))
                        using (var zipEntryWriter = new StreamWriter(zip.CreateEntry(archiveEntryName).Open()))
                        {
                            GraphicsJsonSerializer.SaveJsonStream(zipEntryWriter, compartmentNode, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a triangle mesh and a boundary polyline set for one face. It returns null when
        /// the face has no surface geometry. The reversal flags of both the face and the co-face
        /// are passed on to set the mesh orientation.
        /// </summary>
        public static JsonMesh GenerateFace(RefCoFace coFace)
        {
            var        refFace     = coFace.Face;
            var        boundBox    = refFace.GetBoundingBox();
            var        surface     = refFace.Geometry;
            if (surface == null)
                return null;

            var        mesh        = surface.Mesh;

            var        vertices    = new List<Point3D>();
            var        normals     = new List<Vector3D>();
            var        indices     = new List<int>();

             GeometryMeshHelper.CreateMeshVertexAndIndices(mesh, vertices, normals, indices, true, refFace.IsReversed, coFace.IsReversed);

            JsonMesh jm = new JsonMesh() { V = (from v in vertices select new JsonP3D() { X=v.X, Y=v.Y, Z=v.Z }).ToList(), N= (from v in normals select new JsonP3D() { X = v.X, Y = v.Y, Z = v.Z }).ToList(), I = indices, 
                BB = new JsonBoundingBox() { Min =new JsonP3D() { X = boundBox.MinPoint.X, Y = boundBox.MinPoint.Y, Z = boundBox.MinPoint.Z}, Max= new JsonP3D() { X = boundBox.MaxPoint.X, Y = boundBox.MaxPoint.Y, Z = boundBox.MaxPoint.Z} } };

            // New lists are created so the boundary-line vertices and indices are numbered from
            // zero, separately from the triangle mesh.
            vertices = new List<Point3D>();
            normals = new List<Vector3D>();
            indices = new List<int>();

            CreateLinesBoundaryEdges(refFace, vertices, indices);

            // Line data is attached only when at least one qualifying edge produced points, so the
            // LV and LI fields otherwise keep their default values.
            if (vertices.Count > 0 && indices.Count > 0)
            {
                jm.LV = (from v in vertices select new JsonP3D() { X = v.X, Y = v.Y, Z = v.Z }).ToList();
                jm.LI = indices;
            }

            return jm;
        }

        /// <summary>
        /// Collects the face's boundary edges that have exactly three co-edges and turns each one
        /// into line segments. The points of all edges share one vertex list.
        /// </summary>
        private static void CreateLinesBoundaryEdges(RefFace refFace, List<Point3D> vertices, List<int> indices)
        {

            var edgesOfFace = new List<RefEdge>();

            var edges = new List<RefEdge>();

            foreach (var castle in refFace.Boundary.CoEdges)
            {
                if (castle.Edge.CoEdges.Count == 3 && !edgesOfFace.Contains(castle.Edge))
                    edges.Add(castle.Edge);
            }

            edgesOfFace.AddRange(edges);
            var listOfCorrectedCastles = edges;

            foreach (var edge in listOfCorrectedCastles)
            {
                double deltaX = edge.Vertex1.Vertex.Point.X - edge.Vertex2.Vertex.Point.X;
                double deltaY = edge.Vertex1.Vertex.Point.Y - edge.Vertex2.Vertex.Point.Y;
                double deltaZ = edge.Vertex1.Vertex.Point.Z - edge.Vertex2.Vertex.Point.Z;
                double distance = Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
                List<Point3D> points;

                // Edges shorter than 4 use the existing mesh line points. Longer edges are
                // resampled with one point per 0.1, capped at 40. For example, an edge of length
                // 10 would give 101 points, which the cap reduces to 40.
                if (distance < 4)
                {
                    points = (edge.Edges[0].GetMeshLineGeometry().Points.Select(point => point.Point)).ToList();
                }
                else
                {
                    var count = (int)(distance / 0.1) + 1;
                    if (count > 40)
                        count = 40;
                    List<CurvePoint> assignedToValue = new List<CurvePoint>();
                    edge.Edges[0].GetGeometry(assignedToValue, count, false, true, false);
                    points = (assignedToValue.Select(point => point.Point3D)).ToList();
                }

                // The offset makes each edge's indices point into the combined vertex list. For
                // example, if the first edge has 3 points (indices 0-1, 1-2), the next edge starts
                // at index 3.
                int offset = vertices.Count;

                // Each pair of neighbouring points becomes one line segment, so an edge with n
                // points adds n − 1 index pairs and one point adds none.
                for (int i = 1; i < points.Count; i ++)
                {
                    indices.Add(offset + i - 1);
                    indices.Add(offset + i);
                }

                vertices.AddRange(points);
            }

        }

        /// <summary>
        /// Defines 27 entries with ids 0 to 26, each id used once. The entries are grouped into
        /// three shared colours plus separate Undefined and Ballast Water Tank entries, and all of
        /// them use the same T value.
        /// </summary>
        private static void CreateViewCaseEntriesForAllCompartmentTypes(JsonViewCase jsonViewCase)
        {
            float faceAlpha = 0.60784316f;
            // Clearing first means the ids are not duplicated if the same view case is filled
            // twice.
            jsonViewCase.Entries.Clear();

            jsonViewCase.Entries.Add(new JsonEntry()
                { Id = 0, Name = "Undefined", Material = new JsonMaterial() { T = faceAlpha, R = 0.78431374f, G = 0.78431374f, B = 0.78431374f } });
            jsonViewCase.Entries.Add(new JsonEntry()
                { Id = 1, Name = "Ballast Water Tank", Material = new JsonMaterial() { T = faceAlpha, R = 0.5686275f, G = 1.0f, B = 1.0f } });

            
            var listOfDarkGreenComp = new List<(int,string)>()
            {
                (2, "DryBulkCargoHold"),
                (3, "OilCargoTank"),
                (12, "CellularContainerHold"),
                (17, "BrineTank"),
                (18, "UreaTank"),
                (19, "RSWTank"),
                (20, "CargoHold"),
                (24, "IndependentLiquefiedGasTank"),
                (15, "LiquidChemicalsTank"),
                (16, "LiquefiedGasTank")
                
            };
            
            foreach (var (id, name ) in listOfDarkGreenComp)
            {
                jsonViewCase.Entries.Add(new JsonEntry()
                    { Id = id, Name = name, Material = new JsonMaterial() { T = faceAlpha, R = 0.5882353f, G = 1.0f, B = 0.58431375f }}   );
            }
            
            var listOfDarkRedComp = new List<(int,string)>()
            {
                (4, "FuelOilTank"),
                (5, "FreshWaterTank"),
                (9, "LubricationOilTank"),
                (10, "MachinerySpace"),
                (11, "External"),
                (22, "BilgeTank"),
                (23, "DrainStorageTank"),
                (25, "MudTank"),
                (26, "Moonpool")
            };
            
            foreach (var (id, name ) in listOfDarkRedComp)
            {
                jsonViewCase.Entries.Add(new JsonEntry()
                    { Id = id, Name = name, Material = new JsonMaterial() { T = faceAlpha, R = 0.8235294f, G = 0.6666667f, B = 0.6666667f }}   );
            }
            
            var listOfYellowComp = new List<(int,string)>()
            {
                (6, "VoidSpace"),
                (7, "DrySpace"),
                (8, "PipeTunnel"),
                (13, "ChainLocker"),
                (14, "Accommodation"),
                (21, "SpaceContainingIdependentCargoTanks"),
                
            };
            
            foreach (var (id, name ) in listOfYellowComp)
            {
                jsonViewCase.Entries.Add(new JsonEntry()
                    { Id = id, Name = name, Material = new JsonMaterial() { T = faceAlpha, R = 1.0f, G = 1.0f, B = 0.5921569f }}   );
            }
            
        }
        

        private static void CreateZipFile(IEnumerable<FileInfo> files, string archiveName)
        {

            using var zipStream = new FileStream(@"c:\users\exampleuser\release.zip", FileMode.Open);
            using ZipArchive zip = new ZipArchive(zipStream, ZipArchiveMode.Update);
            using (var zipEntryWriter = new StreamWriter(zip.CreateEntry("Readme.txt").Open()))
            {
                zipEntryWriter.WriteLine("Information about this package.");
                zipEntryWriter.WriteLine("========================");
            }
        }
    }
}
