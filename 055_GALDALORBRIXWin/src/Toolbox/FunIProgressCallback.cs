using System;
using System.Windows;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Progress callback offering range, text, stepping and abort detection.
	/// </summary>
	public interface FunIProgressCallback
	{
		void Begin(int minimum, int maximum);
		void Begin();
		void SetRange(int minimum, int maximum);
		void SetText(string text);
		void StepTo(int val);
		void Increment(int val);
		bool IsAborting { get;}
		void End();
	}
}
