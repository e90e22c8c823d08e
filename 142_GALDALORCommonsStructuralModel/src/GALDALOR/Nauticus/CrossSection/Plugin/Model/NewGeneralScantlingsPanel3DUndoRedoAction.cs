/*
 * Undo entry for a newly created scantlings panel surface. Do removes the surface from the part's
 * surface list at its index and removes the linked scantlings panel from the structure's panel
 * list. It records that panel and its position and returns the matching Delete action, which puts
 * both back.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
  public class NewGeneralScantlingsPanel3DUndoRedoAction : NewGeneralPanel3DUndoRedoAction
  {

    private SurfaceConceptBase _newSurface { get; }
    private StructuralPartModel _part { get; }    
    private StructuralObject _structure { get; }

    /// <summary>Create new Scantlings Panel action / BeamUndoAction</summary>
    /// <param name="part">parent structure</param>
    /// <param name="structure">structure</param>      
    /// <param name="newSurface">Scantlings Generalpanel (or Plate)</param>
    /// <param name="index">Surface id/index</param>
    /// <param name="instanceName">Instance Name</param>
    /// <param name="command">Description</param>
    public NewGeneralScantlingsPanel3DUndoRedoAction(StructuralPartModel part, StructuralObject structure, SurfaceConceptBase newSurface,
      int index, string instanceName, string command, Dictionary<string, object> oldVariableBindings) :
      base(null, null, index, instanceName, command, oldVariableBindings)
    {
      _part = part;
      // Children is the part's live Surfaces list, which the base receives in place of a parent.
      Children = part.Surfaces;
      _newSurface = newSurface;
      _structure = structure;
    }

    public override UndoRedoActionBase Do(IScriptingService scriptingService)
    {
      // The lookup runs before any removal, so the index matches the list as it is now; IndexOf
      // gives -1 when the panel is absent.
      var scantlingsPanel = _part.GetScantlingsPanel(_newSurface);      
      var scantlingsIndex = _structure.Panels.IndexOf(scantlingsPanel);      


      using (NauticusHullUndoRedoService.GetJournalService()?.Suspend())
      {
        // Index is expected to still point at this surface in Surfaces.
        Children.RemoveAt(Index);
        // The panel is removed only when it was found and its index is in range.
        if (scantlingsPanel != null && scantlingsIndex >= 0 && scantlingsIndex < _structure.Panels.Count)
          _structure.Panels.RemoveAt(scantlingsIndex);
      }
      // The captured panel and index let the Delete action reinsert the panel at its old slot; a
      // null panel makes it restore only the surface.
      return new DeleteGeneralScantlingsPanel3DUndoRedoAction(_part, _structure, _newSurface, Index, 
             InstanceName, Command, scantlingsIndex, scantlingsPanel,oldVariableBindings: null);
    }      
  }
}
