using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.StructuralModel.UndoRedo;


namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
  /// <summary>
  /// Wraps a panel creation already done outside the undo system, plus any related actions, as a
  /// single undoable entry.
  /// </summary>
  public class NewCompositeGeneralScantlingsPanel3DUndoRedoAction : CustomCompositeUndoRedoAction
  {
    private readonly GeneralPanel3DBase _generalPanel3D;
    private readonly StructuralPartModel _part;
    private readonly StructuralObject _structure;

    
    /// <summary>
    /// Resolves the structural object from the panel's scantlings if it has any, otherwise takes
    /// the part's first structural object.
    /// </summary>
    private NewCompositeGeneralScantlingsPanel3DUndoRedoAction(GeneralPanel3DBase generalPanel3D, string command) : base(command)
    {
      _generalPanel3D = generalPanel3D;
      _part = _generalPanel3D.ParentPart as StructuralPartModel;

      //If the generalPanel3D is being created in Scantlings Part Model, we have to do differently
      //Scantling Parts: Assumption is that the panel has scantlings
      var scantlingsPanel = generalPanel3D.GetScantlingsPanel();
      if (scantlingsPanel != null)
      {
        _structure = scantlingsPanel.StructuralObject;
        return;
      }

      //Assumption is that there will only ever be one SO for a Scantling Part
      //(Scantling Part Building does not support multi-sel right now)     
      _structure = this._part?.StructuralObjects.FirstOrDefault();
    }
    /// <summary>
    /// Used when replaying, where part and structure are already known and need not be looked up
    /// again.
    /// </summary>
    private NewCompositeGeneralScantlingsPanel3DUndoRedoAction(GeneralPanel3DBase generalPanel3D, StructuralPartModel part, StructuralObject structure, 
                                                               string command) : base(command)
    {
      _generalPanel3D = generalPanel3D;
      _part = part;
      _structure = structure;
    }

    /// <summary>
    /// Creates a NewGeneralScantlingsPanel3DUndoRedoAction as a sub undo action
    /// and adds this to this composite
    /// 
    /// Then adds this composite undo action to the undo stack
    /// </summary>
    public static void CreateAndAdd(GeneralPanel3DBase generalPanel3D, string command, string description,
                                   IEnumerable<UndoRedoActionBase> relatedActions = null)
    {
      var action = new NewCompositeGeneralScantlingsPanel3DUndoRedoAction(generalPanel3D, command);

      // Panels not owned by a structural part are not recorded for undo.
      if (action._part == null)
        return;

      //The actualy creation has been done outside of the undoredoaction
      //this is why we have to add all these operations..      
      var createAction = new NewGeneralScantlingsPanel3DUndoRedoAction(action._part, action._structure,
                                   generalPanel3D, action._part.Surfaces.Count - 1, generalPanel3D.ScriptableName, command, oldVariableBindings: null);
      action.AddAction(createAction);
      if (relatedActions != null)
      {
        foreach (var te in relatedActions)
        {
          action.AddAction(te);
        }
      }
      action.AddToService();
    }

    public override UndoRedoActionBase Do(IScriptingService scriptingService)
    {
      var action = new NewCompositeGeneralScantlingsPanel3DUndoRedoAction(_generalPanel3D, _part, _structure, GetCommand());
      //Reverse the created undo redo actions
      foreach (var te in actions.AsEnumerable().Reverse())
      {
        action.AddAction(te.Do(scriptingService));
      }
      return action;
    }
  }
}
