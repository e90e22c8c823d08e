/*
 * Reads result tables for this cross section from a results database file, writes their column
 * metadata, and merges plate results from several x positions into one row per plate. Each Read
 * method makes a new MTable bound to its TableInfo schema only when that schema has columns, and
 * builds the table path from ScriptId. LoadResultsMetaData writes schemas under the same
 * "/<ScriptId>/" prefix and reads the fatigue schemas back from the file.
 * AgregatePlateAllPositionCSRTank walks every plate-summary status table, keeps the lowest
 * percentages per plate and its x position, and installs the merged table as the plate summary's
 * table.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
  /// <summary>
  /// A cross section definition
  /// </summary>
  public partial class MCrossSection : MPilotObject
  {
    /// <summary>
    /// Reads information about compartment level results, from the given database file.
    /// </summary>
    /// <param name="dataBaseHandler"></param>
    /// <param name="definedXPositionsOnly"></param>
    /// <returns></returns>
    [ComVisible(false)]
    internal int ReadCompartmentDataFromDataBase(ResultDataBaseHandler dataBaseHandler, CSAnalysePositionList definedXPositionsOnly)
    {
      // -1 is returned when the schema has no columns, so no read is attempted; otherwise the
      // handler's own return value is passed through.
      int result = -1;
      if (TableInfo_Compartments.Columns.Count != 0)
      {

        // The field gets a fresh table on every call and is passed by ref, so the handler fills or
        // replaces it rather than adding to rows from an earlier read.
        compartmentResultsTable = new MTable();
        compartmentResultsTable.TableInfo = TableInfo_Compartments;
        // For a ScriptId of 7 the path is "/7/Compartments/compartments"; the same "/<ScriptId>/"
        // prefix is used when writing metadata.
        result = dataBaseHandler.ReadPanelFromDataBase("/" + ScriptId.ToString() + "/Compartments/compartments", ref compartmentResultsTable, definedXPositionsOnly, null);
      }
      return result;
    }

    /// <summary>
    /// Reads information about plate level results, from the given database file.
    /// </summary>
    /// <param name="dataBaseHandler"></param>
    /// <param name="definedXPositionsOnly"></param>
    /// <returns></returns>
    [ComVisible(false)]
    internal int ReadDBMDataFromDataBase(ResultDataBaseHandler dataBaseHandler, CSAnalysePositionList definedXPositionsOnly)
    {
      int result = -1;
      if (TableInfo_DBM.Columns.Count != 0)
      {
        dbmResultsTable = new MTable();
        dbmResultsTable.TableInfo = TableInfo_DBM;
        // Group and table share the name "Design Bending Moments" here.
        result = dataBaseHandler.ReadPanelFromDataBase("/" + ScriptId.ToString() + "/Design Bending Moments/Design Bending Moments", ref dbmResultsTable, definedXPositionsOnly, null);
      }
      return result;
    }

    /// <summary>
    /// Reads information about Hull Girdel Strengtg level results, from the given database file.
    /// </summary>
    /// <param name="dataBaseHandler"></param>
    /// <param name="definedXPositionsOnly"></param>
    /// <returns></returns>
    [ComVisible(false)]
    internal int ReadHGSDataFromDataBase(ResultDataBaseHandler dataBaseHandler, CSAnalysePositionList definedXPositionsOnly)
    {
      int result = -1;
      if (TableInfo_HGS.Columns.Count != 0)
      {
        hullGirdStrengthResultsTable = new MTable();
        hullGirdStrengthResultsTable.TableInfo = TableInfo_HGS;
        result = dataBaseHandler.ReadPanelFromDataBase("/" + ScriptId.ToString() + "/Hull Girder Summary/hull girder strength", ref hullGirdStrengthResultsTable, definedXPositionsOnly, null);
      }
      return result;
    }

    /// <summary>
    /// Reads information about Cross Sectional Data, from the given database file.
    /// </summary>
    /// <param name="dataBaseHandler"></param>
    /// <param name="definedXPositionsOnly"></param>
    /// <returns></returns>
    [ComVisible(false)]
    internal int ReadCSDataFromDataBase(ResultDataBaseHandler dataBaseHandler, CSAnalysePositionList definedXPositionsOnly)
    {
      int result = -1;

      if (TableInfo_CSData.Columns.Count != 0)
      {
        crossSectionalDataTable = new MTable();
        crossSectionalDataTable.TableInfo = TableInfo_CSData;
        // Skipped with -1, like the other reads, when TableInfo_CSData has no columns.
        result = dataBaseHandler.ReadPanelFromDataBase("/" + ScriptId.ToString() + "/Cross Sectional Data/Cross Sectional Data", ref crossSectionalDataTable, definedXPositionsOnly, null);
      }

      return result;
    }

    /// <summary>
    /// Reads information about Cross Sectional Area
    /// </summary>
    /// <param name="dataBaseHandler"></param>
    /// <param name="definedXPositionsOnly"></param>
    /// <returns></returns>
    [ComVisible(false)]
    internal int ReadCSAreaFromDataBase(ResultDataBaseHandler dataBaseHandler, CSAnalysePositionList definedXPositionsOnly)
    {
      int result = -1;

      if (TableInfo_CSArea.Columns.Count != 0)
      {
        crossSectionalAreaTable = new MTable();
        crossSectionalAreaTable.TableInfo = TableInfo_CSArea;
        // Area results are read from the "Panels" group, matching the "/<ScriptId>/Panels meta
        // data" entry written in LoadResultsMetaData.
        result = dataBaseHandler.ReadPanelFromDataBase("/" + ScriptId.ToString() + "/Panels/Panels", ref crossSectionalAreaTable, definedXPositionsOnly, null);
      }

      return result;
    }

    public string ResultFileName(string vesselID)
    {
      // The relative part uses backslashes, so the result is
      // ShipDirLocal()\<vesselID>\Report\Results.h5 as a Windows-style path.
      return Path.Combine(GALDALOR.Nauticus.Hull.Basis.HullPath.ShipDirLocal(), vesselID + @"\Report\Results.h5");
    }

    /// <summary>
    /// Loads additional meta data into the database
    /// </summary>
    /// <param name="dataBaseHandler">An instance of a database handler</param>
    /// <param name="fileName">The database file</param>
    private void LoadResultsMetaData(ResultDataBaseHandler dataBaseHandler, string fileName)
    {
      // Every schema is written under a "/<ScriptId>/... meta data" name, so one file can hold
      // metadata for several cross sections side by side.
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/LCP results meta data", TableInfo_LCP_stiffener);
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/EPP results meta data", TableInfo_EPP_results);
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/plate summary meta data", TableInfo_plate_summary);
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/stiffener summary meta data", TableInfo_stiffener_summary);
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/compartments meta data", TableInfo_Compartments);
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/Design Bending Moments meta data", TableInfo_DBM);
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/hull girder strength meta data", TableInfo_HGS);
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/Cross Sectional Data meta data", TableInfo_CSData);
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/Panels meta data", TableInfo_CSArea);
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/plate result 1A1 meta data", TableInfoPlateResult_1A1);
      dataBaseHandler.SetMetaData("/" + ScriptId.ToString() + "/stiffener result 1A1 meta data", TableInfoStiffenerResult_1A1);

      //----------------------------------------
      //---------- Fatigue ---------------------
      //----------------------------------------

      this.TableInfoFatigueStiffenerSummery = ResultDataBaseHandler.ReadHDF5MetaData(fileName, "/Fatigue/" + ScriptId.ToString() + "/MetaDataTables", "metaDataStiffenerSummary");
      // Fatigue schemas go the other way: they are read from "/Fatigue/<ScriptId>/MetaDataTables"
      // in fileName into fields, so they reflect whatever fatigue tables the file already holds.
      this.TableInfoFatigueLoadConditions = ResultDataBaseHandler.ReadHDF5MetaData(fileName, "/Fatigue/" + ScriptId.ToString() + "/MetaDataTables", "metaDataStiffenerLoadCond");
      this.TableInfoFatigueStiffenerHotSpotData = ResultDataBaseHandler.ReadHDF5MetaData(fileName, "/Fatigue/" + ScriptId.ToString() + "/MetaDataTables", "metaDataHotSpotDetailed");
      this.TableInfoFatigueAllPositions = ResultDataBaseHandler.ReadHDF5MetaData(fileName, "/Fatigue/" + ScriptId.ToString() + "/MetaDataTables", "metaDataAllPositions");

    }

    /// <summary>
    /// Builds its own 18-column table, so column order here must match the AddCell order in the
    /// new-row branch below.
    /// </summary>
    private void AgregatePlateAllPositionCSRTank()
    {
      MTable t = new MTable();
      t.TableInfo = new MTableInfo();
      int tci = 0;

      // The three ID columns are hidden; RowID at index 0 is also the table's row ID column.
      t.TableInfo.AddColumn("RowID", typeof(System.String));
      t.TableInfo.Columns[tci].ColumnVisible = EnumColumnVisible.Hidden;
      tci++;
      t.TableInfo.AddColumn("PanelScriptID", typeof(System.String));
      t.TableInfo.Columns[tci].ColumnVisible = EnumColumnVisible.Hidden;
      tci++;
      t.TableInfo.AddColumn("PlateScriptID", typeof(System.String));
      t.TableInfo.Columns[tci].ColumnVisible = EnumColumnVisible.Hidden;
      tci++;
      t.TableInfo.AddColumn("Panel", typeof(System.String));
      tci++;
      t.TableInfo.AddColumn("Plate", typeof(System.String));
      tci++;
      t.TableInfo.AddColumn("y Start", typeof(System.Double));
      tci++;
      t.TableInfo.AddColumn("z Start", typeof(System.Double));
      tci++;
      t.TableInfo.AddColumn("y End", typeof(System.Double));
      tci++;
      t.TableInfo.AddColumn("z End", typeof(System.Double));
      tci++;
      t.TableInfo.AddColumn("t Act", typeof(System.Double));
      t.TableInfo.Columns[tci].ColumnType = MEnumColumnType.Value; //Value
      t.TableInfo.Columns[tci].NumberOfDecimals = 1;
      // cTact and the other saved indexes let the update branch write cells by position instead of
      // by name.
      int cTact = tci;
      tci++;
      t.TableInfo.AddColumn("t Req", typeof(System.Double));
      t.TableInfo.Columns[tci].ColumnType = MEnumColumnType.TargetValue; //TargetValue
      // TargetColumn is tci - 1, which links t Req to the t Act column just added.
      t.TableInfo.Columns[tci].TargetColumn = (tci - 1);
      t.TableInfo.Columns[tci].NumberOfDecimals = 1;
      t.TableInfo.Columns[tci].ColumnVisible = EnumColumnVisible.NoGraph;
      int cTreq = tci;
      tci++;
      t.TableInfo.AddColumn("t Req %", typeof(System.Double));
      t.TableInfo.Columns[tci].ColumnType = MEnumColumnType.Value; //Value
      t.TableInfo.Columns[tci].NumberOfDecimals = 1;
      int cTpercent = tci;
      tci++;
      // The index is taken before AddColumn because tci already points at the column about to be
      // added.
      int cTreqPxy = tci;
      t.TableInfo.AddColumn("x t Req", typeof(System.Double));
      t.TableInfo.Columns[tci].ColumnType = MEnumColumnType.xPos; //XPosition
      tci++;
      t.TableInfo.AddColumn("eta", typeof(System.Double));
      t.TableInfo.Columns[tci].ColumnType = MEnumColumnType.Value; //Value
      t.TableInfo.Columns[tci].NumberOfDecimals = 2;
      int cEta = tci;
      tci++;
      t.TableInfo.AddColumn("eta allow", typeof(System.Double));
      t.TableInfo.Columns[tci].ColumnType = MEnumColumnType.Value; //Value
      t.TableInfo.Columns[tci].NumberOfDecimals = 2;
      int cEtaAllow = tci;
      tci++;
      t.TableInfo.AddColumn("eta %", typeof(System.Double));
      t.TableInfo.Columns[tci].ColumnType = MEnumColumnType.Value; //Value;
      t.TableInfo.Columns[tci].NumberOfDecimals = 0;
      int cEtaPercent = tci;
      tci++;
      t.TableInfo.AddColumn("x eta", typeof(System.Double));
      t.TableInfo.Columns[tci].ColumnType = MEnumColumnType.xPos; //XPosition
      int cEtaPxy = tci;
      tci++;
      // tci is not advanced after Status, so it stays the index of this last column (17).
      int cSTatus = tci;
      t.TableInfo.AddColumn("Status", typeof(System.String));

      const int cRowID = 0;

      t.TableInfo.RowIDColumn = cRowID;
      t.TableInfo.XPosColumn = tci;

      // Each entry in StatusList carries its own StatusTable; all of them feed the same merged
      // table.
      MStatus ps = GetPlateSummaryStatusObject();
      foreach (MStatus item in ps.StatusList)
      {
        MTable srcTable = item.StatusTable;
        for (int srcRow = 0; srcRow < srcTable.NumberOfRows; srcRow++)
        {
          // The cursor is advanced once per pass, NumberOfRows times, and the named cells below
          // are read after that advance.
          srcTable.incrementRow();

          string RowID = (string)srcTable.objectFromCell("RowID");
          string PanelScriptID = (string)srcTable.objectFromCell("PanelScriptID");
          string PlateScriptID = (string)srcTable.objectFromCell("PlateScriptID");
          string Panel = (string)srcTable.objectFromCell("Panel");
          string Plate = (string)srcTable.objectFromCell("Plate");
          // The x position comes from the "Frame No" column; the casts throw if a cell holds
          // another type.
          double Xpos = (double)srcTable.objectFromCell("Frame No");
          double Y1 = (double)srcTable.objectFromCell("y Start");
          double Z1 = (double)srcTable.objectFromCell("z Start");
          double Y2 = (double)srcTable.objectFromCell("y End");
          double Z2 = (double)srcTable.objectFromCell("z End");
          double Tact = (double)srcTable.objectFromCell("t Act");
          double Treq = (double)srcTable.objectFromCell("t Req");
          // Double division, so a zero t Req gives infinity or NaN rather than an exception.
          // Example: t Act 12, t Req 10 gives 120, i.e. above the 100 limit.
          double TreqP = Tact / Treq * 100.0;
          double Eta = (double)srcTable.objectFromCell("eta");
          double EtaAllow = (double)srcTable.objectFromCell("etaAllow");
          double EtaP = (double)srcTable.objectFromCell("eta %");

          // Rows are matched by their y/z end points, so the same plate seen at another x position
          // updates one row; null means a first sighting.
          MRow r = this.getRowWithYZPosition(t, Y1, Z1, Y2, Z2);
          if (r == null)
          {
            r = t.NewRow();
            r.AddCell(RowID);
            r.AddCell(PanelScriptID);
            r.AddCell(PlateScriptID);
            r.AddCell(Panel);
            r.AddCell(Plate);
            r.AddCell(Y1);
            r.AddCell(Z1);
            r.AddCell(Y2);
            r.AddCell(Z2);
            r.AddCell(Tact);
            r.AddCell(Treq);
            r.AddCell(TreqP);
            // Xpos is added twice, as "x t Req" here and as "x eta" below, so each metric starts
            // with the position it came from.
            r.AddCell(Xpos);

            r.AddCell(Eta);
            r.AddCell(EtaAllow);
            r.AddCell(EtaP);

            r.AddCell(Xpos);

            // OK needs both percentages at 100 or more; 120 and 99 gives Not OK.
            if ((TreqP >= 100.0) && (EtaP >= 100.0))
            {
              r.AddCell("OK");
            }
            else
            {
              r.AddCell("Not OK");
            }
            t.AddRow(r);
          }
          else
          {
            // keep the lowest utilisation percentage found so far
            if (TreqP <= (double)r.Cells[cTpercent])
            {
              // The four thickness cells move together so "x t Req" stays the x of the kept
              // minimum; with <= a tie takes the later position. Example: stored 110 at x 50, new
              // 95 at x 60 gives 95 at 60.
              r.Cells[cTact] = Tact;
              r.Cells[cTreq] = Treq;
              r.Cells[cTpercent] = TreqP;
              r.Cells[cTreqPxy] = Xpos;
            }
            else
            {
              // TreqP takes the kept minimum so the status test below judges the row, not just
              // this position.
              TreqP = (double)r.Cells[cTpercent];
            }

            // The eta cells follow the same lowest-percentage rule as the thickness cells,
            // independently, so the two x positions can differ.
            if (EtaP <= (double)r.Cells[cEtaPercent])
            {
              r.Cells[cEta] = Eta;
              r.Cells[cEtaAllow] = EtaAllow;
              r.Cells[cEtaPercent] = EtaP;
              r.Cells[cEtaPxy] = Xpos;
            }
            else
            {
              EtaP = (double)r.Cells[cEtaPercent];
            }
            // Status is recomputed from the kept minimums; kept 95 and 120 gives Not OK even if
            // this position passes both.
            if ((TreqP >= 100.0) && (EtaP >= 100.0))
            {
              r.Cells[cSTatus] = "OK";
            }
            else
            {
              r.Cells[cSTatus] = "Not OK";
            }
          }
        }
      }
      // Min/max values are set once, after every source row has been merged.
      t.SetMinMaxValues();
      // The merged table becomes the plate summary's own table and is also kept in
      // aggregatedPlatesCSRTank.
      ps.StatusTable = t;
      this.aggregatedPlatesCSRTank = t;
    }

    private void AgregatePlateAllPositionCSRBulk()
    {
      // The bulk and 1A1 variants pass a string key to the shared AgregatePlateAllPosition; only
      // the tank variant builds its table here.
      this.AgregatePlateAllPosition("CSRBulk");
    }

    private void AgregatePlateAllPosition1A1()
    {
      this.AgregatePlateAllPosition("1A1");
    }
  }
}
