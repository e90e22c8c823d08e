using System;
using Weldetec.Framework;
using Weldetec.Mathlib;

namespace Weldetec.Integrator
{
	/// <summary>
	/// A struct holding components of the embedded Runge-Kutta method (scheme)
	/// described by a Butcher Tableau.
	/// </summary>
	public class ButcherTableau
	{
		/// <summary>
		/// Stage count. It sizes every array below, and the integrator takes its stage count from
		/// here.
		/// </summary>
		public int nStages;

		/// <summary>
		/// Array of stage abscissae.
		/// </summary>
		public double[] c;
		/// <summary>
		/// Array of stage coefficients.
		/// </summary>
		public double[,] a;
		/// <summary>
		/// Weighting coefficients for the OD integration.
		/// </summary>
		public double[] b;
		/// <summary>
		/// Weighting coefficients used to compute the vector of truncation errors.
		/// </summary>
		public double[] bh;
		/// <summary>
		/// The arrays holding the differences c-ch are vital to the accurate estimation of 
		/// error or the orginal approximation. They are estimated by one
		/// higher-order formula and one (embedded) lower-order formula, and their
		/// difference is our estimate of the truncation error to the cubic formula.
		/// </summary>
		public double[] db;

		/// <summary>
		/// Construct a butcher tableu struct of the specified accuracy.
		/// </summary>
		/// <param name="n">The number of stages that should be used when integrating 
		/// ODEs defined by this tableau.</param>
		public ButcherTableau(int n)
		{
			this.nStages = n;
			this.c = new double[n];
			this.a = new double[n, n];
			this.b = new double[n];
			this.bh = new double[n];
			// db starts as zeros. GenericRungeKuttaIntegrator's constructor fills this same array
			// with b - bh.
			this.db = new double[n];
		}
	}

	/// <summary>
	/// A RungeKuttaIntegrator is an IODEIntegrator that implements Cash-Karp integrator
	/// using a 5th order embedded Runge-Kutta method with a 4th order error estimate.
	/// </summary>
	/// <remarks>
	/// The implementation is a C# "translation" of the Numerical Recipes routine rkqs.h 
	/// (http://www.nr.com)
	/// Parameters:
	///  - SAFETY: 
	///  - PGROW and PSHRNK: 
	///  - ERRCON: 
	///  - MaxStepReductionFactor: 
	///  - MaxStepIncreaseFactor: 
	/// 
	/// Method: Input); 
	///  - x: starting value of the independent variable, 
	///  - ndim: total number of components
	/// 
	/// Output); 
	///  - x: variable advanced by hdis
	/// It also returns the estimated next stepsize as hnext.
	/// </remarks>
	public class GenericRungeKuttaIntegrator : IODEIntegrator
	{
		/// <summary> 
		/// A precision argument that prevents division by zero. 
		/// </summary>
		public const double TINY = 1.0e-30;
		/// <summary>
		/// The (absolute) for which the integrator should aim to use different from the user-
		/// supplied value in the constructor.
		/// </summary>
		public const double DefaultAccuracy = 1.0e-8;

		/// <summary>
		/// Safety factor for step size control.
		/// </summary>
		const double SAFETY = 0.9;
		/// <summary>
		/// PGROW and PSHRNK
		/// </summary>
		const double PGROW = -0.2;
		/// <summary>
		/// These are the exponents applied to errmax: -1/5 when growing h and -1/4 when shrinking
		/// it.
		/// </summary>
		const double PSHRNK = -0.25;
		/// <summary>
		/// ERRCON
		/// </summary>
		const double ERRCON = 1.89e-4;
		/// <summary>
		/// Maximum reduction in stepsize following a failed step.
		/// </summary>
		const double MaxStepReductionFactor = 0.1;
		/// <summary>
		/// Maximum increase in stepsize following a successful step.
		/// </summary>
		const double MaxStepIncreaseFactor = 5.0;

		#region RK method coefficients
		/// <summary>
		/// These hold references to the tableau's own arrays and are set in the constructor.
		/// </summary>
		double[] c;
		double[,] a;
		double[] b;
		double[] bh;
		double[] db;
		#endregion

		#region Members

		ButcherTableau _tableau;

		/// <summary>
		/// Number of stages for which coefficients of the ODE system are computed.
		/// </summary>
		private int nStages;

		/// <summary>
		/// The dimension of the y-vector and the used difference schemes (estimators).
		/// </summary>
		int _n;

