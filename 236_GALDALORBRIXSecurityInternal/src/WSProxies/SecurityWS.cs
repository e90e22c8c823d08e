/*
 * Client proxy for a remote SOAP service that records and queries audit-log entries and links
 * groups, roles, services, data domains and schemes to each other. Every operation method packs
 * its arguments into an object array in the operation's parameter order, passes it to the
 * inherited Invoke, and casts the first result to a DSSecurity data set or a bool. The user info
 * kept in UserInfoSoapHeaderValue travels as an InOut SOAP header on every call. GetWebRequest
 * stores each outgoing HttpWebRequest in _request with keep-alive switched off, and each method's
 * finally block aborts that request when Invoke throws. The endpoint starts as a localhost
 * address, and response decompression is read from application settings at construction.
 */
namespace GALDALOR.BRIX.Security.Internal.WSProxies {
    using GALDALOR.BRIX.Basis;
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using GALDALOR.BRIX.Security;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SecurityWSSoap", Namespace="http://www.vendor.example/WebServices/SecurityWS")]
    public partial class SecurityWS : System.Web.Services.Protocols.SoapHttpClientProtocol, ISecurity, GALDALOR.BRIX.Basis.ISecurityAuth, IAuthenticationInfo {
        
        /// <summary>
        /// SOAP header carried by every operation. The SoapHeaderAttribute on each method names
        /// this public field by the string "UserInfoSoapHeaderValue", so renaming it without
        /// updating those strings breaks the header binding. Because the direction is InOut, a
        /// header returned by the server can be written back into this field.
        /// </summary>
        public UserInfoSoapHeader UserInfoSoapHeaderValue;

        /// <summary>
        /// Holds the request created by the most recent GetWebRequest call on this instance. The
        /// operation methods read it only in their finally blocks, to abort it after a failed
        /// Invoke. It stays null until the first request is built.
        /// </summary>
        private System.Net.HttpWebRequest _request;

        /// <summary>
        /// Stores the caller's user info as the SOAP header before anything else, then applies the
        /// decompression setting and the default endpoint. No request is sent here.
        /// </summary>
        public SecurityWS(IUserInfo userInfo) {
            UserInfo = userInfo;
            // Reads the "SecurityWS.EnableDecompression" application setting through BxContext,
            // passing false as the fallback. When the result is true, the base class asks the
            // server for compressed responses and unpacks them.
            EnableDecompression = BxContext.GetBoolValueFromAppSettings("SecurityWS.EnableDecompression", false);
            // Fixed default endpoint. Url is a public property of the base class, so callers that
            // need another server set it after construction and before the first call.
            this.Url = "http://localhost/BRIXWeb/BRIXWebServices/SecurityWS.asmx";
        }

        /// <summary>
        /// Exposes the SOAP header as IUserInfo. The getter returns the header field itself, so it
        /// reflects any header the server sent back on the last InOut call.
        /// </summary>
        public IUserInfo UserInfo {
            get {
                return UserInfoSoapHeaderValue;
            }
            set {
                // A value that is already a UserInfoSoapHeader is stored by reference, not copied.
                // Later changes to that object therefore show up in the next request's header.
                if (value is UserInfoSoapHeader) {
                    this.UserInfoSoapHeaderValue = value as UserInfoSoapHeader;
                } else {
                    // Any other IUserInfo implementation is moved into a new header object filled
                    // through CopyUserInfo, so the stored header is a different instance from
                    // value. A null value also takes this branch, because "is" is false for null.
                    this.UserInfoSoapHeaderValue = new UserInfoSoapHeader();
                    this.UserInfoSoapHeaderValue.CopyUserInfo(value);
                }
            }
        }

