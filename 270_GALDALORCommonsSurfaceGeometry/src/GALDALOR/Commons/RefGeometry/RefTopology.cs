/*
 * Builds and keeps a reference topology of shared RefVertex, RefEdge and RefFace objects over the
 * surfaces of one GeometryPart, and runs the curve-insertion and splitting operations that reshape
 * those surfaces. Surfaces come in through Add, AddRange or CopyFrom. OnSurfaceAdded then either
 * registers every face at once (trimmed-patch surfaces) or calls GenerateTopologyFromSurface,
 * which runs AddEdgesAndVertices before AddFaces. AddFaces looks up each face edge's RefEdge
 * through Edge.RefId, so edges must be registered first. The split and curve methods usually clear
 * the topology, change the surfaces' curves, prepare the surfaces and rebuild everything through
 * PostProcess3DTopologySolver. The vertex collection, the edge and face dictionaries, the
 * collected _curves list and the split history are shared by all of these paths.
 */
using System.Runtime.Serialization;

namespace GALDALOR.Commons.RefGeometry
{
	#region using

	using OBBEBEX.One.Geometry;
	using GALDALOR.Commons.Plugin.Model;
	using GALDALOR.Commons.Plugin.Service;
	using GALDALOR.Commons.SurfaceGeometry;
	using GALDALOR.Commons.SurfaceGeometry.Helpers;
	using GALDALOR.Commons.SurfaceGeometry.Model;
	using GALDALOR.Commons.SurfaceGeometry.Model.FaceFinder;
	using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
	using GALDALOR.Commons.SurfaceGeometry.RefGeometry;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Threading.Tasks;

	#endregion

	/// <summary>
	/// Surface vertices and edges point back into this topology through RefId, which is the key
	/// used for lookups here. A RefId of -1 marks an element that is not yet, or no longer, part of
	/// the topology, and the methods below reset and reassign it as they rebuild.
	/// </summary>
	[Serializable]
	public class RefTopology : ISerializable
	{
		#region Fields

		// <topo element - ref element>, for a fixed topology there is no need to have a rebuild topology that can do the same thing.
		[NonSerialized]
		readonly IVertexCollection<RefVertex> _vertexCollection = new IVertexCollection<RefVertex>();
		/// <summary>
		/// Keyed by RefEdge.Id, the same value that AddEdgeToRefEdge writes into Edge.RefId of
		/// every surface edge it attaches, so _edgesDictionary[edge.RefId] finds the RefEdge that
		/// owns a surface edge.
		/// </summary>
		readonly Dictionary<int, RefEdge> _edgesDictionary = new Dictionary<int, RefEdge>();
		/// <summary>
		/// Keyed by RefFace.Id. New face ids are taken as the highest key plus one, so ids freed by
		/// RemoveRefFace below that maximum are not handed out again.
		/// </summary>
		readonly Dictionary<int, RefFace> _facesDictionary = new Dictionary<int, RefFace>();
		/// <summary>
		/// Curves gathered while topology is generated or split curves are inserted. Clear, the
		/// split methods and the post-process methods empty it, and GetCurvesForAcisTopology hands
		/// it out only when a transform function is set.
		/// </summary>
		readonly List<Curve> _curves = new List<Curve>();

		/// <summary>
		/// When true, edges that belong to no face are kept: OnSurfaceAdded turns off CleanupEdges
		/// on added surfaces, and the edge passes below also take face-less edges, which then get
		/// RefEdges too.
		/// </summary>
		[NonSerialized]
		private readonly bool _allowLooseEdges;

		/// <summary>
		/// When set, OnSurfaceAdded pre-processes curve references, InsertSplitCurve also handles
		/// UV-defined split data, and AddSplitCurveToSurface computes UV curves for new split
		/// pieces.
		/// </summary>
		[NonSerialized]
		GALDALOR.Commons.SurfaceGeometry.TransformFunctionUv3D _transformFunction;

		/// <summary>
		/// Like _allowLooseEdges, this makes the edge passes include face-less edges. In addition,
		/// AddFaces inserts those loose edges as coedges into the RefFaces whose face contains the
		/// edge midpoint.
		/// </summary>
		[NonSerialized]
		protected readonly bool _allowLooseEdgesInCellTopology;

		/// <summary>
		/// Owns every surface this topology is built from. CopyFrom replaces it with a fresh part
		/// before copying surfaces in.
		/// </summary>
		GeometryPart _geoPart = new GeometryPart();

		/// <summary>
		/// Holds all splits done on a RefTopology.
		/// A split will be added whenever we call AddCurveInUV and if InsertSplitCurve is called.
		/// </summary>
		[NonSerialized]
		private readonly List<MultiSplitDataList> _splitDataList = new List<MultiSplitDataList>();

		#endregion

		#region Construction

		/// <summary>
		/// Default setup: plane patch meshes on, and loose edges dropped both in surface and in
		/// cell topology.
		/// </summary>
		public RefTopology() : this(true, false, false)
		{
		}

		/// <summary>
		/// The two loose-edge flags are fixed for the object's lifetime, so whether face-less edges
		/// get RefEdges cannot change between rebuilds.
		/// </summary>
		public RefTopology(bool createPlanePatchMesh, bool allowLooseEdges, bool allowLooseEdgesInCellTopology)
		{
			this.DoCreatePlanePatchMesh = createPlanePatchMesh;
			_allowLooseEdges = allowLooseEdges;
			_allowLooseEdgesInCellTopology = allowLooseEdgesInCellTopology;
		}

		#endregion

		#region Public

		#region Properties

		public string Name { get; set; }

		/// <summary>
		/// Returns a new list on every call, so adding to or removing from it leaves the topology
		/// unchanged.
		/// </summary>
		public IList<RefVertex> Vertices
		{
			get { return _vertexCollection.ToList(); }
		}

		/// <summary>
		/// A copy of the dictionary values. TryGetRefEdge scans this copy when an edge has no
		/// RefId.
		/// </summary>
		public IList<RefEdge> Edges
		{
			get { return _edgesDictionary.Values.ToList(); }
		}

		/// <summary>
		/// A copy in dictionary enumeration order. GetFaceGroups receives this copy.
		/// </summary>
		public List<RefFace> Faces
		{
			get { return _facesDictionary.Values.ToList(); }
		}

		public GALDALOR.Commons.SurfaceGeometry.TransformFunctionUv3D TranformFunctionUv3D
		{
			get { return _transformFunction; }
			set { _transformFunction = value; }
		}

		/// <summary>
		/// Rebuilt from every surface of GeometryPart on each access. Loops that read it again and
		/// again, such as TryAddCurveAndEvaluateSplit's name check, gather the references anew each
		/// time.
		/// </summary>
		public ReadOnlyCollection<GALDALOR.Commons.SurfaceGeometry.CurveReference> CurveReferences
		{
			get
			{
				return new ReadOnlyCollection<GALDALOR.Commons.SurfaceGeometry.CurveReference>(
					GeometryPart.Surfaces.SelectMany(s => s.CurveReferences).ToList());
			}
		}

		public GALDALOR.Commons.SurfaceGeometry.GeometryPart GeometryPart
		{
			get { return _geoPart; }
			set { _geoPart = value; }
		}

		/// <summary>
		/// Handed to each surface's PrepareOptions in OnSurfaceAdded; a surface added before this
		/// is assigned keeps the value it had.
		/// </summary>
		public Func<GALDALOR.Commons.SurfaceGeometry.CurveReference, bool> ComputeSurfaceNormalCurve { get; set; }

		public bool DoCreatePlanePatchMesh { get; }

		/// <summary>
		/// The live list. AddSplitData appends one group per call, Clear empties it and
		/// ClearTopology leaves it alone.
		/// </summary>
		public List<MultiSplitDataList> SplitDataList
		{
			get { return _splitDataList; }
		}

		#endregion

		#region Clear / Add

		/// <summary>
		/// Matches by position within the snap tolerance, not by RefId.
		/// </summary>
		public bool TryFindVertexAtPosition(CurvePoint point, out RefVertex vertex)
		{
			vertex = _vertexCollection.FindVertex(point, Tolerance.Snap);
			return vertex != null;
		}

		/// <summary>
		/// Clears all topology.
		/// </summary>
		public virtual void Clear()
		{
			// Unlike ClearTopology, this also drops the collected curves and the split history.
			ClearTopology();
			_curves.Clear();
			_splitDataList.Clear();
		}

		/// <summary>
		/// Only the vertex collection and the two dictionaries are emptied. Surface edges and
		/// vertices keep their old RefId values, which AddEdgesAndVertices resets to -1 before
		/// building again.
		/// </summary>
		public void ClearTopology()
		{
			_vertexCollection.Clear();
			_edgesDictionary.Clear();
			_facesDictionary.Clear();
		}

		/// <summary>
		/// An Id of 0 counts as unassigned and becomes the current vertex count: with three
		/// vertices stored, the new one gets Id 3.
		/// </summary>
		public void AddRefVertex(RefVertex refVertex)
		{
			if (refVertex.Id == 0)
			{
				refVertex.Id = _vertexCollection.Count;
			}

			_vertexCollection.AddVertex(refVertex);
		}

		public void AddRefEdge(RefEdge refEdge)
		{
			// Same rule as for vertices. Dictionary.Add throws ArgumentException when the id is
			// already a key.
			if (refEdge.Id == 0)
			{
				refEdge.Id = _edgesDictionary.Count;
			}
			_edgesDictionary.Add(refEdge.Id, refEdge);
		}

		/// <summary>
		/// Returns false for a null edge. An edge with a RefId goes straight to the dictionary and
		/// is not searched further when the id is missing there. An edge with RefId -1 falls back
		/// to a linear scan for a RefEdge whose Edges contain it.
		/// </summary>
		public bool TryGetRefEdge(Edge edge, out RefEdge refEdge)
		{
			if (edge != null && _edgesDictionary != null)
			{
				if (edge.RefId > -1)
					return _edgesDictionary.TryGetValue(edge.RefId, out refEdge);

				// The Edges property copies the values first, so this fallback costs a copy plus a
				// scan of every RefEdge.
				refEdge = Edges.FirstOrDefault(refE => refE != null && refE.Edges.Contains(edge));
				return refEdge != null;
			}

			refEdge = null;
			return false;
		}

		public void AddRefFace(RefFace refFace)
		{
			if (refFace.Id == 0)
			{
				// The next id is one above the highest key: keys {0, 1, 4} give 5. An empty
				// dictionary keeps Id 0.
				refFace.Id = _facesDictionary.Count == 0 ? 0 : _facesDictionary.Keys.Max() + 1;
			}
			_facesDictionary.Add(refFace.Id, refFace);
		}

		/// <summary>
		/// A RefFace with a non-zero id that is already present is ignored. An id of 0 is always
		/// replaced by one above the highest id in use and then added.
		/// </summary>
		public void AddRefFaceIfNotExist(RefFace refFace)
		{
			if (refFace.Id == 0)
			{
				refFace.Id = _facesDictionary.Count == 0 ? 0 : _facesDictionary.Keys.Max() + 1;
			}
			else
			{
				// If the refface already exist do not need to add new refface
				if (_facesDictionary.ContainsKey(refFace.Id))
					return;
			}
			_facesDictionary.Add(refFace.Id, refFace);
		}

		/// <summary>
		/// Does nothing for null, or for a RefFace that is not the very instance stored under its
		/// Id.
		/// </summary>
		public void RemoveRefFace(RefFace refFace)
		{
			if (refFace == null)
			{
				return;
			}

			// "refFace" must be the reference used in _facesDictionary.
			if (!_facesDictionary.ContainsKey(refFace.Id) || _facesDictionary[refFace.Id] != refFace)
			{
				return;
			}

			// The face's coedges are unhooked from their RefEdges first, and then the face is
			// dropped from each RefEdge's face list, so no RefEdge still lists the removed face
			// once it leaves the dictionary.
			foreach (RefCoEdge refCoEdge in refFace.Boundary.CoEdges)
			{
				refCoEdge.Edge?.CoEdges.Remove(refCoEdge);
			}

			foreach (RefEdge refEdge in refFace.RefEdges)
			{
				refEdge.Faces.Remove(refFace);
			}

			// Iterates a snapshot so the loop is not disturbed if DeleteFace changes
			// refFace.Faces. The face's back-reference is cleared only when it points at this
			// RefFace.
			foreach (Face face in refFace.Faces.ToList()) // NOSONAR
			{
				if (face.RefFace == refFace)
				{
					face.RefFace = null;
				}
				face.Surface?.DeleteFace(face);
			}

			// Removed from the dictionary last, after every link to it has been cut.
			_facesDictionary.Remove(refFace.Id);
		}

		/// <summary>
		/// Copies by flattening: after Clear, a new GeometryPart receives a flattened copy of each
		/// source surface through Add, and the source topology itself is not touched.
		/// </summary>
		public void CopyFrom(RefTopology topology, TransformationInfo transInfo)
		{
			Clear();
			GeometryPart = new GeometryPart();

			foreach (Surface surface in topology.GeometryPart.Surfaces)
			{
				Add(surface, transInfo);
			}
		}

		/// <summary>
		/// Every call appends a single group, so SplitDataList holds one entry per call, in call
		/// order.
		/// </summary>
		public void AddSplitData(IEnumerable<MultiSplitData> splitData)
		{
			MultiSplitDataList multiSplitData = new MultiSplitDataList();
			multiSplitData.AddRange(splitData);
			this.SplitDataList.Add(multiSplitData);
		}

		#endregion

		#region Add / Update RefTopology

		/// <summary>
		/// A null transInfo becomes a default TransformationInfo, so the flattening below always
		/// has one.
		/// </summary>
		public void Add(Surface surface, TransformationInfo transInfo = null)
		{
			if (transInfo == null)
			{
				transInfo = new TransformationInfo();
			}

			// The flattened copy is created in this topology's GeometryPart; that copy, not the
			// passed surface, is what gets topology.
			Surface flatSurface = surface.CreateCopyFlattened(GeometryPart, surface.Name, transInfo);

			OnSurfaceAdded(flatSurface);
		}

		/// <summary>
		/// A null surface is ignored. Each limit is copied through the SurfaceLimit copy
		/// constructor before it is attached.
		/// </summary>
		public void Add(Surface surface, List<SurfaceLimit> limits)
		{
			if (surface == null)
			{
				return;
			}

			SurfaceObject surfaceObject = GeometryPart.CreateSurfaceObject(surface.Name, surface, false);
			foreach (SurfaceLimit limit in limits)
			{
				surfaceObject.AddSurfaceLimit(new SurfaceLimit(limit));
			}

			// Prepare runs before OnSurfaceAdded, which looks at the surface's faces to choose
			// between its two paths.
			surfaceObject.Prepare();
			OnSurfaceAdded(surfaceObject);
		}

		#region private

		/// <summary>
		/// Passes this topology's loose-edge rule and normal callback into the surface's
		/// PrepareOptions. The first face's geometry then picks the path: trimmed-patch surfaces
		/// get AddAllFaces, which skips the face checks, plus all of their curves. Every other
		/// surface, including one with no faces, goes through GenerateTopologyFromSurface.
		/// </summary>
		private void OnSurfaceAdded(Surface newSurface)
		{
			newSurface.PrepareOptions.CleanupEdges = !this._allowLooseEdges;
			newSurface.PrepareOptions.ComputeSurfaceNormalCurve = ComputeSurfaceNormalCurve;

			if (TranformFunctionUv3D != null)
			{
				newSurface.PreProcessAcisCurveReferences();
			}

			if (newSurface.Faces.Count > 0 && newSurface.Faces[0].Geometry is SurfaceTrimmedPatch)
			{
				AddAllFaces(newSurface);
				_curves.AddRange(newSurface.CurveReferences.Select(cr => cr.Curve));
			}
			else
			{
				GenerateTopologyFromSurface(newSurface);
			}
		}

		/// <summary>
		/// True when the topology already holds edges (for example from an earlier surface), or
		/// when this surface or its owner surface combines more than one surface. A null owner
		/// makes the second test false. The first surface added to an empty topology without
		/// combining therefore gets false.
		/// </summary>
		private bool CheckEdgesAndFacesForUniqueness(Surface surface)
		{
			return (_edgesDictionary.Count > 0 || (surface.SurfacesToCombine.Count > 1) ||
				((surface as SurfaceObject)?.OwnerSurface.SurfacesToCombine.Count > 1));
		}

		/// <summary>
		/// Loose edges are those with no faces. Each one is tested by its midpoint against every
		/// face: planar faces through their plane's boundary, others through SurfaceHelper. An edge
		/// whose midpoint lies on several faces is mapped to each of their RefFaces. Faces with no
		/// RefFace are skipped.
		/// </summary>
		private Dictionary<RefFace, List<Edge>> MapLooseEdgesToFaces(Surface surface)
		{
			var looseEdgesOnFaces = new Dictionary<RefFace, List<Edge>>();
			foreach (var looseEdge in surface.Edges.Where(e => e.NumberOfFaces <= 0))
			{
				Point3D looseEdgeMidPoint = looseEdge.GetMidPoint();
				foreach (Face surfaceFace in surface.Faces)
				{
					if (surfaceFace.IsPlane)
					{
						if (surfaceFace.CreatePlane(true).IsPointWithinBoundary(looseEdgeMidPoint, Tolerance.Snap))
						{
							// Linear search for the RefFace that owns the face. When none does,
							// the default KeyValuePair has a null Value, which the next line
							// tests.
							var refFaceKv = _facesDictionary.FirstOrDefault(f => f.Value.Faces.Contains(surfaceFace));
							if (refFaceKv.Value != null)
							{
								List<Edge> looseEdges;
								if (looseEdgesOnFaces.TryGetValue(refFaceKv.Value, out looseEdges))
								{
									looseEdges.Add(looseEdge);
								}
								else
								{
									looseEdgesOnFaces.Add(refFaceKv.Value, new List<Edge>() { looseEdge });
								}
							}
						}
					}
					else
					{
						if (SurfaceHelper.IsPointOnFace(looseEdgeMidPoint, surfaceFace))
						{
							var refFaceKv = _facesDictionary.FirstOrDefault(f => f.Value.Faces.Contains(surfaceFace));
							if (refFaceKv.Value != null)
							{
								List<Edge> looseEdges;
								if (looseEdgesOnFaces.TryGetValue(refFaceKv.Value, out looseEdges))
								{
									looseEdges.Add(looseEdge);
								}
								else
								{
									looseEdgesOnFaces.Add(refFaceKv.Value, new List<Edge>() { looseEdge });
								}
							}
						}
					}
				}
			}
			return looseEdgesOnFaces;
		}

