using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// A summary of the shaft model bound through shaftModelBindingSource (its one item is the data
    /// model): total length and the numbers of elements and bearings, refreshed when the item is reset.
    /// </summary>
    public class ModelInfoCtrl : UserControl
    {
        public BindingSource shaftModelBindingSource = new BindingSource();
        private readonly Label _lblInfo = new Label { Dock = DockStyle.Fill, AutoSize = false };

        public ModelInfoCtrl()
        {
            Controls.Add(_lblInfo);
            shaftModelBindingSource.ListChanged += (s, e) => ShowInfo();
            shaftModelBindingSource.DataSourceChanged += (s, e) => ShowInfo();
        }

        private void ShowInfo()
        {
            var model = shaftModelBindingSource.Count > 0 ? shaftModelBindingSource[0] as DataModel : null;
            _lblInfo.Text = model == null ? string.Empty
                : string.Format("Total length: {0}    Elements: {1}    Bearings: {2}",
                    UnitSettingMgr.GetDisplayString(model.TotalLength * Length.Meter, "Length (large)", true, false),
                    model.Elements.Count, model.Bearings.Count);
        }
    }
}
