/*
 * Provides the ISecurity and ISecurityAuth user operations on top of SecurityBFInternal, relying
 * on its transactions, data facade and crypto settings (Mode, IV, Key, PasswordStrength).
 * Operations that write data, namely the password change and session creation, run between
 * StartTransaction and CommitTransaction; any exception rolls back and is rethrown. Every login
 * goes through LogOnInternal, and the session variants then record a session with
 * AuthProviderEnum.DB keyed by the user's C_OID. Lookups strip the domain from the user name
 * before calling the data facade. ValidateUserFromSession turns a session id back into a user name
 * and reuses ValidateUser.
 */
using System;
using System.Security.Principal;
using System.Runtime.InteropServices;
using GALDALOR.BRIX.Security.Internal;

namespace GALDALOR.BRIX.Security
{
    public class SecurityBF : SecurityBFInternal, ISecurity, GALDALOR.BRIX.Basis.ISecurityAuth
    {
        #region Constructors

        /// <summary>
        /// All settings come from the base class here; the longer overloads pass them explicitly,
        /// and the overloads without an internal domain alias pass a fixed alias.
        /// </summary>
        public SecurityBF(IPrincipal principal) : base(principal)
        {
        }

        /// <summary>
        /// Unnecessary overload of the constructor, provides primarily for backward compatibility.
        /// </summary>
        public SecurityBF(IPrincipal principal, string dbProvider, string connectionString, string mode, string initializationVector, string encryptionKey, int minRequiredPasswordLength, int minRequiredNonalphanumericCharacters, string passwordStrengthRegularExpression, string signatureStrengthRegularExpression, string aliasStrengthRegularExpression, bool submitInLDAP, bool connectToLDAP, string internalDomainAlias)
            : base(principal, dbProvider, connectionString, mode, initializationVector, encryptionKey, minRequiredPasswordLength, minRequiredNonalphanumericCharacters, passwordStrengthRegularExpression, signatureStrengthRegularExpression, aliasStrengthRegularExpression, submitInLDAP, connectToLDAP, internalDomainAlias)
        {
        }

        /// <summary>
        /// Unnecessary overload of the constructor, provides primarily for backward compatibility.
        /// </summary>
	    public SecurityBF(IPrincipal principal, string dbProvider, string connectionString, string mode, string initializationVector, string encryptionKey, int minRequiredPasswordLength, int minRequiredNonalphanumericCharacters, string passwordStrengthRegularExpression, string signatureStrengthRegularExpression, bool submitInLDAP, bool connectToLDAP, string internalDomainAlias)
            : base(principal, dbProvider, connectionString, mode, initializationVector, encryptionKey, minRequiredPasswordLength, minRequiredNonalphanumericCharacters, passwordStrengthRegularExpression, signatureStrengthRegularExpression, submitInLDAP, connectToLDAP, internalDomainAlias)
	    {
	    }

        /// <summary>
        /// Unnecessary overload of the constructor, provides primarily for backward compatibility.
        /// </summary>
        public SecurityBF(IPrincipal principal, string dbProvider, string connectionString, string mode, string initializationVector, string encryptionKey, int minRequiredPasswordLength, int minRequiredNonalphanumericCharacters, string passwordStrengthRegularExpression, string signatureStrengthRegularExpression, string aliasStrengthRegularExpression, bool submitInLDAP, bool connectToLDAP)
            : base(principal, dbProvider, connectionString, mode, initializationVector, encryptionKey, minRequiredPasswordLength, minRequiredNonalphanumericCharacters, passwordStrengthRegularExpression, signatureStrengthRegularExpression, aliasStrengthRegularExpression, submitInLDAP, connectToLDAP, "MELVENIX")
        {
        }

        /// <summary>
        /// Unnecessary overload of the constructor, provides primarily for backward compatibility.
        /// </summary>
	    public SecurityBF(IPrincipal principal, string dbProvider, string connectionString, string mode, string initializationVector, string encryptionKey, int minRequiredPasswordLength, int minRequiredNonalphanumericCharacters, string passwordStrengthRegularExpression, string signatureStrengthRegularExpression, bool submitInLDAP, bool connectToLDAP)
            : base(principal, dbProvider, connectionString, mode, initializationVector, encryptionKey, minRequiredPasswordLength, minRequiredNonalphanumericCharacters, passwordStrengthRegularExpression, signatureStrengthRegularExpression, submitInLDAP, connectToLDAP, "MELVENIX")
	    {
	    }

