using System;
using Weldetec.Framework;
using Weldetec.Mathlib;

namespace Weldetec.Integrator
{
	/// <summary>
	/// BulirschStoerIntegrator is an IODEIntegrator that implements the Bulirsch Stoer algorithm
	/// using a Richardson extrapolation (polynomial fit).
	/// </summary>
	/// <remarks>
	/// The implementation is a C# "translation" of the Numerical Recipes routine bsstep.h 
	/// (http://www.nr.com)
	///  Original routines by P.Bulirsch and R. Stoer, Numer.Math. 8, 1-13 (1966)
	///  Parameters:
	///  - KMAXX: Maximmum row number used in the extrapolation
	///  - IMAXX: KMAXX+1
	///  - SAFE1: Safety factor for stepsize control
	///  - SAFE2: Safety factor for stepsize control
	///  - REDMAX: Max. factor for step reduction after failure
	///  - REDMIN: Min. factor for step reduction following failure
	///  - TINY: A small number
	///  - SCALMX: 1/SCALMX is the max. factor by which stepsize can be increased
	/// </remarks>
	public class BulirschStoerIntegrator : IODEIntegrator
	{
		/// <summary>
		/// Maximmum row number used in the extrapolation
		/// </summary>
		const int KMAXX = 8;

		/// <summary>
		/// KMAXX+1
		/// </summary>
		const int IMAXX = KMAXX+1;

		/// <summary>
		/// Safety factor for stepsize control
		/// </summary>
		const double SAFE1 = 0.25;

		/// <summary>
		/// Safety factor for stepsize control
		/// </summary>
		const double SAFE2 = 0.7;

		/// <summary>
		/// Max. factor for step reduction after failure
		/// </summary>
		const double REDMAX = 1.0e-5;

		/// <summary>
		/// Min. factor for step reduction following failure
		/// </summary>
		const double REDMIN = 0.7;

		/// <summary>
		/// A small number.
		/// </summary>
		const double TINY = 1.0e-30;
		
		/// <summary>
		/// 1/SCALMX is the max. factor by which stepsize can be increased.
		/// </summary>
		const double SCALMX = 0.1;

		/// <summary>
		/// The dimension of the y-vector and the used difference schemes (estimators).
		/// </summary>
		int _n;

		/// <summary>
		/// The estimation accuracy which must be achieved.
		/// </summary>
		double _accuracy;

		// Flags keeping track of whether y[i] and yComputed[i] have been integrated or
		// computed respectively
		bool[] _integrated;
		bool[] _computed;

		// Input variables
		int _kmax;
		int _kopt;
		
		double _xnew;
		double[] _a;
		double[,] _alf;
		int[] _nseq;
		double[,] _d;
		double[] _err;
		double[] _x;
		double[] _ysav;
		double[] _yerr;
		double[] _yseq;
		double[] _dydx;
		double[] _yscal;
		double[] _c;
		double[] _ym;
		double[] _yn;
		bool _first = true;
		double _epsold = -1.0;
		
		/// <summary>
		/// Construct a new BulirschStoerIntegrator that can integrate ODEs of the
		/// dimension dimension.
		/// </summary>
		/// <param name="dimension">The dimension of the differential system tp be integrated.</param>
		/// <exception cref="WeldetecException">When dimension is smaller than 1.</exception>
		public BulirschStoerIntegrator(int dimension)
		{
			// Resize the data vectors
			if (dimension <= 0)
			{
				throw new WeldetecException("Dim. must be > 0");
			}
			_n = dimension;
			// Indexed 1..IMAXX, so it needs IMAXX+1 slots: the loop at 196 writes _a[KMAXX+1].
			_a = new double[IMAXX+1];
			_alf = new double[IMAXX, IMAXX];
			// Index 0 is a placeholder because rows are 1-based. Row k uses _nseq[k] midpoint
			// substeps (2, 4, ..., 18).
			_nseq = new int[] { 0, 2, 4, 6, 8, 10, 12, 14, 16, 18 };
			_d = new double[_n, IMAXX];
			_err = new double[IMAXX];
			_x = new double[IMAXX];
			_yerr = new double[_n];
			_ysav = new double[_n];
			_yseq = new double[_n];
			_dydx = new double[_n];
			_yscal = new double[_n];
			_c = new double[_n];
			_ym = new double[_n];
			_yn = new double[_n];
			_integrated = new bool[_n];
			_computed = new bool[_n];
		}

