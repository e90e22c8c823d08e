/*
 * A Currency is a Unit whose Dimension is always "C". The symbol-only constructor picks a
 * description from a fixed set of three symbols. The four-argument constructor stores the symbol,
 * description and SI multiple exactly as given.
 */
namespace GALDALOR.BRIX.BRUM
{
	public class Currency : Unit
	{
		const string dimension = "C"; // To denote defaultForDimension

		internal Currency(System.Guid oid, IUnitOfWork unitOfWork)
			: base(oid, unitOfWork)   {}

		public Currency(string aSymbol, IUnitOfWork unitOfWork)
			: base(aSymbol, unitOfWork)
		{
			switch (aSymbol)
			{
				case "$" :
					description = "US Dollar";
					break;
				case "?" :
					description = "Pound sterling";
					break;
				case "NOK" :
					description = "Norske kroner";
					break;
				default :
					// Any other symbol makes construction fail here, after the base constructor
					// has already run with that symbol.
					throw new System.Exception("Can't find currency");
			}
		}

		public Currency(string aSymbol, string aDescription, decimal aSIMultiple, IUnitOfWork unitOfWork)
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
