/*
 * Wraps a MachineryFunctionEntity so that a machinery function can act as an IMachineryFunction
 * and as a tree node through ITreeObject and ITreeObjectAtomics. The entity is created new or
 * found by OID through a MachineryFunctionServices instance that serves only that call. Members
 * pass their arguments to the entity and return its result. This covers the child collections, the
 * add, delete, move and edit operations and the calculation overloads. Only CopyCalculationAsync
 * changes its arguments, by converting interfaces to concrete entity types before the call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class MachineryFunctionEntityAdapter : IMachineryFunction, ITreeObject, ITreeObjectAtomics
  {

    /// <summary>
    /// The single entity behind every member, set once by a constructor.
    /// </summary>
    private MachineryFunctionEntity _entity;

    #region Constructors
    public MachineryFunctionEntityAdapter()
    {
      _entity = new MachineryFunctionServices(null).CreateFunction();
    }

    public MachineryFunctionEntityAdapter(Guid oid)
    {
      _entity = new MachineryFunctionServices(null).FindFunction(oid);
    }
    #endregion

    #region Properties
    public IMachineryFunctionInTemplate FunctionInTemplate
    {
      get { return _entity.FunctionInTemplate; }
    }
    #endregion

    #region IMachineryFunction Members
    public IList<IComponent> Components
    {
      get { return _entity.Components; }
    }

    public string DisplayName
    {
      get { return _entity.DisplayName; }
      set { _entity.DisplayName = value; }
    }

    public string IconKey
    {
      get { return _entity.IconKey; }
      set { _entity.IconKey = value; }
    }

    public IScope ParentScope
    {
      get { return _entity.ParentScope; }
    }

    public string ShortName
    {
      get { return _entity.ShortName; }
      set { _entity.ShortName = value; }
    }
    #endregion

    #region ITreeObject Members

    public Guid OID
    {
      get { return _entity.OID; }
    }

    #endregion

    #region ITreeObjectAtomics Members

    public IList<IAttachment> Attachments
    {
      get { return _entity.Attachments; }
    }

    public IList<ICalculation> Calculations
    {
      get { return _entity.Calculations; }
    }

    public IList<IDrawing> Drawings
    {
      get { return _entity.Drawings; }
    }

    public IList<IMachineryFunction> Functions
    {
      get { return _entity.Functions; }
    }

    public IList<ILightCalculation> LightCalculations
    {
      get { return _entity.LightCalculations; }
    }

    #endregion

    /// <summary>
    /// These three flags are read-only here and come from the entity; the adapter does not work out
    /// what kind of function it wraps.
    /// </summary>
    public bool IsFreehandFunction
    {
      get { return _entity.IsFreehandFunction; }
    }

    public bool IsTemplateFunction
    {
      get { return _entity.IsTemplateFunction; }
    }

    public bool IsComponent
    {
      get { return _entity.IsComponent; }
    }

    /// <summary>
    /// There are two overloads, one taking an existing attachment object and the next taking a file
    /// path string; the compiler picks by argument type.
    /// </summary>
    public IAttachment AddAttachment(IAttachment attachment)
    {
      return _entity.AddAttachment(attachment);
    }

    public IAttachment AddAttachment(String file)
    {
      return _entity.AddAttachment(file);
    }

    /// <summary>
    /// AddCalculation has five overloads in this class: a single string or an ICalculation here,
    /// and three six-argument forms below whose first argument is a NauticusTool, an
    /// ICalculationTool or a calculation file path.
    /// </summary>
    public ICalculation AddCalculation(String calculation)
    {
      return _entity.AddCalculation(calculation);
    }

    public ICalculation AddCalculation(ICalculation calculation)
    {
      return _entity.AddCalculation(calculation);
    }

    /// <summary>
    /// Hands any ITreeObject to the entity unchanged.
    /// </summary>
    public void AddComponent(ITreeObject obj)
    {
    _entity.AddComponent(obj);
    }

    public IDrawing AddDrawing(string name)
    {
      return _entity.AddDrawing(name);
    }

    public IMachineryFunction AddFunction(string longname, string shortname, string iconkey)
    {
      return _entity.AddFunction(longname, shortname, iconkey);
    }

    public IMachineryFunction AddSubFunction(string longname, string shortname, string iconkey)
    {
      return _entity.AddSubFunction(longname, shortname, iconkey);
    }

    /// <summary>
    /// DeleteComponent and RemoveComponent both take an OID but forward to different entity
    /// methods, so callers must choose the one they mean.
    /// </summary>
    public void DeleteComponent(Guid oid)
    {
      _entity.DeleteComponent(oid);
    }

    public void DeleteDrawing(IDrawing drawing)
    {
      _entity.DeleteDrawing(drawing);
    }

    public IMachineryFunction DuplicateFunction(IMachineryFunction functions)
    {
      return _entity.DuplicateFunction(functions);
    }

    public Boolean IsParent(Guid oid)
    {
      return _entity.IsParent(oid);
    }

    public void RemoveComponent(Guid oid)
    {
      _entity.RemoveComponent(oid);
    }

    public ITreeObject AddTreeObject(String longname, String shortname, String iconkey)
    {
      return _entity.AddTreeObject(longname, shortname, iconkey);
    }

    public void DeleteTreeObject()
    {
      _entity.DeleteTreeObject();
    }

    /// <summary>
    /// refresh defaults to true, so a call with no argument passes true; false must be given
    /// explicitly.
    /// </summary>
    public IMachineryFunction[] GetFunctions(bool refresh = true)
    {
      return _entity.GetFunctions(refresh);
    }

    public ICalculation AddCalculation(NauticusTool tool, string calcName, string calcRef, CalculationStatus status, string description, IDesignCode designCode)
    {
      return _entity.AddCalculation(tool, calcName, calcRef, status, description, designCode);
    }

    public ICalculation AddCalculation(ICalculationTool tool, string calcName, string calcRef, CalculationStatus status, string description, IDesignCode designCode)
    {
      return _entity.AddCalculation(tool, calcName, calcRef, status, description, designCode);
    }

    public ICalculation AddCalculation(string calcFile, string calcName, string calcRef, CalculationStatus status, string description, IDesignCode designCode)
    {
      return _entity.AddCalculation(calcFile, calcName, calcRef, status, description, designCode);
    }

    public void MoveTreeObject(ITreeObject oldParent, ITreeObject newParent)
    {
      _entity.MoveTreeObject(oldParent, newParent);
    }

    public void EditTreeObject(string newLongName, string newShortName, string newIconKey)
    {
      _entity.EditTreeObject(newLongName, newShortName, newIconKey);
    }

    /// <summary>
    /// calcName is optional and defaults to null, which is passed on unchanged.
    /// </summary>
    public ICalculation ImportCalculation(string calcFile, string calcName = null)
    {
      return _entity.ImportCalculation(calcFile, calcName);
    }

    /// <summary>
    /// The as casts turn parent and refCalc into null when they are not a TreeObjectEntity and a
    /// CalculationEntity. For example, an ITreeObject of any other type is passed as parent, and
    /// the entity receives null.
    /// </summary>
    public async Task<ICalculation> CopyCalculationAsync(ITreeObject parent, string calcName, ICalculation refCalc)
    {
      return await _entity.CopyCalculationAsync(parent as TreeObjectEntity, calcName, refCalc as CalculationEntity);
    }

    /// <summary>
    /// Returns the entity's bool outcome; the adapter does not check targetTreeObject itself.
    /// </summary>
    public Boolean MoveCalculationTo(Guid calculationOid, ITreeObject targetTreeObject)
    {
      return _entity.MoveCalculationTo(calculationOid, targetTreeObject);
    }
  }
}
