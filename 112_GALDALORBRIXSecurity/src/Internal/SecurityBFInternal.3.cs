/*
 * Implements the service, reference-data and create/update/delete operations of the security
 * business facade, mostly by delegating to SecurityDataFacade and the row factory classes
 * (DataDomainDSF, GroupDSF, UserDSF and so on). Read methods pass their arguments straight
 * through, sometimes upper-casing an alias first. Write methods follow one pattern: validate
 * input, call StartTransaction, build or load a DSSecurity, change rows, call CommitChanges, write
 * an audit entry, then CommitTransaction. Any exception causes RollbackTransaction and is
 * rethrown, and many methods also log it through LogException. Filter and domain changes also
 * create, regenerate or drop the matching database procedures, and UpdateDataDomain ends by
 * calling UpdateAccessProcedures.
 */
using System;
using System.IO;
using System.Data;
// ReSharper disable RedundantAssignment
// ReSharper disable RedundantUsingDirective
// ReSharper disable RedundantArgumentModifier
// ReSharper disable RedundantArgumentDefaultValue
// ReSharper disable RedundantArgumentName
using System.Xml.XPath;
using System.Collections;
using System.Net.Mail;
using System.Data.OleDb;
using System.Data.SqlClient;

using System.Reflection;
using System.Security.Principal;
using System.Security.Cryptography;

using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal.DA;

namespace GALDALOR.BRIX.Security.Internal
{
	/// <summary>
	/// Represents a business facade class which performs operations that involve complex object interrelationships.
	/// </summary>
    public partial class SecurityBFInternal : BusinessFacadeBase, ISecurity
	{
	    /// <summary>
		/// Retrieves the services that match the given alias, name, description and application.
		/// </summary>
		/// <param name="aliasLike"></param>
		/// <param name="nameLike"></param>
		/// <param name="descriptionLike"></param>
		/// <param name="applicationLike"></param>
    /// <param name="condition"></param>
		public DSSecurity GetServices(string aliasLike, string nameLike, string descriptionLike, string applicationLike, QueryCondition condition)
		{
            // When all four patterns are null, nothing is queried and an empty DSSecurity is
            // returned. GetAllServices bypasses this check by calling the data facade directly
            // with four nulls.
            if ((object)aliasLike == null &&
                (object)nameLike == null &&
                (object)descriptionLike == null &&
                (object)applicationLike == null
                )
            return new DSSecurity();

            // QueryCondition.And yields true; any other value yields false and is passed as the
            // combining flag to the data facade.
            bool and = condition == QueryCondition.And;

            // Only the alias pattern is upper-cased; the name, description and application
            // patterns are passed in their original case. For example, "abc%" is sent as "ABC%".
            return this.SecurityDataFacade.GetServices((object)aliasLike == null ? null : aliasLike.ToUpper(), nameLike, descriptionLike, applicationLike, and);

		}

		/// <summary>
		///	Retrieve a dataset with all domains, filters and schemes in the domain
		///	</summary>
		/// <returns></returns>
		public DSSecurity GetAllDomains()
		{
			return this.SecurityDataFacade.GetDomains();
		}

	    /// <summary>
	    /// Retrieve a data reader to read all domains.
	    /// </summary>
	    /// <param name="command">
	    /// Returns the command used to create the data reader.
	    /// Must be disposed by the caller.
	    /// </param>
	    /// <returns></returns>
	    public IDataReader GetAllDomainsReader(out IDbCommand command)
	    {
	        return this.SecurityDataFacade.GetDomainsReader(out command);
	    }

	    /// <summary>
		/// Retrieve a dataset with all services.
		///	</summary>
		/// <returns></returns>
		public DSSecurity GetAllServices()
		{
			// Passing four nulls with a false flag reaches the data facade without any pattern,
			// which GetServices itself would have short-circuited into an empty result.
			return this.SecurityDataFacade.GetServices(null, null, null, null, false);

		}


		/// <summary>
		/// Retrieve a dataset with all stations.
		///	</summary>
		/// <returns></returns>
		public DataSet GetStation()
		{
			// Makes the same data facade call as GetAllStations, so the two methods return the
			// same data.
			return this.SecurityDataFacade.GetStations();
		}


		/// <summary>
		/// Retrieve a dataset with all stations.
		///	</summary>
		/// <returns></returns>
		public DataSet GetAllStations()
		{
			return this.SecurityDataFacade.GetStations();
		}

		/// <summary>
		/// Retrieve a dataset with all countries.
		///	</summary>
		/// <returns></returns>
		public DataSet GetCountry()
		{
			// Makes the same data facade call as GetAllCountries, so the two methods return the
			// same data.
			return this.SecurityDataFacade.GetCountries();
		}
		
		/// <summary>
		/// Retrieve a dataset with all countries.
		///	</summary>
		/// <returns></returns>
		public DataSet GetAllCountries()
		{
			return this.SecurityDataFacade.GetCountries();
		}

		/// <summary>
		/// Retrieve a dataset with all regions.
		///	</summary>
		/// <returns></returns>
		public DataSet GetAllRegions()
		{
			return this.SecurityDataFacade.GetRegions();
		}

		/// <summary>
		/// Looks the user up by id; the signature and domain alias slots are null.
		/// </summary>
		public DSSecurity GetServicesForUser(Guid userId, bool includeGroups)
		{
			return this.SecurityDataFacade.GetServicesForUser(userId, null, null, includeGroups);
		}

		/// <summary>
		/// Uses Guid.Empty for the id so that the user is identified by signature and domain alias
		/// instead. Neither string is upper-cased here.
		/// </summary>
		public DSSecurity GetServicesForUserBySignature(string signature, string domainAlias, bool includeGroups)
		{
			return this.SecurityDataFacade.GetServicesForUser(Guid.Empty, signature, domainAlias, includeGroups);
		}

		public DSSecurity GetServicesForGroup(Guid groupId, bool includeRelatedConcepts)
		{
			// Looks the group up by id; the alias slots are null.
			return this.SecurityDataFacade.GetServicesForGroup(groupId, null, null, includeRelatedConcepts);
		}

