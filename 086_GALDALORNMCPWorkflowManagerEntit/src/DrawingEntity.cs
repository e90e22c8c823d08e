/*
 * Extends an attachment with drawing name, number, revision and orientation, storing the
 * orientation in the string OrientationString and exposing it as the DrawingOrientation enum. Both
 * CopyPropertiesFrom overrides copy the base attachment fields first, then copy the drawing fields
 * when the source is an IDrawing.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class DrawingEntity : AttachmentEntity, IDrawing
    {
        public DrawingEntity()
        {
        }

        /// <summary>
        /// Sets OID before copying; the virtual call reaches the override below, so both the base
        /// fields and the drawing fields are taken from the source.
        /// </summary>
        public DrawingEntity(IDrawing draw)
        {
            OID = draw.OID;
            CopyPropertiesFrom(draw);
        }

        /// <summary>
        /// Starts DrawingName from the base's DisplayName after base(filename) has run.
        /// </summary>
        public DrawingEntity(string filename) : base(filename)
        {
            DrawingName = DisplayName;
        }

        private string _drawingName;

        public string DrawingName
        {
            get => _drawingName;
            set
            {
                // Raises OnPropertyChanged only when the value actually changes.
                if (_drawingName != value)
                {
                    _drawingName = value;
                    OnPropertyChanged(nameof(DrawingName));
                }
            }
        }

        public string OrientationString { get; set; }
        public string DrawingNumber { get; set; }
        public string DrawingRevision { get; set; }
        public string AdditionalDataDerived { get; set; }

        [NotMapped]
        public DrawingOrientation DrawingOrientation
        {
            get
            {
                // Any text that does not parse, including null, reads back as
                // DrawingOrientation.NA.
                if (Enum.TryParse(OrientationString, out DrawingOrientation value))
                {
                    return value;
                }
                else
                {
                    return DrawingOrientation.NA;
                }
            }
            set
            {
                OrientationString = value.ToString();
            }
        }

        /// <summary>
        /// Drawing fields are copied only when the source is a drawing; other attachments get just
        /// the base fields.
        /// </summary>
        public override void CopyPropertiesFrom(IAttachment another)
        {
            base.CopyPropertiesFrom(another);
            if (another is IDrawing drawing)
            {
                DrawingName = drawing.DrawingName;
                DrawingNumber = drawing.DrawingNumber;
                DrawingOrientation = drawing.DrawingOrientation;
                DrawingRevision = drawing.DrawingRevision;
            }
        }

        /// <summary>
        /// Unlike the other overload, this one falls back when fields are null: DrawingName falls
        /// back to this entity's FileName and then to an empty string, and DrawingNumber to an
        /// empty string; DrawingRevision is copied as is.
        /// </summary>
        public override void CopyPropertiesFrom(IAttachment other, MachineryDataModel model)
        {
            base.CopyPropertiesFrom(other, model);
            if (other is IDrawing @entity)
            {
                this.DrawingName = entity.DrawingName ?? this.FileName ?? string.Empty;
                this.DrawingNumber = entity.DrawingNumber ?? string.Empty;
                this.DrawingOrientation = entity.DrawingOrientation;
                this.DrawingRevision = entity.DrawingRevision;
            }
        }

        /// <summary>
        /// Returns DrawingName, which can be null until it is set.
        /// </summary>
        public override string ToString()
        {
            return DrawingName;
        }

        public override string ToShortLog()
        {
            return base.ToShortLog() + $" - DrawingEntity: DrawingName={DrawingName}";
        }

        public override string ToLog()
        {
            return base.ToLog() + $" - DrawingEntity: DrawingName={DrawingName}" +
                $", DrawingNumber={DrawingNumber}, DrawingRevision={DrawingRevision}" +
                $", DrawingOrientation={DrawingOrientation}";

        }
    }
}
