using System;
using System.Windows.Forms;
using System.Threading;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// This class takes an expected workload in the form of a number of milliseconds.
	/// The class executes it synchronously (i.e. the calling thread waits for execution and is blocked),
	/// but provides a running progress bar indicating that the thread is still
	/// busy executing.
	/// </summary>
	public class TimedProgress
	{
		private string		_progressWindowCaption;
		private string		_operationText;
		private string		_serviceName;
		private DateTime	_lastTime;
		private string		_preferencesKey		= "GALDALOR";
		private string		_preferencesSubKey	= "BRIX";
		private double		_milliseconds		= 0;
		private double		_millisecondsUsed	= 0;


		private delegate void OnEventDelegate();

		private FunProgressWindow	_funProgress	= null;
		private	bool				_showPercentProgress	= false;


		/// <summary>
		/// Fixed duration variant: with an empty service name, Show never writes the measured time
		/// back.
		/// </summary>
		public TimedProgress(string progressWindowCaption, string preferencesSubKey, string operationText, int milliseconds)
		{
			_progressWindowCaption	= progressWindowCaption;
			_operationText			= operationText;
			_milliseconds			= milliseconds;
			_serviceName			= "";
			_preferencesSubKey		= preferencesSubKey;
		}

		public TimedProgress(string progressWindowCaption, string preferencesSubKey, string operationText, string serviceName)
		{
			_progressWindowCaption	= progressWindowCaption;
			_operationText			= operationText;
			_preferencesSubKey		= preferencesSubKey;
			_serviceName			= serviceName;

			// The stored value is the time measured by an earlier Show for this service name.
			string preferences = RegistryPreferences.Read(_preferencesKey, _preferencesSubKey, serviceName);
				
			// Missing, empty or unparsable stored values fall back to 5000 ms, so each bar step is
			// 50 ms.
			if (preferences == null || preferences.Length == 0)
				_milliseconds = 5000;
			else
			{
				if (Double.TryParse(preferences, System.Globalization.NumberStyles.Number, null, out _milliseconds))
				{
					// limit the number of milliseconds to 1 minute to ensure the percentages stay below 100% !!!
					if (_milliseconds > 60000) 
						_milliseconds = 60000;
				}
				else
					_milliseconds = 5000;
			}
	
		}


		public bool ShowPercentProgress
		{
			get {return _showPercentProgress;}
			set {_showPercentProgress = value;}
		}
		

		public double MillisecondsUsed
		{
			get {return _millisecondsUsed;}
		}


		/// <summary>
		/// Called from the worker thread at its start, so the measured time includes window startup
		/// but not the work done before Show.
		/// </summary>
		private void ResetTimer()
		{
			_lastTime = DateTime.Now;
			_millisecondsUsed = 0;
		}


		public void Show()
		{
			_funProgress				= new FunProgressWindow();
			_funProgress.AllowCancel	= false;

			_funProgress.Cursor			= Cursors.WaitCursor;
			_funProgress.Text			= _progressWindowCaption;
			_funProgress.ShowPercentProgress	= _showPercentProgress;

			// start a thread doing some stuff
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.DoSomeWork), _funProgress);

			// note that the form is shown modal, such that the main thread will wait
			_funProgress.ShowDialog();

			// Only the value set by Close is saved; if Close never ran, 0 is written.
			if (_serviceName.Length > 0)
				RegistryPreferences.Write(_preferencesKey, _preferencesSubKey, _serviceName, _millisecondsUsed.ToString()) ;

		}


		/// <summary>
		/// Use this method to close the progress bar and to compute the used time for the running operation.
		/// </summary>
		public void Close()
		{
			if (_funProgress == null)
				return;

			// See if calling thread is not the same as GUI thread:
			try
			{ 
				// Close may come from any thread; the measurement and disposal run on the window's
				// thread, and the marshalled call re-enters this method there.
				if (_funProgress.InvokeRequired)
				{
					OnEventDelegate delg = new OnEventDelegate(Close);
					_funProgress.Invoke(delg, null);
				}
				else
				{
					TimeSpan diff = DateTime.Now - _lastTime;

					// A zero or negative difference keeps the previous value, so a clock going
					// back never stores a negative duration.
					if (diff.Ticks > 0)
						_millisecondsUsed = diff.TotalMilliseconds;

					_funProgress.End();
					_funProgress.Dispose();
					// Clearing the field is also the stop signal the worker loop checks on each
					// pass.
					_funProgress = null;
				}
			}
			catch
			{
			}
		}
		
		
		/// <summary>
		/// A thread started by Show()
		/// </summary>
		/// <param name="status">Progress window reference</param>
		private void DoSomeWork(object status)
		{
			FunIProgressCallback	funProgressCallback	= status as FunIProgressCallback;

			try
			{
				// One hundredth of the duration per step, so the bar reaches the end after roughly
				// the expected time; 5000 ms gives 50 ms steps.
				double	delaymsec	= _milliseconds/100;
	
				ResetTimer();

				if (!funProgressCallback.IsAborting)
				{
					funProgressCallback.Begin(0, 100);
					funProgressCallback.SetText(_operationText);
				
					int counter = 0;

					// Loop to simulate some work
					while (true)
					{
						if (_funProgress == null)
							return;
	
						funProgressCallback.StepTo(counter);

						// increment
						counter++;
						
						// After 99 the bar drops back to 50 and cycles 50..99 until Close, so
						// overruns never show a full bar.
						if (counter == 100)
							counter = 50;

						if (funProgressCallback.IsAborting)
						{
							break;
						}

						Thread.Sleep((int)delaymsec);
						if (funProgressCallback.IsAborting)
						{
							break;
						}
					}

				}
			}
			catch (ThreadAbortException )
			{
			}
			catch (ThreadInterruptedException)
			{
			}
			
			Thread.Sleep(0);
		}

	}


}
