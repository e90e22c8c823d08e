using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
	/// <summary>
	/// Represents Table class and copies new data row from template row and sets new values to cells of new row.
	/// </summary>

	public class CopyTableDataRow : Task
	{
		// Path based input
		#region Input

		/// <summary>
		/// Path to DataRelation table
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Static, "TableObject")]
		public string TableObject { get; set; }

		/// <summary>
		/// Path to the Word template Row with "table data row" content control
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Static, "Table RowTemplate")]
		public string TableDataRowTemplate { get; set; }

		/// <summary>
		/// Path to Word template Row where new row data to be appended
		/// (first data row when first outer group is created)
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Static, "CurrentTableRow")]
		public string CurrentTableDataRow { get; set; }

		/// <summary>
		/// Child elements for updates
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Static, "Row ChildElements")]
		public string RowCellChildElements { get; set; }
		#endregion Input
		// eng task property
		#region Execution

		/// <summary>
		/// Executes data row generation. A new data row is created child of param tableObject that is
		/// cloned from element of param dataRowTemplate. If param currentDataRow is null it is 
		/// generated using data from param dataRowTemplate, otherwise the new table data row is 
		/// inserted after dataRowPosition. 
		/// The new table data row is also updated (CurrentTableDataRow) at the end of task execution 
		/// and return table cell element data types (RowCellChildElements). 
		/// Error if table object or template row is not found.
		/// </summary>
		/// <param name='context'>
		/// Context for the Task is a TaskExecution.IExecutionContext holding the state of the current
		/// run of this task.
		/// </param>

		protected override void ExecuteTask(IExecutionContext context)
		{
			// Adding the new data row
			base.ExecuteTask(context);

			// Get all objects and variables
			Table tableObject = context[TableObject] as Table;
			// The template input may hold either one TableRow or an ArrayList of rows; the list
			// form is read only when the single-row cast fails.
			TableRow dataRowTemplate = context[TableDataRowTemplate] as TableRow;
			ArrayList dataRowTemplateArray = null;
			TableRow currentRow = context[CurrentTableDataRow] as TableRow;

			if (dataRowTemplate == null)
			{
				dataRowTemplateArray = context[TableDataRowTemplate] as ArrayList;
			}

			TableRow insertedRow = null;
			ArrayList childElements = new ArrayList();
			int rowRoundCounter = 0;

			do
			{
				// With a list, each pass takes the next template row; with a single row the loop
				// body runs exactly once.
				if (dataRowTemplateArray != null && dataRowTemplateArray.Count > rowRoundCounter)
				{
					dataRowTemplate = dataRowTemplateArray[rowRoundCounter] as TableRow;
				}

				// A null table, or a list entry that is not a TableRow, records an error for that
				// pass and the loop goes on with the rest.
				if (tableObject != null && dataRowTemplate != null)
				{
					insertedRow = dataRowTemplate.CloneNode(true) as TableRow;

					// With no current row yet, the first clone goes straight after its own
					// template row.
					if (currentRow == null)
					{
						currentRow = dataRowTemplate;
					}

					// Each clone goes after the previous clone, so for templates A and B the table
					// reads A, B, A', B' with the templates still in place.
					tableObject.InsertAfter(insertedRow, currentRow);

					// The collected cells from every cloned row build up in one list, in insertion
					// order.
					foreach (OpenXmlElement elem in insertedRow.ChildElements)
					{
						childElements.Add(elem);
					}

					// The next clone chains after this one, so multi-row templates stay in their
					// order.
					currentRow = insertedRow;
				}
				else
				{
					RuleErrorList.Add(context,
						"Error in task CopyTableDataRow: table object or template row not found",
						"Error in updating Word report template file", Common.MessageType.Error);
				}

				rowRoundCounter += 1;
			}
			while (dataRowTemplateArray != null && dataRowTemplateArray.Count > rowRoundCounter);

			// The output row is left as it was when nothing was inserted, so the next call appends
			// after the same row.
			if (insertedRow != null)
			{
				context[CurrentTableDataRow] = insertedRow;
			}

			// Always written, even as an empty list when every pass failed.
			context[RowCellChildElements] = childElements;
		}

		/// <summary>
		/// Executes static copy word table data row generation. A new data row is created child of param tableObject that is
		/// cloned from element of param dataRowTemplate. If param currentDataRow is null it is
		/// generated using data from param dataRowTemplate, otherwise the new table data row is
		/// inserted after dataRowPosition.
		/// The new table data row is also updated (CurrentTableDataRow) at the end of task execution
		/// and return table cell element data types (RowCellChildElements).
		/// Error if table object or template row is not found.
		/// </summary>
		/// <param name="tableObject">The table object row to copy</param>
		/// <param name="tableDataRowTemplate">The table data row template</param>
		/// <param name="currentRow">The current table row</param>
		/// <param name="errorList">The error list to collect errors</param>
		/// <param name="childElements">The child elements for updates</param>
		public static void Execute(Table tableObject, object tableDataRowTemplate,
			ref TableRow currentRow, RuleErrorList errorList, out ArrayList childElements)
		{
			// Get all objects and variables
			TableRow insertedRow = null;
			childElements = new ArrayList();
			// Same logic as ExecuteTask, with the current row passed by reference in place of the
			// context entry.
			TableRow dataRowTemplate = tableDataRowTemplate as TableRow;
			ArrayList dataRowTemplateArray = null;

			if (dataRowTemplate == null)
			{
				dataRowTemplateArray = tableDataRowTemplate as ArrayList;
			}

			int rowRoundCounter = 0;

			do
			{
				if (dataRowTemplateArray != null && dataRowTemplateArray.Count > rowRoundCounter)
				{
					dataRowTemplate = dataRowTemplateArray[rowRoundCounter] as TableRow;
				}

				if (tableObject != null && dataRowTemplate != null)
				{
					insertedRow = dataRowTemplate.CloneNode(true) as TableRow;

					if (currentRow == null)
					{
						currentRow = dataRowTemplate;
					}

					tableObject.InsertAfter(insertedRow, currentRow);

					foreach (OpenXmlElement elem in insertedRow.ChildElements)
					{
						childElements.Add(elem);
					}

					currentRow = insertedRow;
				}
				else
				{
					errorList.Add(new Common.Message(
						"Error in task CopyTableDataRow: table object or template row not found",
						"Error in updating Word report template file", Common.MessageType.Error, null));
				}

				rowRoundCounter += 1;
			}
			while (dataRowTemplateArray != null && dataRowTemplateArray.Count > rowRoundCounter);

			if (insertedRow != null)
			{
				// Redundant with the last loop pass, which already sets currentRow to the last
				// clone.
				currentRow = insertedRow;
			}
		}
		#endregion Execution
	}
}