		/// <summary>
		/// The estimation accuracy which must be achieved. This parameter
		/// is used to adjust the step size taken when integrating the system.
		/// The Kash-Carp integrator used here is the adaptive form using variable
		/// step sizes.
		/// </summary>
		double _accuracy = DefaultAccuracy;

		// The ak[1..nStages] arrays hold the k_1, k_2, .. k_s values in the above
		// equations.
		double[][] _ak;

		// ytemp[] holds the temp array of computations of the ODE system
		double[] _ytemp;

		// Array holding additional values computed via the ComputeValues delegate
		double[] _yComputed;

		// the yerr[1..n] that is applied to the final value of y[1..n] of the y vector
		// gives an estimate of the truncation error in the computed integration,
		// i.e. yn-1 + youterr = ytrue
		double[] _yerr;

		// Array holding the derivatives dy/dx; shuffled into nodes etc...
		double[] _dydx;

		// Array holding typical size of y components
		double[] _yscal;

		// An array keeping track of which yvector items have been integrated or not
		// and which items have been computed.
		bool[] _integrated;
		bool[] _computed;

		#endregion

		/// <summary>
		/// Construct a new RungeKuttaIntegrator that can integrate ODEs of the
		/// dimension dimension.
		/// </summary>
		/// <param name="dimension">The dimension of the differential system tp be integrated.</param>
		/// <exception cref="WeldetecException">When dimension is smaller than 1.</exception>
		public GenericRungeKuttaIntegrator(int dimension, ButcherTableau tableau)
		{
			// Resize the data vectors
			if (dimension <= 0)
			{
				throw new WeldetecException("Dim. must be > 0");
			}

			// Save things here...
			nStages = tableau.nStages;
			// The tableau is kept by reference and its arrays are not copied. A tableau shared by
			// several integrators is written by each constructor at 875.
			_tableau = tableau;
			_n = dimension;

			// Create new array and initilize any array items to 0
			_ak = new double[nStages][];
			// _ak[0] is never filled; stage 0 uses dydx directly.
			for (int stage= 0; stage < nStages; stage++)
			{
				_ak[stage] = new double[_n];
			}

			// Copy contents of tableau and link references for the butcher tableau items
			int nStages1 = _tableau.nStages;
			c = _tableau.c;
			a = _tableau.a;
			b = _tableau.b;
			bh = _tableau.bh;
			db = _tableau.db;
			for (int s = 0; s < nStages1;s++)
			{
				// Error weights db = b - bh, so yerr is the difference of the two embedded
				// solutions.
				db[s] = b[s] - bh[s];
			}
			
			_ytemp = new double[_n];
			_yComputed = new double[_n];
			_yerr = new double[_n];
			_dydx = new double[_n];
			_yscal = new double[_n];


			// Create the flags...
			_integrated = new bool[_n];
			_computed = new bool[_n];
			
			_ResetCompletedFlags();
		}
		
		#region IODEIntegrator Interface
		/// <summary>
		/// Get or set the estimation accuracy that must be achieved.
		/// </summary>
		/// <remarks>
		/// When integrating a system of differential equations this parameter dictactes
		/// how the integration steps are being taken. In essence this parameter is the
		/// mechanism which governs when the stepsize (h) should be increased or reduced
		/// when the integrator encounters internal problems integrating the system.
		/// </remarks>
		public double Accuracy
		{
			get { return _accuracy; }
			set { _accuracy = value; }
		}
		
		/// <summary>
		/// Get/set the function called by the integrator to retrieve the typical sizes of the
		/// yvector components in order to determine absolute or relative error.
		/// </summary>
		public InterceptIntegration ScaleVectorAccessor { get; set; }

