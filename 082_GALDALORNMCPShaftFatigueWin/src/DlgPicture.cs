using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    /// <summary>
    /// Shows the drawing named by the dialog title, e.g. "Stainless Steel Types" shows the embedded
    /// StainlessSteelTypes drawing; the window is empty when no such drawing is embedded.
    /// </summary>
    public class DlgPicture : Form
    {
        public DlgPicture(string title)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            var picture = new PictureBox
            {
                Dock = DockStyle.Fill,
                SizeMode = PictureBoxSizeMode.AutoSize,
                Image = Properties.Resources.Load(title.Replace(" ", string.Empty))
            };
            AutoScroll = true;
            Controls.Add(picture);
            if (picture.Image != null)
            {
                ClientSize = picture.Image.Size;
            }
        }
    }
}