		/// <summary>
		/// The uniqueness flag is read before AddEdgesAndVertices, because adding edges makes
		/// _edgesDictionary non-empty, which would turn the flag on even for the first surface.
		/// </summary>
		private void GenerateTopologyFromSurface(Surface surface)
		{
			bool checkForUniqueness = CheckEdgesAndFacesForUniqueness(surface);

			AddEdgesAndVertices(surface);
			AddFaces(surface, false);

			// With uniqueness on, a curve whose edges partly overlap RefEdges that are already
			// represented is not copied whole. Only its non-overlapping edges become separate
			// curves.
			if (checkForUniqueness)
			{
				HashSet<Edge> edgesAddedAsSingleCurves = new HashSet<Edge>();
				// check for uniquiness in curveReferences, if single curve then add as single curve
				foreach (CurveReference curveReference in surface.CurveReferences)
				{
					List<Edge> nonOverlappingEdges;
					// When every edge of the curve reference is non-overlapping, the whole curve
					// is kept and gets the new count as suffix: with four curves stored, "C"
					// becomes "C_5". Otherwise each non-overlapping edge becomes its own curve,
					// suffixed with the count before it is added, e.g. "X_4".
					if (AddCurveToTopology(curveReference, edgesAddedAsSingleCurves, out nonOverlappingEdges))
					{
						this._curves.Add(curveReference.Curve);
						curveReference.Curve.Name = $"{curveReference.Curve.Name}_{_curves.Count.ToString()}";
					}
					else
					{
						foreach (Edge nonOverlappingEdge in nonOverlappingEdges)
						{
							edgesAddedAsSingleCurves.Add(nonOverlappingEdge);
							Curve c = nonOverlappingEdge.CreateCurveFromEdge();
							c.Name = $"{c.Name}_{this._curves.Count.ToString()}";
							this._curves.Add(c);
						}
					}

				}
			}
			else
			{
				// Without uniqueness, every curve of the surface is taken unchanged.
				this._curves.AddRange(surface.CurveReferences.Select(cr => cr.Curve));
			}
		}

		/// <summary>
		/// An edge counts as non-overlapping when its RefEdge holds only that one edge, or holds
		/// several and none of them has a curve already in _curves or was already turned into a
		/// single curve. Edges whose RefId is not in the dictionary are never counted, so the
		/// result is true only if all edges qualify. A curve reference with no edges yields true.
		/// </summary>
		private bool AddCurveToTopology(CurveReference cRef, HashSet<Edge> edgesAddedAsSingleCurves, out List<Edge> nonOverlappingEdges)
		{
			nonOverlappingEdges = new List<Edge>();
			foreach (Edge edge in cRef.Edges)
			{
				RefEdge refEdge;
				if (_edgesDictionary.TryGetValue(edge.RefId, out refEdge))
				{
					if (refEdge.Edges.Count == 1)
					{
						nonOverlappingEdges.Add(edge);
					}
					else if (refEdge.Edges.Count > 1)
					{
						if (!refEdge.Edges.Any(re => this._curves.Contains(re.Curve) || edgesAddedAsSingleCurves.Contains(re)))
						{
							nonOverlappingEdges.Add(edge);
						}
					}
				}
			}

			return nonOverlappingEdges.Count == cRef.Edges.Count;
		}

		/// <summary>
		/// Returns a new empty list when no transform function is set. Otherwise it returns the
		/// live _curves list, so a caller's changes affect this topology.
		/// </summary>
		public List<Curve> GetCurvesForAcisTopology()
		{
			return this._transformFunction == null ? new List<Curve>() : this._curves;
		}

		/// <summary>
		/// With no surfaces in the part, the surface gets default hull outside, an empty name and
		/// an undefined function type. Otherwise outside, name, function and sub-function types and
		/// prepare options are taken from the first surface.
		/// </summary>
		public void InitializeSurfaceForAcisTopology(Surface surface)
		{
			if (this.GeometryPart.Surfaces.Count == 0)
			{
				surface.Outside = Surface.DefaultHullOutside;
				surface.Name = "";
				surface.FunctionType = EnumSurfaceFunctionType.UNDEFINED;
			}
			else
			{
				surface.Outside = this.GeometryPart.Surfaces[0].Outside;
				surface.Name = this.GeometryPart.Surfaces[0].Name;
				surface.FunctionType = this.GeometryPart.Surfaces[0].FunctionType;
				surface.UpdateSubFunctionTypes(this.GeometryPart.Surfaces[0].SubFunctionTypes.ToList());
				surface.PrepareOptions = this.GeometryPart.Surfaces[0].PrepareOptions;
			}
		}

		/// <summary>
		/// Every surface's curve references are processed before UV points are filled, so the fill
		/// sees the processed curves.
		/// </summary>
		public void PreProcessAcisTopology()
		{
			foreach (Surface currentSurface in this.GeometryPart.Surfaces)
			{
				currentSurface.PreProcessAcisCurveReferences();
			}

			SetUvPointsForCurves();
		}

		/// <summary>
		/// A point that already has a UV value keeps it. Otherwise its 2D point is used directly (X
		/// as U, Y as V), and only when that is null is the 3D point transformed.
		/// </summary>
		void SetUvPointsForCurves()
		{
			foreach (Curve curve in _curves)
			{
				foreach (CurvePoint point in curve.CurvePoints)
				{
					if (point.PointUV == null)
					{
						point.PointUV = point.Point2D != null
							? new PointUV(point.Point2D.X, point.Point2D.Y)
							: TranformFunctionUv3D.Point3DToUV(point.Point3D);
					}
				}
			}
		}


		/// <summary>
		/// Builds the topology from the temporary surface (contains all curve references added also). 
		/// After the temporary surface is built add all faces needed to the topology and performs a best matching of edges to the curves, 
		/// so an edge knows which curve it is a part of.
		/// </summary>
		/// <param name="surface">The temporary surface containing all the x,u lines from the acis surface</param>
		public void PostProcessAcisTopology(Surface surface)
		{
			// The sequence is: loose edges are removed from faces, boundary flags are set, outside
			// vectors and geometry are built, and the part is reduced to this surface alone before
			// its topology is generated.
			var ff = new FaceFinder
			{
				Surface = surface
			};
			ff.RemoveLooseEdgesFromFaces();

			foreach (CurveReference cr in surface.CurveReferences)
			{
				// A curve reference lies on the boundary when each of its edges has exactly one
				// face. TrueForAll returns true for an empty list, so a reference with no edges is
				// flagged too.
				if (cr.Edges.TrueForAll(e => (e.Faces).ToList().Count == 1))
				{
					cr.OnBoundary = true;
				}
			}

			surface.SetLocalOutsideVectors();
			surface.CreateSurfaceGeometry(8, 8);

			// _curves is emptied and the part is reduced to just this surface, which is pointed
			// back at the part. GenerateTopologyFromSurface then refills _curves from this surface
			// only.
			_curves.Clear();

			GeometryPart.Surfaces.Clear();
			GeometryPart.Surfaces.Add(surface);
			surface.GeometryPart = GeometryPart;

			GenerateTopologyFromSurface(surface);
		}

		/// <summary>
		/// Should be in the solver call, but is added here so it can be used in c#-solver
		/// </summary>
		public void PostProcess3DTopologySolver()
		{
			// Rebuilds topology for every surface in turn without clearing the vertex, edge and
			// face collections first; the callers in this class that call it run ClearTopology
			// beforehand.
			this._curves.Clear();

			// Nauticus HSM must be specific. SurfaceTrimmed patch is the top parent in hmesh, other things inherits from them and are noe tessellated.
			// The only thing that are tessellated is the child faces of alta generated NurbsSurfaces
			foreach (var surfaceNoCell in GeometryPart.Surfaces)
			{
				// Only faces without geometry or with trimmed-patch geometry get coedges; each
				// edge of such a face gets one RefCoEdge with empty UV end points.
				foreach (var face in surfaceNoCell.Faces.Where(f => f.Geometry == null || f.Geometry is SurfaceTrimmedPatch))
				{
					foreach (var edge in face.Edges)
					{
						RefCoEdge refCoEdge = new RefCoEdge { SurfaceEdge = edge, SurfaceFace = face };

						// The coedge is attached to the edge before the topology is generated, so
						// AddEdgeToRefEdge later finds it in edge.CoEdges and links it to the
						// edge's RefEdge.
						edge.AddCoEdge(refCoEdge);
						refCoEdge.StartPoint = new PointUV();
						refCoEdge.EndPoint = new PointUV();
					}
				}

				foreach (CurveReference cr in surfaceNoCell.CurveReferences)
				{
					// The count check keeps curve references without edges from being flagged,
					// which TrueForAll alone would do.
					if (cr.Edges.Count > 0)
					{
						if (cr.Edges.TrueForAll(e => (e.Faces).ToList().Count == 1))
						{
							cr.OnBoundary = true;
						}
					}
				}
				// From the second surface on, the edge dictionary is already filled, so uniqueness
				// checks apply and shared edges end up in a common RefEdge.
				GenerateTopologyFromSurface(surfaceNoCell);
			}
		}

		/// <summary>
		/// Creates a very simple topology for a not built surface.
		/// To be used to perform function like RemoveEdgesNotOnFaces.
		/// </summary>
		/// <param name="surface">Temporary surface with all required information to add.</param>
		public void CreateTemporarySurfaceTopology(Surface surface)
		{
			// Clear also drops the collected curves and split history. The surface is appended to
			// the part's existing surfaces and does not replace them.
			Clear();
			GeometryPart.Surfaces.Add(surface);

			// Nauticus HSM must be specific. SurfaceTrimmed patch is the top parent in hmesh, other things inherits from them and are noe tessellated.
			// The only thing that are tessellated is the child faces of alta generated NurbsSurfaces
			foreach (var face in surface.Faces.Where(f => f.Geometry == null || f.Geometry is SurfaceTrimmedPatch))
			{
				// Same coedge setup as in PostProcess3DTopologySolver, so AddEdgeToRefEdge can
				// link each coedge while the topology is generated.
				foreach (var edge in face.Edges)
				{
					RefCoEdge refCoEdge = new RefCoEdge { SurfaceEdge = edge, SurfaceFace = face };

					edge.AddCoEdge(refCoEdge);
					refCoEdge.StartPoint = new PointUV();
					refCoEdge.EndPoint = new PointUV();
				}
			}

			foreach (CurveReference cr in surface.CurveReferences)
			{
				if (cr.Edges.Count > 0)
				{
					if (cr.Edges.TrueForAll(e => (e.Faces).ToList().Count == 1))
					{
						cr.OnBoundary = true;
					}
				}
			}

			// The topology is generated only after coedges and boundary flags are set.
			GenerateTopologyFromSurface(surface);
		}

		/// <summary>
		/// Runs the per-edge post-processing on every edge of every surface, including edges that
		/// have no RefEdge.
		/// </summary>
		public void PostProcessAfterUVTransform()
		{
			// Eg. set PointUV on curve
			foreach (Surface surface in GeometryPart.Surfaces)
			{
				foreach (Edge edge in surface.Edges)
				{
					edge.PostProcessEdgeAfterAcisComputation();
				}
			}
		}

		/// <summary>
		/// Each surface goes through Add with a default TransformationInfo, so each is flattened
		/// and copied into this part.
		/// </summary>
		public void AddRange(IEnumerable<Surface> surfaces)
		{
			foreach (Surface surface in surfaces)
			{
				Add(surface);
			}
		}

		#endregion

		#endregion

		#region Topology RefTopology

		/// <summary>
		/// No curve inserted at this point
		/// </summary>
		protected void AddFaces(Surface surface, bool evaluateNormalAndEdgeOrderOnFaces = true)
		{
			// New face ids continue above the highest existing key, or start at 0 in an empty
			// dictionary.
			int id = _facesDictionary.Count == 0 ? 0 : _facesDictionary.Keys.Max() + 1;
			int counter = 0;
			// Computed after AddEdgesAndVertices has run, so the flag is on here whenever any
			// RefEdge exists, and faces are compared with existing RefFaces even for the first
			// surface.
			var checkForUniqueness = CheckEdgesAndFacesForUniqueness(surface);
			foreach (Face surfaceFace in surface.Faces)
			{
				// Faces without edges, or with a repeated edge RefId, get no RefFace.
				if (!IsFaceOk(surfaceFace))
				{
					continue;
				}

				// A face whose edges map to the same RefEdges as an existing RefFace is skipped,
				// so coinciding faces from several surfaces share one RefFace.
				if (checkForUniqueness && this.EqualExistingRefFaceExists(surfaceFace))
				{
					continue;
				}

				// Ids are consecutive over the faces actually added, because counter grows only
				// for those: with 4 as highest key and three faces of which the second is skipped,
				// the ids are 5 and 6.
				RefFace refFace = new RefFace(surfaceFace) { Id = id + counter };

				_facesDictionary.Add(refFace.Id, refFace);
				// Coedges are created after the RefFace is in the dictionary, using the evaluate
				// flag the caller passed.
				refFace.CreateRefCoEdges(surfaceFace, evaluateNormalAndEdgeOrderOnFaces);
				foreach (Edge surfaceFaceEdge in surfaceFace.Edges)
				{
					RefEdge edge;
					// Relies on AddEdgesAndVertices having given every edge of the face a RefId.
					// The indexer throws KeyNotFoundException for an edge left at -1.
					edge = _edgesDictionary[surfaceFaceEdge.RefId];
					refFace.RefEdges.Add(edge);
				}

				++counter;
			}

			//Sets loose edges on face
			if (_allowLooseEdgesInCellTopology)
			{
				var looseEdgesMap = MapLooseEdgesToFaces(surface);
				foreach (var refFace in looseEdgesMap.Keys)
				{
					// Each loose edge is paired with its RefEdge so that InsertLooseRefCoEdges
					// receives both the shared and the surface-level edge.
					var looseRefEdges = looseEdgesMap[refFace].Select(e => new Tuple<RefEdge, Edge>(_edgesDictionary[e.RefId], e)).ToList();
					refFace.InsertLooseRefCoEdges(looseRefEdges);
				}
			}
		}

		/// <summary>
		/// Rejects faces with no edges, and faces in which the same non-negative edge RefId occurs
		/// twice; negative RefIds are not compared. For example, RefIds [2, 5, 2] fail and [-1, -1,
		/// 3] pass.
		/// </summary>
		private bool IsFaceOk(Face face)
		{
			if (face.Edges.Count <= 0)
			{
				return false;
			}

			HashSet<int> edgeRefIds = new HashSet<int>();
			foreach (Edge surfaceFaceEdge in face.Edges)
			{
				int edgeRefId = surfaceFaceEdge.RefId;
				if (edgeRefId >= 0 && edgeRefIds.Contains(edgeRefId))
				{
					// A face should never(?) contain the same edge twice. Could happen after an assembly and several faces
					// maps to a face, ignore this?
					return false;
				}

				if (edgeRefId >= 0)
					edgeRefIds.Add(edgeRefId);
			}

			return true;
		}

