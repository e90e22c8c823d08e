/*
 * Writes the compartments of a set of geometry parts that are not flagged as outside to a glTF 2.0
 * file. It makes one node per compartment, per cell and per face, and each face gets a triangle
 * mesh and a boundary-line mesh. Export sets up the root node, the camera and the scene, and
 * BuildCompartmentNodes walks the part hierarchy, handing each face to GenerateFace. GenerateFace
 * fills vertex and index lists and passes them to CreateBuffersViewsAccessorsAndMesh, which packs
 * them through CreateBuffer into an embedded base64 buffer and appends views, accessors and a mesh
 * whose material comes from GetMaterialFromCompartmentType. All these methods share the same
 * growing lists, and every cross-reference is the position of an item in one of them, so items
 * must only be appended, never reordered or removed, until Export turns the lists into arrays.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using glTFLoader;
using glTFLoader.Schema;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Buffer = glTFLoader.Schema.Buffer;

namespace GALDALOR.Nauticus.Hull.CommonModels.Export
{
    /// <summary>
    /// Holds no state of its own: every list the build needs is created inside Export and passed
    /// down through the other methods.
    /// </summary>
    public class ExportCompAndLoadsToGltf
    {
        /// <summary>
        /// Builds the whole model in memory, prints its JSON to the console and saves it to
        /// fileNamePath through glTFLoader. The scene lists only node 0, so everything must hang
        /// below the root node.
        /// </summary>
        public static void Export(List<GeometryPartConceptModel> partsToUse, string fileNamePath)
        {
            // Scene = 0 refers to the single scene added further down.
            Gltf modelRoot = new Gltf
            {
                Scene = 0,
                Asset = new Asset { Generator = "glTFLib", Copyright = "2021", Version = "2.0" }
            };
            List<Camera> cameras = new List<Camera>();
            // The only camera; the root node refers to it as camera 0.
            Camera camera = new Camera
            {
                Type = Camera.TypeEnum.perspective,
                Perspective = new CameraPerspective
                {
                    Znear = 1,
                    Yfov = 1,
                    AspectRatio = 10
                }
            };
            cameras.Add(camera);


            List<Node> nodesList = new List<Node>();
            // Added first so it gets index 0, the index the scene below lists as its only root
            // node.
            Node rootNode = new Node { Name = "Compartment model", Camera = 0 };
            nodesList.Add(rootNode);
            int rootIndex = nodesList.Count - 1;


            // Shared lists filled by the builder methods; items are referenced by position, so
            // they are turned into arrays only after building ends.
            List<Mesh> meshes = new List<Mesh>();
            List<Buffer> buffers = new List<Buffer>();
            List<BufferView> bufferViews = new List<BufferView>();
            List<Accessor> accesors = new List<Accessor>();
            // Keyed by compartment type, so each type gets at most one material.
            Dictionary<int, Material> materials = new Dictionary<int, Material>();

            BuildCompartmentNodes(partsToUse, nodesList, rootIndex, meshes, buffers, bufferViews, accesors, materials);

            modelRoot.Meshes = meshes.ToArray();
            modelRoot.Buffers = buffers.ToArray();
            modelRoot.BufferViews = bufferViews.ToArray();
            modelRoot.Accessors = accesors.ToArray();

            List<Scene> scenes = new List<Scene>();
            Scene scene = new Scene {Name = "firstScene", Nodes = new int[1]{0} };
            scenes.Add(scene);

            modelRoot.Cameras = cameras.ToArray();
            modelRoot.Nodes = nodesList.ToArray();
            modelRoot.Scenes = scenes.ToArray();
            // Values enumerate in the same order as Keys, which is the order
            // GetMaterialFromCompartmentType used to compute each mesh's material index.
            modelRoot.Materials = materials.Values.ToArray();

            // Prints the complete glTF JSON, including every embedded base64 buffer, before the
            // file is written.
            Console.WriteLine(glTFLoader.Interface.SerializeModel(modelRoot));
            Console.WriteLine("Saving gltf to: " + fileNamePath);
            glTFLoader.Interface.SaveModel(modelRoot, fileNamePath);
        }

        /// <summary>
        /// Adds one node per inside compartment, a child node per cell and a grandchild per cell
        /// face under the node at nodeParentIndex, and sends each face to GenerateFace. Children
        /// arrays are set after their loops because child indices are known only once the children
        /// have been appended.
        /// </summary>
        private static void BuildCompartmentNodes(List<GeometryPartConceptModel> partsToUse, List<Node> nodes, int nodeParentIndex, List<Mesh> meshes, List<Buffer> buffers, List<BufferView> bufferViews, List<Accessor> accessors, Dictionary<int, Material> materials)
        {
            // Declared outside the part loop, so it collects the compartments of all parts.
            List<int> compartmentIndices = new List<int>();
            foreach (GeometryPartConceptModel part in partsToUse)
            {
                foreach (GALDALOR.Commons.SurfaceGeometry.Compartment compartment in part.GetGeometryPart().Compartments)
                {
                    // Compartments flagged as outside get no node and no geometry.
                    if (compartment.IsOutside)
                        continue;

                    // Read once per compartment and passed down to choose the material of all its
                    // face triangles.
                    int compType = compartment.GetCompartmentType();
                    Node compNode = new Node { Name = compartment.Name };
                    int compIndex = AddNode(nodes, compNode);
                    compartmentIndices.Add(compIndex);

                    List<int> cellIndices = new List<int>();

                    foreach (RefCell3D cell in compartment.Cells)
                    {
                        // Cell nodes have no name and no mesh; they only group face nodes.
                        Node cellNode = new Node();
                        int cellNodeIndex = AddNode(nodes, cellNode);
                        cellIndices.Add(cellNodeIndex);

                        List<int> faceNodeIndices = new List<int>();

                        foreach (RefCoFace coFace in cell.Faces)
                        {
                            Node faceNode = new Node();
                            int faceNodeIndex = AddNode(nodes, faceNode);
                            faceNodeIndices.Add(faceNodeIndex);
                            // GenerateFace appends more nodes right after each face node, so
                            // indices of one level are not contiguous.
                            GenerateFace(coFace, faceNodeIndex, compType, nodes, meshes, buffers, bufferViews, accessors, materials);
                        }

                        // This assignment compiles only because Node is a class, so it changes the
                        // node already stored in the list.
                        nodes[cellNodeIndex].Children = faceNodeIndices.ToArray();
                    }

                    nodes[compIndex].Children = cellIndices.ToArray();
                }

                // Runs after every part, each time replacing the parent's children with the full
                // list so far; the last run leaves all compartments attached.
                nodes[nodeParentIndex].Children = compartmentIndices.ToArray();
            }
        }



        // Face consist of mesh triangles and line.
        public static void GenerateFace(RefCoFace coFace, int faceNodeIndex, int compType, List<Node> nodes, List<Mesh> meshes, List<Buffer> buffers, List<BufferView> bufferViews, List<Accessor> accessors, Dictionary<int, Material> materials)
        {
            // Every face node gets exactly two children, triangles first and lines second, even
            // when no geometry ends up in them.
            List<int> childrenNodeIndices = new List<int>();

            // Add a child node for mesh
            Node meshNode = new Node { Name = "Face triangles" };
            int meshNodeIndex = AddNode(nodes, meshNode);

            // Add a child node for lines
            Node lineNode = new Node { Name = "Face lines" };
            int lineNodeIndex = AddNode(nodes, lineNode);

            childrenNodeIndices.Add(meshNodeIndex);
            childrenNodeIndices.Add(lineNodeIndex);
            nodes[faceNodeIndex].Children = childrenNodeIndices.ToArray();

            List<Point3D> vertexList = new List<Point3D>();
            List<Vector3D> normals = new List<Vector3D>();
            List<int> indices = new List<int>();


            RefFace refFace = coFace.Face;
            BoundingBox bb = refFace.GetBoundingBox();

            // Create mesh from SurfacePatch.Mesh if it exists, no need to generate if it doesn't exist.
            SurfacePatch surface = refFace.Geometry;
            // With no surface the face keeps its two child nodes, both without a mesh, and no line
            // mesh is built either.
            if (surface == null)
                return;

            MeshBase mesh = surface.Mesh;

            // Fills the three lists from the surface mesh, passing on the reversal flags of both
            // the face and its co-face.
            GeometryMeshHelper.CreateMeshVertexAndIndices(mesh, vertexList, normals, indices, true, refFace.IsReversed, coFace.IsReversed);

            // Create buffers, buffer views, accesors and mesh.
            CreateBuffersViewsAccessorsAndMesh(meshNode, bb, vertexList, normals, indices, compType, nodes, meshes, buffers, bufferViews, accessors, materials, MeshPrimitive.ModeEnum.TRIANGLES);


            // Lines
            vertexList = new List<Point3D>();
            // Fresh lists for the lines; normals stays empty, so the line primitive gets no normal
            // view or accessor.
            normals = new List<Vector3D>();
            indices = new List<int>();

            CreateLinesBoundaryEdges(refFace, vertexList, indices);

            // A face with no qualifying boundary edge gets no line mesh, leaving its lines node
            // empty. Lines pass compartment type 0, which no case in
            // GetMaterialFromCompartmentType lists, so they get the default material.
            if(vertexList.Count > 0 && indices.Count > 0)
            {
                // Create buffers, buffer views, accesors and mesh.
                CreateBuffersViewsAccessorsAndMesh(lineNode, bb, vertexList, normals, indices, 0, nodes, meshes, buffers, bufferViews, accessors, materials, MeshPrimitive.ModeEnum.LINES);
            }
        }

        /// <summary>
        /// Builds one self-contained primitive: one buffer, two or three buffer views, two or three
        /// accessors and one mesh, then points parentNode at the mesh. Normal data is packed and
        /// described only when the normals list is not empty.
        /// </summary>
        private static void CreateBuffersViewsAccessorsAndMesh(Node parentNode, BoundingBox bb, List<Point3D> vertexList, List<Vector3D> normals, List<int> indices, int compType, List<Node> nodes, List<Mesh> meshes, List<Buffer> buffers, List<BufferView> bufferViews, List<Accessor> accessors, Dictionary<int, Material> materials, MeshPrimitive.ModeEnum meshMode)
        {
            // Create buffer.
            string bufferBase64Data = CreateBuffer(vertexList, normals, indices, out int byteIndexVertices, out int bytecountVertices, out int byteIndexNormals, out int byteCountNormals, out int byteIndexIndices, out int byteCountIndices);

            // Embeds the bytes as a base64 data URI, so the saved file needs no separate binary
            // file; every primitive gets its own buffer.
            Buffer buffer = new Buffer
            {
                Uri = "data:application/octet-stream;base64," + bufferBase64Data,
                ByteLength = bytecountVertices + byteCountNormals + byteCountIndices,
            };
            buffers.Add(buffer);
            int bufferIndex = buffers.Count - 1;

            // Create bufferview for positions and normals/triangles.
            BufferView bufferViewPositions = new BufferView
            {
                Buffer = bufferIndex,
                ByteOffset = byteIndexVertices,
                ByteLength = bytecountVertices,
                Target = BufferView.TargetEnum.ARRAY_BUFFER
            };
            bufferViews.Add(bufferViewPositions);
            int bufferViewPositionsIndex = bufferViews.Count - 1;

            if (normals.Count > 0)
            {
                BufferView bufferViewNormals = new BufferView
                {
                    Buffer = bufferIndex,
                    ByteOffset = byteIndexNormals,
                    ByteLength = byteCountNormals,
                    Target = BufferView.TargetEnum.ARRAY_BUFFER
                };
                bufferViews.Add(bufferViewNormals);
            }
            // Without a normals view this equals the positions view index, but it is read only
            // inside the normals branch below.
            int bufferViewNormalsIndex = bufferViews.Count - 1;

            // The index block sits after the positions and normals in the same buffer.
            BufferView bufferViewIndices = new BufferView
            {
                Buffer = bufferIndex,
                ByteOffset = byteIndexIndices,
                ByteLength = byteCountIndices,
                Target = BufferView.TargetEnum.ELEMENT_ARRAY_BUFFER
            };
            bufferViews.Add(bufferViewIndices);
            int bufferViewIndicesIndex = bufferViews.Count - 1;

            // Create accessors for positions, normals and indices.
            Accessor accessorPositions = new Accessor
            {
                BufferView = bufferViewPositionsIndex,
                ByteOffset = 0,
                ComponentType = Accessor.ComponentTypeEnum.FLOAT,
                Count = vertexList.Count,
                Type = Accessor.TypeEnum.VEC3,
                Min = new float[3] { (float)bb.MinPoint.X, (float)bb.MinPoint.Z, (float)bb.MinPoint.Y },
                Max = new float[3] { (float)bb.MaxPoint.X, (float)bb.MaxPoint.Z, (float)bb.MaxPoint.Y }
            };
            // Its Min and Max come from the face's bounding box with Y and Z swapped, matching the
            // X, Z, Y order in which CreateBuffer writes positions.
            accessors.Add(accessorPositions);
            int accessorPositionsIndex = accessors.Count - 1;

            if (normals.Count > 0)
            {
                Accessor accessorNormals = new Accessor
                {
                    BufferView = bufferViewNormalsIndex,
                    ByteOffset = 0,
                    ComponentType = Accessor.ComponentTypeEnum.FLOAT,
                    Count = normals.Count,
                    Type = Accessor.TypeEnum.VEC3,
                    Min = new float[3] { 0, 0, 0 },
                    Max = new float[3] { 1, 1, 1 }
                };
                accessors.Add(accessorNormals);
            }

            // Indices are stored as 16-bit unsigned values, so each must be at most 65535 to be
            // written unchanged. DefaultIfEmpty makes Max yield 0 for an empty list instead of
            // throwing.
            Accessor accessorIndices = new Accessor
            {
                BufferView = bufferViewIndicesIndex,
                ByteOffset = 0,
                ComponentType = Accessor.ComponentTypeEnum.UNSIGNED_SHORT,
                Count = indices.Count,
                Type = Accessor.TypeEnum.SCALAR,
                Min = new float[1] { 0 },
                Max = new float[1] { indices.DefaultIfEmpty().Max() }
            };
            accessors.Add(accessorIndices);
            int accesorIndicesIndex = accessors.Count - 1;

            // Line primitives always arrive here with type 0, triangles with their compartment's
            // type.
            int materialIndex = GetMaterialFromCompartmentType(compType, materials);

            // Create mesh.
            Mesh mesh = null;
            if (normals.Count <= 0)
            {
                mesh = new Mesh
                {
                    Primitives = new MeshPrimitive[1] { new MeshPrimitive { Mode = meshMode, Attributes = new System.Collections.Generic.Dictionary<string, int> { { "POSITION", accessorPositionsIndex } }, Indices = accesorIndicesIndex, Material = materialIndex } }
                };
            }
            else
            {
                mesh = new Mesh
                {
                    Primitives = new MeshPrimitive[1] { new MeshPrimitive { Mode = meshMode, Attributes = new System.Collections.Generic.Dictionary<string, int> { { "POSITION", accessorPositionsIndex } }, Indices = accesorIndicesIndex, Material = materialIndex} }
                };
            }

            meshes.Add(mesh);
            // parentNode is the same object stored in nodes, so the mesh index shows up in the
            // exported hierarchy.
            parentNode.Mesh = meshes.Count - 1;
        }

        /// <summary>
        /// Appends a node and returns its index, which callers keep to set Children and Mesh later.
        /// </summary>
        private static int AddNode(List<Node> nodes, Node compNode)
        {
            nodes.Add(compNode);
            return nodes.Count - 1;
        }

        /// <summary>
        /// Packs positions, then normals, then indices back to back into one byte array, returns it
        /// as base64 and reports each block's start and length through the out parameters. For 3
        /// vertices, 3 normals and 3 indices the blocks are 36, 36 and 6 bytes, starting at 0, 36
        /// and 72, for 78 bytes in all.
        /// </summary>
        private static string CreateBuffer(List<Point3D> vertexList, List<Vector3D> normals, List<int> indices, out int byteIndexVertices, out int bytecountVertices, out int byteIndexNormals, out int byteCountNormals, out int byteIndexIndices, out int byteCountIndices)
        {
            // Bytes per float component and per 16-bit index.
            var vertexBufferUInt = 4;
            var indicesBufferUInt = 2;

            var byteCountV = vertexList.Count * vertexBufferUInt * 3;
            var byteCountN = normals.Count * vertexBufferUInt * 3;
            var byteCountI = indices.Count * indicesBufferUInt;

            bytecountVertices = byteCountV;
            byteCountNormals = byteCountN;
            byteCountIndices = byteCountI;

            byte[] byteArray = new byte[byteCountV + byteCountN + byteCountI];

            int offset = 0;
            byteIndexVertices = offset;
            for (int i = 0; i < vertexList.Count; i++)
            {
                Point3D point = vertexList[i];

                // Each position takes 12 bytes, so vertex i starts at byte i * 12.
                int byteIndex = offset + i * vertexBufferUInt * 3;
                byte[] mXArray = BitConverter.GetBytes((float)point.X);
                for (int j = 0; j < mXArray.Length; j++)
                {
                    byteArray[byteIndex] = mXArray[j];
                    byteIndex++;
                }

                // The second float stored is the point's Z and the third its Y, so positions are
                // written in X, Z, Y order.
                byte[] mYArray = BitConverter.GetBytes((float)point.Z);
                for (int j = 0; j < mYArray.Length; j++)
                {
                    byteArray[byteIndex] = mYArray[j];
                    byteIndex++;
                }

                byte[] mZArray = BitConverter.GetBytes((float)point.Y);
                for (int j = 0; j < mZArray.Length; j++)
                {
                    byteArray[byteIndex] = mZArray[j];
                    byteIndex++;
                }
            }

            // Normals start right after the last position and are written as X, Y, Z.
            offset = vertexList.Count * vertexBufferUInt * 3;
            byteIndexNormals = offset;
            for (int i = 0; i < normals.Count; i++)
            {
                Vector3D normal = normals[i];

                int byteIndex = offset + i * vertexBufferUInt * 3;
                byte[] nXArray = BitConverter.GetBytes((float)normal.X);
                for (int j = 0; j < nXArray.Length; j++)
                {
                    byteArray[byteIndex] = nXArray[j];
                    byteIndex++;
                }
                byte[] nYArray = BitConverter.GetBytes((float)normal.Y);
                for (int j = 0; j < nYArray.Length; j++)
                {
                    byteArray[byteIndex] = nYArray[j];
                    byteIndex++;
                }
                byte[] nZArray = BitConverter.GetBytes((float)normal.Z);
                for (int j = 0; j < nZArray.Length; j++)
                {
                    byteArray[byteIndex] = nZArray[j];
                    byteIndex++;
                }
            }

            offset = vertexList.Count * vertexBufferUInt * 3 + normals.Count * vertexBufferUInt * 3;
            byteIndexIndices = offset;
            for (int i = 0; i < indices.Count; i++)
            {
                int indx = indices[i];

                int byteIndex = offset + i * indicesBufferUInt;
                // The cast keeps only the low 16 bits, matching the UNSIGNED_SHORT accessor type.
                byte[] vArray = BitConverter.GetBytes((ushort)indx);
                for (int j = 0; j < vArray.Length; j++)
                {
                    byteArray[byteIndex] = vArray[j];
                    byteIndex++;
                }
            }

            return Convert.ToBase64String(byteArray);
        }

        /// <summary>
        /// Returns the position in the exported materials array for a compartment type, creating
        /// the material on first use. Every material shares metallic 0.5, roughness 0.1, double
        /// sidedness and one alpha value; only the base colour differs by group. For example, a
        /// first call with type 3 adds a material and returns 0, a following call with type 0 adds
        /// the default material and returns 1, and a later call with 3 finds it and returns 0.
        /// </summary>
        private static int GetMaterialFromCompartmentType(int compType, Dictionary<int, Material> materials)
        {
            float opacity = 0.60784313725490200f;
            if (materials.ContainsKey(compType))
            {
                // A key's position in Keys matches its material's position in Values, which Export
                // writes out as the materials array.
                return materials.Keys.ToList().IndexOf(compType);
            }

            Material material;
            switch (compType)
            {
                case 1:
                    material = new Material
                    {
                        PbrMetallicRoughness = new MaterialPbrMetallicRoughness
                        {
                            BaseColorFactor = new float[4] { 0.56862745098039200f, 1, 1, opacity },
                            MetallicFactor = 0.5f,
                            RoughnessFactor = 0.1f
                        },
                        DoubleSided = true,
                    };

                    materials.Add(compType, material);
                    // The new key is taken as the last one, so its index is the key count minus
                    // one.
                    return materials.Keys.ToList().Count() - 1;
                // These types share one colour, but each type still gets its own material entry
                // when first seen.
                case 2:
                case 3:
                case 12:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 24:
                    material = new Material
                    {
                        PbrMetallicRoughness = new MaterialPbrMetallicRoughness
                        {
                            BaseColorFactor = new float[4] { 0.58823529411764700f, 1, 0.58431372549019600f, opacity },
                            MetallicFactor = 0.5f,
                            RoughnessFactor = 0.1f
                        },
                        DoubleSided = true,
                    };

                    materials.Add(compType, material);
                    return materials.Keys.ToList().Count() - 1;
                case 4:
                case 5:
                case 9:
                case 10:
                case 11:
                case 22:
                case 23:
                case 25:
                case 26:
                    material = new Material
                    {
                        PbrMetallicRoughness = new MaterialPbrMetallicRoughness
                        {
                            BaseColorFactor = new float[4] { 0.823529411764705882f, 0.666666666666666667f, 0.666666666666666667f, opacity },
                            MetallicFactor = 0.5f,
                            RoughnessFactor = 0.1f
                        },
                        DoubleSided = true,
                    };

                    materials.Add(compType, material);
                    return materials.Keys.ToList().Count() - 1;
                case 6:
                case 7:
                case 8:
                case 13:
                case 14:
                case 21:
                    material = new Material
                    {
                        PbrMetallicRoughness = new MaterialPbrMetallicRoughness
                        {
                            BaseColorFactor = new float[4] { 1, 1, 0.59215686274509800f, opacity },
                            MetallicFactor = 0.5f,
                            RoughnessFactor = 0.1f
                        },
                        DoubleSided = true,
                    };

                    materials.Add(compType, material);
                    return materials.Keys.ToList().Count() - 1;
                case -1: // DB
                    material = new Material
                    {
                        PbrMetallicRoughness = new MaterialPbrMetallicRoughness
                        {
                            BaseColorFactor = new float[4] { (float)50/255, (float)200/255, (float)200/255, opacity },
                            MetallicFactor = 0.5f,
                            RoughnessFactor = 0.1f
                        },
                        DoubleSided = true,
                    };

                    materials.Add(compType, material);
                    return materials.Keys.ToList().Count() - 1;
                default: // All others colored in silver.
                    material = new Material
                    {
                        PbrMetallicRoughness = new MaterialPbrMetallicRoughness
                        {
                            BaseColorFactor = new float[4] { 200f / 255, 200f / 255, 200f / 255, opacity },
                            MetallicFactor = 0.5f,
                            RoughnessFactor = 0.1f
                        },
                        DoubleSided = true,
                    };

                    materials.Add(compType, material);
                    return materials.Keys.ToList().Count() - 1;
            }
        }

        /// <summary>
        /// Collects the boundary edges of refFace that have exactly three co-edges, turns each into
        /// a polyline of points and appends the points to vertices with index pairs for LINES mode.
        /// </summary>
        private static void CreateLinesBoundaryEdges(RefFace refFace, List<Point3D> vertices, List<int> indices)
        {
            List<RefEdge> refEdges = new List<RefEdge>();
            List<RefEdge> refEdgeList = new List<RefEdge>();
            foreach (RefCoEdge edge3 in refFace.Boundary.CoEdges)
            {
                // Only edges with exactly three co-edges are drawn; all others are skipped.
                if (edge3.Edge.CoEdges.Count == 3 && !refEdges.Contains(edge3.Edge))
                {
                    refEdgeList.Add(edge3.Edge);
                }
            }

            refEdges.AddRange(refEdgeList);

            foreach (RefEdge edge in refEdgeList)
            {
                double deltaX = edge.Vertex1.Vertex.Point.X - edge.Vertex2.Vertex.Point.X;
                double deltaY = edge.Vertex1.Vertex.Point.Y - edge.Vertex2.Vertex.Point.Y;
                double deltaZ = edge.Vertex1.Vertex.Point.Z - edge.Vertex2.Vertex.Point.Z;

                // The straight distance between the edge's two end vertices decides how its points
                // are obtained.
                double dist = Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

                List<Point3D> points;
                // Below 4 units the existing mesh line points of the edge's first underlying edge
                // are used as they are.
                if (dist < 4)
                {
                    points = new List<Point3D>(edge.Edges[0].GetMeshLineGeometry().Points.Select(point=>point.Point));
                }
                else
                {
                    // One point per 0.1 units plus one: a distance of 4 gives 41, capped to 40, so
                    // every edge reaching this branch asks for 40 points.
                    int numOfPoints = (int)(dist / 0.1) + 1;
                    if (numOfPoints > 40)
                    {
                        numOfPoints = 40;
                    }

                    List<CurvePoint> linePoints = new List<CurvePoint>();
                    edge.Edges[0].GetGeometry(linePoints, numOfPoints, false, true,false);
                    points = new List<Point3D>(linePoints.Select(point => point.Point3D));
                }

                // Offset of this edge's first point in the shared vertex list, so its indices
                // point past the points of earlier edges.
                int index = vertices.Count;

                // Only add indices down the first to last (but not to last since there are no lines connected to the last one).
                for (int i = 1; i < points.Count ; i++)
                {
                    // Each pair is one segment: with 3 points and a starting index of 5 this adds
                    // 5-6 and 6-7. An edge with fewer than two points adds no segment, but its
                    // points are still appended.
                    indices.Add(index + i - 1);
                    indices.Add(index + i);
                }

                // Appended after the indices, which were computed from the count taken before this
                // edge.
                vertices.AddRange(points);
            }
        }
    }
}
