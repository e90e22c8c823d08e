/*
 * A Mass is a Unit whose Dimension is always "M". Units are built from a symbol and an explicit
 * multiple, or from a symbol alone that sets a multiple for known symbols.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class Mass : Unit
	{
		const string dimension = "M"; // To denote defaultForDimension

		internal Mass(System.Guid oid, IUnitOfWork unitOfWork)
			: base(oid, unitOfWork)   {}

		public Mass(string symbol, decimal siMultiple, IUnitOfWork unitOfWork)
			: base(symbol, "M", siMultiple, unitOfWork)
		{}

		public Mass(string aSymbol, IUnitOfWork unitOfWork)
			: base(unitOfWork)
		{
			this.symbol= aSymbol;
			// No default branch exists, so an unlisted symbol does not throw and siMultiple keeps
			// its earlier value.
			switch (this.symbol)
			{
				case "g" :
					this.siMultiple = 1000;
					break;
				case "kg" :
					this.siMultiple = 1;
					break;
				case "m3":
					this.siMultiple = 1;
					break;
			}
		}

		public override string Dimension 
		{
			get {return dimension;}		
		}
	}
}
