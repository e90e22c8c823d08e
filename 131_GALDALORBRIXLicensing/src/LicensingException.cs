/*
 * An exception carrying two numeric codes, a result and a FlexLM code, with the error text passed
 * on as its message.
 */
namespace GALDALOR.BRIX.Licensing {
	/// <summary>
	/// Licensing exception
	/// </summary>
	public class LicensingException : System.ApplicationException {

		private long _result = 0;
		private long _flexLMCode = 0;

		/// <summary>
		/// Constructor
		/// </summary>
		public LicensingException(long result, long flexLMCode, string errorInfo) : base(errorInfo) {
			_result = result;
			_flexLMCode = flexLMCode;
		}

		/// <summary>
		/// Read-only; both codes are fixed once by the constructor.
		/// </summary>
		public long Result {
			get { return _result; }
		}

		public long FlexLMCode {
			get { return _flexLMCode; }
		}
	}
}
