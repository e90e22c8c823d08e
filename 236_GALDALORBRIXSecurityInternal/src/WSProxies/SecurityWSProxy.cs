/*
 * Client-side SOAP proxy calls that send operations on sessions, passwords, schemes, items,
 * filters, data domains, org units, categories, groups, users, roles, services and access
 * procedures to a remote web service. Each method puts its arguments into an object array in
 * signature order and passes it to the inherited Invoke. Methods that return a value cast element
 * 0 of the reply to their return type. Every call writes the UserInfoSoapHeaderValue member into
 * the request and reads it back from the response, so a header the server returns is what the next
 * call sends. All methods share one guard: a flag that stays true until Invoke returns, and a
 * finally block that aborts a non-null _request when the flag is still set.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.ComponentModel;
using GALDALOR.BRIX.Security.Internal;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Security.Internal.WSProxies

{
    public partial class SecurityWS : System.Web.Services.Protocols.SoapHttpClientProtocol, ISecurity, ISecurityAuth, IAuthenticationInfo {
        
        /// <summary>
        /// Sends the signature string and the isInternal flag and returns the boolean the service
        /// answers. Invoke matches the string "ValidateSignature" to this method by name to read
        /// its SOAP action and namespaces. The C# method name and that string must stay identical.
        /// The array order must match the parameter order, or values land in the wrong wrapped
        /// elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/ValidateSignature", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ValidateSignature(string signature, bool isInternal) {
            // The flag starts true and is cleared only after Invoke returns. In the finally block,
            // true therefore means Invoke threw, not that the call succeeded.
            bool success = true;

            try
            {
                // Invoke serializes the array as child elements of a wrapper element in
                // RequestNamespace, posts it with the header, and returns the response values with
                // the return value at index 0.
                object[] results = this.Invoke(
                    "ValidateSignature",
                    new object[] {signature, isInternal});
                // The flag is cleared before the cast below, so a bad or null results[0] throws
                // from the unboxing without triggering the abort in the finally block.
                success = false;
                // Unboxing throws if results[0] is null or is not a bool.
                return ((bool) (results[0]));
            }
            finally
            {
                // This runs on both the return path and the exception path. After a normal return
                // the flag is false, so nothing happens. The null test skips the abort when
                // _request holds no object.
                if (success && (_request != null))
                {
                    // The finally block has no catch, so after this abort the exception thrown by
                    // Invoke still reaches the caller unchanged.
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Asks the service for the expiry time of one session and returns it as a DateTime. The
        /// Guid is serialized as the only wrapped parameter. Unboxing results[0] throws if the
        /// reply carries no value. Whether the returned time is local or UTC is decided by the
        /// service and the XML deserializer, not by this method.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetSessionExpiryTime", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetSessionExpiryTime(System.Guid sessionId) {
            // This flag is true only while Invoke has not returned. It decides whether the finally
            // block aborts _request.
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                    "GetSessionExpiryTime",
                    new object[] {sessionId});
                success = false;
                return ((System.DateTime)(results[0]));
            }
            finally
            {
                // On the exception path, _request is aborted before the exception propagates. On a
                // normal return the flag is false and this block does nothing.
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends a session Guid and returns the string from the response. A string cast accepts
        /// null, so an empty or nil reply gives the caller null rather than an exception. This
        /// differs from the value-type methods in this class.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CheckLogin", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckLogin(System.Guid sessionId) {
            bool success = true;

            try
            {
                // This array has one element, matching the single parameter. Adding a parameter
                // here without changing the method signature puts the arrays out of step with the
                // attribute-driven serialization.
                object[] results = this.Invoke(
                    "CheckLogin",
                    new object[] {sessionId});
                success = false;
                return ((string)(results[0]));
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Asks the service to create a session for a user and returns the Guid the service
        /// assigns. The three values are sent in the order userId, provider, providerUserId. The
        /// AuthProviderEnum value is written by the XML serializer as its member name, so renaming
        /// a member changes what the server receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateSessionForUser", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid CreateSessionForUser(string userId, AuthProviderEnum provider, string providerUserId) {
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                    "CreateSessionForUser",
                    new object[] {userId, provider, providerUserId});
                success = false;
                // Unboxing to Guid throws if the response has no return value. That exception is
                // not followed by an abort, because the flag was already cleared.
                return ((System.Guid)(results[0]));

            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Creates a session whose Guid the caller supplies, instead of receiving one as
        /// CreateSessionForUser does. The method is void, so Invoke's result array is discarded.
        /// Only the InOut header can carry information back.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateFixedSessionForUser", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateFixedSessionForUser(string userId, AuthProviderEnum provider, string providerUserId, System.Guid sessionId) {
            bool success = true;

            try
            {
                // The fourth element is the caller's sessionId. Its position must stay last to
                // match the parameter list.
                this.Invoke("CreateFixedSessionForUser", new object[] {
                            userId,
                            provider,
                            providerUserId,
                            sessionId});
                // Void methods clear the flag right after Invoke, so any exception Invoke throws
                // leaves the flag set and causes the abort.
                success = false;
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
            
        }
        
        /// <summary>
        /// Sends a session Guid and an int number of minutes. The proxy does no range check: zero,
        /// negative or very large values are serialized exactly as given. For example, minutesToAdd
        /// = -15 is sent as -15, and the service decides what that means.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/ChangeExpiryTime", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ChangeExpiryTime(System.Guid sessionId, int minutesToAdd) {
            bool success = true;

            try
            {
                this.Invoke("ChangeExpiryTime", new object[] {
                            sessionId,
                            minutesToAdd});
                success = false;
            }
            finally
            {
                // After Invoke has thrown, the flag is still true and _request is aborted. After a
                // normal return this is skipped.
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends userName, domainAlias and password in that order and returns the string the
        /// service replies with. All three are strings, so swapping two arguments at a call site
        /// compiles cleanly but changes which element the server reads.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/SetPassword", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SetPassword(string userName, string domainAlias, string password) {
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                    "SetPassword", 
                    new object[] {userName, domainAlias, password});
                success = false;
                // A null response value passes this string cast and is returned as null.
                return ((string)(results[0]));
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends one password string and returns the service's string reply. These two attributes
        /// appear in the opposite order from most methods in this class. Attribute order has no
        /// effect on how Invoke builds the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DecryptPassword", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string DecryptPassword(string password) {
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                    "DecryptPassword",
                    new object[] {password});
                success = false;
                // The cast accepts null, so a nil response element reaches the caller as null.
                return ((string)(results[0]));
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends a domain Guid, a filter Guid and two booleans, and returns the new scheme's Guid.
        /// The booleans are passed by position: useFilters third, required fourth. Swapping them
        /// compiles but changes meaning on the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateScheme", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public System.Guid CreateScheme(System.Guid domainId, System.Guid filterId, bool useFilters, bool required) {
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                    "CreateScheme",
                    new object[] {domainId, filterId, useFilters, required});
                success = false;
                // Unboxing throws on a null return value. Since the flag is already false, that
                // exception does not abort _request.
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends a domain Guid plus two strings for the concept and returns the created item's
        /// Guid. conceptId and conceptName are both strings, so their order in the array is the
        /// only thing that tells them apart on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateItem", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public System.Guid CreateItem(System.Guid domainId, string conceptId, string conceptName) {
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                    "CreateItem",
                    new object[] {domainId, conceptId, conceptName});
                success = false;
                // The return value is always read from index 0, because Invoke places the method's
                // return value first in the results array.
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends ten values describing a filter and returns the Guid the service creates. The array
        /// lists them in exactly the parameter order: the domain Guid, six strings, the
        /// FilterTypeEnum and the active flag. Any reordering of the six strings would go unnoticed
        /// by the compiler.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateFilter", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public System.Guid CreateFilter(System.Guid domainId, string name, string description, string alias, string sqlFunctionName, string functionName, string sqlFunctionBody, string functionBody, FilterTypeEnum filterType, bool active) {
            bool success = true;

            try
            {
                // The FilterTypeEnum is serialized by member name and active as an XML boolean.
                // All strings go as element text, and null strings are written as nil or omitted
                // by the serializer.
                object[] results = this.Invoke(
                    "CreateFilter",
                    new object[] {
                            domainId,
                            name,
                            description,
                            alias,
                            sqlFunctionName,
                            functionName,
                            sqlFunctionBody,
                            functionBody,
                            filterType,
                            active});
                success = false;
                return ((System.Guid)(results[0]));

            }
            finally
            {
                // A throw from Invoke leaves the flag set, so _request is aborted here before the
                // exception leaves the method.
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends five strings and an active flag and returns the new data domain's Guid. The five
        /// strings (name, description, alias, conceptName, conceptLocation) depend entirely on
        /// position for their meaning on the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateDataDomain", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public System.Guid CreateDataDomain(string name, string description, string alias, string conceptName, string conceptLocation, bool active) {
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                    "CreateDataDomain",
                    new object[] {
                            name,
                            description,
                            alias,
                            conceptName,
                            conceptLocation,
                            active});
                success = false;
                // Unboxing to Guid throws if results[0] is null.
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends fifteen org-unit values, including a created DateTime, a VisibilityEnum and admin
        /// password and e-mail strings, and returns the new unit's Guid. The parameters are long
        /// runs of strings, so positional mistakes at call sites are not caught by the compiler.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateOrgUnit", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public System.Guid CreateOrgUnit(
                string name, 
                string description, 
                string alias, 
                string externalSource,
                string externalId, 
                System.DateTime created, 
                bool active,
                string domainAlias, 
                string country, 
                string region, 
                string station, 
                string melvenixDomain,
                VisibilityEnum visibility,
                string adminPassword,
                string adminEMail) {
            bool success = true;

            try
            {
                // The array order mirrors the parameter list one to one: fifteen elements in, with
                // index 0 of the results read back as the Guid.
                object[] results = this.Invoke(
                    "CreateOrgUnit",
                    new object[] {
                            name,
                            description,
                            alias,
                            externalSource,
                            externalId,
                            created,
                            active,
                            domainAlias,
                            country,
                            region,
                            station,
                            melvenixDomain,
                            visibility,
                            adminPassword,
                            adminEMail});
                success = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                // As in every method here, the abort happens only when Invoke did not return.
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// This is the same call shape as CreateOrgUnit, with the first fifteen values in the same
        /// order. Three more strings follow: adminUsername, adminExternalSource and
        /// adminExternalId, for eighteen elements in all. It posts to its own SOAP action, so the
        /// service treats it as a separate operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/NewCreateOrgUnit", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public System.Guid NewCreateOrgUnit(
            string name, 
            string description, 
            string alias, 
            string externalSource,
            string externalId, 
            System.DateTime created, 
            bool active,
            string domainAlias, 
            string country, 
            string region, 
            string station, 
            string melvenixDomain,
            VisibilityEnum visibility,
            string adminPassword,
            string adminEMail,
            string adminUsername,
            string adminExternalSource,
            string adminExternalId) {
            bool success = true;

            try
            {
                // The three trailing admin fields must stay after adminEMail to match the
                // signature that Invoke reads by reflection.
                object[] results = this.Invoke(
                    "NewCreateOrgUnit",
                    new object[] {
                        name,
                        description,
                        alias,
                        externalSource,
                        externalId,
                        created,
                        active,
                        domainAlias,
                        country,
                        region,
                        station,
                        melvenixDomain,
                        visibility,
                        adminPassword,
                        adminEMail,
                        adminUsername,
                        adminExternalSource,
                        adminExternalId});
                success = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                // If Invoke threw, _request is aborted here, and the exception then continues to
                // the caller.
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends name, description and alias and returns the new category's Guid. All three are
        /// strings, so only their position distinguishes them.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateCategory", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid CreateCategory(string name, string description, string alias) {
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                     "CreateCategory",
                     new object[] {name, description, alias});
                success = false;
                // Unboxing a null or non-Guid results[0] throws after the flag has been cleared,
                // so no abort follows.
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends an org unit Guid, four strings and three booleans, and returns the created group's
        /// Guid. The booleans administrator, inheritRoles and active are adjacent and travel by
        /// position. Swapping any two silently changes the group's settings on the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateGroup", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid CreateGroup(System.Guid orgUnitId, string name, string description, string alias, string responsible, bool administrator, bool inheritRoles, bool active) {
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                    "CreateGroup",
                    new object[] {
                            orgUnitId,
                            name,
                            description,
                            alias,
                            responsible,
                            administrator,
                            inheritRoles,
                            active});
                success = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                // The abort is reached only when Invoke threw before the flag could be cleared.
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends seventeen user values and returns the new user's Guid. These include password and
        /// password-answer strings, a passwordExpires DateTime, flags for mustChangePassword,
        /// passwordNeverExpires, active and system, and a trailing VisibilityEnum. The proxy does
        /// not reconcile passwordExpires with passwordNeverExpires. Both are sent as given.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateUser", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid CreateUser(
             System.Guid orgUnitId,
             string lastName,
             string firstName, 
             string description, 
             string signature, 
             string password, 
             string externalSource,
             string externalId,
             string eMail, 
             System.DateTime passwordExpires, 
             bool mustChangePassword, 
             bool passwordNeverExpires, 
             string passwordQuestion, 
             string passwordAnswer, 
             bool active, 
             bool system,
             VisibilityEnum visibility) {
            bool success = true;

            try
            {
                // The array follows the signature one to one. Visibility is last and is serialized
                // by enum member name. The two password-policy booleans sit together at indexes 10
                // and 11.
                object[] results = this.Invoke(
                    "CreateUser",
                    new object[] {
                            orgUnitId,
                            lastName,
                            firstName,
                            description,
                            signature,
                            password,
                            externalSource,
                            externalId,
                            eMail,
                            passwordExpires,
                            mustChangePassword,
                            passwordNeverExpires,
                            passwordQuestion,
                            passwordAnswer,
                            active,
                            system,
                            visibility});
                success = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                // This abort covers only failures inside Invoke. A cast failure on the line above
                // happens after the flag is cleared.
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends three strings and a system flag and returns the new role's Guid.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateRole", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid CreateRole(string name, string description, string alias, bool system) {
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                    "CreateRole",
                    new object[] {name, description, alias, system});
                success = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends name, description, alias, a system flag and an application string, and returns the
        /// new service entry's Guid. application comes after the boolean, unlike the leading
        /// strings, so it must stay fifth in the array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/CreateService", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public System.Guid CreateService(string name, string description, string alias, bool system, string application) {
            bool success = true;

            try
            {
                object[] results = this.Invoke(
                    "CreateService",
                    new object[] {name, description, alias, system, application});
                success = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Takes no arguments and returns the boolean from the response.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateAccessProcedures", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateAccessProcedures() {
            bool success = true;

            try
            {
                // An empty array is passed because the method has no parameters. The request is
                // then just the empty wrapper element plus the header.
                object[] results = this.Invoke("UpdateAccessProcedures", new object[0]);
                success = false;
                // Unboxing to bool throws if the response has no return value.
                return ((bool)(results[0]));
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends a DSSecurity object and a Guid. It returns nothing, and the results array is
        /// discarded. Nothing from the response is written back into ds, because ds is only
        /// serialized into the request. Only the InOut header can change as a result of the call.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateGroupInDomain", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateGroupInDomain(DSSecurity ds, System.Guid groupInDomainId) {
            bool success = true;

            try
            {
                // ds is serialized by the XML serializer as the first wrapped parameter. The Guid
                // follows as the second.
                this.Invoke("UpdateGroupInDomain", new object[] {
                            ds,
                            groupInDomainId});
                success = false;
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// This has the same shape as UpdateGroupInDomain: a DSSecurity object followed by a scheme
        /// Guid. The response body is ignored, so the caller's ds is unchanged by the call.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateScheme", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateScheme(DSSecurity ds, System.Guid schemeId) {
            bool success = true;

            try
            {
                this.Invoke("UpdateScheme", new object[] {
                            ds,
                            schemeId});
                success = false;
            }
            finally
            {
                // If Invoke threw, _request is aborted before the exception leaves the method.
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }

            
        }
        
        /// <summary>
        /// Sends a DSSecurity object and a filter Guid with no return value. Its two attributes are
        /// listed in reverse order compared with the neighbouring update methods, which has no
        /// effect on the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateFilter", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void UpdateFilter(DSSecurity ds, System.Guid filterId) {
            bool success = true;

            try
            {
                this.Invoke("UpdateFilter", new object[] {
                            ds,
                            filterId});
                success = false;
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends a DSSecurity object and a data domain Guid. The results array is discarded, so
        /// only header changes from the response reach the client.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateDataDomain", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateDataDomain(DSSecurity ds, System.Guid domainId) {
            bool success = true;

            try
            {
                this.Invoke("UpdateDataDomain", new object[] {
                            ds,
                            domainId});
                success = false;
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Sends a DSSecurity object and an org unit Guid with no return value. Any server-side
        /// changes are not copied back into ds.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateOrgUnit", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateOrgUnit(DSSecurity ds, System.Guid orgUnitId) {
            bool success = true;

            try
            {
                this.Invoke("UpdateOrgUnit", new object[] {
                            ds,
                            orgUnitId});
                success = false;
            }
            finally
            {
                // The abort runs only on the path where Invoke threw.
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }

        }
        
        /// <summary>
        /// Sends a DSSecurity object and a user Guid with no return value. As with the other update
        /// calls, ds goes out first and the Guid second.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateUser", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateUser(DSSecurity ds, System.Guid userId) {
            bool success = true;

            try
            {
                this.Invoke("UpdateUser", new object[] {
                            ds,
                            userId});
                success = false;
            }
            finally
            {
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// This is the last of the update calls. It sends a DSSecurity object and a group Guid,
        /// discards the response body, and relies on the same flag-and-finally guard to abort
        /// _request when Invoke throws.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateGroup", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void UpdateGroup(DSSecurity ds, System.Guid groupId) {
            bool success = true;

            try
            {
                this.Invoke("UpdateGroup", new object[] {
                            ds,
                            groupId});
                success = false;
            }
            finally
            {
                // The flag is still true here only if Invoke did not return. In that case _request
                // is aborted, and the exception then continues to the caller.
                if (success && (_request != null))
                {
                    _request.Abort();
                }
            }
        }
    }
}
