using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Management;
using System.Text;

namespace GALDALOR.NMCP.Common.Core
{
    public static class ADQueryHelper
    {
        /// <summary>
        /// Attribute names loaded by both search methods. An attribute is copied into the result
        /// only when its name also matches a case label in ConvertFrom.
        /// </summary>
        private static string UserInfoProperties = "name,samaccountname,givenname,sn,department,mail,info";

        /// <summary>
        /// Returns null when the machine is in no domain, when no account has that samaccountname,
        /// or when the search throws, because QueryUserInfo gives an empty array in each case.
        /// </summary>
        public static ActiveDirectoryUserInfo GetUserInfo(string userSignature)
        {
            return ConvertFrom(QueryUserInfo(userSignature));
        }

        /// <summary>
        /// Returns null only for an empty array. For an attribute with several values, each value
        /// overwrites the previous one, so the last value wins. Unknown attribute names are
        /// ignored.
        /// </summary>
        private static ActiveDirectoryUserInfo ConvertFrom(string[] rawUserInfo)
        {
            if (rawUserInfo.Length == 0)
            {
                return null;
            }

            var userInfo = new ActiveDirectoryUserInfo();
            foreach (var propertyVal in rawUserInfo)
            {
                // A value that itself contains a colon splits into more than two parts, so the
                // entry is skipped. For example, "info:a:b" gives three parts and leaves
                // DepartmentLongName empty.
                var items = propertyVal.Split(':');
                if (items.Length != 2)
                {
                    continue;
                }

                switch (items[0])
                {
                    case "name":
                        userInfo.FullName = items[1];
                        break;
                    case "sn":
                        userInfo.LastName = items[1];
                        break;
                    case "givenname":
                        userInfo.FirstName = items[1];
                        break;
                    case "department":
                        userInfo.DepartmentShortName = items[1];
                        break;
                    case "mail":
                        userInfo.Mail = items[1];
                        break;
                    case "info":
                        // The raw info attribute is not stored. Only the part extracted by
                        // LongNameOf is kept.
                        userInfo.DepartmentLongName = LongNameOf(items[1]);
                        break;
                    case "samaccountname":
                        userInfo.Signature = items[1];
                        break;
                }
            }

            return userInfo;
        }

        /// <summary>
        /// Distinct uses ordinal, case-sensitive comparison. Blank signatures and signatures with
        /// an inner space are left out of the OR list. For example, {"ab","ab"," ","c d"} yields
        /// (&amp;(objectclass=user)(|(samaccountname=ab))).
        /// </summary>
        public static ActiveDirectoryUserInfo[] GetUsersBySignatures(string[] signatures)
        {
            var _signatures = signatures.Distinct().ToList();
            var _filter = string.Empty;
            foreach (var signature in _signatures)
            {
                if (!string.IsNullOrEmpty(signature.Trim()) && !signature.Trim().Contains(' '))
                {
                    _filter += "(samaccountname=" + EscapeLdapFilterValue(signature) + ")";
                }
            }
            _filter = "(&(objectclass=user)(|" + _filter + "))";
            return QueryUsersInfo(_filter);
        }

        public static ActiveDirectoryUserInfo[] GetUsersByLastName(string lastName)
        {
            return QueryUsersInfo("(&(objectclass=user)(sn=" + EscapeLdapFilterValue(lastName) + "))");
        }

