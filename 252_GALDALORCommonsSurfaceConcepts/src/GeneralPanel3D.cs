/*
 * Builds and maintains a surface lofted through two or more ordered general panels, held in a
 * lazily created ConnectionNodeSurface. CreateSurface sorts the panels, collects each panel's
 * geometry segments, generates split surfaces, copies function types and outside settings onto the
 * main surface, prepares cross sections, corrects split-surface outside directions and finally
 * gives each panel its curve. Geometry work is skipped while fewer than two panels exist. Adding
 * or removing a panel makes the first remaining panel notify a change, and UpdateRelations keeps
 * exactly one handler subscribed for this.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using Edge = GALDALOR.Commons.SurfaceGeometry.Edge;
using Face = GALDALOR.Commons.SurfaceGeometry.Face;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceConcepts;

public class GeneralPanel3D : GeneralPanel3DBase
{
    public GeneralPanel3D()
    {
    }

    public GeneralPanel3D(CompositeConcept parent, string name)
        : base(parent, name)
    {
    }

    private Surface _surface;

    [XmlIgnore]
    public ConnectionNodeSurface NodeSurface
    {
        // _surface is only ever assigned a ConnectionNodeSurface, so this cast returns that same
        // lazily created instance.
        get { return Surface as ConnectionNodeSurface; }
    }

    public override Surface Surface
    {
        get
        {
            // Created on first access and named from ScriptableName at that moment; a later rename
            // does not change the name set here.
            return _surface ?? (_surface = new ConnectionNodeSurface
            {
                Name = ScriptableName
            });
        }
    }

    public override GeneralPanel AddGeneralPanel(LengthParameter locationPlaneValue, GeneralPanel neighbourPanel)
    {
        GeneralPanel newPanel;
        // The panel is created and filled inside the scope, while the undo action and the geometry
        // rebuild happen only after the scope has been disposed.
        using (new InitializationScope(false, false))
        {
            // Create general panel on the location plane of the first panel
            newPanel = CreateGeneralPanel(GeneralPanels[0].LocationPlane,
                                            locationPlaneValue.Expression);

            // Copy nodes & segments from neighbour panel
            newPanel.CopyNodesAndSegmentsFrom(neighbourPanel,
                                                new TransformationInfo(),
                                                null);
        }

        // The neighbour panel is passed to the undo action together with the new panel.
        newPanel.CreateNewInstanceUndoRedoAction(neighbourPanel);

        BuildGeometry(GeometryAsyncService.Service);

        return newPanel;
    }

    public override void RemoveGeneralPanel(GeneralPanel genPan)
    {
        GeneralPanels.Remove(genPan);
        // Rather than rebuilding at once as AddGeneralPanel does, removal asks the data-flow
        // service to update "Geometry" asynchronously.
        GetDataFlowService().UpdateAsync("Geometry");
    }

    protected override void GeneralPanelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Events from any collection other than the generalPanels field are ignored.
        if (!ReferenceEquals(sender, generalPanels)) return;

        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
            case NotifyCollectionChangedAction.Remove:
                // Removing the last panel leaves the collection empty, so the guard avoids
                // indexing [0].
                if (GeneralPanels.Count > 0)
                    GeneralPanels[0].NotifyChanged();
                break;
            default:
                return;
        }
    }

    private void BuildGeometryStartEndPanel()
    {
        // One panel cannot span a surface, so no surface is built and no handlers are set.
        if (GeneralPanels.Count < 2) return;
        CreateSurface();
        SetGeneralPanelCollectionChangedMethods();
    }

    protected override void CreateSurface()
    {
        if (GeneralPanels.Count < 2) return;
        var referenceGeneralPanel = GeneralPanels[0];

        if (!UseReferenceGeneralPanel())
        {
            SetGeometryProperties();
        }

        var orderedGeneralPanels = new List<GeneralPanel>();
        orderedGeneralPanels.AddRange(GeneralPanels);
        // A stable sort keeps panels that compare equal in their insertion order, so the i-th
        // curve later pairs with the same panel on every build.
        ListSortHelper.StableSortList(ref orderedGeneralPanels, GeneralPanel.CompareGeneralPanels);

        // If any panel has fewer than two UV nodes, the method stops here and SplitSurfaces and
        // the function types keep their previous values.
        if (orderedGeneralPanels.Any(gp => gp.UVNodes.Count < 2))
            return;

        List<List<ConnectionNodeSurfaceSegment>> curveSegments =
            orderedGeneralPanels.Select(gp => gp.GetGeometrySegmentsFromConcepts()).ToList();

        // Generated split surfaces are appended to SplitSurfaces, and the reference panel's
        // location plane is passed along with the per-panel segment lists.
        SplitSurfaces.AddRange(ConnectionNodeSurfaceBuilder.GenerateSurfaceCurves(NodeSurface, curveSegments,
            referenceGeneralPanel.LocationPlane));

        FunctionType = NodeSurface.FunctionType;
        FunctionTypeLevel2 = NodeSurface.FunctionTypeLevel2;

        if (SplitSurfaces.Count > 0)
        {
            // Sub-function types are passed in the same order in which the split surfaces were
            // appended.
            NodeSurface.UpdateSubFunctionTypes(SplitSurfaces.Select(s => s.FunctionType).ToList());
        }

        ValidateSnapPanelsAndLogErrors();

        var allSurfaces = new List<Surface> { NodeSurface };
        allSurfaces.AddRange(SplitSurfaces);

        // Set outside on the parent surface
        if (Outside.LengthSquared > 0)
        {
            NodeSurface.Outside = Outside;
        }
        
        if (Outside2D != OutsideDirections2D.Undefined)
        {
            NodeSurface.Outside2D = Outside2D;
        }

        // Prepare receives the main surface first, followed by every split surface.
        CrossSectionSurfaceBuilder.Prepare(allSurfaces);

        //We can not be sure that the new surface has the same outside direction as the main surface
        EnsureConsistentOutsideOnSplitSurfaces();

        SetGeneralPanelCurves();
    }

    // On the new surface we build(that is not the main surface), we are not sure that the 
    // outside direction is consistent, we have to check that it matches with the main surface
    // and refresh the vector if it doesn't
    private void EnsureConsistentOutsideOnSplitSurfaces()
    {
        // Zero or one split surface needs no comparison.
        if (SplitSurfaces.Count <= 1)
        {
            // Skipping check because we only have 1 surface
            return;
        }
        foreach (var surface_ in SplitSurfaces)
        {
            if (surface_ == null || surface_.Faces.Count == 0)
            {
                continue;
            }
            var surfaceFace = surface_.Faces[0];
            var correspondingFaceOnMainSurface = GetFaceOnSurface(surfaceFace);
            if (correspondingFaceOnMainSurface == null)
            {
                continue;
            }
            var surfaceNormalSplitSurface = surfaceFace.GetSurfaceNormal();
            var surfaceNormalMainSurface = correspondingFaceOnMainSurface.GetSurfaceNormal();
            // A split face whose normal is more than a right angle away from the matching
            // main-surface face normal (for example opposite normals) has its Outside negated.
            if (Vector3D.AngleBetween(surfaceNormalSplitSurface, surfaceNormalMainSurface) > 90)
            {
                surface_.Outside *= -1;
            }
        }
    }

    /// <summary>
    /// Finds the main-surface face matching a split-surface face by taking the edge of the split
    /// surface's first location-plane curve that borders the face, then the edge of the main
    /// surface's first location-plane curve that starts at the same position, and returning that
    /// edge's first face; any failed step yields null.
    /// </summary>
    private Face GetFaceOnSurface(Face faceOnSplitSurface)
    {
        if (NodeSurface.LocationPlaneCurves.Count < 1)
        {
            return null;
        }
        var curveRefOnSplitSurface = (faceOnSplitSurface.Surface as ConnectionNodeSurface)?.LocationPlaneCurves[0];
        var curveRefOnMainSurface = NodeSurface.LocationPlaneCurves[0];
        if (curveRefOnSplitSurface == null || curveRefOnMainSurface == null)
        {
            return null;
        }
        var edgeOnSplitSurface = curveRefOnSplitSurface.Edges.FirstOrDefault(e => e.Faces.Contains(faceOnSplitSurface));
        
        if (edgeOnSplitSurface == null)
        {
            return null;
        }
        var edgeOnMainSurface =
            curveRefOnMainSurface.Edges.FirstOrDefault(e => e.Start.SamePos(edgeOnSplitSurface.Start.Point));
        
        if (edgeOnMainSurface == null)
        {
            return null;
        }
        return edgeOnMainSurface.Faces.FirstOrDefault();
    }

    protected override void SetGeneralPanelCurves()
    {
        // At least two panels and two curve references are required before any curve is assigned.
        if (GeneralPanels.Count < 2 || Surface.CurveReferences.Count < 2) return;
        var orderedGeneralPanels = GeneralPanelsSorted;

        for (int i = 0; i < orderedGeneralPanels.Count; i++)
        {
            // The i-th panel in sorted order receives the curve of the i-th curve reference.
            orderedGeneralPanels[i].Curve = Surface.CurveReferences[i].Curve;
        }
    }

    protected override void BuildGeometrySubTypeSpecific()
    {
        // With a single panel nothing is built.
        if (GeneralPanels.Count > 1)
        {
            // Reference point geometry is built before the surface.
            BuildReferencePointGeometry();
            BuildGeometryStartEndPanel();
        }
    }

    protected override void PerformActionSubTypeSpecific()
    {
        CreateSurface();
    }

    public override void UpdateRelations()
    {
        base.UpdateRelations();
        // Removing the handler before adding it means repeated calls leave exactly one
        // subscription, because removing a handler that is not subscribed has no effect.
        GeneralPanels.CollectionChanged -= GeneralPanelsCollectionChanged;
        GeneralPanels.CollectionChanged += GeneralPanelsCollectionChanged;
    }

    public override void CreateNewInstanceUndoRedoAction()
    {
        // The index assumes this surface is the last one in the parent part; with a parent "P1"
        // and name "Panel" the script becomes like `X = CreateGeneralPanel(P1, "Panel", True,
        // False);`, where the two booleans come from the first panel's curved and outer-shell
        // defaults.
        GetUndoRedoService().AddUndoRedoAction(new NewGeneralPanel3DUndoRedoAction(ParentPart, this,
                                                                                    ParentPart.Surfaces.Count - 1,
                                                                                    ScriptableName, ScriptableName +
                                                                                    " = CreateGeneralPanel(" +
                                                                                    ParentPart.ScriptableName + ", \"" +
                                                                                    Name +
                                                                                    "\", " +
                                                                                    GeneralPanels[0]
                                                                                        .IsCurvedDefault + ", " +
                                                                                    GeneralPanels[0]
                                                                                        .IsOuterShellDefault + ");", null));
    }
}
