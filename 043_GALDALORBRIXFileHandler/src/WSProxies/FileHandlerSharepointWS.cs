/*
 * Calls a remote file service over SOAP. Each public method packs its arguments into an object
 * array and passes it to the base class Invoke under the operation's name. It then casts the
 * returned object array back to the declared return value and out parameters. A user info header
 * travels with every call in both directions, so the service sees whatever was set through
 * UserInfo before a call, and the header in its reply replaces that value afterward. Every method
 * shares one cleanup pattern: GetWebRequest records each request it builds in _request, and if
 * Invoke throws, a finally block aborts that recorded request before the exception reaches the
 * caller.
 */
namespace GALDALOR.BRIX.FileHandler.WSProxies {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Web;
    using GALDALOR.BRIX.Basis;
    using Type = GALDALOR.BRIX.FileHandler.Type;
    
    /// <summary>
    /// Proxy class that implements IFileHandler and IAuthenticationInfo on top of the remote
    /// service, so callers can hold it through those interfaces. Inside this class, Type means the
    /// file handler's own Type through the alias among the usings, not System.Type, so every Type
    /// and Type[] below is that class. DebuggerStepThrough makes the debugger step over these
    /// members instead of into them. The binding attribute names the SOAP binding that the
    /// operations below belong to.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FileHandlerSharepointWSSoap", Namespace="http://www.services.example/WebServices/FileHandlerSharepointWS")]
    public class FileHandlerSharepointWS : System.Web.Services.Protocols.SoapHttpClientProtocol, IFileHandler, IAuthenticationInfo {

        /// <summary>Verwendeter SOAP-Header für UserInfo.</summary>
        public UserInfoSoapHeader UserInfoSoapHeaderValue;

        /// <summary>
        /// Holds the request that GetWebRequest built most recently. Each call overwrites it, and
        /// only the finally blocks read it, to abort a failed call. It stays null until the first
        /// request is built, which is why every finally block checks it before use.
        /// </summary>
        private System.Net.HttpWebRequest _request;

        /// <summary>
        /// Sets up the header, the decompression switch and the endpoint. The object is ready to
        /// call without further setup, though callers may still change Url or UserInfo afterward.
        /// </summary>
        public FileHandlerSharepointWS(IUserInfo userInfo) {
            // Goes through the UserInfo setter below, so the very first request already carries a
            // header. An argument that is not itself a header object gets copied into a new one
            // there.
            this.UserInfo = userInfo;
            // Reads the switch once per proxy, with false passed as the fallback. When it is true,
            // the base class asks the server for compressed responses and unpacks them before
            // deserializing. Changing the setting later does not affect proxies already built.
            this.EnableDecompression = BxContext.GetBoolValueFromAppSettings("FileHandlerSharepointWS.EnableDecompression", false);
            // Points at a fixed local endpoint. Url is a settable base class property, so a caller
            // can assign a different address after construction, and every later call uses that
            // address.
            this.Url = "http://localhost/BRIXWeb/BRIXWebServices/FileHandlerSharepointWS.asmx";
        }

        /// <summary>
        /// Exposes the header field through the IUserInfo interface, so the same object both fills
        /// the outgoing header and receives the header the service returns.
        /// </summary>
        public IUserInfo UserInfo {
            // Returns the header field itself, not a copy. After any call it holds what the
            // service sent back, because the header is exchanged in both directions.
            get { return this.UserInfoSoapHeaderValue; }
            set {
                // An object that is already a header is stored as is, not copied. The caller and
                // this proxy then share one instance, and edits made by either side reach the next
                // request.
                if (value is UserInfoSoapHeader) {
                    this.UserInfoSoapHeaderValue = (value as UserInfoSoapHeader);
                } else {
                    // Any other IUserInfo is copied into a fresh header, so later edits to the
                    // source object do not reach requests. The value has to be assigned again for
                    // such edits to take effect.
                    this.UserInfoSoapHeaderValue = new UserInfoSoapHeader();
                    this.UserInfoSoapHeaderValue.CopyUserInfo(value);
                }
            }
        }

        /// <summary>
        /// Invoke calls this to create each outgoing request. Storing the result is the only way
        /// the finally blocks below get a handle they can abort.
        /// </summary>
        protected override System.Net.WebRequest GetWebRequest(Uri uri) {
            // The cast to HttpWebRequest holds as long as Url uses http or https. Any other scheme
            // makes the base class return a different request type, and the cast throws.
            _request = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
            // Turns off keep-alive, so the connection closes after each response instead of going
            // back to the pool for reuse by later calls.
            _request.KeepAlive = false;
            // Returns the same object that was stored, so an abort in a finally block acts on the
            // request that was actually sent.
            return _request;
        }