		public DSSecurity GetServicesForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts)
		{
		    // The group alias is upper-cased but the domain alias is not; a null groupAlias throws
		    // NullReferenceException before the data facade is called.
		    return this.SecurityDataFacade.GetServicesForGroup(Guid.Empty, groupAlias.ToUpper(), domainAlias, includeRelatedConcepts);
		}

        public DSSecurity GetServicesForRole(Guid roleId, bool includeRelatedConcepts)
    {
      // Looks the role up by id with a null alias.
      return this.SecurityDataFacade.GetServicesForRole(roleId, null, includeRelatedConcepts);
    }

        public DSSecurity GetServicesForRoleByAlias(string roleAlias, bool includeRelatedConcepts)
    {
      // Guid.Empty makes the upper-cased alias the lookup key; a null roleAlias throws
      // NullReferenceException at ToUpper.
      return this.SecurityDataFacade.GetServicesForRole(Guid.Empty, roleAlias.ToUpper(), includeRelatedConcepts);
    }

		public bool UpdateAccessProcedures()
		{
		    // Builds "DeclaringType.MethodName" through reflection so the log entry names this
		    // method.
		    string className = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
		    // Stays false when no rule filters are found, because the data facade is then never
		    // called.
		    bool result = false;
		    // Each element is a string array of alias, SQL function name, SQL function body and
		    // numeric filter type, in that order.
		    ArrayList filters = new ArrayList();
			
			DSSecurity dsdom = this.SecurityDataFacade.GetDataDomains();
			foreach (DSSecurity.CDataDomain domRow in dsdom.CDataDomainTable)
			{
				// Each domain is reloaded in full because the domain list carries only the domain
				// rows. The filters come from this second dataset.
				DSSecurity domainDS = this.SecurityDataFacade.GetDataDomain(domRow.C_OID, string.Empty, true, false);
				foreach (DSSecurity.CDataAccessFilter filterRow in domainDS.CDataAccessFilterTable)
				{
					// Only AdvancedRule and SimpleRule filters are collected; AllItems, NoFilter
					// and any other type are skipped. Both branches build the same record.
					if (filterRow.mFilterType == (int) FilterTypeEnum.AdvancedRule)
					{
						string[] record = {filterRow.mAlias, filterRow.mSqlFunctionName, filterRow.mSqlFunctionBody, filterRow.mFilterType.ToString()};
						filters.Add(record);
					}
					else if (filterRow.mFilterType == (int) FilterTypeEnum.SimpleRule)
					{
						string[] record = {filterRow.mAlias, filterRow.mSqlFunctionName, filterRow.mSqlFunctionBody, filterRow.mFilterType.ToString()};
						filters.Add(record);
					}
						
				}
			}
			// With no rule filters, no transaction is opened and the method returns false.
			if (filters.Count > 0) 
			{
				this.StartTransaction();
				try
				{
					// The whole list is handed over in one call, so all rule procedures are
					// rebuilt inside a single transaction.
					result = this.SecurityDataFacade.UpdateAccessProcedures(filters);
					this.CommitTransaction();
				}
				catch (Exception ex)
				{
					this.RollbackTransaction();
                    // The failure is logged before the rethrow, so the caller still receives the
                    // original exception.
                    this.LogException(className, ex.Message, ex, this._traceSwitch, true);
					throw;
				}
			}

			return result;
		}

		#region Create/Update/Delete

		#region DataAccessScheme
		/// <summary>
		/// Always returns true. A missing scheme is not an error: the transaction is then committed
		/// with no changes.
		/// </summary>
		public bool DeleteScheme(Guid schemeId)
		{
			this.StartTransaction();

			try 
			{
				// The two true flags load the scheme together with related rows; the CDataItem and
				// CRole tables read below come from this dataset.
				DSSecurity ds = this.SecurityDataFacade.GetScheme(schemeId, true, true);
				DSSecurity.CDataAccessScheme schemeRow = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
				if (schemeRow!=null) 
				{
					// The audit entry is written before the delete calls, while the scheme rows
					// are still present in the dataset.
					this.SecurityDataFacade.AddAuditLogEntryForDeleteObject(ds.CDataAccessSchemeTable, Principal.Identity.Name);

					// if we are using the no filter-filter we must have no rows in the scheme filter tables
					if (!schemeRow.mUseFilters)
					{
						// Each item row in the loaded dataset loses its link to this scheme. This
						// happens only when mUseFilters is false.
						foreach (DSSecurity.CDataItem itemRow in ds.CDataItemTable) 
						{
							SchemeItemDSF.Delete(ds, itemRow.C_OID, schemeRow.C_OID);
						}		
					}
					
					// Role links are removed whatever the value of mUseFilters, so no scheme-role
					// rows refer to the scheme once it is deleted.
					foreach (DSSecurity.CRole roleRow in ds.CRoleTable) 
					{
						SchemeRoleDSF.Delete(ds, roleRow.C_OID, schemeId);
					}
					DataAccessSchemeDSF.Delete(ds, schemeId);
					// All link deletions and the scheme deletion are sent in one CommitChanges
					// call, inside the open transaction.
					this.SecurityDataFacade.CommitChanges(ds);
				}

				this.CommitTransaction();
			}
			catch (Exception) 
			{
				this.RollbackTransaction();
				throw;
			}

			return true;
		}


		#endregion DataAccessScheme

		#region DataItem
		public bool DeleteItem(Guid itemId)
		{
			this.StartTransaction();

			try 
			{
				// Loads the item so that its row is available to the audit log and the delete
				// factory.
				DSSecurity ds = this.SecurityDataFacade.GetDataItem(itemId);
				// The audit entry is taken from the loaded table before the row is marked deleted.
				this.SecurityDataFacade.AddAuditLogEntryForDeleteObject(ds.CDataItemTable, Principal.Identity.Name);

				DataItemDSF.Delete(ds, itemId);

				this.SecurityDataFacade.CommitChanges(ds);
				this.CommitTransaction();
			}
			catch (Exception) 
			{
				this.RollbackTransaction();
				throw;
			}

			return true;
		}
		#endregion DataItem

