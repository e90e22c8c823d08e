using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Diagnostics;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>Håndterer innlesing og utskriving av Cargo and Load Case data as xml file.</summary>
    public class CsisCompAndLoads : ICsisCompAndLoads
    {
        /// <summary>
        /// This is the only file name used for the default location. Both GetDefaultFileName and
        /// WriteFile() combine it with HullPath.CsisDir, so changing it moves where data is read
        /// and written.
        /// </summary>
        private const string _sourceFile = "CompAndLoads.xml";

        /// <summary>Konstruktør</summary>
        public CsisCompAndLoads()
        {
            DataSet = new CompAndLoadsDS();
        }

        /// <summary>Konstruktør</summary>
        /// <param name="vesselId">Vessel Id</param>
        public CsisCompAndLoads(string vesselId)
        {
            VesselID = vesselId;
            DataSet = new CompAndLoadsDS();
            // Sets "mShipID" as the default for new rows, so rows added without a ship id get this
            // vessel. The parameterless constructor skips this step.
            Misc.DefineDefaultValue(DataSet, "mShipID", VesselID);
        }

        /// <summary>Id til skipet</summary>
        public string VesselID
        {
            get;
            set;
        }

        /// <summary>Dataset med cargo and loadcase data. Brukes til å håndtere innlesing og utskrift av xml-file.</summary>
        public CompAndLoadsDS DataSet
        {
            get;
            private set;
        }

        /// <summary>Navn på default Comp and Loads xml fil.</summary>
        public static string DefaultFileName { get { return _sourceFile; } }

        /// <summary>Defaultnavn på xml-filen med comp and loads for et aktuelt skip.</summary>
        /// <param name="vesselId">Vessel Id</param>
        /// <returns>Stien til Comp And Loads fil i (CI)CSIS</returns>
        public static string GetDefaultFileName(string vesselId)
        {
            var path = HullPath.CsisDir(vesselId);
            return System.IO.Path.Combine(path, _sourceFile);
        }

        /// <summary>Last modified (last updated) when valid data (UTC).</summary>
        /// <returns>"Data timestamp" as DateTime(UTC).</returns>
        public DateTime LastModifiedUTC { get { return Misc.LastModifiedUTC(this.DataSet.Fingerprint); } }

        /// <summary>Leser inn Comp And Loads data.</summary>
        /// <param name="vesselId">Vessel Id</param>
        /// <returns>True if success</returns>
        public bool LoadData(string vesselId)
        {
            VesselID = vesselId;
            if (DataSet == null)
                DataSet = new CompAndLoadsDS();

            // Any existing data is replaced by the file contents, or cleared when no file exists.
            // Stale data from an earlier vessel never survives this call.
            string filename = GetDefaultFileName(VesselID);
            if (File.Exists(filename))
            {
                this.ReadFile(filename);
                return true;
            }
            else
            {
                // Return false with an empty data set so callers can tell "no file yet" apart from
                // a successful read.
                DataSet.Clear();
                return false;
            }
        }

        /// <summary>Leser inn tomt datasett med Comp And Loads</summary>
        /// <param name="vesselId">Vessel Id</param>
        [Obsolete("This method will probably be removed")]
        public void LoadEmptyData(string vesselId)
        {
            CompAndLoadsDS ds = NewData(vesselId);
            this.DataSet.BeginInit();
            this.DataSet.Clear();
            this.DataSet.Merge(ds);
            this.DataSet.AcceptChanges();
            this.DataSet.EndInit();
        }
        
        /// <summary>Leser inn Comp And Loads data</summary>
        /// <param name="filename">Filnavn for Comp And Loads datafil</param>
        private void ReadFile(string filename)
        {
            // Reading into a fresh data set first means a ReadXml failure leaves the current
            // contents unchanged.
            Trace.Assert(this.VesselID != "", "WARNING: VesselID not defined when reading '" + filename + "'.");

            CompAndLoadsDS ds = new CompAndLoadsDS();

            if (File.Exists(filename))
                ds.ReadXml(filename);
            else
                throw new FileNotFoundException("CompAndLoads datafile '" + filename + "' does not exist.");

            // Clear before Merge, otherwise rows that have the same keys would be combined with
            // the old data instead of replacing it. AcceptChanges marks the loaded rows as
            // unchanged, so they do not count as pending edits.
            DataSet.BeginInit();
            DataSet.Clear();
            DataSet.Merge(ds);
            DataSet.AcceptChanges();
            DataSet.EndInit();
        }

        /// <summary>Read a stream with Comp And Loads data.</summary>
        /// <param name="stream">Stream to read Comp And Loads data from.</param>
        public void ReadStream(Stream stream)
        {
            // Works the same way as ReadFile: the stream is parsed into a separate data set before
            // the current data is replaced.
            Trace.Assert(this.VesselID != "", "WARNING: VesselID not defined when reading stream.");

            CompAndLoadsDS ds = new CompAndLoadsDS();

            if (stream.CanRead)
                ds.ReadXml(stream);
            else
                throw new Exception("CompAndLoads stream is not readable.");
            
            DataSet.BeginInit();
            DataSet.Clear();
            DataSet.Merge(ds);
            DataSet.AcceptChanges();
            DataSet.EndInit();
        }

        /// <summary>Leser innholdet fra en Comp and Loads ASCII CSR datafil og returnerer det som et datasett med dataenheten som er etterspurt.</summary>
        /// <param name="filename">Filnavn for ASCII CSR datafil for Comp and Loads</param>
        /// <param name="vesselId">Vessel Id</param>
        /// <returns>Comp and Loads datasett med dataenheten som er etterspurt.</returns>
        internal static CompAndLoadsDS ImportFile(string filename, string vesselId)
        {
            CompAndLoadsDS ds = new CompAndLoadsDS();

            // Hack for å fylle inn 'shipID' med riktig vessel id.
            ds.BeginInit();
            // BeginInit is called before reading, and every table that has an "mShipID" column has
            // that column overwritten. This way the imported rows belong to vesselId whatever id
            // the file contains.
            ds.ReadXml(filename);

            foreach (System.Data.DataTable table in ds.Tables)
            {
                if (table.Columns.Contains("mShipID"))
                {
                    foreach (System.Data.DataRow row in table.Rows)
                    {
                        row["mShipID"] = vesselId;
                    }
                }
            }

            ds.EndInit();

            return ds;
        }

        /// <summary>
        /// Replaces the current contents with ds, and any tables or columns that ds adds to the
        /// schema are added too. A null ds leaves the current data untouched. No AcceptChanges is
        /// called, so the merged rows keep their row states.
        /// </summary>
        internal void MergeDS(string vesselId, CompAndLoadsDS ds)
        {
            VesselID = vesselId;
            if (DataSet == null)
                DataSet = new CompAndLoadsDS();

            if (ds != null)
            {
                DataSet.BeginInit();
                DataSet.Clear();
                DataSet.Merge(ds, preserveChanges: true, missingSchemaAction: MissingSchemaAction.Add);
                DataSet.EndInit();
            }
        }

        /// <summary>Skriver ut Comp and Loads data i xml-format.</summary>
        public void WriteFile()
        {
            // An id is required because it determines the target folder. Both null and empty are
            // rejected.
            if (VesselID == null || VesselID == "")
                throw new Exception("VesselID not defined. Can't write Comp&Load data file.");

            string path = HullPath.CsisDir(VesselID);
            string filename = System.IO.Path.Combine(path, DefaultFileName);

            WriteFile(filename);
        }

        /// <summary>Updates the fingerprint and writes the data as xml to a stream.</summary>
        /// <param name="stream">Stream to write Comp and Loads data to.</param>
        public void WriteStream(Stream stream)
        {
            if (this.DataSet != null)
            {
                // The fingerprint is updated before writing, so the saved XML carries the new
                // timestamp. AcceptChanges runs only after a successful write, so a failed write
                // leaves the changes pending.
                Misc.UpdateFingerprint(DataSet.Fingerprint, "11.0");
                this.DataSet.WriteXml(stream);
                this.DataSet.AcceptChanges();
            }
        }

        /// <summary>Wtites the data to a Comp and Loads datafile.</summary>
        /// <param name="filename">Xml filename for Comp and Loads.</param>
        public void WriteFile(string filename)
        {
            if (DataSet != null)
            {
                // Path.GetDirectoryName returns an empty string for a bare file name, and
                // DirectoryInfo rejects that, so filename must include a directory.
                var dir = new DirectoryInfo(System.IO.Path.GetDirectoryName(filename));
                if (!dir.Exists) // Hvis det blir skrevet til mappe der ikke finnes, må vi lage mappen her først.
                    dir.Create();

                var fileInfo = new FileInfo(filename);
                // Clearing the read-only flag lets WriteXml overwrite a file that was locked this
                // way, instead of failing.
                if (fileInfo.Exists && fileInfo.IsReadOnly)
                    fileInfo.IsReadOnly = false;
                // Same order as WriteStream: fingerprint, then write, then accept changes. A null
                // DataSet writes nothing and gives no error.
                Misc.UpdateFingerprint(DataSet.Fingerprint, "11.0");
                this.DataSet.WriteXml(filename);
                this.DataSet.AcceptChanges();
            }
        }

        #region Internal methods

        /// <summary>
        /// Lager et tomt Comp And Loads datasett.
        /// </summary>          
        /// <param name="vesselId">Vessel Id</param>
        /// <returns>Tomt Comp And Loads datasett.</returns>
        [Obsolete("ikke bruk")]
        internal static CompAndLoadsDS NewData(string vesselId)
        {
            return new CompAndLoadsDS();
        }

        #endregion
    }
}
