/*
 * Holds a hull cross section made of nodes, panels of segments, transverse panels, vehicles,
 * compartments and frame extents, together with the result tables and the material and load-factor
 * values attached to it. Nodes and panels get ScriptIds made unique within the section, and most
 * lookups compare ScriptIds ignoring case. FindNextPanelByType is the shared search: the
 * outer-shell, inner-bottom, inner-side, deck and top-side-tank getters take its first hit, while
 * the inner-bottom and stool-tank height queries walk its hits panel by panel until a segment
 * spans the requested Y. Interactive editing goes through SelectObject, which finds the nearest
 * node, transverse panel or panel element, and DeleteObject, which removes a segment or node and
 * then detaches nodes and panels left without segments.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection
{
  using GALDALOR.Nauticus.Hull.CrossSection.OM;
  using GALDALOR.Nauticus.Hull.CsisModel.Enums;
  using GALDALOR.Nauticus.Hull.CsisModel;
  using global::GALDALOR.Nauticus.Hull.Basis.ResultDB;
  using global::GALDALOR.Nauticus.Hull.Basis;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using System.Xml.Serialization;

  public partial class MCrossSection : MPilotObject
  {

    #region Fileds(private)
    private MPanel _GeneralPanel ;
    private bool _isTransverseBulkhead ;
    private MNode _lastNodeInGeneral;

    //Selecting
    private MEnumSelectFilter _selectFilter = MEnumSelectFilter.SEL_NONE;

    public MEnumTBHDrelation   AtTrvBhd                    = MEnumTBHDrelation.AtTBHD;

    public  double          Combstress_b, Combstress_d;

    public  double FatigueZoneEndx, FatigueZoneStartx;
    public MEnumFatLogFileOption  FatLogFileOption;

    /// <summary>
    /// XmlSerializer neither writes nor reads this value; it starts as NaN, so NaN means no value
    /// has been assigned yet.
    /// </summary>
    [XmlIgnore]
    public  double          FirstAftInmm               = double.NaN;


    //This value makes it possible to set max vehicle for a section
    public  int                HighestVehicleNo           = 4;

    public  double HsHeightBott, HsHeightDeck;
    public  double HULSGamma_r, HULSGamma_s, HULSGamma_w, HULSGammaRb, HULSGammaSb, HULSGammaWb;

    public  bool               IsMirrored;
    public bool IsRuleCheckRelevant = true; //Only used by NEO

    public  bool               MidshipSect                = false;
    public  int                NoOfUserPlComments         = 0;
    public  int                NoOfUserStComments         = 0;


    public  MEnumReferencePoint    referencePoint          = MEnumReferencePoint.CS_REF_POINT_NOT_SET;
    public  bool UseDefaultMaterialForHGStrengthCalc = true;
    public bool HTSteelZoneLetProgramDetect = true;
    public bool ContinousStrengthMembersLetProgramDetect = true;

    public  double          Sigfb,      Sigfd,      Sigfs,   Sigfabv;        //fyk in different elements
    public  double          f1b,        f1d,        f1s,     f1abv;
    /// <summary>
    /// The material ids use the same four suffixes (b, d, s, abv) as the fyk values and f1 factors
    /// above.
    /// </summary>
    public  int             IdMatB,     IdMatD,     IdMatS,  IdMatAbv;

    public  double          StdLongSpan ,        StdTrvSpacing  ;   //Standard longitudinal spacing,  standard transverse spacing

    //Continuous strength members at outer boundaries of the cross section
    public  bool          Use_contmemb;
    public  double        Ya_contmemb, Za_contmemb;
    public  double        ZTopShipSide;

    //For CSR tank cross sections, this is used to consider the panel segments of the top side tanks for doing stiffeners/plate analysis for inside PL panels
    private MTable aggregatedPlatesCSRTank = null;
    /// <summary>
    /// Read-only views of the two CSR tank aggregation tables; both backing fields start as null
    /// and have no setter here.
    /// </summary>
    [XmlIgnore]
    public MTable AggregatedStiffenersCSRTank
    {
        get { return this.aggregatedStiffenersCSRTank; }
    }
    [XmlIgnore]
    public MTable AggregatedPlatesCSRTank
    {
        get { return this.aggregatedPlatesCSRTank; }
    }
    private MTable aggregatedStiffenersCSRTank = null;
    private MTable CN301AxialHogResultsTable;
    private MTable CN301AxialSagResultsTable;
    private MTable curvedAxialHogResultsTable;
    private MTable curvedAxialSagResultsTable;
    private MTable curvedShearResultsTable;
    
    
    private const string eppSummaryAllPositionName = "Epps, All positions";

    //Section Calc
    [XmlIgnore]
    public MTable currentTable = null;
    [XmlIgnore]
    public MTableInfo currentTableInfo = null;
    [XmlIgnore]
    public static AnalysisModelDS RelDeflFeaResults;
    internal const string HullGirderResultName= "Global ULS";
    internal const string hullGirderStrengthSummaryAllPositionName = "Hull girder strength, All positions";
    internal const string corrugationSummaryAllPositionName = "Corrugated bulkhead, All positions";
    internal const string plateSummaryAllPositionName = "Plates, All positions";
    internal const string stiffenerSummaryAllPositionName = "Stiffeners, All positions";
    /// <summary>
    /// The result-table properties below only return private fields and are marked XmlIgnore, so
    /// the tables are not serialized through them.
    /// </summary>
    [XmlIgnore]
    public MTable HullGirdStrengthResultsTable { get { return this.hullGirdStrengthResultsTable; } }

    private const string stiffenerFatigueResultAllPositionName = "Fatigue, Stiffeners, All positions";
    [XmlIgnore]
    public MTable HULSResultsTable { get { return this.HULSresultsTable; } }
    [XmlIgnore]
    public MTable EffectiveCrossSectionalDataTable { get { return this.effectiveCrossSectionalDataTable; } }
    [XmlIgnore]
    public MTable GeneralCrossSectionalDataTable { get { return this.generalCrossSectionalDataTable; } }

    [XmlIgnore]
    public MTable U3AxialHogResultsTable { get { return this.u3AxialHogResultsTable; } }

    [XmlIgnore]
    public MTable U3AxialSagResultsTable { get { return this.u3AxialSagResultsTable; } }

    [XmlIgnore]
    public MTable U3ShearResultsTable { get { return this.u3ShearResultsTable; } }
    [XmlIgnore]
    public MTable S3AxialHogResultsTable { get { return this.s3AxialHogResultsTable; } }

    [XmlIgnore]
    public MTable S3AxialSagResultsTable { get { return this.s3AxialSagResultsTable; } }

    [XmlIgnore]
    public MTable S3ShearResultsTable { get { return this.s3ShearResultsTable; } }
    [XmlIgnore]
    public MTable CurvedAxialHogResultsTable { get { return this.curvedAxialHogResultsTable; } }

    [XmlIgnore]
    public MTable CurvedAxialSagResultsTable { get { return this.curvedAxialSagResultsTable; } }

    [XmlIgnore]
    public MTable CurvedShearResultsTable { get { return this.curvedShearResultsTable; } }

    [XmlIgnore]
    public MTable CN301AxialHogResultsTableP { get { return this.CN301AxialHogResultsTable; } }

    [XmlIgnore]
    public MTable CN301AxialSagResultsTableP { get { return this.CN301AxialSagResultsTable; } }

    [XmlIgnore]
    public MTable CrossSectionalData { get { return this.crossSectionalDataTable; } }

    [XmlIgnore]
    public MTable CrossSectionalArea { get { return this.crossSectionalAreaTable; } }

    [XmlIgnore]
    public MTable DBMResultsTable { get { return this.dbmResultsTable; } }

    [XmlIgnore]
    public MTable CompartmentResultsTable { get { return this.compartmentResultsTable; } }

    [XmlIgnore]
    public bool IsFromNEO { get; set; }

    [XmlIgnore]
    public bool IsFromRuleCalculator { get; set; }

    [XmlIgnore]
    public bool DeckCornerOveriddenFromRuleCalculator { get; set; }
    [XmlIgnore]
    public double RuleCalculatorInnerBottomHeightInm { get; set; }
    [XmlIgnore]
    public MTable DblHullBendStressTable { get; set; }

    [XmlIgnore]
    public MTable RelDispAftTable { get { return this._relDispAftTable; } }
    [XmlIgnore]
    public MTable RelDispFwdTable { get { return this._relDispFwdTable; } }
    [XmlIgnore]
    public MTable RelDispCoordTable { get { return this._relDispCoordTable; } }

    //Segments of the cross section grouped by their position codes
    [XmlIgnore]
    public Dictionary<Tuple<MEnumLevel1, MEnumLevel2>, List<MSegment>> SegmentsByPositionCode { get; private set; }

    public MList<MNode> Nodes { get { return this._nodes; } }
    public MList<MCrossFlow> CrossFlows { get { return this._crossFlows; } }
    /// <summary>
    /// Builds a new array on each read, so changing the array does not add or remove panels in
    /// Panels.
    /// </summary>
    public object[] PanelsAsObjectArray
    {
      get
      {

        return this.Panels.GetArrayList().ToArray();
      }
    }

    [global::GALDALOR.ShipRules.Common.RuleInterfaceVisible("Panels", " System.Collections.ArrayList", false, "List of Panels on this Scantlings object")]
    public MList<MPanel> Panels { get { return this._panels; } }
    public MList<MTransversePanel> TransversePanels { get { return this._transversePanels; } }
    public MList<MVehicle> Vehicles { get { return this._vehicles; } }
    [XmlIgnore]
    public MList<MCompartment> Compartments { get { return this._compartments; } }


    //List of stresses saved in a table
    [XmlIgnore]
    public MList<MStatus> StatusList { get { return this._statusList; } set { this._statusList = value; } }
    //If the CrossSection is a Transverse Strength location (like a Bulkhead)
    //the Wall strength if not to be part of the longitudinal strength of CrossSection.
    public bool IsTransverseBulkhead
    {
      get { return this._isTransverseBulkhead; }
      set { this._isTransverseBulkhead = value; }
    }
    public double XPos
    {
      // The stored value keeps full precision and only the getter rounds to one decimal, e.g.
      // 12.34 is returned as 12.3.
      get { return Math.Round(this._xPos, 1); }
      set { this._xPos = value; }
    }

    public MEnumSelectFilter SelectFilter { get { return this._selectFilter; } set { this._selectFilter = value; } }

    //Properties users should use
    [XmlIgnore]
    public bool IsSymmetric
    {
      // Has no storage of its own: both accessors go through IsMirrored, so setting IsSymmetric to
      // true sets IsMirrored to false.
      get { return !this.IsMirrored; }
      set { this.IsMirrored = !value; }
    }
    [XmlIgnore]
    public MPanel GeneralPanel
    {
      get { return _GeneralPanel; }
      set { _GeneralPanel = value; }
    }
    [XmlIgnore]
    public MNode lastNodeInGeneral
    {
      get { return this._lastNodeInGeneral; }
      set { this._lastNodeInGeneral = value; }
    }

    public List<MExtent> Extents
    {
      get { return this._extents; }
      set { _extents = value; }
    }

    #endregion End Fields

    #region Method
    /// <summary>
    /// Rebuilds SegmentsByPositionCode from scratch, so it reflects the segments only as they were
    /// at this call. Each segment is keyed by its (Level1, Level2) pair and, when Level2 is set,
    /// also by (Undefined, Level2). For example, a segment with Level2 defined ends up in two
    /// lists, which lets callers fetch every segment of one Level2 position regardless of Level1.
    /// </summary>
    public void GroupSegmentsByPositionCode()
    {
      SegmentsByPositionCode = new Dictionary<Tuple<MEnumLevel1, MEnumLevel2>, List<MSegment>>();
      List<MSegment> segments = new List<MSegment>();
      CrossSectionUtils.GetCrossSectionSegments(this, segments);
      foreach (MSegment seg in segments)
      {
        Tuple<MEnumLevel1, MEnumLevel2> key = new Tuple<MEnumLevel1, MEnumLevel2>(seg.Level1Position, seg.Level2Position);
        List<MSegment> group;
        // A missing key gets a new empty list, so groups are created lazily in the order segments
        // are met.
        if (!SegmentsByPositionCode.TryGetValue(key, out group))
        {
          group = new List<MSegment>();
          SegmentsByPositionCode.Add(key, group);
        }
        group.Add(seg);

        // Segments with a level 2 position are also grouped by that position alone
        if (seg.Level2Position != MEnumLevel2.Undefined)
        {
          key = new Tuple<MEnumLevel1, MEnumLevel2>(MEnumLevel1.Undefined, seg.Level2Position);
          if (!SegmentsByPositionCode.TryGetValue(key, out group))
          {
            group = new List<MSegment>();
            SegmentsByPositionCode.Add(key, group);
          }
          group.Add(seg);
        }
      }
    }

    /// <summary>
    /// Falls back to the parent's name only when this section has the ScriptId "Undefined", an
    /// empty Name and a named parent. Otherwise it formats "ScriptId - Name (from - to, ...)":
    /// extents 10-20 and 30-40 give "CS1 - Mid (10 - 20, 30 - 40)", and no extents give "CS1 - Mid
    /// ()".
    /// </summary>
    public string GetCrossSectionName()
    {
      if (this.ScriptId == "Undefined" && string.IsNullOrEmpty(this.Name) && _parent != null && !string.IsNullOrEmpty(_parent.Name))
        return _parent.Name;

      StringBuilder name = new StringBuilder();
      name.Append(this.ScriptId);
      name.Append(" - ");
      name.Append(this.Name);
      name.Append(" (");
      int count = 0;
      foreach (MExtent ext in this.Extents)
      {
        if (count > 0)
          name.Append(", ");
        name.Append(ext.FromFrameNo);
        name.Append(" - ");
        name.Append(ext.ToFrameNo);
        count++;
      }
      name.Append(")");
      return name.ToString();
    }

    /// <summary>
    /// Both ScriptIds are lowercased, so "Deck1" matches "DECK1"; the first match in Panels order
    /// is returned.
    /// </summary>
    public MPanel Panel(string scripIDParam)
    {  // A Panel has a specific ScripId, so this function returns the Panel
      //   based on its ScriptId, or NULL
      foreach (MPanel p in this.Panels)
        if (p.ScriptId.ToLower() == scripIDParam.ToLower())
          return p;
      return null;
    }

    /// <summary>
    /// Appends the new extent at the end of Extents, so its index for Extent(int) equals the count
    /// before the call; the frame numbers are stored as given without checking their order.
    /// </summary>
    public MExtent AddExtent(string frameNoAftP, string frameNoFwdP, double yPos)
    {
      __ScriptMethod("AddExtent", frameNoAftP, frameNoFwdP, yPos);
      MExtent ext = new MExtent();

      ext.FromFrameNo = frameNoAftP;
      ext.ToFrameNo = frameNoFwdP;
      ext.YPos = yPos;
      Extents.Add(ext);
      ext.Parent = this;
      __EndScriptMethod();
      return ext;
    }
    /// <summary>
    /// Negative or too-large indices return null instead of throwing.
    /// </summary>
    public MExtent Extent(int iIndex)
    { // Index from 0. An index of 1 means the second extent etc.
      if (iIndex >= 0 && iIndex < Extents.Count)
        return Extents[iIndex];
      return null;
    }
    public void ExtentsClear()
    {
      __ScriptMethod("ExtentsClear");
      Extents.Clear();
      __EndScriptMethod();
    }
    /// <summary>
    /// Adds a node to the CrossSelection.
    /// Node.ScriptId is set automatical to be unique.
    /// </summary>
    /// <param name="node"></param>
    public void AddNode(MNode node)
    {
      // Get a unique ScriptId for the node
      node.ScriptId = GetUniqueScriptID(this.Nodes.GetArrayList(), "Node");
      // The node's Name becomes this cross section's ScriptId, not the node's new ScriptId.
      node.Name = this.ScriptId;
      node.Parent = this;
      this.Nodes.Add(node);
    }

    //As opposed to being unique and having nodes be added in the order they come in
    public void AddNodeWithScriptID(MNode node, string scriptIDP)
    {
      // No uniqueness check is made: a duplicate id is accepted, and GetNode then returns
      // whichever node with that id comes first in Nodes.
      node.ScriptId = scriptIDP;
      node.Name = scriptIDP;
      node.Parent = this;
      this.Nodes.Add(node);
    }
    /// <summary>
    /// Adds a panel to the CrossSection.
    /// Panel.ScriptId is set automatical to be unique.
    /// </summary>
    /// <param name="newPanel"></param>
    /// <param name="scriptID"></param>

    public void AddPanel(MPanel newPanel, string scriptID)
    {
      // Get a unique ScriptId for the new panel
      int a = 1;
      // The base id is first passed through GetUniqueScriptID and then a number starting at 1 is
      // appended. For example, if the base is "Deck" and panels "Deck1" and "Deck2" exist, "Deck1"
      // collides, then "Deck2" collides, and "Deck3" is used.
      scriptID = GetUniqueScriptID(scriptID);
      string tempScriptID = scriptID + a.ToString();
      a++;
      bool flag = true;
      // After each collision the scan restarts at the first panel, so the order of Panels does not
      // matter; the loop ends only when no panel's ScriptId matches ignoring case.
      while (flag == true)
      {
        flag = false;
        foreach (MPanel p in this.Panels)
        {
          if (p.ScriptId.ToLower() == tempScriptID.ToLower())
          {
            tempScriptID = scriptID + a.ToString();
            a++;
            flag = true;
            break;
          }   
        }

      }
      newPanel.ScriptId = tempScriptID;
      newPanel.CrossSection = this;
      this.Panels.Add(newPanel);
    }

    /// <summary>
    /// Passes the update on to every panel in Panels order; the counter runs 1..n only to step the
    /// iterator n times.
    /// </summary>
    public void UpdateAllCurveDistances()
    {
      int i, nPanels;
      MContainerIterator<MPanel> iPanel = Panels.InitIterator();

      nPanels = Panels.GetItemsInContainer();
      for (i = 1; i <= nPanels; i++)
      {
        iPanel.Current().UpdateAllCurveDistances();
        iPanel++;
      }
    }
    /// <summary>
    /// Case-insensitive match on ScriptId; nodes whose ScriptId is null are skipped, and null is
    /// returned when nothing matches or Nodes is null.
    /// </summary>
    public MNode GetNode(string ScriptID)
    {
      if (Nodes != null)
      {
        foreach (MNode node in this.Nodes)
        {
          if (node.ScriptId != null)
          {
            if (node.ScriptId.ToLower() == ScriptID.ToLower())
              return node;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Returns the distance to the chosen object and sets nearestObject, or returns 800 with
    /// nearestObject null when nothing qualifies. The filter picks one of three searches: nodes,
    /// transverse panels, or a search delegated to each panel.
    /// </summary>
    public double SelectObject(MPoint mousePoint, ref MPilotObject nearestObject, MEnumSelectFilter selectFilter)
    {
      nearestObject = null;
      double distLimit = 800;

      if (selectFilter == MEnumSelectFilter.SEL_NODE)
      {
        double dist;
        MNode node = null;

        MContainerIterator<MNode> iNode = this.Nodes.InitIterator();
        int nNodes = this.Nodes.GetItemsInContainer();
        for (int i = 0; i < nNodes; i++)
        {
          node = iNode.Current();
          dist = mousePoint.Distance(node.Y, node.Z);
          // The first node is always taken, so the 800 limit does not apply to nodes: with one
          // node 5000 away, that node is returned with 5000.
          if (i == 0 || dist < distLimit)
          {
            distLimit = dist;
            nearestObject = node;
          }
          iNode++;
        }
      }
      else if (selectFilter == MEnumSelectFilter.SEL_TRANS_PLATE)
      {
        MContainerIterator<MTransversePanel> iTransversePanel = this._transversePanels.InitIterator();
        for (int j = 0; j < this._transversePanels.GetItemsInContainer(); j++)
        {
          MTransversePanel tPanel = iTransversePanel.Current();
          // Any transverse panel containing the point gives distance 0; if several contain it, the
          // last one in the list wins.
          if (tPanel.PointInside(mousePoint))
          {
            distLimit = 0;
            nearestObject = tPanel;
          }
          iTransversePanel++;
        }
      }
      else
      {
        MContainerIterator<MPanel> iPanel = this.Panels.InitIterator();
        int nPanels = this.Panels.GetItemsInContainer();
        for (int i = 1; i <= nPanels; i++)
        {
          MPilotObject tempObject = null;
          double dist = iPanel.Current().SelectObject(mousePoint, ref tempObject, selectFilter);
          // Only a strictly smaller distance replaces the current best, so on a tie the earlier
          // panel's object is kept, and results at 800 or more are ignored.
          if (dist < distLimit)
          {
            distLimit = dist;
            nearestObject = tempObject;
          }
          iPanel++;
        }
      }
      return distLimit;
    }
    /// <summary>
    /// Returns a filter value telling what was removed and sets relatedPanel to the panel the
    /// caller should refresh. SEL_SEGMENT means a segment went, SEL_ALL means its panel became
    /// empty and was detached, SEL_NODE means a node went, and SEL_NONE means nothing changed or
    /// the type is not handled.
    /// </summary>
    public MEnumSelectFilter DeleteObject(MPilotObject objectToDelete, ref MPanel relatedPanel, bool SilentMode)
    {
      MEnumSelectFilter selection = MEnumSelectFilter.SEL_NONE;
      relatedPanel = null;
      if (objectToDelete == null)
      {
        return selection;
      }

      // The exact-type comparison means objects of classes derived from MSegment or MNode fall
      // through to SEL_NONE.
      if (objectToDelete.GetType() == typeof(MSegment))
      {
        MSegment segment = (MSegment)objectToDelete;
        MPanel panel = segment.Panel;
        relatedPanel = panel;
        // The end nodes are read before removal because the segment is gone afterwards and its
        // nodes are checked for orphaning below.
        MNode startNode = segment.StartNode;
        MNode endNode = segment.EndNode;

        // An end segment can be removed directly, as the panel stays one connected chain.
        if (segment == panel.StartSegment || segment == panel.EndSegment)
        {
          objectToDelete.Remove();
          selection = MEnumSelectFilter.SEL_SEGMENT;
        }
        else
        {
          // A segment in the middle of the panel splits the panel in two
          MPanel splitPanel = panel.SplitAtSegment(this, segment);
          // If splitting fails, nothing is removed and SEL_NONE is returned, but relatedPanel
          // still holds the original panel.
          if (splitPanel == null)
          {
            return selection;
          }
          objectToDelete.Remove();
          relatedPanel = splitPanel;
          selection = MEnumSelectFilter.SEL_SEGMENT;
        }

        // Nodes that no longer belong to any segment are detached from the section.
        if (startNode != null && startNode.Segments.GetItemsInContainer() <= 0)
        {
          this.Nodes.Detach(startNode);
        }
        if (endNode != null && endNode.Segments.GetItemsInContainer() <= 0)
        {
          this.Nodes.Detach(endNode);
        }

        // A panel left without segments is detached and no related panel is reported; otherwise
        // its curve distances are recomputed after the removal.
        if (panel.Segments.GetItemsInContainer() <= 0)
        {
          this.Panels.Detach(panel);
          selection = MEnumSelectFilter.SEL_ALL;
          relatedPanel = null;
        }
        else
        {
          panel.updateCurveDistance();
        }
      }

      else if (objectToDelete.GetType() == typeof(MNode))
      {
        MNode node = (MNode)objectToDelete;
        bool deleted = false;
        int nSegs = node.Segments.GetItemsInContainer();
        // A free node is simply detached; nodes with one, three or more segments are never deleted
        // here.
        if (nSegs <= 0)
        {
          this.Nodes.Detach(node);
          selection = MEnumSelectFilter.SEL_NODE;
          relatedPanel = null;
          deleted = true;
        }
        else if (nSegs == 2)
        {
          // Two segments meeting in the node are merged when they continue each other
          MContainerIterator<MSegment> iSegs = node.Segments.InitIterator();
          MSegment firstSeg = iSegs.Current();
          iSegs++;
          MSegment secondSeg = iSegs.Current();
          relatedPanel = firstSeg.Panel;
          // Merging needs both segments in the same panel with equal radius and rotation
          // direction, and the first segment's end orientation equal to the second's start
          // orientation. Which segment counts as first depends on the order of node.Segments.
          if (firstSeg.Panel == secondSeg.Panel && firstSeg.Radius == secondSeg.Radius &&
              firstSeg.RotationDirection == secondSeg.RotationDirection &&
              MUtil.compare(firstSeg.OrientationAtEnd(), "==", secondSeg.OrientationAtStart()))
          {
            firstSeg.EndNode = secondSeg.EndNode;
            if (firstSeg.Form == MEnumForm.Circular)
            {
              // For circular segments the sector angles add, e.g. 30 and 45 degrees give one
              // 75-degree arc.
              firstSeg.SectorAngle += secondSeg.SectorAngle;
            }
            secondSeg.Remove();
            this.Nodes.Detach(node);
            selection = MEnumSelectFilter.SEL_NODE;
            deleted = true;
          }
        }

        // selection is already SEL_NONE whenever nothing was deleted, so SilentMode only decides
        // whether relatedPanel keeps the first segment's panel in the two-segment case.
        if (!deleted && !SilentMode)
        {
          selection = MEnumSelectFilter.SEL_NONE;
          relatedPanel = null;
        }
      }
      
      else
      {
        selection = MEnumSelectFilter.SEL_NONE;
      }
      return selection;
    }

    /// <summary>
    /// Tries the shell position types in a fixed order, each with Level2 Undefined, and returns the
    /// first panel found; null when none of them occurs.
    /// </summary>
    public MPanel GetOuterShell()
    {
      MPanel foundPanel = null;

      bool found = this.FindPanelByType(MEnumLevel1.SHELL, MEnumLevel2.Undefined, ref foundPanel);
      if (!found)
      {
        found = this.FindPanelByType(MEnumLevel1.SHELL_DBL_SIDE, MEnumLevel2.Undefined, ref foundPanel);
      }
      if (!found)
      {
        found = this.FindPanelByType(MEnumLevel1.SHELL_DBL_BTTM, MEnumLevel2.Undefined, ref foundPanel);
      }
      if (!found)
      {
        found = this.FindPanelByType(MEnumLevel1.SHELL_TOP_SIDE, MEnumLevel2.Undefined, ref foundPanel);
      }
      if (!found)
      {
        found = this.FindPanelByType(MEnumLevel1.SHELL_DBL_SIDE_TRA, MEnumLevel2.Undefined, ref foundPanel);
      }
      if (!found)
      {
        found = FindPanelByType(MEnumLevel1.OUTER_SIDE, MEnumLevel2.Undefined, ref foundPanel); // Parent shell panel(I.e. the panel with no parent). Not all cross sections have it. Select it by 'OuterSide' ShellType
      }
      return foundPanel;

    }

    /// <summary>
    /// Returns the first panel in Panels order with a segment at INNERBOTT and Level2 Undefined, or
    /// null; segments with any other Level2 value do not count.
    /// </summary>
    public MPanel GetInnerBottom()
    {
      MPanel foundPanel = null;

      this.FindPanelByType(MEnumLevel1.INNERBOTT, MEnumLevel2.Undefined, ref foundPanel);

      return foundPanel;

    }

    /// <summary>
    /// Same search as GetInnerBottom, for LONGBHD segments.
    /// </summary>
    public MPanel GetInnerSide()
    {
      MPanel foundPanel = null;

      this.FindPanelByType(MEnumLevel1.LONGBHD, MEnumLevel2.Undefined, ref foundPanel);

      return foundPanel;

    }
    /// <summary>
    /// Same search, for DECK segments with Level2 Undefined.
    /// </summary>
    public MPanel GetInnerDeck()
    {
      MPanel foundPanel = null;

      this.FindPanelByType(MEnumLevel1.DECK, MEnumLevel2.Undefined, ref foundPanel);

      return foundPanel;

    }
    /// <summary>
    /// Same search, for INNERSHELL segments.
    /// </summary>
    public MPanel GetTopSideTank()
    {
      MPanel foundPanel = null;

      this.FindPanelByType(MEnumLevel1.INNERSHELL, MEnumLevel2.Undefined, ref foundPanel);

      return foundPanel;
    }


    /// <summary>
    /// Returns a new list holding the same panel objects in Panels order.
    /// </summary>
    public MList<MPanel> GetAllPanels()
    {
      MList<MPanel> panelList = new MList<MPanel>();

      int i, nPanels;
      MPanel panel;
      MContainerIterator<MPanel> iPanels = this._panels.InitIterator();
      nPanels = this._panels.GetItemsInContainer();
      for (i = 1; i <= nPanels; i++)
      {
        panel = iPanels.Current();
        panelList.Add(panel);
        iPanels++;
      }
      return panelList;
    }

    /// <summary>
    /// Clearing panelFound first makes FindNextPanelByType search from the first panel, so this
    /// returns the first match.
    /// </summary>
    public bool FindPanelByType(MEnumLevel1 level1Pos, MEnumLevel2 level2Pos, ref MPanel panelFound)
    {
      panelFound = null;
      return this.FindNextPanelByType(level1Pos, level2Pos, ref panelFound);
    }

    /// <summary>
    /// Resumable search: panelFound is the last hit, and the search continues from the panel after
    /// it, matching a segment whose Level1 and Level2 both equal the requested ones. For example,
    /// with panels A (match), B and C (match), a call with null gives A, a call with A gives C, and
    /// a call with C gives null and false. If panelFound is not in Panels, no panel is ever
    /// checked.
    /// </summary>
    public bool FindNextPanelByType(MEnumLevel1 level1Pos, MEnumLevel2 level2Pos, ref MPanel panelFound)
    {
      bool found = false;
      bool exit = false;
      bool lookFlag = false;

      MList<MSegment> segs;
      MContainerIterator<MSegment> iSegs;
      MPanel panel = null;
      MSegment seg;
      // lookFlag says whether checking has started; it is true from the start only for a fresh
      // search.
      if (panelFound == null) lookFlag = true;
      MContainerIterator<MPanel> iPanels = this.Panels.InitIterator();
      for (int i = 1; i <= this.Panels.GetItemsInContainer() && !exit; i++)
      {
        panel = iPanels.Current();
        if (lookFlag)
        {
          segs = panel.Segments;
          iSegs = segs.InitIterator();
          int nSegs = segs.GetItemsInContainer();
          for (int j = 0; j < nSegs && !exit; j++)
          {
            seg = iSegs.Current();
            if (level1Pos == seg.Level1Position && level2Pos == seg.Level2Position)
            {
              exit = true;
              panelFound = panel;
              found = true;
            }
            iSegs++;
          }
        }
        // Reaching the previous hit switches checking on, so checking starts with the next panel.
        if (panel == panelFound)
        {
          lookFlag = true;
        }
        iPanels++;
      }
      // On failure panelFound is reset to null, which also ends the calling loops in the height
      // queries.
      if (!exit)
        panelFound = null;
      return found;
    }

    /// <summary>
    /// Returns the inner-bottom height at y, or -1 when no inner-bottom segment spans y. A spanning
    /// segment whose vertical-line intersection yields CIRX0A or CIRX0B gives 0, not -1.
    /// </summary>
    public double InnerBottomAt(double y)
    {
      double heightDP = 0;
      MSegment pInnerBottSegment = null;
      if (InnerBottomAt(y, ref heightDP, ref pInnerBottSegment))
      {
        return heightDP;
      }

      return -1;
    }
    /// <summary>
    /// Walks inner-bottom panels one after another via FindNextPanelByType and stops at the first
    /// INNERBOTT segment whose node Y range contains y, bounds included. Returns true once such a
    /// segment is found, even if the intersection then yields no height.
    /// </summary>
    public bool InnerBottomAt(double y, ref double hInnerBottom, ref MSegment pInnerBottSegment)
    {
      bool exit;
      bool found;
      double y1, y2;
      MPanel panel = null;
      MContainerIterator<MSegment> iSegs;
      MNode stN, enN;
      MPoint pt1 = new MPoint();
      MPoint pt2 = new MPoint();

      exit = false;
      found = false;
      hInnerBottom = 0;
      pInnerBottSegment = null;
      while (!exit)
      {
        // Each successful call moves panel to the next matching panel, and a failed call ends the
        // loop, so every panel is visited at most once.
        if (this.FindNextPanelByType(MEnumLevel1.INNERBOTT, MEnumLevel2.Undefined, ref panel))
        {
          iSegs = panel.Segments.InitIterator();
          int nSegs = panel.Segments.GetItemsInContainer();
          for (int j = 0; (j < nSegs) && (!exit); iSegs++, j++)
          {
            MSegment seg = iSegs.Current();
            // Panels are chosen by a segment with Level2 Undefined, but here only Level1 is
            // checked, so other segments of the same panel count too.
            if (seg.Level1Position == MEnumLevel1.INNERBOTT)
            {
              stN = seg.StartNode;
              enN = seg.EndNode;
              y1 = stN.Y;
              y2 = enN.Y;
              // The range test uses min and max of the two node Y values, so segment direction
              // does not matter: a segment from Y=6 to Y=2 contains y=4.
              if (MUtil.compare(y, ">=", Math.Min(y1, y2)) && MUtil.compare(y, "<=", Math.Max(y1, y2)))
              {
                found = true;
                exit = true;
                MEnumIntersect res = seg.cirxLine(MEnumLineDirection.Vertical, y, ref pt1, ref pt2);
                // With CIRX0A or CIRX0B the height stays 0 and the segment stays null although
                // found is true; otherwise the first intersection point gives the height.
                switch (res)
                {
                  case MEnumIntersect.CIRX0A:
                  case MEnumIntersect.CIRX0B:
                    break;
                  default:
                    hInnerBottom = pt1.Z;
                    pInnerBottSegment = seg;
                    break;
                }
              }
            }
          }
        }
        else
        {
          exit = true;
        }
      }

      return found;
    }
    /// <summary>
    /// Same walk as InnerBottomAt, for BOTTOM_SIDE_TANK panels and segments, giving the Z of the
    /// first segment whose Y range contains y.
    /// </summary>
    public bool LowerStoolTankTopAt(double y, ref double hLowerStoolTankTop, ref MSegment LowerStoolTankTopSegment)
    {
      bool exit;
      bool found;
      double y1, y2;
      MPanel panel = null;
      MContainerIterator<MSegment> iSegs;
      MNode stN, enN;
      MPoint pt1 = new MPoint();
      MPoint pt2 = new MPoint();

      exit = false;
      found = false;
      hLowerStoolTankTop = 0;
      LowerStoolTankTopSegment = null;
      while (!exit)
      {
        if (this.FindNextPanelByType(MEnumLevel1.BOTTOM_SIDE_TANK, MEnumLevel2.Undefined, ref panel))
        {
          iSegs = panel.Segments.InitIterator();
          int nSegs = panel.Segments.GetItemsInContainer();
          for (int j = 0; (j < nSegs) && (!exit); iSegs++, j++)
          {
            MSegment seg = iSegs.Current();
            if (seg.Level1Position == MEnumLevel1.BOTTOM_SIDE_TANK)
            {
              stN = seg.StartNode;
              enN = seg.EndNode;
              y1 = stN.Y;
              y2 = enN.Y;
              if (MUtil.compare(y, ">=", Math.Min(y1, y2)) && MUtil.compare(y, "<=", Math.Max(y1, y2)))
              {
                found = true;
                exit = true;
                MEnumIntersect res = seg.cirxLine(MEnumLineDirection.Vertical, y, ref pt1, ref pt2);
                switch (res)
                {
                  case MEnumIntersect.CIRX0A:
                  case MEnumIntersect.CIRX0B:
                    break;
                  default:
                    hLowerStoolTankTop = pt1.Z;
                    LowerStoolTankTopSegment = seg;
                    break;
                }
              }
            }
          }
        }
        else
        {
          exit = true;
        }
      }

      return found;
    }
		/// <summary>
		/// Same walk as InnerBottomAt, for DECK_TRIPPING_BRACKET_TANK panels and segments; true
		/// with a 0 height and null segment when the intersection yields CIRX0A or CIRX0B.
		/// </summary>
		public bool UpperStoolTankBottomAt(double y, ref double hUpperStoolTankBottom, ref MSegment UpperStoolTankBottomSegment)
		{
			bool exit;
			bool found;
			double y1, y2;
			MPanel panel = null;
			MContainerIterator<MSegment> iSegs;
			MNode stN, enN;
			MPoint pt1 = new MPoint();
			MPoint pt2 = new MPoint();

			exit = false;
			found = false;
			hUpperStoolTankBottom = 0;
			UpperStoolTankBottomSegment = null;
			while (!exit)
			{
				if (this.FindNextPanelByType(MEnumLevel1.DECK_TRIPPING_BRACKET_TANK, MEnumLevel2.Undefined, ref panel))
				{
					iSegs = panel.Segments.InitIterator();
					int nSegs = panel.Segments.GetItemsInContainer();
					for (int j = 0; (j < nSegs) && (!exit); iSegs++, j++)
					{
						MSegment seg = iSegs.Current();
						if (seg.Level1Position == MEnumLevel1.DECK_TRIPPING_BRACKET_TANK)
						{
							stN = seg.StartNode;
							enN = seg.EndNode;
							y1 = stN.Y;
							y2 = enN.Y;
							if (MUtil.compare(y, ">=", Math.Min(y1, y2)) && MUtil.compare(y, "<=", Math.Max(y1, y2)))
							{
								found = true;
								exit = true;
								MEnumIntersect res = seg.cirxLine(MEnumLineDirection.Vertical, y, ref pt1, ref pt2);
								switch (res)
								{
									case MEnumIntersect.CIRX0A:
									case MEnumIntersect.CIRX0B:
										break;
									default:
										hUpperStoolTankBottom = pt1.Z;
										UpperStoolTankBottomSegment = seg;
										break;
								}
							}
						}
					}
				}
				else
				{
					exit = true;
				}
			}

			return found;
		}

		#endregion Method
	}
}