		#region DataDomain
		public bool DeleteDataDomain(Guid domainId, string alias)
		{
		    string className = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
		    this.StartTransaction();

			try 
			{
				// Loads the domain with its filters so that their procedure names can be collected
				// before the domain is removed.
				DSSecurity ds = this.SecurityDataFacade.GetDataDomain(domainId, null, true, false);
				DSSecurity.CDataDomain domainRow = ds.CDataDomainTable.FindByC_OID(domainId);

				// Holds the distinct, non-empty SQL function names of the domain's filters. For
				// example, three filters named "FX_A", "FX_A" and "" give the single entry "FX_A",
				// which is then dropped once.
				ArrayList spNames = new ArrayList();
				string spName;

				// The names are read from the in-memory rows before DeleteDataDomain runs against
				// the database.
				foreach (DSSecurity.CDataAccessFilter filterRow in domainRow.rCFiltersSet())
				{
					spName = filterRow.mSqlFunctionName;
					if (!(spName.Equals(string.Empty))) 
						if (!(spNames.Contains(spName))) 
							spNames.Add(spName);
				}

				this.SecurityDataFacade.AddAuditLogEntryForDeleteObject(ds.CDataDomainTable, Principal.Identity.Name);

				// The data facade deletes by id and alias; the loaded dataset is not committed
				// here.
				this.SecurityDataFacade.DeleteDataDomain(domainId, alias);

				// The domain deletion is committed before any procedure is dropped, so the
				// procedures are removed only after the row changes are saved.
				this.CommitTransaction();

				if (spNames.Count > 0)
					foreach (object spNameObj in spNames) 
					{
						spName = (string) spNameObj;
						// One drop call is made for each collected name. These calls run after
						// CommitTransaction.
						this.SecurityDataFacade.DeleteFilterProcedures(spName);
					}
			}
			catch (Exception exp) 
			{
				this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
				throw;
			}

			return true;
		}
		#endregion DataDomain

        #region DataAccessScheme
        /// <summary>
        /// Returns the new scheme id. A filter that is not part of the given domain aborts creation
        /// with an Exception.
        /// </summary>
        public Guid CreateScheme(Guid domainId, Guid filterId, bool useFilters, bool required)
		{
			Guid schemeId = Guid.Empty;
            this.StartTransaction();

			try 
			{
				// Loads the domain with its filters so that membership of filterId can be checked
				// in memory.
				DSSecurity ds = this.SecurityDataFacade.GetDataDomain(domainId, null, true, false);

				DSSecurity.CDataAccessFilter dataAccessFilter = ds.CDataAccessFilterTable.FindByC_OID(filterId);
				if (dataAccessFilter == null) 
				{
					this.RollbackTransaction();
					throw new Exception("Specified Data Access Filter not in domain");
				}

				// The current principal's name is recorded as the creator. The scheme row is added
				// to the loaded domain dataset.
				DSSecurity.CDataAccessScheme scheme = DataAccessSchemeDSF.
					Create(ds, domainId, filterId, Principal.Identity.Name, useFilters, required);

				schemeId = scheme.C_OID;
				this.SecurityDataFacade.CommitChanges(ds);
				// The audit entry for the creation is written after CommitChanges, so it refers to
				// the saved row.
				this.SecurityDataFacade.AddAuditLogEntryForCreateObject(scheme);
				this.CommitTransaction();
			}
			catch (Exception) 
			{
				this.RollbackTransaction();
				throw;
			}

			return schemeId;
		}
		#endregion DataAccessScheme

		#region DataItem
		/// <summary>
		/// Returns the new item id. No check is made here that domainId exists; the row is built in
		/// an empty dataset and saved as given.
		/// </summary>
		public Guid CreateItem(Guid domainId, string conceptId, string conceptName)
		{
			Guid itemId = Guid.Empty;
			this.StartTransaction();

			try 
			{
				// A fresh, empty dataset holds only the new row, so CommitChanges inserts just
				// that item.
				DSSecurity ds = new DSSecurity();

				DSSecurity.CDataItem dataItem = 
				  DataItemDSF.Create(ds, Principal.Identity.Name, domainId, conceptId, conceptName);

				itemId = dataItem.C_OID;
				this.SecurityDataFacade.CommitChanges(ds);
				this.SecurityDataFacade.AddAuditLogEntryForCreateObject(dataItem);
				this.CommitTransaction();
			}
			catch (Exception) 
			{
				this.RollbackTransaction();
				throw;
			}

			return itemId;
		}
		#endregion DataItem

		#region DataDomain
		public Guid CreateDataDomain(string name, string description, string alias, string conceptName, string conceptLocation, bool active)
		{
		    // Used as the prefix of exception messages and as the log source for this method.
		    string className = "SecurityManager.CreateDomain";
		    Guid dataDomainId = Guid.Empty;
			// An invalid alias is rejected before any transaction is opened; the message is
			// className, aliasMessage and the alias.
			if (!ValidateAlias(alias)) throw new ApplicationException(className + this.aliasMessage + alias);

            this.StartTransaction();

			try 
			{
				DSSecurity ds = new DSSecurity();

				DSSecurity.CDataDomain domainRow = DataDomainDSF.
					Create(ds, Principal.Identity.Name, name, description, alias, conceptName, conceptLocation, active);

				dataDomainId = domainRow.C_OID;

				// The all-items procedure name is built from the alias. For example, alias "SALES"
				// gives "Security_FX_SALES_ALL", and the filter aliases below become "SALES_ALL"
				// and "SALES_NONE".
				String pName = "Security_FX_" + alias + "_ALL";

			    // The body returns every mConceptId from the #DataItems temporary table with an
			    // empty concept name, so the default filter matches every item in the domain.
			    String spBody = "BEGIN" + Environment.NewLine;
                spBody = spBody + "\tselect mConceptId, '' as mConceptName from #DataItems" + Environment.NewLine;
                spBody = spBody + "END" + Environment.NewLine;

				// The all-items filter is created active, with FilterTypeEnum.AllItems and the
				// generated procedure name and body.
				DSSecurity.CDataAccessFilter allFilter = 
				  DataAccessFilterDSF.Create(ds, dataDomainId, Principal.Identity.Name, "All " + name, 
                    "Default Filter that evaluates to all data items in the domain", alias + "_ALL", pName, string.Empty, spBody, 
                    string.Empty, FilterTypeEnum.AllItems, true);

				// The no-filter row has no procedure name or body and is created inactive, with
				// FilterTypeEnum.NoFilter.
				DSSecurity.CDataAccessFilter noFilter = DataAccessFilterDSF.
					Create(ds, dataDomainId, Principal.Identity.Name, "No Filter", "Default empty filter used for Data Access Schemes with no filter", 
					alias + "_NONE", string.Empty, string.Empty, string.Empty, string.Empty, 
					FilterTypeEnum.NoFilter, false);

				// The domain and both default filters are saved in one call before the procedure
				// is created.
				this.SecurityDataFacade.CommitChanges(ds);

				// Create procedure to update item list for filter
				this.SecurityDataFacade.UpdateFilterProcedures(pName, spBody, true);
				this.SecurityDataFacade.AddAuditLogEntryForCreateObject(domainRow);

				this.CommitTransaction();
			}
			catch (Exception exp) 
			{
				this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
				throw;
			}

			return dataDomainId;
		}
		#endregion DataDomain

