/*
 * Builds two summary tables for the cross section. The first collapses the per-station stiffener
 * results held by each child of the stiffener summary status into one row per y,z position. Each
 * row keeps the worst section modulus, web thickness and eta values found along x, together with
 * the x where each occurred. The merged table then replaces the summary status's own table. The
 * second collects every distinct frame number from the EPP tables of all plates and adds one child
 * status per frame to the EPP summary. Each of those lists every EPP with its actual thickness
 * against the largest lateral and minimum thickness requirement at that frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
  public partial class MCrossSection : MPilotObject
  {
    #region Private methods
    /// <summary>
    /// Merges stations that share a y,z position. The first station seen at a position creates the
    /// row, and later ones overwrite a value group only when they are worse, so the result depends
    /// on reading every child table before the table is stored.
    /// </summary>
    private void AgregateStiffenerAllPosition1A1()
    {
      MTable table = new MTable();
      table.TableInfo = new MTableInfo();

      // index follows the position of the column just added, and the saved copies below (twIndex,
      // znetIndex and so on) are the cell positions used when updating an existing row. Adding,
      // removing or reordering a column shifts every later index, and the AddCell sequence further
      // down must change with it.
      int index = 0; ;
      table.TableInfo.AddColumn("RowID", typeof(string));
      table.TableInfo.Columns[index++].ColumnVisible = EnumColumnVisible.Hidden;
      table.TableInfo.AddColumn("PanelScriptID", typeof(string));
      table.TableInfo.Columns[index++].ColumnVisible = EnumColumnVisible.Hidden;
      table.TableInfo.AddColumn("StiffenerScriptID", typeof(string));
      table.TableInfo.Columns[index++].ColumnVisible = EnumColumnVisible.Hidden;
      table.TableInfo.AddColumn("Panel", typeof(string));
      index++;
      table.TableInfo.AddColumn("Stiffener", typeof(string));
      index++;
      table.TableInfo.AddColumn("y", typeof(double));
      index++;
      table.TableInfo.AddColumn("z", typeof(double));
      index++;
      table.TableInfo.AddColumn("h", typeof(double));
      table.TableInfo.Columns[index++].ColumnType = MEnumColumnType.In;
      table.TableInfo.AddColumn("bf", typeof(double));
      table.TableInfo.Columns[index++].ColumnType = MEnumColumnType.In;
      table.TableInfo.AddColumn("tw", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.In;
      int twIndex = index++;
      table.TableInfo.AddColumn("tw Req", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.TargetInOut;
      // Pairs "tw Req" with the column right before it, "tw", so the requirement is tied to the
      // actual web thickness it checks.
      table.TableInfo.Columns[index].TargetColumn = index - 1;
      int twReqIndex = index++;
      table.TableInfo.AddColumn("tw Req %", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.In;
      int twReqPerIndex = index++;
      table.TableInfo.AddColumn("x tw Req", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.NonGraph;
      int xTwReqIndex = index++;
      table.TableInfo.AddColumn("Z net", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.In;
      int znetIndex = index++;
      table.TableInfo.AddColumn("Z_r net Lat", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.TargetInOut;
      // Ties the rule modulus to "Z net" in the same way, and unlike the other columns it is also
      // set to ShowOn.
      table.TableInfo.Columns[index].TargetColumn = index - 1;
      table.TableInfo.Columns[index].ColumnVisible = EnumColumnVisible.ShowOn;
      int znetReqIndex = index++;
      table.TableInfo.AddColumn("Z_r net Lat %", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.In;
      int znetReqPerIndex = index++;
      table.TableInfo.AddColumn("x Z_r net Lat", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.NonGraph;
      int xZnetReqIndex = index++;
      table.TableInfo.AddColumn("eta_allow_lat", typeof(double));
      table.TableInfo.Columns[index++].ColumnType = MEnumColumnType.In;
      table.TableInfo.AddColumn("eta_lat", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.In;
      int etaLatIndex = index++;
      table.TableInfo.AddColumn("eta_lat %", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.In;
      int etaLatPerIndex = index++;
      table.TableInfo.AddColumn("x eta_lat", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.NonGraph;
      int xEtaLatIndex = index++;
      table.TableInfo.AddColumn("eta_allow_torsion", typeof(double));
      table.TableInfo.Columns[index++].ColumnType = MEnumColumnType.In;
      table.TableInfo.AddColumn("eta_torsion", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.In;
      int etaTorsionIndex = index++;
      table.TableInfo.AddColumn("eta_torsion %", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.In;
      int etaTorsionPerIndex = index++;
      table.TableInfo.AddColumn("x eta_torsion", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.NonGraph;
      int xEtaTorsionIndex = index++;
      table.TableInfo.AddColumn("eta_allow_web", typeof(double));
      table.TableInfo.Columns[index++].ColumnType = MEnumColumnType.In;
      table.TableInfo.AddColumn("eta_web", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.In;
      int etaWebIndex = index++;
      table.TableInfo.AddColumn("eta_web %", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.In;
      int etaWebPerIndex = index++;
      table.TableInfo.AddColumn("x eta_web", typeof(double));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.NonGraph;
      int xEtaWebIndex = index++;


      // Status is the last column, so its index is stored without advancing index.
      table.TableInfo.AddColumn("Status", typeof(string));
      table.TableInfo.Columns[index].ColumnType = MEnumColumnType.None;
      int statusIndex = index;

      table.TableInfo.RowIDColumn = 0;
      // No single x column is set because a merged row holds values from several stations. Each
      // value group carries its own x column instead.
      table.TableInfo.XPosColumn = -1;

      // Every child status holds one table of stiffener results. The loop reads them all into the
      // new table and replaces the summary's table only at the end.
      MStatus sumStat = GetStiffenerSummaryStatusObject();
      foreach (MStatus stat in sumStat.StatusList)
      {

        MTable stab = stat.StatusTable;
        for (int r = 0; r < stab.NumberOfRows; r++)
        {
          // The row is advanced before any cell is read, and the loop runs NumberOfRows times, so
          // each row of the child table is read once.
          stab.incrementRow();
          string rowID = (string)stab.objectFromCell("RowID");
          string panelID = (string)stab.objectFromCell("PanelScriptID");
          string stiffenerID = (string)stab.objectFromCell("StiffenerScriptID");
          string panelName = (string)stab.objectFromCell("PanelName");
          string stiffenerName = (string)stab.objectFromCell("StiffenerName");
          double xPos = (double)stab.objectFromCell("xPos");
          double yPos = (double)stab.objectFromCell("yPos");
          double zPos = (double)stab.objectFromCell("zPos");
          double pH = (double)stab.objectFromCell("h");
          double pBf = (double)stab.objectFromCell("bf");
          double Za = (double)stab.objectFromCell("Za");
          double Zrule = (double)stab.objectFromCell("Zrule");
          // The percentage stays 0 when the rule value is at or below tolerance, which avoids
          // dividing by a near-zero requirement. Example: Za 1200 and Zrule 1000 give 120.
          double ZReqPer = 0;
          if (Zrule > MConst.TOLERANCE)
          {
            ZReqPer = Za / Zrule * 100d;
          }
          // A modulus with no meaningful rule value counts as passing. Otherwise it needs at least
          // 100 percent.
          bool Zstatus = Zrule < MConst.TOLERANCE || ZReqPer >= 100;
          double pTwAct = (double)stab.objectFromCell("t_web");
          double twreq = (double)stab.objectFromCell("RuleWebThickness");
          // Actual over required web thickness, with 0 when no requirement is set. Example: 11 mm
          // over 10 mm gives 110.
          double twPer = 0;
          if (twreq > MConst.TOLERANCE)
          {
            twPer = pTwAct / twreq * 100d;
          }
          double EtaMaxLat = (double)stab.objectFromCell("EtaMaxLat");
          double EtaLat = (double)stab.objectFromCell("EtaLat");
          // For the eta checks the ratio is inverted: allowed over actual. Example: allowed 0.9
          // and actual 0.6 give 150, so a higher utilisation lowers the percentage.
          double EtaLatPer = 0;
          if (EtaLat > MConst.TOLERANCE)
          {
            EtaLatPer = EtaMaxLat / EtaLat * 100;
          }

          double EtaMaxTor = (double)stab.objectFromCell("EtaMaxTor");
          double EtaTor = (double)stab.objectFromCell("EtaTor");
          double EtaTorPer = 0;
          if (EtaTor > MConst.TOLERANCE)
          {
            EtaTorPer = EtaMaxTor / EtaTor * 100;
          }
          double EtaMaxWeb = (double)stab.objectFromCell("EtaMaxWeb");
          double EtaWeb = (double)stab.objectFromCell("EtaWeb");
          double EtaWebPer = 0;
          if (EtaWeb > MConst.TOLERANCE)
          {
            EtaWebPer = EtaMaxWeb / EtaWeb * 100;
          }

          // Rows are matched on y and z only, so stations at different x with the same y,z
          // collapse into one row.
          MRow row = getRowWithYZPosition(table, yPos, zPos);
          if (row == null)
          {
            // Cells are appended in column order. Each x value sits right after the group it
            // belongs to, and this order must match the columns built above.
            row = table.NewRow();
            row.AddCell(rowID);
            row.AddCell(panelID);
            row.AddCell(stiffenerID);
            row.AddCell(panelName);
            row.AddCell(stiffenerName);
            row.AddCell(yPos);
            row.AddCell(zPos);
            row.AddCell(pH);
            row.AddCell(pBf);
            row.AddCell(pTwAct);
            row.AddCell(twreq);
            row.AddCell(twPer);
            row.AddCell(xPos);
            row.AddCell(Za);
            row.AddCell(Zrule);
            row.AddCell(ZReqPer);
            row.AddCell(xPos);
            row.AddCell(EtaMaxLat);
            row.AddCell(EtaLat);
            row.AddCell(EtaLatPer);
            row.AddCell(xPos);
            row.AddCell(EtaMaxTor);
            row.AddCell(EtaTor);
            row.AddCell(EtaTorPer);
            row.AddCell(xPos);
            row.AddCell(EtaMaxWeb);
            row.AddCell(EtaWeb);
            row.AddCell(EtaWebPer);
            row.AddCell(xPos);
            // A new row is OK only when the modulus passes and all four percentages reach 100. A
            // zero percentage from a below-tolerance requirement gives Not OK.
            if (Zstatus && twPer >= 100 && EtaLatPer >= 100 && EtaTorPer >= 100 && EtaWebPer >= 100)
              row.AddCell("OK");
            else
              row.AddCell("Not OK");
            table.AddRow(row);
          }
          else
          {
            // The worst section modulus is the lowest Za/Zrule percentage seen at this y,z. A
            // station whose rule value is below tolerance never replaces the stored one, and a
            // stored rule value below tolerance is always replaced by one above it. The
            // modulus, its requirement, its percentage and the x position are swapped together so
            // they always describe the same station.
            if (Zrule > MConst.TOLERANCE && (ZReqPer <= (double)row.Cells[znetReqPerIndex] || (double)row.Cells[znetReqIndex] < MConst.TOLERANCE))
            {
              row.Cells[znetIndex] = Za;
              row.Cells[znetReqIndex] = Zrule;
              row.Cells[znetReqPerIndex] = ZReqPer;
              row.Cells[xZnetReqIndex] = xPos;
            }
            else
            {
              // When the stored modulus is kept, the pass flag is recomputed from the stored
              // values so the status reflects the kept station rather than the current one.
              Zstatus = (double)row.Cells[znetReqIndex] < MConst.TOLERANCE || (double)row.Cells[znetReqPerIndex] >= 100;
            }
            // The web thickness group is replaced by the lowest percentage seen, and only from a
            // station with a real requirement. Thickness, requirement, percentage and x are
            // swapped together.
            if (twPer <= (double)row.Cells[twReqPerIndex] && twreq > MConst.TOLERANCE)
            {
              row.Cells[twIndex] = pTwAct;
              row.Cells[twReqIndex] = twreq;
              row.Cells[twReqPerIndex] = twPer;
              row.Cells[xTwReqIndex] = xPos;
            }
            // For eta the larger actual value is the worse one, so it replaces the stored one when
            // it is at least equal. Only the eta value, its percentage and x are written, and the
            // allowed value stays as first stored.
            if (EtaLat >= (double)row.Cells[etaLatIndex] && EtaLat > MConst.TOLERANCE)
            {
              row.Cells[etaLatIndex] = EtaLat;
              row.Cells[etaLatPerIndex] = EtaLatPer;
              row.Cells[xEtaLatIndex] = xPos;
            }
            if (EtaTor >= (double)row.Cells[etaTorsionIndex] && EtaTor > MConst.TOLERANCE)
            {
              row.Cells[etaTorsionIndex] = EtaTor;
              row.Cells[etaTorsionPerIndex] = EtaTorPer;
              row.Cells[xEtaTorsionIndex] = xPos;
            }
            if (EtaWeb >= (double)row.Cells[etaWebIndex] && EtaWeb > MConst.TOLERANCE)
            {
              row.Cells[etaWebIndex] = EtaWeb;
              row.Cells[etaWebPerIndex] = EtaWebPer;
              row.Cells[xEtaWebIndex] = xPos;
            }
            // Status is rebuilt from the stored cells after every merge, so it always reflects the
            // worst values kept so far rather than the latest station.
            if (Zstatus && (double)row.Cells[twReqPerIndex] >= 100 && (double)row.Cells[etaLatPerIndex] >= 100
              && (double)row.Cells[etaTorsionPerIndex] >= 100 && (double)row.Cells[etaWebPerIndex] >= 100)
              row.Cells[statusIndex] = "OK";
            else
              row.Cells[statusIndex] = "Not OK";

          }
        }
      }

      // Range values are computed once the table holds every merged row, before it is handed to
      // the summary status.
      table.SetMinMaxValues();
      sumStat.StatusTable = table;
    }

    /// <summary>
    /// Creates one status per frame number under the EPP summary. Each status has a table with one
    /// row for every EPP of every plate, whether or not that EPP has results at that frame. Nothing
    /// is done when there is no EPP summary.
    /// </summary>
    private void AgregateEppAtPositionCSRTankAndCSRBulk()
    {
      try
      {
        MStatus eppsSum = GetEppSummaryStatusObject();
        if (eppsSum == null)
          return;
        // Distinct frame numbers in first-seen order. Doubles are compared exactly, which works
        // here because the later matching reads the same cell values.
        List<double> frames = new List<double>();
        foreach (MPanel panel in Panels)
          foreach (MPlate plate in panel.Plates)
            foreach (MEpp epp in plate.Epps)
              foreach (MRow row in epp.Table.Rows)
              {
                double frame = (double)row.Cells["Frame No"];
                if (!frames.Contains(frame))
                  frames.Add(frame);
              }
        foreach (double frame in frames)
        {
          MStatus status = new MStatus();
          // The script id carries the frame so each per-frame status gets its own id. The name is
          // shared, and UseXPosInName with XPos set to the frame tells them apart.
          status.ScriptId = "Eppummary" + frame.ToString();
          status.Name = "Epp summary " ;
          status.UseXPosInName = true;
          status.XPos = frame;
          status.StatusTable = new MTable();
          MTableInfo tableInfo = new MTableInfo();
          MTable table = status.StatusTable;
          table.TableInfo = tableInfo;
          // column follows the index of the column just added. tColumn stores the "t Act" position
          // so the three requirement columns can each point their TargetColumn at it.
          int column = 0;
          table.TableInfo.AddColumn("RowID", typeof(string));
          table.TableInfo.Columns[column++].ColumnVisible = EnumColumnVisible.Hidden;
          table.TableInfo.AddColumn("PanelScriptID", typeof(string));
          table.TableInfo.Columns[column++].ColumnVisible = EnumColumnVisible.Hidden;
          table.TableInfo.AddColumn("PlateScriptID", typeof(string));
          table.TableInfo.Columns[column++].ColumnVisible = EnumColumnVisible.Hidden;
          table.TableInfo.AddColumn("EppScriptID", typeof(string));
          table.TableInfo.Columns[column++].ColumnVisible = EnumColumnVisible.Hidden;
          table.TableInfo.AddColumn("Panel", typeof(string));
          column++;
          table.TableInfo.AddColumn("Plate", typeof(string));
          column++;
          table.TableInfo.AddColumn("Epp", typeof(string));
          column++;
          table.TableInfo.AddColumn("y Start", typeof(double));
          column++;
          table.TableInfo.AddColumn("z Start", typeof(double));
          column++;
          table.TableInfo.AddColumn("y End", typeof(double));
          column++;
          table.TableInfo.AddColumn("z End", typeof(double));
          column++;
          table.TableInfo.AddColumn("t Act", typeof(double));
          table.TableInfo.Columns[column].ColumnType = MEnumColumnType.None;
          table.TableInfo.Columns[column].NumberOfDecimals = 1;
          int tColumn = column;
          column++;
          table.TableInfo.AddColumn("t Req", typeof(double));
          table.TableInfo.Columns[column].ColumnType = MEnumColumnType.TargetInOut;
          table.TableInfo.Columns[column].TargetColumn = tColumn;
          table.TableInfo.Columns[column].NumberOfDecimals = 1;
          table.TableInfo.Columns[column].ColumnVisible = EnumColumnVisible.Hidden;
          column++;
          table.TableInfo.AddColumn("t Req %", typeof(double));
          table.TableInfo.Columns[column].ColumnType = MEnumColumnType.In;
          table.TableInfo.Columns[column].NumberOfDecimals = 1;
          table.TableInfo.Columns[column].ColumnVisible = EnumColumnVisible.Hidden;
          column++;
          table.TableInfo.AddColumn("t Lat", typeof(double));
          table.TableInfo.Columns[column].ColumnType = MEnumColumnType.TargetInOut;
          table.TableInfo.Columns[column].TargetColumn = tColumn;
          table.TableInfo.Columns[column].NumberOfDecimals = 1;
          table.TableInfo.Columns[column].ColumnVisible = EnumColumnVisible.ShowOn;
          column++;
          table.TableInfo.AddColumn("t Lat %", typeof(double));
          table.TableInfo.Columns[column].ColumnType = MEnumColumnType.In;
          table.TableInfo.Columns[column].NumberOfDecimals = 1;
          column++;
          table.TableInfo.AddColumn("t Min", typeof(double));
          table.TableInfo.Columns[column].ColumnType = MEnumColumnType.TargetInOut;
          table.TableInfo.Columns[column].TargetColumn = tColumn;
          table.TableInfo.Columns[column].NumberOfDecimals = 1;
          column++;
          table.TableInfo.AddColumn("t Min %", typeof(double));
          table.TableInfo.Columns[column].ColumnType = MEnumColumnType.In;
          table.TableInfo.Columns[column].NumberOfDecimals = 1;

          column++;
          table.TableInfo.AddColumn("Status", typeof(string));
          table.TableInfo.RowIDColumn = 0;
          table.TableInfo.XPosColumn = column;
          // The status is added to the summary before its rows are filled. If an exception stops
          // the loop, the statuses added so far keep whatever rows they have.
          eppsSum.StatusList.Add(status);

          int sN = 0;
          foreach (MPanel panel in Panels)
          {
            foreach (MPlate plate in panel.Plates)
              foreach (MEpp epp in plate.Epps)
              {
                double yStart = 0;
                double zStart = 0;
                double yEnd = 0;
                double zEnd = 0;
                double tAct = 0;
                double tReq = 0;
                double tReqPer = 0;
                double tReqMax = 0;
                double tReqMin = 0;
                double tLatPer = 0;
                double tMinPer = 0;
                string statusS = "Not OK";
                // Coordinates and actual thickness come only from the first row of the EPP table,
                // whatever frame it belongs to.
                bool first = true;
                foreach (MRow row in epp.Table.Rows)
                {
                  if (first)
                  {
                    yStart = (double)row.Cells["y Start"];
                    zStart = (double)row.Cells["z start"];
                    yEnd = (double)row.Cells["y End"];
                    zEnd = (double)row.Cells["z End"];
                    tAct = (double)row.Cells["Thickness"];
                    first = false;
                  }
                  // Only rows at the current frame feed the requirements, and the largest tlat and
                  // tmin among them are kept. Because both start at 0, negative requirements are
                  // ignored.
                  if ((double)row.Cells["Frame No"] == frame)
                  {
                    if ((double)row.Cells["tlat"] > tReqMax)
                      tReqMax = (double)row.Cells["tlat"];
                    if ((double)row.Cells["tmin"] > tReqMin)
                      tReqMin = (double)row.Cells["tmin"];
                  }
                }
                // A zero requirement yields 0 percent rather than dividing by zero.
                if (tReqMax != 0)
                  tLatPer = tAct / tReqMax * 100;
                else
                  tLatPer = 0;
                if (tReqMin != 0)
                  tMinPer = tAct / tReqMin * 100;
                else
                  tMinPer = 0;
                // The governing requirement is the larger of the two. Example: tlat 9.5 and tmin
                // 10.0 against tAct 11.0 give tReq 10.0, status OK and 110 percent. An EPP with no
                // rows at this frame has both requirements 0, so it is marked OK with all
                // percentages 0.
                double tReqMaxMin = Math.Max(tReqMax, tReqMin);
                if(tAct >= tReqMaxMin)
                  statusS = "OK";
                tReq = tReqMaxMin;
                if (tReq != 0)
                  tReqPer = tAct / tReq * 100;
                else
                  tReqPer = 0;

                MRow outRow = table.NewRow();
                // The row id joins the panel, plate and EPP script ids so each EPP has its own row
                // within the frame's table. The plate columns read epp.Plate rather than the
                // loop's plate.
                outRow.AddCell(panel.ScriptId + plate.ScriptId + epp.ScriptId);
                outRow.AddCell(panel.ScriptId);
                outRow.AddCell(epp.Plate.ScriptId);
                outRow.AddCell(epp.ScriptId);
                outRow.AddCell(panel.Name);
                outRow.AddCell(epp.Plate.Name);
                outRow.AddCell(epp.Name);
                outRow.AddCell(yStart);
                outRow.AddCell(zStart);
                outRow.AddCell(yEnd);
                outRow.AddCell(zEnd);
                outRow.AddCell(tAct);
                outRow.AddCell(tReq);
                outRow.AddCell(tReqPer);
                outRow.AddCell(tReqMax);
                outRow.AddCell(tLatPer);
                outRow.AddCell(tReqMin);
                outRow.AddCell(tMinPer);

                outRow.AddCell(statusS);
                table.AddRow(outRow);
                sN++;
              }
            // Range values are recomputed after every panel, so the last call covers all rows of
            // this frame's table.
            table.SetMinMaxValues();
          }
        }
      }
      catch (Exception)
      {

      }

    }
    #endregion
  }
}
