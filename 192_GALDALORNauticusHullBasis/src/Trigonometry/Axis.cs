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
		X = 'X',
		/// <summary>
		///Represents the Axis on which flange thickness and width is placed.
		/// </summary>
		Y = 'Y',
		/// <summary>
		/// Represents the Axis where the web height is placed.
		/// </summary>
		Z = 'Z',
		/// <summary>
		/// Represents a situation where none of the other options are valid, e.g. input int is negative.
		/// </summary>
		Undefined = '?',
		/// <summary>
		/// Represents a situation where none of the other options are valid, e.g. input int is negative.
		/// </summary>
		Others = 'O',
		// Cell planes the cross-section commands name: the longitudinal direction and the transverse YZ plane.
		L = 'L',
		YZ = ('Y' * 256 + 'Z')
	}
	#endregion Axis

}
