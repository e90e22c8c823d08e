/*
 * Wraps a DrawingEntity so it can be used both as an IDrawing and as an IAttachment. The entity is
 * created new, looked up by OID or supplied by the caller. For the first two cases a
 * DrawingServices instance serves only that call. After that every property and method forwards to
 * the entity. The public DrawingEntity property gives the wrapped entity back to code that needs
 * the concrete type rather than the interfaces.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class DrawingEntityAdapter : IDrawing, IAttachment
  {

    private DrawingEntity _drawingEntity;
    public DrawingEntity DrawingEntity
    {
      get { return _drawingEntity; }
    }

    #region Constructors
    public DrawingEntityAdapter()
    {
      _drawingEntity = new DrawingServices(null).CreateDrawing();
    }

    public DrawingEntityAdapter(Guid oid)
    {
      _drawingEntity = new DrawingServices(null).FindDrawing(oid, false);
    }

    /// <summary>
    /// Takes the given entity as is, with no creation or lookup through DrawingServices; a null
    /// argument is stored, and each later member access then throws NullReferenceException.
    /// </summary>
    public DrawingEntityAdapter(DrawingEntity entity)
    {
      _drawingEntity = entity;
    }
    #endregion

    #region Properties
    public string DrawingName
    {
      get { return _drawingEntity.DrawingName; }
      set { _drawingEntity.DrawingName = value; }
    }

    public DrawingOrientation DrawingOrientation
    {
      get { return _drawingEntity.DrawingOrientation; }
      set { _drawingEntity.DrawingOrientation = value; }
    }

    public string DrawingNumber
    {
      get { return _drawingEntity.DrawingNumber; }
      set { _drawingEntity.DrawingNumber = value; }
    }

    public string DrawingRevision
    {
      get { return _drawingEntity.DrawingRevision; }
      set { _drawingEntity.DrawingRevision = value; }
    }

    public Byte[] Data
    {
      get { return _drawingEntity.Data; }
      set { _drawingEntity.Data = value; }
    }

    public string Description
    {
      get { return _drawingEntity.Description; }
      set { _drawingEntity.Description = value; }
    }

    public string DisplayName
    {
      get { return _drawingEntity.DisplayName; }
      set { _drawingEntity.DisplayName = value; }
    }

    public string FileName
    {
      get { return _drawingEntity.FileName; }
      set { _drawingEntity.FileName = value; }
    }

    /// <summary>
    /// FileName has a setter but FilePath does not, so the path can only be read through this
    /// adapter.
    /// </summary>
    public string FilePath
    {
      get { return _drawingEntity.FilePath; }
    }

    public bool IsOpen
    {
      get { return _drawingEntity.IsOpen; }
      set { _drawingEntity.IsOpen = value; }
    }

    public DateTime LastModified
    {
      get { return _drawingEntity.LastModified; }
      set { _drawingEntity.LastModified = value; }
    }

    public string ModifiedBy
    {
      get { return _drawingEntity.ModifiedBy; }
      set { _drawingEntity.ModifiedBy = value; }
    }

    public Guid OID
    {
      get { return _drawingEntity.OID; }
    }

    public bool ReadOnly
    {
      get { return _drawingEntity.ReadOnly; }
      set { _drawingEntity.ReadOnly = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Returns the FileInfo that the entity's Download produces; the adapter does no file work
    /// itself.
    /// </summary>
    public FileInfo Download()
    {
      return _drawingEntity.Download();
    }

    /// <summary>
    /// The Process and both out values come straight from the entity's Open.
    /// </summary>
    public Process Open(out string watchfile, out string message)
    {
      return _drawingEntity.Open(out watchfile, out message);
    }

    /// <summary>
    /// Awaits the entity's save, so any exception it throws surfaces from the returned task;
    /// nothing runs before or after it here.
    /// </summary>
    public async Task SaveDataAsync(byte[] data)
    {
      await _drawingEntity.SaveDataAsync(data);
    }
    #endregion
  }
}
