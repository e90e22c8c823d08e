using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A modal progress window that a worker thread drives through FunIProgressCallback; calls from
	/// other threads are passed to the window's thread.
	/// </summary>
	public class FunProgressWindow : Form, FunIProgressCallback
	{
		private ProgressBar progressBar = new ProgressBar();
		private Label textLabel = new Label();
		private Button cancelButton = new Button();
		private volatile bool _aborting;
		private bool _showPercentProgress;
		private string _text = string.Empty;

		public FunProgressWindow()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ControlBox = false;
			ClientSize = new System.Drawing.Size(360, 90);
			textLabel.SetBounds(10, 10, 340, 20);
			progressBar.SetBounds(10, 35, 340, 20);
			cancelButton.Text = "Cancel";
			cancelButton.SetBounds(275, 62, 75, 23);
			cancelButton.Click += delegate { _aborting = true; };
			Controls.AddRange(new Control[] { textLabel, progressBar, cancelButton });
		}

		public bool AllowCancel
		{
			get { return cancelButton.Visible; }
			set { cancelButton.Visible = value; }
		}

		/// <summary>
		/// Adds the percentage reached to the shown text.
		/// </summary>
		public bool ShowPercentProgress
		{
			get { return _showPercentProgress; }
			set { _showPercentProgress = value; }
		}

		public bool IsAborting { get { return _aborting; } }

		public void Begin(int minimum, int maximum)
		{
			SetRange(minimum, maximum);
			StepTo(minimum);
		}

		public void Begin()
		{
			Begin(0, 100);
		}

		public void SetRange(int minimum, int maximum)
		{
			if (Marshal(delegate { SetRange(minimum, maximum); })) return;
			progressBar.Minimum = minimum;
			progressBar.Maximum = maximum;
		}

		public void SetText(string text)
		{
			if (Marshal(delegate { SetText(text); })) return;
			_text = text;
			ShowText();
		}

		public void StepTo(int val)
		{
			if (Marshal(delegate { StepTo(val); })) return;
			progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, val));
			ShowText();
		}

		public void Increment(int val)
		{
			if (Marshal(delegate { Increment(val); })) return;
			StepTo(progressBar.Value + val);
		}

		/// <summary>
		/// Closes the window, which ends its modal loop.
		/// </summary>
		public void End()
		{
			if (Marshal(delegate { End(); })) return;
			_aborting = true;
			Close();
		}

		private void ShowText()
		{
			int range = progressBar.Maximum - progressBar.Minimum;
			if (_showPercentProgress && range > 0)
				textLabel.Text = _text + " " + (100 * (progressBar.Value - progressBar.Minimum) / range) + "%";
			else
				textLabel.Text = _text;
		}

		// Runs the call on the window's thread; true when it was passed on.
		private bool Marshal(MethodInvoker call)
		{
			if (IsDisposed) return true;
			if (!InvokeRequired) return false;
			if (IsHandleCreated) BeginInvoke(call);
			return true;
		}
	}
}
