namespace Weldetec.MathInterface
{
	/// <summary>
	/// 
	/// A parametric function is a function of n-real variables and zero or more parameters.
	/// It is a function from real number vectors and real parameters to a real number.
	/// u:R^{n+p}->R
	/// where p is the number of parameters.
	/// This class however does only support output vectors of dim 1, i.e. the function return
	/// values scalar output
	/// </summary>
	public delegate double ParametricFunction(double x, double[] parameters);


	/// <summary>
	/// 
	/// A parametric function is a function of n-real variables and zero or more parameters.
	/// It is a function from real number vectors and real parameters to a real number.
	/// u:R^{n+p}->R
	/// where p is the number of parameters.
	/// </summary>
	public delegate double ParametricVectorFunction(double[] x, double[] parameters);

	/// <summary>
	/// A parametric vector map is a function from and to real number vector. It also takes a number of real valued parameters
	/// u:R^{n+p}->R^m
	/// </summary>
	public delegate void ParametricVectormap(double [] x, double[] result, double[] parameters);

	/// <summary>
	/// Object form of ParametricFunction. Parameters are held on the instance, so Value takes only
	/// x.
	/// </summary>
	public interface IParametricFunction
	{
		/// <summary>
		/// Parameters are replaced as a whole array, not element by element.
		/// </summary>
		double[] Parameters { get; set; }

		double Value(double x);
	}

	/// <summary>
	/// Object form of ParametricVectorFunction, with parameters held on the instance.
	/// </summary>
	public interface IParametricVectorFunction
	{
		double[] Parameters { get; set; }

		double Value(double[] x);
	}
}
