/*
 * Client-side SOAP proxy that turns each IFileHandler operation into a web-service call to a
 * FileHandlerWS endpoint, covering file content and metadata, revisions, check-out state, file,
 * attribute and item types, items and thumbnails. Every operation puts its arguments into an
 * object array, passes it with its own name to the inherited Invoke, and casts the returned array
 * back to the declared result and out parameters. The user identity travels as a SOAP header held
 * in UserInfoSoapHeaderValue, which each operation sends and reads back. GetWebRequest keeps each
 * HTTP request it builds in _request, and every operation aborts that stored request if Invoke
 * throws, so all methods of an instance share that field.
 */
namespace GALDALOR.BRIX.FileHandler.WSProxies {
    using GALDALOR.BRIX.FileHandler;
    
    
    /// <summary>
    /// The debugger steps over this class's members instead of entering them, and the "code"
    /// designer category makes design-time tools open the class as code rather than in a component
    /// designer.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FileHandlerWSSoap", Namespace="http://services.example/WebServices/FileHandlerWS")]
    public class FileHandlerWS : System.Web.Services.Protocols.SoapHttpClientProtocol, IFileHandler, GALDALOR.BRIX.Basis.IAuthenticationInfo {
        
        /// <summary>
        /// This header object goes out with every operation and is read back from every response,
        /// because each SoapHeader attribute names this field by its string; renaming the field
        /// breaks those attributes at run time, not at compile time. It is public because the SOAP
        /// framework reads and writes it by reflection. The UserInfo property is the usual way to
        /// set it.
        /// </summary>
        public GALDALOR.BRIX.Basis.UserInfoSoapHeader UserInfoSoapHeaderValue;
        
        /// <summary>
        /// Holds the request most recently built by GetWebRequest; the finally blocks of the
        /// operations abort it when Invoke fails. It is null until the first request is created,
        /// which is why those blocks test it before calling Abort.
        /// </summary>
        System.Net.HttpWebRequest _request;

        /// <summary>
        /// Builds a proxy that identifies itself as userInfo. UserInfo is assigned first, so the
        /// header object exists before any operation can be called.
        /// </summary>
        public FileHandlerWS(GALDALOR.BRIX.Basis.IUserInfo userInfo)
        {
            this.UserInfo = userInfo;
            // The decompression flag comes from the application setting named here, read through
            // BxContext with false as the second argument.
            this.EnableDecompression = global::GALDALOR.BRIX.Basis.BxContext.GetBoolValueFromAppSettings("FileHandlerWS.EnableDecompression",false);
            // The endpoint starts at a fixed local address; callers that need another server set
            // Url after construction, since every Invoke sends to whatever Url holds at that
            // moment.
            this.Url = "http://localhost/BRIXWeb/BRIXWebServices/FileHandlerWS.asmx";
        }

        /// <summary>
        /// Exposes the header as the IUserInfo that the implemented interfaces expect; reading it
        /// returns the same header object that is sent with each call and refreshed from each
        /// response.
        /// </summary>
        public GALDALOR.BRIX.Basis.IUserInfo UserInfo {
            get {
                return UserInfoSoapHeaderValue;
            }
            set {
                // A value that already is a UserInfoSoapHeader is stored as is, not copied, so
                // later changes the caller makes to that object appear in the header of the next
                // request.
                if (value is GALDALOR.BRIX.Basis.UserInfoSoapHeader)
                    UserInfoSoapHeaderValue = value as GALDALOR.BRIX.Basis.UserInfoSoapHeader;
                else
                {
                    // Any other IUserInfo gets a new header object filled by CopyUserInfo, so the
                    // header is a different object from the one passed in.
                    UserInfoSoapHeaderValue = new GALDALOR.BRIX.Basis.UserInfoSoapHeader();
                    UserInfoSoapHeaderValue.CopyUserInfo(value);
                }
            }
        }

        /// <summary>
        /// The framework calls this once per Invoke to build the HTTP request for uri; the override
        /// keeps a reference so a failed operation can abort it. The cast to HttpWebRequest holds
        /// while Url uses the http or https scheme; another scheme would make the base return a
        /// different WebRequest type and the cast would throw InvalidCastException.
        /// </summary>
        protected override System.Net.WebRequest GetWebRequest(System.Uri uri)
        {
            _request = (System.Net.HttpWebRequest)base.GetWebRequest(uri);

            // This disabled KeepAlive for HTTP requests (not HTTPS ones).
            _request.KeepAlive = false;

            // The same object goes back to the framework, which writes the SOAP message to it and
            // reads the response from it.
            return _request;
        }

