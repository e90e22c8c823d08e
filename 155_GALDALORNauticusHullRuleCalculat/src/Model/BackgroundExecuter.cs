/*
 * Runs a calculation model over dataset rows. If SelectedRows holds any rows, only those are
 * processed; otherwise each row of the model's table that matches RowFilter is. CalculationsDone
 * fires once at the end. Set SelectedRows or RowFilter before calling Run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public class BackgroundExecuter
    {
        private PressCalcDS _ds;
        private CalcBase _model;

        public event EventHandler<EventArgs> CalculationsDone;

        internal string RowFilter { get; set; }

        internal List<DataRow> SelectedRows { get; set; }

        public BackgroundExecuter(CalcBase model, PressCalcDS ds)
        {
            _ds = ds;
            _model = model;
            RowFilter = "";
        }

        public void Run()
        {
            // A null SelectedRows gives null here, which the ?? turns into false, so a null or
            // empty list both fall back to the filter.
            if(SelectedRows ?. Any() ?? false)
            {
                foreach(DataRow row in SelectedRows)
                {
                    _model.Execute(row);
                }
            }
            else
            {
                var rows = _ds.Tables[_model.TableName].Select(RowFilter) as DataRow[];

                foreach (DataRow row in rows)
                {
                    _model.Execute(row);
                }
            }

            // Raised once, after every row has been executed, even when no row was processed.
            if(CalculationsDone != null)
            {
                CalculationsDone(this, new EventArgs());
            }

        }
    }
}
