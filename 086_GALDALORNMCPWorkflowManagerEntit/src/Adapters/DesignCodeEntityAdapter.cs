/*
 * Wraps a DesignCodeEntity, made of a society, a chapter and a version, as an IDesignCode. A
 * constructor creates the entity, either empty or from given values, or looks it up by OID. In
 * each case it uses a DesignCodeServices instance that serves only that call. The three properties
 * then read and write the entity directly.
 */
using System;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class DesignCodeEntityAdapter : IDesignCode
  {
    DesignCodeEntity _entity;

    #region constructors
    /// <summary>
    /// Creates a design code with society, chapter and version all String.Empty, to be filled in
    /// later through the setters.
    /// </summary>
    public DesignCodeEntityAdapter()
    {
      _entity = new DesignCodeServices(null).CreateDesignCode(String.Empty, String.Empty, String.Empty);
    }

    public DesignCodeEntityAdapter(string society, string chapter, string version)
    {
      _entity = new DesignCodeServices(null).CreateDesignCode(society, chapter, version);
    }

    /// <summary>
    /// Looks up an existing design code by OID instead of creating a new one.
    /// </summary>
    public DesignCodeEntityAdapter(Guid oid)
    {
      _entity = new DesignCodeServices(null).FindDesignCode(oid);
    }
    #endregion

    #region properties
    public string Chapter
    {
      get
      {
        return _entity.Chapter;
      }
      set
      {
        _entity.Chapter = value;
      }
    }

    public string Society
    {
      get
      {
        return _entity.Society;
      }
      set
      {
        _entity.Society = value;
      }
    }

    public string Version
    {
      get
      {
        return _entity.Version;
      }
      set
      {
        _entity.Version = value;
      }
    }
    #endregion
  }
}
