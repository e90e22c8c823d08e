using System;

namespace GALDALOR.BRIX.Licensing {
	/// <summary>
	/// Interface of class that controls licensing of every product
	/// </summary>
	public interface ILicensingService {
		/// <summary>
		/// Context of the product
		/// </summary>
		string Context {
			// Settable so the product context can change after the service is created.
			get;
			set;
		}

		/// <summary>
		/// Check-out method
		/// </summary>
		/// <param name="name">Name of the product</param>
		/// <param name="version">Version of the product</param>
		long CheckOut(string name, float version);

		/// <summary>
		/// Check-in method
		/// </summary>
		/// <param name="handle">Product handle</param>
		void CheckIn(long handle);

		/// <summary>
		/// How many days left for the product currently running
		/// </summary>
		/// <param name="handle">Product handle</param>
		long DaysLeft(long handle);

		/// <summary>
		/// This method is used to check whether the running module is a demo version
		/// </summary>
		/// <param name="handle">Product handle</param>
		bool IsDemoVersion(long handle);

		/// <summary>
		/// Release all checkout-ed licenses
		/// </summary>
		void FreeAll();
	}
}