        /// <summary>
        /// Sends a whole DSFileHandler data set in one call and returns the server's bool result.
        /// As on every operation here, the SoapDocumentMethod attribute fixes the SOAPAction URI
        /// and the literal, wrapped encoding: the parameters go inside one element named after the
        /// operation in the service namespace, and the response comes back wrapped the same way.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/CommitChanges", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CommitChanges(DSFileHandler ds) {
            // fault starts true and is cleared only after Invoke has returned, so the finally
            // block can tell an exception from a normal exit without a catch clause, and the
            // exception still reaches the caller unchanged.
            bool fault = true;

            try
            {
                // Invoke serializes the array in the order of the method's parameters and returns
                // the response values with the return value at index 0, followed by any out
                // parameters.
                object[] results = this.Invoke("CommitChanges", new object[] {
                        ds});
                fault = false;
                // This unboxing cast needs a boxed bool at index 0 and throws if the response
                // holds null there.
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }

        }

        /// <summary>
        /// Fetches the File record for fileOID. Only the Guid travels in the request, and a null
        /// result reaches the caller as null because a reference cast passes null through.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetFileData", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public File GetFileData(System.Guid fileOID) {
            bool fault = true;

            try
            {
                // The string given to Invoke must equal the name of a method on this class,
                // because Invoke looks up that method's SOAP attributes by this name to build the
                // message.
                object[] results = this.Invoke("GetFileData", new object[] {
                        fileOID});
                fault = false;
                // A reference cast: a result of any type other than File throws
                // InvalidCastException here, while null passes.
                return ((File)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Same request shape as GetFileData, one Guid in and one File out; the two differ only in
        /// the operation name sent, so any difference in what the returned File holds is decided by
        /// the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetFile", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File GetFile(System.Guid fileOID) {
            bool fault = true;

            try
            {
                // Only the Guid is sent; the SOAP header with the user identity is added by the
                // framework from the attribute, not from this array.
                object[] results = this.Invoke("GetFile", new object[] {
                        fileOID});
                fault = false;
                return ((File)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Asks for the given revision number of the file described by fileData. The whole File
        /// object is serialized into the request beside the int, so all of its serialized members
        /// travel, not only an identifier.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetFileRevision", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public File GetFileRevision(File fileData, int revision) {
            bool fault = true;

            try
            {
                // The array order must match the method's parameter order, fileData then revision,
                // because Invoke maps the elements by position to the child elements of the
                // wrapped request.
                object[] results = this.Invoke("GetFileRevision", new object[] {
                        fileData,
                        revision});
                fault = false;
                return ((File)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Returns a File array for the File given; the array cast passes a null result through, so
        /// callers may receive either null or an empty array and should handle both.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetFiles", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File[] GetFiles(File fileData) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("GetFiles", new object[] {
                        fileData});
                fault = false;
                // The whole array is deserialized before the cast, so a large result is held in
                // memory in full when this line runs.
                return ((File[])(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Sends the FileSearch object as the single parameter and returns the matching File array,
        /// with results[0] cast the same way as in GetFiles.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/SearchFiles", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File[] SearchFiles(FileSearch fileSearch) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("SearchFiles", new object[] {
                        fileSearch});
                fault = false;
                return ((File[])(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Uploads the bytes in fileBlob with their File description and the forceNewFile flag, and
        /// returns the Guid the server reports. The byte array travels inside the SOAP body as
        /// base64 text, so the whole blob is held in memory and grows by a third on the wire; a 3
        /// MB file becomes about 4 MB of text.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/AddFile", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid AddFile(byte[] fileBlob, File fileData, bool forceNewFile) {
            bool fault = true;

            try
            {
                // The three values are sent in parameter order; forceNewFile travels as a plain
                // boolean element, and the proxy applies no meaning of its own to it.
                object[] results = this.Invoke("AddFile", new object[] {
                        fileBlob,
                        fileData,
                        forceNewFile});
                fault = false;
                // Guid is a value type, so this is an unboxing cast like the bool results
                // elsewhere; a null result would throw here.
                return ((System.Guid)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Uploads a new blob for the file described by fileData and returns the File the server
        /// sends back. fileData is only serialized into the request and is not updated, so any
        /// values the server assigns appear only in the returned File.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/AddFileRevision", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File AddFileRevision(byte[] fileBlob, File fileData) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("AddFileRevision", new object[] {
                        fileBlob,
                        fileData});
                fault = false;
                return ((File)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Sends only the File metadata, with no byte array, and returns the server's bool answer,
        /// so it never carries the base64 cost of the upload methods.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/UpdateFileData", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateFileData(File fileData) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("UpdateFileData", new object[] {
                        fileData});
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Replaces content for the file addressed by fileOID, sending only the Guid and the new
        /// bytes; the blob grows by the same base64 third as in AddFile.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/ReplaceFileContents", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ReplaceFileContents(System.Guid fileOID, byte[] fileBlob) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("ReplaceFileContents", new object[] {
                        fileOID,
                        fileBlob});
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Deletes by fileOID, while DeleteAllFileRevisions and the check-out calls take a
        /// groupOID; the proxy passes each Guid through unchecked, so using the right one is up to
        /// the caller.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/DeleteFile", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFile(System.Guid fileOID) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("DeleteFile", new object[] {
                        fileOID});
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Takes a groupOID rather than a file Guid and returns the server's bool result; the proxy
        /// adds no confirmation step of its own.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/DeleteAllFileRevisions", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteAllFileRevisions(System.Guid groupOID) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("DeleteAllFileRevisions", new object[] {
                        groupOID});
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// A void operation: the response array is discarded, so success is shown only by the
        /// absence of an exception, and a SOAP fault from the server surfaces as an exception
        /// thrown by Invoke.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/CheckOut", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CheckOut(System.Guid groupOID, string userName) {
            bool fault = true;

            try
            {
                // userName is sent as an ordinary parameter next to the groupOID, separate from
                // the identity carried in the SOAP header.
                this.Invoke("CheckOut", new object[] {
                        groupOID,
                        userName});
                // In void operations clearing the flag is the last step, so any exception from
                // Invoke leads to the abort.
                fault = false;
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Sends new content, the File record and userName together and returns a File; as with
        /// AddFileRevision, the returned File is the one that reflects the server's state.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/CheckIn", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public File CheckIn(byte[] fileBlob, File fileData, string userName) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("CheckIn", new object[] {
                        fileBlob,
                        fileData,
                        userName});
                fault = false;
                return ((File)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Mirror of CheckOut with the same arguments and the same void shape, so failure is
        /// reported only by an exception.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/UndoCheckOut", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UndoCheckOut(System.Guid groupOID, string userName) {
            bool fault = true;

            try
            {
                this.Invoke("UndoCheckOut", new object[] {
                        groupOID,
                        userName});
                fault = false;
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Returns two out values and no return value. For a void method Invoke puts the out
        /// parameters first, so results[0] is isCheckedOut and results[1] is editors; a response
        /// holding true and a string s gives isCheckedOut = true and editors = s.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetCheckOutStatus", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void GetCheckOutStatus(System.Guid groupOID, out bool isCheckedOut, out string editors) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("GetCheckOutStatus", new object[] {
                        groupOID});
                // The out values are assigned before fault is cleared, so an unboxing failure on
                // results[0] also aborts the request. If Invoke throws, neither out value is
                // assigned, which C# allows because the method then exits by exception.
                isCheckedOut = ((bool)(results[0]));
                editors = ((string)(results[1]));
                fault = false;
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Registers a type and returns the server's bool result. Type here is found by name lookup
        /// in the GALDALOR namespaces, not System.Type, since System is not imported in this file.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/AddFileType", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddFileType(Type typeData) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("AddFileType", new object[] {
                        typeData});
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }

        }

        /// <summary>
        /// Returns a bool together with an error message. For a method with a return value, Invoke
        /// places that value at index 0 and the first out parameter at index 1, which is why
        /// errorMsg is read from results[1] while GetCheckOutStatus starts at index 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/DeleteFileType", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool DeleteFileType(string typeName, out string errorMsg) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("DeleteFileType", new object[] {
                        typeName});
                // errorMsg is set before fault is cleared, while the bool at index 0 is unboxed
                // afterwards in the return statement.
                errorMsg = ((string)(results[1]));
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }

        }

        /// <summary>
        /// Same request and result shape as AddFileType, one Type in and a bool out, under its own
        /// operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/AddFileAttributeType", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddFileAttributeType(Type typeData) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("AddFileAttributeType", new object[] {
                        typeData});
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }

        }

        /// <summary>
        /// Same result layout as DeleteFileType: the bool at index 0 is returned and the message at
        /// index 1 goes to errorMsg.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/DeleteFileAttributeType", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool DeleteFileAttributeType(string typeName, out string errorMsg) {
            bool fault = true;

            try
            {
                // Only typeName is sent; errorMsg is an out parameter and so is not part of the
                // request array.
                object[] results = this.Invoke("DeleteFileAttributeType", new object[] {
                        typeName});
                errorMsg = ((string)(results[1]));
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }

        }

        /// <summary>
        /// Same shape as AddFileType and AddFileAttributeType; only the operation name tells the
        /// server which kind of type is added.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/AddItemType", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddItemType(Type typeData) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("AddItemType", new object[] {
                        typeData});
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }

        }

        /// <summary>
        /// Same result layout as the other delete-type operations, with the bool at index 0 and
        /// errorMsg at index 1.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/DeleteItemType", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteItemType(string typeName, out string errorMsg) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("DeleteItemType", new object[] {
                        typeName});
                errorMsg = ((string)(results[1]));
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }

        }

        /// <summary>
        /// Sends one Item object and returns the server's bool result; the Item is only serialized,
        /// so the caller's object is not changed by the call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/AddItem", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddItem(Item itemData) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("AddItem", new object[] {
                        itemData});
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }

        }

        /// <summary>
        /// itemId and itemType are both sent as strings in that order; the response layout matches
        /// DeleteFileType, bool at index 0 and errorMsg at index 1.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/DeleteItem", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool DeleteItem(string itemId, string itemType, out string errorMsg) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("DeleteItem", new object[] {
                        itemId,
                        itemType});
                errorMsg = ((string)(results[1]));
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Parameterless operations pass an empty array rather than null, so Invoke sends an empty
        /// wrapper element for the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetFileTypes", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public Type[] GetFileTypes() {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("GetFileTypes", new object[0]);
                fault = false;
                return ((Type[])(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Same empty request as GetFileTypes; the returned Type array is passed through as null if
        /// the server sends none.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetItemTypes", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Type[] GetItemTypes() {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("GetItemTypes", new object[0]);
                fault = false;
                return ((Type[])(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Third of the parameterless type listings, differing from GetFileTypes and GetItemTypes
        /// only in the operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetAttributeTypes", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Type[] GetAttributeTypes() {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("GetAttributeTypes", new object[0]);
                fault = false;
                return ((Type[])(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Returns the types as a DSFileHandler data set instead of Type arrays; it is the same
        /// type that CommitChanges sends, so one data set type is used in both directions.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetAllTypes", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSFileHandler GetAllTypes() {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("GetAllTypes", new object[0]);
                fault = false;
                return ((DSFileHandler)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// itemIds and itemTypes are single strings sent unchanged; any way of listing several
        /// values inside them is up to the server, as the proxy does no splitting.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetItems", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public Item[] GetItems(string itemIds, string itemTypes) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("GetItems", new object[] {
                        itemIds,
                        itemTypes});
                fault = false;
                return ((Item[])(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Sends an Item and returns an Item; callers should use the returned object, since the one
        /// passed in is only serialized and not updated.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/MakeSureItemExists", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public Item MakeSureItemExists(Item item) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("MakeSureItemExists", new object[] {
                        item});
                fault = false;
                return ((Item)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Sends C_OID, a name, a description and the image bytes, in that order, and returns the
        /// server's bool result; the image travels as base64 like the other byte arrays.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/AddThumbnail", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddThumbnail(System.Guid C_OID, string name, string description, byte[] thumbnailImage) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("AddThumbnail", new object[] {
                        C_OID,
                        name,
                        description,
                        thumbnailImage});
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Takes only C_OID and returns the server's bool result, using the same abort-on-failure
        /// pattern as every other operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/DeleteThumbnail", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool DeleteThumbnail(System.Guid C_OID) {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("DeleteThumbnail", new object[] {
                        C_OID});
                fault = false;
                return ((bool)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }

        /// <summary>
        /// Returns a DSFileHandler, the same container type as GetAllTypes and CommitChanges, and
        /// sends an empty parameter array like the other listing operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/FileHandlerWS/GetAllThumbnails", RequestNamespace="http://services.example/WebServices/FileHandlerWS", ResponseNamespace="http://services.example/WebServices/FileHandlerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSFileHandler GetAllThumbnails() {
            bool fault = true;

            try
            {
                object[] results = this.Invoke("GetAllThumbnails", new object[0]);
                fault = false;
                return ((DSFileHandler)(results[0]));
            }
            finally
            {
                // Ensure an HTTP exception doesn't leave the connection open
                if( fault && _request != null )
                    _request.Abort();
            }
        }
    }
}
