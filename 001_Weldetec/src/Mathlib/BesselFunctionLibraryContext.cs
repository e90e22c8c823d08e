/*
 * Carries one spherical Bessel order's inputs and result between a queuing thread and a worker;
 * the worker calls Complete, and the queuing thread blocks in Wait until then.
 */
using System;
using Weldetec.Framework;
using System.Threading;
using Weldetec.Mathlib.Functions;

namespace Weldetec.Mathlib
{
	///<summary>A simple class holding the context in which Bessel function should be generated.</summary>
	public class BesselFunctionLibraryContext
	{
		/// <summary>
		/// Starts unsignaled and stays signaled once set, so a Wait after Complete returns at once.
		/// </summary>
		ManualResetEvent _completionEvent;
		
		public BesselFunctionLibraryContext() {
			_completionEvent = new ManualResetEvent(false);
		}
		
		public String BesselFileLocation;
		public Bessel BesselFunction;
		public int l;
		public int lMax;
		public double xMax;
		public int nPeriodSamples;
		public Spline BesselSpline;
		
		public void Complete() {
			_completionEvent.Set();
		}
		
		public void Wait() {
			_completionEvent.WaitOne();
		}
	}
}
