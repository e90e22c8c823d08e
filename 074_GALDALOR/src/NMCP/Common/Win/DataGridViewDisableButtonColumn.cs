/*
 * Button column that makes each of its cells from a DataGridViewDisableButtonCell template.
 */
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Win
{
    public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewDisableButtonColumn()
        {
            this.CellTemplate = new DataGridViewDisableButtonCell();
        }
    }
}
