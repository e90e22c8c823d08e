using System;
using System.Web.Services.Protocols;
using System.ComponentModel;
using System.Web.Services;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Security.Internal.WSProxies
{
	public partial class SecurityWS : SoapHttpClientProtocol, ISecurity, ISecurityAuth, IAuthenticationInfo 
	{
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateRole", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void UpdateRole(DSSecurity ds, System.Guid roleId)
		{
			// The success flag starts false so that any exception from Invoke, including one
			// thrown before a response arrives, leads to an abort in the finally block.
			bool success = false;
			try
			{
				// The order of the argument array must match the order of the parameters in the
				// service's operation. Invoke serialises them by position against this method's
				// signature, not by name.
				this.Invoke("UpdateRole", new object[]
											  {
												  ds,
												  roleId
											  });
				// The flag is set only after Invoke returns, so the finally block aborts the
				// request only when Invoke itself throws. A normal return leaves the connection to
				// the pool for reuse.
				success = true;
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateCategory", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void UpdateCategory(DSSecurity ds, System.Guid catId)
		{
			bool success = false;
			try
			{
				this.Invoke("UpdateCategory", new object[]
												  {
													  ds,
													  catId
												  });
				success = true;
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/UpdateService", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void UpdateService(DSSecurity ds, System.Guid serviceId)
		{
			bool success = false;
			try
			{
				this.Invoke("UpdateService", new object[]
												 {
													 ds,
													 serviceId
												 });
				success = true;
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DeleteScheme", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteScheme(System.Guid schemeId)
		{
			bool success = false;
			try
			{
				// A delete reports its outcome as the bool the service returns. A false value
				// comes back as a normal return and does not count as a failed call for the abort
				// logic.
				object[] results = this.Invoke("DeleteScheme", new object[]
																   {
																	   schemeId
																   });
				// The flag is set before results[0] is read, so an exception from reading or
				// casting the reply does not abort the connection. By then Invoke has already
				// returned normally.
				success = true;
				// With the Wrapped parameter style, the SOAP reply has a single return element,
				// which Invoke hands back as the first array slot. It is unboxed to bool here.
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DeleteItem", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteItem(System.Guid itemId)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("DeleteItem", new object[]
																 {
																	 itemId
																 });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DeleteFilter", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteFilter(System.Guid filterId, string alias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("DeleteFilter", new object[]
																   {
																	   filterId,
																	   alias
																   });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DeleteDataDomain", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteDataDomain(System.Guid domainId, string alias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("DeleteDataDomain", new object[]
																	   {
																		   domainId,
																		   alias
																	   });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DeleteOrgUnit", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteOrgUnit(System.Guid orgUnitId, string orgUnitAlias, string domainAlias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("DeleteOrgUnit", new object[]
																	{
																		orgUnitId,
																		orgUnitAlias,
																		domainAlias
																	});
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DeleteGroup", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteGroup(System.Guid groupId, string groupAlias, string domainAlias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("DeleteGroup", new object[]
																  {
																	  groupId,
																	  groupAlias,
																	  domainAlias
																  });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DeleteUser", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteUser(System.Guid userId, string signature, string domainAlias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("DeleteUser", new object[]
																 {
																	 userId,
																	 signature,
																	 domainAlias
																 });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DeleteRole", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteRole(System.Guid roleId, string alias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("DeleteRole", new object[]
																 {
																	 roleId,
																	 alias
																 });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DeleteCategory", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteCategory(System.Guid catId, string alias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("DeleteCategory", new object[]
																	 {
																		 catId,
																		 alias
																	 });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/DeleteService", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool DeleteService(System.Guid serviceId, string alias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("DeleteService", new object[]
																	{
																		serviceId,
																		alias
																	});
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddItemToScheme", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddItemToScheme(System.Guid itemId, System.Guid schemeId)
		{
			bool success = false;
			try
			{
				// A link call reports its outcome through the returned bool. Only a thrown
				// exception, not a false result, triggers the abort below.
				object[] results = this.Invoke("AddItemToScheme", new object[]
																	  {
																		  itemId,
																		  schemeId
																	  });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddSchemeToCategory", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddSchemeToCategory(System.Guid schemeId, System.Guid catId)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("AddSchemeToCategory", new object[]
																		  {
																			  schemeId,
																			  catId
																		  });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddSchemeToOrgUnit", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddSchemeToOrgUnit(System.Guid schemeId, System.Guid ouId)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("AddSchemeToOrgUnit", new object[]
																		 {
																			 schemeId,
																			 ouId
																		 });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddSchemeToGroup", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddSchemeToGroup(System.Guid schemeId, System.Guid groupId)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("AddSchemeToGroup", new object[]
																	   {
																		   schemeId,
																		   groupId
																	   });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddSchemeToRole", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddSchemeToRole(System.Guid schemeId, System.Guid roleId)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("AddSchemeToRole", new object[]
																	  {
																		  schemeId,
																		  roleId
																	  });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddSchemeToRoles", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddSchemeToRoles(System.Guid schemeId, System.Guid[] roleIds)
		{
			bool success = false;
			try
			{
				// The roleIds array is sent as one wrapped argument. A null or empty array is
				// passed through as-is, and any check on it happens at the service.
				object[] results = this.Invoke("AddSchemeToRoles", new object[]
																	  {
																		  schemeId,
																		  roleIds
																	  });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddRoleToCategory", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddRoleToCategory(System.Guid roleId, string roleAlias, System.Guid categoryId, string categoryAlias)
		{
			bool success = false;
			try
			{
				// Role and category are each sent both as an id and an alias. Which one the
				// service uses is decided there, and both are sent even when one of them is null.
				object[] results = this.Invoke("AddRoleToCategory", new object[]
																		{
																			roleId,
																			roleAlias,
																			categoryId,
																			categoryAlias
																		});
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddOrgUnitToCategory", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddOrgUnitToCategory(System.Guid orgUnitId, string orgUnitAlias, string domainAlias, System.Guid categoryId, string categoryAlias)
		{
			bool success = false;
			try
			{
				// The org unit is identified by id, alias and domain alias together, followed by
				// the category id and alias, in exactly this order.
				object[] results = this.Invoke("AddOrgUnitToCategory", new object[]
																		   {
																			   orgUnitId,
																			   orgUnitAlias,
																			   domainAlias,
																			   categoryId,
																			   categoryAlias
																		   });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddOrgUnitToRole", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddOrgUnitToRole(System.Guid orgUnitId, string orgUnitAlias, string domainAlias, System.Guid roleId, string roleAlias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("AddOrgUnitToRole", new object[]
																		{
																			orgUnitId,
																			orgUnitAlias,
																			domainAlias,
																			roleId,
																			roleAlias
																		});
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddOrgUnitToRoles", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddOrgUnitToRoles(System.Guid orgUnitId, string orgUnitAlias, string domainAlias, System.Guid[] roleIds, string[] roleAliases)
		{
			bool success = false;
			try
			{
				// roleIds and roleAliases travel as two separate arrays. Nothing here checks that
				// their lengths match or that entries pair up by index.
				object[] results = this.Invoke("AddOrgUnitToRoles", new object[]
																		{
																			orgUnitId,
																			orgUnitAlias,
																			domainAlias,
																			roleIds,
																			roleAliases
																		});
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddUserToGroup", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddUserToGroup(System.Guid userId, System.Guid groupId)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("AddUserToGroup", new object[]
																	 {
																		 userId,
																		 groupId
																	 });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/AddUserToGroups", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddUserToGroups(System.Guid userId, System.Guid[] groupIds)
		{
			bool success = false;
			try
			{
				// groupIds is sent as one array argument. A null or empty array is not checked
				// before the call.
				object[] results = this.Invoke("AddUserToGroups", new object[]
																	  {
																		  userId,
																		  groupIds
																	  });
				success = true;
				return ((bool)(results[0]));
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetUserId", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		public System.Guid GetUserId(string userName, string domainAlias)
		{
			// The UserInfo SOAP header is declared InOut, so the value held by this proxy is sent
			// with the request and replaced by the header in the reply. Two calls sharing one
			// proxy therefore see each other's header changes.
			bool success = false;
			try
			{
				object[] results = this.Invoke("GetUserId", new object[]
																{
																	userName,
																	domainAlias
																});
				success = true;
				// The first slot of the reply is unboxed to Guid. Unboxing a null to a value type
				// throws, so an empty reply surfaces as an exception rather than Guid.Empty. It is
				// not aborted, because success is already true.
				return (System.Guid)(results[0]);
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetGroupId", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		public System.Guid GetGroupId(string groupAlias, string domainAlias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("GetGroupId", new object[]
																 {
																	 groupAlias,
																	 domainAlias
																 });
				success = true;
				return (System.Guid)(results[0]);
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetRoleId", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		public System.Guid GetRoleId(string roleAlias)
		{
			bool success = false;
			try
			{
				// A lookup by alias alone, with no domain alias, unlike GetUserId and GetGroupId.
				object[] results = this.Invoke("GetRoleId", new object[]
																{
																	roleAlias
																});
				success = true;
				return (System.Guid)(results[0]);
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetServiceId", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Guid GetServiceId(string serviceAlias)
		{
			bool success = false;
			try
			{
				object[] results = this.Invoke("GetServiceId", new object[]
																   {
																	   serviceAlias
																   });
				success = true;
				return (System.Guid)(results[0]);
			}
			finally
			{
				//ouch, we have to kill the network connection on a unexpected exception, 
				//otherwise the ConnectionPoolRatio.InternetConnectionsPerServer will starve out and deadlock everything!!!
				if(!success && _request != null)
					_request.Abort();
			}
		}
	}
}
