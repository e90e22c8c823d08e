/*
 * Acts as a client-side SOAP proxy for the workflow web service, turning each C# call into a
 * synchronous HTTP request and the reply back into typed values. Every service method packs its
 * input parameters, in declaration order, into an object array and hands it to Invoke, which
 * serializes them, sends them with the user-info SOAP header, and returns an array whose index 0
 * holds the return value, or the first out value for void methods, followed by the out values. Two
 * pieces of state are shared by all calls: UserInfoSoapHeaderValue, which is sent with each
 * request and, being declared InOut, is also updated from the response, and _request, the last
 * HTTP request built by GetWebRequest. Each service method starts with an aborted flag set and, in
 * its finally block, aborts that request unless the reply was unpacked. The constructor sets the
 * header, the decompression option and a default endpoint, which callers can replace through Url
 * before calling.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.ComponentModel;

using GALDALOR.BRIX.Basis;


namespace GALDALOR.BRIX.Workflow.WSProxies {



	/// <summary>
	/// Derives from SoapHttpClientProtocol, so Invoke, Url, timeouts and the XML serialization of
	/// arguments come from the framework; this class adds the header handling, the request tracking
	/// and the typed methods behind IWorkflow, IWorkflowQueries and IAuthenticationInfo.
	/// DebuggerStepThrough makes the debugger step over its members, DesignerCategory("code") keeps
	/// design tools from opening it as a designable component, and WebServiceBinding names the SOAP
	/// binding and namespace that the methods below use, since none of their attributes names
	/// another binding.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="WorkflowWSSoap", Namespace="http://www.workflow-services.example/WebServices/WorkflowWS")]
	public class WorkflowWS : System.Web.Services.Protocols.SoapHttpClientProtocol, IWorkflow, IWorkflowQueries, GALDALOR.BRIX.Basis.IAuthenticationInfo
	{

		/// <summary>
		/// Holds the user-info header that the service methods send, because each of them carries a
		/// SoapHeader attribute naming this field as a string; the framework finds the member by
		/// that name through reflection, so renaming the field without changing every attribute
		/// would break the binding of those methods. With Direction InOut the header in each
		/// response is written back here after the call, which is how UserInfo can return values
		/// the service has changed.
		/// </summary>
		public GALDALOR.BRIX.Basis.UserInfoSoapHeader UserInfoSoapHeaderValue;

        /// <summary>
        /// Sets up the proxy in three steps: the user info passed in becomes the SOAP header,
        /// response decompression is switched on or off from configuration, and the endpoint is set
        /// to a fixed local address. The base constructor runs first, so Url and
        /// EnableDecompression already exist as framework properties when they are assigned here.
        /// </summary>
        public WorkflowWS(IUserInfo userInfo)
            : base()
        {
            // Goes through the UserInfo setter rather than the field, so that a plain IUserInfo is
            // wrapped into a UserInfoSoapHeader; assigning the field directly would need a value
            // of the header type.
            this.UserInfo = userInfo;
            // Looks up the key "WorkflowWS.EnableDecompression" through BxContext with false
            // passed as the default; when the resulting flag is true the framework asks for gzip
            // or deflate encoded replies and inflates them before the XML is parsed.
            this.EnableDecompression = BxContext.GetBoolValueFromAppSettings("WorkflowWS.EnableDecompression", false);
            // The default endpoint points at the local machine; a service hosted elsewhere needs
            // Url set after construction, since nothing else in this class assigns it.
            this.Url = "http://localhost/BRIXWeb/BRIXWebServices/WorkflowWS.asmx";
        }

        /// <summary>
        /// Exposes the header through the IUserInfo interface so callers can pass any
        /// implementation; reading it returns the very object that goes out with the next call,
        /// including any values the last response wrote back into the field.
        /// </summary>
        public IUserInfo UserInfo
        {
            get { return this.UserInfoSoapHeaderValue; }
            set {
                // An object that already is a header is stored as it is, so caller and proxy share
                // one instance and later changes the caller makes through that reference are sent
                // with the next call. A null value fails this type test and takes the else branch,
                // where CopyUserInfo is then called with null.
                if (value is UserInfoSoapHeader)
                    this.UserInfoSoapHeaderValue = value as UserInfoSoapHeader;
                else
                {
                    // Any other IUserInfo is copied into a fresh header object that the proxy
                    // alone holds; later changes to the caller's object are not seen unless
                    // UserInfo is assigned again.
                    this.UserInfoSoapHeaderValue = new UserInfoSoapHeader();
                    this.UserInfoSoapHeaderValue.CopyUserInfo(value);
                }
            }
        }
        /// <summary>
        /// Holds the request most recently created for this proxy instance; it stays null until the
        /// first call reaches GetWebRequest, which is why every finally block checks for null
        /// before calling Abort.
        /// </summary>
        HttpWebRequest _request;
        /// <summary>
        /// Invoke calls this override to obtain the HTTP request for each call, so every service
        /// method passes through here before any bytes are sent, and this is the only place where
        /// _request is assigned.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri uri)
        {
            // The base class builds the request from Url together with the proxy's credentials,
            // timeout and related settings; the cast to HttpWebRequest holds for an http or https
            // endpoint, and the result is kept so that a failed call can abort it.
            _request = (HttpWebRequest)base.GetWebRequest(uri);
            // With KeepAlive off the request asks for the connection to be closed once the
            // response is read, so each call opens a new connection and none stays in the pool
            // between calls.
            _request.KeepAlive = false;
            return _request;
        }
				
        /// <summary>
        /// Sends the GetAllTemplates operation with no inputs, so the request body is just the
        /// empty wrapper element, and returns the reply's single value as a DSWorkflow. The
        /// SoapHeader attribute sends UserInfoSoapHeaderValue and takes it back from the response;
        /// the SoapDocumentMethod attribute fixes the SOAPAction and the request and response
        /// namespaces, which must match the service description, and the Wrapped, Literal style
        /// puts each argument in a child element named after its C# parameter, so renaming a
        /// parameter changes the XML the service receives.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetAllTemplates", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetAllTemplates() {
            // Starts true so that any exit before the reply has been unpacked, whether Invoke
            // throws a SoapException for a service fault, a WebException for a transport failure,
            // or anything else, counts as aborted in the finally block.
            bool aborted = true;
            try
            {
                // The string must equal this C# method's name, because Invoke looks up the
                // method's metadata, including both attributes above, by that name; new object[0]
                // matches a method without input parameters.
                object[] results = this.Invoke("GetAllTemplates", new object[0]);
                // Cleared only after Invoke has returned; the cast in the return statement runs
                // after this line, so an unexpected type in results[0] throws an
                // InvalidCastException without the request being aborted.
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                // On failure, Abort cancels the request last created by GetWebRequest and releases
                // its connection; on success the flag is false and the finished request is left as
                // it is.
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends GetAllProcesses, again without inputs, and returns index 0 of the reply as a
        /// DSWorkflow; the flag, Invoke, cast and finally steps work exactly as in GetAllTemplates.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetAllProcesses", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSWorkflow GetAllProcesses() {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetAllProcesses", new object[0]);
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                // Repeats the abort guard; because _request is a single field, it refers to
                // whichever request GetWebRequest created most recently on this instance.
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends GetProcess with activityId and includeWorkItems; the Guid goes out in its text
        /// form and the bool as an XML boolean, and the reply comes back as a DSWorkflow at index
        /// 0.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetProcess", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetProcess(System.Guid activityId, bool includeWorkItems) {
            bool aborted = true;
            try
            {
                // The array order must follow the parameter list, because Invoke pairs the values
                // with the method's input parameters by position; swapping the Guid and the bool
                // here would give each slot a value of the wrong type and the call would fail
                // while serializing.
                object[] results = this.Invoke("GetProcess", new object[] {
                        activityId,
                        includeWorkItems});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends GetProcessWithAccess, which has one out parameter, so the reply array has two
        /// slots: index 0 is the returned DSWorkflow and index 1 fills userAccess. Out parameters
        /// are never sent, so the input array lists only activityId and includeWorkItems.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetProcessWithAccess", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetProcessWithAccess(System.Guid activityId, bool includeWorkItems, out ServiceAccess[] userAccess) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetProcessWithAccess", new object[] {
                        activityId,
                        includeWorkItems});
                // The out value is read before the flag is cleared, so an unexpected type in
                // results[1] throws while aborted is still true and the request is aborted; on
                // that throwing path userAccess is left unassigned, which C# allows because the
                // method does not return normally.
                userAccess = ((ServiceAccess[])(results[1]));
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends GetAuditLogEntries with activityId and includeHierarchy and returns the DSWorkflow
        /// at index 0; the reply holds no out values, so only that slot is read.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetAuditLogEntries", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetAuditLogEntries(System.Guid activityId, bool includeHierarchy) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetAuditLogEntries", new object[] {
                        activityId,
                        includeHierarchy});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends GetRelatedChildProcessIds with a single Guid and returns the reply as a Guid
        /// array; the cast is a reference cast, so a null in results[0] reaches the caller as a
        /// null array rather than an empty one.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetRelatedChildProcessIds", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid[] GetRelatedChildProcessIds(System.Guid activityId) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetRelatedChildProcessIds", new object[] {
                        activityId});
                aborted = false;
                // Arrays from the reply are passed on as deserialized, without copying, so the
                // caller receives the instance built by the serializer.
                return ((System.Guid[])(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends GetRelatedParentProcessId with one Guid and returns one Guid, unlike the previous
        /// method which returns an array of them.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetRelatedParentProcessId", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid GetRelatedParentProcessId(System.Guid activityId) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetRelatedParentProcessId", new object[] {
                        activityId});
                aborted = false;
                // Guid is a value type, so this cast unboxes; a null in results[0] would throw a
                // NullReferenceException here, after the flag has been cleared, so the request
                // would not be aborted.
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends GetRelatedProcesses with a single activityId and returns the reply as a
        /// DSWorkflow, the dataset counterpart of the two id-returning calls above.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetRelatedProcesses", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetRelatedProcesses(System.Guid activityId) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetRelatedProcesses", new object[] {
                        activityId});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends GetActivitiesByIds with a Guid array as its only argument; the whole array is one
        /// parameter, so it occupies one slot of the input array and is serialized as a single
        /// element holding the ids as children.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetActivitiesByIds", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetActivitiesByIds(System.Guid[] activityOIDs) {
            bool aborted = true;
            try
            {
                // The Guid array has to be wrapped in a new object array, because Guid[] cannot be
                // converted to object[]; its elements are value types, so array covariance does
                // not apply.
                object[] results = this.Invoke("GetActivitiesByIds", new object[] {
                        activityOIDs});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends GetProjectInfo keyed by projectInfoId rather than an activity id and returns the
        /// reply as a DSWorkflow at index 0.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetProjectInfo", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetProjectInfo(System.Guid projectInfoId) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetProjectInfo", new object[] {
                        projectInfoId});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends GetAllWorklists with no inputs; as with the other parameterless calls, only the
        /// SOAP header tells the service whose request it is.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetAllWorklists", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetAllWorklists() {
            bool aborted = true;
            try
            {
                // An empty array again, since the method declares no parameters; a non-empty array
                // here would not match the method's parameter list and Invoke would fail before
                // sending.
                object[] results = this.Invoke("GetAllWorklists", new object[0]);
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends GetAllWorklistsAccessibleForResponsible with the responsible's name and id as
        /// strings plus includeWorkItems, and returns a DSWorkflow. Name and id are both strings,
        /// so a swap in the array below would pass the compiler and the serializer alike and would
        /// reach the service with the values under each other's element names.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetAllWorklistsAccessibleForResponsible", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetAllWorklistsAccessibleForResponsible(string responsibleName, string responsibleId, bool includeWorkItems) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetAllWorklistsAccessibleForResponsible", new object[] {
                        responsibleName,
                        responsibleId,
                        includeWorkItems});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends GetWorklist with worklistId and includeWorkItems; the reply's only value, index 0,
        /// is returned as a DSWorkflow.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetWorklist", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetWorklist(System.Guid worklistId, bool includeWorkItems) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetWorklist", new object[] {
                        worklistId,
                        includeWorkItems});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends GetWorklistForResponsible with name, id, create and includeWorkItems, and returns
        /// a DSWorkflow. The two flags sit next to each other and share a type, so if their order
        /// in the array below were swapped the call would still serialize and would send each value
        /// under the other's element name.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetWorklistForResponsible", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetWorklistForResponsible(string responsibleName, string responsibleId, bool create, bool includeWorkItems) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetWorklistForResponsible", new object[] {
                        responsibleName,
                        responsibleId,
                        create,
                        includeWorkItems});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends CopyProcessTemplate with templateId and returns the Guid from the reply, unboxed
        /// from index 0 after the flag is cleared.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/CopyProcessTemplate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid CopyProcessTemplate(System.Guid templateId) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("CopyProcessTemplate", new object[] {
                        templateId});
                aborted = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends CreateProcessTemplate with a whole DSWorkflow as its only argument; the dataset is
        /// serialized into the request body as one element, and the reply's Guid is returned.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/CreateProcessTemplate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid CreateProcessTemplate(DSWorkflow ds) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("CreateProcessTemplate", new object[] {
                        ds});
                aborted = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends ImportProcessInstance with the dataset dsSource followed by responsible name and
        /// id, and returns the Guid the service replies with.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/ImportProcessInstance", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid ImportProcessInstance(DSWorkflow dsSource, string responsibleName, string responsibleId) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("ImportProcessInstance", new object[] {
                        dsSource,
                        responsibleName,
                        responsibleId});
                aborted = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends InstantiateProcessFromTemplate with six inputs and returns a Guid. dueDate is
        /// serialized as an XML dateTime whose text depends on its DateTime.Kind: a UTC value is
        /// written with a Z, a local value with the machine's offset and an unspecified value
        /// without offset, so the same clock time can reach the service meaning different instants.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/InstantiateProcessFromTemplate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid InstantiateProcessFromTemplate(System.Guid templateId, string responsibleName, string responsibleId, System.DateTime dueDate, DSWorkflow ds, System.Guid projectInfoId) {
            bool aborted = true;
            try
            {
                // The dataset takes the fifth slot; because the array is typed object, a Guid or
                // string put there by mistake compiles and only fails when Invoke serializes the
                // arguments.
                object[] results = this.Invoke("InstantiateProcessFromTemplate", new object[] {
                        templateId,
                        responsibleName,
                        responsibleId,
                        dueDate,
                        ds,
                        projectInfoId});
                aborted = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends InstantiateSubProcessFromTemplate with seven inputs, starting with
        /// parentActivityId and ending with dueDate, and returns the Guid at index 0.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/InstantiateSubProcessFromTemplate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid InstantiateSubProcessFromTemplate(System.Guid parentActivityId, string activityName, string activityLongName, System.Guid templateId, string responsibleName, string responsibleId, System.DateTime dueDate) {
            bool aborted = true;
            try
            {
                // activityName and activityLongName are adjacent strings, as are responsibleName
                // and responsibleId, so only the order of this array keeps each value under its
                // own element.
                object[] results = this.Invoke("InstantiateSubProcessFromTemplate", new object[] {
                        parentActivityId,
                        activityName,
                        activityLongName,
                        templateId,
                        responsibleName,
                        responsibleId,
                        dueDate});
                aborted = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends InstantiateSubProcessFromAdHocTemplate, which takes the template as a DSWorkflow
        /// in dsTemplate together with templateActivityId instead of a templateId Guid; eight
        /// inputs go out and a Guid comes back.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/InstantiateSubProcessFromAdHocTemplate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid InstantiateSubProcessFromAdHocTemplate(System.Guid parentActivityId, string activityName, string activityLongName, DSWorkflow dsTemplate, System.Guid templateActivityId, string responsibleName, string responsibleId, System.DateTime dueDate) {
            bool aborted = true;
            try
            {
                // Eight slots mirror the eight parameters; the two Guids parentActivityId and
                // templateActivityId are separated by strings and the dataset, so mixing them up
                // here would break serialization rather than silently swap them.
                object[] results = this.Invoke("InstantiateSubProcessFromAdHocTemplate", new object[] {
                        parentActivityId,
                        activityName,
                        activityLongName,
                        dsTemplate,
                        templateActivityId,
                        responsibleName,
                        responsibleId,
                        dueDate});
                aborted = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends InstantiateRelatedProcessFromTemplate with nine inputs, including parentProcessId,
        /// the copyProjectInfoFromParent flag and a type string, and returns a Guid.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/InstantiateRelatedProcessFromTemplate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid InstantiateRelatedProcessFromTemplate(System.Guid templateId, System.Guid parentProcessId, string responsibleName, string responsibleId, System.DateTime dueDate, DSWorkflow ds, System.Guid projectInfoId, bool copyProjectInfoFromParent, string type)
        {
            bool aborted = true;
            try
            {
                // templateId and parentProcessId are both Guids in the first two slots, so their
                // order here is what tells the service which one is the template and which the
                // parent.
                object[] results = this.Invoke("InstantiateRelatedProcessFromTemplate", new object[] {
                        templateId,
                        parentProcessId,
                        responsibleName,
                        responsibleId,
                        dueDate,
                        ds,
                        projectInfoId,
                        copyProjectInfoFromParent,
                        type});
                aborted = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends CreateRelatedProcessRelationship with parentProcessId, childProcessId and type,
        /// and returns the int at index 0, unboxed after the flag is cleared.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/CreateRelatedProcessRelationship", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int CreateRelatedProcessRelationship(System.Guid parentProcessId, System.Guid childProcessId, string type) {
            bool aborted = true;
            try
            {
                // Parent comes before child; with two Guids of the same type, swapping them here
                // would still serialize and would send the relationship in the opposite direction.
                object[] results = this.Invoke("CreateRelatedProcessRelationship", new object[] {
                        parentProcessId,
                        childProcessId,
                        type});
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends Start with a single activityId; the method returns an int and has an out
        /// DSWorkflow, so the reply array is read as index 0 for the int and index 1 for changes.
        /// The same shape is used by Complete, Unstart, Suspend, Resume and Terminate below.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/Start", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int Start(System.Guid activityId, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("Start", new object[] {
                        activityId});
                // changes is filled from index 1 before the flag is cleared, so a wrong type there
                // leads to an abort, while the int unboxed from index 0 in the return statement
                // does not.
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends Complete with activityId; as with Start, the int result comes from index 0 and the
        /// changes dataset from index 1 of the reply.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/Complete", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int Complete(System.Guid activityId, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("Complete", new object[] {
                        activityId});
                // The out dataset is the deserialized reply element itself; the caller gets a new
                // object per call rather than an update to any dataset it already holds.
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends Unstart with activityId and returns the int result, with the changed rows returned
        /// through changes.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/Unstart", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int Unstart(System.Guid activityId, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("Unstart", new object[] {
                        activityId});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends Suspend; same unpacking as the other state calls, and a failed call aborts the
        /// request before the exception reaches the caller.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/Suspend", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int Suspend(System.Guid activityId, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("Suspend", new object[] {
                        activityId});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends Resume with activityId; the reply supplies the int at index 0 and changes at index
        /// 1.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/Resume", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int Resume(System.Guid activityId, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("Resume", new object[] {
                        activityId});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends Terminate with activityId and unpacks the int result and the changes dataset the
        /// same way as Start.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/Terminate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int Terminate(System.Guid activityId, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("Terminate", new object[] {
                        activityId});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                // The exception that made the call fail still propagates after this abort; finally
                // only releases the request and does not swallow the error.
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends StartHierarchy with activityOID and three flags, startNotStarted, startCompleted
        /// and startTerminated, and returns a bool with errorMsg taken from index 1 of the reply.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/StartHierarchy", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool StartHierarchy(System.Guid activityOID, bool startNotStarted, bool startCompleted, bool startTerminated, out string errorMsg) {
            bool aborted = true;
            try
            {
                // The three flags are all bool, so their order in this array alone decides which
                // element name each value is sent under; swapping two would compile and serialize
                // without complaint.
                object[] results = this.Invoke("StartHierarchy", new object[] {
                        activityOID,
                        startNotStarted,
                        startCompleted,
                        startTerminated});
                errorMsg = ((string)(results[1]));
                aborted = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends CompleteHierarchy2 with activityOID and returns a bool, with the text at index 1
        /// handed back in errorMsg.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/CompleteHierarchy2", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool CompleteHierarchy2(System.Guid activityOID, out string errorMsg) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("CompleteHierarchy2", new object[] {
                        activityOID});
                errorMsg = ((string)(results[1]));
                aborted = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends CompleteHierarchy with parentActivityId; its SOAPAction differs from
        /// CompleteHierarchy2, so the two reach different service operations even though both
        /// return a bool and an out string, here named message.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/CompleteHierarchy", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool CompleteHierarchy(System.Guid parentActivityId, out string message) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("CompleteHierarchy", new object[] {
                        parentActivityId});
                message = ((string)(results[1]));
                aborted = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends UpdateDataItems with activityId, a dataset and the array of data-item ids, and
        /// returns an int plus changes. The dataset passed in is only serialized; changes from the
        /// service come back as a separate object in the out parameter and are not merged into ds.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateDataItems", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int UpdateDataItems(System.Guid activityId, DSWorkflow ds, System.Guid[] dataItemIds, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("UpdateDataItems", new object[] {
                        activityId,
                        ds,
                        dataItemIds});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends NotifySuccessor with predecessorId followed by successorId and returns the bool at
        /// index 0; there are no out values.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/NotifySuccessor", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool NotifySuccessor(System.Guid predecessorId, System.Guid successorId) {
            bool aborted = true;
            try
            {
                // Two Guids again, so this order is what tells the service which activity is the
                // predecessor; reversing them would still serialize.
                object[] results = this.Invoke("NotifySuccessor", new object[] {
                        predecessorId,
                        successorId});
                aborted = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends UpdateActivity with activityOid and four strings, name, longName, comment and
        /// status, and returns an int plus changes from index 1.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateActivity", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int UpdateActivity(System.Guid activityOid, string name, string longName, string comment, string status, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                // Four strings in a row follow the Guid, so each value lands on the element of the
                // parameter in the same position and nothing checks that they line up.
                object[] results = this.Invoke("UpdateActivity", new object[] {
                        activityOid,
                        name,
                        longName,
                        comment,
                        status});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends UpdateActivity2, which takes the same first five inputs as UpdateActivity and adds
        /// icon, clrType and config; its separate SOAPAction routes it to its own service
        /// operation.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateActivity2", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int UpdateActivity2(System.Guid activityOid, string name, string longName, string comment, string status, string icon, string clrType, string config, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("UpdateActivity2", new object[] {
                        activityOid,
                        name,
                        longName,
                        comment,
                        status,
                        icon,
                        clrType,
                        config});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends MoveActivity with activityOID and an int delta, and returns a bool with changes
        /// from index 1 of the reply; delta is passed as is, so its sign and range are interpreted
        /// only by the service.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/MoveActivity", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool MoveActivity(System.Guid activityOID, int delta, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("MoveActivity", new object[] {
                        activityOID,
                        delta});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends UpdateProjectInfo with fifteen inputs, projectInfoId, then strings and two Guids
        /// describing the project, and returns an int with changes at index 1. Most of the inputs
        /// are strings, so the order of the array below must match the parameter list exactly or
        /// values reach the service under the wrong element names.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateProjectInfo", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int UpdateProjectInfo(System.Guid projectInfoId, string id, string name, string targetName, string targetId, System.Guid targetOID, System.Guid externalOID, string orderId, string customerName, string customerId, string location, string description, string status, string icon, string offlineIcon, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                // targetOID and externalOID are the only Guids after the first slot; the strings
                // between them and the rest all share one type, so only position ties each to its
                // parameter.
                object[] results = this.Invoke("UpdateProjectInfo", new object[] {
                        projectInfoId,
                        id,
                        name,
                        targetName,
                        targetId,
                        targetOID,
                        externalOID,
                        orderId,
                        customerName,
                        customerId,
                        location,
                        description,
                        status,
                        icon,
                        offlineIcon});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends UpdateProjectInfoCreatedDate with projectInfoId and a date and returns nothing;
        /// since the method is void, the out dataset is the first and only value in the reply.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateProjectInfoCreatedDate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void UpdateProjectInfoCreatedDate(System.Guid projectInfoId, System.DateTime date, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("UpdateProjectInfoCreatedDate", new object[] {
                        projectInfoId,
                        date});
                // Index 0 here is changes, not a return value, because void methods have no return
                // slot and the first out parameter moves up.
                changes = ((DSWorkflow)(results[0]));
                aborted = false;
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends UpdateProjectInfoStartDate; like the created-date call it is void, so changes is
        /// read from index 0, and the date is serialized with the same DateTime.Kind dependence as
        /// the other DateTime arguments.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateProjectInfoStartDate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void UpdateProjectInfoStartDate(System.Guid projectInfoId, System.DateTime date, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("UpdateProjectInfoStartDate", new object[] {
                        projectInfoId,
                        date});
                changes = ((DSWorkflow)(results[0]));
                aborted = false;
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends UpdateProjectInfoCompletionDate with projectInfoId and a date, filling changes
        /// from index 0 of the reply.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateProjectInfoCompletionDate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void UpdateProjectInfoCompletionDate(System.Guid projectInfoId, System.DateTime date, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("UpdateProjectInfoCompletionDate", new object[] {
                        projectInfoId,
                        date});
                changes = ((DSWorkflow)(results[0]));
                aborted = false;
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends UpdateProjectInfoVerificationDate; same unpacking as the other date setters, with
        /// nothing returned besides changes.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateProjectInfoVerificationDate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void UpdateProjectInfoVerificationDate(System.Guid projectInfoId, System.DateTime date, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("UpdateProjectInfoVerificationDate", new object[] {
                        projectInfoId,
                        date});
                changes = ((DSWorkflow)(results[0]));
                aborted = false;
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends UpdateProjectInfoOnHold with projectInfoId, the onHold flag and onHoldNote, and
        /// returns the changes dataset from index 0 through the out parameter.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateProjectInfoOnHold", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void UpdateProjectInfoOnHold(System.Guid projectInfoId, bool onHold, string onHoldNote, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("UpdateProjectInfoOnHold", new object[] {
                        projectInfoId,
                        onHold,
                        onHoldNote});
                changes = ((DSWorkflow)(results[0]));
                aborted = false;
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends UpdateTemplateAdministrationInfo with activityId, category, version and isActive;
        /// the method is void and has no out values, so the reply carries no values the caller
        /// sees, and the only effect visible here is the header written back into
        /// UserInfoSoapHeaderValue.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateTemplateAdministrationInfo", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void UpdateTemplateAdministrationInfo(System.Guid activityId, string category, string version, bool isActive) {
            bool aborted = true;
            try
            {
                // The result of Invoke is not kept; reaching the next line still means the call
                // succeeded, so the flag is cleared exactly as in the methods that unpack values.
                this.Invoke("UpdateTemplateAdministrationInfo", new object[] {
                        activityId,
                        category,
                        version,
                        isActive});
                aborted = false;
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends UpdateWorkItemComment with a dataset first and workItemId second, and returns an
        /// int with changes at index 1.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/UpdateWorkItemComment", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int UpdateWorkItemComment(DSWorkflow ds, System.Guid workItemId, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("UpdateWorkItemComment", new object[] {
                        ds,
                        workItemId});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends ReassignActivities with an array of activity ids and the new responsible's name
        /// and id plus a comment; it returns a bool, and the text at index 1 is handed back in the
        /// out string result.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/ReassignActivities", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool ReassignActivities(System.Guid[] activityIds, string responsibleName, string responsibleId, string comment, out string result) {
            bool aborted = true;
            try
            {
                // The three strings after the array are name, id and comment in that order; being
                // of one type, they are kept apart only by their positions here.
                object[] results = this.Invoke("ReassignActivities", new object[] {
                        activityIds,
                        responsibleName,
                        responsibleId,
                        comment});
                result = ((string)(results[1]));
                aborted = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends AssignResponsibleToRole with rootProcessId, roleName, responsible name and id, a
        /// flag and a comment; it is void without out values, so the reply's content is discarded.
        /// The flag parameter's name is sent as its element name, so it has to stay spelled exactly
        /// as declared to match the service.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/AssignResponsibleToRole", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void AssignResponsibleToRole(System.Guid rootProcessId, string roleName, string responsibleName, string responsibleId, bool updateReassignedAvctivities, string comment) {
            bool aborted = true;
            try
            {
                // No results array is needed because nothing is returned; an exception from Invoke
                // still leaves the flag true for the abort below.
                this.Invoke("AssignResponsibleToRole", new object[] {
                        rootProcessId,
                        roleName,
                        responsibleName,
                        responsibleId,
                        updateReassignedAvctivities,
                        comment});
                aborted = false;
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends ChangeDueDate with an array of activity ids, the new dueDate and a comment, and
        /// returns a bool, with the text at index 1 in result; the date is subject to the same
        /// DateTime.Kind handling as the other date arguments.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/ChangeDueDate", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool ChangeDueDate(System.Guid[] activityIds, System.DateTime dueDate, string comment, out string result) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("ChangeDueDate", new object[] {
                        activityIds,
                        dueDate,
                        comment});
                result = ((string)(results[1]));
                aborted = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends AddActivity with a dataset and activityId and returns an int with changes at index
        /// 1; the dataset argument is serialized, not updated, so the caller reads the outcome from
        /// changes.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/AddActivity", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int AddActivity(DSWorkflow ds, System.Guid activityId, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("AddActivity", new object[] {
                        ds,
                        activityId});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends DeleteActivity with activityId alone and returns the int at index 0 with changes
        /// from index 1.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/DeleteActivity", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int DeleteActivity(System.Guid activityId, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("DeleteActivity", new object[] {
                        activityId});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((int)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends AddDataItem with ten inputs and returns the Guid at index 0 with changes at index
        /// 1. usageType is serialized by its enum member name, so renaming a member of
        /// UsageTypeEnum changes the text sent; dataItemvalue is typed object, so the serializer
        /// marks it with an xsi:type attribute for its runtime type, and a type unknown to the
        /// serializer fails the call before it is sent.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/AddDataItem", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid AddDataItem(System.Guid activityOID, string name, string description, UsageTypeEnum usageType, bool visibleToChildren, bool requiredIn, bool requiredOut, object dataItemvalue, string displayValue, System.Guid rProducing, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                // The three bools visibleToChildren, requiredIn and requiredOut are adjacent, so
                // their order here decides which element each value is sent under.
                object[] results = this.Invoke("AddDataItem", new object[] {
                        activityOID,
                        name,
                        description,
                        usageType,
                        visibleToChildren,
                        requiredIn,
                        requiredOut,
                        dataItemvalue,
                        displayValue,
                        rProducing});
                changes = ((DSWorkflow)(results[1]));
                aborted = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends DeleteDataItem with activityOID and dataItemOID; the method is void, so changes is
        /// read from index 0 of the reply.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/DeleteDataItem", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void DeleteDataItem(System.Guid activityOID, System.Guid dataItemOID, out DSWorkflow changes) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("DeleteDataItem", new object[] {
                        activityOID,
                        dataItemOID});
                changes = ((DSWorkflow)(results[0]));
                aborted = false;
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends CheckOutActivities with the root activity, an array of activity ids, the
        /// useOfflineId flag and an offlineId, and returns the reply's DSWorkflow. offlineId is
        /// always sent, even when useOfflineId is false; what the service does with it then is
        /// decided on the service side.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/CheckOutActivities", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow CheckOutActivities(System.Guid rootActivityOID, System.Guid[] activityOIDs, bool useOfflineId, System.Guid offlineId) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("CheckOutActivities", new object[] {
                        rootActivityOID,
                        activityOIDs,
                        useOfflineId,
                        offlineId});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends CheckInActivities with the root activity and an offlineCache dataset and returns
        /// the DSWorkflow from the reply as a new object; the cache passed in is not updated by
        /// this call.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/CheckInActivities", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow CheckInActivities(System.Guid rootActivityOID, DSWorkflow offlineCache) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("CheckInActivities", new object[] {
                        rootActivityOID,
                        offlineCache});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends DiscardCheckedOutActivities with the same pair of inputs as CheckInActivities, the
        /// root id and the offlineCache dataset, and returns the reply's DSWorkflow.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/DiscardCheckedOutActivities", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow DiscardCheckedOutActivities(System.Guid rootActivityOID, DSWorkflow offlineCache) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("DiscardCheckedOutActivities", new object[] {
                        rootActivityOID,
                        offlineCache});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends DiscardCheckedOutActivitiesForced, which takes an offlineId Guid where the
        /// previous call takes the cached dataset; the reply's DSWorkflow at index 0 is returned.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/DiscardCheckedOutActivitiesForced", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow DiscardCheckedOutActivitiesForced(System.Guid rootActivityOID, System.Guid offlineId) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("DiscardCheckedOutActivitiesForced", new object[] {
                        rootActivityOID,
                        offlineId});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends DeleteProcess with rootActivityId and returns a bool, with the string at index 1
        /// handed back in message.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/DeleteProcess", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteProcess(System.Guid rootActivityId, out string message) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("DeleteProcess", new object[] {
                        rootActivityId});
                // message is set before the flag is cleared, as with every out value here, so a
                // wrong type in that slot still causes an abort.
                message = ((string)(results[1]));
                aborted = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }
				
        /// <summary>
        /// Sends MigrateJobData with activityOID; the reply is unpacked like DeleteProcess, a bool
        /// at index 0 and the message string at index 1.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/MigrateJobData", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool MigrateJobData(System.Guid activityOID, out string message) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("MigrateJobData", new object[] {
                        activityOID});
                message = ((string)(results[1]));
                aborted = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends GetActivities with a searchCriteria string and the andCondition and template
        /// flags; the criteria text goes out unchanged, so its format is defined entirely by the
        /// service, and the reply returns as a DSWorkflow.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetActivities", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetActivities(string searchCriteria, bool andCondition, bool template) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetActivities", new object[] {
                        searchCriteria,
                        andCondition,
                        template});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                if (aborted && this._request != null) this._request.Abort();
            }
        }

        /// <summary>
        /// Sends GetWorklists with the responsible's name and id and returns the reply's
        /// DSWorkflow; like the other methods, a failed call aborts the last request before the
        /// exception reaches the caller.
        /// </summary>
        [SoapHeader("UserInfoSoapHeaderValue", Direction = SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.workflow-services.example/WebServices/WorkflowWS/GetWorklists", RequestNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", ResponseNamespace="http://www.workflow-services.example/WebServices/WorkflowWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSWorkflow GetWorklists(string responsibleName, string responsibleId) {
            bool aborted = true;
            try
            {
                object[] results = this.Invoke("GetWorklists", new object[] {
                        responsibleName,
                        responsibleId});
                aborted = false;
                return ((DSWorkflow)(results[0]));
            }
            finally
            {
                // Last instance of the shared abort guard; a new method added to this class needs
                // the same flag and finally pattern so that a failed call releases its request.
                if (aborted && this._request != null) this._request.Abort();
            }
        }
	}
}
