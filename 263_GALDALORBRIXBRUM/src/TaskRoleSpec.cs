namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Defines the dynamic roles on Tasks, both in PmodRef
	/// as well as on the C#-interface.
	/// </summary>
	public enum TaskRoleSpec
	{
		/// <summary>
		/// Roles matching the state views on ITask.
		/// </summary>
		ImplementedTask,
		ProposedTask,
		Plan,
		Concluded,
		/// <summary>
		/// Abandoned state.
		/// </summary>
		Abandoned
	}
}
