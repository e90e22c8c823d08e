using System;
#if _DNVSS
using System.Windows.Forms;
#endif
using System.ComponentModel;
using System.Timers;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Security.Internal.WSProxies
{
    public partial class SecurityWS : System.Web.Services.Protocols.SoapHttpClientProtocol, ISecurity, GALDALOR.BRIX.Basis.ISecurityAuth, GALDALOR.BRIX.Basis.IAuthenticationInfo
    {
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveDataDomainFromCategory", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveDataDomainFromCategory(System.Guid dataDomainId, string dataDomainAlias, System.Guid catId, string categoryAlias) {
            bool b = true;
            try {
                object[] results = this.Invoke("RemoveDataDomainFromCategory", new object[] {
                            dataDomainId,
                            dataDomainAlias,
                            catId,
                            categoryAlias});
                b = false;
                return ((bool)(results[0]));
            }
            finally {
                if (b && _request != null) {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveRoleFromCategory", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveRoleFromCategory(System.Guid roleId, string roleAlias, System.Guid categoryId, string categoryAlias)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveRoleFromCategory", new object[] {
                            roleId,
                            roleAlias,
                            categoryId,
                            categoryAlias});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveOrgUnitFromCategory", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveOrgUnitFromCategory(System.Guid orgUnitId, string orgUnitAlias, string domainAlias, System.Guid categoryId, string categoryAlias)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveOrgUnitFromCategory", new object[] {
                            orgUnitId,
                            orgUnitAlias,
                            domainAlias,
                            categoryId,
                            categoryAlias});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveOrgUnitFromRole", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveOrgUnitFromRole(System.Guid orgUnitId, string orgUnitAlias, string domainAlias, System.Guid roleId, string roleAlias)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveOrgUnitFromRole", new object[] {
                            orgUnitId,
                            orgUnitAlias,
                            domainAlias,
                            roleId,
                            roleAlias});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveOrgUnitFromRoles", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveOrgUnitFromRoles(System.Guid orgUnitId, string orgUnitAlias, string domainAlias, System.Guid[] roleIds, string[] roleAliases)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveOrgUnitFromRoles", new object[] {
                            orgUnitId,
                            orgUnitAlias,
                            domainAlias,
                            roleIds,
                            roleAliases});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveUserFromGroup", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveUserFromGroup(System.Guid userId, System.Guid groupId)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveUserFromGroup", new object[] {
                            userId,
                            groupId});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveUserFromGroups", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveUserFromGroups(System.Guid userId, System.Guid[] groupIds)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveUserFromGroups", new object[] {
                            userId,
                            groupIds});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveGroupFromRole", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveGroupFromRole(System.Guid groupId, System.Guid roleId)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveGroupFromRole", new object[] {
                            groupId,
                            roleId});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveGroupFromRoles", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveGroupFromRoles(System.Guid groupId, System.Guid[] roleIds)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveGroupFromRoles", new object[] {
                            groupId,
                            roleIds});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveRoleFromService", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveRoleFromService(System.Guid roleId, System.Guid serviceId)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveRoleFromService", new object[] {
                            roleId,
                            serviceId});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveRoleFromServices", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveRoleFromServices(System.Guid roleId, System.Guid[] serviceIds)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveRoleFromServices", new object[] {
                            roleId,
                            serviceIds});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/SetItemAccessForGroupByAlias", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SetItemAccessForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias, string[] conceptIds)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("SetItemAccessForGroupByAlias", new object[] {
                            groupAlias,
                            domainAlias,
                            dataDomainAlias,
                            conceptIds});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveItemAccessForGroupByAlias", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveItemAccessForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveItemAccessForGroupByAlias", new object[] {
                            groupAlias,
                            domainAlias,
                            dataDomainAlias});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/SetItemAccessForGroup", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SetItemAccessForGroup(System.Guid groupId, System.Guid domainId, string[] conceptIds)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("SetItemAccessForGroup", new object[] {
                            groupId,
                            domainId,
                            conceptIds});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/RemoveItemAccessForGroup", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RemoveItemAccessForGroup(System.Guid groupId, System.Guid domainId)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("RemoveItemAccessForGroup", new object[] {
                            groupId,
                            domainId});
                b = false;
                return ((bool)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/InheritAllSchemesFromOuToGroups", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void InheritAllSchemesFromOuToGroups(System.Guid domainId, System.Guid ouId)
        {
            bool b = true;
            try
            {
                this.Invoke("InheritAllSchemesFromOuToGroups", new object[] {
                            domainId,
                            ouId});
                b = false;
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetDataDomainId", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid GetDataDomainId(string alias)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetDataDomainId", new object[] {
                            alias});
                b = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetFilterId", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid GetFilterId(string alias)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetFilterId", new object[] {
                            alias});
                b = false;
                return ((System.Guid)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetAllDataDomains", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetAllDataDomains()
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetAllDataDomains", new object[0]);
                b = false;
                return ((DSSecurity)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetDataDomainsForCategory", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetDataDomainsForCategory(System.Guid categoryId, bool includeRelatedConcepts)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetDataDomainsForCategory", new object[] {
                            categoryId,
                            includeRelatedConcepts});
                b = false;
                return ((DSSecurity)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetDataDomainsForCategoryByAlias", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetDataDomainsForCategoryByAlias(string categoryAlias, bool includeRelatedConcepts)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetDataDomainsForCategoryByAlias", new object[] {
                            categoryAlias,
                            includeRelatedConcepts});
                b = false;
                return ((DSSecurity)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetDataDomainsForOrgUnit", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetDataDomainsForOrgUnit(System.Guid ouId, bool includeRelatedConcepts)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetDataDomainsForOrgUnit", new object[] {
                            ouId,
                            includeRelatedConcepts});
                b = false;
                return ((DSSecurity)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetDataDomainsForOrgUnitByAlias", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetDataDomainsForOrgUnitByAlias(string ouAlias, string domainAlias, bool includeRelatedConcepts)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetDataDomainsForOrgUnitByAlias", new object[] {
                            ouAlias,
                            domainAlias,
                            includeRelatedConcepts});
                b = false;
                return ((DSSecurity)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetDataDomainsForGroup", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetDataDomainsForGroup(System.Guid groupId, bool includeRelatedConcepts)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetDataDomainsForGroup", new object[] {
                            groupId,
                            includeRelatedConcepts});
                b = false;
                return ((DSSecurity)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetDataDomainsForGroupByAlias", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetDataDomainsForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetDataDomainsForGroupByAlias", new object[] {
                            groupAlias,
                            domainAlias,
                            includeRelatedConcepts});
                b = false;
                return ((DSSecurity)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetDataDomain", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetDataDomain(System.Guid domainId, bool includeFilters, bool includeSchemes)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetDataDomain", new object[] {
                            domainId,
                            includeFilters,
                            includeSchemes});
                b = false;
                return ((DSSecurity)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("UserInfoSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/WebServices/SecurityWS/GetDataDomainByAlias", RequestNamespace="http://services.example/WebServices/SecurityWS", ResponseNamespace="http://services.example/WebServices/SecurityWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSSecurity GetDataDomainByAlias(string domainAlias, bool includeFilters, bool includeSchemes)
        {
            bool b = true;
            try
            {
                object[] results = this.Invoke("GetDataDomainByAlias", new object[] {
                            domainAlias,
                            includeFilters,
                            includeSchemes});
                b = false;
                return ((DSSecurity)(results[0]));
            }
            finally
            {
                if (b && _request != null)
                {
                    _request.Abort();
                }
            }
        }
    }
}