		#region GroupInDomain
		/// <summary>
		/// The ds argument carries the edited row; its values overwrite the stored group-in-domain
		/// row. Inherited schemes are applied only after the transaction commits.
		/// </summary>
		public void UpdateGroupInDomain(DSSecurity ds, Guid groupInDomainId)
		{
			// The inherit flag and the domain id are taken from the incoming row before the
			// transaction starts, since they control the step after it.
			DSSecurity.CGroupInDomain gidRow = ds.CGroupInDomainTable.FindByC_OID(groupInDomainId);

            bool inheritsAccess = false;
		    Guid dataDomainId = Guid.Empty;
		    if (gidRow != null)
		    {
		        inheritsAccess = gidRow.mInheritsAccess;
		        dataDomainId = gidRow.rInDomain;
		    }

            // Set from the stored group's rInOU; it stays empty when the group row is not found.
            Guid ouId = Guid.Empty;
			this.StartTransaction();

			try 
			{
				Guid groupId = Guid.Empty;
				// Reloads the group with its domain memberships so that a stored copy can be
				// compared with the incoming row.
				DSSecurity innerDS = this.SecurityDataFacade.GetDataDomainsForGroup(gidRow.rGroup, null, null, true);

				DSSecurity.CGroup groupRow = innerDS.CGroupTable.FindByC_OID(gidRow.rGroup);
				if (groupRow != null) 
				{
					groupId = groupRow.C_OID;
					ouId = groupRow.rInOU;
				}

				// This is the stored group-in-domain row with the same id; it must exist, or the
				// update stops with InvalidOperationException.
				DSSecurity.CGroupInDomain roleRow = innerDS.CGroupInDomainTable.FindByC_OID(groupInDomainId);
				if (roleRow == null) 
					throw new InvalidOperationException("GroupInDomain not found in the database: " + gidRow.C_OID.ToString());

				// The audit entry compares the stored row with the incoming row, so it is written
				// before UpdateAttributes copies the new values over.
				this.SecurityDataFacade.AddAuditLogEntryForUpdateObject(roleRow, gidRow);

				DataDomainGroupDSF.UpdateAttributes(roleRow, gidRow);

				this.SecurityDataFacade.CommitChanges(innerDS);
				this.CommitTransaction();
			}
			catch (Exception) 
			{
				this.RollbackTransaction();
				throw;
			}

            // This runs outside the transaction and only when the incoming row inherits access and
            // the group belongs to an org unit.
            if (inheritsAccess && ouId != Guid.Empty)
            {
                InheritAllSchemesFromOuToGroups(dataDomainId, ouId);
            }
		}
		#endregion GroupInDomain

		#region DataAccessScheme
		/// <summary>
		/// The incoming scheme row in ds is copied onto a freshly loaded stored row, and the result
		/// is saved within one transaction.
		/// </summary>
		public void UpdateScheme(DSSecurity ds, Guid schemeId)
		{
			DSSecurity.CDataAccessScheme des = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
			this.StartTransaction();

			try 
			{
				// The two false flags load the scheme without the related rows, since only the
				// scheme's own attributes change.
				DSSecurity innerDS = this.SecurityDataFacade.GetScheme(schemeId, false, false);
				DSSecurity.CDataAccessScheme schemeRow = innerDS.CDataAccessSchemeTable.FindByC_OID(schemeId);
				if (schemeRow == null) 
					throw new InvalidOperationException("DataAccessScheme not found in the database: " + des.C_OID.ToString());

				// The audit entry is written while the stored row still holds its old values.
				this.SecurityDataFacade.AddAuditLogEntryForUpdateObject(schemeRow, des);

				DataAccessSchemeDSF.UpdateAttributes(schemeRow, des);

				this.SecurityDataFacade.CommitChanges(innerDS);
				this.CommitTransaction();
			}
			catch (Exception) 
			{
				this.RollbackTransaction();
				throw;
			}

		}
		#endregion DataAccessScheme

		#region DataDomain
		/// <summary>
		/// Saves the incoming domain row. When the concept location changes, it also regenerates
		/// the domain's filter procedures and the access procedures.
		/// </summary>
		public void UpdateDataDomain(DSSecurity ds, Guid domainId)
		{
		    string className = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
		    DSSecurity.CDataDomain dm = ds.CDataDomainTable.FindByC_OID(domainId);
			this.StartTransaction();

			try 
			{
				DSSecurity dsxx = this.SecurityDataFacade.GetDataDomain(domainId, null, true, false);
				DSSecurity.CDataDomain drow = dsxx.CDataDomainTable.FindByC_OID(domainId);
				if (drow == null) 
					throw new InvalidOperationException("DataDomain not found in the database: " + dm.C_OID.ToString());

		        // The change is detected before UpdateAttributes overwrites drow. For example, a
		        // stored location "V1" with an incoming "V2" gives true.
		        bool changedView = !drow.mConceptLocation.Equals(dm.mConceptLocation);

				this.SecurityDataFacade.AddAuditLogEntryForUpdateObject(drow, dm);

				DataDomainDSF.UpdateAttributes(drow, dm);

				this.SecurityDataFacade.CommitChanges(dsxx);
				if (changedView) 
				{
					// The filters come from the stored dataset, which was loaded with them
					// included.
					DSSecurity.CDataAccessFilter[] filters = drow.rCFiltersSet();
					foreach (DSSecurity.CDataAccessFilter filterRow in filters)
					{
						// The all-items procedure is not regenerated here. For the other filters,
						// a procedure is rewritten only when both its name and its body are
						// non-empty.
						if (filterRow.mFilterType != (int) FilterTypeEnum.AllItems) 
						{
							string spName = this.GetFilterSPName(filterRow);
							string spBody = this.GetFilterSPBody(filterRow);
							if (!(spName.Equals(string.Empty)) && !(spBody.Equals(string.Empty))) 
								this.SecurityDataFacade.UpdateFilterProcedures(spName, spBody, false);
						}
					}
					// Rebuilds the advanced and simple rule procedures of every domain, not only
					// this one.
					this.UpdateAccessProcedures();
				}

				this.CommitTransaction();
			}
			catch (Exception exp) 
			{
				this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
				throw;
			}
		}
		#endregion DataDomain

