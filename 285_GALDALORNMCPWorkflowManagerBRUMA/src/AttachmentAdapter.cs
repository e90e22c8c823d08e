/*
 * Exposes a base Attachment through the IAttachment interface. Every interface member is an
 * explicit implementation that reads or writes the matching base member, and Download and Open
 * return the base results unchanged. It can be built from XML or from another Attachment, and
 * CalculationAdapter and LightCalculationAdapter use it to wrap the attachments they return.
 */
using System;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
  public class AttachmentAdapter : Attachment, IAttachment
  {
    public AttachmentAdapter(XmlElement xml) : base(xml) { }
    /// <summary>
    /// Builds a new object from the other attachment's Content instead of keeping a reference to
    /// that instance.
    /// </summary>
    public AttachmentAdapter(Attachment att) : base(att.Content) { }

    byte[] IAttachment.Data { get { return base.Data; } set { base.Data = value;  } }
    string IAttachment.Description { get { return base.Description; } set { base.Description = value; } }
    string IAttachment.DisplayName { get { return base.DisplayName; } set { base.DisplayName = value; } }
    string IAttachment.FileName { get { return base.FileName; } set { base.FileName = value; } }
    string IAttachment.FilePath { get { return base.FilePath; } }
    bool IAttachment.IsOpen { get { return base.IsOpen; } set { base.IsOpen = value; } }
    DateTime IAttachment.LastModified { get { return base.LastModified; } set { base.LastModified = value; } }
    string IAttachment.ModifiedBy { get { return base.ModifiedBy; } set { base.ModifiedBy = value; } }
    Guid IAttachment.OID { get { return base.OID; } }
    bool IAttachment.ReadOnly { get { return base.ReadOnly; } set { base.ReadOnly = value; } }
    System.IO.FileInfo IAttachment.Download() { return base.Download(); }
    System.Diagnostics.Process IAttachment.Open(out string watchfile, out string message) {  return base.Open(out watchfile, out message);}
  }
}
