/*
 * Time unit with dimension "T" that accepts only the symbols "ms" and "s", setting siMultiple to
 * 1000 and 1 and a matching description.
 */
using System;

namespace GALDALOR.BRIX.BRUM {

	public class Time : Unit {

		const string dimension = "T";
		
		
		internal Time(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {
		}

		public Time(string aSymbol, IUnitOfWork unitOfWork) : base (unitOfWork){
			symbol = aSymbol;
			switch (symbol) {
				case "ms":
					this.siMultiple = 1000;
					this.description = "milliseconds";
					break;
				case "s":
					this.siMultiple = 1;
					this.description = "seconds";
					break;
				// Any other symbol throws; this includes "S", because the switch is
				// case-sensitive.
				default:
					throw new Exception("unknown type");
			}
		}
		
		public override String Dimension {
			get {
				return dimension;
			}
		}
	}
}