		/// <summary>
		/// A face without edges never matches.
		/// </summary>
		private bool EqualExistingRefFaceExists(Face face)
		{
			if (face.Edges.Count <= 0)
			{
				return false;
			}

			// Only RefFaces listed on the RefEdge of the face's first edge are compared, so a
			// match has to share that edge.
			HashSet<RefFace> refFacesToEvaluate =
					new HashSet<RefFace>(_edgesDictionary[face.Edges[0].RefId].Faces);

			foreach (RefFace refFace in refFacesToEvaluate)
			{
				if (Equals(refFace, face))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Unlike AddFaces, every face gets a RefFace, with no face checks, duplicate test or
		/// loose-edge handling, and coedges are created without evaluating normals or edge order.
		/// </summary>
		protected void AddAllFaces(Surface surface)
		{
			AddEdgesAndVertices(surface);

			int id = _facesDictionary.Count == 0 ? 0 : _facesDictionary.Keys.Max() + 1;
			int counter = 0;
			foreach (Face surfaceFace in surface.Faces)
			{
				RefFace refFace = new RefFace(surfaceFace) { Id = id + counter };
				_facesDictionary.Add(refFace.Id, refFace);

				refFace.CreateRefCoEdges(surfaceFace, false);
				foreach (Edge surfaceFaceEdge in surfaceFace.Edges)
				{
					refFace.RefEdges.Add(_edgesDictionary[surfaceFaceEdge.RefId]);
				}
				++counter;
			}
		}

		/// <summary>
		/// Compares by RefEdge identity: the edge counts must match and each face edge's RefEdge
		/// must be among refFace.RefEdges. Order and direction do not matter, so face edges mapping
		/// to E1, E2, E3 match a RefFace holding [E3, E1, E2].
		/// </summary>
		private bool Equals(RefFace refFace, Face face)
		{
			if (face.Edges.Count != refFace.RefEdges.Count)
			{
				return false;
			}

			for (int i = 0; i < face.Edges.Count; i++)
			{
				RefEdge refEdge = _edgesDictionary[face.Edges[i].RefId];
				bool containsEdge = false;
				for (int j = 0; j < refFace.RefEdges.Count; j++)
				{
					if (refFace.RefEdges[j] == refEdge)
					{
						containsEdge = true;
						break;
					}
				}

				if (!containsEdge)
				{
					return false;
				}
			}

			// check the reverse order just to see if all elements in refFace are also present in face
			foreach (Edge faceEdge in face.Edges)
			{
				RefEdge edge = _edgesDictionary[faceEdge.RefId];
				if (!refFace.RefEdges.Contains(edge))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Any exception is logged and swallowed, so a failure leaves whatever was registered
		/// before it in place and the caller continues.
		/// </summary>
		protected void AddEdgesAndVertices(Surface surface, bool isCellTopology = false)
		{
			try
			{
				// Edges not connected to faces are added as loose edges in the end when this is cell topology
				var edgesToEvaluate = (_allowLooseEdgesInCellTopology || _allowLooseEdges) ? surface.Edges : surface.Edges.Where(e => e.NumberOfFaces > 0).ToList();

				// Old RefIds are cleared first, so GetRefVertex does not take a stale id from an
				// earlier build as an existing entry; surface vertex creation below comes after
				// this reset for the same reason.
				foreach (Edge surfaceEdge in edgesToEvaluate)
				{
					surfaceEdge.RefId = -1;
					surfaceEdge.Start.RefId = -1;
					surfaceEdge.End.RefId = -1;
				}

				var checkForUniqueness = CheckEdgesAndFacesForUniqueness(surface);
				// Without uniqueness, every surface vertex gets its own RefVertex up front. With
				// uniqueness, RefVertices are found or made lazily in GetRefVertex, whose position
				// search lets coinciding vertices of different surfaces share one.
				if (!checkForUniqueness)
				{
					foreach (Vertex surfaceVertex in surface.Vertices)
					{
						CreateRefVertex(surfaceVertex);
					}
				}

				// New edge ids start at the current edge count and rise by one for each RefEdge
				// created in this pass.
				int id = _edgesDictionary.Count;
				foreach (Edge surfaceEdge in edgesToEvaluate)
				{
					RefVertex newVertex1 = GetRefVertex(surfaceEdge.Start, isCellTopology);
					RefVertex newVertex2 = GetRefVertex(surfaceEdge.End, isCellTopology);

					RefEdge newEdge;
					// A new RefEdge is created unless uniqueness applies to this edge and a
					// RefEdge already joins the two RefVertices; in that case the surface edge
					// joins it. Uniqueness applies to every edge when the flag is on, and
					// otherwise only to edges with a TVertex end.
					if (!CheckUniquenessForEdge(surfaceEdge, checkForUniqueness) ||
						!TryFindExistingEdge(newVertex1, newVertex2, out newEdge))
					{
						CreateRefEdge(id, surfaceEdge, newVertex1, newVertex2);
						id++;
					}
					else
					{
						AddEdgeToRefEdge(newEdge, surfaceEdge);
					}
				}
			}
			catch (Exception ex)
			{
				// Logged with the method name; the exception does not reach the caller.
				LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Internal edges are removed before references are updated, so the update pass skips edges
		/// that lost their RefId. Exceptions are logged and not rethrown.
		/// </summary>
		protected void PostProcessRefTVerticesAndRemoveInternalEdges(Surface surface)
		{
			try
			{
				// remove real internal edges from this surface
				RemoveEdgesInsideTVertices(surface);
				// update TVertices and remove eventual refedge that contain the same edge (for example orphan edges)
				UpdateRefEdgesTVerticesAndVertexReferences(surface);
			}
			catch (Exception ex)
			{
				LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// An edge whose two ends share one tolerant vertex has collapsed to a point. It is
		/// detached from its RefEdge and RefVertices, removed from its curve and surface, and the
		/// edges at both of its ends are re-attached to its start vertex before it is taken out of
		/// its faces.
		/// </summary>
		private void RemoveEdgesInsideTVertices(Surface surface)
		{
			// there are no refreshing of faces or sheet metal parts or anything here.
			var edgesToEvaluate = (_allowLooseEdgesInCellTopology || _allowLooseEdges) ? surface.Edges.ToList() : surface.Edges.Where(e => e.NumberOfFaces > 0).ToList();

			foreach (Edge surfaceEdge in edgesToEvaluate)
			{
				// Both ends must resolve to the same non-null tolerant vertex.
				if (surfaceEdge.Start.TolerantVertex != null && surfaceEdge.End.TolerantVertex == surfaceEdge.Start.TolerantVertex)
				{
					// internal edge, delete reference to refedge, remove from vertices, curves, and faces
					RefVertex matchedRefVertex1 = GetRefVertex(surfaceEdge.Start);
					RefVertex matchedRefVertex2 = GetRefVertex(surfaceEdge.End);
					RefEdge edgeToRemove;
					// The result can be null when no RefEdge joins the two RefVertices, so the
					// detach steps are guarded.
					TryFindExistingEdge(matchedRefVertex1, matchedRefVertex2, out edgeToRemove);

					if (edgeToRemove != null)
					{
						matchedRefVertex1.Edges.Remove(edgeToRemove);
						// CreateRefEdge lists a loop edge only once on its vertex, so the second
						// removal is skipped when both ends are the same RefVertex.
						if (matchedRefVertex1 != matchedRefVertex2)
						{
							matchedRefVertex2.Edges.Remove(edgeToRemove);
						}

						// if edge only had this edge, set all references to edge to null
						RefVertex refTVertex = GetRefVertex(surfaceEdge.Start, true);
						// The cell-level RefVertex, reached through the tolerant vertex, can also
						// list the RefEdge, so it is removed there as well.
						if (refTVertex.Edges.Contains(edgeToRemove))
							refTVertex.Edges.Remove(edgeToRemove);
						// RefId -1 takes the surface edge out of the topology; later passes that
						// look for RefId >= 0 skip it.
						surfaceEdge.RefId = -1;

						// The RefEdge keeps its vertex links while it still holds any surface
						// edge.
						if (edgeToRemove.Edges.Count == 0)
						{
							edgeToRemove.Vertex1 = null;
							edgeToRemove.Vertex2 = null;
						}
					}

					surfaceEdge.CurveReference?.Surface?.RemoveEdgeFromCurveAndSurface(surfaceEdge);

					// Iterates a snapshot because SetStart and SetEnd may change the vertex's edge
					// list. Each edge at the collapsed end is moved to the start vertex at
					// whichever end touched it.
					foreach (Edge endEdge in surfaceEdge.End.Edges.ToList()) // NOSONAR
					{
						if (endEdge.Start == surfaceEdge.End || endEdge.Start == surfaceEdge.End.TolerantVertex)
						{
							endEdge.SetStart(surfaceEdge.Start, null);
						}
						else
						{
							endEdge.SetEnd(surfaceEdge.Start, null);
						}
					}
					// The edges at the start are also set again to the same start vertex, which
					// refreshes their RefVertex edge references.
					foreach (Edge startEdge in surfaceEdge.Start.Edges.ToList()) // NOSONAR
					{
						// must call set start because this refreshes refVertex edge references
						if (startEdge.Start == surfaceEdge.Start || startEdge.Start == surfaceEdge.Start.TolerantVertex)
						{
							startEdge.SetStart(surfaceEdge.Start, null);
						}
						else
						{
							startEdge.SetEnd(surfaceEdge.Start, null);
						}
					}
					// Finally the collapsed edge is removed from every face that used it.
					foreach (Face face in surfaceEdge.Faces)
					{
						face.Edges.Remove(surfaceEdge);
					}
				}
			}
		}

		/// <summary>
		/// Only edges still in the topology (RefId &gt;= 0) are handled. Vertex references are
		/// pruned at both ends, for the tolerant vertex as well as for an end that is itself a
		/// TVertex, before the RefEdge link is realigned.
		/// </summary>
		private void UpdateRefEdgesTVerticesAndVertexReferences(Surface surface)
		{

			var edgesToEvaluate = (_allowLooseEdgesInCellTopology || _allowLooseEdges) ? surface.Edges : surface.Edges.Where(e => e.NumberOfFaces > 0).ToList();

			foreach (Edge surfaceEdge in edgesToEvaluate)
			{
				if (surfaceEdge.RefId >= 0)
				{
					// the if - else statements make sure all references for vertices are removed even if Start is a TVertex and End is not
					// need to remove vertex reference in curves and tvertex in edge and vertex
					if (surfaceEdge.Start.TolerantVertex != null)
					{
						RemoveTVertexReferencesNotOnCurve(surfaceEdge.Start.TolerantVertex);
					}

					if (surfaceEdge.Start is TVertex)
					{
						RemoveTVertexReferencesNotOnCurve(surfaceEdge.Start as TVertex);
					}

					if (surfaceEdge.End.TolerantVertex != null)
					{
						RemoveTVertexReferencesNotOnCurve(surfaceEdge.End.TolerantVertex);
					}

					if (surfaceEdge.End is TVertex)
					{
						RemoveTVertexReferencesNotOnCurve(surfaceEdge.End as TVertex);
					}

					UpdateRefEdgesTVertices(surfaceEdge);
				}
			}
		}

		/// <summary>
		/// Compares each end's RefVertex found by id with the one found at cell level through its
		/// tolerant vertex. If either differs, the edge moves from its old RefEdge to one joining
		/// the cell-level RefVertices, which is created if needed. If both match, only a RefId that
		/// points at a different RefEdge than the one joining the ends is corrected.
		/// </summary>
		private void UpdateRefEdgesTVertices(Edge edge)
		{
			RefVertex matchedRefVertex1 = GetRefVertex(edge.Start);
			RefVertex currentRefVertex1 = GetRefVertex(edge.Start, true);
			RefVertex matchedRefVertex2 = GetRefVertex(edge.End);
			RefVertex currentRefVertex2 = GetRefVertex(edge.End, true);
			if (matchedRefVertex1 != currentRefVertex1 ||
				matchedRefVertex2 != currentRefVertex2)
			{
				// if any of the ids has changed from the original reference. Delete refedge NOT in vertices, create new refedge only containing this (check for null refedge due to multiple edges)
				RefEdge oldEdge;
				// The old RefEdge is unlinked from both vertices, and its vertex links are cleared
				// only once it holds no surface edge.
				if (TryFindExistingEdge(matchedRefVertex1, matchedRefVertex2, out oldEdge))
				{
					matchedRefVertex1.Edges.Remove(oldEdge);
					matchedRefVertex2.Edges.Remove(oldEdge);
					oldEdge.Edges.Remove(edge);

					// Set null reference to refedge from vertex if refedge is removed
					if (oldEdge.Edges.Count == 0)
					{
						oldEdge.Vertex1 = null;
						oldEdge.Vertex2 = null;
					}
				}

				edge.RefId = -1;
				// The new id is the current edge count.
				int id = this._edgesDictionary.Count;

				RefEdge newEdge;
				if (!TryFindExistingEdge(currentRefVertex1, currentRefVertex2, out newEdge))
				{
					CreateRefEdge(id, edge, currentRefVertex1, currentRefVertex2);
				}
				else
					AddEdgeToRefEdge(newEdge, edge);

				// Setting an end again to the same vertex refreshes references when that end has a
				// tolerant vertex.
				if (edge.Start.TolerantVertex != null)
					edge.SetStart(edge.Start, null);
				if (edge.End.TolerantVertex != null)
					edge.SetEnd(edge.End, null);
			}
			else
			{
				// if ids has not changed just update the reference
				RefEdge currentRefEdge;
				if (TryFindExistingEdge(matchedRefVertex1, matchedRefVertex2, out currentRefEdge))
				{
					if (edge.RefId != currentRefEdge.Id)
					{
						RefEdge oldRefEdge;
						// The RefEdge the edge used to belong to is unlinked from its vertices
						// before the edge joins the correct one.
						if (this._edgesDictionary.TryGetValue(edge.RefId, out oldRefEdge))
						{
							oldRefEdge.Edges.Remove(edge);
							oldRefEdge.Vertex1.Edges.Remove(oldRefEdge);
							oldRefEdge.Vertex2.Edges.Remove(oldRefEdge);
							if (oldRefEdge.Edges.Count == 0)
							{
								oldRefEdge.Vertex1 = null;
								oldRefEdge.Vertex2 = null;
							}
						}

						AddEdgeToRefEdge(currentRefEdge, edge);
						if (edge.Start.TolerantVertex != null)
							edge.SetStart(edge.Start, null);
						if (edge.End.TolerantVertex != null)
							edge.SetEnd(edge.End, null);
					}
				}
			}
		}

		/// <summary>
		/// Groups the vertex references of every real vertex behind the TVertex by curve reference.
		/// Only curves reached by more than one reference are pruned: a reference whose point is
		/// not on that curve within snap tolerance is removed from both the curve reference and its
		/// vertex.
		/// </summary>
		private void RemoveTVertexReferencesNotOnCurve(TVertex tVertex)
		{
			// TVertex should only be on two curves, so remove those who are not on both curves
			Dictionary<CurveReference, List<VertexReference>> vertexReferenceDictionary = new Dictionary<CurveReference, List<VertexReference>>();
			foreach (Vertex vertex in tVertex.GetRealVertices())
			{
				foreach (VertexReference vertexReference in vertex.VertexReferences)
				{
					List<VertexReference> vertexReferences;
					if (vertexReferenceDictionary.TryGetValue(vertexReference.CurveReference, out vertexReferences))
					{
						if (!vertexReferences.Contains(vertexReference))
							vertexReferences.Add(vertexReference);
					}
					else
					{
						vertexReferenceDictionary.Add(vertexReference.CurveReference, new List<VertexReference> { vertexReference });
					}
				}
			}
			// A curve reached by a single reference is left unchanged, even if that point is off
			// the curve.
			foreach (CurveReference curveReference in vertexReferenceDictionary.Keys)
			{
				if (vertexReferenceDictionary[curveReference].Count > 1)
				{
					foreach (VertexReference curveVertexReference in vertexReferenceDictionary[curveReference])
					{
						if (!curveReference.Curve.IsCurvePointOnCurve(curveVertexReference.Point, Tolerance.Snap))
						{
							// is on other curve, need to remove
							if (curveReference.VertexReferences.Contains(curveVertexReference))
								curveReference.VertexReferences.Remove(curveVertexReference);

							if(curveVertexReference.Vertex.VertexReferences.Contains(curveVertexReference))
								curveVertexReference.Vertex.VertexReferences.Remove(curveVertexReference);
						}
					}
				}
			}
		}

		/// <summary>
		/// With the all-edges flag set, every edge is checked. Otherwise only edges with a TVertex
		/// at either end are: a plain-to-TVertex edge gives true, and a plain-to-plain edge gives
		/// false.
		/// </summary>
		private static bool CheckUniquenessForEdge(Edge edge, bool checkUniquenessForAllEdges)
		{
			if (checkUniquenessForAllEdges)
			{
				return true;
			}
			else
			{
				return (edge.Start is TVertex || edge.End is TVertex);
			}
		}
		#endregion

		#region Public Functions

		/// <summary>
		/// Adds all curves from unprepared curves.
		/// </summary>
		/// <param name="curvesToAdd">Unprepared curves to add.</param>
		/// <param name="cleanupSurfaceEdges">if true edges not connected to a face will be removed from the surface</param>
		public void AddCurvesAndSplit(List<Curve> curvesToAdd, bool cleanupSurfaceEdges)
		{
			// Topology and curves are cleared once, and each surface is rebuilt separately after
			// its split.
			ClearTopology();
			_curves.Clear();

			foreach (Surface surface in GeometryPart.Surfaces)
			{
				// Every surface gets its own copies of the curves, created in GeometryPart, so the
				// splits on one surface do not change the curves given to another.
				List<Curve> copyCurveInsideTheForeach = new List<Curve>();

				foreach (Curve curve in curvesToAdd)
				{
					Curve currentlyAddedCurve = GeometryPart.CreateCurve(curve.Name);
					curve.CreateCopyOld(ref currentlyAddedCurve);
					copyCurveInsideTheForeach.Add(currentlyAddedCurve);
				}

				// The surface's CleanupEdges is replaced only for this split and restored right
				// after it, before the topology is generated.
				bool temp = surface.PrepareOptions.CleanupEdges;
				surface.PrepareOptions.CleanupEdges = cleanupSurfaceEdges;
				surface.TryAddCurveAndSplit(copyCurveInsideTheForeach);
				surface.PrepareOptions.CleanupEdges = temp;

				GenerateTopologyFromSurface(surface);
			}
		}

		/// <summary>
		/// Adds curves to a surface. If prepareSurface is true, the curve is added to the surface directly.
		/// If prepareSurface is false the curves are added to the surface, but not prepared. 
		/// Surface must be prepared explicitly in this case, or else the surface(s) are prepared on export.
		/// </summary>
		/// <param name="curveToAdd">The curve to add to the surface. The curve must be unprepared.</param>
		/// <param name="prepareSurfaceImmediately">
		/// True if the surface should be prepared immediately.
		/// False if the surface should only be prepared on export.
		/// </param>
		/// <param name="allowCurveOutsideOfExistingSurface">
		/// <param name="cutCurveOutsideOfExistingSurface">
		/// If allowCurveOutsideOfExistingSurface is true - Cut Curves outside the surface before splitting.
		/// </param>
		/// If prepareSurfaceImmediately is true, then the Surface geometry is rebuilt.
		/// If allowCurveOutsideOfExistingSurface is true, then the surface geometry is extended if needed.
		/// </param>
		/// <returns> True if Surface was updated (Surface must be merged with the datamodel)
		/// False if surface does not need to be updated (Surface does not need to
		/// be merged with the datamodel)</returns>
		public bool TryAddCurveAndSplit(Curve curveToAdd, bool prepareSurfaceImmediately,
			bool allowCurveOutsideOfExistingSurface, bool cutCurveOutsideOfExistingSurface = true)
		{
			// Clears topology and curves before splitting. When prepareSurfaceImmediately is
			// false, nothing rebuilds them here, so the topology stays empty after the call.
			ClearTopology();
			_curves.Clear();

			bool insertIntersection = false;
			List<Face> facesToUpdate = new List<Face>();
			Dictionary<string, List<string>> changedCurveNamesMap = new Dictionary<string, List<string>>();

			foreach (Surface surface in GeometryPart.Surfaces)
			{
				// Faces are captured before the split, so face mapping later can relate old faces
				// to new curve names.
				facesToUpdate.AddRange(surface.Faces.ToList());
				Curve copiedCurveForEachSurface = this.GeometryPart.CreateCurve(curveToAdd.Name);
				curveToAdd.CreateCopyOld(ref copiedCurveForEachSurface);

				// Each surface splits its own copy of the curve. The result is true if any surface
				// reported a split.
				if (surface.TryAddCurveAndSplit(copiedCurveForEachSurface, out var surfaceCurveNamesMap, cutCurveOutsideOfExistingSurface, prepareSurfaceImmediately, allowCurveOutsideOfExistingSurface))
				{
					insertIntersection = true;
				}
				// Rename maps from all surfaces are merged, with values added under an existing
				// key when one is present.
				foreach (var kv in surfaceCurveNamesMap)
				{
					kv.Value.ForEach(v => changedCurveNamesMap.AddToNewOrExistingKey(kv.Key, v));
				}
			}

			if (prepareSurfaceImmediately)
			{
				PostProcess3DTopologySolver();

				if (GeometryPart.Surfaces.Any(s => s.PrepareOptions.MapNurbsSurfaces))
				{
					SurfaceHelper.MapFacesGeometryWithFaceGroups(null, facesToUpdate, changedCurveNamesMap, true, this);
				}
			}

			return insertIntersection;
		}

		public bool TryAddCurveAndEvaluateSplit(Curve curveToAdd, bool prepareSurfaceImmediately,
					bool allowCurveOutsideOfExistingSurface, bool cutCurveOutsideOfExistingSurface = true)
		{
			// A curve whose name already exists among the curve references is refused before
			// anything is cleared.
			if (this.CurveReferences.Any(curve => curve.Curve.Name == curveToAdd.Name))
			{
				return false;
			}

			ClearTopology();
			_curves.Clear();

			bool insertIntersection = false;
			List<Face> facesToUpdate = new List<Face>();
			Dictionary<string, List<string>> changedCurveNamesMap = new Dictionary<string, List<string>>();

			// Existing curves are left unmodified while the new curve may be changed, and
			// intersections are found tolerantly. The segment path below turns
			// AddOnlyIfOverlapping off.
			var evaluateOptions = new EvaluateSurfaceSplitOptions()
			{
				FindIntersections = ImplicitIntersectionOptions.FindTolerant,
				FindExistingCurvesUsingIntersectionEntriesOnly = false,
				ModifyExistingCurvesOption = ModifyCurveOptions.DoNotModify,
				ModifySplitCurvesOption = ModifyCurveOptions.ModifyIfPossible,
				ToleranceOverlappingCurves = Tolerance.SnapTolerant,
				ToleranceSplittingOverlappingCurves = Tolerance.SnapTolerant,
				AlwaysTolerant = true,
				TolerantFreeEdgeCurvesAlongBorderHandling = false,
				AllowSplittingOfNewCurve = true,
				KeepExistingCurveOptions = KeepExistingCurveOptions.TryKeepExistingCurveAlways,
				AddOnlyIfOverlapping = true,
			};

			foreach (Surface surface in GeometryPart.Surfaces)
			{
				// A surface where existing curves already follow the new curve counts as updated
				// and is not split further. The out flag is reused below for closed curves.
				if (surface.HandleExistingCurvesAlongCurve(curveToAdd, out bool updatedSurface))
				{
					insertIntersection = true;
					continue;
				}

				facesToUpdate.AddRange(surface.Faces.ToList());

				Curve copiedCurveForEachSurface = this.GeometryPart.CreateCurve(curveToAdd.Name);
				curveToAdd.CreateCopyOld(ref copiedCurveForEachSurface);

				List<string> seamNames = copiedCurveForEachSurface.SeamNames.ToList();
				List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved;
				// A closed curve on a surface reported as updated is split into one curve per
				// segment, and these are evaluated with a cloned option set that has
				// AddOnlyIfOverlapping turned off.
				List<Curve> segmentCurves = updatedSurface && copiedCurveForEachSurface.IsClosedCurve()
					? copiedCurveForEachSurface.CreateNewCurveForEachCurveSegment(null)
					: null;
				List<Curve> addedCurves;
				if (segmentCurves != null && segmentCurves.Count > 0)
				{
					EvaluateSurfaceSplitOptions segmentOptions = evaluateOptions.Clone();
					segmentOptions.AddOnlyIfOverlapping = false;
					addedCurves = surface.EvaluateSplit(segmentCurves, out curvesAddedAndRemoved, segmentOptions);
				}
				else
				{
					addedCurves = surface.EvaluateSplit(copiedCurveForEachSurface, out curvesAddedAndRemoved, evaluateOptions);
				}

				// When EvaluateSplit adds no curve, the copy is instead added and the surface
				// prepared through AddCurveAndPrepare.
				if (addedCurves.Count == 0)
				{
					if (surface.AddCurveAndPrepare(copiedCurveForEachSurface, out bool _, true, false, true))
					{
						insertIntersection = true;
					}
				}
				else
				{
					// The seam names read before the split are handed on to the curves that came
					// out of it.
					UpdateSeamNamesAfterEvaluateSplit(seamNames, addedCurves, curvesAddedAndRemoved);

					// The rename map is needed only when the surface will be prepared now and
					// NURBS surfaces are mapped.
					if (prepareSurfaceImmediately && surface.PrepareOptions.MapNurbsSurfaces)
					{
						GetNewCurveNamesMap(surface, curvesAddedAndRemoved, out var newCurveNamesMap);
						foreach (KeyValuePair<string, List<string>> kv in newCurveNamesMap)
						{
							kv.Value.ForEach(v => changedCurveNamesMap.AddToNewOrExistingKey(kv.Key, v));
						}
					}
					if (prepareSurfaceImmediately)
					{
						surface.Prepare();
					}
					insertIntersection = true;
				}
			}

			if (prepareSurfaceImmediately)
			{
				PostProcess3DTopologySolver();

				if (GeometryPart.Surfaces.Any(s => s.PrepareOptions.MapNurbsSurfaces))
				{
					SurfaceHelper.MapFacesGeometryWithFaceGroups(null, facesToUpdate, changedCurveNamesMap, true, this);
				}
			}
			return insertIntersection;
		}

		/// <summary>
		/// Maps each removed curve's name to the names of the pieces that replace it, following
		/// chains. For example, A removed into {A1, A2} and then A1 removed into {A1a, A1b} gives
		/// "A" → [A2, A1a, A1b] and "A1" → [A1a, A1b].
		/// </summary>
		private void GetNewCurveNamesMap(Surface surface, List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, out Dictionary<string, List<string>> newCurveNamesMap)
		{
			Dictionary<Curve, HashSet<Curve>> curvesToReplace = new Dictionary<Curve, HashSet<Curve>>();
			Dictionary<Curve, HashSet<Curve>> addedSplitCurves = new Dictionary<Curve, HashSet<Curve>>();
			newCurveNamesMap = new Dictionary<string, List<string>>();

			foreach (var curvesRemovedAndAdded in curvesAddedAndRemoved)
			{
				foreach (Curve removedCurve in curvesRemovedAndAdded.GetAllRemovedCurves())
				{
					if (removedCurve != null)
					{
						var splitCurvesFromRemoved =
							curvesRemovedAndAdded.GetNewSplitCurvesFromRemovedCurve(removedCurve);
						HashSet<Curve> addedCurvedTwice = new HashSet<Curve>();

						// A removed curve that was itself a piece of an earlier removal is
						// replaced, in each earlier entry, by its new pieces.
						if (addedSplitCurves.ContainsKey(removedCurve))
						{
							addedCurvedTwice = addedSplitCurves[removedCurve];
							foreach (var addedCurve in addedCurvedTwice)
							{
								if (curvesToReplace.ContainsKey(addedCurve))
								{
									curvesToReplace[addedCurve].Remove(removedCurve);
									UpdateCurvesToReplaceMap(curvesToReplace, addedCurve, splitCurvesFromRemoved);
								}
							}
							addedSplitCurves.Remove(removedCurve);
						}

						UpdateCurvesToReplaceMap(curvesToReplace, removedCurve, splitCurvesFromRemoved);

						// Each new piece remembers every curve it descends from, so a later
						// removal of that piece can update all of their entries.
						foreach (var splitCurveFromRemoved in splitCurvesFromRemoved)
						{
							if (!addedSplitCurves.ContainsKey(splitCurveFromRemoved))
								addedSplitCurves.Add(splitCurveFromRemoved, new HashSet<Curve> { removedCurve });
							else
								addedSplitCurves[splitCurveFromRemoved].Add(removedCurve);

							addedSplitCurves[splitCurveFromRemoved].UnionWith(addedCurvedTwice);
						}
					}
				}
			}

			foreach (var curvesInMap in curvesToReplace)
			{
				foreach (Curve splitCurve in curvesInMap.Value)
				{
					newCurveNamesMap.AddToNewOrExistingKey(curvesInMap.Key.Name, splitCurve.Name);
				}
			}
		}

		/// <summary>
		/// The first set stored under a key is kept as the very instance passed in, so later unions
		/// for that key extend that same set.
		/// </summary>
		private static void UpdateCurvesToReplaceMap(Dictionary<Curve, HashSet<Curve>> curvesToReplaceMap, Curve curveToReplace,
			HashSet<Curve> curvesToAdd)
		{
			if (!curvesToReplaceMap.ContainsKey(curveToReplace))
			{
				curvesToReplaceMap.Add(curveToReplace, curvesToAdd);
			}
			else
			{
				curvesToReplaceMap[curveToReplace].UnionWith(curvesToAdd);
			}
		}

		#endregion

		#region Private Functions

		/// <summary>
		/// A vertex with a RefId is looked up by id, and at cell level the lookup moves to its
		/// tolerant vertex's RefVertex when that vertex has an id. A vertex without a RefId is
		/// matched by position, with TVertices first matched through their real vertices, and a new
		/// RefVertex is created when nothing matches.
		/// </summary>
		private RefVertex GetRefVertex(Vertex vertex, bool isCellTopology = false)
		{
			if (vertex.RefId >= 0)
			{
				// A linear search by Id, because ids are not positions in the collection.
				RefVertex refV = _vertexCollection.FirstOrDefault(v => v.Id == vertex.RefId);
				if (isCellTopology && refV != null && refV.Vertex.TolerantVertex != null && refV.Vertex.TolerantVertex.RefId >= 0)
					refV = _vertexCollection.FirstOrDefault(v => v.Id == refV.Vertex.TolerantVertex.RefId);
				if (refV == null)
				{
					throw new Exception("Error adding Surface to topology, start vertex id >=0 but not in dictionary! Start id=" + vertex.RefId);
				}

				return refV;
			}
			else
			{
				// Could use TryGetValue, match tolerant vertex with tolerant vertex

				List<RefVertex> matchedRefVertixesAsTVertices = new List<RefVertex>();
				TVertex tVertex = vertex as TVertex;
				if (tVertex != null)
				{
					List<Vertex> notFoundVertices = new List<Vertex>();
					// collect all not created and created vertices that match  old vertices with all the same position
					foreach (Vertex realVertex in tVertex.GetRealVertices())
					{
						// Each real vertex is looked up by position, and a hit is mapped to the
						// RefVertex of its tolerant vertex when one exists.
						RefVertex foundRefVertex = _vertexCollection.FindVertex(realVertex.Point);
						if (foundRefVertex != null)
						{

							// return if found refedge is in vertex.tolerantvertex
							var v = GetTRefVertexFromRefVertex(foundRefVertex);
							if (isCellTopology)
							{
								matchedRefVertixesAsTVertices.Add(v);
							}
							else
							{
								// Outside cell topology the first hit ends the search, and the
								// remaining real vertices get no RefVertex here.
								return v;
							}
						}
						else
						{
							notFoundVertices.Add(realVertex);
						}
					}

					// create new RefVertexes if not there is not already a TVertex at the same place (geometric tolerance)
					if (matchedRefVertixesAsTVertices.Count > 0)
					{
						// if there is a matched RefVertexes that is in a TVertex use that TVertex, else use created TVertex
						RefVertex foundRefVertexAsTVertex =
							matchedRefVertixesAsTVertices.FirstOrDefault(v => v.Vertex is TVertex && v.Vertex != tVertex);

						// Starts from the given TVertex, but an already registered, different
						// TVertex takes over, and the real vertices of the given TVertex and of
						// every other matched TVertex are moved into it.
						TVertex currentTVertex = tVertex;
						if (foundRefVertexAsTVertex != null)
						{
							TVertex foundTVertex = foundRefVertexAsTVertex.Vertex as TVertex;
							if (foundTVertex != null)
							{
								currentTVertex = foundTVertex;
								foreach (Vertex realVertex in tVertex.GetRealVertices().Where(realVertex => !foundTVertex.Vertices.Contains(realVertex)))
								{
									foundTVertex.Vertices.Add(realVertex);
									realVertex.TolerantVertex = foundTVertex;
								}

								// if multiple tvertices, add all remaining TVertices to current TVertex
								// needs all vertices there, but not the ref vertices
								foreach (RefVertex foundNonReferencedTVertex in matchedRefVertixesAsTVertices.Where(v => v.Vertex is TVertex && v != foundRefVertexAsTVertex && v.Vertex != tVertex))
								{
									TVertex tv = foundNonReferencedTVertex.Vertex as TVertex;
									if (tv != null)
									{
										foreach (Vertex realVertex in tv.GetRealVertices().Where(realVertex => !foundTVertex.Vertices.Contains(realVertex)))
										{
											foundTVertex.Vertices.Add(realVertex);
											realVertex.TolerantVertex = foundTVertex;
										}
									}
								}
							}
						}

						// Real vertices not found by position get a RefVertex of their own.
						foreach (Vertex notFoundVertex in notFoundVertices)
						{
							CreateRefVertex(notFoundVertex, true);
						}

						// Matched plain vertices join the current TVertex and point their
						// TolerantVertex at it.
						foreach (RefVertex matchedRefVertex in matchedRefVertixesAsTVertices.Where(v => !(v.Vertex is TVertex)))
						{
							if (!currentTVertex.Vertices.Contains(matchedRefVertex.Vertex))
							{
								currentTVertex.Vertices.Add(matchedRefVertex.Vertex);
								matchedRefVertex.Vertex.TolerantVertex = currentTVertex;
							}
						}
						// A matched TVertex RefVertex is preferred. Failing that, a TVertex found
						// at the vertex's own position is used, and only then is a new RefVertex
						// made without registering real vertices again.
						foundRefVertexAsTVertex =
							matchedRefVertixesAsTVertices.FirstOrDefault(v => v.Vertex is TVertex);
						if (foundRefVertexAsTVertex != null)
							return foundRefVertexAsTVertex;

						RefVertex refVertex = _vertexCollection.FindVertex(vertex.Point);
						if (refVertex != null)
						{
							var v = GetTRefVertexFromRefVertex(refVertex);
							if (v.Vertex is TVertex)
								return v;
						}

						return CreateRefVertex(vertex, false);	// dont add real vertices
					}
				}

				// Reached by plain vertices and by TVertices with no matched real vertex. Position
				// matching here goes to the tolerant vertex's RefVertex.
				RefVertex refV = _vertexCollection.FindVertex(vertex.Point);
				if (refV != null)
				{
					var v = GetTRefVertexFromRefVertex(refV);
					// At cell level a plain vertex found at a TVertex's position joins that
					// TVertex.
					if (isCellTopology && !(vertex is TVertex))
					{
						TVertex tv = v.Vertex as TVertex;
						if (tv != null && !tv.Vertices.Contains(vertex))
						{
							tv.Vertices.Add(vertex);
							vertex.TolerantVertex = tv;
						}
					}

					return v;
				}

				// With its default arguments, CreateRefVertex also registers the real vertices of
				// a TVertex.
				return CreateRefVertex(vertex);
			}
		}

		/// <summary>
		/// Returns the RefVertex of the vertex's tolerant vertex when one is registered, and
		/// otherwise the given RefVertex.
		/// </summary>
		private RefVertex GetTRefVertexFromRefVertex(RefVertex refVertex)
		{
			if (refVertex.Vertex.TolerantVertex != null)
			{
				var tolVertex =
					_vertexCollection.FirstOrDefault(v => v.Vertex == refVertex.Vertex.TolerantVertex);
				if (tolVertex == null)
					return refVertex;
				return tolVertex;
			}
			return refVertex;
		}

		private RefVertex CreateRefVertex(Vertex vertex, bool addRealVertices = true)
		{
			// The id is the count before adding. With 10 vertices stored, a TVertex with two real
			// vertices gets 10, and its real vertices get 11 and 12, which are not written back to
			// their RefId.
			int id = _vertexCollection.Count;
			vertex.RefId = id;

			RefVertex refVertex = new RefVertex
			{
				Id = id,
				Vertex = vertex
			};

			this._vertexCollection.AddVertex(refVertex, vertex.Point);

			// With addRealVertices off, or for a plain vertex, only the one RefVertex is added.
			if (addRealVertices)
			{
				// next add TVertices if vertex is TVertex
				TVertex tVertex = vertex as TVertex;
				if (tVertex != null)
				{
					foreach (Vertex realVertex in tVertex.GetRealVertices())
					{
						id = _vertexCollection.Count;
						RefVertex currentRefVertex = new RefVertex
						{
							Id = id,
							Vertex = realVertex
						};

						this._vertexCollection.AddVertex(currentRefVertex, realVertex.Point);
					}
				}
			}

			return refVertex;
		}

		/// <summary>
		/// The curve comes from the edge's curve reference. A given id of 0 is replaced in
		/// AddRefEdge by the current count, which is also 0 in an empty dictionary.
		/// </summary>
		private RefEdge CreateRefEdge(int idEdge, Edge edge, RefVertex v1, RefVertex v2)
		{
			RefEdge refEdge = new RefEdge
			{
				Id = idEdge,
				Curve = edge.CurveReference.Curve,
				Vertex1 = v1,
				Vertex2 = v2,
			};

			// A loop edge (v1 == v2) is listed only once on its vertex, which the removal code
			// elsewhere relies on.
			v1.Edges.Add(refEdge);
			if (v1 != v2)
			{
				v2.Edges.Add(refEdge);
			}
			this.AddRefEdge(refEdge);
			AddEdgeToRefEdge(refEdge, edge);

			return refEdge;
		}

		private void AddEdgeToRefEdge(RefEdge refEdge, Edge edge)
		{
			// Within this class, this is the only place where a surface edge gets a non-negative
			// RefId.
			edge.RefId = refEdge.Id;
			refEdge.Edges.Add(edge);
			// Every coedge already hooked onto the edge now points at the RefEdge. Coedges added
			// later are not linked.
			foreach (var coEdge in edge.CoEdges)
			{
				if (coEdge != null)
					coEdge.Edge = refEdge;
			}
		}

		private bool TryFindExistingEdge(RefVertex v1, RefVertex v2, out RefEdge refEdge)
		{
			// For a single vertex, the first loop RefEdge on it is returned.
			if (v1 == v2)
			{
				if (v1.Edges.Any(e => e.Vertex1 == e.Vertex2))
				{
					refEdge = v1.Edges.First(e => e.Vertex1 == e.Vertex2);
					return true;
				}
				else
				{
					refEdge = null;
					return false;
				}
			}

			// Otherwise the first RefEdge found on both vertices is returned, so with parallel
			// RefEdges the order of v1.Edges decides which.
			foreach (RefEdge refEdge1 in v1.Edges)
			{
				foreach (RefEdge refEdge2 in v2.Edges)
				{
					if (refEdge1 == refEdge2)
					{
						refEdge = refEdge1;
						return true;
					}
				}
			}

			refEdge = null;
			return false;
		}
		#endregion

		#region Public - split

		/// <summary>
		/// Data with fewer than two UV path points is skipped. Each remaining path becomes a
		/// one-segment UV curve through all its points, is transformed into a 3D curve named
		/// "intCurve_" plus the data name, and is stored in _curves. It may then be dropped again
		/// when the path runs along an existing curve.
		/// </summary>
		private void InsertSplitCurveInUV(List<MultiSplitData> splitData, SectionTable sectionTable)
		{
			if (splitData.Count == 0)
			{
				return;
			}

			foreach (var data in splitData)
			{
				if (data.PathPointsUV != null && data.PathPointsUV.Count >= 2)
				{
					Curve2DTransform curveToAddUV = new Curve2DTransform();
					curveToAddUV.SeamNames.Add(data.Name);

					// create splitcurve from path
					curveToAddUV.Points.AddRange(data.PathPointsUV.Select(p => p.PointUV));

					SegmentUV segment = new SegmentUV();
					segment.Points.AddRange(curveToAddUV.Points);
					curveToAddUV.Segments.Add(segment);

					// The seam name is set on both the UV curve and the 3D curve, and the UV curve
					// is stored on the 3D one.
					Curve curveToAdd = TranformFunctionUv3D.TransformUVToCurve(curveToAddUV, true);
					curveToAdd.Name = "intCurve_" + data.Name;

					_curves.Add(curveToAdd);

					curveToAdd.SeamNames.Add(data.Name);
					curveToAdd.CurveUV = curveToAddUV;

					HandleExistingCurvesAtSplit(data, curveToAdd, sectionTable);
				}
			}
		}

		/// <summary>
		/// Does nothing for an empty path, a null section table, or a first point with no
		/// intersecting curve, and stops as soon as any path point hits a different curve.
		/// </summary>
		public void HandleExistingCurvesAtSplit(MultiSplitData splitData, Curve splitCurve, SectionTable sectionTable)
		{
			if (splitData.PathPointsUV.Count == 0)
			{
				return;
			}

			if (sectionTable == null)
			{
				return;
			}

			// collect all existing curveReferences at start and end of each splitCurve
			IntersectionPointDataUV data = splitData.PathPointsUV[0];
			// Each path point is matched to a curve by its U value and 3D point; all of them must
			// give the same curve.
			Curve existingCurve = sectionTable.GetIntersectingCurve(data.PointUV.U, data.Point3D);
			if (existingCurve == null)
			{
				return;
			}

			for (int i = 1; i < splitData.PathPointsUV.Count; i++)
			{
				IntersectionPointDataUV dataLoop = splitData.PathPointsUV[i];
				Curve existingCurveLoop = sectionTable.GetIntersectingCurve(dataLoop.PointUV.U, dataLoop.Point3D);
				if (existingCurveLoop != existingCurve)
				{
					return;
				}
			}

			// all points of split is on one curve -> add seam names to curveReference and do not add new curveReference
			Curve refCurve = this._curves.FirstOrDefault(c => c.Name == existingCurve.Name);
			// When _curves has a curve with that name, it takes the split curve's seam names and
			// the split curve is removed; otherwise the split curve stays.
			if (refCurve != null)
			{
				if (splitCurve.SeamNames != null && splitCurve.SeamNames.Count > 0)
				{
					refCurve.SeamNames?.AddRange(splitCurve.SeamNames);
				}
				this._curves.Remove(splitCurve);
			}
		}

		/// <summary>
		/// Turns plane-defined split data into curve-defined data: intersection curves are computed
		/// per surface, and each datum then keeps a single resulting curve or is flagged with an
		/// error.
		/// </summary>
		public void CreatePlaneIntersectionCurvesAndConvertSplitData(IReadOnlyList<MultiSplitData> splitData)
		{
			foreach (Surface currentSurface in this.GeometryPart.Surfaces)
			{
				List<ListListFaceIntersectEntry> entriesListList = CreatePlaneIntersectionCurves(splitData, currentSurface, true);

				for (int i = 0; i < splitData.Count; i++)
				{
					Curve[] curves = entriesListList[i].Select(e => e.Curve).ToArray();
					// Only a datum that produced exactly one curve has that curve given its seam
					// name.
					SetSeamName(curves, splitData[i].Name);
					if (splitData[i].StartPlane != null && curves.Length == 1 && !splitData[i].StartPlane.IsPointInPlane(curves[0].CurvePoints[0].Point3D, Tolerance.Snap))
					{
						splitData[i].CurveGoesFromStartPlaneToEndPlane = false;
					}
					else if (splitData[i].EndPlane != null && curves.Length == 1 && splitData[i].EndPlane.IsPointInPlane(curves[0].CurvePoints[0].Point3D, Tolerance.Snap))
					{
						splitData[i].CurveGoesFromStartPlaneToEndPlane = false;
					}
					// Plane, seam-end, click and path fields are cleared, so afterwards the datum
					// is described only by its Curve, or by SplitHasError when nothing was found.
					splitData[i].StartPlane = null;
					splitData[i].EndPlane = null;
					splitData[i].SeamStartName = null;
					splitData[i].SeamEndName = null;
					splitData[i].ClickPoints = null;
					splitData[i].CurvePoints = null;
					splitData[i].PathPoints3D = null;
					splitData[i].PathPointsUV = null;
					if (curves.Length == 0)
					{
						splitData[i].SplitHasError = true;
					}
					else
					{
						splitData[i].Curve = curves[0];
					}
				}
			}
		}

		/// <summary>
		/// The split type picks the path. DoNotSplit adds the curves as seams without splitting
		/// faces. ForceFullUpdate, or FullUpdateIfLooseEnds when some curve end has no
		/// intersection, splits through SplitAt3DCurves. Any other type evaluates the split per
		/// datum.
		/// </summary>
		private void InsertSplitCurveDefinedBySurfacePlaneIntersection(IReadOnlyList<MultiSplitData> splitData, IntersectionCurveSplitTypes splitType)
		{
			// each surface in geometryPart is new after calling split, all intersection entries on curves are deleted.
			if (splitData.Count == 0)
			{
				return;
			}

			// _curves is emptied once; the per-surface paths refill it.
			this._curves.Clear();
			List<CurveReference> seamCurveReferences = new List<CurveReference>();

			foreach (Surface currentSurface in this.GeometryPart.Surfaces)
			{
				List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> addedCurves = new List<SurfaceEvaluateSplit_CurvesAddedAndRemoved>();
				// DoNotSplit passes false for splitTopology, so the intersection does not cut
				// loose edges.
				List<ListListFaceIntersectEntry> entriesListList = CreatePlaneIntersectionCurves(splitData, currentSurface, splitType != IntersectionCurveSplitTypes.DoNotSplit);
				// Data without any intersection is flagged, and data with exactly one curve
				// records it as its resulting split curve.
				CheckForIntersectionErrors(entriesListList, splitData);

				if (splitType == IntersectionCurveSplitTypes.DoNotSplit)
				{
					List<Curve> allSplitCurves = new List<Curve>();

					for (int i = 0; i < splitData.Count; i++)
					{
						// Curves without points are dropped before naming and insertion.
						List<Curve> uniqueCurves = entriesListList[i]
							.Select(a => a.Curve)
							.Where(a => a.CurvePoints.Any())
							.ToList();

						allSplitCurves.AddRange(uniqueCurves);

						SetSeamName(uniqueCurves, splitData[i].Name);
					}

					allSplitCurves.ForEach(c => c.CreateCurveSegments());

					AddSplitCurveToSurfaceWithoutSplitting(allSplitCurves, currentSurface, seamCurveReferences);
				}
				else if ((splitType == IntersectionCurveSplitTypes.ForceFullUpdate ||
						 (splitType == IntersectionCurveSplitTypes.FullUpdateIfLooseEnds &&
						 HasLooseEnd(entriesListList))))
				{
					List<Curve> allSplitCurves = new List<Curve>();

					for (int i = 0; i < splitData.Count; i++)
					{
						Curve[] curves = entriesListList[i].Select(e => e.Curve).ToArray();
						SetSeamName(curves, splitData[i].Name);

						allSplitCurves.AddRange(curves);
					}

					// SplitAt3DCurves itself goes over every surface with faces and rebuilds the
					// topology when told to build the surface.
					SplitAt3DCurves(allSplitCurves, true);
				}
				else
				{
					AddSplitCurveToSurface(splitData, entriesListList, currentSurface, addedCurves);
				}
			}

			// Only seams collected on the DoNotSplit path are listed here; the other paths leave
			// the list empty.
			SetSurfaceNormalFromSurfaceGeometry(seamCurveReferences);
		}

		private void CheckForIntersectionErrors(List<ListListFaceIntersectEntry> entriesListList,
			IReadOnlyList<MultiSplitData> splitData)
		{
			// Nothing is flagged when the lists are missing or their lengths differ.
			if (entriesListList == null || splitData == null || entriesListList.Count != splitData.Count)
			{
				return;
			}

			for (int i = 0; i < splitData.Count; i++)
			{
				// Wrong number of split planes -> no intersection on surface 
				if (entriesListList[i] == null || entriesListList[i].Count <=0)
				{
					splitData[i].SplitHasError = true;
				}
				// One curve found
				else if (entriesListList[i].Count == 1)
				{
					splitData[i].ResultingSplitCurve = entriesListList[i][0].Curve;
				}
			}
		}

		/// <summary>
		/// True when any curve with at least two points has a first or last point without
		/// intersecting curves. Single-point curves are ignored.
		/// </summary>
		private static bool HasLooseEnd(IEnumerable<List<ListFaceIntersectEntry>> entryListList)
		{
			foreach (var cp in entryListList.SelectMany(a => a).Select(e => e.Curve))
			{
				if (cp.CurvePoints.Count > 1)
				{
					if (cp.CurvePoints[0].IntersectionCurves.Count <= 0 || cp.CurvePoints[cp.CurvePoints.Count - 1].IntersectionCurves.Count <= 0)
					{
						return true;
					}
				}
			}

			return false;
		}

		private void ReduceCurvePoints(IEnumerable<ListListFaceIntersectEntry> entriesListList)
		{
			foreach (var currentCurve in entriesListList.SelectMany(e => e).Select(a => a.Curve))
			{
				currentCurve.CreateCurveSegments();
				// now when we know where intersections are on the intersection curve we can reduce curvePoints not needed
				// that should increase performance
				currentCurve.ReduceCurvePoints(Tolerance.CurvePointReductionTolerance);
			}
		}

		/// <summary>
		/// Each datum with intersection entries is evaluated with its start, end and click points.
		/// Its changes are kept only when exactly one curve was added. The surface is prepared
		/// once, after all data, from the accumulated changes.
		/// </summary>
		private void AddSplitCurveToSurface(IReadOnlyList<MultiSplitData> splitData,
			List<ListListFaceIntersectEntry> entriesListList, Surface surface,
			List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> addedCurves)
		{
			for (int i = 0; i < entriesListList.Count; i++)
			{
				if (entriesListList[i].Count == 0)
					continue;

				EvaluateSurfaceSplitOptions addCurveOptions = new EvaluateSurfaceSplitOptions
				{
					StartPoint = splitData[i].GetStartPointPoint3D(),
					EndPoint = splitData[i].GetEndPointPoint3D(),
					ClickStartPoint = splitData[i].GetStartClickPoint(),
					ClickEndPoint = splitData[i].GetEndClickPoint()
				};
				List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved;
				List<Curve> curvesAdded = surface.EvaluateSplit(entriesListList[i], out curvesAddedAndRemoved,
					addCurveOptions);

				if (curvesAdded.Count == 1)   // Only one seam should be created per singleCurveSplitData.
				{
					SetSeamName(curvesAdded, splitData[i].Name);
					if (curvesAddedAndRemoved != null && curvesAddedAndRemoved.Count > 0)
					{
						addedCurves.AddRange(curvesAddedAndRemoved);
					}
					if (TranformFunctionUv3D != null && curvesAddedAndRemoved != null &&
						curvesAddedAndRemoved.Count > 0)
					{
						// UV curves are computed for each new split piece only when a transform
						// function is set.
						foreach (Curve curve in curvesAddedAndRemoved.SelectMany(c => c.GetAllNewSplitCurves()).Select(t => t.Item1))
						{
							curve.CurveUV = TranformFunctionUv3D.TransformCurve3DToUV(curve, false);
						}
					}
				}
			}

			// Preparing after the loop lets all splits of all data go into one preparation.
			surface.PrepareAfterEvaluatingSplits(addedCurves, true);

			// Set Curve SurfaceNormalCurve on new curves.
			SetSurfaceNormalOnCurvesWhenMissing();
			// All curves of the surface are appended, not only the new ones.
			_curves.AddRange(surface.CurveReferences.Select(cr => cr.Curve));
		}

		/// <summary>
		/// Each split curve becomes a curve reference with a chain of dummy edges, and its
		/// reference is collected so surface normals can be set later.
		/// </summary>
		private void AddSplitCurveToSurfaceWithoutSplitting(List<Curve> splitCurves, Surface surface,
			List<CurveReference> seamCurveReferences)
		{
			foreach (Curve splitCurve in splitCurves)
			{
				// The reference is collected even if CreateDummyEdges builds nothing for it.
				CurveReference cref = surface.AddCurve(splitCurve);
				seamCurveReferences.Add(cref);
				CreateDummyEdges(cref, surface);
			}

			//Remove all intersections on seam curves that is not on the geometry limit. The seams are added to faces but not evaluated agaist the surface file
			RemoveSeamIntersectionsOutsideGeometryLimits(surface.CurveReferences.Select(cr => cr.Curve).Where(c => c.SeamNames?.Count > 0));
		}

		private static List<ListListFaceIntersectEntry> CreatePlaneIntersectionCurves(
			IReadOnlyList<MultiSplitData> splitData, Surface surface, bool splitTopology)
		{
			// The list is pre-filled with one placeholder per datum, so each parallel iteration
			// writes only its own index.
			List<ListListFaceIntersectEntry> entriesListList = splitData.Select(split => new ListListFaceIntersectEntry(null, "")).ToList();
			Parallel.For(0, splitData.Count, new GALDALOR.Commons.SurfaceGeometry.Helpers.SurfaceGeometryParallelOptions(), i =>
			{
				MultiSplitData data = splitData[i];
				// The name joins surface, datum and index: surface "P", datum "A" at index 2 give
				// "intCurve_P_A_2".
				string curveName = "intCurve_" + surface.Name + "_" + data.Name + "_" + i;
				SurfaceIntersectionOptions options = GetOptions(data, splitTopology);

				// Seam-bounded data uses the curves on this surface that carry the start and end
				// seam names. Other data uses the start and end planes.
				if (data.HasStartEndSeam())
				{
					Curve startCurve, endCurve;
					SetStartAndEndCurve(surface, data, out startCurve, out endCurve);
					entriesListList[i] = surface.CreateSplitCurve(curveName, data.SplitPlane, startCurve, endCurve,
						options);
				}
				else
				{
					entriesListList[i] = surface.CreateSplitCurve(curveName, data.SplitPlane, data.StartPlane,
						data.EndPlane, options);
				}
			});

			return entriesListList;
		}

		/// <summary>
		/// Surface normals are not computed here, and loose edges are intersected only when the
		/// topology is split.
		/// </summary>
		private static SurfaceIntersectionOptions GetOptions(MultiSplitData data, bool splitTopology) => new SurfaceIntersectionOptions()
		{
			SortBy = data.SortCurvePointsBy,
			ComputeSurfaceNormals = false,
			NumberOfInternalFacePoints = data.NumberOfPointsPerFace,
			IntersectLooseEdges = splitTopology,
		};


		/// <summary>
		/// Split curves are made from the data, then the split is run with surface preparation and
		/// topology rebuild.
		/// </summary>
		private void SplitAt3DCurves(IEnumerable<MultiSplitData> splitDataList)
		{
			var splitCurves = CreateSplitCurvesFromSplitData(splitDataList);

			SplitAt3DCurves(splitCurves, true);
		}

		/// <summary>
		/// Same as the private overload, except that the surfaces are not prepared and the topology
		/// is not rebuilt.
		/// </summary>
		public void SplitAt3DCurvesWithoutRebuildingSurface(IEnumerable<MultiSplitData> splitDataList)
		{
			var splitCurves = CreateSplitCurvesFromSplitData(splitDataList);

			SplitAt3DCurves(splitCurves, false);
		}

		/// <summary>
		/// For each surface with faces, every relevant curve is split in, seam names are passed on
		/// and loose seam ends are snapped, and the surface is prepared when building. Topology
		/// rebuild, face mapping and loose-edge normals follow only when building.
		/// </summary>
		public void SplitAt3DCurves(ICollection<Curve> splitCurves, bool buildSurface)
		{
			var allUpdatedFaces = new List<Face>();
			var changedCurveNamesMap = new Dictionary<string, List<string>>();
			// Faces are captured before splitting for the later mapping to renamed curves.
			foreach (var surface in GeometryPart.Surfaces.Where(s => s.Faces.Count > 0))
			{
				allUpdatedFaces.AddRange(surface.Faces.ToList());

				EvaluateSurfaceSplitOptions addCurveOptions = new EvaluateSurfaceSplitOptions()
				{
					FindIntersections = ImplicitIntersectionOptions.FindTolerant,
					FindExistingCurvesUsingIntersectionEntriesOnly = false,
					ModifyExistingCurvesOption = ModifyCurveOptions.DoNotModify,
					ModifySplitCurvesOption = ModifyCurveOptions.ModifyIfPossible,
					ToleranceOverlappingCurves = Tolerance.SnapTolerant,
					ToleranceSplittingOverlappingCurves = Tolerance.SnapTolerant,
					AlwaysTolerant = true,
					TolerantFreeEdgeCurvesAlongBorderHandling = false,
					AllowSplittingOfNewCurve = true,
					KeepExistingCurveOptions = KeepExistingCurveOptions.TryKeepExistingCurveAlways,
				};
				foreach (var curve in splitCurves)
				{
					// Curves with fewer than two points skip the bounding box test; others must
					// touch the surface's box within the tolerant snap.
					if (curve.CurvePoints.Count < 2 || surface.BoundingBox.IsOverlappingOrTouching(curve.BoundingBox, Tolerance.SnapTolerant))
					{
						// The seam names are copied before EvaluateSplit, so they can be given
						// again to the curves the split returns.
						var seamNames = curve.SeamNames.ToList();
						var removedCurves = surface.EvaluateSplit(curve, out var curvesAddedAndRemoved, addCurveOptions);
						UpdateSeamNamesAfterEvaluateSplit(seamNames, removedCurves, curvesAddedAndRemoved);

						if (buildSurface && surface.PrepareOptions.MapNurbsSurfaces)
						{
							GetNewCurveNamesMap(surface, curvesAddedAndRemoved, out var newCurveNamesMap);
							foreach (var kv in newCurveNamesMap)
							{
								kv.Value.ForEach(v => changedCurveNamesMap.AddToNewOrExistingKey(kv.Key, v));
							}
						}
					}
				}

				// Seam ends are snapped after every curve is split in, so they can connect to
				// curves added in the same call.
				TolerantSnapLooseSeamsEnds(surface, addCurveOptions);

				//Remove all intersections on seam curves that is not on the geometry limit. The seams are added to faces but not evaluated agaist the surface file
				RemoveSeamIntersectionsOutsideGeometryLimits(surface.CurveReferences.Select(cr => cr.Curve).Where(c => c.SeamNames?.Count > 0));

				if (buildSurface)
				{
					surface.Prepare();
				}
			}

			if (buildSurface)
			{
				PostProcess3DTopologySolver();

				if (GeometryPart.Surfaces.Any(s => s.PrepareOptions.MapNurbsSurfaces))
				{
					SurfaceHelper.MapFacesGeometryWithFaceGroups(null, allUpdatedFaces, changedCurveNamesMap, true, this);
				}

				// Normals on loose edges are computed only after the rebuild and only when loose
				// edges are kept.
				if (_allowLooseEdges)
				{
					SetSurfaceNormalOnLooseEdges();
				}
			}
		}

		/// <summary>
		/// Pieces new to a record inherit the seam names of its manipulated curve, and each piece
		/// of a removed curve inherits that curve's names. For example, removed R with seam "S1"
		/// split into R1 and R2 gives both "S1". At the end, every returned seam also gets the
		/// names captured before the split.
		/// </summary>
		private void UpdateSeamNamesAfterEvaluateSplit(List<string> seamNames, List<Curve> seams, List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved)
		{
			Dictionary<Curve, List<string>> updateCurveNamesMap = new Dictionary<Curve, List<string>>();
			foreach (var addedAndRemoved in curvesAddedAndRemoved)
			{
				// Curves that a record both adds and removes are taken out, so only truly new
				// curves inherit names from the manipulated curve.
				HashSet<Curve> addedCurves = addedAndRemoved.GetAllNewSplitCurves().Select(c => c.Item1)
					.ToHashSet();

				foreach (Curve c in addedAndRemoved.GetAllRemovedCurves())
				{
					if (addedCurves.Contains(c))
					{
						addedCurves.Remove(c);
					}
				}

				if (addedAndRemoved.ManipulatedCurve != null)
				{
					foreach (Curve addedCurve in addedCurves)
					{
						foreach (var seamName in addedAndRemoved.ManipulatedCurve.Curve.SeamNames)
						{

							if (!addedCurve.SeamNames.Contains(seamName))
							{
								if (updateCurveNamesMap.TryGetValue(addedCurve, out var seamNameList))
								{
									if (!seamNameList.Contains(seamName))
									{
										seamNameList.Add(seamName);
									}
								}
								else
								{
									updateCurveNamesMap.Add(addedCurve, new List<string>() { seamName });
								}
							}
						}
					}
				}

				foreach (var removedCurve in addedAndRemoved.GetAllRemovedCurves())
				{
					foreach (var newSplitCurve in addedAndRemoved.GetNewSplitCurvesFromRemovedCurve(removedCurve))
					{
						foreach (var seamName in removedCurve.SeamNames)
						{
							if (!newSplitCurve.SeamNames.Contains(seamName))
							{
								if (updateCurveNamesMap.TryGetValue(newSplitCurve, out var seamNameList))
								{
									if (!seamNameList.Contains(seamName))
									{
										seamNameList.Add(seamName);
									}
								}
								else
								{
									updateCurveNamesMap.Add(newSplitCurve, new List<string>() { seamName });
								}
							}
						}
					}
				}
			}

			// Names are applied only after every record is scanned, so no SeamNames list is
			// changed while the loops above may be enumerating it.
			foreach (var kv in updateCurveNamesMap)
			{
				kv.Key.SeamNames.AddRange(kv.Value);
			}
			SetSeamNames(seams, seamNames);
		}

		/// <summary>
		/// Split curves are added as seams without splitting faces, and normals come from surface
		/// geometry for all of them afterwards.
		/// </summary>
		private void Insert3DCurvesWithoutSplitting(IEnumerable<MultiSplitData> splitDataList)
		{
			var splitCurves = CreateSplitCurvesFromSplitData(splitDataList);
			List<CurveReference> seamCurveReferences = new List<CurveReference>();

			foreach (var surface in GeometryPart.Surfaces.Where(s => s.Faces.Count > 0))
			{
				AddSplitCurveToSurfaceWithoutSplitting(splitCurves, surface, seamCurveReferences);
			}

			SetSurfaceNormalFromSurfaceGeometry(seamCurveReferences);
		}

		/// <summary>
		/// Data that defines neither 3D points nor a 3D curve is skipped without notice.
		/// </summary>
		private List<Curve> CreateSplitCurvesFromSplitData(IEnumerable<MultiSplitData> splitDataList)
			{
				List<Curve> splitCurves = new List<Curve>();
				foreach (MultiSplitData splitData in splitDataList)
				{
					Curve splitCurve;
					if (TryCreateCurveFromSplitData(splitData, out splitCurve ))
					{
						SetSeamName(splitCurve, splitData);
						splitCurves.Add(splitCurve);
					}
				}

				return splitCurves;
			}

			private bool TryCreateCurveFromSplitData(MultiSplitData splitData, out Curve splitCurve)
			{
				if (splitData.IsDefinedBy3DPoints())
				{
					splitCurve = this.GeometryPart.CreateCurve(splitData.Name);
					splitCurve.AddCurvePoints(splitData.CurvePoints);
					// Both end points are kept as vertices, and the curve is projected in full 3D
					// before its segments are built.
					splitCurve.CurvePoints.First().AlwaysKeepVertex = true;
					splitCurve.CurvePoints.Last().AlwaysKeepVertex = true;
					splitCurve.ProjectionPlane = EnumProjection.XYZ;
					splitCurve.CurvePlane = EnumProjection.XYZ;
					splitCurve.CreateCurveSegments();
				}
				else if (splitData.IsDefinedBy3DCurve())
				{
					// A curve-defined datum is copied into a new curve created in GeometryPart, so
					// the datum's own curve is not the one inserted.
					splitCurve = this.GeometryPart.CreateCurve(splitData.Name);
					splitCurve.CopyFrom(splitData.Curve);
				}
				else
				{
					splitCurve = null;
				}

				return splitCurve != null;
			}

			private void CreateDummyEdges(CurveReference cRef, Surface surface)
		{
			// Nothing is built for a missing reference or surface, a curve with fewer than two
			// points or no segments, or a surface without faces.
			if (cRef == null || surface == null || cRef.Curve.CurvePoints.Count < 2 ||
				cRef.Curve.Segments.Count < 1 || surface.Faces.Count < 1)
			{
				return;
			}

			CreateDummyEdgesFromSegments(cRef);
		}


		private void CreateDummyEdgesFromSegments(CurveReference cRef)
		{
			// create start vertex
			Vertex prevVertex = new Vertex();
			// The chain starts with a vertex at the first segment's start point at parameter 0.
			VertexReference startRef = new VertexReference()
			{
				CurveReference = cRef,
				Index = 0,
				IndexSegment = 0,
				Point = cRef.Curve.Segments[0].StartPoint,
				T = 0,
				Vertex = prevVertex,
			};
			cRef.VertexReferences.Add(startRef);
			prevVertex.VertexReferences.Add(startRef);
			RefVertex prevRefVertex = CreateRefVertex(prevVertex);

			// decide number of subsegments. (if curve is line-curve use 1)
			int subSegments = GetSuggestedNumberOfSubSegments(cRef);
			// for that many times need to step along segment to get all edges
			int nextRefVertexId = 0;
			// For each segment, each returned point closes one edge from the previous vertex and
			// becomes the next start. Edges are named after the curve with a running number, e.g.
			// "C.Edge0" and "C.Edge1", and their ids follow the edge count.
			for (int curveSegmentIndex = 0; curveSegmentIndex < cRef.Curve.Segments.Count; curveSegmentIndex++)
			{
				CurveSegment segment = cRef.Curve.Segments[curveSegmentIndex];
				foreach (var item in GetDummyEdgePointsFromSegment(segment, subSegments))
				{
					// create end vertex
					var currentVertex = new Vertex();
					VertexReference currentRef = new VertexReference()
					{
						CurveReference = cRef,
						Index = segment.StartIndex,
						IndexSegment = curveSegmentIndex,
						Point = item.Item1,
						T = item.Item2,
						Vertex = currentVertex
					};
					cRef.VertexReferences.Add(currentRef);
					currentVertex.VertexReferences.Add(currentRef);
					Edge currentEdge = new Edge() { Name = cRef.CurveName + ".Edge" + nextRefVertexId };
					nextRefVertexId++;
					currentEdge.Initialize(prevVertex, currentVertex, cRef);
					RefVertex currentRefV = CreateRefVertex(currentVertex);
					CreateRefEdge(_edgesDictionary.Count, currentEdge, prevRefVertex, currentRefV);
					prevVertex = currentVertex;
					prevRefVertex = currentRefV;
				}
			}

			// For a closed curve, the last edge is flagged as closing the loop, since the final
			// vertex is a separate Vertex from the first.
			if (cRef.Curve.IsClosedCurve())
			{
				cRef.Edges[cRef.Edges.Count - 1].IsLastEdgeInLoop = true;
			}
		}


		/// <summary>
		/// Starts from 5 points, lowered to the count of intersection entries included in the curve
		/// when that count is between 1 and 4. When the curve has fewer segments than this, the
		/// extra points are spread over the non-straight segments, with at least 2.
		/// </summary>
		private int GetSuggestedNumberOfSubSegments(CurveReference cRef)
		{
			// need to take into consideration the type of talisman
			int optimalTessellatedPointsOnCurve = 5;
			if (cRef.Curve.IntersectionEntries != null)
			{
				var possibleTesellatedPointsOnCurve = cRef.Curve.IntersectionEntries.Count(e => e.IsIncludedInCurve);
				if (possibleTesellatedPointsOnCurve < optimalTessellatedPointsOnCurve && possibleTesellatedPointsOnCurve > 0)
				{
					optimalTessellatedPointsOnCurve = possibleTesellatedPointsOnCurve;
				}
			}

			int straightSegments = cRef.Curve.Segments.Count(s => s.IsSegmentStraight());
			int notStraightSegments = cRef.Curve.Segments.Count - straightSegments;

			if (straightSegments + notStraightSegments < optimalTessellatedPointsOnCurve)
			{
				// The ceiling applies before the division, and the cast truncates: 5 points, 1
				// straight and 2 curved segments give 4 / 2 = 2; 0 straight and 3 curved give 5 /
				// 3 = 1.67, truncated to 1 and raised to 2.
				return Math.Max(2, (int)(Math.Ceiling((double)optimalTessellatedPointsOnCurve - straightSegments) / notStraightSegments));
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// Returns the end point and parameter of each edge inside the segment. The segment start
		/// is not included, since the chain already has a vertex there.
		/// </summary>
		private List<Tuple<CurvePoint, double>> GetDummyEdgePointsFromSegment(CurveSegment segment, int subSegments)
		{
			List<Tuple<CurvePoint, double>> points = new List<Tuple<CurvePoint, double>>();
			// Straight segments, and segments with parameter length below 1, give a single edge to
			// their end point.
			if (segment.IsSegmentStraight() || segment.TLength < 1)
			{
				points.Add(new Tuple<CurvePoint, double>(segment.EndPoint, segment.TLength)); //length of 0 edge giving null
				return points;
			}

			List<Tuple<double, CurvePoint>> curvePointsWithSurfaceNormal = segment.CurvePointsOnSegment
					.Where(p => CurvePointHasSurfaceNormal(p.Item2)).ToList();

			// When more than subSegments + 1 points carry surface normals, all of them are used,
			// and the segment end is appended if the last one lies farther than the snap tolerance
			// from it.
			if (curvePointsWithSurfaceNormal.Count > subSegments + 1)
			{
				points.AddRange(curvePointsWithSurfaceNormal.Select(a => new Tuple<CurvePoint, double>(a.Item2, a.Item1)));
				if (points.Count > 0 && points.Last().Item1.DistanceToSquared(segment.EndPoint) > Tolerance.SnapSquared)
				{
					points.Add(new Tuple<CurvePoint, double>(segment.EndPoint, segment.TLength));
				}
			}
			else if (subSegments == 1)
			{
				// With one sub-segment, the edge runs straight to the segment end.
				points.Add(new Tuple<CurvePoint, double>(segment.EndPoint, segment.TLength));
			}
			else if (segment.GetCurvePointCount() < subSegments)
			{
				// create new curvepoints between existing points
				for (int curvePointIndex = 1; curvePointIndex < segment.CurvePointsOnSegment.Count; curvePointIndex++)
				{
					// With fewer curve points than sub-segments, every point after the first
					// becomes an edge end.
					var item = segment.CurvePointsOnSegment[curvePointIndex];
					points.Add(new Tuple<CurvePoint, double>(item.Item2, item.Item1));
				}
			}
			else
			{
				// always use vertex on every "subsegments" curvepoint
				int range = segment.GetCurvePointCount() / subSegments;
				// Otherwise every n-th point is kept, with n = point count / subSegments by
				// integer division (10 points and 3 sub-segments give 3), and the first picked
				// entry is dropped.
				var keptPoints = segment.CurvePointsOnSegment.PickEachNObjectInList(range);
				keptPoints.RemoveAt(0);
				points.AddRange(keptPoints.Select(p => new Tuple<CurvePoint, double>(p.Item2, p.Item1)));
			}

			return points;
		}

		/// <summary>
		/// A point counts when either its inward or its outward normal has a squared length above
		/// the tolerance.
		/// </summary>
		private static bool CurvePointHasSurfaceNormal(CurvePoint cp)
		{
			return cp != null && (cp.SurfaceNormalIn.LengthSquared > Tolerance.Snap1D || cp.SurfaceNormalOut.LengthSquared > Tolerance.Snap1D);
		}

		private VertexReference CreateDummyVertexReference(CurveReference cRef, CurvePoint curvePoint, Vertex vertex)
		{
			CurvePoint currPoint;
			int indexSegment;
			double t;
			int index;
			cRef.Curve.IsPointInCurvePoints(curvePoint.Point3D, out currPoint, out t, out indexSegment, out index);

			return new VertexReference()
			{
				CurveReference = cRef,
				Index = index,
				IndexSegment = indexSegment,
				Point = currPoint,
				T = t,
				Vertex = vertex
			};
		}

		/// <summary>
		/// Works in four passes over the seams of the surface. Open 3D seams with a loose end are
		/// extended, and the extended seams are snapped to other curves. An extension is then
		/// dropped again where the original end became connected. Finally both ends of every seam
		/// are moved onto the curves they touch.
		/// </summary>
		private static void TolerantSnapLooseSeamsEnds(Surface surface, EvaluateSurfaceSplitOptions splitOptions)
		{
			var seams = surface.CurveReferences.Where(cRef => cRef.Curve.SeamNames?.Count > 0).ToArray();
			var seamStartPointAdjusted = new Dictionary<Curve, CurvePoint>();
			var seamEndPointAdjusted = new Dictionary<Curve, CurvePoint>();

			foreach (var seam in seams)
			{
				// Remove non-closed loose seam ends, else multiple vertices are added to the same curvepoint and share the same
				// edge. This is a very bad situation and leads to triangulation errors in ANSA.
				if (seam.Curve != null && seam.Curve.CurvePoints.Count >= 2 &&
					!seam.Curve.IsClosedCurve() && seam.Curve.CurvePlane == EnumProjection.XYZ)
				{
					//Start point
					var startVertexReference = seam.VertexReferences.FirstOrDefault(v => v.Vertex.Point == seam.Curve.CurvePoints[0] ||
						v.Point == seam.Curve.CurvePoints[0] || v.Vertex.Point.DistanceToSquared(seam.Curve.CurvePoints[0]) < Tolerance.SnapSquared);

					// An end is loose when no vertex reference sits on it, or when its vertex has
					// fewer than two tolerant references.
					if (startVertexReference == null || startVertexReference.Vertex.GetTolerantVertexReferences().Count < 2)
					{
						if (TryExtendLooseSeamEnd(seam.Curve, 1, surface, splitOptions, out var originalStartPoint))
							seamStartPointAdjusted.Add(seam.Curve, originalStartPoint);
					}

					//End point
					var endVertexReference = seam.VertexReferences.FirstOrDefault(v => v.Vertex.Point == seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1] ||
						v.Point == seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1] ||
						v.Vertex.Point.DistanceToSquared(seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1]) < Tolerance.SnapSquared);

					if (endVertexReference == null || endVertexReference.Vertex.GetTolerantVertexReferences().Count < 2)
					{
						if (TryExtendLooseSeamEnd(seam.Curve, 2, surface, splitOptions, out var originalEndPoint))
							seamEndPointAdjusted.Add(seam.Curve, originalEndPoint);
					}

				}
			}

			foreach (var seam in seams)
			{
				if (seamStartPointAdjusted.ContainsKey(seam.Curve) || seamEndPointAdjusted.ContainsKey(seam.Curve))
				{
					TryTolerantSnapCurveEndPointToAnyCurveOnSurface(seam.Curve, surface);
				}
			}

			foreach (var seam in seams)
			{
				bool startPointAdjusted = seamStartPointAdjusted.ContainsKey(seam.Curve);
				bool endPointAdjusted = seamEndPointAdjusted.ContainsKey(seam.Curve);
				bool curvePointsChanged = false;
				// The extra point is removed only when the original end point is connected after
				// snapping. That original point is then always kept as a vertex; otherwise the
				// extension stays on the curve.
				if (startPointAdjusted && IsCurvePointConnectedToSurface(seamStartPointAdjusted[seam.Curve], surface))
				{
					seam.Curve.CurvePoints.RemoveAt(0);
					seamStartPointAdjusted[seam.Curve].AlwaysKeepVertex = true;
					curvePointsChanged = true;
				}

				if (endPointAdjusted && IsCurvePointConnectedToSurface(seamEndPointAdjusted[seam.Curve], surface))
				{
					seam.Curve.CurvePoints.RemoveAt(seam.Curve.CurvePoints.Count - 1);
					seamEndPointAdjusted[seam.Curve].AlwaysKeepVertex = true;
					curvePointsChanged = true;
				}

				if (curvePointsChanged)
				{
					seam.Curve.CreateCurveSegments();
				}
			}

			HashSet<Curve> surfaceCurves = new HashSet<Curve>(surface.CurveReferences.Select(c => c.Curve));
			// Squared, because it is compared with squared distances below.
			double tolerance = splitOptions.ToleranceOverlappingCurves*splitOptions.ToleranceOverlappingCurves;

			foreach (var seam in seams)
			{
				// Only end points that belong to a curve are moved.
				if (seam.Curve.CurvePoints[0].Curve != null)
				{
					var intersectingCurvesToStart = CollectDirectlyAndIndirectlyConnectedCurvesFromPoint(seam.Curve.CurvePoints[0], surfaceCurves, splitOptions.ToleranceOverlappingCurves);
					foreach (var intersectingCurveFromStart in intersectingCurvesToStart)
					{
						// A directly connected curve (no point in the tuple) pulls the end onto
						// whichever of its own ends it lies on, if that end is at least the snap
						// distance away. An indirect match pulls it onto the recorded point.
						if (intersectingCurveFromStart.Item2 == null)
						{
							if (intersectingCurveFromStart.Item1.IsPointOnCurveStart(seam.Curve.CurvePoints[0], splitOptions.ToleranceOverlappingCurves))
							{
								if (seam.Curve.CurvePoints[0].DistanceToSquared(intersectingCurveFromStart.Item1.CurvePoints[0]) >= Tolerance.SnapSquared)
								{
									seam.Curve.CurvePoints[0].Curve.UpdatePointCoordinatesFromIntersectingCurve(intersectingCurveFromStart.Item1, intersectingCurveFromStart.Item1.CurvePoints[0], seam.Curve.CurvePoints[0]);
								}
							}
							else if (intersectingCurveFromStart.Item1.IsPointOnCurveEnd(seam.Curve.CurvePoints[0], splitOptions.ToleranceOverlappingCurves) && seam.Curve.CurvePoints[0].DistanceToSquared(intersectingCurveFromStart.Item1.CurvePoints[intersectingCurveFromStart.Item1.CurvePoints.Count - 1]) >= Tolerance.SnapSquared)
							{
								seam.Curve.CurvePoints[0].Curve.UpdatePointCoordinatesFromIntersectingCurve(intersectingCurveFromStart.Item1, intersectingCurveFromStart.Item1.CurvePoints[intersectingCurveFromStart.Item1.CurvePoints.Count - 1], seam.Curve.CurvePoints[0]);
							}
						}
						else if (seam.Curve.CurvePoints[0].DistanceToSquared(intersectingCurveFromStart.Item2) >= Tolerance.SnapSquared)
						{
							//Start point has a tolerant intersection/vertex match on another surface curve
							seam.Curve.CurvePoints[0].Curve.UpdatePointCoordinatesFromIntersectingCurve(intersectingCurveFromStart.Item1, intersectingCurveFromStart.Item2, seam.Curve.CurvePoints[0]);
						}
					}

					// Intersection references lying between the snap and the overlap tolerance
					// from the start point also pull it, if they lie on a connected curve. A
					// snapshot is iterated because each update may change the point.
					foreach (var curvePointInTolerance in seam.Curve.IntersectionReferences.ToList())
					{
						var dtNew = curvePointInTolerance.DistanceToSquared(seam.Curve.CurvePoints[0]);
						if (dtNew >= Tolerance.SnapSquared && dtNew < tolerance)
						{
							foreach (var intersectingCurveFromStart in intersectingCurvesToStart)
							{
								if (intersectingCurveFromStart.Item1.ICurvePointOnCurve(curvePointInTolerance, out _, out _, out _, Tolerance.Snap))
								{
									// Possible updates seam.Curve.CurvePoints[0]!
									seam.Curve.CurvePoints[0].Curve.UpdatePointCoordinatesFromIntersectingCurve(intersectingCurveFromStart.Item1, curvePointInTolerance, seam.Curve.CurvePoints[0]);
								}
							}
						}
					}
				}

				// The same steps are applied to the last point of the seam.
				if (seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1].Curve != null)
				{
					var intersectingCurvesToEnd = CollectDirectlyAndIndirectlyConnectedCurvesFromPoint(seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1], surfaceCurves, splitOptions.ToleranceOverlappingCurves);
					foreach (var intersectingCurveFromEnd in intersectingCurvesToEnd)
					{
						if (intersectingCurveFromEnd.Item2 == null)
						{
							if (intersectingCurveFromEnd.Item1.IsPointOnCurveStart(seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1], splitOptions.ToleranceOverlappingCurves))
							{
								if (seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1].DistanceToSquared(intersectingCurveFromEnd.Item1.CurvePoints[0]) >= Tolerance.SnapSquared)
								{
									seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1].Curve.UpdatePointCoordinatesFromIntersectingCurve(intersectingCurveFromEnd.Item1, intersectingCurveFromEnd.Item1.CurvePoints[0], seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1]);
								}
							}
							else if (intersectingCurveFromEnd.Item1.IsPointOnCurveEnd(seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1], splitOptions.ToleranceOverlappingCurves) && seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1].DistanceToSquared(intersectingCurveFromEnd.Item1.CurvePoints[intersectingCurveFromEnd.Item1.CurvePoints.Count - 1]) >= Tolerance.SnapSquared)
							{
								seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1].Curve.UpdatePointCoordinatesFromIntersectingCurve(intersectingCurveFromEnd.Item1, intersectingCurveFromEnd.Item1.CurvePoints[intersectingCurveFromEnd.Item1.CurvePoints.Count - 1], seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1]);
							}
						}
						else if (seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1].DistanceToSquared(intersectingCurveFromEnd.Item2) >= Tolerance.SnapSquared)
						{
							seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1].Curve.UpdatePointCoordinatesFromIntersectingCurve(intersectingCurveFromEnd.Item1, intersectingCurveFromEnd.Item2, seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1]);
						}
					}

					foreach (var curvePointInTolerance in seam.Curve.IntersectionReferences.ToList())
					{
						var dtNew = curvePointInTolerance.DistanceToSquared(seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1]);
						if (dtNew >= Tolerance.SnapSquared && dtNew < tolerance)
						{
							foreach (var intersectingCurveFromEnd in intersectingCurvesToEnd)
							{
								if (intersectingCurveFromEnd.Item1.ICurvePointOnCurve(curvePointInTolerance, out _, out _, out _, Tolerance.Snap))
								{
									// Possible updates seam.Curve.CurvePoints[seam.CurvePoints.Count - 1]!
									seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1].Curve.UpdatePointCoordinatesFromIntersectingCurve(intersectingCurveFromEnd.Item1, curvePointInTolerance, seam.Curve.CurvePoints[seam.Curve.CurvePoints.Count - 1]);
								}
							}
						}
					}
				}
			}
		}


		private static bool TryExtendLooseSeamEnd(Curve seam, int endId, Surface surface, EvaluateSurfaceSplitOptions splitOptions, out CurvePoint originalEndPoint)
		{
			// endId 1 picks the first point, and any other value picks the last.
			int index = endId==1 ? 0 : seam.CurvePoints.Count - 1;
			double overlapTolerance = splitOptions.ToleranceSplittingOverlappingCurves;
			originalEndPoint = seam.CurvePoints[index];

			// Try to extend endpoint by modiyfying CurvePoints[0]/CurvePoints[^1] since these can be tolerant vertex matches when we split.
			// Create a new curve point along the seam curve
			// to the create a new endpoint overlapping the surface
			Vector3DS directionVector = endId == 1 ? originalEndPoint.DirectionIn : originalEndPoint.DirectionOut;
			// An end that is already connected is not extended, and false is returned.
			if (IsCurvePointConnectedToSurface(originalEndPoint, surface))
				return false;

			// Uses the point's stored direction when it is longer than the snap tolerance, and
			// otherwise the curve's direction at that point. The direction is negated at the start
			// end. The new point lies one overlap tolerance along it: from (0,0,0) with direction
			// (1,0,0) and tolerance 0.5, the new end is (0.5,0,0).
			Vector3DS directionTowardsSurface = directionVector.LengthSquared > Tolerance.SnapSquared
				? directionVector
				: seam.GetDirectionVector(originalEndPoint.Point3D);
			if (endId == 1)
				directionTowardsSurface = -1 * directionTowardsSurface;

			// Expand a bit further to avoid tolerant snapping done in the inner surface splitter
			if (endId == 1)
				seam.InsertCurvePoint(0, new List<double> { originalEndPoint.Point3D.X + overlapTolerance * directionTowardsSurface.X, originalEndPoint.Point3D.Y + overlapTolerance * directionTowardsSurface.Y, originalEndPoint.Point3D.Z + overlapTolerance * directionTowardsSurface.Z });
			else
				seam.CreateCurvePoint(new List<double> { originalEndPoint.Point3D.X + overlapTolerance * directionTowardsSurface.X, originalEndPoint.Point3D.Y + overlapTolerance * directionTowardsSurface.Y, originalEndPoint.Point3D.Z + overlapTolerance * directionTowardsSurface.Z });

			// The original end no longer has to keep its vertex, because the new point is now the
			// end.
			originalEndPoint.AlwaysKeepVertex = false;

			seam.CreateCurveSegments();

			return true;
		}

		/// <summary>
		/// The seam is intersected with every other curve on the surface, and only the seam may be
		/// modified while the other curves stay unchanged.
		/// </summary>
		private static void TryTolerantSnapCurveEndPointToAnyCurveOnSurface(Curve seam, Surface surface)
		{
			List<Curve> surfaceCurves = surface.CurveReferences.Select(cr => cr.Curve).ToList();

			foreach (CurveReference cref in surface.CurveReferences)
			{
				if (cref.Curve != seam)
				{
					SurfaceHelper.PostProcessImplicitCurveIntersectionsAddPoints(seam, cref.Curve, surfaceCurves,
						out List<CurvePoint> startCurvePointsUpdated, out List<CurvePoint> endCurvePointsUpdated,
						Tolerance.Snap, ModifyCurveOptions.ModifyIfPossible, ModifyCurveOptions.DoNotModify, false, false);
				}
			}
		}

		private static void ConnectCurvePointToSurface(CurvePoint cp, Vector3D direction, Surface surface, EvaluateSurfaceSplitOptions splitOptions)
		{
			Vector3D normal = Vector3D.CrossProduct(surface.GetSurfaceNormal(cp.Point3D), direction);
			if (double.IsNaN(normal.X) || normal.LengthSquared < Tolerance.SnapSquared)
			{
				return;
			}

			PlaneObject plane = new PlaneObject(cp, normal);
			var intersectionOptions = new SurfaceIntersectionOptions() { NumberOfInternalFacePoints = 8 };
			var closestCurve = GetClosestCurve(surface.IntersectPlane("", plane, intersectionOptions).Select(e => e.Curve), cp);
			if (closestCurve != null)
			{
				var addedSplitCurses = surface.EvaluateSplit(closestCurve, out var curvesAddedAndRemoved,splitOptions);

				if (Vector3D.AngleBetween((Vector3D)closestCurve.GetDirectionVector(cp.Point3D), direction) < 90)
					closestCurve.Trim(cp, closestCurve.CurvePoints[closestCurve.CurvePoints.Count - 1],false,true);
				else
				{
					closestCurve.Trim(closestCurve.CurvePoints[0], cp,false,true);
					closestCurve.Reverse();
				}
			}
		}

		private static Curve GetClosestCurve(IEnumerable<Curve> curves, CurvePoint point)
		{
			double minDistSquared = double.MaxValue;
			Curve minDistCurve = null;

			foreach (var curve in curves)
			{
				var pointOnCurve = curve.NearestPointOnCurve(point.Point3D);
				var distSquared = point.DistanceToSquared(pointOnCurve);

				if (distSquared < Tolerance.SnapSquared)
				{
					return curve;
				}
				else if (distSquared < minDistSquared)
				{
					minDistSquared = distSquared;
					minDistCurve = curve;
				}
			}

			return minDistCurve;
		}

		private static bool IsCurvePointConnectedToSurface(CurvePoint cp, Surface surface)
		{
			// A point is connected when it has intersecting curves, or when an intersection
			// reference of its own curve lies within snap distance of it.
			if (cp.IntersectionCurves.Count > 0 || cp.Curve.IntersectionReferences.Any(ir => ir.DistanceToSquared(cp) < Tolerance.SnapSquared))
			{
				return true;
			}

			// Failing that, a point on another curve that lists this point's curve as intersecting
			// counts, when it or one of its tolerant points on this curve is within snap distance.
			foreach (CurveReference cref in surface.CurveReferences)
			{
				if (cref.Curve != cp.Curve)//for seam curves
				{
					foreach (CurvePoint srcp in cref.Curve.CurvePoints)
					{
						if (srcp.IntersectionCurves.Contains(cp.Curve))
						{
							foreach (CurvePoint tolerantRef in srcp.TolerantPoints)
							{
								if (tolerantRef.Curve == cp.Curve)//for seam curves
								{
									if (tolerantRef.DistanceToSquared(cp) < Tolerance.SnapSquared)
									{
										return true;
									}
								}
							}

							if (srcp.DistanceToSquared(cp) < Tolerance.SnapSquared)
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Collects all direct (point is adjacent/within tolerance of another seam) and indirect (seam point is adjacent/within tolerance of curve on surface adjacent to seam curve)
		/// </summary>
		/// <param name="cp"></param>
		/// <param name="curvesOnSurface"></param>
		/// <param name="tolerance"></param>
		/// <returns></returns>
		private static List<Tuple<Curve, CurvePoint>> CollectDirectlyAndIndirectlyConnectedCurvesFromPoint(CurvePoint cp, HashSet<Curve> curvesOnSurface, double tolerance)
		{
			// The given tolerance is squared for the indirect matches, while duplicates are judged
			// by the snap distance.
			double distanceToleranceSqr = tolerance * tolerance;
			// Each entry pairs a curve with null for a direct intersection at the point, or with
			// the nearby point through which it is reached.
			var connectedCurves = new List<Tuple<Curve, CurvePoint>>(); // CurvePoint is null if seam is directly connected
			foreach (Curve cpIntersectionCurve in cp.IntersectionCurves)
			{
				if (cpIntersectionCurve != cp.Curve && curvesOnSurface.Contains(cpIntersectionCurve))
				{
					if (!connectedCurves.Exists(c => c.Item1 == cpIntersectionCurve && (c.Item2 == null || c.Item2.DistanceToSquared(cp) < Tolerance.SnapSquared)))
						connectedCurves.Add(new Tuple<Curve, CurvePoint>(cpIntersectionCurve, null));

					// Through each directly intersecting curve, curves that cross it at points
					// within tolerance of cp are added as indirect matches.
					foreach (CurvePoint curvePoint in cpIntersectionCurve.CurvePoints)
					{
						foreach (Curve curvePointIntersectionCurve in curvePoint.IntersectionCurves)
						{
							if (curvePointIntersectionCurve != cp.Curve && curvesOnSurface.Contains(curvePointIntersectionCurve))
							{
								if (curvePoint.DistanceToSquared(cp) < distanceToleranceSqr && !connectedCurves.Exists(c => c.Item1 == curvePointIntersectionCurve && (c.Item2 == null || c.Item2.DistanceToSquared(curvePoint) < Tolerance.SnapSquared)))
									connectedCurves.Add(new Tuple<Curve, CurvePoint>(curvePointIntersectionCurve, curvePoint));
							}
						}
					}
				}
			}

			// All surface curves are also scanned, so intersections near cp are found even on
			// curves that do not intersect cp's own curve.
			foreach (Curve curve in curvesOnSurface)
			{
				if (curve != cp.Curve)
				{
					foreach (CurvePoint curvePoint in curve.CurvePoints)
					{
						foreach (Curve curvePointIntersectionCurve in curvePoint.IntersectionCurves)
						{
							if (curvePointIntersectionCurve != cp.Curve && curvesOnSurface.Contains(curvePointIntersectionCurve) && curvePoint.DistanceToSquared(cp) < distanceToleranceSqr && !connectedCurves.Exists(c => c.Item1 == curvePointIntersectionCurve && (c.Item2 == null || c.Item2.DistanceToSquared(curvePoint) < Tolerance.SnapSquared)))
								connectedCurves.Add(new Tuple<Curve, CurvePoint>(curvePointIntersectionCurve, curvePoint));
						}
					}
				}
			}

			return connectedCurves;
		}

		private void RemoveSeamIntersectionsOutsideGeometryLimits(IEnumerable<Curve> seams)
		{
			// Only a part with at most one surface is handled; with more, nothing changes.
			if (this.GeometryPart.Surfaces.Count > 1)
				return;

			var geomLimitBBox = this.GeometryPart.Surfaces.First().GetBoundingBox();
			foreach (var seam in seams)
			{
				foreach (var cp in seam.CurvePoints)
				{
					// A seam point outside the surface's bounding box, tested with 0.5 as second
					// argument to Includes, loses all its intersecting curves when any of them is
					// a seam.
					if (cp.IntersectionCurves.Any(c => c.SeamNames?.Count > 0) && !geomLimitBBox.Includes(cp.Point3D, 0.5))
					{
						cp.IntersectionCurves.Clear();
					}
				}

				// Runs backwards, so RemoveAt does not shift references not yet visited.
				for (int i = seam.IntersectionReferences.Count - 1; i >= 0; i--)
				{
					var cp = seam.IntersectionReferences[i];
					if(!geomLimitBBox.Includes(cp.Point3D, 0.5))
					{
						seam.IntersectionReferences.RemoveAt(i);
					}
				}
			}
		}

		#endregion

		#region public - One topology per Surface
		/// <summary>
		/// generates a Dictionary of curve names and its CurveReference for this RefTopology
		/// </summary>
		internal Dictionary<string, CurveReference> GetCurveDictionary()
		{
			// The first curve reference found for a name is kept, and later ones with the same
			// name are ignored.
			Dictionary<string, CurveReference> curvesInTopology = new Dictionary<string, CurveReference>();
			foreach (CurveReference cRef in CurveReferences)
			{
				if (!curvesInTopology.ContainsKey(cRef.Curve.Name))
				{
					curvesInTopology.Add(cRef.Curve.Name, cRef);
				}
			}
			return curvesInTopology;
		}

		/// <summary>
		/// Unknown names are skipped. An edge is returned when its bounding box touches the face
		/// box within 0.01 and its RefId is registered. A RefEdge can appear several times if names
		/// repeat or share edges.
		/// </summary>
		internal List<RefEdge> GetEdgesFromNames(Dictionary<string, CurveReference> curvesInTopology, IEnumerable<string> curveNames, BoundingBox faceBoundingBox)
		{
			List<RefEdge> edges = new List<RefEdge>();
			foreach (string curveName in curveNames)
			{
				CurveReference curveRef;
				if (curvesInTopology.TryGetValue(curveName, out curveRef))
				{
					foreach (Edge edge in curveRef.Edges)
					{
						RefEdge refEdge;
						if (edge.GetBoundingBox().IsOverlappingOrTouching(faceBoundingBox, 0.01) &&
							_edgesDictionary.TryGetValue(edge.RefId, out refEdge))
						{
							edges.Add(refEdge);
						}
					}
				}
			}
			return edges;
		}
		#endregion

		#region private

		private static bool IsCurveSeam(Curve curve, string seamName)
		{
			// Matches by seam name first and falls back to the curve's own name. For curve "C7"
			// with seam "S", both "S" and "C7" match, while a blank name never does.
			if (curve.SeamNames != null && !string.IsNullOrWhiteSpace(seamName) &&
				curve.SeamNames.Contains(seamName))
			{
				return true;
			}
			else
			{
				return (!string.IsNullOrWhiteSpace(curve.Name) && curve.Name == seamName);
			}
		}

		#endregion
		#region Update / Build faces methods

		private void SetSurfaceNormalOnLooseEdges(IEnumerable<CurveReference> curveReferences)
		{
			// Does nothing unless loose edges are kept.
			if (!_allowLooseEdges)
				return;

			var cRefs = curveReferences.ToArray();
			// The edge query is lazy and runs in the second loop, which starts only after every
			// normal has been set.
			var edges = cRefs.SelectMany(c => c.Edges); 
			Parallel.ForEach(cRefs,
				new GALDALOR.Commons.SurfaceGeometry.Helpers.SurfaceGeometryParallelOptions(),
				looseCurve =>
				{
					if (looseCurve.CanSetSurfaceNormalCurve())
					{
						looseCurve.SetSurfaceNormalCurveFromEdgesAndFaces();
					}
				});

			Parallel.ForEach(edges,
				new GALDALOR.Commons.SurfaceGeometry.Helpers.SurfaceGeometryParallelOptions(), edge =>
				{
					//for NCI, used only when the surface is constructed only of curve data
					edge.ComputeMeshPoints(8);
				});
		}

		/// <summary>
		/// Same two parallel passes as for loose edges, but each item's exception is swallowed, so
		/// one failing curve or edge does not stop the others or surface an AggregateException.
		/// </summary>
		private void SetSurfaceNormalFromSurfaceGeometry(IEnumerable<CurveReference> curveReferences)
		{
			var cRefs = curveReferences.ToArray();
			var edges = cRefs.SelectMany(c => c.Edges);
			Parallel.ForEach(cRefs,
				new GALDALOR.Commons.SurfaceGeometry.Helpers.SurfaceGeometryParallelOptions(),
				looseCurve =>
				{
					try
					{
						if (looseCurve.CanSetSurfaceNormalCurve())
						{
							looseCurve.SetSurfaceNormalCurveFromSurfaceGeometry();
						}
					}
					catch (Exception)
					{
						// Empty
					}
				});

			Parallel.ForEach(edges,
				new GALDALOR.Commons.SurfaceGeometry.Helpers.SurfaceGeometryParallelOptions(), edge =>
				{
					try
					{
						//for NCI, used only when the surface is constructed only of curve data
						edge.ComputeMeshPoints(8);
					}
					catch (Exception)
					{
						// Empty
					}
				});
		}

		private void SetSurfaceNormalOnCurvesWhenMissing()
		{
			foreach (var cref in this.GeometryPart.Surfaces.SelectMany(s => s.CurveReferences))
			{
				// Only references without surface normal vectors, and able to take a normal curve,
				// are updated, one after another.
				if (!cref.HasSurfaceNormalVectors() && cref.CanSetSurfaceNormalCurve())
				{
					cref.SetSurfaceNormalCurveFromEdgesAndFaces();
				}
			}
		}

		/// <summary>
		/// Calculates the SurfaceNormalCurve for all CurveReferences with no surface normals on the edges
		/// </summary>
		private void SetSurfaceNormalOnLooseEdges()
		{
			// Picks the curve references that have at least one edge with no faces.
			this.SetSurfaceNormalOnLooseEdges(
				this.GeometryPart.Surfaces.SelectMany(s =>
					s.CurveReferences.Where(c => c.Edges.Any(e => e.NumberOfFaces == 0))));
		}

		/// <summary>
		/// Searches for a CurveReference with the supplied Seam name.
		/// Which CurveReference that is found is unpredictable if there are multiple seams with the same name.
		/// </summary>
		/// <returns>CurveReference with the same seam name, else null.</returns>
		public CurveReference FindCurveWithSeamName(string seamName)
		{
			// Matching goes through IsCurveSeam, so a curve named like the seam also matches.
			foreach (CurveReference cRef in this.CurveReferences)
			{
				if (IsCurveSeam(cRef.Curve, seamName))
				{
					return cRef;
				}
			}

			return null;
		}
		#endregion

		#region Split methods

		/// <summary>
		/// The last matching reference wins. A curve matching the start name is not also tested
		/// against the end name, so when both names match one curve only startCurve is set.
		/// </summary>
		private static void SetStartAndEndCurve(Surface surf, MultiSplitData data, out Curve startCurve, out Curve endCurve)
		{
			startCurve = null;
			endCurve = null;

			foreach (CurveReference cref in surf.CurveReferences)
			{
				if (IsCurveSeam(cref.Curve, data.SeamStartName))
				{
					startCurve = cref.Curve;
				}
				else if (IsCurveSeam(cref.Curve, data.SeamEndName))
				{
					endCurve = cref.Curve;
				}
			}
		}

		private bool InsertSplitCurve(List<MultiSplitData> splitData, SectionTable sectionTable = null,
			IntersectionCurveSplitTypes splitType = IntersectionCurveSplitTypes.OptimizedPartialUpdate)
		{
			try
			{
				// Without a transform function, only plane-defined data is inserted and false is
				// returned. UV-defined data is then ignored.
				if (this.TranformFunctionUv3D == null)
				{
					//if Surface Only (no cell topology)
					InsertSplitCurveDefinedBySurfacePlaneIntersection(
						splitData.Where(data => !data.IsDefinedInUV()).ToList(), splitType);
					return false;
				}

				var splitDefinedByIntersectionData = splitData.Where(data => !data.IsDefinedInUV()).ToList();
				var splitDefinedInUvcurve = splitData.Where(data => data.IsDefinedInUV()).ToList();

				InsertSplitCurveDefinedBySurfacePlaneIntersection(splitDefinedByIntersectionData, splitType);
				InsertSplitCurveInUV(splitData.Where(data => data.IsDefinedInUV()).ToList(), sectionTable);

				// True only when UV-defined data was present, whatever the plane-defined insertion
				// did.
				return splitDefinedInUvcurve.Any();
			}
			catch (Exception ex)
			{
				// Logged, then rethrown to the caller.
				LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
				throw;
			}
		}

		/// <summary>
		/// Splits all faces connected to limit.
		///	Faces split by it self, and added to topology.
		///	Ignores seams connected to limit, all faces are connected to limit to avoid splitting issues
		/// </summary>
		/// <param name="limit">Split limit</param>
		/// <param name="seamName">name of generated seam</param>
		/// <param name="sortCurvePointsBy">The sorting (horizontal/verical) before creating intersection</param>
		/// <param name="seamStartName">Name of curve belonging to first seam</param>
		/// <param name="seamEndName">Name of curve belonging seconde seam</param>
		public void Split(PlaneObject limit, string seamName, EnumSortCriterion sortCurvePointsBy, string seamStartName, string seamEndName)
		{
			// Clears the topology, then each surface is split by the plane between its start and
			// end seam curves and rebuilt with normals and edge order evaluated. _curves is not
			// updated here.
			try
			{
				ClearTopology();
				foreach (Surface surf in GeometryPart.Surfaces)
				{
					Curve startCurve = null;
					Curve endCurve = null;
					foreach (CurveReference cref in surf.CurveReferences)
					{
						if (IsCurveSeam(cref.Curve, seamStartName))
						{
							startCurve = cref.Curve;
						} else if (IsCurveSeam(cref.Curve, seamEndName))
						{
							endCurve = cref.Curve;
						}
					}

					// Named "intersectionCurve_" plus the surface and limit names.
					string curveName = "intersectionCurve_" + surf.Name + "_" + limit.Name;
					List<Curve> splittedCurves = surf.Split(curveName, limit, sortCurvePointsBy, startCurve, endCurve);
					// The seam name is set only when the split produced exactly one curve.
					SetSeamName(splittedCurves, seamName);

					AddEdgesAndVertices(surf);
					AddFaces(surf, true);
				}
			}
			catch (Exception ex)
			{
				LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
				throw;
			}
		}

		private static void SetSeamName(Curve curve, MultiSplitData data)
		{
			// A limit name takes precedence: it goes into LimitNames, and the seam name is then
			// not added.
			if (!string.IsNullOrWhiteSpace(data.LimitName))
			{
				if (!curve.LimitNames.Contains(data.LimitName))
				{
					curve.LimitNames.Add(data.LimitName);
				}
			}
			else
			{
				if (!curve.SeamNames.Contains(data.Name))
				{
					curve.SeamNames.Add(data.Name);
				}
			}
		}

		private static void SetSeamName(IReadOnlyList<Curve> curves, string seamName)
		{
			// Zero or several curves stay unnamed; a single curve gets the name even if it already
			// has it.
			if (curves.Count == 1)
			{
				curves[0].SeamNames.Add(seamName);
			}
		}

		private static void SetSeamNames(List<Curve> seams, List<string> seamNames)
		{
			foreach (Curve seam in seams)
			{
				foreach (string seamName in seamNames)
				{
					if (!seam.SeamNames.Contains(seamName))
					{
						seam.SeamNames.Add(seamName);
					}
				}
			}
		}

		public bool Split(IEnumerable<PlaneObject> intersections)
		{
			MultiSplitDataList planeIntersections = new MultiSplitDataList();
			// Each plane becomes a datum without start or end planes and with undefined sorting,
			// then the list overload runs with its defaults.
			planeIntersections.AddRange(intersections.Select(plane => new MultiSplitData { SplitPlane = plane, SortCurvePointsBy = EnumSortCriterion.Undefined, StartPlane = null, EndPlane = null, PathPoints3D = new List<IntersectionPointData3D>() }));

			return this.Split(planeIntersections, null);
		}

		/// <summary>
		/// Clears the current topology before splitting
		/// </summary>
		public bool Split(List<MultiSplitData> splitData, SectionTable sectionTable = null,
			IntersectionCurveSplitTypes splitType = IntersectionCurveSplitTypes.OptimizedPartialUpdate, bool recreateTopology = true)
		{
			try
			{
				// An empty list changes nothing.
				if (splitData.Count == 0)
				{
					return false;
				}

				if (recreateTopology)
					this.ClearTopology();

				// When any datum is defined by a 3D curve or points, only those data are handled,
				// through SplitAt3DCurves, and false is returned; the rest of the list is not used
				// in this call.
				var splitDataList = splitData.Where(data => data.IsDefinedBy3DCurve() || data.IsDefinedBy3DPoints()).ToList();
				if (splitDataList.Count > 0)
				{
					this.SplitAt3DCurves(splitDataList);
					return false;
				}

				bool insertIntersection = this.InsertSplitCurve(splitData, sectionTable, splitType);

				// When no UV curve was inserted and the split type splits, each surface's edges
				// and faces are registered again.
				if (!insertIntersection && splitType.DoSplit())
				{
					foreach (Surface surfaceNoCell in this.GeometryPart.Surfaces)
					{
						AddEdgesAndVertices(surfaceNoCell);
						AddFaces(surfaceNoCell, false);
					}
				}

				return insertIntersection;
			}
			catch (Exception ex)
			{
				LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
				throw;
			}
		}

		public void InsertCurvesWithoutSplitting(List<MultiSplitData> splitData)
		{
			try
			{
				if (splitData.Count == 0)
				{
					return;
				}

				// The topology is cleared only while no curve reference carries a seam name yet,
				// so seams inserted by earlier calls keep theirs.
				if (!this.CurveReferences.Any(cr => cr.Curve.HasSeamName()))
				{
					this.ClearTopology();
				}

				// Only data defined by 3D curves or points is inserted.
				var splitDataList = splitData.Where(data => data.IsDefinedBy3DCurve() || data.IsDefinedBy3DPoints()).ToList();
				if (splitDataList.Count > 0)
				{
					this.Insert3DCurvesWithoutSplitting(splitDataList);
				}
			}
			catch (Exception ex)
			{
				LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
				throw;
			}
		}
		#endregion

		#region Intersection

		/// <summary>
		/// Finds all faces in the part's surfaces that intersects with a plane, and returns the intersecting faces.
		/// </summary>
		/// <param name="intersectionPlane">the plane to intersect the surface with</param>
		/// <param name="sortCriterion">Start sorting edges vertically or horisontally when finding the navigation through the tessellation grid</param>
		/// <param name="computeSurfaceNormals">Should the surface normal vectors in the split curve be calculated.</param>
		/// <param name="intersectCurve">returns the found intersection curve (empty if multiple intersection curves</param>
		public List<Face> Intersect(PlaneObject intersectionPlane, EnumSortCriterion sortCriterion, bool computeSurfaceNormals, out Curve intersectCurve)
		{
			// An empty intersection curve is created here and handed to the helper to fill.
			intersectCurve = Curve.CreateIntersectionCurve();
			return IntersectHelper.IntersectPlaneSurfaces(intersectCurve, intersectionPlane, this.GeometryPart.Surfaces, sortCriterion, null, null, computeSurfaceNormals);
		}

		/// <summary>
		/// Finds all faces in the part's surfaces that intersects with a plane, and returns the intersecting faces.
		/// </summary>
		/// <param name="intersectionPlane">the plane to intersect the surface with</param>
		/// <param name="sortCriterion">Start sorting edges vertically or horisontally when finding the navigation through the tessellation grid</param>
		/// <param name="computeSurfaceNormals">Should the surface normal vectors in the split curve be calculated.</param>
		/// <param name="intersectCurves">returns the found intersection curves</param>
		public List<Face> Intersect(PlaneObject intersectionPlane, EnumSortCriterion sortCriterion, bool computeSurfaceNormals, out List<Curve> intersectCurves)
		{
			// Segments are built before the faces are read from each curve's intersection entries.
			// The set removes duplicate faces, and its order is not defined.
			intersectCurves = IntersectHelper.IntersectPlaneSurfaces("", intersectionPlane, this.GeometryPart.Surfaces, sortCriterion, null, null, IntersectHelper.DefaultNumberOfInternalIntersectionPoints, computeSurfaceNormals);
			var intersectionFaces = new HashSet<Face>();
			foreach (var curve in intersectCurves)
			{
				curve.CreateCurveSegments();
				intersectionFaces.UnionWith(curve.IntersectionEntries.Select(e => e.Face));
			}
			return intersectionFaces.ToList();
		}

		/// <summary>
		/// Finds all faces in the part's surfaces that intersects with another surface, and returns the intersecting faces.
		/// This method does not close the intersection between the surfaces, and often returns empty faces.
		/// </summary>
		/// <param name="intersectionSurface">the plane to intersect the surface with</param>
		/// <param name="sortCriterion">Start sorting edges vertically or horisontally when finding the navigation through the tessellation grid</param>
		/// <param name="computeSurfaceNormals">Should the surface normal vectors in the split curve be calculated.</param>
		/// <param name="intersectCurve">returns the found intersection curve (empty if multiple intersection curves</param>
		public List<Face> Intersect_FindOneCurve(Surface intersectionSurface, EnumSortCriterion sortCriterion, bool computeSurfaceNormals, out Curve intersectCurve)
		{
			List<Curve> intersectCurves;
			var intersectionFaces = Intersect(intersectionSurface, sortCriterion, computeSurfaceNormals, out intersectCurves);
			// With more than one curve, an empty Curve and an empty face list are returned. With
			// none, the curve is null.
			if (intersectCurves?.Count > 1)
			{
				intersectCurve = new Curve();
				return new List<Face>();
			}
			intersectCurve = intersectCurves?.FirstOrDefault();
			return intersectionFaces;
		}

		/// <summary>
		/// Finds all faces in the part's surfaces that intersects with another surface, and returns the intersecting faces.
		/// </summary>
		/// <param name="intersectionSurface">the plane to intersect the surface with</param>
		/// <param name="sortCriterion">Start sorting edges vertically or horisontally when finding the navigation through the tessellation grid</param>
		/// <param name="computeSurfaceNormals">Should the surface normal vectors in the split curve be calculated.</param>
		/// <param name="intersectionCurves">returns the found intersection curve</param>
		public List<Face> Intersect(Surface intersectionSurface, EnumSortCriterion sortCriterion, bool computeSurfaceNormals, out List<Curve> intersectionCurves)
		{
			intersectionCurves = new List<Curve>();

			// Only the first surface of the part takes part. A part without surfaces, or a null
			// argument, gives an empty list.
			Surface surfaceToIntersect = this.GeometryPart.Surfaces.FirstOrDefault();

			if (surfaceToIntersect == null || intersectionSurface == null)
			{
				return new List<Face>();
			}

			ListListFaceIntersectEntry faces;
			// The intersection is called on this part's surface when it is piecewise planar, and
			// otherwise on the other surface.
			if (surfaceToIntersect.IsPiecewisePlane())
			{
				faces = surfaceToIntersect.IntersectFacetSurfaceSurface("", intersectionSurface, sortCriterion);
			}
			else
			{
				faces = intersectionSurface.IntersectFacetSurfaceSurface("", surfaceToIntersect, sortCriterion);
			}

			var intersectionFaces = new HashSet<Face>();
			foreach (var curve in faces)
			{
				var intersectCurve = curve.Curve;
				intersectCurve.CreateCurveSegments();
				intersectionCurves.Add(intersectCurve);

				if (computeSurfaceNormals)
				{
					surfaceToIntersect.SetSurfaceNormalOnCurve(intersectCurve, null);
				}

				intersectionFaces.UnionWith(curve.Select(e => e.Face));
			}

			return intersectionFaces.ToList();
		}

		#endregion

		#region Get Methods

		/// <summary>
		/// Return the total area of all surfaces used.
		/// </summary>
		public double GetArea()
		{
			// A null part gives an area of 0.
			if (GeometryPart == null)
				return 0;

			return GeometryPart.Surfaces.Sum(s => s.GetArea());
		}

		public static string GetCleanTopologySurfaceName(Surface surf)
		{
			string name = surf.Name;
			// Removes only the first "Trimmed", matched case-sensitively: "HullTrimmed_1" becomes
			// "Hull_1", and "Hulltrimmed" is returned unchanged.
			int index = name.IndexOf("Trimmed", StringComparison.Ordinal);
			if (index >= 0)
			{
				return name.Remove(index, "Trimmed".Length);
			}
			return name;
		}

		/// <summary>
		/// Groups faces based on their seam names.
		/// Will not group or sort elements (outer list corresponds to inner lists).
		/// possibleSeamNames is used to sort refedges belonging to the same List(RefEdge) inside the outer list based connected seam names
		/// if possibleSeamNames is null or 0-length or doesn't contain the edges in the same order as would be natural,
		/// the order of the inner List(RefEdge) is not defined;
		/// </summary>
		/// <param name="possibleSeamNames"></param>
		/// <returns>list of lists of name-grouped refFaces</returns>
		public List<List<RefFace>> GetFaceGroups(HashSet<string> possibleSeamNames = null)
		{
			// Works on a copy of the faces, in dictionary order.
			return GetFaceGroupsHelper.GetFaceGroups(this.Faces, possibleSeamNames);
		}
		#endregion

		#region ISerializable



		#region Public Functions for serialization

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		/// <summary>
		/// The special constructor is used to deserialize values.
		/// </summary>
		/// <param name="info">The seriallization.</param>
		/// <param name="context">The context.</param>
		public RefTopology(SerializationInfo info, StreamingContext context)
		{
		}
		#endregion 

		#endregion

		#endregion
	}
}