        /// <summary>
        /// Returns one object per search result that has at least one loaded attribute value. An
        /// exception ends the search and returns the objects converted so far.
        /// </summary>
        private static ActiveDirectoryUserInfo[] QueryUsersInfo(string filter)
        {
            IList<ActiveDirectoryUserInfo> userInfos = new List<ActiveDirectoryUserInfo>();
            IList<string> rawUserInfo = new List<string>();
            var properties = UserInfoProperties.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                using (var entry = new DirectoryEntry("LDAP://" + GetDomainName()))
                using (var searcher = new DirectorySearcher(entry))
                {
                    searcher.Filter = filter;
                    foreach (var prop in properties)
                    {
                        searcher.PropertiesToLoad.Add(prop);
                    }

                    using (var results = searcher.FindAll())
                    {
                        foreach (SearchResult result in results)
                        {
                            if (result != null)
                            {
                                foreach (var prop in properties)
                                {
                                    var valueCollection = result.Properties[prop];
                                    for (var i = 0; i < valueCollection.Count; i++)
                                    {
                                        rawUserInfo.Add(prop + ":" + valueCollection[i]);
                                    }
                                }
                            }
                            // The buffer is replaced after each conversion so that values of two
                            // accounts never mix. A result with no loaded values adds nothing.
                            if (rawUserInfo != null && rawUserInfo.Count > 0)
                            {
                                userInfos.Add(ConvertFrom(rawUserInfo.ToArray()));
                                rawUserInfo = new List<string>();
                            }
                        }
                    }
                }
            }
            catch { }
            return userInfos.ToArray();
        }

        /// <summary>
        /// Needs exactly two non-empty comma-separated parts and takes the first, without the text
        /// before its first space. "12 Engine Design,Room 4" gives "Engine Design", "Design,Room 4"
        /// gives "Design", and "A" or "A,B,C" gives an empty string.
        /// </summary>
        private static string LongNameOf(string InfoPart)
        {
            var infos = InfoPart.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (infos.Length != 2)
            {
                return string.Empty;
            }
            var FullInfo = infos[0];
            var seperatorIndex = FullInfo.IndexOf(' ');
            if (seperatorIndex < 0)
            {
                return FullInfo.Trim();
            }
            return FullInfo.Substring(seperatorIndex).Trim();
        }

        /// <summary>
        /// Unlike QueryUsersInfo, the domain lookup runs outside the try block. A missing domain
        /// returns an empty array before any search, and no match also yields an empty array.
        /// </summary>
        private static string[] QueryUserInfo(string userSignature)
        {
            var domainname = GetDomainName();
            if (string.IsNullOrEmpty(domainname))
            {
                return new string[0];
            }
            IList<string> rawUserInfo = new List<string>();
            var properties = UserInfoProperties.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] result;
            try
            {
                var searcher = new DirectorySearcher(new DirectoryEntry("LDAP://" + domainname));
                searcher.Filter = "(samaccountname=" + EscapeLdapFilterValue(userSignature) + ")";
                foreach (var prop in properties)
                {
                    searcher.PropertiesToLoad.Add(prop);
                }
                var oneResult = searcher.FindOne();
                if (oneResult != null)
                {
                    foreach (var prop in properties)
                    {
                        var valueCollection = oneResult.Properties[prop];
                        for (var i = 0; i < valueCollection.Count; i++)
                        {
                            rawUserInfo.Add(prop + ":" + valueCollection[i]);
                        }
                    }
                }
                result = rawUserInfo.ToArray();
            }
            catch { result = new string[0]; }
            return result;
        }

        /// <summary>
        /// Replaces the characters that have special meaning in LDAP filter values with a backslash
        /// and two hex digits. For example, "a*(b)" becomes "a\2a\28b\29". Null and empty input
        /// come back unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            var builder = new StringBuilder();
            foreach (var c in value)
            {
                switch (c)
                {
                    case '\\':
                        builder.Append("\\5c");
                        break;
                    case '*':
                        builder.Append("\\2a");
                        break;
                    case '(':
                        builder.Append("\\28");
                        break;
                    case ')':
                        builder.Append("\\29");
                        break;
                    case '\0':
                        builder.Append("\\00");
                        break;
                    default:
                        builder.Append(c);
                        break;
                }
            }
            return builder.ToString();
        }

        private static void QueryDepartments()
        {
        }

        /// <summary>
        /// Returns the domain of the first Win32_ComputerSystem instance whose partofdomain flag is
        /// true, and null when the machine is not joined to a domain.
        /// </summary>
        private static string GetDomainName()
        {
            using (var searcher = new ManagementObjectSearcher(new SelectQuery("Win32_ComputerSystem")))
            {
                foreach (ManagementObject moo1 in searcher.Get())
                {
                    if ((bool)moo1["partofdomain"])
                    {
                        return moo1["domain"].ToString();
                    }
                }
            }
            return null;
        }
    }
}
