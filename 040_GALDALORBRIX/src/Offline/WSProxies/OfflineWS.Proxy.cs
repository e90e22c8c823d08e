/*
 * SOAP client that implements ISynchronize for the OfflineWS web service, sending IsOnline and
 * ProcessTransaction with the user info as an InOut header. GetWebRequest records each request it
 * creates, and each call aborts that request if Invoke throws.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Offline.WSProxies
{
	[DesignerCategory("code")]
	[WebServiceBinding(Name="OfflineWSSoap", Namespace="http://www.vendor.example/WebServices/OfflineWS")]
	[DebuggerStepThrough()]
	public class OfflineWS : SoapHttpClientProtocol, ISynchronize, IAuthenticationInfo
	{
		public UserInfoSoapHeader UserInfoSoapHeaderValue;

		private System.Net.HttpWebRequest _request;

		public OfflineWS(IUserInfo userInfo)
		{
			// A UserInfoSoapHeader passed in becomes the header itself; any other IUserInfo is
			// copied into a new header.
			UserInfo = userInfo;
			this.EnableDecompression = BxContext.GetBoolValueFromAppSettings("OfflineWS.EnableDecompression", false);
			this.Url = "http://localhost/BRIXWeb/BRIXWebServices/OfflineWS.asmx";
		}

		public IUserInfo UserInfo
		{
			get
			{
				return UserInfoSoapHeaderValue;
			}
			set
			{
				if (value is UserInfoSoapHeader)
				{
					UserInfoSoapHeaderValue = (UserInfoSoapHeader)value;
				}
				else
				{
					UserInfoSoapHeaderValue = new UserInfoSoapHeader();
					UserInfoSoapHeaderValue.CopyUserInfo(value);
				}
			}
		}

		protected override WebRequest GetWebRequest(Uri uri)
		{
			_request = (HttpWebRequest)base.GetWebRequest(uri);
			// Closes the connection after each call instead of keeping it for reuse.
			_request.KeepAlive = false;
			return _request;
		}

		[SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
		[SoapDocumentMethod("http://www.vendor.example/WebServices/OfflineWS/IsOnline", RequestNamespace="http://www.vendor.example/WebServices/OfflineWS", ResponseNamespace="http://www.vendor.example/WebServices/OfflineWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public string IsOnline()
		{
			// The flag is cleared only after Invoke returns, so the abort in finally happens only
			// when Invoke threw.
			bool bSucceeded = true;
			try
			{
				object[] results = this.Invoke("IsOnline", new object[0]);
				bSucceeded = false;
				// The string answer comes back as element 0 of the results.
				return ((string)(results[0]));
			}
			finally
			{
				if (bSucceeded && _request != null) _request.Abort();
			}
		}

		[SoapDocumentMethod("http://www.vendor.example/WebServices/OfflineWS/ProcessTransaction", RequestNamespace="http://www.vendor.example/WebServices/OfflineWS", ResponseNamespace="http://www.vendor.example/WebServices/OfflineWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		[SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
		public void ProcessTransaction(byte[] transactionString, byte[][] transactionOpStrings, int nOps)
		{
			bool bSucceeded = true;
			try
			{
				// The jagged array and nOps are sent as given, and nothing here checks nOps
				// against the array length.
				this.Invoke("ProcessTransaction", new object[] {
								transactionString,
								transactionOpStrings,
								nOps});
				bSucceeded = false;
			}
			finally
			{
				if (bSucceeded && _request != null) _request.Abort();
			}
		}
	}
}
