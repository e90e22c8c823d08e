/*
 * Abstract base for calculations that each fill in one DataRow of the table named by TableName in
 * a PressCalcDS dataset. Subclasses supply TableName and Execute, and may override CanExecute,
 * which allows every run by default. The logging helpers send each message to both log4net and the
 * console. ClearResults resets a row's result columns to DBNull.
 */
using System;
using System.Text;
using System.Data;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public abstract class CalcBase
    {
        protected const bool RoundToHalf = false;
        public StringBuilder Messages = new StringBuilder();

        protected CalcBase()
        {
        }

        protected static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public abstract string TableName
        {
            get;
        }

        public abstract bool Execute(DataRow row);

        public virtual bool CanExecute(PressCalcDS ds)
        {
            return true;
        }

        public static double RoundToHalfMm(double val)
        {
            return val;
        }

        public void LogError(string msg, Exception exc = null)
        {
            Log.Error(msg, exc);
            Console.WriteLine(msg);
        }

        public void LogError(string format, params object[] args)
        {
            Log.ErrorFormat(format, args);
            Console.WriteLine(String.Format(format, args));
        }

        public void LogDebug(string msg)
        {
            Log.Debug(msg);
            Console.WriteLine(msg);
        }

        public void LogDebug(string format, params object[] args)
        {
            Log.DebugFormat(format, args);
            Console.WriteLine(String.Format(format, args));
        }

        public static void ClearResults(DataRow row)
        {
            // Results are taken to start at the "mInfo" column; if the table lacks it, IndexOf
            // returns -1 and the guard below leaves the row untouched.
            ClearResults(row, row.Table.Columns.IndexOf("mInfo"));
        }

        public static void ClearResults(DataRow row, int fromIndex)
        {
            // Deleted or detached rows cannot be written to, so they are skipped.
            if (row == null ||
                row.RowState == DataRowState.Deleted ||
                row.RowState == DataRowState.Detached ||
                fromIndex < 0)
            {
                return;
            }

            // Grouping the writes in one edit delays change events and validation until EndEdit.
            row.BeginEdit();
            for(int i = fromIndex; i < row.Table.Columns.Count; i++)
            {
                // Cells that are already null are not written again.
                if (row[i] != DBNull.Value)
                {
                    row[i] = DBNull.Value;
                }
            }
            row.EndEdit();
        }
    }
}
