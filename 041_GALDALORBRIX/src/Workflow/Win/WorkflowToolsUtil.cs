using System;

using System.Windows.Forms;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win
{
	/// <summary>
	/// Summary description for Util.
	/// </summary>
	public class WorkflowToolsUtil
	{
		/// <summary>
		/// Checks to see if the passed in toolContext config is configured correctly.  If not the passed in toolContext
		/// will be updated to the defaultConf for both column expressions and headers.  Will show MessaseBox when
		/// the config is incorrect.
		/// </summary>
		/// <param name="defaultConf">A known good configuration</param>
		/// <param name="toolContext">Configuration that needs to be verified</param>
		public static void VerifyToolConfig(ContextPropertyCollection defaultConf, ContextPropertyCollection toolContext, string colHeaderKey, string colExpressionKey)
		{
			const char configDelimiter = ';';
			
			// Read before the null check on toolContext, so defaultConf must already hold the
			// expression key. The default's expression count caps how many columns a tool may
			// configure.
			int maxExpressions = ListViewUtilities.ParseString(defaultConf[colExpressionKey].ValueAsString,configDelimiter).Length;
			
			if (toolContext == null)
				throw new ApplicationException("ToolContext must be set");

			// Both keys missing is treated as unconfigured and silently takes the defaults. Only
			// one key missing counts as an error and shows a message.
			if (!toolContext.ContainsKey(colHeaderKey) && !toolContext.ContainsKey(colExpressionKey))
			{
				toolContext[colHeaderKey] = defaultConf[colHeaderKey].Clone();
				toolContext[colExpressionKey] = defaultConf[colExpressionKey].Clone();
			}
			else if (!toolContext.ContainsKey(colHeaderKey) || !toolContext.ContainsKey(colExpressionKey))
			{
				MessageBox.Show("An error occured reading list configuration.  Default configuration will be used.");
				// Defaults are cloned so later edits to the tool context never change defaultConf.
				toolContext[colHeaderKey] = defaultConf[colHeaderKey].Clone();
				toolContext[colExpressionKey] = defaultConf[colExpressionKey].Clone();
			}
			
			string[] headers = ListViewUtilities.ParseString(toolContext[colHeaderKey].ValueAsString,configDelimiter);
			string[] expressions = ListViewUtilities.ParseString(toolContext[colExpressionKey].ValueAsString,configDelimiter);

			// Headers and expressions pair up by position. For example, 3 headers with 2
			// expressions, or 5 columns against a default of 4, falls back to the defaults.
			if ((headers.Length != expressions.Length) || (headers.Length > maxExpressions))
			{
				MessageBox.Show("An error occured reading worklist configuration.  Default configuration will be used.");
				toolContext[colHeaderKey] = defaultConf[colHeaderKey].Clone();
				toolContext[colExpressionKey] = defaultConf[colExpressionKey].Clone();
			}
		}
		
		/// <summary>
		/// Parses the column header and expression context properties from the passed in toolContext and stores them in a hashtable.
		/// </summary>
		/// <param name="toolContext">The WorkflowList ToolContext</param>
		/// <returns></returns>
		public static Hashtable ParseToolConfig(ContextPropertyCollection toolContext,string colHeaderKey, string colExpressionKey,string filterKey, string dateFormatKey)
		{
			Hashtable config = new Hashtable();
			const char configDelimiter = ';'; //char used to delmit each configuration.		
			
			string[] headers = ListViewUtilities.ParseString(toolContext[colHeaderKey].ValueAsString,configDelimiter);
			string[] expressions = ListViewUtilities.ParseString(toolContext[colExpressionKey].ValueAsString,configDelimiter);
			
			config.Add(colHeaderKey,headers);
			config.Add(colExpressionKey,expressions);
			
			if (toolContext.ContainsKey(filterKey))
				config.Add(filterKey,toolContext[filterKey].ValueAsString);
			
			// With no date format stored, the enum value LongDateString is added rather than a
			// string. Callers must therefore handle either type under this key.
			if (toolContext[dateFormatKey] == null)
				config.Add(dateFormatKey,DateFormatEnum.LongDateString);//the data format to use
			else
				config.Add(dateFormatKey,toolContext[dateFormatKey].ValueAsString);

			return config;	
		}
		
		/// <summary>
		/// Reads the MyDocuments directory from the registry.
		/// </summary>
		/// <returns>The MyDocuments directory</returns>
		/// 
		public static string ReadTemplateFolderDir()
		{
			//read the last used folder.  
			string initialDirectory = RegistryPreferences.Read("ProcessEditor","TemplateFolder");
			
			//if blank default to the MyDocuments folder
			if (initialDirectory.Length == 0)
				initialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

			return initialDirectory;
		}


		/// <summary>
		/// Writes the MyDocuments directory to the registry
		/// </summary>
		/// <param name="filename">Name of a file that exists in the directory you want to save.</param>
		public static void WriteTemplateFolderDir(string filename)
		{
			// A bare file name yields no directory, so the stored folder is left unchanged.
			string directory = PLACommon.GetDirName(filename);
			if (directory.Length > 0)
				RegistryPreferences.Write("ProcessEditor","TemplateFolder", directory);
		}

		/// <summary>
		/// Update ImageIndex columns in Dataset DSWorkflow as needed for rendering the icons in a workflow
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="useProjectInfoIcons"></param>
		/// <param name="showAllAsOfflineIfJobOffline"></param>
		/// <param name="userInfo"></param>
		/// <param name="indexColumnName"></param>
		/// <param name="imageList"></param>
		/// <param name="imageMap"></param>
		public static void UpdateIconIndices(DSWorkflow ds, bool useProjectInfoIcons, bool showAllAsOfflineIfJobOffline, IUserInfo userInfo, string indexColumnName, System.Windows.Forms.ImageList imageList, System.Collections.Hashtable imageMap)
		{
			if (ds == null)
				return;
			
			SortedList<string, object> unknownIcons = new SortedList<string, object>();
			
			string iconToUse;
			Guid rootId;
			int index;
			
			foreach (DSWorkflow.CActivity act in ds.CActivityTable)
			{
				if (!useProjectInfoIcons)
					iconToUse = act.mIcon;
				else
				{
					iconToUse = act.rCProjectInfo.mIcon;
					
					// A root activity has no root OID, so it uses its own OID for the checkout
					// lookup.
					rootId = act.IsmRootOIDNull() ? act.C_OID : act.mRootOID;					
					// The offline icon replaces the project icon when the activity is itself
					// offline, or when the flag is set and its root job is checked out.
					if ((act.mExecutionState == (int)ExecutionStateEnum.CheckedOut) ||
						(showAllAsOfflineIfJobOffline && OfflineCacheManager.Instance.IsCheckedOut(rootId, true, userInfo)))
					{//job is offline or all jobs worked on offline are to be logged as offline
						iconToUse = act.rCProjectInfo.mOfflineIcon;
					}
				}
				if ((iconToUse == string.Empty) || (iconToUse.Length == 0))
				{
					act[indexColumnName] = System.DBNull.Value;
					continue;
				}
				
				index = ResourceUtility.GetImage(iconToUse, imageList, imageMap);
				// Indices outside the image list are treated as missing, so the column is never
				// given a value that cannot be rendered.
				if ((index >= 0) && (index < imageList.Images.Count))
					act[indexColumnName] = index;
				else
				{
					act[indexColumnName] = System.DBNull.Value;
					// The sorted list removes duplicate names, so each missing icon is logged
					// once, in alphabetical order.
					if (!unknownIcons.ContainsKey(iconToUse))
						unknownIcons.Add(iconToUse, null);
				}
			}
			
			if (unknownIcons.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				foreach (string s in unknownIcons.Keys)
				{
					if (sb.Length > 0)
						sb.Append(", ");
					sb.Append(s);
				}
				// All missing icons are logged together in one entry after the loop rather than
				// once per activity.
				BxLog.LogError("WorkflowToolsUtil.UpdateIconIndices", "Missing icons in icon resource files: " + sb.ToString(), userInfo.UserName, GALDALOR.BRIX.Workflow.Tracing.Operation, false);
			}
		}
		
		/// <summary>
		/// Get licence setting for the job
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="context"></param>
		/// <param name="id"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		public static bool GetLicenceSettings(DSWorkflow ds, out string context, out string id, out double version)
		{
			id = string.Empty;
			version = 0;
			context = string.Empty;

			DSWorkflow.CActivity act;

			act = ActivityDSF.FindRoot(ds);
			// Returns false with empty outputs when there is no root activity or its configuration
			// is empty.
			if (act == null || act.mConfig.Length == 0)
				return false;

			ContextPropertyCollection 
			cxp = new ContextPropertyCollection();
			cxp.AddCommaSeparatedContext(act.mConfig);
	
			if (!cxp.ContainsKey("LicenceId"))
				return false;

			id = cxp["LicenceId"].ValueAsString;
			// Version defaults to 0 and context to an empty string when only LicenceId is present.
			version = BxContext.GetDoubleValueFromContext("LicenceVersion", cxp, 0);
			context = BxContext.GetStringValueFromContext("LicenceContext", cxp, "");
			return true;
		}



		/// <summary>
		/// Set licence settings for the job
		/// </summary>
		public static void SetLicenceSettings(DSWorkflow ds, string context, string id, double version)
		{
			DSWorkflow.CActivity act;

			act = ActivityDSF.FindRoot(ds);
			if (act == null)
				return;

			ContextPropertyCollection 
			cxp = new ContextPropertyCollection();
			if (act.mConfig.Length > 0)
				cxp.AddCommaSeparatedContext(act.mConfig);

			// An empty id removes all three licence keys instead of storing blanks.
			if (id.Length == 0)
			{
				if (cxp.ContainsKey("LicenceContext"))
					cxp.Remove("LicenceContext");
				if (cxp.ContainsKey("LicenceId"))
					cxp.Remove("LicenceId");
				if (cxp.ContainsKey("LicenceVersion"))
					cxp.Remove("LicenceVersion");
			}
			else
			{
				BxContext.UpdateValue(cxp, "LicenceContext", context);
				BxContext.UpdateValue(cxp, "LicenceId", id);
				BxContext.UpdateValue(cxp, "LicenceVersion", version);
			}
			
			string 
			s = cxp.GetCommaSeparatedContext();
			// Assigns only on change so an unchanged configuration does not mark the row as
			// modified.
			if (act.mConfig != s)
				act.mConfig = s;
		}
		
		/// <summary>
		/// Converts the date given into UTC, for the UTC day of the year relevant to the DateTime given.  The returned date is always UTC.
		/// 
		/// THIS METHOD ASSUMES THAT YOU ARE PASSING IN THE DATE ONLY PORTION OF THE DATETIME.  THE TIME WILL NOT BE TAKEN INTO CONSIDERATION!
		/// </summary>
		/// <param name="date">The DateTime to use.  Must be in "date only" format. That is the time = Midnight.  The time value will be ignored.</param>
		/// <returns></returns>
		public static DateTime GetUTCDate(DateTime date)
		{
			//We get the UTC offset for noon on the date.  We use noon instead of midnight because "Midnight" isn't a standard
			//time and due to daylight saving could actuall be 11pm or 1am depending on the decided time.  This representation
			//will be the same both in summer and winter time.
			int offset = TimeZone.CurrentTimeZone.GetUtcOffset(date.Date.AddHours(12)).Hours;
			
			//UTC offset values go from -12 to +11.  Hours over this value will just "roll over" to the other end of the spectrum but
			//it needs to be told first
			if (offset < -12)
				offset = -12;
			else if (offset > 11)
				offset = 11;
			
			//Lets convert it back again...
			return date.Date.AddHours(12+offset);
		}

		/// <summary>
		/// Takes the incoming toolContext and looks to see if it contains the "PLAItemId" and a datasource of the given name,
		/// if false it will try to create the datasource using the given work process.  If it was able to Create the
		/// datasource this function will return the key from the toolContext.  If false this will will return null
		/// </summary>
		/// <param name="desktopController">The desktopController</param>
		/// <param name="toolContext">The ToolContext to look into</param>
		/// <param name="key">The datasource key</param>
		/// <returns>The found datasource or null</returns>
		public static ContextProperty CreateDataItem(IDesktopController desktopController, ContextPropertyCollection toolContext, string key)
		{			
			if (!toolContext.ContainsKey(key))
			{
				IWorkflow wf = desktopController as IWorkflow;
				if (wf != null)
				{
					Guid activityOID = BxContext.GetGuidValue(toolContext,"PLAItemId");
					// Without an activity id there is nothing to attach a data item to, so the key
					// is not created.
					if (activityOID == Guid.Empty)
						return null;
					CreateDataItem(wf,activityOID,key);

				}

				//insert a blank in to avoid inifinate loop in the case that the data is not available yet.
				BxContext.UpdateValue(toolContext,key, "");
			}

			if (toolContext.ContainsKey(key))
				return toolContext[key];

			return null;
		}

		public static DSWorkflow.CDataItem CreateDataItem(IWorkflow wf, Guid activityOID, string key)
		{
			DSWorkflow.CDataItem d = null;
			// The process is loaded by the activity OID; a null result is not checked here.
			DSWorkflow ds = wf.GetProcess(activityOID,false);
			DSWorkflow.CActivity a = ds.CActivityTable.FindByC_OID(activityOID);
			if (a == null)
				return null;

			DSWorkflow savedResultDs;
			// Creates the item as persistent data with empty defaults. The row is read from the
			// returned dataset, not from ds.
			Guid newOID = wf.AddDataItem(activityOID, key, "", UsageTypeEnum.Internal, false, false, false, "", "", Guid.Empty, out savedResultDs);
			d = savedResultDs.CDataItemTable.FindByC_OID(newOID);
			return d;
		}

	}//END Class Util

}//END Namespace GALDALOR.BRIX.Workflow.Win
