namespace GALDALOR.Nauticus.HullGeometry.Figures
{
	using System.Windows;
	using System.Windows.Media.Effects;
	using DynamicGeometry;

	/// <summary>
	/// Represents a figure in the drawing.
	/// </summary>
	/// <condition>The derived class has a default constructor.</condition>
	public abstract class FigureBaseNH : FigureBase
	{

		/// <summary>
		/// Formula to calculate the output, and set figure properties accordingly.
		/// </summary>
		public abstract void Generate();

	}
}
