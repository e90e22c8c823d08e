/*
 * Generates the flange surface of a single-skin girder from its general panels and the owning
 * girder's web. Geometry is built only when there are at least two general panels and one node of
 * the reference panel has a master node on the web's first general panel. The flange breadth,
 * orientation and T-bar flag, together with the web's root and height curves, are passed to the
 * girder geometry builder. Data-flow references and sources tie the flange to the web panel and
 * flange parameters, and exceptions while building are logged instead of propagated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

public class GirderStringerFlangePanel : GeneralParameterPanel3D
{
    #region Constructors

    public GirderStringerFlangePanel() {}

    public GirderStringerFlangePanel(CompositeConcept parent, string name) : base(parent, name)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Throws when the flange is not a child of a GirderStringer3D, so every member that uses it
    /// needs that parent.
    /// </summary>
    [XmlIgnore]
    private GirderStringer3D ParentPanel
    {
        get
        {
            GirderStringer3D panel = this.GetParent() as GirderStringer3D;
            if (panel == null)
            {
                throw new NullReferenceException("ParentPanel not found");
            }
            return panel;
        }
    }

    #endregion

    #region Methods

    protected override void BuildGeometrySubTypeSpecific()
    {
        try
        {
            // With fewer than two general panels nothing is built and the existing geometry is
            // left in place.
            if (GeneralPanels.Count > 1)
            {
                // Create flange surface
                CreateFlangeSurface();

                // Orientation of the flange may change and therefore will the direction of the general panel also change. For this reason, a changed event 
                // for the GeneralPanels must be added to the GeminPart combined panels as well.
                SetGeneralPanelCollectionChangedMethods();
            }
        }
        catch(Exception ex)
        {
            Exception innerException = ex.InnerException;
            if (innerException != null)
            {
                // The log text is the current method's signature, the message, and the inner
                // exception's message when there is one.
                LogService.Error(MethodBase.GetCurrentMethod() + " => " + ex.Message + " - Inner Exception: " + innerException.Message);
            }
            else
            {
                LogService.Error(MethodBase.GetCurrentMethod() + " => " + ex.Message);
            }
        }
    }

	private void CreateFlangeSurface()
	{
		// The caller checks the count too, but PerformActionSubTypeSpecific calls this directly.
		if (GeneralPanels.Count < 2)
		{
			return;
		}

		GeneralPanel referenceGP = GeneralPanels[0];
		var flangeParameters = ParentPanel.GirderStringerParameters;

		//Clear old surfaces in surface collection
		SplitSurfaces.Clear();
		// The surfaces are cleared before the checks below, so an early return from here on leaves
		// the flange with no surfaces.
		this.Surface.Clear();

		// Set general panel properties to allow constructing the cross-section plane
		if (!UseReferenceGeneralPanel()) 
		{
			SetGeometryProperties();
        }

		// Create the control polygons from the general panel model points
		List<GeneralPanel> generalPanelsSortedForCrossSectionCreation = new List<GeneralPanel>();
		generalPanelsSortedForCrossSectionCreation.AddRange(this.GeneralPanels);
		// The sort is stable, so panels that compare equal keep their collection order.
		ListSortHelper.StableSortList(ref generalPanelsSortedForCrossSectionCreation, GeneralPanel.CompareGeneralPanels);

		//check for number of points available in general panel
		if (generalPanelsSortedForCrossSectionCreation.Any(gp => gp.UVNodes.Count < 2)) 
		{
			return;
		}

		List<List<ConnectionNodeSurfaceSegment>> generalPanelGeometricSegments = generalPanelsSortedForCrossSectionCreation.Select(gp => gp.GetGeometrySegmentsFromConcepts()).ToList();

		int indexOfUVNodeOnWeb = -1;

		// Finds the reference panel node whose master node is one of the web's first general panel
		// nodes; if several match, the last one wins. For example, with three nodes where only
		// node 1 has its master on the web, the index is 1.
		for (int nodeIndex = 0; nodeIndex < referenceGP.UVNodes.Count; nodeIndex++)
		{
			var node = referenceGP.UVNodes[nodeIndex];
			if (node.MasterNode.HasValue)
			{
				if (ParentPanel.WebPanel.GeneralPanels[0].UVNodes.Contains(node.MasterNode.Value))
				{
					indexOfUVNodeOnWeb = nodeIndex;
				}
			}
		}

		// Without a node on the web the flange has nothing to attach to, so the method stops and
		// leaves the surfaces empty.
		if (indexOfUVNodeOnWeb == -1)
		{
			Console.WriteLine("Flange not created. No web intersection detected.");
			return;
		}

		//Build transverse curve
		SplitSurfaces.AddRange(GirderStringerGeometryBuilder.GenerateFlangeSurfaceCurves(NodeSurface, generalPanelGeometricSegments, referenceGP.LocationPlane, flangeParameters.FlangeBreadth.ValueInMeter, 
			                                                                  flangeParameters.FlangeOrientation.Value, flangeParameters.IsTBar.Value, indexOfUVNodeOnWeb,
			                                                                  ParentPanel.WebPanel.WebRootCurve, ParentPanel.WebPanel.WebHeightCurve));

		//Prepare the surfaces for creation (e.g. fixing geometry singularities)
		List<Surface> sides = new List<Surface> { NodeSurface };
		// The node surface and the new split surfaces are prepared together as one set.
		sides.AddRange(SplitSurfaces);
		CrossSectionSurfaceBuilder.Prepare(sides);

		// The general panel curves are refreshed from the new surfaces.
		this.SetGeneralPanelCurves();
    }

    public override void UpdateDataFlowRelations()
    {
        base.UpdateDataFlowRelations();
        // These references make changes to the web, flange breadth or flange orientation reach
        // this panel through data flow.
        this.AddReference(ParentPanel.WebPanel);
        this.AddReference(ParentPanel.GirderStringerParameters.FlangeBreadth);
        this.AddReference(ParentPanel.GirderStringerParameters.FlangeOrientation);
    }

    protected override void PerformActionSubTypeSpecific()
    {
        CreateFlangeSurface();
    }

    public override IEnumerable<ISortableObject> GetSources()
    {
        var sources = base.GetSources().ToList();
        // The web panel is listed among the sources, so the flange is treated as depending on it.
        sources.Add(ParentPanel.WebPanel);
        return sources;
    }

    public override bool CanBeReflected(double? tolerance = null)
    {
        // A flange cannot be reflected if its web cannot be reflected with the same tolerance.
        if (ParentPanel?.WebPanel != null && !((SurfaceConceptBase)ParentPanel.WebPanel).CanBeReflected(tolerance))
        {
            return false;
        }
        return base.CanBeReflected(tolerance);
    }

    #endregion
}
