/*
 * Persistent unit of measure with a code, symbol, description, dimension and a multiple relative
 * to SI, each read after Load. Dimension, Symbol and SImultiple are virtual, so a composite unit
 * can derive them from its parts.
 */
using System;
using System.Xml.XPath;


namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for Unit.
	/// </summary>
	public class Unit : BusinessObject
	{
		private string code;
		/// <summary>
		/// Defaults apply when no value is given: dimension "*", an empty description and an SI
		/// multiple of 1.
		/// </summary>
		private string dimension = "*";
		protected string symbol;
		protected string description = String.Empty;
		protected decimal siMultiple = 1M;

		public Unit(IUnitOfWork unitOfWork)
			: base(unitOfWork)
		{
		}

		public Unit(string aSymbol, IUnitOfWork unitOfWork)
			: base(unitOfWork)
		{
			this.Symbol = aSymbol;
		}

		internal Unit(System.Guid oid, IUnitOfWork unitOfWork)
			: base(oid, unitOfWork)
		{
		}

		public Unit(string symbol, string dimension, decimal siMultiple, IUnitOfWork unitOfWork)
			: base(unitOfWork)
		{
			// Dimension has no setter, so this constructor is the only place it changes from "*".
			// The other values go through their setters, which load and mark the unit dirty.
			this.dimension = dimension;
			this.Symbol = symbol;
			this.Description = "";
			this.SImultiple = siMultiple;
		}

		#region Properties

		public virtual string Dimension
		{
			get
			{
				return this.dimension;
			}
		}


		public string Code
		{
			get
			{
                this.Load();
				return this.code;
			}
			set
			{
                this.Load();
				this.markDirty(this.code == value);
                this.code = value;
			}
		}

		public virtual string Symbol
		{
			get
			{
                this.Load();
				return this.symbol;
			}
			set
			{
                this.Load();
				this.symbol = value;
                this.markDirty();
			}
		}

		public string Description
		{
			get
			{
				this.Load();
				return this.description;
			}
			set
			{
				this.Load();
				this.description = value;
				this.markDirty();
			}
		}

		public virtual decimal SImultiple
		{
			get
			{
                this.Load();
				return this.siMultiple;
			}
			set
			{
                this.Load();
                this.siMultiple = value;
                this.markDirty();
			}
		}

		#endregion

		public override string ToString()
		{
			return this.Symbol;
		}
	}
}
