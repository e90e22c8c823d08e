/*
 * Serves calculation tasks for a ship. It reports when calculations last ran by reading timing
 * data from HDF5 result files, caches two user settings, clears tables and appends single rows to
 * HDF5 tables, and keeps named debug timers that print to the console. Timing queries treat a file
 * argument that parses as a GUID as client results and answer with the current time without
 * reading any file. Row writing maps each cell's runtime type to a column type through GetTypeOf,
 * which H5Row also uses. The stored ship is used only to find the default report file when a table
 * is cleared without an explicit path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class Calculations
    {
        Ship _ship;

        public Calculations(Ship ship)
        {
            _ship = ship;
            // Partial-analysis mode starts off, and callers switch it through the property.
            IsPartialShipStructuralAnalysis = false;
        }

        public void WriteCalcSummaryStart(string hdf5Path, string calculationName, string xpos)
        {
        }

        public void WriteCalcSummaryEnd(string hdf5Path, string calculationName, string xpos)
        {
        }

        public String[] GetCalculatedPositions(string h5File, string calculationName)
        {
            return H5Utilities.GetCalculatedPositions(h5File, calculationName);
        }

        public String LastCalculationDate(string h5File, string calculationName)
        {
            Guid g;
            // A GUID-shaped argument names client results, which have no recorded timing here, so
            // the current date and time is returned instead.
            if (Guid.TryParse(h5File, out g))
            {
                return DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(); //Client Results
            }

            DateTime started, ended;
            // An end time left at DateTime.MinValue is taken below as a calculation that never
            // finished.
            H5Utilities.CalculationTime(h5File, calculationName, out started, out ended);
            if (ended == DateTime.MinValue)
            {
                //Not done
                return "--";
            }
            else if (ended < started)
            {
                //Has been started later, maybe failed
                return started.ToShortDateString() + "?";
            }
            // Example: a start at 10:00 and an end at 10:45 on the same day return that day's
            // short date followed by 10:45.
            return ended.ToShortDateString() + " " + ended.ToShortTimeString();
        }

        /// <returns>calculation date, empty = never, -- = not done</returns>
        public String CalculationTime(string h5File, string calculationName, string xPos)
        {
            Guid g;
            if (Guid.TryParse(h5File, out g))
            {
                return DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(); //Client Results
            }

            // The summary table is filtered on its Calculation and XPos columns and read for its
            // Started and Ended values.
            DataTable dt = H5Utilities.ReadCalcSummaryDataTable(h5File);
            // A missing or empty table, or an empty calculation name or position, falls through to
            // the empty string, which means never calculated.
            if (dt != null && dt.Rows.Count > 0 && (!String.IsNullOrEmpty(calculationName)) && (!String.IsNullOrEmpty(xPos)))
            {
                // Single quotes are doubled so that a name containing one stays a valid literal in
                // the DataTable.Select filter; for example Frame'A becomes Frame''A.
                DataRow[] dr = dt.Select("Calculation = '" + calculationName.Replace("'", "''") + "' AND XPos = '" + xPos.Replace("'", "''") + "'");
                if (dr.Length > 0)
                {
                    // Both values start at opposite extremes so that the first valid row replaces
                    // them; started collects the earliest start and ended the latest end.
                    DateTime started = DateTime.MaxValue;
                    DateTime ended = DateTime.MinValue;

                    foreach (DataRow r in dr)
                    {
                        DateTime tstarted, tended;
                        // A row is skipped if Started or Ended is null or does not parse; parsing
                        // uses the invariant culture, so the stored text must be in that format.
                        if (!r.IsNull("Started") && !r.IsNull("Ended") && DateTime.TryParse(r["Started"].ToString(),
                            System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None,
                            out tstarted) &&
                            DateTime.TryParse(r["Ended"].ToString(),
                            System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None,
                            out tended))
                        {
                            // A row's end only counts if it is not before that row's own start.
                            // Example: rows 08:00–09:00 and 10:00–10:30 give started 08:00 and
                            // ended 10:30, and a further row 12:00–11:00 changes neither value.
                            if (tended > ended && tended >= tstarted)
                                ended = tended;

                            if (tstarted < started)
                                started = tstarted;
                        }
                    }

                    // If no row passed both checks, ended still holds MinValue.
                    if (ended == DateTime.MinValue)
                    {
                        //Not done
                        return "--";
                    }
                    else if (ended < started)
                    {
                        //Has been started later, maybe failed
                        return started.ToShortDateString() + " Failed";
                    }
                    else
                    {
                        return ended.ToShortDateString() + " " + ended.ToShortTimeString();
                    }
                }
            }
            return "";
        }


        /// <summary>
        /// Gives True if user has configured calculations to give extended output during calc.c
        /// Initial value False. Wil be updated if DataStore have settings.
        /// </summary>
        Boolean? _extOutp;
        public Boolean IsExtendedOutput
        {
            get
            {
                // The setting is read on first access only and cached, so later changes to it are
                // not seen by this instance.
                if (!_extOutp.HasValue)
                {
                    String s = UserSettings.GetSetting("TaskCalculationSettings", "ExtendedOutput", false.ToString());
                    // Case-insensitive match against "True"; the default "False" or any other text
                    // gives false.
                    _extOutp = (String.Compare(s, true.ToString(), true) == 0);
                }
                return _extOutp.Value;
            }
        }

        /// <summary>
        /// Gives True if user has configured calculations to give rule references during calc.c
        /// Initial value False. Wil be updated if DataStore have settings.
        /// </summary>
        Boolean? _doRuleReferences;
        public Boolean IsSetting_RuleReferences
        {
            get
            {
                // Same lazy, cached pattern as IsExtendedOutput, but using the DoRuleReferences
                // key.
                if (!_doRuleReferences.HasValue)
                {
                    String s = UserSettings.GetSetting("TaskCalculationSettings", "DoRuleReferences", false.ToString());
                    _doRuleReferences = (String.Compare(s, true.ToString(), true) == 0);
                }
                return _doRuleReferences.Value;
            }
        }

        /// <summary>
        /// Clear H5 table for data
        /// </summary>
        public static void H5TableClear(string hdf5Path, string h5GroupPath, string tableName)
        {
            try
            {
                // Deleting rows 0 through Int32.MaxValue removes every row; any exception is
                // discarded, so the caller gets no sign of failure.
                WriteHDF5.DeleteRows(hdf5Path, h5GroupPath, tableName, 0, Int32.MaxValue);
            }
            catch { }
        }

        /// <summary>
        /// Clear H5 table for data
        /// </summary>
        public void H5TableClear(string h5GroupPath, string tableName)
        {
            try
            {
                // Targets the ship's default report file; the catch also covers any failure while
                // finding that file.
                Calculations.H5TableClear(_ship.DefaultH5ReportFile(), h5GroupPath, tableName);
            }
            catch { }
        }

        /// <summary>
        /// Add row With datgrid results or sums-sav or comp-sav
        /// </summary>
        public void H5TableAddRow(string hdf5Path, string path, string tableName, System.Collections.IEnumerable rowObjects, string headersSeparatedBySemicolomn)
        {
            // create a new table
            MTable mtable = new MTable();
            // Each call builds one table holding a single row, so each call appends at most one
            // row.
            MRow mrow = mtable.AddNewRow();

            // define the table style
            mtable.TableInfo = new MTableInfo();

            // With headers, each object also declares a column, and header text is trimmed. A
            // blank or missing header becomes "Col" plus the zero-based index; for example, "A;;B"
            // with four values gives the columns A, Col1, B and Col3.
            if (!String.IsNullOrWhiteSpace(headersSeparatedBySemicolomn))
            {
                string[] headers = headersSeparatedBySemicolomn.Split(new char[] { ';' });

                int iHeaders = 0;
                foreach (object obj in rowObjects)
                {
                    if (iHeaders < headers.Length && !String.IsNullOrWhiteSpace(headers[iHeaders]))
                    {
                        mtable.TableInfo.AddColumn(headers[iHeaders].Trim(), GetTypeOf(obj));
                    }
                    else
                    {
                        mtable.TableInfo.AddColumn("Col" + iHeaders.ToString(), GetTypeOf(obj));
                    }

                    mrow.AddCell(obj);
                    ++iHeaders;
                }
            }
            else
            {
                // Without headers, cells are added and no columns are declared in TableInfo.
                foreach (object obj in rowObjects)
                    mrow.AddCell(obj);
            }

            // An empty rowObjects sequence writes nothing.
            if (mrow.Cells.Count > 0)
                WriteHDF5.AppendRows(hdf5Path, path, tableName, 30, mtable);
        }


        /// <summary>
        /// Delete HDF5 file
        /// </summary>
        public void H5FileDelete(string hdf5Path)
        {
            // A file that does not exist is not an error; the call then does nothing.
            if (File.Exists(hdf5Path))
                File.Delete(hdf5Path);
        }

        /// <summary>
        /// Maps a value to an HDF5 column type. Float and decimal widen to double, while null or
        /// any other type, such as long or DateTime, throws ApplicationException.
        /// </summary>
        internal static Type GetTypeOf(object obj)
        {
            if (obj is double)
                return typeof(double);
            if (obj is string)
                return typeof(string);
            if (obj is float)
                return typeof(double);
            if (obj is decimal)
                return typeof(double);
            if (obj is int)
                return typeof(int);
            if (obj is char)
                return typeof(char);
            if (obj is bool)
                return typeof(bool);

            throw new ApplicationException("Type not implemented in 'GetTypeOf'.");
        }

        /// <summary>
        /// Gives calculation version, as major.sub+build
        /// </summary>
        /// <returns></returns>
        public String NHVersion()
        {
            return GALDALOR.Nauticus.Hull.Basis.VerNum.HullVerName();
        }

        /// <summary>
        /// Gives calculation build number as id.id.year.datenumber
        /// </summary>
        /// <returns></returns>
        public String NHBuild()
        {
            return GALDALOR.Nauticus.Hull.Basis.VerNum.HullBuildNo();
        }

        #region Timers, for debug task calculation
        /// <summary>
        /// Accumulated seconds per tag; TimerStop adds to it and TimerWrite resets it.
        /// </summary>
        Dictionary<String, double> _timerDic = new Dictionary<String, double>();
        /// <summary>
        /// Start time of the current interval for each tag.
        /// </summary>
        Dictionary<String, DateTime> _timerStartDic = new Dictionary<String, DateTime>();

        public void TimerStart(String tag)
        {
            // Restarting a known tag moves its start time but keeps the seconds already
            // accumulated.
            if (_timerStartDic.ContainsKey(tag))
            {
                _timerStartDic[tag] = System.DateTime.Now;
            }
            else
            {
                _timerStartDic.Add(tag, System.DateTime.Now);
                _timerDic.Add(tag, 0.0);
            }
        }

        public void TimerStop(String tag)
        {
            // Unknown tags are ignored. Stopping twice without a restart adds the time since that
            // same start a second time.
            if (_timerDic.ContainsKey(tag))
            {
                _timerDic[tag] += System.DateTime.Now.Subtract(_timerStartDic[tag]).TotalSeconds;
            }
        }

        public void TimerWrite(String tag, String info)
        {
            if (_timerDic.ContainsKey(tag))
            {
                // Prints info and the total to one decimal, for example "Mesh;2.5", then zeroes
                // the total; the start entry is kept.
                Console.WriteLine(info + ";" + _timerDic[tag].ToString("F1"));
                _timerDic[tag] = 0.0;
            }
            else
                Console.WriteLine("Got no Timer with tag " + tag);
        }

        public void TimerWrite()
        {
            Console.WriteLine("****** Timers **********");

            // Lists every tag ever started, without resetting the totals.
            foreach (String s in _timerDic.Keys)
            {
                Console.WriteLine(s + " ;" + _timerDic[s].ToString("F1"));
            }

            Console.WriteLine("************************");
        }
        #endregion

        public Boolean IsPartialShipStructuralAnalysis { get; set; }
    }

}
