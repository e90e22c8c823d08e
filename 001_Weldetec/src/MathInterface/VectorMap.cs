namespace Weldetec.MathInterface
{
	/// <summary>
	/// A vector map is a function from and to real number vectors
	/// u:R^n->R^m
	/// </summary>
	public delegate void VectorMap(double[] x, double[] result);


	/// <summary>
	/// Fills a matrix supplied by the caller instead of returning a new one.
	/// </summary>
	public delegate void VectorMatrixMap(double[] x, double[,] j);
}