        #region DataAccessFilter

        /// <summary>
        /// Create a data access filter.
        /// </summary>
        /// <param name="domainId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="alias"></param>
        /// <param name="sqlFunctionName"></param>
        /// <param name="functionName"></param>
        /// <param name="sqlFunctionBody"></param>
        /// <param name="functionBody"></param>
        /// <param name="filterType"></param>
        /// <param name="active"></param>
        public Guid CreateFilter(Guid domainId, 
            string name, string description, string alias, string sqlFunctionName, string functionName, 
            string sqlFunctionBody, string functionBody, FilterTypeEnum filterType, bool active)
        {
            // Used as the prefix of exception messages and as the log source for this method.
            string className = "SecurityManager.CreateFilter";
            
            Guid filterId = Guid.Empty;
            if (!ValidateAlias(alias)) 
                throw new ApplicationException(className + this.aliasMessage + alias);
            
            this.StartTransaction();

            try 
            {
                // The domain is loaded so that the new filter row is added to its dataset.
                DSSecurity ds = this.SecurityDataFacade.GetDataDomain(domainId, null, true, false);

                DSSecurity.CDataAccessFilter filterRow = DataAccessFilterDSF.Create(
                    ds, domainId, Principal.Identity.Name, name, description, alias, sqlFunctionName, functionName, sqlFunctionBody, 
                    functionBody, filterType, active);
                filterId = filterRow.C_OID;

                this.SecurityDataFacade.CommitChanges(ds);
                this.SecurityDataFacade.AddAuditLogEntryForCreateObject(filterRow);

                // The procedure name and body are derived from the new row after it is saved. They
                // are then passed to UpdateFilterProcedures with the flag set to true, the same
                // flag CreateDataDomain uses for a new procedure.
                String spName = this.GetFilterSPName(filterRow);
                String spBody = this.GetFilterSPBody(filterRow);
                this.SecurityDataFacade.UpdateFilterProcedures(spName, spBody, true);

                this.CommitTransaction();
            }
            catch (Exception exp) 
            {
                this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
                throw;
            }
            
            return filterId;
        }



        /// <summary>
        /// Delete a data access filter.
        /// </summary>
        /// <param name="filterId"></param>
        /// <param name="alias"></param>
        /// <returns></returns>
		public bool DeleteFilter(Guid filterId, string alias)
		{
		    string className = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
		    this.StartTransaction();

			try 
			{
			    // Loaded by id only; the second lookup argument is null.
			    DSSecurity ds = this.SecurityDataFacade.GetFilter(filterId, null);
			    DSSecurity.CDataAccessFilter filterRow = ds.CDataAccessFilterTable.FindByC_OID(filterId);

			    // The procedure name is read before the filter is deleted, because it is needed
			    // after the row is gone.
			    String spName = filterRow.mSqlFunctionName;

			    this.SecurityDataFacade.AddAuditLogEntryForDeleteObject(ds.CDataAccessFilterTable, 
                    Principal.Identity.Name);

			    // The filter row is deleted first. Its procedure is dropped only when the name is
			    // non-empty, as in the NoFilter filter that CreateDataDomain creates.
			    this.SecurityDataFacade.DeleteFilter(filterId, null);
			    if (!spName.Equals(string.Empty)) 
			        this.SecurityDataFacade.DeleteFilterProcedures(spName);

			    this.CommitTransaction();
			}
			catch (Exception exp) 
			{
				this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
				throw;
			}

			return true;
		}



        /// <summary>
        /// Update the data access filter.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="filterId"></param>
		public void UpdateFilter(DSSecurity ds, Guid filterId)
		{
		    string className = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
		    
		    // The edited filter row supplied by the caller.
		    DSSecurity.CDataAccessFilter dafInput =  ds.CDataAccessFilterTable.FindByC_OID(filterId);
		    // The procedure name and body are taken from the incoming row before the transaction
		    // starts. They are used after the save to rewrite the procedure with the flag set to
		    // false.
		    String origName = this.GetFilterSPName(dafInput);
		    String origBody = this.GetFilterSPBody(dafInput);
		    
		    this.StartTransaction();

			try 
			{
				// Loads the stored filter by id; a missing stored row stops the update with
				// InvalidOperationException.
				DSSecurity dsResult = this.SecurityDataFacade.GetFilter(filterId, null);
				DSSecurity.CDataAccessFilter dafResult = dsResult.CDataAccessFilterTable.FindByC_OID(filterId);
				if (dafResult == null) 
					throw new InvalidOperationException("DataAccessFilter not found in the database: " + 
                        dafInput.C_OID.ToString());
				// The audit entry is written before UpdateAttributes copies the incoming values
				// over the stored ones.
				this.SecurityDataFacade.AddAuditLogEntryForUpdateObject(dafResult, dafInput);

				DataAccessFilterDSF.UpdateAttributes(dafResult, dafInput);

				this.SecurityDataFacade.CommitChanges(dsResult);
				this.SecurityDataFacade.UpdateFilterProcedures(origName, origBody, false);

				this.CommitTransaction();
			}
			catch (Exception exp) 
			{
				this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
				throw;
			}
		}
		#endregion DataAccessFilter

        #region Domain

