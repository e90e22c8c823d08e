/*
 * Converts intersection curves from the 3D model into 2D general panels on a cross-section part,
 * then attaches scantlings from the 3D structural model to those panels. Curves are first ordered
 * so that a curve snapping to another curve's 3D surface is created after that curve. Each created
 * panel is recorded in a map keyed by 3D surface name, including owner and combined-part names,
 * and the scantlings step later uses this map to find the panels that match each 3D panel. Between
 * these steps, panel geometry is built, panels are split where they intersect, and closely spaced
 * nodes are removed. Scantlings intersection depends on static settings on
 * ScantlingsIntersectHelper, which are set just before the intersect call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
  public static partial class CreateCrossSectionFrom3DModelCommand
  {
    /// <summary>
    /// Reorders the curves in rounds so that a curve is accepted only once no unaccepted curve
    /// references one of its snap panels as its 3D surface. Example: curve A snaps to surface "S"
    /// and curve B's Ref3DSurface is "S". Either B is accepted in an earlier round, or B is
    /// accepted earlier in the same round and then unblocks A, so B always lands before A.
    /// </summary>
    private static void SortCurvesBySnapPanelsOneSide( ref List<PanelIntersectionCurve> curves )
    {
      IEnumerable<PanelIntersectionCurve> outerCurves = curves.Where( c => c.SurfaceConcept.OuterShell );
      IEnumerable<PanelIntersectionCurve> innerCurves = curves.Where( c => !c.SurfaceConcept.OuterShell );

      // Outer-shell curves go first; Where and Concat keep the original order within each group.
      curves = outerCurves.Concat( innerCurves ).ToList();

      List<PanelIntersectionCurve> reorderedCurves = new List<PanelIntersectionCurve>();

      bool done = false;
      while ( !done )
      {
        List<PanelIntersectionCurve> addThisRound = new List<PanelIntersectionCurve>();
        foreach ( PanelIntersectionCurve curve in curves )
        {
          HashSet<string> snapPanels = CreateGeneralPanel.GetSnapPanelsOfCurve( curve.Curve );

          bool allowedToAdd = true;

          foreach ( string snapPanel in snapPanels )
          {
            // If there are other curves intersecting with the same 3D surface
            // as this curve's snap panel and haven't been reordered, there must be some
            // 2D panels intersecting where we need to split the snap panels of this curve first

            bool isSnapPanelRef3DSurAndInCurvesNotReordered = curves.Any( c => IsSnapPanelRef3DSurface( c, snapPanel ) )
              && addThisRound.All( c => !IsSnapPanelRef3DSurface( c, snapPanel ) );
            // The Any test covers every curve still in the list, including this curve and those
            // accepted earlier this round, because removal happens only after the round ends. The
            // All test lets the curve through if a matching curve was accepted earlier in this
            // round.
            if ( isSnapPanelRef3DSurAndInCurvesNotReordered )
            {
              allowedToAdd = false;
              break;
            }
          }

          if ( allowedToAdd )
          {
            addThisRound.Add( curve );
          }
        }

        // Accepted curves are appended in the order they were accepted and removed, so the next
        // round only checks the curves still blocked.
        if ( addThisRound.Count > 0 )
        {
          reorderedCurves.AddRange( addThisRound );
          foreach ( PanelIntersectionCurve curveToRemove in addThisRound )
          {
            curves.Remove( curveToRemove );
          }

          if ( curves.Count == 0 )
          {
            done = true;
          }
        }
        else
        {
          // Nothing to sort on. Add remaining faces

          reorderedCurves.AddRange( curves );
          // When a round accepts nothing, for example when curves block each other in a cycle, the
          // remaining curves are appended in their current order so the loop always ends.
          done = true;
        }
      }

      // The caller's list reference is replaced with the reordered list.
      curves = reorderedCurves;
    }

    /// <summary>
    /// A curve matches a snap panel name through its Ref3DSurface, through a combined concept's
    /// part names, or through the owner of a SurfaceObjectConcept, checked in that order.
    /// </summary>
    private static bool IsSnapPanelRef3DSurface( PanelIntersectionCurve intersectionCurve, string snapPanel )
    {
      if ( intersectionCurve.Ref3DSurface == snapPanel )
        return true;

      List<SurfaceConceptBase> combinedSurfaces;
      // A combined concept matches only when the snap panel is one of its parts' names. Any
      // other combined concept returns false here without trying the owner check below.
      if ( intersectionCurve.SurfaceConcept != null && intersectionCurve.SurfaceConcept.IsCombined( out combinedSurfaces ) )
        return combinedSurfaces.Any( s => snapPanel == s.ScriptableName );

      // Only reached for non-combined concepts; a SurfaceObjectConcept without an owner falls
      // through to false.
      if ( intersectionCurve.SurfaceConcept != null && intersectionCurve.SurfaceConcept is SurfaceObjectConcept
        && ( intersectionCurve.SurfaceConcept as SurfaceObjectConcept ).GetOwner() != null )
        return ( intersectionCurve.SurfaceConcept as SurfaceObjectConcept ).GetOwner().ScriptableName == snapPanel;

      return false;
    }

    /// <summary>
    /// Creates one panel per curve in enumeration order, so earlier panels and map entries are
    /// already present when later curves are processed. A null result from CreatePanelFromCurve
    /// skips that curve without adding any mapping.
    /// </summary>
    private static void CreatePanelsFromCurves( IEnumerable<PanelIntersectionCurve> intersectionCurves, CrossSectionPart csPart, BoundingBox boundingBox,
      Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap, HashSet<string> generalPanelScriptableNames, bool setPanelContinuity )
    {
      foreach ( PanelIntersectionCurve intersectionCurve in intersectionCurves )
      {
        GeneralPanel3D generalPanel = CreatePanelFromCurve( intersectionCurve, csPart, boundingBox,
          surface3DToPanel2DMap, generalPanelScriptableNames, setPanelContinuity );

        if ( generalPanel != null )
        {
          AddRef3DSurfaceAndGeneralPanelToMapping( intersectionCurve, generalPanel, surface3DToPanel2DMap );
          CrossSectionCommandBase.BuildGeneralPanelCurveGeometry( generalPanel );

          // Only calculation parts link the panel back to its 3D surface concept.
          if ( csPart is CrossSectionCalculationPart )
          {
            generalPanel.GlobalModelReference = intersectionCurve.SurfaceConcept;
          }
        }
      }
    }

    /// <summary>
    /// Maps the panel under the curve's concept. For a combined concept, it also maps the panel
    /// under each part surface that crosses or touches the part's X position, so scantlings lookups
    /// by part name find it too.
    /// </summary>
    private static void AddRef3DSurfaceAndGeneralPanelToMapping( PanelIntersectionCurve intersectionCurve, GeneralPanel3DBase generalPanel,
      Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap )
    {
      AddRef3DSurfaceAndGeneralPanelToMapping( intersectionCurve.SurfaceConcept, generalPanel, surface3DToPanel2DMap );

      List<SurfaceConceptBase> combinedSurfaces;
      if ( intersectionCurve.SurfaceConcept != null && intersectionCurve.SurfaceConcept.IsCombined( out combinedSurfaces ) )
      {
        CrossSectionPart csPart = generalPanel.ParentPart as CrossSectionPart;
        if ( csPart == null )
        {
          // The X position used for the part-surface check comes from the parent part, so a panel
          // without a CrossSectionPart parent cannot be mapped and the method throws.
          throw new Exception( "Panel " + generalPanel.Name + " not connected to cross section part" );
        }

        foreach ( SurfaceConceptBase combinedSurface in combinedSurfaces )
        {
          bool isOnXPlane;
          if ( IsSurfaceCrossingOrTouchingXPosition( combinedSurface, csPart.Position, out isOnXPlane ) )
          {
            AddRef3DSurfaceAndGeneralPanelToMapping( combinedSurface, generalPanel, surface3DToPanel2DMap );
          }
        }
      }
    }

    /// <summary>
    /// Null arguments return silently without adding anything. Otherwise the panel is added under
    /// the surface's ScriptableName and, for an owned SurfaceObjectConcept, also under the owner's
    /// ScriptableName.
    /// </summary>
    private static void AddRef3DSurfaceAndGeneralPanelToMapping( SurfaceConceptBase surfaceIn3DModel, GeneralPanel3DBase generalPanel,
      Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap )
    {
      if ( surfaceIn3DModel == null || generalPanel == null || surface3DToPanel2DMap == null )
        return;

      string ref3DSurface = surfaceIn3DModel.ScriptableName;

      surface3DToPanel2DMap.AddToNewOrExistingKey( ref3DSurface, generalPanel );

      if ( surfaceIn3DModel is SurfaceObjectConcept && ( surfaceIn3DModel as SurfaceObjectConcept ).GetOwner() != null )
      {
        surface3DToPanel2DMap.AddToNewOrExistingKey( ( surfaceIn3DModel as SurfaceObjectConcept ).GetOwner().ScriptableName, generalPanel );
      }
    }

    private static void Build2DGeometryOnGeneralPanels( CrossSectionPart csPart )
    {
      // Only panels with exactly two GeneralPanels get their curve geometry rebuilt here.
      List<GeneralPanel3DBase> panels2D = csPart.PanelsToSortedList().OfType<GeneralPanel3DBase>()
        .Where( p3D => p3D.GeneralPanels.Count == 2 ).ToList();

      foreach ( GeneralPanel3DBase panel2D in panels2D )
      {
        CrossSectionCommandBase.BuildGeneralPanelCurveGeometry( panel2D );
      }
    }

    private static void FindGeneralPanelIntersectionPoints( CrossSectionPart csPart )
    {
      // Geometry is rebuilt before splitting so the intersection search works on the current
      // curves; the set of split panels is not used.
      Build2DGeometryOnGeneralPanels( csPart );

      foreach ( GeneralPanel3DBase panel2D in csPart.GeneralPanel3Ds )
      {
        HashSet<GeneralPanel3DBase> panelsSplit;
        CrossSectionCommandBase.SplitAtIntersectingPanels( panel2D, out panelsSplit );
      }
    }

    /// <summary>
    /// For each panel, walks the interior nodes of its first 2D panel and collects nodes that lie
    /// too close to an anchor node. Coincident nodes, closer than the snap tolerance, are always
    /// collected. Nodes closer than the minimum scantlings distance are grouped into clusters that
    /// are thinned by GetNodesInClusterThatCanBeDeleted. All collected nodes are deleted in one
    /// call per panel.
    /// </summary>
    private static void RemoveNearbyNodes( CrossSectionPart csPart )
    {
      // A non-positive display setting falls back to 100 mm.
      double maxDistanceBetweenNodes = DisplayOptions.MinScantlingsDistanceMm > 0 ? DisplayOptions.MinScantlingsDistanceMm : 100; // mm
      // The snap tolerance is scaled by 1000 to match the millimetre distances below; for example,
      // a snap of 0.001 gives 1 mm.
      double tol = Tolerance.Snap * 1000;

      foreach ( GeneralPanel3DBase panel3D in csPart.GeneralPanel3Ds )
      {
        GeneralPanel panel2D = panel3D.GeneralPanels.FirstOrDefault();
        // Panels with two nodes or fewer have no interior node to remove.
        if ( panel2D == null || panel2D.UVNodes.Count <= 2 )
        {
          continue;
        }

        List<UVNode> nodesToDelete = new List<UVNode>();
        List<int> nodesInCluster = new List<int>();

        // Distances are measured from this anchor, not from the previous node. With a 100 mm limit
        // and the anchor at 0, nodes at 40 and 80 mm join a cluster, while a node at 150 mm
        // becomes the new anchor.
        UVNode lastRelevantNodeForDeletion = panel2D.UVNodes[0];

        bool lastRelevantNodeForDeletionCanBeDeleted = CanDeleteNodeIfCloseToNeighbour( panel2D, 0 );

        for ( int iNode = 1; iNode < panel2D.UVNodes.Count - 1; iNode++ )
        {
          var node = panel2D.UVNodes[iNode];

          // The squared distance is scaled by 1e6 so it compares in square millimetres with the
          // squared tolerances.
          double distanceToNodeSq = lastRelevantNodeForDeletion.CurvePoint.DistanceToSquared( node.CurvePoint ) * 1e6; // mm
          if ( distanceToNodeSq < tol * tol )
          {
            // Doesn't matter if we don't pick the closest one
            // Everyone in this group of nodes which forms point
            // will be deleted anyway
            nodesToDelete.Add( node );

            // A knuckle on a coincident node is moved to the anchor, so the corner survives the
            // deletion.
            if ( node.IsKnuckle.Value && !lastRelevantNodeForDeletion.IsKnuckle.Value )
            {
              lastRelevantNodeForDeletion.SetIsKnuckle( true, false );
            }
          }
          else if ( distanceToNodeSq < maxDistanceBetweenNodes * maxDistanceBetweenNodes )
          {
            // Deletable near nodes wait in the cluster; a non-deletable one ends the cluster and
            // becomes the new anchor.
            if ( CanDeleteNodeIfCloseToNeighbour( panel2D, iNode ) )
            {
              nodesInCluster.Add( iNode );
            }
            else
            {
              if ( lastRelevantNodeForDeletionCanBeDeleted )
              {
                // Node can't be deleted after all (function etc) and should be deleted
                nodesToDelete.Add( lastRelevantNodeForDeletion );
              }

              // This anchor is marked not deletable, so it is never queued a second time.
              lastRelevantNodeForDeletion = node;
              lastRelevantNodeForDeletionCanBeDeleted = false; // Can't be re-deleted

              // Delete nodes in cluster
              nodesToDelete.AddRange( GetNodesInClusterThatCanBeDeleted( panel2D, nodesInCluster ) );
              nodesInCluster.Clear();
            }
          }
          else if ( iNode == panel2D.UVNodes.Count - 2 )
          {
            // Last node, check distance to last node
            lastRelevantNodeForDeletion = panel2D.UVNodes.Last();
            // The last interior node is compared with the panel's final node instead of the
            // anchor, and is collected when it is within the limit and deletable.
            distanceToNodeSq = lastRelevantNodeForDeletion.CurvePoint.DistanceToSquared( node.CurvePoint ) * 1e6; // mm

            if ( distanceToNodeSq < maxDistanceBetweenNodes * maxDistanceBetweenNodes
              && CanDeleteNodeIfCloseToNeighbour( panel2D, iNode ) )
            {
              nodesToDelete.Add( node );
            }
          }
          else
          {
            // A far node starts a new anchor, and the pending cluster is thinned and queued.
            lastRelevantNodeForDeletion = node;
            lastRelevantNodeForDeletionCanBeDeleted = CanDeleteNodeIfCloseToNeighbour( panel2D, iNode );

            // Delete nodes in cluster
            nodesToDelete.AddRange( GetNodesInClusterThatCanBeDeleted( panel2D, nodesInCluster ) );
            nodesInCluster.Clear();
          }
        }

        if ( nodesToDelete.Count > 0 )
        {
          panel2D.DeleteUVNodes( nodesToDelete, true, false, true );
        }
      }
    }

    /// <summary>
    /// Decides which nodes of a cluster to delete; expects indices in ascending order, as
    /// RemoveNearbyNodes builds them. If the cluster is bounded by a segment start before it and a
    /// segment end after it, clusters of one or two nodes are kept whole.
    /// </summary>
    private static List<UVNode> GetNodesInClusterThatCanBeDeleted( GeneralPanel panel, List<int> nodeIndicesInClusterSorted )
    {
      if ( nodeIndicesInClusterSorted.Count <= 0 )
      {
        return new List<UVNode>();
      }

      bool prevPointIsSegmentStart = PrevPointIsSegmentStart( panel, nodeIndicesInClusterSorted[0] );
      bool nextPointIsSegmentEnd = NextPointIsSegmentEnd( panel, nodeIndicesInClusterSorted[nodeIndicesInClusterSorted.Count - 1] );

      if ( prevPointIsSegmentStart && nextPointIsSegmentEnd && nodeIndicesInClusterSorted.Count < 3 )
      {
        // Nothing to delete
        return new List<UVNode>();
      }

      List<UVNode> nodes = new List<UVNode>();

      var nodesInCluster = nodeIndicesInClusterSorted.Select( t => panel.UVNodes[t] ).ToList();

      // A bounded cluster whose points are not collinear keeps two nodes to hold its shape. Three
      // nodes keep indices 0 and 2. Five nodes keep indices 1 and 3, so indices 0, 2 and 4 are
      // deleted. Any other cluster is deleted completely.
      if ( prevPointIsSegmentStart && nextPointIsSegmentEnd
        && !Poly3D.ArePointsOnLine( nodesInCluster.Select( n => n.CurvePoint.Point3D ).ToList(), Tolerance.Snap ) )
      {
        int indexToKeep1 = nodeIndicesInClusterSorted.Count == 3 ? 0 : 1;
        int indexToKeep2 = nodeIndicesInClusterSorted.Count == 3 ? nodeIndicesInClusterSorted.Count - 1 : nodeIndicesInClusterSorted.Count - 2;

        for ( int i = 0; i < nodeIndicesInClusterSorted.Count; i++ )
        {
          if ( i != indexToKeep1 && i != indexToKeep2 )
          {
            nodes.Add( panel.UVNodes[nodeIndicesInClusterSorted[i]] );
          }
        }
      }
      else
      {
        nodes.AddRange( nodesInCluster );
      }

      return nodes;
    }

    /// <summary>
    /// A node counts as removable only if its own CanBeDeleted check passes, both of its angle
    /// codes are smooth, the segments on either side agree on function types and watertightness,
    /// and the node is not alone between a segment start and a segment end.
    /// </summary>
    private static bool CanDeleteNodeIfCloseToNeighbour( GeneralPanel panel, int iNode )
    {
      var node = panel.UVNodes[iNode];

      string errMsg;
      if ( !node.CanBeDeleted( out errMsg ) )
      {
        return false;
      }

      if ( node.CurvePoint.AngleInCode == EnumAngleCode.NonSmooth || node.CurvePoint.AngleOutCode == EnumAngleCode.NonSmooth )
      {
        return false;
      }

      // Segment i runs from node i to node i+1, so the segments before and after node iNode are at
      // iNode-1 and iNode.
      UVSegment uvSegBefore = iNode > 0 ? panel.UVSegments[iNode - 1] : null;
      UVSegment uvSegAfter = iNode < panel.UVSegments.Count ? panel.UVSegments[iNode] : null;

      if ( ArePropertiesDifferent( uvSegBefore, uvSegAfter ) )
      {
        return false;
      }

      // Last point in cluster, can't delete cluster if it is a segment by itself
      bool nextPointIsSegmentEnd = NextPointIsSegmentEnd( panel, iNode );
      bool prevPointIsSegmentStart = PrevPointIsSegmentStart( panel, iNode );

      if ( nextPointIsSegmentEnd && prevPointIsSegmentStart )
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// True when the previous node is the first node, is a knuckle, or the segment into this node
    /// is straight.
    /// </summary>
    private static bool PrevPointIsSegmentStart( GeneralPanel panel, int iNode )
    {
      return iNode == 1
        || panel.UVNodes[iNode - 1].IsKnuckle.Value
        || panel.UVSegments[iNode - 1].IsStraight.Value;
    }

    /// <summary>
    /// True when the next node is the last node, is a knuckle, or the segment out of this node is
    /// straight.
    /// </summary>
    private static bool NextPointIsSegmentEnd( GeneralPanel panel, int iNode )
    {
      return iNode == panel.UVNodes.Count - 2
        || panel.UVNodes[iNode + 1].IsKnuckle.Value
        || panel.UVSegments[iNode].IsStraight.Value;
    }

    /// <summary>
    /// A missing segment counts as not different, so panel ends never block deletion here.
    /// </summary>
    private static bool ArePropertiesDifferent( UVSegment seg1, UVSegment seg2 )
    {
      if ( seg1 == null || seg2 == null )
      {
        return false;
      }

      return seg1.FunctionType.Value != seg2.FunctionType.Value
        || seg1.FunctionTypeLevel2.Value != seg2.FunctionTypeLevel2.Value
        || seg1.IsWaterTight.Value != seg2.IsWaterTight.Value;
    }

    /// <summary>
    /// All outputs stay null if the part is not a StructuralPartModel or no structural object has
    /// panels; projection is assigned only after the scantlings intersection has run.
    /// </summary>
    private static void IntersectScantlings( CrossSectionPart csPart, GeometryPartConceptModel globalPart, LengthParameter xPos,
      out Projection2D projection, out IIntersection2D intersectionModel, out StructuralObject structuralObject, IntersectMode mode = IntersectMode.Normal )
    {
      projection = null;
      intersectionModel = null;
      structuralObject = null;

      StructuralPartModel structurePart = globalPart as StructuralPartModel;
      if ( structurePart == null )
        return;

      Projection2D newProjection;
      if ( !TrySetCrossSectionProjection( structurePart, xPos, out newProjection, out structuralObject ) )
      {
        return;
      }

      // Picks the intersection that belongs to the projection just created; the result can be
      // null.
      intersectionModel = structuralObject.IntersectionList.Where( i => i.Projection == newProjection ).FirstOrDefault();

      // The static helper settings must be set before Intersect, which reads them.
      ScantlingsIntersectHelper.StandardSpacingOfTransverseStiffenersInMeter = csPart.StandardSpacing.ValueInMeter;

      SetTrvStiffSearchDistance( csPart );

      using ( new IntersectModeScope( mode ) )
      {
        TryIntersectScantlings( structurePart, intersectionModel );
      }

      projection = newProjection;
    }

    /// <summary>
    /// Calculation parts search 100 m for transverse stiffeners. Other parts use the part's extent
    /// around its position. For example, XStart 10, Position 12 and XEnd 15 give a search distance
    /// of 3 and a spacing of 5.
    /// </summary>
    private static void SetTrvStiffSearchDistance( CrossSectionPart csPart )
    {
      if ( csPart is CrossSectionCalculationPart )
      {
        ScantlingsIntersectHelper.MaximumDistanceToSearchForTrvStiffenersInMeter = 100;
        ScantlingsIntersectHelper.MaximumSpacingOfTransverseStiffenersInMeter = 100;
      }
      else
      {
        // We don't know the possition of transverse stifferners outside assuming spacing "0", so we need to
        // increase the distance on each side of the cs part for each side of the part i.e. 2 * cs part width

        var distToEnd = Math.Abs( csPart.XEnd.ValueInMeter - csPart.Position.ValueInMeter );
        var distToStart = Math.Abs( csPart.XStart.ValueInMeter - csPart.Position.ValueInMeter );
        ScantlingsIntersectHelper.MaximumDistanceToSearchForTrvStiffenersInMeter = Math.Max( distToEnd, distToStart );
        ScantlingsIntersectHelper.MaximumSpacingOfTransverseStiffenersInMeter = distToStart + distToEnd;
      }
    }

    /// <summary>
    /// Replaces every existing projection on the first structural object that has panels with a
    /// single X projection at xPos, then refreshes its panel intersections. Returns false, with a
    /// null structural object, when no object has panels.
    /// </summary>
    private static bool TrySetCrossSectionProjection( StructuralPartModel structurePart, LengthParameter xPos, out Projection2D newProj, out StructuralObject structuralObject )
    {
      newProj = new Projection2D();
      newProj.SetXProjection( xPos.ValueInMeter );

      structuralObject = structurePart.StructuralObjects.FirstOrDefault( x => x.Panels.Count > 0 );
      if ( structuralObject == null )
        return false;

      structuralObject.ProjectionList.Clear();
      structuralObject.ProjectionList.Add( newProj );

      structuralObject.UpdateAllPanelsIntersection();

      return true;
    }

    private static void TryIntersectScantlings( StructuralPartModel structurePart, IIntersection2D model )
    {
      ScantlingsIntersectHelper.Intersect(model, structurePart);
    }

    /// <summary>
    /// Spans and connections are created first. Then each 3D panel that maps to cross-section
    /// panels gets its plates, stiffeners and cutouts copied onto the scantlings panel of every
    /// match.
    /// </summary>
    private static void AddScantlingsToCSFrom3DPanelsIntersections( IIntersection2D intersectionModel, CrossSectionPart csPart, StructuralObject structuralObject,
      Projection2D projection, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap, ICopyMappings copyMap )
    {
      CreateSpansAndConnectionsGlobalModel( intersectionModel, csPart, structuralObject, surface3DToPanel2DMap );

      // Ship data and the frame table are read once and shared by all panels.
      ShipData.Plugin.Model.ShipData shipData = GetShipData();

      FrameTable.Plugin.Model.FrameTable frameTable = GetFrameTable();

      List<Panel> skippedPanelsDueTo3DNobPos = new List<Panel>();

      foreach ( Panel panel in structuralObject.Panels )
      {
        List<GeneralPanel3DBase> generalPanel3DMatches;
        if ( !Is3DPanelIncludedInCrossSection( panel, surface3DToPanel2DMap, out generalPanel3DMatches ) )
          continue;

        PanelIntersection panelIntersection = GetPanelIntersection3D( panel, intersectionModel );

        // On calculation parts, a panel that has plates and a transverse position code at this X
        // position is skipped and collected for a warning.
        if ( csPart is CrossSectionCalculationPart && panelIntersection != null && panelIntersection.Plates.Any() && HasTrvPositionCode( panel, csPart.Position.ValueInMeter ) )
        {
          skippedPanelsDueTo3DNobPos.Add( panel );
          continue;
        }

        foreach ( GeneralPanel3DBase generalPanel3D in generalPanel3DMatches )
        {
          // Matches without a scantlings panel are skipped.
          Panel newPanel = generalPanel3D.GetScantlingsPanel();
          if ( newPanel == null )
          {
            continue;
          }
          if ( csPart is CrossSectionCalculationPart )
          {
            newPanel.GlobalModelReference = panel; // Write back global model reference
          }
          //create scantlings from 2DPanelIntersection
          newPanel.ExternalReference = panel.ExternalReference;

          // Without an intersection for the 3D panel, only the references above are set on the new
          // panel.
          if ( panelIntersection != null )
          {
            CreatePlateStrakes( panelIntersection, newPanel, csPart, shipData, frameTable );
            CreateLongitudinalStiffeners( panelIntersection, newPanel, projection, csPart, copyMap );

            // Topology is built after strakes and longitudinals exist, and before connections,
            // transverse stiffeners and cutouts are added.
            newPanel.BuildTopology( new BuildTopologyOptions() );

            if ( csPart.UseGen2ConnectionsOnLongitudinalStiffeners )
              csPart.SetDefaultLongitudinalStiffenerConnectionsAndSpans( newPanel );

            double xPosition = csPart.Position.ValueInMeter;
            CreateTransverseStiffeners( panelIntersection, newPanel, generalPanel3D, projection, xPosition );

            CreateCutouts( panelIntersection, newPanel, generalPanel3D, csPart );

            // Recreate strakes and face after adding longitudinals and coutouts
            CreatePlatesHelper.RegenStrakes( newPanel );
            CreateCutOutHelper.RegenCutoutFaces( newPanel );

            // The patch mesh is generated last, from the regenerated plate topology.
            Utilities.GeneratePatchMesh( newPanel, newPanel.PlateTopology );
          }
        }
      }

      CrossSectionCalculationPart calcPart = csPart as CrossSectionCalculationPart;
      // The warning is raised once, listing all skipped panels.
      if ( calcPart != null && skippedPanelsDueTo3DNobPos.Any() )
      {
        calcPart.AddIntersectedTrvSurfaceWarning( skippedPanelsDueTo3DNobPos );
      }

    }
  }
}
