using System;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM {
	/// <summary>
	/// Translates from the database format to the business objects.
	///             - Functions
	///             - Systems
	///             - Installations
	/// </summary>
	public interface IFunctionFinder : IFinder {
		/// <summary>
		/// Overloads cover a lookup by number with a typed or a string type, a lookup by type
		/// alone, and a free filter query.
		/// </summary>
		Function Find(String number, FunctionType type);
		Functions Find(String type);
		Function FindByNumber(String number);
		Function Find(String number, String type);
		Functions FindByQuery(string filterQuery);
	}
}
