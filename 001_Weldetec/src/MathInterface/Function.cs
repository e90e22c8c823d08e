namespace Weldetec.MathInterface
{
	/// <summary>
	/// A function is a mapping between a set of real numbers, R and a set of real numbers.
	/// </summary>
	public delegate double Function(double x);
}
