using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// The hand-kept members of PressCalcDS that its calculations call to store and read detailed results (the maker's copy is in
    /// no part; written from the callers). A results table holds one row per loading condition (or design load set), result type
    /// and load scenario, under its calculation row; the values by load case stand in mRes1..mRes23, in the order of the CSR-H
    /// load cases (CSRHLoadCaseEnum: HSM-1 = 1 ... OSA-2S = 22, static = 23), the order PressureFromLsm's column labels name.
    /// </summary>
    public partial class PressCalcDS
    {
        /// <summary>Number of load-case value columns (mRes1..mRes23) of a results table.</summary>
        public const int ResultColumnCount = 23;

        /// <summary>The name of the file the calculation was first saved to, kept in its options row through saves under other names.</summary>
        public string OriginalFileName
        {
            get { return Options.Count == 0 || Options[0].IsmOriginalFileNameNull() ? null : Options[0].mOriginalFileName; }
            set
            {
                if (Options.Count == 0)
                    Options.AddOptionsRow(Options.NewOptionsRow());
                Options[0].mOriginalFileName = value;
            }
        }

        /// <summary>
        /// The value column (1..23) of a load case: the number of an enum member (CSRHLoadCaseEnum and the load-case enums
        /// numbered the same way), an int, or a load-case symbol such as "HSM-1", "BSR 2P" or "Static" (the CSR-H name). 0 when
        /// it has none (a number outside 1..23, an unknown symbol).
        /// </summary>
        public static int ResultColumnOf(object loadCase)
        {
            int n = 0;
            switch (loadCase)
            {
                case null:
                    return 0;
                case string symbol:
                    CSRHLoadCaseEnum lc;
                    string name = symbol.Trim().Replace('-', '_').Replace(' ', '_');
                    if (Enum.TryParse(name, true, out lc))
                        n = (int)lc;
                    break;
                case Enum e:
                    n = Convert.ToInt32(e);
                    break;
                default:
                    try { n = Convert.ToInt32(loadCase); } catch (Exception) { n = 0; }
                    break;
            }
            return n >= 1 && n <= ResultColumnCount ? n : 0;
        }

        /// <summary>The column name of load case column n (1..23): "mRes" + n.</summary>
        public static string ResultColumnName(int n) => "mRes" + n;

        /// <summary>
        /// The child row of a results table for (condition, result type, scenario), made and added when there is none yet.
        /// </summary>
        private static DataRow FindOrAddResultRow(DataRow parent, DataRow[] children, DataTable table, string condition, int resType, int scenario, Action<DataRow> link)
        {
            foreach (var r in children)
            {
                if (r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached)
                    continue;
                if (Equals(r["mCondition"], condition) && Equals(r["mResType"], resType) && Equals(r["mLoadScenario"], scenario))
                    return r;
            }
            var row = table.NewRow();
            // The value columns stay empty (DBNull) until a load case writes them.
            for (int i = 1; i <= ResultColumnCount; i++)
                row[ResultColumnName(i)] = DBNull.Value;
            row["mCondition"] = condition ?? string.Empty;
            row["mResType"] = resType;
            row["mLoadScenario"] = scenario;
            link(row);
            table.Rows.Add(row);
            return row;
        }

        /// <summary>Writes value in the load case's column; a load case without a column is not stored.</summary>
        private static void SetResult(DataRow row, object loadCase, double value, bool onlyIfAbsIsGreater)
        {
            int n = ResultColumnOf(loadCase);
            if (n == 0)
                return;
            string col = ResultColumnName(n);
            if (onlyIfAbsIsGreater && !row.IsNull(col) && Math.Abs((double)row[col]) >= Math.Abs(value))
                return;
            row[col] = value;
        }

        /// <summary>The value of a load case's column, NaN when it is empty or the load case has none.</summary>
        private static double GetResultValue(DataRow row, object loadCase)
        {
            int n = ResultColumnOf(loadCase);
            if (row == null || n == 0 || row.IsNull(ResultColumnName(n)))
                return double.NaN;
            return (double)row[ResultColumnName(n)];
        }

        /// <summary>The largest of the row's load case values (0 when all are empty).</summary>
        private static double MaxResultValue(DataRow row)
        {
            double max = double.NegativeInfinity;
            for (int i = 1; i <= ResultColumnCount; i++)
                if (!row.IsNull(ResultColumnName(i)))
                    max = Math.Max(max, (double)row[ResultColumnName(i)]);
            return double.IsNegativeInfinity(max) ? 0 : max;
        }

        public partial class PressCalcRow
        {
            /// <summary>Stores a pressure result (ResultTypes) of one loading condition, load case and scenario in Results.</summary>
            public void AddResult(string condition, object loadCase, int loadScenario, ResultTypes resType, double value)
            {
                var ds = (PressCalcDS)Table.DataSet;
                var row = FindOrAddResultRow(this, GetResultsRows(), ds.Results, condition, (int)resType, loadScenario, r => ((ResultsRow)r).PressCalcRow = this);
                SetResult(row, loadCase, value, false);
            }

            /// <summary>The HSLC counterpart of AddResult (its load cases are numbered from 1 as well).</summary>
            public void AddHSLCResult(string condition, object loadCase, int loadScenario, ResultTypes resType, double value)
                => AddResult(condition, loadCase, loadScenario, resType, value);
        }

        public partial class PressCalcPSMRow
        {
            /// <summary>Stores a pressure result of one loading condition, load case and scenario in ResultsPSM.</summary>
            public void AddResult(string condition, object loadCase, int loadScenario, ResultTypes resType, double value)
            {
                var ds = (PressCalcDS)Table.DataSet;
                var row = FindOrAddResultRow(this, GetResultsPSMRows(), ds.ResultsPSM, condition, (int)resType, loadScenario, r => ((ResultsPSMRow)r).PressCalcPSMRow = this);
                SetResult(row, loadCase, value, false);
            }
        }

        public partial class AccelerationCalcRow
        {
            /// <summary>Stores an acceleration result of one loading condition, load case and scenario in ResultsAccelerations.</summary>
            public void AddResult(string condition, object loadCase, int loadScenario, ResultTypes resType, double value)
            {
                var ds = (PressCalcDS)Table.DataSet;
                var row = FindOrAddResultRow(this, GetResultsAccelerationsRows(), ds.ResultsAccelerations, condition, (int)resType, loadScenario, r => ((ResultsAccelerationsRow)r).AccelerationCalcRow = this);
                SetResult(row, loadCase, value, false);
            }

            /// <summary>The HSLC counterpart of AddResult.</summary>
            public void AddHSLCResult(string condition, object loadCase, int loadScenario, ResultTypes resType, double value)
                => AddResult(condition, loadCase, loadScenario, resType, value);
        }

        public partial class PressCalcFloodedTBHDRow
        {
            /// <summary>Stores the pressure and force of one flooding case (its reference text) in ResultsFloodedTBHD.</summary>
            public void AddResult(string reference, int loadScenario, double pressure, double force)
            {
                var ds = (PressCalcDS)Table.DataSet;
                var row = ds.ResultsFloodedTBHD.NewResultsFloodedTBHDRow();
                row.mCondition = reference ?? string.Empty;
                row.mLoadScenario = loadScenario;
                row.mPressure = pressure;
                row.mForce = force;
                row.PressCalcFloodedTBHDRow = this;
                ds.ResultsFloodedTBHD.AddResultsFloodedTBHDRow(row);
            }
        }

        public partial class GrillagePSMRow
        {
            /// <summary>Stores a grillage result (ResultTypesPSMGrillage) of one design load set and load case in ResultsGrillagePSM.</summary>
            public void AddResult(string designLoadSet, object loadCase, ResultTypesPSMGrillage resType, double value)
            {
                var ds = (PressCalcDS)Table.DataSet;
                var row = FindOrAddResultRow(this, GetResultsGrillagePSMRows(), ds.ResultsGrillagePSM, designLoadSet, (int)resType, 0, r => ((ResultsGrillagePSMRow)r).GrillagePSMRow = this);
                SetResult(row, loadCase, value, false);
            }

            /// <summary>A stored grillage result of a design load set and load case; NaN when there is none.</summary>
            public double GetResult(DesignLoadSetPSM designLoadSet, object loadCase, ResultTypesPSMGrillage resType)
                => GetResult(designLoadSet?.Name, loadCase, resType);

            /// <summary>A stored grillage result of a design load set (by name) and load case; NaN when there is none.</summary>
            public double GetResult(string designLoadSet, object loadCase, ResultTypesPSMGrillage resType)
            {
                var row = GetResultsGrillagePSMRows().FirstOrDefault(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached
                    && r.mCondition == (designLoadSet ?? string.Empty) && r.mResType == (int)resType);
                return GetResultValue(row, loadCase);
            }
        }

        public partial class ReqCalcLSMRow
        {
            /// <summary>
            /// Stores an HSLC stiffener result of one loading condition, load case, scenario and hull girder state (sagging,
            /// hogging, ...) in ResultsLSM, keeping the value of larger magnitude when one is stored already.
            /// </summary>
            public void AddHSLCResultIfAbsIsGreater(string condition, object loadCase, int loadScenario, string sagHog, ResultTypes resType, double value)
            {
                var ds = (PressCalcDS)Table.DataSet;
                ResultsLSMRow row = GetResultsLSMRows().FirstOrDefault(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached
                    && r.mCondition == (condition ?? string.Empty) && r.mResType == (int)resType && r.mLoadScenario == loadScenario
                    && (r.IsmSagHogNull() ? string.Empty : r.mSagHog) == (sagHog ?? string.Empty));
                if (row == null)
                {
                    row = (ResultsLSMRow)FindOrAddResultRow(this, new DataRow[0], ds.ResultsLSM, condition, (int)resType, loadScenario, r => ((ResultsLSMRow)r).ReqCalcLSMRow = this);
                    row.mSagHog = sagHog ?? string.Empty;
                }
                SetResult(row, loadCase, value, true);
            }
        }

        public partial class ReqCalcPSMRow
        {
            /// <summary>
            /// Stores a PSM result of one loading condition, load case and scenario in ResultsReqCalcPSM, keeping the value of
            /// larger magnitude when one is stored already.
            /// </summary>
            public void AddResultIfAbsIsGreater(string condition, object loadCase, int loadScenario, ResultTypes resType, double value)
            {
                var ds = (PressCalcDS)Table.DataSet;
                var row = FindOrAddResultRow(this, GetResultsReqCalcPSMRows(), ds.ResultsReqCalcPSM, condition, (int)resType, loadScenario, r => ((ResultsReqCalcPSMRow)r).ReqCalcPSMRow = this);
                SetResult(row, loadCase, value, true);
            }
        }

        public partial class ResultsReqCalcPSMRow
        {
            /// <summary>The largest of the row's load case values (0 when all are empty).</summary>
            public double Max() => MaxResultValue(this);
        }

        public partial class ResultsAccelerationsRow
        {
            /// <summary>The largest of the row's load case values (0 when all are empty).</summary>
            public double Max() => MaxResultValue(this);
        }

        public partial class BreadthInWaterlineDataTable
        {
            /// <summary>The row of a position (its text, as the calculation rows hold it) and draught [mm]; null when none.</summary>
            public BreadthInWaterlineRow GetBreadthRow(string xPos, double draughtMM)
            {
                return this.FirstOrDefault(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached
                    && r.mXPos == xPos && !r.IsmDraftMMNull() && Math.Abs(r.mDraftMM - draughtMM) < 1e-6);
            }

            /// <summary>The breadth in the waterline [mm] at a position and draught [mm]; null when none is stored.</summary>
            public double? GetBreadth(string xPos, double draughtMM)
            {
                var row = GetBreadthRow(xPos, draughtMM);
                return row == null || row.IsmBreadthMMNull() ? null : row.mBreadthMM;
            }
        }
    }
}
