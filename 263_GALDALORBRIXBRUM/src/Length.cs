/*
 * A Length is a Unit of dimension "L". The symbol-only constructor accepts only mm, cm and m and
 * throws for any other symbol. The four-argument constructor takes the symbol, description and SI
 * multiple as given.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class Length : Unit
	{
		const string dimension = "L"; // To denote defaultForDimension

		internal Length(System.Guid oid, IUnitOfWork unitOfWork)
			: base(oid, unitOfWork)   {}

		public Length(string aSymbol, IUnitOfWork unitOfWork)
			: base(aSymbol, unitOfWork)
		{
			switch (aSymbol)
			{
				case "mm" :
					description = "millimeter";
					// siMultiple is the number of these units in one SI unit, so 1 m equals 1000
					// mm.
					siMultiple = 1000;
					break;
				case "cm" :
					description = "centimeter";
					siMultiple = 100;
					break;
				// No siMultiple is assigned for m, so it keeps the value left by the base
				// constructor.
				case "m" :
					description = "meter";
					break;
				default :
					throw new System.Exception("Can't find lenght");
			}
		}

		public Length(string aSymbol, string aDescription, decimal aSIMultiple, IUnitOfWork unitOfWork)
			: base(unitOfWork)
		{
			Symbol = aSymbol;
			Description = aDescription;
			siMultiple = aSIMultiple;
		}

		public override string Dimension 
		{
			get {return dimension;}
		}
	}
}
