/*
 * Forwards security, lookup and password-check requests to a remote SOAP service and returns the
 * deserialized replies. Each public method packs its arguments, in declaration order, into an
 * object array and passes that array with the operation name to the inherited
 * SoapHttpClientProtocol.Invoke. Invoke serializes a document-literal wrapped request and parses
 * the response. The first element of the returned array is cast to DSSecurity, DataSet or bool and
 * handed back. Every call sends the UserInfoSoapHeaderValue header and receives whatever value the
 * service returns for it, so header state carries over between calls on one instance. All methods
 * use the same guard: a local flag stays set only when Invoke throws, and in that case the finally
 * block calls Abort on the _request field, if it is non-null, before the exception reaches the
 * caller.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Data;
namespace GALDALOR.BRIX.Security.Internal.WSProxies {
    /// <summary>
    /// Represents a Proxy class for SecurityWS service handling authentication, authorization and administrative duties.
    /// </summary>
    public partial class SecurityWS : SoapHttpClientProtocol, ISecurity, GALDALOR.BRIX.Basis.ISecurityAuth, GALDALOR.BRIX.Basis.IAuthenticationInfo {

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetScheme", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetScheme(System.Guid schemeId, bool includeRoles) {
            // The flag starts true, so any exit from Invoke other than a normal return leaves it
            // set for the finally block to see.
            bool _keepAlive = true;
            try {
                // The order in the array must match the operation's parameters, schemeId then
                // includeRoles. The wrapped style writes them as child elements of a GetScheme
                // request element.
                object[] results = this.Invoke("GetScheme", new object[] {
                        schemeId,
                        includeRoles});
                // The flag is cleared right after Invoke returns and before the cast. A cast
                // failure below therefore does not lead to an abort in the finally block.
                _keepAlive = false;
                // With the wrapped style and no out parameters, the reply's return value is
                // element 0 of results. If that element is null, casting it to the reference type
                // DSSecurity yields null rather than throwing.
                return ((DSSecurity)(results[0]));
            }
            finally {
                // Both checks are needed: the flag is true only after Invoke threw, and the null
                // test keeps Abort from running when _request was never assigned.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetFilter", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetFilter(System.Guid filterId) {
            bool _keepAlive = true;
            try {
                // This is a one-element array, so the service receives only filterId, inside a
                // GetFilter element in the SecurityWS namespace.
                object[] results = this.Invoke("GetFilter", new object[] {
                        filterId});
                _keepAlive = false;
                // Element 0 is the DSSecurity the service returned for that id, and it is passed
                // on without further checks.
                return ((DSSecurity)(results[0]));
            }
            finally {
                // Example: if the service faults, Invoke throws and _keepAlive is still true.
                // Abort then runs on a non-null _request, and the exception propagates afterwards
                // because there is no catch.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetFilterByAlias", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetFilterByAlias(string alias) {
            bool _keepAlive = true;
            try {
                // This is the same call shape as GetFilter but keyed by a string. The alias is
                // sent unchanged, with no trimming or empty check on this side.
                object[] results = this.Invoke("GetFilterByAlias", new object[] {
                        alias});
                // This line is reached only when the round trip completed, which is what stops the
                // finally block from aborting.
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // Abort is tied to the flag rather than to a catch, so the original exception is
                // rethrown unchanged after the cleanup.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetSchemesForCategory", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetSchemesForCategory(System.Guid catId, System.Guid domainId, bool includeRoles) {
            bool _keepAlive = true;
            try {
                // Three values go in fixed order: catId, domainId, includeRoles. Swapping the two
                // Guid values would still compile and serialize, so the order has to be kept by
                // hand.
                object[] results = this.Invoke("GetSchemesForCategory", new object[] {
                        catId,
                        domainId,
                        includeRoles});
                _keepAlive = false;
                // The reply is cast, not converted. A result of another type would throw
                // InvalidCastException here, after the flag has already been cleared.
                return ((DSSecurity)(results[0]));
            }
            finally {
                // The same cleanup rule as the other methods applies: abort only when Invoke
                // failed and a request object is present.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetSchemesForCategoryByAlias", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetSchemesForCategoryByAlias(string catAlias, string domainAlias, bool includeRoles) {
            bool _keepAlive = true;
            try {
                // This is the alias form of GetSchemesForCategory. catAlias and domainAlias travel
                // as strings and includeRoles as an XML boolean.
                object[] results = this.Invoke("GetSchemesForCategoryByAlias", new object[] {
                        catAlias,
                        domainAlias,
                        includeRoles});
                // Clearing the flag here marks the exchange as finished before the result is
                // unpacked.
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // If Invoke threw before _request was ever set, the null check skips Abort and
                // only the exception remains.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetSchemesForOrgUnit", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetSchemesForOrgUnit(System.Guid ouId, System.Guid domainId, bool includeRoles) {
            bool _keepAlive = true;
            try {
                // Sends ouId, domainId and includeRoles, in that order, to the
                // GetSchemesForOrgUnit operation.
                object[] results = this.Invoke("GetSchemesForOrgUnit", new object[] {
                        ouId,
                        domainId,
                        includeRoles});
                _keepAlive = false;
                // The returned data set comes straight from element 0 of the reply array.
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetSchemesForOrgUnitByAlias", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetSchemesForOrgUnitByAlias(string ouAlias, string domainAlias, string dataDomainAlias, bool includeRoles) {
            bool _keepAlive = true;
            try {
                // Unlike GetSchemesForOrgUnit, this alias form carries a fourth value,
                // dataDomainAlias, between domainAlias and includeRoles. The array must keep that
                // position.
                object[] results = this.Invoke("GetSchemesForOrgUnitByAlias", new object[] {
                        ouAlias,
                        domainAlias,
                        dataDomainAlias,
                        includeRoles});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // Cleanup runs on the failure path only; after a successful return the flag is
                // false and _request is left alone.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetSchemesForGroup", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetSchemesForGroup(System.Guid groupId, System.Guid domainId, bool includeRoles) {
            bool _keepAlive = true;
            try {
                // Mirrors GetSchemesForOrgUnit with a group id in the first slot, followed by
                // domainId and includeRoles.
                object[] results = this.Invoke("GetSchemesForGroup", new object[] {
                        groupId,
                        domainId,
                        includeRoles});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetSchemesForGroupByAlias", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetSchemesForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias, bool includeRoles) {
            bool _keepAlive = true;
            try {
                // Sends four values, like GetSchemesForOrgUnitByAlias: groupAlias, domainAlias,
                // dataDomainAlias, includeRoles.
                object[] results = this.Invoke("GetSchemesForGroupByAlias", new object[] {
                        groupAlias,
                        domainAlias,
                        dataDomainAlias,
                        includeRoles});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // The guard is identical to the other methods, so any change to the abort rule has
                // to be made in every method.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/HasAccessToItem", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool HasAccessToItem(DSSecurity ds, string Signature, string DomainAlias, string DataDomainAlias, string ServiceAlias, string ItemId) {
            bool _keepAlive = true;
            try {
                // A whole DSSecurity instance is sent as the first argument and serialized into
                // the request body, followed by five strings. The request therefore grows with the
                // size of the data set passed in.
                object[] results = this.Invoke("HasAccessToItem", new object[] {
                        ds,
                        Signature,
                        DomainAlias,
                        DataDomainAlias,
                        ServiceAlias,
                        ItemId});
                // The flag is cleared before unboxing, so an unboxing failure on the next line
                // does not trigger Abort.
                _keepAlive = false;
                // Unboxing results[0] to bool returns the service's true or false directly. A null
                // element would throw NullReferenceException here instead of producing false.
                return ((bool)(results[0]));
            }
            finally {
                // This runs after both a normal return and a thrown exception, but acts only on
                // the second.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetServicesForItem", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetServicesForItem(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string itemId) {
            bool _keepAlive = true;
            try {
                // Sends six strings in order: signature, groupAlias, ouAlias, domainAlias,
                // dataDomainAlias, itemId. Because they share one type, a mix-up is not caught by
                // the compiler.
                object[] results = this.Invoke("GetServicesForItem", new object[] {
                        signature,
                        groupAlias,
                        ouAlias,
                        domainAlias,
                        dataDomainAlias,
                        itemId});
                _keepAlive = false;
                // The DSSecurity for the single item is returned exactly as the service produced
                // it.
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetServicesForItems", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetServicesForItems(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string[] itemIds, bool ignoreItemIds) {
            bool _keepAlive = true;
            try {
                // The itemIds array is serialized as a nested list of elements, and ignoreItemIds
                // is sent beside it as given. Nothing here filters or checks the ids.
                object[] results = this.Invoke("GetServicesForItems", new object[] {
                        signature,
                        groupAlias,
                        ouAlias,
                        domainAlias,
                        dataDomainAlias,
                        itemIds,
                        ignoreItemIds});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // When the service call fails partway, Abort is called on _request before the
                // exception leaves the method.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetItemsForService", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetItemsForService(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string serviceAlias) {
            bool _keepAlive = true;
            try {
                // Uses the same six-string shape as GetServicesForItem, with serviceAlias in the
                // last slot instead of an item id.
                object[] results = this.Invoke("GetItemsForService", new object[] {
                        signature,
                        groupAlias,
                        ouAlias,
                        domainAlias,
                        dataDomainAlias,
                        serviceAlias});
                _keepAlive = false;
                // The result element is cast to DSSecurity; a null element simply comes back as
                // null.
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetItemsForServices", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetItemsForServices(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string[] serviceAlias, bool andOperator) {
            bool _keepAlive = true;
            try {
                // Takes an array of service aliases plus andOperator. Both are forwarded
                // untouched, and no combining of the aliases is done on this side.
                object[] results = this.Invoke("GetItemsForServices", new object[] {
                        signature,
                        groupAlias,
                        ouAlias,
                        domainAlias,
                        dataDomainAlias,
                        serviceAlias,
                        andOperator});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // The abort guard is shared with every other method in this class.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetRolesForDataDomain", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForDataDomain(System.Guid domainId, bool includeRelatedConcepts) {
            bool _keepAlive = true;
            try {
                // Sends domainId and includeRelatedConcepts in that order. The flag is passed
                // through as an XML boolean.
                object[] results = this.Invoke("GetRolesForDataDomain", new object[] {
                        domainId,
                        includeRelatedConcepts});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // Abort runs only if Invoke threw and _request is non-null.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetRolesForDataDomainByAlias", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForDataDomainByAlias(string domainAlias, bool includeRelatedConcepts) {
            bool _keepAlive = true;
            try {
                // This is the alias counterpart of GetRolesForDataDomain, taking a string in place
                // of the Guid.
                object[] results = this.Invoke("GetRolesForDataDomainByAlias", new object[] {
                        domainAlias,
                        includeRelatedConcepts});
                // Clearing the flag here means a normal return never reaches the Abort call.
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetRolesForScheme", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetRolesForScheme(System.Guid schemeId, bool includeRelatedConcepts) {
            bool _keepAlive = true;
            try {
                // Sends schemeId and includeRelatedConcepts to the GetRolesForScheme operation.
                object[] results = this.Invoke("GetRolesForScheme", new object[] {
                        schemeId,
                        includeRelatedConcepts});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    // Abort is called on _request for a failed Invoke, before the exception
                    // propagates.
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetAllServices", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetAllServices() {
            bool _keepAlive = true;
            try {
                // The operation has no parameters, so an empty array is passed. The request still
                // carries the UserInfoSoapHeaderValue header like every other call.
                object[] results = this.Invoke("GetAllServices", new object[0]);
                _keepAlive = false;
                // The whole service list arrives as one DSSecurity in element 0.
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetAllStations", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DataSet GetAllStations() {
            bool _keepAlive = true;
            try {
                // This has no arguments, like GetAllServices, but the reply is expected as a plain
                // DataSet rather than DSSecurity.
                object[] results = this.Invoke("GetAllStations", new object[0]);
                _keepAlive = false;
                // The cast targets DataSet, so a DSSecurity reply would also pass here only if
                // DSSecurity derives from DataSet; any other type throws InvalidCastException.
                return ((DataSet)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetAllCountries", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DataSet GetAllCountries() {
            bool _keepAlive = true;
            try {
                // This is another parameterless lookup with an empty argument array.
                object[] results = this.Invoke("GetAllCountries", new object[0]);
                _keepAlive = false;
                // The DataSet from element 0 is returned as received, with no copy made on this
                // side.
                return ((DataSet)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetAllRegions", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DataSet GetAllRegions() {
            bool _keepAlive = true;
            try {
                // Has the same parameterless shape as GetAllCountries and GetAllStations.
                object[] results = this.Invoke("GetAllRegions", new object[0]);
                _keepAlive = false;
                return ((DataSet)(results[0]));
            }
            finally {
                // If Invoke fails, the pending request is aborted when one exists, and the
                // exception then surfaces to the caller.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetServicesForUser", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetServicesForUser(System.Guid userId, bool includeGroups) {
            bool _keepAlive = true;
            try {
                // Sends userId and includeGroups, in that order.
                object[] results = this.Invoke("GetServicesForUser", new object[] {
                        userId,
                        includeGroups});
                _keepAlive = false;
                // The services found for the user come back as a DSSecurity from element 0.
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetServicesForUserBySignature", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetServicesForUserBySignature(string signature, string domainAlias, bool includeGroups) {
            bool _keepAlive = true;
            try {
                // Identifies the user by signature and domainAlias instead of a Guid, with
                // includeGroups last.
                object[] results = this.Invoke("GetServicesForUserBySignature", new object[] {
                        signature,
                        domainAlias,
                        includeGroups});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // This is the same failure-only abort as in the other methods.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetServicesForGroup", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetServicesForGroup(System.Guid groupId, bool includeRelatedConcepts) {
            bool _keepAlive = true;
            try {
                // Sends groupId and includeRelatedConcepts to GetServicesForGroup.
                object[] results = this.Invoke("GetServicesForGroup", new object[] {
                        groupId,
                        includeRelatedConcepts});
                _keepAlive = false;
                // The reply is cast without a type check beyond the cast itself.
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetServicesForGroupByAlias", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetServicesForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts) {
            bool _keepAlive = true;
            try {
                // This is the alias form of GetServicesForGroup: groupAlias, domainAlias,
                // includeRelatedConcepts.
                object[] results = this.Invoke("GetServicesForGroupByAlias", new object[] {
                        groupAlias,
                        domainAlias,
                        includeRelatedConcepts});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // The abort applies only on the exception path.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetServicesForRole", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetServicesForRole(System.Guid roleId, bool includeRelatedConcepts) {
            bool _keepAlive = true;
            try {
                // Sends roleId and includeRelatedConcepts to GetServicesForRole.
                object[] results = this.Invoke("GetServicesForRole", new object[] {
                        roleId,
                        includeRelatedConcepts});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/GetServicesForRoleByAlias", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DSSecurity GetServicesForRoleByAlias(string roleAlias, bool includeRelatedConcepts) {
            bool _keepAlive = true;
            try {
                // This is the alias form of GetServicesForRole. It takes a role alias and no
                // domain alias, unlike GetServicesForGroupByAlias.
                object[] results = this.Invoke("GetServicesForRoleByAlias", new object[] {
                        roleAlias,
                        includeRelatedConcepts});
                _keepAlive = false;
                return ((DSSecurity)(results[0]));
            }
            finally {
                // When Invoke fails and _request is set, it is aborted before the exception
                // continues upward.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }

        /// <remarks/>
        [SoapHeader("UserInfoSoapHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.vendor.example/WebServices/SecurityWS/ValidatePassword", RequestNamespace="http://www.vendor.example/WebServices/SecurityWS", ResponseNamespace="http://www.vendor.example/WebServices/SecurityWS", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool ValidatePassword(string password, string signature) {
            bool _keepAlive = true;
            try {
                // The password goes first and the signature second, both as string elements in the
                // request body. They are passed exactly as given, with no change on this side.
                object[] results = this.Invoke("ValidatePassword", new object[] {
                        password,
                        signature});
                // The flag is cleared before the bool is unboxed, so only a failure inside Invoke
                // leads to an abort.
                _keepAlive = false;
                // The service's yes or no answer is unboxed from element 0. A null there would
                // throw rather than count as false.
                return ((bool)(results[0]));
            }
            finally {
                // This is the last copy of the shared guard, and it behaves the same way as the
                // others.
                if ((_keepAlive && (this._request != null))) {
                    this._request.Abort();
                }
            }
        }
    }
}