		#region IODEIntegrator Interface
		/// <summary>
		/// Get or set the estimation accuracy that must be achieved.
		/// </summary>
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
		/// Proceed from x by ODE system dydx, starting with an attempted step size htry. 
		/// </summary>
		/// <param name="xx">On input, xx is the abscissa; on output, the value at end of step.</param>
		/// <param name="y">On input, y[] is the input derivative sampling vector. On output this is replaced by the value at the end of the integration step.</param>
		/// <param name="htry">The estimated step size to use.</param>
		/// <param name="hdid">The step size that actually was used.</param>
		/// <param name="hnext">The estimated next step size that the driver should use.</param>
		/// <param name="derivs">The derivative vector to integrate.</param>
		public void Integrate(ref double xx, ref double[] y, double htry, out double hdid, out double hnext,
			Derivative derivs, ComputeValues values)
		{
			int i, iq, k, kk, km = 0;
			double eps1, red = 0.0, scale = 1.0, xest;
			double work, wrkmin, fact;
			double h;
			bool reduceH;
			bool exitflag = false;
			double eps = Accuracy;
			double errmax = 1.0;

			hnext = hdid = 0.0;
			// derivs hands back its own arrays by ref, which replaces _dydx and _integrated
			// for this call.
			bool valuesComputed = derivs(xx, y, ref _dydx, ref _integrated);
			if (!valuesComputed && values != null)
				valuesComputed = values(xx, y, ref _yseq, _integrated, ref _computed);

			h = htry;

			// This is derived from the SET_ERROR_SCALE(dydx, yscale) macro...
			for (int n = 0; n < _n; n++)
			{
				// TINY keeps the divisor at 249 nonzero when y[n] and its derivative are both
				// zero.
				_yscal[n] = Math.Abs(y[n]) + Math.Abs(_dydx[n]*h)+TINY;
			}

			// A new tolerance; reinitialize the work coefficients and correction factors
			if (eps != _epsold)
			{
				// -1.0e29 matches no real xx or step, so the test at 222 forces a fresh start
				// after new tables.
				hnext = _xnew = -1.0e29;
				eps1 = SAFE1*eps;
				// Cumulative work per row: _a[1] = 3, _a[2] = 3+4 = 7, _a[3] = 13, ... up to _a[9]
				// = 91.
				_a[1] = _nseq[1]+1;
				for (k = 1; k <= KMAXX; k++)
				{
					_a[k+1] = _a[k]+_nseq[k+1];
				}
				for (iq = 2; iq <= KMAXX; iq++)
				{
					for (k = 1; k < iq; k++)
					{
						_alf[k,iq] = Math.Pow(eps1, (_a[k+1]-_a[iq+1])/((_a[iq+1]-_a[1]+1.0)*(2*k+1)));
					}
				}
				_epsold = eps;
				// Stops at the first order whose extra work outweighs its expected gain. _kmax is
				// the order at which the loop stops.
				for (iq = 2; iq < KMAXX; iq++)
				{
					_kopt = iq;
					if (_a[iq+1] > _a[iq]*_alf[iq-1,iq])
						break;
				}
				_kmax = iq;
			}

			h = htry;
			for (i = 0; i < _n; i++)
			{
				_ysav[i] = y[i];
			}
			// A call that continues exactly where the last one ended (same x and the suggested
			// hnext) keeps the learned _kopt. Any other call restarts at _kmax.
			if (xx != _xnew || h != hnext)
			{
				_first = true;
				_kopt = _kmax;
			}
			reduceH = false;

			while (true)
			{
				for (k=1; k <= _kmax; k++)
				{
					_xnew = xx+h;

					// This fires when h is so small relative to xx that x+h rounds back to xx.
					if (_xnew == xx)
					{
						ErrorHandler.Error("Stepsize underflow in BulirschStoerIntegrator.Integrate");
					}

					_ModifiedMidPointMethod(_ysav, _dydx, _n, xx, h, _nseq[k], ref _yseq,
						derivs, values);
					// Extrapolation abscissa for row k, derived from the substep size h/_nseq[k].
					xest = (h/_nseq[k])*(h/_nseq[k]);
					_PolynomialExtrapolation(k, xest, _yseq, ref y, ref _yerr);
					if (k != 1)
					{
						// The first row has no earlier row to compare with, so errors start at k =
						// 2. TINY keeps errmax and the power below nonzero.
						errmax = TINY;
						for (iq = 0; iq < _n; iq++)
						{
							errmax = Math.Max(errmax, Math.Abs(_yerr[iq]/_yscal[iq]));
						}
						errmax /= eps;
						km = k-1;
						// Predicted step reduction for order km. For km = 1 the exponent is 1/3.
						_err[km] = Math.Pow((errmax/SAFE1), 1.0/(2 * km+1));
					}
					// Convergence is tested only near the expected order, or on every row of a
					// fresh start.
					if (k != 1 && (k >= _kopt-1 || _first))
					{
						if (errmax < 1.0)
						{
							exitflag = true;
							break;
						}
						if (k == _kmax || k == _kopt+1)
						{
							red = SAFE2/_err[km];
							break;
						}
						else if (k == _kopt && _alf[_kopt-1,_kopt] < _err[km])
						{
							red = 1.0/_err[km];
							break;
						}
						else if (_kopt == _kmax && _alf[km,_kmax-1] < _err[km])
						{
							red = _alf[km,_kmax-1] * SAFE2 / _err[km];
							break;
						}
						else if (_alf[km,_kopt] < _err[km])
						{
							red = _alf[km,_kopt-1] / _err[km];
							break;
						}
					}
				}
				if (exitflag)
					break;

				// Clamp red into [REDMAX, REDMIN]: a proposed 0.9 becomes 0.7, and a proposed 1e-7
				// becomes 1e-5.
				red = Math.Min(red, REDMIN);
				red = Math.Max(red, REDMAX);
				h *= red;
				reduceH = true;
			}
			xx = _xnew;
			hdid = h;
			_first = false;
			wrkmin = 1.0E35;

			// Chooses the order with the least work per unit step, where work = fact * _a[kk+1].
			for (kk = 1; kk <= km; kk++)
			{
				// The SCALMX = 0.1 floor limits growth, so hnext is at most 10 * h.
				fact = Math.Max(_err[kk], SCALMX);
				work = fact*_a[kk+1];
				if (work < wrkmin)
				{
					scale = fact;
					wrkmin = work;
					_kopt = kk+1;
				}
			}
			hnext = h/scale;
			// A higher order is tried only if the last row reached _kopt, the order is below
			// _kmax, and no reduction happened in this call. k keeps its value from the loop exit.
			if (_kopt >= k && _kopt != _kmax && !reduceH)
			{
				fact = Math.Max(scale/_alf[_kopt-1,_kopt], SCALMX);
				if (_a[_kopt+1]*fact <= wrkmin)
				{
					hnext = h / fact;
					_kopt++;
				}
			}
		}
		#endregion

