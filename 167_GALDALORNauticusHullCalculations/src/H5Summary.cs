/*
 * Loads the calculation summary table from a vessel's default H5 report file. It wraps each row so
 * callers can find runs by calculation name and position and pick out the runs that finished
 * properly. H5Summary reads the file when constructed and again on each Reload, rebuilding All
 * from scratch. Each H5SummaryRow parses its own row's start and end times and decides IsOK once,
 * in its constructor. GetSummary and GetValidResults only search the list that the last Reload
 * built, so they see no later change to the file until Reload is called again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class H5Summary
    {
        /// <summary>
        /// Table read by the last Reload that found the file; a later Reload that finds no file
        /// clears All but leaves this field as it was.
        /// </summary>
        private DataTable _summary;

        /// <summary>
        /// Static, so it is shared by every instance; only the first Reload that finds a file fills
        /// it, and it is not replaced after that, even for another vessel.
        /// </summary>
        private static MTable backup = null;

        public H5Summary(string vesselId)
        {
            this.H5File = HullPath.DefaultH5ReportFile(vesselId);
            this.Reload();
        }

        public string H5File { get; private set; }

        public void Reload()
        {
            // All is replaced before the file check, so a missing file leaves an empty list rather
            // than the previous rows.
            this.All = new List<H5SummaryRow>();
            if (File.Exists(this.H5File))
            {
                var oldPath = Environment.CurrentDirectory;
                // The working directory is switched to the install directory for the two reads and
                // set back afterwards; it is process-wide, so other threads see the change while
                // it lasts.
                Environment.CurrentDirectory = HullPath.InstallDir();

                this._summary = H5Utilities.ReadCalcSummaryDataTable(this.H5File);
                if (backup == null)
                {
                    backup = H5Utilities.ReadCalcSummary(this.H5File);
                }
                Environment.CurrentDirectory = oldPath;
                if (this._summary != null)
                {
                    foreach (var row in this._summary.Select())
                    {
                        this.All.Add(new H5SummaryRow(row));
                    }
                }
            }
        }

        public List<H5SummaryRow> All { get; private set; }


        /// <summary>
        /// Returns the first row whose name matches and, when xpos is not blank, whose XPos also
        /// matches; a blank xpos matches any position. Rows keep the table's order, so with
        /// duplicates the earliest one wins, and null comes back when nothing matches.
        /// </summary>
        public H5SummaryRow GetSummary(string xpos, string calculationName)
        {
            List<H5SummaryRow> results;
            if (string.IsNullOrWhiteSpace(xpos))
            {
                results = new List<H5SummaryRow>(this.All.Where(calc => (calc.CalculationName == calculationName)));
            }
            else
            {
                results = new List<H5SummaryRow>(this.All.Where(calc => (calc.XPos == xpos) && (calc.CalculationName == calculationName)));
            }

            if (results.Count > 0)
            {
                return results[0];
            }
            return null;
        }

        /// <summary>
        /// Yields only rows with IsOK set, filtered by name unless calcName is blank; the body runs
        /// when the caller enumerates, not when the method is called.
        /// </summary>
        public IEnumerable<H5SummaryRow> GetValidResults(string calcName = null)
        {
            foreach (var calc in this.All)
            {
                if (calc.IsOK)
                {
                    if (string.IsNullOrWhiteSpace(calcName) || calc.CalculationName == calcName)
                    {
                        yield return calc;
                    }
                }
            }
        }
    }

    public class H5SummaryRow
    {
        private string _error;

        public H5SummaryRow(DataRow row)
        {
            try
            {
                DateTime start;
                // An unreadable start falls back to MaxValue and an unreadable end to MinValue, so
                // either failure makes Ended earlier than Started and the row is marked not OK
                // below.
                if (!DateTime.TryParse(row["Started"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out start))
                {
                    this.Started = DateTime.MaxValue;
                }
                else
                {
                    this.Started = start;
                }

                DateTime end;
                if (!DateTime.TryParse(row["Ended"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
                {
                    this.Ended = DateTime.MinValue;
                }
                else
                {
                    this.Ended = end;
                }

                // Runs shorter than a tenth of a second also count as incomplete; for example
                // Started 10:00:00.00 and Ended 10:00:00.05 give 0.05 s, so IsOK is false.
                if (this.Ended < this.Started || this.Ended.Subtract(this.Started) < TimeSpan.FromSeconds(0.1))
                {
                    this._error = "Calculation has not completed properly.";
                    this.IsOK = false;
                }
                else
                {
                    this._error = "";
                    this.IsOK = true;
                }

                // Null cells become empty strings, so these three properties are not null once
                // this point is reached.
                this.VesselId = row.IsNull("VesselId") ? "" : (string)row["VesselId"];
                this.CalculationName = row.IsNull("Calculation") ? "" : (string)row["Calculation"];
                this.XPos = row.IsNull("XPos") ? "" : (string)row["XPos"];
            }
            catch (Exception e)
            {
                // A missing column or a cell that is not a string ends up here; IsOK keeps its
                // default false, and any text property not yet assigned stays null.
                this._error = e.Message;
            }
        }


        public string VesselId { get; private set; }

        public string CalculationName { get; private set; }

        public string XPos { get; private set; }

        public DateTime Started { get; private set; }

        public DateTime Ended { get; private set; }

        public bool IsOK { get; private set; }

        /// <summary>
        /// Computed without looking at IsOK, so it is negative when the times were unreadable or
        /// out of order.
        /// </summary>
        public TimeSpan TimeSpent
        {
            get { return this.Ended.Subtract(this.Started); }
        }

        public string Error
        {
            get { return this._error;  }
        }
    }
}
