/*
 * Calls a SOAP service's user, group and role lookups and returns each reply as a DSSecurity.
 * Every method follows the same path. It packs its arguments into an object array in parameter
 * order and passes that array, with its own method name, to the inherited Invoke. It clears an
 * abort flag once Invoke returns and casts the first reply part. On an exception, the finally
 * block aborts _request when that member is set, and the exception still reaches the caller. All
 * methods share the UserInfoSoapHeaderValue member, so overlapping calls on one instance read and
 * overwrite the same header. Warning 1591 (missing XML documentation) is switched off here and
 * restored at the end.
 */
#pragma warning disable 1591

namespace GALDALOR.BRIX.Security.Internal.WSProxies {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using GALDALOR.BRIX.Security;
    using GALDALOR.BRIX.Basis;
    
    
    public partial class SecurityWS : System.Web.Services.Protocols.SoapHttpClientProtocol, GALDALOR.BRIX.Security.Internal.ISecurity, GALDALOR.BRIX.Basis.ISecurityAuth, IAuthenticationInfo {
        
        /// <summary>
        /// Direction InOut means the UserInfoSoapHeaderValue member is written into the request
        /// envelope and then replaced by the header the service returns. Its value after the call
        /// may therefore differ from the value set before it. Every method in this class shares
        /// that one member.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUsers", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetUsers(string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike, string domainAlias, string[] orgUnitAlias, string roleAlias, string[] serviceAlias, bool includeGroups, GALDALOR.BRIX.Security.QueryCondition condition) {
            // The flag starts true so that any exception thrown while sending the request, waiting
            // for the reply or reading it leaves it set, and the finally block then calls Abort on
            // _request. It is cleared only after Invoke has returned a result, so a call that
            // succeeds never aborts.
            bool abort = true;
            // Only statements inside this try are covered by the finally block. The flag is set on
            // the line just above, so nothing can throw between setting it and entering the
            // guarded region.
            try {
                // With wrapped, literal binding, Invoke matches this array to the method's
                // parameters by position, and each parameter name becomes the XML element name
                // sent. Reordering the array or renaming a parameter changes the message, and the
                // service may then ignore or misread a field.
                object[] results = this.Invoke("GetUsers", new object[] {
                        signatureLike,
                        lastNameLike,
                        firstNameLike,
                        descriptionLike,
                        emailLike,
                        externalSourceLike,
                        externalIdLike,
                        domainAlias,
                        orgUnitAlias,
                        roleAlias,
                        serviceAlias,
                        includeGroups,
                        condition});
                // This assignment must stay directly after Invoke and before the cast and return.
                // If it moves above Invoke, a failed call would skip the abort. If it moves below
                // the return, it would never run and every successful call would be aborted.
                abort = false;
                // Invoke returns the reply parts in order, and this operation has a single part.
                // If the reply element is empty, the cast yields null rather than throwing, so
                // callers must allow for a null DSSecurity.
                return ((DSSecurity)(results[0]));
            }
            finally {
                // Abort runs only on the failure path and only when _request is non-null. The
                // exception from Invoke is not caught here, so after the abort it still reaches
                // the caller unchanged.
                if (abort && _request != null)
                {
                    // The finally block has no catch. If Abort itself throws, its exception
                    // replaces the one from Invoke as the exception the caller receives.
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// This header is shared with every other method, so a header returned by an earlier call
        /// is the one sent with this call.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUsersByOneName", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetUsersByOneName(string signatureLike, string nameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike, string roleAlias, string[] serviceAlias, bool includeGroups, GALDALOR.BRIX.Security.QueryCondition condition) {
            // Same pattern as GetUsers: the abort happens only when Invoke throws.
            bool abort = true;
            // Compared with GetUsers, nameLike takes the place of the separate last-name and
            // first-name filters, and there are no domainAlias or orgUnitAlias values. As a
            // result, roleAlias sits at index 6 here instead of index 9, and serviceAlias sits at
            // index 7 instead of 10.
            try {
                // The order must match the parameter list: signatureLike first, condition last.
                // There are ten values.
                object[] results = this.Invoke("GetUsersByOneName", new object[] {
                        signatureLike,
                        nameLike,
                        descriptionLike,
                        emailLike,
                        externalSourceLike,
                        externalIdLike,
                        roleAlias,
                        serviceAlias,
                        includeGroups,
                        condition});
                // Keep this assignment before the return so that success is recorded before
                // leaving the try block.
                abort = false;
                // If the reply part has some other type, the cast throws InvalidCastException
                // after abort is already false. That failure reaches the caller without _request
                // being aborted.
                return ((DSSecurity)(results[0]));
            }
            finally {
                // Trace of the two outcomes. If Invoke throws, for example a SoapException
                // carrying an error returned by the service, abort is still true and _request is
                // aborted here if it is set. If Invoke returns, abort is false and this block does
                // nothing.
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// This method takes two adjacent bool flags, includeGroups and then includeGroupsAndRoles.
        /// Both are bool, so swapping them in the array or at a call site still compiles and
        /// silently swaps the values the service receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUsersOfOUAndRole", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetUsersOfOUAndRole(string OUAliasLike, string OUStationLike, string roleAliasLike, string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike, bool includeGroups, bool includeGroupsAndRoles, GALDALOR.BRIX.Security.QueryCondition condition) {
            bool abort = true;
            // signatureLike is at index 3 in this array but at index 0 in GetUsers and
            // GetUsersByOneName. An array copied from either of those methods would shift every
            // filter by three places.
            try {
                // Thirteen values in parameter order, from OUAliasLike through condition. Adding
                // or removing a filter means editing the signature and this array together.
                object[] results = this.Invoke("GetUsersOfOUAndRole", new object[] {
                        OUAliasLike,
                        OUStationLike,
                        roleAliasLike,
                        signatureLike,
                        lastNameLike,
                        firstNameLike,
                        descriptionLike,
                        emailLike,
                        externalSourceLike,
                        externalIdLike,
                        includeGroups,
                        includeGroupsAndRoles,
                        condition});
                // The flag is cleared only after a reply has been read.
                abort = false;
                // results[0] is read with no length check, so this line relies on Invoke returning
                // one entry for the single reply part.
                return ((DSSecurity)(results[0]));
            }
            finally {
                // The null check keeps the finally block from raising a NullReferenceException of
                // its own, which would hide the exception thrown by Invoke.
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// The string passed to Invoke must equal this C# method name, because the base class finds
        /// the method's SOAP attributes by that name. Renaming the method without changing the
        /// string, or the reverse, makes every call fail at run time.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUsersForGroup", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetUsersForGroup(System.Guid groupId, bool includeGroup) {
            // A default Guid (Guid.Empty) is still sent as a value, because Guid is a value type
            // and can never be null here.
            bool abort = true;
            // Neither argument is checked before sending, so any Guid and either flag value reach
            // the service exactly as passed.
            try {
                // The array order must be groupId and then includeGroup, matching the signature.
                object[] results = this.Invoke("GetUsersForGroup", new object[] {
                        groupId,
                        includeGroup});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// groupAlias and domainAlias are both strings. Passing them in the wrong order compiles
        /// without complaint and sends each value under the other's element name.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUsersForGroupByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetUsersForGroupByAlias(string groupAlias, string domainAlias, bool includeGroup) {
            bool abort = true;
            try {
                // Three values, in the same order as the parameters.
                object[] results = this.Invoke("GetUsersForGroupByAlias", new object[] {
                        groupAlias,
                        domainAlias,
                        includeGroup});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// The key-plus-flag lookups from here on share one shape: a single key followed by
        /// includeRelatedConcepts. Only the operation name, the key's type and the attribute
        /// strings change from one method to the next.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUsersForRole", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetUsersForRole(System.Guid roleId, bool includeRelatedConcepts) {
            // On failure, _request is aborted before the exception leaves this method.
            bool abort = true;
            // The Guid and the bool are boxed into the object array. Invoke serializes each value
            // according to the declared type of the matching parameter, not the array's element
            // type.
            try {
                // The array order must be roleId and then includeRelatedConcepts.
                object[] results = this.Invoke("GetUsersForRole", new object[] {
                        roleId,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// The first attribute argument is the SOAPAction sent with the request, and
        /// RequestNamespace and ResponseNamespace qualify the message elements. These are fixed
        /// literals on each method, so a change on the service side means editing every attribute
        /// separately.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUsersForRoleByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetUsersForRoleByAlias(string roleAlias, bool includeRelatedConcepts) {
            // Same abort pattern as the other methods; only the operation name differs.
            bool abort = true;
            try {
                // The string alias is sent as given, including null, and is not trimmed or checked
                // here.
                object[] results = this.Invoke("GetUsersForRoleByAlias", new object[] {
                        roleAlias,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// The service is keyed by a Guid here. The next method keys it by alias, and its string
        /// replaces this Guid at index 0 of the array.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUsersForService", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetUsersForService(System.Guid serviceId, bool includeRelatedConcepts) {
            // The flag is cleared only after the reply has been read.
            bool abort = true;
            try {
                // The array order must be serviceId and then includeRelatedConcepts.
                object[] results = this.Invoke("GetUsersForService", new object[] {
                        serviceId,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// serviceAlias here is a single string, whereas GetUsers and GetGroups take a string[]
        /// with the same name. A caller passing an array to this method gets a compile error rather
        /// than a silent mismatch.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUsersForServiceByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetUsersForServiceByAlias(string serviceAlias, bool includeRelatedConcepts) {
            // Same abort-on-failure pattern as the other methods.
            bool abort = true;
            try {
                // The array order must be serviceAlias and then includeRelatedConcepts.
                object[] results = this.Invoke("GetUsersForServiceByAlias", new object[] {
                        serviceAlias,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// GetGroup names its flag includeUsers, not includeRelatedConcepts, although it sits in
        /// the same second position as the flag in the role and service lookups.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetGroup", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetGroup(System.Guid groupId, bool includeUsers) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                // The includeUsers flag controls whether user rows are requested along with the
                // group. Both values are sent in parameter order.
                object[] results = this.Invoke("GetGroup", new object[] {
                        groupId,
                        includeUsers});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// The group is identified by alias plus domain alias. The order is alias first, then
        /// domainAlias, the same order used by GetUsersForGroupByAlias and GetRolesForGroupByAlias.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetGroupByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetGroupByAlias(string alias, string domainAlias, bool includeUsers) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                // Three values: alias, domainAlias, includeUsers.
                object[] results = this.Invoke("GetGroupByAlias", new object[] {
                        alias,
                        domainAlias,
                        includeUsers});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// GetGroups is a filtered search like GetUsers: several string filters, a role alias, a
        /// service alias array, an include flag and a QueryCondition last. It has no domain or
        /// org-unit filters.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetGroups", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetGroups(string aliasLike, string nameLike, string descriptionLike, string responsibleLike, string roleAlias, string[] serviceAlias, bool includeUsers, GALDALOR.BRIX.Security.QueryCondition condition) {
            // Index check: roleAlias is at index 4 and the serviceAlias array at index 5 here. In
            // GetUsers, roleAlias is at index 9 and serviceAlias at index 10, so the two arrays
            // cannot be shared.
            bool abort = true;
            try {
                // Eight values in parameter order, ending with condition.
                object[] results = this.Invoke("GetGroups", new object[] {
                        aliasLike,
                        nameLike,
                        descriptionLike,
                        responsibleLike,
                        roleAlias,
                        serviceAlias,
                        includeUsers,
                        condition});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// GetGroupsForRole and GetRolesForGroup have identical signatures, a Guid and a bool.
        /// Calling one in place of the other compiles, and only the operation name tells them
        /// apart.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetGroupsForRole", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetGroupsForRole(System.Guid roleId, bool includeRelatedConcepts) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                // The array order must be roleId and then includeRelatedConcepts.
                object[] results = this.Invoke("GetGroupsForRole", new object[] {
                        roleId,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// This alias lookup sends no domainAlias, unlike the group and user lookups by alias, so
        /// the role alias alone identifies the role.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetGroupsForRoleByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetGroupsForRoleByAlias(string roleAlias, bool includeRelatedConcepts) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                // The array order must be roleAlias and then includeRelatedConcepts, matching the
                // signature.
                object[] results = this.Invoke("GetGroupsForRoleByAlias", new object[] {
                        roleAlias,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// This method has the same Guid-and-flag shape as GetUsersForService and
        /// GetRolesForService. Only the operation name and SOAPAction select the kind of rows
        /// requested.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetGroupsForService", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetGroupsForService(System.Guid serviceId, bool includeRelatedConcepts) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                // Two values in parameter order: serviceId, then includeRelatedConcepts.
                object[] results = this.Invoke("GetGroupsForService", new object[] {
                        serviceId,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetGroupsForServiceByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetGroupsForServiceByAlias(string serviceAlias, bool includeRelatedConcepts) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                // The order is serviceAlias and then includeRelatedConcepts, with serviceAlias as
                // one string rather than an array.
                object[] results = this.Invoke("GetGroupsForServiceByAlias", new object[] {
                        serviceAlias,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// GetRole and GetRoleByAlias send only one value each, yet their replies are still read
        /// from results[0] like every other method.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetRole", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRole(System.Guid roleId) {
            // This call takes only an id; no include flag is sent.
            bool abort = true;
            try {
                // The single-element array still has to match the one parameter by position.
                object[] results = this.Invoke("GetRole", new object[] {
                        roleId});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// The role is keyed by alias alone, with no domainAlias, which matches
        /// GetGroupsForRoleByAlias.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetRoleByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRoleByAlias(string alias) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                // A single-element array holding alias, whose position must match the method's one
                // parameter.
                object[] results = this.Invoke("GetRoleByAlias", new object[] {
                        alias});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// GetRolesForGroup mirrors GetGroupsForRole with the same Guid-and-flag shape, so the
        /// operation name is the only thing that separates them.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetRolesForGroup", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForGroup(System.Guid groupId, bool includeRelatedConcepts) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                object[] results = this.Invoke("GetRolesForGroup", new object[] {
                        groupId,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// The group is identified by alias plus domain alias, passed in that order ahead of the
        /// flag, as in GetUsersForGroupByAlias.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetRolesForGroupByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts) {
            bool abort = true;
            try {
                // Three values in parameter order.
                object[] results = this.Invoke("GetRolesForGroupByAlias", new object[] {
                        groupAlias,
                        domainAlias,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// The user is keyed by Guid here. The next method keys the same kind of lookup by
        /// signature and domain alias.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetRolesForUser", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForUser(System.Guid userId, bool includeRelatedConcepts) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                object[] results = this.Invoke("GetRolesForUser", new object[] {
                        userId,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// signature and domainAlias are both strings, so swapping them in the array compiles and
        /// sends each value under the wrong element name.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetRolesForUserBySignature", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForUserBySignature(string signature, string domainAlias, bool includeRelatedConcepts) {
            bool abort = true;
            try {
                // Three values: signature, domainAlias, includeRelatedConcepts.
                object[] results = this.Invoke("GetRolesForUserBySignature", new object[] {
                        signature,
                        domainAlias,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// Same Guid-and-flag shape as GetUsersForService and GetGroupsForService. Only the
        /// operation differs.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetRolesForService", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForService(System.Guid serviceId, bool includeRelatedConcepts) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                object[] results = this.Invoke("GetRolesForService", new object[] {
                        serviceId,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetRolesForServiceByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForServiceByAlias(string serviceAlias, bool includeRelatedConcepts) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                // The array order must be serviceAlias and then includeRelatedConcepts.
                object[] results = this.Invoke("GetRolesForServiceByAlias", new object[] {
                        serviceAlias,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// orgUnitId is sent as a Guid. GetUsers, by contrast, filters by org unit through the
        /// string array orgUnitAlias.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetRolesForOrgUnit", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForOrgUnit(System.Guid orgUnitId, bool includeRelatedConcepts) {
            // Same abort-on-failure pattern.
            bool abort = true;
            try {
                // The array order must be orgUnitId and then includeRelatedConcepts.
                object[] results = this.Invoke("GetRolesForOrgUnit", new object[] {
                        orgUnitId,
                        includeRelatedConcepts});
                abort = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
        
        /// <summary>
        /// GetRolesForOrgUnitCategory has the same shape as GetRolesForOrgUnit, and only the
        /// operation name tells the service which key catId is.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetRolesForOrgUnitCategory", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForOrgUnitCategory(System.Guid catId, bool includeRelatedConcepts) {
            bool abort = true;
            try {
                // The array order must be catId and then includeRelatedConcepts.
                object[] results = this.Invoke("GetRolesForOrgUnitCategory", new object[] {
                        catId,
                        includeRelatedConcepts});
                abort = false;
                // As in the other methods, a missing reply element yields null here.
                return ((DSSecurity)(results[0]));
            }
            finally {
                // If this runs with abort true while _request is null, nothing is aborted, and the
                // exception from Invoke still leaves the method unchanged.
                if (abort && _request != null)
                {
                    _request.Abort();
                }
            }
        }
    }
}

#pragma warning restore 1591
