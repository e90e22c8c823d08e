/*
 * A Frame is a Unit of dimension "F". Unlike Currency or Length, its symbol-only constructor
 * accepts any symbol and adds nothing, while the four-argument constructor sets the symbol,
 * description and SI multiple directly.
 */
namespace GALDALOR.BRIX.BRUM
{
	public class Frame : Unit
	{
		const string dimension = "F"; // To denote defaultForDimension

		internal Frame(System.Guid oid, IUnitOfWork unitOfWork)
			: base(oid, unitOfWork)   {}

		public Frame(string aSymbol, IUnitOfWork unitOfWork)
			: base(aSymbol, unitOfWork)
		{

		}

		public Frame(string aSymbol, string aDescription, decimal aSIMultiple, IUnitOfWork unitOfWork)
			: base(unitOfWork)
		{
			this.Symbol = aSymbol;
			this.Description = aDescription;
			this.siMultiple = aSIMultiple;
		}

		public override string Dimension
		{
			get { return dimension;}
		}


	}
}
