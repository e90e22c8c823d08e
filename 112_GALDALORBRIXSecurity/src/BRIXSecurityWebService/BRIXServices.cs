// Client proxy for the BRIX security web service, in the form wsdl.exe writes it: the calls the
// security manager client makes, sent as SOAP document requests with the authentication header.
namespace GALDALOR.BRIX.Security.BRIXSecurityWebService {
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    [WebServiceBindingAttribute(Name="BRIXServicesSoap", Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class BRIXServices : SoapHttpClientProtocol {
        /// <summary>
        /// Every operation below names this field in its SoapHeader attribute as InOut. Invoke
        /// therefore writes the object into the request's SOAP header, and writes any header the
        /// server returns back into this field. Later calls on the same proxy send whatever value
        /// the server last returned.
        /// </summary>
        public BRIXAuthenticationHeader BRIXAuthenticationHeaderValue;

        /// <summary>
        /// Invoke reads both attributes by reflection. The first names the field to send and
        /// receive as the header. The second gives the SOAPAction string, literal schema-based
        /// encoding and Bare style. Under Bare style the request object itself is the body element,
        /// rather than being wrapped in an element named for the operation. Changing the field name
        /// or these strings changes the wire contract.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/CreateCategory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public categoryResponse CreateCategory(createCategoryRequest createCategoryRequest) {
            // Invoke finds the operation by this string among this class's methods, so it must
            // equal the method's own name. The call blocks until a response arrives or the proxy's
            // Timeout elapses. A SOAP fault comes back as a thrown SoapException, not as a null
            // result.
            object[] results = this.Invoke("CreateCategory", new object[] { createCategoryRequest });
            // With Bare style the result array holds a single entry: the deserialized response
            // body. Creating, reading and updating categories all return this same
            // categoryResponse wrapper.
            return ((categoryResponse)(results[0]));
        }

        /// <summary>
        /// Same header and Bare-style contract as CreateCategory. The request wraps an array, so
        /// one call may carry several domains.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/CreateDomain", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public domainResponse CreateDomain(createDomainRequest createDomainRequest) {
            // Invoke sends the createDomainRequest object as the entire SOAP body. Its domain
            // array becomes the element content, serialized under the namespace set on the type.
            object[] results = this.Invoke("CreateDomain", new object[] { createDomainRequest });
            // CreateDomain, GetDomains and UpdateDomain all come back as domainResponse, so
            // callers read the same domain array shape from any of them.
            return ((domainResponse)(results[0]));
        }

        /// <summary>
        /// Creates groups. Each group may carry nested users, services and orgUnit objects as well
        /// as relation lists. Everything reachable from the request is serialized into the one
        /// body.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/CreateGroup", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public groupResponse CreateGroup(createGroupRequest createGroupRequest) {
            // A group that references objects which reference it back cannot be serialized.
            // XmlSerializer throws InvalidOperationException on a circular reference before
            // anything is sent.
            object[] results = this.Invoke("CreateGroup", new object[] { createGroupRequest });
            return ((groupResponse)(results[0]));
        }

