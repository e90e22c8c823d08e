namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Concept line style.
	/// </summary>
	public enum LineStyle
	{
		/// <summary>
		/// Solid line.
		/// </summary>
		Solid,

		/// <summary>
		/// Dotted line.
		/// </summary>
		Dot,

		/// <summary>
		/// Dashed line.
		/// </summary>
		Dash,

		/// <summary>
		/// Dash-dot line.
		/// </summary>
		DashDot,

		/// <summary>
		/// Dash-dot-dot line.
		/// </summary>
		DashDotDot,

		/// <summary>
		/// Dash-dash-dot line.
		/// </summary>
		DashDashDot
	}
}