        /// <summary>
        /// Create a domain.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="alias"></param>
        /// <param name="windowsName"></param>
        /// <param name="system"></param>
        /// <returns>Guid (the id of the domain)</returns>
        public Guid CreateDomain(string name, string description, string alias, string windowsName, bool system)
        {
            // Used as the prefix of exception messages and as the log source for this method.
            string className = "SecurityBF.CreateDomain";
            Guid domainId = Guid.Empty;

            // An alias that fails ValidateAlias is rejected with domainExistsMessage.
            if (!this.ValidateAlias(alias)) throw new ApplicationException(className + domainExistsMessage + alias);

            // Loads any domain with this alias by passing Guid.Empty for the id. The same dataset
            // is later used to create the new domain row.
            DSSecurity ds = this.SecurityDataFacade.GetDomain(Guid.Empty, alias);
            Guid existingOrgUnitId = Guid.Empty;
            DSSecurity.CDomain orgUnitRow = null;
            // Only the first row is inspected; any row at all means the alias is taken.
            if (ds.CDomainTable.Rows.Count > 0) 
                orgUnitRow = (DSSecurity.CDomain) ds.CDomainTable.Rows[0];
            if (orgUnitRow != null) existingOrgUnitId = orgUnitRow.C_OID;
            // The duplicate check happens before any transaction, so a taken alias throws without
            // any database change.
            if (existingOrgUnitId != Guid.Empty) 
            {
                throw new ApplicationException(className + this.ouExistsMessage + alias);
            }

            this.StartTransaction();

            try 
            {

                DSSecurity.CDomain domainRow = DomainDSF.Create(ds, Principal.Identity.Name, 
                    name, description, alias, windowsName, system);
                existingOrgUnitId = domainRow.C_OID;
                domainId = existingOrgUnitId;
                this.SecurityDataFacade.CommitChanges(ds);
                this.SecurityDataFacade.AddAuditLogEntryForCreateObject(domainRow);

                this.CommitTransaction();
            }
            catch (Exception exp) 
            {
                this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
                throw;
            }

            return domainId;
        }
        #endregion Domain

        #region OrgUnit
        public Guid CreateOrgUnit(string name, string description, string alias, string externalSource,
            string externalId, DateTime created, bool active, string domainAlias, string country, 
            string region, string station, string domain, VisibilityEnum visibility, 
            String adminPassword, string adminEMail)
        {
            // Passes null admin username, admin external source and admin external id. As a result
            // the administrator user takes the org unit alias as its username and reuses the org
            // unit's external source and id.
            return this.NewCreateOrgUnit(name, description, alias, externalSource, externalId, created, 
                active, domainAlias, country, region, station, domain, visibility, adminPassword, adminEMail,
                null, null, null);
        }
        
		
        // ReSharper disable IdentifierTypo
        
		public Guid NewCreateOrgUnit(string name, string description, string alias, string externalSource,
            string externalId, DateTime created, bool active, string domainAlias, string country,
            string region, string station, string domain, VisibilityEnum visibility,
            String adminPassword, string adminEMail, String adminUsername, String adminExternalSource,
            String adminExternalId)
		{
            // The alias, domain alias and admin username are upper-cased first, so all lookups and
            // generated names below use upper case.
            alias = alias == null ? null : alias.ToUpper();
            domainAlias = domainAlias == null ? null : domainAlias.ToUpper();
            adminUsername = adminUsername == null ? null : adminUsername.ToUpper();
		    // Used as the prefix of exception messages and as the log source for this method.
		    string className = "SecurityManager.CreateOrgUnit";
			Guid orgUnitId = Guid.Empty;

			if (!ValidateAlias(alias)) throw new ApplicationException(className + this.aliasMessage + alias);

			// The group aliases are derived from the alias. For example, alias "north" becomes
			// "NORTH", which gives groups "NORTH_ADM" and "NORTH_USR".
			string adminGroup = alias + "_ADM";
			string userGroup = alias + "_USR";

			// The domain must already exist. It is checked twice: no row, and a row whose id is
			// Guid.Empty, both throw ApplicationException.
			DSSecurity ds = this.SecurityDataFacade.GetDomain(Guid.Empty, domainAlias);
			DSSecurity.CDomain domainRow = null;
			if (ds.CDomainTable.Rows.Count > 0) domainRow = (DSSecurity.CDomain) ds.CDomainTable.Rows[0];
			if (domainRow == null) throw new ApplicationException(className + "The domain " + domainAlias + " does not exist.");
			Guid domainId = domainRow.C_OID;
			if (domainId.Equals(Guid.Empty)) throw new ApplicationException(className + "The domain " + domainAlias + " does not exist");


			// Empty or null admin values fall back to the org unit's values. For example,
			// adminUsername null and alias "NORTH" give admin user "NORTH".
			string adminUser = !string.IsNullOrEmpty(adminUsername) ? adminUsername : alias;
			string exSource = !string.IsNullOrEmpty(adminExternalSource) ? adminExternalSource : externalSource;
			string exId = !string.IsNullOrEmpty(adminExternalId) ? adminExternalId : externalId;

			// All four names are looked up before any change. Conflicts are reported in this
			// order: org unit, admin group, user group, admin user. Only the first conflict found
			// is thrown.
			Guid existingOrgUnitId = this.SecurityDataFacade.GetOrgUnitId(alias, domainAlias);
			Guid existingAdminGroupId = this.SecurityDataFacade.GetGroupId(adminGroup, domainAlias);
			Guid existingUserGroupId = this.SecurityDataFacade.GetGroupId(userGroup, domainAlias);
			// The value "#NOADM#" means no administrator user, so no lookup is made for it.
			// Because adminUsername was upper-cased, "#noadm#" matches as well.
			Guid existingAdminUserId = adminUser.Equals("#NOADM#") ? Guid.Empty : this.SecurityDataFacade.GetUserId(adminUser, domainAlias);
			if (existingOrgUnitId != Guid.Empty || existingAdminGroupId != Guid.Empty ||
				existingUserGroupId != Guid.Empty || existingAdminUserId != Guid.Empty)
			{
				if (existingOrgUnitId != Guid.Empty) throw new ApplicationException(className + this.ouExistsMessage + alias);
				if (existingAdminGroupId != Guid.Empty) throw new ApplicationException(className + this.groupExistsMessage + adminGroup);
				if (existingUserGroupId != Guid.Empty) throw new ApplicationException(className + this.groupExistsMessage + userGroup);
				if (existingAdminUserId != Guid.Empty) throw new ApplicationException(className + this.userExistsMessage + adminUser);
			}


			this.StartTransaction();

            try 
            {
                // The org unit row is added to the same dataset that holds the domain lookup.
                DSSecurity.COrgUnit ouRow = OrgUnitDSF.
                Create(ds, domainId, domainAlias, Principal.Identity.Name, name, description, alias, externalSource, externalId, created,
                    active, country, region, station, domain, visibility);
                existingOrgUnitId = ouRow.C_OID;
                orgUnitId = existingOrgUnitId;


                // The administrator group is created with an empty responsible, the administrator
                // flag true and role inheritance true. The ordinary users group below differs only
                // in having the administrator flag false.
                DSSecurity.CGroup groupRow = GroupDSF.Create(ds, existingOrgUnitId, domainAlias, alias, Principal.Identity.Name, 
                    "Administrators", "Administrator group for " + name, adminGroup, string.Empty, true, true, active);
                existingAdminGroupId = groupRow.C_OID;
                DSSecurity.CGroup userRow = GroupDSF.Create(ds, existingOrgUnitId, domainAlias, alias, Principal.Identity.Name,
                    "Ordinary Users", "User group for " + name, userGroup, string.Empty, false, true, active);

                if (!adminUser.Equals("#NOADM#")) 
                {
                    // The admin password is encrypted with the facade's Mode, IV and Key before it
                    // is stored. The admin user is then made a member of the administrator group.
                    DSSecurity.CUser adminRow = UserDSF.Create(ds, existingOrgUnitId, domainAlias, alias, 
                        Principal.Identity.Name, alias,
                                                               "Administrator", "Administrator for " + alias, adminUser, Common.GetEncryptedPassword(adminPassword, this.Mode, this.IV, this.Key),
                                                               exSource, exId, adminEMail, DateTime.Now, false, true, string.Empty, string.Empty, active, true,
                                                               visibility);

                    GroupUserDSF.Create(ds, existingAdminGroupId, adminRow.C_OID);
                }

                // The org unit, both groups, the optional admin user and the membership are saved
                // in one call.
                this.SecurityDataFacade.CommitChanges(ds);
                this.SecurityDataFacade.AddAuditLogEntryForCreateObject(ouRow);
            
                // After saving, the administrator group is added to the role with alias
                // "BX_OUADM", inside the same transaction.
                Guid ouAdmRoleId = this.SecurityDataFacade.GetRoleId("BX_OUADM");
                AddGroupToRole(existingAdminGroupId, ouAdmRoleId);

                this.CommitTransaction();
            }
            catch (Exception exp)
            {
                this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
                throw;
            }

			return orgUnitId;
		}
		// ReSharper restore IdentifierTypo
        #endregion OrgUnit