        /// <summary>
        /// Called by the base class each time Invoke builds a request. The override keeps a handle
        /// on the request and changes one setting before returning it.
        /// </summary>
        protected override System.Net.WebRequest GetWebRequest(Uri uri) {
            // The cast to HttpWebRequest succeeds for http and https URLs, which is what the base
            // class creates for those schemes. Storing the request in _request lets the calling
            // method abort it if Invoke fails.
            _request = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
            // Turning off keep-alive closes the connection after each response instead of
            // returning it to the pool, so every call opens a fresh connection.
            _request.KeepAlive = false;
            return _request;
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/AddAuditLogEntry", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void AddAuditLogEntry(AuditOperationEnum operation, AuditedObjectEnum auditedObject, string objectName, System.Guid guid1, System.Guid guid2, string value, string application) {
            // The ok flag starts true and is cleared only after Invoke returns. The finally block
            // therefore aborts the request only when Invoke threw. For example, if the call times
            // out with a WebException, ok is still true, Abort runs on _request, and the exception
            // still reaches the caller because there is no catch.
            bool ok = true;
            try {
                // Sends seven arguments in exactly the order the AddAuditLogEntry operation
                // declares them. The method returns void, so the result array Invoke returns is
                // discarded.
                this.Invoke("AddAuditLogEntry", new object[] {
                            operation,
                            auditedObject,
                            objectName,
                            guid1,
                            guid2,
                            value,
                            application});
                // Reached only when Invoke completed without throwing, which stops the finally
                // block from aborting a request that succeeded.
                ok = false;
            }
            finally {
                // The null check covers an Invoke that fails before GetWebRequest has ever run on
                // this instance, when _request has not yet been assigned.
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetAllAuditLogEntries", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSSecurity GetAllAuditLogEntries() {
            // Same success-flag pattern as AddAuditLogEntry: ok is cleared only once Invoke has
            // returned, so the abort in finally runs only for a failed call.
            bool ok = true;
            try {
                // The operation takes no parameters, so an empty argument array is sent. The
                // wrapped response comes back as an object array whose first element is the return
                // value.
                object[] results = this.Invoke("GetAllAuditLogEntries", new object[0]);
                ok = false;
                // results[0] holds the deserialized DSSecurity. The cast throws
                // InvalidCastException if the response carries a different type, and a missing
                // return element arrives as null, which the cast passes through.
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Requests the audit-log entries from a given moment, sending one DateTime. XmlSerializer
        /// writes it as an xsd:dateTime string, so the DateTime's Kind affects the offset that is
        /// sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetAuditLogEntriesFromDateTime", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSSecurity GetAuditLogEntriesFromDateTime(System.DateTime fromDateTime) {
            bool ok = true;
            try {
                object[] results = this.Invoke("GetAuditLogEntriesFromDateTime", new object[] {
                            fromDateTime});
                // Cleared right after a successful Invoke, before the cast. An
                // InvalidCastException on the next line therefore does not abort the request.
                ok = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Requests the audit-log entries from a timestamp given as a byte array. XmlSerializer
        /// encodes byte[] parameters as base64 text in the request body.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetAuditLogEntriesFromTstamp", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSSecurity GetAuditLogEntriesFromTstamp(byte[] fromTstamp) {
            bool ok = true;
            try {
                object[] results = this.Invoke("GetAuditLogEntriesFromTstamp", new object[] {
                            fromTstamp});
                // Same ordering as the other queries: the flag drops before the cast, so only
                // transport or SOAP faults raised by Invoke lead to Abort.
                ok = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Sends a single AuditOperationEnum. XmlSerializer writes enum values by member name, so
        /// client and server need matching member names, not matching numeric values.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetNewestAuditLogEntry", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSSecurity GetNewestAuditLogEntry(AuditOperationEnum operation) {
            bool ok = true;
            try {
                // The argument array has one element, operation. Its position must match the
                // operation's only parameter.
                object[] results = this.Invoke("GetNewestAuditLogEntry", new object[] {
                            operation});
                ok = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Filter query with ten arguments: a byte-array timestamp, a DateTime, two ints, three
        /// strings, two Guids and a bool. Here the operation and audited-object filters are plain
        /// ints, not the enum types used by AddAuditLogEntry.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetAuditLogEntries", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSSecurity GetAuditLogEntries(byte[] TstampGT, System.DateTime logTimeGT, int operationEqual, int auditedObjectEqual, string objectNameLike, System.Guid guid1Equal, System.Guid guid2Equal, string valueLike, string applicationLike, bool andCondition) {
            bool ok = true;
            try {
                // Argument order must match the SOAP operation exactly, from TstampGT first to
                // andCondition last. Swapping two values of the same type, such as guid1Equal and
                // guid2Equal or the string filters, still serializes and would silently change the
                // query.
                object[] results = this.Invoke("GetAuditLogEntries", new object[] {
                            TstampGT,
                            logTimeGT,
                            operationEqual,
                            auditedObjectEqual,
                            objectNameLike,
                            guid1Equal,
                            guid2Equal,
                            valueLike,
                            applicationLike,
                            andCondition});
                ok = false;
                // Like the other query methods, returns the first result element cast to
                // DSSecurity.
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Fetches one audit-log entry by its OID Guid, sent as the only argument. The result is
        /// still a DSSecurity data set, not a single row object.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/GetAuditLogEntry", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public DSSecurity GetAuditLogEntry(System.Guid OID) {
            bool ok = true;
            try {
                object[] results = this.Invoke("GetAuditLogEntry", new object[] {
                            OID});
                ok = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Links one group to one role, both given as Guids. The bool result is read from
        /// results[0]. The unboxing cast throws if that element is null or not a bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/AddGroupToRole", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddGroupToRole(System.Guid groupId, System.Guid roleId) {
            bool ok = true;
            try {
                // groupId first, roleId second. The two arguments share a type, so swapping them
                // would not be caught at compile time.
                object[] results = this.Invoke("AddGroupToRole", new object[] {
                            groupId,
                            roleId});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Batch form of AddGroupToRole: one groupId with an array of role Guids, sent as a single
        /// call and answered with one bool for the whole batch.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/AddGroupToRoles", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddGroupToRoles(System.Guid groupId, System.Guid[] roleIds) {
            bool ok = true;
            try {
                // The Guid array is passed as one element of the argument array, and XmlSerializer
                // writes it as a repeated list inside that parameter.
                object[] results = this.Invoke("AddGroupToRoles", new object[] {
                            groupId,
                            roleIds});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Links a role to a service, passing roleId before serviceId. Returns the server's bool
        /// from results[0].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/AddRoleToService", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddRoleToService(System.Guid roleId, System.Guid serviceId) {
            bool ok = true;
            try {
                object[] results = this.Invoke("AddRoleToService", new object[] {
                            roleId,
                            serviceId});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Batch form of AddRoleToService: one roleId and an array of service Guids in a single
        /// request, with one bool for the whole call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/AddRoleToServices", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddRoleToServices(System.Guid roleId, System.Guid[] serviceIds) {
            bool ok = true;
            try {
                object[] results = this.Invoke("AddRoleToServices", new object[] {
                            roleId,
                            serviceIds});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Links a data domain to a category. Each side is sent both as a Guid and as an alias
        /// string, in the order id, alias, id, alias.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/AddDataDomainToCategory", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddDataDomainToCategory(System.Guid dataDomainId, string dataDomainAlias, System.Guid catId, string categoryAlias) {
            bool ok = true;
            try {
                // Four arguments in declaration order. dataDomainAlias and categoryAlias are both
                // strings, so their positions must not be swapped.
                object[] results = this.Invoke("AddDataDomainToCategory", new object[] {
                            dataDomainId,
                            dataDomainAlias,
                            catId,
                            categoryAlias});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Links a data domain to an org unit. Sends five arguments: the domain's Guid and alias,
        /// the org unit's Guid and alias, then a separate domainAlias string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/AddDataDomainToOrgUnit", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddDataDomainToOrgUnit(System.Guid dataDomainId, string dataDomainAlias, System.Guid ouId, string orgUnitAlias, string domainAlias) {
            bool ok = true;
            try {
                // Three of the five arguments are strings, so keeping dataDomainAlias,
                // orgUnitAlias and domainAlias in this order is what keeps them on the right
                // parameters.
                object[] results = this.Invoke("AddDataDomainToOrgUnit", new object[] {
                            dataDomainId,
                            dataDomainAlias,
                            ouId,
                            orgUnitAlias,
                            domainAlias});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Links a data domain to a group and adds a sixth argument, inheritAccess, after the alias
        /// strings. Otherwise it follows the AddDataDomainToOrgUnit layout with a group in place of
        /// the org unit.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/AddDataDomainToGroup", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddDataDomainToGroup(System.Guid dataDomainId, string dataDomainAlias, System.Guid groupId, string groupAlias, string domainAlias, bool inheritAccess) {
            bool ok = true;
            try {
                // The bool inheritAccess is last. The three strings before it must stay in their
                // order, because they share a type.
                object[] results = this.Invoke("AddDataDomainToGroup", new object[] {
                            dataDomainId,
                            dataDomainAlias,
                            groupId,
                            groupAlias,
                            domainAlias,
                            inheritAccess});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Links a data domain to one role, using the same id, alias, id, alias layout as
        /// AddDataDomainToCategory.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/AddDataDomainToRole", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddDataDomainToRole(System.Guid dataDomainId, string dataDomainAlias, System.Guid roleId, string roleAlias) {
            bool ok = true;
            try {
                object[] results = this.Invoke("AddDataDomainToRole", new object[] {
                            dataDomainId,
                            dataDomainAlias,
                            roleId,
                            roleAlias});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Batch form of AddDataDomainToRole, taking parallel arrays of role Guids and role
        /// aliases. Both arrays are sent unchanged, and this method does not check that their
        /// lengths match.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/AddDataDomainToRoles", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool AddDataDomainToRoles(System.Guid dataDomainId, string dataDomainAlias, System.Guid[] roleIds, string[] roleAliases) {
            bool ok = true;
            try {
                // Each array is a single element of the argument array, so the request keeps four
                // parameters no matter how many roles are listed.
                object[] results = this.Invoke("AddDataDomainToRoles", new object[] {
                            dataDomainId,
                            dataDomainAlias,
                            roleIds,
                            roleAliases});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Removes one data domain from one role, sending only the two Guids with no aliases,
        /// unlike the matching add call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/RemoveDataDomainFromRole", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool RemoveDataDomainFromRole(System.Guid domainId, System.Guid roleId) {
            bool ok = true;
            try {
                object[] results = this.Invoke("RemoveDataDomainFromRole", new object[] {
                            domainId,
                            roleId});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Batch form of RemoveDataDomainFromRole: one domain Guid and an array of role Guids,
        /// answered with one bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/RemoveDataDomainFromRoles", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool RemoveDataDomainFromRoles(System.Guid domainId, System.Guid[] roleIds) {
            bool ok = true;
            try {
                object[] results = this.Invoke("RemoveDataDomainFromRoles", new object[] {
                            domainId,
                            roleIds});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Removes a data domain from an org unit. Its five arguments mirror
        /// AddDataDomainToOrgUnit, with the org unit Guid named orgUnitId here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/RemoveDataDomainFromOrgUnit", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool RemoveDataDomainFromOrgUnit(System.Guid dataDomainId, string dataDomainAlias, System.Guid orgUnitId, string orgUnitAlias, string domainAlias) {
            bool ok = true;
            try {
                // Argument order matches AddDataDomainToOrgUnit, so code that builds both calls
                // can pass the same values in the same positions.
                object[] results = this.Invoke("RemoveDataDomainFromOrgUnit", new object[] {
                            dataDomainId,
                            dataDomainAlias,
                            orgUnitId,
                            orgUnitAlias,
                            domainAlias});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Removes a data domain from a group using only the two Guids, domainId then groupId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/RemoveDataDomainFromGroup", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool RemoveDataDomainFromGroup(System.Guid domainId, System.Guid groupId) {
            bool ok = true;
            try {
                object[] results = this.Invoke("RemoveDataDomainFromGroup", new object[] {
                            domainId,
                            groupId});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Removes an item from a scheme, passing itemId before schemeId. Both are Guids, so order
        /// is the only thing that tells them apart on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/RemoveItemFromScheme", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool RemoveItemFromScheme(System.Guid itemId, System.Guid schemeId) {
            bool ok = true;
            try {
                object[] results = this.Invoke("RemoveItemFromScheme", new object[] {
                            itemId,
                            schemeId});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Removes a scheme from a category, passing schemeId first and catId second, and returns
        /// the server's bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/RemoveSchemeFromCategory", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool RemoveSchemeFromCategory(System.Guid schemeId, System.Guid catId) {
            bool ok = true;
            try {
                object[] results = this.Invoke("RemoveSchemeFromCategory", new object[] {
                            schemeId,
                            catId});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Removes a scheme from an org unit, passing the scheme Guid then the org unit Guid,
        /// following the same pattern as the other scheme removals.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/RemoveSchemeFromOrgUnit", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool RemoveSchemeFromOrgUnit(System.Guid schemeId, System.Guid ouId) {
            bool ok = true;
            try {
                object[] results = this.Invoke("RemoveSchemeFromOrgUnit", new object[] {
                            schemeId,
                            ouId});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Removes a scheme from a group. schemeId is sent before groupId, and the bool answer
        /// comes from results[0].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/RemoveSchemeFromGroup", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool RemoveSchemeFromGroup(System.Guid schemeId, System.Guid groupId) {
            bool ok = true;
            try {
                object[] results = this.Invoke("RemoveSchemeFromGroup", new object[] {
                            schemeId,
                            groupId});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Removes a scheme from a single role, passing schemeId then roleId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/RemoveSchemeFromRole", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool RemoveSchemeFromRole(System.Guid schemeId, System.Guid roleId) {
            bool ok = true;
            try {
                object[] results = this.Invoke("RemoveSchemeFromRole", new object[] {
                            schemeId,
                            roleId});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }

        /// <summary>
        /// Batch form of RemoveSchemeFromRole: one schemeId and an array of role Guids in one
        /// request. As in every method here, a failed Invoke leaves ok true, so the finally block
        /// aborts the stored request before the exception propagates.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/WebServices/SecurityWS/RemoveSchemeFromRoles", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public bool RemoveSchemeFromRoles(System.Guid schemeId, System.Guid[] roleIds) {
            bool ok = true;
            try {
                object[] results = this.Invoke("RemoveSchemeFromRoles", new object[] {
                            schemeId,
                            roleIds});
                ok = false;
                return ((bool)(results[0]));
            }
            finally {
                if ((ok == true) && (_request != null)) {
                    _request.Abort();
                }
            }
        }
    }
}
