/*
 * Converts a cross-section part into a glTF 2.0 document and writes it as UTF-8 JSON to a stream
 * the caller supplies. Export seeds a root node that carries a single perspective camera.
 * BuildCrossSectionNodes then walks structures, panels, plates, faces and stiffeners, appending
 * nodes to one shared list and nesting them by index through Children arrays. Each piece of
 * geometry becomes vertex, normal and index lists, which CreateBuffersViewsAccessorsAndMesh packs
 * into its own base64 buffer with buffer views, accessors, a mesh and a material picked by a
 * numeric structure type. Positions and normals are written with Y and Z swapped, and every list
 * only grows by appending, so each stored index stays valid until Export copies the lists into
 * arrays.
 */
using glTFLoader;
using glTFLoader.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Buffer = glTFLoader.Schema.Buffer;
using System.IO;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;

using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.RefGeometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    /// <summary>
    /// Holds only static members; all output state lives in the lists that Export creates and
    /// passes down, so each call builds its document from fresh lists.
    /// </summary>
    public class ExportCrossectionToGltf
    {
        /// <summary>
        /// Builds the whole document in memory and writes it in one go. gltfStream must be
        /// writable; it is flushed but left open, so closing it is up to the caller. Scene 0 lists
        /// only node 0, so every other node is reachable only through the Children chain that
        /// starts at the root node added below.
        /// </summary>
        public static void Export(CrossSectionPart part, Stream gltfStream)
        {
            // Scene 0 refers to the single entry in the scenes list built near the end of this
            // method.
            var gltf = new Gltf
            {
                Scene = 0,
                Asset = new glTFLoader.Schema.Asset
                {
                    Generator = "glTFLib",
                    Copyright = "2021",
                    Version = "2.0"
                }
            };

            var cameraList = new List<Camera>();

            // Node 0 refers to this camera by index 0, so it must stay the first entry of
            // cameraList.
            var camera = new Camera
            {
                Type = Camera.TypeEnum.perspective,
                Perspective = new CameraPerspective { Znear = 1f, Yfov = 1f, AspectRatio = 10 }
            };
            cameraList.Add(camera);

            var nodes = new List<Node>();

            // Root node at index 0 carries the part name and the camera; its Children are filled
            // in later by BuildCrossSectionNodes once the panel nodes exist.
            var hello = new Node() { Name = part.Name, Camera = 0 };
            nodes.Add(hello);
            // The list was empty before the root was added, so this is always 0 here.
            var nodeParentIndex = nodes.Count - 1;

            var meshes = new List<Mesh>();
            var buffers = new List<Buffer>();
            var bufferViews = new List<BufferView>();
            var accessors = new List<Accessor>();
            // Keyed by structure type so each material is created once. A key's position in the
            // dictionary is the material index that meshes store, and it matches the Values order
            // copied into gltf.Materials below.
            var materials = new Dictionary<int, Material>();

            // Must run before the lists are copied into arrays, because it only appends to these
            // lists and patches Children on nodes already in them.
            BuildCrossSectionNodes(part, nodes, nodeParentIndex, meshes, buffers, bufferViews, accessors, materials);

            gltf.Meshes = meshes.ToArray();
            gltf.Buffers = buffers.ToArray();
            gltf.BufferViews = bufferViews.ToArray();
            gltf.Accessors = accessors.ToArray();

            var scenes = new List<Scene>();
            // The scene names only the root node; everything else hangs below it.
            var firstScene = new Scene { Name = "firstScene", Nodes = new int[1] { 0 } };
            scenes.Add(firstScene);

            gltf.Cameras = cameraList.ToArray();
            gltf.Nodes = nodes.ToArray();
            gltf.Scenes = scenes.ToArray();
            // Values enumerate in the same order as Keys, so the position GetMaterialStructureType
            // returned for a key is that material's index in this array.
            gltf.Materials = materials.Values.ToArray();

            // Prints the full JSON to the console; the copy written to the stream comes from a
            // second SerializeModel call below.
            Console.WriteLine(Interface.SerializeModel(gltf));

            // The message names part.FileName with a .gltf suffix, but the bytes go only to
            // gltfStream; no file is opened in this method.
            Console.WriteLine("Saving gltf to: " + part.FileName + ".gltf");
            var fileString = Interface.SerializeModel(gltf);
            // Encoding.UTF8.GetBytes returns only the encoded characters, so the stream receives
            // no byte-order mark.
            var fileBytes = Encoding.UTF8.GetBytes(fileString);
            gltfStream.Write(fileBytes, 0, fileBytes.Length);
            gltfStream.Flush();
        }
        /// <summary>
        /// Builds the node tree root → panel → plate or stiffener → face → triangle and line nodes.
        /// Plate groups add no level of their own, so their plates hang directly under the panel.
        /// Each node is appended before its children are generated, so a parent always has a lower
        /// index than its children, and a Children array is assigned only after all its child
        /// indices are collected.
        /// </summary>
        private static void BuildCrossSectionNodes(StructuralPartModel part,
            List<Node> nodes, int nodeParentIndex,
            List<Mesh> meshes, List<Buffer> buffers, List<BufferView> bufferViews, List<Accessor> accessors,
            Dictionary<int, Material> materials)
        {
            // Collects panel node indices across all structures, so the root ends up listing the
            // panels of every structure, not only those of the last one.
            var parentNodeList = new List<int>();
            foreach (var structure in part.StructuralObjects)
            {
                // A panel that fails IncludePanelInGraphics gets no node at all, and its plates
                // and stiffeners are skipped with it.
                foreach (var panel in structure.Panels.Where(IncludePanelInGraphics))
                {
                    var panelNode = new Node()
                    {
                        Name = panel.Name,
                    };

                    var panelNodeIndex = AddNode(nodes, panelNode);
                    parentNodeList.Add(panelNodeIndex);

                    var panelNodeList = new List<int>();
                    // Only plates of valid plate groups are exported; a panel without any still
                    // gets its stiffeners below.
                    var allValidPlateGroups = panel.GetAllValidPlateGroups();

                    foreach (var plateGroup in allValidPlateGroups)
                    {
                        foreach (var plate in plateGroup.Plates)
                        {
                            var plateNode = new Node()
                            {
                                Name = plate.Name,
                            };

                            var plateNodeIndex = AddNode(nodes, plateNode);
                            panelNodeList.Add(plateNodeIndex);
                            var plateChildNodeList = new List<int>();

                            foreach (var face in plate.Faces)
                            {

                                var faceNode = new Node();
                                var faceNodeIndex = AddNode(nodes, faceNode);
                                plateChildNodeList.Add(faceNodeIndex);

                                // Structure type 1 selects the plate material for the face
                                // triangles; GenerateFace also gives the face node its two child
                                // nodes.
                                GenerateFace(face, faceNodeIndex, 1, nodes, meshes, buffers, bufferViews, accessors, materials);
                            }
                            // Assigned even when the plate has no faces, which gives the plate
                            // node an empty Children array.
                            nodes[plateNodeIndex].Children = plateChildNodeList.ToArray();
                        }
                    }
                    // This loop runs after the plate-group loop, so the panel's stiffeners
                    // are generated once.
                    foreach (var stiffener in panel.GetAllValidStiffeners())
                    {
                        var stiffenerNode = new Node()
                        {
                            Name = stiffener.Name
                        };
                        var stiffenerNodeIndex = AddNode(nodes, stiffenerNode);
                        panelNodeList.Add(stiffenerNodeIndex);
                        // Structure type 2 selects the stiffener material.
                        GenerateStiffener(stiffener, stiffenerNodeIndex, 2, nodes, meshes, buffers, bufferViews, accessors, materials);
                    }
                    // Unlike the plate case, a panel with no plates and no stiffeners keeps
                    // Children unset.
                    if (panelNodeList.Count > 0)
                    {
                        nodes[panelNodeIndex].Children = panelNodeList.ToArray();
                    }
                }
                // Runs once per structure with the list gathered so far, so after the last
                // structure the root lists every included panel; with no structures the root keeps
                // Children unset.
                nodes[nodeParentIndex].Children = parentNodeList.ToArray();
            }
        }

        /// <summary>
        /// Gives the stiffener node two children, a triangle node and a line node, and fills only
        /// the triangle node with a mesh; the line node is left without one. Main-frame stiffeners
        /// are built as brackets plus web and flange, all other stiffeners as web and flange only.
        /// structType picks the material.
        /// </summary>
        public static void GenerateStiffener(
            Stiffener stiffener,
            int stiffenerNodeIndex,
            int structType,
            List<Node> nodes, List<Mesh> meshes, List<Buffer> buffers, List<BufferView> bufferViews, List<Accessor> accessors, Dictionary<int, Material> materials)
        {
            var stiffenerChildNodeList = new List<int>();
            var SurfaceNode = new Node()
            {
                Name = "Face triangles"
            };
            var surfaceNodeIndex = AddNode(nodes, SurfaceNode);
            stiffenerChildNodeList.Add(surfaceNodeIndex);

            var edgeNode = new Node()
            {
                Name = "Face lines",
            };
            var edgeNodeIndex = AddNode(nodes, edgeNode);
            stiffenerChildNodeList.Add(edgeNodeIndex);

            nodes[stiffenerNodeIndex].Children = stiffenerChildNodeList.ToArray();

            // The bounding box supplies the Min and Max of the position accessor; it is cast to
            // BoundingBox because the mesh builder takes that type.
            var boundingBox = stiffener.GetBoundingBox();

            var vertexList = new List<Point3D>();
            var normals = new List<Vector3D>();
            var indices = new List<int>();

            // Both builders append into the same three empty lists, so vertex indices start at 0
            // for this stiffener's mesh.
            if (stiffener.IsMainFrameStiffener)
            {
                CreateMainFrameStiffenerMeshVertexAndIndices(stiffener, vertexList, normals, indices);
            }
            else
            {
                CreateStiffenerMeshVertexAndIndices(stiffener, vertexList, normals, indices);
            }

            // Called even when the builder produced no vertices, for example after a swallowed
            // exception or a stiffener with no profile entries, which gives a mesh whose accessors
            // have a count of 0.
            CreateBuffersViewsAccessorsAndMesh(SurfaceNode, (BoundingBox)boundingBox, vertexList, normals, indices, structType,
                nodes, meshes, buffers, bufferViews, accessors, materials, MeshPrimitive.ModeEnum.TRIANGLES);
        }

        /// <summary>
        /// Emits a face as up to two meshes: shaded triangles from the face's tessellation under
        /// the "Face triangles" node and boundary polylines under the "Face lines" node. Both child
        /// nodes are created and linked before the geometry check, so a face without geometry still
        /// has two children that carry no mesh.
        /// </summary>
        public static void GenerateFace(RefFace face, int faceNodeIndex, int structType,
            List<Node> nodes, List<Mesh> meshes, List<Buffer> buffers, List<BufferView> bufferViews, List<Accessor> accessors, Dictionary<int, Material> materials)
        {
            var faceChildNodeList = new List<int>();
            var SurfaceNode = new Node()
            {
                Name = "Face triangles",
            };
            var surfaceNodeIndex = AddNode(nodes, SurfaceNode);
            faceChildNodeList.Add(surfaceNodeIndex);


            var edgeNode = new Node()
            {
                Name = "Face lines"
            };
            var edgeNodeIndex = AddNode(nodes, edgeNode);
            faceChildNodeList.Add(edgeNodeIndex);

            nodes[faceNodeIndex].Children = faceChildNodeList.ToArray();

            // The same face bounding box serves as Min and Max for both the triangle mesh and the
            // line mesh.
            var boundingBox = face.GetBoundingBox();
            var patch = face.Geometry;
            // Without geometry there is nothing to tessellate; the face keeps its two empty child
            // nodes.
            if (patch == null) { return; }
            var mesh = patch.Mesh;
            var vertexList = new List<Point3D>();
            var normals = new List<Vector3D>();
            var indices = new List<int>();

            // Appends into the three fresh lists, passing face.IsReversed to the helper together
            // with two fixed flags.
            GeometryMeshHelper.CreateMeshVertexAndIndices(mesh, vertexList, normals, indices,
                true, face.IsReversed, false);

            // The triangle mesh is added whatever the helper produced, using structType for its
            // material.
            CreateBuffersViewsAccessorsAndMesh(SurfaceNode, boundingBox, vertexList, normals, indices,
                structType, nodes, meshes, buffers, bufferViews, accessors, materials, MeshPrimitive.ModeEnum.TRIANGLES);


            // EDGES LINES

            vertexList = new List<Point3D>();
            normals = new List<Vector3D>();
            indices = new List<int>(); // For line segments there are only vertices

            // Fresh lists keep the line geometry separate from the triangles; normals stays empty,
            // so the line mesh gets only a POSITION attribute.
            CreateLinesBoundaryEdges(face, vertexList, indices);

            // When no boundary edge qualifies, no line mesh is made and the "Face lines" node
            // stays without a mesh.
            if (vertexList.Count > 0 && indices.Count > 0)
            {
                // Type 0 falls into the default branch of GetMaterialStructureType, so lines get
                // the translucent default material; LINES mode makes each consecutive pair of
                // indices one segment.
                CreateBuffersViewsAccessorsAndMesh(edgeNode, boundingBox, vertexList, normals, indices, 0, nodes, meshes, buffers, bufferViews, accessors, materials, MeshPrimitive.ModeEnum.LINES);
            }
        }

        /// <summary>
        /// Packs one geometry into its own buffer and wires the glTF index chain buffer → buffer
        /// views → accessors → mesh → node. Each new object's index is read back as Count - 1 right
        /// after its append, so two calls must not interleave on the same lists. normals must be
        /// empty or hold one entry per vertex, because both accessors serve the same primitive.
        /// </summary>
        private static void CreateBuffersViewsAccessorsAndMesh(glTFLoader.Schema.Node parentNode, BoundingBox bb, List<Point3D> vertexList, List<Vector3D> normals, List<int> indices, int compType,
            List<glTFLoader.Schema.Node> nodes, List<glTFLoader.Schema.Mesh> meshes, List<glTFLoader.Schema.Buffer> buffers, List<glTFLoader.Schema.BufferView> bufferViews, List<glTFLoader.Schema.Accessor> accessors, Dictionary<int, glTFLoader.Schema.Material> materials, MeshPrimitive.ModeEnum meshMode)
        {
            // CreateBuffer returns the base64 text and, through the out values, where each section
            // sits inside the decoded bytes.
            var bufferString = CreateBuffer(vertexList, normals, indices, out int byteIndexVertices, out int bytecountVertices, out int byteIndexNormals, out int byteCountNormals, out int byteIndexIndices, out int byteCountIndices);

            // The buffer is embedded as a base64 data URI, so the document needs no side files.
            // ByteLength counts the raw bytes before encoding; e.g. 3 vertices, 3 normals and 3
            // indices give 36 + 36 + 6 = 78.
            var buffer = new Buffer
            {
                Uri = "data:application/octet-stream;base64," + bufferString,
                ByteLength = bytecountVertices + byteCountNormals + byteCountIndices,
            };
            buffers.Add(buffer);


            var bufferIndex = buffers.Count - 1;
            // The positions section always starts at byte 0 of its buffer, so this view's offset
            // is 0.
            var bufferView = new BufferView
            {
                Buffer = bufferIndex,
                ByteOffset = byteIndexVertices,
                ByteLength = bytecountVertices,
                Target = BufferView.TargetEnum.ARRAY_BUFFER
            };
            bufferViews.Add(bufferView);
            var bufferViewIndex = bufferViews.Count - 1;
            // A normals view is added only when there are normals, which keeps bufferViews free of
            // zero-length views for line meshes.
            if (normals.Count > 0)
            {
                var bufferViewNormal = new BufferView
                {
                    Buffer = bufferIndex,
                    ByteOffset = byteIndexNormals,
                    ByteLength = byteCountNormals,
                    Target = BufferView.TargetEnum.ARRAY_BUFFER
                };
                bufferViews.Add(bufferViewNormal);
            }
            // Without a normals view this reads back the positions view index; the value is then
            // not used, because the normals accessor is skipped under the same condition.
            var bufferViewIndexNormals = bufferViews.Count - 1;

            var bufferViewIndices = new BufferView
            {
                Buffer = bufferIndex,
                ByteOffset = byteIndexIndices,
                ByteLength = byteCountIndices,
                Target = BufferView.TargetEnum.ELEMENT_ARRAY_BUFFER
            };
            bufferViews.Add(bufferViewIndices);

            var bufferViewIndexIndices = bufferViews.Count - 1;
            // Min and Max come from the bounding box in X, Z, Y order, the same axis swap
            // CreateBuffer applies to positions, so the bounds describe the coordinates actually
            // written.
            var accessorVertices = new Accessor
            {
                BufferView = bufferViewIndex,
                ByteOffset = 0,
                ComponentType = Accessor.ComponentTypeEnum.FLOAT,
                Count = vertexList.Count,
                Type = Accessor.TypeEnum.VEC3,
                Min = new float[3] { (float)bb.MinPoint.X, (float)bb.MinPoint.Z, (float)bb.MinPoint.Y },
                Max = new float[3] { (float)bb.MaxPoint.X, (float)bb.MaxPoint.Z, (float)bb.MaxPoint.Y }
            };
            accessors.Add(accessorVertices);

            var accessorVerticesIndex = accessors.Count - 1;
            Accessor accessorNormals;
            if (normals.Count > 0)
            {
                accessorNormals = new Accessor
                {
                    BufferView = bufferViewIndexNormals,
                    ByteOffset = 0,
                    ComponentType = Accessor.ComponentTypeEnum.FLOAT,
                    Count = normals.Count,
                    Type = Accessor.TypeEnum.VEC3,
                    Min = new float[3] { 0, 0, 0 },
                    Max = new float[3] { 1f, 1f, 1f }
                };
                accessors.Add(accessorNormals);
            }
            // As with the view index above, this equals the positions accessor index when normals
            // are empty, and it is only used when they are not.
            var accessorNormalsIndex = accessors.Count - 1;

            // UNSIGNED_SHORT matches the 2-byte indices CreateBuffer writes. DefaultIfEmpty makes
            // an empty index list report a Max of 0 instead of throwing.
            var accessorIndices = new Accessor
            {
                BufferView = bufferViewIndexIndices,
                ByteOffset = 0,
                ComponentType = Accessor.ComponentTypeEnum.UNSIGNED_SHORT,
                Count = indices.Count,
                Type = Accessor.TypeEnum.SCALAR,
                Min = new float[1] { 0 },
                Max = new float[1] { indices.DefaultIfEmpty().Max() }
            };
            accessors.Add(accessorIndices);

            var accessorIndicesIndex = accessors.Count - 1;
            // Creates the material on the first use of compType and otherwise returns the position
            // of the existing one.
            var materialIndex = GetMaterialStructureType(compType, materials);
            Mesh mesh = null;
            // Meshes without normals, such as edge lines, omit the NORMAL attribute.
            if (normals.Count <= 0)
            {

                mesh = new Mesh
                {
                    Primitives = new MeshPrimitive[]
                    {
                    new MeshPrimitive
                    {
                            Mode = meshMode,
                            Attributes = new Dictionary<string, int>
                            {
                                {"POSITION", accessorVerticesIndex}

                            },
                            Indices = accessorIndicesIndex,
                            Material = materialIndex
                    }
                    }
                };
            }
            else
            {
                mesh = new Mesh
                {
                    Primitives = new MeshPrimitive[]
                    {
                        new MeshPrimitive
                        {
                                Mode = meshMode,
                                Attributes = new Dictionary<string, int>
                                {
                                    {"POSITION", accessorVerticesIndex},
                                    {"NORMAL", accessorNormalsIndex}

                                },
                                Indices = accessorIndicesIndex,
                                Material = materialIndex
                        }
                    }
                };
            }

            // The new mesh is last in the list, so its index is meshes.Count - 1.
            meshes.Add(mesh);

            parentNode.Mesh = meshes.Count - 1;  // To connect the mesh to the node
        }

        /// <summary>
        /// Appends the node and returns its index. Nodes are never removed or reordered, so that
        /// index stays valid for Children arrays and later lookups such as nodes[plateNodeIndex].
        /// </summary>
        private static int AddNode(List<glTFLoader.Schema.Node> nodes, glTFLoader.Schema.Node compNode)
        {
            nodes.Add(compNode);
            var nodeIndex = nodes.Count - 1;
            return nodeIndex;
        }

        /// <summary>
        /// Repeats one normal three times, so a triangle made of three newly added vertices keeps
        /// normals and vertices equal in count and is shaded flat.
        /// </summary>
        private static void AddTriangleNormal(ICollection<Vector3D> normals, Vector3D normal)
        {
            normals.Add(normal);
            normals.Add(normal);
            normals.Add(normal);
        }

        /// <summary>
        /// Lays out one contiguous byte array: all positions, then all normals, then all indices,
        /// each section starting where the previous one ends. Positions and normals take three
        /// 4-byte floats each and indices 2 bytes each. For 4 vertices, 4 normals and 6 indices the
        /// section offsets are 0, 48 and 96 and the total is 108 bytes. Doubles are narrowed to
        /// float, and BitConverter writes in the platform's byte order.
        /// </summary>
        private static string CreateBuffer(List<Point3D> vertexList, List<Vector3D> normals, List<int> indices,
            out int byteIndexVertices, out int bytecountVertices,
            out int byteIndexNormals, out int byteCountNormals,
            out int byteIndexIndices, out int byteCountIndices)
        {
            int byteCountFloat = 4;
            int byteCountUnsignedShort = 2;

            var byteCountPVertices = vertexList.Count * byteCountFloat * 3;
            var byteCountNormalsV = normals.Count * byteCountFloat * 3;
            var byteCountIndicesV = indices.Count * byteCountUnsignedShort;

            bytecountVertices = byteCountPVertices;
            byteCountNormals = byteCountNormalsV;
            byteCountIndices = byteCountIndicesV;

            // Sized exactly to the three sections, so every write below lands inside the array.
            var bytes = new byte[byteCountPVertices + byteCountNormalsV + byteCountIndicesV];

            var byteIndex = 0;
            byteIndexVertices = byteIndex;
            for (var vertexIndex = 0; vertexIndex < vertexList.Count; vertexIndex++)
            {
                Point3D vertex = vertexList[vertexIndex];

                // Each vertex owns a 12-byte slot; vertex 2, for example, starts at byte 24.
                var byteIndexPoint = byteIndex + vertexIndex * byteCountFloat * 3;
                var bytesX = BitConverter.GetBytes((float)vertex.X);
                for (int j = 0; j < bytesX.Length; j++)
                {
                    bytes[byteIndexPoint] = bytesX[j];
                    byteIndexPoint++;
                }
                // The second float written is the source Z and the third the source Y, which swaps
                // those two axes in the output.
                var bytesY = BitConverter.GetBytes((float)vertex.Z);
                for (int j = 0; j < bytesY.Length; j++)
                {
                    bytes[byteIndexPoint] = bytesY[j];
                    byteIndexPoint++;
                }
                var bytesZ = BitConverter.GetBytes((float)vertex.Y);
                for (int j = 0; j < bytesZ.Length; j++)
                {
                    bytes[byteIndexPoint] = bytesZ[j];
                    byteIndexPoint++;
                }
            }

            // Write bytes Normals
            byteIndex = vertexList.Count * byteCountFloat * 3;
            // Normals begin right after the positions, e.g. at byte 48 for 4 vertices.
            byteIndexNormals = byteIndex;
            for (var normalsIndex = 0; normalsIndex < normals.Count; normalsIndex++)
            {
                var normal = normals[normalsIndex];

                var byteIndexNormal = byteIndex + normalsIndex * byteCountFloat * 3;
                // Normals are written in X, Z, Y order, with the same swap used for positions.
                var bytesX = BitConverter.GetBytes((float)normal.X);
                for (int j = 0; j < bytesX.Length; j++)
                {
                    bytes[byteIndexNormal] = bytesX[j];
                    byteIndexNormal++;
                }
                var bytesY = BitConverter.GetBytes((float)normal.Z);
                for (int j = 0; j < bytesY.Length; j++)
                {
                    bytes[byteIndexNormal] = bytesY[j];
                    byteIndexNormal++;
                }
                var bytesZ = BitConverter.GetBytes((float)normal.Y);
                for (int j = 0; j < bytesZ.Length; j++)
                {
                    bytes[byteIndexNormal] = bytesZ[j];
                    byteIndexNormal++;
                }
            }

            // Write bytes Indices
            byteIndex = vertexList.Count * byteCountFloat * 3 + normals.Count * byteCountFloat * 3;
            // Indices begin after positions and normals together, e.g. at byte 96 for 4 vertices
            // and 4 normals.
            byteIndexIndices = byteIndex;
            for (var indicesIndex = 0; indicesIndex < indices.Count; indicesIndex++)
            {
                var index = indices[indicesIndex];

                var byteIndexIndex = byteIndex + indicesIndex * byteCountUnsignedShort;
                // The cast to ushort keeps only the low 16 bits in the default unchecked context,
                // so an index above 65535 is written as that remainder.
                var bytesX = BitConverter.GetBytes((ushort)index);
                for (int j = 0; j < bytesX.Length; j++)
                {
                    bytes[byteIndexIndex] = bytesX[j];
                    byteIndexIndex++;
                }
            }

            // Export the vertices and indices to a buffer
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Returns a glTF material index for a structure type, creating the material the first time
        /// the type is seen. The returned index is the key's position in the dictionary, which
        /// equals the position of its value in gltf.Materials. Types 1 and 2 get a base-colour
        /// alpha of 1; any other value, including the 0 used for edge lines, gets the default
        /// material with alpha 0.6078431. All three are double-sided.
        /// </summary>
        private static int GetMaterialStructureType(int structType, Dictionary<int, glTFLoader.Schema.Material> materials)
        {
            float transparancy = 1;
            // A repeated type returns the existing material's position instead of adding a second
            // entry with the same key.
            if (materials.ContainsKey(structType))
            {
                return materials.Keys.ToList().IndexOf(structType);
            }

            switch (structType)
            {
                case 1:
                    var plate = new Material
                    {
                        PbrMetallicRoughness = new MaterialPbrMetallicRoughness
                        {
                            BaseColorFactor = new float[] { 0.7843137f, 0.9019608f, 0.9411765f, transparancy },
                            MetallicFactor = 0.5f,
                            RoughnessFactor = 0.1f
                        },
                        DoubleSided = true
                    };
                    materials.Add(structType, plate);
                    // The key just added is the last one, so its position is Count - 1.
                    return materials.Keys.ToList().Count - 1;

                case 2:
                    var stiffener = new Material
                    {
                        PbrMetallicRoughness = new MaterialPbrMetallicRoughness
                        {
                            BaseColorFactor = new float[] { 1f, 0.9607843f, 0.8705882f, transparancy },
                            MetallicFactor = 0.5f,
                            RoughnessFactor = 0.1f
                        },
                        DoubleSided = true
                    };
                    materials.Add(structType, stiffener);
                    return materials.Keys.ToList().Count - 1;

                default:
                    // Lowers alpha only for this branch; the plate and stiffener branches keep the
                    // value 1 set at the top.
                    transparancy = 0.6078431f;
                    var noDefinishEl = new Material
                    {
                        PbrMetallicRoughness = new MaterialPbrMetallicRoughness
                        {
                            BaseColorFactor = new float[] { 0.7843137f, 0.7843137f, 0.7843137f, transparancy },
                            MetallicFactor = 0.5f,
                            RoughnessFactor = 0.1f
                        },
                        DoubleSided = true
                    };
                    materials.Add(structType, noDefinishEl);
                    return materials.Keys.ToList().Count - 1;
            }
        }

        #region 
        /// <summary>
        /// Turns the boundary of a face into line-segment geometry. It picks the boundary co-edges
        /// whose edge has exactly three co-edges, samples each such edge as a polyline, and appends
        /// the points with index pairs for LINES mode. Edges short between their end vertices reuse
        /// their mesh line points; longer ones are resampled.
        /// </summary>
        private static void CreateLinesBoundaryEdges(RefFace refFace, List<Point3D> vertices, List<int> indices)
        {
            var listEdgesBoundary = new List<RefEdge>();
            var listEdgesToBeUsed = new List<RefEdge>();

            var faceBB = refFace.GetBoundingBox();

            // An edge is taken only when its CoEdges count is exactly 3; edges with any other
            // count draw no line.
            foreach (var coEdge in refFace.Boundary.CoEdges)
            {
                if (coEdge.Edge.CoEdges.Count == 3 && !listEdgesBoundary.Contains(coEdge.Edge))
                {
                    listEdgesToBeUsed.Add(coEdge.Edge);
                }
            }
            listEdgesBoundary.AddRange(listEdgesToBeUsed);
            // For each refEdge, make a single line or use the points from the line and add them to the vertices and indices
            foreach (var edge in listEdgesToBeUsed)
            {
                // The distance is the straight line between the edge's two end vertices, not the
                // length along the curve.
                var x = edge.Vertex1.Vertex.Point.X - edge.Vertex2.Vertex.Point.X;
                var y = edge.Vertex1.Vertex.Point.Y - edge.Vertex2.Vertex.Point.Y;
                var z = edge.Vertex1.Vertex.Point.Z - edge.Vertex2.Vertex.Point.Z;
                var distance = Math.Sqrt(x * x + y * y + z * z);
                List<Point3D> points;
                // Below 4 model units the points of the edge's existing mesh line geometry are
                // used as they are.
                if (distance < 4)
                {
                    points = edge.Edges[0].GetMeshLineGeometry().Points.Select(point => { return point.Point; }).ToList();
                }
                else
                {

                    var numPoints = (int)(distance / 0.1) + 1;  // round to the lowest int (for 1.99 -> 1, but 1.99/0.1 = 19, should be 20)
                    // This branch runs only for distances of at least 4, so distance / 0.1 is
                    // about 40 or more and the cap sets numPoints to 40; e.g. a distance of 12
                    // gives 121, then 40.
                    if (numPoints > 40)
                    {
                        numPoints = 40;
                    }
                    var listPoints3d = new List<CurvePoint>();
                    // Asks the edge's first geometry for numPoints curve points; only their
                    // Point3D values are kept.
                    edge.Edges[0].GetGeometry(listPoints3d, numPoints, false, true, false);
                    points = listPoints3d.Select(point => { return point.Point3D; }).ToList();
                }

                // The new points are appended after the pairs are built, so indexStart is the
                // index the first of them will get; e.g. three points with indexStart 10 give the
                // pairs 10-11 and 11-12.
                var indexStart = vertices.Count;
                // A polyline with a single point adds no pairs, but that point is still appended
                // to vertices.
                for (int i = 1; i < points.Count; i++)
                {
                    indices.Add(indexStart + i - 1);
                    indices.Add(indexStart + i);
                }

                vertices.AddRange(points);
            }
        }

        /// <summary>
        /// Decides whether a panel is drawn: a null panel or one with no StructuralPart is never
        /// drawn, every other panel is drawn when reference surfaces are shown, and otherwise only
        /// panels that are not reference panels.
        /// </summary>
        private static bool IncludePanelInGraphics(Panel panel)
        {
            if (panel?.StructuralPart == null)
            {
                return false;
            }

            // ShowReferenceSurfaces is a static setting read on every call, so changing it between
            // exports changes which panels appear.
            if (GeometryPartConceptModel.ShowReferenceSurfaces)
            {
                return true;
            }

            return !panel.IsReferencePanel;
        }
        #endregion

        /// <summary>
        /// Builds a main-frame stiffener as two end brackets plus the web and flange along a
        /// trimmed curve. It reads bracket sizes and the web height, places bracket points at both
        /// ends, orders the results lower and upper by isReverse, and drops interior curve points
        /// that lie beyond the bracket points. It then appends bracket webs, bracket flanges and
        /// the stiffener body to the shared lists. Any exception is swallowed and leaves in the
        /// lists whatever was already appended.
        /// </summary>
        private static void CreateMainFrameStiffenerMeshVertexAndIndices(Stiffener stiffener, List<Point3D> vertexList, List<Vector3D> normals, List<int> indices)
        {
            try
            {
                // The upper bracket length goes with the path end (bracketLa, used for PxB) and
                // the lower one with the path start (bracketLb, used for PxA).
                var bracketLa = stiffener.MainFrameEndBrackets.UpperBracketLa.ValueInMeter;
                var bracketLb = stiffener.MainFrameEndBrackets.LowerBracketLa.ValueInMeter;
                // Reads the web height from the first profile entry; with no entries this throws,
                // and the catch ends the method before anything is appended.
                var webHeight = stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;

                var curvePoints = new List<CurvePoint>();
                var directionVectors = new List<Vector3D>();
                var normalVectors = new List<Vector3D>();
                TransverseStiffenerGeometry.GetGeometry(stiffener, curvePoints, directionVectors, normalVectors, false);


                var isReverse = false;
                var webDirA = new Vector3DS();
                var webDirB = new Vector3DS();
                TransverseStiffenerGeometry.GetWebDirections(stiffener, curvePoints, directionVectors, normalVectors,
                    out isReverse, out webDirA, out webDirB);

                // Each bracket length is raised to at least the length of its web direction
                // vector, taken before normalizing; e.g. a lower length of 0.3 with webDirA of
                // length 0.5 gives 0.5.
                bracketLb = Math.Max(bracketLb, webDirA.Length);
                bracketLa = Math.Max(bracketLa, webDirB.Length);

                // After normalizing, PxA and PxB lie exactly the chosen bracket length from the
                // path start and end along the web directions.
                webDirA.Normalize();
                webDirB.Normalize();
                var PxA = stiffener.Path.StartPoint + (Vector3D)(webDirA * bracketLb);
                var PxB = stiffener.Path.EndPoint + (Vector3D)(webDirB * bracketLa);

                var webBracketWebHeightA = stiffener.MainFrameEndBrackets.LowerBracketWebHeight.ValueInMeter;
                // The stiffener's own web height replaces the bracket web height when the
                // calculate flag is set or the entered value is smaller, so a bracket web is never
                // lower than the stiffener web.
                if (stiffener.MainFrameEndBrackets.CalculateLowerBracketWebHeight.Value || webBracketWebHeightA < webHeight)
                {
                    webBracketWebHeightA = webHeight;
                }

                var webBracketWebHeightB = stiffener.MainFrameEndBrackets.UpperBracketWebHeight.ValueInMeter;
                if (stiffener.MainFrameEndBrackets.CalculateUpperBracketWebHeight.Value || webBracketWebHeightB < webHeight)
                {
                    webBracketWebHeightB = webHeight;
                }

                // BackSide stiffeners flip the normals used for the bracket points and, through
                // WebFact below, for the bracket geometry.
                var flangeFact = stiffener.PanelSideValue == PanelSides.BackSide ? -1 : 1;

                // With isReverse the curve data runs from the path end to the path start, so the
                // normal at the start is the last one and the normal at the end the first.
                var normalP0 = isReverse
                    ? normalVectors.Last()
                    : normalVectors.First();
                normalP0 = normalP0 * flangeFact;
                var PxLower = TransverseStiffenerGeometry.GetBracketPoint(stiffener.Path.StartPoint, stiffener.Path.EndPoint, PxA, webBracketWebHeightA, normalP0, webHeight);

                var normalPL = isReverse
                    ? normalVectors.First()
                    : normalVectors.Last();
                normalPL = normalPL * flangeFact;
                var PxUpper = TransverseStiffenerGeometry.GetBracketPoint(stiffener.Path.EndPoint, stiffener.Path.StartPoint, PxB, webBracketWebHeightB, normalPL, webHeight);

                // When isReverse is set, the end-side values become the lower set and the
                // start-side values the upper set, so "lower" always goes with the first curve
                // point used by the bracket webs.
                var parameters = new MainFrameParameters()
                {
                    P0Lower = isReverse ? stiffener.Path.EndPoint : stiffener.Path.StartPoint,
                    P0Upper = isReverse ? stiffener.Path.StartPoint : stiffener.Path.EndPoint,
                    PxLower = isReverse ? PxUpper : PxLower,
                    PxUpper = isReverse ? PxLower : PxUpper,
                    PLaLower = isReverse ? PxB : PxA,
                    PLaUpper = isReverse ? PxA : PxB
                };

                // Runs after the bracket points are fixed, so those points rest on the vectors as
                // they were before this adjustment.
                TransverseStiffenerGeometry.ModifyVectorsToTopline(stiffener, curvePoints, directionVectors, normalVectors, isReverse);


                // distX holds the Y spread and distY the Z spread between the two bracket points.
                // The larger spread picks the coordinate used below, and a tie within
                // Tolerance.Snap goes to Z; e.g. a Y spread of 0.2 and a Z spread of 3 compares
                // along Z.
                var distX = parameters.PxUpper.Y - parameters.PxLower.Y;
                var distY = parameters.PxUpper.Z - parameters.PxLower.Z;
                var curvePointLower = isReverse ? stiffener.Path.EndPoint : stiffener.Path.StartPoint;
                var curvePointUpper = isReverse ? stiffener.Path.StartPoint : stiffener.Path.EndPoint;
                // Scans interior points only, the first and last excluded, for the point nearest
                // each bracket point in the chosen coordinate. The candidates start at the path
                // ends, so an interior point wins only when it is strictly nearer.
                for (int i = 1; i < curvePoints.Count - 1; i++)
                {
                    if (Math.Abs(distY) > Math.Abs(distX) - Tolerance.Snap)
                    {
                        if (Math.Abs(curvePointLower.Z - parameters.PxLower.Z) > Math.Abs(curvePoints[i].Z - parameters.PxLower.Z))
                        {
                            curvePointLower = curvePoints[i].Point3D;
                        }
                        if (Math.Abs(curvePointUpper.Z - parameters.PxUpper.Z) > Math.Abs(curvePoints[i].Z - parameters.PxUpper.Z))
                        {
                            curvePointUpper = curvePoints[i].Point3D;
                        }
                    }
                    else
                    {
                        if (Math.Abs(curvePointLower.Y - parameters.PxLower.Y) > Math.Abs(curvePoints[i].Y - parameters.PxLower.Y))
                        {
                            curvePointLower = curvePoints[i].Point3D;
                        }
                        if (Math.Abs(curvePointUpper.Y - parameters.PxUpper.Y) > Math.Abs(curvePoints[i].Y - parameters.PxUpper.Y))
                        {
                            curvePointUpper = curvePoints[i].Point3D;
                        }
                    }
                }
                var curvePointsToBeRemoved = new List<CurvePoint>();
                var directionVectorsToBeRemoved = new List<Vector3D>();
                var normalVectorsToBeRemoved = new List<Vector3D>();
                // Marks interior points outside the range spanned by the two bracket points in the
                // chosen coordinate, except the two nearest points found above. The three lists
                // are left untouched during the scan, so index i addresses the same point in all
                // of them.
                for (int i = 1; i < curvePoints.Count - 1; i++)
                {
                    if (!curvePoints[i].SamePos(curvePointLower, Tolerance.Snap)
                        && !curvePoints[i].SamePos(curvePointUpper, Tolerance.Snap))
                    {
                        if (Math.Abs(distY) > Math.Abs(distX) - Tolerance.Snap && (curvePoints[i].Z > Math.Max(parameters.PxLower.Z, parameters.PxUpper.Z) || curvePoints[i].Z < Math.Min(parameters.PxLower.Z, parameters.PxUpper.Z))
                            || Math.Abs(distY) <= Math.Abs(distX) - Tolerance.Snap && (curvePoints[i].Y > Math.Max(parameters.PxLower.Y, parameters.PxUpper.Y) || curvePoints[i].Y < Math.Min(parameters.PxLower.Y, parameters.PxUpper.Y)))
                        {
                            curvePointsToBeRemoved.Add(curvePoints[i]);
                            normalVectorsToBeRemoved.Add(normalVectors[i]);
                            directionVectorsToBeRemoved.Add(directionVectors[i]);
                        }
                    }
                }
                // Removal happens by value after the scan; the first and last points are never
                // candidates, so the curve keeps both ends.
                foreach (var curvePoint in curvePointsToBeRemoved)
                {
                    curvePoints.Remove(curvePoint);
                }
                foreach (var normalVector in normalVectorsToBeRemoved)
                {
                    normalVectors.Remove(normalVector);
                }
                foreach (var directionVector in directionVectorsToBeRemoved)
                {
                    directionVectors.Remove(directionVector);
                }

                // The body is built only when all three lists still hold entries; otherwise
                // nothing is appended for this stiffener.
                if (curvePoints.Any() && normalVectors.Any() && directionVectors.Any())
                {
                    parameters.CurvePointList = curvePoints;
                    parameters.DirectionVectors = directionVectors;
                    parameters.NormalVectors = normalVectors;
                    parameters.WebFact = flangeFact;
                    parameters.FlangeFact = stiffener.FlangeOrientationValue == FlangeOrientations.PORT ? -1 : 1;
                    parameters.WebHeight = webHeight;
                    // The lower bracket's flange breadth is used for both bracket flanges and is
                    // also passed on as the flange breadth of the stiffener body.
                    parameters.FlangeBreadth = stiffener.MainFrameEndBrackets.LowerBracketFlangeBreadth.ValueInMeter;

                    // Order matters. The web step rewrites the first and last entries of the
                    // normalVectors list, because the struct copy holds the same list reference,
                    // and the flange step and the body step then read those rewritten end normals.
                    // The two bracket steps also take indices.Count as their first vertex index,
                    // which matches vertexList.Count only because they run first on empty lists
                    // and add one index per vertex.
                    PrepareMainFrameBracketsWeb(parameters, vertexList, normals, indices);
                    PrepareMainFrameBracketsFlange(parameters, vertexList, normals, indices);
                    PrepareStiffenerWebAndFlange(stiffener, parameters.FlangeBreadth, curvePoints, directionVectors, normalVectors, vertexList, normals, indices);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Bundles the bracket geometry of one main-frame stiffener. P0 are the curve end points,
        /// Px the bracket points from GetBracketPoint, and PLa the points a bracket length away
        /// along the web directions; lower and upper follow the ordering set by isReverse. Being a
        /// struct it is copied into each Prepare method, yet its list properties still refer to the
        /// caller's lists, so writes to their elements are shared.
        /// </summary>
        private struct MainFrameParameters
        {
            public Point3D P0Lower { get; set; }
            public Point3D PxLower { get; set; }
            public Point3D PLaLower { get; set; }
            public Point3D P0Upper { get; set; }
            public Point3D PxUpper { get; set; }
            public Point3D PLaUpper { get; set; }

            public List<CurvePoint> CurvePointList { get; set; }
            public List<Vector3D> DirectionVectors { get; set; }
            public List<Vector3D> NormalVectors { get; set; }
            /// <summary>
            /// -1 for BackSide stiffeners, 1 otherwise; scales the normals before the cross
            /// products that build bracket normals and flange directions.
            /// </summary>
            public double WebFact { get; set; }
            /// <summary>
            /// -1 for PORT flange orientation, 1 otherwise; reverses the across direction of both
            /// bracket flanges.
            /// </summary>
            public double FlangeFact { get; set; }
            public double WebHeight { get; set; }
            public double FlangeBreadth { get; set; }
        }

        /// <summary>
        /// Adds two triangles per bracket, one for each end, and repeats each triangle's normal
        /// for its three vertices. Afterwards, the first and last normal vectors are made to point from
        /// the curve ends toward the bracket points.
        /// </summary>
        private static void PrepareMainFrameBracketsWeb(MainFrameParameters parameters, ICollection<Point3D> vertexList, ICollection<Vector3D> normals, ICollection<int> indices)
        {
            // Returns before adding anything when either vector list is missing or empty, since
            // their first and last entries are read below.
            if (parameters.NormalVectors == null || parameters.NormalVectors.Count <= 0 ||
                parameters.DirectionVectors == null || parameters.DirectionVectors.Count <= 0)
            {
                // Not enough information
                return;
            }

            // Used as the first vertex index of the new triangles, so it assumes vertexList.Count
            // equals indices.Count on entry; with both at 0 the triangles are 0-1-2, 3-4-5, 6-7-8
            // and 9-10-11.
            var indexTrippleStart = indices.Count;

            // Part 1
            vertexList.Add(parameters.PLaLower);
            vertexList.Add(parameters.PxLower);
            vertexList.Add(parameters.P0Lower);

            indices.Add(indexTrippleStart);
            indices.Add(indexTrippleStart + 1);
            indices.Add(indexTrippleStart + 2);

            // Both start-side triangles share one normal, made by crossing the first normal scaled
            // by WebFact with the first direction; the end-side pair below uses the last entries
            // the same way.
            AddTriangleNormal(normals, Vector3D.CrossProduct(parameters.NormalVectors.First() * parameters.WebFact,
                parameters.DirectionVectors.First()));

            // Part 2
            vertexList.Add(parameters.CurvePointList.First().Point3D);
            vertexList.Add(parameters.PxLower);
            vertexList.Add(parameters.P0Lower);

            indices.Add(indexTrippleStart + 3);
            indices.Add(indexTrippleStart + 4);
            indices.Add(indexTrippleStart + 5);

            AddTriangleNormal(normals, Vector3D.CrossProduct(parameters.NormalVectors.First() * parameters.WebFact,
                parameters.DirectionVectors.First()));

            // Part 3
            vertexList.Add(parameters.PLaUpper);
            vertexList.Add(parameters.PxUpper);
            vertexList.Add(parameters.P0Upper);

            indices.Add(indexTrippleStart + 6);
            indices.Add(indexTrippleStart + 7);
            indices.Add(indexTrippleStart + 8);

            AddTriangleNormal(normals, Vector3D.CrossProduct(parameters.NormalVectors.Last() * parameters.WebFact,
                parameters.DirectionVectors.Last()));

            // Part 4
            vertexList.Add(parameters.CurvePointList.Last().Point3D);
            vertexList.Add(parameters.PxUpper);
            vertexList.Add(parameters.P0Upper);

            indices.Add(indexTrippleStart + 9);
            indices.Add(indexTrippleStart + 10);
            indices.Add(indexTrippleStart + 11);

            AddTriangleNormal(normals, Vector3D.CrossProduct(parameters.NormalVectors.Last() * parameters.WebFact,
                parameters.DirectionVectors.Last()));

            // With fewer than two curve points the normals stay unchanged; the four triangles
            // added above are kept.
            if (parameters.CurvePointList.Count < 2)
            {
                return;
            }

            // Set the end normals to point from the curve towards the bracket points
            parameters.NormalVectors[0] = (parameters.PxLower - parameters.CurvePointList[0].Point3D) * parameters.WebFact / parameters.WebHeight;
            // Dividing by WebHeight gives the new normal unit length only when the bracket point
            // lies exactly WebHeight from the curve end; e.g. a distance of 0.6 with a web height
            // of 0.4 gives a length of 1.5.
            parameters.NormalVectors[parameters.NormalVectors.Count - 1] = (parameters.PxUpper - parameters.CurvePointList[parameters.CurvePointList.Count - 1].Point3D) * parameters.WebFact / parameters.WebHeight;
        }

        /// <summary>
        /// Adds a flange strip of FlangeBreadth width along each bracket edge from PLa to Px,
        /// centered on that edge. Each strip is two triangles, each triangle's normal repeated for its three vertices.
        /// </summary>
        private static void PrepareMainFrameBracketsFlange(MainFrameParameters parameters, ICollection<Point3D> vertexList, ICollection<Vector3D> normals, ICollection<int> indices)
        {
            // Returns before adding anything when either vector list is missing or empty, since
            // their first and last entries are read below.
            if (parameters.NormalVectors == null || parameters.NormalVectors.Count <= 0 ||
                parameters.DirectionVectors == null || parameters.DirectionVectors.Count <= 0)
            {
                // Not enough information
                return;
            }

            // Flange
            var indexTrippleStart = indices.Count;

            // The first normal read here is the one PrepareMainFrameBracketsWeb rewrote when it
            // ran first. Crossing the first direction with it gives an across direction
            // perpendicular to both; FlangeFact reverses it for PORT, and normalizing makes the
            // half-breadth offsets exact lengths.
            var normalInverseA = parameters.NormalVectors.First() * parameters.WebFact;
            var directionA = (Vector3DS)(Vector3D.CrossProduct(parameters.DirectionVectors.First(), normalInverseA) * parameters.FlangeFact);
            directionA.Normalize();

            // orthogonalA, perpendicular to the curve direction and to the flange's across
            // direction, serves as the normal of both start-side flange triangles.
            var orthogonalA = Vector3D.CrossProduct(parameters.DirectionVectors.First(), (Vector3D)directionA);

            // Flange
            var PA0 = parameters.PLaLower - (Vector3D)(directionA * parameters.FlangeBreadth / 2);
            // The corners sit half the breadth either side of the two bracket edge ends; e.g. a
            // breadth of 0.2 puts PA0 and PA1 0.1 either side of PLaLower, and PA2 and PA3
            // likewise around PxLower.
            var PA1 = parameters.PLaLower + (Vector3D)(directionA * parameters.FlangeBreadth / 2);
            var PA2 = parameters.PxLower - (Vector3D)(directionA * parameters.FlangeBreadth / 2);
            var PA3 = parameters.PxLower + (Vector3D)(directionA * parameters.FlangeBreadth / 2);

            // Part 1-2-3 Flange
            vertexList.Add(PA0);
            vertexList.Add(PA1);
            vertexList.Add(PA2);

            indices.Add(indexTrippleStart);
            indices.Add(indexTrippleStart + 1);
            indices.Add(indexTrippleStart + 2);
            AddTriangleNormal(normals, orthogonalA);

            // Part 3-4-2

            vertexList.Add(PA2);
            vertexList.Add(PA3);
            vertexList.Add(PA1);

            indices.Add(indexTrippleStart + 3);
            indices.Add(indexTrippleStart + 4);
            indices.Add(indexTrippleStart + 5);
            AddTriangleNormal(normals, orthogonalA);

            // Flange far end 

            var normalInverseL = parameters.NormalVectors.Last() * parameters.WebFact;
            // The far-end flange repeats the construction with the last direction and the last
            // normal, itself rewritten by the web step.
            var directionL = (Vector3DS)(Vector3D.CrossProduct(parameters.DirectionVectors.Last(), normalInverseL) * parameters.FlangeFact);
            directionL.Normalize();

            var orthogonalL = Vector3D.CrossProduct(parameters.DirectionVectors.Last(), (Vector3D)directionL);

            // Flange
            indexTrippleStart = indices.Count;

            // Same corner layout around PLaUpper and PxUpper; indexTrippleStart was refreshed to
            // indices.Count, so the far-end triangles number on from the six just added.
            var PL0 = parameters.PLaUpper - (Vector3D)(directionL * parameters.FlangeBreadth / 2);
            var PL1 = parameters.PLaUpper + (Vector3D)(directionL * parameters.FlangeBreadth / 2);
            var PL2 = parameters.PxUpper - (Vector3D)(directionL * parameters.FlangeBreadth / 2);
            var PL3 = parameters.PxUpper + (Vector3D)(directionL * parameters.FlangeBreadth / 2);

            // Part 1-2-3 Flange
            vertexList.Add(PL0);
            vertexList.Add(PL1);
            vertexList.Add(PL2);

            indices.Add(indexTrippleStart);
            indices.Add(indexTrippleStart + 1);
            indices.Add(indexTrippleStart + 2);
            AddTriangleNormal(normals, orthogonalL);

            // Part 3-4-2

            vertexList.Add(PL2);
            vertexList.Add(PL3);
            vertexList.Add(PL1);

            indices.Add(indexTrippleStart + 3);
            indices.Add(indexTrippleStart + 4);
            indices.Add(indexTrippleStart + 5);
            AddTriangleNormal(normals, orthogonalL);
        }

        /// <summary>
        /// Builds an ordinary stiffener: it gets curve points with direction and normal vectors,
        /// lets GetWebDirections set isReverse, adjusts the vectors with ModifyVectorsToTopline,
        /// and then emits web and flange with the profile's flange breadth. Any exception is
        /// swallowed and leaves whatever was already appended.
        /// </summary>
        public static void CreateStiffenerMeshVertexAndIndices(Stiffener stiffener, List<Point3D> vertexList, List<Vector3D> normals, List<int> indices)
        {
            try
            {
                // Without profile entries there is no profile data, so nothing is added.
                if (stiffener.ProfilePropertyEntries == null || stiffener.ProfilePropertyEntries.Count <= 0)
                {
                    return;
                }

                var profile = stiffener.ProfilePropertyEntries[0].Properties;

                // Ordinary stiffeners
                var curvePoints = new List<CurvePoint>();
                var directionVectors = new List<Vector3D>();
                var normalVectors = new List<Vector3D>();
                TransverseStiffenerGeometry.GetGeometry(stiffener, curvePoints, directionVectors, normalVectors, false);
                var isReverse = false;
                var webDirA = new Vector3DS();
                var webDirB = new Vector3DS();
                TransverseStiffenerGeometry.GetWebDirections(stiffener, curvePoints, directionVectors, normalVectors, out isReverse, out webDirA, out webDirB);
                TransverseStiffenerGeometry.ModifyVectorsToTopline(stiffener, curvePoints, directionVectors, normalVectors, isReverse);
                PrepareStiffenerWebAndFlange(stiffener, profile.FlangeBreadth.ValueInMeter, curvePoints, directionVectors, normalVectors, vertexList, normals, indices);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sweeps the profile along the curve as two triangle strips: the web, a band of WebHeight
        /// along each point's normal, and the flange, a band of flangeBreadthInM at the web's top
        /// edge. Each curve point adds one vertex pair per strip, and each two consecutive pairs
        /// form a quad of two triangles. normalVectors and directionVectors must hold at least as
        /// many entries as curvePoints. Vertex indices come from vertexList.Count, so this can
        /// append after existing geometry.
        /// </summary>
        public static void PrepareStiffenerWebAndFlange(Stiffener stiffener, double flangeBreadthInM, List<CurvePoint> curvePoints, List<Vector3D> directionVectors, List<Vector3D> normalVectors, List<Point3D> vertexList, List<Vector3D> normals, List<int> indices)
        {
            // Fewer than two points cannot form a quad, so nothing is added.
            if (curvePoints.Count < 2)
            {
                return;
            }

            if (stiffener.ProfilePropertyEntries == null || stiffener.ProfilePropertyEntries.Count <= 0)
            {
                return;
            }

            var properties = stiffener.ProfilePropertyEntries[0].Properties;

            // Supplies the two offsets that move the web away from the curve; both depend on the
            // flange orientation.
            stiffener.ProfileOffset.GetOffsetInFlangeDirection(
                stiffener.FlangeOrientationValue, out var flangeOffsetLocation, out var webOffsetLocation);
            // The offsets count only when their absolute values sum above Tolerance.Snap; below
            // that, a Centered stiffener is drawn symmetric about the curve.
            var offsetIsReal = Math.Abs(flangeOffsetLocation) + Math.Abs(webOffsetLocation) > Tolerance.Snap;

            var flangeFact = 1d;
            if (stiffener.PanelSideValue == PanelSides.BackSide)
            {
                flangeFact = -1;
            }

            Point3D origoWeb;
            // normPoint, the cross product of the side-adjusted normal and the direction, is
            // perpendicular to the web; it serves as the web's vertex normal and as the direction
            // of the flange offset.
            var normalVectorComp = normalVectors[0] * flangeFact;
            var normPoint = Vector3D.CrossProduct(normalVectorComp, directionVectors[0]);
            Point3D pWithoutOffset;
            // Centered without offset: the web spans half its height below and half above the
            // curve point, e.g. 0.15 either side for a web height of 0.3. Otherwise the web starts
            // at the curve point moved by the web offset along the normal and the flange offset
            // along normPoint, and rises the full height.
            if (stiffener.PanelSideValue == PanelSides.Centered && !offsetIsReal)
            {
                origoWeb = curvePoints[0].Point3D - normalVectorComp * properties.WebHeight.ValueInMeter * 0.5;

                pWithoutOffset = curvePoints[0].Point3D + normalVectorComp * properties.WebHeight.ValueInMeter * 0.5;
            }
            else
            {
                var distVect = webOffsetLocation * normalVectorComp + flangeOffsetLocation * normPoint;
                origoWeb = curvePoints[0].Point3D + distVect;
                pWithoutOffset = origoWeb + normalVectorComp * properties.WebHeight.ValueInMeter;
            }

            vertexList.Add(origoWeb);
            normals.Add(normPoint);
            // indexPair marks the bottom vertex of the previous pair; its top vertex is indexPair
            // + 1.
            var indexPair = vertexList.Count - 1;

            vertexList.Add(pWithoutOffset);
            normals.Add(normPoint);

            for (var i = 1; i < curvePoints.Count; i++)
            {
                normalVectorComp = normalVectors[i] * flangeFact;
                normPoint = Vector3D.CrossProduct(normalVectorComp, directionVectors[i]);
                Point3D p;
                if (stiffener.PanelSideValue == PanelSides.Centered && !offsetIsReal)
                {
                    origoWeb = curvePoints[i].Point3D - normalVectorComp * properties.WebHeight.ValueInMeter / 2;

                    p = curvePoints[i].Point3D + normalVectorComp * properties.WebHeight.ValueInMeter / 2;
                }
                else
                {
                    var distVect = webOffsetLocation * normalVectorComp + flangeOffsetLocation * normPoint;
                    origoWeb = curvePoints[i].Point3D + distVect;
                    p = origoWeb + normalVectorComp * properties.WebHeight.ValueInMeter;
                }
                vertexList.Add(origoWeb);
                normals.Add(normPoint);

                vertexList.Add(p);
                normals.Add(normPoint);

                var otherPair = vertexList.Count - 1;

                // Two triangles per quad: previous bottom, new bottom, new top, then previous top,
                // previous bottom, new top; e.g. pairs 0/1 and 2/3 give 0,2,3 and 1,0,3.
                indices.Add(indexPair);
                indices.Add(otherPair - 1);
                indices.Add(otherPair);
                indices.Add(indexPair + 1);
                indices.Add(indexPair);
                indices.Add(otherPair);

                // The new bottom vertex becomes the previous pair's bottom for the next segment.
                indexPair = otherPair - 1;
            }

            // A flange narrower than Tolerance.Snap1D is left out, leaving only the web strip.
            if (Math.Abs(flangeBreadthInM) < Tolerance.Snap1D)
            {
                return;
            }
            // The flange side is reversed only for PORT orientation on profiles whose IsTBar flag
            // is false; the T-bar placement below also accepts a profile name containing TBAR.
            var orientation = stiffener.FlangeOrientationValue == FlangeOrientations.PORT && !properties.IsTBar ? -1 : 1;

            // Flange
            normalVectorComp = normalVectors[0] * flangeFact;
            normPoint = Vector3D.CrossProduct(normalVectorComp, directionVectors[0]);
            // orthoNormVector is the unit direction across the web top, from crossing the
            // direction with the side-adjusted normal and applying orientation.
            var orthoNormVector = (Vector3D.CrossProduct(directionVectors[0], normalVectorComp) * orientation).Normalized();

            Point3D origoFlange;
            Point3D pointFlange;
            if (stiffener.PanelSideValue == PanelSides.Centered && !offsetIsReal)
            {
                // The flange's base line is the web's top edge, computed the same way as the web's
                // upper vertices above.
                pWithoutOffset = curvePoints[0].Point3D + normalVectorComp * (properties.WebHeight.ValueInMeter / 2);
            }
            else
            {
                var distVect = webOffsetLocation * normalVectorComp + flangeOffsetLocation * normPoint;
                pWithoutOffset = curvePoints[0].Point3D + distVect + normalVectorComp * properties.WebHeight.ValueInMeter;
            }
            // T-bars get the flange centred on the web top, half the breadth to each side; other
            // profiles run from the web top out to one side for the full breadth. E.g. a breadth
            // of 0.1 spans -0.05 to 0.05 for a T-bar and 0 to 0.1 otherwise.
            if (properties.IsTBar || (properties.ProfileName != null && properties.ProfileName.ToUpper().Contains("TBAR")))
            {
                origoFlange = pWithoutOffset - orthoNormVector * flangeBreadthInM / 2;
                pointFlange = pWithoutOffset + orthoNormVector * flangeBreadthInM / 2;
            }
            else
            {
                origoFlange = pWithoutOffset;
                pointFlange = pWithoutOffset + orthoNormVector * flangeBreadthInM;
            }

            // The flange normal is perpendicular to the curve direction and to the flange's across
            // direction, and is repeated for both vertices of the pair.
            var normal = Vector3D.CrossProduct(directionVectors[0], orthoNormVector);

            vertexList.Add(origoFlange);
            normals.Add(normal);

            // The flange strip numbers on from the last web vertex, so its indices never collide
            // with the web strip.
            var indexPairFlange = vertexList.Count - 1;

            vertexList.Add(pointFlange);
            normals.Add(normal);

            for (var i = 1; i < curvePoints.Count; i++)
            {
                normalVectorComp = normalVectors[i] * flangeFact;
                normPoint = Vector3D.CrossProduct(normalVectorComp, directionVectors[i]);
                orthoNormVector = (Vector3D.CrossProduct(directionVectors[i], normalVectorComp) * orientation).Normalized();

                Point3D p;// Flange
                if (stiffener.PanelSideValue == PanelSides.Centered && !offsetIsReal)
                {
                    p = curvePoints[i].Point3D + normalVectorComp * (properties.WebHeight.ValueInMeter / 2);
                }
                else
                {
                    var distVect = webOffsetLocation * normalVectorComp + flangeOffsetLocation * normPoint;
                    p = curvePoints[i].Point3D + distVect + normalVectorComp * properties.WebHeight.ValueInMeter;
                }
                if (properties.IsTBar || (properties.ProfileName != null && properties.ProfileName.ToUpper().Contains("TBAR")))
                {
                    origoFlange = p - orthoNormVector * flangeBreadthInM / 2;
                    pointFlange = p + orthoNormVector * flangeBreadthInM / 2;
                }
                else
                {
                    origoFlange = p;
                    pointFlange = p + orthoNormVector * flangeBreadthInM;
                }

                normal = Vector3D.CrossProduct(directionVectors[i], orthoNormVector);

                vertexList.Add(origoFlange);
                normals.Add(normal);

                vertexList.Add(pointFlange);
                normals.Add(normal);

                var otherPair = vertexList.Count - 1;

                // Same two-triangle pattern as the web strip, now over the flange vertex pairs.
                indices.Add(indexPairFlange);
                indices.Add(otherPair - 1);
                indices.Add(otherPair);
                indices.Add(indexPairFlange + 1);
                indices.Add(indexPairFlange);
                indices.Add(otherPair);

                indexPairFlange = otherPair - 1;
            }
        }
        /// <summary>
        /// Builds the same two strips as PrepareStiffenerWebAndFlange, but without the profile
        /// offset. A Centered stiffener gets a web symmetric about the curve with its flange at the
        /// top; any other side gets a web from the curve up the full height. The flange is added
        /// whatever its breadth, and every PORT orientation reverses the flange side, T-bar or not.
        /// </summary>
        public static void PrepareStiffenerWebAndFlangeDetailed(Stiffener stiffener, double flangeBreadthInM, List<CurvePoint> curvePoints, List<Vector3D> directionVectors, List<Vector3D> normalVectors, List<Point3D> vertexList, List<Vector3D> normals, List<int> indices)
        {
            if (curvePoints.Count < 2)
            {
                return;
            }

            if (stiffener.ProfilePropertyEntries == null || stiffener.ProfilePropertyEntries.Count <= 0)
            {
                return;
            }

            var properties = stiffener.ProfilePropertyEntries[0].Properties;

            var flangeFact = 1d;
            if (stiffener.PanelSideValue == PanelSides.BackSide)
            {
                flangeFact = -1;
            }

            Point3D origoWeb;
            Vector3D normalVectorComp;
            Point3D pWithoutOffset;

            // Centered: each web pair spans half the web height either side of its curve point.
            if (stiffener.PanelSideValue == PanelSides.Centered)
            {
                normalVectorComp = normalVectors[0] * flangeFact;
                origoWeb = curvePoints[0].Point3D - normalVectorComp * properties.WebHeight.ValueInMeter / 2;
                pWithoutOffset = curvePoints[0].Point3D + normalVectorComp * properties.WebHeight.ValueInMeter / 2;

                var normPoint = Vector3D.CrossProduct(normalVectorComp, directionVectors[0]);
                vertexList.Add(origoWeb);
                normals.Add(normPoint);


                var indexPair = vertexList.Count - 1;

                vertexList.Add(pWithoutOffset);
                normals.Add(normPoint);

                for (var i = 1; i < curvePoints.Count; i++)
                {
                    normalVectorComp = normalVectors[i] * flangeFact;
                    origoWeb = curvePoints[i].Point3D - normalVectorComp * properties.WebHeight.ValueInMeter / 2;
                    var p = curvePoints[i].Point3D + normalVectorComp * properties.WebHeight.ValueInMeter / 2;

                    normPoint = Vector3D.CrossProduct(normalVectorComp, directionVectors[i]);
                    vertexList.Add(origoWeb);
                    normals.Add(normPoint);

                    vertexList.Add(p);
                    normals.Add(normPoint);

                    var otherPair = vertexList.Count - 1;

                    indices.Add(indexPair);
                    indices.Add(otherPair - 1);
                    indices.Add(otherPair);
                    indices.Add(indexPair + 1);
                    indices.Add(indexPair);
                    indices.Add(otherPair);

                    indexPair = otherPair - 1;
                }
            }
            else
            {
                // Non-centered: each web pair runs from the curve point itself up the full web
                // height along the side-adjusted normal.
                normalVectorComp = normalVectors[0] * flangeFact;
                var normPoint = Vector3D.CrossProduct(normalVectorComp, directionVectors[0]);
                origoWeb = curvePoints[0].Point3D;
                pWithoutOffset = origoWeb + normalVectorComp * properties.WebHeight.ValueInMeter;

                vertexList.Add(origoWeb);
                normals.Add(normPoint);

                var indexPair = vertexList.Count - 1;

                vertexList.Add(pWithoutOffset);
                normals.Add(normPoint);

                for (var i = 1; i < curvePoints.Count; i++)
                {
                    origoWeb = curvePoints[i].Point3D;
                    normalVectorComp = normalVectors[i] * flangeFact;
                    pWithoutOffset = origoWeb + normalVectorComp * properties.WebHeight.ValueInMeter;

                    normPoint = Vector3D.CrossProduct(normalVectorComp, directionVectors[i]);
                    vertexList.Add(origoWeb);
                    normals.Add(normPoint);

                    vertexList.Add(pWithoutOffset);
                    normals.Add(normPoint);

                    var otherPair = vertexList.Count - 1;

                    indices.Add(indexPair);
                    indices.Add(otherPair - 1);
                    indices.Add(otherPair);
                    indices.Add(indexPair + 1);
                    indices.Add(indexPair);
                    indices.Add(otherPair);

                    // vertexList.Count - 2 equals otherPair - 1, the bottom vertex of the pair
                    // just added.
                    indexPair = vertexList.Count - 2;
                }
            }

            // Unlike the offset-aware method, the flange side is reversed for every PORT
            // orientation, whatever the profile.
            var orientation = stiffener.FlangeOrientationValue == FlangeOrientations.PORT ? -1 : 1;

            // Flange
            if (stiffener.PanelSideValue == PanelSides.Centered)
            {
                // Centered: the flange sits at half the web height above each curve point, the top
                // edge of the symmetric web.
                origoWeb = curvePoints[0].Point3D;
                normalVectorComp = normalVectors[0] * flangeFact;
                pWithoutOffset = curvePoints[0].Point3D + normalVectorComp * properties.WebHeight.ValueInMeter / 2;

                var orthoNormVector = (Vector3D.CrossProduct(directionVectors[0], normalVectorComp) * orientation).Normalized();

                Point3D origoFlange;
                Point3D pointFlange;
                if (properties.IsTBar || (properties.ProfileName != null && properties.ProfileName.ToUpper().Contains("TBAR")))
                {
                    origoFlange = pWithoutOffset - orthoNormVector * flangeBreadthInM / 2;
                    pointFlange = pWithoutOffset + orthoNormVector * flangeBreadthInM / 2;
                }
                else
                {
                    origoFlange = pWithoutOffset;
                    pointFlange = pWithoutOffset + orthoNormVector * flangeBreadthInM;
                }

                var normal = Vector3D.CrossProduct(directionVectors[0], orthoNormVector);

                vertexList.Add(origoFlange);
                normals.Add(normal);

                var indexPairFlange = vertexList.Count - 1;

                vertexList.Add(pointFlange);
                normals.Add(normal);

                for (var i = 1; i < curvePoints.Count; i++)
                {
                    origoWeb = curvePoints[i].Point3D;
                    normalVectorComp = normalVectors[i] * flangeFact;
                    pWithoutOffset = curvePoints[i].Point3D + normalVectorComp * properties.WebHeight.ValueInMeter / 2;

                    orthoNormVector = (Vector3D.CrossProduct(directionVectors[i], normalVectorComp) * orientation).Normalized();

                    if (properties.IsTBar || (properties.ProfileName != null && properties.ProfileName.ToUpper().Contains("TBAR")))
                    {
                        origoFlange = pWithoutOffset - orthoNormVector * flangeBreadthInM / 2;
                        pointFlange = pWithoutOffset + orthoNormVector * flangeBreadthInM / 2;
                    }
                    else
                    {
                        origoFlange = pWithoutOffset;
                        pointFlange = pWithoutOffset + orthoNormVector * flangeBreadthInM;
                    }

                    normal = Vector3D.CrossProduct(directionVectors[i], orthoNormVector);

                    vertexList.Add(origoFlange);
                    normals.Add(normal);

                    vertexList.Add(pointFlange);
                    normals.Add(normal);

                    var otherPair = vertexList.Count - 1;

                    indices.Add(indexPairFlange);
                    indices.Add(otherPair - 1);
                    indices.Add(otherPair);
                    indices.Add(indexPairFlange + 1);
                    indices.Add(indexPairFlange);
                    indices.Add(otherPair);

                    indexPairFlange = otherPair - 1;
                }
            }
            else
            {
                // Non-centered: the flange sits at the full web height above each curve point, the
                // top edge of a web that starts on the curve.
                origoWeb = curvePoints[0].Point3D;
                normalVectorComp = normalVectors[0] * flangeFact;
                pWithoutOffset = curvePoints[0].Point3D + normalVectorComp * properties.WebHeight.ValueInMeter;

                var orthoNormVector = (Vector3D.CrossProduct(directionVectors[0], normalVectorComp) * orientation).Normalized();

                Point3D origoFlange;
                Point3D pointFlange;
                if (properties.IsTBar || (properties.ProfileName != null && properties.ProfileName.ToUpper().Contains("TBAR")))
                {
                    origoFlange = pWithoutOffset - orthoNormVector * flangeBreadthInM / 2;
                    pointFlange = pWithoutOffset + orthoNormVector * flangeBreadthInM / 2;
                }
                else
                {
                    origoFlange = pWithoutOffset;
                    pointFlange = pWithoutOffset + orthoNormVector * flangeBreadthInM;
                }

                var normal = Vector3D.CrossProduct(directionVectors[0], orthoNormVector);

                vertexList.Add(origoFlange);
                normals.Add(normal);

                var indexPairFlange = vertexList.Count - 1;

                vertexList.Add(pointFlange);
                normals.Add(normal);

                for (var i = 1; i < curvePoints.Count; i++)
                {
                    origoWeb = curvePoints[i].Point3D;
                    normalVectorComp = normalVectors[i] * flangeFact;
                    pWithoutOffset = curvePoints[i].Point3D + normalVectorComp * properties.WebHeight.ValueInMeter;


                    orthoNormVector = (Vector3D.CrossProduct(directionVectors[i], normalVectorComp) * orientation).Normalized();

                    if (properties.IsTBar || (properties.ProfileName != null && properties.ProfileName.ToUpper().Contains("TBAR")))
                    {
                        origoFlange = pWithoutOffset - orthoNormVector * flangeBreadthInM / 2;
                        pointFlange = pWithoutOffset + orthoNormVector * flangeBreadthInM / 2;
                    }
                    else
                    {
                        origoFlange = pWithoutOffset;
                        pointFlange = pWithoutOffset + orthoNormVector * flangeBreadthInM;
                    }

                    normal = Vector3D.CrossProduct(directionVectors[i], orthoNormVector);

                    vertexList.Add(origoFlange);
                    normals.Add(normal);

                    vertexList.Add(pointFlange);
                    normals.Add(normal);

                    var otherPair = vertexList.Count - 1;

                    indices.Add(indexPairFlange);
                    indices.Add(otherPair - 1);
                    indices.Add(otherPair);
                    indices.Add(indexPairFlange + 1);
                    indices.Add(indexPairFlange);
                    indices.Add(otherPair);

                    indexPairFlange = otherPair - 1;
                }
            }
        }
    }
}
