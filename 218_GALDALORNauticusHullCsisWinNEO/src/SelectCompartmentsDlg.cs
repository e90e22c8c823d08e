/*
 * A dialog listing the allowed compartments by name with tick boxes. The list item at index i
 * stands for allowedCompartments[i], and GetSelctedCompartments maps the ticked indices back
 * through that pairing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>Lets the user tick the compartments, among those allowed, that get compartment loads.</summary>
    public class SelectCompartmentsDlg : Form
    {
        private readonly CheckedListBox _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        /// <summary>
        /// Must stay in the same order as the list items; the list is held by reference, not
        /// copied.
        /// </summary>
        private readonly List<CompAndLoadsDS.CCompartment> _compartments;

        public SelectCompartmentsDlg(List<CompAndLoadsDS.CCompartment> allowedCompartments)
        {
            _compartments = allowedCompartments;
            Text = "Select compartments";
            foreach (var compartment in allowedCompartments)
                _list.Items.Add(compartment.mName);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(_list);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>Adds the ticked compartments to compartments.</summary>
        public void GetSelctedCompartments(List<CompAndLoadsDS.CCompartment> compartments)
        {
            // Appends in list order and keeps whatever was already in compartments; if nothing is
            // ticked, nothing is added.
            compartments.AddRange(_list.CheckedIndices.Cast<int>().Select(i => _compartments[i]));
        }
    }
}
