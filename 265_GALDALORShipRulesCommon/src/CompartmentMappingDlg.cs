/*
 * A WinForms dialog that the caller fills with one row per FE model compartment, then shows so the
 * user can accept or reject the matching. Unmatched compartments are inserted at the top, and
 * matched ones are appended below.
 */
using System.Windows.Forms;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Shows how the FE model's compartments were matched to the ship's compartments (the ones found
    /// no match listed first), for the user to accept (OK) or reject (Cancel).
    /// </summary>
    public class CompartmentMappingDlg : Form
    {
        private readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public CompartmentMappingDlg()
        {
            Text = "Compartment mapping";
            Width = 600;
            Height = 450;
            _list.Columns.Add("FE model compartment", 280);
            _list.Columns.Add("Ship compartment", 280);

            // A DialogResult on each button closes a modally shown form with that result.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // With right-to-left flow, Cancel is added first, so it sits at the right edge and OK
            // sits to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // WinForms docks the last-added control first. Adding the fill list before the bottom
            // panel lets the list take only the space the buttons leave.
            Controls.Add(_list);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void AddNotMappedCompartment(string xmlCompartmentName)
        {
            // Each unmatched name goes to index 0, so unmatched rows appear above all matched
            // rows, newest first.
            _list.Items.Insert(0, new ListViewItem(new[] { xmlCompartmentName, "No mapping found!" }));
        }

        public void AddMappedCompartments(string xmlCompartmentName, string csisCompartmentName)
        {
            // Matched rows are appended in call order below the unmatched ones.
            _list.Items.Add(new ListViewItem(new[] { xmlCompartmentName, csisCompartmentName }));
        }
    }
}
