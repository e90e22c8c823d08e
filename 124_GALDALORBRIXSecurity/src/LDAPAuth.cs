namespace GALDALOR.BRIX.Security {
  using System;
  using System.DirectoryServices;
  using System.Security.Principal;

  using GALDALOR.BRIX.Security.Internal.Impersonate;
  using GALDALOR.BRIX.Security.LDAP;
  using GALDALOR.BRIX.Basis;
  using GALDALOR.BRIX.Security.Internal;

  public class LDAPAuth : ISecurityAuth {

    #region ISecurityAuth Members

    public const string GroupPostFix = "Group";
    public const string RolePostFix = "Role";
    public const string ServicePostFix = "Service";

    public Security.Internal.ISecurity SecurityFacade {
      get { return _session; }
      set { _session = value; }
    }

    public void ChangePassword(string userName, string domain, string oldPassword, string newPassword, bool encrypt) {
      string cs = GetLDAPConnectionString();
      LDAPOperations.ChangePassword(cs, userName, oldPassword, newPassword);
    }

    public bool LogIn(string userName, string password) {
      // A backslash selects the Windows path. For "CORP\alice", "CORP" and "alice" go as the first
      // two arguments, and any non-zero handle counts as success. In "a\b\c", the "c" part is
      // ignored.
      if (userName.IndexOf('\\') >= 0) {
        string[] sp = userName.Split("\\".ToCharArray());
        IntPtr x = ImpersonateUser.LogOn(sp[0], sp[1], password);
        return x != IntPtr.Zero;
      } else {
        string cs = GetLDAPConnectionString();
        bool ret = LDAPOperations.LogOn(cs, userName, password);
        if (ret == false) return false;
        return true;
      }
    }

    public bool LogInWithSession(string userName, string password, out Guid sessionId) {
      // The out value stays Guid.Empty when the login fails, so callers can tell that no session
      // was made.
      sessionId = Guid.Empty;
      bool logInResult = LogIn(userName, password);
      if (!logInResult) return false;
      else {
        sessionId = _session.CreateSessionForUser(userName, Security.Internal.AuthProviderEnum.LDAP, null);
        return true;
      }
    }

    public bool LogInWithFixedSession(string userName, string password, Guid sessionId) {
      bool logInResult = LogIn(userName, password);
      if (!logInResult) return false;
      else {
        _session.CreateFixedSessionForUser(userName, Security.Internal.AuthProviderEnum.LDAP, null, sessionId);
        return true;
      }
    }

    /// <summary>
    /// This provider returns null for both user lookups.
    /// </summary>
    public UserInfo ValidateUser(string userName) { return ( null ); }
    public UserInfo ValidateUserFromSession(Guid sessionId ) { return (null); }

    public bool IsInRole(string userName, string roleAlias) {
      string cs = GetLDAPConnectionString();
      // The suffixed group is checked first, then the bare alias: for "Admin", "AdminRole" and
      // then "Admin".
      bool res = LDAPOperations.IsUserMember(cs, userName, roleAlias + RolePostFix);
      if (!res) res = LDAPOperations.IsUserMember(cs, userName, roleAlias);
      return res;
    }

    public bool HasAccessToService(string userName, string serviceAlias) {
      string cs = GetLDAPConnectionString();
      // This is the same two-step check as IsInRole, with "Service" as the suffix.
      bool res = LDAPOperations.IsUserMember(cs, userName, serviceAlias + ServicePostFix);
      if (!res) res = LDAPOperations.IsUserMember(cs, userName, serviceAlias);
      return res;
    }

    public bool IsService(string serviceAlias) { return (false); }

    #endregion

    private static string GetLDAPConnectionString() {
      string retval = BxContext.GetStringValueFromAppSettings("LDAPConnectionString", "");
      // A non-empty app setting wins, and the registry is not read.
      if (retval.Length > 0) return retval;

      Microsoft.Win32.RegistryKey rk = null;
      try {
        rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\MELVENIX\Applications\BRIX");
        // If the key is missing it is created empty, and the empty string is returned.
        if (rk == null) rk = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\MELVENIX\Applications\BRIX");
        else {
          object o = rk.GetValue("LDAPConnectionString");
          if (o != null) retval = o.ToString();
        }
      } catch (Exception e) {
        // Any registry error is wrapped, so callers see a single exception type.
        throw new Exception("Could not access the registry", e);
      } finally {
        if (rk != null) rk.Close();
      }

      return retval;
    }

    private Security.Internal.ISecurity _session = null;
  }
}
