/*
 * Carries a licensing failure as an exception with a result code, a FlexLM code and a basic and a
 * detailed error text; the detailed text is also the exception message.
 */
using System;

namespace OBBEBEX.One.Licensing
{
	public class LicensingException : ApplicationException
	{
		private readonly long _result;
		private readonly long _flexLMCode;

		/// <summary>
		/// Both codes and both texts are stored as given, with no checks.
		/// </summary>
		public LicensingException(long result, long flexLMCode, string basicErrorInfo, string detailedErrorInfo)
            : base(detailedErrorInfo)
		{
			BasicErrorInfo = basicErrorInfo;
			DetailedErrorInfo = detailedErrorInfo;
			_result = result;
			_flexLMCode = flexLMCode;
		}

		public string BasicErrorInfo { get; private set; }

		public string DetailedErrorInfo  { get; private set; }

		public long Result
		{
			get { return _result; }
		}

		public long FlexLMCode
		{
			get { return _flexLMCode; }
		}
	}
}
