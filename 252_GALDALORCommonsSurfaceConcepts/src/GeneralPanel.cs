/*
 * Keeps a panel's outline as an ordered chain of UV nodes. Segment i joins node i to node i+1, so
 * a complete chain has one more node than segments. Under a NodeSurface the chain is kept node for
 * node in step with sibling panels. Edits such as NewNode, CreateNode, InsertNode and the Delete
 * methods run inside undo scopes with data flow suspended, and they change siblings at the same
 * index. The collection-changed handlers wired by SetCollectionChangedMethods repair segments
 * after a removal and rebuild geometry once CanUpdateGeometry sees a finished chain. BuildGeometry
 * turns the node curve points into a Curve, and panels in a container without a NodeSurface are
 * then snapped or projected onto the ancestor panel surface.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Commons.SurfaceConcepts
{
	[Serializable]
	public class GeneralPanel : CompositeConcept, IGeneralPanel, IGraphicModelTrackable
	{
		/// <summary>
		/// Starts as true; Initialize and CopyPropertiesFrom overwrite it through the property.
		/// </summary>
		private bool _isMasterSlavePanels = true;

		/// <summary>
		/// Created lazily on the first read of LocationPlaneValue, so code reads it through the
		/// property and not through this field.
		/// </summary>
		private RelationalProperty<LengthParameter> locationPlaneValue;

		/// <summary>
		/// Assigned by BuildGeometry from CreateTempCurve, so it stays null until a chain of at
		/// least two nodes and one segment has been built; the intersection and distance queries
		/// below use it without a null check.
		/// </summary>
		private Curve curve;

		/// <summary>
		/// Node order is the chain order; segments and curve points are matched to nodes by index,
		/// so inserts and removals must keep UVSegments aligned.
		/// </summary>
		private RelationalList<UVNode> uvNodes;

		private RelationalList<PointConcept> pointReferences;

		/// <summary>
		/// When the chain is consistent, UVSegments[i] has StartNode UVNodes[i] and EndNode
		/// UVNodes[i + 1]; UpdateRelations and Reverse re-establish exactly this pairing.
		/// </summary>
		private RelationalList<UVSegment> uvSegments;

		/// <summary>
		/// Hides the base Name with its own storage; Initialize and CopyPropertiesFrom write this
		/// property, not the inherited one.
		/// </summary>
		public new string Name { get; set; }

		[XmlIgnore]
		public Curve Curve
		{
			get { return curve; }

			set { curve = value; }
		}

		public EnumProjection LocationPlane { get; set; }

		/// <summary>
		/// Offset of the location plane along its axis for the X, Y and Z projections; GetPlane,
		/// Get3DPointFromUV and ProjectPointOntoUVSpace read its ValueInMeter.
		/// </summary>
		public LengthParameter LocationPlaneValue
		{
			get
			{
				if (locationPlaneValue == null)
				{
					locationPlaneValue = new RelationalProperty<LengthParameter>(this, "LocationPlaneValue", CreateParameter<LengthParameter>);
				}

				return locationPlaneValue.Value;
			}
		}

		public string LocationPlaneValueExpression
		{
			get => LocationPlaneValue.Expression;
			set => LocationPlaneValue.Expression = value;
		}
		
		/// <summary>
		/// Consulted by GetProjection only when LocationPlane is Plane, and it takes priority over
		/// the ancestor surface's projection.
		/// </summary>
		public Projection2DConcept GeneralLocationPlane { get; set; }

		/// <summary>
		/// Nearest GeneralPanel3DBase ancestor, or null for panels in a scantlings container; most
		/// methods branch on this, using sibling sync and surface rebuilds when it is set and local
		/// geometry otherwise.
		/// </summary>
		public GeneralPanel3DBase NodeSurface
		{
			get { return this.GetAncestor<GeneralPanel3DBase>(); }
		}
		
		public IGeneralPanelContainer GeneralPanelContainer
		{
			get { return this.GetAncestor<IGeneralPanelContainer>(); }
		}
		
		public ISnappable SnappableAncestor
		{
			get { return this.GetAncestor<ISnappable>(); }
		}

		public IObjectSnappableTo AncestorSnappableTo
		{
			get { return this.GetAncestor<IObjectSnappableTo>(); }
		}

		/// <summary>
		/// Holds reference points created by NewReferencePoint;
		/// UpdateNodeParametersDependentOnPointReferences re-evaluates node expressions only when
		/// this list is non-empty.
		/// </summary>
		public RelationalList<PointConcept> PointReferences
		{
			get
			{
				if (pointReferences == null)
				{
					pointReferences = new RelationalList<PointConcept>(this, "PointReferences", true);
				}

				return pointReferences;
			}
		}

		public RelationalList<UVNode> UVNodes
		{
			get
			{
				if (uvNodes == null)
				{
					uvNodes = new RelationalList<UVNode>(this, "UVNodes", true);
				}

				return uvNodes;
			}
		}

		public RelationalList<UVSegment> UVSegments
		{
			// Same lazy creation as UVNodes, written with the null-coalescing assignment.
			get { return uvSegments ?? (uvSegments = new RelationalList<UVSegment>(this, "UVSegments", true)); }
		}

		public bool IsMasterSlavePanels
		{
			get { return _isMasterSlavePanels; }
			set { _isMasterSlavePanels = value; }
		}

		public bool IsCurvedDefault { get; set; }

		public bool IsOuterShellDefault { get; set; }

		[XmlIgnore]
		public List<GeneralPanel> OtherPanels
		{
			get
			{
				if (this.NodeSurface == null)
				{
					return new List<GeneralPanel>();
				}

				return this.NodeSurface.GeneralPanels.Where(p => p != this).ToList();
			}
		}

		/// <summary>
		/// All returns true on an empty sequence, so a panel with no segments counts as a dummy.
		/// </summary>
		[XmlIgnore]
		public bool IsDummy => UVSegments.All(s => s.FunctionType.Value == EnumSurfaceFunctionType.DUMMY_PANEL);

		/// <summary>
		/// Nearest GeometryPartConceptModel ancestor; many methods below dereference it without a
		/// null check.
		/// </summary>
		public GeometryPartConceptModel ParentPart => this.GetAncestor<GeometryPartConceptModel>();

		/// <summary>
		/// Parameterless constructor, as XML serialization needs; it registers no undo action, and
		/// UpdateRelations rebuilds the links after loading.
		/// </summary>
		public GeneralPanel()
		{
		}

		/// <summary>
		/// Registers a creation undo action only when an undo service resolves and the parent is a
		/// GeneralPanel3DBase; the recorded index is GeneralPanels.Count - 1, the last position in
		/// that list at this moment.
		/// </summary>
		public GeneralPanel(CompositeConcept parent, string name)
			: base(parent, name)
		{
			var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();

			if (undoRedoService != null)
			{
				var panelContainer = parent as GeneralPanel3DBase;

				if (panelContainer != null)
				{
					undoRedoService.AddUndoRedoAction(new NewInstanceUndoRedoAction(parent, panelContainer.GeneralPanels, this, panelContainer.GeneralPanels.Count - 1, name));
				}
			}
		}

		/// <summary>
		/// Sets the three values directly, with no undo scope.
		/// </summary>
		public void Initialize(string panelName, bool isCurvedDefault, bool isMasterSlave)
		{
			IsCurvedDefault = isCurvedDefault;
			IsMasterSlavePanels = isMasterSlave;
			Name = panelName;
		}

		/// <summary>
		/// Removing each handler before adding it keeps a single subscription, because
		/// BuildGeometry and UpdateRelations both call this repeatedly.
		/// </summary>
		internal void SetCollectionChangedMethods()
		{
			UVNodes.CollectionChanged -= UVNodesCollectionChanged;
			UVNodes.CollectionChanged += UVNodesCollectionChanged;
			UVSegments.CollectionChanged -= UVSegmentsCollectionChanged;
			UVSegments.CollectionChanged += UVSegmentsCollectionChanged;
		}

		/// <summary>
		/// Reacts only to the list instance this panel owns. On Add, only the first new item gets a
		/// data-flow reference. On Remove, only the first old item is repaired, at
		/// OldStartingIndex. Reset (from Clear), Replace and Move fall through with no effect.
		/// </summary>
		private void UVNodesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (sender != uvNodes)
			{
				return;
			}

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					var listAdded = e.NewItems.Cast<UVNode>().ToList();
					if (listAdded.Count > 0)
					{
						AddReference(listAdded[0]);
						OnUVNodeAdded();
					}
					break;

				case NotifyCollectionChangedAction.Remove:
					var list = e.OldItems.Cast<UVNode>().ToList();
					if (list.Count > 0)
					{
						OnUVNodeRemoved(e.OldStartingIndex, list[0]);
					}
					break;
			}
		}

		/// <summary>
		/// Segment additions run the same guarded rebuild as node additions; segment removals are
		/// ignored here.
		/// </summary>
		private void UVSegmentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (sender != uvSegments)
			{
				return;
			}

			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				var list = e.NewItems.Cast<UVSegment>().ToList();
				if (list.Count > 0)
				{
					OnUVNodeAdded();
				}
			}
		}

		/// <summary>
		/// Overridden to do nothing, so a base-class call to AddChild adds nothing here; nodes,
		/// segments and points are kept in the relational lists instead.
		/// </summary>
		protected override void AddChild(Concept concept)
		{
		}

		/// <summary>
		/// For Plane the result comes from GetProjection and is null if that projection yields
		/// none; every other value gives an axis-aligned plane at LocationPlaneValue in meters.
		/// </summary>
		public PlaneObject GetPlane()
		{
			if (LocationPlane == EnumProjection.Plane)
			{
				return GetProjection()?.GetPlaneObject();
			}
			else
			{
				return new PlaneObject(LocationPlane.ToEnumCoordinate(), LocationPlaneValue.ValueInMeter);
			}
		}

		/// <summary>
		/// For Plane the order is GeneralLocationPlane's projection, then the first surface on the
		/// ancestor scantlings panel if it supplies one, and last a default Projection2D from
		/// LocationPlane and the plane value. The surface is looked up before GeneralLocationPlane
		/// is checked.
		/// </summary>
		public Projection2D GetProjection()
		{
			if (LocationPlane == EnumProjection.Plane)
			{
				var scantlingsPanel = GetAncestorScantlingsPanel();
				var surface = scantlingsPanel?.GetSurfacesOnPanel().FirstOrDefault() as Surface;
				if (GeneralLocationPlane != null)
				{
					return GeneralLocationPlane.Projection;
				}
				else
				{
					if (surface != null && surface.TryGetProjection(out var projection))
					{
						return projection;
					}

					var lessProjection = new Projection2D();
					lessProjection.SetProjection(LocationPlane, LocationPlaneValue.ValueInMeter);
					return lessProjection;
				}
			}
			else
			{
				var projection = new Projection2D();
				projection.SetProjection(LocationPlane, LocationPlaneValue.ValueInMeter);
				return projection;
			}
		}

		private IPanel GetAncestorScantlingsPanel()
		{
			return this.GetAncestor<IGeneralPanelContainer>()?.ScantlingsPanel;
		}

		/// <summary>
		/// SnapNode and CreateCurveIntersectingAncestorPanel add this normal to a point to get a
		/// second point off the panel plane. For Undefined it is the zero vector, so the offset
		/// point coincides with the original.
		/// </summary>
		private Vector3D GetPlaneNormal()
		{
			if (LocationPlane == EnumProjection.Plane)
			{
				return GetPlane().GetNormal();
			}

			switch (LocationPlane.ToEnumCoordinate())
			{
				case EnumCoordinate.Undefined:
					return new Vector3D();
				case EnumCoordinate.X:
					return Vector3D.UnitX;
				case EnumCoordinate.Y:
					return Vector3D.UnitY;
				case EnumCoordinate.Z:
					return Vector3D.UnitZ;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
		
		/// <summary>
		/// Names the point after the current count, e.g. ScriptableName "P" with two existing
		/// points gives "P_ReferencePoint2".
		/// </summary>
		public PointConcept NewReferencePoint()
		{
			var point = CreateChild<PointConcept>(ScriptableName + "_ReferencePoint" + PointReferences.Count.ToString(), "Geometry");
			PointReferences.Add(point);
			return point;
		}

		/// <summary>
		/// The name has no underscore before "Node": prefix "P" with three nodes gives "PNode3".
		/// UnderConstruction makes AreAllNodesFinished false, so collection-change handlers skip
		/// rebuilding until the caller marks the node Valid.
		/// </summary>
		private UVNode CreateUVNode(string scriptableNamePrefix = null)
		{
			scriptableNamePrefix = scriptableNamePrefix ?? ScriptableName;
			var node = CreateChild<UVNode>(scriptableNamePrefix + "Node" + UVNodes.Count.ToString(), "Geometry");
			node.Validity = EnumValidation.UnderConstruction;
			return node;
		}

		/// <summary>
		/// Names by the current segment count, e.g. "P_Segment4" when four segments exist.
		/// </summary>
		public UVSegment CreateUVSegment()
		{
			return CreateChild<UVSegment>(ScriptableName + "_Segment" + UVSegments.Count.ToString(), "Geometry");
		}

		/// <summary>
		/// Appends a node to the end of the chain; with addToAll every sibling appends one too,
		/// keeping node counts equal. The segment from the old last node is added before the node,
		/// so when the node's Add event fires the counts already satisfy nodes == segments + 1. The
		/// new node is still UnderConstruction then, so no rebuild starts. The segment out value is
		/// null for an empty panel.
		/// </summary>
		public UVNode NewNode(bool addToAll, out UVSegment segment, string scriptableNamePrefix = null)
		{
			segment = null;
			UVNode newNode;

			using (var transactionScope = BeginUndoScope())
			{
				using (new SuspendDataFlowServiceScope(true))
				{
					newNode = CreateUVNode(scriptableNamePrefix);

					if (UVNodes.Count > 0)
					{
						// The current last node becomes the start of the new segment, before the
						// new node joins the list.
						var startNode = UVNodes[UVNodes.Count - 1];
						segment = AddSegment(startNode, newNode);
					}

					UVNodes.Add(newNode);
					Debug.Assert(this.GetUndoRedoService() != null, "this.GetUndoRedoService() != null");
					newNode.Validity = EnumValidation.Valid;
					// Siblings are called with addToAll false so the sync does not recurse; their
					// new segments are discarded.
					if (addToAll && this.NodeSurface != null)
					{
						foreach (var p in this.NodeSurface.GeneralPanels.Where(p => p != this))
						{
							p.NewNode(false, out _);
						}
					}
				}

				// Completed only after every sibling has its node; an exception skips Complete.
				transactionScope.Complete();
			}

			return newNode;
		}

		/// <summary>
		/// Uses the panel's first node as the would-be slave; an empty panel passes null.
		/// </summary>
		public bool CanSetMasterNode(UVNode master)
		{
			var node = this.UVNodes.FirstOrDefault();
			return CanSetMasterNode(master, node, out _);
		}

		/// <summary>
		/// Both panels without a NodeSurface use the container rules, both with one use the surface
		/// rules, and a mix is always rejected without a circular-dependency flag.
		/// </summary>
		public bool CanSetMasterNode(UVNode master, UVNode slave, out bool circularDependencyFound)
		{
			if (this.NodeSurface == null && master?.ParentPanel?.NodeSurface == null)
			{
				return this.CanSetMasterNode_NonSurfaceParent(master, slave, out circularDependencyFound);
			}
			
			if (this.NodeSurface == null || master?.ParentPanel?.NodeSurface == null)
			{
				circularDependencyFound = false;
				return false;
			}
			
			return this.CanSetMasterNode_SurfaceParent(master, out circularDependencyFound);
		}

		/// <summary>
		/// Rejects masters on the same 3D panel, surfaces with a different number of general panels
		/// (snapping pairs panels one to one), and surfaces that disallow snapping. A master panel
		/// that is not referenceable from here is reported as a circular dependency.
		/// </summary>
		private bool CanSetMasterNode_SurfaceParent(UVNode master, out bool circularDependencyFound)
		{
			circularDependencyFound = false;
			if (this.NodeSurface == null || master.ParentPanel3D == this.NodeSurface)
			{
				return false;
			}

			if (this.NodeSurface.GeneralPanels.Count != master.ParentPanel.NodeSurface.GeneralPanels.Count)
			{
				return false;
			}

			if (!this.NodeSurface.AllowSnappingNodesToMaster())
			{
				return false;
			}
				
			if (!ParentPart.GetReferenceablePanels(this.NodeSurface).Contains(master.ParentPanel3D))
			{
				circularDependencyFound = true;
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// The master must belong to a panel in a different container. When this panel can decide
		/// snapping for the slave and its snappable ancestor cannot snap to the master's, the call
		/// reports a circular dependency.
		/// </summary>
		private bool CanSetMasterNode_NonSurfaceParent(UVNode master, UVNode slave, out bool circularDependencyFound)
		{
			circularDependencyFound = false;
			
			var masterPanel = master?.ParentPanel;
			if (masterPanel == null)
			{
				return false;
			}
			
			if (masterPanel.GeneralPanelContainer == GeneralPanelContainer)
			{
				return false;
			}

			if (this.CanDecideSnappingToNode(slave) && !SnappableAncestor.CanSnapTo(masterPanel.AncestorSnappableTo))
			{
				circularDependencyFound = true;
				return false;
			}

			return true;
		}

		public bool RequireSnappingNodeToObject()
		{
			return NodeSurface != null && NodeSurface.RequireSnappingNodesToObject();
		}

		/// <summary>
		/// Invalid input returns before any undo scope opens. The order is: append the node to all
		/// sibling panels, set its first segment's straightness and apply the input, split the new
		/// segment where it crosses other panels, then let ParentPart react inside
		/// PreserveOutsideDuringGeometryOperation. The undo command text embeds the input's script
		/// parameters.
		/// </summary>
		public void CreateNode(
			UVNodeInputData inputData, bool splitAtIntersectingGeometry = true,
			bool updateModel = true, bool isSegmentStraight = true, string scriptableNamePrefix = null)
		{
			if (!inputData.IsValid()) return;

			UVNode node;
			HashSet<GeneralPanel3DBase> changedPanels;
			
			using (new SuspendDataFlowServiceScope(true))
			using (var transactionScope = BeginUndoScope(ScriptableName + ".CreateNode(" + inputData.GetScriptParameters() + ")"))
			{
				node = NewNode(true, out var segment, scriptableNamePrefix);

				using (new InitializationScope())
				{
					// Written only when it differs, so an unchanged value keeps the default
					// AddSegment derived from IsCurvedDefault.
					if (segment != null && segment.IsStraight.Value != isSegmentStraight)
					{
						segment.IsStraightGUIExpression = isSegmentStraight;
					}
					inputData.ApplyToNode(node);
				}

				// Skipping the split passes an empty set, so ParentPart sees no panels as changed
				// by splitting.
				changedPanels = splitAtIntersectingGeometry ? SplitNewSegmentAtIntersectingPanels(node) : new HashSet<GeneralPanel3DBase>();

				if (updateModel)
				{
					// Without a NodeSurface, the action runs directly.
					PreserveOutsideDuringGeometryOperation(() =>
					{
						ParentPart?.OnNodeCreatedOrMoved(node, new HashSet<SurfaceConceptBase>(changedPanels));
					});
				}

				transactionScope.Complete();
			}
		}

		/// <summary>
		/// Plain coordinate input; both flags pass through.
		/// </summary>
		public void CreateNode(string u, string v, bool splitAtIntersectingGeometry = true, bool updateModel = true)
		{
			CreateNode(new UVNodeCoordinateInputData(u, v), splitAtIntersectingGeometry, updateModel);
		}

		/// <summary>
		/// Coordinates plus optional snap targets for U and V.
		/// </summary>
		public void CreateNode(string u, string v, IObjectSnappableTo snapU, IObjectSnappableTo snapV, bool splitAtIntersectingGeometry = true, bool updateModel = true)
		{
			CreateNode(new UVNodeSnapData(u, v, snapU, snapV), splitAtIntersectingGeometry, updateModel);
		}

		/// <summary>
		/// The new node takes its position from snapNode as master; updateModel stays at its
		/// default of true.
		/// </summary>
		public void CreateNode(UVNode snapNode, bool splitAtIntersectingGeometry = true)
		{
			CreateNode(new UVNodeMasterNodeData(snapNode, null), splitAtIntersectingGeometry);
		}

		/// <summary>
		/// With a NodeSurface the whole surface is rebuilt through the asynchronous geometry
		/// service, otherwise only this panel; in both cases the "Geometry" data-flow update is
		/// queued afterwards.
		/// </summary>
		private void BuildThisGeometryAndUpdateDependentsAsync()
		{
			if (this.NodeSurface != null)
			{
				NodeSurface.BuildGeometry(GeometryAsyncService.Service);
				NodeSurface.NotifyChanged();
			}
			else
			{
				BuildGeometry();
				NotifyChanged();
			}
			
			DataFlowService.Service.UpdateAsync("Geometry");
		}

		private void OnUVNodeAdded()
		{
			if (CanUpdateGeometry())
			{
				BuildThisGeometryAndUpdateDependentsAsync();
			}
		}

		/// <summary>
		/// Runs after the node has already left UVNodes, so index is its former position. Example
		/// with nodes A,B,C and segments AB,BC: removing B drops AB and re-points BC to start at A,
		/// giving AC. Removing A drops AB. Removing C drops BC and makes B the new last node.
		/// </summary>
		private void OnUVNodeRemoved(int index, UVNode oldNode)
		{
			using (new SuspendDataFlowServiceScope())
			{
				try
				{
					var segmentEndingAtRemovedNode = UVSegments.FirstOrDefault(seg => seg.EndNode.Value == oldNode);
					var segmentStartingAtRemovedNode = UVSegments.FirstOrDefault(seg => seg.StartNode.Value == oldNode);

					// The segment ending at the removed node is preferred; the one starting there
					// is dropped only when the first node was removed, because it then has no
					// predecessor to reattach to.
					if (segmentEndingAtRemovedNode != null)
					{
						UVSegments.Remove(segmentEndingAtRemovedNode);
					}
					else if (index == 0 && segmentStartingAtRemovedNode != null)
					{
						UVSegments.Remove(segmentStartingAtRemovedNode);
					}

					//If the last node is removed, the other(next) node is set to global
					if (index == UVNodes.Count && UVNodes.Count > 0)
					{
						var nextNode = UVNodes.Last();
						if (nextNode.CoordinateTypeU == EnumCoordinateType.FromNext)
						{
							nextNode.CoordinateTypeU = EnumCoordinateType.Global;
							nextNode.UPos.ValueInMeter = nextNode.X;
						}

						if (nextNode.CoordinateTypeV == EnumCoordinateType.FromNext)
						{
							nextNode.CoordinateTypeV = EnumCoordinateType.Global;
							nextNode.VPos.ValueInMeter = nextNode.Y;
						}
					}

					// The same repair for a removed first node: a relative-to-previous coordinate
					// on the new first node becomes global.
					if (index == 0 && UVNodes.Count > 0)
					{
						var firstNode = UVNodes.First();
						if (firstNode.CoordinateTypeU == EnumCoordinateType.FromPrevious)
						{
							firstNode.CoordinateTypeU = EnumCoordinateType.Global;
							firstNode.UPos.ValueInMeter = firstNode.X;
						}

						if (firstNode.CoordinateTypeV == EnumCoordinateType.FromPrevious)
						{
							firstNode.CoordinateTypeV = EnumCoordinateType.Global;
							firstNode.VPos.ValueInMeter = firstNode.Y;
						}
					}

					// Reattaches the surviving segment to the node before the gap, both in the
					// concept and in its geometry segment, so the chain stays connected.
					if (segmentStartingAtRemovedNode != null && index != 0)
					{
						segmentStartingAtRemovedNode.StartNode = UVNodes[index - 1];
						segmentStartingAtRemovedNode.GeometrySegment.Start = UVNodes[index - 1].CurvePoint;
						// The bridged segment is longer, so a radius valid before may now fail; it
						// is reset to the segment's minimum radius.
						if (!segmentStartingAtRemovedNode.IsRadiusValid(segmentStartingAtRemovedNode.Radius.Expression))
						{
							Console.WriteLine(@"Warning: Radius too short, adjusted to minimum length");
							segmentStartingAtRemovedNode.Radius.ValueInMeter = segmentStartingAtRemovedNode.GetMinRadiusInMeter();
						}
					}
				}
				catch (Exception ex)
				{
					LogService.Error("Removal of node failed", MethodBase.GetCurrentMethod(), ex);
				}
			}

			// When the chain is complete the rebuild covers everything. Otherwise siblings that
			// still have more nodes lose the same index, and their own removal handlers repeat
			// this repair until the counts match again.
			if (CanUpdateGeometry())
			{
				BuildThisGeometryAndUpdateDependentsAsync();
				return;
			}

			foreach (var p in OtherPanels)
			{
				if (p.UVNodes.Count > UVNodes.Count)
				{
					p.UVNodes.RemoveAt(index);
				}
			}
		}

		private bool AreAllNodesFinished()
		{
			return UVNodes.All(n => n.Validity != EnumValidation.UnderConstruction);
		}

		private bool HaveAllNodesParentPanel()
		{
			return UVNodes.All(n => n.ParentPanel != null);
		}

		/// <summary>
		/// True if either the surface-hosted rules or the container rules pass; the two are
		/// exclusive because each checks NodeSurface.
		/// </summary>
		private bool CanUpdateGeometry()
		{
			return CanUpdateGeometry_SurfaceParent() || CanUpdateGeometry_NonSurfaceParent();
		}

		/// <summary>
		/// Needs an unsuspended surface, and either no siblings with a complete chain, or matching
		/// node and segment counts in every sibling with all nodes finished and parented. The first
		/// branch is needed because with no siblings the All calls are vacuously true and the
		/// own-node checks inside the last lambda would never run. Example: two siblings with 3
		/// nodes and 2 segments each, all Valid, pass; if one has 4 nodes it fails.
		/// </summary>
		private bool CanUpdateGeometry_SurfaceParent()
		{
			return this.NodeSurface != null && !this.NodeSurface.IsBuildGeometrySuspended
				   && ((OtherPanels.Count == 0 && UVNodes.Count == UVSegments.Count + 1 && AreAllNodesFinished() && HaveAllNodesParentPanel())
				       || (OtherPanels.All(p => p.UVNodes.Count == UVNodes.Count)
				           && OtherPanels.All(p => p.UVSegments.Count == UVSegments.Count)
				           && UVNodes.Count == UVSegments.Count + 1
				           && OtherPanels.All(p => p.AreAllNodesFinished() && p.HaveAllNodesParentPanel() && AreAllNodesFinished() && HaveAllNodesParentPanel())));
		}

		/// <summary>
		/// Needs a complete chain with all nodes finished; unlike the surface rule it does not
		/// require each node to have a parent panel.
		/// </summary>
		private bool CanUpdateGeometry_NonSurfaceParent()
		{
			return this.NodeSurface == null && UVNodes.Count == this.UVSegments.Count + 1 && AreAllNodesFinished();
		}

		/// <summary>
		/// Watertightness comes from a GeneralPanel3D container and is true otherwise; straightness
		/// is the opposite of IsCurvedDefault.
		/// </summary>
		private UVSegment AddSegment(UVNode startNode, UVNode endNode)
		{
			UVSegment newSegment;
			using (new InitializationScope())
			{
				newSegment = CreateUVSegment();
				newSegment.StartNode = startNode;
				newSegment.EndNode = endNode;
				if (GeneralPanelContainer is GeneralPanel3D generalPanel)
				{
					newSegment.IsWaterTight.Value = generalPanel.IsWaterTight.Value;
				}
				else
				{
					newSegment.IsWaterTight.Value = true;
				}

				newSegment.IsStraight.Value = !IsCurvedDefault;
				// If there is a previous segment use its function type by default
				if (UVSegments.Count > 1)
				{
					// The new segment is not yet in the list, so Count - 2 is the second-to-last
					// existing segment: with three existing segments the type comes from
					// UVSegments[1], and with zero or one existing segment the defaults stay.
					newSegment.FunctionType.Value = UVSegments[UVSegments.Count - 2].FunctionType.Value;
					newSegment.FunctionTypeLevel2.Value = UVSegments[UVSegments.Count - 2].FunctionTypeLevel2.Value;
				}
			}
			
			UVSegments.Add(newSegment);

			return newSegment;
		}

		/// <summary>
		/// Each unsupported case prints a console message and changes nothing; otherwise ParentPart
		/// splits the 3D panel at the node's index.
		/// </summary>
		internal void SplitAtNode(UVNode node)
		{
			if (!this.UVNodes.Contains(node))
			{
				Console.WriteLine(@"Cannot split at node. Selected node not in Nodes collection");
				return;
			}

			if (!(NodeSurface is GeneralPanel3D generalPanel))
			{
				Console.WriteLine(@"Cannot split at node. The panel is defined by limits. The operation is not supported yet.");
				return;
			}

			if (this.GetAncestor<MultiGeneralPanel3D>() != null)
			{
				Console.WriteLine(@"Cannot split at node. The panel is part of a multi-panel. The operation is not supported yet.");
				return;
			}

			int indexOfNodeToSplitAt = UVNodes.IndexOf(node);
			ParentPart.SplitPanelAtNode(generalPanel, indexOfNodeToSplitAt);
		}

		/// <summary>
		/// A NodeSurface supplies its own wording; otherwise plate seams and plain segments get
		/// fixed text.
		/// </summary>
		public string GetDeleteSegmentText()
		{
			if (NodeSurface != null)
			{
				return NodeSurface.GetDeleteSegmentText();
			}

			if (this.GetAncestor<IPlateSeam>() != null)
			{
				return "Delete plate seam";
			}

			return "Delete segment";
		}

		/// <summary>
		/// Plural counterpart of GetDeleteSegmentText, with the same precedence.
		/// </summary>
		public string GetDeleteSegmentsText()
		{
			if (NodeSurface != null)
			{
				return NodeSurface.GetDeleteSegmentsText();
			}

			if (this.GetAncestor<IPlateSeam>() != null)
			{
				return "Delete plate seams";
			}

			return "Delete segments";
		}

		/// <summary>
		/// Segments not in this panel are ignored. Example: segments at positions 4 and 1 give [1,
		/// 4]. ParentPart performs the deletion and returns the affected 3D panels.
		/// </summary>
		public List<GeneralPanel3DBase> DeleteUVSegments(List<UVSegment> segments)
		{
			// we want to find out where to split, so find the start index of each segment
			var deletionStartIndeces = segments.Where(s => UVSegments.Contains(s)).Select(s => UVSegments.IndexOf(s)).ToList();
			deletionStartIndeces.Sort();
			return ParentPart.DeleteSegments(this, deletionStartIndeces);
		}

		public List<GeneralPanel3DBase> DeleteUVSegment(UVSegment segment)
		{
			return DeleteUVSegments(new List<UVSegment> { segment });
		}

		/// <summary>
		/// Partly overlapping segments are first cut at the overlap ends, so only the overlapping
		/// piece is deleted. Example for segment i: inserting the start point at i+1 gives start→S
		/// and S→end, and inserting the end point at i+2 leaves S→E at i+1, which
		/// FindSegmentByStartNode finds. With only an end point, the piece start→E is found by its
		/// end. Geometry is rebuilt before the deletion.
		/// </summary>
		public List<GeneralPanel3DBase> DeleteOverlappingSegments()
		{
			if (!DoesPanelOverlapExistingSegments(out var overlappingSegments, out var overlappingSegmentsToSplit))
			{
				return new List<GeneralPanel3DBase>();
			}

			var deletedPanels = new List<GeneralPanel3DBase>();
			var changedPanels = new HashSet<SurfaceConceptBase>();
			using (new SuspendDataFlowServiceScope())
			using (var transactionScope = BeginUndoScope())
			{
				foreach ((var segment, var startPoints, var endPoints) in overlappingSegmentsToSplit)
				{
					int i = UVSegments.IndexOf(segment);
					if (startPoints is { })
					{
						var pointDict = ConvertDictionary(segment, startPoints);
						// Each inserted node becomes a slave of the overlapping panel's node at
						// that spot, so the two stay coincident.
						InsertNode(i + 1, true, pointDict)
							.SetMasterNode(startPoints[this], true, true);
						if (endPoints is { })
						{
							InsertNode(i + 2, true, ConvertDictionary(segment, endPoints))
								.SetMasterNode(endPoints[this], true, true);
						}

						var overlappingSegment = FindSegmentByStartNode(pointDict[this].Point);
						if (overlappingSegment is { })
						{
							overlappingSegments.Add(overlappingSegment);
						}
					}
					else if (endPoints is { })
					{
						var pointDict = ConvertDictionary(segment, endPoints);
						InsertNode(i + 1, true, pointDict)
							.SetMasterNode(endPoints[this], true, true);

						var overlappingSegment = FindSegmentByEndNode(pointDict[this].Point);
						if (overlappingSegment is { })
						{
							overlappingSegments.Add(overlappingSegment);
						}
					}

					if (startPoints is { } || endPoints is { })
					{
						// Records this segment's surface for the rebuild done before deletion.
						changedPanels.Add(segment.ParentPanel.NodeSurface);
					}
				}

				ParentPart.BuildAllGeometry(changedPanels.ToList(), GeometryAsyncService.Service);
				deletedPanels.AddRange(DeleteUVSegments(overlappingSegments));
				transactionScope.Complete();
			}

			return deletedPanels;
		}

		public bool DoesPanelOverlapExistingSegments()
		{
			return DoesPanelOverlapExistingSegments(out _, out _);
		}

		/// <summary>
		/// Segments whose overlap gives start or end nodes need splitting first; segments
		/// overlapping with neither are deleted whole. The result is true if either list is
		/// non-empty.
		/// </summary>
		private bool DoesPanelOverlapExistingSegments(out List<UVSegment> overlappingSegments, out List<(UVSegment, Dictionary<GeneralPanel, UVNode>, Dictionary<GeneralPanel, UVNode>)> overlappingSegmentsToSplit)
		{
			overlappingSegments = new List<UVSegment>();
			overlappingSegmentsToSplit = new List<(UVSegment, Dictionary<GeneralPanel, UVNode>, Dictionary<GeneralPanel, UVNode>)>();
			foreach (var segment in UVSegments)
			{
				if (segment.IsSegmentOverlappingOtherSegments(out var startpoints, out var endpoints))
				{
					if ((startpoints != null) || (endpoints != null))
					{
						overlappingSegmentsToSplit.Add((segment, startpoints, endpoints));
					}
					else
					{
						overlappingSegments.Add(segment);
					}
				}
			}

			return overlappingSegments.Any() || overlappingSegmentsToSplit.Any();
		}

		/// <summary>
		/// Maps each panel's node position to an intersection point on the given segment; the same
		/// segment is used for every panel in the map.
		/// </summary>
		private Dictionary<GeneralPanel, UVSegmentIntersectionPoint> ConvertDictionary(UVSegment segment, Dictionary<GeneralPanel, UVNode> dict)
		{
			return dict.ToDictionary(entry => entry.Key, entry => UVSegmentIntersectionPoint.Create(entry.Value.CurvePoint.Point3D, segment));
		}

		private UVSegment FindSegmentByStartNode(Point3D start)
		{
			return UVSegments.FirstOrDefault(s => (s.GetStartCurvePoint().Point3D - start).LengthSquared < Tolerance.Snap);
		}

		private UVSegment FindSegmentByEndNode(Point3D end)
		{
			return UVSegments.FirstOrDefault(s => (s.GetEndCurvePoint().Point3D - end).LengthSquared < Tolerance.Snap);
		}

		/// <summary>
		/// User-facing path: a refused node shows the reason and changes nothing. The model-changed
		/// message goes out only after a real deletion, as Geometry without a NodeSurface and All
		/// with one.
		/// </summary>
		public void DeleteUVNodeCommand(UVNode node)
		{
			if (!node.CanBeDeleted(out var cannotDeleteReason))
			{
				V20MessageBox.Show(cannotDeleteReason, "Cannot delete node", V20MessageBoxButton.OK, V20MessageBoxImage.Information);
				return;
			}

			if (DeleteUVNode(node, false, true, true))
			{
				// Only if the node has actually been deleted, should we update the UI (hierarchy, dependency tab, etc)
				PluginWorkspace.PublishModelChangedMessage(this.ParentPart, GetChangeMode());
			}
		}

		/// <summary>
		/// Nodes from other panels block the whole command. After the user confirms a partial
		/// delete, DeleteUVNodes with forceDelete false skips the undeletable nodes itself.
		/// </summary>
		public void DeleteUVNodesCommand(List<UVNode> nodes)
		{
			if (nodes == null || !nodes.Any())
			{
				return;
			}

			if (!nodes.TrueForAll(n => n.ParentPanel == this))
			{
				V20MessageBox.Show("It is only possible to delete nodes that are on the same panel", "Cannot delete node", V20MessageBoxButton.OK, V20MessageBoxImage.Information);
				return;
			}

			if (nodes.Where(n => n.CanBeDeleted()).ToList().Count != nodes.Count)
			{
				var canDeleteAllNodesAnswer = V20MessageBox.Show("One or more of the selected nodes cannot be deleted. Continue to delete all possible nodes?", "Cannot delete node", V20MessageBoxButton.YesNo, V20MessageBoxImage.Information);
				if (canDeleteAllNodesAnswer == V20MessageBoxResult.No)
				{
					return;
				}
			}

			if (DeleteUVNodes(nodes, false, true, true))
			{
				PluginWorkspace.PublishModelChangedMessage(this.ParentPart, GetChangeMode());
			}
		}

		/// <summary>
		/// Indices are resolved to node objects before any deletion, so removals do not shift later
		/// targets. Example: indices [0, 2, 7] with three nodes delete nodes 0 and 2. Nothing is
		/// published to the UI here.
		/// </summary>
		public void DeleteUVNodesAt(IList<int> indices, bool forceDelete = false, bool updateModel = true)
		{
			if (indices.Count <= 0)
			{
				return;
			}

			var nodesToDelete = new List<UVNode>();
			int sizeOfNodeCollection = UVNodes.Count;
			foreach (var index in indices)
			{
				if ((index >= 0) && (index < sizeOfNodeCollection))
				{
					nodesToDelete.Add(UVNodes[index]);
				}
			}

			DeleteUVNodes(nodesToDelete, forceDelete, updateModel);
		}

		/// <summary>
		/// Detaches slaves of the node and of its counterparts on sibling panels before removing
		/// it. The Remove raises OnUVNodeRemoved, which repairs segments and, when geometry cannot
		/// be updated, removes the same index from siblings. Returns false without changes when the
		/// node refuses deletion and forceDelete is false.
		/// </summary>
		public bool DeleteUVNode(UVNode node, bool forceDelete = false, bool updateModel = false, bool updateSnapReferences = true)
		{
			if (forceDelete || node.CanBeDeleted())
			{
				var deletedNodes = new DeletedNodes(new List<UVNode> { node });

				using(new SuspendDataFlowServiceScope())
				using (var transactionScope = BeginUVNodesUndoScope(ScriptableName + "DeleteUVNode(" + node.ScriptableName + ")", "Delete node"))
				{
					using (new SuspendBuildGeometryScope(this.NodeSurface))
					{
						node.ManageSlaveNodesWhenDeletingMaster(null);
						foreach (var n in node.OtherNodes)
						{
							n.ManageSlaveNodesWhenDeletingMaster(null);
						}

						UVNodes.Remove(node);
					}

					if (updateModel)
					{
						ParentPart.OnNodesDeleted(deletedNodes, true, updateSnapReferences);
					}

					transactionScope.Complete();
				}

				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Deletes each node with updateModel false and notifies ParentPart once for the whole
		/// batch. Complete is called only when at least one node was removed.
		/// </summary>
		public bool DeleteUVNodes(IEnumerable<UVNode> nodes, bool forceDelete, bool updateModel = false, bool updateSnapReferences = true)
		{
			bool anyDeleted = false;
			var deletedNodes = new DeletedNodes(nodes);
			using (var transactionScope = BeginUVNodesUndoScope())
			{
				using (new SuspendDataFlowServiceScope())
				using (new SuspendBuildGeometryScope(this.NodeSurface))
				{
					foreach (var node in deletedNodes)
					{
						if (DeleteUVNode(node.Node, forceDelete, false, updateSnapReferences))
						{
							anyDeleted = true;
						}
					}
				}

				if (anyDeleted)
				{
					ParentPart.OnNodesDeleted(deletedNodes, updateModel, updateSnapReferences);
					transactionScope.Complete();
				}
			}

			return anyDeleted;
		}

		/// <summary>
		/// True only for this panel's first or last node; null, foreign and empty cases give false.
		/// </summary>
		private bool IsNodeAtStartOrEnd(UVNode node)
		{
			return node != null && node.ParentPanel == this && UVNodes.Count > 0 && (UVNodes[0] == node || UVNodes[UVNodes.Count - 1] == node);
		}

		/// <summary>
		/// Copies the list first because each deletion modifies UVNodes; deletion is forced.
		/// </summary>
		public void DeleteUVNodes(bool updateSnapReferences = true)
		{
			DeleteUVNodes(UVNodes.ToList(), true, false, updateSnapReferences);
		}

		/// <summary>
		/// For the first node no segment ends there, so the null segment yields an empty set.
		/// </summary>
		public HashSet<GeneralPanel3DBase> SplitNewSegmentAtIntersectingPanels(UVNode segmentEnd)
		{
			var segment = this.UVSegments.FirstOrDefault(s => s.EndNode.Value == segmentEnd);
			return SplitNewSegmentAtIntersectingPanels(segment);
		}

		public HashSet<GeneralPanel3DBase> SplitNewSegmentAtIntersectingPanels(UVSegment seg)
		{
			SplitNewSegmentAtIntersectingPanels(seg, out var changedSurfaces);
			return changedSurfaces;
		}

		/// <summary>
		/// Asks the part for points where the segment crosses referenceable panels, sorted. A
		/// crossing within snap distance of either end reuses that node; other crossings get a new
		/// node at index i in every panel, with i moving forward. Example: segment into node 3 with
		/// two crossings inserts at 3 and then 4, keeping their order. Each resulting node becomes
		/// a slave of the crossing node.
		/// </summary>
		public bool SplitNewSegmentAtIntersectingPanels(UVSegment seg, out HashSet<GeneralPanel3DBase> changedSurfaces)
		{
			changedSurfaces = new HashSet<GeneralPanel3DBase>();
			if (seg == null)
			{
				return false;
			}

			var nodes = GeometryPartConceptModel.GetNodesAtNewSegmentSorted(seg, ParentPart.GetReferenceablePanels(this.NodeSurface).OfType<GeneralPanel3DBase>().ToList(), changedSurfaces);
			
			if (!nodes.Any())
			{
				return false;
			}

			int i = this.UVNodes.IndexOf(seg.EndNode);
			foreach (var node in nodes)
			{
				UVNode newNode;
				if (node.CurvePoint.DistanceToSquared(seg.StartNode.Value.CurvePoint) < Tolerance.SnapSquared)
				{
					newNode = seg.StartNode.Value;
				}
				else if (node.CurvePoint.DistanceToSquared(seg.EndNode.Value.CurvePoint) < Tolerance.SnapSquared)
				{
					newNode = seg.EndNode.Value;
				}
				else
				{
					var points = new Dictionary<GeneralPanel, UVSegmentIntersectionPoint>
					{
						{ this, UVSegmentIntersectionPoint.Create(node.CurvePoint.Point3D, seg) }
					};

					for (int j = 0; j < node.OtherNodes.Count; j++)
					{
						// Pairs counterpart j with OtherPanels[j], which assumes both lists follow
						// the NodeSurface's panel order.
						points.Add(this.OtherPanels[j], UVSegmentIntersectionPoint.Create(node.OtherNodes[j].CurvePoint.Point3D, seg));
					}

					newNode = InsertNode(i, true, points);
					i++;
				}

				newNode?.SetMasterNode(node, true, true);
			}

			return true;
		}

		/// <summary>
		/// Wraps InsertNode with a split defined on the U axis at u.
		/// </summary>
		internal bool InsertNodeAtU(UVSegment existingSegment, LengthParameter u, Dictionary<GeneralPanel, UVSegmentIntersectionPoint> points, out UVNode nodeAtSplit)
		{
			return InsertNode(existingSegment, UVSegmentSplitDefinition.CreateUAxisSplit(u), points, out nodeAtSplit);
		}

		/// <summary>
		/// Wraps InsertNode with a split defined on the V axis at v.
		/// </summary>
		internal bool InsertNodeAtV(UVSegment existingSegment, LengthParameter v, Dictionary<GeneralPanel, UVSegmentIntersectionPoint> points, out UVNode nodeAtSplit)
		{
			return InsertNode(existingSegment, UVSegmentSplitDefinition.CreateVAxisSplit(v), points, out nodeAtSplit);
		}

		/// <summary>
		/// An empty or null map returns false. A split point within snap distance of either end
		/// reuses that node and only updates its snapping, returning whether anything changed.
		/// Otherwise a node is inserted at the segment's end-node index, splitting it.
		/// </summary>
		internal bool InsertNode(UVSegment existingSegment, UVSegmentSplitDefinition splitDef, Dictionary<GeneralPanel, UVSegmentIntersectionPoint> points, out UVNode nodeAtSplit)
		{
			nodeAtSplit = null;
			if (points == null || !points.Any())
			{
				return false;
			}

			if (existingSegment.StartNode.Value.CurvePoint.DistanceToSquared(points[this].Point) < Tolerance.SnapSquared)
			{
				nodeAtSplit = existingSegment.StartNode.Value;
				return UpdateNode(nodeAtSplit, points, splitDef, false);
			}
			
			if (existingSegment.EndNode.Value.CurvePoint.DistanceToSquared(points[this].Point) < Tolerance.SnapSquared)
			{
				nodeAtSplit = existingSegment.EndNode.Value;
				return UpdateNode(nodeAtSplit, points, splitDef, false);
			}

			nodeAtSplit = InsertNode(UVSegments.IndexOf(existingSegment) + 1, true, points, splitDef);

			return true;
		}

		/// <summary>
		/// Index must lie in 1..Count-1, e.g. 1 to 3 with four nodes. Only this panel gets a point,
		/// so the private InsertNode returns null when the NodeSurface holds more than one panel.
		/// The segment out values are read whether or not the insert succeeded.
		/// </summary>
		public UVNode InsertNode(int index, Point3D point3D, string u, string v, out UVSegment segmentBefore, out UVSegment segmentAfter)
		{
			segmentBefore = null;
			segmentAfter = null;

			// first or last node are not acceptable insertion indexes
			if (index < 1 || index > uvNodes.Count - 1)
			{
				return null;
			}

			var points = new Dictionary<GeneralPanel, UVSegmentIntersectionPoint>();
			var existingSegment = UVSegments[index - 1];
			points.Add(this, UVSegmentIntersectionPoint.Create(point3D, existingSegment));

			var generalPanelAddNode = InsertNode(index, true, points);

			segmentBefore = UVSegments[index - 1];
			segmentAfter = UVSegments[index];
			return generalPanelAddNode;
		}

		public UVNode InsertNode(int index, Point3D point3D, out UVSegment segmentBefore, out UVSegment segmentAfter)
		{
			segmentBefore = null;
			segmentAfter = null;

			// first or last node are not acceptable insertion indexes
			if (index < 1 || index > uvNodes.Count - 1)
			{
				return null;
			}

			var points = new Dictionary<GeneralPanel, UVSegmentIntersectionPoint>();
			var existingSegment = UVSegments[index - 1];
			points.Add(this, UVSegmentIntersectionPoint.Create(point3D, existingSegment));

			// Adds a point for every counterpart segment's panel so the map size matches the
			// surface's panel count.
			existingSegment.OtherSegments.ForEach(os => points.Add(os.ParentPanel, UVSegmentIntersectionPoint.Create(point3D, os)));

			var generalPanelAddNode = InsertNode(index, true, points);

			segmentBefore = UVSegments[index - 1];
			segmentAfter = UVSegments[index];

			return generalPanelAddNode;
		}

		/// <summary>
		/// Splits UVSegments[index-1]. Example with nodes A,B,C, segments AB,BC and index 2: BC is
		/// re-pointed to X→C, a new B→X is inserted at 1, and the chain becomes A,B,X,C with
		/// AB,BX,XC. The new half copies function type, watertightness, straightness, radius and
		/// round-centre settings. Siblings get the same index, and the undo actions are registered
		/// explicitly.
		/// </summary>
		private UVNode InsertNode(int index, bool addToAll, Dictionary<GeneralPanel, UVSegmentIntersectionPoint> points, UVSegmentSplitDefinition splitDef = null)
		{
			if (index < 0)
			{
				return null;
			}

			var existingSegment = UVSegments[index - 1];
			UVSegment newSegment = null;
			// Every panel of the surface needs a point, otherwise nothing is inserted.
			if (this.NodeSurface != null && points.Count != this.NodeSurface.GeneralPanels.Count)
			{
				return null;
			}

			UVNode newNode;

			using (new SuspendDataFlowServiceScope(true))
			{
				using (new InitializationScope())
				{
					newNode = CreateUVNode();
				}

				if (UVNodes.Count > 0)
				{
					if (index > 0)
					{
						var newEndNode = new Reference<UVNode>(newNode);
						CreateUnsafeSuspendAdjustSegmentStartNodeUndoAction(existingSegment, newEndNode);
						existingSegment.StartNode = newEndNode;
						newSegment = InsertSegment(index - 1, UVNodes[index - 1], newNode);
					}
					else
					{
						newSegment = InsertSegment(index, newNode, UVNodes[0]);
					}

					if (newSegment == null)
					{
						return null;
					}

					using (new InitializationScope())
					{
						newSegment.FunctionType.Value = existingSegment.FunctionType.Value;
						newSegment.FunctionTypeLevel2.Value = existingSegment.FunctionTypeLevel2.Value;
						newSegment.IsWaterTight.Expression = existingSegment.IsWaterTight.Expression;
						newSegment.IsStraight.Expression = existingSegment.IsStraight.Expression;
						newSegment.Radius.Expression = existingSegment.Radius.Expression;
						newSegment.UseAlternativeRoundCentre.Expression = existingSegment.UseAlternativeRoundCentre.Expression;
					}
				}

				UVNodes.Insert(index, newNode);
				
				CreateUnsafeSuspendInsertNodeUndoAction(index, newNode);

				newNode.Validity = EnumValidation.Valid;
				if (addToAll)
				{
					foreach (var panel in OtherPanels)
					{
						panel.InsertNode(index, false, points, splitDef);
					}
				}

				// Positions the new node from its own point, then lets ParentPart replace
				// references to the old segment with both halves.
				UpdateNode(newNode, points, splitDef, true);
				ParentPart.UpdateSegmentReferences(existingSegment, new List<UVSegment> { existingSegment, newSegment });
			}

			// Change notifications go out after the data-flow scope has closed.
			newNode.NotifyChanged();
			newSegment?.NotifyChanged();
			existingSegment.NotifyChanged();

			return newNode;
		}

		/// <summary>
		/// A new node is first placed from its point. A split on the U axis by a referenceable
		/// panel or segment makes this node and its counterparts pick a suitable snap coordinate.
		/// Other split kinds look for an existing node there that snaps to this surface. That node
		/// is reset to default snap panels and made a slave of this node, unless it is already a
		/// default-snapped slave. Returns whether anything changed.
		/// </summary>
		private bool UpdateNode(UVNode uvNode, IReadOnlyDictionary<GeneralPanel, UVSegmentIntersectionPoint> points, UVSegmentSplitDefinition splitDef, bool nodeIsNew)
		{
			bool changed = false;
			UVNode snapNode = null;
			using (new InitializationScope())
			{
				if (nodeIsNew)
				{
					uvNode.SetUAndVFromPoint(points[this], false);
					uvNode.SetProperties();
					changed = true;
				}

				if (splitDef != null && splitDef.IsPanelType(out var snapPanel, out bool isForUAxis) && isForUAxis && uvNode.GetReferenceableGeneralPanels().Contains(snapPanel))
				{
					uvNode.SetMostSuitableSnapCoordinate(snapPanel);
					foreach (var node in uvNode.OtherNodes)
					{
						node.SetMostSuitableSnapCoordinate(snapPanel);
					}
					changed = true;
				}
				else if (splitDef != null && splitDef.IsSegmentType(out var snapSegment, out bool isForUAxis2) && isForUAxis2 && uvNode.GetReferenceableGeneralPanels().Contains(snapSegment.ParentPanel3D))
				{
					uvNode.SetMostSuitableSnapCoordinate(snapSegment.ParentPanel.NodeSurface);
					foreach (var node in uvNode.OtherNodes)
					{
						node.SetMostSuitableSnapCoordinate(snapSegment.ParentPanel.NodeSurface);
					}
					changed = true;
				}
				else if (splitDef != null && splitDef.IsPanelType(out snapPanel))
				{
					snapNode = this.GetExistingSnapNodeAtSplit(uvNode, snapPanel.GeneralPanels[0]);
				}
				else if (splitDef != null && splitDef.IsSegmentType(out snapSegment))
				{
					snapNode = this.GetExistingSnapNodeAtSplit(uvNode, snapSegment);
				}
				else if (splitDef != null && splitDef.IsTempSegmentType(out var snapSegmentTemp))
				{
					snapNode = this.GetExistingSnapNodeAtSplit(uvNode, snapSegmentTemp.Segment);
				}
			}

			if (snapNode != null)
			{
				using (new SuspendDataFlowServiceScope())
				{
					if (snapNode.SnapPanelU != UVNode.SnapPanelDefault
						|| snapNode.SnapPanelV != UVNode.SnapPanelDefault
						|| !snapNode.GetSlaves().Contains(uvNode))
					{
						snapNode.SnapPanelUGUIExpression = SnapPanelComboBoxItem.CreateDefaultItem();
						snapNode.SnapPanelVGUIExpression = SnapPanelComboBoxItem.CreateDefaultItem();
						snapNode.SetMasterNode(uvNode, true, true);
						changed = true;
					}
				}
			}

			return changed;
		}

		/// <summary>
		/// Checks the snap segment's start node, then its end node, for a node that snaps to this
		/// panel's NodeSurface by name and lies within snap distance of the split node; needs a
		/// non-null NodeSurface.
		/// </summary>
		private UVNode GetExistingSnapNodeAtSplit(UVNode nodeAtSplit, UVSegment snapSegment)
		{
			//Snap segment is a local line
			if (snapSegment.StartNode.Value.SnapPanelU == NodeSurface.ScriptableName || snapSegment.StartNode.Value.SnapPanelV == NodeSurface.ScriptableName)
			{
				if (nodeAtSplit.CurvePoint.DistanceToSquared(snapSegment.StartNode.Value.CurvePoint) < Tolerance.SnapSquared)
				{
					return snapSegment.StartNode.Value;
				}
			}

			if (snapSegment.EndNode.Value.SnapPanelU == NodeSurface.ScriptableName || snapSegment.EndNode.Value.SnapPanelV == NodeSurface.ScriptableName)
			{
				if (nodeAtSplit.CurvePoint.DistanceToSquared(snapSegment.EndNode.Value.CurvePoint) < Tolerance.SnapSquared)
				{
					return snapSegment.EndNode.Value;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the first node of the snap panel, in list order, that snaps to this NodeSurface
		/// and lies within snap distance.
		/// </summary>
		private UVNode GetExistingSnapNodeAtSplit(UVNode nodeAtSplit, GeneralPanel snapPanel)
		{
			foreach (var node in snapPanel.UVNodes)
			{
				if (node.SnapPanelU == NodeSurface.ScriptableName || node.SnapPanelV == NodeSurface.ScriptableName)
				{
					if (nodeAtSplit.CurvePoint.DistanceToSquared(node.CurvePoint) < Tolerance.SnapSquared)
					{
						return node;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Unlike AddSegment, watertightness is always true. Function types come from the preceding
		/// segment when index &gt; 0, otherwise from the segment at index when index + 1 &lt;
		/// Count; InsertNode then overwrites them from the split segment.
		/// </summary>
		private UVSegment InsertSegment(int index, UVNode startNode, UVNode endNode)
		{
			UVSegment newSegment;
			using (new InitializationScope())
			{
				newSegment = CreateUVSegment();
				newSegment.StartNode = startNode;
				newSegment.EndNode = endNode;
				newSegment.IsWaterTight.Value = true;
				newSegment.IsStraight.Value = !IsCurvedDefault;
				if (index > 0)
				{
					newSegment.FunctionType.Value = UVSegments[index - 1].FunctionType.Value;
					newSegment.FunctionTypeLevel2.Value = this.UVSegments[index - 1].FunctionTypeLevel2.Value;
				}
				else if (index + 1 < UVSegments.Count)
				{
					newSegment.FunctionType.Value = this.UVSegments[index].FunctionType.Value;
					newSegment.FunctionTypeLevel2.Value = this.UVSegments[index].FunctionTypeLevel2.Value;
				}
			}

			UVSegments.Insert(index, newSegment);
			CreateUnsafeSuspendInsertSegmentUndoAction(index, newSegment);

			return newSegment;
		}

		private void CreateUnsafeSuspendInsertSegmentUndoAction(int index, UVSegment newSegment)
		{
			// Records the segment add at its index through the undo service's unsafe-suspend entry
			// point; InsertNode registers these explicit actions for node, segment and start-node
			// changes.
			NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(new CollectionChangeUndoRedoAction(
				UVSegments, NotifyCollectionChangedAction.Add, new[] { newSegment }, null, index));
		}

		private void CreateUnsafeSuspendInsertNodeUndoAction(int index, UVNode newNode)
		{
			// Same explicit record for the inserted node at its index.
			NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(new CollectionChangeUndoRedoAction(
				UVNodes, NotifyCollectionChangedAction.Add, new[] { newNode }, null, index));
		}

		private void CreateUnsafeSuspendAdjustSegmentStartNodeUndoAction(UVSegment segment, Reference<UVNode> newStartNode)
		{
			// Stores old and new StartNode references so undo can restore the split segment's
			// original start.
			NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(new PropertyChangeUndoRedoAction(segment, "StartNode", segment.StartNode, newStartNode));
		}

		/// <summary>
		/// Copies only the three flags and the name; derived types may copy more.
		/// </summary>
		public virtual void CopyPropertiesFrom(GeneralPanel originalPanel, TransformationInfo transInfo, ICopyMappings mapping = null)
		{
			this.IsCurvedDefault = originalPanel.IsCurvedDefault;
			this.IsOuterShellDefault = originalPanel.IsOuterShellDefault;
			this.IsMasterSlavePanels = originalPanel.IsMasterSlavePanels;
			this.Name = originalPanel.Name;
		}

		/// <summary>
		/// Copies the full node range.
		/// </summary>
		public void CopyNodesAndSegmentsFrom(GeneralPanel originalPanel, TransformationInfo transInfo, ICopyMappings mapping)
		{
			CopyNodesAndSegmentsFrom(originalPanel, transInfo, 0, originalPanel.UVNodes.Count, mapping);
		}

		/// <summary>
		/// Reference points are copied and mapped first, so nodes copied afterwards can resolve
		/// them. Example: range 2..5 copies original nodes 2, 3 and 4; into an empty panel the
		/// first copy gets no segment, and the next two copy original segments 2 and 3.
		/// </summary>
		internal void CopyNodesAndSegmentsFrom(GeneralPanel originalPanel, TransformationInfo transInfo, int indexStartIncluding, int indexEndExcluding, ICopyMappings mapping)
		{
			foreach (var point in originalPanel.PointReferences)
			{
				var copiedPoint = NewReferencePoint();
				mapping.AddNewMapping(point, copiedPoint);
				copiedPoint.CopyFrom(point, transInfo, mapping);
			}

			for (int iNode = indexStartIncluding; iNode < indexEndExcluding; iNode++)
			{
				var originalNode = originalPanel.UVNodes[iNode];
				var newNode = this.NewNode(false, out var newSegment);
				newNode.CopyFrom(originalNode, transInfo, mapping);
				// Range ends lose neighbours outside the range, so relative coordinates there are
				// fixed first.
				SetCoordinateTypeToGlobalIfReferencingNodeOutOfDomain(newNode, iNode, indexStartIncluding, indexEndExcluding);

				if (mapping != null)
				{
					mapping.AddNewOneToManyMapping(originalNode, newNode);
				}

				if ((newSegment != null) && (iNode > 0))
				{
					newSegment.CopyFrom(originalPanel.UVSegments[iNode - 1], transInfo);
				}
			}
		}

		/// <summary>
		/// The first copied node loses FromPrevious and the last loses FromNext, each replaced by
		/// global values from its actual UV. For a single-node range only the first branch runs,
		/// because of the else-if.
		/// </summary>
		private static void SetCoordinateTypeToGlobalIfReferencingNodeOutOfDomain(UVNode node, int iNode, int indexStartIncluding, int indexEndExcluding)
		{
			if (iNode == indexStartIncluding)
			{
				// Weird domain. Convert to global coordinates
				if (node.CoordinateTypeU == EnumCoordinateType.FromPrevious)
				{
					node.CoordinateTypeU = EnumCoordinateType.Global;
					var xy = node.GetActualUVFromXYZ();
					node.UPos.ValueInMeter = xy.X;
				}

				if (node.CoordinateTypeV == EnumCoordinateType.FromPrevious)
				{
					node.CoordinateTypeV = EnumCoordinateType.Global;
					var xy = node.GetActualUVFromXYZ();
					node.VPos.ValueInMeter = xy.Y;
				}
			}
			else if (iNode == indexEndExcluding - 1)
			{
				// Weird domain. Convert to global coordinates
				if (node.CoordinateTypeU == EnumCoordinateType.FromNext)
				{
					node.CoordinateTypeU = EnumCoordinateType.Global;
					var xy = node.GetActualUVFromXYZ();
					node.UPos.ValueInMeter = xy.X;
				}

				if (node.CoordinateTypeV == EnumCoordinateType.FromNext)
				{
					node.CoordinateTypeV = EnumCoordinateType.Global;
					var xy = node.GetActualUVFromXYZ();
					node.VPos.ValueInMeter = xy.Y;
				}
			}
		}

		/// <summary>
		/// Clear raises Reset, which the handlers ignore, so no segment repair or sibling sync
		/// happens.
		/// </summary>
		public void Clear()
		{
			UVNodes.Clear();
			UVSegments.Clear();
			PointReferences.Clear();
		}

		/// <summary>
		/// Refills both lists in reverse order. Example: nodes A,B,C with AB,BC become C,B,A, with
		/// BC re-pointed C→B and AB re-pointed B→A. Relative coordinate types swap direction, and
		/// the round-centre choice is inverted because each segment now runs the other way.
		/// </summary>
		internal void Reverse()
		{
			var newNodes = UVNodes.ToList();
			var newSegments = UVSegments.ToList();
			newNodes.Reverse();
			newSegments.Reverse();
			
			using (new SuspendBuildGeometryScope(this.NodeSurface))
			{
				UVNodes.Clear();
				UVSegments.Clear();
				foreach (var uvNode in newNodes)
				{
					UVNodes.Add(uvNode);
					FlipCoordinateType(uvNode);
				}

				for (int i = 0; i < newSegments.Count; i++)
				{
					var segment = newSegments[i];
					UVSegments.Add(segment);
					segment.StartNode = UVNodes[i];
					segment.EndNode = UVNodes[i + 1];
					segment.UseAlternativeRoundCentre.Value = !segment.UseAlternativeRoundCentre.Value;
				}
			}
		}

		/// <summary>
		/// Swaps FromPrevious and FromNext on each axis; other coordinate types are left unchanged.
		/// </summary>
		private static void FlipCoordinateType(UVNode node)
		{
			switch (node.CoordinateTypeU)
			{
				case EnumCoordinateType.FromPrevious:
					node.CoordinateTypeU = EnumCoordinateType.FromNext;
					break;

				case EnumCoordinateType.FromNext:
					node.CoordinateTypeU = EnumCoordinateType.FromPrevious;
					break;
			}

			switch (node.CoordinateTypeV)
			{
				case EnumCoordinateType.FromPrevious:
					node.CoordinateTypeV = EnumCoordinateType.FromNext;
					break;

				case EnumCoordinateType.FromNext:
					node.CoordinateTypeV = EnumCoordinateType.FromPrevious;
					break;
			}
		}

		/// <summary>
		/// Re-links segment i-1 to nodes i-1 and i, clearing both ends first so the reference is
		/// set again even when the same nodes are read back. Then it rewires handlers, re-evaluates
		/// the plane expression, and runs OnDeserialized on node and point children. Last, it
		/// migrates outdated function types. It needs at least Count - 1 segments.
		/// </summary>
		public void UpdateRelations()
		{
			for (int i = 1; i <= UVNodes.Count - 1; i++)
			{
				//Add references to nodes that were not serialized
				var startNode = uvNodes[i - 1];
				var endNode = uvNodes[i];

				var solo = UVSegments[i - 1];
				solo.StartNode = (UVNode)null;
				solo.EndNode = (UVNode)null;
				solo.StartNode = startNode;
				solo.EndNode = endNode;
			}

			SetCollectionChangedMethods();
			LocationPlaneValue.ReEvaluateExpression();

			foreach (var child in GetChildren())
			{
				if (child is UVNode || child is PointConcept)
				{
					child.OnDeserialized();
				}
			}

			EnumSurfaceFunctionType temporalFunctionType = default;
			foreach (var segment in UVSegments)
			{
				if (EnumSurfaceFunctionTypeHelper.ShouldBeMigratedToNewValue(segment.FunctionType.Value, out temporalFunctionType))
				{
					segment.FunctionType.Value = temporalFunctionType;
				}
			}
		}

		/// <summary>
		/// Point geometry is built first so the node re-evaluation that follows sees the new
		/// reference positions.
		/// </summary>
		public void BuildReferencePointGeometry()
		{
			using (new InitializationScope())
			{
				foreach (var pointReference in PointReferences)
				{
					pointReference.BuildGeometry();
				}

				foreach (var node in UVNodes)
				{
					UpdateNodeParametersDependentOnPointReferences(node);
				}
			}
		}

		/// <summary>
		/// With fewer than two nodes or no segments, only properties are refreshed and Curve is
		/// left as it was. Otherwise the curve is rebuilt, and container panels without a
		/// NodeSurface are snapped or projected afterwards. Handlers are rewired in every case.
		/// </summary>
		public void BuildGeometry(bool snap = true, IObjectSnappingContext snapContext = null)
		{
			if (UVNodes.Count < 2 || UVSegments.Count == 0)
			{
				SetProperties(snapContext);
			}
			else
			{
				Curve = CreateTempCurve(snapContext);

				if (this.NodeSurface == null && this.GeneralPanelContainer != null)
				{
					this.BuildGeometry_Scantlings(snap);
				}
			}

			SetCollectionChangedMethods();
		}

		/// <summary>
		/// Does nothing unless snapping is requested or projection is needed. Nodes with a snap
		/// panel and intersecting curves are snapped, using node 1 as neighbour for node 0 and the
		/// previous node otherwise. Other nodes are projected only when projection is needed. A
		/// projected curve replaces the segment rebuild.
		/// </summary>
		private void BuildGeometry_Scantlings(bool snapNodesImmediately)
		{
			bool rebuild = false;
			var nodes = UVNodes;
			if (nodes.Count < 2)
			{
				return;
			}

			bool projectOntoAncestorSurface = this.NeedsToBeProjectedOntoAncestorPanel();
			if (!snapNodesImmediately && !projectOntoAncestorSurface)
			{
				return;
			}

			for (int i = 0; i < nodes.Count; i++)
			{
				UVNode node = nodes[i];

				if (snapNodesImmediately && ShouldSnapNode(node))
				{
					var neighbourNode = i == 0 ? nodes[1] : nodes[i - 1];
					SnapNode(node, neighbourNode, projectOntoAncestorSurface, out var nodeRequiredRebuild);

					if (nodeRequiredRebuild)
					{
						rebuild = true;
					}
				}
				else if (projectOntoAncestorSurface)
				{
					this.ProjectNodeOntoAncestorPanel(node);
				}
			}

			if (projectOntoAncestorSurface)
			{
				this.CreateCurveIntersectingAncestorPanel();
				rebuild = false;
			}

			if (rebuild)
			{
				Curve.CreateCurveSegments();
			}
		}

		/// <summary>
		/// Intersects the ancestor surface with the two axis planes at the node's U and V; only a
		/// single intersection moves the node, and anything else leaves it.
		/// </summary>
		private void ProjectNodeOntoAncestorPanel(UVNode node)
		{
			var panelSurface = GetAncestorPanelSurface();
			if (panelSurface == null)
			{
				return;
			}

			var surfaceList = new List<Surface>();
			surfaceList.Add(panelSurface);
			var uPlane = new PlaneObject(UAxis(), node.UPos.ValueInMeter);
			var vPlane = new PlaneObject(VAxis(), node.VPos.ValueInMeter);
			List<CurvePoint> intersectionPoints = IntersectHelper.IntersectSurfacesWithTwoPlanes(surfaceList, uPlane, vPlane);
			if (intersectionPoints?.Count == 1)
			{
				node.CurvePoint.Point3D = intersectionPoints[0].Point3D;
			}
		}

		/// <summary>
		/// Builds a surface through the node and its neighbour, each offset along the plane normal,
		/// and intersects it with every curve the node connects to. It picks the hit nearest the
		/// preferred coordinate plane, or the one nearest the node. The node moves there and
		/// records that curve. No hit marks the snap unsuccessful, and a null surface leaves
		/// everything unchanged.
		/// </summary>
		private void SnapNode(UVNode node, UVNode neighbourNode, bool needsProjectingOntoPanel, out bool rebuildNeeded)
		{
			rebuildNeeded = false;
			// Check if this point hits any any points
			// Create plane with local x,y and global z
			// the other point, should have similar plane

			//Along the plate, in the direction of the curve at this point
			var cpAlong = new CurvePoint(node.CurvePoint);
			cpAlong.Point3D += this.GetPlaneNormal();

			//Along the other curve where it joints
			var cpNeighbour = neighbourNode.CurvePoint;
			var cpNeighbourAlong = new CurvePoint(cpNeighbour);
			cpNeighbourAlong.Point3D += this.GetPlaneNormal();

			var surface = TryBuildIntersectionSurface(node.CurvePoint, cpAlong, cpNeighbour, cpNeighbourAlong);
			if (surface != null)
			{
				// This point will intersect a structure line defined by surfaces
				// The point will follow this line when UPos or VPos is changed
				List<CurvePoint> intersectPoints = new List<CurvePoint>();
				var structurePanelsPerCurvePoint = new Dictionary<CurvePoint, Curve>();
				foreach (var intersectingCurve in node.CurvePoint.ConnectionNodeSurfaceInfo.IntersectingCurves)
				{
					//Find intersection points with each curve
					//keep track of the surfaces that intersects to be able to get UV from XYZ
					IEnumerable<CurvePoint> intersections;
					if (surface is PlaneObject plane)
					{
						intersections = intersectingCurve.Intersect(plane, false);
					}
					else
					{
						intersections = surface.IntersectCurve(intersectingCurve, false)?.Select(p => new CurvePoint(p));
					}

					if (intersections != null)
					{
						foreach (var p in intersections)
						{
							intersectPoints.Add(p);
							structurePanelsPerCurvePoint.Add(p, intersectingCurve);
						}
					}
				}

				if (intersectPoints.Count > 0)
				{
					CurvePoint snapPoint;
					if (node.CurvePoint.ConnectionNodeSurfaceInfo.NearestAxis != EnumIntersectPlane.Undefined)
					{
						snapPoint = intersectPoints.GetPointNearestCoordinatePlane(node.CurvePoint.ConnectionNodeSurfaceInfo.NearestAxis, node.CurvePoint.ConnectionNodeSurfaceInfo.NearestValue);
					}
					else
					{
						snapPoint = intersectPoints.GetObjectWithMinValue(cp => cp.DistanceToSquared(node.CurvePoint.Point3D));
					}

					if (snapPoint != null)
					{
						SetNodeCurvePointFromIntersectionPoint(node, snapPoint, needsProjectingOntoPanel);
						node.CurvePoint.AddIntersectionCurve(structurePanelsPerCurvePoint[snapPoint]);
						rebuildNeeded = true;
					}
					else
					{
						node.CurvePoint.ConnectionNodeSurfaceInfo.IsSnapSuccessful = false;
					}
				}
				else
				{
					node.CurvePoint.ConnectionNodeSurfaceInfo.IsSnapSuccessful = false;
				}
			}
		}

		/// <summary>
		/// Prefers a plane through the four points; failing that, uses the ancestor panel surface
		/// when both points describe a well-defined surface intersection; otherwise null.
		/// </summary>
		private Surface TryBuildIntersectionSurface(CurvePoint cp1, CurvePoint cp2, CurvePoint prevOrNextPoint1, CurvePoint prevOrNextPoint2)
		{
			var intersectPlane = ConnectionNodeSurfaceBuilder.TryBuildIntersectionPlane(cp1, cp2, prevOrNextPoint1, prevOrNextPoint2);
			if (intersectPlane != null)
			{
				return intersectPlane;
			}

			if (ConnectionNodeSurfaceCurvePointInfo.IsWellDefinedSurfaceIntersection(cp1.ConnectionNodeSurfaceInfo, cp2.ConnectionNodeSurfaceInfo))
			{
				return this.GetAncestorPanelSurface();
			}

			return null;
		}

		/// <summary>
		/// A node snaps only with a defined snap panel and at least one intersecting curve in its
		/// connection info.
		/// </summary>
		private bool ShouldSnapNode(UVNode node)
		{
			return node.SnapPanelDefined() && node.CurvePoint.ConnectionNodeSurfaceInfo != null && node.CurvePoint.ConnectionNodeSurfaceInfo.IntersectingCurves?.Count > 0;
		}

		/// <summary>
		/// General planes and projected panels take the full 3D point; axis planes copy only the U
		/// and V coordinates, so the node keeps its plane coordinate.
		/// </summary>
		private void SetNodeCurvePointFromIntersectionPoint(UVNode node, PointObject intersectionPoint, bool needsProjectingOntoPanel)
		{
			if ((LocationPlane == EnumProjection.Plane) | needsProjectingOntoPanel)
			{
				node.CurvePoint.Point3D = intersectionPoint.Point3D;
				return;
			}

			node.CurvePoint.SetCoordinate(UAxis(), intersectionPoint.GetCoordinate(UAxis()));
			node.CurvePoint.SetCoordinate(VAxis(), intersectionPoint.GetCoordinate(VAxis()));
		}

		/// <summary>
		/// The neighbour passed to each node is the last node for the first node and the first node
		/// for every other node. Example: A,B,C gives A→C, B→A, C→A; a single node gets null. A
		/// neighbour still under construction is replaced by null. Segments then take the location
		/// plane.
		/// </summary>
		public void SetProperties(IObjectSnappingContext snapContext = null)
		{
			foreach (var uvNode in UVNodes)
			{
				var previousNode = UVNodes.Count <= 1
					? null
					: uvNode == UVNodes.First()
						? UVNodes.Last()
						: UVNodes.First();

				if (previousNode != null && previousNode.Validity == EnumValidation.UnderConstruction)
				{
					previousNode = null;
				}

				uvNode.SetProperties(previousNode, snapContext);
			}

			foreach (var solo in UVSegments)
			{
				solo.SetProperties(LocationPlane);
			}
		}

		/// <summary>
		/// Assigning "0m" and then the original expression forces a change, so each coordinate is
		/// evaluated again against the moved points; with no reference points there is nothing to
		/// refresh.
		/// </summary>
		private void UpdateNodeParametersDependentOnPointReferences(UVNode node)
		{
			if (PointReferences.Count == 0)
			{
				return;
			}

			// Changing node parameters based on a dependable parameter. Should trigger expression evaluate/formula engine

			string uExpression = node.UPos.Expression;
			node.UPos.Expression = "0m";
			node.UPos.Expression = uExpression;

			string vExpression = node.VPos.Expression;
			node.VPos.Expression = "0m";
			node.VPos.Expression = vExpression;
		}

		/// <summary>
		/// Removes from the end so the remaining indices stay valid.
		/// </summary>
		public void DeleteGeometryConcepts()
		{
			for (int i = PointReferences.Count - 1; i >= 0; i--)
			{
				var pointReference = PointReferences[i];
				PointReferences.Remove(pointReference);	
			}
		}

		/// <summary>
		/// Registers the plane value, every node and every segment as data-flow sources of this
		/// panel, and this panel as a source of its NodeSurface.
		/// </summary>
		public override void UpdateDataFlowRelations()
		{
			AddReference(LocationPlaneValue);

			foreach (UVNode node in UVNodes)
			{
				AddReference(node);
			}

			foreach (var uvSegment in UVSegments)
			{
				AddReference(uvSegment);
			}
			
			NodeSurface?.AddReference(this);
		}

		/// <summary>
		/// Tags graphics with the parent as a SurfaceConceptBase; a parent of another type yields a
		/// list holding null.
		/// </summary>
		public IEnumerable<object> TagForGraphicModel => new List<SurfaceConceptBase> { this.GetParent() as SurfaceConceptBase };

		/// <summary>
		/// Returns the segments' geometry in chain order.
		/// </summary>
		public virtual List<ConnectionNodeSurfaceSegment> GetGeometrySegmentsFromConcepts()
		{
			if (UVSegments.Count == 0)
			{
				return new List<ConnectionNodeSurfaceSegment>();
			}

			return UVSegments.Select(seg => seg.GeometrySegment).ToList();
		}

		/// <summary>
		/// Makes transformed copies of each segment. For each end whose node has a snap panel (U
		/// taking precedence over V), the intersecting surfaces are replaced with those of the
		/// transformed snap panel, so the copy snaps to the transformed counterpart. Ends without
		/// connection info are left as they are.
		/// </summary>
		public List<ConnectionNodeSurfaceSegment> GetGeometrySegmentsFromConcepts(TransformationInfo transInfo)
		{
			if (UVSegments.Count == 0)
			{
				return new List<ConnectionNodeSurfaceSegment>();
			}

			var geometrySegments = new List<ConnectionNodeSurfaceSegment>();
			foreach (var uvSegment in UVSegments)
			{
				var geometryConnectionNodeSurfaceSegment = new ConnectionNodeSurfaceSegment(uvSegment.GeometrySegment, transInfo);
				if (geometryConnectionNodeSurfaceSegment.Start.ConnectionNodeSurfaceInfo != null && uvSegment.StartNode.Value.SnapPanelUDefined())
				{
					geometryConnectionNodeSurfaceSegment.Start.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Clear();
					var snapPanelCopy = UVNode.TransformSnapPanel(uvSegment.StartNode.Value.SnapPanelU, this.ParentPart, transInfo);
					geometryConnectionNodeSurfaceSegment.Start.ConnectionNodeSurfaceInfo.IntersectingSurfaces.AddRange(snapPanelCopy.GetSurfacesForScantlings());
				}
				else if (geometryConnectionNodeSurfaceSegment.Start.ConnectionNodeSurfaceInfo != null && uvSegment.StartNode.Value.SnapPanelVDefined())
				{
					geometryConnectionNodeSurfaceSegment.Start.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Clear();
					var snapPanelCopy = UVNode.TransformSnapPanel(uvSegment.StartNode.Value.SnapPanelV, this.ParentPart, transInfo);
					geometryConnectionNodeSurfaceSegment.Start.ConnectionNodeSurfaceInfo.IntersectingSurfaces.AddRange(snapPanelCopy.GetSurfacesForScantlings());
				}

				if (geometryConnectionNodeSurfaceSegment.End.ConnectionNodeSurfaceInfo != null && uvSegment.EndNode.Value.SnapPanelUDefined())
				{
					geometryConnectionNodeSurfaceSegment.End.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Clear();
					var snapPanelCopy = UVNode.TransformSnapPanel(uvSegment.EndNode.Value.SnapPanelU, this.ParentPart, transInfo);
					geometryConnectionNodeSurfaceSegment.End.ConnectionNodeSurfaceInfo.IntersectingSurfaces.AddRange(snapPanelCopy.GetSurfacesForScantlings());
				}
				else if (geometryConnectionNodeSurfaceSegment.End.ConnectionNodeSurfaceInfo != null && uvSegment.EndNode.Value.SnapPanelVDefined())
				{
					geometryConnectionNodeSurfaceSegment.End.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Clear();
					var snapPanelCopy = UVNode.TransformSnapPanel(uvSegment.EndNode.Value.SnapPanelV, this.ParentPart, transInfo);
					geometryConnectionNodeSurfaceSegment.End.ConnectionNodeSurfaceInfo.IntersectingSurfaces.AddRange(snapPanelCopy.GetSurfacesForScantlings());
				}

				geometrySegments.Add(geometryConnectionNodeSurfaceSegment);
			}

			return geometrySegments;
		}

		// I just left this is order to avoid changes to the behavior of the application
		// But IDataFlowNode.PerformAction is useless as all changes are applied immediately
		public override void PerformAction(IDataFlowSource[] sourceArray)
		{
		}

		/// <summary>
		/// Recomputed on every read; null without a ParentPart.
		/// </summary>
		[XmlIgnore]
		public GeometryConceptIntersection2D GeometryIntersection2D => this.ParentPart?.Create2DIntersection(this);

		/// <summary>
		/// Orders panels by ascending plane value with exact comparison, e.g. 2.0 against 5.0 gives
		/// -1; suitable as a Comparison for List.Sort.
		/// </summary>
		public static int CompareGeneralPanels(GeneralPanel r1, GeneralPanel r2)
		{
			if (r2.LocationPlaneValue.ValueInMeter > r1.LocationPlaneValue.ValueInMeter)
			{
				return -1;
			}

			if (r2.LocationPlaneValue.ValueInMeter < r1.LocationPlaneValue.ValueInMeter)
			{
				return 1;
			}

			return 0;
		}
		
		/// <summary>
		/// Records this panel as the last entry of the NodeSurface's list, with a script of the
		/// form "Name = AddGeneralPanel(new LengthParameter(expr),Source);"; needs a NodeSurface.
		/// </summary>
		public void CreateNewInstanceUndoRedoAction(GeneralPanel panelToCopyFrom)
		{
			GetUndoRedoService().AddUndoRedoAction(new NewGeneralPanelUndoRedoAction(this.NodeSurface, this, this.NodeSurface.GeneralPanels.Count - 1, ScriptableName,
				ScriptableName + " = AddGeneralPanel(new LengthParameter(" + LocationPlaneValue.Expression + ")," + panelToCopyFrom.ScriptableName + ");", null));
		}

		/// <summary>
		/// True only when U resolves to the X axis.
		/// </summary>
		public bool IsFirstCoordinateX()
		{
			return TryGetCoordinateAxisU(out var axis) && axis == EnumIntersectPlane.X;
		}

		/// <summary>
		/// X plane gives Y, and every other value, including Plane, gives X.
		/// </summary>
		public EnumCoordinate UAxis()
		{
			if (LocationPlane == EnumProjection.X)
			{
				return EnumCoordinate.Y;
			}

			return EnumCoordinate.X;
		}

		/// <summary>
		/// Z plane gives Y, and every other value gives Z, so the pairs are X:(Y,Z), Y:(X,Z),
		/// Z:(X,Y).
		/// </summary>
		public EnumCoordinate VAxis()
		{
			if (LocationPlane == EnumProjection.Z)
			{
				return EnumCoordinate.Y;
			}

			return EnumCoordinate.Z;
		}

		/// <summary>
		/// General cross sections always show "X"; otherwise the resolved axis name, or "U" when
		/// none resolves.
		/// </summary>
		public string UAxisName
		{
			get
			{
				if (this.ParentPart is ICrossSectionPart crossSectionPart && crossSectionPart.IsGeneralCrossSection)
				{
					return "X";
				}

				if (this.TryGetCoordinateAxisU(out var axis))
				{
					return axis.ToString();
				}

				return "U";
			}
		}

		/// <summary>
		/// Same precedence as UAxisName, with "Y" and "V".
		/// </summary>
		public string VAxisName
		{
			get
			{
				if (this.ParentPart is ICrossSectionPart crossSectionPart && crossSectionPart.IsGeneralCrossSection)
				{
					return "Y";
				}

				if (this.TryGetCoordinateAxisV(out var axis))
				{
					return axis.ToString();
				}

				return "V";
			}
		}

		/// <summary>
		/// Matches UAxis for the axis planes; for Plane the axis is read from the projection's
		/// transform, and the result is false when nothing resolves.
		/// </summary>
		public bool TryGetCoordinateAxisU(out EnumIntersectPlane axis)
		{
			axis = EnumIntersectPlane.Undefined;
			if (LocationPlane == EnumProjection.X)
			{
				axis = EnumIntersectPlane.Y;
			}
			else if (LocationPlane == EnumProjection.Y)
			{
				axis = EnumIntersectPlane.X;
			}
			else if (LocationPlane == EnumProjection.Z)
			{
				axis = EnumIntersectPlane.X;
			}
			else if (TryGetProjectionPlane(out Projection2D projection) && projection.TryGetCoordinateAxisU(out var axisByTMatrix))
			{
				axis = axisByTMatrix.ToEnumIntersectPlane();
			}

			return axis != EnumIntersectPlane.Undefined;
		}

		/// <summary>
		/// V counterpart of TryGetCoordinateAxisU.
		/// </summary>
		public bool TryGetCoordinateAxisV(out EnumIntersectPlane axis)
		{
			axis = EnumIntersectPlane.Undefined;
			if (LocationPlane == EnumProjection.X)
			{
				axis = EnumIntersectPlane.Z;
			}
			else if (LocationPlane == EnumProjection.Y)
			{
				axis = EnumIntersectPlane.Z;
			}
			else if (LocationPlane == EnumProjection.Z)
			{
				axis = EnumIntersectPlane.Y;
			}
			else if (TryGetProjectionPlane(out Projection2D projection) && projection.TryGetCoordinateAxisV(out var axisByTMatrix))
			{
				axis = axisByTMatrix.ToEnumIntersectPlane();
			}

			return axis != EnumIntersectPlane.Undefined;
		}

		/// <summary>
		/// Only Plane asks for a projection; true whenever one is obtained.
		/// </summary>
		private bool TryGetProjectionPlane(out Projection2D projection)
		{
			projection = null;
			if (LocationPlane == EnumProjection.Plane)
			{
				projection = this.GetProjection();
			}

			return projection != null;
		}

		/// <summary>
		/// Replaces the coordinate normal to the plane with the plane value; e.g. a Y plane at 3
		/// maps (1,7,2) to (1,3,2). Plane and Undefined throw.
		/// </summary>
		public Point3D ProjectPointOntoUVSpace(Point3D point)
		{
			switch (LocationPlane.ToEnumCoordinate())
			{
				case EnumCoordinate.X:
					return new Point3D(LocationPlaneValue.ValueInMeter, point.Y, point.Z);
				case EnumCoordinate.Y:
					return new Point3D(point.X, LocationPlaneValue.ValueInMeter, point.Z);
				case EnumCoordinate.Z:
					return new Point3D(point.X, point.Y, LocationPlaneValue.ValueInMeter);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// For each crossing, pairs the index where the point would be inserted into the curve with
		/// the crossing point; needs a built Curve.
		/// </summary>
		public List<Tuple<int, CurvePoint>> IntersectPlane(PlaneObject plane)
		{
			var result = new List<Tuple<int, CurvePoint>>();

			var intersections = Curve.IntersectAndReturnIndices(plane);
			foreach (var i in intersections)
			{
				var pInd = Curve.FindIndexOfPointToBeAdded(i.Item1, i.Item2);
				result.Add(new Tuple<int, CurvePoint>(pInd, i.Item3));
			}

			return result;
		}
		
		/// <summary>
		/// Axis-aligned variant of IntersectPlane with the same result format.
		/// </summary>
		public List<Tuple<int, CurvePoint>> IntersectPlane(EnumIntersectPlane axis, double value)
		{
			var result = new List<Tuple<int, CurvePoint>>();

			var intersections = Curve.IntersectAndReturnIndices(axis, value);
			foreach (var i in intersections)
			{
				var pInd = Curve.FindIndexOfPointToBeAdded(i.Item1, i.Item2);
				result.Add(new Tuple<int, CurvePoint>(pInd, i.Item3));
			}

			return result;
		}
		
		
		/// <summary>
		/// On a hit, maps the curve segment and parameter to the UV segment before that point.
		/// </summary>
		public bool IsPointOnGeneralPanelCurve(CurvePoint point, out UVSegment seg)
		{
			seg = null;
			if (Curve.ICurvePointOnCurve(point, out var t, out var index, out var jSegment))
			{
				seg = GetUVSegmentAtCurvePoint(jSegment, t);
				return true;
			}

			return false;
		}

		/// <summary>
		/// UV is first mapped to 3D; an unmappable plane returns false.
		/// </summary>
		public bool IsPointOnGeneralPanelCurve(double uInMeter, double vInMeter, out UVSegment seg)
		{
			seg = null;
			var point = Get3DPointFromUV(uInMeter, vInMeter);
			if (point != null && Curve.ICurvePointOnCurve(point, out var t, out var index, out var jSegment))
			{
				seg = GetUVSegmentAtCurvePoint(jSegment, t);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns double.MaxValue when UV cannot be mapped to 3D.
		/// </summary>
		public double GetDistanceToPanel(double uInMeter, double vInMeter)
		{
			var point = Get3DPointFromUV(uInMeter, vInMeter);
			if (point == null)
			{
				return double.MaxValue;
			}

			return Curve.GetDistanceToPoint(point.Point3D);
		}

		/// <summary>
		/// Both directions are zero vectors when UV cannot be mapped.
		/// </summary>
		public void GetDirectionVector(double uInMeter, double vInMeter, out Vector3D dirIn, out Vector3D dirOut)
		{
			var point = Get3DPointFromUV(uInMeter, vInMeter);
			if (point != null)
			{
				Curve.GetDirectionVectors(point, out dirIn, out dirOut);
			}
			else
			{
				dirIn = Vector3D.Zero;
				dirOut = Vector3D.Zero;
			}
		}

		/// <summary>
		/// X plane gives (value,u,v), Y gives (u,value,v) and Z gives (u,v,value); e.g. a Z plane
		/// at 10 with u=2, v=3 gives (2,3,10). Plane maps local (u,v,0) through LocalToWorld; other
		/// cases return null.
		/// </summary>
		public CurvePoint Get3DPointFromUV(double u, double v)
		{
			if (LocationPlane == EnumProjection.X)
			{
				return new CurvePoint(LocationPlaneValue.ValueInMeter, u, v);
			}

			if (LocationPlane == EnumProjection.Y)
			{
				return new CurvePoint(u, LocationPlaneValue.ValueInMeter, v);
			}

			if (LocationPlane == EnumProjection.Z)
			{
				return new CurvePoint(u, v, LocationPlaneValue.ValueInMeter);
			}

			if (TryGetProjectionPlane(out Projection2D projection))
			{
				var point = projection.LocalToWorld.Transform(new Point3D(u, v, 0));
				return new CurvePoint(point);
			}

			return null;
		}
		
		/// <summary>
		/// The index of the point before (iSeg, t) doubles as the UV segment index, because curve
		/// points are added unsorted in node order; out-of-range indices give null.
		/// </summary>
		private UVSegment GetUVSegmentAtCurvePoint(int iSeg, double t)
		{
			var index = Curve.FindPreviousPointIndexAtPoint(iSeg, t);
			if (index >= 0 && index < UVSegments.Count)
			{
				return UVSegments[index];
			}

			return null;
		}

		/// <summary>
		/// Compares squared distances, so a limit of 0.5 accepts points within 0.25 squared; beyond
		/// it returns null.
		/// </summary>
		public UVSegment GetNearestSegment(Point3D point, double maxDistanceToCurve)
		{
			var nearestPoint = Curve.NearestPointOnCurve(point);
			if (nearestPoint.DistanceToSquared(point) > maxDistanceToCurve * maxDistanceToCurve)
			{
				return null;
			}

			IsPointOnGeneralPanelCurve(new CurvePoint(nearestPoint), out var seg);
			return seg;
		}

		/// <summary>
		/// Incomplete chains give null; SetProperties runs first so every node's curve point is
		/// current.
		/// </summary>
		public Curve CreateTempCurve(IObjectSnappingContext snapContext = null)
		{
			if (UVNodes.Count < 2 || UVSegments.Count == 0)
			{
				return null;
			}

			SetProperties(snapContext);
			return CreateTempCurveFromCurvePoints(UVNodes.Select(v => v.CurvePoint));
		}
		
		public Curve CreateTempCurveFromCurvePoints(IEnumerable<CurvePoint> curvePoints)
		{
			// Sorting is disabled so curve points keep node order, which segment lookup by index
			// depends on.
			var newCurve = new Curve { ProjectionPlane = LocationPlane, DoSortCurvePoints = false };
			if (LocationPlane == EnumProjection.Plane)
			{
				newCurve.SetProjectionAndCurvePlaneFromPlaneObject(GetPlane());
			}
			else if (NeedsToBeProjectedOntoAncestorPanel())
			{
				newCurve.ProjectionPlane = EnumProjection.Undefined;
				newCurve.CurvePlane = EnumProjection.Undefined;
			}
			else
			{
				newCurve.CurvePlane = LocationPlane.GetCurvePlaneFromLocation();
				// Axis-plane curves use the first point as projection point.
				newCurve.AddProjectionPoint(new CurvePoint(curvePoints.FirstOrDefault()));
			}

			foreach (var pointObject in curvePoints)
			{
				newCurve.AddCurvePoint(pointObject);
			}

			newCurve.CreateCurveSegments();

			return newCurve;
		}
		
		// This is a bit tricky. The concept is that general panels in GeneralPanelContainer should not know about the geometry of any parents
		// But we are here, so the GeneralPanelContainer will change system and its own container is a Surface that
		// both is used for grated panel and for limting panels. The normal concept should not know about grating, but in order to allow the
		// grating panel to shape the general panel, we need to intersect for the time beeing... It is a big diversion from the usal model,
		// but the structure was build after the grating, and now we're stuck with extra cases.
		private void CreateCurveIntersectingAncestorPanel()
		{
			// Only a two-node panel is reshaped; other counts just rebuild segments. A missing
			// surface returns without any rebuild.
			if (this.UVNodes.Count != 2)
			{
				Curve.CreateCurveSegments();
				return;
			}

			var node1 = this.UVNodes[0];
			var node2 = this.UVNodes[1];
			var panelSurface = this.GetAncestorPanelSurface();
			if (panelSurface == null)
			{
				return;
			}

			var p1 = node1.CurvePoint.Point3D;
			var p2 = node2.CurvePoint.Point3D;
			var p3 = p1 + this.GetPlaneNormal();

			var intersectingPlane = new PlaneObject(p1, p2, p3);
			var intersectingPoints = new List<Point3D> { p1, p2 };
			var intersectingSurfaces = new List<Surface> { panelSurface };

			// Cuts the ancestor surface with the plane through both nodes and a point offset by
			// the normal, then trims the result to the nodes.
			IntersectHelper.IntersectPlaneSurfaces(this.Curve, intersectingPlane, intersectingPoints, intersectingSurfaces, EnumSortCriterion.Undefined, null, null, 16);
			Curve.Trim_KeepEndIfOnePointIsNotOnCurve(node1.CurvePoint,node2.CurvePoint);

			if (Curve.CurvePoints.Count > 1)
			{
				var dist1 = Curve.CurvePoints[0].DistanceToSquared(p1);
				var dist2 = Curve.CurvePoints[0].DistanceToSquared(p2);

				// The ends are matched to node1 and node2 by distance to the first curve point,
				// and the nodes move onto the curve ends.
				if (dist2 < dist1)
				{
					// Set the direction of the curve-points to direction of the uv-nodes
					node1.CurvePoint.Point3D = Curve.CurvePoints[Curve.CurvePoints.Count - 1].Point3D;
					node2.CurvePoint.Point3D = Curve.CurvePoints[0].Point3D;
					Curve.Reverse();
				}
				else
				{
					node1.CurvePoint.Point3D = Curve.CurvePoints[0].Point3D;
					node2.CurvePoint.Point3D = Curve.CurvePoints[Curve.CurvePoints.Count - 1].Point3D;
					// Do not reverse the new curve
				}
			}
		}

		/// <summary>
		/// Prefers the NodeSurface's surface; otherwise uses the first surface on the scantlings
		/// panel, and null if that is not a Surface.
		/// </summary>
		private Surface GetAncestorPanelSurface()
		{
			if (this.NodeSurface != null)
			{
				return this.NodeSurface.Surface;
			}
			var scantlingsPanel = this.GetAncestorScantlingsPanel();
			var surface = scantlingsPanel?.GetSurfacesOnPanel().FirstOrDefault();
			return surface as Surface;
		}

		/// <summary>
		/// Needed only without a NodeSurface or a general-plane projection, and only when an
		/// ancestor surface exists that is curved or lies in a different plane.
		/// </summary>
		public bool NeedsToBeProjectedOntoAncestorPanel()
		{
			if (this.NodeSurface != null || GeneralLocationPlane?.Projection != null)
			{
				return false;
			}

			var panelSurface = this.GetAncestorPanelSurface();
			return panelSurface != null && (!panelSurface.IsPlane(out var panelPlane) || !this.GetPlane().IsSamePlaneAs(panelPlane));
		}

		/// <summary>
		/// Returns -1.0 when no curve exists.
		/// </summary>
		public double GetArcLengthAtPoint(Point3D point)
		{
			if (Curve == null) return -1.0;
			return Curve.GetArcLengthAtPoint(point);
		}
		
		/// <summary>
		/// Opens a node-collection undo scope for this panel with the given command text.
		/// </summary>
		public UVNodesCollectionChangedTransactionScope BeginUVNodesUndoScope(string command = null, string description = null)
		{
			return new UVNodesCollectionChangedTransactionScope(this, command);
		}

		/// <summary>
		/// Collects each node's snap object when it is a SurfaceConceptBase of the same part.
		/// </summary>
		public IEnumerable<ISortableObject> GetSnapPanelSources()
		{
			return this.UVNodes.Select(node => node.GetSnapUVObject()).OfType<SurfaceConceptBase>().Where(s => s.ParentPart == this.ParentPart);
		}

		/// <summary>
		/// Keeps non-null snap objects from the same part, excluding the panel's own snappable
		/// ancestor.
		/// </summary>
		public IEnumerable<ISortableObject> GetAllSnapSources()
		{
			var thisAncestor = this.SnappableAncestor;
			return this.UVNodes.Select(node => node.GetSnapUVObject())
				.Where(s => s != null && s != thisAncestor && s.GetAncestor<GeometryPartConceptModel>() == this.ParentPart);
		}

		/// <summary>
		/// False for a slave without a panel, and when the slave is this panel's only node;
		/// otherwise true for any non-empty panel, so an empty panel gives false.
		/// </summary>
		public bool CanDecideSnappingToNode(UVNode slaveNode)
		{
			if (slaveNode?.ParentPanel == null)
			{
				return false;
			}

			if (UVNodes.Count == 1 && UVNodes[0] == slaveNode)
			{
				return false;
			}

			return UVNodes.Count >= 1;
		}

		/// <summary>
		/// Panels without a NodeSurface report a geometry-only change.
		/// </summary>
		private ModelChangeMode GetChangeMode()
		{
			return this.NodeSurface == null ? ModelChangeMode.Geometry : ModelChangeMode.All;
		}

		/// <summary>
		/// Needs a ParentPart.
		/// </summary>
		internal IObjectSnappingContext GetSnapContext()
		{
			return this.ParentPart.GetSnapContext(this.SnappableAncestor);
		}

		/// <summary>
		/// Collects bilge segments and asks UVSegment whether they form one circle arc; with none,
		/// the outputs stay -1, -1 and null.
		/// </summary>
		public bool CanModelBilgeWithRadius(out int segIndexStart, out int segIndexEnd, out LengthParameter radius)
		{
			var radiusSegments = UVSegments.Where(s => s.FunctionType.Value == EnumSurfaceFunctionType.BILGE).ToList();
			segIndexStart = -1;
			segIndexEnd = -1;
			radius = null;
			return radiusSegments.Any() && UVSegment.CanBeModelledAsCircleArc(this, radiusSegments, out radius, out segIndexStart, out segIndexEnd);
		}

		/// <summary>
		/// Validates the radius between the first segment's start node and the last segment's end
		/// node. Interior nodes with no master and no slaves are removed from the end backwards;
		/// e.g. for segments 2..4, nodes 4 then 3 are tried. Each removal merges segments through
		/// OnUVNodeRemoved. The radius then goes on segments from segIndexStart until one ends at
		/// endNode, with arc direction inverted on the starboard side.
		/// </summary>
		public void SetRadius(int segIndexStart, int segIndexEnd, string radius)
		{
			var startNode = UVSegments[segIndexStart].StartNode.Value;
			var endNode = UVSegments[segIndexEnd].EndNode.Value;
			if (!UVSegment.IsRadiusValid(startNode, endNode, radius))
			{
				return;
			}

			using (new SuspendDataFlowServiceScope())
			using (var transactionScope = BeginUVNodesUndoScope(this.NodeSurface.ScriptableName + ".SetRadiusOnSegments(" + segIndexStart + ", " + segIndexEnd + ", " + radius + ");", "Set radius on segments"))
			{
				for (int i = segIndexEnd; i > segIndexStart; i--)
				{
					if (!this.UVNodes[i].MasterNode.HasValue && this.UVNodes[i].GetSlaves().Count <= 0)
					{
						this.UVNodes.RemoveAt(i);
					}
				}

				for (int i = segIndexStart; i < UVSegments.Count; i++)
				{
					UVSegments[i].RadiusGUIExpression = radius;
					if (this.NodeSurface.Surface.IsAtStarBoardSide())
					{
						UVSegments[i].IsCircleArcDirectionClockwiseGUIExpression = !UVSegments[i].IsCircleArcDirectionClockwiseGUIExpression;
					}

					if (UVSegments[i].EndNode.Value == endNode)
					{
						break;
					}
				}

				transactionScope.Complete();
			}

			// Published after the transaction has completed.
			UVSegments[segIndexStart].PublishModelModified();
		}

		/// <summary>
		/// A NodeSurface wraps the action; otherwise it runs directly, and a null action is
		/// allowed.
		/// </summary>
		public void PreserveOutsideDuringGeometryOperation(Action geometryAction, Vector3D? referenceNormalVector = null)
		{
			if (this.NodeSurface != null)
			{
				this.NodeSurface.PreserveOutsideDuringGeometryOperation(geometryAction, referenceNormalVector);
			}
			else
			{
				geometryAction?.Invoke();
			}
		}
	}
}