        /// <summary>
        /// The header attribute sends the named field with the request and, for InOut, overwrites
        /// it with the header from the reply. Document/literal wrapped encoding puts the arguments
        /// inside one element named after the operation. Every method below carries the same two
        /// attributes, with only the action name changing.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetFileData", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File GetFileData(System.Guid fileOID) {
            // Starts true and becomes false only once Invoke has returned. The finally block
            // therefore aborts only when Invoke threw. For example, a timeout inside Invoke leaves
            // the flag true and the request is aborted, while a normal reply clears the flag and
            // nothing is aborted.
            bool serviceAccess = true;
            try {
                // Invoke serializes the array against this method's parameter list, so the values
                // must keep the declared order. It builds the request through GetWebRequest, which
                // sets _request for this call.
                object[] results = this.Invoke("GetFileData", new object[] {fileOID});
                // Cleared before the result is read. A failing cast on the next line therefore
                // propagates without an abort, since the reply has already been received in full.
                serviceAccess = false;
                // results[0] holds the operation's return value. A null there passes through the
                // cast to File unchanged.
                return ((File)(results[0]));
            } finally {
                // The null check covers a failure before any request was ever built on this proxy,
                // while _request is still unset.
                if (serviceAccess && this._request != null) {
                    // Ends the pending request and releases its connection. The exception is not
                    // caught here and still reaches the caller once the finally block completes.
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Same send, flag and abort pattern as GetFileData, but under the GetFile action. The File
        /// returned is whatever the reply holds in its first result slot.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetFile", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File GetFile(System.Guid fileOID) {
            bool serviceAccess = true;
            try {
                // The id is the only argument, wrapped in a one-element array matching the single
                // parameter.
                object[] results = this.Invoke("GetFile", new object[] {fileOID});
                serviceAccess = false;
                // A reply with no File value yields null here, because casting a null reference to
                // a class type succeeds.
                return ((File)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends the whole File record followed by the revision number, and returns the File the
        /// service supplies for that revision.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetFileRevision", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File GetFileRevision(File fileData, int revision) {
            bool serviceAccess = true;
            try {
                // The array order, record first and number second, must match the parameter order,
                // since serialization follows the method signature.
                object[] results = this.Invoke("GetFileRevision", new object[] {
                            fileData,
                            revision});
                serviceAccess = false;
                return ((File)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends one File record as the query and receives an array of File records.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetFiles", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File[] GetFiles(File fileData) {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("GetFiles", new object[] {fileData});
                serviceAccess = false;
                // The cast expects the first slot to hold a File array. A null there comes back as
                // null, not as an empty array.
                return ((File[])(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends a FileSearch object as the only argument and returns the matching File records as
        /// an array.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/SearchFiles", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File[] SearchFiles(FileSearch fileSearch) {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("SearchFiles", new object[] {fileSearch});
                serviceAccess = false;
                // As in GetFiles, a missing result comes back as a null array.
                return ((File[])(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Uploads file bytes together with their File record and a flag, and returns the Guid the
        /// service assigns.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/AddFile", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid AddFile(byte[] fileBlob, File fileData, bool forceNewFile) {
            bool serviceAccess = true;
            try {
                // The byte array is serialized as base64 text in the message body, so the payload
                // grows by about a third. For example, a 3,000-byte file becomes 4,000 characters.
                object[] results = this.Invoke("AddFile", new object[] {
                            fileBlob,
                            fileData,
                            forceNewFile});
                serviceAccess = false;
                // Unboxes the Guid. A null in the first slot would throw here, after the flag is
                // already cleared, so no abort follows.
                return ((System.Guid)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends new bytes and the File record, in that order, and returns the File the service
        /// sends back.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/AddFileRevision", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File AddFileRevision(byte[] fileBlob, File fileData) {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("AddFileRevision", new object[] {
                            fileBlob,
                            fileData});
                // Cleared only after the upload and reply have completed. A failure while sending
                // a large blob still triggers the abort in the finally block.
                serviceAccess = false;
                return ((File)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends only the File record, with no bytes, and reports success as a bool from the first
        /// result slot.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/UpdateFileData", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateFileData(File fileData) {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("UpdateFileData", new object[] {fileData});
                serviceAccess = false;
                // Unboxes the bool. A null in the first slot would throw here without an abort,
                // since the flag is already false.
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends the file id followed by the new bytes. The id goes first because the parameter
        /// list puts it first.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/ReplaceFileContents", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ReplaceFileContents(System.Guid fileOID, byte[] fileBlob) {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("ReplaceFileContents", new object[] {
                            fileOID,
                            fileBlob});
                serviceAccess = false;
                // The bool result comes straight from the service. This method does not check it,
                // so the caller must.
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends the file id and returns the service's bool result for the deletion.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/DeleteFile", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFile(System.Guid fileOID) {
            bool serviceAccess = true;
            try {
                // The Guid is boxed into the argument array and serialized as its string form.
                object[] results = this.Invoke("DeleteFile", new object[] {fileOID});
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Takes a group id rather than a file id and returns the service's bool result.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/DeleteAllFileRevisions", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteAllFileRevisions(System.Guid groupOID) {
            bool serviceAccess = true;
            try {
                // The group id is sent as the single wrapped argument.
                object[] results = this.Invoke("DeleteAllFileRevisions", new object[] {groupOID});
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// The operation returns nothing. Invoke is still needed for the request, the header
        /// exchange and the failure path.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/CheckOut", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CheckOut(System.Guid groupOID, string userName) {
            bool serviceAccess = true;
            try {
                // The result array from Invoke is discarded because the operation declares no
                // return value or out parameters.
                this.Invoke("CheckOut", new object[] {
                            groupOID,
                            userName});
                // Reached only when Invoke returned, so a failed check-out still ends in the
                // abort.
                serviceAccess = false;
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends bytes, the File record and a user name, in that order, and returns the File from
        /// the reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/CheckIn", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File CheckIn(byte[] fileBlob, File fileData, string userName) {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("CheckIn", new object[] {
                            fileBlob,
                            fileData,
                            userName});
                serviceAccess = false;
                // The returned File comes from the first result slot, as in the other
                // single-result methods.
                return ((File)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Same shape as CheckOut: group id and user name in, nothing out except the updated
        /// header.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/UndoCheckOut", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UndoCheckOut(System.Guid groupOID, string userName) {
            bool serviceAccess = true;
            try {
                // As in CheckOut, the reply array is not read.
                this.Invoke("UndoCheckOut", new object[] {
                            groupOID,
                            userName});
                serviceAccess = false;
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Returns two values only through out parameters, since the operation itself has no return
        /// value.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetCheckOutStatus", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GetCheckOutStatus(System.Guid groupOID, out bool isCheckedOut, out string editors) {
            bool serviceAccess = true;
            try {
                // With no return value, the reply array holds just the out values, in the order of
                // the out parameters.
                object[] results = this.Invoke("GetCheckOutStatus", new object[] {groupOID});
                // Slot 0 is the flag and slot 1 the editors string. Both are cast before the flag
                // is cleared, so a reply with an unexpected value aborts the request.
                isCheckedOut = ((bool)(results[0]));
                editors = ((string)(results[1]));
                // If Invoke throws, the out parameters are never assigned. That is allowed because
                // the method then leaves by exception.
                serviceAccess = false;
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends one Type record and returns the service's bool result for adding it as a file
        /// type.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/AddFileType", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddFileType(Type typeData) {
            bool serviceAccess = true;
            try {
                // The alias makes this argument the file handler's Type, not System.Type.
                object[] results = this.Invoke("AddFileType", new object[] {typeData});
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends a type name and returns a bool. Any message from the service comes back through
        /// errorMsg.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/DeleteFileType", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFileType(string typeName, out string errorMsg) {
            bool serviceAccess = true;
            try {
                // Only the name is sent. errorMsg is output only and is never part of the request.
                object[] results = this.Invoke("DeleteFileType", new object[] {typeName});
                // With a return value present, slot 0 is the bool and slot 1 the first out
                // parameter. This cast runs before the flag is cleared.
                errorMsg = ((string)(results[1]));
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Same shape as AddFileType, under the attribute type action.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/AddFileAttributeType", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddFileAttributeType(Type typeData) {
            bool serviceAccess = true;
            try {
                // One Type record is wrapped as the single argument.
                object[] results = this.Invoke("AddFileAttributeType", new object[] {typeData});
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Same shape as DeleteFileType: name in, bool and message out.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/DeleteFileAttributeType", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFileAttributeType(string typeName, out string errorMsg) {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("DeleteFileAttributeType", new object[] {typeName});
                // Slot 1 holds the message. It is read before slot 0 so the out parameter is set
                // before the return statement.
                errorMsg = ((string)(results[1]));
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Same shape as AddFileType, under the item type action.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/AddItemType", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddItemType(Type typeData) {
            bool serviceAccess = true;
            try {
                // The record is sent whole. Fields left unset in it are serialized as the XML
                // serializer treats defaults for that class.
                object[] results = this.Invoke("AddItemType", new object[] {typeData});
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Name in, bool and message out, with the same result slot layout as DeleteFileType.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/DeleteItemType", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteItemType(string typeName, out string errorMsg) {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("DeleteItemType", new object[] {typeName});
                // The message is read from slot 1 before the flag is cleared, so a bad value there
                // aborts the request.
                errorMsg = ((string)(results[1]));
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends one Item record and returns the service's bool result.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/AddItem", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddItem(Item itemData) {
            bool serviceAccess = true;
            try {
                // The Item is the only argument and is serialized whole.
                object[] results = this.Invoke("AddItem", new object[] {itemData});
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends an item id and an item type string in that order, and returns a bool plus a
        /// message.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/DeleteItem", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteItem(string itemId, string itemType, out string errorMsg) {
            bool serviceAccess = true;
            try {
                // Two strings go out, while the out parameter stays local until the reply is read.
                object[] results = this.Invoke("DeleteItem", new object[] {
                            itemId,
                            itemType});
                // Slot 1 holds the message, which follows the bool in slot 0.
                errorMsg = ((string)(results[1]));
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Takes no arguments. The request still carries the header and an empty wrapper element.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetFileTypes", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Type[] GetFileTypes() {
            bool serviceAccess = true;
            try {
                // An empty array matches the empty parameter list. Passing null instead of an
                // empty array here is not part of this pattern.
                object[] results = this.Invoke("GetFileTypes", new object[0]);
                serviceAccess = false;
                return ((Type[])(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Same as GetFileTypes under the item type action, returning an array of Type records.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetItemTypes", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Type[] GetItemTypes() {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("GetItemTypes", new object[0]);
                serviceAccess = false;
                // A null first slot comes back as a null array.
                return ((Type[])(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Same as GetFileTypes under the attribute type action.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetAttributeTypes", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Type[] GetAttributeTypes() {
            bool serviceAccess = true;
            try {
                // No arguments, so an empty array is passed.
                object[] results = this.Invoke("GetAttributeTypes", new object[0]);
                serviceAccess = false;
                return ((Type[])(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Returns a DSFileHandler object instead of separate arrays, fetched in one call with no
        /// arguments.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetAllTypes", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSFileHandler GetAllTypes() {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("GetAllTypes", new object[0]);
                serviceAccess = false;
                // The first slot is cast to DSFileHandler, and a null there passes through as
                // null.
                return ((DSFileHandler)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends two strings, ids and types, in that order, and returns an array of Item records.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetItems", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Item[] GetItems(string itemIds, string itemTypes) {
            bool serviceAccess = true;
            try {
                // The strings are passed unchanged. Any splitting or matching of their contents
                // happens on the service side.
                object[] results = this.Invoke("GetItems", new object[] {
                            itemIds,
                            itemTypes});
                serviceAccess = false;
                return ((Item[])(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends one Item and returns the Item from the reply, which the caller should use in place
        /// of the one sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/MakeSureItemExists", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Item MakeSureItemExists(Item item) {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("MakeSureItemExists", new object[] {item});
                serviceAccess = false;
                // The result is a separate deserialized object, not the instance that was passed
                // in.
                return ((Item)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends an id, a name, a description and image bytes, in that order, and returns a bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/AddThumbnail", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddThumbnail(System.Guid C_OID, string name, string description, byte[] thumbnailImage) {
            bool serviceAccess = true;
            try {
                // Four arguments must keep the declared order. The image bytes travel
                // base64-encoded, like the blobs in AddFile.
                object[] results = this.Invoke("AddThumbnail", new object[] {
                            C_OID,
                            name,
                            description,
                            thumbnailImage});
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends the id and returns the service's bool result for removing that entry.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/DeleteThumbnail", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteThumbnail(System.Guid C_OID) {
            bool serviceAccess = true;
            try {
                // The id is the single wrapped argument.
                object[] results = this.Invoke("DeleteThumbnail", new object[] {C_OID});
                serviceAccess = false;
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Same shape as GetAllTypes, returning a DSFileHandler object under the thumbnail action.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/GetAllThumbnails", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSFileHandler GetAllThumbnails() {
            bool serviceAccess = true;
            try {
                object[] results = this.Invoke("GetAllThumbnails", new object[0]);
                serviceAccess = false;
                // A null first slot passes through as null.
                return ((DSFileHandler)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends a whole DSFileHandler object back to the service and returns a bool result.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/WebServices/FileHandlerSharepointWS/CommitChanges", RequestNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", ResponseNamespace="http://www.services.example/WebServices/FileHandlerSharepointWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CommitChanges(DSFileHandler ds) {
            bool serviceAccess = true;
            try {
                // The object is serialized as the only argument, so the full object goes over the
                // wire on each call.
                object[] results = this.Invoke("CommitChanges", new object[] {ds});
                serviceAccess = false;
                // Unboxes the bool after the flag is cleared, as in the other bool methods.
                return ((bool)(results[0]));
            } finally {
                if (serviceAccess && this._request != null) {
                    this._request.Abort();
                }
            }
        }
    }
}
