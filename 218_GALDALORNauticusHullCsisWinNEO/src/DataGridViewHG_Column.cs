/*
 * Defines two DataGridView column and cell pairs: one whose cells build their description from a
 * bi-moment curve through the inherited loadCmd, and a checkbox pair whose cells commit each click
 * at once. Each column's CellTemplate getter builds a fresh cell of its paired type, and the
 * setter throws InvalidCastException for other cell types.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public class DataGridViewBiMColumn: DataGridViewHGLoadCurveColumn
    {
        public DataGridViewBiMColumn()
            : base()
        {
        }
        public override DataGridViewCell CellTemplate
        {
            get
            {
                // Each read builds a new cell, so a template stored through the setter is never
                // returned here.
                return new DataGridViewBiMCell();
            }
            set
            {
                if (value != null &&
                    !value.GetType().IsAssignableFrom(typeof(DataGridViewBiMCell)))
                {
                    throw new InvalidCastException("Must be a DataGridViewBiMCell");
                }
                base.CellTemplate = value;
            }
        }

        public CSRCurveHogOrSag EDW { get; set; }
    }
    public class DataGridViewBiMCell : DataGridViewHGLoadCurveCell
    {
        public DataGridViewBiMCell() : base()
        { }

        protected override string GetDescription(string typeString)
        {
            string ret = string.Empty;
            // With no loadCmd the description stays empty rather than throwing.
            if (loadCmd != null)
                ret = loadCmd.GetBiMomentCurveDescription(typeString);
            return ret;
        }
    }
    public class DataGridViewCheckBoxColumnEx : DataGridViewCheckBoxColumn
    {
        public DataGridViewCheckBoxColumnEx()
            : base(false)
        {
            // The base(false) call makes the checkbox two-state, and Automatic lets a header click
            // sort the column.
            this.SortMode = DataGridViewColumnSortMode.Automatic;
        }
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return new DataGridViewCheckBoxCellEx();
            }
            set
            {
                if (value != null &&
                    !value.GetType().IsAssignableFrom(typeof(DataGridViewCheckBoxCellEx)))
                {
                    throw new InvalidCastException("Must be a DataGridViewCheckBoxCellEx");
                }
                base.CellTemplate = value;
            }
        }
    }
    public class DataGridViewCheckBoxCellEx : DataGridViewCheckBoxCell
    {
        public DataGridViewCheckBoxCellEx()
        {
        }
        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            base.OnContentClick(e);
            // Committing right away pushes the new checked value without the user leaving the
            // cell; the null check covers a cell not yet attached to a grid.
            if (this.DataGridView != null)
                this.DataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
        protected override void OnContentDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnContentDoubleClick(e);
            // A fast second click arrives as a double click, so it must commit too.
            if (this.DataGridView != null)
                this.DataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }
}
