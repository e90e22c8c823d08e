namespace Ixrivex.SelvaVan.UnstructGrid
{
	/// <summary>The SolutionType describes what kind
	/// of solution the simulation is. E.g. STATIC, TRANSIENT.</summary>
	public enum SolutionType
	{
		/// <summary>
		/// The numbering starts at zero and follows the order of declaration. Reordering the
		/// members or inserting one in the middle changes the stored value of every member after
		/// it.
		/// </summary>
		SOLUTION_TYPE_STATIC = 0,
		SOLUTION_TYPE_STEADY_STATE,
		SOLUTION_TYPE_VIBRATION,
		SOLUTION_TYPE_BUCKLING,
		SOLUTION_TYPE_TRANSIENT,
		SOLUTION_TYPE_SUPERELEMENT,
		SOLUTION_TYPE_FREQRESPONSE,
		SOLUTION_TYPE_COMPLEXEIGEN,
		SOLUTION_TYPE_QUASISTATIC,
		SOLUTION_TYPE_OUTPUT,
		SOLUTION_TYPE_SINGULAR,
		SOLUTION_TYPE_OTHER
	}
}