        /// <summary>
        /// Creates org units. The request may name a parent domain both as a nested domain object
        /// and as a domainAlias string; both travel as sent.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/CreateOrgUnit", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public orgUnitResponse CreateOrgUnit(createOrgUnitRequest createOrgUnitRequest) {
            object[] results = this.Invoke("CreateOrgUnit", new object[] { createOrgUnitRequest });
            return ((orgUnitResponse)(results[0]));
        }

        /// <summary>
        /// Creates roles. A role carries only its services array as nested content, so this is the
        /// smallest of the create payloads apart from categories.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/CreateRole", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public roleResponse CreateRole(createRoleRequest createRoleRequest) {
            object[] results = this.Invoke("CreateRole", new object[] { createRoleRequest });
            return ((roleResponse)(results[0]));
        }

        /// <summary>
        /// Creates services. A service can point to categories, groups, orgUnits and roles at once,
        /// so the serialized body grows with every populated array.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/CreateService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public serviceResponse CreateService(createServiceRequest createServiceRequest) {
            object[] results = this.Invoke("CreateService", new object[] { createServiceRequest });
            return ((serviceResponse)(results[0]));
        }

        /// <summary>
        /// Creates users. All bool members of user are value types with no companion flag, so each
        /// one is sent, as false when left unset.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/CreateUser", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public userResponse CreateUser(createUserRequest createUserRequest) {
            object[] results = this.Invoke("CreateUser", new object[] { createUserRequest });
            return ((userResponse)(results[0]));
        }

        /// <summary>
        /// Deletion sends full category objects, but only the fields that are set are written. A
        /// null string or array member is left out of the XML.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/DeleteCategory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public deleteResponse DeleteCategory(deleteCategoryRequest deleteCategoryRequest) {
            // Every delete operation shares deleteResponse. Its single oid array holds identifiers
            // only, not the deleted objects.
            object[] results = this.Invoke("DeleteCategory", new object[] { deleteCategoryRequest });
            return ((deleteResponse)(results[0]));
        }

        /// <summary>
        /// Deletes domains. The request carries the domain array; the answer comes back through the
        /// shared deleteResponse oid list.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/DeleteDomain", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public deleteResponse DeleteDomain(deleteDomainRequest deleteDomainRequest) {
            object[] results = this.Invoke("DeleteDomain", new object[] { deleteDomainRequest });
            return ((deleteResponse)(results[0]));
        }

        /// <summary>
        /// Deletes groups. A null group array in the request is omitted from the body, leaving an
        /// empty request element.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/DeleteGroup", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public deleteResponse DeleteGroup(deleteGroupRequest deleteGroupRequest) {
            object[] results = this.Invoke("DeleteGroup", new object[] { deleteGroupRequest });
            return ((deleteResponse)(results[0]));
        }

        /// <summary>
        /// Deletes org units through the same deleteResponse contract as the other delete calls.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/DeleteOrgUnit", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public deleteResponse DeleteOrgUnit(deleteOrgUnitRequest deleteOrgUnitRequest) {
            object[] results = this.Invoke("DeleteOrgUnit", new object[] { deleteOrgUnitRequest });
            return ((deleteResponse)(results[0]));
        }

        /// <summary>
        /// Deletes roles through the same deleteResponse contract.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/DeleteRole", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public deleteResponse DeleteRole(deleteRoleRequest deleteRoleRequest) {
            object[] results = this.Invoke("DeleteRole", new object[] { deleteRoleRequest });
            return ((deleteResponse)(results[0]));
        }

        /// <summary>
        /// Deletes services through the same deleteResponse contract.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/DeleteService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public deleteResponse DeleteService(deleteServiceRequest deleteServiceRequest) {
            object[] results = this.Invoke("DeleteService", new object[] { deleteServiceRequest });
            return ((deleteResponse)(results[0]));
        }

        /// <summary>
        /// Deletes users. The user objects sent may include password fields if set, since nothing
        /// here clears them before serialization.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/DeleteUser", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public deleteResponse DeleteUser(deleteUserRequest deleteUserRequest) {
            object[] results = this.Invoke("DeleteUser", new object[] { deleteUserRequest });
            return ((deleteResponse)(results[0]));
        }

        /// <summary>
        /// All nine lookup operations take the same lookupRequest shape. Each one therefore selects
        /// by alias, oid, name/value parameters or responseGroup in the same way, and differs only
        /// in the response type.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/GetAuthUser", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public authUserResponse GetAuthUser(lookupRequest lookupRequest) {
            // Returns authUser records. These are a separate class from user with roles and org
            // unit in their own types, so the two cannot be cast into each other.
            object[] results = this.Invoke("GetAuthUser", new object[] { lookupRequest });
            return ((authUserResponse)(results[0]));
        }

        /// <summary>
        /// Returns userDomain entries. Each holds userOrgUnits whose userDomain member points back
        /// up; in deserialized XML each level is a distinct object.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/GetAuthUserDomain", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public authUserDomainResponse GetAuthUserDomain(lookupRequest lookupRequest) {
            // The cast here and in every other method throws InvalidCastException only if Invoke
            // hands back another type. Invoke deserializes to the declared return type, so this
            // case does not arise from a well-formed response.
            object[] results = this.Invoke("GetAuthUserDomain", new object[] { lookupRequest });
            return ((authUserDomainResponse)(results[0]));
        }

        /// <summary>
        /// Category lookup shares categoryResponse with CreateCategory and UpdateCategory.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/GetCategory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public categoryResponse GetCategory(lookupRequest lookupRequest) {
            object[] results = this.Invoke("GetCategory", new object[] { lookupRequest });
            return ((categoryResponse)(results[0]));
        }

        /// <summary>
        /// The only plural-named lookup. It still takes a lookupRequest and returns the same
        /// domainResponse as CreateDomain.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/GetDomains", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public domainResponse GetDomains(lookupRequest lookupRequest) {
            object[] results = this.Invoke("GetDomains", new object[] { lookupRequest });
            return ((domainResponse)(results[0]));
        }

        /// <summary>
        /// Group lookup. The returned group objects may arrive with nested users and services
        /// filled or empty, depending on what the server writes.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/GetGroup", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public groupResponse GetGroup(lookupRequest lookupRequest) {
            object[] results = this.Invoke("GetGroup", new object[] { lookupRequest });
            return ((groupResponse)(results[0]));
        }

        /// <summary>
        /// Org-unit lookup, answered with orgUnitResponse like CreateOrgUnit and UpdateOrgUnit.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/GetOrgUnit", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public orgUnitResponse GetOrgUnit(lookupRequest lookupRequest) {
            object[] results = this.Invoke("GetOrgUnit", new object[] { lookupRequest });
            return ((orgUnitResponse)(results[0]));
        }

        /// <summary>
        /// Role lookup, answered with roleResponse.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/GetRole", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public roleResponse GetRole(lookupRequest lookupRequest) {
            object[] results = this.Invoke("GetRole", new object[] { lookupRequest });
            return ((roleResponse)(results[0]));
        }

        /// <summary>
        /// Service lookup, answered with serviceResponse.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/GetService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public serviceResponse GetService(lookupRequest lookupRequest) {
            object[] results = this.Invoke("GetService", new object[] { lookupRequest });
            return ((serviceResponse)(results[0]));
        }

        /// <summary>
        /// User lookup, answered with userResponse. Its user array is the same type sent by
        /// CreateUser, UpdateUser and DeleteUser.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/GetUser", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public userResponse GetUser(lookupRequest lookupRequest) {
            object[] results = this.Invoke("GetUser", new object[] { lookupRequest });
            return ((userResponse)(results[0]));
        }

        /// <summary>
        /// Update calls send full objects just as the create calls do. Bool members left at false
        /// are sent as false rather than being omitted.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/UpdateCategory", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public categoryResponse UpdateCategory(updateCategoryRequest updateCategoryRequest) {
            // The same InOut header handling applies, so a header changed by the server on an
            // update is visible in BRIXAuthenticationHeaderValue after this returns.
            object[] results = this.Invoke("UpdateCategory", new object[] { updateCategoryRequest });
            return ((categoryResponse)(results[0]));
        }

        /// <summary>
        /// Updates domains and returns the domain array through domainResponse.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/UpdateDomain", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public domainResponse UpdateDomain(updateDomainRequest updateDomainRequest) {
            object[] results = this.Invoke("UpdateDomain", new object[] { updateDomainRequest });
            return ((domainResponse)(results[0]));
        }

        /// <summary>
        /// Updates groups. Besides the full users and services arrays, a group carries add and
        /// remove relation lists that name items only by oid.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/UpdateGroup", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public groupResponse UpdateGroup(updateGroupRequest updateGroupRequest) {
            object[] results = this.Invoke("UpdateGroup", new object[] { updateGroupRequest });
            return ((groupResponse)(results[0]));
        }

        /// <summary>
        /// Updates org units. They carry add and remove relation lists for categories and services.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/UpdateOrgUnit", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public orgUnitResponse UpdateOrgUnit(updateOrgUnitRequest updateOrgUnitRequest) {
            object[] results = this.Invoke("UpdateOrgUnit", new object[] { updateOrgUnitRequest });
            return ((orgUnitResponse)(results[0]));
        }

        /// <summary>
        /// Updates roles. Role has no relation lists, so any service membership travels as full
        /// service objects.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/UpdateRole", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public roleResponse UpdateRole(updateRoleRequest updateRoleRequest) {
            object[] results = this.Invoke("UpdateRole", new object[] { updateRoleRequest });
            return ((roleResponse)(results[0]));
        }

        /// <summary>
        /// Updates services. Role membership can travel as addRoles and removeRoles relations next
        /// to the full roles array.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/UpdateService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public serviceResponse UpdateService(updateServiceRequest updateServiceRequest) {
            object[] results = this.Invoke("UpdateService", new object[] { updateServiceRequest });
            return ((serviceResponse)(results[0]));
        }

        /// <summary>
        /// Updates users, returning userResponse. Any timestamp string set on the sent object
        /// travels unchanged, since the client does not interpret it.
        /// </summary>
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/Security/UpdateUser", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Bare)]
        public userResponse UpdateUser(updateUserRequest updateUserRequest) {
            object[] results = this.Invoke("UpdateUser", new object[] { updateUserRequest });
            return ((userResponse)(results[0]));
        }

    }

    public partial class BRIXAuthenticationHeader : SoapHeader {
        /// <summary>
        /// Members of the header are serialized as child elements of the header element. The bool
        /// and the two DateTime values are always written; DateTime uses the xsd:dateTime form.
        /// </summary>
        public bool authenticated;
        public System.DateTime expiration;
        public System.DateTime issueDate;
        /// <summary>
        /// The one string in the header. If left null it is omitted from the header element.
        /// </summary>
        public string value;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class user {
        /// <summary>
        /// Mapped by XmlSerializer to an element type in the namespace set on the class. Each
        /// public field becomes a child element of the same name, so renaming a field changes what
        /// the server receives.
        /// </summary>
        public bool active;
        /// <summary>
        /// Created, expires and the other date-like members are plain strings. The client neither
        /// parses nor checks them, and their format is whatever the server writes.
        /// </summary>
        public string created;
        public string description;
        public string eMail;
        public string expires;
        public string externalId;
        public string externalSource;
        public string firstName;
        /// <summary>
        /// With no XmlElement attribute the array is written as a groups wrapper with one child
        /// element per item. A null array is left out, while an empty one gives an empty wrapper.
        /// </summary>
        public group[] groups;
        public bool isLockedOut;
        public string lastLoginDate;
        public string lastName;
        public string lastPasswordChangeDate;
        public bool mustChangePassword;
        public string oid;
        /// <summary>
        /// Carries the whole org unit object. The separate orgUnitAlias string below is an
        /// independent field, and nothing in this class keeps the two consistent.
        /// </summary>
        public orgUnit orgUnit;
        public string orgUnitAlias;
        public string password;
        public string passwordAnswer;
        public string passwordExpires;
        /// <summary>
        /// A value type like the other bools here, so it cannot be left out: an unset value is sent
        /// as false.
        /// </summary>
        public bool passwordNeverExpires;
        public string passwordQuestion;
        public bool system;
        public string timestamp;
        public string uid;
        public string username;
        public string visibility;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class authUser {
        /// <summary>
        /// Shares most fields with user but replaces groups, orgUnit and orgUnitAlias with
        /// userOrgUnit and userRoles. Code that maps one to the other must copy field by field.
        /// </summary>
        public bool active;
        public string created;
        public string description;
        public string eMail;
        public string expires;
        public string externalId;
        public string externalSource;
        public string firstName;
        public bool isLockedOut;
        public string lastLoginDate;
        public string lastName;
        public string lastPasswordChangeDate;
        public bool mustChangePassword;
        public string oid;
        public string password;
        public string passwordAnswer;
        public string passwordExpires;
        public bool passwordNeverExpires;
        public string passwordQuestion;
        public bool system;
        public string timestamp;
        public string uid;
        /// <summary>
        /// A single org unit of type userOrgUnit, which carries its own userDomain back-link and no
        /// groups or users.
        /// </summary>
        public userOrgUnit userOrgUnit;
        /// <summary>
        /// Roles arrive as userRole items, a reduced role shape with no services array.
        /// </summary>
        public userRole[] userRoles;
        public string username;
        public string visibility;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class userDomain {
        /// <summary>
        /// Returned inside authUserDomainResponse. Its userOrgUnits entries point back through
        /// their userDomain field. Serializing an object where both links are set to each other
        /// throws a circular-reference error.
        /// </summary>
        public string alias;
        public string description;
        public string name;
        public string oid;
        public string timestamp;
        public string uid;
        /// <summary>
        /// Written as a userOrgUnits wrapper containing one userOrgUnit element per item; left out
        /// when null.
        /// </summary>
        public userOrgUnit[] userOrgUnits;
        public string windowsName;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class userOrgUnit {
        /// <summary>
        /// Sent as false when unset, like every bool in these types.
        /// </summary>
        public bool active;
        public string alias;
        public string country;
        public string description;
        public string externalId;
        public string externalSource;
        public string name;
        public string oid;
        public string region;
        public string station;
        public string timestamp;
        public string uid;
        /// <summary>
        /// Back-link to the parent. In a deserialized response it is a separate object from the one
        /// that holds this unit in its userOrgUnits array.
        /// </summary>
        public userDomain userDomain;
        public string visibility;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class userRole {
        /// <summary>
        /// Same members as role except services, so a userRole can describe a role without its
        /// services being listed.
        /// </summary>
        public string alias;
        public string application;
        public string description;
        public string name;
        public string oid;
        public bool system;
        public string timestamp;
        public string uid;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class domain {
        /// <summary>
        /// domain and orgUnit reference each other through orgUnits and orgUnit.domain. A request
        /// graph must not link both directions at once or serialization throws.
        /// </summary>
        public string alias;
        public string description;
        public string name;
        public string oid;
        /// <summary>
        /// Full orgUnit objects. Each may in turn carry users, groups, services and categories, so
        /// a domain can serialize a large tree.
        /// </summary>
        public orgUnit[] orgUnits;
        public string timestamp;
        public string uid;
        public string windowsName;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class group {
        /// <summary>
        /// Group is one of the types that holds both full arrays (users, services) and relation
        /// lists. Each relation names another item by oid only.
        /// </summary>
        public bool active;
        /// <summary>
        /// Relation items carry only an oid, so the item is named by identifier without sending its
        /// other fields.
        /// </summary>
        public relation[] addServices;
        public relation[] addUsers;
        /// <summary>
        /// Always serialized, so a group sent without setting it goes out with administrator false.
        /// </summary>
        public bool administrator;
        public string alias;
        public string description;
        /// <summary>
        /// Always serialized like the other bools; an unset value is sent as false.
        /// </summary>
        public bool inheritRoles;
        public string name;
        public string oid;
        public orgUnit orgUnit;
        public string orgUnitAlias;
        /// <summary>
        /// Another oid-only relation list, kept apart from addServices. Each list is serialized as
        /// its own wrapper element when not null.
        /// </summary>
        public relation[] removeServices;
        public relation[] removeUsers;
        public string responsible;
        /// <summary>
        /// Full service objects. A service holding this group in its groups array forms a cycle
        /// that XmlSerializer rejects.
        /// </summary>
        public service[] services;
        public string timestamp;
        public string uid;
        /// <summary>
        /// Full user objects. Each user has a groups array, so setting both sides of the membership
        /// on one graph throws when serialized.
        /// </summary>
        public user[] users;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class orgUnit {
        /// <summary>
        /// The widest type here, combining full arrays, oid-only relation lists and plain strings.
        /// Its bool member is always sent.
        /// </summary>
        public bool active;
        /// <summary>
        /// Oid-only relations paired with removeCategories; categories holds full objects instead.
        /// </summary>
        public relation[] addCategories;
        public relation[] addServices;
        public string admId;
        public string admSource;
        public string alias;
        public category[] categories;
        public string country;
        public string created;
        public string description;
        /// <summary>
        /// Full parent domain, independent of the domainAlias string that follows.
        /// </summary>
        public domain domain;
        public string domainAlias;
        public string eMail;
        public string externalId;
        public string externalSource;
        /// <summary>
        /// Full groups; each group's orgUnit member points back here, so only one direction may be
        /// set on a request.
        /// </summary>
        public group[] groups;
        public string name;
        public string oid;
        public string password;
        public string region;
        public relation[] removeCategories;
        public relation[] removeServices;
        /// <summary>
        /// Full services, each of which has an orgUnits array that can point back at this unit.
        /// </summary>
        public service[] services;
        public string station;
        public string timestamp;
        public string uid;
        public string username;
        /// <summary>
        /// Full users, each with its own orgUnit field referring back.
        /// </summary>
        public user[] users;
        public string visibility;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class category {
        /// <summary>
        /// Oid-only relation list for services, paired with removeServices; services below holds
        /// full objects.
        /// </summary>
        public relation[] addServices;
        public string alias;
        public string description;
        public string name;
        public string oid;
        /// <summary>
        /// Full org units; orgUnit.categories points back here.
        /// </summary>
        public orgUnit[] orgUnits;
        public relation[] removeServices;
        /// <summary>
        /// Full service objects; service.categories points back at this category.
        /// </summary>
        public service[] services;
        public string timestamp;
        public string uid;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class role {
        /// <summary>
        /// Roles hold services, and each service holds roles, so a request must not set both sides.
        /// </summary>
        public string alias;
        public string application;
        public string description;
        public string name;
        public string oid;
        public service[] services;
        /// <summary>
        /// Always serialized, sent as false unless set.
        /// </summary>
        public bool system;
        public string timestamp;
        public string uid;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class service {
        /// <summary>
        /// Oid-only relations for roles, paired with removeRoles; roles holds full objects.
        /// </summary>
        public relation[] addRoles;
        public string alias;
        /// <summary>
        /// Service links to categories, groups, orgUnits and roles. Each of those types has a
        /// services array, which is where circular references can form.
        /// </summary>
        public category[] categories;
        public string description;
        public group[] groups;
        public string name;
        public string oid;
        public orgUnit[] orgUnits;
        public relation[] removeRoles;
        public role[] roles;
        /// <summary>
        /// Always serialized like every bool member.
        /// </summary>
        public bool system;
        public string timestamp;
        public string uid;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class relation {
        /// <summary>
        /// The only member, so a relation element carries nothing but an identifier. It is the item
        /// type of every add and remove list.
        /// </summary>
        public string oid;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class parameter {
        /// <summary>
        /// Name/value pair used only as the item type of lookupRequest.lookupParameters. Both
        /// strings are omitted when null.
        /// </summary>
        public string name;
        public string value;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class authUserDomainResponse {
        /// <summary>
        /// Response wrappers name their array after the item type in the singular. The XML element
        /// name comes from this field name, so it must match the server's element name.
        /// </summary>
        public userDomain[] userDomain;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class authUserResponse {
        /// <summary>
        /// Holds the authUser records returned by GetAuthUser.
        /// </summary>
        public authUser[] authUser;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class categoryResponse {
        /// <summary>
        /// Holds the category array returned by the create, get and update category calls.
        /// </summary>
        public category[] category;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class createCategoryRequest {
        /// <summary>
        /// With Bare style this wrapper is the entire request body for CreateCategory.
        /// </summary>
        public category[] category;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class createDomainRequest {
        /// <summary>
        /// Request body for CreateDomain; each domain's orgUnits travel with it when set.
        /// </summary>
        public domain[] domain;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class createGroupRequest {
        /// <summary>
        /// Request body for CreateGroup.
        /// </summary>
        public group[] group;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class createOrgUnitRequest {
        /// <summary>
        /// Request body for CreateOrgUnit.
        /// </summary>
        public orgUnit[] orgUnit;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class createRoleRequest {
        /// <summary>
        /// Request body for CreateRole.
        /// </summary>
        public role[] role;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class createServiceRequest {
        /// <summary>
        /// Request body for CreateService.
        /// </summary>
        public service[] service;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class createUserRequest {
        /// <summary>
        /// Request body for CreateUser.
        /// </summary>
        public user[] user;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class deleteCategoryRequest {
        /// <summary>
        /// Request body for DeleteCategory.
        /// </summary>
        public category[] category;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class deleteDomainRequest {
        /// <summary>
        /// Request body for DeleteDomain.
        /// </summary>
        public domain[] domain;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class deleteGroupRequest {
        /// <summary>
        /// Request body for DeleteGroup.
        /// </summary>
        public group[] group;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class deleteOrgUnitRequest {
        /// <summary>
        /// Request body for DeleteOrgUnit.
        /// </summary>
        public orgUnit[] orgUnit;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class deleteResponse {
        /// <summary>
        /// Shared by all seven delete operations; it returns identifiers only.
        /// </summary>
        public string[] oid;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class deleteRoleRequest {
        /// <summary>
        /// Request body for DeleteRole.
        /// </summary>
        public role[] role;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class deleteServiceRequest {
        /// <summary>
        /// Request body for DeleteService.
        /// </summary>
        public service[] service;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class deleteUserRequest {
        /// <summary>
        /// Request body for DeleteUser.
        /// </summary>
        public user[] user;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class domainResponse {
        /// <summary>
        /// Returned by CreateDomain, GetDomains and UpdateDomain.
        /// </summary>
        public domain[] domain;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class groupResponse {
        /// <summary>
        /// Returned by CreateGroup, GetGroup and UpdateGroup.
        /// </summary>
        public group[] group;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class lookupRequest {
        /// <summary>
        /// Every lookup takes this one shape. Alias and oid are parallel selection arrays, and each
        /// is left out of the request when null.
        /// </summary>
        public string[] alias;
        /// <summary>
        /// Free-form name/value criteria sent as parameter elements.
        /// </summary>
        public parameter[] lookupParameters;
        public string[] oid;
        /// <summary>
        /// A list of strings sent as given; the client assigns them no meaning.
        /// </summary>
        public string[] responseGroup;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class orgUnitResponse {
        /// <summary>
        /// Returned by CreateOrgUnit, GetOrgUnit and UpdateOrgUnit.
        /// </summary>
        public orgUnit[] orgUnit;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class roleResponse {
        /// <summary>
        /// Returned by CreateRole, GetRole and UpdateRole.
        /// </summary>
        public role[] role;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class serviceResponse {
        /// <summary>
        /// Returned by CreateService, GetService and UpdateService.
        /// </summary>
        public service[] service;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class updateCategoryRequest {
        /// <summary>
        /// Request body for UpdateCategory.
        /// </summary>
        public category[] category;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class updateDomainRequest {
        /// <summary>
        /// Request body for UpdateDomain.
        /// </summary>
        public domain[] domain;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class updateGroupRequest {
        /// <summary>
        /// Request body for UpdateGroup.
        /// </summary>
        public group[] group;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class updateOrgUnitRequest {
        /// <summary>
        /// Request body for UpdateOrgUnit.
        /// </summary>
        public orgUnit[] orgUnit;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class updateRoleRequest {
        /// <summary>
        /// Request body for UpdateRole.
        /// </summary>
        public role[] role;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class updateServiceRequest {
        /// <summary>
        /// Request body for UpdateService.
        /// </summary>
        public service[] service;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class updateUserRequest {
        /// <summary>
        /// Request body for UpdateUser.
        /// </summary>
        public user[] user;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/BRIX/Security")]
    public partial class userResponse {
        /// <summary>
        /// Returned by CreateUser, GetUser and UpdateUser.
        /// </summary>
        public user[] user;
    }

    public partial class ClearCacheCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create one. It passes its
        /// three arguments to AsyncCompletedEventArgs, which exposes them as Error, Cancelled and
        /// UserState.
        /// </summary>
        internal ClearCacheCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class CreateDomainCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor. A handler should check Error and Cancelled before relying
        /// on the operation having completed.
        /// </summary>
        internal CreateDomainCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class UpdateDomainCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor as the other completion argument types.
        /// </summary>
        internal UpdateDomainCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class DeleteDomainCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal DeleteDomainCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class GetDomainsCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal GetDomainsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class CreateCategoryCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal CreateCategoryCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class GetCategoryCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal GetCategoryCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class UpdateCategoryCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal UpdateCategoryCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class DeleteCategoryCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal DeleteCategoryCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class CreateRoleCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal CreateRoleCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class UpdateRoleCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal UpdateRoleCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class GetRoleCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal GetRoleCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class CreateGroupCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal CreateGroupCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class UpdateGroupCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal UpdateGroupCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class GetGroupCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal GetGroupCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class CreateOrgUnitCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal CreateOrgUnitCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class UpdateOrgUnitCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal UpdateOrgUnitCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class GetOrgUnitCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal GetOrgUnitCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class GetUserCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal GetUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class CreateUserCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal CreateUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class UpdateUserCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal UpdateUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class CreateServiceCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal CreateServiceCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class DeleteServiceCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal DeleteServiceCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class GetServiceCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal GetServiceCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class UpdateServiceCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal UpdateServiceCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class DeleteRoleCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal DeleteRoleCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class DeleteGroupCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal DeleteGroupCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class DeleteOrgUnitCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal DeleteOrgUnitCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class DeleteUserCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor.
        /// </summary>
        internal DeleteUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class GetAuthUserDomainCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor; userState comes back unchanged as UserState.
        /// </summary>
        internal GetAuthUserDomainCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    public partial class GetAuthUserCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same pass-through constructor. The base class's RaiseExceptionIfNecessary throws when
        /// Error is set or the operation was cancelled.
        /// </summary>
        internal GetAuthUserCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

}
