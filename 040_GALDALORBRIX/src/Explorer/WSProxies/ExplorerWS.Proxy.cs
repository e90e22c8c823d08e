/*
 * SOAP client that implements IExplorer by sending each profile operation to the ExplorerWS web
 * service and casting the first returned value to the interface's result type. The caller's user
 * info doubles as the InOut SOAP header, so the ticket goes out with each request and comes back
 * with each response. GetWebRequest records every request it creates in _request. Each operation
 * aborts that last request if Invoke throws.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Explorer.WSProxies
{
	[DesignerCategory("code")]
	[WebServiceBinding(Name="ExplorerWSSoap", Namespace="http://www.vendor.example/WebServices/ExplorerWS")]
	[DebuggerStepThrough()]
	public class ExplorerWS : SoapHttpClientProtocol, IExplorer, IAuthenticationInfo
	{
		/// <summary>
		/// Sent with every call that carries the SoapHeader attribute and read back from its
		/// response; the UserInfo property reads and writes this same field.
		/// </summary>
		public UserInfoSoapHeader UserInfoSoapHeaderValue;

		/// <summary>
		/// Holds the last request built by GetWebRequest and is shared by all calls on this
		/// instance, so a failing call can abort it.
		/// </summary>
		private System.Net.HttpWebRequest _request;

		public ExplorerWS(IUserInfo userInfo)
		{
			// The header is set first so it exists before any call. EnableDecompression is read
			// from the app setting named here, with false passed as the second argument.
			UserInfo = userInfo;
			this.EnableDecompression = BxContext.GetBoolValueFromAppSettings("ExplorerWS.EnableDecompression", false);
			// Local default address; ExplorerCF replaces it with the configured one.
			this.Url = "http://localhost/BRIXWeb/BRIXWebServices/ExplorerWS.asmx";
		}

		public IUserInfo UserInfo
		{
			get
			{
				return UserInfoSoapHeaderValue;
			}
			set
			{
				// A value that already is a header is adopted as is, so the caller and the proxy
				// share one object and ticket updates from responses show up in it.
				if (value is UserInfoSoapHeader)
				{
					UserInfoSoapHeaderValue = (UserInfoSoapHeader)value;
				}
				else
				{
					// Any other IUserInfo gets a new header filled through CopyUserInfo.
					UserInfoSoapHeaderValue = new UserInfoSoapHeader();
					UserInfoSoapHeaderValue.CopyUserInfo(value);
				}
			}
		}

		protected override WebRequest GetWebRequest(Uri uri)
		{
			_request = (HttpWebRequest)base.GetWebRequest(uri);
			// With KeepAlive false, each call closes its connection instead of reusing a pooled
			// one.
			_request.KeepAlive = false;
			return _request;
		}

		[SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
		[SoapDocumentMethod("http://www.vendor.example/WebServices/ExplorerWS/GetProfile", RequestNamespace="http://www.vendor.example/WebServices/ExplorerWS", ResponseNamespace="http://www.vendor.example/WebServices/ExplorerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public ExplorerDataSet GetProfile(Guid profileOID)
		{
			// The flag starts true and is cleared only once Invoke returns. The finally block
			// therefore aborts the request only when Invoke threw; a normal return leaves the
			// request alone.
			bool bSucceeded = true;
			try
			{
				object[] results = this.Invoke("GetProfile", new object[] {
								profileOID});
				bSucceeded = false;
				// In the wrapped document style, the single result arrives as element 0.
				return ((ExplorerDataSet)(results[0]));
			}
			finally
			{
				if (bSucceeded && _request != null) _request.Abort();
			}
		}

		[SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
		[SoapDocumentMethod("http://www.vendor.example/WebServices/ExplorerWS/GetProfileByName", RequestNamespace="http://www.vendor.example/WebServices/ExplorerWS", ResponseNamespace="http://www.vendor.example/WebServices/ExplorerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public ExplorerDataSet GetProfileByName(string name, string version)
		{
			bool bSucceeded = true;
			try
			{
				object[] results = this.Invoke("GetProfileByName", new object[] {
								name,
								version});
				bSucceeded = false;
				return ((ExplorerDataSet)(results[0]));
			}
			finally
			{
				if (bSucceeded && _request != null) _request.Abort();
			}
		}

		[SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
		[SoapDocumentMethod("http://www.vendor.example/WebServices/ExplorerWS/GetAllProfiles", RequestNamespace="http://www.vendor.example/WebServices/ExplorerWS", ResponseNamespace="http://www.vendor.example/WebServices/ExplorerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public ExplorerDataSet GetAllProfiles()
		{
			bool bSucceeded = true;
			try
			{
				// This operation has no parameters, so an empty argument array is sent.
				object[] results = this.Invoke("GetAllProfiles", new object[0]);
				bSucceeded = false;
				return ((ExplorerDataSet)(results[0]));
			}
			finally
			{
				if (bSucceeded && _request != null) _request.Abort();
			}
		}

		[SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
		[SoapDocumentMethod("http://www.vendor.example/WebServices/ExplorerWS/SearchProfiles", RequestNamespace="http://www.vendor.example/WebServices/ExplorerWS", ResponseNamespace="http://www.vendor.example/WebServices/ExplorerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public ExplorerDataSet SearchProfiles(string name, MatchType nameMatch, string version, MatchType versionMatch, string group, MatchType groupMatch, bool active, MatchType activeMatch)
		{
			bool bSucceeded = true;
			try
			{
				object[] results = this.Invoke("SearchProfiles", new object[] {
								name,
								nameMatch,
								version,
								versionMatch,
								group,
								groupMatch,
								active,
								activeMatch});
				bSucceeded = false;
				return ((ExplorerDataSet)(results[0]));
			}
			finally
			{
				if (bSucceeded && _request != null) _request.Abort();
			}
		}

		[SoapDocumentMethod("http://www.vendor.example/WebServices/ExplorerWS/CreateProfile", RequestNamespace="http://www.vendor.example/WebServices/ExplorerWS", ResponseNamespace="http://www.vendor.example/WebServices/ExplorerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		[SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
		public Guid CreateProfile(ExplorerDataSet ds)
		{
			bool bSucceeded = true;
			try
			{
				object[] results = this.Invoke("CreateProfile", new object[] {
								ds});
				bSucceeded = false;
				// The service returns the new profile id as a Guid in element 0.
				return ((Guid)(results[0]));
			}
			finally
			{
				if (bSucceeded && _request != null) _request.Abort();
			}
		}

		[SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
		[SoapDocumentMethod("http://www.vendor.example/WebServices/ExplorerWS/DeleteProfile", RequestNamespace="http://www.vendor.example/WebServices/ExplorerWS", ResponseNamespace="http://www.vendor.example/WebServices/ExplorerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public void DeleteProfile(Guid profileOID)
		{
			bool bSucceeded = true;
			try
			{
				// Void operation: the results array is ignored, and the flag is cleared right
				// after Invoke returns.
				this.Invoke("DeleteProfile", new object[] {
								profileOID});
				bSucceeded = false;
			}
			finally
			{
				if (bSucceeded && _request != null) _request.Abort();
			}
		}

		[SoapDocumentMethod("http://www.vendor.example/WebServices/ExplorerWS/UpdateProfile", RequestNamespace="http://www.vendor.example/WebServices/ExplorerWS", ResponseNamespace="http://www.vendor.example/WebServices/ExplorerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		[SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
		public void UpdateProfile(Guid profileOID, string name, string version, bool active, string group, string serviceId)
		{
			bool bSucceeded = true;
			try
			{
				this.Invoke("UpdateProfile", new object[] {
								profileOID,
								name,
								version,
								active,
								group,
								serviceId});
				bSucceeded = false;
			}
			finally
			{
				if (bSucceeded && _request != null) _request.Abort();
			}
		}
	}
}
