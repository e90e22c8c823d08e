/*
 * Removes the template rows (outer group, heading, group and data row) from a Word table after its
 * real rows have been generated, then clears the references to the table and templates.
 * ExecuteTask reads the table and templates from the execution context by the configured keys and
 * writes null back under those keys. The static Execute does the same removal on objects passed in
 * by reference. Heading and data templates may each be a single TableRow or an ArrayList of rows.
 * Missing outer group, heading or group templates are skipped silently, but a missing table or
 * data row template adds an error.
 */
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.ShipRules.Common;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections;
using DocumentFormat.OpenXml;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
	/// <summary>
	/// Represents Table class and removes the data, group row and outer group template rows after the table has been updated.
	/// </summary>

	public class FinishTableUpdate : Task
	{

		#region Input
		/// <summary>
		/// Path to DataRelation table
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Static, "TableObject")]
		public string TableObject { get; set; }

		/// <summary>
		/// Path to Word template outer group Row template  
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Static, "Outer Group Template")]
		public string TableOuterGroupTemplate { get; set; }

		/// <summary>
		/// Path to Word template table heading row template  
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Static, "Heading Row Template")]
		public string TableHeadingRowTemplate { get; set; }

		/// <summary>
		/// Path to Word template group Row template  
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Static, "Group Row Template")]
		public string TableGroupRowTemplate { get; set; }

		/// <summary>
		/// Path to Word template data Row template 
		/// (template data rows are removed when new data row is generated)
		/// </summary>
		[TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Static, "Data Row Template")]
		public string TableDataRowTemplate { get; set; }
		#endregion Input


		// eng task property
		#region Execution

		/// <summary>
		/// Removes the template rows from the table and releases the variables.
		/// </summary>
		/// <param name="context"></param>

		protected override void ExecuteTask(IExecutionContext context)
		{
			base.ExecuteTask(context);

			// Removes template rows 
			Table tableObject = context[TableObject] as Table;

			// An empty key is replaced by a fixed default key before lookup; the replacement is
			// stored in the property, so later runs of this instance keep using it.
			if (string.IsNullOrEmpty(TableOuterGroupTemplate))
			{
				TableOuterGroupTemplate = "tableOuterGroupTemplate";
			}
			if (string.IsNullOrEmpty(TableHeadingRowTemplate))
			{
				TableHeadingRowTemplate = "tableHeadingRowTemplate";
			}
			if (string.IsNullOrEmpty(TableGroupRowTemplate))
			{
				TableGroupRowTemplate = "tableGroupRowTemplate";
			}
			if (string.IsNullOrEmpty(TableDataRowTemplate))
			{
				TableDataRowTemplate = "tableDataRowTemplate";
			}

			// Heading and data keys are each read both as a TableRow and as an ArrayList; the `as`
			// casts give null for the type that does not match, so at most one of each pair is
			// non-null.
			TableRow outerGroupTemplate = context[TableOuterGroupTemplate] as TableRow;
			TableRow headingRowTemplate = context[TableHeadingRowTemplate] as TableRow;
			ArrayList headingRowTemplateArray = context[TableHeadingRowTemplate] as ArrayList;
			TableRow groupRowTemplate = context[TableGroupRowTemplate] as TableRow;
			TableRow dataRowTemplate = context[TableDataRowTemplate] as TableRow;
			ArrayList dataRowTemplateArray = context[TableDataRowTemplate] as ArrayList;

			if (tableObject != null && outerGroupTemplate != null)
			{
				tableObject.RemoveChild(outerGroupTemplate);
			}

			if (tableObject != null && headingRowTemplate != null)
			{
				tableObject.RemoveChild(headingRowTemplate);
			}

			// For a heading template list, each entry that is a TableRow is removed and any other
			// entry is skipped.
			if (tableObject != null && headingRowTemplateArray != null)
			{
				foreach (object tableRow in headingRowTemplateArray)
				{
					TableRow headingRowTemplateRow = tableRow as TableRow;

					if (headingRowTemplateRow != null)
					{
						tableObject.RemoveChild(headingRowTemplateRow);
					}
				}
			}

			if (tableObject != null && groupRowTemplate != null)
			{
				tableObject.RemoveChild(groupRowTemplate);
			}

			// The error branch runs whenever the table is null, even if a data template exists, as
			// well as when neither a single data row nor a list was found.
			if (tableObject != null && dataRowTemplate != null)
			{
				tableObject.RemoveChild(dataRowTemplate);
			}
			else if (tableObject != null && dataRowTemplateArray != null)
			{
				foreach (object tableRow in dataRowTemplateArray)
				{
					TableRow dataRowTemplateRow = tableRow as TableRow;

					if (dataRowTemplateRow != null)
					{
						tableObject.RemoveChild(dataRowTemplateRow);
					}
				}
			}
			else
			{
				RuleErrorList.Add(context,
						"Error in task FinishTableUpdate: table template row not found",
						"Error in updating Word report template file", Common.MessageType.Error);
			}

			// Writing null under every key means later tasks reading these keys get nothing; an
			// exception from the context indexer is caught and reported rather than ending the
			// task.
			try
			{
				context[TableObject] = null;
				context[TableOuterGroupTemplate] = null;
				context[TableHeadingRowTemplate] = null;
				context[TableGroupRowTemplate] = null;
				context[TableDataRowTemplate] = null;

			}
			catch
			{
				RuleErrorList.Add(context,
						"Error in task FinishTableUpdate: releasing variables failed.",
						"Error in updating Word report template file", Common.MessageType.Error);
			}
		}

		/// <summary>
		/// Works like ExecuteTask but on objects supplied directly; the heading and data templates
		/// are typed object so that either a TableRow or an ArrayList of rows can be passed.
		/// </summary>
		public static void Execute(ref Table tableObject, ref TableRow tableOuterGroupTemplate,
			ref TableRow tableGroupRowTemplate, ref object tableHeadingRowTemplate, ref object tableDataRowTemplate,
			RuleErrorList errorList)
		{
			TableRow outerGroupTemplate = tableOuterGroupTemplate as TableRow;
			TableRow groupRowTemplate = tableGroupRowTemplate as TableRow;
			TableRow headingRowTemplate = tableHeadingRowTemplate as TableRow;
			ArrayList headingRowTemplateArray = tableHeadingRowTemplate as ArrayList;
			TableRow dataRowTemplate = tableDataRowTemplate as TableRow;
			ArrayList dataRowTemplateArray = tableDataRowTemplate as ArrayList;

			if (tableObject != null && outerGroupTemplate != null)
			{
				tableObject.RemoveChild(outerGroupTemplate);
			}

			if (tableObject != null && headingRowTemplate != null)
			{
				tableObject.RemoveChild(headingRowTemplate);
			}

			if (tableObject != null && headingRowTemplateArray != null)
			{
				foreach (object tableRow in headingRowTemplateArray)
				{
					TableRow headingRowTemplateRow = tableRow as TableRow;

					if (headingRowTemplateRow != null)
					{
						tableObject.RemoveChild(headingRowTemplateRow);
					}
				}
			}

			if (tableObject != null && groupRowTemplate != null)
			{
				tableObject.RemoveChild(groupRowTemplate);
			}

			if (tableObject != null && dataRowTemplate != null)
			{
				tableObject.RemoveChild(dataRowTemplate);
			}
			else if(tableObject != null && dataRowTemplateArray != null)
			{
				foreach (object tableRow in dataRowTemplateArray)
				{
					TableRow dataRowTemplateRow = tableRow as TableRow;

					if (dataRowTemplateRow != null)
					{
						tableObject.RemoveChild(dataRowTemplateRow);
					}
				}
			}
			else
			{
				errorList.Add(new Message("Error in task FinishTableUpdate: table template row not found", 
					"Error in updating Word report template file", Common.MessageType.Error, null));
			}

			try
			{
				// The table, heading and data references are cleared through their ref parameters,
				// so the caller's variables are null after the call.
				tableObject = null;
				outerGroupTemplate = null;
				tableHeadingRowTemplate = null;
				groupRowTemplate = null;
				tableDataRowTemplate = null;

			}
			catch
			{
				errorList.Add(new Message("Error in task FinishTableUpdate: releasing variables failed.", 
					"Error in updating Word report template file", Common.MessageType.Error, null));
			}
		}
		#endregion Execution
	}
}
