using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;
using DocumentFormat.OpenXml.Wordprocessing;
using System;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
	/// <summary>
	/// Removes the top border of a table cell.
	/// </summary>

	public class FixTableCellBorder : Task
	{

		#region Input

		/// <summary>
		/// Path to the table cell object
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Static, "Table Cell Object")]
		public string TableCellObject { get; set; }

		#endregion Input

		// eng task property
		#region Execution

		/// <summary>
		/// Executes removal of the top border of the table cell.
		/// </summary>
		/// <param name='context'>
		/// Context for the Task is a TaskExecution.IExecutionContext holding the state of the current
		/// run of this task.
		/// </param>

		protected override void ExecuteTask(IExecutionContext context)
		{
			base.ExecuteTask(context);

			// The cell may be given directly, or wrapped in a cell-level content control whose
			// content holds the real TableCell.
			TableCell cell = context[TableCellObject] as TableCell;

			if (cell == null)
			{
				SdtCell sdtCell = context[TableCellObject] as SdtCell;
				SdtContentCell sdtContentCell = null;

				if (sdtCell != null)
				{
					sdtContentCell = sdtCell.SdtContentCell;
				}

				if (sdtContentCell != null)
				{
					// Only the first cell inside the content control is changed; any further cells
					// keep their borders.
					cell = sdtContentCell.GetFirstChild<TableCell>();
				}
			}

			// Update the top border of the first child of cell to move the extra dark line in the new header row.
			// For the word project Word model.docx
			if(cell != null)
			{
				TableCellProperties prop = cell.GetFirstChild<TableCellProperties>();
				if(prop != null)
				{
					TableCellBorders borders = prop.TableCellBorders;
					if(borders != null && borders.TopBorder != null)
					{
						// Removing the top border lets the cell take the table or style border
						// again, so no doubled dark line shows above a cloned row.
						borders.TopBorder.Remove();
					}
				}
			}
		}

		/// <summary>
		/// Static method
		/// </summary>
		/// <param name="tableObject"></param>
		public static void ExecuteStatic(object tableObject)
		{
			TableCell cell = tableObject as TableCell;

			if (cell == null)
			{
				SdtCell sdtCell = tableObject as SdtCell;
				SdtContentCell sdtContentCell = null;

				if (sdtCell != null)
				{
					sdtContentCell = sdtCell.SdtContentCell;
				}

				if (sdtContentCell != null)
				{
					cell = sdtContentCell.GetFirstChild<TableCell>();
				}
			}

			// Update the top border of the first child of cell to move the extra dark line in the new header row.
			// For the word project Word model.docx
			if (cell != null)
			{
				TableCellProperties prop = cell.GetFirstChild<TableCellProperties>();
				if (prop != null)
				{
					TableCellBorders borders = prop.TableCellBorders;
					if (borders != null && borders.TopBorder != null)
					{
						borders.TopBorder.Remove();
					}
				}
			}
		}
		#endregion Execution
	}
}