		/// <summary>
		/// Integrate the ODE system of dimension n by one step from x+n, where the last step was
		/// htry. The value which the integrator deems to be the optimal size of the next step is
		/// returned in hnext while the actual size of the taken step is returned in hdist.
		/// The dependent variable vector y is updated to keep track of which y component have
		/// been integrated so far. This allows for components derived from functions of preveeding
		/// functions to be integrated in order.
		/// </summary>
		/// <param name="x">On input, x is the abscissa; on output, the value at end of step.</param>
		/// <param name="y">On input, y[] is the input derivative sampling vector; on output this
		/// is replaced by the value at the end of the integration step.</param>
		/// <param name="htry">The estimated step size to use.</param>
		/// <param name="hdid">The step size that actually was used.</param>
		/// <param name="hnext">The estimated next step siz that the driver should use.</param>
		/// <param name="derivs">The integration driver that gives the derivative of order n of the continous
		/// function to be integrated.</param>
		/// <param name="values">A optional defered evaluation function used to supply values of the derivatives
		/// that may integrated directly or be inter-dependent of each other.</param>
		public void Integrate(ref double x, ref double[] y, double htry, out double hdid, out double hnext,
			Derivative derivs, ComputeValues values)
		{
			_ResetCompletedFlags();
			// Use this pass of the differential to fill in the _dydx array; this array is
			// used throughout
			derivs(x, y, ref _dydx, ref _integrated);
			
			double errmax;
			double h = htry;

			// This is derived from the SET_ERROR_SCALE(dydx, yscale) macro...
			if (ScaleVectorAccessor != null)
				ScaleVectorAccessor(x, _yscal);
			else
			{
				for (int n = 0; n < _n; n++)
				{
					// Typical sizes of y[i] and y[i]'(x) components; we don't know which ones are going to
					// be filled in in a particular evaluation, hence if _yComputed[i] is defined we need
					// to scale it appropriately.
					_yscal[n] = Math.Abs(y[n]) + Math.Abs(_dydx[n]*h)+ TINY;
				}
			}
			
			while (true)
			{
				// Take the integration step; under conditions where the ODE system used depends on 
				// results computed _within_ the ODE system purosefully, we may have to
				// reduce the size of the step being taken (h) and retry integrating.
				_MakeIntegrationStep(y, _dydx, x, h, ref _ytemp, ref _yerr, derivs, values);

				// Compute the quality of the step by taking the maximums of all ODE estimates found
				// in the yoerr vector and normalizing by the desired end value. The smallest h value
				// giving an error < 1 will be deemed the best h.
				errmax = 0.0;
				for (int n = 0; n < _n; n++)
				{
					// _yerr was already divided by _yscal at 1137, so errmax is a scaled error.
					errmax = Math.Max(errmax, Math.Abs(_yerr[n]));
				}
				
				// Accuracy must be positive. At zero, errmax becomes infinite or NaN and no step
				// passes the test.
				errmax /= Accuracy;
				if (errmax <= 1.0)
					break;
				
				// Reduce the stepsize according to the formula which ends up determining the
				// log (base ten) difference between computing h and h-1... This explains the
				// values 0.1 and 5..., however the only possible reduction of h by 0.1 is applicable
				// when errmax = infinity...
				double hTemp = SAFETY*h*Math.Pow(errmax, PSHRNK);

				// We cannot reduce the stepsize by more than a factor of ten (MaxStepReductionFactor) at any time...
				h = h > 0.0 ? Math.Max(hTemp, MaxStepReductionFactor*h) : Math.Min(hTemp, MaxStepReductionFactor*h);
				// ...this in itself is not dependent on the integration method...
				double xnew = x+h;
				// ...or is it?
				if (xnew == x)
				{
					ErrorHandler.Error(string.Format("Stepsize underflow in RungeKuttaIntegrator.Integrate occurred at x={0}",
						x));
				}
			}
			// ERRCON = (5/SAFETY)^(1/PGROW), about 1.89e-4. Below it the growth formula would
			// exceed 5, so growth is capped at 5*h. Example: errmax = 1 gives hnext = 0.9 * h.
			if (errmax > ERRCON) 
			{
				// Error is too large... Move the integrator on with a smaller stepsize...
				hnext = SAFETY*h*Math.Pow(errmax, PGROW);
			}
			else
			{
				// Adjust the next stepsize taimed to get an error estimate for y closer to 1.0...
				hnext = MaxStepIncreaseFactor*h;
			}
			// x advances by the accepted h, which may be smaller than htry.
			x = x+h;
			hdid = h;

			// Commit the independent y values computed in this pass
			// and record which of the variables have been integrated so far
			for (int n = 0; n < _n; n++)
			{
				// _MakeIntegrationStep received ref _ytemp as yout, so its result is in _ytemp
				// here.
				y[n] = _ytemp[n];
			}
		}

		#endregion
		#region Private routines

		/// <summary>
		/// Reset the flags containing whether the dependent variables y[i] have
		/// been computed and integrated or not. This needs to be done at the
		/// beginning of each integration step.
		/// </summary>
		void _ResetCompletedFlags()
		{
			for (int n = 0; n < _n; n++)
				_computed[n] = _integrated[n] = false;
		}

