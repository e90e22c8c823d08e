using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Linq; // Needed for .NET 3.5 usage of IEnumerable features
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
	public class Table : Versionable<Table>
	{
		#region XML tags

		public const string xmlTagTable = "RuleTable";
		public const string xmlTagTableConsequent = "Consequent";
		public const string xmlTagTablePremise = "Premise";
		public const string xmlTagTableCellRule = "CellRule";
		public const string xmlTagTableExpression = "Expression";
		public const string xmlTagTableStartColumn = "StartColumn";
		public const string xmlTagTableEndColumn = "EndColumn";
		public const string xmlTagTableStartRow = "StartRow";
		public const string xmlTagTableEndRow = "EndRow";
		public const string xmlTagTablePictureFile = "PictureFile";
		public const string xmlTagTableDisplayText = "DisplayText";
		public const string xmlTagTableActions = "Actions";
		public const string xmlTagPremiseComment = "Comment";

		#endregion XML tags

		#region Fields

		private string _tableName;
		private string _id;
		private bool _isDirty;
		private bool _isValid;
		private string _path;
		private Dictionary<string, Vardec> _variables;
		private NamedConsequent _consequent;
		private RulebaseState _state;

		#endregion Fields

		#region Event handlers

		internal event CellModified CellModifiedEvent;

		internal void Fire_CellModifiedEvent(TableItem senderTableItem, CellEventArgs eventInfo)
		{
			// The handler list is copied into the check only by reference, so with no subscribers
			// nothing is raised.
			if (this.CellModifiedEvent != null)
			{
				// Invoke all of the registered event handlers
				this.CellModifiedEvent(senderTableItem, eventInfo);
			}
		}

		/// <summary>
		/// A placeholder event that is raised when something important to the Table 
		/// happens, mostly likely a modification edit.
		/// </summary>
		internal event TableModified TableModifiedEvent;

		internal void Fire_TableModifiedEvent(TableEventTypes eventType)
		{
			if (this.TableModifiedEvent != null)
			{
				this.TableModifiedEvent(this, new TableEventArgs(this, eventType));
			}
		}

		#endregion Event handlers

		#region Constructors

		/// <summary>
		/// Create an empty Table using the provided values for the ID and Name values.
		/// </summary>
		/// <param name="tableId">Table ID</param>
		/// <param name="tableName">Table Name</param>
		internal Table(string tableId, string tableName) : this (tableId, tableName, false)
		{
		}

		/// <summary>
		/// Create an empty Table using the provided values for the ID and Name values, optionally initializing its Baseline revision.
		/// </summary>
		/// <param name="tableId">Table ID</param>
		/// <param name="tableName">Table Name</param>
		/// <param name="initializeBaseline">Set to <c>true</c> to create an empty baseline revision, otherwise <c>false</c>.</param>
		internal Table(string tableId, string tableName, bool initializeBaseline)
		{
			// The default layout is built first. For a baseline table, revision 0 then gets its
			// own empty table and becomes current.
			this._InitializeRevisionDependentCaches();
			this._id = tableId; 
			this._tableName = tableName;
			this.ExpressionSyntax = ExpressionType.RuleExpression;
			if (initializeBaseline)
			{
				this._InitializeRevision(this.BaselineRevision);
				this.CurrentRevision = this.BaselineRevision;
			}
		}


		#endregion Constructors

		//=====================
        //PUBLIC MEMBERS
        //=====================
		#region Table and Cell Attributes

		/// <summary>
		/// Gets or sets the expression syntax used for all premises, consequent and actions in this table.
		/// Syntax conventions are not guaranteed to be consistent between different syntaxes, so this should
		/// not be used after the table is fully defined.
		/// </summary>
		public ExpressionType ExpressionSyntax { get; set; }

		/// <summary>
		/// Table Id
		/// </summary>
		public string Id
		{
			get 
			{
				return this._id;
			}
			set 
			{ 
				this._id = value;
				this.Touch();
			}
		}

		/// <summary>
		/// Table name.
		/// </summary>
		public string Name
		{
			get 
			{
				return this._tableName;
			}
			set 
			{
				this._tableName = value;
				this.Touch();
			}
		}

		/// <summary>
		/// Author of the rule doing this evaluation
		/// </summary>
		public string Author
		{
			get
			{
				return this.author;
			}
			set 
			{
				this.author = value;
				this.Touch();
			}
		}

		/// <summary>
		/// Path where table's enclosing brx file resides in the project
		/// </summary>
		public string Path
		{
			get 
			{
				return this._path;
			}
			set
			{
				this._path = value;
				this.Touch();
			}
		}

		/// <summary>
		/// The color used to highlight a selected cell in the table.
		/// </summary>
		public Color SelectColor
		{
			get { return this._selectColor; }
			set { this._selectColor = value;
					Touch();

			}
		}

		/// <summary>
		/// The color used to highlight a premise where another object overlaps.
		/// The color is only drawn in the 1/8 of the cell closest that object.
		/// This requires <see cref="ColourInvalidPremises"/> to be set to <c>true</c>
		/// for the Table's Parent Rulebase.
		/// </summary>
		public Color InvalidColor
		{
			get { return this._invalidColor; }
			set { 
				this._invalidColor = value;
				Touch();
			}
		}

		/// <summary>
		/// Indicates the current state of RuleManager Baseline or Revision table accessor Instances
		/// </summary>
		public RulebaseState TableState
		{
			get
			{
				return this._state;
			}
			internal set
			{
				this._state = value;
			}
		}

		#endregion Table and Cell Attributes

		#region Consequent Type and Contents

		/// <summary>
		/// Get a string representation of the namedconsequent
		/// </summary>
		public string ConsequentString
		{
			get
			{
				if (_consequent == null)
				{
					return string.Empty;
				}
				return _consequent.GetNormalizedConsequent(ExpressionSyntax);
			}
			set
			{
				// The text is parsed in the table's current syntax and then goes through the
				// property, so variables are redeclared and the current revision is updated.
				NamedConsequent = NamedConsequent.CreateConsequent(value, ExpressionSyntax);
			}
		}

		/// <summary>
		/// Gets or sets the NamedConsequent for this table. 
		/// </summary>
		public NamedConsequent NamedConsequent
		{
			get 
			{
				return _consequent;
			}
			set
			{
				SetConsequent(value);

				// The consequent is mirrored into the current revision's table, so the object in
				// that revision matches the working table.
				if (CurrentRevision != null)
				{
					Table revisionTable = GetRevisionTable(this.CurrentRevision);
					revisionTable.NamedConsequent = value;
				}

				Touch();
			}
		}

		/// <summary>
		/// Internal-use-only setter of the NamedConsequent.
		/// </summary>
		/// <remarks>
		/// This exists to allow a consequent to be parsed and initialized without triggering various
		/// state-change functionality that is associated with setting the NamedConsequent.
		/// </remarks>
		/// <param name="namedConsequent"></param>
		internal void SetConsequent(NamedConsequent namedConsequent)
		{
			_consequent = namedConsequent;

			if (_consequent != null)
			{
				_consequent.DefaultExpressionSyntax = ExpressionSyntax;

				// Ensure variables for named consequent arguments exist
				foreach (Vardec argument in _consequent.Arguments)
				{
					// force new param attributes
					if (_variables.ContainsKey(argument.VarName))
					{
						// Last chance, remove any existing variable first
						this.RemoveVariableDeclaration(argument.VarName);
					}
					AddVariableDeclaration(argument.VarName, argument.VarTypeName); // Add a new variable for the consequent arg
				}
			}
		}


		#endregion Consequent Type and Contents

		#region Row, Column, Cell definitions
		//===================
		//Collections for storing the cells in the rule table
		//===================
		//Backing stores for our public properties
		private List<Premise> rowPremises = new List<Premise>();
		private List<Premise> columnPremises = new List<Premise>();
		private List<CellRule> cellRules = new List<CellRule>();
		private List<CellRange> textPanels = new List<CellRange>();
		private List<Row> rows = new List<Row>();
		private List<Column> columns = new List<Column>();
		string vardec = "", arg = "", ret = "", author = String.Empty;
		private bool _needsValidation = true;

		private Color _selectColor = Color.FromArgb(255, 170, 170);
		private Color _invalidColor = Color.FromArgb(255, 50, 50);
		
		/// <summary>
		/// List of RowPremises in this table
		/// </summary>
		public List<Premise> RowPremises 
		{
			get 
			{
				return this.rowPremises;
			}
			set 
			{
				this.rowPremises = value;
				Touch();
			}
		}

		/// <summary>
		///  List of ColumnPremises in this table
		/// </summary>
		public List<Premise> ColumnPremises 
		{
			get 
			{
				return this.columnPremises;
			}
			set 
			{
				this.columnPremises = value;
				Touch();
			}
		}


		/// <summary>
		/// List of CellRules in this table
		/// </summary>
		public List<CellRule> CellRules 
		{
			get 
			{
				return this.cellRules;
			}
			set 
			{
				this.cellRules = value;
				Touch();
			}
		}

		/// <summary>
		/// List of TextPanels in this table
		/// </summary>
		public List<CellRange> TextPanels 
		{
			get 
			{
				return this.textPanels;
			}
			set 
			{
				this.textPanels = value;
				Touch();
			}
		}

		/***
		 * List of table rows
		 ***/
		public List<Row> Rows
		{
			get 
			{
				return this.rows;
			}
			set 
			{
				this.rows = value;
				Touch();
			}
		}

		/***
		 * List of table columns
		 ***/
		public List<Column> Columns
		{
			get 
			{
				return this.columns;
			}
			set 
			{
				this.columns = value;
				Touch();
			}
		}

		#endregion Row, Column, Cell definitions

		#region Touch, Dirty, and Validate methods

		/// <summary>
		/// Mark the table as unsaved. 
		/// </summary>
		/// <remarks>This identifies the table as needing to be saved to Source Control.</remarks>
		public void Touch()
		{
			// Only a Revision-state table records edits. In any other state the change is not
			// marked dirty, does not request revalidation and raises no event.
			if (this._state == RulebaseState.Revision) // Baseline modifications do not affect dirtiness 
			{
				if (!this._isDirty)
				{
					this._isDirty = true;
				}

				// Any recorded change invalidates the cached validation result, so the next
				// Validate(false) reruns the validator.
				this.MustValidate(); // Any change means revalidating

				// Notify Item manager (and RulemanInstance, if any) that the table object has changed
				Fire_TableModifiedEvent(TableEventTypes.TableModified);
			}
		}

		/// <summary>
		/// Indicates whether or not the table has been modified since the last save.
		/// </summary>
		/// <returns></returns>
		public bool IsDirty()
		{
			return this._isDirty;
		}

		/// <summary>
		/// Validate the table structure and rows/columns.
		/// </summary>
		/// <param name="forceValidation">Indicate whether to force a validation 
		/// even if the validation process believes that a validation is unneeded
		/// because no changes have been made to the table.</param>.
		/// <returns>True if the table passes the validity test, false otherwise.</returns>
		public bool Validate(bool forceValidation)
		{
			bool valid = this._isValid;

			// Without force, the cached _isValid is returned until MustValidate or Touch sets
			// _needsValidation again.
			if (forceValidation || this._needsValidation)
			{
				valid = RuleTableValidator.ValidateRuleTable(this);

				// Remember new state
				this._isValid = valid;
				this._needsValidation = false;
			}

			return valid;
		}


		/// <summary>
		/// Indicates whether or not the table's rows/columns are valid
		/// </summary>
		/// <returns>True if table structure is valid</returns>
		public bool IsValid
		{
			get { return this._isValid; }
			internal set { this._isValid = value; }
		}

		/// <summary>
		/// Indicates whether the table's last validation state is no longer accurate.
		/// If this property is true, then the next Validate() call will perform a real
		/// validation. If it is false, then the cached IsValid value matches the currently 
		/// expected validation result for this table.
		/// </summary>
		public bool NeedsValidation
		{
			get { return this._needsValidation; }
		}

		/// <summary>
		/// Indicate that the table must be validated because something changed.
		/// This is a setter method only
		/// </summary>
		internal void MustValidate()
		{
			this._needsValidation = true;
		}


		/// <summary>
		/// Check if any cell is covered by more than one premise
		/// </summary>
		/// <returns>True if no cell is coverd by more than 1 premise</returns>
		internal bool ValidateRowPremises(out List<string> messages)
		{
			bool valid = true;
			messages = new List<string>();
			int width, height;
			// Keyed by column index, the value lists the row indexes already covered by a row
			// premise. A cell hit a second time is reported once for each extra premise.
			Dictionary<int, List<int>> testTable = new Dictionary<int, List<int>>();
			foreach (Premise premise in this.RowPremises)
			{
				for (width = premise.CellRange.StartColumn; width <= premise.CellRange.EndColumn; width++)
				{
					for (height = premise.CellRange.StartRow; height <= premise.CellRange.EndRow; height++)
					{
						if (testTable.ContainsKey(width) && testTable[width].Contains(height))
						{
							valid = false;
							messages.Add("Cell in column " + width + ", row " + height + " contains more than one premise");
						}
						else
						{
							if (!testTable.ContainsKey(width))
								testTable.Add(width, new List<int>());

							testTable[width].Add(height);
						}
					}
				}
			}
			return valid;
		}


		#endregion

		//============================
		//Methods for initializing and updating the rule table contents
		//============================
		/// <summary>
		/// Initialize the layout of the table.
		/// 2 rows of 50 pix, 2 columns of 100 pix and a 
		/// row premis and a column premis, one action cell.
		/// </summary>
		public void Initialize()
		{
			//Initial table size
			this.rows.Add(new Row(50, this));
			this.rows.Add(new Row(50, this));
			this.columns.Add(new Column(100, this));
			this.columns.Add(new Column(100, this));

			// Cell ranges are built as (startColumn, endColumn, startRow, endRow). This gives the
			// row premise at column 0, row 1; the column premise at column 1, row 0; the single
			// cell rule at column 1, row 1; and a text panel in the top-left corner.
			this.rowPremises.Add(new Premise(0, 0, 1, 1, this));
			this.columnPremises.Add(new Premise(1, 1, 0, 0, this));
			this.cellRules.Add(new CellRule(1, 1, 1, 1, this));
			this.textPanels.Add(new CellRange(0, 0, 0, 0, this));
			
			// A freshly laid-out table counts as saved even though the lists were just filled.
			this._ClearDirtyFlag();
		}


		/// <summary>
		/// The collections are emptied in place, so code that still holds a list obtained from a
		/// getter sees the empty list.
		/// </summary>
		private void _Reset()
		{
			rows.RemoveRange(0, rows.Count);
			columns.RemoveRange(0, columns.Count);
			rowPremises.RemoveRange(0, rowPremises.Count);
			columnPremises.RemoveRange(0, columnPremises.Count);
			cellRules.RemoveRange(0, cellRules.Count);
			textPanels.RemoveRange(0, textPanels.Count);
		}

		/// <summary>
		/// Clear all cell contents
		/// </summary>
		internal void Clear()
		{
			this._Reset();
		}


		//=========================
		//Methods for calculating coordinates and ranges in the rule table
		//==========================
		/// <summary>
		/// Calculate the height in pix of a range of cell rows
		/// </summary>
		/// <param name="sidx">Start row index</param>
		/// <param name="eidx">End row index</param>
		/// <returns>Height in pix</returns>
		public int GetHeight(int sidx, int eidx)
		{
			// Both ends are inclusive. With rows of 50 and 50, GetHeight(0,1) is 100 and
			// GetHeight(1,1) is 50.
			if (sidx >= this.Rows.Count || sidx < 0 || eidx < sidx || eidx >= this.Rows.Count)
				throw new ApplicationException("Method GetHeight, illegal input value");
			int height = 0;
			for (int i = sidx; i <= eidx; i++)
			{
				Row row = rows[i];
				height += row.Height;
			}
			return height;
		}

		/// <summary>
		/// Calculate width in pix
		/// </summary>
		/// <param name="sidx">Start column index</param>
		/// <param name="eidx">End column index</param>
		/// <returns>Width in pix</returns>
		public int GetWidth(int sidx, int eidx)
		{
			if (sidx >= this.Columns.Count || sidx < 0 || eidx < sidx || eidx >= this.Columns.Count)
				throw new ApplicationException("Method GetWidth, illegal input value");
			int width = 0;
			for (int i = sidx; i <= eidx; i++)
			{
				Column column = this.Columns[i];
				width += column.Width;
			}
			return width;
		}

		/// <summary>
		/// Retrieve the x coord for the top, left corner of the column
		/// </summary>
		/// <param name="idx">Column index</param>
		/// <returns>x coord value</returns>
		public int GetCoordColumn(int idx)
		{
			if (idx < 0 || idx >= this.Columns.Count)
				throw new ApplicationException("Method GetCoordColumn, illegal input value");
			int xCoord = 0;
			// The result is the sum of the widths of the columns before idx. With two columns of
			// 100, GetCoordColumn(1) is 100 and GetCoordColumn(0) is 0.
			for (int i = 0; i < idx; i++)
			{
				Column column = this.Columns[i];
				xCoord += column.Width;
			}
			return xCoord;
		}

		/// <summary>
		/// Retrieve the y coord for the top, left corner of the row
		/// </summary>
		/// <param name="idx">Row index</param>
		/// <returns>y coord value</returns>
		public int GetCoordRow(int idx)
		{
			if (idx < 0 || idx >= this.Rows.Count)
				throw new ApplicationException("Method GetCoordRow, illegal input value");
			int yCoord = 0;
			for (int i = 0; i < idx; i++)
			{
				Row row = rows[i];
				yCoord += row.Height;
			}
			return yCoord;
		}

		/// <summary>
		/// Calculate the row index for the row the 
		/// bottom border of this cell (cell is defined by height, startRow and endRow)
		/// is located in
		/// </summary>
		/// <param name="yLoc">coordinate value in pix</param>
		/// <param name="height">cell height in pix</param>
		/// <returns></returns>
		public int GetEndRow(int yLoc, int height)
		{
			int totTableHeight = 0;
			for (int i = 0; i < Rows.Count; i++)
			{
				totTableHeight += Rows[i].Height;
			}
			// yLoc may equal the full table height; anything outside 0..total height throws.
			if (yLoc < 0 || yLoc > totTableHeight)
				throw new ApplicationException("Method GetEndRow, illegal input value");

			int sum = this.GetHeight(0, 0);
			int prevSum = this.GetHeight(0, 0);
			// The bottom edge is the last pixel inside the cell. With rows 50,50, yLoc 50 and
			// height 50 give 99, which falls in row 1.
			int endRowCoord = yLoc + height - 1;
			int startCoord = 0;
			int retEndRow = 0;
			bool idxFound = false;
			// The search starts at row 1, so a table with a single row always ends in the "row not
			// found" exception. prevSum stays at row 0's height for the whole loop.
			for (int i = 1; i < this.Rows.Count; i++)
			{
				sum += this.GetHeight(i, i);
				startCoord = sum - this.GetHeight(i, i);
				// Coordinates 1..height of row 0 resolve to row 0. Checked first, this branch wins
				// at a shared boundary, so with rows 50,50 a bottom edge of 50 gives row 0.
				if (0 < endRowCoord && endRowCoord <= prevSum)
				{
					retEndRow = 0;
					idxFound = true;
				}
				else if (startCoord <= endRowCoord && endRowCoord <= sum)
				{
					retEndRow = i;
					idxFound = true;
				}
			}
			if (!idxFound)
				throw new ApplicationException("Method GetEndRow, row not found");
			return retEndRow;
		}

		/// <summary>
		/// Calculate the row index for the row the 
		/// top border of this cell (cell is defined by height, startRow and endRow)
		/// is located in
		/// </summary>
		/// <param name="yLoc">Y Coord value in pix</param>
		/// <returns></returns>
		public int GetStartRow(int yLoc)
		{
			int totTableHeight = 0;
			for (int i = 0; i < Rows.Count; i++)
			{
				totTableHeight += Rows[i].Height;
			}
			if (yLoc < 0 || yLoc > totTableHeight)
				throw new ApplicationException("Method GetStartRow, illegal input value");
			int coord = yLoc;
			int sum = this.GetHeight(0, 0);
			int prevSum = this.GetHeight(0, 0);
			int startCoord = 0;
			int retStartRow = 0;
			bool idxFound = false;
			for (int i = 1; i < Rows.Count; i++)
			{
				sum += this.GetHeight(i, i);
				startCoord = sum - this.GetHeight(i, i);
				// Unlike GetEndRow, row 0 here covers 0 up to but not including its height. With
				// rows 50,50, yLoc 50 gives row 1.
				if (0 <= coord && coord < prevSum)
				{
					retStartRow = 0;
					idxFound = true;
				}
				else if (startCoord <= coord && coord <= sum)
				{
					retStartRow = i;
					idxFound = true;
				}
			}
			if (!idxFound)
				throw new ApplicationException("Method GetStartRow, row not found");
			return retStartRow;
		}

		/// <summary>
		/// Calculate the column index for the column the 
		/// right most cell border 
		/// (cell is defined by width, startColumn and endColumn)
		/// is located in
		/// </summary>
		/// <param name="xLoc">Coordinate wth value in pix</param>
		/// <param name="width">Cell width in pix</param>
		/// <returns></returns>
		public int GetEndColumn(int xLoc, int width)
		{
			int totTableWidth = 0;
			for (int i = 0; i < Columns.Count; i++)
			{
				totTableWidth += Columns[i].Width;
			}
			if (xLoc < 0 || xLoc > totTableWidth)
				throw new ApplicationException("Method GetEndColumn, illegal input value");
			int sum = this.GetWidth(0, 0);
			int prevSum = this.GetWidth(0, 0);
			int startCoord = 0;
			int retEndColumn = 0;
			bool idxFound = false;
			int endCoord = xLoc + width - 1;
			for (int i = 1; i < Columns.Count; i++)
			{
				sum += this.GetWidth(i, i);
				startCoord = sum - this.GetWidth(i, i);
				// Same boundary rule as GetEndRow: an end coordinate equal to column 0's width
				// stays in column 0.
				if (0 < endCoord && endCoord <= prevSum)
				{
					retEndColumn = 0;
					idxFound = true;
				}
				else if (startCoord <= endCoord && endCoord <= sum)
				{
					retEndColumn = i;
					idxFound = true;
				}
			}
			if (!idxFound)
				throw new ApplicationException("Method GetEndColumn, column not found");
			return retEndColumn;
		}

		/// <summary>
		/// Calculate the column index for the column the 
		/// left most cell border 
		/// (cell is defined by width, startColumn and endColumn)
		/// is located in
		/// </summary>
		/// <param name="xLoc">Top x-coord</param>
		/// <returns>Column idx</returns>
		public int GetStartColumn(int xLoc)
		{
			int totTableWidth = 0;
			for (int i = 0; i < Columns.Count; i++)
			{
				totTableWidth += Columns[i].Width;
			}
			if (xLoc < 0 || xLoc > totTableWidth)
				throw new ApplicationException("Method GetStartColumn, illegal inpu value");
			int coord = xLoc;
			int sum = this.GetWidth(0, 0);
			int prevSum = this.GetWidth(0, 0);
			int startCoord = 0;
			int retStartColumn = 0;
			bool idxFound = false;

			for (int i = 1; i < Columns.Count; i++)
			{
				sum += this.GetWidth(i, i);
				startCoord = sum - this.GetWidth(i, i);
				// Same rule as GetStartRow: an x equal to column 0's width starts in column 1, and
				// a single-column table throws.
				if (0 <= coord && coord < prevSum)
				{
					retStartColumn = 0;
					idxFound = true;
				}
				else if (startCoord <= coord && coord <= sum)
				{
					retStartColumn = i;
					idxFound = true;
				}
			}
			if (!idxFound)
				throw new ApplicationException("Method GetStartColumn, column not found");
			return retStartColumn;
		}

		/// <summary>
		/// Delete row and update all cell coords for all cells accordingly
		/// </summary>
		/// <param name="row">Row idx</param>
		public void DeleteRow(int row)
		{
			if (row < 0 || row > this.Rows.Count)
				throw new ApplicationException("Method DeleteRow, illegal input value");
			// The row is removed before the ranges are adjusted, so every comparison below is
			// against the index the row had before removal.
			this.Rows.RemoveAt(row); // runs validation and change checks
			int topRow, bottomRow, leftColumn;
			int rightColumn = 0;
			ArrayList maxAtBottomColumnPremises = new ArrayList();
			for (int i = 0; i < RowPremises.Count; i++)
			{
				Premise premise = RowPremises[i];
				topRow = premise.CellRange.StartRow;
				bottomRow = premise.CellRange.EndRow;
				// Ranges below the deleted row move up by one. A range that reaches the row loses
				// one row at its bottom. Both tests use the original values.
				if (topRow > row)
				{
					premise.CellRange.StartRow = topRow - 1;
				}
				if (bottomRow >= row)
				{
					premise.CellRange.EndRow = bottomRow - 1;
				}
				// A range lying only on the deleted row is dropped. i is stepped back so the
				// element shifted into slot i is not skipped.
				if (topRow == row && bottomRow == row)
				{
					this.RowPremises.RemoveAt(i);
					i--;
				}
			}
			for (int i = 0; i < this.ColumnPremises.Count; i++)
			{
				Premise premise = this.ColumnPremises[i];
				topRow = premise.CellRange.StartRow;
				bottomRow = premise.CellRange.EndRow;
				if (topRow > row)
				{
					premise.CellRange.StartRow = topRow - 1;
				}
				if (bottomRow >= row)
				{
					premise.CellRange.EndRow = bottomRow - 1;
				}
				if (topRow == row && bottomRow == row)
				{
					this.ColumnPremises.RemoveAt(i);
					i--;
				}
			}
			for (int i = 0; i < this.TextPanels.Count; i++)
			{
				CellRange cellRange = this.TextPanels[i];
				topRow = cellRange.StartRow;
				bottomRow = cellRange.EndRow;
				if (topRow > row)
				{
					cellRange.StartRow = topRow - 1;
				}
				if (bottomRow >= row)
				{
					cellRange.EndRow = bottomRow - 1;
				}
				if (topRow == row && bottomRow == row)
				{
					this.TextPanels.RemoveAt(i);
					i--;
				}
			}
			for (int i = 0; i < this.CellRules.Count; i++)
			{
				CellRule cellRule = this.CellRules[i];
				topRow = cellRule.CellRange.StartRow;
				bottomRow = cellRule.CellRange.EndRow;
				if (topRow > row)
				{
					cellRule.CellRange.StartRow = topRow - 1;
				}
				if (bottomRow >= row)
				{
					cellRule.CellRange.EndRow = bottomRow - 1;
				}
				if (topRow == row && bottomRow == row)
				{
					this.CellRules.RemoveAt(i);
					i--;
				}
			}
			// find all premises on last row
			int tmpMaxRow = 0;
			// The lowest row reached by any column premise marks the bottom of the premise header.
			for (int i = 0; i < this.ColumnPremises.Count; i++)
			{
				Premise premise = this.ColumnPremises[i];
				topRow = premise.CellRange.StartRow;
				bottomRow = premise.CellRange.EndRow;
				if (bottomRow > tmpMaxRow)
				{
					tmpMaxRow = bottomRow;
				}
			}
			for (int i = 0; i < this.ColumnPremises.Count; i++)
			{
				Premise premise = this.ColumnPremises[i];
				topRow = premise.CellRange.StartRow;
				bottomRow = premise.CellRange.EndRow;
				if (tmpMaxRow == bottomRow)
				{
					maxAtBottomColumnPremises.Add(premise);
				}
			}

			//Delete all empty rows on the end of the table;
			if (tmpMaxRow <= row)
			{
				for (int i = 0; i < maxAtBottomColumnPremises.Count; i++)
				{
					Premise columnPremise = (Premise)maxAtBottomColumnPremises[i];

					leftColumn = columnPremise.CellRange.StartColumn;
					rightColumn = columnPremise.CellRange.EndColumn;
					while (rightColumn > leftColumn)
					{
						this.DeleteColumn(rightColumn);
						// The end column is read again after each deletion because DeleteColumn
						// has just shrunk this premise.
						rightColumn = columnPremise.CellRange.EndColumn;
					}
				}
			}
			Touch();
		}

		/// <summary>
		/// Delete Column and update all cells
		/// </summary>
		/// <param name="column">Column idx</param>
		public void DeleteColumn(int column)
		{
			if (column < 0 || column > this.Columns.Count)
				throw new ApplicationException("Method DeleteColumn, illegal inpu value");
			// The same scheme as DeleteRow with rows and columns swapped. The variables topRow and
			// bottomRow hold column indexes here.
			this.Columns.RemoveAt(column);   // run validation, check for changes methods
			int topRow, bottomRow, leftColumn;
			int rightColumn = 0;
			ArrayList maxAtEndColumnPremises = new ArrayList();
			for (int i = 0; i < this.ColumnPremises.Count; i++)
			{
				Premise premise = this.ColumnPremises[i];
				topRow = premise.CellRange.StartColumn;
				bottomRow = premise.CellRange.EndColumn;
				if (topRow > column)
				{
					premise.CellRange.StartColumn = topRow - 1;
				}
				if (bottomRow >= column)
				{
					premise.CellRange.EndColumn = bottomRow - 1;
				}
				if (topRow == column && bottomRow == column)
				{
					this.ColumnPremises.RemoveAt(i);
					i--;
				}
			}
			for (int i = 0; i < this.RowPremises.Count; i++)
			{
				Premise premise = this.RowPremises[i];
				topRow = premise.CellRange.StartColumn;
				bottomRow = premise.CellRange.EndColumn;
				if (topRow > column)
				{
					premise.CellRange.StartColumn = topRow - 1;
				}
				if (bottomRow >= column)
				{
					premise.CellRange.EndColumn = bottomRow - 1;
				}
				if (topRow == column && bottomRow == column)
				{
					this.RowPremises.RemoveAt(i);
					i--;
				}
			}
			for (int i = 0; i < this.TextPanels.Count; i++)
			{
				CellRange cellRange = this.TextPanels[i];
				topRow = cellRange.StartColumn;
				bottomRow = cellRange.EndColumn;
				if (topRow > column)
				{
					cellRange.StartColumn = topRow - 1;
				}
				if (bottomRow >= column)
				{
					cellRange.EndColumn = bottomRow - 1;
				}
				if (topRow == column && bottomRow == column)
				{
					this.TextPanels.RemoveAt(i);
					i--;
				}
			}
			for (int i = 0; i < this.CellRules.Count; i++)
			{
				CellRule cellRule = this.CellRules[i];
				topRow = cellRule.CellRange.StartColumn;
				bottomRow = cellRule.CellRange.EndColumn;
				if (topRow > column)
				{
					cellRule.CellRange.StartColumn = topRow - 1;
				}
				if (bottomRow >= column)
				{
					cellRule.CellRange.EndColumn = bottomRow - 1;
				}
				if (topRow == column && bottomRow == column)
				{
					this.CellRules.RemoveAt(i);
					i--;
				}
			}
			// This mirrors DeleteRow's trailing cleanup: row premises reaching the right-most
			// column are cut back to a single row with DeleteRow.
			int tmpMaxColumn = 0;
			// find all premises on last Column
			for (int i = 0; i < this.RowPremises.Count; i++)
			{
				Premise premise = this.RowPremises[i];
				topRow = premise.CellRange.StartColumn;
				bottomRow = premise.CellRange.EndColumn;
				if (bottomRow > tmpMaxColumn)
				{
					tmpMaxColumn = bottomRow;
				}
			}
			for (int i = 0; i < this.RowPremises.Count; i++)
			{
				Premise premise = this.RowPremises[i];
				topRow = premise.CellRange.StartColumn;
				bottomRow = premise.CellRange.EndColumn;
				if (bottomRow == tmpMaxColumn)
				{
					maxAtEndColumnPremises.Add(premise);
				}
			}

			//Delete all empty Columns on the end of the table;
			if (tmpMaxColumn <= column)
			{
				for (int i = 0; i < maxAtEndColumnPremises.Count; i++)
				{
					Premise rowPremise = (Premise)maxAtEndColumnPremises[i];

					leftColumn = rowPremise.CellRange.StartRow;
					rightColumn = rowPremise.CellRange.EndRow;
					while (rightColumn > leftColumn)
					{
						this.DeleteRow(rightColumn);
						rightColumn = rowPremise.CellRange.EndRow;
					}
				}
			}
			Touch();
		}
		/// <summary>
		/// Split a row into 2. before or after marked row
		/// </summary>
		/// <param name="startRow">Index</param>
		/// <param name="endRow">Index</param>
		/// <param name="startColumn">Index</param>
		/// <param name="endColumn">Index</param>
		/// <param name="splitBefore">Split before this row, if false then split after this row</param>
		public void SplitRow(int startRow, int endRow, int startColumn, int endColumn, bool splitBefore)
		{
			// endRow may equal Rows.Count. That only passes if GetHeight below accepts it, and
			// GetHeight throws for it.
			if (startRow >= this.Rows.Count
					|| startRow < 0
					|| endRow < startRow
					|| endRow > this.Rows.Count
					|| startColumn >= this.Columns.Count
					|| startColumn < 0
					|| endColumn < startColumn
					|| endColumn >= this.Columns.Count)
				throw new ApplicationException("Method SplitRow, illegal input values");
			// The new row gets the combined height of the whole selected range. With two 50-pixel
			// rows selected it is 100.
			int newRowHeight = this.GetHeight(startRow, endRow);
			// Both splitting methods first create a new row that is a copy of the old 
			// and then adds/subtracts cell ranges to make it the right
			// dimensions
			if (splitBefore)
			{
				// Split before this row
				this.Rows.Insert(startRow, new Row(newRowHeight, this));

			}
			else
			{
				// Split after this row
				this.Rows.Insert(endRow + 1, new Row(newRowHeight, this));
			}
			// Then expand or contract
			// Find out what type of cell was "dragged", don't have the interface to do this
			// with cell coords passed in so visit all cell collections and determine type
			int start, end, col, pos = 0;
			// The range passed in must exactly match a row premise, column premise or text panel,
			// searched in that order. Cell rules are never matched, so a cell-rule range throws.
			CellType senderCellType = CellType.None;
			for (int i = 0; i < this.RowPremises.Count; i++)
			{
				Premise rowPremise = this.RowPremises[i];
				start = rowPremise.CellRange.StartRow;
				end = rowPremise.CellRange.EndRow;
				col = rowPremise.CellRange.StartColumn;
				pos = rowPremise.CellRange.EndColumn;
				if ((start == startRow) && (end == endRow)
					&& (col == startColumn) && (pos == endColumn))
				{
					senderCellType = CellType.RowPremise;
					break;
				}
			}
			if (senderCellType == CellType.None)
			{
				for (int i = 0; i < this.ColumnPremises.Count; i++)
				{
					Premise columnPremise = this.ColumnPremises[i];
					start = columnPremise.CellRange.StartRow;
					end = columnPremise.CellRange.EndRow;
					col = columnPremise.CellRange.StartColumn;
					pos = columnPremise.CellRange.EndColumn;
					if ((start == startRow) && (end == endRow)
						&& (col == startColumn) && (pos == endColumn))
					{
						senderCellType = CellType.ColumnPremise;
						break;
					}
				}
			}
			if (senderCellType == CellType.None)
			{
				for (int i = 0; i < this.TextPanels.Count; i++)
				{
					CellRange cellRange = this.TextPanels[i];
					start = cellRange.StartRow;
					end = cellRange.EndRow;
					col = cellRange.StartColumn;
					pos = cellRange.EndColumn;
					if ((start == startRow) && (end == endRow)
						&& (col == startColumn) && (pos == endColumn))
					{
						senderCellType = CellType.Text;
						break;
					}
				}
			}
			if (senderCellType == CellType.None)
				throw new ApplicationException("Method SplitRow, Could not find sender");
			// Then iterate over all Row premises and find overlaps
			int cellRangesLength = this.RowPremises.Count;
			for (int i = 0; i < cellRangesLength; i++)
			{
				Premise rowPremise = this.RowPremises[i];
				this.UpdateCellRangeAfterRowSplitting(rowPremise.CellRange, CellType.RowPremise, startColumn
						, endColumn, startRow, endRow, splitBefore, senderCellType);
			}
			cellRangesLength = this.ColumnPremises.Count;
			for (int i = 0; i < cellRangesLength; i++)
			{
				Premise columnPremise = this.ColumnPremises[i];
				this.UpdateCellRangeAfterRowSplitting(columnPremise.CellRange, CellType.ColumnPremise, startColumn
						, endColumn, startRow, endRow, splitBefore, senderCellType);
			}
			cellRangesLength = this.TextPanels.Count;
			for (int i = 0; i < cellRangesLength; i++)
			{
				CellRange textPanel = this.TextPanels[i];
				this.UpdateCellRangeAfterRowSplitting(textPanel, CellType.Text, startColumn, endColumn
						, startRow, endRow, splitBefore, senderCellType);
			}
			cellRangesLength = this.CellRules.Count;
			for (int i = 0; i < cellRangesLength; i++)
			{
				CellRule cellRule = this.CellRules[i];
				this.UpdateCellRangeAfterRowSplitting(cellRule.CellRange, CellType.ResultAction, startColumn
						, endColumn, startRow, endRow, splitBefore, senderCellType);
			}
			Touch();
		}

		/// <summary>
		/// Split a column into 2 before or after specified column
		/// </summary>
		/// <param name="startRow">Index</param>
		/// <param name="endRow">Index</param>
		/// <param name="startColumn">Index</param>
		/// <param name="endColumn">Index</param>
		/// <param name="splitBefore">Split before this column, if false then split after this column</param>
		public void SplitColumn(int startRow, int endRow, int startColumn, int endColumn, bool splitBefore)
		{
			if (startRow >= this.Rows.Count
					|| startRow < 0
					|| endRow < startRow
					|| endRow > this.Rows.Count
					|| startColumn >= this.Columns.Count
					|| startColumn < 0
					|| endColumn < startColumn
					|| endColumn >= this.Columns.Count)
				throw new ApplicationException("Method SplitRow, illegal input values");
			// The new column takes the combined width of the selected columns; the new column is
			// inserted before the loops adjust the indexes.
			int newColumnWidth = this.GetWidth(startColumn, endColumn);
			// Both splitting methods first create a new column that is a copy of the old 
			// and then adds/subtracts cell ranges to make it the right
			// dimensions
			if (splitBefore)
			{
				// Split before this row
				this.Columns.Insert(startColumn, new Column(newColumnWidth, this));

			}
			else
			{
				// Split after this row
				this.Columns.Insert(endColumn + 1, new Column(newColumnWidth, this));
			}
			// Then expand or contract
			// Find out what type of cell was "dragged", don't have the interface to do this
			// with cell coords passed in so visit all cell collections and determine type
			int start, end, row, pos = 0;
			CellType senderCellType = CellType.None;
			for (int i = 0; i < this.RowPremises.Count; i++)
			{
				Premise rowPremise = this.RowPremises[i];
				start = rowPremise.CellRange.StartRow;
				end = rowPremise.CellRange.EndRow;
				row = rowPremise.CellRange.StartColumn;
				pos = rowPremise.CellRange.EndColumn;
				if ((start == startRow) && (end == endRow)
					&& (row == startColumn) && (pos == endColumn))
				{
					senderCellType = CellType.RowPremise;
					break;
				}
			}
			if (senderCellType == CellType.None)
			{
				for (int i = 0; i < this.ColumnPremises.Count; i++)
				{
					Premise columnPremise = this.ColumnPremises[i];
					start = columnPremise.CellRange.StartRow;
					end = columnPremise.CellRange.EndRow;
					row = columnPremise.CellRange.StartColumn;
					pos = columnPremise.CellRange.EndColumn;
					if ((start == startRow) && (end == endRow)
						&& (row == startColumn) && (pos == endColumn))
					{
						senderCellType = CellType.ColumnPremise;
						break;
					}
				}
			}
			if (senderCellType == CellType.None)
			{
				for (int i = 0; i < this.TextPanels.Count; i++)
				{
					CellRange textPanel = this.TextPanels[i];
					start = textPanel.StartRow;
					end = textPanel.EndRow;
					row = textPanel.StartColumn;
					pos = textPanel.EndColumn;
					if ((start == startRow) && (end == endRow)
						&& (row == startColumn) && (pos == endColumn))
					{
						senderCellType = CellType.Text;
						break;
					}
				}
			}
			if (senderCellType == CellType.None)
				throw new ApplicationException("Method SplitColumn, could not find sender");
			// Then iterate over all Row premises and find overlaps
			int cellRangesLength = this.RowPremises.Count;
			for (int i = 0; i < cellRangesLength; i++)
			{
				Premise rowPremise = this.RowPremises[i];
				this.UpdateCellRangeAfterColumnSplitting(rowPremise.CellRange, CellType.RowPremise, startColumn
						, endColumn, startRow, endRow, splitBefore, senderCellType);
			}
			cellRangesLength = this.ColumnPremises.Count;
			for (int i = 0; i < cellRangesLength; i++)
			{
				Premise columnPremise = this.ColumnPremises[i];
				this.UpdateCellRangeAfterColumnSplitting(columnPremise.CellRange, CellType.ColumnPremise, startColumn
						, endColumn, startRow, endRow, splitBefore, senderCellType);
			}
			cellRangesLength = this.TextPanels.Count;
			for (int i = 0; i < cellRangesLength; i++)
			{
				CellRange textPanel = this.TextPanels[i];
				this.UpdateCellRangeAfterColumnSplitting(textPanel, CellType.Text, startColumn, endColumn
						, startRow, endRow, splitBefore, senderCellType);
			}
			cellRangesLength = this.CellRules.Count;
			for (int i = 0; i < cellRangesLength; i++)
			{
				CellRule cellRule = this.CellRules[i];
				this.UpdateCellRangeAfterColumnSplitting(cellRule.CellRange, CellType.ResultAction, startColumn
						, endColumn, startRow, endRow, splitBefore, senderCellType);
			}
			Touch();
		}


		/*
	 * Type of cell
	 */
		private enum CellType
		{
			/// <summary>
			/// None
			/// </summary>
			None = 0,
			/// <summary>
			/// Row premise
			/// </summary>
			RowPremise,
			/// <summary>
			/// Column premise
			/// </summary>
			ColumnPremise,
			/// <summary>
			/// Result action
			/// </summary>
			ResultAction,
			/// <summary>
			/// Text
			/// </summary>
			Text
		};

		/// <summary>
		/// Update a cell range after table has been "stretch", i.e.
		/// splitted after/before a certain row
		/// </summary>
		/// <param name="cellRange">CellRange</param>
		/// <param name="cellType">Cell type</param>
		/// <param name="splitStartCol">Split start column</param>
		/// <param name="splitEndCol">Split end column</param>
		/// <param name="splitStartRow">Split start row</param>
		/// <param name="splitEndRow">Split end row</param>
		/// <param name="splitBefore">Determine if row split was done before or after selected row</param>
		/// <param name="senderCellType">Determine if RowPremise, ColumnPremise, Action or TextPanel</param>
		private void UpdateCellRangeAfterRowSplitting(CellRange cellRange, CellType cellType
				, int splitStartCol, int splitEndCol, int splitStartRow
				, int splitEndRow, bool splitBefore, CellType senderCellType)
		{
			int cellRangeStartRow = cellRange.StartRow;
			int cellRangeEndRow = cellRange.EndRow;

			int cellRangeStartColumn = cellRange.StartColumn;
			int cellRangeEndColumn = cellRange.EndColumn;

			if (splitBefore)
			{
				// Take a good look at the overlapping cells to determine right dimension
				if (cellRangeStartRow == splitStartRow)
				{
					// With a split before, a range starting on the split row moves down only if it
					// starts at or right of the split's first column. Ranges to its left grow
					// downward instead through the EndRow step below.
					if (cellRangeStartColumn >= splitStartCol)
						cellRange.StartRow += 1;
				}
				else if (cellRangeStartRow > splitStartRow)
				{
					cellRange.StartRow += 1;
				}
				if (cellRangeEndRow >= splitStartRow)
				{
					// Every range that reaches the split row gains one row, so spans across the
					// insertion point stay contiguous.
					cellRange.EndRow += 1;
				}
			}
			else
			{
				// Split after, take a good look at the overlapping cells to determine right dimension
				if (cellRangeStartRow > splitEndRow)
				{
					cellRange.StartRow += 1;
				}
				if (cellRangeEndRow == splitEndRow)
				{
					// With a split after, a range ending on the split row grows into the new row
					// only if it starts left of the split's columns. Otherwise a new one-row range
					// may be added below it.
					if (cellRangeStartColumn < splitStartCol)
						cellRange.EndRow += 1;
				}
				else if (cellRangeEndRow > splitEndRow)
				{
					cellRange.EndRow += 1;
				}
			}
			// Then find any cell ranges that was splittered, i.e. create 
			// new entities that represent that area
			if (cellType == CellType.RowPremise && senderCellType == CellType.RowPremise)
			{
				if (splitBefore)
				{
					if (cellRangeStartRow == splitStartRow)
					{
						if (cellRangeStartColumn >= splitStartCol)
						{
							this.RowPremises.Add(new Premise(cellRangeStartColumn, cellRangeEndColumn, splitStartRow, splitStartRow, this));
						}
					}
				}
				else
				{
					if (splitEndRow == cellRangeEndRow)
					{
						if (splitEndCol <= cellRangeEndColumn)
						{
							this.RowPremises.Add(new Premise(cellRangeStartColumn, cellRangeEndColumn, splitEndRow + 1, splitEndRow + 1, this));
						}
					}
				}
			}
			else if (cellType == CellType.ColumnPremise)
			{
				// Possible overlaps created by row coord change, will nt affect the parsing of the table slighest
				if (senderCellType == CellType.ColumnPremise || senderCellType == CellType.Text)
				{
					if (splitBefore)
					{
						if (cellRangeStartRow == splitStartRow)
						{
							if (cellRangeStartColumn >= splitStartCol)
							{
								this.ColumnPremises.Add(new Premise(cellRangeStartColumn, cellRangeEndColumn, splitStartRow, splitStartRow, this));
							}
						}
					}
					else
					{
						if (splitEndRow == cellRangeEndRow)
						{
							if (splitEndCol <= cellRangeEndColumn)
							{
								this.ColumnPremises.Add(new Premise(cellRangeStartColumn, cellRangeEndColumn, splitEndRow + 1, splitEndRow + 1, this));
							}
						}
					}
				}
			}
			else if (cellType == CellType.Text && senderCellType == CellType.Text)
			{
				if (splitBefore)
				{
					if (cellRangeStartRow == splitStartRow)
					{
						if (cellRangeStartColumn >= splitStartCol)
						{
							this.TextPanels.Add(new CellRange(cellRangeStartColumn, cellRangeEndColumn, splitStartRow, splitStartRow, this));
						}
					}
				}
				else
				{
					if (splitEndRow == cellRangeEndRow)
					{
						if (splitEndCol <= cellRangeEndColumn)
						{
							this.TextPanels.Add(new CellRange(cellRangeStartColumn, cellRangeEndColumn, splitEndRow + 1, splitEndRow + 1, this));
						}
					}
				}
			}
			else if (cellType == CellType.ResultAction && senderCellType == CellType.RowPremise)
			{
				if (splitBefore)
				{
					if (cellRangeStartRow == splitStartRow)
					{
						if (cellRangeStartColumn >= splitStartCol)
						{
							this.CellRules.Add(new CellRule(cellRangeStartColumn, cellRangeEndColumn, splitStartRow, splitStartRow, this));
						}
					}
				}
				else
				{
					if (splitEndRow == cellRangeEndRow)
					{
						// For a split after, a cell rule ending on the split row gets a copy on
						// the new row whatever its columns are.
						this.CellRules.Add(new CellRule(cellRangeStartColumn, cellRangeEndColumn, splitEndRow + 1, splitEndRow + 1, this));
					}
				}
			}
		}

		/// <summary>
		/// Update a cell range after table has been "stretch", i.e.
		/// splitted after/before a certain column.
		/// </summary>
		/// <param name="cellRange">CellRange</param>
		/// <param name="cellType">Cell type</param>
		/// <param name="splitStartCol">Split start column</param>
		/// <param name="splitEndCol">Split end column</param>
		/// <param name="splitStartRow">Split start row</param>
		/// <param name="splitEndRow">Split end row</param>
		/// <param name="splitBefore">Determine if column split was done before or after selected column</param>
		/// <param name="senderCellType">Determine if RowPremise, ColumnPremise, Action or TextPanel</param>
		private void UpdateCellRangeAfterColumnSplitting(CellRange cellRange, CellType cellType
				, int splitStartCol, int splitEndCol, int splitStartRow
				, int splitEndRow, bool splitBefore, CellType senderCellType)
		{
			int cellRangeStartRow = cellRange.StartRow;
			int cellRangeEndRow = cellRange.EndRow;

			int cellRangeStartColumn = cellRange.StartColumn;
			int cellRangeEndColumn = cellRange.EndColumn;

			if (splitBefore)
			{
				// Take a good look at the overlapping cells to determine right dimension
				if (cellRangeStartColumn == splitStartCol)
				{
					// This is the column counterpart of the row case: with a split before, a range
					// at the split column shifts right only if it starts at or below the split's
					// first row.
					if (cellRangeStartRow >= splitStartRow)
						cellRange.StartColumn += 1;
				}
				else if (cellRangeStartColumn > splitStartCol)
				{
					cellRange.StartColumn += 1;
				}
				if (cellRangeEndColumn >= splitStartCol)
				{
					cellRange.EndColumn += 1;
				}
			}
			else
			{
				// Split after, take a good look at the overlapping cells to determine right dimension
				if (cellRangeStartColumn > splitEndCol)
				{
					cellRange.StartColumn += 1;
				}
				if (cellRangeEndColumn == splitEndCol)
				{
					// With a split after, a range ending at the split column widens only if it
					// starts above the split's rows.
					if (cellRangeStartRow < splitStartRow)
						cellRange.EndColumn += 1;
				}
				else if (cellRangeEndColumn > splitEndCol)
				{
					cellRange.EndColumn += 1;
				}
			}
			// Then find any cell ranges that was splittered, i.e. create 
			// new entities that represent that area
			if (cellType == CellType.RowPremise)
			{
				// Possible overlaps created by row coord change, will not affect the parsing of the table slighest
				if (senderCellType == CellType.RowPremise || senderCellType == CellType.Text)
				{
					if (splitBefore)
					{
						if (cellRangeStartColumn == splitStartCol)
						{
							if (cellRangeStartRow >= splitStartRow)
							{
								this.RowPremises.Add(new Premise(splitStartCol, splitStartCol, cellRangeStartRow, cellRangeEndRow, this));
							}
						}
					}
					else
					{
						if (splitEndCol == cellRangeEndColumn)
						{
							if (splitEndRow <= cellRangeEndRow)
							{
								this.RowPremises.Add(new Premise(splitEndCol + 1, splitEndCol + 1, cellRangeStartRow, cellRangeEndRow, this));
							}
						}
					}
				}
			}
			else if (cellType == CellType.ColumnPremise)
			{
				if (senderCellType == CellType.ColumnPremise)
				{
					if (splitBefore)
					{
						if (cellRangeStartColumn == splitStartCol)
						{
							if (cellRangeStartRow >= splitStartRow)
							{
								this.ColumnPremises.Add(new Premise(splitStartCol, splitStartCol, cellRangeStartRow, cellRangeEndRow, this));
							}
						}
					}
					else
					{
						if (splitEndCol == cellRangeEndColumn
							&& splitEndRow <= cellRangeEndRow)
						{
							this.ColumnPremises.Add(new Premise(splitEndCol + 1, splitEndCol + 1, cellRangeStartRow, cellRangeEndRow, this));
						}
					}
				}
			}
			else if (cellType == CellType.Text && senderCellType == CellType.Text)
			{
				if (splitBefore)
				{
					if (cellRangeStartColumn == splitStartCol)
					{
						if (cellRangeStartRow >= splitStartRow)
						{
							this.TextPanels.Add(new CellRange(splitStartCol, splitStartCol, cellRangeStartRow, cellRangeEndRow, this));
						}
					}
				}
				else
				{
					if (splitEndCol == cellRangeEndColumn
						&& splitEndRow <= cellRangeEndRow)
					{
						this.TextPanels.Add(new CellRange(splitEndCol + 1, splitEndCol + 1, cellRangeStartRow, cellRangeEndRow, this));
					}
				}
			}
			else if (cellType == CellType.ResultAction && senderCellType == CellType.ColumnPremise)
			{
				if (splitBefore)
				{
					if (cellRangeStartColumn == splitStartCol)
					{
						if (cellRangeStartRow >= splitStartRow)
						{
							this.CellRules.Add(new CellRule(splitStartCol, splitStartCol, cellRangeStartRow, cellRangeEndRow, this));
						}
					}
				}
				else
				{
					if (splitEndCol == cellRangeEndColumn)
					{
						this.CellRules.Add(new CellRule(splitEndCol + 1, splitEndCol + 1, cellRangeStartRow, cellRangeEndRow, this));
					}
				}
			}
		}

		private void _InitializeRevisionDependentCaches()
		{
			// Assumes that the BaselineTable has already been created and initialized
			this._NewTable();
			// The variables dictionary is created only after the default layout, because
			// Initialize does not touch variables.
			this._variables = new Dictionary<string, Vardec>();
		}

		private void _NewTable()
		{
			this.RowPremises.Clear();
			this.ColumnPremises.Clear();
			this.CellRules.Clear();

			this.TextPanels.Clear();

			this.Rows.Clear();
			this.Columns.Clear();

			// This rebuilds the default 2x2 layout; unlike _Reset, the table does not stay empty.
			this.Initialize();
		}

		/// <summary>
		/// Save the table in an xal ready xml document
		/// </summary>
		/// <param name="strFileName">Directory and file name for the file</param>
		/// <param name="errorMsg">Contains file writing error message, an empty string if no error occurred</param>
		/// <returns>True if file was saved</returns>
		public bool SaveAsXML(string strFileName, out string errorMsg)
		{
			return this.Save(strFileName, out errorMsg);
		}

		private bool Save(string filename, out string errorMsg)
		{
			// Format the content of the Table and write it to given file name

			bool success = true;
			errorMsg = String.Empty;
			try
			{
				XmlWriterSettings xmlSettings = new XmlWriterSettings();
				xmlSettings.Indent = true;
				xmlSettings.IndentChars = "    ";
				// XmlWriter.Create opens the file, so an unwritable path throws inside the try.
				// The message goes back through errorMsg, and success is false.
				using (XmlWriter xmlW = XmlWriter.Create(filename, xmlSettings))
				{
					this.WriteXML(xmlW);
					xmlW.Flush();
					xmlW.Close();
				}
			}

			catch (Exception e)
			{
				errorMsg = e.Message;
				success = false;
			}

			// The table is marked clean and the saved event is raised only if the whole write
			// succeeded.
			if (success)
			{
				// Mark table buffer as unchanged--up to date with disk
				this._ClearDirtyFlag();

				// Notify the listener that this table has been saved.
				this.Fire_TableModifiedEvent(TableEventTypes.TableSaved);
			}

			return success;
		}

		internal void WriteXML(XmlWriter writer)
		{
			writer.WriteStartDocument();
			writer.WriteStartElement(xmlTagTable);
			writer.WriteAttributeString("id", this._id);
			writer.WriteAttributeString("name", this._tableName);
			// Only JavaScript is written as "js". The reader ignores any other value, so
			// SystemLinq is the default on both sides.
			if(this.ExpressionSyntax == ExpressionType.JavaScript) // Syntax is System.Linq by default, don't write
				writer.WriteAttributeString("expressionsyntax", "js");
			_WriteRevisions(writer);
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		internal void SaveTableObjectsToXml(XmlWriter writer)
		{
			if (this._consequent != null)
				this._consequent.WriteXML(writer);

			writer.WriteStartElement("Variables");
			foreach (Vardec v in this.Variables.Values)
			{
				v.WriteXML(writer);
			}
			writer.WriteEndElement();

			writer.WriteStartElement("Premises");
			writer.WriteStartElement("RowPremises");
			// Write a list of row premise cells
			foreach (Premise rowPremise in this.RowPremises)
			{
				rowPremise.WriteXML(writer);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("ColumnPremises");
			foreach (Premise colPremise in this.ColumnPremises)
			{
				colPremise.WriteXML(writer);
			}
			writer.WriteEndElement();
			writer.WriteEndElement();

			writer.WriteStartElement("CellRules");
			foreach (CellRule cellRule in this.CellRules)
			{
				cellRule.WriteXML(writer);
			}
			writer.WriteEndElement();

			writer.WriteStartElement("TextPanels");
				{
					// Write a list of text panel cells
					CellRange textPanel;
					for (int i = 0; i < this.TextPanels.Count; i++)
					{
						writer.WriteStartElement("TextPanel");
						textPanel = this.TextPanels[i];
						textPanel.WriteXML(writer);
						writer.WriteEndElement();
					}
				}
			writer.WriteEndElement();

			writer.WriteStartElement("Rows");
			{
				// Write a list of rows
				Row row;
				for (int i = 0; i < this.Rows.Count; i++)
				{
					row = this.Rows[i];
					row.WriteXML(writer);
				}
			}
			writer.WriteEndElement();
			writer.WriteStartElement("Columns");
			{
				// Write a list of columns
				Column column;
				for (int i = 0; i < this.Columns.Count; i++)
				{
					column = this.Columns[i];
					column.WriteXML(writer);
				}
			}

			writer.WriteEndElement();

		}

		private void _WriteRevisions(XmlWriter writer)
		{
            foreach (IRevision<Table> revision in Revisions)
            {   
                // write the revision to the xml document b-12703                 
                writer.WriteStartElement("revision");
                // revno is written from the revision id, but loading reassigns revisions by
                // document order and does not read revno.
                writer.WriteAttributeString("revno", revision.Id.ToString());
                _WriteRevision(revision, writer);
                writer.WriteEndElement();
            }
		}

		private void _WriteRevision(IRevision<Table> rev, XmlWriter writer)
		{
            writer.WriteElementString("description", rev.Description);
            foreach (RevisionObject<Table> ro in rev.RevisionObjects)
            {
                ro.WriteXML(writer);
            }
		}

		/// <summary>
		/// Ensure the XML content of the file is compliant with the RuleTable.xsd schema
		/// </summary>
		/// <param name="fileName">File to load and test</param>
		/// <param name="validationMsg">Output parameter populated with validation failure messages, if any</param>
		/// <returns>True if the file's table is compliant</returns>
		public static bool ValidateXML(string fileName, out string validationMsg)
		{
			bool ret = true;
			validationMsg = string.Empty;

			XmlDocument docFile = new XmlDocument();
			docFile.Load(fileName);

			// Confirm root element is either Table or rev
			foreach (XmlNode tableOrXmlDecl in docFile.ChildNodes)
			{
				if (string.Compare(tableOrXmlDecl.Name, "xml", true) != 0
						&& string.Compare(tableOrXmlDecl.Name, "Table", true) != 0
						&& string.Compare(tableOrXmlDecl.Name, 
							Table.xmlTagTable, true) != 0)
				{
					ret = false;
					validationMsg = string.Format("Unknown table XML. Unable to load root element type '{0}'", tableOrXmlDecl.Name);
				}
			}

			if (ret)
			{
				XmlNode tableXml = docFile.DocumentElement;

				// Only the current format goes on to schema validation; an older "Table" root
				// passes on the root-name check alone.
				if (tableXml.Name == Table.xmlTagTable)
				{
					ret = RuleTableValidator.ValidateXML(fileName, out validationMsg);
				}
			}

			return ret;
		}

		/// <summary>
		/// Convert all expressions of predicates and actions in the current table 
		/// from one syntax to another.
		/// </summary>
		/// <param name="newSyntax">Syntax objects to convert expressions into</param>
		public void ConvertTo(ExpressionType newSyntax)
		{
			if (this.ExpressionSyntax == newSyntax)
				return;

			foreach (Premise row in this.RowPremises)
			{
				row.ConvertTo(newSyntax);
			}

			// Convert the columns
			foreach (Premise column in this.ColumnPremises)
			{
				column.ConvertTo(newSyntax);
			}

			// Convert actions
			foreach (CellRule cell in this.CellRules)
			{
				cell.ConvertTo(newSyntax);
			}

			// Switch the syntax flag
			this.ExpressionSyntax = newSyntax;

			Touch();
		}

		/// <summary>
		/// Load the file as xml and recreate the cell contents
		/// </summary>
		/// <param name="strFileName">File name including path</param>
		internal void OpenXML(string strFileName)
		{
			// Load the file as xml
			XmlDocument docTable = new XmlDocument();
			docTable.Load(strFileName);

			// Recreate the cell objects and put 'em in their proper places for this table
			try
			{
				this.OpenXML(docTable);
			}
			catch (Exception e)
			{
				throw new ApplicationException(string.Format("Unable to load table from file {0}. Details: {1}", strFileName, e.Message), e);
			}
		}

		internal void OpenXML(XmlDocument docTable)
		{
			// Clear any existing cell object
			this._Reset();

			try
			{
				XmlNode tableXml = docTable.FirstChild;

				// A "Table" root marks the older flat format, which _LoadOldXML reads into the
				// baseline revision; any other root goes to _LoadFromXml, which insists on
				// xmlTagTable.
				if (tableXml.Name == "Table")
				{
					// OLD: Original content c. 2006-2007
					_LoadOldXML(docTable);
				}
				else
				{
					this._LoadFromXml(docTable);
				}

                // Loading can create several revisions, so the table is synced to the newest one
                // before it is validated. Validate(true) runs the validator even if the cached
                // flag says nothing changed.
                CurrentRevision = LatestRevision; // default to latest revision b-12633
                // Only validate the new file once
                Validate(true);
			}
			catch (Exception e)
			{
				throw new ApplicationException(string.Format("Unable to load table from XML document. Details: {0}", e.Message), e);
			}
		}

		private void _LoadFromXml(XmlDocument docTable)
		{
			// Does not confirm correct document schema

			XmlNode tableRoot = docTable.DocumentElement;
			if (tableRoot.Name != xmlTagTable)
			{
				throw new ApplicationException(string.Format("Unknown table XML. Unable to load root element type {0}", 
						tableRoot.Name));
			}

			// Parse table attributes
			XmlNode attribute = tableRoot.Attributes.GetNamedItem("id");
			if (attribute != null)
			{
				this._id = attribute.Value;
			}

			attribute = tableRoot.Attributes.GetNamedItem("name");
			if (attribute != null)
			{
				this._tableName = attribute.Value;
			}
			attribute = tableRoot.Attributes.GetNamedItem("expressionsyntax");
			// If the syntax attribute is present, get its value
			string syntaxAttr;
			if (attribute != null)
			{
				syntaxAttr = attribute.InnerText;

				// Ignore any value that isn't 'js'; JS is only supported choice, see xsd
				if (syntaxAttr == "js")
					this.ExpressionSyntax = ExpressionType.JavaScript;
			}

            XmlNodeList revisions = tableRoot.SelectNodes("revision");

            if (revisions.Count > 0)
            {
                // this is a rev 2 document with revisions, load up revisions collection b-12638
                
                int revCount = 0;

                foreach (XmlNode rev in revisions)
                {
                    XmlNode desc = rev.SelectSingleNode("description");
                    string description = "";
                    if (desc != null)
                    {
                        description = desc.InnerText;
                    }

                    // The first <revision> element fills the existing baseline. Each later one
                    // creates a new revision in document order, so revision order in the file is
                    // the order they are rebuilt.
                    Revision<Table> version = revCount == 0 ? BaselineRevision : CreateAndAddRevision(description);
                    
                    _LoadTableObjects(rev, version);

                    revCount++;
                }
            }
            else
            {
                // A file without <revision> elements keeps the table objects directly under the
                // root, and they all go into the baseline.
                _LoadTableObjects(tableRoot, BaselineRevision);
            }
		}

		private void _InitializeRevision(Revision<Table> revision)
		{
			// Revision tables are named "<table name>-Rev<revision id>", so a table "Fees" with
			// revision 3 gets "Fees-Rev3" as both id and name.
			string baselineUniqueName = string.Format("{0}-Rev{1}", this.Name, revision.Id);
			Table baselineTable = new Table(baselineUniqueName, baselineUniqueName);
			// The constructor lays out the default 2x2 table, so Clear empties it before objects
			// are added or loaded.
			baselineTable.Clear();

			// give baseline rev 0 new table created from scratch
			revision.AddRevisionObject(new AddOrReplaceTable(baselineTable));
		}

		private void _LoadTableObjects(XmlNode containerElement, Revision<Table> revision)
		{
			string baselineUniqueName = string.Format("{0}-Rev{1}", this.Name, revision.Id);
			Table baselineTable = new Table(baselineUniqueName, baselineUniqueName);
			baselineTable.Clear();

            LoadTableObjectsFromXml(this, baselineTable, containerElement);

			revision.AddRevisionObject(new AddOrReplaceTable(baselineTable));
		}

		/// <summary>
		/// Cells are created with parentTable as owner but stored in revisionTable's lists. Events
		/// and Touch calls from those cells therefore reach the parent, not the revision table.
		/// </summary>
		internal static void LoadTableObjectsFromXml(Table parentTable, Table revisionTable, XmlNode containerElement)
		{
			Dictionary<string, Vardec> variables = revisionTable.Variables;

			// Read variable declarations
			Vardec variable;
			foreach (XmlNode varNode in containerElement.SelectNodes("Variables/vardec"))
			{
				variable = Rulebase.LoadVariableFromDOM(varNode);

				// On a duplicate declaration the first one wins, and the later one is only logged
				// as a warning.
				if (!variables.ContainsKey(variable.VarName))
				{
					variables.Add(variable.VarName, variable);
				}
				else
				{
					LogUtility.Log(string.Format("WARNING: Duplicate definition of table variable {0}", 
							variable.VarName), TraceLevel.Warning, parentTable, LogEventTypes.TableEvent);
				}
			}

			// Table consequent
			XmlNode consequentTag = containerElement.SelectSingleNode("consequent/named");
			if (consequentTag != null)
			{
				NamedConsequent cns = revisionTable.NamedConsequent;
				
				cns = revisionTable.LoadNamedConsequentFromDOM(consequentTag);

				if (cns != null)
				{
					// Public is a presence flag: an empty <consequent/public> element is enough,
					// and its content is not read.
					XmlNode isPublicTag = containerElement.SelectSingleNode("consequent/public");
					if (isPublicTag != null)
					{
						cns.IsPublic = true;
					}
					else
					{
						cns.IsPublic = false;
					}
					// Assigning through the property runs SetConsequent, which redeclares a
					// variable for each consequent argument in the revision table.
					revisionTable.NamedConsequent = cns;
				}
			}

			// Read row and column premises
			XmlNode premisesTag = containerElement.SelectSingleNode("Premises/RowPremises");
			Premise premiseCell;
			if (premisesTag != null)
			{
				foreach (XmlElement premiseTag in premisesTag.SelectNodes(Table.xmlTagTablePremise))
				{
					premiseCell = new Premise(0, 0, 0, 0, parentTable);
					premiseCell.LoadFromXml(premiseTag);
					revisionTable.RowPremises.Add(premiseCell);
				}
			}
			premisesTag = containerElement.SelectSingleNode("Premises/ColumnPremises");
			if (premisesTag != null)
			{
				foreach (XmlElement premiseTag in premisesTag.SelectNodes(Table.xmlTagTablePremise))
				{
					premiseCell = new Premise(0, 0, 0, 0, parentTable);
					premiseCell.LoadFromXml(premiseTag);
					revisionTable.ColumnPremises.Add(premiseCell);
				}
			}

			// Read cell rules
			XmlNodeList rulesTag = containerElement.SelectNodes("CellRules/CellRule");
			CellRule ruleCell;
			foreach (XmlElement ruleTag in rulesTag)
			{
				ruleCell = new CellRule(0, 0, 0, 0, parentTable);
				ruleCell.LoadFromXml(ruleTag);
				revisionTable.CellRules.Add(ruleCell);
			}

			// Read text cells
			XmlNodeList textPanelTags = containerElement.SelectNodes("TextPanels/TextPanel");
			CellRange textCell;
			foreach (XmlElement textPanelTag in textPanelTags)
			{
				textCell = new CellRange(0, 0, 0, 0, parentTable);
				textCell.LoadFromXml(textPanelTag);
				revisionTable.TextPanels.Add(textCell);
			}

			// Read table rows
			XmlNodeList rowTags = containerElement.SelectNodes("Rows/Row");
			Row row;
			foreach (XmlElement rowTag in rowTags)
			{
				// 50 and 100 are the same defaults Initialize uses; they stay in effect only if
				// the element carries no size of its own.
				row = new Row(50, parentTable);
				row.LoadFromXml(rowTag);
				revisionTable.Rows.Add(row);
			}

			// Read table columns
			XmlNodeList colTags = containerElement.SelectNodes("Columns/Column");
			Column col;
			foreach (XmlElement colTag in colTags)
			{
				col = new Column(100, parentTable);
				col.LoadFromXml(colTag);
				revisionTable.Columns.Add(col);
			}
		}

		private void _LoadOldXML(XmlDocument docTable)
		{
			string baselineUniqueName = "baseline";

			Table baselineTable = new Table(baselineUniqueName, baselineUniqueName);
			baselineTable.Clear();

			// give baseline rev 0 new table created from scratch
			this.BaselineRevision.AddRevisionObject(new AddOrReplaceTable(baselineTable));
            // This is the baseline table's own dictionary, so variables declared in the loop below
            // are visible to the ContainsKey checks that follow.
            Dictionary<string,Vardec> variables = baselineTable.Variables;

			XmlNode table_attrs_node = docTable.FirstChild;
			XmlNode attribute;
			string tableProgram = "";
			string tableArgs = "";

			string tableRets = "";
			attribute = table_attrs_node.Attributes.GetNamedItem("VarDec");
			if (attribute != null)
			{
				tableProgram = attribute.Value;
				XmlDocument vardecXML = new XmlDocument();
				string xmlVardec = string.Format("<root>{0}</root>", tableProgram);
				try
				{
					vardecXML.LoadXml(xmlVardec);
				}
				catch (Exception)
				{
					throw new ApplicationException(string.Format("Illegal variable XML found: {0}", tableProgram));
				}
				foreach (XmlNode decl in vardecXML.SelectNodes("/root/vardec"))
				{
					Vardec varD = Rulebase.LoadVariableFromDOM(decl);
					if (!variables.ContainsKey(varD.VarName))
					{
						baselineTable.AddVariableDeclaration(varD.VarName, varD);
					}
					else
					{
						LogUtility.Log(string.Format("Duplicate declaration of variable {0}", varD.VarName), TraceLevel.Error, this, LogEventTypes.TableEvent);
					}
				}
			}
			attribute = table_attrs_node.Attributes.GetNamedItem(xmlTagTableConsequent);
			NamedConsequent cns = null;
			if (attribute != null)
			{
				string id = attribute.Value;
				this._id = id;
				this._tableName = id;
				cns = new NamedConsequent(id);

				baselineTable.NamedConsequent = cns;
				// Default for old XML is consequent public
				cns.IsPublic = true;
			}
			if (cns != null)
			{
				attribute = table_attrs_node.Attributes.GetNamedItem("Arg");
				if (attribute != null)
				{
					tableArgs = attribute.Value;
					XmlDocument argXml = new XmlDocument();
					string xmlArg = string.Format("<root>{0}</root>", tableArgs);
					try
					{
						argXml.LoadXml(xmlArg);
					}
					catch (Exception)
					{
						throw new ApplicationException(string.Format("Illegal argument XML found: {0}", tableArgs));
					}
					foreach (XmlNode arg in argXml.SelectNodes("/root/argument"))
					{
						string nameArg = arg.InnerText.Trim();
						string varName;
						// A leading '?' marks a variable reference and is stripped, so "?amount"
						// and "amount" name the same variable.
						if (nameArg[0] == '?')
						{
							varName = nameArg.Substring(1);
						}
						else
						{
							varName = nameArg;
						}
						// Argument names with no matching declaration are skipped silently; the
						// consequent gets only declared variables.
						if (variables.ContainsKey(varName))
						{
							// The In/Out attribute is set on the shared Vardec in the dictionary,
							// so the same object is both the table variable and the consequent
							// argument.
							baselineTable.Variables[varName].Attributes = ParameterAttributes.In;
							cns.AddArg(
									baselineTable.Variables[varName]
								);
						}
					}
				}
				attribute = table_attrs_node.Attributes.GetNamedItem("Ret");
				if (attribute != null)
				{
					tableRets = attribute.Value;
					XmlDocument retXml = new XmlDocument();
					string xmlRet = string.Format("<root>{0}</root>", tableRets);
					try
					{
						retXml.LoadXml(xmlRet);
					}
					catch (Exception)
					{
						throw new ApplicationException(string.Format("Illegal return argument XML found: {0}", tableRets));
					}
					foreach (XmlNode ret in retXml.SelectNodes("/root/return"))
					{
						string nameArg = ret.InnerText.Trim();
						string varName;
						if (nameArg[0] == '?')
						{
							varName = nameArg.Substring(1);
						}
						else
						{
							varName = nameArg;
						}
						if (variables.ContainsKey(varName))
						{
							Vardec loc = variables[varName];
							loc.Attributes = ParameterAttributes.Out;
							cns.AddArg(variables[varName]);
						}
					}
				}
			}
			attribute = table_attrs_node.Attributes.GetNamedItem("Author");
			if (attribute != null)
				this.Author = attribute.Value;
			for (int i = 0; i < table_attrs_node.ChildNodes.Count; i++)
			{
				XmlNode self_collection_node = table_attrs_node.ChildNodes.Item(i);
				for (int j = 0; j < self_collection_node.ChildNodes.Count; j++)
				{
					XmlNode self_node = self_collection_node.ChildNodes.Item(j);
					if (self_node.Name == xmlTagTablePremise)
					{
						// This is a premise element.  Find out whether it is a row or column premise...
						List<Premise> premiseList = null;
						if (self_collection_node.Name == "RowPremises")
						{
							premiseList = baselineTable.RowPremises;
						}
						else if (self_collection_node.Name == "ColumnPremises")
						{
							premiseList = baselineTable.ColumnPremises;
						}
						else
						{
							LogUtility.Error(string.Format("Illegal premises node in table {0}: {1}", 
								this.Name, self_collection_node.OuterXml), this, LogEventTypes.TableEvent);
						}
						// The expression attribute can hold several sibling XML elements. They are
						// wrapped in <root> so that each top-level element becomes its own Premise
						// sharing this element's cell range.
						string evalResInnerText = self_node.Attributes.GetNamedItem(xmlTagTableExpression).Value; // May be a MetaPremise element
						if (!string.IsNullOrEmpty(evalResInnerText))
						{
							// Evaluation result is an XML element, simple (starts with piece of evaluation result xml)
							//	or meta-premise (starts with <metaEvalResults> ...)
							string xmlArg = string.Format("<root>{0}</root>", evalResInnerText);
							XmlDocument argXml = new XmlDocument();
							try
							{
								argXml.LoadXml(xmlArg);
								foreach (XmlElement el in argXml.SelectNodes("/root/*"))
								{
									Premise loc = new Premise(0, 0, 0, 0, this);
									loc.OpenXML(self_node, el);
									premiseList.Add(loc);
								}
							}
							catch (Exception)
							{
								LogUtility.Error(string.Format("Illegal argument XML found in table {0}: {1}", 
										this.Name, tableArgs), this, LogEventTypes.TableEvent);
							}
						}
						else
						{
							// Evaluation result is empty (isValue)
							Premise loc = new Premise(0, 0, 0, 0, this);
							loc.OpenXML(self_node, null);
							premiseList.Add(loc);
						}
					}
					else if (self_node.Name == xmlTagTableCellRule)
					{
						CellRule cellRule = new CellRule(0, 0, 0, 0, this);
						cellRule.OpenXML(self_node);
						baselineTable.CellRules.Add(cellRule);
					}
					else if (self_node.Name == "TextPanel")
					{
						CellRange textPanel = new CellRange(0, 0, 0, 0, this);
						textPanel.OpenXML(self_node);
						baselineTable.TextPanels.Add(textPanel);
					}
					else if (self_node.Name == "Row")
					{
						Row row = new Row(50, this);
						row.OpenXML(self_node);
						baselineTable.Rows.Add(row);
					}
					else if (self_node.Name == "Column")
					{
						Column column = new Column(100, this);
						column.OpenXML(self_node);
						baselineTable.Columns.Add(column);
					}
					else
					{
						// Any element other than a premise, cell rule, text panel, row or column
						// stops the whole load.
						throw new ApplicationException("Method Table.OpenXML, could not find node");
					}
				}
			}
			if (!baselineTable.Validate(true))
			{
				LogUtility.Error("Table is invalid (see log for details)", this, LogEventTypes.TableEvent);
			}
			// Setting Author above may have gone through Touch, so the table is marked unchanged
			// again once it matches the file.
			this._isDirty = false;
		}

        internal NamedConsequent LoadNamedConsequentFromDOM(XmlNode consequentNode)
		{
			// Read the mandated "name" attribute for named table consequents
			XmlNode cNameNode = consequentNode.SelectSingleNode("name");

			if (cNameNode == null)
				throw new ApplicationException("Named consequent: No name");

			string consequentName = cNameNode.InnerText;

			// Create the NamedConsequent object
			NamedConsequent cns = new NamedConsequent(consequentName);

			// Read the details from the XML
			Vardec varDec;

			// Arguments and returns are read in document order, which keeps their original
			// interleaving in the consequent's argument list.
			foreach (XmlNode argXml in consequentNode.SelectNodes("argument|return"))
			{
				varDec = _GetVarDeclaration(argXml, consequentName);
				cns.AddArg(varDec);
			}

			return cns;
		}

		private Vardec _GetVarDeclaration(XmlNode argNode, string name)
		{
			Vardec varDec = null;
			ParameterAttributes paramAttribute;

			if (argNode.Name == "argument")
			{
				paramAttribute = ParameterAttributes.In;
			}
			else
			{
				paramAttribute = ParameterAttributes.Out;
			}

			string nameArg = argNode.InnerText;

			if (nameArg.Length == 0)
				throw new ApplicationException("Named predicate " + name + " has empty argument");

			string varName;
			if (nameArg[0] == '?')
			{
				varName = nameArg.Substring(1);
			}
			else
			{
				varName = nameArg;
			}

			//Make sure table declares item in vardecs
			if (this._variables.ContainsKey(varName))
			{
				varDec = this._variables[varName];
			}

			if (varDec == null)
				throw new ApplicationException("Missing variable declaration for argument " + varName + " used in named consequent " + name);

			// This changes the shared declaration itself. A variable used as both argument and
			// return ends up with the attribute of its last occurrence.
			varDec.Attributes = paramAttribute;
			
            return varDec;
		}

		/// <summary>
		/// Generate the rule found in the table
		/// </summary>
		/// <param name="fileName">Output file name. File "path" must be realized, with trailing path seperator</param>
		public void GenerateRule(string fileName)
		{
			//*  Given a table, generate body
			/*
			 * Create a Rule Base Generator
			 */
			RuleBaseGenerator rbg = new RuleBaseGenerator();

			rbg.Generate(this, fileName);
		}

        /// <summary>
        /// Get the defined variables associated with this Table
        /// </summary>
        /// <remarks>
        /// This also exposes variables declared in the consequent's arguments.
        /// </remarks>
        public Dictionary<string, Vardec> Variables
        {
            get { return _variables; }
        }

		/// <summary>
		/// Declare a new variable that is available to premises, actions and constraints in this Table.
		/// </summary>
		/// <param name="varName">Name of the variable</param>
		/// <param name="varType">Type of the variable</param>
		/// <returns>Created or replaced variable.</returns>
		public Vardec AddVariableDeclaration(string varName, string varType)
		{
			Vardec vd = new Vardec(varName, varType);

			// For legacy reasons, local variables are declared with IsPublic == true
			vd.IsPublic = true;

			// A duplicate name throws rather than replacing the existing declaration, so callers
			// check HasVariable first.
			if (!_variables.ContainsKey(varName))
				_variables.Add(varName, vd);
			else
			{
				throw new ApplicationException(string.Format("Variable {0} already declared in table", varName));
			}

			Touch();

			return vd;
		}

		/// <summary>
		/// Add the given variable to the Table.
		/// </summary>
		/// <param name="varName">Key to use for variable in Table.</param>
		/// <param name="variable">Variable instance.</param>
		/// <returns></returns>
		public Vardec AddVariableDeclaration(string varName, Vardec variable)
		{
			// For legacy reasons, local variables are declared with IsPublic == true
			variable.IsPublic = true;

			if (!_variables.ContainsKey(varName))
			{
				_variables.Add(varName, variable);
			}
			else
			{
				throw new ApplicationException(string.Format("Variable {0} already declared in table", varName));
			}

			Touch();

			return variable;
		}

		/// <summary>
		/// Update a variable that is available to premises, actions and constraints in this Table. 
		/// If the variable does not exist then it is created if it has names for all required variable metadata.
		/// </summary>
		/// <param name="oldName">Old name of the variable or <c>null</c></param>
		/// <param name="newName">New name of the variable or <c>null</c></param>
		/// <param name="varType">Type of the variable or <c>null</c></param>
		/// <param name="usage">Usage of the variable or <c>null</c></param>
		/// <param name="isPublic"><c>True</c> for a public variable or <c>false</c>, <c>null</c> unchanged</param>
		/// <param name="comment"><c>Comment</c> text or <c>null</c></param>
		public void UpdateVariableDeclaration(string oldName, string newName, string varType, string usage, bool? isPublic, string comment)
		{
			if (_variables.ContainsKey(oldName)) // Variable already exists
			{
				if (newName != null && newName != oldName && _variables.ContainsKey(newName))
				{
					throw new ApplicationException(string.Format("Variable {0} already declared in table", newName));
				}
				Vardec vardec = _variables[oldName];
				if (newName != null) // If a new value was specified, set it
				{
					vardec.VarName = newName;
				}

				if (varType != null)
				{
					vardec.VarTypeName = varType;
				}

				if (usage != null)
				{
					vardec.Usage = usage;
				}
				if (isPublic.HasValue)
				{
					vardec.IsPublic = isPublic.Value;
				}

				if (comment != null)
				{
					vardec.Comment = comment;
				}

				// Update the dictionary
				_variables.Remove(oldName); 
				// The entry is re-keyed even when the name is unchanged. With a null newName the
				// old key is kept.
				_variables.Add(newName ?? oldName, vardec);
			}
			else // Variable does not exist; add it.
			{
				// Without an existing entry, newName and varType are the declaration's name and
				// type, and oldName is ignored.
				Vardec vardec = AddVariableDeclaration(newName, varType);

				vardec.Usage = usage;

				if (isPublic.HasValue)
				{
					vardec.IsPublic = isPublic.Value;
				}

				vardec.Comment = comment;
			}

			Touch();
		}

		/// <summary>
		/// Remove the given Local variable from the Table, regardless of scope.
		/// </summary>
		/// <param name="varName">Name of variable to remove.</param>
		public void RemoveVariableDeclaration(string varName)
		{
			if (_variables.ContainsKey(varName))
			{
				_variables.Remove(varName);
				Touch();
			}
		}

		/// <summary>
		/// Remove all local variable declarations from the Table.
		/// </summary>
		public void ClearVariableDeclarations()
		{
			_variables.Clear();
		}

		/// <summary>
		/// Rename the consequent associated with this table, and find and rename all other references to it.
		/// </summary>
		/// <param name="newConsequentName">New consequent name</param>
		public void RenameTableConsequent(string newConsequentName)
		{
			// The mangled name is taken before renaming, so the rule engine can find old
			// references by their previous name.
			string consequentName = _consequent.MangledName;

			// Rename consequent in all predicates across all Tables
			_consequent.Name = newConsequentName;

			// if possible rename the rulebase callback
			RuleEngine engine = RuleServiceManager.Services.GetService("RuleEngine") as RuleEngine;

			// Without a registered RuleEngine service, only this table's consequent is renamed.
			if(engine != null)
			{
				RulebaseManager manager = engine.RulebaseManager;

				manager.RenameConsequents(consequentName, newConsequentName);
			}
		}

		/// <summary>
		/// Rename a single variable or named consequent argument in this table.
		/// </summary>
		/// <param name="varName">Old variable name</param>
		/// <param name="newVarName">New variable name</param>
		public void RenameRuleVariableOrArgument(string varName, string newVarName)
		{
			// Names of consequent arguments are routed through the argument rename, which also
			// renames the matching variable and its uses.
			if (this.NamedConsequent != null && this.NamedConsequent.HasArg(varName))
			{
				this.RenameConsequentArgument(varName, newVarName);
			}
			else
			{
				this.RenameRuleVariable(varName, newVarName);
			}
		}

		/// <summary>
		/// Rename a variable in this table.
		/// </summary>
		/// <param name="varName">Old variable name</param>
		/// <param name="newVarName">New variable name</param>
		public void RenameRuleVariable(string varName, string newVarName)
		{
			if (this.HasVariable(varName))
			{
				// Make sure variable declaration is up to date with name
				Vardec varDec = _variables[varName];
				// The declaration is removed and a new one added under the new name. Only IsPublic
				// and Comment are carried over; Usage is not.
				this.RemoveVariableDeclaration(varName);
				varDec.VarName = newVarName;

				// Don't re-add vardec if it already exists--user might be renaming an argument here
				if (!_variables.ContainsKey(varDec.VarName))
				{
					Vardec newVarDec = this.AddVariableDeclaration(varDec.VarName, varDec.VarTypeName);
					newVarDec.IsPublic = varDec.IsPublic;
					newVarDec.Comment = varDec.Comment;
				}

				// Update all predicates in all table cells
				this.RenameVariableInRuleExpressions(varName, newVarName);

				Touch();
			}
		}

		/// <summary>
		/// Rename all references to a variable name in table cells.
		/// </summary>
		/// <param name="varName">Existing variable name</param>
		/// <param name="newVarName">New variable name</param>
		public void RenameVariableInRuleExpressions(string varName, string newVarName)
		{
			// Rename variable in actions
			foreach (CellRule cell in this.CellRules)
			{
				this._RenameActions(varName, newVarName, cell.Actions);
			}

			// Rename variable in premises
			IObjectEdit<IPredicate> rowPredicateEdit;
			foreach (Premise rowPremise in this.RowPremises)
			{
				rowPredicateEdit = rowPremise.Predicate as IObjectEdit<IPredicate>;
				if (rowPredicateEdit != null)
				{
					rowPredicateEdit.EditObject(_EditPremiseAction, new Change<string>(varName, newVarName));
				}
			}

			IObjectEdit<IPredicate> colPredicateEdit;
			foreach (Premise colPremise in this.ColumnPremises)
			{
				colPredicateEdit = colPremise.Predicate as IObjectEdit<IPredicate>;
				if (colPredicateEdit != null)
				{
					colPredicateEdit.EditObject(_EditPremiseAction, new Change<string>(varName, newVarName));
				}
			}


		}

		private void _EditPremiseAction(IPredicate targetPredicate, object value)
		{
			Change<string> change = value as Change<string>;
			string oldVarName = change.OldValue;
			string newVarName = change.NewValue;

			// Only RuleTable 'premises' have variable names related to them
			// First check parse trees used in atomic predicates, 
			// which directly refer to local variables in their expressions
			if (targetPredicate is AtomicPredicate)
			{
				AtomicPredicate ap = targetPredicate as AtomicPredicate;
				ap.Expression.RenameVariable(oldVarName, newVarName);					
				ap.ExpressionString = ap.Expression.Expression;
			}
			// NamedPredicates may use variable names in their argument lists
			else if (targetPredicate is NamedPredicate)
			{
				NamedPredicate symb = targetPredicate as NamedPredicate;
				foreach (Argument arg in symb.Arguments)
				{
					arg.RenameVariableInExpression(oldVarName, newVarName);
				}
			}
				// Quant predicates may use variable names in their contraint trees or conditional sub-predicates
			else if (targetPredicate is QuantificationPredicate)
			{
				QuantificationPredicate quant = targetPredicate as QuantificationPredicate;
				quant.RenameVariableInExpression(oldVarName, newVarName);
				if (quant.VarName == oldVarName)
					quant.VarName = newVarName;

				IObjectEdit<IPredicate> edit = quant.Conditional as IObjectEdit<IPredicate>;
				if (edit != null)
				{
					// A quantification's conditional sub-predicate is visited with the same
					// rename, so nested predicates are handled recursively.
					edit.EditObject(_EditPremiseAction, value);
				}
			}

		}

		private void _RenameActions(string varName, string newVarName, List<Action> actions)
		{
			// Update each cell's expressions
			foreach (Action action in actions)
			{
				// Rename variable in the action's expression
				action.ActionExpression.RenameVariable(varName, newVarName);

				// Update the Action's internal state 
				// (and flush its expression parser cache)
				action.PerformExpressionParsing = false;
				action.ParseExpression(action.ActionExpression.Expression,
						this.ExpressionSyntax);
				action.PerformExpressionParsing = true;
			}
		}

		/// <summary>
		/// Rename a named consequent argument in this table.
		/// </summary>
		/// <remarks>
		/// As a side effect, updates the name of the argument in localized occurrences of this table's variables.
		/// </remarks>
		/// <param name="argName">Old argument name</param>
		/// <param name="newArgName">New argument name</param>
		public void RenameConsequentArgument(string argName, string newArgName)
		{
			NamedConsequent namedConsequent = this.NamedConsequent;

			if (namedConsequent != null)
			{
				foreach (Vardec vardec in namedConsequent.Arguments)
				{
					if (vardec.VarName == argName)
					{
						vardec.VarName = newArgName;

						// Refresh arg's use throughout table, including variable decl
						this.RenameRuleVariable(argName, newArgName);


						break;
					}
				}
			}

			Touch();
		}

		/// <summary>
		/// Add a new Named Consequent argument to this table. This method also 
		/// creates a variable declaration of the argument, if needed
		/// </summary>
		/// <param name="argument">VarDec of argument</param>
		public void AddConsequentArgument(Vardec argument)
		{
			_consequent.AddArg(argument);

			// Create a table arg variable if needed
			if (!this._variables.ContainsKey(argument.VarName))
			{
				this.AddVariableDeclaration(argument.VarName, argument.VarTypeName);
			}

			Touch();
		}

		/// <summary>
		/// Remove an argument from the table's NamedConsequent. Note: the variable
		/// containing the argument's state remains in the table for use by local variables 
		/// or stay in the regular table execution cycle.
		/// </summary>
		/// <param name="argument">Argument variable</param>
		public void RemoveConsequentArgument(Vardec argument)
		{
			// The matching table variable is kept; only the consequent's argument list changes.
			_consequent.RemoveArg(argument);

			Touch();
		}

		///<summary>
		/// Call to indicate that the table state matches the state on disk (i.e. the table does not need saving)
		///</summary>
		private void _ClearDirtyFlag()
		{
			this._isDirty = false;
		}

		/// <summary>
		/// Check if there is a declared variable with the provided name in
		/// the ruletable.
		/// </summary>
		/// <param name="varName"></param>
		/// <returns></returns>
		public bool HasVariable(string varName)
		{
			return this._variables.ContainsKey(varName);
		}

        public override string VersionableName
        {
            get { return Name; }
        }

        protected override void SyncToRevision(IRevision<Table> revision)
        {
            // Only the first AddOrReplaceTable object of a revision is used; a revision without
            // one leaves this table unchanged.
            AddOrReplaceTable rtableRO =
               revision.RevisionObjects.FirstOrDefault(r => r is AddOrReplaceTable) as AddOrReplaceTable;

            // copy in this all fields and properties of the revision table as we are evaluating it 
            if (rtableRO != null)
            {
                CopyFrom(rtableRO.RuleTable);
            }
        }

        internal override protected void MarkDirty()
        {
            Touch();
        }

        protected override void OnNewRevision(Revision<Table> revision)
        {
            // A new revision starts from a deep copy of the latest revision's table, so edits in
            // the new revision do not reach older ones.
            AddOrReplaceTable latestRule =
                LatestRevision.RevisionObjects.FirstOrDefault(r => r is AddOrReplaceTable) as AddOrReplaceTable;

            if (latestRule != null)
            {
                Table dup = CopyRevisionTable(latestRule.RuleTable);

                // and the the new copy to the new revision
                revision.AddRevisionObject(new AddOrReplaceTable(dup));
            }
        }

        internal void CopyFrom(Table sourceTable)
        {
            this.SetConsequent(sourceTable.NamedConsequent);
            // The lists and dictionary are shared by reference, not copied. Until another sync,
            // edits through this table change the revision table's own collections.
            this._variables  = sourceTable.Variables;

            // Each of these setters calls Touch, so syncing a Revision-state table marks it dirty
            // and raises TableModified.
            RowPremises      = sourceTable.RowPremises;
            ColumnPremises   = sourceTable.ColumnPremises;
            CellRules        = sourceTable.CellRules;
            TextPanels       = sourceTable.TextPanels;
            Rows             = sourceTable.Rows;
            Columns          = sourceTable.Columns;
        }

        /// <summary>
        /// The copy is a round trip through XML in memory: the objects are written out and read
        /// back, so no list or cell is shared with the source.
        /// </summary>
        internal Table CopyRevisionTable(Table sourceTable)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;

            MemoryStream work = new MemoryStream(2000);
            XmlWriter writer = XmlWriter.Create(work, settings);

            writer.WriteStartElement("table");
            sourceTable.SaveTableObjectsToXml(writer);
            writer.WriteEndElement();
            writer.Close();

            // Function loads back in the table from the XML writer's saved state
            XmlDocument workTable = new XmlDocument();
            work.Position = 0;
            workTable.Load(work);
            work.Close();

            Table localTable = new Table("", "");
            localTable.Clear();

            // Cells of the copy are owned by this table, as in LoadTableObjectsFromXml, even
            // though they are stored in localTable.
            LoadTableObjectsFromXml(this, localTable, workTable.DocumentElement);

            return localTable;
        }

        private static Table GetRevisionTable(IRevision<Table> revision)
        {
            AddOrReplaceTable rtableRO =
               revision.RevisionObjects.FirstOrDefault(r => r is AddOrReplaceTable) as AddOrReplaceTable;

            if (rtableRO != null)
            {
                return rtableRO.RuleTable;
            }

            return null;
        }
	}
}
