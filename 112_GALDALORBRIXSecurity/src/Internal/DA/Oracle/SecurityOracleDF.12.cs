/*
 * Handles the Oracle side of the security data facade. It links roles, categories and
 * organisational units through stored procedures, regenerates the services lookup procedure and
 * the per-filter procedures as DDL, and copies reader rows into DSSecurity tables. Each public
 * method builds an OracleCommand, opens a connection through OpenOracleConnection, binds
 * parameters by name, executes, and calls CloseConnection in a finally block.
 * UpdateAccessProcedures assembles its procedure text from script fragments that ReadScriptFile
 * loads once and keeps in _cachedScripts. It relies on CheckProcedureName to vet every name
 * spliced into SQL. Guid lists go out as comma-separated hex strings, and FillDS turns RAW bytes
 * back into Guid values.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using Oracle.DataAccess.Client;
using System.IO;
using System.Reflection;


namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	/// <summary>
	/// Security Data Facade for Oracle
	/// </summary>
	public partial class SecurityOracleDF: DataFacadeOracleBase, ISecurityDF
	{

		#region CallScripts
		/// <summary>
		/// Returns the text of a script fragment. The first call for a fileName reads it, and every
		/// later call for that name returns the copy in _cachedScripts. A file under the configured
		/// script path takes precedence over the resource built into the assembly. A file changed
		/// after its first read is not reread, because later calls return the cached text.
		/// </summary>
		private string ReadScriptFile(string fileName)
		{
			if (_cachedScripts.ContainsKey(fileName) == false)
			{
				// The app setting is read only while _scriptPath is still null. Its fallback is an
				// empty string, which Path.Combine leaves as just the file name, so the file is
				// then looked up relative to the current directory.
				if (_scriptPath == null)
					_scriptPath = BSContext.GetStringValueFromAppSettings("GALDALOR.BRIX.Security.ScriptPath", string.Empty);  

				string result;

				string pathToScript = System.IO.Path.Combine(_scriptPath, fileName);
				StreamReader sr;
				if (File.Exists(pathToScript))
				{
					sr = new StreamReader(pathToScript);
					result = sr.ReadToEnd();
					sr.Close();
				}
				else
				{
					// With no file on disk, the fragment comes from the embedded resource named by
					// the prefix plus fileName, e.g. GetServicesForItemsAll.txt becomes
					// GALDALOR.BRIX.Security.DAL.Oracle.GetServicesForItemsAll.txt. A missing
					// resource yields a null stream, and the StreamReader constructor then throws.
					Assembly asm = Assembly.GetExecutingAssembly();
					Stream res = asm.GetManifestResourceStream("GALDALOR.BRIX.Security.DAL.Oracle." + fileName);
					sr = new StreamReader(res);
					result = sr.ReadToEnd();
					sr.Close();
				}
				// The text is cached only after a successful read, so a lookup that threw is tried
				// again on the next call.
				_cachedScripts.Add(fileName, result);
			}
			return _cachedScripts[fileName];
		}
 

		/// <summary>
		/// Fragment that UpdateAccessProcedures splices in for a filter definition with mode 1; its
		/// &lt;FILTER_ALIAS&gt; and &lt;FILTER_PROCEDURE_NAME&gt; placeholders are replaced there.
		/// </summary>
		private string GetServicesForItemsFilter()
		{

			return ReadScriptFile("GetServicesForItemsFilter.txt");
		}


		/// <summary>
		/// Counterpart of GetServicesForItemsFilter used for mode 2, with the same placeholder
		/// substitution.
		/// </summary>
		private string GetServicesForItemsAll()
		{

			return ReadScriptFile("GetServicesForItemsAll.txt");

		}
		



		/// <summary>
		/// Opening part of the generated procedure body, placed right after Begin and before the
		/// per-filter fragments.
		/// </summary>
		private string GetServicesForItemsBodyStart()
		{
			return ReadScriptFile("GetServicesForItemsBodyStart.txt");


		}

		/// <summary>
		/// Closing part of the body, placed after the last per-filter fragment and before the final
		/// End;.
		/// </summary>
		private string GetServicesForItemsBodyEnd()
		{

			return ReadScriptFile("GetServicesForItemsBodyEnd.txt");


		}
		#endregion

		#region RoleCategory Relation

		/// <summary>
		/// Links roles to a category by calling Security_SPBMR_AddRolesToCateg. The category may be
		/// named by id, by alias or both. An empty Guid or a null or empty alias is sent as a null
		/// parameter rather than left out, so all five parameters are always bound. Roles go as two
		/// comma-separated lists, one of aliases and one of hex ids, and each list is null when its
		/// array is null or empty.
		/// </summary>
		public void AddRolesToCategory(Guid categoryId, string categoryAlias, Guid[] roleIds, string[] roleAliases)
		{
			// The caller's principal name is sent as p_C_UID, declared with size 100.
			string userName = PrincipalName;

			using (OracleCommand oracleCmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					oracleCmd.Connection = OpenOracleConnection();

					// BindByName makes the Oracle provider match parameters to the procedure's
					// arguments by name, so the order of the AddParameter calls below has no
					// effect.
					oracleCmd.BindByName = true;
					oracleCmd.CommandText = (string)("Security_SPBMR_AddRolesToCateg");

					DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_UID"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(100), (object)(userName));
					if (categoryAlias != null && categoryAlias.Equals(String.Empty) == false)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(categoryAlias));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), null);
					}

					if (categoryId != Guid.Empty)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), (object)(categoryId));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), null);
					}
					
					// Role aliases are joined with commas, e.g. ["Admin", "Reader", "Audit"]
					// becomes "Admin,Reader,Audit". An alias that itself contains a comma reads
					// the same as two aliases in the joined text.
					if (roleAliases != null && roleAliases.Length > 0)
					{
						String strTmp1 = (String)roleAliases[0];
						String strTmp2 = ",";
						for (int i = 1; i < roleAliases.Length; i++)
						{
							strTmp1 = strTmp1 + (String)(strTmp2) + roleAliases[i];
						}
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), (object)(strTmp1));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), null);
					}
										
					// Each id is written as the 32 hex digits of Guid.ToByteArray, whose first
					// three groups are byte-reversed: 00112233-4455-6677-8899-AABBCCDDEEFF becomes
					// 33221100554477668899AABBCCDDEEFF. At 32 digits per id plus a comma between
					// ids, 121 ids make 3,992 characters, within the declared size of 4000.
					if (roleIds != null && roleIds.Length > 0)
					{
						//intToHex --> roleIds[0].ToByteArray()
						String strTmp1 = (BitConverter.ToString(roleIds[0].ToByteArray())).Replace("-", "");
						String strTmp2 = ",";
						for (int i = 1; i < roleIds.Length; i++)
						{							
							strTmp1 = strTmp1 + (String)(strTmp2) + (BitConverter.ToString(roleIds[i].ToByteArray())).Replace("-", "");
						}
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), (object)(strTmp1));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), null);
					}

					oracleCmd.BindByName = true;
					oracleCmd.ExecuteNonQuery();


					oracleCmd.Dispose();

				}
				catch (Exception e)
				{
					// Only the message is kept. The error is logged under SecurityOracleDF plus
					// this method's name with the current identity, then rethrown as a plain
					// Exception. Callers therefore lose the original exception type, inner
					// exception and stack trace.
					string message = e.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					// Runs on success and on failure, so the connection opened above is released
					// even when binding or execution throws.
					CloseConnection();
				}
			}
		}


		/// <summary>
		/// Entfernt Rollen von einer Category in verschiedenen Datenobjekten
		/// </summary>
		public void RemoveRolesFromCategory(Guid categoryId, string categoryAlias,
											Guid[] roleIds, string[] roleAliases)
		{
			string userName = PrincipalName; 

			using (OracleCommand oracleCmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					oracleCmd.Connection = OpenOracleConnection();

					oracleCmd.BindByName = true;
					oracleCmd.CommandText = (string)("Security_SPBMR_RemoveRolesFrom");

					//Ausführen
					DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_UID"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(100), (object)(userName));
					// Unlike AddRolesToCategory, an empty category id or a null or empty alias is
					// not bound at all here. The category id goes out as p_C_OID_Domain.
					if (categoryId != Guid.Empty)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Domain"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), (object)(categoryId));
					}
					if (categoryAlias != null && categoryAlias.Equals(String.Empty) == false)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(categoryAlias));
					}


					// Role lists are built exactly as in AddRolesToCategory: comma-joined aliases
					// and comma-joined 32-digit hex ids, each null when its array is null or
					// empty.
					if (roleAliases != null && roleAliases.Length > 0)
					{
						String strTmp1 = (String)roleAliases[0];
						String strTmp2 = ",";
						for (int i = 1; i < roleAliases.Length; i++)
						{
							strTmp1 = strTmp1 + (String)(strTmp2) + roleAliases[i];
						}
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), (object)(strTmp1));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), null);
					}
										
					if (roleIds != null && roleIds.Length > 0)
					{
						//intToHex --> roleIds[0].ToByteArray()
						String strTmp1 = (BitConverter.ToString(roleIds[0].ToByteArray())).Replace("-", "");
						String strTmp2 = ",";
						for (int i = 1; i < roleIds.Length; i++)
						{							
							strTmp1 = strTmp1 + (String)(strTmp2) + (BitConverter.ToString(roleIds[i].ToByteArray())).Replace("-", "");
						}
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), (object)(strTmp1));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), null);
					}

					oracleCmd.BindByName = true;
					oracleCmd.ExecuteNonQuery();

					oracleCmd.Dispose();

				}
				catch (Exception e)
				{
					// Same log-and-rethrow pattern as the other relation methods; only the message
					// text is passed on.
					String message = e.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					CloseConnection();
				}
			
			}

		}

		#endregion

		#region OrgUnit Roles Relation


		/// <summary>
		/// Assigns roles to an organisational unit through Security_SPBMR_AddOrgUnitToRol. The unit
		/// is named by id and/or alias, each sent as null when empty. domainAlias is bound
		/// unchanged as p_mDomainAlias, including a null value. Role aliases and ids are turned
		/// into comma-separated lists the same way as for categories.
		/// </summary>
		public void AddOrgUnitToRoles(Guid orgUnitId, string orgUnitAlias, string domainAlias,
									  Guid[] roleIds, string[] roleAliases)
		{	
			string userName = PrincipalName; 

			using (OracleCommand oracleCmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					oracleCmd.Connection = OpenOracleConnection();

					oracleCmd.BindByName = true;
					oracleCmd.CommandText = (string)("Security_SPBMR_AddOrgUnitToRol");

					//Ausführen
					DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_UID"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(100), (object)(userName));
					if (orgUnitId != Guid.Empty)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), (object)(orgUnitId));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), null);
					}
					if (orgUnitAlias != null && orgUnitAlias.Equals(String.Empty) == false)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(orgUnitAlias));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), null);
					}

					DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mDomainAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(domainAlias));


					if (roleAliases != null && roleAliases.Length > 0)
					{
						String strTmp1 = (String)roleAliases[0];
						String strTmp2 = ",";
						for (int i = 1; i < roleAliases.Length; i++)
						{
							strTmp1 = strTmp1 + (String)(strTmp2) + roleAliases[i];
						}
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), (object)(strTmp1));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), null);
					}
										
					if (roleIds != null && roleIds.Length > 0)
					{
						//intToHex --> roleIds[0].ToByteArray()
						String strTmp1 = (BitConverter.ToString(roleIds[0].ToByteArray())).Replace("-", "");
						String strTmp2 = ",";
						for (int i = 1; i < roleIds.Length; i++)
						{							
							strTmp1 = strTmp1 + (String)(strTmp2) + (BitConverter.ToString(roleIds[i].ToByteArray())).Replace("-", "");
						}
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), (object)(strTmp1));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), null);
					}

					oracleCmd.BindByName = true;
					oracleCmd.ExecuteNonQuery();

					oracleCmd.Dispose();

				}
				catch (Exception e)
				{
					String message = e.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					CloseConnection();
				}

			}
		}


		/// <summary>
		/// Entfernt eine Rolle von einer OrgUnit in verschiedenen Datenobjekten
		/// </summary>
		public void RemoveOrgUnitFromRoles(Guid orgUnitId, string orgUnitAlias, string domainAlias,
											Guid[] roleIds, string[] roleAliases)
		{
			string userName = PrincipalName;  

			using (OracleCommand oracleCmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					oracleCmd.Connection = OpenOracleConnection();

					oracleCmd.BindByName = true;
					oracleCmd.CommandText = (string)("Security_SPBMR_RemoveOrgUnitFr");

					//Ausführen
					DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_UID"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(100), (object)(userName));
					// The unit id and alias are always bound, as null when empty, as in
					// AddOrgUnitToRoles. RemoveRolesFromCategory, by contrast, leaves empty values
					// out.
					if (orgUnitId != Guid.Empty)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), (object)(orgUnitId));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), null);
					}
					if (orgUnitAlias != null && orgUnitAlias.Equals(String.Empty) == false)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(orgUnitAlias));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), null);
					}


					if (roleAliases != null && roleAliases.Length > 0)
					{
						String strTmp1 = (String)roleAliases[0];
						String strTmp2 = ",";
						for (int i = 1; i < roleAliases.Length; i++)
						{
							strTmp1 = strTmp1 + (String)(strTmp2) + roleAliases[i];
						}
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), (object)(strTmp1));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), null);
					}
										
					// Same hex encoding as the other methods, so a given Guid produces the same
					// string here as in the Add methods.
					if (roleIds != null && roleIds.Length > 0)
					{
						//intToHex --> roleIds[0].ToByteArray()
						String strTmp1 = (BitConverter.ToString(roleIds[0].ToByteArray())).Replace("-", "");
						String strTmp2 = ",";
						for (int i = 1; i < roleIds.Length; i++)
						{							
							strTmp1 = strTmp1 + (String)(strTmp2) + (BitConverter.ToString(roleIds[i].ToByteArray())).Replace("-", "");
						}
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), (object)(strTmp1));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Roles"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(4000), null);
					}

					oracleCmd.BindByName = true;
					oracleCmd.ExecuteNonQuery();

					oracleCmd.Dispose();

				}
				catch (Exception e)
				{
					String message = e.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					CloseConnection();
				}
			
			}

		}

		#endregion

		#region OrgUnit Categories Relation


		/// <summary>
		/// Links an organisational unit to a category through Security_SPBMR_AddOrgUnitToCat. The
		/// alias checks here test only for null, so an empty string is sent as an empty string
		/// rather than null, unlike in the role methods.
		/// </summary>
		public void AddOrgUnitToCategory(Guid orgUnitId, string orgUnitAlias, string domainAlias,
										 Guid categoryId, string categoryAlias)
		{
			string userName = PrincipalName;

			using (OracleCommand oracleCmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					oracleCmd.Connection = OpenOracleConnection();

					oracleCmd.BindByName = true;
					oracleCmd.CommandText = (string)("Security_SPBMR_AddOrgUnitToCat");

					//Ausführen
					DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_UID"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(100), (object)(userName));
					if (orgUnitId != Guid.Empty)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_OU"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), (object)(orgUnitId));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_OU"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), null);
					}
					// domainAlias is bound only together with a non-null orgUnitAlias. When the
					// unit is given by id alone, the domain is sent as null whatever value was
					// passed.
					if (orgUnitAlias != null)
					{						
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_OU"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(orgUnitAlias));						
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mDomainAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(domainAlias));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_OU"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), null);
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mDomainAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), null);
					}

					if (categoryAlias != null)
					{						
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Category"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(categoryAlias));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Category"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), null);
					}

					if (categoryId != Guid.Empty)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Category"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), (object)(categoryId));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Category"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), null);
					}
					

					oracleCmd.BindByName = true;
					oracleCmd.ExecuteNonQuery();

					oracleCmd.Dispose();
				}
				catch (Exception e)
				{					
					String message = e.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					CloseConnection();
				}

			}

		}


		/// <summary>
		/// Entfernt eine OrgUnit von einer Category in verschiedenen Datenobjekten
		/// </summary>
		public void RemoveOrgUnitFromCategory(Guid orgUnitId, string orgUnitAlias, string domainAlias,
												Guid categoryId, string categoryAlias)
		{
			string userName = PrincipalName;

			using (OracleCommand oracleCmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{

				try
				{
					oracleCmd.Connection = OpenOracleConnection();

					oracleCmd.BindByName = true;
					oracleCmd.CommandText = (string)("Security_SPBMR_RemoveOrgUnit_8");

					//Ausführen
					DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_UID"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(100), (object)(userName));
					// Parameters are bound category first here, the reverse of
					// AddOrgUnitToCategory; with BindByName set, the order does not change the
					// call.
					if (categoryId != Guid.Empty)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Category"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), (object)(categoryId));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_Category"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), null);
					}
					if (categoryAlias != null)
					{						
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Category"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(categoryAlias));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_Category"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), null);
					}
					
					if (orgUnitId != Guid.Empty)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_OU"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), (object)(orgUnitId));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_C_OID_OU"), (OracleDbType)(OracleDbType.Raw), (Int32)(16), null);
					}
					// As in AddOrgUnitToCategory, the domain alias is sent only with a non-null
					// unit alias.
					if (orgUnitAlias != null)
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_OU"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(orgUnitAlias));						
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mDomainAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), (object)(domainAlias));
					}
					else
					{
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mAlias_OU"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), null);
						DataObjectUtilityOracle.AddParameter(oracleCmd, ("p_mDomainAlias"), (OracleDbType)(OracleDbType.NVarchar2), (Int32)(20), null);
					}
					

					oracleCmd.BindByName = true;
					oracleCmd.ExecuteNonQuery();

					oracleCmd.Dispose();

				}
				catch (Exception e)
				{
					
					String message = e.Message;
					BSLog.LogError("SecurityOracleDF." + MethodBase.GetCurrentMethod().Name, message, Principal.Identity.Name, traceSwitch, false);
					throw new Exception(message);
				}
				finally
				{
					CloseConnection();
				}
			
			}

		}

		#endregion

		#region Filter

		/// <summary>
		/// Erzeugt/Updated die Stored-Procedures für die aktuelle Liste von Filter-Definitionen.
		/// </summary>
		public bool UpdateAccessProcedures(ArrayList filterDefinitions)
		{
			// Result becomes true only after the using block ends, so the method either returns
			// true or throws. There is no catch, so database and validation errors reach the
			// caller unlogged, after finally has closed the connection.
			bool Result = false;
			using (OracleCommand oracleCmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					oracleCmd.Connection = OpenOracleConnection();

					oracleCmd.BindByName = true;
					
					// The command starts as a stored procedure call but is switched to text,
					// because what runs is a CREATE OR REPLACE statement, not a call.
					oracleCmd.CommandType = CommandType.Text;

					DSSecurity dsSec = new DSSecurity();

					// The header declares eight optional arguments with defaults of NULL, 1 or 0.
					// Callers of Security_SPBMR_GetServicesForI may therefore pass only the
					// arguments they need.
					String script = String.Empty;
					script += "create or replace Procedure ";
					script += "Security_SPBMR_GetServicesForI";
					script += System.Environment.NewLine;
					script += "(";
					script += System.Environment.NewLine;
					script += "\tp_mSignature varchar default NULL,";
					script += System.Environment.NewLine;
					script += "\tp_mGroupAlias varchar default NULL,";
					script += System.Environment.NewLine;
					script += "\tp_mOUAlias varchar default NULL,";
					script += System.Environment.NewLine;
					script += "\tp_mDomainAlias varchar default NULL,";
					script += System.Environment.NewLine;
					script += "\tp_dataDomainAlias varchar default NULL,";
					script += System.Environment.NewLine;
					script += "\tp_mConceptIds varchar default null,";
					script += System.Environment.NewLine;
					script += "\tp_UseDataItems number default 1,";
					script += System.Environment.NewLine;
					script += "\tp_ReturnItemsOnly number default 0";
					script += System.Environment.NewLine;
					script += ")";
					script += System.Environment.NewLine;
					script += "As";
					script += System.Environment.NewLine;
					script += "Begin";
					script += System.Environment.NewLine;
					// The body is BodyStart, then one fragment per active filter definition in
					// list order, then BodyEnd and End;. Each call therefore rebuilds the whole
					// procedure from the current filterDefinitions.
					script += GetServicesForItemsBodyStart();
					script += System.Environment.NewLine;

					// Each element must be a string array with at least four entries: index 0 is
					// the filter alias, 1 the filter procedure name and 3 the mode; index 2 is not
					// read. Any other element type fails the cast with InvalidCastException, and a
					// shorter array throws IndexOutOfRangeException.
					foreach(Object o in filterDefinitions)
					{
						string[] flt = (String[]) o;
						string filterAlias = flt[0];
						string filterProcedureName = flt[1];
						//Nutzt die Filterdefinition der jeweiligen SP (0 = Stored Procedure nicht verwenden,
						//1 = definierte Stored Procedure verwenden, 2 = Alle Datenobjekte)
						string dataObjectFilter = flt[3];

						int intDOF = 0;

						// Only the exact strings "1" and "2" select a mode. Anything else, such as
						// "0", " 1" or "3", leaves intDOF at 0 and the definition adds nothing. A
						// null mode string throws NullReferenceException at this Equals call.
						if(dataObjectFilter.Equals("1")) intDOF = 1;
						else if(dataObjectFilter.Equals("2")) intDOF = 2;

						//Filter Queries bauen
						if(intDOF == 1 || intDOF == 2)
						{
							string strTmp = String.Empty;

							// The procedure name is vetted before it is pasted into SQL. One
							// invalid name throws ArgumentException before anything has executed,
							// so the existing procedure stays as it was.
							CheckProcedureName(filterProcedureName);
							// Doubling single quotes lets the alias sit inside an SQL string
							// literal in the template, e.g. Sales'East becomes Sales''East. A null
							// alias is substituted as an empty string.
							string aliasLiteral = (filterAlias == null) ? String.Empty : filterAlias.Replace("'", "''");

							// Mode 1 uses the filter template and mode 2 the all-objects template;
							// both get the same alias and procedure name.
							if(intDOF == 1)
								strTmp = GetServicesForItemsFilter().                                
									Replace("<FILTER_ALIAS>", aliasLiteral).
									Replace("<FILTER_PROCEDURE_NAME>", filterProcedureName);
							else
								strTmp = GetServicesForItemsAll().
									Replace("<FILTER_ALIAS>", aliasLiteral).
									Replace("<FILTER_PROCEDURE_NAME>", filterProcedureName);

							script += strTmp;
							script += System.Environment.NewLine;
						}
					}	

					script += GetServicesForItemsBodyEnd();
					script += System.Environment.NewLine;

					script += "End;";
					script += System.Environment.NewLine;

					oracleCmd.CommandText = (string)(script);
										
					oracleCmd.BindByName = true;
					oracleCmd.ExecuteNonQuery();

					oracleCmd.Dispose();

				}
				finally
				{
					CloseConnection();
				}
			}
			Result = true;
			return Result;

		}

				
		/// <summary>
		/// Returns count tab characters, e.g. 3 gives three tabs; zero or a negative count gives an
		/// empty string.
		/// </summary>
		private string Tabulators(int count)
		{
			string tmp = String.Empty;
			if(count > 0)
			{
				for(int i = 1; i <= count; i++)
				{
					tmp += "\t";
				}
			}
			return tmp;
		}

		/// <summary>
		/// Accepts a letter followed by letters, digits, _, $ or #, optionally qualified once with
		/// a dot. MY_FILTER and SEC.Filter$1 pass, while 1FILTER, a.b.c, names with spaces or
		/// quotes, and null throw ArgumentException.
		/// </summary>
		private static void CheckProcedureName(string spName)
		{
			if (spName == null || !Regex.IsMatch(spName, @"^[A-Za-z][A-Za-z0-9_$#]*(\.[A-Za-z][A-Za-z0-9_$#]*)?$"))
				throw new ArgumentException("Invalid procedure name.", "spName");
		}

		/// <summary>
		/// Löscht die passende Stored-Procedure.
		/// </summary>
		public bool DeleteFilterProcedures(string spName)
		{
			// The name is checked before any connection opens, since it is concatenated directly
			// into the DROP statement. Dropping a procedure that does not exist makes Oracle raise
			// an error, which reaches the caller because there is no catch.
			bool result = false;
			CheckProcedureName(spName);

			using (OracleCommand oracleCmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					oracleCmd.Connection = OpenOracleConnection();

					oracleCmd.BindByName = true;
					
					oracleCmd.CommandType = CommandType.Text;

					String script = String.Empty;
					script += "Drop Procedure " + spName;
					script += System.Environment.NewLine;

					oracleCmd.CommandText = (string)(script);
										
					oracleCmd.BindByName = true;
					oracleCmd.ExecuteNonQuery();

					oracleCmd.Dispose();

				}
				finally
				{
					CloseConnection();
				}
			}
			result = true;
			return result;

		}
		

		/// <summary>
		/// Erzeugt/Updated die Stored-Procedure für die übergebene Filter-Definition.
		/// </summary>
		public bool UpdateFilterProcedures(string spName, string spBody, bool newSP)
		{
			bool result = false;
			string script = String.Empty;
			// The name is validated before it is used in either DDL statement below.
			CheckProcedureName(spName);
			using (OracleCommand oracleCmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure))
			{
				try
				{
					oracleCmd.Connection = OpenOracleConnection();

					oracleCmd.BindByName = true;

					//Wegschmeissen --> Oracle kann nicht ALTER Procedure
					try
					{
						oracleCmd.CommandType = CommandType.Text;

						script = String.Empty;
						script = "Drop Procedure " + spName;

						oracleCmd.CommandText = (string)(script);

					
						oracleCmd.BindByName = true;
						oracleCmd.ExecuteNonQuery();

						oracleCmd.Dispose();

					}
					catch(Exception e)
					{
						// The drop error is caught and discarded whatever its cause, so a
						// procedure that does not exist yet is still created below.
						String message = e.Message;
					}

					oracleCmd.CommandText = (string)(script);

					// A plain CREATE, not CREATE OR REPLACE, succeeds only if the drop removed the
					// procedure or it never existed. Otherwise Oracle reports the name as already
					// in use and the exception propagates.
					script = "create ";
					
					script += "Procedure ";
					script += spName;
					script += System.Environment.NewLine;
					script += "(";
					script += System.Environment.NewLine;
					// The generated procedure always has the signature (OOID raw, GOID raw, UOID
					// raw, UseDataItems number). spBody is appended after As exactly as given, so
					// it must supply any declarations and the Begin ... End; block itself.
					script += "\tOOID raw,";
					script += System.Environment.NewLine;
					script += "\tGOID raw,";
					script += System.Environment.NewLine;
					script += "\tUOID raw,";
					script += System.Environment.NewLine;
					script += "\tUseDataItems number";
					script += System.Environment.NewLine;
					script += ")";
					script += System.Environment.NewLine;
					script += "As";
					script += System.Environment.NewLine;
					script += spBody;
					script += System.Environment.NewLine;
					
					oracleCmd.CommandText = (string)(script);
										
					oracleCmd.BindByName = true;
					oracleCmd.ExecuteNonQuery();

					oracleCmd.Dispose();

				}
				finally
				{
					CloseConnection();
				}
			}
			// Returns true whenever the CREATE ran without an exception escaping the using block.
			result = true;
			return result;
		}

		#endregion


		#region EmployeeData

		/// <summary>
		/// Static accessors that read the signature or alias column of a typed DSSecurity row.
		/// </summary>
		internal static String GetSignature(DSSecurity.CUser user)
		{
			return user.mSignature;
		}


		
		internal static String GetOUAlias(DSSecurity.COrgUnit ou)
		{
			return ou.mAlias;
		}

		internal static String GetGroupAlias(DSSecurity.CGroup group)
		{
			return group.mAlias;
		}

		/// <summary>
		/// Each setter writes the value into the row and returns the same value, so it can be used
		/// inside an expression.
		/// </summary>
		internal static String SetSignature(DSSecurity.CUser user, String signature)
		{
			user.mSignature = signature;
			return signature;
		}


		internal static String SetOUAlias(DSSecurity.COrgUnit ou, String alias)
		{
			ou.mAlias = alias;
			return alias;
		}

		internal static String SetGroupAlias(DSSecurity.CGroup group, String alias)
		{
			group.mAlias = alias;
			return alias;
		}


		#endregion

		#region Utility

		/// <summary>
		/// Fills several DSSecurity tables from one reader that returns several result sets. The
		/// i-th name in tables receives the rows of the i-th result set, so the array order must
		/// match the order in which the command returns them. Each row is accepted right after
		/// being added, so it is Unchanged and a later update would not treat it as an insert.
		/// </summary>
		private static void FillDS( string[] tables, DSSecurity ds, OracleCommand oracleCmd, OracleDataAdapter da )
		{			
			OracleDataReader oracleReader = oracleCmd.ExecuteReader();
			
			for( int i = 0; i < tables.Length ; i++ )
			{
				DataColumnCollection cols = ds.Tables[tables[i]].Columns;
				int columnCount = cols.Count;

				while ( oracleReader.Read() )
				{
					System.Data.DataRow dr = ds.Tables[tables[i]].NewRow();
					for ( int j = 0; j < oracleReader.FieldCount; ++j )
					{
						// Every reader column name must exist in the target table: cols[name]
						// returns null for an unknown name, and reading its DataType then throws.
						string name = oracleReader.GetName(j);
						object val = oracleReader.GetValue(j);
						
						// A RAW value in a Guid column becomes a Guid through the byte-array
						// constructor, the inverse of the ToByteArray encoding above; it must be
						// exactly 16 bytes. A single space in a string column becomes an empty
						// string, and an empty byte array becomes null.
						if ( cols[name].DataType == typeof( Guid ) && val != System.DBNull.Value )
							val = new Guid((byte[])val);
						if ( cols[name].DataType == typeof( string ) && val.ToString() == " " )
							val = "";
						if ( cols[name].DataType == typeof( byte[] ) && val is byte[] && ((byte[])val).Length == 0 )
							val = null;

						dr[name] = val;
					}
					ds.Tables[tables[i]].Rows.Add(dr);
					dr.AcceptChanges();
				}
				// Moves to the next result set once this table's rows are exhausted.
				oracleReader.NextResult();
			}
		}
			
		
		/// <summary>
		/// Single-table form of FillDS with the same value conversions and the same rule that every
		/// reader column must exist in the table.
		/// </summary>
		private static void FillDS( string table, DSSecurity ds, OracleCommand oracleCmd, OracleDataAdapter da )
		{			
			DataColumnCollection cols = ds.Tables[table].Columns;
			int columnCount = cols.Count;
			OracleDataReader oracleReader = oracleCmd.ExecuteReader();
			while ( oracleReader.Read() )
			{
				System.Data.DataRow dr = ds.Tables[table].NewRow();

				for ( int i = 0; i < oracleReader.FieldCount; ++i )
				{
					string name = oracleReader.GetName(i);
					object val = oracleReader.GetValue(i);
						
					if ( cols[name].DataType == typeof( Guid ) && val != System.DBNull.Value )
						val = new Guid((byte[])val);
					if ( cols[name].DataType == typeof( string ) && val.ToString() == " " )
						val = "";
					if ( cols[name].DataType == typeof( byte[] ) && val is byte[] && ((byte[])val).Length == 0 )
						val = null;

					dr[name] = val;				
				}
				ds.Tables[table].Rows.Add(dr);
				// AcceptChanges runs on the whole table after each row. Any rows already in the
				// table with pending changes are therefore accepted too, not just those read here.
				ds.Tables[table].AcceptChanges();
			}
		}


		#endregion
	}
}