	    #endregion

        #region ISecurityAuth Members

        /// <summary>
        /// This method is provided for backward compatibility only.
        /// </summary>
        /// <remarks>
        /// Use SetPassword instead.
        /// </remarks>
        [Obsolete("This method should not be used, use SetPassword instead.")]
        public void ChangePassword(string userName, string domainAlias, string oldPassword, string newPassword, bool encrypt)
        {
            // the encrypt parameter is ignored

            // Validate the new password
            if (!Common.ValidatePassword(newPassword, userName, PasswordStrength))
                throw new Exception("The new password was invalid for user: " + userName);
            
            // The new password is validated before this point, so an invalid one throws without
            // opening a transaction.
            StartTransaction();
            try
            {
                DSSecurity security = GetUserByDomainAndSignature(userName, domainAlias, false);

                // This throw sits inside the try, so an unknown user still rolls the transaction
                // back before the exception leaves.
                if (security.CUserTable.Rows.Count == 0)
                    throw new Exception("User not found - username: " + userName);

                DSSecurity.CUser user = (DSSecurity.CUser)security.CUserTable.Rows[0];
                DSSecurity.COrgUnit orgUnit = user.rCInOU;

                // Validate the old password -- either as plain text, or encrypted
                if (!Common.ComparePasswords(user.mPassword, oldPassword, Mode, IV, Key))
                {
                    // This is reached only when the encrypted comparison fails; an exact
                    // plain-text match is then still accepted, so a stored password that was never
                    // encrypted can be changed too.
                    if (user.mPassword != oldPassword)
                        throw new Exception("The old password was invalid for user: " + userName);
                }

                // The new password is always stored encrypted with the instance's Mode, IV and
                // Key, whatever the encrypt argument says.
                string encryptedPassword = Common.GetEncryptedPassword(newPassword, Mode, IV, Key);

                user.mPassword = encryptedPassword;
                user.mMustChangePassword = false;
                // The expiry is set two months ahead (a change made on the 15th of one month
                // expires on the 15th two months later), while mPasswordNeverExpires is set to
                // true in the same step.
                user.mPasswordExpires = DateTime.Now.AddMonths(2);
                user.mPasswordNeverExpires = true;

                // The row edits above reach the store only here, and they become final only at
                // CommitTransaction; a throw from either call goes to the rollback.
                SecurityDataFacade.CommitChanges(security);

                CommitTransaction();
            }
            catch (Exception)
            {
                RollbackTransaction();

                throw;
            }
        }
                
        /// <summary>
        /// Opens no transaction and creates no session; the result is true exactly when
        /// LogOnInternal returns a user.
        /// </summary>
        public bool LogIn(string userName, string password)
        {
            DSSecurity.CUser user = LogOnInternal(userName, password);

            if (user == null)
                return false;

            return true;
        }

        public bool LogInWithSession(string userName, string password, out Guid sessionId)
        {
            // Set before anything else, so a failed login returns false with an empty id.
            sessionId = Guid.Empty;

            DSSecurity.CUser user = null;
            bool loggedIn = false;

            // A single transaction covers both the credential check and the session insert; it is
            // committed even when the login fails and no session is written.
            StartTransaction();

            try
            {
                user = LogOnInternal(userName, password);
                if (user == null)
                    loggedIn = false;
                else
                {
                    loggedIn = true;
                    // The user's C_OID, in string form, is what ties the new session to the user
                    // row.
                    sessionId = SecurityDataFacade.CreateSessionForUser(userName, GALDALOR.BRIX.Security.Internal.AuthProviderEnum.DB, user.C_OID.ToString());
                }

                CommitTransaction();
            }
            catch (Exception)
            {
                RollbackTransaction();
                throw;
            }

            return loggedIn;
        }

