using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Link of a heavy unit load's footprint cell: opens the host's support points dialog on the load
    /// object of the row, and on OK writes the supports into the dataset; the cell shows the dialog's
    /// link text.
    /// </summary>
    public class HeavyUnitLoadLinkDialog : LinkDlg
    {
        private readonly IHeavyUnitLoadSupportPoints _dialog;
        private readonly CompAndLoadsDS _dataSet;

        public HeavyUnitLoadLinkDialog(IHeavyUnitLoadSupportPoints dialog, CompAndLoadsDS dataSet)
        {
            _dialog = dialog;
            _dataSet = dataSet;
        }

        public override LinkDlg copy() { return new HeavyUnitLoadLinkDialog(_dialog, _dataSet); }

        public override DialogResult ShowLinkDialog()
        {
            CompAndLoadsDS.CLoadObject loadObject = (DataRow as PointLoadProxy)?.LoadObject;
            if (_dialog == null || loadObject == null || !_dialog.InitialiseDialog(null, loadObject, getValue(), false) || _dialog.ShowModal() != true)
                return DialogResult.Cancel;
            _dialog.UpdateLoadObject(_dataSet);
            setValue(_dialog.GetLinkCellText());
            return DialogResult.OK;
        }
    }

    /// <summary>
    /// Link of a heavy unit load's acceleration cell: opens the host's acceleration dialog on the load
    /// object of the row; on OK the cell gets the text the dialog writes into the load object.
    /// </summary>
    public class HeavyUnitLoadAccelerationLinkDialog : LinkDlg
    {
        private readonly IHeavyUnitLoadAcceleration _dialog;

        public HeavyUnitLoadAccelerationLinkDialog(IHeavyUnitLoadAcceleration dialog)
        {
            _dialog = dialog;
        }

        public override LinkDlg copy() { return new HeavyUnitLoadAccelerationLinkDialog(_dialog); }

        public override DialogResult ShowLinkDialog()
        {
            CompAndLoadsDS.CLoadObject loadObject = (DataRow as PointLoadProxy)?.LoadObject;
            if (_dialog == null || loadObject == null || !_dialog.InitialiseDialog(loadObject, 0, 0, 0, 0, 0, 0, getValue()) || _dialog.ShowModal() != true)
                return DialogResult.Cancel;
            setValue(_dialog.UpdateLoadObject(ref loadObject));
            return DialogResult.OK;
        }
    }
}
