/*
 * Synchronous SOAP client calls that look up organizational units, unit categories and users. Each
 * is a thin wrapper around the base class's Invoke. Every method packs its arguments into an
 * object array in declared order, passes it to Invoke with the operation name, and casts element 0
 * of the returned array to its return type. All of them share one guard: a flag starts true, is
 * cleared once Invoke returns, and the finally block aborts the _request field only while the flag
 * is still set. Every method also declares UserInfoSoapHeaderValue as an in-and-out SOAP header,
 * so the header the server sends back is kept on this instance and sent with the next call.
 */
namespace GALDALOR.BRIX.Security.Internal.WSProxies {
	using GALDALOR.BRIX.Basis;

	public partial class SecurityWS : System.Web.Services.Protocols.SoapHttpClientProtocol, GALDALOR.BRIX.Security.Internal.ISecurity, ISecurityAuth, IAuthenticationInfo {
		
		/// <summary>
		/// Resolves an org unit alias within a domain alias to a Guid. The header attribute makes
		/// the framework serialize the UserInfoSoapHeaderValue member into the request and
		/// overwrite it from the response header. The document attribute binds the method to its
		/// SOAP action with literal, wrapped parameters, so both arguments travel as child elements
		/// of one element named after the operation.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitId", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid GetOrgUnitId(string orgUnitAlias, string domainAlias) {
			// The flag means the exchange has not completed. It starts true so that any exception
			// thrown out of Invoke, such as a transport failure or a SOAP fault, leaves it set for
			// the finally block.
			bool fKeepWebRequest = true;
			try { 
				// Invoke maps the array to this method's parameters by position, so the element
				// order must follow the signature. Swapping orgUnitAlias and domainAlias here
				// would send each value under the other's element name. The call blocks until the
				// response has been read and deserialized.
				object[] results = this.Invoke("GetOrgUnitId", new object[] {
											orgUnitAlias,
											domainAlias});
				// The flag is cleared before the cast. If results[0] could not be cast to Guid,
				// that exception would leave the method without an abort, because the exchange
				// itself had already finished.
				fKeepWebRequest=false;//don't abort this Web request now.
				// A wrapped response carries a single return value, which Invoke places at index
				// 0.
				return ((System.Guid)(results[0]));
			}
			finally {
				// The null check stops the abort from throwing when _request holds nothing.
				// Example: a fault raised inside Invoke leaves the flag true, so a non-null
				// _request is aborted before the exception propagates. On a successful call the
				// flag is false and this block does nothing.
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Looks up a category alias and returns its Guid. It uses the same invoke-then-cast
		/// pattern with a single argument, and the same header exchange as every other call here.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitCategoryId", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid GetOrgUnitCategoryId(string alias) {
			bool fKeepWebRequest = true;
			try { 
				// A one-element array still has to be an array, because Invoke always takes the
				// parameter list as object[].
				object[] results = this.Invoke("GetOrgUnitCategoryId", new object[] {
											alias});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((System.Guid)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Searches with up to fourteen criteria and returns only the matching ids. The proxy only
		/// forwards the values. How each filter and the QueryCondition are applied, and what a null
		/// filter means, is decided by the service.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitIds", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid[] GetOrgUnitIds(string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, QueryCondition condition) {
			bool fKeepWebRequest = true;
			try { 
				// This array holds fourteen values: thirteen strings from aliasLike through
				// signatureLike, then condition last. Adding, removing or reordering an entry
				// without changing the signature the same way would shift every later value into
				// the wrong element.
				object[] results = this.Invoke("GetOrgUnitIds", new object[] {
											aliasLike,
											nameLike,
											descriptionLike,
											stationLike,
											regionLike,
											countryLike,
											domainLike,
											externalSourceLike,
											externalIdLike,
											categoryAlias,
											roleAlias,
											serviceAlias,
											signatureLike,
											condition});
				fKeepWebRequest=false;//don't abort this Web request now.
				// The return value is cast to an array of Guid rather than a single Guid. The
				// element count depends entirely on how many matches the service returns.
				return ((System.Guid[])(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Takes no arguments and returns every org unit id the service reports.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetAllOrgUnitIds", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid[] GetAllOrgUnitIds() {
			bool fKeepWebRequest = true;
			try { 
				// An empty array is passed because the operation has no parameters. Invoke still
				// sends the operation's wrapper element, and the header attribute still attaches
				// the user info header.
				object[] results = this.Invoke("GetAllOrgUnitIds", new object[0]);
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((System.Guid[])(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Takes the same thirteen string filters as GetOrgUnitIds, plus two flags that control
		/// whether groups and users are included. The result comes back as a DSSecurity instead of
		/// bare ids.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnits", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnits(string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, bool includeGroups, bool includeUsers, QueryCondition condition) {
			bool fKeepWebRequest = true;
			try { 
				// There are sixteen values here. The two booleans sit between signatureLike and
				// condition, exactly as in the signature, so condition stays last and lands at
				// index 15.
				object[] results = this.Invoke("GetOrgUnits", new object[] {
											aliasLike,
											nameLike,
											descriptionLike,
											stationLike,
											regionLike,
											countryLike,
											domainLike,
											externalSourceLike,
											externalIdLike,
											categoryAlias,
											roleAlias,
											serviceAlias,
											signatureLike,
											includeGroups,
											includeUsers,
											condition});
				fKeepWebRequest=false;//don't abort this Web request now.
				// The whole response body is cast to DSSecurity. If the cast failed, the flag was
				// already cleared, so the request would not be aborted.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		
		/// <summary>
		/// Returns every org unit in a DSSecurity. The two flags are forwarded unchanged and are
		/// the only way this call narrows what comes back.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetAllOrgUnits", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetAllOrgUnits(bool includeGroups, bool includeUsers) {
			bool fKeepWebRequest = true;
			try { 
				// The first flag is includeGroups and the second is includeUsers. Exchanging them
				// would invert what the caller asked for, because nothing but position tells them
				// apart.
				object[] results = this.Invoke("GetAllOrgUnits", new object[] {
											includeGroups,
											includeUsers});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Fetches one org unit by its Guid. The two flags decide whether related groups and users
		/// come back in the same DSSecurity.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnit", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnit(System.Guid ouId, bool includeGroups, bool includeUsers) {
			bool fKeepWebRequest = true;
			try { 
				// The Guid comes first, ahead of the two flags, matching the parameter order the
				// wrapped request is built from.
				object[] results = this.Invoke("GetOrgUnit", new object[] {
											ouId,
											includeGroups,
											includeUsers});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Fetches one org unit by an alias scoped to a domain alias, with the same two include
		/// flags. The alias pair matches the one GetOrgUnitId resolves to an id.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitByAlias(string ouAlias, string domainAlias, bool includeGroups, bool includeUsers) {
			bool fKeepWebRequest = true;
			try { 
				// Here the order is ouAlias, domainAlias, includeGroups, includeUsers. Invoke
				// relies on that order alone to name each element.
				object[] results = this.Invoke("GetOrgUnitByAlias", new object[] {
											ouAlias,
											domainAlias,
											includeGroups,
											includeUsers});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Lists the org units linked to a role given by Guid. includeRole is forwarded so the
		/// service can decide whether the role itself is also returned.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitsForRole", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitsForRole(System.Guid roleId, bool includeRole) {
			bool fKeepWebRequest = true;
			try { 
				object[] results = this.Invoke("GetOrgUnitsForRole", new object[] {
											roleId,
											includeRole});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Lists the org units of one category given by Guid. includeRelatedConcepts is passed
		/// through untouched, and the proxy does not interpret it.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitsForOrgUnitCategory", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitsForOrgUnitCategory(System.Guid catId, bool includeRelatedConcepts) {
			bool fKeepWebRequest = true;
			try { 
				// The category id goes first and the flag second, matching the signature.
				object[] results = this.Invoke("GetOrgUnitsForOrgUnitCategory", new object[] {
											catId,
											includeRelatedConcepts});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Same lookup as GetOrgUnitsForOrgUnitCategory, but the category is named by alias.
		/// Resolving the alias happens on the service side.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitsForOrgUnitCategoryByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitsForOrgUnitCategoryByAlias(string alias, bool includeRelatedConcepts) {
			bool fKeepWebRequest = true;
			try { 
				object[] results = this.Invoke("GetOrgUnitsForOrgUnitCategoryByAlias", new object[] {
											alias,
											includeRelatedConcepts});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Lists the org units for a role named by alias instead of by Guid. It is the alias-based
		/// counterpart of GetOrgUnitsForRole.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitsForRoleByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitsForRoleByAlias(string roleAlias, bool includeRole) {
			bool fKeepWebRequest = true;
			try { 
				object[] results = this.Invoke("GetOrgUnitsForRoleByAlias", new object[] {
											roleAlias,
											includeRole});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Lists the org units attached to a service given by Guid, forwarding
		/// includeRelatedConcepts as the second value.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitsForService", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitsForService(System.Guid serviceId, bool includeRelatedConcepts) {
			bool fKeepWebRequest = true;
			try { 
				object[] results = this.Invoke("GetOrgUnitsForService", new object[] {
											serviceId,
											includeRelatedConcepts});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Alias form of GetOrgUnitsForService. Apart from the string key and the operation name,
		/// its shape is identical.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitsForServiceByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitsForServiceByAlias(string serviceAlias, bool includeRelatedConcepts) {
			bool fKeepWebRequest = true;
			try { 
				// The operation name passed to Invoke must match the method's own SOAP action.
				// Using another method's name here would call that operation instead.
				object[] results = this.Invoke("GetOrgUnitsForServiceByAlias", new object[] {
											serviceAlias,
											includeRelatedConcepts});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Fetches a single org unit category by Guid as a DSSecurity. It takes no flags, so
		/// whatever else comes back is set by the service.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitCategory", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitCategory(System.Guid catId) {
			bool fKeepWebRequest = true;
			try { 
				// The single Guid is the only element. A Guid.Empty id is sent like any other
				// value, and no check is made here.
				object[] results = this.Invoke("GetOrgUnitCategory", new object[] {
											catId});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Fetches a single category by alias. It returns the full DSSecurity, whereas
		/// GetOrgUnitCategoryId returns just the Guid.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitCategoryByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitCategoryByAlias(string alias) {
			bool fKeepWebRequest = true;
			try { 
				object[] results = this.Invoke("GetOrgUnitCategoryByAlias", new object[] {
											alias});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Returns all org unit categories. Like GetAllOrgUnitIds, it sends an empty parameter
		/// array.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetAllOrgUnitCategories", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetAllOrgUnitCategories() {
			bool fKeepWebRequest = true;
			try { 
				// An empty array is passed because the operation has no parameters; the cast of
				// element 0 below still applies.
				object[] results = this.Invoke("GetAllOrgUnitCategories", new object[0]);
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Lists the categories linked to a role given by Guid, with includeRole forwarded as the
		/// second value.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitCategoriesForRole", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitCategoriesForRole(System.Guid roleId, bool includeRole) {
			bool fKeepWebRequest = true;
			try { 
				object[] results = this.Invoke("GetOrgUnitCategoriesForRole", new object[] {
											roleId,
											includeRole});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Alias form of GetOrgUnitCategoriesForRole. The alias is sent as the first value and the
		/// flag as the second.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitCategoriesForRoleByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitCategoriesForRoleByAlias(string alias, bool includeRole) {
			bool fKeepWebRequest = true;
			try { 
				object[] results = this.Invoke("GetOrgUnitCategoriesForRoleByAlias", new object[] {
											alias,
											includeRole});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Lists the categories an org unit given by Guid belongs to. includeOU is forwarded so the
		/// service can decide whether the unit itself is included.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitCategoriesForOrgUnit", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitCategoriesForOrgUnit(System.Guid ouId, bool includeOU) {
			bool fKeepWebRequest = true;
			try { 
				// The order is ouId, then includeOU.
				object[] results = this.Invoke("GetOrgUnitCategoriesForOrgUnit", new object[] {
											ouId,
											includeOU});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Alias form of GetOrgUnitCategoriesForOrgUnit. Like GetOrgUnitByAlias, it needs both the
		/// unit alias and its domain alias.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitCategoriesForOrgUnitByAlias", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitCategoriesForOrgUnitByAlias(string orgUnitAlias, string domainAlias, bool includeOU) {
			bool fKeepWebRequest = true;
			try { 
				// The order is orgUnitAlias, domainAlias, includeOU. The two strings have the same
				// type, so a swap would compile and fail only at the service.
				object[] results = this.Invoke("GetOrgUnitCategoriesForOrgUnitByAlias", new object[] {
											orgUnitAlias,
											domainAlias,
											includeOU});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Searches categories by alias, name and description. These are three strings with no
		/// QueryCondition, so any combining rule belongs to the service.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetOrgUnitCategories", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetOrgUnitCategories(string aliasLike, string nameLike, string descriptionLike) {
			bool fKeepWebRequest = true;
			try { 
				// The three filters are sent in the signature's order: alias, name, description.
				object[] results = this.Invoke("GetOrgUnitCategories", new object[] {
											aliasLike,
											nameLike,
											descriptionLike});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Fetches one user by Guid. includeGroups asks the service to add that user's groups to
		/// the returned DSSecurity.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUser", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetUser(System.Guid userId, bool includeGroups) {
			bool fKeepWebRequest = true;
			try { 
				// The user id comes first and the flag second.
				object[] results = this.Invoke("GetUser", new object[] {
											userId,
											includeGroups});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Fetches a user by signature alone, with no domain. Which user matches when several
		/// domains share a signature is left to the service.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUserBySignature", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetUserBySignature(string signature, bool includeGroups) {
			bool fKeepWebRequest = true;
			try { 
				object[] results = this.Invoke("GetUserBySignature", new object[] {
											signature,
											includeGroups});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Fetches a user by signature within a named domain. The parameters are declared signature
		/// first and domain second, which is the reverse of the alias-then-domain order the org
		/// unit lookups use.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUserByDomainAndSignature", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetUserByDomainAndSignature(string signature, string domain, bool includeGroups) {
			bool fKeepWebRequest = true;
			try { 
				// The values follow this method's own signature order, signature then domain, not
				// the order used by GetOrgUnitByAlias.
				object[] results = this.Invoke("GetUserByDomainAndSignature", new object[] {
											signature,
											domain,
											includeGroups});
				fKeepWebRequest=false;//don't abort this Web request now.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					this._request.Abort();
				}
			}
		}
		/// <summary>
		/// Fetches a user by e-mail address, optionally with groups. It uses the same guard and
		/// header exchange as every other call in this class.
		/// </summary>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.melvenix.com/WebServices/SecurityWS/GetUserByEMail", RequestNamespace="http://www.melvenix.com/WebServices/SecurityWS", ResponseNamespace="http://www.melvenix.com/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public DSSecurity GetUserByEMail(string eMail, bool includeGroups) {
			bool fKeepWebRequest = true;
			try { 
				// The address is sent as given. No trimming, case change or format check happens
				// before it leaves the client.
				object[] results = this.Invoke("GetUserByEMail", new object[] {
											eMail,
											includeGroups});
				fKeepWebRequest=false;//don't abort this Web request now.
				// The flag is cleared before the cast, so from this point on the finally block
				// does not abort the request.
				return ((DSSecurity)(results[0]));
			}
			finally {
				if(fKeepWebRequest && _request != null) {
					// This abort runs only when Invoke itself threw, which matches every other
					// method in this class.
					this._request.Abort();
				}
			}
		}
	}
}
