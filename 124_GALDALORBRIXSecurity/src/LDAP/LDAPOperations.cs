/*
 * Manages Active Directory objects through System.DirectoryServices: it checks logons, sets and
 * changes passwords, finds accounts by sAMAccountName, tests group membership, and creates,
 * updates, renames and deletes OUs, groups, users and group members. Most operations pass a
 * distinguished name through LDAPUtils.AddLdapPrefix, bind a DirectoryEntry, change its Properties
 * or Children and then call CommitChanges. String helpers such as EscapeLdapName,
 * GetSAMAccountName, GetUserCN and GetGroupCN derive the RDNs and account names that the create
 * and update methods send to the directory, and those methods return the resulting DN as a string.
 * Errors are often sorted by their Message text: a missing object usually becomes a null, true or
 * false result or is ignored, and other errors are rewrapped in ApplicationException. User
 * creation needs a fixed order: add the object disabled, commit it, set the password, then write
 * the final account control value.
 */
using System;
using System.Collections.Specialized;
using System.DirectoryServices;
using System.Security.Principal;
using System.Text;
using System.Threading;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Security.LDAP
{
    public static class LDAPOperations
    {
        /// <summary>
        /// Schema class names passed to DirectoryEntries.Add and Find when children are created or
        /// located, and compared case-sensitively against SchemaClassName when a container is
        /// listed.
        /// </summary>
        public const string schemaClassNameUser = "user";
        public const string schemaClassNameGroup = "group";
        public const string schemaClassNameOU = "organizationalUnit";

        /// <summary>
        /// Returns true when a bind with these credentials succeeds and false on any exception, so
        /// the result does not say whether the path, the user name or the password was at fault.
        /// </summary>
        public static bool LogOn(string ldapPath, string domainAndUsername, string pwd)
        {
            DirectoryEntry entry = null;
            Object obj = null;
            try
            {
                // Constructing a DirectoryEntry does not contact the server; the bind with the
                // given credentials is attempted only when NativeObject is read on the next line.
                entry = new DirectoryEntry(ldapPath, domainAndUsername, pwd);
                obj = entry.NativeObject;
            }
            catch
            {
                // Every exception type is swallowed here, so an unreachable server gives false
                // just as a wrong password does.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Changes a user's password as that user: the account is located using the caller's own
        /// credentials, then the ADSI ChangePassword method receives the old and new password, so
        /// the server applies its password rules to the change.
        /// </summary>
        public static void ChangePassword(
            string ldapPath, string domainAndUsername, string oldPassword, string newPassword)
        {
            // The sAMAccountName searched for is the part of domainAndUsername that
            // Common.GetUserNameWithoutDomain keeps; the full form is still used as the bind user
            // name.
            string userName = Common.GetUserNameWithoutDomain(domainAndUsername);

            // A null result means the search found no match; bind or search failures inside
            // FindBySAMAccountName come out as exceptions rather than null.
            DirectoryEntry entry = FindBySAMAccountName(ldapPath, userName, domainAndUsername, oldPassword);
            if (entry == null)
                throw new Exception("Username or old password was invalid");

            object[] args;
            args = new object[] { oldPassword, newPassword };

            // Argument order matters for ChangePassword: the current password comes first and the
            // new one second.
            entry.Invoke("ChangePassword", args);
            entry.CommitChanges();
        }

        private static string GetDomainName(string domainAndUser)
        {
            string domainDelimiter = @"\";
            string[] parts = domainAndUser.Split(domainDelimiter.ToCharArray());
            if (parts.Length > 1)
                return parts[0];
            else
                return string.Empty;
        }

        /// <summary>
        /// Tells whether the user belongs to the group named by alias, using one of two paths. If
        /// the current Windows identity is that same user, its logon token is checked with
        /// WindowsPrincipal.IsInRole. Otherwise both accounts are looked up under ldapPath and the
        /// group SID is searched for in the user's tokenGroups. Any exception is rethrown as an
        /// ApplicationException that carries only the original message.
        /// </summary>
        public static bool IsUserMember(string ldapPath, string domainAndUsername, string alias)
        {
            try
            {
                // Both sides of the comparison below are lowercased and stripped of their domain,
                // so "DOMAIN\User" and "user" count as the same account; the group name keeps its
                // case.
                string userName = Common.GetUserNameWithoutDomain(domainAndUsername.ToLower());
                string groupName = Common.GetUserNameWithoutDomain(alias);
                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                // Only names are compared, not domains, so a same-named account in another domain
                // also takes the token path.
                if (wi.IsAuthenticated && (Common.GetUserNameWithoutDomain(wi.Name.ToLower()) == userName))
                {
                    WindowsPrincipal principal = new WindowsPrincipal(wi);
                    string domainName = GetDomainName(wi.Name);
                    // The role is qualified with the current identity's domain, not with any
                    // domain given in alias, because GetUserNameWithoutDomain removed that part
                    // from groupName.
                    return principal.IsInRole(domainName + @"\" + groupName);
                }
                else
                {
                    // Both lookups bind with the process credentials, and a missing user or a
                    // missing group each give false rather than an exception.
                    DirectoryEntry user = LDAPOperations.FindBySAMAccountName(ldapPath, userName);

                    if (user == null)
                        return false;

                    DirectoryEntry group = LDAPOperations.FindBySAMAccountName(ldapPath, groupName);

                    if (group == null)
                        return false;

                    // The private overload below does the SID comparison on the two entries that
                    // were found.
                    return IsUserMember(user, group);
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("IsUserMember: " + ex.Message);
            }
        }

        //------------------------------------------------------------------------->
        public static Boolean DeleteUser(String dnOU, String signature)
        {
            // Derives the account name to delete: for a value that Common.ValidateEmail accepts,
            // the part returned by Common.GetEmailUserPart; for anything else, the signature with
            // the characters handled by StripSpecialCharacters dropped.
            string userName;
            if (Common.ValidateEmail(signature))
                userName = Common.GetEmailUserPart(signature);
            else
                userName = StripSpecialCharacters(signature);
            return DeleteBySAMAccountName(LDAPUtils.AddLdapPrefix(dnOU), userName);
        }

        /// <summary>
        /// Deletes the object that matches the search filter of FindBySAMAccountName below dnOU.
        /// Returns true when it was removed or when the search found nothing, returns false when
        /// the server reports the object gone during deletion, and rethrows other errors.
        /// </summary>
        public static Boolean DeleteBySAMAccountName(String dnOU, String samAccountName)
        {
            try
            {
                DirectoryEntry userEntry = FindBySAMAccountName(LDAPUtils.AddLdapPrefix(dnOU), samAccountName);

                if (userEntry == null)
                    return true; // workaround for problem with deletion of non-existing user

                // Deletion goes through the parent: the entry is removed from the parent's
                // Children collection and the change is committed on the parent, not on the
                // deleted entry.
                DirectoryEntry parentEntry = userEntry.Parent;

                DirectoryEntries entries = parentEntry.Children;
                entries.Remove(userEntry);
                parentEntry.CommitChanges();

                return true;
            }
            catch (Exception ex)
            {
                // Matched by message prefix, so the wording counts with or without a trailing
                // period.
                if (ex.Message.StartsWith("There is no such object on the server"))
                {
                    return false;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Searches below ldapPath for one object by account name and returns its live
        /// DirectoryEntry, or null when nothing matches. With userName null the bind uses the
        /// process identity, otherwise the given credentials. A path that DirectoryEntry.Exists
        /// rejects raises an ApplicationException instead of returning null.
        /// </summary>
        private static DirectoryEntry FindBySAMAccountName(string ldapPath, string samAccountName, string userName, string password)
        {
            string myName = "LDAPOperations.FindBySAMAccountName";

            string pathPrefix = string.Empty;
            DirectoryEntry user = null;
            string msgTrace = string.Empty;

            try
            {
                pathPrefix = LDAPUtils.AddLdapPrefix(ldapPath);
                DirectoryEntry de = null;
                // The static DirectoryEntry.Exists takes only the path, so it checks with the
                // process credentials even when explicit credentials are used for the search
                // itself.
                if (DirectoryEntry.Exists(pathPrefix))
                {
                    if (userName == null)
                        de = new DirectoryEntry(pathPrefix);
                    else
                        de = new DirectoryEntry(pathPrefix, userName, password);
                    string dn = de.Name;
                    // The account name is escaped before it goes into the filter, so characters
                    // such as * or ( are matched literally instead of acting as a wildcard or
                    // grouping.
                    string filterValue = EscapeLdapFilterValue(samAccountName);
                    // Builds an OR filter: an object matches if its SAMAccountName equals the
                    // escaped value or if it matches the term that LDAPUtils.AddCNPrefix builds
                    // from the same value. The filter text is kept in msgTrace.
                    msgTrace = "(|(SAMAccountName=" + filterValue + ")(" + LDAPUtils.AddCNPrefix(filterValue) + "))";
                    DirectorySearcher search = new DirectorySearcher(de);
                    search.Filter = msgTrace;
                    search.PropertiesToLoad.Add("cn");
                    search.PropertiesToLoad.Add("memberOf");
                    // FindOne returns only the first hit, so if the two terms match different
                    // objects, the server's result order decides which one is returned.
                    SearchResult result = search.FindOne();
                    if (result != null)
                    {
                        // GetDirectoryEntry gives a bound entry for the hit, so callers can read
                        // every attribute and invoke ADSI methods, not only the cn and memberOf
                        // loaded for the search.
                        user = result.GetDirectoryEntry();
                    }
                }
                else
                {
                    throw new ApplicationException(myName + @"LDAP path not found: " + pathPrefix + @" SAM account:" + samAccountName);
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                throw;
            }
            return user;
        }

        /// <summary>
        /// Escapes a value for use inside an LDAP search filter by replacing each special character
        /// with a backslash and its two hex digits; all other characters pass unchanged and null
        /// stays null. Example: "a*b(c)" becomes "a\2ab\28c\29".
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
                return null;

            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    // The backslash itself is escaped too; otherwise an input backslash would be
                    // read by the server as the start of an escape sequence.
                    case '\\':
                        sb.Append(@"\5c");
                        break;
                    case '*':
                        sb.Append(@"\2a");
                        break;
                    case '(':
                        sb.Append(@"\28");
                        break;
                    case ')':
                        sb.Append(@"\29");
                        break;
                    case '\0':
                        sb.Append(@"\00");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Searches with the process identity instead of explicit credentials.
        /// </summary>
        public static DirectoryEntry FindBySAMAccountName(string ldapPath, string samAccountName)
        {
            return FindBySAMAccountName(ldapPath, samAccountName, null, null);
        }

        /// <summary>
        /// Returns true only when an entry was found and its Name is non-empty; any exception,
        /// including one for a missing ldapPath, gives false.
        /// </summary>
        public static bool IsInLdapBySAMAccountName(string ldapPath, string samAccountName)
        {
            string name = "";
            try
            {
                DirectoryEntry df = FindBySAMAccountName(ldapPath, samAccountName);
                if (df != null)
                    name = df.Name;
                return name.Length > 0;
            }
            catch (Exception ex)
            {
                name = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Does the same lookup as IsInLdapBySAMAccountName but returns the entry itself; a miss
        /// and any exception both give null, so callers cannot tell them apart.
        /// </summary>
        public static DirectoryEntry GetInLdapBySAMAccountName(string ldapPath, string samAccountName)
        {
            string name = "";
            try
            {
                DirectoryEntry df = FindBySAMAccountName(ldapPath, samAccountName);
                if (df != null)
                    name = df.Name;
                return df;
            }
            catch (Exception ex)
            {
                name = ex.Message;
                return  null;
            }
        }
        //------------------------------------------------------------------------->

        private static bool IsUserMember(DirectoryEntry userEntry, DirectoryEntry groupEntry)
        {
            // Compares SIDs rather than names. tokenGroups is a constructed attribute that Active
            // Directory computes on request and that includes nested security group memberships,
            // which is why it has to be fetched explicitly.
            BxAssert.ArgNotNull(userEntry, "User entry");
            BxAssert.ArgNotNull(groupEntry, "Group entry");

            // Load the tokenGroups attribute into the cache.
            string[] ldapPropTokenGroups = { "TokenGroups" };
            object[] args = { ldapPropTokenGroups, 0 };
            // GetInfoEx with this attribute list and 0 makes ADSI fetch TokenGroups into the
            // property cache; a plain Get without this step does not find the constructed
            // attribute.
            userEntry.Invoke("GetInfoEx", args);

            // Get returns the cached multi-valued attribute as an array whose elements are binary
            // SIDs.
            Array tokenGroups = (Array)userEntry.Invoke("Get", ldapPropTokenGroups);

            // Only the group's first objectSid value is used; an entry without objectSid makes
            // this index throw.
            byte[] groupSid = (byte[])groupEntry.Properties["objectSid"][0];
            byte[] memberSid;

            // Linear scan: returns true at the first SID equal to the group's and false when none
            // matches, which includes an empty array.
            foreach (object tokenGroup in tokenGroups)
            {
                memberSid = (byte[])tokenGroup;

                if (CompareByteArrays(groupSid, memberSid))
                {
                    return true;
                }
            }

            return false;
        }

        //------------------------------------------------------------------------->
        private static void DumpProperties(DirectoryEntry entry)
        {
            // Writes each property name to the console, then each of its values on a tab-indented
            // line.
            foreach (string property in entry.Properties.PropertyNames)
            {
                Console.WriteLine(property);
                foreach (object obj in entry.Properties[property])
                {
                    Console.WriteLine("\t" + obj.ToString());
                }
            }
        }

        /// <summary>
        /// Writes the SID bytes as decimal numbers with no separator; for example {1, 5, 21} prints
        /// "1521".
        /// </summary>
        private static void DumpSid(byte[] bts)
        {
            StringBuilder sb = new StringBuilder(32);
            foreach (byte bt in bts)
            {
                sb.Append(bt.ToString());
            }
            Console.WriteLine(sb.ToString());
        }

        /// <summary>
        /// Returns true only for arrays of equal length whose bytes match pair by pair. Example:
        /// {1,5,0} against {1,5,0} runs i to 3 and gives true; {1,5,0} against {1,6,0} stops at i =
        /// 1; {1,5} against {1,5,0} fails the length test without looping.
        /// </summary>
        private static bool CompareByteArrays(byte[] b1, byte[] b2)
        {
            bool rc = false;

            if (b1.Length == b2.Length)
            {
                int i;
                // The loop body is empty: the condition advances i to the first differing byte or
                // to the end, and reaching the end means every byte matched.
                for (i = 0; i < b1.Length && b1[i] == b2[i]; i++) ;
                if (i == b1.Length)
                {
                    rc = true;
                }
            }
            return rc;
        }

        //------------------------------------------------------------------------->
        public static DirectoryEntry VerifyLdapEntry(string distinguishedName)
        {
            // Returns a bound entry for the DN, or null when the bind fails. The entry is created
            // unbound, and reading Name below forces the bind.
            DirectoryEntry deParent =
                new DirectoryEntry(LDAPUtils.AddLdapPrefix(distinguishedName));
            try
            {
                string name = deParent.Name;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                return null;
            }
            return deParent;
        }

        //------------------------------------------------------------------------->
        public static string GetLdapDn(string distinguishedName)
        {
            DirectoryEntry deParent =
                new DirectoryEntry(LDAPUtils.AddLdapPrefix(distinguishedName));
            // Reads the distinguishedName attribute from the server, so the result is the DN in
            // the spelling and case the directory stores, not the text passed in.
            return deParent.Properties["distinguishedName"].Value.ToString();
        }

        //------------------------------------------------------------------------->
        public static string FindLdapChild(string distinguishedName, string name, string schemaClassName)
        {
            // Looks up a child by name and class under the given DN and returns the child's DN
            // string, or null when Children.Find reports that no such object exists.
            DirectoryEntry deParent;
            DirectoryEntry deChild = null;
            DirectoryEntries entries;

            string nameObj = LDAPUtils.AddOUPrefix(name);

            try
            {
                // Get a DirectoryEntry object that contains the Active Directory object.
                deParent = new DirectoryEntry(LDAPUtils.AddLdapPrefix(distinguishedName));

                // Get the child object entries.
                entries = deParent.Children;

                deChild = entries.Find(nameObj, schemaClassName);

                // The result is built from the inputs, not read from the found entry, so it keeps
                // the caller's spelling of distinguishedName.
                return nameObj + "," + distinguishedName;
            }
            catch (Exception ex)
            {
                // Compared for exact equality, trailing period included, unlike the StartsWith
                // checks elsewhere in this class; any other error is rethrown.
                if (ex.Message == "There is no such object on the server.")
                {
                    return null;
                }
                else
                {
                    throw ex;
                }
            }
        }


        /// <summary>
        /// Does the same lookup as FindLdapChild, but passes the name through EscapeLdapName first
        /// and returns the found DirectoryEntry instead of a DN string.
        /// </summary>
        private static DirectoryEntry FindLdapChildEntry(string distinguishedName, string name, string schemaClassName)
        {
            DirectoryEntry deParent;
            DirectoryEntry deChild = null;
            DirectoryEntries entries;

            string nameObj = LDAPUtils.AddOUPrefix(EscapeLdapName(name));

            try
            {
                // Get a DirectoryEntry object that contains the Active Directory object.
                deParent = new DirectoryEntry(LDAPUtils.AddLdapPrefix(distinguishedName));

                // Get the child object entries.
                entries = deParent.Children;

                deChild = entries.Find(nameObj, schemaClassName);

                return deChild;
            }
            catch (Exception ex)
            {
                if (ex.Message == "There is no such object on the server.")
                {
                    return null;
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Deletes the OU nOU under dnOU together with everything beneath it. Returns true on
        /// success, false when the OU does not exist, and rethrows other errors.
        /// </summary>
        public static bool DeleteLdapOu(string dnOU, string nOU)
        {
            try
            {
                // Escaping keeps commas and other special characters in the OU name from being
                // read as DN separators. Example: "Sales, North" becomes "Sales\, North".
                string nameObj = LDAPUtils.AddOUPrefix(EscapeLdapName(nOU));

                DirectoryEntry deParent = new DirectoryEntry(LDAPUtils.AddLdapPrefix(nameObj + "," + dnOU));
                // DeleteTree removes the object and its whole subtree in one call, whereas the
                // Children.Remove calls in this class remove a single object.
                deParent.DeleteTree();

                return true;
            }
            catch (Exception ex)
            {
                if (ex.Message.StartsWith("There is no such object on the server"))
                    return false;
                throw ex;
            }

        }


        /// <summary>
        /// Removes one child of class schemaClassName named name under dnParentOU. Unlike
        /// DeleteLdapOu, a missing object counts as success and returns true.
        /// </summary>
        public static bool DeleteLdapLeaf(string dnParentOU, string name, string schemaClassName)
        {
            DirectoryEntry deParent;
            DirectoryEntries entries;
            DirectoryEntry entryChild;

            string nameObj = LDAPUtils.AddCNPrefix(EscapeLdapName(name));

            try
            {
                // Get a DirectoryEntry object that contains the Active Directory object.
                deParent = new DirectoryEntry(LDAPUtils.AddLdapPrefix(dnParentOU));

                // Get the child object entries.
                entries = deParent.Children;

                // Find throws when the child is absent; that is how control reaches the catch
                // below with the no-such-object message.
                entryChild = entries.Find(nameObj, schemaClassName);

                // The removal is recorded on the parent's children collection and takes effect
                // when the parent is committed.
                entries.Remove(entryChild);
                deParent.CommitChanges();

                return true;
            }
            catch (Exception ex)
            {
                if (ex.Message.StartsWith("There is no such object on the server"))
                {
                    return true;
                }
                else
                {
                    throw ex;
                }
            }
        }

        //------------------------------------------------------------------------->
        public static DirectoryEntry CreateOU2(
            string distinguishedName, string name, string country, string description)
        {
            // The country argument is checked before any directory access, so a value that fails
            // the check leaves no side effects.
            BxAssert.ArgStringLength(country, 0, 3, "Country identifier error: " + country);

            string nameObj = LDAPUtils.AddOUPrefix(EscapeLdapName(name));
            // DeleteLdapOu returns false instead of throwing when nothing matches, so a first
            // creation goes ahead.
            DeleteLdapOu(distinguishedName, nameObj);

            // CheckParent throws with this message plus the upper-cased first RDN of
            // distinguishedName when the parent is absent.
            CheckParent(distinguishedName, "Could not fing customers OU in LDAP: ");

            DirectoryEntry deParent;
            DirectoryEntry deChild;
            DirectoryEntries entries;

            // Get a DirectoryEntry object that contains the Active Directory object.
            deParent = new DirectoryEntry(LDAPUtils.AddLdapPrefix(distinguishedName));

            // Get the child object entries.
            entries = deParent.Children;

            deChild = new DirectoryEntry(
                LDAPUtils.AddLdapPrefix(nameObj + "," + distinguishedName));

            // Children.Add creates the new entry in memory only; nothing exists on the server
            // until CommitChanges below.
            deChild = entries.Add(nameObj, schemaClassNameOU);
            // AddPropertyString leaves an attribute unset when the trimmed value fails its length
            // test, so an empty country or description just omits c or description.
            AddPropertyString(deChild, "c", country);
            AddPropertyString(deChild, "description", description);

            deChild.CommitChanges();
            return deChild;
        }

        /// <summary>
        /// Creates the OU through CreateOU2 and returns its DN string, built from the escaped name
        /// and the parent DN. For example, name "Sales" under "OU=Customers,DC=corp,DC=local" gives
        /// LDAPUtils.AddOUPrefix("Sales") followed by ",OU=Customers,DC=corp,DC=local".
        /// </summary>
        public static string CreateOU(
            string distinguishedName, string name, string country, string description)
        {
            string nameObj = LDAPUtils.AddOUPrefix(EscapeLdapName(name));
            DirectoryEntry deChild = CreateOU2(distinguishedName, name, country, description);
            return nameObj + "," + distinguishedName;
        }

        //------------------------------------------------------------------------->
        private static void ListProperties(DirectoryEntry de)
        {
            // Prints each property name and its Value to the console, and for the member property
            // also walks the individual values.
            foreach (object prop in de.Properties.PropertyNames)
            {
                string sprop = prop as string;
                Console.WriteLine(sprop + "\t\t" + de.Properties[sprop].Value);

                if (string.Compare(sprop, "member", true) == 0)
                {
                    object[] values = de.Properties[sprop].Value as object[];
                    for (int i = 0; i < values.Length; i++)
                    {
                        string sval = (string)values[i];
                        Console.WriteLine("-- (0)", sval);
                    }
                }
            }
        }

        //------------------------------------------------------------------------->
        public static void UpdateName(string oldName, string newName,
                                      string dnParent,
                                      string ldapClassPrefix)
        {
            // Renames an object identified by prefix, old name and parent DN. A missing object is
            // ignored; any other error is rethrown.
            try
            {
                // ldapClassPrefix is concatenated as given, so the caller supplies the whole RDN
                // prefix; only the names are escaped.
                string dnOU = ldapClassPrefix + EscapeLdapName(oldName) + "," + dnParent;
                DirectoryEntry deParent = new DirectoryEntry(LDAPUtils.AddLdapPrefix(dnOU));
                // Reading Name forces the bind, so a missing object fails here before Rename is
                // attempted.
                string dn = deParent.Name;

                string newOU = ldapClassPrefix + EscapeLdapName(newName);

                // The new RDN uses the same prefix, so the object keeps its naming attribute and
                // stays under the same parent.
                deParent.Rename(newOU);
            }
            catch (Exception ex)
            {
                if (!ex.Message.StartsWith("There is no such object on the server"))
                    throw ex;
            }
        }

        /// <summary>
        /// Sets one string attribute on the entry at dnEntry through UpdatePropertyString, which
        /// commits; a missing entry is silently ignored.
        /// </summary>
        public static void UpdateProperty(string propName, string propValue, string dnEntry)
        {
            try
            {
                DirectoryEntry deParent = new DirectoryEntry(LDAPUtils.AddLdapPrefix(dnEntry));
                string dn = deParent.Name;
                UpdatePropertyString(deParent, propName, propValue);
            }
            catch (Exception ex)
            {
                if (!ex.Message.StartsWith("There is no such object on the server"))
                    throw ex;
            }
        }

        /// <summary>
        /// Does the same bind check as the string overload and treats a missing entry the same way,
        /// but UpdatePropertyInt does the write and the commit.
        /// </summary>
        public static void UpdateProperty(string propName, int propValue, string dnEntry)
        {
            try
            {
                DirectoryEntry deParent = new DirectoryEntry(LDAPUtils.AddLdapPrefix(dnEntry));
                string dn = deParent.Name;
                UpdatePropertyInt(deParent, propName, propValue);
            }
            catch (Exception ex)
            {
                if (!ex.Message.StartsWith("There is no such object on the server"))
                    throw ex;
            }
        }

        //------------------------------------------------------------------------->
        public static string UpdateOU(string distinguishedName,
                                      string oldName, string newName,
                                      string country, string description)
        {
            // Updates the country and description of an existing OU and renames it when the name
            // changed. Returns the OU's DN string after the update.
            BxAssert.ArgStringLength(country, 0, 3, "LDAPOperations.UpdateOU, Country: " + country);

            string nameObj = LDAPUtils.AddOUPrefix(EscapeLdapName(oldName));
            string rdn;
            // The entry is addressed by the old name because the rename, if any, happens after the
            // property writes.
            DirectoryEntry deOU = new DirectoryEntry(LDAPUtils.AddLdapPrefix(nameObj + "," + distinguishedName));

            // Each UpdatePropertyString call commits on its own, so c and description are stored
            // even if the rename later fails.
            UpdatePropertyString(deOU, "c", country);
            UpdatePropertyString(deOU, "description", description);

            // Names are compared case-insensitively: changing "sales" to "Sales" skips the rename,
            // and the returned DN keeps the old RDN.
            if (string.Compare(oldName, newName, true) != 0)
            {
                rdn = LDAPUtils.AddOUPrefix(EscapeLdapName(newName));
                deOU.Rename(rdn);
            }
            else
                rdn = nameObj;
            // Commits whatever is still pending on the entry after the rename.
            deOU.CommitChanges();
            return rdn + "," + distinguishedName;
        }

        //------------------------------------------------------------------------->

        public static string CreateGroup(string dnOrgUnit, 
                                         string groupName,
                                         string groupAlias,
                                         string groupPostFix,
                                         string description)
        {
            // Creates a group under dnOrgUnit and returns its DN string. The CN comes from alias
            // and postfix through GetGroupCN, and the sAMAccountName is that CN without its first
            // three characters.
            DirectoryEntry deParent, deGroup;
            DirectoryEntries entries;
            string cnGroup = GetGroupCN(groupName, groupAlias, groupPostFix);
            string samAccountName = cnGroup.Substring(3);

            string userDomainName = Environment.UserDomainName;
            bool isup = Environment.UserInteractive;
            string userName = Environment.UserName;

            // An empty message makes CheckParent use its default text, which names the missing
            // parent OU.
            CheckParent(dnOrgUnit, string.Empty);            

            try
            {
                // Get a DirectoryEntry object that contains the Active Directory object.
                deParent = new DirectoryEntry(LDAPUtils.AddLdapPrefix(dnOrgUnit));

                // Get the child object entries.
                entries = deParent.Children;

                // Children.Add only stages the group; it is written when CommitChanges runs after
                // the attributes are set.
                deGroup = entries.Add(cnGroup, schemaClassNameGroup);

                AddPropertyString(deGroup, "description", description);
                AddPropertyString(deGroup, "sAMAccountName", samAccountName);

                deGroup.CommitChanges();
                return cnGroup + "," + dnOrgUnit;
            }
            catch (Exception ex)
            {
                // Only the exact server text "The object already exists." is rewrapped here; other
                // messages are rethrown unchanged.
                if (ex.Message == "The object already exists.")
                {
                    throw new ApplicationException(@"CreateGroup: SAM account name or user object with same DN exist", ex);
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Updates a group's description and sAMAccountName and renames it when newName differs
        /// from oldName. Returns the group's DN string. When deGroup is null, CheckParent first
        /// confirms that the OU exists and the group is then bound by DN; otherwise the passed
        /// entry is used and dnOrgUnit only shapes the returned DN.
        /// </summary>
        public static string UpdateGroup(DirectoryEntry deGroup, string dnOrgUnit, 
                                         string oldName, string newName,
                                         string groupAlias,
                                         string groupPostFix,
                                         string description)
        {
            DirectoryEntry de;
            string cnNameOld = GetGroupCN(oldName, groupAlias, groupPostFix);
            string samAccountName = cnNameOld.Substring(3);

            if (deGroup == null)
            {
                CheckParent(dnOrgUnit, string.Empty);
            }

            try
            {
                if (deGroup == null)
                {
                    de = new DirectoryEntry(LDAPUtils.AddLdapPrefix(cnNameOld) + "," + dnOrgUnit);
                }
                else
                {
                    de = deGroup;
                }

                UpdatePropertyString(de, "description", description);
                UpdatePropertyString(de, "sAMAccountName", samAccountName);

                // The comparison is case-sensitive (ignoreCase false), so a change of case alone
                // triggers a rename, unlike in UpdateOU.
                if (String.Compare(newName, oldName, false) != 0)
                {
                    // cnNameOld is reused to hold the new CN, so the returned DN reflects the
                    // rename.
                    cnNameOld = EscapeLdapName(GetGroupCN(newName, groupAlias, groupPostFix));
                    de.Rename(cnNameOld);
                }

                de.CommitChanges();
                return cnNameOld + "," + dnOrgUnit;
            }
            catch (Exception ex)
            {
                if (ex.Message == "The object already exists.")
                {
                    throw new ApplicationException(@"CreateGroup: SAM account name or user object with same DN exist", ex);
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Writes the full set of user attributes to an existing account and renames it when its CN
        /// changed, returning the new DN string. Each attribute write commits separately, and prop
        /// records the current step so that an error message names the attribute that failed.
        /// </summary>
        public static string UpdateUser(DirectoryEntry deUser, string dnParentOU,
                                        string oldSurName, string oldGivenName, string oldSignature,
                                        string newSurName, string newGivenName, string newSignature,
                                        string password,
                                        string company, string email,
                                        string country, bool accountEnabled, string description)
        {
            string myName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            // Both CNs are built by GetUserCN; the rename near the end runs only when these two
            // strings differ case-sensitively.
            string cnOld = GetUserCN(oldSurName, oldGivenName, oldSignature);
            string cnNew = GetUserCN(newSurName, newGivenName, newSignature);
            // The account name comes from the new signature, so changing the signature also
            // changes sAMAccountName.
            string sAMAccountName = GetSAMAccountName(newSignature);
            // Lowercased after the CN and the account name are derived, so only the display name,
            // userPrincipalName and error messages use the lowercase form.
            newSignature = newSignature.ToLower();

            LDAPOperations.userAccountControlAttr uac;
            string prop;
            DirectoryEntry de;

            if (deUser == null)
                CheckParent(dnParentOU, string.Empty);

            prop = "";

            // Checked before touching the directory, so a name that is too long fails without any
            // partial update.
            if (sAMAccountName.Length > 19)
                throw new ApplicationException(@"sAMAccountName too long (max 19 chars):" + sAMAccountName);

            try
            {
                if (deUser == null)
                {
                    de = new DirectoryEntry(LDAPUtils.AddLdapPrefix(cnOld + "," + dnParentOU));
                }
                else
                {
                    de = deUser;
                }

                // From here on the account changes step by step; if a later write throws, the
                // earlier writes are already committed.
                UpdatePropertyString(de, "company", company);
                UpdatePropertyString(de, "description", description);
                UpdatePropertyString(de, "displayName", GetUserDisplayName(newSurName, newGivenName, newSignature));
                UpdatePropertyString(de, "givenName", newGivenName);
                UpdatePropertyString(de, "mail", email.ToLower());

                prop = "sAMAccountName";
                UpdatePropertyString(de, "sAMAccountName", sAMAccountName);

                prop = "sn";
                UpdatePropertyString(de, "sn", newSurName);
                // Both account control values come from the enum at the end of the class;
                // accountEnabled only chooses between its enabled and disabled member.
                if (accountEnabled)
                {
                    uac = LDAPOperations.userAccountControlAttr.EnabledPwdNewerExpires;
                }
                else
                {
                    uac = LDAPOperations.userAccountControlAttr.DisabledPwdNewerExpires;
                }
                prop = "userAccountControl";
                UpdatePropertyInt(de, "userAccountControl", (int)uac);

                prop = "userPrincipalName";
                UpdatePropertyString(de, "userPrincipalName", newSignature);
                prop = "c";
                UpdatePropertyString(de, "c", country);

                prop = "lockoutTime";
                // Writing 0 to lockoutTime is the usual way to unlock an Active Directory account,
                // so every update here also releases a lockout.
                UpdatePropertyInt(de, "lockoutTime", 0);

                prop = "pw";
                // An empty password leaves the existing one unchanged. SetPassword prefixes its
                // own errors with "Set password. ", which the catch below recognises.
                if (password.Length > 0)
                    SetPassword(de, password);

                prop = "rename";
                // Rename runs after the attribute writes, so de still refers to the object under
                // its old CN while they are made.
                if (String.Compare(cnNew, cnOld, false) != 0)
                {
                    de.Rename(cnNew);
                }
                de.CommitChanges();
                return cnNew + "," + dnParentOU;
            }
            catch (Exception ex)
            {
                // Error text is sorted by prefix into a duplicate name, a password rule rejection
                // identified by SetPassword's prefix, and everything else; all three are rethrown
                // as ApplicationException without the original as inner exception.
                if (ex.Message.StartsWith("The object already exists"))
                    throw new ApplicationException(@"UpdateUser SAM account name or user object with same DN exist: " + prop + " " + ex.Message);
                if (ex.Message.StartsWith("Set password. The server is unwilling to process"))
                    throw new ApplicationException(@"UpdateUser Password policy violated by user: " + newSignature + " " + ex.Message);
                throw new ApplicationException(@"UpdateUser: " + newSignature + " " + prop + " " + ex.Message);
            }
        }

        //------------------------------------------------------------------------->
        public static DirectoryEntry CreateUser2(string dnParentOU,
                                        string surName, string givenName, string signature,
                                        string password,
                                        string company, string email,
                                        string country, bool accountEnabled, string description)
        {
            // The parent is checked first, so a missing OU fails with CheckParent's message before
            // anything is staged.
            CheckParent(dnParentOU, string.Empty);

            DirectoryEntry deParent, deChild;
            DirectoryEntries entries;

            // The CN is the signature with LDAPUtils.AddCNPrefix applied; no escaping is done
            // here.
            string cnUser = LDAPUtils.AddCNPrefix(signature);
            // The account name is derived before the signature is lowercased, so sAMAccountName
            // keeps the case of the signature.
            string sAMAccountName = GetSAMAccountName(signature);
            signature = signature.ToLower();

            LDAPOperations.userAccountControlAttr uac;
            string trace;
            string loggedOnUser;

            // The 19-character limit is checked before the parent entry is bound, so an overlong
            // name fails without creating anything.
            if (sAMAccountName.Length > 19)
                throw new ApplicationException(@"sAMAccountName too long (max 19 chars):" + sAMAccountName);

            try
            {
                // Get a DirectoryEntry object that contains the Active Directory object.
                deParent = new DirectoryEntry(LDAPUtils.AddLdapPrefix(dnParentOU));

                // Get the child object entries.
                entries = deParent.Children;

                // Staged only; the object appears on the server at the first CommitChanges.
                deChild = entries.Add(cnUser, schemaClassNameUser);

                AddPropertyString(deChild, "company", company);
                AddPropertyString(deChild, "description", description);
                AddPropertyString(deChild, "displayName", GetUserDisplayName(surName, givenName, signature));
                AddPropertyString(deChild, "givenName", givenName);
                AddPropertyString(deChild, "mail", email.ToLower());
                AddPropertyString(deChild, "sAMAccountName", sAMAccountName);
                AddPropertyString(deChild, "sn", surName);
                if (accountEnabled)
                {
                    uac = userAccountControlAttr.EnabledPwdNewerExpires;
                }
                else
                {
                    uac = userAccountControlAttr.DisabledPwdNewerExpires;
                }
                // Created disabled; enabled only once its password is set, below.
                deChild.Properties["userAccountControl"].Add((int)userAccountControlAttr.DisabledPwdNewerExpires);
                AddPropertyString(deChild, "userPrincipalName", signature);
                AddPropertyString(deChild, "c", country);

                // The first commit creates the account with the disabled value. SetPassword needs
                // the object to exist on the server, so it cannot run before this commit.
                deChild.CommitChanges();

                // If SetPassword or the flag update throws, the account committed above is not
                // removed here; it stays in the directory with the disabled value.
                try
                {
                    SetPassword(deChild, password);
                    // The requested value, enabled or disabled, replaces the initial one only
                    // after the password was set successfully.
                    UpdatePropertyInt(deChild, "userAccountControl", (int)uac);
                }
                catch (Exception ex)
                {
                    trace = ex.Message;
                    throw;
                }
                return deChild;
            }
            catch (Exception ex)
            {
                // Known server messages are matched exactly or by prefix and turned into
                // ApplicationExceptions; in the password case the original is not kept as inner
                // exception.
                if (ex.Message == "The object already exists.")
                    throw new ApplicationException(@"CreateUser: SAM account name or user object with same DN exist", ex);
                if (ex.Message == "A device attached to the system is not functioning.")
                    throw new ApplicationException(@"CreateUser: SAM account name with illegal characters", ex);
                if (ex.Message.StartsWith("Set password. The server is unwilling to process"))
                    throw new ApplicationException(@"CreateUser: Password policy violated by user: " + signature + " " + ex.Message);
                // Unclassified errors are wrapped with the parent DN, the lowercased signature and
                // the name of Thread.CurrentPrincipal, and the original is kept as inner
                // exception.
                loggedOnUser = Thread.CurrentPrincipal.Identity.Name;
                throw new ApplicationException("CreateUser: " + dnParentOU + ", signature: " + signature + ", impersonated user: " + loggedOnUser + " Message: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Derives the sAMAccountName. A value that Common.ValidateEmail accepts is cut to its
        /// first 19 characters and then has '@' replaced by '_'; other values go through
        /// StripSpecialCharacters. Example: an address with a 16-character local part keeps that
        /// part, the '@' and two host characters, and the '@' becomes '_'.
        /// </summary>
        private static string GetSAMAccountName(string signatureOrEMail)
        {
            bool isEmail = Common.ValidateEmail(signatureOrEMail);

            string sAMAccountName;

            if (isEmail)
            {
                // Truncation comes before the replacement, so any e-mail input meets the
                // 19-character limit that the callers check.
                if (signatureOrEMail.Length > 19)
                    sAMAccountName = signatureOrEMail.Substring(0, 19).Replace('@', '_');
                else
                    sAMAccountName = signatureOrEMail.Replace('@', '_');
            }
            else
            {
                // Non-e-mail signatures are not truncated here; the callers reject results longer
                // than 19 characters.
                sAMAccountName = StripSpecialCharacters(signatureOrEMail);
            }
            return sAMAccountName;
        }

        /// <summary>
        /// Creates the account through CreateUser2 and returns its DN string, built from GetUserCN
        /// and the parent DN.
        /// </summary>
        public static string CreateUser(string dnParentOU,
                                        string surName, string givenName, string signature,
                                        string password,
                                        string company, string email,
                                        string country, bool accountEnabled, string description)
        {
            bool isEmail = Common.ValidateEmail(signature);
            DirectoryEntry deChild = CreateUser2(dnParentOU, surName, givenName, signature,
                                        password,
                                        company, email,
                                        country, accountEnabled, description);
            return GetUserCN(surName, givenName, signature) + "," + dnParentOU;
        }

        //------------------------------------------------------------------------->
        private static void CheckParent(string dnParentOU, string message)
        {
            // Throws ApplicationException when dnParentOU is missing or cannot be checked; returns
            // normally only when DirectoryEntry.Exists is true.
            bool exists;
            string inLDAP;
            try
            {
                // Exists itself can throw, for example when the server cannot be reached; that
                // error is wrapped in a message saying the parent was not available.
                exists = DirectoryEntry.Exists(LDAPUtils.AddLdapPrefix(dnParentOU));
            }
            catch (Exception ex)
            {
                inLDAP = "CheckParent: Creation failed in LDAP, parent object not available: " + dnParentOU + " System error: " + ex.Message;
                throw new ApplicationException(inLDAP, ex);
            }
            if (!exists)
            {
                dnParentOU = dnParentOU.ToUpper();
                // The reported name is the upper-cased DN up to its first ",OU=". Example:
                // "OU=Sales,OU=Customers,DC=corp,DC=local" gives "OU=SALES".
                string organisation = dnParentOU.Substring(0, dnParentOU.IndexOf(@",OU="));
                if (message == null || message.Length == 0)
                    inLDAP = "Parent Organisational Unit (OU) does not exist in LDAP: " + organisation + ". You may create it by using \"Update\" button in Organisational Unit/General Page";
                else
                    inLDAP = message + organisation;

                throw new ApplicationException(inLDAP);
            }
        }

        /// <summary>
        /// Adds a value to an attribute being set for the first time, after removing trailing
        /// whitespace; a value that fails the length test is not added and the attribute stays
        /// unset.
        /// </summary>
        private static void AddPropertyString(DirectoryEntry entry, string propName, string propValue)
        {
            //Number of trailing spaces is important in the LDAP: add properties without trailing spaces
            string pv = propValue.TrimEnd();
            // Example: "Sales  " is stored as "Sales"; an empty string and "   " are skipped.
            if (pv.Length > 1)
            {
                entry.Properties[propName].Add(pv);
            }
        }

        /// <summary>
        /// Adds an integer value; UpdatePropertyInt uses it when the attribute is not yet present.
        /// </summary>
        private static void AddPropertyInt(DirectoryEntry entry, string propName, int propValue)
        {
            entry.Properties[propName].Add(propValue);
        }

        /// <summary>
        /// Sets, replaces or clears one string attribute depending on whether it is present and
        /// whether the trimmed value is empty, then commits the entry. Any failure is rethrown as
        /// ApplicationException naming the attribute and the value.
        /// </summary>
        private static void UpdatePropertyString(DirectoryEntry entry, string propName, string propValue)
        {
            try
            {
                string trace = string.Empty;
                string vx = propValue.Trim(); /* Needed for AD, because trailing space is significant */

                bool exists = false;

                // Contains reflects the property cache, so an attribute counts as present only
                // when the entry holds a value for it.
                if (entry.Properties.Contains(propName))
                    exists = true;

                // There are four cases: absent and non-empty adds; present and non-empty replaces;
                // present and empty clears; absent and empty changes nothing, though the commit
                // below still runs.
                if (!exists && vx.Length > 0)
                {
                    AddPropertyString(entry, propName, propValue);
                }
                else if (exists && vx.Length > 0)
                {
                    entry.Properties[propName].Value = propValue;
                }
                else if (exists && vx.Length < 1)
                {
                    entry.Properties[propName].Clear();
                }
                // Every call commits, so a series of calls, as in UpdateUser, writes to the server
                // once per attribute.
                entry.CommitChanges();
            }
            catch (Exception ex)
            {
                throw new ApplicationException("UpdatePropertyString propName" + propName + ", propValue: " + propValue + ex.Message);
            }
        }

        /// <summary>
        /// Adds the value when the attribute is absent, otherwise replaces it, then commits; unlike
        /// UpdatePropertyString there is no empty case, and exceptions are not wrapped.
        /// </summary>
        public static void UpdatePropertyInt(DirectoryEntry entry, string propName, int propValue)
        {
            bool exists = entry.Properties.Contains(propName);
            if (!exists)
            {
                AddPropertyInt(entry, propName, propValue);
            }
            else
            {
                entry.Properties[propName].Value = propValue;
            }
            entry.CommitChanges();
        }

        //------------------------------------------------------------------------->
        public static string GetUserDisplayName(string lastName, string firstName, string signature)
        {
            // Builds "Last, First" with trailing spaces trimmed: ("Last ", "First") gives "Last,
            // First". A null or empty last name gives just firstName, and a null last name with an
            // empty first name gives null.
            string cn = null;

            if (lastName != null)
                cn = lastName.TrimEnd();

            if (firstName != null && firstName.Length > 0)
            {
                if (cn != null && cn.Length > 0)
                    cn += ", " + firstName.TrimEnd();
                else
                    cn = firstName;
            }

            return cn;
        }

        //------------------------------------------------------------------------->
        public static string GetUserCN(string lastName, string firstName, string signature)
        {
            bool isEmail = Common.ValidateEmail(signature);
            string cnUser;

            if (isEmail)
                cnUser = LDAPUtils.AddCNPrefix(signature);
            else
                cnUser = LDAPUtils.AddCNPrefix(signature);

            return cnUser;
        }

        //------------------------------------------------------------------------->
        public static string GetGroupCN(string name, string alias, string groupPostFix)
        {
            // Builds the CN from alias and postfix; for example alias "SALES" with postfix "_RW"
            // gives LDAPUtils.AddCNPrefix("SALES_RW").
            string cnName = LDAPUtils.AddCNPrefix(alias + groupPostFix);
            return cnName;
        }

        /// <summary>
        /// Builds a display name of at most 64 characters. With an alias, the name is cut so that
        /// name, ", " and alias fit in 57 characters; for example "Sales Department" with "SD"
        /// gives "Sales Department, SD". Without a name the alias alone is used, and without an
        /// alias the trimmed name.
        /// </summary>
        public static string GetGroupName(string name, string alias)
        {
            string aliasx = alias.Trim();
            string namex = name.Trim();

            if (aliasx.Length > 0)
            {
                if (namex.Length > 0)
                {
                    namex = namex.Substring(0, Math.Min(namex.Length, 55 - aliasx.Length)) + ", " + aliasx;
                }
                else
                {
                    namex = aliasx;
                }
            }

            // Final cap: a result longer than 64 characters, which only the alias-only or
            // name-only case can produce, is cut to 64.
            return namex.Substring(0, Math.Min(64, namex.Length));
        }

        //------------------------------------------------------------------------->
        // http://www.codeproject.com/kb/system/ManageActiveDirectory.aspx

        private static StringCollection ListClassOfContainer(string distinguishedName, string ADClass)
        {
            // Returns the ADsPath of each direct child of distinguishedName whose SchemaClassName
            // equals ADClass exactly, case included.
            DirectoryEntry dirEntry;
            StringCollection dns = new StringCollection();

            // Get the entry object based on the specified path
            dirEntry = new DirectoryEntry(LDAPUtils.AddLdapPrefix(distinguishedName));
            
            // Iterate through the child entries, and then add the path of each entry
            // of the requested class to our collection.
            string trace;
            // Children enumerates only one level below the container, so grandchildren are not
            // visited.
            foreach (DirectoryEntry obj in dirEntry.Children)
            {
                trace = obj.SchemaClassName;
                if (trace.Equals(ADClass))
                {
                    dns.Add(obj.Path);
                }
            }

            return dns;
        }

        public static StringCollection ListGroupsOfContainer(string distinguishedName)
        {
            return ListClassOfContainer(LDAPUtils.AddLdapPrefix(distinguishedName), schemaClassNameGroup);
        }

        /// <summary>
        /// ldapPath is passed through unchanged, and ListClassOfContainer applies
        /// LDAPUtils.AddLdapPrefix to it.
        /// </summary>
        public static StringCollection ListUsersOfContainer(string ldapPath)
        {
            return ListClassOfContainer(ldapPath, schemaClassNameUser);
        }

        //------------------------------------------------------------------------->
        public static void AddMembers(string dnGroup, StringCollection dnMembers)
        {
            // Adds every given DN to the group's member attribute in one commit. The group must
            // first bind through VerifyLdapEntry, and any failure is rethrown as
            // ApplicationException without inner exception.
            string member = null;

            try
            {
                DirectoryEntry deMember;
                DirectoryEntry de = VerifyLdapEntry(dnGroup);
                if (de != null)
                    deMember = new DirectoryEntry(LDAPUtils.AddLdapPrefix(dnGroup));
                else
                    throw new ApplicationException("Group object not found in LDAP");

                String[] res = new String[dnMembers.Count];
                dnMembers.CopyTo(res, 0);
                // The StringCollection is copied to an array because AddRange on the property
                // value collection takes an array.
                deMember.Properties["member"].AddRange(res);
                deMember.CommitChanges();
            }
            catch (Exception ex)
            {
                throw new ApplicationException("AddMembers: " + ex.Message + ", member: " + member);
            }
        }

        //------------------------------------------------------------------------->
        public static void AddMember(string dnGroup, string dnMember)
        {
            // Adds one member DN to the group at dnGroup after CheckParent confirms that the group
            // exists. Errors, including those from CheckParent, are rethrown as
            // ApplicationException with the group and member in the text.
            BxAssert.ArgStringLength(dnGroup, 1, "dnGroup");
            BxAssert.ArgStringLength(dnMember, 1, "dnMember");

            try
            {
                CheckParent(dnGroup, "Creation of relation failed in LDAP, group not available: ");
                string path = LDAPUtils.AddLdapPrefix(dnGroup);
                DirectoryEntry deMember = new DirectoryEntry(LDAPUtils.AddLdapPrefix(dnGroup));

                deMember.Properties["member"].Add(dnMember);
                deMember.CommitChanges();
            }
            catch (Exception ex)
            {
                throw new ApplicationException(@"AddMember failed for group: " + dnGroup + @", member: " + dnMember + ex.Message);
            }
        }


        /// <summary>
        /// Adds deMember.Path to the group's member attribute and commits on the group entry.
        /// </summary>
        public static void AddMember(DirectoryEntry deGroup, DirectoryEntry deMember)
        {
            BxAssert.ArgNotNull(deGroup, "deGroup");
            BxAssert.ArgNotNull(deMember, "deMember");

            try
            {
                deGroup.Properties["member"].Add(deMember.Path);
                deGroup.CommitChanges();
            }
            catch (Exception ex)
            {
                throw new ApplicationException(@"AddMember failed for group: " + deGroup.Name + @", member: " + deMember.Path + ex.Message);
            }
        }


        /// <summary>
        /// Removes dnMember from the group's member attribute, matching it case-insensitively when
        /// no exact value exists. A missing group or a server refusal ends the call silently; other
        /// errors propagate.
        /// </summary>
        public static void RemoveMember(string dnGroup, string dnMember)
        {
            BxAssert.ArgStringLength(dnGroup, 1, "dnGroup");
            BxAssert.ArgStringLength(dnMember, 1, "dnMember");

            try
            {
                DirectoryEntry de = new DirectoryEntry(LDAPUtils.AddLdapPrefix(dnGroup));
                string grp = de.Name;

                bool found = false;

                // Contains compares values exactly, so a DN that differs only in case goes through
                // the scan below.
                if (!de.Properties["member"].Contains(dnMember))
                {
                    String memberList = "Members:";
                    foreach (Object m in de.Properties["member"])
                    {
                        if (m is String)
                        {
                            string dnMemberOld = (string)m;
                            if (string.Compare(dnMemberOld, dnMember, true) == 0)
                            {
                                // The stored spelling replaces the argument because Remove below
                                // needs the value exactly as it is held. Example: "cn=user1,ou=x"
                                // matches the stored "CN=user1,OU=x", which is then removed.
                                dnMember = dnMemberOld;
                                found = true;
                                break;
                            }
                            memberList += Environment.NewLine + dnMemberOld;
                        }
                    }
                    // The message lists the members seen before a match; when nothing matches,
                    // that is every string member.
                    if (!found)
                        throw new ApplicationException("The member " + dnMember + " was not found in the group " + dnGroup + " Current members: " + memberList);
                }
                de.Properties["member"].Remove(dnMember);
                de.CommitChanges();
            }
            catch (Exception ex)
            {
                // These comparisons are exact apart from case, and the first one has no trailing
                // period. The not-found ApplicationException thrown above matches neither and is
                // rethrown.
                if (string.Compare(ex.Message, @"There is no such object on the server", true) == 0) return;
                if (string.Compare(ex.Message, @"The server is unwilling to process the request.", true) == 0) return;
                throw;
            }
        }

        /// <summary>
        /// Returns the number of values in the group's member attribute as loaded into the entry's
        /// property cache.
        /// </summary>
        public static int CountMembers(string dnGroup)
        {
            BxAssert.ArgStringLength(dnGroup, 1, "dnGroup");

            DirectoryEntry de = new DirectoryEntry(LDAPUtils.AddLdapPrefix(dnGroup));

            int maxi = de.Properties["member"].Count;

            return maxi;
        }

        //------------------------------------------------------------------------->
        // http://www.codeproject.com/kb/system/ManageActiveDirectory.aspx#setpassword
        public static void SetPassword(DirectoryEntry userEntry, string password)
        {
            // Sets a new password without the old one through the ADSI SetPassword method, then
            // commits. Errors are rethrown as ApplicationException whose message starts with "Set
            // password. ", which callers use to spot rejections by password rules.
            object[] setPasswordParams;

            setPasswordParams = new object[] { password };

            try
            {
                userEntry.Invoke("SetPassword", setPasswordParams);
                userEntry.CommitChanges();
            }
            catch (Exception ex)
            {
                // The inner exception's message is preferred because Invoke wraps errors from the
                // ADSI call in a TargetInvocationException whose own message is generic.
                throw new ApplicationException("Set password. " + (ex.InnerException != null ? ex.InnerException.Message : ex.Message));
            }
        }

        /// <summary>
        /// Finds the account by sAMAccountName under the path from
        /// LDAPUtils.GetLDAPConnectionString and sets its password.
        /// </summary>
        public static void SetPassword(string userName, string password)
        {
            string ldapPath = LDAPUtils.GetLDAPConnectionString();
            DirectoryEntry df = FindBySAMAccountName(ldapPath, userName);
            try
            {
                // When the search found nothing, df is null and reading Name throws; the catch
                // turns this into a user-not-found message. A bind failure on a found entry also
                // ends up there.
                string dn = df.Name;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                msg = "User Not found in LDAP: " + userName + ". You may try to use \"Update\" button.";
                throw new ApplicationException(msg);
            }            
            SetPassword(df, password);
        }

        //------------------------------------------------------------------------->

        public static string EscapeLdapName(string name)
        {
            // Escapes a value for use in an RDN: each of , \ # / " ; gets a backslash in front,
            // and & is doubled. Example: "R&D, North" gives "R&&D\, North". Because myName starts
            // as null, an empty input returns null.
            string myName = null;

            foreach (char c in name)
            {
                switch (c)
                {
                    case ',': // LDAP schema escape characters:
                    case '\\':
                    case '#':
                    case '/':
                    case '"':
                    case ';':
                        myName += "\\" + c;
                        break;
                    case '&':
                        myName += "&&";
                        break;
                    default:
                        myName += c;
                        break;
                }
            }

            return myName;
        }

        /// <summary>
        /// Drops the characters that EscapeLdapName escapes or doubles and keeps the rest in order;
        /// for example "R&amp;D, Inc." gives "RD Inc.". An empty input, or one made only of these
        /// characters, returns null.
        /// </summary>
        public static string StripSpecialCharacters(string name)
        {
            string myName = null;

            foreach (char c in name)
            {
                switch (c)
                {
                    case ',': // LDAP schema escape characters:
                    case '\\':
                    case '#':
                    case '/':
                    case '"':
                    case ';':
                        break;
                    case '&':
                        break;
                    default:
                        myName += c;
                        break;
                }
            }

            return myName;
        }

        /// <summary>
        /// Escapes less than EscapeLdapName: only comma and double quote get a backslash, and &amp;
        /// is doubled; for example "A,B&amp;C" gives "A\,B&amp;&amp;C". An empty input returns
        /// null.
        /// </summary>
        public static string EscapeCommaEtc(string name)
        {
            string myName = null;
            foreach (char c in name)
            {
                switch (c)
                {
                    case ',':
                    case '"':
                        myName += "\\" + c;
                        break;
                    case '&':
                        myName += "&&";
                        break;
                    default:
                        myName += c;
                        break;
                }
            }
            return myName;
        }

        /// <summary>
        /// Replaces each backslash-slash pair with a single slash and copies every other character.
        /// Example: "a\/b" gives "a/b", and "a\/" gives "a/".
        /// </summary>
        public static string StripBackSlashSlash(string name)
        {
            string myName = null;
            bool skipNext = false;

            // The loop stops one character before the end because it looks at pairs; the last
            // character is appended after the loop.
            for (int i = 0; i < name.Length - 1; i++)
            {
                // skipNext makes the next pass drop the slash of the pair just handled.
                if (name.Substring(i, 2) == "\\/")
                {
                    myName += "/";
                    skipNext = true;
                }
                else if (skipNext)
                    skipNext = false;
                else
                    myName += name[i];
            }
            // If the last pair was backslash-slash, its slash has already been emitted, so the
            // final character must not be added again.
            if (!skipNext)
                myName += name[name.Length - 1];
            return myName;
        }

        /// <summary>
        /// Builds an OU DN from the escaped alias, the intermediate RDN path and the domain
        /// components. For example ("Sales, North", "OU=Customers", "DC=corp,DC=local") gives
        /// "OU=Sales\, North,OU=Customers,DC=corp,DC=local". rdnOU and dcPath are inserted as
        /// given.
        /// </summary>
        public static string GetDistinguishedNameOU(string orgUnitAlias, string rdnOU, string dcPath)
        {
            BxAssert.ArgStringLength(orgUnitAlias, 1, "GetDistinguishedNameOU: orgUnitAlias");
            BxAssert.ArgStringLength(rdnOU, 1, "GetDistinguishedNameOU: rdnNameOU");
            BxAssert.ArgStringLength(dcPath, 1, "GetDistinguishedNameOU: dcPath");

            string orgUnitName = EscapeLdapName(orgUnitAlias);     

            return @"OU=" + orgUnitName + @"," + 
                rdnOU + @"," + dcPath;
        }

        /// <summary>
        /// Uses the same layout as GetDistinguishedNameOU, but with the CN prefix and without
        /// escaping the service name.
        /// </summary>
        public static string GetDistinguishedNameService(String serviceName, string rdnOU, string dcPath)
        {
            BxAssert.ArgStringLength(serviceName, 1, "GetDistinguishedNameService: serviceName");      
            BxAssert.ArgStringLength(rdnOU, 1, "GetDistinguishedNameService: rdnOU");
            BxAssert.ArgStringLength(dcPath, 1, "GetDistinguishedNameService: dcPath");

            return LDAPUtils.AddCNPrefix(serviceName) + @"," + rdnOU + @"," + dcPath;
        }

        ///////////////////////////////////////////////////////////////////////
        /// 
        /// http://msdn.microsoft.com/en-us/library/ms680832(VS.85).aspx
        /// 
        /// http://www.codeproject.com/kb/system/everythingInAD.aspx#UPA
        /// http://support.microsoft.com/default.aspx?scid=kb%3Ben-us%3B305144
        /// http://support.microsoft.com/kb/305144^
        /// 
        public enum userAccountControlAttr
        {
            /// <summary>
            /// CreateUser2 and UpdateUser cast these values to int and write them to
            /// userAccountControl.
            /// </summary>
            Enabled = 0x200, // Enabled
            Disabled = 0x202, // Disabled
            EnabledPwdNewerExpires = 0x10200, // Enabled, Password not expires
            DisabledPwdNewerExpires = 0x10202, // Disabled, Password not expires
            EnabledSensitiveNotForDelegation = 0x100220,
            DisabledSensitiveNotForDelegation = 0x100222,
        }
    }
}
