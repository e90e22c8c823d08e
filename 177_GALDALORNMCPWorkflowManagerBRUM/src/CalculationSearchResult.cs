/*
 * Holds one calculation found by a search: its project and scope IDs and folder names, status,
 * tool details, file name, size, responsible user and last-modified time. Each value is a plain
 * get/set property with no checks, and `CalculationSearcher.GetAllCalculations` fills one instance
 * per calculation row.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
	public class CalculationSearchResult
	{
		#region fields

		private Guid _calcProjectOid = Guid.Empty;
		private Guid _calcScopeOid = Guid.Empty;
		/// <summary>
		/// String fields start as "" rather than null, so callers can call `ToLower` or `Contains`
		/// on a fresh instance without a null check.
		/// </summary>
		private string _calcProjectFolder = "";
		private string _calcProjectScope = "";
		private string _calcStatus = "";
		private string _calcTool = "";
		private string _calcFileName = "";
		private Guid _calcToolOid = Guid.Empty;
		private string _calcToolType = "";
		private string _calcToolVersion = "";
		private string _calcName = "";
		private string _calcResponsible = "";
		/// <summary>
		/// Until a value is assigned, this holds the time the instance was constructed.
		/// </summary>
		private DateTime _calcDate = DateTime.Now;

		#endregion

		#region properties

		public Guid ProjectOID
		{
			get
			{
				return this._calcProjectOid;
			}
			set
			{
				this._calcProjectOid = value;
			}
		}

		public Guid ScopeOID
		{
			get
			{
				return this._calcScopeOid;
			}
			set
			{
				this._calcScopeOid = value;
			}
		}

		public string ProjectFolder
		{
			get
			{
				return this._calcProjectFolder;
			}
			set
			{
				this._calcProjectFolder = value;
			}
		}

		public string ProjectScope
		{
			get
			{
				return this._calcProjectScope;
			}
			set
			{
				this._calcProjectScope = value;
			}
		}
		public string Status
		{
			get
			{
				return this._calcStatus;
			}
			set
			{
				this._calcStatus = value;
			}
		}

		public string FileName
		{
			get
			{
				return this._calcFileName;
			}
			set
			{
				this._calcFileName = value;
			}
		}
	
		public string Tool
		{
			get
			{
				return this._calcTool;
			}
			set
			{
				this._calcTool = value;
			}
		}

		public Guid ToolOid
		{
			get
			{
				return this._calcToolOid;
			}
			set
			{
				this._calcToolOid = value;
			}
		}

		public string ToolType
		{
			get
			{
				return this._calcToolType;
			}
			set
			{
				this._calcToolType = value;
			}
		}

		public string ToolVersion
		{
			get
			{
				return this._calcToolVersion;
			}
			set
			{
				this._calcToolVersion = value;
			}
		}

		public string Name
		{
			get
			{
				return this._calcName;
			}
			set
			{
				this._calcName = value;
			}
		}

		/// <summary>
		/// The searcher stores kilobytes here, using integer division by 1024. When rows are merged
		/// it adds their sizes, so 5000 bytes plus 3000 bytes gives 4 + 2 = 6.
		/// </summary>
		public int Bytes { get; set; }

		public string Responsible
		{
			get
			{
				return this._calcResponsible;
			}
			set
			{
				this._calcResponsible = value;
			}
		}
		public DateTime DateLastModified
		{
			get
			{
				return this._calcDate;
			}
			set
			{
				this._calcDate = value;
			}
		}

		/// <summary>
		/// Stays false unless a status row for the same project reads Completed or Cancelled.
		/// </summary>
		public bool RelatedJobIsHistoric { get; set; }

		#endregion
	}
}
