namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{

	#region Axis
	/// <summary>
	/// An axis. 
	/// </summary>
	/// <remarks>
	/// Should be replaced by an enum class in C# / Java
	/// </remarks>
	public enum Axis 
	{
		/// <summary>
		///Represents the Axis on which web and flange is placed.
		/// </summary>
		X = ((int)'X'),
		/// <summary>
		///Represents the Axis on which flange thickness and width is placed.
		/// </summary>
		Y = ((int)'Y'),
		/// <summary>
		/// Represents the Axis where the web height is placed.
		/// </summary>
		Z = ((int)'Z'),
		/// <summary>
		/// Represents a situation where none of the other options are valid, e.g. input int is negative.
		/// </summary>
		Undefined = ((int)'?'),
		/// <summary>
		/// Represents a situation where none of the other options are valid, e.g. input int is negative.
		/// </summary>
		Others = ((int)'O'),
		// Cell planes the cross-section commands name: the longitudinal direction and the transverse YZ plane.
		L = ((int)'L'),
		YZ = ((int)'Y' * 256 + (int)'Z')
	}
	#endregion Axis

}
