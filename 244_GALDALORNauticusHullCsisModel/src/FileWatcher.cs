/*
 * Watches one existing file for last-write changes. While raising events is enabled, each change
 * event starts a one-shot one-second timer. Both the event and the timer's expiry only write a
 * marker and the current millisecond to the console. SuspendWatch and ResumeWatch toggle event
 * raising on the shared watcher, and Dispose releases the watcher and the timer.
 */
using System;
using System.IO;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	public class FileWatcher : IDisposable
	{
		protected FileSystemWatcher _watcher;
		private System.Timers.Timer  timer;

		public FileWatcher()
		{
		}

		/// <summary>
		/// This detaches the handler and disposes the watcher and the timer.
		/// </summary>
		public void Dispose()
		{
			if (_watcher != null)
			{
				_watcher.Changed -= new FileSystemEventHandler(OnChanged);
				_watcher.Dispose();
			}
			if (timer != null)
				timer.Dispose();
		}

		public void WatchFile(string file)
		{  
			FileInfo f = new FileInfo(file);
			// A missing file leaves the watcher unset, so suspend, resume and dispose fall through
			// their null checks.
			if (!f.Exists) return;

			// Create a new FileSystemWatcher and set its properties. 
			_watcher = new FileSystemWatcher();
			_watcher.Path = f.DirectoryName;

			_watcher.NotifyFilter = NotifyFilters.LastWrite;

			// Only watch the specified file.
			_watcher.Filter = f.Name;

			_watcher.Changed += new FileSystemEventHandler( OnChanged);

			// Begin watching. 
			_watcher.EnableRaisingEvents = true;
		}

		protected void SuspendWatch()
		{
			if (_watcher != null)
				_watcher.EnableRaisingEvents = false;
		}

		protected void ResumeWatch()
		{
			if (_watcher != null)
				_watcher.EnableRaisingEvents = true;
		}


		protected virtual void OnChanged(object source, FileSystemEventArgs e)
		{
			if (_watcher.EnableRaisingEvents)
			{
				if (timer == null)
				{
					// Created on the first change and reused afterwards; AutoReset false makes it
					// fire once per Start.
					timer = new System.Timers.Timer(1000);
					timer.AutoReset = false;
					timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
				}

				timer.Start();
				Console.WriteLine("ev " + DateTime.Now.Millisecond);
			}
			else
				Console.WriteLine("ZZZZZ " + DateTime.Now.Millisecond);
		}


		private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			Console.WriteLine("******** " + DateTime.Now.Millisecond);
			timer.Stop();
		}

	}
}
