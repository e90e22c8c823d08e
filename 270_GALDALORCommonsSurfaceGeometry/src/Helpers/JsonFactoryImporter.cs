/*
 * Loads a geometry model from a folder of compressed JSON files. It reads a surface index, a panel
 * index and a shared geometry part, then opens the listed surface and panel files in parallel
 * batches and turns their JSON objects into model objects. Part-level curves are built first so
 * that surface files can resolve curve ids against them. Each surface file is applied onto an
 * existing model-tree surface found by parent name, while each panel file becomes its own
 * GeometryPart stored by parent name. After each batch the ChunkLoaded callback gets the index
 * range just opened and can stop the load by returning false, and BuildOneSurface builds a
 * surface's objects in a fixed order because each step looks up objects made by earlier ones
 * through id dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.IO;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometryJson;
using GALDALOR.Commons.SurfaceGeometryJson.Model;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
  {
    /// <summary>
    /// Factory class to create geometry parts, surfaces and panels from .jsonz files.
    /// </summary>
    public class JsonFactoryImporter
    {
        /// <summary>
        /// JSON surfaces read so far; OpenGeometryFiles appends to it after each batch and nothing
        /// here clears it, so a second load on the same instance adds to the earlier entries.
        /// </summary>
        public List<JsonSurface> Surfaces { get; set; } = new List<JsonSurface>();
        /// <summary>
        /// Replaced by the contents of GeometryPart.jsonz during loading; BuildGeometryPart reads
        /// its points and curves from here.
        /// </summary>
        public JsonGeometryPart JsonGeometryPart { get; set; } = new JsonGeometryPart();
        /// <summary>
        /// JSON panels read so far, appended after each panel batch in the order the concurrent bag
        /// yields them, not in index order.
        /// </summary>
        public List<JsonPanel> Panels { get; set; } = new List<JsonPanel>();

        /// <summary>
        /// Model part rebuilt on every load; it holds the shared points and curves and collects the
        /// surfaces built from surface files.
        /// </summary>
        public GeometryPart GeometryPart { get; set; }
        /// <summary>
        /// Progress callback: startIndex and endIndex give the range of index entries covered by
        /// the batch just finished, and returning false stops the load.
        /// </summary>
        public delegate bool ChunkLoadedDelegate(ChunkLoadedTypeEnum loadedType, int startIndex, int endIndex);
        public ChunkLoadedDelegate ChunkLoaded { get; set; }

        /// <summary>
        /// Panel geometry parts keyed by parent name; OpenPanelFiles adds with Dictionary.Add, so a
        /// second panel with an existing parent name throws during the merge, which
        /// OpenJsonFilesInternal catches and turns into a false result.
        /// </summary>
        public Dictionary<string, GeometryPart> PanelDictionary
        {
            get { return _panelDictionary; }
            set { _panelDictionary = value; }
        }
        /// <summary>
        /// Entries read from SurfaceIndex.jsonz; their visibility flag decides whether a surface
        /// file goes into the visible or the hidden batch.
        /// </summary>
        public JsonFileIndex SurfaceIndex { get; set; }
        /// <summary>
        /// Entries read from PanelIndex.jsonz; their visibility, deck or bulkhead, and size flags
        /// decide which panel batch opens each file.
        /// </summary>
        public JsonFileIndex PanelIndex { get; set; }

        /// <summary>
        /// Method for opening surfaces json files from folder.
        /// Json files are prepared as project files and fields are defined in Json classes.
        /// </summary>
        /// <param name="pathForJSonFiles"> Folder with Json files as files to be opened</param>
        /// <param name="surfaces"> Surfaces from model tree</param>
        /// <returns></returns>
        public bool OpenJsonFiles(string pathForJSonFiles, List<Surface> surfaces)
        {
            try
            {
                // The model-tree surfaces are kept so that BuildSurface can find the target of
                // each surface file by name during the parallel batches.
                _surfacesFromConcept = surfaces;
                // The flag stays set after this method returns, whether loading succeeded or not,
                // until LoadingCompleted is called; the catch below only sees failures in these
                // setup lines, because OpenJsonFilesInternal catches its own exceptions.
                _isLoading = true;
                _startTime = DateTime.Now;
                _jsonPart = new JsonGeometryPartManager();

                return OpenJsonFilesInternal(pathForJSonFiles);
            }
            catch (Exception)
            {
                _isLoading = false;
                return false;
            }
        }

        /// <summary>
        /// Loads in a fixed order: shared part, visible panels, visible surfaces, hidden deck and
        /// bulkhead panels, hidden surfaces, other hidden panels, then small panels. The four panel
        /// filters together take each panel index entry exactly once, and the two surface filters
        /// take each surface entry once. Any exception ends the load with false and leaves whatever
        /// was already added in place.
        /// </summary>
        public bool OpenJsonFilesInternal(string pathForJSonFiles)
        {
            try
            {
                string indexFilePath = Path.Combine(pathForJSonFiles, "SurfaceIndex.jsonz");
                string panelIndexPath = Path.Combine(pathForJSonFiles, "PanelIndex.jsonz");
                string gpFilePath = Path.Combine(pathForJSonFiles, "GeometryPart.jsonz");

                // Only the surface index is checked; when it is missing the callback gets the
                // range -1..-1 to signal that nothing was loaded, and its return value is ignored.
                if (!File.Exists(indexFilePath))
                {
                    ChunkLoaded.Invoke(ChunkLoadedTypeEnum.SurfacesLoaded, -1, -1);
                    return false;
                }

                SurfaceIndex = JsonGeometryPartManager.OpenJsonFileIndex(indexFilePath);
                PanelIndex = JsonGeometryPartManager.OpenJsonFileIndex(panelIndexPath);

                JsonGeometryPart = JsonGeometryPartManager.OpenJsonGeometryPart(gpFilePath);

                // Build dictionaries for bulding of relations also
                GeometryPart = new GeometryPart();
                Dictionary<JsonCurve, Curve> dictCurves = new Dictionary<JsonCurve, Curve>();
                Dictionary<int, Curve> dictCurvesId = new Dictionary<int, Curve>();
                // Part-level curves must exist before any surface file is read, because curve
                // references and intersection points in surface files fall back to dictCurvesId
                // for ids that the surface file does not define.
                BuildGeometryPart(GeometryPart, dictCurves, dictCurvesId);

                // OpenPanelsAndKeepOnly visible from outside and not small
                List<JsonFileIndex.IndexEntry> panelsIndexEnries = PanelIndex.Index.Where(e => e.IsVisibleFromOutside && !e.IsSmallSize).ToList();
                OpenPanelFiles(panelsIndexEnries, pathForJSonFiles);
                // Progress ranges count index entries, not files read successfully: a batch of 5
                // entries reports 0..4 even if one file failed. An empty batch reports an end one
                // below its start, such as 0..-1.
                int progressStartIndex = 0;
                int progressEndIndex = panelsIndexEnries.Count - 1;
                int panelsOpenedCount = panelsIndexEnries.Count;

                // A false return from the callback stops loading here and the method returns
                // false; objects already added stay in place.
                if (!ChunkLoaded.Invoke(ChunkLoadedTypeEnum.PanelsLoaded, progressStartIndex, progressEndIndex)) return false;

                // Open surfaces visible from outside
                List<JsonFileIndex.IndexEntry> surfacesIndexEnries = SurfaceIndex.Index.Where(e => e.IsVisibleFromOutside).ToList();
                OpenGeometryFiles(surfacesIndexEnries, pathForJSonFiles, GeometryPart, dictCurves, dictCurvesId);
                progressStartIndex = 0;
                progressEndIndex = progressStartIndex + surfacesIndexEnries.Count - 1;
                int surfacesOpenedCount = surfacesIndexEnries.Count;

                if (!ChunkLoaded.Invoke(ChunkLoadedTypeEnum.SurfacesLoaded, progressStartIndex, progressEndIndex))
                    return false;


                // OpenPanelsAndKeepOnly deck not small - temporary
                panelsIndexEnries = PanelIndex.Index.Where(e => e.IsDeckOrBulkhead && !e.IsVisibleFromOutside && !e.IsSmallSize).ToList();
                OpenPanelFiles(panelsIndexEnries, pathForJSonFiles);

                // Panel ranges continue from the panels already opened: after 5 visible panels and
                // 3 deck or bulkhead panels this batch reports 5..7 and panelsOpenedCount becomes
                // 8.
                progressStartIndex = panelsOpenedCount;
                progressEndIndex = progressStartIndex + panelsIndexEnries.Count - 1;
                panelsOpenedCount += panelsIndexEnries.Count;

                if (!ChunkLoaded.Invoke(ChunkLoadedTypeEnum.PanelsLoaded, progressStartIndex, progressEndIndex))
                    return false;

                // Open surfaces hidden from outside
                surfacesIndexEnries = SurfaceIndex.Index.Where(e => !e.IsVisibleFromOutside).ToList();
                OpenGeometryFiles(surfacesIndexEnries, pathForJSonFiles, GeometryPart, dictCurves, dictCurvesId);
                // Hidden surfaces continue the surface numbering: after 10 visible surfaces, 4
                // hidden ones report 10..13.
                progressStartIndex = surfacesOpenedCount;
                progressEndIndex = progressStartIndex + surfacesIndexEnries.Count - 1;

                if (!ChunkLoaded.Invoke(ChunkLoadedTypeEnum.HiddenSurfacesLoaded, progressStartIndex, progressEndIndex))
                    return false;

                // OpenPanelsAndKeepOnly non visible from outside not small
                panelsIndexEnries = PanelIndex.Index.Where(e => !e.IsVisibleFromOutside && !e.IsDeckOrBulkhead && !e.IsSmallSize).ToList();
                OpenPanelFiles(panelsIndexEnries, pathForJSonFiles);

                progressStartIndex = panelsOpenedCount;
                progressEndIndex = progressStartIndex + panelsIndexEnries.Count - 1;
                panelsOpenedCount += panelsIndexEnries.Count;
                if (!ChunkLoaded.Invoke(ChunkLoadedTypeEnum.HiddenPanelsLoaded, progressStartIndex, progressEndIndex))
                    return false;

                // Open the small panels after the surfaces already loaded.
                panelsIndexEnries = PanelIndex.Index.Where(e => e.IsSmallSize).ToList();
                OpenPanelFiles(panelsIndexEnries, pathForJSonFiles);

                // Small panels of any visibility come last; their range follows all earlier panel
                // batches, and they report with the same HiddenPanelsLoaded type as the batch
                // before.
                progressStartIndex = panelsOpenedCount;
                progressEndIndex = progressStartIndex + panelsIndexEnries.Count - 1;
                if (!ChunkLoaded.Invoke(ChunkLoadedTypeEnum.HiddenPanelsLoaded, progressStartIndex, progressEndIndex))
                    return false;
            }
            catch (Exception)
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Opens the surface files and builds their surfaces.
        /// </summary>
        /// <param name="indexEntries"> Index of surfaces to open</param>
        /// <param name="pathForJSonFiles">JSON files location</param>
        /// <returns></returns>
        private List<JsonSurface> OpenGeometryFiles(List<JsonFileIndex.IndexEntry> indexEntries,
            string pathForJSonFiles, GeometryPart geometryPart, Dictionary<JsonCurve, Curve> dictCurves, Dictionary<int, Curve> dictCurvesId)
        {
            // Workers add only to thread-safe bags; the shared dictionaries dictCurves and
            // dictCurvesId are only read during the parallel loop, and the model lists are filled
            // afterwards on the calling thread.
            var bag = new ConcurrentBag<Surface>();
            var jbag = new ConcurrentBag<JsonSurface>();

            // Read the files and create surfaces in concurrency.
            Parallel.ForEach(indexEntries, new SurfaceGeometryParallelOptions(),
            (JsonFileIndex.IndexEntry entry) =>
            {
                try
                {
                    string fileName = Path.Combine(pathForJSonFiles, entry.FileName + ".jsonz");
                    JsonSurface jsonFile = JsonGeometryPartManager.OpenJsonSurface(fileName);
                    // The JSON surface is kept even when no model-tree surface matches, so
                    // Surfaces can hold entries for which no surface was built.
                    jbag.Add(jsonFile);
                    // BuildSurface returns null when no model-tree surface matches by name. That
                    // null is not added to the bag or to geometryPart.Surfaces.
                    Surface sc = BuildSurface(jsonFile, dictCurves, dictCurvesId);
                    if (sc != null)
                        bag.Add(sc);
                }
                catch (Exception exc)
                {
                    // A failing file is logged and skipped while the other files of the batch
                    // continue; the entry still counts in the batch's progress range.
                    Console.WriteLine("Exception when reading Json file: " + exc.Message);
                    return;
                }
            }
            );

            // add to list of jsons
            foreach (JsonSurface js in jbag.ToArray())
                Surfaces.Add(js);

            // add surfaces att he end to avoid interference during concurrency
            foreach (var s in bag.ToArray())
                geometryPart.Surfaces.Add(s);

            // Returns the JSON surfaces read in this batch, in bag order.
            return jbag.ToList();
        }

        /// <summary>
        /// Reads panel files in parallel and builds each into its own GeometryPart through
        /// BuildOnePanel, so workers share no curve or point dictionaries. Results are merged into
        /// Panels and PanelDictionary after the loop on the calling thread.
        /// </summary>
        private List<JsonPanel> OpenPanelFiles(List<JsonFileIndex.IndexEntry> indexEntries, string pathForJSonFiles)
        {
            var bag = new ConcurrentBag<JsonPanel>();
            var bagParts = new ConcurrentBag<Tuple<string, GeometryPart>>();

            Parallel.ForEach(indexEntries, new SurfaceGeometryParallelOptions(),
            (JsonFileIndex.IndexEntry entry) =>
            {
                try
                {
                    string fileName = Path.Combine(pathForJSonFiles, entry.FileName + ".jsonz");
                    JsonPanel jsonFile = JsonGeometryPartManager.OpenJsonPanel(fileName);
                    Tuple<string, GeometryPart> pair = BuildOnePanel(jsonFile);
                    // If reading or BuildOnePanel throws, neither the pair nor the JSON panel is
                    // added, so the two bags stay in step.
                    bagParts.Add(pair);
                    bag.Add(jsonFile);
                }
                catch (Exception exc)
                {
                    Console.WriteLine("Exception when reading Json file: " + exc.Message);
                    return;
                }
            }
            );

            // add panels at the end to avoid interference during concurrency
            foreach (var s in bag.ToArray())
                Panels.Add(s);
            foreach (var pair in bagParts.ToArray())
                PanelDictionary.Add(pair.Item1, pair.Item2);

            return bag.ToList();
        }

        public bool IsLoading()
        {
            return _isLoading;
        }

        /// <summary>
        /// Nothing else in this class clears the flag after a load that reached
        /// OpenJsonFilesInternal.
        /// </summary>
        public void LoadingCompleted()
        {
            _isLoading = false;
        }

        #region Json to geometry model factory methods
        /// <summary>
        /// Builds a standalone GeometryPart from one panel file: panel-level curves are created
        /// first and registered by object and JID, then each surface is created new, attached to
        /// the part and filled by BuildOneSurface. The point dictionaries are shared by all
        /// surfaces of the panel, so a point JID seen on one surface resolves to the same
        /// CurvePoint on later surfaces of that panel. The returned key is the panel's parent name.
        /// </summary>
        private Tuple<string, GeometryPart> BuildOnePanel(JsonPanel jsonPanel)
        {
            Dictionary<JsonCurve, Curve> dictCurves = new Dictionary<JsonCurve, Curve>();
            Dictionary<int, Curve> dictCurvesId = new Dictionary<int, Curve>();
            Dictionary<JsonCurvePoint, CurvePoint> dictCurvePoint = new Dictionary<JsonCurvePoint, CurvePoint>();
            Dictionary<int, CurvePoint> dictCurvePointId = new Dictionary<int, CurvePoint>();
            Dictionary<int, JsonCurve> dictJsonCurveId = new Dictionary<int, JsonCurve>();

            GeometryPart gp = new GeometryPart();

            foreach (var c in jsonPanel.Curves)
            {
                Curve cp = CreateCurveFromJ(c, dictCurvePoint, dictCurvePointId);
                gp.Curves.Add(cp);
                dictCurves.Add(c, cp);
                // A repeated curve JID within one panel makes Add throw, which drops the whole
                // panel in OpenPanelFiles.
                dictCurvesId.Add(c.JID, cp);
                dictJsonCurveId.Add(c.JID, c);
            }
            foreach (var surf in jsonPanel.Surfaces)
            {
                Surface s = new Surface();
                s.GeometryPart = gp;
                gp.Surfaces.Add(s);
                BuildOneSurface(surf, s, dictJsonCurveId, dictCurves, dictCurvesId, dictCurvePoint, dictCurvePointId);
            }
            Tuple <string, GeometryPart> pair = new Tuple<string, GeometryPart>(jsonPanel.ParentScriptableName, gp);
            return pair;
        }

        /// <summary>
        /// Fills an existing model-tree surface rather than creating one: the first surface in the
        /// list whose Name equals the file's parent name gets the JSON content, and null is
        /// returned when none matches. Each call gets fresh point and curve-id dictionaries, so
        /// point identities are not shared between surface files; only the part-level curves are
        /// shared.
        /// </summary>
        private Surface BuildSurface(JsonSurface jsonSurface, Dictionary<JsonCurve, Curve> dictCurves, Dictionary<int, Curve> dictCurvesId)
        {
            Surface surface = _surfacesFromConcept.Find(s => s.Name == jsonSurface.ParentScriptableName);
            if (surface == null)
            {
                return null;
            }

            Dictionary<JsonCurvePoint, CurvePoint> dictCurvePointPart = new Dictionary<JsonCurvePoint, CurvePoint>();
            Dictionary<int, CurvePoint> dictCurvePointIds = new Dictionary<int, CurvePoint>();
            Dictionary<int, JsonCurve> dictJsonCurvesId = new Dictionary<int, JsonCurve>();

            BuildOneSurface(jsonSurface, surface, dictJsonCurvesId, dictCurves, dictCurvesId, dictCurvePointPart, dictCurvePointIds);

            return surface;
        }

        /// <summary>
        /// Looks up the model curve for a JSON curve, trying the surface-local map first and then
        /// the part-level map, and returns null when neither has it.
        /// </summary>
        private Curve DictGetCurve(JsonCurve curve, Dictionary<JsonCurve, Curve> dictSurfCurves, Dictionary<JsonCurve, Curve> dictCurves)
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
        /// Resolves a curve id against the surface-local curves first, then the part-level curves;
        /// the second lookup uses the indexer, so an id found in neither throws
        /// KeyNotFoundException.
        /// </summary>
        private Curve DictGetCurveById(int idCurve, Dictionary<int, Curve> dictSurfCurvesId, Dictionary<int, Curve> dictCurvesId)
        {
            if (dictSurfCurvesId.Keys.Contains(idCurve))
            {
                return dictSurfCurvesId[idCurve];
            }
            return dictCurvesId[idCurve];
        }

        /// <summary>
        /// Converts one JSON surface into model objects on the given surface. The steps run in this
        /// order because each resolves ids created by earlier ones: curves, curve references,
        /// intersection and tolerant points, vertices, vertex references, their links, normals,
        /// edges, faces and finally face geometry. Id lookups use dictionary indexers, so a
        /// reference to a missing vertex, curve reference, vertex reference or edge id throws and
        /// aborts the whole file.
        /// </summary>
        private void BuildOneSurface(JsonSurface jsonSurface, Surface surface, Dictionary<int, JsonCurve> dictJsonCurvesId, Dictionary<JsonCurve, Curve> dictCurves, Dictionary<int, Curve> dictCurvesId, Dictionary<JsonCurvePoint, CurvePoint> dictCurvePointPart, Dictionary<int, CurvePoint> dictCurvePointIds)
        {
            Dictionary<JsonCurve, Curve> dictSurfCurves = new Dictionary<JsonCurve, Curve>();
            Dictionary<int, Curve> dictSurfCurvesId = new Dictionary<int, Curve>();
            Dictionary<JsonCurvePoint, CurvePoint> dictCurvePointSurf = new Dictionary<JsonCurvePoint, CurvePoint>();

            Dictionary<JsonCref, CurveReference> dictCurveRef = new Dictionary<JsonCref, CurveReference>();
            Dictionary<int, CurveReference> dictCurveRefId = new Dictionary<int, CurveReference>();
            Dictionary<JsonVertex, Vertex> dictVertex = new Dictionary<JsonVertex, Vertex>();
            Dictionary<int, Vertex> dictVertexId = new Dictionary<int, Vertex>();
            Dictionary<JsonVRef, VertexReference> dictVRefs = new Dictionary<JsonVRef, VertexReference>();
            Dictionary<int, VertexReference> dictVRefsId = new Dictionary<int, VertexReference>();
            Dictionary<JsonEdge, Edge> dictEdges = new Dictionary<JsonEdge, Edge>();
            Dictionary<int, Edge> dictEdgesId = new Dictionary<int, Edge>();

            JsonVector v = jsonSurface.Outside;
            surface.Outside = new Vector3DS(v.X, v.Y, v.Z);

            JsonBoundingBox jbox = jsonSurface.BoundingBox;
            surface.SetBoundingBoxFromFile(new BoundingBox { MaxPoint = new OBBEBEX.One.Geometry.Point3D(jbox.Max.X, jbox.Max.Y, jbox.Max.Z), MinPoint = new OBBEBEX.One.Geometry.Point3D(jbox.Min.X, jbox.Min.Y, jbox.Min.Z) });

            // 1 - create curves
            foreach (var jc in jsonSurface.Curves)
            {
                // Local curves are not added to any curve list here; they are reached through the
                // curve references made next. Their curve points go into dictCurvePointSurf and
                // dictCurvePointIds, so later intersection, tolerant and vertex-reference ids
                // resolve to these same point objects.
                Curve c = CreateCurveFromJ(jc, dictCurvePointSurf, dictCurvePointIds);
                dictJsonCurvesId.Add(jc.JID, jc);
                dictSurfCurves.Add(jc, c);
                dictSurfCurvesId.Add(jc.JID, c);
            }
            // 2 - create CurveReferences
            foreach (var jcref in jsonSurface.CurveRefs)
            {
                // Entries whose JID was already seen are skipped, so one CurveReference exists per
                // JID; the curve id resolves to a local curve first, then to a part-level curve.
                if (!dictCurveRefId.ContainsKey(jcref.JID))
                {
                    Curve c = DictGetCurveById(jcref.CurveId, dictSurfCurvesId, dictCurvesId);
                    CurveReference cref = new CurveReference { Surface = surface, Curve = c };
                    dictCurveRef.Add(jcref, cref);
                    dictCurveRefId.Add(jcref.JID, cref);
                    surface.CurveReferences.Add(cref);
                }
            }
            // 3 - fill intersection references from curves
            foreach (var cr in jsonSurface.CurveRefs)
            {
                // Only curves whose JSON is known here are scanned for intersection references:
                // local curves, plus panel-level curves when called from BuildOnePanel. Curves of
                // the shared GeometryPart are not scanned in this step.
                if (dictJsonCurvesId.ContainsKey(cr.CurveId))
                {
                    var jsonCurveA = dictJsonCurvesId[cr.CurveId];
                    Curve curveA = DictGetCurveById(cr.CurveId, dictSurfCurvesId, dictCurvesId);
                    foreach (var intr in jsonCurveA.IntRefs)
                    {
                        // An intersection point whose JID is already known, such as a point of
                        // another local curve, is linked as that same object; otherwise a new
                        // point is built and registered so later references to the JID reuse it.
                        if (dictCurvePointIds.ContainsKey(intr.JID))
                        {
                            curveA.IntersectionReferences.Add(dictCurvePointIds[intr.JID]);
                        }
                        else
                        {
                            CurvePoint cp = new CurvePoint();
                            BuildCurvePointFrommJ(cp, intr);

                            // A negative CurveId leaves the new point's Curve unset.
                            if (intr.CurveId >= 0)
                            {
                                cp.Curve = DictGetCurveById(intr.CurveId, dictSurfCurvesId, dictCurvesId);
                            }
                            
                            curveA.IntersectionReferences.Add(cp);
                            dictCurvePointSurf.Add(intr, cp);
                            dictCurvePointIds.Add(intr.JID, cp);
                        }
                    }
                    foreach (var inte in jsonCurveA.IntEntries)
                    {
                    }
                }
            }

            // The keys are copied to a list first because the loop adds new tolerant points to
            // dictCurvePointSurf, and adding to a Dictionary while enumerating it throws
            // InvalidOperationException. Points added during this pass are not scanned for their
            // own tolerant points.
            List<JsonCurvePoint> cps = dictCurvePointSurf.Keys.ToList();
            foreach (var cp in cps)
            {
                var acp = dictCurvePointSurf[cp];
                if (cp.P.TolerantPoints != null)
                {
                    // Tolerant points resolve by JID like intersection points: a known point
                    // object is linked, otherwise a new one is built and registered.
                    foreach (var tp in cp.P.TolerantPoints)
                    {
                        if (dictCurvePointIds.Keys.Contains(tp.JID))
                        {
                            var tcp = dictCurvePointIds[tp.JID];
                            acp.TolerantPoints.Add(tcp);
                        }
                        else
                        {
                            CurvePoint tcp = new CurvePoint();
                            BuildCurvePointFrommJ(tcp, tp);

                            if (tp.CurveId >= 0)
                            {
                                tcp.Curve = DictGetCurveById(tp.CurveId, dictSurfCurvesId, dictCurvesId);
                            }

                            acp.TolerantPoints.Add(tcp);
                            dictCurvePointSurf.Add(tp, tcp);
                            dictCurvePointIds.Add(tp.JID, tcp);
                        }
                    }
                }
            }

            // 4 Vertices
            foreach (var v1 in jsonSurface.Vertices)
            {
                Vertex vc = new Vertex { Name = v1.Name };
                dictVertex.Add(v1, vc);
                dictVertexId.Add(v1.JID, vc);
                surface.Vertices.AddVertex(vc);
            }
            foreach (var v2 in jsonSurface.TVertices)
            {
                // A TVertex carries its own curve point and child vertices; the children are
                // registered by JID so vertex references can target them, but only the TVertex
                // itself is added to the surface's vertices.
                TVertex vc = new TVertex();
                CurvePoint cp = new CurvePoint();
                BuildCurvePointFrommJ(cp, v2.Point);
                vc.SetPointOpenedFronFile(cp);
                foreach (var v2v in v2.Vertices)
                {
                    Vertex vc2 = new Vertex();
                    vc.Vertices.Add(vc2);
                    dictVertex.Add(v2v, vc2);
                    dictVertexId.Add(v2v.JID, vc2);
                }
                surface.Vertices.AddVertex(vc);
                dictVertex.Add(v2, vc);
                dictVertexId.Add(v2.JID, vc);
                
                // The TVertex point is registered after the tolerant-point pass, so vertex
                // references can reach it through PointId but it gets no tolerant links.
                dictCurvePointSurf.Add(v2.Point, cp);
                dictCurvePointIds.Add(v2.Point.JID, cp);
            }
            foreach (var v3 in jsonSurface.FreeVertices)
            {
                // Free vertices are only registered for id lookup and are not added to the
                // surface; they are reached through their vertex references.
                Vertex fv = new Vertex();
                dictVertex.Add(v3, fv);
                dictVertexId.Add(v3.JID, fv);
            }
            // 5 VertexReferences
            foreach (var vr in jsonSurface.VertexRefs)
            {
                // The vertex id must exist, while a curve reference id that is not found leaves
                // CurveReference null instead of failing.
                Vertex vx = dictVertexId[vr.VertexId];
                CurveReference cr = null;
                if (dictCurveRefId.Keys.Contains(vr.CurveRefId))
                {
                    cr = dictCurveRefId[vr.CurveRefId];
                }
                VertexReference vref = new VertexReference { Vertex = vx, CurveReference = cr, Index = vr.Index, IndexSegment = vr.IndexSegment, T = vr.T };
                CurvePoint cpp;
                // A known PointId shares the existing CurvePoint; otherwise a standalone point is
                // made from the loose coordinates.
                if (dictCurvePointIds.Keys.Contains(vr.PointId))
                {
                    cpp = dictCurvePointIds[vr.PointId];
                }
                else
                {
                    cpp = new CurvePoint(vr.LoosePoint.X, vr.LoosePoint.Y, vr.LoosePoint.Z);
                }
                vref.SetPoint(cpp);
                dictVRefs.Add(vr, vref);
                dictVRefsId.Add(vr.JID, vref);
                vx.VertexReferences.Add(vref);
            }
            // 6 link VertexReferences to CurveReferences
            foreach (var cr in jsonSurface.CurveRefs)
            {
                // Every VRefIds entry must name a vertex reference built in step 5; the link from
                // vertex reference back to its curve reference was already set there when its id
                // was found.
                CurveReference c = dictCurveRefId[cr.JID];
                foreach (int vrefId in cr.VRefIds)
                {
                    VertexReference vref = dictVRefsId[vrefId];
                    c.VertexReferences.Add(vref);
                }
            }

            // 6b SetCurveReference surface normals on the CurveReference before making relations from edges back to CurveReference in 7)
            foreach (var jcref in jsonSurface.CurveRefs)
            {
                // The lookup uses the JSON object as key, so a curve reference entry skipped as a
                // duplicate JID in step 2 gets no normals here.
                if (dictCurveRef.TryGetValue(jcref, out CurveReference cref))
                {
                    if (jcref.SurfaceNormalVectors != null)
                    {
                        // Normals are stored only when at least two are given; with zero or one
                        // the reference gets no normal curve.
                        if (jcref.SurfaceNormalVectors.Count >= 2)
                        {
                            SurfaceNormalsOnCurveReference sncur = new SurfaceNormalsOnCurveReference(cref);
                            foreach (var ncur in jcref.SurfaceNormalVectors)
                            {
                                sncur.Add(CreateSurfaceNormalOnPoint(ncur, dictVRefsId));
                            }
                            cref.SetSurfaceNormalCurveFromFile(sncur);
                        }
                    }
                }
            }

            // 7 - edges
            foreach (var e in jsonSurface.Edges)
            {
                // Start and end vertices are set against the edge's curve reference; mesh points
                // are built as new points and are not registered in any dictionary.
                Edge ce = new Edge { Name = e.Name, EID = e.EdgeID };
                CurveReference cr = dictCurveRefId[e.CRefId];
                ce.CurveReference = cr;
                Vertex vs = dictVertexId[e.StartId];
                ce.SetStart(vs, ce.CurveReference);
                Vertex ve = dictVertexId[e.EndId];
                ce.SetEnd(ve, ce.CurveReference);
                var cpoints = new List<CurvePoint>();
                foreach (JsonCurvePoint jcp in e.MeshPoints)
                {
                    CurvePoint cp = new CurvePoint();
                    BuildCurvePointFrommJ(cp, jcp);
                    cpoints.Add(cp);
                }
                ce.SetMeshPoints(cpoints);

                dictEdges.Add(e, ce);
                dictEdgesId.Add(e.JID, ce);
                surface.Edges.Add(ce);
            }
            // Free edges are built the same way and go into the same surface.Edges list as regular
            // edges.
            foreach (var e in jsonSurface.FreeEdges)
            {
                Edge ce = new Edge { Name = e.Name, EID = e.EdgeID };
                CurveReference cr = dictCurveRefId[e.CRefId];
                ce.CurveReference = cr;
                Vertex vs = dictVertexId[e.StartId];
                ce.SetStart(vs, ce.CurveReference);
                Vertex ve = dictVertexId[e.EndId];
                ce.SetEnd(ve, ce.CurveReference);
                var cpoints = new List<CurvePoint>();
                foreach (JsonCurvePoint jcp in e.MeshPoints)
                {
                    CurvePoint cp = new CurvePoint();
                    BuildCurvePointFrommJ(cp, jcp);
                    cpoints.Add(cp);
                }
                ce.SetMeshPoints(cpoints);

                dictEdges.Add(e, ce);
                dictEdgesId.Add(e.JID, ce);
                surface.Edges.Add(ce);
            }
            // Curve references get their edges only after both edge lists are built, since EdgeIds
            // may name either kind.
            foreach (var cr in jsonSurface.CurveRefs)
            {
                CurveReference c = dictCurveRefId[cr.JID];
                foreach (int erefId in cr.EdgeIds)
                {
                    Edge eref = dictEdgesId[erefId];
                    c.Edges.Add(eref);
                }
            }

            foreach (var f in jsonSurface.Faces)
            {
                // Every face gets the same fixed name; the cut-out flag comes from the file.
                Face fc = new Face { Name = "The name of the face", IsCutOutFace = f.IsCutCutoutFace };
                surface.Faces.Add(fc);
                JsonVector outer = f.Outside;
                fc.Outside = new Vector3DS(outer.X, outer.Y, outer.Z);
                fc.Surface = surface;
                // Geometry types other than the two patch kinds, and trimmed patches with no
                // control points, leave Geometry null, so those faces get no mesh and no created
                // geometry.
                if (f.Geometry.GeometryType == JsonGeometry.GeometryTypeEnum.PlanePatch)
                {
                    BuildPlanePatch(fc, f.Geometry);
                }
                else if (f.Geometry.GeometryType == JsonGeometry.GeometryTypeEnum.TrimmedPatch)
                {
                    BuildTrimmedPatch(fc, f.Geometry);
                }
                if (fc.Geometry != null)
                {
                    // copy mesh (create mesh at a later point) - restore from file
                    JsonMesh jMesh = f.Geometry.Mesh;
                    // A face with geometry always gets a mesh object; when the file has no mesh it
                    // stays empty.
                    MeshTriangles m = new MeshTriangles(fc.Geometry);
                    if (jMesh != null)
                    {
                        foreach (var v0 in jMesh.VertexList)
                        {
                            m.VertexList.Add(new Point3DS(v0.X, v0.Y, v0.Z));
                        }
                        foreach (var jn in jMesh.Normals)
                        {
                            m.Normals.Add(new Vector3DS(jn.X, jn.Y, jn.Z));
                        }
                        foreach (var jt in jMesh.Triangles)
                        {
                            // Triangles keep the V0, V1 and V2 values from the file unchanged.
                            m.Triangles.Add(new SurfaceTriangle(jt.V0, jt.V1, jt.V2));
                        }
                    }
                    fc.Geometry.Mesh = m;
                }
                // Edges and faces are linked both ways; each edge id must come from step 7.
                foreach (var erefId in f.EdgeIds)
                {
                    Edge eref = dictEdgesId[erefId];
                    eref.AddFace(fc);
                    fc.Edges.Add(eref);
                }
            }
            // Geometry is created in a second pass, after every face of the surface has been built
            // and linked to its edges.
            foreach (var fc in surface.Faces)
            {
                if (fc.Geometry != null)
                {
                    // Create the geometry - but retain the mesh from the .json file
                    MeshBase mesh = fc.Geometry.Mesh;
                    CreateGeometry(fc);

                    // Restore the mesh from json
                    fc.Geometry.Mesh = mesh;
                }
            }
        }

        /// <summary>
        /// Runs the face geometry's Create and swallows any exception, so one failing face does not
        /// stop the rest of the surface from loading; the face keeps its geometry object in
        /// whatever state Create left it.
        /// </summary>
        private void CreateGeometry(Face face)
        {
            try
            {
                face.Geometry.Create();
            }
            catch (Exception)
            {
                // Skip this model for now
            }
        }


        /// <summary>
        /// Fills the shared part from GeometryPart.jsonz: named points are copied, then all curves
        /// are built and registered in the caller's dictionaries so surface files can resolve
        /// part-level curve ids. Intersection references are linked in a second pass, so a
        /// reference may name a point on a curve that comes later in the list; references that
        /// match no curve point built here are dropped.
        /// </summary>
        private void BuildGeometryPart(GeometryPart geometryPart, Dictionary<JsonCurve, Curve> dictCurves, Dictionary<int, Curve> dictCurvesId)
        {
            foreach (JsonPointObject jp in JsonGeometryPart.Points)
            {
                geometryPart.Points.Add(new PointObject { Name = jp.Name, X = jp.X, Y = jp.Y, Z = jp.Z });
            }
            
            // These point maps live only for this part and are not passed on to surface builds.
            Dictionary<JsonCurvePoint, CurvePoint> dictCurvePoint = new Dictionary<JsonCurvePoint, CurvePoint>();
            Dictionary<int, CurvePoint> dictCurvePointId = new Dictionary<int, CurvePoint>();

            foreach (JsonCurve jc in JsonGeometryPart.Curves)
            {
                Curve c = CreateCurveFromJ(jc, dictCurvePoint, dictCurvePointId);
                geometryPart.Curves.Add(c);
                dictCurves.Add(jc, c);
                dictCurvesId.Add(jc.JID, c);
            }
            foreach (JsonCurve jc in JsonGeometryPart.Curves)
            {
                Curve c = dictCurves[jc];
                foreach (JsonCurvePoint jcp in jc.IntRefs)
                {
                    if (dictCurvePoint.ContainsKey(jcp))
                    {
                        c.IntersectionReferences.Add(dictCurvePoint[jcp]);
                    }
                }
            }
            
        }

        /// <summary>
        /// Converts one JSON curve, copying its flags, names, enum values and points. Every curve
        /// point is registered in both supplied maps by object and JID, so a JID repeated across
        /// curves that share the same maps makes Add throw.
        /// </summary>
        private Curve CreateCurveFromJ(JsonCurve jcurve, Dictionary<JsonCurvePoint, CurvePoint> curvePointDict,
            Dictionary<int, CurvePoint> curvePointDictIds)
        {
            Curve c = new Curve();
            c.DoSortProjectionPoints = false;
            c.DoSortCurvePoints = false;
            c.Name = jcurve.Name;
            c.DoInsertVertexAtEachSegmentChange = jcurve.DoInsertVertexAtEachSegmentChange;
            c.DoSortCurvePoints = jcurve.DoSortCurvePoints;
            c.DoSortProjectionPoints = jcurve.DoSortProjectionPoints;
            c.IncludeInGraphics = jcurve.IncludeInGraphics;
            c.IsAutoGenerated = jcurve.IsAutoGenerated;
            c.SideTangentAxis = (EnumProjection)jcurve.SideTangentAxis;
            c.SideTangentValue = jcurve.SideTangentValue;
            c.SplineType = (EnumSplineType)jcurve.SplineType;

            foreach (var sn in jcurve.SeamNames)
            {
                c.SeamNames.Add(sn);
            }
            foreach (var sn in jcurve.LimitNames)
            {
                c.LimitNames.Add(sn);
            }

            c.CurvePlane = (EnumProjection)jcurve.CurPlane;
            foreach (JsonCurvePoint jp in jcurve.CurPnts)
            {
                CurvePoint p = new CurvePoint {Curve = c};
                curvePointDict.Add(jp, p);
                curvePointDictIds.Add(jp.JID, p);
                BuildCurvePointFrommJ(p, jp);
                c.CurvePoints.Add(p);
            }
            c.ProjectionPlane = (EnumProjection)jcurve.ProjPlane;
            // Projection points are copied but not registered, so no id lookup can reach them.
            foreach (JsonCurvePoint jp in jcurve.ProjPnts)
            {
                CurvePoint p = new CurvePoint();
                BuildCurvePointFrommJ(p, jp);
                c.ProjectionPoints.Add(p);
            }
            foreach (JsonVector jn in jcurve.Normals)
            {
                c.Normals.Add(new Vector3DS(jn.X, jn.Y, jn.Z));
            }

            // A null IntEntries leaves IntersectionEntries unset; otherwise one FaceIntersectEntry
            // is added per JSON entry, with no fields copied.
            if (jcurve.IntEntries != null)
            {
                c.IntersectionEntries = new ListFaceIntersectEntry(c);
                foreach (JsonFaceIntersectEntry jf in jcurve.IntEntries)
                {
                    FaceIntersectEntry fe = new FaceIntersectEntry();
                    c.IntersectionEntries.Add(fe);
                }
            }

            // The three-point projection plane is optional; when present, its Normal, P1, P2, P3
            // and Plane are read without null checks, while MinPoint and MaxPoint may be missing.
            if (jcurve.ProjPlane3Point != null)
            {
                JsonPlaneObject jp = jcurve.ProjPlane3Point;
                PlaneObject po = new PlaneObject();
                po.Axis = (EnumIntersectPlane)jp.Axis;
                po.IntersectAsign = (EnumIntersectAsign)jp.IntersectAsign;
                if (jp.MinPoint != null)
                {
                    po.MinPoint = new Point3DS(jp.MinPoint.X, jp.MinPoint.Y, jp.MinPoint.Z);
                }

                if (jp.MaxPoint != null)
                {
                    po.MaxPoint = new Point3DS(jp.MaxPoint.X, jp.MaxPoint.Y, jp.MaxPoint.Z);
                }

                po.Normal = new Vector3DS(jp.Normal.X, jp.Normal.Y, jp.Normal.Z);
                po.P1 = new PointObject { Name = jp.P1.Name, X = jp.P1.X, Y = jp.P1.Y, Z = jp.P1.Z };
                po.P2 = new PointObject { Name = jp.P2.Name, X = jp.P2.X, Y = jp.P2.Y, Z = jp.P2.Z };
                po.P3 = new PointObject { Name = jp.P3.Name, X = jp.P3.X, Y = jp.P3.Y, Z = jp.P3.Z };
                ProjectionPlane projectionPlane = new ProjectionPlane();
                projectionPlane.SetNonPublicMembersAfterOpen(jp.Plane.A, jp.Plane.B, jp.Plane.C, jp.Plane.D, 
                    new Point3DS(jp.Plane.P1.X, jp.Plane.P1.Y, jp.Plane.P1.Z),
                    new Point3DS(jp.Plane.P2.X, jp.Plane.P2.Y, jp.Plane.P2.Z),
                    new Point3DS(jp.Plane.P3.X, jp.Plane.P3.Y, jp.Plane.P3.Z),
                    new Point3DS(jp.Plane.P4.X, jp.Plane.P4.Y, jp.Plane.P4.Z)
                    );
                po.PlaneType = (EnumPlaneType)jp.PlaneType;
                c.ProjectionPlane3Point = po;
            }

            // Segments are built only after all curve and projection points are in place,
            // projection segments first, then curve segments.
            c.CreateProjectionSegments();
            c.CreateCurveSegments();
            return c;
        }

        /// <summary>
        /// Copies one JSON point into an existing CurvePoint; any missing in or out direction or
        /// surface normal becomes the zero vector, while the position P must be present. Integer
        /// codes are cast straight to their enums.
        /// </summary>
        private void BuildCurvePointFrommJ(CurvePoint cpoint, JsonCurvePoint jp)
        {
            if (jp.VIn != null)
            {
                cpoint.DirectionIn = new Vector3DS(jp.VIn.X, jp.VIn.Y, jp.VIn.Z);
            }
            else
            {
                cpoint.DirectionIn = new Vector3DS(0.0, 0.0, 0.0);
            }

            if (jp.NIn != null)
            {
                cpoint.SurfaceNormalIn = new Vector3DS(jp.NIn.X, jp.NIn.Y, jp.NIn.Z);
            }
            else
            {
                cpoint.SurfaceNormalIn = new Vector3DS(0.0, 0.0, 0.0);
            }

            if (jp.VOut != null)
            {
                cpoint.DirectionOut = new Vector3DS(jp.VOut.X, jp.VOut.Y, jp.VOut.Z);
            }
            else
            {
                cpoint.DirectionOut = new Vector3DS(0.0, 0.0, 0.0);
            }

            if (jp.NOut != null)
            {
                cpoint.SurfaceNormalOut = new Vector3DS(jp.NOut.X, jp.NOut.Y, jp.NOut.Z);
            }
            else
            {
                cpoint.SurfaceNormalOut = new Vector3DS(0.0, 0.0, 0.0);
            }

            cpoint.Point3D = new OBBEBEX.One.Geometry.Point3D(jp.P.X, jp.P.Y, jp.P.Z);
            cpoint.SideCode = (EnumSideCode)jp.SideCode;
            cpoint.AngleInCode = (EnumAngleCode)jp.AnInCode;
            cpoint.AngleIn = jp.AnIn;
            cpoint.AngleOutCode = (EnumAngleCode)jp.AnOutCode;
            cpoint.AngleOut = jp.AnOut;
            cpoint.AlwaysKeepVertex = jp.AlwaysKeepVertex;
            cpoint.FunctionTypeIn = (EnumSurfaceFunctionType)jp.FunctionTypeIn;
            cpoint.FunctionTypeOut = (EnumSurfaceFunctionType)jp.FunctionTypeOut;
            cpoint.Expression = jp.Expression;
        }

        /// <summary>
        /// Builds one normal sample tied to a vertex reference; the VRefId must exist in the map
        /// filled in step 5, and both normal vectors must be present.
        /// </summary>
        private static SurfaceNormalOnCurvePoint CreateSurfaceNormalOnPoint(JsonSurfaceNormalOnCurvePoint jNormal, Dictionary<int, VertexReference> vertexReferenceDict)
        {
            var sp = new SurfaceNormalOnCurvePoint
            {
                VertexReference = vertexReferenceDict[jNormal.VRefId],
                SurfaceNormalIn = new OBBEBEX.One.Geometry.Vector3D(jNormal.SurfaceNormalIn.X, jNormal.SurfaceNormalIn.Y, jNormal.SurfaceNormalIn.Z),
                SurfaceNormalOut = new OBBEBEX.One.Geometry.Vector3D(jNormal.SurfaceNormalOut.X, jNormal.SurfaceNormalOut.Y, jNormal.SurfaceNormalOut.Z)
            };
            return sp;
        }

        #region Face Geometry
        /// <summary>
        /// Builds a plane patch from the trimmed-patch data: CountU and CountV are copied, and the
        /// control points of every trim curve in external loops are appended in loop and curve
        /// order to one flat point list, ignoring other loop types. For one external loop with
        /// curves of 3 and 2 control points, PointList3D gets 5 points.
        /// </summary>
        private void BuildPlanePatch(Face face, JsonGeometry jgeometry)
        {
            SurfacePlanePatch pp = new SurfacePlanePatch { CountU = jgeometry.TrimmedPatch.CountU, CountV = jgeometry.TrimmedPatch.CountV };
            face.Geometry = pp;
            pp.Face = face;

            for (int i = 0; i < jgeometry.TrimmedPatch.TrimLoops.Count; i++)
            {
                JsonTrimLoop tl = jgeometry.TrimmedPatch.TrimLoops[i];
                if (tl.TrimType == JsonTrimType.External)
                {
                    for (int j = 0; j < tl.TrimCurves.Count; j++)
                    {
                        JsonTrimCurve tc = tl.TrimCurves[j];
                        for (int k = 0; k < tc.CtrlPts.Count; k++)
                        {
                            JsonPoint ptc = tc.CtrlPts[k];
                            pp.PointList3D.Add(new Point3DS(ptc.X, ptc.Y, ptc.Z));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a NURBS patch and its trim curves; with no control-point rows the face is left
        /// without geometry.
        /// </summary>
        private void BuildTrimmedPatch(Face face, JsonGeometry jgeometry)
        {
            if (jgeometry.TrimmedPatch.ControlPoints.Count <= 0) return;

            SurfaceTrimmedPatch pp = new SurfaceTrimmedPatch { CountU = jgeometry.TrimmedPatch.CountU, CountV = jgeometry.TrimmedPatch.CountV };
            face.Geometry = pp;
            pp.Face = face;

            // Build NURBS surface
            pp.DegreeU = jgeometry.TrimmedPatch.DegreeU;
            pp.DegreeV = jgeometry.TrimmedPatch.DegreeV;
            pp.KnotU = jgeometry.TrimmedPatch.KnotU;
            pp.KnotV = jgeometry.TrimmedPatch.KnotV;
            pp.Weights = jgeometry.TrimmedPatch.Weights;

            var rows = jgeometry.TrimmedPatch.ControlPoints.Count;
            // The column count comes from the first row, so every row must have at least that many
            // points and extra points in longer rows are not copied. For 4 rows of 3 points the
            // grid is 4 by 3.
            var cols = jgeometry.TrimmedPatch.ControlPoints[0].Count;
            pp.ControlPoints = new Point3DS[rows][];
            for (int row = 0; row < rows; row++)
            {
                var jsonRow = jgeometry.TrimmedPatch.ControlPoints[row];
                pp.ControlPoints[row] = new Point3DS[cols];
                var controlRow = pp.ControlPoints[row]; 
                
                for (int col = 0; col < cols; col++)
                {
                    var jp = jsonRow[col];
                    controlRow[col] = new Point3DS(jp.X, jp.Y, jp.Z);
                } 
            }
            // The surface is created only after degrees, knots, weights and the control grid are
            // all set.
            pp.CreateNurbsSurface();

            // Build trim curves
            var jLoops = jgeometry.TrimmedPatch.TrimLoops;
            // All loops go into one TrimCurves list, so the split into loops is not kept; trim
            // curves with no control points are skipped.
            for (int i = 0; i < jLoops.Count; i++)
            {
                JsonTrimLoop jLoop = jLoops[i];
                for (int j = 0; j < jLoop.TrimCurves.Count; j++)
                {
                    JsonTrimCurve jTCurve = jLoop.TrimCurves[j];
                    CurveUV curve = new CurveUV();
                    var uvPoints = new List<Point3DS>();
                    for (int k = 0; k < jTCurve.CtrlPts.Count; k++)
                    {
                        JsonPoint jp = jTCurve.CtrlPts[k];
                        uvPoints.Add(new Point3DS(jp.X, jp.Y, jp.Z));
                    }
                    if (jTCurve.CtrlPts.Count > 0)
                    {
                        curve.CreateNurbs(jTCurve.Degree, jTCurve.Knots, uvPoints, jTCurve.Weights);
                        pp.TrimCurves.Add(curve);
                    }
                }
            }
        }
        #endregion Face Geometry
        #endregion json to geometry model factory methods

        #region members

        DateTime _startTime;

        /// <summary>
        /// Geometry parts of the opened panels by the name of their parent.
        /// </summary>
        private Dictionary<string, GeometryPart> _panelDictionary = new Dictionary<string, GeometryPart>();
        /// <summary>
        /// Model-tree surfaces from OpenJsonFiles; BuildSurface searches them by name from worker
        /// threads without changing the list.
        /// </summary>
        private List<Surface> _surfacesFromConcept;
        private bool _isLoading;

        private JsonGeometryPartManager _jsonPart;
        #endregion members
    }
}
