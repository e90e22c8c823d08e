/*
 * Converts a geometry part and a map of named panel parts into JSON model objects, then writes
 * them to a folder as .jsonz files with two index files. SaveJsonFiles drives the work. It runs
 * BuildJsonModel, which fills JsonGeometryPart with the part's points and curves, replaces
 * Surfaces with the part's converted surfaces and appends one JsonPanel per panel entry. It then
 * writes one file per surface and per panel, the two index files and the geometry part file. Each
 * surface is converted by BuildOneSurface with its own object-to-JSON maps plus the curve maps
 * passed in. Inside a surface, curves, points, vertices, edges and faces are converted in a fixed
 * order because later steps look up JSON objects made by earlier ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometryJson.Model;
using GALDALOR.Commons.Plugin.Service;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    /// <summary>
    /// Holds the source part and the panel map, and after a build the converted surfaces, panels,
    /// geometry part and file indexes. Surfaces is replaced on each build, while Panels and the
    /// geometry part's lists are added to.
    /// </summary>
    public class JsonFactoryExporter
    {
        private readonly GeometryPart _geometryPart;
        /// <summary>
        /// Maps each panel name to the geometry part holding that panel's curves and surfaces. The
        /// name becomes the panel's ParentScriptableName and so also its file name.
        /// </summary>
        private readonly Dictionary<string, GeometryPart> _panelDictionary;
        /// <summary>
        /// Both indexes are created anew by each SaveJsonFilesInternal run and are null before the
        /// first run.
        /// </summary>
        public JsonFileIndex SurfaceIndex { get; set; }
        public JsonFileIndex PanelIndex { get; set; }
        /// <summary>
        /// Reassigned by BuildJsonModel to the list that BuildSurfaces returns for the main part.
        /// </summary>
        public List<JsonSurface> Surfaces { get; set; } = new List<JsonSurface>();
        /// <summary>
        /// Filled by BuildPanels, one entry per key of the panel map.
        /// </summary>
        public List<JsonPanel> Panels { get; set; } = new List<JsonPanel>();
        public JsonGeometryPart JsonGeometryPart { get; set; } = new JsonGeometryPart();

        public JsonFactoryExporter(GeometryPart part, Dictionary<string, GeometryPart> panelDictionary)
        {
            _geometryPart = part;
            _panelDictionary = panelDictionary;
        }

        /// <summary>
        /// The results are kept in JsonGeometryPart, Surfaces and Panels. Part curves must be built
        /// before the part's surfaces, because BuildSurfaces resolves curve references against the
        /// dictCurves that BuildGeometryPart fills.
        /// </summary>
        public JsonGeometryPartManager BuildJsonModel()
        {
            JsonGeometryPartManager _ = new JsonGeometryPartManager();

            Dictionary<Curve, JsonCurve> dictCurves = new Dictionary<Curve, JsonCurve>();
            // The part-level curve-point map made by BuildGeometryPart stays local there. This
            // dictionary is still empty when passed on, so vertex references of main-part surfaces
            // to part curve points are written as loose points. The importer needs that: it
            // resolves the point ids of a main-part surface only within the surface's own file.
            Dictionary<CurvePoint, JsonCurvePoint> dictCurvePoints = new Dictionary<CurvePoint, JsonCurvePoint>();

            // Fills dictCurves with every part curve. Surface curve references to part curves then
            // point at these shared JSON curves instead of copying them into each surface.
            BuildGeometryPart(dictCurves);

            this.Surfaces = BuildSurfaces(_geometryPart, dictCurves, dictCurvePoints);

            // Panels are built after the part and without its curve map, so a panel surface can
            // point only at its own panel's curves; any other curve it references becomes a
            // surface-local copy.
            BuildPanels();

            return _;
        }

        /// <summary>
        /// Builds each panel like a small part: its curves share one curve-point map, and its
        /// surfaces are then built against those curves. That map is passed as the part point map,
        /// so panel vertex references to panel curve points are written as point ids instead of
        /// loose points.
        /// </summary>
        private void BuildPanels()
        {
            foreach (var panelName in _panelDictionary.Keys)
            {
                var panelGeometryPart = _panelDictionary[panelName];

                var jsonPanel = new JsonPanel()
                {
                    ParentScriptableName = panelName
                };

                Dictionary<Curve, JsonCurve> dictCurves = new Dictionary<Curve, JsonCurve>();
                Dictionary<CurvePoint, JsonCurvePoint> dictCurvePoints = new Dictionary<CurvePoint, JsonCurvePoint>();

                // Curves are created and mapped before any surface so that curve references
                // resolve to these shared objects. dictCurves.Add throws on a curve listed twice,
                // which ends the whole build.
                foreach (var curve in panelGeometryPart.Curves)
                {
                    var jCurve = CreateJCurve(curve, dictCurvePoints);
                    jsonPanel.Curves.Add(jCurve);
                    dictCurves.Add(curve, jCurve);
                }

                jsonPanel.Surfaces = BuildSurfaces(panelGeometryPart, dictCurves, dictCurvePoints);

                Panels.Add(jsonPanel);
            }
        }

        /// <summary>
        /// A surface that throws while being built is left out of the returned list, so it gets no
        /// file and no index entry; the remaining surfaces are still built. Only the surface's
        /// display name is printed.
        /// </summary>
        private List<JsonSurface> BuildSurfaces(GeometryPart geometryPart,
            Dictionary<Curve, JsonCurve> dictCurves,
            Dictionary<CurvePoint, JsonCurvePoint> dictPartCurvePoints)
        {
            List<JsonSurface> jsonSurfaces = new List<JsonSurface>();

            foreach (var surface in geometryPart.Surfaces)
            {
                try
                {
                    var jSurface = BuildOneSurface(dictCurves, dictPartCurvePoints, surface);
                    jsonSurfaces.Add(jSurface);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Failed to export surface to to Json: " + surface.DisplayName);
                }
            }

            return jsonSurfaces;
        }

        /// <summary>
        /// Turns one surface into a JsonSurface. The steps run in dependency order: curves and
        /// curve references, intersection and tolerant points, vertices (which create the vertex
        /// references), vertex-reference ids, surface normals, edges, faces, and last the edge ids
        /// of curve references. Every indexer lookup or Add on the local maps throws on a missing
        /// or duplicate key, and that drops the surface in BuildSurfaces.
        /// </summary>
        private JsonSurface BuildOneSurface(
            Dictionary<Curve, JsonCurve> dictCurves,
            Dictionary<CurvePoint, JsonCurvePoint> dictPartCurvePoints,
            Surface surface)
        {
            // These maps live only for this surface, so an object reached from two surfaces gets a
            // separate JSON object in each, except for curves held in dictCurves.
            Dictionary<Curve, JsonCurve> surfaceCurveDict = new Dictionary<Curve, JsonCurve>();
            Dictionary<Vertex, JsonVertex> vertexDict = new Dictionary<Vertex, JsonVertex>();
            Dictionary<Vertex, JsonTVertex> tVertexDict = new Dictionary<Vertex, JsonTVertex>();
            Dictionary<Edge, JsonEdge> edgeDict = new Dictionary<Edge, JsonEdge>();
            Dictionary<CurvePoint, JsonCurvePoint> curvePointDict = new Dictionary<CurvePoint, JsonCurvePoint>();
            Dictionary<CurveReference, JsonCref> crefDict = new Dictionary<CurveReference, JsonCref>();
            Dictionary<VertexReference, JsonVRef> vertexReferenceDict = new Dictionary<VertexReference, JsonVRef>();

            JsonSurface jSurface = new JsonSurface()
            {
                ParentScriptableName = surface.ParentConceptScriptableName,
            };

            // The outside vector and bounding box are copied as plain coordinates. The bounding
            // box later feeds the surface's index entry in SaveJsonFilesInternal.
            var outside = surface.Outside;
            jSurface.Outside = new JsonVector(outside.X, outside.Y, outside.Z);

            var surfBoundingBox = surface.BoundingBox;
            jSurface.BoundingBox = new JsonBoundingBox()
            {
                Min = new JsonPoint(surfBoundingBox.MinPoint.X, surfBoundingBox.MinPoint.Y, surfBoundingBox.MinPoint.Z),
                Max = new JsonPoint(surfBoundingBox.MaxPoint.X, surfBoundingBox.MaxPoint.Y, surfBoundingBox.MaxPoint.Z)
            };

            // Both flags depend only on the surface's function type and second-level function
            // type.
            jSurface.IsVisibleFromOutside = IsVisibleFromOutside(surface);
            jSurface.IsDeckOrBulkhead = IsDeckOrBulkhead(surface);

            // These collect edges and vertices that are reached through this surface's curve
            // references but are not owned by the surface. They are written as FreeEdges and
            // FreeVertices so references to them still resolve.
            List<Edge> surfaceFreeEdgesWithoutCurveRefs = new List<Edge>();
            List<Vertex> surfaceFreeVerticesWithoutCurveRefs = new List<Vertex>();

            foreach (var curveReference in surface.CurveReferences)
            {
                JsonCurve jCurve;
                // A curve that is in neither the part map nor this surface's map is copied into
                // the surface's own Curves list, and its curve points enter curvePointDict. A
                // curve already in the part map is only referenced, not copied.
                if (!dictCurves.Keys.Contains(curveReference.Curve) && !surfaceCurveDict.Keys.Contains(curveReference.Curve))
                {
                    jCurve = CreateJCurve(curveReference.Curve, curvePointDict);
                    surfaceCurveDict.Add(curveReference.Curve, jCurve);
                    jSurface.Curves.Add(jCurve);
                }
                else
                {
                    jCurve = DictGetCurve(curveReference.Curve, surfaceCurveDict, dictCurves);
                }

                // A curve reference listed twice gets a single JsonCref. Every later loop over the
                // curve references reads from this map.
                if (!crefDict.Keys.Contains(curveReference))
                {
                    JsonCref jCref = new JsonCref()
                    {
                        CurveId = jCurve.JID
                    };
                    crefDict.Add(curveReference, jCref);
                }

                foreach (var curveRefEdge in curveReference.Edges)
                {
                    if (!surface.Edges.Contains(curveRefEdge) && !surfaceFreeEdgesWithoutCurveRefs.Contains(curveRefEdge))
                    {
                        // As for vertices, an edge reached through two curve references is added
                        // only once.
                        surfaceFreeEdgesWithoutCurveRefs.Add(curveRefEdge);
                    }

                    // An edge end that the surface does not own becomes a free vertex. It is added
                    // once, even when several edges share it.
                    if (!surface.Vertices.Contains(curveRefEdge.Start))
                    {
                        if (!surfaceFreeVerticesWithoutCurveRefs.Contains(curveRefEdge.Start))
                        {
                            surfaceFreeVerticesWithoutCurveRefs.Add(curveRefEdge.Start);
                        }
                    }

                    if (!surface.Vertices.Contains(curveRefEdge.End))
                    {
                        if (!surfaceFreeVerticesWithoutCurveRefs.Contains(curveRefEdge.End))
                        {
                            surfaceFreeVerticesWithoutCurveRefs.Add(curveRefEdge.End);
                        }
                    }
                }
            }

            // For surface-local curves, an intersection reference is kept only when its point is
            // already in this surface's curve-point map; any other intersection reference is
            // dropped.
            foreach (var curve in surfaceCurveDict.Keys)
            {
                var curJCurve = surfaceCurveDict[curve];
                foreach (var intRef in curve.IntersectionReferences)
                {
                    if (curvePointDict.ContainsKey(intRef))
                    {
                        curJCurve.IntRefs.Add(curvePointDict[intRef]);
                    }
                }
            }

            // For part or panel curves, an intersection point not yet known is created here and
            // added to curvePointDict, so later lookups in this surface find the same object.
            foreach (var curve in dictCurves.Keys)
            {
                var curJCurve = dictCurves[curve];
                foreach (var intRef in curve.IntersectionReferences)
                {
                    if (curvePointDict.ContainsKey(intRef))
                    {
                        curJCurve.IntRefs.Add(curvePointDict[intRef]);
                    }
                    else
                    {
                        var jcurve = new JsonCurvePoint();
                        JsonFactoryExporter.BuildJCurvePoint(jcurve, intRef);

                        // Intersection points without a curve keep the default CurveId. If the
                        // curve is in neither map, DictGetCurve returns null and the default
                        // CurveId is kept as well.
                        if (intRef.Curve != null )
                        {
                            jcurve.CurveId = DictGetCurve(intRef.Curve, surfaceCurveDict, dictCurves)?.JID ?? jcurve.CurveId;
                        }

                        curJCurve.IntRefs.Add(jcurve);
                        curvePointDict.Add(intRef, jcurve);
                    }
                }
            }

            var curCurvePoints = curvePointDict.Keys.ToList();
            // Tolerant points are linked only after all curve and intersection points are mapped.
            // A tolerant point that is itself mapped reuses that JSON object. Any other tolerant
            // point gets a new JSON point whose CurveId comes from the surface or part curve map,
            // or is -1 when its curve is in neither.
            foreach (var cp in curCurvePoints)
            {
                if (cp.TolerantPoints.Count > 0)
                {
                    var jurveCurvePt = curvePointDict[cp];
                    // The list is created only for points that have tolerant points, so a point
                    // without any keeps a null TolerantPoints.
                    if (jurveCurvePt.P.TolerantPoints == null)
                    {
                        jurveCurvePt.P.TolerantPoints = new List<JsonCurvePoint>();
                    }

                    foreach (var tolCurvePt in cp.TolerantPoints)
                    {
                        if (curvePointDict.Keys.Contains(tolCurvePt))
                        {
                            var lcurvePt = curvePointDict[tolCurvePt];
                            jurveCurvePt.P.TolerantPoints.Add(lcurvePt);
                        }
                        else
                        {
                            var lcurvePt = new JsonCurvePoint();
                            JsonFactoryExporter.BuildJCurvePoint(lcurvePt, tolCurvePt);
                            var curve = JsonFactoryExporter.DictGetCurve(tolCurvePt.Curve, surfaceCurveDict, dictCurves);
                            lcurvePt.CurveId = curve?.JID ?? -1;
                            jurveCurvePt.P.TolerantPoints.Add(lcurvePt);
                        }
                    }
                }
            }

            // Plain vertices are mapped first, then free vertices, then T-vertex members. Each Add
            // throws if the vertex is already mapped, for example a T-vertex member that is also a
            // plain or free vertex.
            foreach (Vertex vertex in surface.Vertices)
            {
                // T-vertices are skipped here and handled after the free vertices, once all plain
                // vertices exist.
                if (!(vertex is TVertex))
                {
                    JsonVertex jVertex = CreateJVertex(dictPartCurvePoints, curvePointDict, vertexReferenceDict, crefDict, vertex);
                    vertexDict.Add(vertex, jVertex);
                    jSurface.Vertices.Add(jVertex);
                }
            }

            // Free vertices are mapped like owned ones, so their vertex references also enter
            // vertexReferenceDict and can be named by curve references.
            foreach (Vertex vertex in surfaceFreeVerticesWithoutCurveRefs)
            {
                JsonVertex jVertex = CreateJVertex(dictPartCurvePoints, curvePointDict, vertexReferenceDict, crefDict, vertex);
                vertexDict.Add(vertex, jVertex);
                jSurface.FreeVertices.Add(jVertex);
            }

            foreach (Vertex vertex in surface.Vertices)
            {
                // A T-vertex is written as its own curve point plus its member vertices. The
                // T-vertex itself goes into tVertexDict, which is where GetVertexID finds it.
                if (vertex is TVertex tVertex)
                {
                    JsonTVertex jTVertex = new JsonTVertex();

                    var jCurvePoint = new JsonCurvePoint();
                    // The T-vertex point is built fresh and is not looked up in curvePointDict, so
                    // it carries no curve-point id.
                    BuildJCurvePoint(jCurvePoint, tVertex.Point);
                    jTVertex.Point = jCurvePoint;

                    foreach (Vertex vertex2 in tVertex.Vertices)
                    {
                        JsonVertex jVertex = CreateJVertex(dictPartCurvePoints, curvePointDict, vertexReferenceDict, crefDict, vertex2);
                        vertexDict.Add(vertex2, jVertex);
                        jTVertex.Vertices.Add(jVertex);
                    }
                    tVertexDict.Add(tVertex, jTVertex);
                    jSurface.TVertices.Add(jTVertex);
                }
            }

            // Vertex-reference ids can be filled only now, after every vertex has created its
            // JsonVRef. A curve reference naming a vertex reference that no vertex of this surface
            // holds throws KeyNotFoundException.
            foreach (CurveReference curveReference in surface.CurveReferences)
            {
                JsonCref jCref = crefDict[curveReference];
                foreach (VertexReference vRef in curveReference.VertexReferences)
                {
                    JsonVRef jVRef = vertexReferenceDict[vRef];
                    jCref.VRefIds.Add(jVRef.JID);
                }
            }

            // TryGetValue succeeds for every curve reference here, because all of the surface's
            // curve references were mapped above. Each normal names its vertex reference by id,
            // looked up in vertexReferenceDict.
            foreach (CurveReference curveReference in surface.CurveReferences)
            {
                JsonCref jCref;
                if (curveReference.HasSurfaceNormalVectors() && crefDict.TryGetValue(curveReference, out jCref))
                {
                    jCref.SurfaceNormalVectors = new List<JsonSurfaceNormalOnCurvePoint>();

                    foreach (var surfNormal in curveReference.SurfaceNormalVectors)
                    {
                        jCref.SurfaceNormalVectors.Add(CreateJSurfaceNormalOnPoint(surfNormal, vertexReferenceDict));
                    }
                }
            }

            // For an owned edge, its curve reference and both ends must already be mapped, or the
            // lookup throws. Mesh points are written as fresh curve points that are not linked to
            // any map.
            foreach (Edge edge in surface.Edges)
            {
                JsonEdge jEdge = new JsonEdge()
                {
                    Name = edge.Name,
                    EdgeID = edge.EID
                };

                CurveReference cref = edge.CurveReference;
                jEdge.CRefId = crefDict[cref].JID;
                jEdge.StartId = GetVertexID(vertexDict, tVertexDict, edge.Start);
                jEdge.EndId = GetVertexID(vertexDict, tVertexDict, edge.End);

                foreach (CurvePoint curvePoint in edge.GetMeshPoints())
                {
                    JsonCurvePoint jcurvePoint = new JsonCurvePoint();
                    BuildJCurvePoint(jcurvePoint, curvePoint);
                    jEdge.MeshPoints.Add(jcurvePoint);
                }
                edgeDict.Add(edge, jEdge);
                jSurface.Edges.Add(jEdge);
            }

            // Free edges exclude owned edges, as checked when they were collected, so the
            // edgeDict.Add calls below cannot clash with the owned ones.
            foreach (Edge edge in surfaceFreeEdgesWithoutCurveRefs)
            {
                JsonEdge jEdge = new JsonEdge()
                {
                    Name = edge.Name,
                    EdgeID = edge.EID
                };

                CurveReference cref = edge.CurveReference;
                // This throws if the free edge's own curve reference is not one of this surface's
                // curve references.
                jEdge.CRefId = crefDict[cref].JID;
                // Free-edge ends go through GetVertexID like owned edges, so an end that is a
                // T-vertex resolves to the T-vertex's JID.
                jEdge.StartId = GetVertexID(vertexDict, tVertexDict, edge.Start);
                jEdge.EndId = GetVertexID(vertexDict, tVertexDict, edge.End);

                foreach (CurvePoint curvePoint in edge.GetMeshPoints())
                {
                    JsonCurvePoint jcurvePoint = new JsonCurvePoint();
                    BuildJCurvePoint(jcurvePoint, curvePoint);
                    jEdge.MeshPoints.Add(jcurvePoint);
                }
                edgeDict.Add(edge, jEdge);
                jSurface.FreeEdges.Add(jEdge);
            }

            // Every face is written with the same literal name rather than a name taken from the
            // face.
            foreach (Face face in surface.Faces)
            {
                JsonFace jFace = new JsonFace()
                {
                    Name = "The name of the face",
                    IsCutCutoutFace = face.IsCutOutFace
                };

                jSurface.Faces.Add(jFace);
                var outsid = face.Outside;
                jFace.Outside = new JsonVector(outsid.X, outsid.Y, outsid.Z);

                JsonMesh jMesh = jFace.Geometry.Mesh;
                // Mesh data is copied only for a MeshTriangles mesh: vertices, then normals, then
                // triangles as index triples into the vertex list. A plane or trimmed patch also
                // sets the JSON geometry type and patch data.
                if (face.Geometry != null)
                {
                    if (face.Geometry.Mesh is MeshTriangles mt)
                    {
                        foreach (Point3DS point in mt.VertexList)
                        {
                            jMesh.AddVertex(new JsonPoint(point.X, point.Y, point.Z));
                        }

                        foreach (Vector3DS normal in mt.Normals)
                        {
                            jMesh.AddNormal(new JsonVector(normal.X, normal.Y, normal.Z));
                        }

                        foreach (SurfaceTriangle triangle in mt.Triangles)
                        {
                            jMesh.AddTriangle(triangle.V0, triangle.V1, triangle.V2);
                        }
                    }

                    if (face.Geometry is SurfacePlanePatch spp)
                    {
                        JsonFactoryExporter.BuildPlanePatch(jFace.Geometry, spp);
                    }

                    if (face.Geometry is SurfaceTrimmedPatch stp)
                    {
                        JsonFactoryExporter.BuildTrimmedPatch(jFace.Geometry, stp);
                    }
                }

                // Every face edge must be an owned or free edge of this surface, or the lookup
                // throws.
                foreach (Edge edge in face.Edges)
                {
                    JsonEdge jEdge = edgeDict[edge];
                    jFace.EdgeIds.Add(jEdge.JID);
                }
            }

            // Curve references are appended to the surface only now, after their vertex-reference
            // ids, normals and edge ids are filled. An edge of a curve reference that was never
            // mapped is skipped instead of throwing.
            foreach (CurveReference curveReference in surface.CurveReferences)
            {
                JsonCref jCref = crefDict[curveReference];
                foreach (Edge edge in curveReference.Edges)
                {
                    if (edgeDict.Keys.Contains(edge))
                    {
                        jCref.EdgeIds.Add(edgeDict[edge].JID);
                    }
                }
                jSurface.CurveRefs.Add(jCref);
            }

            // The map holds each vertex reference once, even when several vertices share it, so
            // each JsonVRef is written once.
            jSurface.VertexRefs.AddRange(vertexReferenceDict.Values);

            return jSurface;
        }

        /// <summary>
        /// Looks up plain vertices first, then T-vertices. An edge end found in neither throws, and
        /// that drops the whole surface.
        /// </summary>
        private int GetVertexID(Dictionary<Vertex, JsonVertex> dictVertices, Dictionary<Vertex, JsonTVertex> dictTVertices, Vertex vkey)
        {
            if (dictVertices.Keys.Contains(vkey))
            {
                return dictVertices[vkey].JID;
            }
            else if (dictTVertices.Keys.Contains(vkey))
            {
                return dictTVertices[vkey].JID;
            }

            throw new Exception("Vertex not in dictionaries");
        }

        /// <summary>
        /// Prefers the surface's own copy of a curve over the part copy. Returns null when neither
        /// map holds the curve, so callers choose a fallback id.
        /// </summary>
        private static JsonCurve DictGetCurve(Curve curve, Dictionary<Curve, JsonCurve> dictSurfCurves, Dictionary<Curve, JsonCurve> dictCurves)
        {
            if (dictSurfCurves.Keys.Contains(curve))
            {
                return dictSurfCurves[curve];
            }
            if (dictCurves.Keys.Contains(curve))
            {
                return dictCurves[curve];
            }
            return null;
        }

        /// <summary>
        /// Builds a vertex with one JsonVRef per vertex reference. The point resolves to a surface
        /// curve-point id, else a part curve-point id, else a loose point with PointId -1. A vertex
        /// reference seen before reuses its first JsonVRef, so its VertexId stays that of the first
        /// vertex that reached it.
        /// </summary>
        private static JsonVertex CreateJVertex(Dictionary<CurvePoint, JsonCurvePoint> dictPartCurvePoints,
            Dictionary<CurvePoint, JsonCurvePoint> dictCurvePoint,
            Dictionary<VertexReference, JsonVRef> dictVertexRefs,
            Dictionary<CurveReference, JsonCref> dictCRefs,
            Vertex vertex)
        {
            JsonVertex jVertex = new JsonVertex()
            {
                Name = vertex.Name
            };

            foreach (VertexReference vref in vertex.VertexReferences)
            {
                int curvePointID = -1;
                JsonPoint loosePoint = null;
                if (dictCurvePoint.Keys.Contains(vref.Point))
                {
                    curvePointID = dictCurvePoint[vref.Point].JID;
                }
                else if (dictPartCurvePoints.ContainsKey(vref.Point))
                {
                    curvePointID = dictPartCurvePoints[vref.Point].JID;
                }
                else
                {
                    loosePoint = new JsonPoint(vref.Point.Point3D.X, vref.Point.Point3D.Y, vref.Point.Point3D.Z);
                }

                // Stays -1 when the curve reference does not belong to this surface.
                int curveRefID = -1;
                if (dictCRefs.Keys.Contains(vref.CurveReference))
                {
                    curveRefID = dictCRefs[vref.CurveReference].JID;
                }

                JsonVRef jvRef;
                if (dictVertexRefs.Keys.Contains(vref))
                {
                    jvRef = dictVertexRefs[vref];
                }
                else
                {
                    // VertexId takes jVertex.JID as it stands right after the vertex was
                    // constructed.
                    jvRef = new JsonVRef()
                    {
                        VertexId = jVertex.JID,
                        PointId = curvePointID,
                        LoosePoint = loosePoint,
                        CurveRefId = curveRefID,
                        Index = vref.Index,
                        IndexSegment = vref.IndexSegment,
                        T = vref.T
                    };
                    dictVertexRefs.Add(vref, jvRef);
                }
                jVertex.VRefs.Add(jvRef);
            }

            return jVertex;
        }

        /// <summary>
        /// Copies the named points, then creates every part curve with one shared curve-point map.
        /// Intersection references are linked in a second pass, so a point that lies on a later
        /// curve is already mapped. Intersection points on no part curve are skipped here and added
        /// later by BuildOneSurface.
        /// </summary>
        private void BuildGeometryPart(Dictionary<Curve, JsonCurve> dictCurves)
        {
            JsonGeometryPart jGeometryPart = this.JsonGeometryPart;
            foreach (var point in _geometryPart.Points)
            {
                jGeometryPart.Points.Add(new JsonPointObject()
                {
                    Name = point.Name,
                    X = point.X,
                    Y = point.Y,
                    Z = point.Z
                });
            }

            Dictionary<CurvePoint, JsonCurvePoint> dictCurvePoints = new Dictionary<CurvePoint, JsonCurvePoint>();
            foreach (Curve curve in _geometryPart.Curves)
            {
                JsonCurve jsonCurve = CreateJCurve(curve, dictCurvePoints);
                jGeometryPart.Curves.Add(jsonCurve);
                dictCurves.Add(curve, jsonCurve);
            }

            foreach (Curve curve in _geometryPart.Curves)
            {
                JsonCurve jCurve = dictCurves[curve];
                foreach (CurvePoint intRef in curve.IntersectionReferences)
                {
                    if (dictCurvePoints.ContainsKey(intRef))
                    {
                        jCurve.IntRefs.Add(dictCurvePoints[intRef]);
                    }
                }
            }
        }

        /// <summary>
        /// Copies a curve's settings, curve points, projection points and optional three-point
        /// projection plane into a new JsonCurve. Enums are converted by numeric cast, so each JSON
        /// enum must keep the numeric values of its source enum. Only curve points enter
        /// curvePointDict; projection points are not mapped.
        /// </summary>
        private static JsonCurve CreateJCurve(Curve curve, Dictionary<CurvePoint, JsonCurvePoint> curvePointDict)
        {
            JsonCurve jCurve = new JsonCurve();
            jCurve.Name = curve.Name;

            jCurve.DoInsertVertexAtEachSegmentChange = curve.DoInsertVertexAtEachSegmentChange;
            jCurve.DoSortCurvePoints = curve.DoSortCurvePoints;
            jCurve.DoSortProjectionPoints = curve.DoSortProjectionPoints;
            jCurve.IncludeInGraphics = curve.IncludeInGraphics;
            jCurve.IsAutoGenerated = curve.IsAutoGenerated;
            jCurve.SideTangentAxis = (JsonCurve.EnumProjJson)curve.SideTangentAxis;
            jCurve.SideTangentValue = curve.SideTangentValue;
            jCurve.SplineType = (int)curve.SplineType;

            foreach (var seamname in curve.SeamNames)
                jCurve.SeamNames.Add(seamname);

            foreach (var limitName in curve.LimitNames)
                jCurve.LimitNames.Add(limitName);

            foreach (var normal in curve.Normals)
                jCurve.Normals.Add(new JsonVector(normal.X, normal.Y, normal.Z));
            
            jCurve.CurPlane = (JsonCurve.EnumProjJson)curve.CurvePlane;

            foreach (CurvePoint curvePoint in curve.CurvePoints)
            {
                JsonCurvePoint jcurvePoint = new JsonCurvePoint();
                // A curve point that is already mapped, for example one listed earlier on another
                // curve, keeps its first JSON object in the map. This curve still gets its own
                // copy in CurPnts.
                if (!curvePointDict.Keys.Contains(curvePoint))
                {
                    curvePointDict.Add(curvePoint, jcurvePoint);
                }
                BuildJCurvePoint(jcurvePoint, curvePoint);
                jCurve.CurPnts.Add(jcurvePoint);
            }

            jCurve.ProjPlane = (JsonCurve.EnumProjJson)curve.ProjectionPlane;

            foreach (CurvePoint curvePoint in curve.ProjectionPoints)
            {
                JsonCurvePoint jcurvePoint = new JsonCurvePoint();
                BuildJCurvePoint(jcurvePoint, curvePoint);
                jCurve.ProjPnts.Add(jcurvePoint);
            }

            if (curve.IntersectionEntries.Count > 0)
            {
                foreach (FaceIntersectEntry entry in curve.IntersectionEntries)
                {
                    JsonFaceIntersectEntry jentry = new JsonFaceIntersectEntry();
                    jCurve.IntEntries.Add(jentry);
                }
            }

            // The three-point projection plane is optional. Its min and max points are written
            // only when GetMinPoint or GetMaxPoint returns a value.
            var projPlane3 = curve.ProjectionPlane3Point;
            if (projPlane3 != null)
            {
                JsonPlaneObject j3 = new JsonPlaneObject();
                j3.Axis = (JsonPlaneObject.JsonEnumIntersectPlane)projPlane3.Axis;
                j3.IntersectAsign = (JsonPlaneObject.JsonEnumIntersectAsign)projPlane3.IntersectAsign;

                Point3DS? pt3 = projPlane3.GetMinPoint();
                if (pt3.HasValue)
                {
                    j3.MinPoint = new JsonPoint(pt3.Value.X, pt3.Value.Y, pt3.Value.Z);
                }

                Point3DS? pt4 = projPlane3.GetMaxPoint();
                if (pt4.HasValue)
                {
                    j3.MaxPoint = new JsonPoint(pt4.Value.X, pt4.Value.Y, pt4.Value.Z);
                }

                j3.Normal = new JsonVector(projPlane3.Normal.X, projPlane3.Normal.Y, projPlane3.Normal.Z);
                j3.P1 = new JsonPointObject() { Name = projPlane3.P1.Name, X = projPlane3.P1.X, Y = projPlane3.P1.Y, Z = projPlane3.P1.Z };
                j3.P2 = new JsonPointObject() { Name = projPlane3.P2.Name, X = projPlane3.P2.X, Y = projPlane3.P2.Y, Z = projPlane3.P2.Z };
                j3.P3 = new JsonPointObject() { Name = projPlane3.P3.Name, X = projPlane3.P3.X, Y = projPlane3.P3.Y, Z = projPlane3.P3.Z };

                double a;
                double b;
                double c;
                double d;
                Point3DS pa;
                Point3DS pb;
                Point3DS pc;
                Point3DS pd;

                // The plane's coefficients and four points come out through out parameters and are
                // stored as A to D and P1 to P4.
                projPlane3.Plane.GetNonPublicMembersForSave(out a,
                    out b,
                    out c,
                    out d,
                    out pa,
                    out pb,
                    out pc,
                    out pd);

                j3.Plane = new JsonProjectionPlane()
                {
                    A = a,
                    B = b,
                    C = c,
                    D = d,
                    P1 = new JsonPoint(pa.X, pa.Y, pa.Z),
                    P2 = new JsonPoint(pb.X, pb.Y, pb.Z),
                    P3 = new JsonPoint(pc.X, pc.Y, pc.Z),
                    P4 = new JsonPoint(pd.X, pd.Y, pd.Z)
                };
                j3.PlaneType = (JsonPlaneObject.JsonEnumPlaneType)projPlane3.PlaneType;

                jCurve.ProjPlane3Point = j3;
            }

            return jCurve;
        }

        /// <summary>
        /// Copies a curve point's coordinates, codes, angles and expression. Each of the four
        /// direction and normal vectors is written only if its squared length exceeds
        /// Tolerance.SnapSquared, so a zero vector gives null and readers must treat null as no
        /// vector.
        /// </summary>
        private static void BuildJCurvePoint(JsonCurvePoint jp, CurvePoint cpoint)
        {
            if (cpoint.DirectionIn.LengthSquared > Tolerance.SnapSquared)
            {
                jp.VIn = new JsonVector(cpoint.DirectionIn.X,
                    cpoint.DirectionIn.Y,
                    cpoint.DirectionIn.Z);
            }
            else
            {
                jp.VIn = null;
            }

            if (cpoint.SurfaceNormalIn.LengthSquared > Tolerance.SnapSquared)
            {
                jp.NIn = new JsonVector(cpoint.SurfaceNormalIn.X,
                    cpoint.SurfaceNormalIn.Y,
                    cpoint.SurfaceNormalIn.Z);
            }
            else
            {
                jp.NIn = null;
            }

            if (cpoint.DirectionOut.LengthSquared > Tolerance.SnapSquared)
            {
                jp.VOut = new JsonVector(cpoint.DirectionOut.X,
                    cpoint.DirectionOut.Y,
                    cpoint.DirectionOut.Z);
            }
            else
            {
                jp.VOut = null;
            }

            if (cpoint.SurfaceNormalOut.LengthSquared > Tolerance.SnapSquared)
            {
                jp.NOut = new JsonVector(cpoint.SurfaceNormalOut.X,
                    cpoint.SurfaceNormalOut.Y,
                    cpoint.SurfaceNormalOut.Z);
            }
            else
            {
                jp.NOut = null;
            }

            jp.P = new JsonPoint(cpoint.X, cpoint.Y, cpoint.Z);
            // Codes and function types are cast by number, so the JSON side must match the source
            // enums value for value.
            jp.SideCode = (JsonCurvePoint.EnumSideCodeJson)cpoint.SideCode;
            jp.AnInCode = (JsonCurvePoint.EnumAngleCodeJson)cpoint.AngleInCode;
            jp.AnIn = cpoint.AngleIn;
            jp.AnOutCode = (JsonCurvePoint.EnumAngleCodeJson)cpoint.AngleOutCode;
            jp.AnOut = cpoint.AngleOut;
            jp.AlwaysKeepVertex = cpoint.AlwaysKeepVertex;
            jp.FunctionTypeIn = (int)cpoint.FunctionTypeIn;
            jp.FunctionTypeOut = (int)cpoint.FunctionTypeOut;
            jp.Expression = cpoint.Expression;
        }

        /// <summary>
        /// Throws KeyNotFoundException if the normal's vertex reference was not created by any
        /// vertex of the surface.
        /// </summary>
        private static JsonSurfaceNormalOnCurvePoint CreateJSurfaceNormalOnPoint(SurfaceNormalOnCurvePoint normal, Dictionary<VertexReference, JsonVRef> vertexReferenceDict)
        {
            var returnJson = new JsonSurfaceNormalOnCurvePoint()
            {
                VRefId = vertexReferenceDict[normal.VertexReference].JID,
                SurfaceNormalIn = new JsonVector(normal.SurfaceNormalIn.X, normal.SurfaceNormalIn.Y, normal.SurfaceNormalIn.Z),
                SurfaceNormalOut = new JsonVector(normal.SurfaceNormalOut.X, normal.SurfaceNormalOut.Y, normal.SurfaceNormalOut.Z)
            };

            return returnJson;
        }

        /// <summary>
        /// Returns true only for the listed function types whose second-level type is UNDEFINED.
        /// For example, SIDE with UNDEFINED gives true, SIDE with any other second-level value
        /// gives false, and any unlisted type gives false.
        /// </summary>
        private static bool IsVisibleFromOutside(Surface surface)
        {
            switch (surface.FunctionType)
            {
                case EnumSurfaceFunctionType.OUTERSHELL:
                case EnumSurfaceFunctionType.GBOTTOM:
                case EnumSurfaceFunctionType.BILGE:
                case EnumSurfaceFunctionType.SIDE:
                case EnumSurfaceFunctionType.STRDECK:
                case EnumSurfaceFunctionType.WEATHERDECK:
                case EnumSurfaceFunctionType.SUPER_FRONT:
                case EnumSurfaceFunctionType.SUPER_SIDE:
                case EnumSurfaceFunctionType.SUPER_AFT:
                case EnumSurfaceFunctionType.WETDECK:
                    if (surface.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.UNDEFINED)
                        return true;
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Follows the same rule as IsVisibleFromOutside, with its own list of types. The two lists
        /// share no member, so at most one of the two flags is true for a surface.
        /// </summary>
        private static bool IsDeckOrBulkhead(Surface surface)
        {
            switch (surface.FunctionType)
            {
                case EnumSurfaceFunctionType.LONGBHD:
                case EnumSurfaceFunctionType.INNERBOTT:
                case EnumSurfaceFunctionType.HOPPERTANKTOP:
                case EnumSurfaceFunctionType.INNERSIDE:
                case EnumSurfaceFunctionType.INNERDECK:
                case EnumSurfaceFunctionType.TRANSVBHD:
                case EnumSurfaceFunctionType.TWEENDECK:
                case EnumSurfaceFunctionType.LSTOOL_LBHD:
                case EnumSurfaceFunctionType.LSTOOL_TBHD:
                case EnumSurfaceFunctionType.LSTOOLTOP_LBHD:
                case EnumSurfaceFunctionType.LSTOOLTOP_TBHD:
                    if (surface.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.UNDEFINED)
                        return true;
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// A plane patch is written as a trimmed patch with IsPlanePatch set. It has one external
        /// trim loop holding one trim curve, whose control points are the patch's 3D points in
        /// order.
        /// </summary>
        private static void BuildPlanePatch(JsonGeometry geometry, SurfacePlanePatch surfacePlanePatch)
        {
            geometry.GeometryType = JsonGeometry.GeometryTypeEnum.PlanePatch;
            JsonTrimmedPatch jTrimmedPatch = new JsonTrimmedPatch()
            {
                CountU = surfacePlanePatch.CountU,
                CountV = surfacePlanePatch.CountV
            };
            geometry.TrimmedPatch = jTrimmedPatch;

            jTrimmedPatch.IsPlanePatch = true;
            JsonTrimLoop trimLoop = new JsonTrimLoop();
            trimLoop.TrimType = JsonTrimType.External;
           
            jTrimmedPatch.TrimLoops.Add(trimLoop);
            JsonTrimCurve trimCurve = new JsonTrimCurve();
            trimLoop.TrimCurves.Add(trimCurve);

            foreach (var point in surfacePlanePatch.PointList3D)
            {
                trimCurve.CtrlPts.Add(new JsonPoint(point.X, point.Y, point.Z));
            }
        }

        /// <summary>
        /// Writes degrees, knots and weights, the control-point grid, and every trim curve into a
        /// single external trim loop.
        /// </summary>
        private static void BuildTrimmedPatch(JsonGeometry geometry, SurfaceTrimmedPatch trimmedPatch)
        {
            geometry.GeometryType = JsonGeometry.GeometryTypeEnum.TrimmedPatch;
            JsonTrimmedPatch jTrimmedPatch = new JsonTrimmedPatch()
            {
                CountU = trimmedPatch.CountU,
                CountV = trimmedPatch.CountV
            };
            geometry.TrimmedPatch = jTrimmedPatch;

            jTrimmedPatch.IsPlanePatch = true;
            JsonTrimLoop trimLoop = new JsonTrimLoop();
            trimLoop.TrimType = JsonTrimType.External;
         
            jTrimmedPatch.TrimLoops.Add(trimLoop);

            jTrimmedPatch.DegreeU = trimmedPatch.DegreeU;
            jTrimmedPatch.DegreeV = trimmedPatch.DegreeV;
            jTrimmedPatch.KnotU = trimmedPatch.KnotU;
            jTrimmedPatch.KnotV = trimmedPatch.KnotV;
            jTrimmedPatch.Weights = trimmedPatch.Weights;

            // The row count comes from ControlPoints and the column count from the first row. An
            // empty array throws, a row shorter than the first throws, and a longer row is cut to
            // the first row's length.
            int m = trimmedPatch.ControlPoints.Length;
            int n = trimmedPatch.ControlPoints[0].Length;
            jTrimmedPatch.ControlPoints = new List<List<JsonPoint>>();
            for (int i = 0; i < m; ++i)
            {
                var ctrlPts = trimmedPatch.ControlPoints[i];
                var controlPoints = new List<JsonPoint>();
                jTrimmedPatch.ControlPoints.Add(controlPoints);
                for (int j = 0; j < n; ++j)
                {
                    var pt = ctrlPts[j];
                    controlPoints.Add(new JsonPoint(pt.X, pt.Y, pt.Z));
                }
            }

            foreach (var trimCurve in trimmedPatch.TrimCurves)
            {
                JsonTrimCurve jTrimCurve = new JsonTrimCurve();
                trimLoop.TrimCurves.Add(jTrimCurve);

                jTrimCurve.Degree = trimCurve.Degree;
                jTrimCurve.Knots = trimCurve.Knots;
                jTrimCurve.Weights = trimCurve.Weights;

                // A trim curve without control points still gets an entry, holding only its
                // degree, knots and weights.
                if (trimCurve.CtrlPts != null)
                {
                    foreach (var pt in trimCurve.CtrlPts)
                    {
                        jTrimCurve.CtrlPts.Add(new JsonPoint(pt.X, pt.Y, pt.Z));
                    }
                }
            }
        }

        /// <summary>
        /// Builds and writes everything. Returns false if anything throws outside the per-file
        /// catches, for example when the folder cannot be created; a failed single surface or panel
        /// file is only logged, and the method still returns true.
        /// </summary>
        public bool SaveJsonFiles(string pathForJSonFiles, bool writeFormatted)
        {
            var startTime = DateTime.Now;

            try
            {
                SaveJsonFilesInternal(pathForJSonFiles, writeFormatted);
                var timePassed = DateTime.Now - startTime;

                // The cast truncates, so 2.9 seconds prints as 2.
                System.Console.WriteLine("Ellapsed time saveing Json files: " + ((int)timePassed.TotalSeconds).ToString() + " seconds");
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the model, then fills each index one entry at a time before that set of files is
        /// written in parallel. An entry gets true as its last AddEntry argument when the distance
        /// from its bounding-box min to max is under toleranceDistance.
        /// </summary>
        private void SaveJsonFilesInternal(string pathForJSonFiles, bool writeFormatted)
        {
            BuildJsonModel();
            SurfaceIndex = new JsonFileIndex();
            PanelIndex = new JsonFileIndex();

            // For example, min (0,0,0) and max (0.5,0.5,0.5) give a diagonal of about 0.87, under
            // 1.0, so the entry gets true; max (0.6,0.6,0.6) gives about 1.04, so it gets false.
            double toleranceDistance = 1.0;

            if (!Directory.Exists(pathForJSonFiles))
            {
                Directory.CreateDirectory(pathForJSonFiles);
            }

            // Index entries cover every built surface, including any whose file write fails later.
            foreach (var surface in Surfaces)
            {
                var min = surface.BoundingBox.Min;
                var max = surface.BoundingBox.Max;

                var distance = new Point3D(min.X, min.Y, min.Z).DistanceTo(new Point3D(max.X, max.Y, max.Z));

                SurfaceIndex.AddEntry(surface.ParentScriptableName,
                    surface.BoundingBox,
                    surface.IsVisibleFromOutside,
                    surface.IsDeckOrBulkhead,
                    distance < toleranceDistance);
            }

            // Each surface file is named after its ParentScriptableName. A failed write is logged,
            // and the other writes carry on.
            Parallel.ForEach(Surfaces, (surface) =>
            {
                try
                {
                    string filePath = Path.Combine(pathForJSonFiles, surface.ParentScriptableName + ".jsonz");
                    JsonGeometryPartManager.SaveJsonSurface(surface, filePath, writeFormatted);
                }
                catch (Exception ex)
                {
                    LogService.WarningMessage("Json", "Failed to save: " + surface.ParentScriptableName);
                }
            });

            foreach (var panel in Panels)
            {
                // Only the first surface of a panel feeds its index entry. A panel whose surfaces
                // all failed to build has an empty list and gets no index entry.
                if (panel.Surfaces.Count == 0)
                    continue;
                var surface = panel.Surfaces[0];
                var min = surface.BoundingBox.Min;
                var max = surface.BoundingBox.Max;

                var distance = new Point3D(min.X, min.Y, min.Z).DistanceTo(new Point3D(max.X, max.Y, max.Z));

                PanelIndex.AddEntry(panel.ParentScriptableName,
                    surface.BoundingBox,
                    surface.IsVisibleFromOutside,
                    surface.IsDeckOrBulkhead,
                    distance < toleranceDistance);
            }

            // Panel files use the same naming and per-file error handling as surface files.
            Parallel.ForEach(Panels, (panel) =>
            {
                try
                {
                    string filePath = Path.Combine(pathForJSonFiles, panel.ParentScriptableName + ".jsonz");
                    JsonGeometryPartManager.SaveJsonPanel(panel, filePath, writeFormatted);
                }
                catch(Exception ex)
                {
                    LogService.WarningMessage("Json", "Failed to save: " + panel.ParentScriptableName);
                }
            });

            // An index file is written only if it has entries. The geometry part file is written
            // in every case, and an exception while writing it propagates to SaveJsonFiles.
            if (SurfaceIndex.Index.Count > 0)
            {
                string strIndex = Path.Combine(pathForJSonFiles, "SurfaceIndex.jsonz");
                JsonGeometryPartManager.SaveJsonFileIndex(SurfaceIndex, strIndex, writeFormatted);
            }

            if (PanelIndex.Index.Count > 0)
            {
                string strIndex = Path.Combine(pathForJSonFiles, "PanelIndex.jsonz");
                JsonGeometryPartManager.SaveJsonFileIndex(PanelIndex, strIndex, writeFormatted);
            }

            string strFile = System.IO.Path.Combine(pathForJSonFiles, "GeometryPart.jsonz");
            JsonGeometryPartManager.SaveJsonGeometryPart(JsonGeometryPart, strFile, writeFormatted);
        }
    }
}
