using System;

namespace GALDALOR.BRIX.Security.Client
{
    /// <summary>
    /// The client's copy of the security service header: the forms authentication ticket (FAT) and
    /// the times it was issued and expires.
    /// </summary>
    public class AuthenticationHeader
    {
        public AuthenticationHeader(BRIXSecurityWebService.BRIXAuthenticationHeader header)
        {
            FAT = header.value;
            Issued = header.issueDate;
            Expiration = header.expiration;
        }

        public string FAT { get; private set; }

        public DateTime Issued { get; private set; }

        public DateTime Expiration { get; private set; }
    }
}
