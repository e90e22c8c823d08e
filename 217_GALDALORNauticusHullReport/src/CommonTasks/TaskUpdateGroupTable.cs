/*
 * Fills a Word table, built with Open XML, with grouped data. The one method prepares the table
 * from the current document item, gets a data source from the execution context, and then handles
 * each group entry in turn. For each entry it appends a header row and a description row, then one
 * row from the data template for each object in the entry's Objects collection. TaskUpdateTableRow
 * fills the description and object rows, and each call gets the running group number.
 * FinishTableUpdate runs last on the table and its template rows, even when no array data was
 * found.
 */
using System;
using System.Collections;
using System.Linq;
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.Nauticus.Hull.Report.Tasks;
using GALDALOR.ShipRules.Common;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace GALDALOR.Nauticus.Hull.Report.CommonTasks
{
    /// <summary>
    /// Derives from TaskDiagramBase, but its single method is static and uses no inherited state
    /// shown here.
    /// </summary>
    public class TaskUpdateGroupTable: TaskDiagramBase
    {
        /// <summary>
        /// Returns true on every path. The caller sees several results through ref parameters:
        /// valueName as GetDataRowOrSource leaves it, isArrayData, tableData holding the last
        /// processed group's Objects, and currentRow holding the last row created.
        /// </summary>
        public static bool RunLinkCompiled(
            IExecutionContext dataPool,
            ref ConfigList configList,
            ConfigItem groupConfig,
            dynamic currDocItem,
            dynamic parentObj,
            dynamic reportDoc,
            dynamic picturePath,
            ref dynamic currentRow,
            ref dynamic tableData,
            ref bool isArrayData,
            ref string valueName,
            out OpenXmlElement nextDocChildAfterTable,
            RuleErrorList errorList)
        {
            // This flag is never changed, so every row fill below is told to add to the table.
            bool bAddToTable = true;
            // Work variables.
            TableRow nextRow = null;
            TableRow templateCopyRow = null;
            TableRow newRow = null;
            ArrayList newRow_Left2Right = null;
            ArrayList headerRow_Left2Right = null;
            dynamic headerTemplateRow = null;
            dynamic dataTemplateRow = null;
            dynamic arrTableLine = null, value = "";
            object pBody = "";
            dynamic keyValueList = "", currentKeyValueList = null;
            int subproc_left2right_addedTableRowCount = 0;

            // 1. Updating group table design
            UpdateTable.Execute(
                currDocItem,
                TableDesignType.GroupTable,
                errorList,
                out Table newTable,
                out nextRow,
                out templateCopyRow,
                out headerTemplateRow,
                out dataTemplateRow,
                out nextDocChildAfterTable);
            // 
            // 2. Update group data.
            // 
            // Get the datasource of new table data.
            GetDataRowOrSource.Execute(
                dataPool,
                groupConfig,
                ref valueName,
                errorList,
                out arrTableLine,
                out isArrayData);
            // Process the array data, one group per entry
            if (arrTableLine != null && isArrayData)
            {
                // Arrays expose Length and list types expose Count, and dynamic binding picks the
                // member at run time. For example, an array of three groups gives lineCount 3.
                int lineCount = arrTableLine is Array ? arrTableLine.Length : arrTableLine.Count;
                for (int pc = 0; pc < lineCount; pc++)
                {
                    value = arrTableLine[pc];
                    // The counter goes up before any rows are added, so the first group is
                    // numbered 1. Its description row and every one of its object rows get the
                    // same number.
                    subproc_left2right_addedTableRowCount++;

                    // Add one row to the table for the description
                    CopyTableDataRow.Execute(
                        newTable,
                        headerTemplateRow,
                        ref newRow,
                        errorList,
                        out headerRow_Left2Right);

                    // Copy from the template the required row (Table design is
                    // different between the different kind of tables)
                    CopyTableDataRow.Execute(
                        newTable,
                        templateCopyRow,
                        ref newRow,
                        errorList,
                        out newRow_Left2Right);

                    // Only the description row's cell list goes on to be filled. The header row
                    // copied just before is not passed to any fill call here.
                    keyValueList = newRow_Left2Right;

                    // If the description row yields no cell list, that group's description and
                    // object rows are skipped, but the counter has already advanced.
                    if (keyValueList != null)
                    {
                        currentKeyValueList = keyValueList;
                        pBody = value;
                        TaskUpdateTableRow.RunLinkCompiled(
                            pBody,
                            currDocItem,
                            bAddToTable,
                            ref configList,
                            parentObj,
                            reportDoc,
                            currentKeyValueList,
                            picturePath,
                            subproc_left2right_addedTableRowCount,
                            errorList,
                            null);

                        // Add one row per object of the group
                        tableData = null;
                        // tableData is cleared first so a null group does not reuse the previous
                        // group's objects. Objects is resolved at run time.
                        if (value != null)
                        {
                            tableData = value.Objects;
                        }
                        if (tableData != null)
                        {
                            // A group with four objects appends four data-template rows under its
                            // description row.
                            int dataCount = tableData is Array ? tableData.Length : tableData.Count;
                            for (int i = 0; i < dataCount; i++)
                            {
                                var data = tableData[i];
                                CopyTableDataRow.Execute(
                                    newTable,
                                    dataTemplateRow,
                                    ref newRow,
                                    errorList,
                                    out newRow_Left2Right);
                                // A copied object row that yields no cell list is left as copied,
                                // without data.
                                if (newRow_Left2Right != null)
                                {
                                    pBody = data;
                                    TaskUpdateTableRow.RunLinkCompiled(
                                        pBody,
                                        currDocItem,
                                        bAddToTable,
                                        ref configList,
                                        parentObj,
                                        reportDoc,
                                        newRow_Left2Right,
                                        picturePath,
                                        subproc_left2right_addedTableRowCount,
                                        errorList,
                                        null);
                                }
                            }
                        }
                    }
                    currentKeyValueList = newRow_Left2Right;
                    // This is the newest row that CopyTableDataRow left in newRow, so after the
                    // loop it refers to the last group's final row.
                    currentRow = newRow;
                }
            }
            // Runs even when the source was null or not array data, so the table is always
            // finished with the template rows that UpdateTable returned.
            FinishTableUpdate.Execute(
                ref newTable,
                ref nextRow,
                ref templateCopyRow,
                ref headerTemplateRow,
                ref dataTemplateRow,
                errorList);

            // The results of the helper calls are not checked before returning.
            return true;
        }
    }
}
