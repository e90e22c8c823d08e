/*
 * Checks that the security client's configuration must name both the security and the login
 * service URLs, and that a missing description is filled in with a default. A fully configured
 * client has no authentication header until it is used.
 */
using System;
using System.Collections.Specialized;
using GALDALOR.BRIX.Security.Client;
using Xunit;

namespace _193_GALDALORBRIXSecurityClient.Tests
{
    public class BRIXSecurityClientTests
    {
        [Fact]
        public void ConfigurationMustNameBothServicesAndGetsADefaultDescription()
        {
            NameValueCollection config = new NameValueCollection();
            config["securityServiceURL"] = "http://localhost/BRIXSecurity/Security.asmx";
            // With loginServiceURL missing, construction throws ArgumentNullException, and the
            // message names the missing key.
            Exception e = Assert.Throws<ArgumentNullException>(() => new BRIXSecurityClient("JDOE", "secret", config));
            Assert.Contains("loginServiceURL", e.Message);
            // The description default is written into the collection even though construction
            // failed afterwards.
            Assert.Equal("BRIXSecurityClient", config["description"]);

            config["loginServiceURL"] = "http://localhost/BRIXSecurity/Login.asmx";
            BRIXSecurityClient client = new BRIXSecurityClient("JDOE", "secret", config);
            // No header exists before any login, and auto-refresh also returns null.
            Assert.Null(client.AuthenticationHeader);
            Assert.Null(client.AutoRefreshAutenticationHeader());
        }
    }
}
