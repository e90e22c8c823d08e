/*
 * Provides the advanced search form where criteria for jobs, subjobs and templates are entered,
 * and hands them to the tool context as a serialized criteria set, a readable summary and two
 * flags. On EnterTool, captions are resolved from configuration, the Clear shortcut is built once,
 * and BindData resets the fields and restores the last stored query from ToolContext. On
 * BeforeLeave, GetSearchCriteria reads every control into a ContextPropertyCollection, with '%'
 * wildcards added to typed text. It also decides whether the criteria are specific enough and
 * whether to warn. The stored "SearchCriteria" entry is what SetLastQuery parses on the next
 * entry, so the property keys written and read must stay in step.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Text;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;


namespace GALDALOR.BRIX.Workflow.Win.PM
{
	/// <summary>
	/// Search tool in em where you put in search criteria for both job/subjobs and/or templates
	/// </summary>
	public class SearchCriteriaAdvancedCtrl : GALDALOR.BRIX.Win.PLA.SimpleToolBase
	{
		/// <summary>
		/// ToolContext key for the flag that says whether the entered criteria are specific enough;
		/// public so readers of the context can use the same key.
		/// </summary>
		public const string SufficientSearchCriteriaKey = "SufficientSearchCriteria";
		/// <summary>
		/// ToolContext key for the flag set when a template alone made the criteria sufficient
		/// while few other criteria were present.
		/// </summary>
		public const string WarningSearchCriteriaKey = "WarningSearchCriteria";

		/// <summary>
		/// Array returned by Shortcuts; it stays null until CreateShortcuts runs.
		/// </summary>
		private GALDALOR.BRIX.Win.PLA.NavigationItem[] _navigationItems;
		/// <summary>
		/// The Clear menu item; once it is non-null, CreateShortcuts does nothing.
		/// </summary>
		private GALDALOR.BRIX.Win.PLA.NavigationItem _shortcutClear;
		/// <summary>
		/// Target caption resolved on each entry; it is used both for the field labels and in the
		/// search summary text.
		/// </summary>
		private string _projectInfoTargetText;
		private string _projectInfoNameText;
		/// <summary>
		/// Cache behind the SecurityIntegrator property, filled on first access.
		/// </summary>
		private IOrganisation _securityIntegrator;
		private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
		private System.Windows.Forms.GroupBox gbInformation;
		private System.Windows.Forms.TextBox txtProjectId;
		private System.Windows.Forms.Label lblProjectId;
		private System.Windows.Forms.TextBox txtTargetId;
		private System.Windows.Forms.Label lblTargetId;
		private System.Windows.Forms.GroupBox gbCustomer;
		private CustomerSelector customerSelector;
		private System.Windows.Forms.TextBox txtProjectName;
		private System.Windows.Forms.Label lblProjectName;
		private System.Windows.Forms.TextBox txtTargetName;
		private System.Windows.Forms.Label lblTargetName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox gbResponsible;
		private System.Windows.Forms.TextBox txtLocation;
		private System.Windows.Forms.Label label1;
		private ResponsibleUnitSelector responsibleUnitSelector;
		private ResponsibleSelector responsibleSelector;
		private System.Windows.Forms.GroupBox gbDate;
		private System.Windows.Forms.GroupBox gbTemplate;
		private System.Windows.Forms.CheckBox chbTerminated;
		private System.Windows.Forms.CheckBox chbHistoric;
		private System.Windows.Forms.CheckBox chbActive;
		private TemplateDropdown templateDropdown;
		private System.Windows.Forms.Label label14;
		private GALDALOR.BRIX.Win.Toolbox.FunDateTimePicker2 dtCompletionDateTo;
		private System.Windows.Forms.Label label6;
		private GALDALOR.BRIX.Win.Toolbox.FunDateTimePicker2 dtCompletionDateFrom;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label5;
		private GALDALOR.BRIX.Win.Toolbox.FunDateTimePicker2 dtDueDate;
		private System.Windows.Forms.Label label3;

		/// <summary>
		/// Constructor
		/// </summary>
		public SearchCriteriaAdvancedCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// This function is called by the desktop / controller when the tool is entered.
		/// </summary>
		public override void EnterTool()
		{
			// Captions are resolved on every entry and overwrite the designer texts, e.g. a target
			// text of "Vessel" gives the labels "Vessel Name:" and "Vessel ID:".
			_projectInfoTargetText = Config.ResolveProjectInfoTargetText(this.ToolContext);
			this.lblTargetName.Text = _projectInfoTargetText + " Name:";
			this.lblTargetId.Text = _projectInfoTargetText + " ID:";
			_projectInfoNameText = Config.ResolveProjectInfoNameText(this.ToolContext);
			string nameInListString = Config.ResolveProjectInfoNameInList(this.ToolContext);
			this.lblProjectName.Text = nameInListString + ":";
			this.lblProjectId.Text = _projectInfoNameText + " ID:";
			// The Historic checkbox caption comes from app settings, falling back to "Historic"
			// when no value is set.
			chbHistoric.Text = BxContext.GetStringValueFromAppSettings("CompletedStateText", "Historic");
			// Shortcuts are created on the first entry only; later entries keep the Clear item
			// already held.
			CreateShortcuts();
			base.EnterTool();
			// BindData runs last; it first sets defaults and then lets the stored query override
			// them.
			BindData();
		}
		
		/// <summary>
		/// Called before leaving tool
		/// </summary>
		/// <returns></returns>
		public override bool BeforeLeave()
		{
			// Both flags are overwritten by GetSearchCriteria; the initial values only satisfy
			// definite assignment.
			bool sufficientSearchCriteria = false;
			bool giveSearchWarning = false;
			ContextPropertyCollection searchCriteria = new ContextPropertyCollection();
			string advancedSearchText;
			GetSearchCriteria(searchCriteria,
												out advancedSearchText, 
												out sufficientSearchCriteria,
												out giveSearchWarning);

			// The criteria are serialized as comma-separated text; SetLastQuery rebuilds them with
			// AddCommaSeparatedContext on the next entry.
			ContextProperty cp = new ContextProperty("SearchCriteria",
																							 searchCriteria.GetCommaSeparatedContext(),
																							 PropertyType.String,
																							 "search criteria");
			ToolContext.Add("SearchCriteria", cp);

			// Readable summary built by GetSearchCriteria, without the leading " AND ".
			cp = new ContextProperty("SearchCriteriaLongText",
															 advancedSearchText,
															 PropertyType.String,
															 "");
			ToolContext.Add("SearchCriteriaLongText", cp);

			cp = new ContextProperty(SufficientSearchCriteriaKey, sufficientSearchCriteria, PropertyType.Boolean, "");
			ToolContext.Add(SufficientSearchCriteriaKey, cp);

			cp = new ContextProperty(WarningSearchCriteriaKey, giveSearchWarning, PropertyType.Boolean, "");
			ToolContext.Add(WarningSearchCriteriaKey, cp);

			// Always returns true, so this tool never blocks leaving.
			return true;
		}

		/// <summary>
		/// Returns the shortcuts
		/// </summary>
		public override NavigationItem[] Shortcuts
		{
			// Null until EnterTool has called CreateShortcuts.
			get
			{
				return _navigationItems;
			}
		}

		/// <summary>
		/// Gets the security integrator
		/// </summary>
		private IOrganisation SecurityIntegrator
		{
			get
			{
				// Created on first access and reused for the life of the control.
				if (_securityIntegrator == null)
					_securityIntegrator = WFBasisCommonClient.SecurityIntegratorClient(DesktopController);
				return _securityIntegrator;
			}
		}

		#region data/form handling

		/// <summary>
		/// Binds the data to the form
		/// </summary>
		private void BindData()
		{
			// The unit selector is usable only when BasisCommon.UseBrixSecurityUsers is set; its
			// contents are still read into the criteria either way.
			responsibleUnitSelector.Enabled = BasisCommon.UseBrixSecurityUsers;
			// Set dates to DateTime.Min as default value
			DueDate = DateTime.MinValue;
			CompletionDateFrom = DateTime.MinValue;
			CompletionDateTo = DateTime.MinValue;
			// Active is the default status; SetLastQuery replaces it when a stored execution state
			// exists.
			chbActive.Checked = true;
			SetLastQuery();
		}

		/// <summary>
		/// Sets the preselected data from the last query in the form
		/// </summary>
		private void SetLastQuery()
		{
			// With no stored query, for example on first entry, the defaults set by BindData
			// remain.
			if (!ToolContext.ContainsKey("SearchCriteria"))
				return;

			string strGetCriteria;

			// convert the stored string serialized
			string petfoSearchCriteria = (string)ToolContext["SearchCriteria"].Value;
			ContextPropertyCollection cpcCriteria = new ContextPropertyCollection();
			// Parses the text written by BeforeLeave back into typed properties keyed by the same
			// names used in GetSearchCriteria.
			cpcCriteria.AddCommaSeparatedContext(petfoSearchCriteria);

			if (cpcCriteria.ContainsKey("CProjectInfo.mTemplateName"))
			{
				strGetCriteria = (string)cpcCriteria["CProjectInfo.mTemplateName"].Value;
				// The template is stored without wildcards, so it is restored as is.
				templateDropdown.SelectedTemplate = strGetCriteria;
			}

			if (cpcCriteria.ContainsKey("CProjectInfo.mCustomerName"))
			{
				strGetCriteria = (string)cpcCriteria["CProjectInfo.mCustomerName"].Value;
				// Typed values were stored with '%' added, so the wildcards are stripped before
				// display, e.g. "AB%" shows as "AB".
				customerSelector.TextName = RemoveWildcards(strGetCriteria);
			}

			if (cpcCriteria.ContainsKey("CProjectInfo.mCustomerId"))
			{
				strGetCriteria = (string)cpcCriteria["CProjectInfo.mCustomerId"].Value;
				customerSelector.TextID = RemoveWildcards(strGetCriteria);
			}

			if (cpcCriteria.ContainsKey("CProjectInfo.mLocation"))
			{
				strGetCriteria = (string)cpcCriteria["CProjectInfo.mLocation"].Value;
				txtLocation.Text = RemoveWildcards(strGetCriteria);
			}

			if (cpcCriteria.ContainsKey("CProjectInfo.mId"))
			{
				strGetCriteria = (string)cpcCriteria["CProjectInfo.mId"].Value;
				txtProjectId.Text = RemoveWildcards(strGetCriteria);
			}

			if (cpcCriteria.ContainsKey("CProjectInfo.mName"))
			{
				strGetCriteria = (string)cpcCriteria["CProjectInfo.mName"].Value;
				txtProjectName.Text = RemoveWildcards(strGetCriteria);
			}

			if (cpcCriteria.ContainsKey("CActivity.mResponsibleId"))
			{
				strGetCriteria = (string)cpcCriteria["CActivity.mResponsibleId"].Value;
				responsibleSelector.TextID = RemoveWildcards(strGetCriteria);
			}

			if (cpcCriteria.ContainsKey("CActivity.mResponsibleName"))
			{
				strGetCriteria = (string)cpcCriteria["CActivity.mResponsibleName"].Value;
				responsibleSelector.TextName = RemoveWildcards(strGetCriteria);
			}

			if (cpcCriteria.ContainsKey("CActivity.mResponsibleUnitId"))
			{
				strGetCriteria = (string)cpcCriteria["CActivity.mResponsibleUnitId"].Value;
				responsibleUnitSelector.TextID = RemoveWildcards(strGetCriteria);
			}

			if (cpcCriteria.ContainsKey("CActivity.mResponsibleUnitName"))
			{
				strGetCriteria = (string)cpcCriteria["CActivity.mResponsibleUnitName"].Value;
				responsibleUnitSelector.TextName = RemoveWildcards(strGetCriteria);
			}

			if (cpcCriteria.ContainsKey("CProjectInfo.mTargetId"))
			{
				strGetCriteria = (string)cpcCriteria["CProjectInfo.mTargetId"].Value;
				txtTargetId.Text = RemoveWildcards(strGetCriteria);
			}

			if (cpcCriteria.ContainsKey("CProjectInfo.mTargetName"))
			{
				strGetCriteria = (string)cpcCriteria["CProjectInfo.mTargetName"].Value;
				txtTargetName.Text = RemoveWildcards(strGetCriteria);
			}

			// The execution state was stored as an int of combined flags;
			// SetLastExecutionStateQuery decodes it into the three checkboxes.
			if (cpcCriteria.ContainsKey("CActivity.mExecutionState"))
			{
				//get execution state
				SetLastExecutionStateQuery((int)cpcCriteria["CActivity.mExecutionState"].Value);
			}
			// A date missing from the stored query is set to DateTime.MinValue, which clears the
			// picker.
			if (cpcCriteria.ContainsKey("CActivity.mDueDate"))
				DueDate = (DateTime)cpcCriteria["CActivity.mDueDate"].Value;
			else
				DueDate = DateTime.MinValue;
			if (cpcCriteria.ContainsKey("CProjectInfo.mCompletionDateFrom"))
				CompletionDateFrom = (DateTime)cpcCriteria["CProjectInfo.mCompletionDateFrom"].Value;
			else
				CompletionDateFrom = DateTime.MinValue;
			if (cpcCriteria.ContainsKey("CProjectInfo.mCompletionDateTo"))
				CompletionDateTo = (DateTime)cpcCriteria["CProjectInfo.mCompletionDateTo"].Value;
			else
				CompletionDateTo = DateTime.MinValue;
		}

		/// <summary>
		/// Retrieves the search criterias related to this kind of search tool
		/// </summary>
		/// <param name="searchCriteria"></param>
		/// <param name="advancedSearchText">a string for displaying in a caption</param>
		/// <param name="sufficientSearchCriteria"></param>
		/// <param name="giveSearchWarning"></param>
		private void GetSearchCriteria(ContextPropertyCollection searchCriteria, out string advancedSearchText, out bool sufficientSearchCriteria, out bool giveSearchWarning)
		{
			// Collects " AND ..." fragments for the summary; a leading " AND " is trimmed at the
			// end.
			StringBuilder sb = new StringBuilder();
			sufficientSearchCriteria = false;
			giveSearchWarning = false;
			// always find roots only
			searchCriteria.Add("RootsOnly", new ContextProperty("RootsOnly", true, PropertyType.Boolean, ""));

			// Customer
			if (TextLength(customerSelector.TextID) > 0 || TextLength(customerSelector.TextName) > 0)
			{
				// When the typed ID equals the ID picked in the selector, the exact ID and name
				// are stored without wildcards and always count as sufficient; otherwise each
				// filled field becomes a prefix match.
				if (TextLength(customerSelector.SelectedID) > 0 && customerSelector.TextID == customerSelector.SelectedID)
				{
					searchCriteria.Add("CProjectInfo.mCustomerId", new ContextProperty("CProjectInfo.mCustomerId", customerSelector.SelectedID));
					searchCriteria.Add("CProjectInfo.mCustomerName", new ContextProperty("CProjectInfo.mCustomerName", customerSelector.SelectedName));
					sb.Append(" AND Customer is ");
					sb.Append(customerSelector.SelectedName);
					sufficientSearchCriteria = true;
				}
				else
				{
					if (TextLength(customerSelector.TextID) > 0)
					{
						searchCriteria.Add("CProjectInfo.mCustomerId", new ContextProperty("CProjectInfo.mCustomerId", AddWildcard(customerSelector.TextID)));
						sb.Append(" AND Customer ID starts with ");
						sb.Append(customerSelector.TextID);
						// Only prefixes longer than 2 characters count as sufficient: "ABC"
						// qualifies, while "AB" is still added as a criterion but does not
						// qualify.
						if (TextLength(customerSelector.TextID) > 2)
						{
							sufficientSearchCriteria = true;
						}
					}
				
					if (TextLength(customerSelector.TextName) > 0)
					{
						searchCriteria.Add("CProjectInfo.mCustomerName", new ContextProperty("CProjectInfo.mCustomerName", AddWildcard(customerSelector.TextName)));
						sb.Append(" AND Customer name starts with ");
						sb.Append(customerSelector.TextName);
						if (TextLength(customerSelector.TextName) > 2)
						{
							sufficientSearchCriteria = true;
						}
					}
				}
			}

			// Responsible
			if (TextLength(responsibleSelector.TextID) > 0 || TextLength(responsibleSelector.TextName) > 0)
			{
				if (TextLength(responsibleSelector.SelectedID) > 0 && responsibleSelector.TextID == responsibleSelector.SelectedID)
				{
					searchCriteria.Add("CActivity.mResponsibleId", new ContextProperty("CActivity.mResponsibleId", responsibleSelector.SelectedID));
					searchCriteria.Add("CActivity.mResponsibleName", new ContextProperty("CActivity.mResponsibleName", responsibleSelector.SelectedName));
					sb.Append(" AND Responsible is ");
					sb.Append(responsibleSelector.SelectedName);
					sufficientSearchCriteria = true;
				}
				else
				{
					if (TextLength(responsibleSelector.TextID) > 0)
					{
						searchCriteria.Add("CActivity.mResponsibleId", new ContextProperty("CActivity.mResponsibleId", AddWildcard(responsibleSelector.TextID)));
						sb.Append(" AND Responsible ID starts with ");
						sb.Append(responsibleSelector.TextID);
						// Thresholds differ per field: a responsible ID needs more than 1
						// character, a name more than 3.
						if (TextLength(responsibleSelector.TextID) > 1)
						{
							sufficientSearchCriteria = true;
						}
					}
				
					if (TextLength(responsibleSelector.TextName) > 0)
					{
						searchCriteria.Add("CActivity.mResponsibleName", new ContextProperty("CActivity.mResponsibleName", AddWildcard(responsibleSelector.TextName)));
						sb.Append(" AND Responsible name starts with ");
						sb.Append(responsibleSelector.TextName);
						if (TextLength(responsibleSelector.TextName) > 3)
						{
							sufficientSearchCriteria = true;
						}
					}
				}
			}

			// ResponsibleUnit
			if (TextLength(responsibleUnitSelector.TextID) > 0 || TextLength(responsibleUnitSelector.TextName) > 0)
			{
				if (TextLength(responsibleUnitSelector.SelectedID) > 0 && responsibleUnitSelector.TextID == responsibleUnitSelector.SelectedID)
				{
					searchCriteria.Add("CActivity.mResponsibleUnitId", new ContextProperty("CActivity.mResponsibleUnitId", responsibleUnitSelector.SelectedID));
					searchCriteria.Add("CActivity.mResponsibleUnitName", new ContextProperty("CActivity.mResponsibleUnitName", responsibleUnitSelector.SelectedName));
					sb.Append(" AND ResponsibleUnit is ");
					sb.Append(responsibleUnitSelector.SelectedName);
					sufficientSearchCriteria = true;
				}
				else
				{
					if (TextLength(responsibleUnitSelector.TextID) > 0)
					{
						searchCriteria.Add("CActivity.mResponsibleUnitId", new ContextProperty("CActivity.mResponsibleUnitId", AddWildcard(responsibleUnitSelector.TextID)));
						sb.Append(" AND Responsible unit ID starts with ");
						sb.Append(responsibleUnitSelector.TextID);
						if (TextLength(responsibleUnitSelector.TextID) > 2)
						{
							sufficientSearchCriteria = true;
						}
					}
				
					if (TextLength(responsibleUnitSelector.TextName) > 0)
					{
						searchCriteria.Add("CActivity.mResponsibleUnitName", new ContextProperty("CActivity.mResponsibleUnitName", AddWildcard(responsibleUnitSelector.TextName)));
						sb.Append(" AND Responsible unit name starts with ");
						sb.Append(responsibleUnitSelector.TextName);
						if (TextLength(responsibleUnitSelector.TextName) > 3)
						{
							sufficientSearchCriteria = true;
						}
					}
				}
			}

			// Location
			if (TextLength(txtLocation.Text) > 0)
			{
				// Location gets wildcards at both ends, e.g. "port" becomes "%port%", which is why
				// the summary says "contains" rather than "starts with".
				searchCriteria.Add("CProjectInfo.mLocation", new ContextProperty("CProjectInfo.mLocation", AddWildcard(txtLocation.Text, true, true)));
				sb.Append(" AND Location contains ");
				sb.Append(txtLocation.Text);
				if (TextLength(txtLocation.Text) > 2)
				{
					sufficientSearchCriteria = true;
				}
			}
			
			// ProjectId
			if (TextLength(txtProjectId.Text) > 0)
			{
				searchCriteria.Add("CProjectInfo.mId", new ContextProperty("CProjectInfo.mId", AddWildcard(txtProjectId.Text)));
				sb.Append(" AND ");
				// The summary uses the configured name text, so the wording follows the same
				// configuration as the labels.
				sb.Append(_projectInfoNameText + " Id starts with ");
				sb.Append(txtProjectId.Text);
				if (TextLength(txtProjectId.Text) > 2)
				{
					sufficientSearchCriteria = true;
				}
			}
			// ProjectName
			if (TextLength(txtProjectName.Text) > 0)
			{
				searchCriteria.Add("CProjectInfo.mName", new ContextProperty("CProjectInfo.mName", AddWildcard(txtProjectName.Text)));
				sb.Append(" AND ");
				sb.Append(_projectInfoNameText + " starts with ");
				sb.Append(txtProjectName.Text);
				if (TextLength(txtProjectName.Text) > 2)
				{
					sufficientSearchCriteria = true;
				}
			}
			
			// TargetId
			if (TextLength(txtTargetId.Text) > 0)
			{
				searchCriteria.Add("CProjectInfo.mTargetId", new ContextProperty("CProjectInfo.mTargetId", AddWildcard(txtTargetId.Text)));
				sb.Append(" AND ");
				sb.Append(_projectInfoTargetText + " Id starts with ");
				sb.Append(txtTargetId.Text);
				if (TextLength(txtTargetId.Text) > 2)
				{
					sufficientSearchCriteria = true;
				}
			}
			// TargetName
			if (TextLength(txtTargetName.Text) > 0)
			{
				searchCriteria.Add("CProjectInfo.mTargetName", new ContextProperty("CProjectInfo.mTargetName", AddWildcard(txtTargetName.Text)));
				sb.Append(" AND ");
				sb.Append(_projectInfoTargetText + " starts with ");
				sb.Append(txtTargetName.Text);
				if (TextLength(txtTargetName.Text) > 2)
				{
					sufficientSearchCriteria = true;
				}
			}

			// Get execution states
			GetExecutionStates(searchCriteria, sb);

			// Template
			if (templateDropdown.SelectedTemplate.Length > 0)
			{
				// The warning is given when the template is the only thing making the criteria
				// sufficient and at most one entry besides RootsOnly exists. For example, Active
				// checked plus a template gives Count 2 and a warning; adding a short customer ID
				// "AB" gives Count 3 and no warning.
				if (!sufficientSearchCriteria && searchCriteria.Count < 3)
					giveSearchWarning = true;
				searchCriteria.Add("CProjectInfo.mTemplateName", new ContextProperty("CProjectInfo.mTemplateName", templateDropdown.SelectedTemplate));
				sb.Append(" AND Template = ");
				sb.Append(templateDropdown.SelectedTemplate);
				// A selected template always makes the criteria sufficient, so the date filters
				// below are then accepted.
				sufficientSearchCriteria = true;
			}

			// DueDate, CompletionDateFrom, CompletionDateTo
			if (DueDate != DateTime.MinValue)
			{
				// Dates are applied only when other criteria are already sufficient; otherwise
				// they are dropped from both the criteria and the summary.
				if (sufficientSearchCriteria)
				{
					searchCriteria.Add("CActivity.mDueDate", new ContextProperty("CActivity.mDueDate", DueDate, PropertyType.DateTime));
					sb.Append(" AND Due Date before ");
					sb.Append(DueDate.ToShortDateString());
				}
			}
			if (CompletionDateFrom != DateTime.MinValue)
			{
				if (sufficientSearchCriteria)
				{
					searchCriteria.Add("CProjectInfo.mCompletionDateFrom", new ContextProperty("CProjectInfo.mCompletionDateFrom", CompletionDateFrom, PropertyType.DateTime));
					// The "from" date reads as "after" in the summary and the "to" date as
					// "before".
					sb.Append(" AND Completion Date after ");
					sb.Append(CompletionDateFrom.ToShortDateString());
				}
			}
			if (CompletionDateTo != DateTime.MinValue)
			{
				if (sufficientSearchCriteria)
				{
					searchCriteria.Add("CProjectInfo.mCompletionDateTo", new ContextProperty("CProjectInfo.mCompletionDateTo", CompletionDateTo, PropertyType.DateTime));
					sb.Append(" AND Completion Date before ");
					sb.Append(CompletionDateTo.ToShortDateString());
				}
			}
			
			advancedSearchText = sb.ToString();
			// Removes the 5-character separator left by the first fragment, e.g. " AND Customer is
			// X AND Status Active" becomes "Customer is X AND Status Active".
			if (advancedSearchText.StartsWith(" AND "))
				advancedSearchText = advancedSearchText.Substring(5);
		}

		/// <summary>
		/// Returns the length of the criteria string without wildcards
		/// </summary>
		/// <param name="txt">The string to test for size</param>
		/// <returns></returns>
		private int TextLength(string txt)
		{
			// Counts characters after removing every '%', so "%%A" has length 1; txt must not be
			// null because Replace is called on it.
			return RemoveWildcards(txt).Length;
		}

		/// <summary>
		/// Conditionally adds wildcard to string.
		/// Postfix is added by default, whereas perfix is not added.
		/// </summary>
		/// <param name="txt">The string to add wildcard to</param>
		/// <returns>The string with added wildcard</returns>
		private string AddWildcard(string txt)
		{
			// Default form adds a trailing '%' only, giving a starts-with match.
			return AddWildcard(txt, true, false);
		}

		/// <summary>
		/// Conditionally adds wildcard to string
		/// </summary>
		/// <param name="txt">The string to add wildcard to</param>
		/// <param name="postfix">Should wildcard be added at the end of the string</param>
		/// <param name="prefix">Should wildcard be added at the start of the string</param>
		/// <returns>The string with added wildcard</returns>
		private string AddWildcard(string txt, bool postfix, bool prefix)
		{
			// An existing wildcard is not doubled: with prefix and postfix, "AB" becomes "%AB%"
			// and "%AB%" stays unchanged.
			if (prefix)
			{
				if (!txt.StartsWith("%"))
					txt = "%" + txt;
			}
			if (postfix)
			{
				if (!txt.EndsWith("%"))
					txt = txt + "%";
			}
			return txt;
		}

		/// <summary>
		/// Removes wildcards from string
		/// </summary>
		/// <param name="txt">The string to remove wildcards from</param>
		/// <returns>The string clean of % signs</returns>
		private string RemoveWildcards(string txt)
		{
			// Removes '%' anywhere in the string, not only at the ends, e.g. "%a%b%" becomes "ab".
			return txt.Replace("%", "");
		}

		/// <summary>
		/// Get execution states
		/// </summary>
		/// <param name="searchCriteria">The search criteria</param>
		/// <param name="sb">The search criteria text representation</param>
		private void GetExecutionStates(ContextPropertyCollection searchCriteria, StringBuilder sb)
		{
			// Starts from the empty flag set, and each checked box ORs in its states.
			ExecutionStateEnum exStateEnum = (ExecutionStateEnum)0;
			StringBuilder sbExState  = new StringBuilder();

			// With no box checked, neither a criterion nor summary text is added, so the search is
			// not limited by status.
			if (!chbActive.Checked && !chbTerminated.Checked && !chbHistoric.Checked)
				return;

			if (chbActive.Checked)
			{
				// Active also includes Completed, so it overlaps with Historic.
				exStateEnum = exStateEnum | ExecutionStateEnum.Suspended | ExecutionStateEnum.Started | ExecutionStateEnum.NotStarted | ExecutionStateEnum.Completed;

				sbExState.Append("Active");
			}
			if (chbHistoric.Checked)
			{
				// Historic covers Completed and Terminated, so it overlaps with both Active and
				// Terminated.
				exStateEnum = exStateEnum | (ExecutionStateEnum.Completed | ExecutionStateEnum.Terminated);
				if (sbExState.Length != 0)
					sbExState.Append(" OR ");
				sbExState.Append("Historic");
			}
			if (chbTerminated.Checked)
			{
				exStateEnum = exStateEnum | ExecutionStateEnum.Terminated;
				if (sbExState.Length != 0)
					sbExState.Append(" OR ");
				sbExState.Append("Terminated");
			}
			// Stored as an int; SetLastExecutionStateQuery reads it back with the same enum
			// values.
			searchCriteria.Add("CActivity.mExecutionState", new ContextProperty("CActivity.mExecutionState", (int)exStateEnum));
			// A separator is added only after earlier fragments, so the status can also be the
			// first part of the summary.
			if (sb.Length != 0)
				sb.Append(" AND ");
			sb.Append("Status " + sbExState.ToString());
		}

		/// <summary>
		/// Sets the execution state to the last query in the form
		/// </summary>
		/// <param name="queryID">The execution state query</param>
		private void SetLastExecutionStateQuery(int queryID)
		{
			// Each box is checked when all of its flags are present in the stored value. Because
			// the flags overlap, a query saved with only Historic (Completed|Terminated) restores
			// both Historic and Terminated checked. A query saved with Active and Terminated also
			// restores Historic checked.
			ExecutionStateEnum queryExState = ExecutionStateEnum.Suspended |
				ExecutionStateEnum.NotStarted | ExecutionStateEnum.Started;
			this.chbActive.Checked = ((queryID & (int)queryExState) == (int)queryExState);
			queryExState = ExecutionStateEnum.Terminated;
			this.chbTerminated.Checked = ((queryID & (int)queryExState) == (int)queryExState);
			queryExState = (ExecutionStateEnum.Completed | ExecutionStateEnum.Terminated);
			this.chbHistoric.Checked = ((queryID & (int)queryExState) == (int)queryExState);
		}

		/// <summary>
		/// Gets or sets the due date. DateTime.MinValue means no date.
		/// </summary>
		private DateTime DueDate
		{
			get 
			{
				DateTime dt = DateTime.MinValue;
				// A DBNull picker value means no date and yields DateTime.MinValue; otherwise the
				// picked value passes through WorkflowToolsUtil.GetUTCDate.
				if(dtDueDate.Value != DBNull.Value)
					dt = WorkflowToolsUtil.GetUTCDate((DateTime)dtDueDate.Value);
				return dt;
			}
			set 
			{
				// DateTime.MinValue is the no-date marker and clears the picker by setting DBNull,
				// matching what the getter treats as empty.
				if (value == DateTime.MinValue)
					dtDueDate.Value = DBNull.Value;
				else
					dtDueDate.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the completion date from. DateTime.MinValue means no date.
		/// </summary>
		private DateTime CompletionDateFrom
		{
			get 
			{
				DateTime dt = DateTime.MinValue;
				// Same DBNull-to-MinValue rule as DueDate, used by the "Completion Date after"
				// filter.
				if(dtCompletionDateFrom.Value != DBNull.Value)
					dt = WorkflowToolsUtil.GetUTCDate((DateTime)dtCompletionDateFrom.Value);
				return dt;
			}
			set 
			{
				if (value == DateTime.MinValue)
					dtCompletionDateFrom.Value = DBNull.Value;
				else
					dtCompletionDateFrom.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the completion date to. DateTime.MinValue means no date.
		/// </summary>
		private DateTime CompletionDateTo
		{
			get 
			{
				DateTime dt = DateTime.MinValue;
				// Same DBNull-to-MinValue rule as DueDate, used by the "Completion Date before"
				// filter.
				if(dtCompletionDateTo.Value != DBNull.Value)
					dt = WorkflowToolsUtil.GetUTCDate((DateTime)dtCompletionDateTo.Value);
				return dt;
			}
			set 
			{
				if (value == DateTime.MinValue)
					dtCompletionDateTo.Value = DBNull.Value;
				else
					dtCompletionDateTo.Value = value;
			}
		}

		/// <summary>
		/// Clear all fields
		/// </summary>
		private void ClearAllFields(bool includePredefinedSearch)
		{
			// All boxes are unchecked and Active is checked again further down, so the end state
			// matches the BindData defaults: only Active is checked and all dates are empty.
			chbActive.Checked = false;
			chbHistoric.Checked = false;
			chbTerminated.Checked = false;

			customerSelector.Clear();
			txtLocation.Text = "";
			txtProjectId.Text = "";
			txtProjectName.Text = "";
			responsibleSelector.Clear();
			responsibleUnitSelector.Clear();
			templateDropdown.Clear();
			txtTargetId.Text = "";
			txtTargetName.Text = "";
			chbActive.Checked = true;

			DueDate = DateTime.MinValue;
			CompletionDateFrom = DateTime.MinValue;
			CompletionDateTo = DateTime.MinValue;
		}
		#endregion

		#region context menus

		/// <summary>
		/// Event: clear all in this tool form
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ClearFunction_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs when the Clear shortcut is about to be selected; the event is not cancelled.
			ClearAllFields(true);
		}

		/// <summary>
		/// Creates shortcuts for this tool
		/// </summary>
		private void CreateShortcuts()
		{
			// The Clear item is built only once, so repeated entries neither duplicate it nor
			// attach the handler again.
			if (_shortcutClear != null)
				return;

			NavigationItem[] shortcutItems = new NavigationItem[1];

			_shortcutClear = NavigationItem.CreateMenuItem("Cl&ear", null);
			// The handler is attached on BeforeSelect, so clearing happens as the item is chosen.
			_shortcutClear.BeforeSelect += new System.ComponentModel.CancelEventHandler(ClearFunction_BeforeSelect);
			shortcutItems[0] = _shortcutClear;

			if (_navigationItems == null)
				_navigationItems = shortcutItems;
			else
			{
				// When items already exist, Clear is placed first, followed by the existing items.
				ArrayList arrShortcutItems = new ArrayList(shortcutItems);
				arrShortcutItems.AddRange(_navigationItems);
				_navigationItems = (NavigationItem[])arrShortcutItems.ToArray(typeof(NavigationItem));
			}
		}

		/// <summary>
		/// Event: clear all in this tool form
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItemClear_Click_1(object sender, System.EventArgs e)
		{
			// Performs the same reset as the Clear shortcut.
			ClearAllFields(true);
		}

		#endregion region

		#region designer code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on explicit disposal, not from a finalizer;
			// the base class always runs its own cleanup.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchCriteriaAdvancedCtrl));
			this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
			this.gbCustomer = new System.Windows.Forms.GroupBox();
			this.customerSelector = new GALDALOR.BRIX.Workflow.Win.PM.CustomerSelector();
			this.gbInformation = new System.Windows.Forms.GroupBox();
			this.txtLocation = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtTargetName = new System.Windows.Forms.TextBox();
			this.lblTargetName = new System.Windows.Forms.Label();
			this.txtProjectName = new System.Windows.Forms.TextBox();
			this.lblProjectName = new System.Windows.Forms.Label();
			this.txtTargetId = new System.Windows.Forms.TextBox();
			this.lblTargetId = new System.Windows.Forms.Label();
			this.txtProjectId = new System.Windows.Forms.TextBox();
			this.lblProjectId = new System.Windows.Forms.Label();
			this.gbResponsible = new System.Windows.Forms.GroupBox();
			this.responsibleSelector = new GALDALOR.BRIX.Workflow.Win.PM.ResponsibleSelector();
			this.responsibleUnitSelector = new GALDALOR.BRIX.Workflow.Win.PM.ResponsibleUnitSelector();
			this.chbTerminated = new System.Windows.Forms.CheckBox();
			this.chbHistoric = new System.Windows.Forms.CheckBox();
			this.chbActive = new System.Windows.Forms.CheckBox();
			this.gbTemplate = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.templateDropdown = new GALDALOR.BRIX.Workflow.Win.PM.TemplateDropdown();
			this.gbDate = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.dtDueDate = new GALDALOR.BRIX.Win.Toolbox.FunDateTimePicker2();
			this.label14 = new System.Windows.Forms.Label();
			this.dtCompletionDateTo = new GALDALOR.BRIX.Win.Toolbox.FunDateTimePicker2();
			this.label6 = new System.Windows.Forms.Label();
			this.dtCompletionDateFrom = new GALDALOR.BRIX.Win.Toolbox.FunDateTimePicker2();
			this.label2 = new System.Windows.Forms.Label();
			this.gbCustomer.SuspendLayout();
			this.gbInformation.SuspendLayout();
			this.gbResponsible.SuspendLayout();
			this.gbTemplate.SuspendLayout();
			this.gbDate.SuspendLayout();
			this.SuspendLayout();
			// 
			// funGuiStandard1
			// 
			this.funGuiStandard1.Control = this;
			// 
			// gbCustomer
			// 
			this.gbCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.gbCustomer.BackColor = System.Drawing.Color.White;
			this.gbCustomer.Controls.Add(this.customerSelector);
			this.gbCustomer.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbCustomer.ForeColor = System.Drawing.Color.Black;
			this.gbCustomer.Location = new System.Drawing.Point(8, 192);
			this.gbCustomer.Name = "gbCustomer";
			this.gbCustomer.Size = new System.Drawing.Size(845, 82);
			this.gbCustomer.TabIndex = 5;
			this.gbCustomer.TabStop = false;
			this.gbCustomer.Text = "Customer";
			// 
			// customerSelector
			// 
            this.customerSelector.BackColor = System.Drawing.Color.White;
			this.customerSelector.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.customerSelector.ForeColor = System.Drawing.Color.Black;
			this.customerSelector.InputFieldsLeftPosition = 125;
			this.customerSelector.LabelID = "Customer ID:";
			this.customerSelector.LabelName = "Customer name:";
			this.customerSelector.Location = new System.Drawing.Point(8, 18);
			this.customerSelector.Name = "customerSelector";
			this.customerSelector.Size = new System.Drawing.Size(827, 58);
			this.customerSelector.TabIndex = 0;
			this.customerSelector.TextID = "";
			this.customerSelector.TextID2 = "";
			this.customerSelector.TextName = "";
			// 
			// gbInformation
			// 
			this.gbInformation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.gbInformation.BackColor = System.Drawing.Color.White;
			this.gbInformation.Controls.Add(this.txtLocation);
			this.gbInformation.Controls.Add(this.label1);
			this.gbInformation.Controls.Add(this.txtTargetName);
			this.gbInformation.Controls.Add(this.lblTargetName);
			this.gbInformation.Controls.Add(this.txtProjectName);
			this.gbInformation.Controls.Add(this.lblProjectName);
			this.gbInformation.Controls.Add(this.txtTargetId);
			this.gbInformation.Controls.Add(this.lblTargetId);
			this.gbInformation.Controls.Add(this.txtProjectId);
			this.gbInformation.Controls.Add(this.lblProjectId);
			this.gbInformation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbInformation.ForeColor = System.Drawing.Color.Black;
			this.gbInformation.Location = new System.Drawing.Point(8, 73);
			this.gbInformation.Name = "gbInformation";
			this.gbInformation.Size = new System.Drawing.Size(845, 105);
			this.gbInformation.TabIndex = 4;
			this.gbInformation.TabStop = false;
			this.gbInformation.Text = "Information";
			// 
			// txtLocation
			// 
			this.txtLocation.BackColor = System.Drawing.Color.White;
			this.txtLocation.ForeColor = System.Drawing.Color.Black;
			this.txtLocation.Location = new System.Drawing.Point(524, 72);
			this.txtLocation.Name = "txtLocation";
			this.txtLocation.Size = new System.Drawing.Size(239, 21);
			this.txtLocation.TabIndex = 9;
			this.txtLocation.WordWrap = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(427, 74);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "Location:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTargetName
			// 
			this.txtTargetName.BackColor = System.Drawing.Color.White;
			this.txtTargetName.ForeColor = System.Drawing.Color.Black;
			this.txtTargetName.Location = new System.Drawing.Point(524, 47);
			this.txtTargetName.Name = "txtTargetName";
			this.txtTargetName.Size = new System.Drawing.Size(239, 21);
			this.txtTargetName.TabIndex = 7;
			this.txtTargetName.WordWrap = false;
			// 
			// lblTargetName
			// 
			this.lblTargetName.Location = new System.Drawing.Point(427, 49);
			this.lblTargetName.Name = "lblTargetName";
			this.lblTargetName.Size = new System.Drawing.Size(130, 16);
			this.lblTargetName.TabIndex = 6;
			this.lblTargetName.Text = "Vessel name:";
			this.lblTargetName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtProjectName
			// 
			this.txtProjectName.BackColor = System.Drawing.Color.White;
			this.txtProjectName.ForeColor = System.Drawing.Color.Black;
			this.txtProjectName.Location = new System.Drawing.Point(524, 22);
			this.txtProjectName.Name = "txtProjectName";
			this.txtProjectName.Size = new System.Drawing.Size(239, 21);
			this.txtProjectName.TabIndex = 3;
			this.txtProjectName.WordWrap = false;
			// 
			// lblProjectName
			// 
			this.lblProjectName.Location = new System.Drawing.Point(427, 24);
			this.lblProjectName.Name = "lblProjectName";
			this.lblProjectName.Size = new System.Drawing.Size(112, 16);
			this.lblProjectName.TabIndex = 2;
			this.lblProjectName.Text = "Job name:";
			this.lblProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTargetId
			// 
			this.txtTargetId.BackColor = System.Drawing.Color.White;
			this.txtTargetId.ForeColor = System.Drawing.Color.Black;
			this.txtTargetId.Location = new System.Drawing.Point(133, 47);
			this.txtTargetId.Name = "txtTargetId";
			this.txtTargetId.Size = new System.Drawing.Size(216, 21);
			this.txtTargetId.TabIndex = 5;
			this.txtTargetId.WordWrap = false;
			// 
			// lblTargetId
			// 
			this.lblTargetId.Location = new System.Drawing.Point(8, 49);
			this.lblTargetId.Name = "lblTargetId";
			this.lblTargetId.Size = new System.Drawing.Size(120, 16);
			this.lblTargetId.TabIndex = 4;
			this.lblTargetId.Text = "Vessel ID:";
			this.lblTargetId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtProjectId
			// 
			this.txtProjectId.BackColor = System.Drawing.Color.White;
			this.txtProjectId.ForeColor = System.Drawing.Color.Black;
			this.txtProjectId.Location = new System.Drawing.Point(133, 22);
			this.txtProjectId.Name = "txtProjectId";
			this.txtProjectId.Size = new System.Drawing.Size(216, 21);
			this.txtProjectId.TabIndex = 1;
			this.txtProjectId.WordWrap = false;
			// 
			// lblProjectId
			// 
			this.lblProjectId.Location = new System.Drawing.Point(8, 24);
			this.lblProjectId.Name = "lblProjectId";
			this.lblProjectId.Size = new System.Drawing.Size(120, 16);
			this.lblProjectId.TabIndex = 0;
			this.lblProjectId.Text = "Job ID / Order ID:";
			this.lblProjectId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// gbResponsible
			// 
			this.gbResponsible.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.gbResponsible.BackColor = System.Drawing.Color.White;
			this.gbResponsible.Controls.Add(this.responsibleSelector);
			this.gbResponsible.Controls.Add(this.responsibleUnitSelector);
			this.gbResponsible.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbResponsible.Location = new System.Drawing.Point(8, 288);
			this.gbResponsible.Name = "gbResponsible";
			this.gbResponsible.Size = new System.Drawing.Size(845, 85);
			this.gbResponsible.TabIndex = 6;
			this.gbResponsible.TabStop = false;
			this.gbResponsible.Text = "Responsible";
			// 
			// responsibleSelector
			// 
			this.responsibleSelector.BackColor = System.Drawing.Color.White;
			this.responsibleSelector.FindID2ButtonText = "Find";
			this.responsibleSelector.FindIDButtonText = "Find";
			this.responsibleSelector.FindNameButtonText = "Find";
			this.responsibleSelector.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.responsibleSelector.ForeColor = System.Drawing.Color.Black;
			this.responsibleSelector.InputFieldsLeftPosition = 125;
			this.responsibleSelector.LabelID = "Signature:";
			this.responsibleSelector.LabelName = "Responsible:";
			this.responsibleSelector.Location = new System.Drawing.Point(8, 18);
			this.responsibleSelector.Name = "responsibleSelector";
			this.responsibleSelector.Size = new System.Drawing.Size(420, 58);
			this.responsibleSelector.TabIndex = 0;
			this.responsibleSelector.TextID = "";
			this.responsibleSelector.TextID2 = "";
			this.responsibleSelector.TextName = "";
			// 
			// responsibleUnitSelector
			// 
			this.responsibleUnitSelector.BackColor = System.Drawing.Color.White;
			this.responsibleUnitSelector.FindID2ButtonText = "Find";
			this.responsibleUnitSelector.FindIDButtonText = "Find";
			this.responsibleUnitSelector.FindNameButtonText = "Find";
			this.responsibleUnitSelector.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.responsibleUnitSelector.ForeColor = System.Drawing.Color.Black;
			this.responsibleUnitSelector.InputFieldsLeftPosition = 90;
			this.responsibleUnitSelector.LabelID = "Unit ID:";
			this.responsibleUnitSelector.LabelID2 = "";
			this.responsibleUnitSelector.LabelName = "Unit name:";
			this.responsibleUnitSelector.Location = new System.Drawing.Point(434, 18);
			this.responsibleUnitSelector.Name = "responsibleUnitSelector";
			this.responsibleUnitSelector.Size = new System.Drawing.Size(401, 58);
			this.responsibleUnitSelector.TabIndex = 1;
			this.responsibleUnitSelector.TextID = "";
			this.responsibleUnitSelector.TextID2 = "";
			this.responsibleUnitSelector.TextName = "";
			this.responsibleUnitSelector.UseSearcher = true;
			// 
			// chbTerminated
			// 
			this.chbTerminated.AutoSize = true;
			this.chbTerminated.Location = new System.Drawing.Point(684, 48);
			this.chbTerminated.Name = "chbTerminated";
			this.chbTerminated.Size = new System.Drawing.Size(91, 17);
			this.chbTerminated.TabIndex = 3;
			this.chbTerminated.Text = "Terminated";
			// 
			// chbHistoric
			// 
			this.chbHistoric.AutoSize = true;
			this.chbHistoric.Location = new System.Drawing.Point(684, 26);
			this.chbHistoric.Name = "chbHistoric";
			this.chbHistoric.Size = new System.Drawing.Size(68, 17);
			this.chbHistoric.TabIndex = 2;
			this.chbHistoric.Text = "Historic";
			// 
			// chbActive
			// 
			this.chbActive.AutoSize = true;
			this.chbActive.Location = new System.Drawing.Point(684, 4);
			this.chbActive.Name = "chbActive";
			this.chbActive.Size = new System.Drawing.Size(61, 17);
			this.chbActive.TabIndex = 1;
			this.chbActive.Text = "Active";
			// 
			// gbTemplate
			// 
			this.gbTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.gbTemplate.BackColor = System.Drawing.Color.White;
			this.gbTemplate.Controls.Add(this.label3);
			this.gbTemplate.Controls.Add(this.templateDropdown);
			this.gbTemplate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbTemplate.Location = new System.Drawing.Point(8, 387);
			this.gbTemplate.Name = "gbTemplate";
			this.gbTemplate.Size = new System.Drawing.Size(845, 61);
			this.gbTemplate.TabIndex = 7;
			this.gbTemplate.TabStop = false;
			this.gbTemplate.Text = "Template";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "Template:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// templateDropdown
			// 
            this.templateDropdown.BackColor = System.Drawing.Color.White;
			this.templateDropdown.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.templateDropdown.ForeColor = System.Drawing.Color.Black;
			this.templateDropdown.Location = new System.Drawing.Point(133, 22);
			this.templateDropdown.Name = "templateDropdown";
			this.templateDropdown.SelectedTemplate = "";
			this.templateDropdown.Size = new System.Drawing.Size(406, 21);
			this.templateDropdown.TabIndex = 0;
			// 
			// gbDate
			// 
			this.gbDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.gbDate.BackColor = System.Drawing.Color.White;
			this.gbDate.Controls.Add(this.label5);
			this.gbDate.Controls.Add(this.dtDueDate);
			this.gbDate.Controls.Add(this.label14);
			this.gbDate.Controls.Add(this.dtCompletionDateTo);
			this.gbDate.Controls.Add(this.label6);
			this.gbDate.Controls.Add(this.dtCompletionDateFrom);
			this.gbDate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbDate.Location = new System.Drawing.Point(8, 462);
			this.gbDate.Name = "gbDate";
			this.gbDate.Size = new System.Drawing.Size(845, 107);
			this.gbDate.TabIndex = 8;
			this.gbDate.TabStop = false;
			this.gbDate.Text = "Date";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 74);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(144, 16);
			this.label5.TabIndex = 4;
			this.label5.Text = "Due date before:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtDueDate
			// 
			this.dtDueDate.Checked = false;
			this.dtDueDate.CustomFormat = "";
			this.dtDueDate.Location = new System.Drawing.Point(163, 72);
			this.dtDueDate.Name = "dtDueDate";
			this.dtDueDate.Size = new System.Drawing.Size(184, 21);
			this.dtDueDate.TabIndex = 5;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(8, 49);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(144, 16);
			this.label14.TabIndex = 2;
			this.label14.Text = "Completion date to:";
			// 
			// dtCompletionDateTo
			// 
			this.dtCompletionDateTo.Checked = false;
			this.dtCompletionDateTo.CustomFormat = "";
			this.dtCompletionDateTo.Location = new System.Drawing.Point(163, 47);
			this.dtCompletionDateTo.Name = "dtCompletionDateTo";
			this.dtCompletionDateTo.Size = new System.Drawing.Size(184, 21);
			this.dtCompletionDateTo.TabIndex = 3;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 24);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(144, 16);
			this.label6.TabIndex = 0;
			this.label6.Text = "Completion date from:";
			// 
			// dtCompletionDateFrom
			// 
			this.dtCompletionDateFrom.Checked = false;
			this.dtCompletionDateFrom.CustomFormat = "";
			this.dtCompletionDateFrom.Location = new System.Drawing.Point(163, 22);
			this.dtCompletionDateFrom.Name = "dtCompletionDateFrom";
			this.dtCompletionDateFrom.Size = new System.Drawing.Size(184, 21);
			this.dtCompletionDateFrom.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 4);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(483, 48);
			this.label2.TabIndex = 0;
			this.label2.Text = resources.GetString("label2.Text");
			// 
			// SearchCriteriaAdvancedCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.gbDate);
			this.Controls.Add(this.gbTemplate);
			this.Controls.Add(this.chbTerminated);
			this.Controls.Add(this.chbHistoric);
			this.Controls.Add(this.chbActive);
			this.Controls.Add(this.gbResponsible);
			this.Controls.Add(this.gbCustomer);
			this.Controls.Add(this.gbInformation);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "SearchCriteriaAdvancedCtrl";
			this.Size = new System.Drawing.Size(860, 584);
			this.gbCustomer.ResumeLayout(false);
			this.gbInformation.ResumeLayout(false);
			this.gbInformation.PerformLayout();
			this.gbResponsible.ResumeLayout(false);
			this.gbTemplate.ResumeLayout(false);
			this.gbDate.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion region designer code
	}
}