        /// <summary>
        /// Works like LogInWithSession, except that the caller supplies the session id and it is
        /// passed to CreateFixedSessionForUser rather than generated.
        /// </summary>
        public bool LogInWithFixedSession(string userName, string password, Guid sessionId)
        {
            DSSecurity.CUser user = null;
            bool loggedIn = false;

            StartTransaction();

            try
            {
                user = LogOnInternal(userName, password);
                if (user == null)
                    loggedIn = false;
                else
                {
                    loggedIn = true;
                    SecurityDataFacade.CreateFixedSessionForUser(userName, GALDALOR.BRIX.Security.Internal.AuthProviderEnum.DB, user.C_OID.ToString(), sessionId);
                }

                CommitTransaction();
            }
            catch (Exception)
            {
                RollbackTransaction();
                throw;
            }

            return loggedIn;
        }

        /// <remarks>
        /// ISSUE:	GetUser methods returns NAME and not SAM-ACCOUNT as the 1st param.
        /// ACTION:	make sure application is using it with userName##
        /// </remarks>
        [Obsolete] //This method has been deprecated, use LogInWithSession now
        public GALDALOR.BRIX.Basis.UserInfo ValidateUser(string userName)
        {
			string userNameWithoutDomain = Common.GetUserNameWithoutDomain(userName);
			// The domain-stripped name is the only search value given to GetUser, so the domain in
			// userName plays no part in the lookup.
			DSSecurity security = SecurityDataFacade.GetUser(Guid.Empty, null, null, userNameWithoutDomain, null, false);

			if (security.CUserTable.Rows.Count == 0)
				return null;

			DSSecurity.CUser user = (DSSecurity.CUser)security.CUserTable.Rows[0];
            // An inactive user gets the same null result as an unknown one.
            if (!user.mActive)
                return null;

			GALDALOR.BRIX.Basis.UserInfo userInfo = new GALDALOR.BRIX.Basis.UserInfo();
			// UserName keeps the caller's input, including any domain, and FullName puts the last
			// name first, so "John" "Smith" becomes "Smith John".
			userInfo.UserName = userName;
			userInfo.FullName = user.mLastName + " " + user.mFirstName;
			userInfo.UserDomainName = user.mDomainAlias;
			return userInfo;
        }

        /// <summary>
        /// The user of a session made by LogInWithSession, read as ValidateUser reads it; an
        /// unknown session fails in CheckSession.
        /// </summary>
        public GALDALOR.BRIX.Basis.UserInfo ValidateUserFromSession(Guid sessionId)
        {
            string userName = SecurityDataFacade.CheckSession(sessionId);
#pragma warning disable 612
            // Warning 612 is the obsolete-member warning; it is turned off only around this call
            // to ValidateUser.
            return ValidateUser(userName);
#pragma warning restore 612
        }

        /// <summary>
        /// This method is provided for backward compatibility only.
        /// </summary>
        [Obsolete("This method should not be used, use HasAccessToService instead.")]
        public bool IsInRole(string userName, string roleAlias)
        {
			string userNameWithoutDomain = Common.GetUserNameWithoutDomain(userName);
            // The role alias goes through Common.NormalizeString, whereas HasAccessToService only
            // upper-cases its service alias.
            roleAlias = Common.NormalizeString(roleAlias);
			return SecurityDataFacade.IsUserInRole(System.Guid.Empty, userNameWithoutDomain, System.Guid.Empty, roleAlias);
        }

        public bool HasAccessToService(string userName, string serviceAlias)
        {
            string userNameWithoutDomain = Common.GetUserNameWithoutDomain(userName);
            // Only upper-casing is applied here, which differs from the NormalizeString step that
            // IsService uses on the same kind of alias.
            serviceAlias = serviceAlias.ToUpper();
			return SecurityDataFacade.HasUserAccessToService(Guid.Empty, userNameWithoutDomain, Guid.Empty, serviceAlias);
        }

        public bool IsService(string serviceAlias)
        {
            serviceAlias = Common.NormalizeString(serviceAlias);
            DSSecurity security = SecurityDataFacade.GetService(Guid.Empty, serviceAlias);

            // The service exists when GetService returns at least one row for the normalized
            // alias.
            bool exists = security.CServiceTable.Rows.Count > 0;

            return exists;
        }
        #endregion
    }
}
