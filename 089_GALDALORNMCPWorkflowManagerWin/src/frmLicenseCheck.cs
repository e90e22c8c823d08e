using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Shown while the licence and components are checked; it closes itself once CheckCompleted is
    /// set. It shows progress only and grants nothing.
    /// </summary>
    public class frmLicenseCheck : Form
    {
        public static volatile bool CheckCompleted;

        public frmLicenseCheck()
        {
            CheckCompleted = false;
            Text = "Nauticus Machinery";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 60);
            Controls.Add(new Label { Text = "Checking licence, please wait...", Location = new Point(12, 22), AutoSize = true });
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                if (CheckCompleted)
                {
                    timer.Stop();
                    Close();
                }
            };
            Shown += (s, e) => timer.Start();
            FormClosed += (s, e) => timer.Dispose();
            CellStyles.FormatDialog(this);
        }
    }
}