		#region Private routines
		/// <summary>
		/// Appends row iest to the extrapolation tableau _d. yz receives the extrapolated value and
		/// dy the last correction, which serves as the error estimate.
		/// </summary>
		private void _PolynomialExtrapolation(int iest, double xest, double[] yest, ref double[] yz, ref double[] dy)
		{
			_x[iest] = xest;
			double yy, v, ddy, f2;
			int j, k1;
			
			for (j=0; j<_n; j++)
			{
				dy[j] = yz[j] = yest[j]; 
			}
			if (iest == 1)
			{
				for (j=0; j<_n; j++)
				{
					_d[j,1] = yest[j];
				}
			}
			else
			{
				for (j=0; j<_n; j++)
				{
					_c[j] = yest[j];
				}
				for (k1 = 1; k1 < iest; k1++)
				{
					// Equal abscissae would divide by zero here. Each row's xest differs because
					// _nseq is strictly increasing.
					ddy = 1.0/(_x[iest-k1]-xest);
					v = xest*ddy;
					f2 = _x[iest-k1]*ddy;
					for (j = 0; j < _n; j++)
					{
						yy = _d[j,k1];
						_d[j,k1] = dy[j];
						ddy = _c[j] - yy;
						dy[j] = v*ddy;
						_c[j] = f2*ddy;
						yz[j] += dy[j];
					}
				}
				for (j = 0; j < _n; j++)
				{
					_d[j,iest] = dy[j];
				}
			}
		}

