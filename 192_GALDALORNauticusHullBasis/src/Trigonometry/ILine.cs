namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	#region Interface ILine
	/// <summary>
	/// A 2D geometrical line  
	/// </summary>
	/// <remarks>
	/// Introduced primarily because the primary use of 2D lines was for perpendicular use 
	/// </remarks>
	public interface ILine 
	{
		/// <summary>
		/// Returns a Z coordinate for a given Y coordinate.
		/// </summary>
		/// <param name="y">The distance while in the Y direction.</param>
		/// <returns>The Z coordinate</returns>
		double GetZ(double y);

		/// <summary>
		/// Returns a Y coordinate for a given Z coordinate.
		/// </summary>
		/// <param name="z">The distance while in the Z direction.</param>
		/// <returns>The Y coordinate</returns>
		double GetY(double z);

		/// <summary>
		/// Intersect existing line with another line.
		/// </summary>
		/// <param name="line">The other PlaneLine, to intersect this one with</param>
		/// <returns>The intersection.</returns>
		PointD Intersection(ILine line); 
    
		/// <summary>
		/// Returns the length in the 2D plane of the current plane.
		/// </summary>
		double Length{get;}
        
		/// <summary>
		/// The start point of the line
		/// </summary>
		PointD P1{get;set;}
        
		/// <summary>
		/// The end point of the line
		/// </summary>
		PointD P2{get;set;}
	}
	#endregion ILine
}
