/*
 * Splits the edge network of a Surface into faces by walking closed loops. FindFaces wraps every
 * surface edge in a FaceFinderEdge, marks loose edges, builds a FaceFinderVertex with sorted edges
 * and a projection plane for each vertex, and then starts a walk from each edge in each of two
 * senses. A walk turns to the neighbouring edge in the vertex's sorted order and may flip its
 * sense where the planes of two vertices disagree. Each closed loop becomes a face through
 * Surface.CreateFace, and its edges leave the sense set they were walked in, so an edge can join
 * at most one face per sense. The edge and vertex maps, the two sense sets and the avoid list are
 * state shared by all these steps.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Model.FaceFinder;

public sealed class FaceFinder
{
  /// <summary>
  /// Filled with Dictionary.Add, so registering the same edge twice throws; an instance can prepare
  /// its edges only once, whether through FindFaces or RemoveLooseEdgesFromFaces.
  /// </summary>
  private readonly Dictionary<Edge, FaceFinderEdge> edges = new Dictionary<Edge, FaceFinderEdge>();
  /// <summary>
  /// Edges still free to be walked with sense true; DetectFaceFromEdge removes an edge once a face
  /// claims it in this sense. It starts with every edge, and DetectAllLooseEdges iterates it as the
  /// full edge list.
  /// </summary>
  private readonly HashSet<FaceFinderEdge> faceFinderEdgesSenseTrue = new HashSet<FaceFinderEdge>();
  /// <summary>
  /// Counterpart of the sense-true set; between them, each edge can be used by one face per walking
  /// sense.
  /// </summary>
  private readonly HashSet<FaceFinderEdge> faceFinderEdgesSenseFalse = new HashSet<FaceFinderEdge>();
  /// <summary>
  /// Filled by CreateProjectionPlanesAndSortEdges; DetectFace indexes it directly, so walks can run
  /// only after that step.
  /// </summary>
  private readonly Dictionary<Vertex, FaceFinderVertex> vertices = new Dictionary<Vertex, FaceFinderVertex>();
  /// <summary>
  /// Vertices where no later walk may start; DetectFace adds to it during walks and rejects starts
  /// found here, and only the second pass of DetectFacesFromEdges clears it.
  /// </summary>
  private readonly HashSet<Vertex> startVerticesToAvoid = new HashSet<Vertex>();
  /// <summary>
  /// Read once when the type is initialised, so a later change of log level is not seen here.
  /// </summary>
  private static readonly bool _isDebugLogEnabled = Commons.Plugin.Service.LogService.Log.IsDebugEnabled;
  public const double EdgeDirectionAngleTolerance = 2;

  public Surface Surface { get; set; }

  /// <summary>
  /// The steps keep this order because FaceFinderVertex is built from the edges map, and the walks
  /// read the loose flags, SwapEnds and the reordered list. Without a Surface nothing happens.
  /// </summary>
  public void FindFaces()
  {
    if (Surface == null)
    {
      return;
    }

    // Copying lets CreateProjectionPlanesAndSortEdges reorder the list without touching
    // Surface.Edges.
    var Edges = new List<Edge>();
    Edges.AddRange(Surface.Edges);
    CreateFaceFinderEdges(Edges);
    DetectAllLooseEdges();
    CreateProjectionPlanesAndSortEdges(Edges);

    // The first pass caps loops at 4 edges, so triangles and quadrilaterals claim their edges
    // before longer loops are tried. The unlimited pass is skipped only when a face creation
    // failed on a surface with fewer than 5 edges.
    DetectFacesFromEdges(Edges, 4, out bool doAnotherAttempt);
    if (doAnotherAttempt)
    {
      DetectFacesFromEdges(Edges, int.MaxValue, out _);
    }

    // Fallback when no face exists: a single face is made only if all edges chain into one loop;
    // for example, 6 edges forming a 6-edge loop give one face, but a loop through 5 of 6 edges
    // gives none.
    if (Surface.Faces.Count <= 0 && Edges.Count > 0)
    {
      var connectedloop = EdgeListExtensions.ToConnectedLoop(Edges);
      if (connectedloop.Count == Edges.Count)
      {
        Surface.CreateFace(connectedloop);
      }
    }
  }

  /// <summary>
  ///   Removes loose edges from faces (for faces that already exist).
  /// </summary>
  public void RemoveLooseEdgesFromFaces()
  {
    if (Surface == null || Surface.Faces.Count <= 0)
    {
      return;
    }

    var Edges = new List<Edge>();
    Edges.AddRange(Surface.Edges);
    CreateFaceFinderEdges(Edges);
    DetectAllLooseEdges();

    // Each loose edge is detached on both sides, from the face's edge list and from the edge's own
    // face record; ToArray takes a snapshot so the list can shrink during the loop.
    foreach (var face in Surface.Faces)
    {
      foreach (var e in face.Edges.ToArray())
      {
        if (edges[e].IsLoose)
        {
          face.Edges.Remove(e);
          e.RemoveFace(face);
        }
      }
    }
  }

  /// <summary>
  ///   Creates projection planes and sorted edges.
  /// </summary>
  /// <param name="Edges">Edges.</param>
  private void CreateProjectionPlanesAndSortEdges(List<Edge> Edges)
  {
    Surface.NumberOfDifficultVertices = 0;
    foreach (var vertex in Surface.Vertices)
    {
      var ffv = new FaceFinderVertex(vertex, edges);
      if (ffv.IsDifficultVertex)
      {
        Surface.NumberOfDifficultVertices++;
        // Each edge at a difficult vertex is set up so that its walk starts at this vertex. An
        // edge starting here gets SwapEnds, while an edge ending here already starts its walk at
        // its End. Moving it to the front of the list makes these walks run before all others.
        foreach (var e in vertex.Edges)
        {
          if (Edges.Contains(e))
          {
            if (e.Start == vertex)
            {
              edges[e].SwapEnds = true;
            }

            Edges.Remove(e);
            Edges.Insert(0, e);
          }
        }
      }

      vertices.Add(vertex, ffv);
    }

    //Swap ends for edges at poorly defined vertices
    foreach (var ffEdge in edges)
    {
      var startVertex = vertices[ffEdge.Key.Start];
      var endVertex = vertices[ffEdge.Key.End];

      // Walks need a defined plane at their first vertex, so an edge whose Start has a plane and
      // whose End has none is reversed; edges touching a difficult vertex keep the choice made
      // above.
      if (!startVertex.IsDifficultVertex && !endVertex.IsDifficultVertex && startVertex.IsPlaneDefined && !endVertex.IsPlaneDefined)
      {
        ffEdge.Value.SwapEnds = true;
      }
    }

    if (_isDebugLogEnabled)
    {
      foreach (var ffv in vertices)
      {
        if (ffv.Value.IsPlaneDefined)
        {
          LogService.Debug("FaceFinderVertex: " + ffv.Key.Name + " X: " + ffv.Key.Point.X + " Y: " +
                                           ffv.Key.Point.Y + " Z: " + ffv.Key.Point.Z + " Plane vector : " + ffv.Value.Plane.Normal);
        }
        else
        {
          LogService.Debug("FaceFinderVertex: " + ffv.Key.Name + " X: " + ffv.Key.Point.X + " Y: " +
                                           ffv.Key.Point.Y + " Z: " + ffv.Key.Point.Z);
        }

        foreach (var ffe in ffv.Value.SortedEdges)
        {
          Vertex otherSide = ffe.Edge.Start == ffv.Key ? ffe.Edge.End : ffe.Edge.Start;
          LogService.Debug("Sorted Edge: " + ffe.Edge.Name + " Other End: " + otherSide + " Angle prev: " + ffe.AngleToPrevious + " Angle next: " + ffe.AngleToNext);
        }
      }
    }
  }

  /// <summary>
  /// Every edge enters both sense sets, so each starts out walkable in either direction.
  /// </summary>
  private void CreateFaceFinderEdges(List<Edge> Edges)
  {
    foreach (Edge edge in Edges)
    {
      var ff = new FaceFinderEdge(edge);

      edges.Add(edge, ff);
      faceFinderEdgesSenseTrue.Add(ff);
      faceFinderEdgesSenseFalse.Add(ff);
    }
  }

  /// <summary>
  ///   Sets the IsLoose property to true in edges that are connected to another edge that's IsLoose.
  /// </summary>
  private void DetectAllLooseEdges()
  {
    // Marking one edge can leave a neighbour as the last unflagged edge at a vertex, and that
    // neighbour is then flagged in turn. For example, with a chain A-B-C hanging off a ring at C,
    // A-B is loose because A has one edge, B-C is then the only unflagged edge at B, and at C two
    // ring edges remain, so propagation stops.
    foreach (FaceFinderEdge ff in faceFinderEdgesSenseTrue)
    {
      if (!ff.IsLoose && IsLoose(ff))
      {
        ff.IsLoose = true;
        CheckIfConnectedEdgeIsLooseRecursive(ff);
      }
    }
  }

  /// <summary>
  /// Recursion depth grows with the length of a dangling chain.
  /// </summary>
  private void CheckIfConnectedEdgeIsLooseRecursive(FaceFinderEdge ffEdge)
  {
    CheckLooseEdgesAtVertex(ffEdge.Edge.Start);
    CheckLooseEdgesAtVertex(ffEdge.Edge.End);
  }

  private void CheckLooseEdgesAtVertex(Vertex vertex)
  {
    // Exactly one unflagged edge left at the vertex gets flagged, and its ends are checked next;
    // zero, two or more stop the propagation here.
    List<Edge> notLooseEdges = vertex.Edges.Where(e => !edges[e].IsLoose).ToList();

    if (notLooseEdges.Count == 1)
    {
      Edge edge = notLooseEdges.First();
      FaceFinderEdge ffEdge = edges[edge];
      ffEdge.IsLoose = true;

      CheckIfConnectedEdgeIsLooseRecursive(ffEdge);
    }
  }

  /// <summary>
  /// Starts a walk from each includable edge, in the order of the Edges list, for each sense whose
  /// set still holds it. With the cap 4 the loop breaks at i = 1, so only one pass runs; the
  /// unlimited call makes two passes, and the second clears the avoid list before every walk.
  /// doAnotherAttempt stays true unless a pass hit a failed face creation on a surface with fewer
  /// than 5 edges.
  /// </summary>
  private void DetectFacesFromEdges(List<Edge> Edges, int maxNumberOfEdgesPerFace, out bool doAnotherAttempt)
  {
    doAnotherAttempt = true;
    for (int i = 0; i < 2; i++)
    {
      if (i > 0 && maxNumberOfEdgesPerFace < 5)
      {
        break;
      }

      bool problem = false;
      foreach (var edge in Edges)
      {
        FaceFinderEdge ffE = edges[edge];
        if (IncludeEdge(ffE))
        {
          // Edge has sense true
          if (faceFinderEdgesSenseTrue.Contains(ffE))
          {
            // Clear avoid list
            if (i > 0)
            {
              startVerticesToAvoid.Clear();
            }

            // False only when CreateFace refused a loop; a walk that finds no loop is not a
            // problem.
            if (!DetectFaceFromEdge(ffE, true, maxNumberOfEdgesPerFace))
            {
              problem = true;
            }
          }

          // Edge has sense false
          if (faceFinderEdgesSenseFalse.Contains(ffE))
          {
            // Clear avoid list
            if (i > 0)
            {
              startVerticesToAvoid.Clear();
            }

            if (!DetectFaceFromEdge(ffE, false, maxNumberOfEdgesPerFace))
            {
              problem = true;
            }
          }
        }
      }
      if (problem && Edges.Count < 5)
      {
        doAnotherAttempt = false;
      }
    }
  }

  /// <summary>
  /// A loop needs at least two edges, so a one-edge result, from a walk that starts on its stop
  /// vertex, makes no face. After success each edge leaves the set for the sense it was recorded
  /// with. Returns false only when CreateFace fails, and the edges then stay available.
  /// </summary>
  private bool DetectFaceFromEdge(FaceFinderEdge faceFinderEdge, bool sense, int maxNumberOfEdgesPerFace)
  {
    Dictionary<FaceFinderEdge, bool> allEdgesInFace = DetectFace(faceFinderEdge, sense,
      maxNumberOfEdgesPerFace);

    if (allEdgesInFace is { Count: > 1 })
    {
      if (Surface.CreateFace(allEdgesInFace.Keys.Select(e => e.Edge).ToList()))
      {
        foreach (KeyValuePair<FaceFinderEdge, bool> ffEdge in allEdgesInFace)
        {
          if (ffEdge.Value)
          {
            faceFinderEdgesSenseTrue.Remove(ffEdge.Key);
          }
          else
          {
            faceFinderEdgesSenseFalse.Remove(ffEdge.Key);
          }
        }
      }
      else
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  ///   Returns true if the edge should be included when detecting a face.
  /// </summary>
  /// <param name="ffEdge">Edge to assess</param>
  /// <returns>true or false</returns>
  private static bool IncludeEdge(FaceFinderEdge ffEdge)
  {
    // An edge already bounding two faces has no free side left.
    if (ffEdge.Edge.NumberOfFaces >= 2)
    {
      return false;
    }

    return !IsLoose(ffEdge);
  }

  private static bool IsLoose(FaceFinderEdge ffEdge)
  {
    // The degree checks make this hold even before DetectAllLooseEdges has set the flag.
    return ffEdge.IsLoose || ffEdge.Edge.Start.Edges.Count == 1 || ffEdge.Edge.End.Edges.Count == 1;
  }

  /// <summary>
  /// Keeps the vertex's sorted order but drops edges IncludeEdge rejects, so rotation skips them; a
  /// vertex without a FaceFinderVertex yields an empty list, which TryFindNextEdge treats as a dead
  /// end.
  /// </summary>
  private List<FaceFinderEdge> GetAvailableEdgesAtVertex(Vertex vertex)
  {
    if (vertices.TryGetValue(vertex, out var ffVertex))
    {
      var availableEdges = new List<FaceFinderEdge>(ffVertex.SortedEdges.Count);

      foreach (var ffEdge in ffVertex.SortedEdges)
      {
        if (IncludeEdge(ffEdge))
        {
          availableEdges.Add(ffEdge);
        }
      }
      return availableEdges;

    }
    return new List<FaceFinderEdge>();
  }

  /// <summary>
  /// Returns the vertex's own SortedEdges list; the callers here only read it.
  /// </summary>
  private List<FaceFinderEdge> GetAllEdgesAtVertex(Vertex vertex)
  {
    if (vertices.TryGetValue(vertex, out var ffVertex))
    {
      return ffVertex.SortedEdges;
    }
    return new List<FaceFinderEdge>();
  }

  /// <summary>
  /// Walks from startEdge to its stop vertex, taking at each vertex the edge TryFindNextEdge picks
  /// for the current sense, and returns each loop edge with the sense it was recorded in. It
  /// returns null for an undefined start plane, an avoided start vertex, a dead end, a repeated
  /// edge, a revisited vertex off an isolated ring, or more edges than the cap.
  /// </summary>
  private Dictionary<FaceFinderEdge, bool> DetectFace(FaceFinderEdge startEdge, bool sense, int maxNumberOfEdgesPerFace)
  {
    if (startEdge == null)
    {
      return null;
    }

    var edgesInFace = new Dictionary<FaceFinderEdge, bool> { { startEdge, sense } };

    Vertex nextVertex = startEdge.Edge.End;
    Vertex stopVertex = startEdge.Edge.Start;

    if (nextVertex == null || stopVertex == null)
    {
      return null;
    }

    // With SwapEnds the walk goes from Start towards End, so an edge leaving a difficult vertex
    // begins its walk at that vertex.
    if (startEdge.SwapEnds)
    {
      nextVertex = startEdge.Edge.Start;
      stopVertex = startEdge.Edge.End;
    }

    Vertex startVertex = nextVertex;
    // Reused in the loop to tell whether the current vertex can judge sense; only such vertices
    // update previousVertex and the stored sorted neighbours.
    bool startVertexDefined = vertices[nextVertex].IsPlaneDefined;

    bool knuckledAtNextV = false;
    if (!startVertexDefined)
    {
      return null;
    }

    if (startVerticesToAvoid.Contains(nextVertex))
    {
      return null;
    }

    var currentEdge = startEdge;
    // Edges walked since the last vertex that could judge sense; ShouldFlipSense treats the first
    // and last as the edges leaving and entering the two compared vertices.
    var currentPotentialKnuckleEdges = new List<FaceFinderEdge> { currentEdge };

    if (_isDebugLogEnabled)
    {
      LogService.Debug("Edge added: " + currentEdge + " Sense: " + sense);
    }

    FaceFinderEdge previousSortedEdgeAtVertex = null;
    FaceFinderEdge nextSortedEdgeAtVertex = null;
    Vertex previousVertex = null;
    // The stop vertex is not in this set, so reaching it closes the loop, while reaching any
    // walked vertex counts as a revisit.
    var verticesInLoop = new HashSet<Vertex> { nextVertex };

    while (nextVertex != stopVertex)
    {
      currentEdge = TryFindNextEdge(nextVertex, ref sense, currentEdge);
      if (currentEdge == null || edgesInFace.ContainsKey(currentEdge))
      {
        return null;
      }

      if (startVertexDefined)
      {
        SetPreviousAndNextSortedEdgeAtVertex(nextVertex, currentEdge, sense, ref previousSortedEdgeAtVertex, ref nextSortedEdgeAtVertex, knuckledAtNextV);
      }

      // Each edge is recorded once: with the opposite sense if the walk leaves through its walk
      // end, otherwise after the step below, with the sense as updated there. For example, an edge
      // A→B walked from B is recorded here with !sense.
      if (IsVertexAtEdgeEnd(currentEdge, nextVertex))
      {
        AddEdgeToFace(currentEdge, edgesInFace, !sense);
      }

      if (startVertexDefined)
      {
        previousVertex = nextVertex;
        currentPotentialKnuckleEdges.Clear();
      }

      currentPotentialKnuckleEdges.Add(currentEdge);
      nextVertex = currentEdge.Edge.GetOtherVertex(nextVertex);


      if (verticesInLoop.Contains(nextVertex))
      {
        // A revisit is allowed only when the vertex lies on a closed chain whose other vertices
        // have two edges each.
        if (!IsIsolatedEdgeLoopStartingAtVertex(nextVertex))
        {
          string baseString = GetErrorBaseString();

          LogService.Debug(baseString + "Already found vertex different from the expected stop vertex was hit." +
                                           "\r\nStartEdge: " + startEdge + "\r\nVertex: " + nextVertex);
          return null;
        }
      }

      verticesInLoop.Add(nextVertex);

      // Vertices that cannot judge sense, such as a straight two-edge pass-through, are crossed
      // without changing sense, and their edges pile up in currentPotentialKnuckleEdges.
      startVertexDefined = CanBeUsedForComparingSense(nextVertex, currentEdge, previousSortedEdgeAtVertex, out knuckledAtNextV);

      if (startVertexDefined)
      {
        FaceFinderEdge prevEdge = null;
        FaceFinderEdge nxtEdge = null;

        // The ref arguments are crossed: nxtEdge receives the previous sorted neighbour and
        // prevEdge the next, and they reach ShouldFlipSense as nxtOppEdge and nxtEdge.
        SetPreviousAndNextSortedEdgeAtVertex(nextVertex, currentEdge, sense,
          ref nxtEdge, ref prevEdge, knuckledAtNextV);

        if (ShouldFlipSense(vertices[previousVertex], vertices[nextVertex],
          currentPotentialKnuckleEdges, previousSortedEdgeAtVertex,
          nextSortedEdgeAtVertex, prevEdge, nxtEdge))
        {
          sense = !sense;
        }
      }
      else if (nextVertex.Edges.Count == 2 && nextVertex != startVertex)
      {
        // A two-edge vertex that could not judge sense, other than this walk's start, is barred as
        // a start for later walks.
        startVerticesToAvoid.Add(nextVertex);
      }

      if (IsVertexAtEdgeEnd(currentEdge, nextVertex))
      {
        AddEdgeToFace(currentEdge, edgesInFace, sense);
      }

      // Checked after every step, so with cap 4 a walk aborts as soon as a fifth edge is recorded.
      if (edgesInFace.Count > maxNumberOfEdgesPerFace)
      {
        if (_isDebugLogEnabled)
        {
          LogService.Debug("Reached max number of edges per face");
        }

        return null;
      }
    }

    return edgesInFace;
  }

  private static void AddEdgeToFace(FaceFinderEdge edge, Dictionary<FaceFinderEdge, bool> edgesInFace, bool sense)
  {
    edgesInFace.Add(edge, sense);

    if (_isDebugLogEnabled)
    {
      LogService.Debug("Edge added: " + edge + " Sense: " + sense);
    }
  }

  /// <summary>
  /// The walk end is End normally and Start when SwapEnds is set.
  /// </summary>
  private static bool IsVertexAtEdgeEnd(FaceFinderEdge edge, Vertex nextV)
  {
    return (!edge.SwapEnds && nextV == edge.Edge.End) || (edge.SwapEnds && nextV == edge.Edge.Start);
  }

  /// <summary>
  /// Picks the includable edge after previousEdgeInFace in sorted order for sense true, or before
  /// it for sense false, wrapping round; for example, with available [A, B, C], arriving on C with
  /// sense true gives A. Returns null with one or no available edge, or when the arriving edge is
  /// not available here.
  /// </summary>
  private FaceFinderEdge TryFindNextEdge(Vertex vertex, ref bool sense, FaceFinderEdge previousEdgeInFace)
  {
    var edgesAtVertex = GetAvailableEdgesAtVertex(vertex);
    int numberOfEdgesAtVertex = edgesAtVertex.Count;

    var allEdgesAtVertex = GetAllEdgesAtVertex(vertex);
    int numberOfAllEdgesAtVertex = allEdgesAtVertex.Count;

    if (numberOfEdgesAtVertex <= 1)
    {
      return null;
    }

    int indexInListOfAvailableEdgesAtVertex = edgesAtVertex.IndexOf(previousEdgeInFace);
    int indexInListOfAllEdgesAtVertex = allEdgesAtVertex.IndexOf(previousEdgeInFace);
    if (indexInListOfAvailableEdgesAtVertex < 0)
    {
      return null;
    }

    FaceFinderEdge nextEdge;
    if (numberOfEdgesAtVertex == 2)
    {
      nextEdge = edgesAtVertex.First(e => e != previousEdgeInFace);
      // When there are more edges at the actual vertex than the two we're working with we must check that next edge is back to back with previous edge.
      if (numberOfAllEdgesAtVertex > numberOfEdgesAtVertex)
      {
        FaceFinderEdge currentEdge;
        int searchIndex = indexInListOfAllEdgesAtVertex;
        if (sense)
        {
          do
          {
            if (searchIndex == numberOfAllEdgesAtVertex - 1)
            {
              currentEdge = allEdgesAtVertex[0];
              searchIndex = 0;
            }
            else
            {
              currentEdge = allEdgesAtVertex[searchIndex + 1];
              searchIndex += 1;
            }
          } while (currentEdge.IsLoose && currentEdge != previousEdgeInFace);
        }
        else
        {
          do
          {
            if (searchIndex == 0)
            {
              currentEdge = allEdgesAtVertex[numberOfAllEdgesAtVertex - 1];
              searchIndex = numberOfAllEdgesAtVertex - 1;
            }
            else
            {
              currentEdge = allEdgesAtVertex[searchIndex - 1];
              searchIndex -= 1;
            }
          } while (currentEdge.IsLoose && currentEdge != previousEdgeInFace);
        }

        // The search stops at the first edge not flagged loose, or back at the previous edge. If
        // it meets a non-loose edge other than the chosen one, an excluded edge lies between them
        // and the sense flips. For example, with sorted [A, B, C], available A and C, and arrival
        // on A with sense true, the search meets B, B ≠ C, so sense flips.
        if (!currentEdge.IsLoose && currentEdge != nextEdge)
        {
          sense = !sense;
        }
      }
    }
    else
    {
      if (sense)
      {
        if (indexInListOfAvailableEdgesAtVertex == numberOfEdgesAtVertex - 1)
        {
          nextEdge = edgesAtVertex[0];
        }
        else
        {
          nextEdge = edgesAtVertex[indexInListOfAvailableEdgesAtVertex + 1];
        }
      }
      else if (indexInListOfAvailableEdgesAtVertex == 0)
      {
        nextEdge = edgesAtVertex[numberOfEdgesAtVertex - 1];
      }
      else
      {
        nextEdge = edgesAtVertex[indexInListOfAvailableEdgesAtVertex - 1];
      }
    }

    return nextEdge;
  }

  /// <summary>
  /// Stores the cyclic neighbours of selectedEdge in the full sorted order, swapped for sense
  /// false. For example, with [A, B, C, D] and B selected, sense true gives A and C, and sense
  /// false gives C and A. At two or fewer edges the outputs are kept, unless a knuckle clears them.
  /// </summary>
  private void SetPreviousAndNextSortedEdgeAtVertex(Vertex vertex, FaceFinderEdge selectedEdge, bool sense,
    ref FaceFinderEdge previousSortedEdgeAtVertex, ref FaceFinderEdge nextSortedEdgeAtVertex, bool knuckledAtNextV)
  {
    if (selectedEdge == null || !vertices[vertex].IsPlaneDefined)
    {
      return;
    }

    var allEdgesAtVertex = GetAllEdgesAtVertex(vertex);
    int numberOfAllEdgesAtVertex = allEdgesAtVertex.Count;
    int selectedEdgeIndex = allEdgesAtVertex.IndexOf(selectedEdge);

    if (numberOfAllEdgesAtVertex > 2)
    {
      if (sense)
      {
        if (selectedEdgeIndex == 0)
        {
          previousSortedEdgeAtVertex = allEdgesAtVertex[numberOfAllEdgesAtVertex - 1];
        }
        else
        {
          previousSortedEdgeAtVertex = allEdgesAtVertex[selectedEdgeIndex - 1];
        }

        if (selectedEdgeIndex == numberOfAllEdgesAtVertex - 1)
        {
          nextSortedEdgeAtVertex = allEdgesAtVertex[0];
        }
        else
        {
          nextSortedEdgeAtVertex = allEdgesAtVertex[selectedEdgeIndex + 1];
        }
      }
      else
      {
        if (selectedEdgeIndex == numberOfAllEdgesAtVertex - 1)
        {
          previousSortedEdgeAtVertex = allEdgesAtVertex[0];

        }
        else
        {
          previousSortedEdgeAtVertex = allEdgesAtVertex[selectedEdgeIndex + 1];
        }

        if (selectedEdgeIndex == 0)
        {
          nextSortedEdgeAtVertex = allEdgesAtVertex[numberOfAllEdgesAtVertex - 1];
        }
        else
        {
          nextSortedEdgeAtVertex = allEdgesAtVertex[selectedEdgeIndex - 1];
        }
      }
    }
    else if (knuckledAtNextV)
    {
      previousSortedEdgeAtVertex = null;
      nextSortedEdgeAtVertex = null;
    }
  }

  /// <summary>
  /// A vertex with a defined plane judges sense if it has more than two edges, or if it has two
  /// usable edges meeting at a knuckle, which needs a known previous sorted neighbour.
  /// </summary>
  private bool CanBeUsedForComparingSense(Vertex vertex, FaceFinderEdge currentEdge, FaceFinderEdge previousSortedEdgeAtVertex,
    out bool knuckleAtVertex)
  {
    knuckleAtVertex = false;

    if (!vertices.TryGetValue(vertex, out var ffVertex) || !ffVertex.IsPlaneDefined)
    {
      return false;
    }

    if (ffVertex.SortedEdges.Count > 2)
    {
      return true;
    }

    var availableEdges = GetAvailableEdgesAtVertex(ffVertex.Vertex);

    if (availableEdges.Count == 2 && previousSortedEdgeAtVertex != null)
    {
      Vector3D currentV = currentEdge.GetEdgeDirectionFromVertex(ffVertex.Vertex);
      Vector3D nextV = availableEdges.First(e => e != currentEdge).GetEdgeDirectionFromVertex(vertex);

      var angle = Vector3D.AngleBetween(currentV, nextV);

      // Both directions point away from the vertex, so a straight pass gives about 180; a
      // right-angled corner gives 90, below 175, and is a knuckle, while a NaN angle is not.
      if (!double.IsNaN(angle) && angle < 175)
      {
        knuckleAtVertex = true;
        return true;
      }
    }
    else if (availableEdges.Count > 2)
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Follows each edge at v through vertices with exactly two edges and is true if a chain returns
  /// to v; for example, a square ring v-a-b-c returns to v, while a chain meeting a three-edge
  /// vertex stops.
  /// </summary>
  private static bool IsIsolatedEdgeLoopStartingAtVertex(Vertex v)
  {
    foreach (Edge edge in v.Edges)
    {
      Vertex nextVertex = edge.GetOtherVertex(v);
      Edge currentEdge = edge;
      while (nextVertex != null && nextVertex != v && nextVertex.Edges.Count == 2)
      {
        currentEdge = nextVertex.Edges.FirstOrDefault(e => e != currentEdge);
        nextVertex = currentEdge?.GetOtherVertex(nextVertex);

        if (nextVertex == v)
        {
          return true;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Planes that are nearly coplanar flip when their normals point opposite ways. Otherwise each
  /// end's edge direction is crossed with its normal, and the resulting in-plane perpendiculars are
  /// compared. A degenerate first normal never flips, and a degenerate second normal is replaced by
  /// the first vertex's plane, which persists in that FaceFinderVertex for later walks.
  /// </summary>
  private static bool ShouldFlipSense(FaceFinderVertex vertex1, FaceFinderVertex vertex2,
    IReadOnlyCollection<FaceFinderEdge> connectingEdges, FaceFinderEdge prevEdge,
    FaceFinderEdge prevOppEdge, FaceFinderEdge nxtEdge, FaceFinderEdge nxtOppEdge)
  {
    Vector3D prevPlNorm = vertex1.Plane.Normal;
    Vector3D nextPlNorm = vertex2.Plane.Normal;

    if (double.IsNaN(prevPlNorm.LengthSquared) || prevPlNorm.LengthSquared < Tolerance.SnapSquared)
    {
      return false;
    }

    if (double.IsNaN(nextPlNorm.LengthSquared) || nextPlNorm.LengthSquared < Tolerance.SnapSquared)
    {
      vertex2.Plane = vertex1.Plane;
      return false;
    }

    bool senseFlipRotation;
    bool senseFlipAngle;

    double angle = Vector3D.AngleBetween(prevPlNorm, nextPlNorm);

    if (AreVertexPlanesAlmostEqual(vertex1, vertex2, 3))
    {
      if (vertex1.IsDifficultVertex || vertex2.IsDifficultVertex)
      {
        // At difficult vertices a normal angle between 40 and 140 lets the neighbour-edge check
        // below refine the result.
        senseFlipAngle = angle > 40 && angle < 140;
        senseFlipRotation = angle > 90;
      }
      else
      {
        return angle > 90;
      }
    }
    else
    {
      Vector3D dir1 = connectingEdges.First().GetEdgeDirectionFromVertex(vertex1.Vertex);
      Vector3D dir2 = connectingEdges.Last().GetEdgeDirectionIntoVertex(vertex2.Vertex);
      Vector3D dir1X = Vector3D.CrossProduct(dir1, prevPlNorm);
      Vector3D dir2X = Vector3D.CrossProduct(dir2, nextPlNorm);
      double edgeAngle = Vector3D.AngleBetween(dir1X, dir2X);
      senseFlipAngle = edgeAngle > 40 && edgeAngle < 140;

      // An edge angle within a degree of 90 cannot tell the sides apart, so the normals decide;
      // 90.4 falls back to them, while 120 flips.
      if (edgeAngle is < 91 and > 89)
      {
        senseFlipRotation = angle > 90;
      }
      else
      {
        senseFlipRotation = edgeAngle > 90;
      }
    }

    // Each neighbour's direction is crossed with the unit axis from vertex1 to vertex2 to find its
    // side of the axis. Same-side pairings (prev with nxt, prevOpp with nxtOpp) are then compared
    // with crossed pairings.
    if (nxtEdge != null && nxtOppEdge != null && prevEdge != null && prevOppEdge != null && senseFlipAngle && connectingEdges.Count > 0)
    {
      bool canContinue = true;

      var axis = (Vector3DS)new Vector3D(vertex2.Vertex.Point.X - vertex1.Vertex.Point.X, vertex2.Vertex.Point.Y - vertex1.Vertex.Point.Y, vertex2.Vertex.Point.Z - vertex1.Vertex.Point.Z);
      axis.Normalize();

      Vector3D dirIn = prevEdge.GetEdgeDirectionFromVertex(vertex1.Vertex);
      double angleIn = vertex1.GetProjectedAngleBetweenEdges(connectingEdges.First(), prevEdge);

      Vector3D dirOut = nxtEdge.GetEdgeDirectionFromVertex(vertex2.Vertex);
      double angleOut = vertex2.GetProjectedAngleBetweenEdges(connectingEdges.Last(), nxtEdge);

      var cpIn = Vector3D.CrossProduct((Vector3D)axis, dirIn);

      // A direction nearly along the axis shows no side, so a direction sampled part way along the
      // edge is used instead.
      if (cpIn.LengthSquared < Tolerance.SnapSquared)
      {
        dirIn = prevEdge.GetEdgeDirectionSlightlyAwayFromVertex(vertex1.Vertex);
        cpIn = Vector3D.CrossProduct((Vector3D)axis, dirIn);
      }

      var cpOut = Vector3D.CrossProduct((Vector3D)axis, dirOut);
      if (cpOut.LengthSquared < Tolerance.SnapSquared)
      {
        dirOut = nxtEdge.GetEdgeDirectionSlightlyAwayFromVertex(vertex2.Vertex);
        cpOut = Vector3D.CrossProduct((Vector3D)axis, dirOut);
      }
      var angleDir = Vector3D.AngleBetween(cpIn, cpOut);
      if (double.IsNaN(angleDir))
      {
        canContinue = false;
      }

      Vector3D dirInOpp = prevOppEdge.GetEdgeDirectionFromVertex(vertex1.Vertex);
      double angleInOpp = vertex1.GetProjectedAngleBetweenEdges(connectingEdges.First(), prevOppEdge);

      Vector3D dirOutOpp = nxtOppEdge.GetEdgeDirectionFromVertex(vertex2.Vertex);
      double angleOutOpp = vertex2.GetProjectedAngleBetweenEdges(connectingEdges.Last(), nxtOppEdge);

      var cpInOpp = Vector3D.CrossProduct((Vector3D)axis, dirInOpp);

      if (cpInOpp.LengthSquared < Tolerance.SnapSquared)
      {
        dirInOpp = prevOppEdge.GetEdgeDirectionSlightlyAwayFromVertex(vertex1.Vertex);
        cpInOpp = Vector3D.CrossProduct((Vector3D)axis, dirInOpp);
      }

      var cpOutOpp = Vector3D.CrossProduct((Vector3D)axis, dirOutOpp);
      if (cpOutOpp.LengthSquared < Tolerance.SnapSquared)
      {
        dirOutOpp = nxtOppEdge.GetEdgeDirectionSlightlyAwayFromVertex(vertex2.Vertex);
        cpOutOpp = Vector3D.CrossProduct((Vector3D)axis, dirOutOpp);
      }

      var angleDirOpp = Vector3D.AngleBetween(cpIn, cpOutOpp);
      if (double.IsNaN(angleDirOpp))
      {
        canContinue = false;
      }

      var angleValueCp = Vector3D.AngleBetween(cpInOpp, cpOut);
      if (double.IsNaN(angleValueCp))
      {
        canContinue = false;
      }

      var angleValueCpOpp = Vector3D.AngleBetween(cpInOpp, cpOutOpp);
      if (double.IsNaN(angleValueCpOpp))
      {
        canContinue = false;
      }

      if (canContinue)
      {
        // Products of the sines of the projected angles weight each pairing. When both pairings
        // are above 0.5 and within 0.05 of each other the smaller angle is used, otherwise the
        // heavier pairing's angle.
        double sinIn = Math.Abs(Math.Sin(angleIn) * Math.Sin(angleOut));
        double sinOpp = Math.Abs(Math.Sin(angleInOpp) * Math.Sin(angleOutOpp));
        double sinIn2 = Math.Abs(Math.Sin(angleIn) * Math.Sin(angleOutOpp));
        double sinOut2 = Math.Abs(Math.Sin(angleInOpp) * Math.Sin(angleOut));

        double angleValueCpChosen = Math.Min(angleDir, angleValueCpOpp);

        if (!(Math.Abs(sinIn - sinOpp) < 0.05 && Math.Min(sinIn, sinOpp) > 0.5))
        {
          angleValueCpChosen = sinIn > sinOpp ? angleDir : angleValueCpOpp;
        }

        double angleDirChosen = Math.Min(angleValueCp, angleDirOpp);
        if (!(Math.Abs(sinIn2 - sinOut2) < 0.05 && Math.Min(sinIn2, sinOut2) > 0.5))
        {
          angleDirChosen = sinIn2 > sinOut2 ? angleDirOpp : angleValueCp;
        }

        // The refinement overrides only when both pairings have weight and the normals are within
        // 20 of perpendicular; it flips when the same-side angle exceeds the crossed one.
        if (Math.Max(sinIn, sinOpp) > 0.05 && Math.Max(sinIn2, sinOut2) > 0.05 && Math.Abs(angle - 90) < 20)
        {
          senseFlipRotation = angleValueCpChosen > angleDirChosen;
        }
      }
    }

    return senseFlipRotation;
  }

  /// <summary>
  /// Also requires the segment between the vertices to be perpendicular to the first normal within
  /// tolerance; for example, with tolerance 3, normals 178 apart and a segment at 89 to the normal
  /// pass.
  /// </summary>
  private static bool AreVertexPlanesAlmostEqual(FaceFinderVertex vertex1, FaceFinderVertex vertex2, double toleranceInDegrees)
  {
    var dir = vertex2.Vertex.Point.Point3D - vertex1.Vertex.Point.Point3D;

    var angle = Vector3D.AngleBetween(vertex1.Plane.Normal, vertex2.Plane.Normal);
    if (Math.Abs(angle) < toleranceInDegrees || Math.Abs(angle - 180) < toleranceInDegrees)
    {
      return Math.Abs(Vector3D.AngleBetween(dir, vertex1.Plane.Normal) - 90) < toleranceInDegrees;
    }

    return false;
  }

  /// <summary>
  /// A null Surface leaves the name empty in the prefix.
  /// </summary>
  private string GetErrorBaseString()
  {
    return "FaceFinder on " + Surface?.Name + ": ";
  }
}