        #region User
        public Guid CreateUser(Guid orgUnitId, string lastName, string firstName,
            string description, string signature, string password, string externalSource,
            string externalId, string eMail, DateTime passwordExpires, bool mustChangePassword,
            bool passwordNeverExpires, string passwordQuestion, string passwordAnswer,
            bool active, bool system, VisibilityEnum visibility)
        {
            // The signature is normalized before validation and storage.
            signature = NormalizeString(signature);

            string className = "SecurityManager.CreateUser";
            Guid userId = Guid.Empty;

            // Loads only the org unit row; the assert requires exactly one row.
            DSSecurity ds = this.SecurityDataFacade.GetOrgUnit(orgUnitId, null, null, false, false, false);
            BSAssert.Assert(ds.COrgUnitTable.Rows.Count == 1, "CreateGroup: ds.COrgUnitTable.Rows.Count /= 1");
            DSSecurity.COrgUnit orgUnitRow = ds.COrgUnitTable.FindByC_OID(orgUnitId);
            // Users of the internal domain, whose alias equals _internalDomainAlias, are validated
            // against InternalSignatureRegEx; all others are validated against
            // ExternalSignatureRegEx. The error message is chosen the same way.
            bool internalSignature = orgUnitRow != null && orgUnitRow.rCInDomain.mAlias == this._internalDomainAlias;
            string msg = internalSignature ? this.internalSignatureMessage : this.externalSignatureMessage;
            string signatureRegEx = internalSignature ? this.InternalSignatureRegEx : this.ExternalSignatureRegEx;
            // Validation happens before the transaction, so an invalid signature throws
            // ApplicationException without any database change.
            if (!Common.ValidateSignature(signature, signatureRegEx)) throw new ApplicationException(className + msg + signature);
            string domainAlias = orgUnitRow.mDomainAlias;
            string orgUnitAlias = orgUnitRow.mAlias;

            this.StartTransaction();

            try 
            {
                // The password is encrypted with the facade's Mode, IV and Key before it is
                // stored. The two empty strings fill the user row's password question and answer
                // slots.
                DSSecurity.CUser userRow = UserDSF.Create(ds, orgUnitId, domainAlias, orgUnitAlias, 
                    Principal.Identity.Name, 
                    lastName, firstName, description, signature, Common.GetEncryptedPassword(password, this.Mode, this.IV, this.Key),
                                                          externalSource, externalId, eMail, passwordExpires, mustChangePassword, passwordNeverExpires, 
                    string.Empty, string.Empty, active, system, visibility);
                userId = userRow.C_OID;
                this.SecurityDataFacade.CommitChanges(ds);
                this.SecurityDataFacade.AddAuditLogEntryForCreateObject(userRow);

                this.CommitTransaction();
            }
            catch (Exception exp) 
            {
                this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
                throw;
            }

            return userId;
        }
        #endregion User
        
        #region Group

