/*
 * Hosts an embedded WinForms WebBrowser as a desktop tool whose URL, query parameters and cookies
 * are driven by its ToolContext property collection. EnterTool builds the URL from the configured
 * WebUrl, the optional ToolContext parameter and the web params, optionally pushes the user's
 * ticket into the browser's cookie store, and navigates. When a page finishes loading and
 * save-on-change is on, changed values are read back from the page's PLACookie and from the
 * current query string, merged into ToolContext and saved through the desktop controller. Back,
 * Forward and Home shortcuts drive the browser, and Configure edits all settings through a dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Security;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Web;
using System.Web.Security;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;

namespace GALDALOR.BRIX.Win.Toolbox
{
    public class WebControl : SimpleToolBase
    {
        /// <summary>
        /// Keys of the settings kept in ToolContext; Configure writes every one of them and
        /// EnterTool, GetUrl and the shortcut logic read them back.
        /// </summary>
        public const string WebUrlKey = "WebUrl";
        public const string WebParamsKey = "WebParams";
        public const string WebSaveOnChangeKey = "WebSaveOnChange";
        public const string WebEnableToolContext = "WebEnableToolContext";
        public const string WebShowNavigationKey = "WebShowNavigation";
        public const string WebPropagateTicket = "WebPropagateTicket";
        public const string WebFormsAuthenticationCookieName = "WebFormsAuthenticationCookieName";
        public const string WebAutoRefreshCookie = "WebAutoRefreshCookie";

        /// <summary>
        /// Last URL assigned through NavigateURL; LoadChangedWebParamsFromUrl uses it to decide
        /// whether the browser is still on the tool's own page.
        /// </summary>
        private string _navigateURL;
        /// <summary>
        /// Copied from WebSaveOnChange at EnterTool; when false, DocumentCompleted never reads
        /// context back from the page.
        /// </summary>
        private bool _saveToolContext;
        /// <summary>
        /// Maps each URL parameter name to the value last sent for it; rebuilt by GetUrl and after
        /// each save, and used as the baseline when spotting changed query values.
        /// </summary>
        private ContextPropertyCollection _webParams;
        private WebBrowser webBrowser1;

        /// <summary>
        /// Declare win32 API function InternetSetCookie() 
        /// </summary>
        [DllImport("Wininet.dll", EntryPoint = "InternetSetCookie")]
        private static extern bool InternetSetCookie(string lpszUrl, string lpszCookieName, string lpszCookieData);

        /// <summary>
        /// Built once in the constructor; the separate fields let ShortcutNavigation_BeforeSelect
        /// tell the items apart by reference.
        /// </summary>
        private NavigationItem[] _shortcuts = null;
        private NavigationItem _shortcutHome = null;
        private NavigationItem _shortcutBack = null;
        private NavigationItem _shortcutForward = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
         
        public WebControl()
        {
            // Must run before anything touches webBrowser1, since NavigateURL, Navigate and the
            // shortcut handlers all dereference it.
            this.InitializeComponent();
            this.CreateShortcuts();
        }


        #region header

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override NavigationItem[] Shortcuts
        {
            get
            {
                // Navigation items are hidden unless WebShowNavigation is true; the items still
                // exist and DocumentCompleted keeps updating their Enabled state either way.
                if (!BxContext.GetBoolValueFromContext(WebShowNavigationKey, this.ToolContext, false))
                    return null;
                return _shortcuts;
            }
        }
        #endregion


        public override void EnterTool()
        {
            // Read BxContext
            this._saveToolContext = BxContext.GetBoolValueFromContext(WebControl.WebSaveOnChangeKey, this.ToolContext, false);

            // Get Url & Apply ticket
            bool propagateTicket = BxContext.GetBoolValueFromContext(WebControl.WebPropagateTicket, this.ToolContext, false);
            // Resolving the URL here also refreshes _webParams, which the DocumentCompleted
            // comparison relies on.
            string url = GetUrl();
            if (propagateTicket)
            {
                bool autoRefreshCookie = BxContext.GetBoolValueFromContextOrAppSettings(WebAutoRefreshCookie, ToolContext, false);
                if (autoRefreshCookie)
                {
                    // Removing before adding keeps exactly one subscription even when EnterTool
                    // runs many times; removal with a fresh delegate works because delegates to
                    // the same method and target compare equal.
                    UserInfoAuthentication.Instance.LatestTicketChanged -= new EventHandler<TicketChangedEventArgs>(UserInfoAuthentication_LatestTicketChanged);
                    UserInfoAuthentication.Instance.LatestTicketChanged += new EventHandler<TicketChangedEventArgs>(UserInfoAuthentication_LatestTicketChanged);
                }
                // The cookie is written before navigation so the first request for the page
                // already carries the ticket.
                UpdateCookie();
            }

            // Navigate to URL
            this.NavigateURL = url;
        }

        /// <summary>
        /// The cookie is scoped to the tool's current URL as built by GetUrl, so it follows any
        /// context changes made since entering.
        /// </summary>
        void UpdateCookie()
        {
            string url = GetUrl();
            IUserInfo userInfo = DesktopController.UserInfo;
            string explorerAuthenticationType = BxContext.GetStringValueFromContextOrAppSettings("ExplorerAuthenticationType", this.ToolContext, "None");
            // For UserNamePassword or Integrated (case-insensitive) the raw ticket is stored under
            // the configured cookie name, falling back to FormsAuthentication.FormsCookieName; any
            // other type, including the default None, gets a BRIXWebFrameWork cookie holding the
            // ticket and a zero stamp.
            if (explorerAuthenticationType.Equals("UserNamePassword", StringComparison.InvariantCultureIgnoreCase)
                || explorerAuthenticationType.Equals("Integrated", StringComparison.InvariantCultureIgnoreCase))
            {
                string cookieName = BxContext.GetStringValueFromContextOrAppSettings(WebFormsAuthenticationCookieName, this.ToolContext, FormsAuthentication.FormsCookieName);
                InternetSetCookie(url, cookieName, userInfo.Ticket);
            }
            else
            {
                // Encoded because the ticket sits inside an ampersand-separated value; a space in
                // the ticket, for instance, becomes a plus sign.
                string ticket = HttpUtility.UrlEncode(userInfo.Ticket);
                InternetSetCookie(url, "BRIXWebFrameWork", "BRIXTICKET=" + ticket + "&BRIXTSTAMP=0");
            }
        }

        void UserInfoAuthentication_LatestTicketChanged(object sender, TicketChangedEventArgs e)
        {
            // The setting is re-read on every ticket change, so turning it off in the context
            // stops refreshes even while still subscribed.
            bool autoRefreshCookie = BxContext.GetBoolValueFromContextOrAppSettings(WebAutoRefreshCookie, ToolContext, false);
            if (autoRefreshCookie)
                UpdateCookie();
        }

        private void CreateShortcuts()
        {
            // Order is fixed: Back at index 0, Forward at 1, Home at 2.
            this._shortcuts = new NavigationItem[3];

            // Back
            _shortcutBack = NavigationItem.CreateMenuItem("Back", "Back,BRIXIcons");
            _shortcutBack.BeforeSelect += new System.ComponentModel.CancelEventHandler(ShortcutNavigation_BeforeSelect);
            this._shortcuts[0] = this._shortcutBack;

            // Forward
            _shortcutForward = NavigationItem.CreateMenuItem("Forward", "Forward,BRIXIcons");
            _shortcutForward.BeforeSelect += new System.ComponentModel.CancelEventHandler(ShortcutNavigation_BeforeSelect);
            this._shortcuts[1] = this._shortcutForward;

            // Home
            _shortcutHome = NavigationItem.CreateMenuItem("Home", "Home,BRIXIcons");
            _shortcutHome.BeforeSelect += new System.ComponentModel.CancelEventHandler(ShortcutNavigation_BeforeSelect);
            this._shortcuts[2] = this._shortcutHome;
        }

        private void ShortcutNavigation_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // All three items share this handler; the cast assumes only NavigationItem senders are
            // wired to it.
            NavigationItem navMenuItem = (NavigationItem)sender;
            // Home rebuilds the URL through GetUrl, so it reflects any context saved since
            // entering, and shows the wait cursor via Navigate; it does not change _navigateURL.
            if (navMenuItem == _shortcutHome)
                this.Navigate(GetUrl());
            else if (navMenuItem == _shortcutBack)
                this.webBrowser1.GoBack();
            else if (navMenuItem == _shortcutForward)
                this.webBrowser1.GoForward();
        }

        #region Web Navigation Properties

        /// <summary>
        /// Gets the tool's web browser
        /// </summary>
        [Browsable(false)]
        public WebBrowser WebBrowser
        {
            get { return this.webBrowser1; }
        }

        /// <summary>
        /// Opens the Print Dialog for the current page. This is needed because WebBrowser control does not
        /// provide the print dialog option in the context menu.
        /// </summary>
        /// <param name="promptUser">Show/skip print dialog</param>
        public void Print(bool promptUser)
        {
            // ShowPrintDialog lets the user choose a printer, while Print sends the page straight
            // to the default printer.
            if (promptUser)
                this.webBrowser1.ShowPrintDialog();
            else
                this.webBrowser1.Print();
        }

        [DefaultValue("about:blank"),
        Description("This is the URL the web browser will show initially."),
        Category("Data")]
        public string NavigateURL
        {
            get
            {
                return this._navigateURL;
            }
            set
            {
                // Skips the work when the browser already shows exactly this absolute URI, so
                // re-entering the tool with an unchanged URL does not reload the page;
                // _navigateURL is only updated when a navigation actually starts.
                if (this.webBrowser1.Url == null || this.webBrowser1.Url.AbsoluteUri != value)
                {
                    this._navigateURL = value;
                    Navigate(_navigateURL);
                }
            }
        }
        #endregion


        #region Event Handlers
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Undoes the wait cursor set by Navigate.
            this.Cursor = Cursors.Default;
            // Read latest tool context from cookie
            if (this.DesktopController != null && this._saveToolContext)
            {
                // read context from cookie or url anchor - currently backend apps can not update url
                ContextPropertyCollection newContext = LoadToolContext((WebBrowser)sender);
                // Leaves only properties whose value differs from the current context, so a page
                // that rewrites the same values causes no save.
                RemoveUnchangedProperties(ToolContext, newContext);
                // Saving happens only when at least one real change remains, which avoids writing
                // the tool context on every page load.
                if (newContext.Count > 0 && !newContext.EqualsCollection(this.ToolContext))
                {
                    this.ToolContext.AddRange(newContext);
                    this.DesktopController.SaveToolContext(ToolId, ToolContext);
                    // Rebuilding the web params from the saved context moves the comparison
                    // baseline, so the same query value is not reported as a change again on the
                    // next load.
                    _webParams = GetWebParams(ToolContext);
                }
            }

            // Update shortcut items enabled state
            _shortcutBack.Enabled = webBrowser1.CanGoBack;
            // Shortcut state follows the browser's own history after each load.
            _shortcutForward.Enabled = webBrowser1.CanGoForward;
        }

        /// <summary>
        /// Mutates context in place; the keys are copied into an ArrayList first so removing
        /// entries does not disturb the enumeration. Example: source Customer=ABC and new
        /// Customer=abc is removed as unchanged (comparison ignores case), while a new Order=7
        /// absent from source is kept.
        /// </summary>
        private void RemoveUnchangedProperties(ContextPropertyCollection sourceContext, ContextPropertyCollection context)
        {
            ContextProperty property;
            ArrayList keysList = new ArrayList(context.Keys);
            foreach (string key in keysList)
            {
                property = context[key];
                if (sourceContext.Contains(property.Key))
                {
                    if (String.Compare(sourceContext[property.Key].ValueAsString, property.ValueAsString, true) == 0)
                        // This property has not changed
                        context.Remove(property.Key);
                }
            }
        }

        private void WebControl_Load(object sender, EventArgs e)
        {
            // Navigates to whatever NavigateURL holds when the control loads.
            Navigate(NavigateURL);
        }
        #endregion

        #region Private Methods

        private void Navigate(string url)
        {
            // The cursor is restored in webBrowser1_DocumentCompleted.
            this.Cursor = Cursors.WaitCursor;
            this.webBrowser1.Navigate(url);
        }

        /// <summary>
        /// Gets the URL
        /// </summary>
        /// <returns></returns>
        private string GetUrl()
        {
            // Order matters: base URL first, then the ToolContext parameter when enabled, then the
            // web params, each appended after what came before.
            string url = GetUrlFromContext(this.ToolContext);
            // Check to see if this tool handles the BxContext
            bool enableToolContext = BxContext.GetBoolValueFromContext(WebEnableToolContext, this.ToolContext, false);
            // AddToolContextToUrl adds nothing for an empty context and URL-encodes the
            // comma-separated context otherwise.
            if (enableToolContext)
                url = WebContext.AddToolContextToUrl(this.ToolContext, url);
            // Establish updatable web params in WebControl.ToolContext as (backend key change value to):(to-be-changed backend key in web url)
            _webParams = GetWebParams(this.ToolContext);
            url = AppendWebParamsToUrl(url, this._webParams);
            return url;
        }

        private string GetUrlFromContext(ContextPropertyCollection toolContext)
        {
            // With no WebUrl configured the tool gets an empty URL.
            if (toolContext == null || !toolContext.ContainsKey(WebControl.WebUrlKey))
                return string.Empty;

            string url = toolContext[WebControl.WebUrlKey].ValueAsString;
            // The configured URL is passed through Expand with the same collection before any
            // parameters are added.
            url = toolContext.Expand(url, true);
            return url;
        }

        /// <summary>
        /// Gets the Web Params. It tries to figure out, establish the web param.
        /// </summary>
        /// <remarks>
        /// When the tool launches, it reads a list of params for every possible backend keys that could change via the tool.
        /// This is where it seeks the value from the BxContext, and copies it to the WebControl's ToolContext.
        /// e.g.  WebParams := URLParamName1:BXContextVariableKeyA,URLParamName2:BXContextVariableKeyB 
        ///       -> When EnterTool, WebControl.ToolContext := URLParamName1:<BXContext[BXContextVariableKeyA].Value>, URLParamName2:<BXContext[BXContextVariableKeyB].Value>
        /// </remarks>
        /// <returns></returns>
        private ContextPropertyCollection GetWebParams(ContextPropertyCollection toolContext)
        {
            // Each entry's value starts as a context key name and is swapped for that key's value
            // when present. Example: WebParams cust:CustomerId with CustomerId=42 gives cust=42;
            // if CustomerId is missing, the entry keeps the text CustomerId.
            ContextPropertyCollection webParams = new ContextPropertyCollection();
            if (toolContext.ContainsKey(WebControl.WebParamsKey))
            {
                string webParamList = toolContext[WebControl.WebParamsKey].ValueAsString;
                webParams.AddCommaSeparatedContext(webParamList);
                // Update webParams with the value of BX Context
                foreach (DictionaryEntry item in webParams)
                {
                    string webParam = (string)item.Key;
                    ContextProperty webContext = (ContextProperty)item.Value;
                    string key = webContext.ValueAsString;
                    if (toolContext.ContainsKey(key))
                        webContext.Value = toolContext[key].Value;
                }
            }
            return webParams;
        }

        /// <summary>
        /// Appends the given web params to the existing url
        /// </summary>
        /// <param name="url"></param>
        /// <param name="webParams"></param>
        /// <returns></returns>
        private string AppendWebParamsToUrl(string url, ContextPropertyCollection webParams)
        {
            StringBuilder sb = new StringBuilder(url);
            ContextProperty context;
            string webParam;
            string key;
            bool questionMark = true;
            int index = url.IndexOf("?");
            if (index >= 0)
                questionMark = false;
            foreach (DictionaryEntry item in webParams)
            {
                webParam = (string)item.Key;
                context = (ContextProperty)item.Value;
                // Despite its name, key holds the parameter's value, already resolved by
                // GetWebParams.
                key = context.ValueAsString;
                if (questionMark)
                {
                    sb.Append("?");
                    questionMark = false;
                }
                else
                    sb.Append("&");
                sb.Append(webParam);
                sb.Append("=");
                sb.Append(key);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Loads the Tool Context properties that may have changed by this tool
        /// </summary>
        /// <returns></returns>
        private ContextPropertyCollection LoadToolContext(WebBrowser browser)
        {
            // Collects context keys whose values changed through the query string, then adds the
            // cookie context on top of them.
            ContextPropertyCollection toolContext = new ContextPropertyCollection();
            // Load the entire tool context - not web params
            ContextPropertyCollection cookieContext = LoadToolContextFromCookie(browser);

            // Load WebParams Changes:
            ContextPropertyCollection query_webParams = LoadChangedWebParamsFromUrl(browser, this._navigateURL, this._webParams);
            // Query changes only count when WebParams is configured, since it supplies the mapping
            // back to context keys.
            if (query_webParams.Count > 0 && this.ToolContext.ContainsKey(WebParamsKey))
            {
                // Update the toolContext with the values specified in _webParams
                ContextPropertyCollection webParams = new ContextPropertyCollection();
                webParams.AddCommaSeparatedContext(this.ToolContext[WebParamsKey].ValueAsString);
                string webParamName;
                string webParamKey;
                string webParamValue;
                ContextProperty webParam;
                foreach (DictionaryEntry item in query_webParams)
                {
                    webParamKey = (string)item.Key;
                    webParam = (ContextProperty)item.Value;
                    webParamValue = webParam.ValueAsString;
                    // Keys of query_webParams are URL parameter names; WebParams maps each back to
                    // its context key. Example: with cust:CustomerId and the page now at ?cust=43
                    // after sending 42, toolContext receives CustomerId=43.
                    if (webParams.ContainsKey(webParamKey))
                    {
                        webParamName = webParams[webParamKey].ValueAsString;
                        if (webParamName.Length > 0)
                            toolContext[webParamName] = new ContextProperty(webParamName, webParamValue);
                    }
                }
            }
            if (toolContext.Count > 0)
            {
                toolContext.AddRange(cookieContext);
                return toolContext;
            }
            // With no query changes the result is the cookie context alone, possibly empty.
            return cookieContext;
        }

        /// <summary>
        /// Load Tool Context from Cookie
        /// </summary>
        private static ContextPropertyCollection LoadToolContextFromCookie(WebBrowser browser)
        {
            ContextPropertyCollection cookieContext = new ContextPropertyCollection();
            
            HtmlDocument doc = browser.Document;
            // Document.Cookie is the document's cookie string, with entries separated by
            // semicolons and spaces.
            if (doc.Cookie != null)
            {
                string cookie = doc.Cookie;
                string[] arrCookie, elements;
                string strval, strTrimmedVal;
                char[] splitters = { ';' };
                arrCookie = cookie.Split(splitters);
                // Split each cookie item
                foreach (string curVal in arrCookie)
                {
                    strval = curVal.TrimStart(' ');
                    char[] separators = { '=' };
                    elements = strval.Split(separators);
                    // Matches only an entry of exactly the form PLACookie=ToolContext=value, the
                    // shape WebContext.AddToolContextToCookie produces when ToolContext is the
                    // cookie's only subkey; URL encoding keeps the value itself free of equals
                    // signs.
                    if(elements.Length==3 && elements[0] == "PLACookie" && elements[1] =="ToolContext")
                    {
                        strTrimmedVal = elements[2];
                        string decodedCookie = HttpUtility.UrlDecode(strTrimmedVal);
                        cookieContext.AddCommaSeparatedContext(decodedCookie);
                        // Only the first matching entry is used.
                        break;
                    }
                }
            }
            return cookieContext;
        }

        /// <summary>
        /// Loads the list of changed properties based on the given web params (web param - BxContext Key mapping)
        /// </summary>
        private ContextPropertyCollection LoadChangedWebParamsFromUrl(WebBrowser browser, string originalUrl, ContextPropertyCollection originalWebParams)
        {
            ContextPropertyCollection webParams = new ContextPropertyCollection();
            // With no web params there is nothing to compare, so no changes are reported.
            if (originalWebParams.Count == 0)
                return webParams;

            Uri loc = browser.Url;

            string baseurl = loc.GetLeftPart(UriPartial.Path).ToLower();
            if (!originalUrl.ToLower().StartsWith(baseurl))
                return webParams;

            // Read the current tool params
            string query = (loc.Query != null && loc.Query.Length > 0) ? loc.Query.Substring(1) : string.Empty;

            char[] separator = { '=', '&' };
            // The query is split on both separators and read in pairs: cust=43&x=1 becomes cust,
            // 43, x, 1, giving the pairs cust/43 and x/1.
            string[] queryparams = query.Split(separator);
            string originalWebParamUrl;
            string webParamUrl;
            string webParamKey;
            for (int i = 0; i < queryparams.Length / 2; i++)
            {
                webParamUrl = queryparams[i * 2];
                webParamKey = queryparams[i * 2 + 1];
                // Find the webParamKey with webParamUrl
                foreach (string originalWebParam in originalWebParams.Keys)
                {
                    // Names match case-insensitively, but the value check below is case-sensitive.
                    if (String.Compare(webParamUrl, originalWebParam, true) == 0)
                    {
                        // Found one
                        originalWebParamUrl = originalWebParams[originalWebParam].ValueAsString;
                        if (webParamKey != originalWebParamUrl)
                            // Changed
                            webParams.Add(new ContextProperty(originalWebParam, webParamKey));
                        break;
                    }
                }
            }

            return webParams;
        }

        #endregion

        #region Configure Dialog
        public override bool Configure(ref ContextPropertyCollection toolContext)
        {
            // Without a collection to write into, the dialog is not shown.
            if (toolContext == null)
                return false;

            WebControlConfigureForm configForm = new WebControlConfigureForm();
            // Absent settings fall back to about:blank, false or an empty string.
            configForm.URL = BxContext.GetStringValueFromContext(WebUrlKey, toolContext, "about:blank");
            configForm.PropagateTicket = BxContext.GetBoolValueFromContext(WebPropagateTicket, toolContext, false);
            configForm.FormsAuthenticationCookieName = BxContext.GetStringValueFromContext(WebFormsAuthenticationCookieName, toolContext, "");
            configForm.EnableToolContext = BxContext.GetBoolValueFromContext(WebEnableToolContext, toolContext, false);
            configForm.EnableUpdate = BxContext.GetBoolValueFromContext(WebSaveOnChangeKey, toolContext, false);
            configForm.ShowNavigation = BxContext.GetBoolValueFromContext(WebShowNavigationKey, toolContext, false);
            string wParam = BxContext.GetStringValueFromContext(WebParamsKey, toolContext, "");
            // The form's WebParams is only set when some are configured; otherwise it keeps its
            // own initial value.
            if (wParam.Length > 0)
            {
                ContextPropertyCollection webParams = new ContextPropertyCollection();
                webParams.AddCommaSeparatedContext(wParam);
                configForm.WebParams = webParams;
            }

            bool configured = false;
            if (configForm.ShowDialog() == DialogResult.OK)
            {
                // On OK every setting is overwritten from the form; on any other result
                // toolContext is left untouched and false is returned.
                toolContext[WebUrlKey] = new ContextProperty(WebUrlKey, configForm.URL);
                toolContext[WebPropagateTicket] = new ContextProperty(WebPropagateTicket, configForm.PropagateTicket);
                toolContext[WebFormsAuthenticationCookieName] = new ContextProperty(WebFormsAuthenticationCookieName, configForm.FormsAuthenticationCookieName);
                toolContext[WebEnableToolContext] = new ContextProperty(WebEnableToolContext, configForm.EnableToolContext);
                toolContext[WebSaveOnChangeKey] = new ContextProperty(WebSaveOnChangeKey, configForm.EnableUpdate);
                toolContext[WebParamsKey] = new ContextProperty(WebParamsKey, configForm.WebParams.GetCommaSeparatedContext());
                toolContext[WebShowNavigationKey] = new ContextProperty(WebShowNavigationKey, configForm.ShowNavigation);
                configured = true;
            }
            // Disposed here because the form is created and shown modally within this method.
            configForm.Dispose();

            return configured;
        }
        #endregion

        #region WinForm components
        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.webBrowser1 = new WebBrowser();
            this.SuspendLayout();
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(920, 720);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Name = "WebControl";
            this.Size = new System.Drawing.Size(920, 720);
            this.Load += new System.EventHandler(this.WebControl_Load);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The singleton's event would otherwise keep a reference to this control and go on
            // calling UpdateCookie after disposal; removing a handler that was never added has no
            // effect.
            if (disposing && UserInfoAuthentication.Instance != null)
                UserInfoAuthentication.Instance.LatestTicketChanged -= new EventHandler<TicketChangedEventArgs>(UserInfoAuthentication_LatestTicketChanged);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