		/// <summary>
		/// Integrate a system of _n first-order differential equations from involving an odd number of substeps and implementing
		/// the leap-frog scheme of Gregory Gragg.
		/// </summary>
		/// <remarks>
		/// How the number of substeps are motivated can be found in the Numerical Recipes text of the bsstep.h routine.
		/// </remarks>
		/// <param name="y">Vector of _n dependent variables.</param>
		/// <param name="dydx">Vector dydx of _n derivatives.</param>
		/// <param name="nvar"> The number of equations in the derivs system.</param>
		/// <param name="xs">Starting abscissa.</param>
		/// <param name="htot">Total amount by which to integrate. </param>
		/// <param name="nstep">Nuber of substeps to take in the integration.</param>
		/// <param name="yout">Will hold the result of the integration from xs to xs+htot.</param>
		/// <param name="derivs">The derivs system whose derivaives should be integrated.</param>
		void _ModifiedMidPointMethod(double[] y, double[] dydx, int nvar, double xs,
			double htot, int nstep, ref double[] yout, Derivative derivs, ComputeValues values)
		{
			double h, x, swap, h2;
			int i, n;

			// nstep must be positive. _nseq[0] = 0 is never passed, since rows start at 1.
			h = htot/nstep;
			for (i = 0; i < _n; i++)
			{
				_ym[i] = y[i];
				_yn[i] = y[i]+h*dydx[i];
			}

			x = xs+h;
			// yout is replaced by the array derivs returns. It holds derivatives until the closing
			// loop at 415 turns it into the result.
			bool valuesComputed = derivs(x, _yn, ref yout, ref _integrated);
			if (!valuesComputed && values != null)
				valuesComputed = values(x, _yn, ref yout, _integrated, ref _computed);
			
			h2 = 2.0 * h;
			for (n = 2; n <= nstep; n++)
			{
				for (i = 0; i < nvar; i++)
				{
					swap = _ym[i]+h2*yout[i];
					_ym[i] = _yn[i];
					_yn[i] = swap;
				}
				x += h;

				valuesComputed = derivs(x, _yn, ref yout, ref _integrated);
				if (!valuesComputed && values != null)
					valuesComputed = values(x, _yn, ref yout, _integrated, ref _computed);
			}
			// Components not flagged as integrated keep whatever derivs or values last wrote to
			// yout.
			for (int dep = 0; dep < _n; dep++)
			{
				// uncomputed values cannot be integrated...
				if (_integrated[dep])
					yout[dep] = 0.5 * (_ym[dep] + _yn[dep] + h * yout[dep]);
			}
		}
		#endregion
	}
}
