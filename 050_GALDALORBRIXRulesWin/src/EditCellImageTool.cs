/*
 * Keeps an image file name and shows the picture it names in a zoomed preview, which the user can
 * replace through a file dialog or empty. Every assignment to ImageFile reloads the preview at
 * once, while Image loads the picture only on a read that finds the preview empty. A relative name
 * is resolved when the image loads, so CurrentTableItem should be set before ImageFile for the
 * right folder to be used.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Picks the picture shown in a table cell: a preview, Browse to choose an image file and Clear to
    /// remove it. A relative ImageFile is read from the folder of the current item's table.
    /// </summary>
    public class EditCellImageTool : UserControl
    {
        private readonly PictureBox _pictureBox = new PictureBox();
        private string _imageFile = string.Empty;

        public EditCellImageTool()
        {
            Button browse = new Button { Text = "Browse...", Dock = DockStyle.Bottom };
            Button clear = new Button { Text = "Clear", Dock = DockStyle.Bottom };
            browse.Click += browse_Click;
            // Clear goes through the property, so the preview empties too, because LoadImage
            // returns null for an empty name.
            clear.Click += delegate { ImageFile = string.Empty; };
            _pictureBox.Dock = DockStyle.Fill;
            _pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(_pictureBox);
            Controls.Add(clear);
            Controls.Add(browse);
        }

        public TableItem CurrentTableItem { get; set; }

        public string ImageFile
        {
            get { return _imageFile; }
            set
            {
                // Null is stored as empty, so readers of ImageFile and LoadImage never see null.
                _imageFile = value ?? string.Empty;
                _pictureBox.Image = LoadImage();
            }
        }

        public Image Image
        {
            // An empty preview triggers another load attempt, for example after CurrentTableItem
            // was set late, and the result is kept so later reads don't open the file again.
            get { return _pictureBox.Image ?? (_pictureBox.Image = LoadImage()); }
        }

        private Image LoadImage()
        {
            if (string.IsNullOrEmpty(_imageFile))
                return null;
            string path = _imageFile;
            // For example, "pics\a.png" with the table at "tables\t.xml" becomes
            // "tables\pics\a.png". A rooted name, or an item with no table, is used as given.
            if (!Path.IsPathRooted(path) && CurrentTableItem != null && CurrentTableItem.ParentTable != null)
                path = Path.Combine(Path.GetDirectoryName(CurrentTableItem.ParentTable.Path), path);
            // A missing file gives no picture and raises no error.
            return File.Exists(path) ? new Bitmap(path) : null;
        }

        private void browse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Images|*.png;*.bmp;*.jpg;*.gif|All files|*.*";
                if (dlg.ShowDialog() == DialogResult.OK)
                    ImageFile = dlg.FileName;
            }
        }
    }
}
