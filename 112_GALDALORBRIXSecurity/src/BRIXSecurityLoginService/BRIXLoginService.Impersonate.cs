// Client proxy members of the BRIX login and security web services that the explorer's sign-in
// calls, in the form wsdl.exe writes them.
namespace GALDALOR.BRIX.Security.BRIXSecurityLoginService {
    using System.Web.Services.Protocols;

    public partial class BRIXLoginService {
        [SoapHeaderAttribute("BRIXAuthenticationHeaderValue", Direction=SoapHeaderDirection.InOut)]
        [SoapDocumentMethodAttribute("http://www.vendor.example/BRIX/SecurityLogin/ImpersonateToken", RequestNamespace="http://www.vendor.example/BRIX/SecurityLogin", ResponseNamespace="http://www.vendor.example/BRIX/SecurityLogin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string ImpersonateToken(string username) {
            object[] results = this.Invoke("ImpersonateToken", new object[] { username });
            return ((string)(results[0]));
        }
    }
}

namespace GALDALOR.BRIX.Security.BRIXSecurityWebService {
    public partial class user {
        public string domainAlias;
    }
}
