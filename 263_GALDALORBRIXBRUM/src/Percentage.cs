/*
 * A Percentage is a Unit of dimension "%". Its symbol-only constructor accepts any symbol and adds
 * nothing, while the four-argument constructor sets the symbol, description and SI multiple
 * directly.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class Percentage : Unit
	{
		const string dimension = "%"; // To denote defaultForDimension

		internal Percentage(System.Guid oid, IUnitOfWork unitOfWork)
			: base(oid, unitOfWork)   {}

		public Percentage(string aSymbol, IUnitOfWork unitOfWork)
			: base(aSymbol, unitOfWork)
		{

		}

		public Percentage(string aSymbol, string aDescription, decimal aSIMultiple, IUnitOfWork unitOfWork)
			: base(unitOfWork)
		{
			this.Symbol = aSymbol;
			this.Description = aDescription;
			this.siMultiple = aSIMultiple;
		}

		public override string Dimension 
		{
			get {return dimension;}
		}
	}
}