        public Guid CreateGroup(Guid orgUnitId, string name, string description, string alias, string responsible, 
            bool administrator, bool inheritRoles, bool active)
		{
		    string className = "SecurityManager.CreateGroup";
		    Guid groupId = Guid.Empty;

			// The alias is validated in its original case and is upper-cased later inside the
			// transaction.
			if (!ValidateAlias(alias)) throw new ApplicationException(className + this.aliasMessage + alias);

            this.StartTransaction();

			try 
			{
				// The org unit supplies the domain and org unit aliases for the new group row.
				DSSecurity ds = this.SecurityDataFacade.GetOrgUnit(orgUnitId, null, null, false, false, false);
				BSAssert.Assert(ds.COrgUnitTable.Rows.Count == 1, "CreateGroup: ds.COrgUnitTable.Rows.Count /= 1");
				DSSecurity.COrgUnit orgUnitRow = ds.COrgUnitTable.FindByC_OID(orgUnitId);
				string domainAlias = orgUnitRow.mDomainAlias;
				string orgUnitAlias = orgUnitRow.mAlias;
				alias = alias.ToUpper();
				// A null responsible throws NullReferenceException here, inside the try, so the
				// transaction is rolled back.
				responsible = responsible.ToUpper();

				DSSecurity.CGroup groupRow = GroupDSF.Create(ds, orgUnitId, domainAlias, orgUnitAlias, Principal.Identity.Name, name, description, 
					alias, responsible, administrator, inheritRoles, active);
				groupId = groupRow.C_OID;

				this.SecurityDataFacade.CommitChanges(ds);
				this.SecurityDataFacade.AddAuditLogEntryForCreateObject(groupRow);

				// Copying the roles if inheritRoles is true
				if (inheritRoles) 
				{
					// The org unit's roles are copied only after the group row is saved, so the
					// copy can refer to the new group id.
					this.CopyOURolesToGroup(orgUnitId, groupRow.C_OID);
				}
				this.CommitTransaction();
			}
			catch (Exception exp) 
			{
				this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
				throw;
			}

			return groupId;
        }


        #endregion Group

        #region Role
        public Guid CreateRole(string name, string description, string alias, bool system)
		{
		    string className = "SecurityManager.CreateRole";
		    Guid roleId = Guid.Empty;

			// The alias is validated as given and upper-cased only inside the transaction.
			if (!ValidateAlias(alias)) throw new ApplicationException(className + this.aliasMessage + alias);

            this.StartTransaction();

			try 
			{
			    alias = alias.ToUpper();
				// A fresh dataset holds just the new role, so CommitChanges inserts only that row.
				DSSecurity ds = new DSSecurity();
				DSSecurity.CRole roleRow = RoleDSF.Create(ds, Principal.Identity.Name, name, description, alias, system);
				roleId = roleRow.C_OID;
				this.SecurityDataFacade.CommitChanges(ds);

				this.SecurityDataFacade.AddAuditLogEntryForCreateObject(roleRow);
				this.CommitTransaction();
			}
			catch (Exception exp) 
			{
				this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
				throw;
			}

			return roleId;
		}


		public Guid CreateCategory(string name, string description, string alias)
		{
            // The alias is normalized before validation, so the validated and stored values are
            // the same.
            alias = NormalizeString(alias);
		    string className = "SecurityManager.CreateCategory";
		    Guid categoryId = Guid.Empty;

			if (!ValidateAlias(alias)) throw new ApplicationException(className + this.aliasMessage + alias);

            this.StartTransaction();

			try 
			{
				// A fresh dataset holds just the new category row.
				DSSecurity ds = new DSSecurity();
				DSSecurity.COrgUnitCategory categoryRow = OrgUnitCategoryDSF.Create(ds, Principal.Identity.Name, name, description, alias);
				categoryId = categoryRow.C_OID;
				this.SecurityDataFacade.CommitChanges(ds);

				this.SecurityDataFacade.AddAuditLogEntryForCreateObject(categoryRow);
				this.CommitTransaction();
			}
			catch (Exception exp) 
			{
				this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
				throw;
			}

			return categoryId;
		}
		#endregion Role

        #region Service
        public Guid CreateService(string name, string description, string alias, bool system, string application)
		{
            // The alias is normalized before validation, so the validated and stored values are
            // the same.
            alias = NormalizeString(alias);
		    string className = "SecurityManager.CreateService";
		    Guid serviceId = Guid.Empty;

			if (!ValidateAlias(alias)) throw new ApplicationException(className + this.aliasMessage + alias);

            this.StartTransaction();

			try 
			{
				// A fresh dataset holds just the new service row; application is stored as given.
				DSSecurity ds = new DSSecurity();
				DSSecurity.CService serviceRow = ServiceDSF.
					Create(ds, Principal.Identity.Name, name, description, alias, system, application);
				serviceId = serviceRow.C_OID;
				this.SecurityDataFacade.CommitChanges(ds);

				this.SecurityDataFacade.AddAuditLogEntryForCreateObject(serviceRow);
				this.CommitTransaction();
			}
			catch (Exception exp) 
			{
				this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
				throw;
			}

			return serviceId;
        }

        #endregion Service

        #region OrgUnit
        /// <summary>
        /// The incoming org unit row in ds overwrites the stored row after an audit comparison, all
        /// within one transaction.
        /// </summary>
        public void UpdateOrgUnit(DSSecurity ds, Guid orgUnitId)
		{
		    string className = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			DSSecurity.COrgUnit ouRow1 = ds.COrgUnitTable.FindByC_OID(orgUnitId);
			this.StartTransaction();

			try 
			{
				// Loads only the org unit row, without any related tables, for comparison and
				// update.
				DSSecurity ds2 = this.SecurityDataFacade.GetOrgUnit(orgUnitId, null, 
					null, false, false, false);
				DSSecurity.COrgUnit ouRow2 = ds2.COrgUnitTable.FindByC_OID(orgUnitId);
				if (ouRow2 == null) 
					throw new InvalidOperationException("OrgUnit not found in the database: " + ouRow1.C_OID.ToString());

				// The audit entry is written while the stored row still holds its old values.
				this.SecurityDataFacade.AddAuditLogEntryForUpdateObject(ouRow2, ouRow1);

				OrgUnitDSF.UpdateAttributes(ouRow2, ouRow1);

				// Only the reloaded dataset is saved; the caller's ds is never committed.
				this.SecurityDataFacade.CommitChanges(ds2);
				this.CommitTransaction();
			}
			catch (Exception exp) 
			{
				this.RollbackTransaction();
                this.LogException(className, exp.Message, exp, this._traceSwitch, true);
				throw;
			}
        }

        #endregion OrgUnit
		#endregion Create/Update/Delete
	}
}
