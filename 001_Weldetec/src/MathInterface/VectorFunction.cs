namespace Weldetec.MathInterface
{
	/// <summary>
	/// 
	/// A vector function is a function from and to real number vectors
	/// u:R^n->R^m
	/// This class however does only support output vectors of dim 1, i.e. the function return
	/// values i.e. singleton result vectors.
	/// </summary>
	public delegate double VectorFunction(double[] x);
}
