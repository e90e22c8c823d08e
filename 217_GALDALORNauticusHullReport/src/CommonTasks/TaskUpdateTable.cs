using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.Nauticus.Hull.Report.Tasks;
using GALDALOR.ShipRules.Common;
using Weldetec.TaskExecution;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using RuleErrorList = Weldetec.TaskExecution.RuleErrorList;

namespace GALDALOR.Nauticus.Hull.Report.CommonTasks
{
  /// <summary>
  /// Task for updating a table using data from the configuration.
  /// </summary>
  public class TaskUpdateTable : TaskDiagramBase
  {
    /// <summary>
    /// Executes the task when used as an compiled link task.
    /// </summary>
    /// <param name="dataPool">Context for task execution.</param>
    /// <param name="cellItem">The item in the current cell.</param>
    /// <param name="configList">List of all data sent in from the external configuration.</param>
    /// <param name="configItem">Identifies the item in configuration containing information about what data to insert where.</param>
    /// <param name="currDocItem">Identifies current document item.</param>
    /// <param name="parentObj">Object where tables are searched for.</param>
    /// <param name="reportDoc">Contains the entire report document.</param>
    /// <param name="pictureSize">Desired size of pictures to be inserted, if any.</param>
    /// <param name="picturePath">Path to where the pictures are located.</param>
    /// <param name="deleteContentControl">Indicates if content control for a document body item is to be deleted after the body item has been processed.</param>
    /// <param name="currentRow">The row to be updated.</param>
    /// <param name="dummy">The value of the data.</param>
    /// <param name="tableData">Data to be inserted in each row of the second row in the table based on the header.</param>
    /// <param name="isArrayData">Indicates if the data should always be inserted in the same position in every row.</param>
    /// <param name="valueName">Identifies the data to be set.</param>
    /// <param name="errorList">List of any errors generated.</param>
    /// <param name="nextDocChildAfterTable">OpenXml element after the table.</param>
    /// <returns><c>true</c> if <c>TaskReturn.Fail</c> is not encountered.</returns>
    public static bool RunLinkCompiled(IExecutionContext dataPool, ref object cellItem, ref ConfigList configList,
      dynamic configItem, dynamic currDocItem, dynamic parentObj, dynamic reportDoc, Rectangle? pictureSize, string picturePath, bool deleteContentControl,
      ref dynamic currentRow, ref object dummy, ref dynamic tableData, ref bool isArrayData, ref string valueName, out OpenXmlElement nextDocChildAfterTable, RuleErrorList errorList)
    {
      currentRow = null;
      cellItem = null;
      dynamic rowCells;
      int resultToBeIgnored = 0;

      Table table;
      TableRow rowHeader, currDataRow;
      dynamic dummyItem, dummyRow;
      UpdateTable.Execute(currDocItem, TableDesignType.ItemTable, errorList, out table, out rowHeader, out currDataRow, out dummyItem, out dummyRow, out nextDocChildAfterTable);

      GALDALOR.Nauticus.Hull.Report.Tasks.GetDataRowOrSource.Execute(dataPool, configItem, ref valueName, errorList, out tableData, out isArrayData);

      // Rows are added and the table finished only when the source returns data marked as array
      // data; otherwise the table is left as UpdateTable produced it and the method still returns
      // true.
      if (tableData != null && isArrayData)
      {
        int count;
        // Arrays expose Length and other collections expose Count, so the element count is read
        // dynamically by type; the source must be indexable by position.
        if (tableData is Array)
        {
          count = tableData.Length;
        }
        else
        {
          count = tableData.Count;
        }
        for (var i = 0; i < count; ++i)
        {
          var data = tableData[i];
          // The counter is incremented before use, so the first data item is passed to the row
          // update as 1, the second as 2, and so on.
          resultToBeIgnored++;

          // Each copy of the template row is positioned relative to the previously added row; on
          // the first pass currentRow is null.
          TableRow currentDataRow = currentRow;
          ArrayList newRowCells;
          CopyTableDataRow.Execute(table, dummyRow, ref currentDataRow, errorList, out newRowCells);

          currentRow = currentDataRow;
          rowCells = newRowCells;

          // A data item whose copied row has no cells is skipped, but it has still advanced the
          // counter.
          if (rowCells != null)
          {
            TaskUpdateTableRow.RunLinkCompiled(data, currDocItem, deleteContentControl, ref configList,
            parentObj, reportDoc, rowCells, picturePath, resultToBeIgnored, errorList, pictureSize);
          }
          
        }
        // Runs once after all rows are added, even when the count is zero.
        GALDALOR.Nauticus.Hull.Report.Tasks.FinishTableUpdate.Execute(ref table, ref rowHeader, ref currDataRow, ref dummy, ref dummyRow, errorList);
        
      }
      // Always true, whatever errors have been added to errorList.
      return true;
    }
  }
}
