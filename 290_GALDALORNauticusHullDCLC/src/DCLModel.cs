/*
 * Loads DCL results from an HDF5 file into four keyed stores: accelerations, load combination
 * factors, hull girder load curves and midship external sea pressures. ReadHDF5 runs one reader
 * per store. Each reader loops over the "Full" and "Ball" conditions and, where needed, every
 * HSRLoadCaseEnum value. It builds a group path from those names, reads that group into an MTable
 * and turns the rows into entries. The acceleration, hull girder and pressure readers add entries
 * without checking first, so reading into a model that already holds them makes Dictionary.Add
 * throw.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.DCLC
{
    public class DCLModel
    {
        public DCLModel()
        {
            // Each store receives this model as its owner before any reading happens.
            this.Accelerations = new DCLAccelerations(this);
            this.LoadFactors = new DCLLoadFactors(this);
            this.HullGirderLoads = new DCLHullGirderLoads(this);
            this.ExternalSeaPressures = new DCLExternalSeaPressures(this);
        }

        public DCLAccelerations Accelerations { get; private set; }

        public DCLLoadFactors LoadFactors { get; private set; }

        public DCLHullGirderLoads HullGirderLoads { get; private set; }

        public DCLExternalSeaPressures ExternalSeaPressures { get; private set; }

        /// <summary>
        /// Returns false only when the file does not exist; otherwise it returns true, whatever the
        /// readers found. The readers do not depend on each other. An exception from one of them
        /// stops the readers after it.
        /// </summary>
        public bool ReadHDF5(string fileName)
        {
            if (!File.Exists(fileName)) return false;

            ReadAccelerations(fileName);
            ReadLoadFactors(fileName);
            ReadHullGirderLoads(fileName);
            ReadExternalSeaPressures(fileName);

            return true;
        }

        private bool ReadAccelerations(string fileName)
        {
            if (!File.Exists(fileName)) return false;

            foreach (string condition in DCLUtils.GetConditions())
            {
                // This covers every enum member, Undefined included. Load cases whose table comes
                // back without rows are skipped.
                foreach (HSRLoadCaseEnum loadCase in Enum.GetValues(typeof(HSRLoadCaseEnum)))
                {
                    MTable table = new MTable();

                    // Example group: "Nauticus/Full/acceleration/" followed by the load case name
                    // with its underscores turned into spaces.
                    string group = "Nauticus/" + condition + "/acceleration/" + DCLUtils.GetLoadCaseString(loadCase);
                    Basis.ResultDB.ReadHDF5.Read(fileName, group, ref table);
                    
                    if(table.Rows.Count>0)
                    {
                        MRow row = table.Rows[0];
                        DCLAcceleration acceleration = new DCLAcceleration(condition, loadCase,
                            Convert.ToDouble(row.Cells[0]),
                            Convert.ToDouble(row.Cells[1]),
                            Convert.ToDouble(row.Cells[2]),
                            Convert.ToDouble(row.Cells[3]),
                            Convert.ToDouble(row.Cells[4]),
                            Convert.ToDouble(row.Cells[5]));

                       this.Accelerations.AddAcceleration(acceleration);
                    }                    
                }
            }
            return true;
        }

        private bool ReadLoadFactors(string fileName)
        {
            if (!File.Exists(fileName)) return false;

            foreach (string condition in DCLUtils.GetConditions())
            {
                MTable table = new MTable();

                // All load cases of a condition come from one table. Each row is one coefficient
                // and each column is one load case, named by its load case text.
                string group = "Nauticus/" + condition + "/load_combination_factors/load_combination_factors";
                Basis.ResultDB.ReadHDF5.Read(fileName, group, ref table);

                for (int rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
                {
                    MRow row = table.Rows[rowIndex];
                    for (int colIndex = 0; colIndex < row.Columns.Count; colIndex++)
                    {
                        // Column names are turned back into enum values by GetLoadCase. Any name
                        // that matches no member becomes Undefined, so all such columns write into
                        // one shared Undefined entry.
                        HSRLoadCaseEnum loadCase = DCLUtils.GetLoadCase(row.Columns[colIndex].Name);
                        // The entry is looked up before it is created because every row revisits
                        // the same columns, and adding the same key again would throw.
                        DCLLoadFactor factor = this.LoadFactors.GetLoadFactor(condition, loadCase);
                        if (factor == null)
                        {
                            factor = new DCLLoadFactor(condition, loadCase);
                            this.LoadFactors.AddLoadFactor(factor);
                        }

                        double val = Convert.ToDouble(row.Cells[colIndex]);
                        // The row index decides which coefficient is set. Row 5 supplies both Cxp
                        // and Czp, row 8 supplies both Cyr and Czr, and rows beyond 11 are
                        // ignored.
                        switch (rowIndex)
                        {
                            case 0: factor.Cwv = val; break;
                            case 1: factor.Cqw = val; break;
                            case 2: factor.Cwh = val; break;
                            case 3: factor.Cwt = val; break;
                            case 4: factor.Cxs = val; break;
                            case 5: factor.Cxp = val;
                                factor.Czp = val; break;
                            case 6: factor.Cxg = val; break;
                            case 7: factor.Cys = val; break;
                            case 8: factor.Cyr = val;
                                factor.Czr = val; break;
                            case 9: factor.Cyg = val; break;
                            case 10: factor.Czh = val; break;
                            case 11: factor.Cyw = val; break;
                        }
                    }
                }
            }
            return true;
        }

        private bool ReadHullGirderLoads(string fileName)
        {
            if (!File.Exists(fileName)) return false;

            foreach (string condition in DCLUtils.GetConditions())
            {
                MTable crossSectionTable = new MTable();
                List<double> xCoordsCrossSections = new List<double>();

                // Cross-section x positions come from the first column of a separate table for
                // each condition. They are shared by all load cases of that condition.
                string crossSectionsGroup = "General data/" + condition + "/Cross sections";
                Basis.ResultDB.ReadHDF5.Read(fileName, crossSectionsGroup, ref crossSectionTable);
                for (int rowIndex = 0; rowIndex < crossSectionTable.Rows.Count; rowIndex++)
                {
                    xCoordsCrossSections.Add(Convert.ToDouble(crossSectionTable.Rows[rowIndex].Cells[0]));
                }

                foreach (HSRLoadCaseEnum loadCase in Enum.GetValues(typeof(HSRLoadCaseEnum)))
                {
                    MTable table = new MTable();

                    string group = "Nauticus/" + condition + "/hullgirder loads/" + DCLUtils.GetLoadCaseString(loadCase);
                    Basis.ResultDB.ReadHDF5.Read(fileName, group, ref table);

                    if (table.Rows.Count > 0)
                    {
                        DCLHullGirderLoad mwvCurve = new DCLHullGirderLoad(condition, HullGirderLoadTypeEnum.Mwv, loadCase);
                        DCLHullGirderLoad qwvCurve = new DCLHullGirderLoad(condition, HullGirderLoadTypeEnum.Qwv, loadCase);
                        DCLHullGirderLoad mwhCurve = new DCLHullGirderLoad(condition, HullGirderLoadTypeEnum.Mwh, loadCase);
                        DCLHullGirderLoad mwtCurve = new DCLHullGirderLoad(condition, HullGirderLoadTypeEnum.Mwt, loadCase);

                        // Row i of the load table belongs to cross-section i, and its cells 0 to 3
                        // give Mwv, Qwv, Mwh and Mwt at that position. The load table must not
                        // have more rows than the cross-section table, or indexing
                        // xCoordsCrossSections throws ArgumentOutOfRangeException.
                        for (int rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
                        {
                            MRow row = table.Rows[rowIndex];
                            mwvCurve.AddCurvePoint(xCoordsCrossSections[rowIndex], Convert.ToDouble(row.Cells[0]));
                            qwvCurve.AddCurvePoint(xCoordsCrossSections[rowIndex], Convert.ToDouble(row.Cells[1]));
                            mwhCurve.AddCurvePoint(xCoordsCrossSections[rowIndex], Convert.ToDouble(row.Cells[2]));
                            mwtCurve.AddCurvePoint(xCoordsCrossSections[rowIndex], Convert.ToDouble(row.Cells[3]));
                        }
                        // Four curves are stored for each condition and load case, one for each
                        // HullGirderLoadTypeEnum member.
                        this.HullGirderLoads.AddCurve(mwvCurve);
                        this.HullGirderLoads.AddCurve(qwvCurve);
                        this.HullGirderLoads.AddCurve(mwhCurve);
                        this.HullGirderLoads.AddCurve(mwtCurve);
                    }
                }
            }
            return true;
        }

        private bool ReadExternalSeaPressures(string fileName)
        {
            if (!File.Exists(fileName)) return false;

            foreach (string condition in DCLUtils.GetConditions())
            {
                foreach (HSRLoadCaseEnum loadCase in Enum.GetValues(typeof(HSRLoadCaseEnum)))
                {
                    MTable table = new MTable();

                    string group = "Nauticus/" + condition + "/midship_pressure/" + DCLUtils.GetLoadCaseString(loadCase);
                    Basis.ResultDB.ReadHDF5.Read(fileName, group, ref table);
                    
                    // Tables with fewer than two rows are skipped, because the starboard value
                    // needs a second row.
                    if (table.Rows.Count >= 2)
                    {
                        // Read port pressure (first row)
                        double x = Convert.ToDouble(table.Rows[0].Cells[1]);
                        // Only the first row's position is kept, and cell 0 of that row is not
                        // read. The second row contributes only its pressure in cell 4; its own
                        // coordinates are not read.
                        double y = Convert.ToDouble(table.Rows[0].Cells[2]);
                        double z = Convert.ToDouble(table.Rows[0].Cells[3]);
                        double pPo = Convert.ToDouble(table.Rows[0].Cells[4]);

                        // Read starboard pressure (second row)
                        double pSb = Convert.ToDouble(table.Rows[1].Cells[4]);

                        DCLExternalSeaPressure pressure = new DCLExternalSeaPressure(condition, loadCase,
                            x, y, z, pPo, pSb);

                        this.ExternalSeaPressures.AddPressure(pressure);
                    }
                }
            }
            return true;
        }
    }
}
