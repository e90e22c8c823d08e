/*
 * Wraps an IconEntity as an IIconLibraryItem. Constructors create a new icon, optionally from a
 * file, or find an existing one by OID. Each uses an IconServices instance that serves only that
 * call, and the properties forward to the resulting entity.
 */
using System;
using System.Drawing;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class IconEntityAdapter : IIconLibraryItem
  {
    private IconEntity _iconEntity;

    #region Constructors
    public IconEntityAdapter()
    {
      _iconEntity = new IconServices(null).CreateIconEntity();
    }

    public IconEntityAdapter(Guid oid)
    {
      _iconEntity = new IconServices(null).FindIconEntity(oid);
    }

    public IconEntityAdapter(IIconLibraryItem icon)
    {
      // The argument must itself be an IconEntity: anything else, an IconEntityAdapter included,
      // fails the cast with InvalidCastException, and null fails when OID is read. The entity is
      // then looked up again by that OID rather than reused.
      _iconEntity = new IconServices(null).FindIconEntity(((IconEntity)icon).OID);
    }

    public IconEntityAdapter(String filename)
    {
      _iconEntity = new IconServices(null).CreateIconEntity(filename);
    }
    #endregion

    #region Properties
    public String FileName
    {
      get { return _iconEntity.FileName; }
      set { _iconEntity.FileName = value; }
    }

    public Icon Icon
    {
      get { return _iconEntity.Icon; }
    }

    public String ImageKey
    {
      get { return _iconEntity.ImageKey; }
    }
    #endregion

    public void ReplaceIcon(String file)
    {
    }
  }
}
