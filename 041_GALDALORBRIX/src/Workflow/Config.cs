using System;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Configuration constants for the PLA component library.
	/// </summary>
	static class Config
	{
		/// <summary>
		/// Works out what the DateTime display format should be each time it is called, by checking the following, in this order:
		/// <list type="bullet">
		/// <item><description>the tool context parameter</description></item>
		/// <item><description>the context collection</description></item>
		/// <item><description>the application's configuration file </description></item>
		/// </list>
		/// </summary>
		/// <param name="context">The non-persistent context that a tool is using.  May be <b>null</b>.</param>
		/// <returns>The date format to use.  Ie one of the codes from <a href="http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconstandardformatstrings.asp">here</a>, eg <b>d</b>.</returns>
		public static string ResolveDateFormat(ContextPropertyCollection context)
		{                                     
            // When no source sets DueDateFormat, "d" (the short date pattern) is used.
            return BxContext.GetStringValueFromContextOrAppSettings("DueDateFormat", context, "d");
		}

		/// <summary>
		/// Works out what the project info's name should be 
		/// (in searchbox text and tooltip texts), 
		/// each time it is called, by checking the following, in this order:
		/// <list type="bullet">
		/// <item><description>the tool context parameter</description></item>
		/// <item><description>the context collection</description></item>
		/// <item><description>the application's configuration file </description></item>
		/// <item><description>the configured default value</description></item>
		/// </list>
		/// </summary>
		/// <param name="context">The non-persistent context that a tool is using.  May be <b>null</b>.</param>
		/// <returns>The project info name.</returns>
		public static string ResolveProjectInfoNameText(ContextPropertyCollection context)
		{                                       
            // Searchbox and tooltip text fall back to "Job" when nothing is configured.
            return BxContext.GetStringValueFromContextOrAppSettings("ProjectInfoNameText", context, "Job");
		}

        /// <summary>
        /// Works out what the project info's name should be 
        /// (in meta lists), 
        /// each time it is called, by checking the following, in this order:
        /// <list type="bullet">
        /// <item><description>the tool context parameter</description></item>
        /// <item><description>the context collection</description></item>
        /// <item><description>the application's configuration file </description></item>
        /// <item><description>the configured default value</description></item>
        /// </list>
        /// </summary>
        /// <param name="context">The non-persistent context that a tool is using.  May be <b>null</b>.</param>
        /// <returns>The project info name.</returns>
        public static string ResolveProjectInfoNameInList(ContextPropertyCollection context)
        {
            // Meta lists have their own key, so they can show a different name from the searchbox
            // text while sharing the "Job" default.
            return BxContext.GetStringValueFromContextOrAppSettings("ProjectInfoNameList", context, "Job");
        }

        /// <summary>
        /// Works out what the project info's name should be 
        /// (in headers and text), 
        /// each time it is called, by checking the following, in this order:
        /// <list type="bullet">
        /// <item><description>the tool context parameter</description></item>
        /// <item><description>the context collection</description></item>
        /// <item><description>the application's configuration file </description></item>
        /// <item><description>the configured default value</description></item>
        /// </list>
        /// </summary>
        /// <param name="context">The non-persistent context that a tool is using.  May be <b>null</b>.</param>
        /// <returns>The project info target name.</returns>
        public static string ResolveProjectInfoTargetText(ContextPropertyCollection context)
        {
            // Header and text labels fall back to "Vessel".
            return BxContext.GetStringValueFromContextOrAppSettings("ProjectInfoTargetText", context, "Vessel");
        }

        /// <summary>
        /// Works out what the name of the ActivityComment should be.
        /// This is determined by the following,
        /// in this order:
        /// <list type="bullet">
        /// <item><description>the application's configuration file </description></item>
        /// <item><description>the default value</description></item>
        /// </list>
        /// </summary>
        /// <returns>The name of the ActivityComment.</returns>
        public static string ResolveActivityCommentName()
        {
            // Only the configuration file is read here; a tool context cannot override the comment
            // name.
            return BxContext.GetStringValueFromAppSettings("ActivityCommentName", "Comment");
        }

        #region Responsible Search
        /// <summary>
        /// Works out what the Type or CLR name of the responsible searcher should be 
        /// each time it is called, by checking the following, in this order:
        /// <list type="bullet">
        /// <item><description>the tool context parameter</description></item>
        /// <item><description>the context collection</description></item>
        /// <item><description>the application's configuration file</description></item>
        /// <item><description>the configured default value</description></item>
        /// </list>
        /// </summary>
        /// <param name="context">The non-persistent context that a tool is using.  May be <b>null</b>.</param>
        /// <param name="useSecurity">True if security services with security setup is present.</param>
        /// <returns>The responsible searcher type to use.</returns>
        public static string ResolveResponsibleSearcherCLRType(ContextPropertyCollection context, bool useSecurity)
        {           
            // Without security services, responsible persons are searched in the worklist.
            string defaultValue = "GALDALOR.BRIX.Workflow.Win.WorklistSearcher,GALDALOR.BRIX.Components.Win";
            
            // With security services, the user searcher from the security library is the default
            // instead.
            if (useSecurity)
                defaultValue = "GALDALOR.BRIX.Security.Win.UserSearcher,GALDALOR.BRIX.Security.Win";
            
            // A configured WFResponsibleSearcherCLRType overrides both defaults, whatever
            // useSecurity is.
            return BxContext.GetStringValueFromContextOrAppSettings("WFResponsibleSearcherCLRType", context, defaultValue);
        }

        /// <summary>
        /// Works out what the Type or CLR name of the responsible unit searcher should be 
        /// each time it is called, by checking the following, in this order:
        /// <list type="bullet">
        /// <item><description>the tool context parameter</description></item>
        /// <item><description>the context collection</description></item>
        /// <item><description>the application's configuration file</description></item>
        /// <item><description>the configured default value</description></item>
        /// </list>
        /// </summary>
        /// <param name="context">The non-persistent context that a tool is using.  May be <b>null</b>.</param>
        /// <param name="useSecurity">True if security services with security setup is present.</param>
        /// <returns>The responsible unit searcher type to use.</returns>
        public static string ResolveResponsibleUnitSearcherCLRType(ContextPropertyCollection context, bool useSecurity)
        {
            // Without security there is no unit searcher by default, so the result is an empty
            // string unless one is configured.
            string defaultValue = String.Empty;

            if (useSecurity)
                defaultValue = "GALDALOR.BRIX.Security.Win.OrgUnitSearcher,GALDALOR.BRIX.Security.Win";

            return BxContext.GetStringValueFromContextOrAppSettings("WFResponsibleUnitSearcherCLRType", context, defaultValue);
        }

        /// <summary>
        /// Works out what the Type or CLR name of the customer searcher should be 
        /// each time it is called, by checking the following, in this order:
        /// <list type="bullet">
        /// <item><description>the tool context parameter</description></item>
        /// <item><description>the context collection</description></item>
        /// <item><description>the application's configuration file</description></item>
        /// <item><description>the configured default value</description></item>
        /// </list>
        /// </summary>
        /// <param name="context">The non-persistent context that a tool is using.  May be <b>null</b>.</param>
        /// <returns>The customer searcher type to use.</returns>
        public static string ResolveCustomerSearcherCLRType(ContextPropertyCollection context, bool useSecurity)
        {
            // useSecurity is not used here; the default is always empty, so a customer searcher
            // exists only when configured.
            string defaultValue = "";

            return BxContext.GetStringValueFromContextOrAppSettings("WFCustomerSearcherCLRType", context, defaultValue); 
        }
        #endregion Responsible Search

        #region Activity template filtering

        /// <summary>
        /// True only when the FilterTemplates setting equals the exact token below, ignoring case;
        /// a missing setting means no filtering.
        /// </summary>
        public static bool FilterTemplates
        {
            get
            {
                //Security Services (user connection, org unit structure, approles)
                //Can be put up and running, but is not integrated with autosar.
                //So even if security services parameter is set to FILTER_ON
                //we need to turn FilterTemplates on and off manually because
                //of the missing integration.
                string filterTemplatesParameter = BxContext.GetStringValueFromAppSettings("FilterTemplates", string.Empty);
                // The third argument makes String.Compare case-insensitive.
                return (String.Compare(filterTemplatesParameter, "BRIX.SECURITY.SERVICES.FILTER_ON", true) == 0);
            }
        }

        /// <summary>
        /// True only when AutoSearchTemplates equals "AUTOSEARCH_ON", ignoring case; any other
        /// value, or none, turns auto search off.
        /// </summary>
        public static bool AutoSearchTemplates
        {
            get
            {
                string autosearchTemplates = BxContext.GetStringValueFromAppSettings("AutoSearchTemplates", string.Empty);
                return (String.Compare(autosearchTemplates, "AUTOSEARCH_ON", true) == 0);
            }
        }

        /// <summary>
        /// Returns an empty string when the setting is missing.
        /// </summary>
        public static string AutoSearchTemplateCategory
        {
            get
            {
                return BxContext.GetStringValueFromAppSettings("AutoSearchTemplateCategory", string.Empty);
            }
        }

        #endregion Activity template filtering

        #region Process Startup Dialog related

        /// <summary>
        /// Method for fetching the AppSettings "DisplayTemplateInfoMode".
        /// </summary>
        public static string TemplateDisplayMode
        {
            // Returns an empty string when the setting is missing, so callers must treat empty as
            // "no mode".
            get
            {
                return BxContext.GetStringValueFromAppSettings("DisplayTemplateInfoMode", string.Empty);
            }
        }
        #endregion Process Startup Dialog related


        #region Project Details Dialog related

        /// <summary>
        /// ProjectDetails can be considered for edit or not.
        /// </summary>
        /// <remarks>
        /// Default is true, includes test that key hold valid setting.
        /// </remarks>
        public static bool ProjectDetailsReadOnly
        {
            get
            {
                // A missing setting defaults to "READ_WRITE", so details are read-only only when
                // the value is "READ_ONLY" (any case).
                string projectInfoReadOnlyParameter = BxContext.GetStringValueFromAppSettings("ProjectInfoReadOnly", "READ_WRITE");
                return ( String.Compare(projectInfoReadOnlyParameter, "READ_ONLY", true) == 0);
            }
        }

        /// <summary>
        /// Project details could/should be input at creation time.
        /// </summary>
        /// <remarks>
        /// Default after failure to find setting.
        /// </remarks>
        public static bool EditProjectDetailsAtProcessCreation
        {
            get
            {
                // Any value other than "EDIT" (compared ignoring case) turns editing at creation
                // off; a missing setting counts as "EDIT".
                string projectInfoVisibleAtCreateParameter = BxContext.GetStringValueFromAppSettings("ProjectInfoVisibleAtCreate", "EDIT");
                return ( String.Compare(projectInfoVisibleAtCreateParameter, "EDIT", true) == 0);
            }
        }
        #endregion Project Details Dialog related

    }
}
