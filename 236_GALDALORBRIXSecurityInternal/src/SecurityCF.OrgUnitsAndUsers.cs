using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Security.Internal
{
  /// <summary>
  /// Client facade for the Security. This class implements the Security interface and replaces
  /// the SecurityBF when invoked from a remote client. An instance of this class can be obtained
  /// using the <see cref="GALDALOR.BRIX.Basis.LookupService">lookup service</see> or using the online factory.
  /// </summary>
  /// <returns>ClientFacade object for Security</returns>
  public partial class SecurityCF : ClientFacadeBase, ISecurity, ISecurityAuth
  {

    #region ISecurity methods

    /// <summary>
    /// Returns the organization unit with the given ID. If the ou was not found, an 
    /// empty dataset with the same structure as SecurityDS will be returned.
    /// </summary>
    public virtual DSSecurity GetOrgUnit(Guid ouId, bool includeGroups, bool includeUsers)
    {
      // The trace prefix is built before the try block, so if building it throws, nothing is
      // logged, the cursor is untouched and the exception reaches the caller directly. Every
      // method in this class follows this same pattern, so a change to the pattern belongs in all
      // of them.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnit");
      // The start time is taken before the ticket handling, so the logged duration covers
      // GetLatestTicket and SetLatestTicket as well as the back-end call. DateTime.Now is local
      // wall-clock time, so a clock adjustment during a call shows up in the logged span.
      DateTime start = DateTime.Now;
      // The cursor is saved only to put it back afterwards. If Cursor.Current is null, the wait
      // cursor is never shown and the finally block restores nothing, so both checks must stay in
      // step.
      Cursor currentCursor = Cursor.Current;
      // The wait cursor is set before the try block. This way the finally block only ever restores
      // a cursor that this method actually replaced.
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        // GetLatestTicket runs before every back-end call. Moving it after the call, or dropping
        // it, would send the request without the ticket step this facade performs on every call.
        GetLatestTicket();
        // The dataset from the back end is returned as is, with no null check and no copy. Per the
        // summary, a missing unit comes back as an empty dataset rather than null.
        DSSecurity results = _security.GetOrgUnit(ouId, includeGroups, includeUsers);
        // SetLatestTicket sits after the call inside the try block, so it is skipped whenever the
        // back-end call throws.
        SetLatestTicket();
        // The duration is logged only on success. Failures go through LogException instead, so
        // slow failing calls leave no timing entry.
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        // The empty string is passed as the extra message argument. The exception is logged here
        // and then rethrown, so callers that also log it will record it twice.
        LogException(tracePrefix, "", e, _traceSwitch, true);
        // A bare throw rethrows the same exception object with its original stack trace. Writing
        // "throw e;" instead would reset the trace to this line.
        throw;
      }
      finally
      {
        // This restores the cursor saved on entry on every path, both return and throw. It is
        // guarded by the same null check that decided whether the wait cursor was set.
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns the organization unit with the given alias and domain alias. If the ou was not found, an 
    /// empty dataset with the same structure as SecurityDS will be returned.
    /// </summary>
    public virtual DSSecurity GetOrgUnitByAlias(string ouAlias, string domainAlias, bool includeGroups, bool includeUsers)
    {
      // Lookup by alias takes both the unit alias and the domain alias. Both are passed on
      // unchanged, with no null or empty check on this side.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitByAlias");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        // Any check of the alias strings happens on the far side of this call. A null alias
        // reaches _security as null.
        DSSecurity results = _security.GetOrgUnitByAlias(ouAlias, domainAlias, includeGroups, includeUsers);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all organization units that are linked to a specified role. If includeRole is true, 
    /// it will also return the linked roles
    /// </summary>
    /// <exception cref="BFCouldNotGetCacheValueException">there is a problem with the cache provider configuration</exception>
    public virtual DSSecurity GetOrgUnitsForRole(Guid roleId, bool includeRole)
    {
      // The documented cache exception is not caught specially. It is logged and rethrown like any
      // other exception.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitsForRole");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        // When includeRole is true, the linked roles are also included in the returned dataset.
        DSSecurity results = _security.GetOrgUnitsForRole(roleId, includeRole);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all organization units that are linked to a specified orgunit category. If includeRelatedConcepts is true, 
    /// it will also return the linked concepts
    /// </summary>
    /// <exception cref="BFCouldNotGetCacheValueException">there is a problem with the cache provider configuration</exception>
    public virtual DSSecurity GetOrgUnitsForOrgUnitCategory(Guid catId, bool includeRelatedConcepts)
    {
      // Forwards the category id and the related-concepts flag unchanged to the back end.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitsForOrgUnitCategory");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitsForOrgUnitCategory(catId, includeRelatedConcepts);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all organization units that are linked to a specified orgunit category identified by its alias.
    /// If includeRelatedConcepts is true, 
    /// it will also return the linked concepts
    /// </summary>
    /// <exception cref="BFCouldNotGetCacheValueException">there is a problem with the cache provider configuration</exception>
    public virtual DSSecurity GetOrgUnitsForOrgUnitCategoryByAlias(string alias, bool includeRelatedConcepts)
    {
      // This is the alias form of GetOrgUnitsForOrgUnitCategory. The alias string is forwarded
      // without trimming or validation.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitsForOrgUnitCategoryByAlias");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitsForOrgUnitCategoryByAlias(alias, includeRelatedConcepts);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all organization units that are linked to a specified role. If includeRole is true, 
    /// it will also return the linked roles
    /// </summary>
    /// <exception cref="BFCouldNotGetCacheValueException">there is a problem with the cache provider configuration</exception>
    public virtual DSSecurity GetOrgUnitsForRoleByAlias(string roleAlias, bool includeRole)
    {
      // This is the alias form of GetOrgUnitsForRole. Its behaviour on an unknown alias is decided
      // by _security, not here.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitsForRoleByAlias");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitsForRoleByAlias(roleAlias, includeRole);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all organization units that are linked to a specified service. If includeRelatedConcepts is true, 
    /// it will also return the linked roles, groups and users
    /// </summary>
    /// <exception cref="BFCouldNotGetCacheValueException">there is a problem with the cache provider configuration</exception>
    public virtual DSSecurity GetOrgUnitsForService(Guid serviceId, bool includeRelatedConcepts)
    {
      // When includeRelatedConcepts is true, the summary says roles, groups and users linked to
      // the service come back in the same dataset.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitsForService");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitsForService(serviceId, includeRelatedConcepts);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all organization units (and optionally their linked concepts).that are linked to a service.
    /// </summary>
    public virtual DSSecurity GetOrgUnitsForServiceByAlias(string serviceAlias, bool includeRelatedConcepts)
    {
      // This is the alias form of GetOrgUnitsForService. The service alias is passed through
      // unchanged.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitsForServiceByAlias");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitsForServiceByAlias(serviceAlias, includeRelatedConcepts);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns the org unit category with the given ID. If the OU category was not found, an 
    /// empty dataset with the same structure as SecurityDS will be returned.
    /// </summary>
    public virtual DSSecurity GetOrgUnitCategory(Guid catId)
    {
      // Per the summary, an unknown category id yields an empty dataset with the SecurityDS
      // structure, so callers should check the row count rather than test for null.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitCategory");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitCategory(catId);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns the org unit category with the given alias. If the OU category was not found, an 
    /// empty dataset with the same structure as SecurityDS will be returned.
    /// </summary>
    public virtual DSSecurity GetOrgUnitCategoryByAlias(string alias)
    {
      // This is the alias form of GetOrgUnitCategory, with the same empty-dataset rule for a
      // missing alias.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitCategoryByAlias");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitCategoryByAlias(alias);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all organization unit categories.
    /// </summary>
    public virtual DSSecurity GetAllOrgUnitCategories()
    {
      // Takes no filter, so the whole category set comes back in one dataset. The wait cursor
      // stays up for the full transfer.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetAllOrgUnitCategories");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetAllOrgUnitCategories();
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all organization unit categories that are linked to a specified role. If includeRole is true, 
    /// it will also return the linked roles
    /// </summary>
    /// <exception cref="BFCouldNotGetCacheValueException">there is a problem with the cache provider configuration</exception>
    public virtual DSSecurity GetOrgUnitCategoriesForRole(Guid roleId, bool includeRole)
    {
      // When includeRole is true, the linked roles are also returned in the dataset.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitCategoriesForRole");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitCategoriesForRole(roleId, includeRole);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }
    /// <summary>
    /// Returns all organization unit categories that are linked to a specified role identified by its alias.
    /// If includeRole is true, 
    /// it will also return the linked roles
    /// </summary>
    /// <exception cref="BFCouldNotGetCacheValueException">there is a problem with the cache provider configuration</exception>
    public virtual DSSecurity GetOrgUnitCategoriesForRoleByAlias(string alias, bool includeRole)
    {
      // This is the alias form of GetOrgUnitCategoriesForRole. The alias is forwarded unchanged.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitCategoriesForRoleByAlias");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitCategoriesForRoleByAlias(alias, includeRole);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all organization unit categories that are linked to a specified organization unit. If
    /// includeOU is true, 
    /// it will also return the linked ou
    /// </summary>
    /// <exception cref="BFCouldNotGetCacheValueException">there is a problem with the cache provider configuration</exception>
    public virtual DSSecurity GetOrgUnitCategoriesForOrgUnit(Guid ouId, bool includeOU)
    {
      // When includeOU is true, the linked organization unit is also returned.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitCategoriesForOrgUnit");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitCategoriesForOrgUnit(ouId, includeOU);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns the org unit categories linked to the organization unit identified by its alias and
    /// domain alias. When includeOU is true, the unit itself is also returned.
    /// </summary>
    public virtual DSSecurity GetOrgUnitCategoriesForOrgUnitByAlias(string orgUnitAlias, string domainAlias, bool includeOU)
    {
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitCategoriesForOrgUnitByAlias");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        // Argument order here follows the parameter order: unit alias first, then domain alias.
        DSSecurity results = _security.GetOrgUnitCategoriesForOrgUnitByAlias(orgUnitAlias, domainAlias, includeOU);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns org unit category that have the given alias, name or description.
    /// Any of the given parameters may be a GALDALORService wildcard char, to 
    /// get all that have any alias or name or description.
    /// </summary>
    public virtual DSSecurity GetOrgUnitCategories(string aliasLike, string nameLike, string descriptionLike)
    {
      // Per the summary, any of the three patterns may be a wildcard to match every value in that
      // field. Patterns are passed on unchanged, with no escaping on this side.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitCategories");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetOrgUnitCategories(aliasLike, nameLike, descriptionLike);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns the user with the specified UserId
    /// </summary>
    public virtual DSSecurity GetUser(Guid userId, bool includeGroups)
    {
      // When includeGroups is true, the user's groups are also returned.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUser");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetUser(userId, includeGroups);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns the user with the specified Signature. If a user with the specified
    /// signature could not be found then an exception is raised.
    /// </summary>
    public virtual DSSecurity GetUserBySignature(string signature, bool includeGroups)
    {
      // Per the summary, an unknown signature raises an exception rather than returning an empty
      // dataset. That exception is logged here and rethrown to the caller.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUserBySignature");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetUserBySignature(signature, includeGroups);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns the user with the specified Domain and Signature If a user with the specified
    /// signature could not be found then an exception is raised.
    /// </summary>
    public virtual DSSecurity GetUserByDomainAndSignature(string signature, string domain, bool includeGroups)
    {
      // Note the parameter order: signature comes before domain. Swapping them at a call site
      // still compiles, because both are strings.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUserByDomainAndSignature");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        // Arguments are forwarded in the same order as declared, signature then domain.
        DSSecurity results = _security.GetUserByDomainAndSignature(signature, domain, includeGroups);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns the user with the specified eMail address. If a user with the specified
    /// eMail address could not be found then an exception is raised.
    /// </summary>
    public virtual DSSecurity GetUserByEMail(string eMail, bool includeGroups)
    {
      // Per the summary, an unknown address raises an exception, which is logged and rethrown
      // here.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUserByEMail");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetUserByEMail(eMail, includeGroups);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns users matching the signature, last name,
    /// first name, description and email pattern specified.
    /// Null parameters will be ignored.
    /// </summary>
    public virtual DSSecurity GetUsers(string signatureLike, string lastNameLike, string firstNameLike,
      string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike,
      string domainAlias, String[] orgUnitAlias, string roleAlias, string[] serviceAlias, bool includeGroups, QueryCondition condition)
    {
      // Per the summary, null filters are ignored. The two array filters are passed by reference,
      // and nothing here copies or inspects them.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUsers");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        // Arguments are forwarded positionally in declaration order. Many adjacent parameters are
        // strings, so a reordering mistake would still compile.
        DSSecurity results = _security.GetUsers(signatureLike, lastNameLike, firstNameLike,
          descriptionLike, emailLike, externalSourceLike, externalIdLike, domainAlias, orgUnitAlias, roleAlias,
          serviceAlias, includeGroups, condition);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns users matching the signature, name,
    /// and email pattern specified.
    /// Null parameters will be ignored.
    /// If only once string is provided GetUsers considers it as the input for signature and the last name
    /// field
    /// </summary>
    public virtual DSSecurity GetUsersByOneName(string signatureLike, string nameLike, string descriptionLike,
      string emailLike, string externalSourceLike, string externalIdLike, string roleAlias,
      string[] serviceAlias, bool includeGroups, QueryCondition condition)
    {
      // Per the summary, when only one name string is given, it is used as input for both the
      // signature and the last name.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUsersByOneName");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        // The positional order must match _security.GetUsersByOneName exactly, because most
        // adjacent arguments are strings.
        DSSecurity results = _security.GetUsersByOneName(signatureLike, nameLike, descriptionLike, emailLike,
          externalSourceLike, externalIdLike, roleAlias, serviceAlias, includeGroups, condition);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns users of specified OU, role, groups, or a combination of them matching the signature, last name,
    /// first name, description and email pattern specified.
    /// Null or empty parameters will be ignored.
    /// </summary>
    public virtual DSSecurity GetUsersOfOUAndRole(string OUAliasLike, string OUStationLike, string roleAliasLike, string signatureLike,
      string lastNameLike, string firstNameLike, string descriptionLike, string emailLike,
      string externalSourceLike, string externalIdLike, bool includeGroups, bool includeGroupsAndRoles,
      GALDALOR.BRIX.Security.QueryCondition condition)
    {
      // Per the summary, null or empty filters are ignored. The two flags select whether groups
      // alone, or groups and roles, come back with the users.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUsersOfOUAndRole");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        // There are twelve positional arguments before the condition, ten of them strings. Keep
        // this order identical to the parameter list.
        DSSecurity results = _security.GetUsersOfOUAndRole(OUAliasLike, OUStationLike, roleAliasLike, signatureLike,
          lastNameLike, firstNameLike, descriptionLike, emailLike, externalSourceLike, externalIdLike,
          includeGroups, includeGroupsAndRoles, condition);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all users contained in a group. If includeGroup is true, 
    /// it will also return the group
    /// </summary>
    public virtual DSSecurity GetUsersForGroup(Guid groupId, bool includeGroup)
    {
      // When includeGroup is true, the group row itself is also returned alongside its users.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUsersForGroup");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetUsersForGroup(groupId, includeGroup);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all users contained in a group. If includeGroup is true, 
    /// it will also return the group
    /// </summary>
    public virtual DSSecurity GetUsersForGroupByAlias(string groupAlias, string domainAlias, bool includeGroup)
    {
      // The group is identified by both its alias and its domain alias, passed in that order.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUsersForGroupByAlias");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetUsersForGroupByAlias(groupAlias, domainAlias, includeGroup);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all users that are linked to a specified role. If includeRelatedConcepts is true, 
    /// it will also return the linked groups and roles
    /// </summary>
    public virtual DSSecurity GetUsersForRole(Guid roleId, bool includeRelatedConcepts)
    {
      // When includeRelatedConcepts is true, the linked groups and roles are also returned.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUsersForRole");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetUsersForRole(roleId, includeRelatedConcepts);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all users that are linked to a specified role. If includeRelatedConcepts is true, 
    /// it will also return the linked groups and roles
    /// </summary>
    public virtual DSSecurity GetUsersForRoleByAlias(string roleAlias, bool includeRelatedConcepts)
    {
      // This is the alias form of GetUsersForRole. The alias is forwarded unchanged.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUsersForRoleByAlias");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetUsersForRoleByAlias(roleAlias, includeRelatedConcepts);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Returns all users that are linked to a specified service. If includeRelatedConcepts, 
    /// it will also return the linked roles, org units and groups
    /// </summary>
    public virtual DSSecurity GetUsersForService(Guid serviceId, bool includeRelatedConcepts)
    {
      // When includeRelatedConcepts is true, the linked roles, org units and groups are also
      // returned with the users.
      string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetUsersForService");
      DateTime start = DateTime.Now;
      Cursor currentCursor = Cursor.Current;
      if (currentCursor != null) Cursor.Current = Cursors.WaitCursor;

      try
      {
        GetLatestTicket();
        DSSecurity results = _security.GetUsersForService(serviceId, includeRelatedConcepts);
        SetLatestTicket();
        LogTimeSpan(tracePrefix, start, _traceSwitch);
        return results;
      }
      catch (Exception e)
      {
        LogException(tracePrefix, "", e, _traceSwitch, true);
        throw;
      }
      finally
      {
        if (currentCursor != null) Cursor.Current = currentCursor;
      }
    }

    #endregion # ISecurity methods
  }
}