		/// <summary>
		/// Apply the classical Runge-Kutta formulas to proceed one step; the dependent variable y[]
		/// and its derivative dydx are integrated from x to x+h, the estimated absolute error of the
		/// computations for the components of the dependent variable vector is placed in yerr[], the
		/// updated vector yout.  </summary>
		/// <param name="y">The input vector.</param>
		/// <param name="dydx">The derivatives of the components of y.</param>
		/// <param name="x">Integration start value for x.</param>
		/// <param name="h">Integration step size.</param>
		/// <param name="yout">The result (new) y-vector value.</param>
		/// <param name="yerr">The truncation error estimate.</param>
		/// <param name="derivs">The handler that makes available the derivative of a position in a (double[3]) vector.</param>
		void _MakeIntegrationStep(double[] y, double[] dydx, double x, double h, 
			ref double[] yout, ref double[] yerr, Derivative derivs,
			ComputeValues values)
		{
			double xtemp;
			bool valuesComputed = false;

			// Increment the value of y[i] and dydx
			for (int n = 0; n < _n; n++)
			{
				// Only components that derivs flagged as integrated get the stage-1 estimate. The
				// others keep their previous _ytemp value unless values supplies them.
				if (_integrated[n])
					_ytemp[n] = y[n]+h*a[1,0]*dydx[n];
			}
			
			// Compute dependent variables for the stage-1 estimate _ytemp
			if (!valuesComputed && values != null)
				valuesComputed = values(x, _ytemp, ref _yComputed, _integrated, ref _computed);

			// Record the completed flags for this step
			for (int dep = 0; dep < _n; dep++)
			{
				// Components that are not integrated but were computed take the values delegate's
				// result instead.
				if (!_integrated[dep] && _computed[dep])
					_ytemp[dep] = _yComputed[dep];
			}
		
			double sum;
			// Fill in computed values for stages 1 through s-1
			for (int Stage=1; Stage < nStages-1; Stage++)
			{
				// Flags are cleared so each stage reports afresh which components derivs
				// integrated.
				_ResetCompletedFlags();
				// X is progressing along the time-axis...
				xtemp = x+c[Stage] * h;
				// The derivative may happen to be a complete step behind or agead of the evaulation of
				// y's. This is OK, when the derivs method knows which components of
				// the ytemp vector are meaningfull in a particular pass
				valuesComputed = derivs(xtemp, _ytemp, ref _ak[Stage], ref _integrated);

				for (int dep = 0; dep < _n; dep++)
				{
					sum = a[Stage+1,0]*dydx[dep];
					for (int j = 1; j <= Stage; j++)
					{
						sum += a[Stage+1,j]*_ak[j][dep];
					}
					if (_integrated[dep])
						_ytemp[dep] = y[dep]+h*sum;
				}
				// Compute dependent variables for the _ak[Stage] passing values of _ak[Stage] and _ytemp
				if (!valuesComputed && values != null)
					valuesComputed = values(xtemp, _ytemp, ref _yComputed, _integrated, ref _computed);

				// This may not get odd results here, but the array values should have been computed
				// now; however for some x[i] some values of _ak[Stage] may need to be derived...
				for (int dep = 0; dep < _n; dep++)
				{
					if (!_integrated[dep] && _computed[dep])
						_ytemp[dep] = _yComputed[dep];
				}
			}

			// Compute the last evaluations
			int lastStage = nStages-1;
			_ResetCompletedFlags();
			xtemp = x + c[lastStage] * h;

			// The final stage's derivative feeds only the b and db sums; no further stage input is
			// built.
			valuesComputed = derivs(xtemp, _ytemp, ref _ak[lastStage], ref _integrated);
			// Compute new y0.
			for (int n = 0; n < _n; n++)
			{
				if (_integrated[n])
				{
					sum = b[0]*dydx[n];
					for (int j = 1; j < nStages; j++)
					{
						sum += b[j]*_ak[j][n];
					}
					// yout is the _ytemp field passed by ref, so this overwrites the stage input
					// in place.
					yout[n] = y[n] + h * sum;
				
				}
			}
			
			// Compute dependent variables
			if (!valuesComputed && values != null)
				valuesComputed = values(xtemp, _ytemp, ref _yComputed, _integrated, ref _computed);
			for (int n = 0; n < _n; n++)
				if (_computed[n]) yout[n] = _yComputed[n];

			// Estimate error as difference between fourth and fifth order methods
			for (int n = 0; n < _n; n++)
			{
				if (_integrated[n])
				{

					sum = db[0]*dydx[n];
					for (int j = 1; j < nStages; j++)
					{
						sum += db[j]*_ak[j][n];
					}
					// Dividing by _yscal makes the error relative. Non-integrated components get 0
					// and never affect acceptance.
					yerr[n] = h*sum/_yscal[n];
				}
				else
					yerr[n] = 0;
			}
		}

		#endregion
 	}
}
