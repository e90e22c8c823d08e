/*
 * Routes the cross-section editing actions of the hull model through one object. Most public
 * handlers build a command object, fill it from the shared CrossSectionComponent, its ship and the
 * caller's input, and usually add it to the inherited CommandList for undo. Most also write the
 * command to a per-extent script journal named from the journal path and the current extent's
 * ScriptId, then run it when CanExecute allows. The current extent, cross section, panel,
 * selection list and open script command are shared between handlers, so most calls need an extent
 * to be current and a journal path to be set first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

using GALDALOR.Nauticus.Hull.Model;


using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CrossSection.Commands;

using GALDALOR.Nauticus.Hull.CrossSection;
using System.IO;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
  /// <summary>
  /// Commands added to the inherited CommandList form the undo list, and RedoList receives entries
  /// created by CreateSimpleScriptUndo. Nearly every journalizing handler builds its file name as
  /// _journalPath + CurrentCrossSectionExtent.ScriptId + ".js", so with journalizing on, such a
  /// handler throws a NullReferenceException when no extent is current.
  /// </summary>
  public class CommandCollectionCS : HullCommandCollection
  {
    #region Events

    /// <summary>
    /// All ten delegate types share the (object, EventArgs) shape. The events carry no payload, so
    /// a handler can read what it needs only from the sender or from this collection's public
    /// state.
    /// </summary>
    public delegate void ModelChangedEventHandler(object sender, System.EventArgs e);
    public delegate void ObjectsInTankPlanSelectedEventHandler(object sender, System.EventArgs e);
    public delegate void RegenerateTankPlanEventHandler(object sender, System.EventArgs e);
    public delegate void RegenerateTankPlanGridsEventHandler(object sender, System.EventArgs e);
    public delegate void SelectObjectEventHandler(object sender, System.EventArgs e);
    public delegate void SelectPanelButtonEventHandler(object sender, System.EventArgs e);
    public delegate void SelectedExtentInGridChangedEventHandler(object sender, System.EventArgs e);
    public delegate void SelectedExtentInTankPlanChangedEventHandler(object sender, System.EventArgs e);
    public delegate void TableInfoChangedEventHandler(object sender, System.EventArgs e);
    public delegate void TankPlanFilterChangedEventHandler(object sender, System.EventArgs e);

    #endregion Events

    /// <summary>
    /// Component whose ship, extent lists, error list and x position the handlers read. Nearly
    /// every handler dereferences it, so it has to be assigned before the first handler call.
    /// </summary>
    private CrossSectionComponent _csComponent;
    /// <summary>
    /// Current extent. Its ScriptId names the journal file for most handlers. CreateCrossSection,
    /// CreateTransverseBulkheadCrossSection and the two XML imports overwrite it, and ResetCurrent
    /// clears it.
    /// </summary>
    private MCrossSectionExtent _currentCrossSectionExtent;
    private MCrossSection _currentCrossSection;
    /// <summary>
    /// CreateCrossSection sets the reference cross section to whatever cross section is current
    /// after its command has run.
    /// </summary>
    private MCrossSectionExtent _referenceCrossSectionExtent;
    private MCrossSection _referenceCrossSection;
    private MPanel _currentPanel;
    /// <summary>
    /// Concatenated directly with a ScriptId and an extension, so any directory separator must
    /// already be part of this value. CreateCrossSection and CreateCrossSectionExtent throw when it
    /// is null or empty.
    /// </summary>
    private string _journalPath;
    private VesselGeometry _currentVesselGeometry;
    /// <summary>
    /// Script command that is open between StartScript and EndScript. EndScript sets it back to
    /// null.
    /// </summary>
    private ScriptCommand _currentScriptCommand;
    private MEnumSelectFilterGUI _selectFilter;
    private MEnumSelectFilter _tankplanFilter;
    private MSegment _currentSegment;
    /// <summary>
    /// CreateLongitudinals sets this to the IdNext value its command reports, or to 1 when reading
    /// IdNext throws.
    /// </summary>
    private int _nextStiffenerId;

    /// <summary>
    /// Per-extent command collections that GetCommandCollectionExtent searches by their current
    /// extent.
    /// </summary>
    private List<CommandCollectionCS> _commandsExtents = new List<CommandCollectionCS>();

    // boolean for when to record what we are doing
    private bool _bDoJournalize = true;

    // The first Undo line in the recorded script
    private int _firstUndoLineInScript = 2;

    /// <summary>
    /// Look if we should put command in regular Undo collection
    /// </summary>
    public bool AddToCommandList = true;

    /// <summary>
    /// Create the 2 level Undo/Redo collection
    /// </summary>
    public BindingList<HullCommandBase> RedoList = new BindingList<HullCommandBase>();

    public List<CCompartmentNameEntry> CompartmentNamesToUpdate = new List<CCompartmentNameEntry>();

    /// <summary>
    /// Each entry pairs an object, or in some cases a ScriptId string, with its EnumSelectType.
    /// GetSelectedCompartmentIDs, GetSelectedNode and CreateLongitudinals read these entries, and
    /// SelectNode clears the list.
    /// </summary>
    private List<MSelectEntry> _selectedObjects = new List<MSelectEntry>();

    #region Properties

    private MCrossSection checkedCrossSection;

    /// <summary>
    /// Sets the value for CheckedCrossSection.
    /// </summary>
    public MCrossSection CheckedCrossSection
    {
      get { return checkedCrossSection; }
      set { checkedCrossSection = value; }
    }

    /// <summary>
    /// Notify the world (TableInfo and StructuralModel) that the selected object has changed
    /// </summary>
    public event SelectObjectEventHandler SelectObject;

    /// <summary>
    /// Raises SelectObject with the selected object itself as the sender. When no handler has
    /// subscribed, the null check skips the call.
    /// </summary>
    public virtual void NotifySelectObject(Object obj)
    {
      if (SelectObject != null)
      {
        SelectObject(obj, new System.EventArgs());
      }
    }

    /// <summary>
    /// Notify the world (The Handler) that the Select Panel, Select section, drawn graphic picture has changed
    /// </summary>
    public event SelectPanelButtonEventHandler SelectPanelButton;

    /// <summary>
    /// The button value travels as the sender argument, not this collection, so a subscriber has to
    /// read the button from the sender.
    /// </summary>
    public virtual void NotifySelectButton(Object buttonEnum)
    {
      if (SelectPanelButton != null)
      {
        SelectPanelButton(buttonEnum, new System.EventArgs());
      }
    }

    /// <summary>
    /// Notify the world (TableInfo and StructuralModel) that the objects in tankplan selection has changed
    /// </summary>
    public event ObjectsInTankPlanSelectedEventHandler ObjectsInTankPlanSelected;

    /// <summary>
    /// Passes the caller's sender on unchanged. The parameterless Notify methods below pass this
    /// collection as the sender instead.
    /// </summary>
    public virtual void NotifyObjectsInTankPlanSelected(object sender)
    {
      if (ObjectsInTankPlanSelected != null)
      {
        ObjectsInTankPlanSelected(sender, new System.EventArgs());
      }
    }

    /// <summary>
    /// Notify the world that the TableInfo input has been changed
    /// </summary>
    public event TableInfoChangedEventHandler TableInfoChanged;

    /// <summary>
    /// Like the other parameterless notifiers, this raises its event with this collection as the
    /// sender and empty arguments, and does nothing when there are no subscribers.
    /// </summary>
    public void NotifyTableInfoChanged()
    {
      if (TableInfoChanged != null)
      {
        TableInfoChanged(this, new System.EventArgs());
      }
    }

    /// <summary>
    /// Notify the world that the structral model has been changed
    /// so the form must update it self
    /// </summary>
    public event ModelChangedEventHandler ModelChanged;

    /// <summary>
    /// MoveNode also raises this event, after a node move that has passed CanExecute.
    /// </summary>
    public void NotifyModelChanged()
    {
      if (ModelChanged != null)
      {
        ModelChanged(this, new System.EventArgs());
      }
    }

    /// <summary>
    /// Notify the world that the TankPlan Needs to be regenerated!
    /// with the new filter
    /// </summary>
    public event RegenerateTankPlanEventHandler RegenerateTankPlan;

    public void NotifyRegenerateTankPlan()
    {
      if (RegenerateTankPlan != null)
      {
        RegenerateTankPlan(this, new System.EventArgs());
      }
    }

    /// <summary>
    /// Notify the world that the TankPlan Needs to be regenerated!
    /// with the new filter
    /// </summary>
    public event RegenerateTankPlanGridsEventHandler RegenerateTankPlanGrids;

    public void NotifyRegenerateTankPlanGrids()
    {
      if (RegenerateTankPlanGrids != null)
      {
        RegenerateTankPlanGrids(this, new System.EventArgs());
      }
    }

    /// <summary>
    /// Notify the world that the tank plan filter has been changed in the SideView or CSView
    /// </summary>
    public event TankPlanFilterChangedEventHandler TankPlanFilterChanged;

    public void NotifyTankPlanFilterChanged()
    {
      if (TankPlanFilterChanged != null)
      {
        TankPlanFilterChanged(this, new System.EventArgs());
      }
    }

    /// <summary>
    /// Notify the world that the selected extent in the grid has changed
    /// A handler has to be implemented in the structural model wrapper to
    /// regenerate the tankplan grids and change tabpage of tankplan
    /// </summary>
    public event SelectedExtentInGridChangedEventHandler SelectedExtentInGridChanged;

    public void NotifySelectedExtentInGridChanged()
    {
      if (SelectedExtentInGridChanged != null)
      {
        SelectedExtentInGridChanged(this, new System.EventArgs());
      }
    }

    /// <summary>
    /// Notify the world that the selected extent in the tankplan has changed
    /// A handler has to be implemented in the structural model wrapper to
    /// regenerate mass distribution presentation
    /// </summary>
    public event SelectedExtentInTankPlanChangedEventHandler SelectedExtentInTankPlanChanged;

    public void NotifySelectedExtentInTankPlanChanged()
    {
      if (SelectedExtentInTankPlanChanged != null)
      {
        SelectedExtentInTankPlanChanged(this, new System.EventArgs());
      }
    }

    public CrossSectionComponent CSComponent
    {
      get { return _csComponent; }
      set { _csComponent = value; }
    }

    public MCrossSectionExtent CurrentCrossSectionExtent
    {
      get { return _currentCrossSectionExtent; }
      set { _currentCrossSectionExtent = value; }
    }

    /// <summary>
    /// Searches linearly and compares each entry's CurrentCrossSectionExtent with ==. Returns the
    /// first match, or null when nothing matches, including when the list is empty.
    /// </summary>
    public CommandCollectionCS GetCommandCollectionExtent(MCrossSectionExtent extent)
    {
      foreach (CommandCollectionCS ex in this._commandsExtents)
      {
        if (ex.CurrentCrossSectionExtent == extent)
        {
          return ex;
        }
      }
      return null;
    }

    public MCrossSection CurrentCrossSection
    {
      get { return _currentCrossSection; }
      set { _currentCrossSection = value; }
    }

    public MCrossSectionExtent ReferenceCrossSectionExtent
    {
      get { return _referenceCrossSectionExtent; }
      set { _referenceCrossSectionExtent = value; }
    }

    public MCrossSection ReferenceCrossSection
    {
      get { return _referenceCrossSection; }
      set { _referenceCrossSection = value; }
    }

    public MPanel CurrentPanel
    {
      get { return _currentPanel; }
      set { _currentPanel = value; }
    }

    public MSegment CurrentSegment
    {
      get { return this._currentSegment; }
      set { this._currentSegment = value; }
    }

    public int NextStiffenerId
    {
      get { return this._nextStiffenerId; }
      set { this._nextStiffenerId = value; }
    }

    public bool DoJournalize
    {
      get { return _bDoJournalize; }
      set { _bDoJournalize = value; }
    }

    public string JournalPath
    {
      get { return _journalPath; }
      set { _journalPath = value; }
    }

    public List<MSelectEntry> SelectedObjects
    {
      get { return _selectedObjects; }
      set { _selectedObjects = value; }
    }

    public VesselGeometry CurrentVesselGeometry
    {
      get { return this._currentVesselGeometry; }
      set { this._currentVesselGeometry = value; }
    }
    #endregion Properties

    /// <summary>
    /// Appends without checking for duplicates, so selecting the same object twice gives two
    /// entries. GetSelectedCompartmentIDs removes such duplicates from its own result.
    /// </summary>
    public void AddSelected(Object selected, EnumSelectType selectFilter)
    {
      MSelectEntry SelectedObject = new MSelectEntry();
      SelectedObject.Selected = selected;
      SelectedObject.Filter = selectFilter;
      this.SelectedObjects.Add(SelectedObject);
    }

    /// <summary>
    /// Read Absolute File, Execute all commands in the undo-stack, then push it to the redo-stack
    /// </summary>
    public bool CreateSimpleScriptUndo()
    {
      // Replays the current extent's journal in reverse through SimpleScriptUndo, so
      // CurrentCrossSectionExtent must be set before this is called.
      SimpleScriptUndo simpleScriptUndo = new SimpleScriptUndo(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      bool result = simpleScriptUndo.UnExecute();
      // The undo command goes onto RedoList whatever UnExecute returned, and that result is what
      // the method finally returns.
      RedoList.Add(simpleScriptUndo);
      // did Load opt on 12.04.2010 after problems with redo that did not redo the right thing
      _csComponent.LoadCrossectionExtentsOpt(true);
      return result;
    }

    /// <summary>
    /// Collects the ScriptIds of selected compartments and, for each selected cell, the id of the
    /// compartment that owns it, with no duplicates. Compartment entries hold either a ScriptId
    /// string or an MCompartment. Cell entries hold either a numeric id string or an MCell.
    /// Example: entries (Compartment, "17") and (Cell, "305"), where cell 305 belongs to
    /// compartment 17, give the single result "17". Entries with any other filter are ignored.
    /// </summary>
    public List<string> GetSelectedCompartmentIDs()
    {
      List<string> cellScriptIDs = new List<string>();
      // look for selected compartments and cells
      foreach (MSelectEntry entry in _selectedObjects)
      {
        if (entry.Filter == EnumSelectType.Compartment)
        {
          // This is an exact type test. A string entry is taken as the ScriptId itself. Any other
          // value is cast to MCompartment, which throws InvalidCastException if it is not one.
          if (entry.Selected.GetType() == typeof(string))
          {
            if (!cellScriptIDs.Contains((string)entry.Selected))
            {
              cellScriptIDs.Add((string)entry.Selected);
            }
          }
          else
          {
            if (!cellScriptIDs.Contains(((MCompartment)entry.Selected).ScriptId))
            {
              cellScriptIDs.Add(((MCompartment)entry.Selected).ScriptId);
            }
          }
        }
        else if (entry.Filter == EnumSelectType.Cell)
        {
          MCell3D cell = null;
          string scriptID;
          if (entry.Selected.GetType() == typeof(string))
          {
            scriptID = (string)entry.Selected;
          }
          else
          {
            MCell cell2D = (MCell)entry.Selected;
            scriptID = cell2D.ScriptId;
          }
          // Cells whose id is the placeholder "Undefined" or empty are skipped. Any other id must
          // parse as an integer, otherwise Convert.ToInt32 throws FormatException.
          if (scriptID != "Undefined" && scriptID != "")
          {
            int cellID = Convert.ToInt32(scriptID);

            // The first extent that finds the CSIS id wins. If no extent finds it, cell stays null
            // and the entry adds nothing.
            foreach (MCrossSectionExtent crossSectionExtent in _csComponent.CrossSectionExtents)
            {
              cell = crossSectionExtent.GetCellByCSISId(cellID);
              if (cell != null)
              {
                break;
              }
            }
          }
          if (cell != null)
          {
            // For cells, the result holds the compartment's CSISCompID as a string. That is why it
            // can be compared with the compartment ScriptIds already in the same list.
            string compID = cell.Compartment.CSISCompID.ToString();
            if (!cellScriptIDs.Contains(compID))
            {
              cellScriptIDs.Add(compID);
            }
          }
        }
      }
      return cellScriptIDs;
    }

    /// <summary>
    /// Clears the extent, cross section and panel, but leaves the reference cross section, segment
    /// and selection list as they are. Journalizing handlers then fail until an extent is current
    /// again.
    /// </summary>
    public void ResetCurrent()
    {
      _currentCrossSectionExtent = null;
      _currentCrossSection = null;
      _currentPanel = null;
    }

    public MEnumSelectFilterGUI SelectFilter
    {
      get { return _selectFilter; }
      set { _selectFilter = value; }
    }

    public MEnumSelectFilter TankPlanFilter
    {
      get { return _tankplanFilter; }
      set { _tankplanFilter = value; }
    }

    #region Handlers

    /// <summary>
    /// Handler for creating a cross section
    /// </summary>
    public object CreateCrossSection(object extobj, string scriptIDP)
    {
      // A null extent returns a boxed false rather than a cross section, so callers have to check
      // the type of the returned object.
      if (extobj == null)
      {
        return false;
      }
      // Checked before any state changes, so a missing journal path leaves the current extent
      // untouched.
      if (string.IsNullOrEmpty(_journalPath))
      {
        throw new MelvenixException("Program error. Path to journal files not defined.");
      }
      MCrossSectionExtent extent = (MCrossSectionExtent)extobj;
      // The extent must become current first because the journal file name below is built from it.
      CurrentCrossSectionExtent = extent;
      CreateCrossSection cs = new CreateCrossSection();
      cs.ScriptID = scriptIDP;
      cs.Component = _csComponent;
      // New cross sections start at x = 0. CreateTransverseBulkheadCrossSection instead takes its
      // x position from the caller.
      cs.X_Pos = 0;
      CommandList.Add(cs);

      if (cs.CanExecute())
      {
        cs.Execute();
      }
      // Journalized after execution and outside the CanExecute check, so the script line is
      // written even when the command did not run.
      if (_bDoJournalize)
      {
        cs.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      // Whatever cross section is current after the command ran becomes the reference cross
      // section and is also the return value.
      ReferenceCrossSection = CurrentCrossSection;
      return CurrentCrossSection;
    }

    /// <summary>
    /// Finds the cross section whose extents cover xPos. For each MExtent, both frame numbers are
    /// turned into positions with PosOfBulkhead, and the first range where from &lt;= xPos &lt;= to
    /// wins; both bounds count. Example: ranges 0..40 and 40..80 both contain 40, so the one met
    /// first in iteration order is returned. If no range matches, the first cross section of the
    /// first extent that has one is the fallback. The result is null when there are no cross
    /// sections or when ship data is missing.
    /// </summary>
    public MCrossSection FindCrossSectionAtPos(double xPos)
    {
      GeometryBase geom = new GeometryBase();
      geom.Ship = _csComponent.Ship;
      ShipDataDS ds = _csComponent.Ship.ShipData.DataSet;
      // A missing dataset, an empty cross-section position table or a missing principal-data row
      // all leave nothing to measure against, so the method returns null.
      if (ds == null)
      {
        return null;
      }
      if (ds.CCrossSectPositions.Rows.Count <= 0)
      {
        return null;
      }
      // Indexing row 0 throws when the principal-data table is empty, and the catch turns that
      // into a null result.
      try
      {
        ShipDataDS.CVesselPrincipleDataAttr hull = ds.CVesselPrincipleDataAttrTable[0];
      }
      catch
      {
        return null;
      }
      MCrossSection cs = null;
      foreach (MCrossSectionExtent extent in _csComponent.CrossSectionExtents)
      {
        foreach (MCrossSection csFromCollection in extent.CrossSections)
        {
          // Keeps the first cross section seen as the fallback result.
          if (cs == null)
          {
            cs = csFromCollection;
          }
          foreach (MExtent mextent in csFromCollection.Extents)
          {
            double from = geom.PosOfBulkhead(mextent.FromFrameNo);
            double to = geom.PosOfBulkhead(mextent.ToFrameNo);
            if (xPos >= from &&
                  xPos <= to)
            {
              return csFromCollection;
            }
          }
        }
      }
      return cs;
    }

    /// <summary>
    /// Handler for deleting a cross section
    /// </summary>
    public bool DeleteCrossSection(string csP, string cseP)
    {
      // Looks up the extent by ScriptId, first among ordinary extents and then among transverse
      // bulkhead extents, and then looks up the cross section inside it. If either lookup fails,
      // nothing is added, journalized or executed, and false is returned.
      bool result = false;
      DeleteCrossSection cs = new DeleteCrossSection();
      bool found = false;
      foreach (MCrossSectionExtent ext in _csComponent.CrossSectionExtents)
      {
        if (ext.ScriptId == cseP)
        {
          cs.cse = ext;
          found = true;
          break;
        }
      }
      if (!found)
      {
        foreach (MCrossSectionExtent ext in _csComponent.TransBulkheadExtents)
        {
          if (ext.ScriptId == cseP)
          {
            cs.cse = ext;
            found = true;
            break;
          }
        }
      }
      if (found)
      {
        found = false;
        foreach (MCrossSection cse in cs.cse.CrossSections)
        {
          if (cse.ScriptId == csP)
          {
            cs.cs = cse;
            found = true;
            break;
          }
        }
      }
      if (found)
      {
        CommandList.Add(cs);
        // Journalized before execution. The journal goes to the current extent's file, not the
        // file of cseP, so CurrentCrossSectionExtent must be set even when cseP names a different
        // extent.
        if (_bDoJournalize)
        {
          cs.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
        }
        if (cs.CanExecute())
        {
          result = cs.Execute();
        }
      }
      return result;
    }

    /// <summary>
    /// Here the journal file is named from the extent passed in rather than from the current
    /// extent. The command is journalized before it executes.
    /// </summary>
    public bool AlterCrossSection(object cseP, string cs_scriptID, string name)
    {
      if (cseP == null)
      {
        return false;
      }
      MCrossSectionExtent extent = (MCrossSectionExtent)cseP;
      string journalID = extent.ScriptId;
      bool result = false;
      AlterCrossSection cs = new AlterCrossSection();
      cs.cse = extent;
      cs.cs_ScriptID = cs_scriptID;
      cs.name = name;
      CommandList.Add(cs);
      if (_bDoJournalize)
      {
        cs.Journalize(_journalPath + journalID + ".js");
      }
      if (cs.CanExecute())
      {
        result = cs.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating a cross section extent
    /// </summary>
    /// <param name="fromFrameNo"></param>
    /// <param name="toFrameNo"></param>
    public bool CreateCrossSectionExtent(string scriptIDP, string fromFrameNo, string toFrameNo)
    {
      if (string.IsNullOrEmpty(_journalPath))
      {
        throw new MelvenixException("Program error. Path to journal files not defined.");
      }

      bool result = false;

      string tmpJournalpath = _journalPath;
      //Delete the possibly old script with this scriptId
      HullCommandBase.JournalFileDelete(tmpJournalpath + scriptIDP + ".js");
      HullCommandBase.JournalFileDelete(tmpJournalpath + scriptIDP + ".xml");
      // Not added to CommandList, so creating an extent stays outside the undo list. Journalizing
      // here follows the UseSectionScantlingsAsEditor setting (default true), not DoJournalize.
      CreateCrossSectionExtent CSE = new CreateCrossSectionExtent();
      CSE.ScriptID = scriptIDP;
      CSE.Component = _csComponent;
      CSE.FromFrameNo = fromFrameNo;
      CSE.ToFrameNo = toFrameNo;
      if (Misc.GetBoolValueFromConfig("UseSectionScantlingsAsEditor", true))
      {
        CSE.Journalize(_journalPath + scriptIDP + ".js");
      }
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      // The script file for the new id is created after execution, whatever the execution result
      // was.
      _csComponent.CreateScriptFile(scriptIDP);
      return result;
    }

    /// <summary>
    /// Deletes a cross section extent
    /// </summary>
    /// <param name="scriptIDP">ScriptID of cross section extent to delete</param>
    public bool DeleteCrossSectionExtent(string scriptIDP)
    {
      // Searches ordinary extents, then transverse bulkhead extents, then FEA result positions,
      // and stops at the first ScriptId match. If no collection matches, false is returned and
      // nothing changes.
      bool result = false;
      DeleteCrossSectionExtent cs = new DeleteCrossSectionExtent();
      cs.ScriptID = scriptIDP;
      cs.csc = this.CSComponent;
      bool found = false;
      foreach (MCrossSectionExtent ext in _csComponent.CrossSectionExtents)
      {
        if (ext.ScriptId == scriptIDP)
        {
          cs.cse = ext;
          found = true;
          break;
        }
      }
      if (!found)
      {
        foreach (MCrossSectionExtent ext in _csComponent.TransBulkheadExtents)
        {
          if (ext.ScriptId == scriptIDP)
          {
            cs.cse = ext;
            found = true;
            break;
          }
        }
      }
      if (!found)
      {
        foreach (MCrossSectionExtent ext in _csComponent.FeaResultsPositions)
        {
          if (ext.ScriptId == scriptIDP)
          {
            cs.cse = ext;
            found = true;
            break;
          }
        }
      }
      if (found)
      {
        // Walks backwards so the remaining indices stay valid if a deletion shrinks CrossSections.
        // Each cross section is selected first, with the event flag "false", so it is current when
        // DeleteCrossSection runs. Those per-section deletes are journalized and added to
        // CommandList one by one. The extent command itself is neither journalized nor added to
        // CommandList.
        for (int i = cs.cse.CrossSections.Count - 1; i >= 0; i--)
        {
          string thisCS = cs.cse.CrossSections[i].ScriptId;
          this.SelectCrossSection(thisCS, "false");
          this.DeleteCrossSection(thisCS, cs.cse.ScriptId);
        }
        if (cs.CanExecute())
        {
          result = cs.Execute();
        }
      }
      return result;
    }

    /// <summary>
    /// Journalized into the current extent's file before execution. linobj is handed to the command
    /// untyped.
    /// </summary>
    public bool CreateLinearity(object linobj)
    {
      if (linobj == null)
      {
        return false;
      }
      CsisCmdBase geo = new CsisCmdBase();
      geo.Ship = _csComponent.Ship;
      bool result = false;
      CreateLinearity cs = new CreateLinearity();
      cs.CsComponent = _csComponent;
      cs.Ship = _csComponent.Ship;
      cs.Linobj = linobj;
      CommandList.Add(cs);
      if (_bDoJournalize)
      {
        cs.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (cs.CanExecute())
      {
        result = cs.Execute();
      }
      return result;
    }

    /// <summary>
    /// Currently only used for splitting an extent into several parts.
    /// </summary>
    /// <param name="scriptIDP"></param>
    /// <param name="fPos"></param>
    /// <param name="tPos"></param>
    public bool AlterCrossSectionExtent(string scriptIDP, string fPos, string tPos)
    {
      // Works on the current extent and bypasses both CommandList and the journal, so the split is
      // not recorded in the script.
      bool result = false;
      AlterCrossSectionExtent cs = new AlterCrossSectionExtent();
      cs.cse = _currentCrossSectionExtent;
      cs.ScriptID = scriptIDP;
      cs.startX = fPos;
      cs.endX = tPos;
      if (cs.CanExecute())
      {
        result = cs.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating outer shell geometry
    /// </summary>
    public bool CreateOSGeometry(object csobj, string frameStart, string frameEnd)
    {
      if (csobj == null)
      {
        return false;
      }
      CsisCmdBase geo = new CsisCmdBase();
      geo.Ship = _csComponent.Ship;
      // Frame numbers are converted to longitudinal positions and swapped if they arrive reversed,
      // which guarantees posFrameStart <= posFrameEnd below.
      double posFrameStart = geo.PosOfFrameNo(frameStart);
      double posFrameEnd = geo.PosOfFrameNo(frameEnd);
      if (posFrameStart > posFrameEnd)
      {
        double posFrameTMPTMP = posFrameStart;
        posFrameStart = posFrameEnd;
        posFrameEnd = posFrameTMPTMP;
      }
      // TAP is the TopF_Position attribute divided by 0.002. If TAP is NaN or outside
      // 1000..9999999, the midpoint of the frame range is used. Otherwise posX is the point of the
      // range nearest TAP. Example: for the range 40000..60000, TAP 50000 gives 50000, TAP 70000
      // gives 60000 and TAP 30000 gives 40000.
      double TFB = geo.Ship.GetDouble(AttrShip.TopF_Position);
      double TAP = TFB / 0.002;
      double posX;
      if (System.Double.IsNaN(TAP) || TAP < 1000 || TAP > 9999999)
      {
        posX = (posFrameStart + posFrameEnd) / 2;
      }
      else
      {
        if (posFrameEnd >= TAP && posFrameStart <= TAP)
        {
          posX = TAP;
        }
        else if (posFrameEnd <= TAP)
        {
          posX = posFrameEnd;
        }
        else if (posFrameStart >= TAP)
        {
          posX = posFrameStart;
        }
        else
        {
          throw new Exception("Remarkable error in getting position of outer shell!");
        }
      }
      // The cast throws InvalidCastException unless csobj is an MCrossSection. The cross section
      // becomes current before its command is built.
      MCrossSection cs = (MCrossSection)csobj;
      CurrentCrossSection = cs;
      bool result = false;
      CreateOSGeometry CSE = new CreateOSGeometry();
      CSE.X_Pos = posX;
      CSE.CsComponent = _csComponent;
      CSE.Ship = _csComponent.Ship;
      CSE.Csobj = csobj;
      CSE.FrameStart = frameStart;
      CSE.FrameEnd = frameEnd;
      CommandList.Add(CSE);
      if (_bDoJournalize)
      {
        CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating inner bottom and side geometry
    /// </summary>
    public bool CreateInnerBottomSide(object csobj, string frameStart, string frameEnd)
    {
      if (csobj == null)
      {
        return false;
      }
      CsisCmdBase geo = new CsisCmdBase();
      geo.Ship = _csComponent.Ship;
      // The command's x position is the midpoint of the two frame positions; for example, frames
      // at 12000 and 18000 give 15000. The order in which the frames are passed does not change
      // the result.
      double posX = (geo.PosOfFrameNo(frameStart) + geo.PosOfFrameNo(frameEnd)) / 2;
      MCrossSection cs = (MCrossSection)csobj;
      CurrentCrossSection = cs;
      bool result = false;
      CreateInnerBottomSide CSE = new CreateInnerBottomSide();
      CSE.X_Pos = posX;
      CSE.CsComponent = _csComponent;
      CSE.Ship = _csComponent.Ship;
      CSE.Csobj = csobj;
      CSE.FrameStart = frameStart;
      CSE.FrameEnd = frameEnd;
      CommandList.Add(CSE);
      if (_bDoJournalize)
      {
        // Journalized before execution into the current extent's file, as in the neighbouring
        // geometry handlers.
        CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating bottom girder geometry
    /// </summary>
    public bool CreateBottomGirders(object csobj, string frameStart, string frameEnd)
    {
      if (csobj == null)
      {
        return false;
      }
      CsisCmdBase geo = new CsisCmdBase();
      geo.Ship = _csComponent.Ship;
      // Uses the same midpoint rule as CreateInnerBottomSide, and hands the frame numbers
      // themselves on to the girder command as well.
      double posX = (geo.PosOfFrameNo(frameStart) + geo.PosOfFrameNo(frameEnd)) / 2;
      MCrossSection cs = (MCrossSection)csobj;
      CurrentCrossSection = cs;
      bool result = false;
      CreateGirders CSE = new CreateGirders();
      CSE.X_Pos = posX;
      CSE.CsComponent = _csComponent;
      CSE.Ship = _csComponent.Ship;
      CSE.Csobj = csobj;
      CSE.FrameStart = frameStart;
      CSE.FrameEnd = frameEnd;
      CommandList.Add(CSE);
      if (_bDoJournalize)
      {
        CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating longitudinal bulkhead geometry
    /// </summary>
    public bool CreateLongBulkheadsFromCS(object csobj, string frameStart, string frameEnd)
    {
      if (csobj == null)
      {
        return false;
      }
      CsisCmdBase geo = new CsisCmdBase();
      geo.Ship = _csComponent.Ship;
      // Uses the same midpoint position, and the cross section is made current before the bulkhead
      // command is built.
      double posX = (geo.PosOfFrameNo(frameStart) + geo.PosOfFrameNo(frameEnd)) / 2;
      MCrossSection cs = (MCrossSection)csobj;
      CurrentCrossSection = cs;
      bool result = false;
      CreateLongBulkheadsFromCS CSE = new CreateLongBulkheadsFromCS();
      CSE.X_Pos = posX;
      CSE.CsComponent = _csComponent;
      CSE.Ship = _csComponent.Ship;
      CSE.Csobj = csobj;
      CSE.FrameStart = frameStart;
      CSE.FrameEnd = frameEnd;
      CommandList.Add(CSE);
      if (_bDoJournalize)
      {
        CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating deck geometry
    /// </summary>
    public bool CreateDecksFromCS(object csobj, string frameStart, string frameEnd)
    {
      if (csobj == null)
      {
        return false;
      }
      CsisCmdBase geo = new CsisCmdBase();
      geo.Ship = _csComponent.Ship;
      // Uses the same midpoint position, and the frame range is passed on to the deck command as
      // well.
      double posX = (geo.PosOfFrameNo(frameStart) + geo.PosOfFrameNo(frameEnd)) / 2;
      MCrossSection cs = (MCrossSection)csobj;
      CurrentCrossSection = cs;
      bool result = false;
      CreateDecksFromCS CSE = new CreateDecksFromCS();
      CSE.X_Pos = posX;
      CSE.CsComponent = _csComponent;
      CSE.Ship = _csComponent.Ship;
      CSE.Csobj = csobj;
      CSE.FrameStart = frameStart;
      CSE.FrameEnd = frameEnd;
      CommandList.Add(CSE);
      if (_bDoJournalize)
      {
        CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating side stringer geometry
    /// </summary>
    public bool CreateSideStringers(object csobj, string frameStart, string frameEnd)
    {
      if (csobj == null)
      {
        return false;
      }
      CsisCmdBase geo = new CsisCmdBase();
      geo.Ship = _csComponent.Ship;
      // Uses the same midpoint position for the stringer command.
      double posX = (geo.PosOfFrameNo(frameStart) + geo.PosOfFrameNo(frameEnd)) / 2;
      MCrossSection cs = (MCrossSection)csobj;
      CurrentCrossSection = cs;
      bool result = false;
      CreateStringers CSE = new CreateStringers();
      CSE.X_Pos = posX;
      CSE.CsComponent = _csComponent;
      CSE.Ship = _csComponent.Ship;
      CSE.Csobj = csobj;
      CSE.FrameStart = frameStart;
      CSE.FrameEnd = frameEnd;
      CommandList.Add(CSE);
      if (_bDoJournalize)
      {
        CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      return result;
    }

    public bool CreateTopSideTank(object csobj, string frameStart, string frameEnd)
    {
      if (csobj == null)
      {
        return false;
      }
      CsisCmdBase geo = new CsisCmdBase();
      geo.Ship = _csComponent.Ship;
      // Here the frame range only feeds the midpoint: unlike the neighbouring handlers, neither
      // the frame numbers nor csobj are handed to the command.
      double posX = (geo.PosOfFrameNo(frameStart) + geo.PosOfFrameNo(frameEnd)) / 2;
      MCrossSection cs = (MCrossSection)csobj;
      CurrentCrossSection = cs;
      bool result = false;
      CreateTopSideTank CSE = new CreateTopSideTank();
      CSE.X_Pos = posX;
      CSE.CsComponent = _csComponent;
      CSE.Ship = _csComponent.Ship;
      CommandList.Add(CSE);
      if (_bDoJournalize)
      {
        CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating a segment
    /// </summary>
    public bool CreateGeneralSegment(double fY, double fZ)
    {
      // The point (fY, fZ) becomes the command's y and z coordinates. The command is journalized
      // before it executes.
      bool result = false;
      CreateGeneralSegment GSE = new CreateGeneralSegment();
      GSE.yCoord = fY;
      GSE.zCoord = fZ;
      GSE.CsComponent = _csComponent;
      GSE.Ship = _csComponent.Ship;
      CommandList.Add(GSE);
      if (_bDoJournalize)
      {
        GSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (GSE.CanExecute())
      {
        result = GSE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating a panel
    /// </summary>
    public bool CreateGeneralPanel(double fY, double fZ, string firstNode)
    {
      // This overload leaves BInquire at the command's default and journalizes before executing.
      bool result = false;
      CreateGeneralPanel GPE = new CreateGeneralPanel();
      GPE.FirstNode = firstNode;
      GPE.YPos = fY;
      GPE.ZPos = fZ;
      GPE.CsComponent = _csComponent;
      GPE.Ship = _csComponent.Ship;
      CommandList.Add(GPE);
      if (_bDoJournalize)
      {
        GPE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (GPE.CanExecute())
      {
        result = GPE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating a panel
    /// </summary>
    public bool CreateGeneralPanel(double fY, double fZ, string firstNode, bool bInquire)
    {
      // Same as the overload above, but it sets BInquire and journalizes after executing, outside
      // the CanExecute check.
      bool result = false;
      CreateGeneralPanel GPE = new CreateGeneralPanel();
      GPE.FirstNode = firstNode;
      GPE.YPos = fY;
      GPE.BInquire = bInquire;
      GPE.ZPos = fZ;
      GPE.CsComponent = _csComponent;
      GPE.Ship = _csComponent.Ship;
      CommandList.Add(GPE);
      if (GPE.CanExecute())
      {
        result = GPE.Execute();
      }
      if (_bDoJournalize)
      {
        GPE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      return result;
    }

    /// <summary>
    /// Handler for creating a node
    /// </summary>
    public bool CreateNode(double fY, double fZ)
    {
      // Journalized into the current extent's file before execution, like segment creation.
      bool result = false;
      CreateNode CSE = new CreateNode();
      CSE.yCoord = fY;
      CSE.zCoord = fZ;
      CSE.CsComponent = _csComponent;
      CSE.Ship = _csComponent.Ship;
      CommandList.Add(CSE);
      if (_bDoJournalize)
      {
        CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Returns the first selected entry whose object is exactly an MNode; subclasses do not match.
    /// Every entry is cast to MPilotObject first, so an entry that is not one, such as a plain
    /// string, throws InvalidCastException.
    /// </summary>
    public MNode GetSelectedNode()
    {
      foreach (MSelectEntry me in _selectedObjects)
      {
        MPilotObject node = (MPilotObject)me.Selected;
        if (node.GetType() == typeof(MNode))
        {
          return (MNode)(object)node;
        }
      }
      return null;
    }

    public bool MoveNode(double fY, double fZ)
    {
      // Moving needs a selected node. The lookup runs a second time below to read that node's
      // ScriptId.
      if (GetSelectedNode() == null)
      {
        return false;
      }

      bool result = false;
      MoveNode cs = new MoveNode();
      cs.yCoord = fY;
      cs.zCoord = fZ;
      cs.CsComponent = _csComponent;
      cs.Ship = _csComponent.Ship;
      cs.ScriptId = GetSelectedNode().ScriptId;
      CommandList.Add(cs);
      if (_bDoJournalize)
      {
        cs.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (cs.CanExecute())
      {
        result = cs.Execute();
        // need to update MainForm tankplan and m.dists
        NotifyModelChanged();
      }
      return result;
    }

    /// <summary>
    /// Makes current the panel whose ScriptId matches, ignoring case; the last match wins, and the
    /// previous panel stays current when nothing matches. The string "false" for segmentScriptID
    /// and -1 for nodeNr or distFrom mean "not given" and leave the command's own defaults. The
    /// method returns false in every case, so the outcome shows only in the model and the journal.
    /// </summary>
    public bool CreateCutOut(double breadth, string panelScriptID, string segmentScriptID, int nodeNr, double distFrom, MEnumCutOutplacement cutoutPlacement)
    {
      foreach (MPanel panel in this._currentCrossSection.Panels)
      {
        if (panel.ScriptId.ToLower() == panelScriptID.ToLower())
        {
          this._currentPanel = panel;
        }
      }
      CreateCutOut cs = new CreateCutOut();
      cs.PanelScriptId = panelScriptID;
      cs.SelectedIs = cutoutPlacement;
      cs.CsComponent = _csComponent;
      cs.CutOutIsSelected = false;
      cs.Breadth = breadth;
      if (segmentScriptID != "false")
      {
        cs.SegmentIsSelected = true;
        // Searches the segments of the panel made current above, and stops at the first one whose
        // ScriptId matches exactly, case included.
        foreach (MSegment seg in CurrentPanel.Segments)
        {
          if (seg.ScriptId == segmentScriptID)
          {
            cs.CurrentSegment = seg;
            break;
          }
        }
      }
      if (nodeNr != -1)
      {
        cs.SelectedNodeNr = nodeNr;
      }
      if (distFrom != -1)
      {
        cs.DistFrom = distFrom;
      }
      // When AddToCommandList is false, the command still runs and is journalized but is not put
      // on the undo list.
      if (AddToCommandList)
      {
        CommandList.Add(cs);
      }
      if (cs.CanExecute())
      {
        cs.Execute();
      }
      // Journalized after execution and outside the CanExecute check.
      if (_bDoJournalize)
      {
        cs.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      return false;
    }

    /// <summary>
    /// Builds the same command as CreateCutOut, but with CutOutIsSelected true and PreviousCutOut
    /// set to the cut-out whose ScriptId matches cutOut, ignoring case. This makes the command act
    /// on an existing cut-out rather than add one. Returns false in every case.
    /// </summary>
    public bool EditCutOut(double breadth, string panelScriptID, string segmentScriptID, int nodeNr, double distFrom, MEnumCutOutplacement cutoutPlacement, string cutOut)
    {
      bool copyJournal = false;
      foreach (MPanel panel in this._currentCrossSection.Panels)
      {
        if (panel.ScriptId.ToLower() == panelScriptID.ToLower())
        {
          this._currentPanel = panel;
        }
      }
      CreateCutOut cs = new CreateCutOut();
      // Reads the cut-outs of the current panel, so either the panel lookup above must succeed or
      // some panel must already be current.
      foreach (MCutOut co in this._currentPanel.Cutouts)
      {
        if (co.ScriptId.ToLower() == cutOut.ToLower())
        {
          cs.PreviousCutOut = co;
        }
      }
      if (_bDoJournalize)
      {
        _bDoJournalize = false;
        copyJournal = true;
      }
      if (copyJournal)
      {
        _bDoJournalize = true;
      }
      cs.PanelScriptId = panelScriptID;
      cs.SelectedIs = cutoutPlacement;
      cs.CsComponent = _csComponent;
      cs.Breadth = breadth;
      cs.CutOutIsSelected = true;
      cs.SelectedCutOut = cutOut;
      if (segmentScriptID != "false")
      {
        cs.SegmentIsSelected = true;
        foreach (MSegment seg in CurrentPanel.Segments)
        {
          if (seg.ScriptId == segmentScriptID)
          {
            cs.CurrentSegment = seg;
            break;
          }
        }
      }
      if (nodeNr != -1)
      {
        cs.SelectedNodeNr = nodeNr;
      }
      if (distFrom != -1)
      {
        cs.DistFrom = distFrom;
      }
      if (AddToCommandList)
      {
        CommandList.Add(cs);
      }
      if (cs.CanExecute())
      {
        cs.Execute();
      }
      if (_bDoJournalize)
      {
        cs.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      return false;
    }

    /// <summary>
    /// Handler for creating a plate
    /// </summary>
    public MPlate CreatePlate(string parentPanel, double fBreadth, double fThickness, double SigmaF, double f1, MEnumDistRef distref, string selectedPlate)
    {
      foreach (MPanel panel in this._currentCrossSection.Panels)
      {
        if (panel.ScriptId.ToLower() == parentPanel.ToLower())
        {
          this._currentPanel = panel;
        }
      }
      MPlate xPlate = null;
      CreatePlate CSE = new CreatePlate();
      // selectedPlate "false" means a new plate. Any other value fetches that plate from the
      // current panel and hands it to the command as CurrentPlate.
      if (selectedPlate != "false")
      {
        xPlate = this._currentPanel.GetPlate(selectedPlate);
        CSE.CurrentPlate = xPlate;
      }
      CSE.PanelScriptId = parentPanel;
      CSE.Breadth = fBreadth;
      CSE.Thickness = fThickness;
      CSE.SigmaF = SigmaF;
      CSE.f1 = f1;
      CSE.Distref = distref;
      CSE.CsComponent = _csComponent;
      CSE.Ship = _csComponent.Ship;
      if (AddToCommandList)
      {
        CommandList.Add(CSE);
      }
      if (CSE.CanExecute())
      {
        CSE.Execute();
      }
      if (_bDoJournalize)
      {
        CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      // After the command, the current panel's plate layout is recomputed. The plate that the
      // command reports as created is returned.
      CurrentPanel.updatePlateLayout();
      return CSE.PlateCreated;
    }

    public bool CreateTransverseStiffener(double startPointPosX, double startPointPosY, double endPointPosX, double endPointPosY)
    {
      bool result = false;
      CreateTransverseStiffener CSE = new CreateTransverseStiffener();
      CSE.CsComponent = _csComponent;

      // The values named ...PosX go into the points' Y coordinate and the values named ...PosY go
      // into Z.
      CSE.StartPoint.Y = startPointPosX;
      CSE.StartPoint.Z = startPointPosY;
      CSE.EndPoint.Y = endPointPosX;
      CSE.EndPoint.Z = endPointPosY;
      CommandList.Add(CSE);
      // With journalizing on, the command's journal entry is bracketed by StartScript and
      // EndScript, so it sits between a start and an end marker in the extent's script. EndScript
      // also executes the script command it closes.
      if (_bDoJournalize)
      {
        this.StartScript("Start creating transversestiffener", null);
      }
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      if (_bDoJournalize)
      {
        CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (_bDoJournalize)
      {
        this.EndScript("End creating transversestiffener");
      }
      return result;
    }

    public bool CreateTransverseStiffenerOnPlate(int startPointPosX, int startPointPosY, int endPointPosX, int endPointPosY)
    {
      return false;
    }

    /// <summary>
    /// Creates a transverse plate in the cell that contains point (Y, Z). Returns false with an
    /// information message when a transverse panel already covers the point or the containing cell
    /// is symmetric. Returns false without a message when no cell contains the point. Returns true
    /// as soon as a usable cell is found, whatever CreatePlateTransverse reports.
    /// </summary>
    public bool CreatePlateTransverseFromPoint(object csobj, double Y, double Z)
    {
      if (csobj == null)
      {
        return false;
      }
      // The cross section becomes current before the search, so the transverse-panel check and the
      // later CreatePlateTransverse call work on the same one.
      MCrossSection cs = (MCrossSection)csobj;
      CurrentCrossSection = cs;

      bool result = false;
      MContainerIterator<MTransversePanel> it = CurrentCrossSection.TransversePanels.InitIterator();
      int nrItems = CurrentCrossSection.TransversePanels.GetItemsInContainer();
      MPoint pos = new MPoint(Y, Z);
      // The count is read once, and the iterator is advanced with ++ alongside the index.
      for (int i = 0; i < nrItems; i++, it++)
      {
        if (it.Current().PointInside(pos))
        {
          this.CSComponent.Errors.Add(new Message("Transverse plate already defined at this position", "", MessageType.Information));
          return false;
        }
      }
      // Compartments are rebuilt on the spot to get the current cells. This CreateCompartments
      // command is not added to CommandList and is not journalized.
      CreateCompartments cse = new CreateCompartments();
      cse.CsComponent = _csComponent;
      cse.Ship = _csComponent.Ship;
      cse.CreateCSCompartments();
      MContainerIterator<MCell> ite = cse.Cells.InitIterator();
      int itemsInContainer = cse.Cells.GetItemsInContainer();
      for (int index = 0; index < itemsInContainer; ++index)
      {
        MCell cell = ite.Current();
        if (cell.PointInside(pos))
        {
          if (cell.IsSymmetric)
          {
            this.CSComponent.Errors.Add(new Message("Please close segment loop, and try again!", "", MessageType.Information));
            return false;
          }
          // Refreshes the cell's panel references from its segments, so the references handed on
          // match the cell as it is now.
          cell.UpdatePanelReferencesFromSegments();
          this.CreatePlateTransverse(csobj, cell.PanelReferences);
          return true;
        }
        ite++;
      }

      return result;
    }

    public bool CreatePlateTransverse(object csobj, object list)
    {
      if (csobj == null)
      {
        return false;
      }
      CsisCmdBase geometry = new CsisCmdBase();
      geometry.Ship = _csComponent.Ship;

      MCrossSection cs = (MCrossSection)csobj;
      CurrentCrossSection = cs;
      bool result = false;
      // The cast throws InvalidCastException unless list is an MList<MPanelReference>.
      MList<MPanelReference> references = (MList<MPanelReference>)list;
      CreatePlateTransverse CPT = new CreatePlateTransverse();
      CPT.CsComponent = _csComponent;
      CPT.Ship = _csComponent.Ship;
      CPT.PanelReferences = references;
      CommandList.Add(CPT);
      if (_bDoJournalize)
      {
        CPT.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (CPT.CanExecute())
      {
        result = CPT.Execute();
      }
      return result;
    }

    public Object CreatePanelReferenceCollection(object csobj)
    {
      // csobj must be an MCrossSection. The new reference collection is returned as a plain
      // object.
      MCrossSection cs = (MCrossSection)csobj;
      MPanelReferenceCollection list = new MPanelReferenceCollection(cs);

      return list;
    }

    /// <summary>
    /// Handler for creating longitudinals
    /// </summary>
    /// <param name="nLongs"></param>
    /// <param name="spacing"></param>
    /// <param name="distRef"></param>
    /// <param name="side"></param>
    public bool CreateLongitudinals(string panelScriptId, int nLongs, double spacing, MEnumDistRef distRef, MEnumSegmentSide side, 
                                    MEnumWebDirection webDir, string startAtStiffener, string layoutForward, int firstId, int stepId, string includeGirders, string flangeFwd)
    {
      bool result = false;
      CreateLongitudinals CRL = new CreateLongitudinals();
      // Only selected segments are passed on, and other selected objects are skipped. Every entry
      // must still be castable to MPilotObject.
      if (this.SelectedObjects.Count != 0)
      {
        foreach (MSelectEntry entry in this.SelectedObjects)
        {
          MPilotObject obj = (MPilotObject)entry.Selected;
          if (obj.GetType() == typeof(MSegment))
          {
            CRL.SelectedSegments.Add((MSegment)obj);
          }
        }
      }
      CRL.PanelScriptId = panelScriptId;
      CRL.Count = nLongs;
      CRL.Spacing = spacing;
      CRL.DistRef = distRef;
      CRL.SegmentSide = side;
      CRL.WebDirection = webDir;
      // The string flags go through Convert.ToBoolean. "true" and "false" in any letter case work,
      // null gives false, and any other text throws FormatException before the command runs.
      CRL.StartAtStiffener = Convert.ToBoolean(startAtStiffener);
      CRL.LayoutForward = Convert.ToBoolean(layoutForward);
      CRL.FirstId = firstId;
      CRL.IdStep = stepId;
      CRL.IncludeGirders = Convert.ToBoolean(includeGirders);
      CRL.IsFlangeForward = Convert.ToBoolean(flangeFwd);
      CRL.CsComponent = _csComponent;
      CRL.Ship = _csComponent.Ship;
      if (AddToCommandList)
      {
        CommandList.Add(CRL);
      }
      if (CRL.CanExecute())
      {
        result = CRL.Execute();
      }
      // Journalized after execution and outside the CanExecute check.
      if (_bDoJournalize)
      {
        CRL.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      // After execution the command reports the next free stiffener id. If reading it throws, the
      // numbering restarts at 1.
      try
      {
        this._nextStiffenerId = CRL.IdNext;
      }
      catch (Exception)
      {
        this._nextStiffenerId = 1;
      }
      return result;
    }


    #region Select

    /// <summary>
    /// Handler for selecting a cross section extent
    /// </summary>
    /// <param name="sExtent"></param>
    public object SelectExtent(string sExtent, string sendObjectChangedEventParam)
    {
      // When there are no extents of any of the three kinds, a boxed false is returned. Otherwise
      // the selection command runs, and the current extent is returned whatever Execute reported.
      bool result = false;
      if (_csComponent.CrossSectionExtents.Count == 0 &&
           _csComponent.TransBulkheadExtents.Count == 0 &&
          _csComponent.FeaResultsPositions.Count == 0)
      {
        return result;
      }
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.Extent;
      SO.ScriptID = sExtent;
      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      // Extent and cross-section selections go onto CommandList. The other Select handlers below
      // run their command without recording it.
      CommandList.Add(SO);
      result = SO.Execute();

      return CurrentCrossSectionExtent;
    }

    /// <summary>
    /// Handler for selecting a cross section
    /// </summary>
    /// <param name="sCrossSection"></param>
    /// <param name="sendObjectChangedEventParam"></param>
    public bool SelectCrossSection(string sCrossSection, string sendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.CrossSection;
      SO.ScriptID = sCrossSection;
      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      CommandList.Add(SO);
      return SO.Execute();
    }

    /// <summary>
    /// Handler for selecting a panel
    /// </summary>
    /// <param name="sendObjectChangedEventParam"></param>
    public bool SelectPanel(string sPanel, string sendObjectChangedEventParam)
    {
      // Not added to CommandList and not journalized. The string flag decides whether the command
      // sends an object-changed event.
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.Panel;
      SO.ScriptID = sPanel;
      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();
    }

    /// <summary>
    /// Handler for selecting a segment
    /// </summary>
    /// <param name="sSegment"></param>
    /// <param name="sendObjectChangedEventParam"></param>
    public bool SelectSegment(string sSegment, string sendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.Segment;
      SO.ScriptID = sSegment;
      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();
    }

    /// <summary>
    /// Handler for selecting a plate
    /// </summary>
    /// <param name="sPlate"></param>
    /// <param name="sendObjectChangedEventParam"></param>
    public bool SelectPlate(string sPlate, string sendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.Plate;
      SO.ScriptID = sPlate;
      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();
    }

    /// <summary>
    /// Handler for selecting an EPP line
    /// </summary>
    /// <param name="sendObjectChangedEventParam"></param>
    public bool SelectEpp(string sEpp, string sendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.Epp;
      SO.ScriptID = sEpp;
      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();
    }

    /// <summary>
    /// Handler for selecting a cutOut
    /// </summary>
    /// <param name="sCutOut"></param>
    /// <param name="SendObjectChangedEventParam"></param>
    public bool SelectCutOut(string sCutOut, string SendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.CutOut;
      SO.ScriptID = sCutOut;
      SO.SendObjectChangedEvent = SendObjectChangedEventParam;
      return SO.Execute();
    }

    /// <summary>
    /// Handler for selecting a stiffener
    /// </summary>
    /// <param name="sStiffener"></param>
    /// <param name="sendObjectChangedEventParam"></param>
    public bool SelectStiffener(string sStiffener, string sendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.Stiffener;
      SO.ScriptID = sStiffener;

      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();
    }

    /// <summary>
    /// Handler for selecting a transverse stiffener
    /// </summary>
    /// <param name="sendObjectChangedEventParam"></param>
    public bool SelectTransverseStiffener(string sTransStiff, string sendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.TransStiffener;
      SO.ScriptID = sTransStiff;

      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();
    }

    /// <summary>
    /// Handler for selecting a longitudinal cut point
    /// </summary>
    /// <param name="sLcp"></param>
    /// <param name="sendObjectChangedEventParam"></param>
    public bool SelectLcp(string sLcp, string sendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.Lcp;
      SO.ScriptID = sLcp;

      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();
    }


    /// <summary>
    /// Handler for selecting a feaResult
    /// </summary>
    /// <param name="sendObjectChangedEventParam"></param>
    public bool SelectFEAResult(string sFEAResult, string sendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.FEAResult;
      SO.ScriptID = sFEAResult;

      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();
    }

    public bool SelectStatus(string sStatus, string sendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.Status;
      SO.ScriptID = sStatus;

      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();
    }

    public bool SelectHotSpot(string sHotSpot, string sendObjectChangedEventParam)
    {
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.HotSpot;
      SO.ScriptID = sHotSpot;

      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();
    }

    public bool SelectNode(string sNode, string sendObjectChangedEventParam)
    {
      // Node selection is the only one that clears the selection list first, so earlier entries
      // are gone before the new node is selected.
      this.SelectedObjects.Clear();
      SelectObject SO = new SelectObject();
      SO.Component = _csComponent;
      SO.SelectType = EnumSelectType.Node;
      SO.ScriptID = sNode;
      SO.SendObjectChangedEvent = sendObjectChangedEventParam;
      return SO.Execute();

    }
    #endregion Select

    /// <summary>
    /// Builds a detached MSegment that carries only the new values and hands it to UpdateObjects as
    /// its PilotObject. Short texts are mapped to the level and form enums through EnumFacade. The
    /// radius is set first, and then the lock flag chooses between locking and releasing it.
    /// </summary>
    public bool UpdateSegments(string level1Position, string level2Position, string form, double radius, bool radusLocked, double flangeB, double flangeT, double flangeYield)
    {
      bool result = false;
      MSegment pilotObject = new MSegment();
      EnumFacade<MEnumLevel1> ef1 = new EnumFacade<MEnumLevel1>();
      pilotObject.Level1Position = ef1.GetEnumFromShortText(level1Position);
      EnumFacade<MEnumLevel2> ef2 = new EnumFacade<MEnumLevel2>();
      pilotObject.Level2Position = ef2.GetEnumFromShortText(level2Position);
      EnumFacade<MEnumForm> ef3 = new EnumFacade<MEnumForm>();
      pilotObject.Form = ef3.GetEnumFromShortText(form);
      pilotObject.SetRadius(radius);
      if (radusLocked)
      {
        pilotObject.SetRadiusLocked();
      }
      else
      {
        pilotObject.SetRadiusReleased();
      }
      pilotObject.FlangeB = flangeB;
      pilotObject.FlangeT = flangeT;
      pilotObject.FlangeYield = flangeYield;
      UpdateObjects UO = new UpdateObjects();
      UO.PilotObject = pilotObject;
      UO.CsComponent = _csComponent;
      UO.Ship = _csComponent.Ship;
      CommandList.Add(UO);
      if (_bDoJournalize)
      {
        UO.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (UO.CanExecute())
      {
        result = UO.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for deleting a node
    /// </summary>
    /// <param name="sNode"></param>
    public bool DeleteNode(string sNode)
    {
      // Always added to CommandList and journalized before execution. The Execute result is
      // returned without a CanExecute check.
      DeleteObject DO = new DeleteObject();
      DO.CsComponent = _csComponent;
      DO.SelectType = EnumSelectType.Node;
      DO.ScriptID = sNode;
      CommandList.Add(DO);
      if (_bDoJournalize)
      {
        DO.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      return DO.Execute();
    }

    /// <summary>
    /// Handler for deleting a cutOut
    /// </summary>
    public bool DeleteCutOut(string cutOutScriptID, string panelScriptID)
    {
      DeleteObject DO = new DeleteObject();
      DO.CsComponent = _csComponent;
      DO.SelectType = EnumSelectType.CutOut;
      DO.ScriptID = cutOutScriptID;
      // Follows AddToCommandList, unlike node and segment deletion, which always record the
      // command.
      if (AddToCommandList)
      {
        CommandList.Add(DO);
      }
      if (_bDoJournalize)
      {
        DO.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      return DO.Execute();
    }

    /// <summary>
    /// Handler for deleting a segment
    /// </summary>
    public bool DeleteSegment(string sSegment)
    {
      // Always added to CommandList and journalized before execution, with no CanExecute check.
      DeleteObject DO = new DeleteObject();
      DO.CsComponent = _csComponent;
      DO.SelectType = EnumSelectType.Segment;
      DO.ScriptID = sSegment;
      CommandList.Add(DO);
      if (_bDoJournalize)
      {
        DO.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      return DO.Execute();
    }

    /// <summary>
    /// Handler for deleting a stiffener
    /// </summary>
    /// <param name="sStiffener"></param>
    public bool DeleteStiffener(string sStiffener, string aPanel)
    {
      // Makes the named panel current first, ignoring case; the last match wins, and the old panel
      // stays current when nothing matches.
      foreach (MPanel panel in this._currentCrossSection.Panels)
      {
        if (panel.ScriptId.ToLower() == aPanel.ToLower())
        {
          this._currentPanel = panel;
        }
      }

      DeleteObject DO = new DeleteObject();
      DO.CsComponent = _csComponent;
      DO.ScriptID = sStiffener;
      DO.SelectType = EnumSelectType.Stiffener;
      if (AddToCommandList)
      {
        CommandList.Add(DO);
      }
      if (_bDoJournalize)
      {
        DO.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      return DO.Execute();
    }

    /// <summary>
    /// Handler for deleting a plate
    /// </summary>
    public bool DeletePlate(string aPlate, string aPanel)
    {
      foreach (MPanel panel in this._currentCrossSection.Panels)
      {
        if (panel.ScriptId.ToLower() == aPanel.ToLower())
        {
          this._currentPanel = panel;
        }
      }

      // Journalized before it is added to the undo list and before execution. Afterwards the
      // current panel's plate layout is recomputed, which throws if no panel has ever been
      // current.
      DeleteObject DO = new DeleteObject();
      DO.CsComponent = _csComponent;
      DO.SelectType = EnumSelectType.Plate;
      DO.ScriptID = aPlate;
      if (_bDoJournalize)
      {
        DO.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (AddToCommandList)
      {
        CommandList.Add(DO);
      }
      bool result = DO.Execute();
      _currentPanel.updatePlateLayout();
      return result;
    }


    /// <summary>
    /// Handler for creating compartments
    /// </summary>
    public CreateCompartments CreateCompartments()
    {
      // Runs at the component's x position without a CanExecute check and is not journalized. The
      // command is returned so callers can read its results, such as Cells.
      CreateCompartments cc = new CreateCompartments();
      cc.X_Pos = _csComponent.XPos;
      cc.CsComponent = _csComponent;
      cc.Ship = _csComponent.Ship;
      CommandList.Add(cc);
      cc.Execute();
      return cc;
    }

    /// <summary>
    /// Handler for creating tankplans
    /// </summary>
    public CreateTankPlan CreateTankPlan()
    {
      CreateTankPlan CTP = null;
      return CTP;
    }

    /// <summary>
    /// Handler for creating a transverse bulkhead
    /// </summary>
    /// <param name="xPos"></param>
    public Object CreateTransverseBulkheadCrossSection(object objTbhdExt, string scriptIDP, double xPos)
    {
      // Null input returns null here, unlike CreateCrossSection's boxed false. The extent becomes
      // current so the journal lands in its file, and the command is journalized before it
      // executes.
      if (objTbhdExt == null)
      {
        return null;
      }
      MCrossSectionExtent extent = (MCrossSectionExtent)objTbhdExt;
      CurrentCrossSectionExtent = extent;
      CreateTransverseBulkheadCrossSection cs = new CreateTransverseBulkheadCrossSection();
      cs.ScriptID = scriptIDP;
      cs.Component = _csComponent;
      cs.X_Pos = xPos;
      CommandList.Add(cs);
      if (_bDoJournalize)
      {
        cs.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (cs.CanExecute())
      {
        cs.Execute();
      }
      return CurrentCrossSection;
    }

    /// <summary>
    /// copies the current crosssection at TransBulkhead extent
    /// </summary>
    public Object CopyCrossSectionAtTransverseBulkhead(string scriptIDP)
    {
      // Journalized into the current extent's file before execution. Returns the cross section the
      // command reports.
      CopyCrossSectionAtTransverseBulkhead cs = new CopyCrossSectionAtTransverseBulkhead();

      cs.Component = this._csComponent;

      // Note! This assumes that code that uses this handler has set the current cross section extent
      // with a CreateTransverseBulkheadCrossSection handler
      cs.ScriptID = scriptIDP;
      CommandList.Add(cs);
      if (_bDoJournalize)
      {
        cs.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (cs.CanExecute())
      {
        cs.Execute();
      }
      return cs.CrossSection;
    }

    /// <summary>
    /// Handler for creating a transverse bulkhead
    /// </summary>
    /// <param name="FrameNo"></param>
    public bool CreateTransverseBulkhead(string scriptIDP, string FrameNo)
    {
      // Neither added to CommandList nor journalized. Only the execution result is returned.
      bool result = false;
      CreateTransverseBulkhead CSE = new CreateTransverseBulkhead();
      CSE.ScriptID = scriptIDP;
      CSE.Component = _csComponent;
      CSE.FrameNo = FrameNo;
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating a feaResult position
    /// </summary>
    public bool CreateFeaResultsPosition(string scriptIDP, string scantlings, string name)
    {
      // Like transverse bulkhead creation, but the frame number is empty and the name and
      // scantlings text are handed to the command.
      bool result = false;
      CreateFeaResultPosition CSE = new CreateFeaResultPosition();
      CSE.ScriptID = scriptIDP;
      CSE.Name = name;
      CSE.Scantlings = scantlings;
      CSE._csc = this._csComponent;
      CSE.FrameNo = "";
      if (CSE.CanExecute())
      {
        result = CSE.Execute();
      }
      return result;
    }

    /// <summary>
    /// Handler for creating transverse bulkhead lower stool
    /// </summary>
    public bool CreateTBhdLowerStool(object csobj)
    {
      if (csobj == null)
      {
        return false;
      }
      bool result = false;
      // Any exception from the cast, the journal write or the command is caught and added to the
      // component's error list, and false is returned instead.
      try
      {
        MCrossSection cs = (MCrossSection)csobj;
        CurrentCrossSection = cs;
        if (_currentCrossSection == null)
        {
          return result;
        }
        CreateTBhdLowerStool CSE = new CreateTBhdLowerStool();
        // The command is placed at the x position of the cross section made current just above.
        CSE.X_Pos = _currentCrossSection.XPos;
        CSE.CsComponent = _csComponent;
        CSE.Ship = _csComponent.Ship;
        CommandList.Add(CSE);
        if (_bDoJournalize)
        {
          CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
        }
        if (CSE.CanExecute())
        {
          result = CSE.Execute();
        }
      }
      catch (Exception e)
      {
        if (_csComponent != null)
        {
          _csComponent.Errors.Add(new Message(e));
        }
        result = false;
      }
      return result;
    }

    /// <summary>
    /// Handler for creating transverse bulkhead upper stool
    /// </summary>
    public bool CreateTBhdUpperStool(object csobj)
    {
      if (csobj == null)
      {
        return false;
      }
      bool result = false;
      // Same pattern as CreateTBhdLowerStool, using the upper stool command: exceptions become
      // error-list messages and a false result.
      try
      {
        MCrossSection cs = (MCrossSection)csobj;
        CurrentCrossSection = cs;
        if (_currentCrossSection == null)
        {
          return result;
        }
        CreateTBhdUpperStool CSE = new CreateTBhdUpperStool();
        CSE.X_Pos = _currentCrossSection.XPos;
        CSE.CsComponent = _csComponent;
        CSE.Ship = _csComponent.Ship;
        CommandList.Add(CSE);
        if (_bDoJournalize)
        {
          CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
        }
        if (CSE.CanExecute())
        {
          result = CSE.Execute();
        }
      }
      catch (Exception e)
      {
        if (_csComponent != null)
        {
          _csComponent.Errors.Add(new Message(e));
        }
        result = false;
      }
      return result;

    }

    /// <summary>
    /// Handler for creating transverse bulkhead main panel
    /// </summary>
    public bool CreateTBhdMainPanel(object csobj)
    {
      if (csobj == null)
      {
        return false;
      }
      bool result = false;
      // Same pattern again for the main panel, with the command placed at the current cross
      // section's x position.
      try
      {
        MCrossSection cs = (MCrossSection)csobj;
        CurrentCrossSection = cs;
        if (_currentCrossSection == null)
        {
          return result;
        }
        CreateTBhdMainPanel CSE = new CreateTBhdMainPanel();
        CSE.X_Pos = _currentCrossSection.XPos;
        CSE.CsComponent = _csComponent;
        CSE.Ship = _csComponent.Ship;
        CommandList.Add(CSE);
        if (_bDoJournalize)
        {
          CSE.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
        }
        if (CSE.CanExecute())
        {
          result = CSE.Execute();
        }
      }
      catch (Exception e)
      {
        if (_csComponent != null)
        {
          _csComponent.Errors.Add(new Message(e));
        }
        result = false;
      }
      return result;
    }

    /// <summary>
    /// Handler for importing csxml into XML journal or EDM database
    /// </summary>
    public Object ImportCrossSectionExtentXML(string csName)
    {
      // Reads JournalPath + csName + ".xml" with the ship's rule category, marks the extent
      // read-only and replaces the component's extent of that name. If OpenXML throws, the message
      // goes to the error list and extent stays null. The final assignment then clears the current
      // extent, and null is returned.
      MCrossSectionExtent extent = null;
      string fileName = JournalPath + csName + ".xml";
      try
      {
        extent = MCrossSectionExtent.OpenXML((MEnumRuleCategories)_csComponent.Ship.ShipData.CVesselClassNotationsAttr.mRuleCategory, fileName);
        extent.ReadOnly = true;
        CSComponent.ReplaceExtent(csName, extent);
        CurrentCrossSectionExtent = extent;
      }
      catch (Exception e)
      {
        if (_csComponent != null)
        {
          _csComponent.Errors.Add(new Message(e));
        }
      }
      CurrentCrossSectionExtent = extent;
      return extent;
    }

    /// <summary>
    /// Handler for importing cstxml into XML journal or EDM database
    /// </summary>
    public Object ImportTypTransStructXML(string csName)
    {
      // Same as ImportCrossSectionExtentXML, except that the loaded extent replaces an entry
      // through ReplaceTypTransStruct.
      MCrossSectionExtent extent = null;
      string fileName = JournalPath + csName + ".xml";
      try
      {
        extent = MCrossSectionExtent.OpenXML((MEnumRuleCategories)_csComponent.Ship.ShipData.CVesselClassNotationsAttr.mRuleCategory, fileName);
        extent.ReadOnly = true;
        CSComponent.ReplaceTypTransStruct(csName, extent);
        CurrentCrossSectionExtent = extent;
      }
      catch (Exception e)
      {
        if (_csComponent != null)
        {
          _csComponent.Errors.Add(new Message(e));
        }
      }
      CurrentCrossSectionExtent = extent;
      return extent;
    }

    /// <summary>
    /// Handler for starting a script of commands
    /// </summary>
    /// <param name="startText"></param>
    /// <param name="startObject"></param>
    public bool StartScript(string startText, MPilotObject startObject)
    {
      // Opens a script bracket: from here until EndScript, the static MPilotObject.ScriptLines
      // refers to this command's line list. Calling StartScript again before EndScript replaces
      // the open command.
      _currentScriptCommand = new ScriptCommand();
      _currentScriptCommand.StartText = startText;
      MPilotObject.ScriptLines = _currentScriptCommand.ScriptLines;
      if (AddToCommandList)
      {
        CommandList.Add(_currentScriptCommand);
      }
      if (_bDoJournalize)
      {
        // The start marker is journalized only when an extent is current, so this overload does
        // not throw without one. EndScript still needs a current extent when journalizing.
        if (_currentCrossSectionExtent != null)
        {
          _currentScriptCommand.JournalizeStart(_journalPath + _currentCrossSectionExtent.ScriptId + ".js", startObject);
        }
      }
      return true;
    }

    /// <summary>
    /// Sets up the bracket but neither puts the command on CommandList nor writes a start marker.
    /// </summary>
    public bool StartScript(string startText)
    {
      _currentScriptCommand = new ScriptCommand();
      _currentScriptCommand.StartText = startText;
      MPilotObject.ScriptLines = _currentScriptCommand.ScriptLines;
      return true;
    }


    /// <summary>
    /// Handler for ending a script of commands
    /// </summary>
    /// <param name="endText"></param>
    public bool EndScript(string endText)
    {
      // Closes the bracket. It copies the static line list back into the command, creating an
      // empty command if none is open, then journalizes and executes it. Finally it clears both
      // the command and the static list, so each StartScript pairs with exactly one EndScript.
      bool result = false;
      if (_currentScriptCommand == null)
      {
        _currentScriptCommand = new ScriptCommand();
      }
      _currentScriptCommand.ScriptLines = MPilotObject.ScriptLines;
      _currentScriptCommand.EndText = endText;
      if (_bDoJournalize)
      {
        _currentScriptCommand.Journalize(_journalPath + _currentCrossSectionExtent.ScriptId + ".js");
      }
      if (_currentScriptCommand.CanExecute())
      {
        result = _currentScriptCommand.Execute();
      }
      _currentScriptCommand = null;
      MPilotObject.ScriptLines = null;
      return result;
    }

    /// <summary>
    /// Handler for adding version of CS library to creation script
    /// </summary>
    /// <param name="version"></param>
    public void ScriptVersion(string version)
    {
    }

    public void removeLastInScript()
    {
      //need to read file
      int lineCounter = 0;
      int lineCounter2 = 0;
      List<string> linesInFile = new List<string>();
      using (StreamReader sr = new StreamReader(this._journalPath + this._currentCrossSectionExtent.ScriptId + ".js"))
      {
        string line;
        while ((line = sr.ReadLine()) != null)
        {
          linesInFile.Add(line);
          if (line.StartsWith("StartScript"))
          {
            lineCounter = linesInFile.Count;
          }
        }
      }
      // The reading block has already ended, so the file is closed for reading before it is
      // overwritten here.
      using (StreamWriter sw = new StreamWriter(this._journalPath + this._currentCrossSectionExtent.ScriptId + ".js"))
      {
        while (lineCounter2 < lineCounter - 2)
        {
          sw.WriteLine(linesInFile[lineCounter2]);
          lineCounter2++;
        }
      }
    }

    /// <summary>
    /// Reports whether the journal holds any line between a declaration "var &lt;ScriptId&gt; =
    /// &lt;prefix&gt;;" for startObject and the next line starting with "EndScript". Lines from
    /// every such block count. Example: a declaration followed directly by EndScript gives false,
    /// and one command line in between gives true.
    /// </summary>
    public bool IsModified(MPilotObject startObject)
    {
      List<string> LinesToTest = new List<string>();
      using (StreamReader sr = new StreamReader(this._journalPath + this._currentCrossSectionExtent.ScriptId + ".js"))
      {
        string line;
        bool Startline1 = false;
        while ((line = sr.ReadLine()) != null)
        {
          if (Startline1)
          {
            if (line.StartsWith("EndScript"))
            {
              Startline1 = false;
            }
            else
            {
              LinesToTest.Add(line);
            }
          }
          else if (line.StartsWith("var " + startObject.ScriptId + " = " + startObject.GetScriptPrefix() + ";"))
          {
            Startline1 = true;
          }
        }
      }
      if (LinesToTest.Count > 0)
      {
        return true;
      }
      return false;
    }

    #endregion Handlers
  }
}
