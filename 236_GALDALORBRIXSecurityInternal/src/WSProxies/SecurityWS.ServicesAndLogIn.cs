/*
 * Wraps the security web service's role, service, password and log-in operations as synchronous
 * SOAP calls on the SecurityWS client proxy. Each method packs its arguments into an object array
 * in signature order, passes it with the operation name to the inherited Invoke, and casts
 * elements of the returned array to its result types. The InOut header attribute on every method
 * sends the UserInfoSoapHeaderValue member with the request and overwrites it from the response,
 * so later calls carry what the server last wrote there. All methods share one try/finally
 * pattern: when Invoke throws, Abort is called on the _request field before the exception
 * propagates.
 */
namespace GALDALOR.BRIX.Security.Internal.WSProxies
{
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using GALDALOR.BRIX.Security;
    using GALDALOR.BRIX.Security.Internal.WSProxies;
    using GALDALOR.BRIX.Basis;
    public partial class SecurityWS : System.Web.Services.Protocols.SoapHttpClientProtocol,ISecurity, ISecurityAuth, IAuthenticationInfo 
    {
        /// <summary>
        /// Calls the GetRolesForOrgUnitCategoryByAlias operation and returns the DSSecurity found
        /// in results[0]. With the wrapped parameter style, the return value is always the first
        /// element of the array Invoke returns.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetRolesForOrgUnitCategoryByAlias", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForOrgUnitCategoryByAlias(string alias, bool includeRelatedConcepts) {
            // The flag starts true and is cleared only after Invoke has returned. In the finally
            // block, a true value therefore means "Invoke threw", not "completed".
            bool isCompleted=true;
            try {
                // Invoke looks up this method's SOAP metadata by the name string, so the string
                // must stay equal to the C# method name. The array order must match the parameter
                // order of the signature, because that is how values are mapped to request
                // elements.
                object[] results = this.Invoke("GetRolesForOrgUnitCategoryByAlias", new object[] {
                            alias,
                            includeRelatedConcepts});
                // The flag is cleared before the cast. If results[0] is not a DSSecurity, the
                // InvalidCastException leaves the finally block without calling Abort.
                isCompleted=false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    // This line runs only on the exception path, and only when _request is
                    // non-null. The original exception still propagates after Abort returns, so
                    // callers see the failure from Invoke unchanged.
                    _request.Abort();
                }
            }
        }



        /// <summary>
        /// Same pattern as the category lookup, but it sends two aliases. The org-unit alias goes
        /// first and the domain alias second, and this order must match the service's parameter
        /// order.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetRolesForOrgUnitByAlias", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForOrgUnitByAlias(string orgUnitAlias, string domainAlias, bool includeRelatedConcepts) {
            bool isCompleted=true;
            try {
                // The three values are passed through as given, with no client-side checks. A null
                // alias is handed to the serializer unchanged.
                object[] results = this.Invoke("GetRolesForOrgUnitByAlias", new object[] {
                            orgUnitAlias,
                            domainAlias,
                            includeRelatedConcepts});
                isCompleted=false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends three text filters and a QueryCondition to the GetRoles operation. Nothing is
        /// combined or filtered locally, so how the filters and condition interact is decided
        /// entirely by the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetRoles", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRoles(string aliasLike, string nameLike, string descriptionLike, QueryCondition condition) {
            bool isCompleted=true;
            try {
                // The condition is the last element, after the three filter strings, so it lines
                // up with the fourth parameter.
                object[] results = this.Invoke("GetRoles", new object[] {
                            aliasLike,
                            nameLike,
                            descriptionLike,
                            condition});
                isCompleted=false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }
        

        /// <summary>
        /// Fetches every role with no arguments. The header is still exchanged both ways, so even
        /// this call can update UserInfoSoapHeaderValue.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetAllRoles", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSSecurity GetAllRoles() {
            bool isCompleted=true;
            try {
                // An empty array is passed because the operation takes no parameters, so the
                // wrapped request element has no children.
                object[] results = this.Invoke("GetAllRoles", new object[0]);
                isCompleted=false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }
        

        /// <summary>
        /// Looks up a single service by its Guid. The Guid is a value type, so it is boxed into the
        /// argument array and can never be null here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetService", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSSecurity GetService(System.Guid serviceId) {
            bool isCompleted=true;
            try {
                // The boxed Guid is the only argument. Its serialized form is produced by the XML
                // serializer, not by this code.
                object[] results = this.Invoke("GetService", new object[] {
                            serviceId});
                isCompleted=false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }
        

        /// <summary>
        /// Looks up a single service by alias. Apart from the key type and operation name, it
        /// matches GetService.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetServiceByAlias", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSSecurity GetServiceByAlias(string alias) {
            bool isCompleted=true;
            try {
                object[] results = this.Invoke("GetServiceByAlias", new object[] {
                            alias});
                isCompleted=false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }
        

        /// <summary>
        /// Sends four text filters plus a QueryCondition to the GetServices operation. Compared
        /// with GetRoles, this adds an application filter between the description filter and the
        /// condition.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetServices", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSSecurity GetServices(string aliasLike, string nameLike, string descriptionLike, string applicationLike, QueryCondition condition) {
            bool isCompleted=true;
            try {
                // The application filter is the fourth element, so the condition moves to fifth
                // position. Reordering either the parameters or this array would send values to
                // the wrong request elements.
                object[] results = this.Invoke("GetServices", new object[] {
                            aliasLike,
                            nameLike,
                            descriptionLike,
                            applicationLike,
                            condition});
                isCompleted=false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Has no return value, so success is signalled only by Invoke returning without an
        /// exception. The encrypt flag is forwarded as a fifth argument, and nothing on the client
        /// side acts on it.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/ChangePassword", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ChangePassword(string userName, string domain, string oldPassword, string newPassword, bool encrypt) {
            bool isCompleted=true;
            try {
                // The array Invoke returns is discarded, because a void operation yields no return
                // value to read.
                this.Invoke("ChangePassword", new object[] {
                            userName,
                            domain,
                            oldPassword,
                            newPassword,
                            encrypt});
                // Clearing the flag here marks the call as finished even though nothing is read
                // back. Without this line, Abort would also run after every successful call.
                isCompleted=false;
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }



        /// <summary>
        /// Returns the service's boolean answer for the user name and password.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/LogIn", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LogIn(string userName, string password) {
            bool isCompleted=true;
            try {
                object[] results = this.Invoke("LogIn", new object[] {
                            userName,
                            password});
                isCompleted=false;
                // Unboxing to bool needs a non-null boxed bool in results[0]. A null would throw
                // NullReferenceException after the flag is cleared, so Abort would not run.
                return ((bool)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }



        /// <summary>
        /// Like LogIn, but the session id comes back through an out parameter. Only the user name
        /// and password go into the request, because out parameters are not sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/LogInWithSession", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LogInWithSession(string userName, string password, out System.Guid sessionId) {
            bool isCompleted=true;
            try {
                // In the wrapped response, the return value is placed first and out parameters
                // follow in declaration order. That is why the array here has two elements while
                // the response array has at least two.
                object[] results = this.Invoke("LogInWithSession", new object[] {
                            userName,
                            password});
                // The out Guid is read from results[1] before the flag is cleared, so a failed
                // unboxing here still triggers Abort. For example, if results holds true and a
                // Guid, sessionId receives that Guid and the method returns true. If Invoke
                // throws, sessionId is never assigned, and the caller sees only the exception.
                sessionId = ((System.Guid)(results[1]));
                isCompleted=false;
                return ((bool)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Unlike LogInWithSession, the caller supplies the session id as a third input argument,
        /// and nothing is returned through parameters.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/LogInWithFixedSession", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LogInWithFixedSession(string userName, string password, System.Guid sessionId) {
            bool isCompleted=true;
            try {
                // The Guid is sent as the third element, after the user name and password,
                // matching the signature order.
                object[] results = this.Invoke("LogInWithFixedSession", new object[] {
                            userName,
                            password,
                            sessionId});
                isCompleted=false;
                return ((bool)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }
        

        /// <summary>
        /// Returns the UserInfo produced for the given user name. Because UserInfo is a reference
        /// type, a null results[0] passes through the cast as null instead of throwing.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/ValidateUser", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public GALDALOR.BRIX.Basis.UserInfo ValidateUser(string userName) {
            bool isCompleted=true;
            try {
                // The only argument is the user name. Any credentials the service uses travel in
                // the UserInfoSoapHeaderValue header, not in this array.
                object[] results = this.Invoke("ValidateUser", new object[] {
                            userName});
                isCompleted=false;
                return ((GALDALOR.BRIX.Basis.UserInfo)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }



        /// <summary>
        /// Resolves a UserInfo from a session id instead of a user name. It can be used with the id
        /// returned by LogInWithSession or the one supplied to LogInWithFixedSession.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/ValidateUserFromSession", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GALDALOR.BRIX.Basis.UserInfo ValidateUserFromSession(System.Guid sessionId) {
            bool isCompleted=true;
            try {
                object[] results = this.Invoke("ValidateUserFromSession", new object[] {
                            sessionId});
                isCompleted=false;
                // The cast follows the same null rule as ValidateUser: a missing result reaches
                // the caller as null.
                return ((GALDALOR.BRIX.Basis.UserInfo)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Asks whether the named user holds the role with the given alias. The answer is unboxed
        /// from results[0], so it follows the same null rule as LogIn.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/IsInRole", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool IsInRole(string userName, string roleAlias) {
            bool isCompleted=true;
            try {
                // The user name comes first and the role alias second. Swapping them would still
                // compile but would query the wrong values.
                object[] results = this.Invoke("IsInRole", new object[] {
                            userName,
                            roleAlias});
                isCompleted=false;
                return ((bool)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }


        /// <summary>
        /// Asks whether the named user may use the service with the given alias. The shape matches
        /// IsInRole, with a service alias in place of the role alias.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/HasAccessToService", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasAccessToService(string userName, string serviceAlias) {
            bool isCompleted=true;
            try {
                object[] results = this.Invoke("HasAccessToService", new object[] {
                            userName,
                            serviceAlias});
                isCompleted=false;
                return ((bool)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }
        


        /// <summary>
        /// Asks whether the given alias names a service. This is the only boolean check that takes
        /// no user name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/IsService", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool IsService(string serviceAlias) {
            bool isCompleted=true;
            try {
                object[] results = this.Invoke("IsService", new object[] {
                            serviceAlias});
                isCompleted=false;
                // If the flag is cleared and the unboxing of results[0] then fails, the exception
                // propagates without Abort, as in every other method here.
                return ((bool)(results[0]));
            }
            finally {
                // abort request if not completed
                if(isCompleted && _request!=null){
                    _request.Abort();
                }
            }
        }
    }

}
