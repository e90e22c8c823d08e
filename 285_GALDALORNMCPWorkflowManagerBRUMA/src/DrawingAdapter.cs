/*
 * Presents a Drawing through both IDrawing and IAttachment, so the same object can be handled as a
 * drawing or as a plain attachment. Every member forwards to the base class, and the orientation
 * property converts between enum types.
 */
using System;
using System.Diagnostics;
using System.IO;
using GALDALOR.NMCP.WorkflowManager.Models;


namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class DrawingAdapter : Drawing, IDrawing, IAttachment
    {
        /// <summary>
        /// Both constructors build the drawing from the source's Content: one from an attachment
        /// adapter for outside callers, and one from a model drawing for use inside the assembly.
        /// </summary>
        public DrawingAdapter(AttachmentAdapter drawing) : base(drawing.Content)
        {
        }
        internal DrawingAdapter(Drawing drawing) : base(drawing.Content)
        {
        }


        Models.DrawingOrientation IDrawing.DrawingOrientation
        {
            // Converts by member name: the value's name is parsed into the other enum type, so
            // both enums must share member names or Enum.Parse throws ArgumentException.
            get
            {
                string orgValue = this.DrawingOrientation.ToString();
                return (Models.DrawingOrientation)Enum.Parse(typeof(Models.DrawingOrientation), orgValue);
            }
            set
            {
                string orgValue = value.ToString();
                this.DrawingOrientation = (DrawingOrientation)Enum.Parse(typeof(DrawingOrientation), orgValue);                                
            }
        }
        string IDrawing.DrawingName { get => base.DrawingName; set => base.DrawingName = value; }
        string IDrawing.DrawingNumber { get => base.DrawingNumber; set => base.DrawingNumber = value; }
        string IDrawing.DrawingRevision { get => base.DrawingRevision; set => base.DrawingRevision = value; }
        byte[] IAttachment.Data { get => base.Data; set => base.Data = value; }
        string IAttachment.Description { get => base.Description; set => base.Description = value; }
        string IAttachment.DisplayName { get => base.DisplayName; set => base.DisplayName = value; }
        string IAttachment.FileName { get => base.FileName; set => base.FileName = value; }
        string IAttachment.FilePath => base.FilePath;
        bool IAttachment.IsOpen { get => base.IsOpen; set => base.IsOpen = value; }
        DateTime IAttachment.LastModified { get => base.LastModified; set => base.LastModified = value; }
        string IAttachment.ModifiedBy { get => base.ModifiedBy; set => base.ModifiedBy = value; }
        Guid IAttachment.OID => base.OID;
        bool IAttachment.ReadOnly { get => base.ReadOnly; set => base.ReadOnly = value; }
        FileInfo IAttachment.Download() => base.Download();
        /// <summary>
        /// Passes the out parameters of the base Open back unchanged, along with the returned
        /// process.
        /// </summary>
        Process IAttachment.Open(out string watchfile, out string message) => base.Open(out watchfile, out message);
    }
}
