namespace Ixrivex.SelvaVan.UnstructGrid
{
	/// <summary>The SimulationType decides which physical
	/// domain the simulation is done inside (E.g. thermal).</summary>
	public enum SimulationType
	{
		/// <summary>
		/// The members count up from zero in the order they are declared. Add new domains just
		/// before OTHER so the stored values stay the same.
		/// </summary>
		SIMULATION_TYPE_STRUCTURAL = 0,
		SIMULATION_TYPE_THERMAL,
		SIMULATION_TYPE_ELECTRIC,
		SIMULATION_TYPE_MAGNETIC,
		SIMULATION_TYPE_FLUID,
		SIMULATION_TYPE_ACOUSTIC,
		SIMULATION_TYPE_DIFFUSION,
		SIMULATION_TYPE_OTHER
	}
}
