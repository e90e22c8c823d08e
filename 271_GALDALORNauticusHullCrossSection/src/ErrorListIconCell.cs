/*
 * Shows a grid column whose cells turn a MessageType value into a small status icon, with the type
 * name as the cell's tooltip. ErrorListIconColumn builds its cells from an ErrorListIconCell
 * template and refuses any other template, so cells made from it format through GetFormattedValue.
 * Values that are null, not a MessageType, or without a mapped icon get a blank 16x16 bitmap.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection.Properties;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class ErrorListIconCell : DataGridViewImageCell
    {
        protected override object GetFormattedValue(
                object value,
                int rowIndex,
                ref DataGridViewCellStyle cellStyle,
                TypeConverter valueTypeConverter,
                TypeConverter formattedValueTypeConverter,
                DataGridViewDataErrorContexts context)
        {
            Image image = null;
            if (value != null && value is MessageType) {
                MessageType type = (MessageType) value;

                try {
                    if (type == MessageType.Critical) {
                        image = Resources.CriticalT;
                    }
                    else if (type == MessageType.Error) {
                        image = Resources.CriticalT;
                    }
                    else if (type == MessageType.Information) {
                        image = Resources.InformationT;
                    }
                    else if (type == MessageType.Warning) {
                        image = Resources.WarningT;
                    }

                    // The tooltip is set on the cell itself; if anything in the block throws, the
                    // exception message becomes the tooltip instead.
                    this.ToolTipText = type.ToString();
                }
                catch (Exception exception) {
                    this.ToolTipText = exception.Message;
                }
            }

            // Returning a blank bitmap rather than null means the cell always gets an Image to
            // paint.
            if (image == null) {
                image = new Bitmap(16, 16);
            }
            return image;
        }
    }

    public class ErrorListIconColumn : DataGridViewColumn
    {
        public ErrorListIconColumn() : base(new ErrorListIconCell()) { }

        public override object Clone()
        {
            return base.Clone() as ErrorListIconColumn;
        }

        public override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate; }
            set
            {
                // Null is rejected along with other cell types, so the column's template stays an
                // ErrorListIconCell.
                if (value == null || !(value is ErrorListIconCell)) {
                    throw new ArgumentException("Invalid cell type, ErrorListIconColumn can only contain ErrorListIconCells");
                }
                base.CellTemplate = value;
            }
        }
    }
}
