/*
 * Shared WinForms helpers for the toolbox. SearchEventArgs carries the current, searched and found
 * items of a search. ToolBoxCommon opens help from a URL string, chosen by the string's shape, and
 * fills a menu from navigation items. Its exception reporting first tries
 * HandleWellKnownException, which matches the message against texts configured in app settings. If
 * nothing matches, it logs the error, calls an optional handler type named in app settings, and
 * shows the error dialog.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Reflection;

using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Win.Toolbox
{
	public class SearchEventArgs : EventArgs
	{
		private SearchItem _currentItem = null;
		public SearchItem CurrentItem
		{
			set
			{
				_currentItem = value;
			}
			get
			{
				return _currentItem;
			}
		}
		private SearchItem _searchItem = null;
		public SearchItem SearchItem
		{
			get
			{
				return _searchItem;
			}
			set
			{
				_searchItem = value;
			}
		}

		private SearchItem _foundItem = null;
		public SearchItem FoundItem
		{
			get
			{
				return _foundItem;
			}
			set
			{
				_foundItem = value;
			}
		}

		public SearchEventArgs(SearchItem currentItem, SearchItem searchItem)
		{
			_currentItem = currentItem;
			_searchItem = searchItem;
		}

		/// <summary>
		/// Only FoundItem is set here, so CurrentItem and SearchItem stay null.
		/// </summary>
		public SearchEventArgs(SearchItem foundItem)
		{
			if(foundItem == null)
				_foundItem = null;
			else
				_foundItem = foundItem;
		}
	}

	public static class ToolBoxCommon
	{
		public static void ShowHelp(Control parent, string helpUrl)
		{
			try
			{
				if(helpUrl == null || helpUrl.Length == 0)
					throw new ApplicationException("The help url is empty.");

				string helpurl	= helpUrl.Trim();
				helpurl = FileConfig.ResolveURL(helpurl, FileConfig.GetHelpPath());

				// Any URL containing "http:/" goes to the shell, which opens it with the
				// associated program.
				if( helpurl.IndexOf("http:/") > -1)
				{
					// This is a web site direct call .. 
					ProcessStartInfo startinfo = new ProcessStartInfo();
					startinfo.UseShellExecute = true;
					startinfo.FileName = helpurl;
					Process.Start(startinfo);

				}
				else
				{
					int posExt;
					// A command line starting with "hh" is split at its first space. For example,
					// "hh a.chm::/b.htm" gives FileName "hh" and Arguments " a.chm::/b.htm",
					// keeping the leading space. This test runs before the "::" test, so such
					// lines are never treated as topics.
					if (helpurl.IndexOf("hh") == 0 && helpurl.IndexOf(" ") > 0)
					{
						// a direct call
						posExt = helpurl.IndexOf(" ");
						ProcessStartInfo startinfo = new ProcessStartInfo();
						startinfo.UseShellExecute = true;
                        startinfo.FileName = helpurl.Substring(0, posExt);
						startinfo.Arguments = helpurl.Substring(posExt);
						Process.Start(startinfo);
					}
					else if(helpurl.IndexOf("::") > 0)
					{
						// a topic
						posExt = helpurl.IndexOf("::");
						// Splits at the first "::", so "docs.chm::/intro.htm" opens topic
						// "/intro.htm" in "docs.chm".
						string helpFilePath = helpurl.Substring(0,posExt);
						string topicPath = helpurl.Substring(posExt+2);

                        Help.ShowHelp(parent, helpFilePath, HelpNavigator.Topic, topicPath);
					}
					else if(helpurl.IndexOf("#") > 0)
					{
						// an external anchor
						string appPath = GetSystemDefaultBrowser();
						// GetSystemDefaultBrowser returns empty on any registry failure, which
						// leads to the message box instead.
						if (!string.IsNullOrEmpty(appPath))
							Process.Start(appPath, helpurl);
						else
							MessageBox.Show("Unable to show help URL " + helpUrl + ". Could not find default browser", "Help Failed");
					}
					else
					{
						string helpPage = string.Empty;
						// Splits at the first comma, so "file.chm,page.htm" opens "page.htm" in
						// "file.chm". Without a comma, helpPage stays empty.
						posExt = helpurl.IndexOf(",");
						if(posExt > -1)
						{
							helpPage = helpurl.Substring(posExt+1);
							helpurl = helpurl.Substring(0,posExt);
						}

						Help.ShowHelp(parent, helpurl, helpPage);
					}

				}
			}
			catch(Exception ex)
			{
				// Catches the empty-URL exception thrown above and any resolve or launch failure.
				// A null URL is replaced so the message can still be built.
				if(helpUrl == null)
					helpUrl = string.Empty;

				MessageBox.Show("Unable to show help URL " + helpUrl + ". Exception: " + ex.Message,
					"Help Failed");
			}
		}


	
		public static void CreateContextMenuFromNavigationItems(MenuItem menu, NavigationItem[] shortcuts, EventHandler clickEventHandler, EventHandler enabledChangedEventHandler, EventHandler visibleChangedEventHandler)
		{
			// Clearing first makes repeated calls rebuild the menu instead of appending to it.
			// Null shortcuts leave the menu empty and disabled.
			menu.MenuItems.Clear();

			if(shortcuts == null)
			{
				menu.Enabled = false;
				return;
			}

			menu.Enabled = true;
			IconMenuItem item;

			foreach(NavigationItem sc in shortcuts)
			{
				// A separator is only added after an item, so the menu never starts with one.
				if(sc.IsSeparator && menu.MenuItems.Count > 0)
				{
					menu.MenuItems.Add("-");
					continue;
				}

				if(sc.IsSeparator)
					continue;

				item = new IconMenuItem(sc.Title, sc.IconKey, sc.ShowIcon);
				// A new id is written back to the NavigationItem, so the menu item and its source
				// share one id.
				if(sc.ItemId == Guid.Empty)
					sc.ItemId = Guid.NewGuid();
				item.Visible = sc.Visible;
				item.Enabled = sc.Enabled;
				item.ItemId = sc.ItemId;

				menu.MenuItems.Add(item);

				if(clickEventHandler != null)
					item.Click += clickEventHandler;
				// These handlers go on the NavigationItem events, not on the menu item.
				if(enabledChangedEventHandler != null)
					sc.EnabledChanged += enabledChangedEventHandler;
				if(visibleChangedEventHandler != null)
					sc.VisibleChanged += visibleChangedEventHandler;
			}
		}

		public static void HandleExcption(string operation, string caption, string msg, Exception ex, IDesktopController desktopController)
		{
			HandleExcption(operation, caption, msg, ex, desktopController, null, null);
		}

		public static void HandleExcption(string operation, string caption, string msg, Exception ex, IDesktopController desktopController, ContextPropertyCollection toolContext, Form form)
		{
			// A matched well known exception has already shown its warning, so nothing is logged
			// or shown here.
			bool handled = ex != null && HandleWellKnownException(ex);
			if (handled)
				return;
			
			if(ex != null)
				msg = msg + Environment.NewLine + ex.Message;

			PLACommon.LogException(operation, msg, ex, desktopController, null, true);

			// The handler type is resolved by name. PreHandleException is called only when exactly
			// one member has that name. Both calls pass a null target, so they reach static
			// methods. Application.Exit follows the handler.
			string exceptionHandlerCLRType = BxContext.GetStringValueFromAppSettings("ExceptionHandlerCLRType", "");
			if (!String.IsNullOrEmpty(exceptionHandlerCLRType))
			{
				// Look whether anybody has registered a CLR type as exception handler. If so, call it!
				Type exceptionHandlerType = Type.GetType(exceptionHandlerCLRType);
				MemberInfo[] membersPre = exceptionHandlerType.GetMember("PreHandleException");
				if (membersPre != null && membersPre.Length == 1)
					exceptionHandlerType.InvokeMember("PreHandleException", BindingFlags.InvokeMethod, null, null, new object[]{form, toolContext, desktopController});
				exceptionHandlerType.InvokeMember("HandleException", BindingFlags.InvokeMethod, null, null, new object[]{ex});
				Application.Exit();
			}

			// just use the ErrorDialog
			ErrorDialog.Show(null, msg, caption);

		}

		#region Public Well Known Exceptions Helper Methods


		public const string HelpAboutCLRTypeKey				= "HelpAboutCLRType";



		/// <summary>
		/// Application settings key for well known exceptions. The key itself and the numbered keys
		/// (WellKnownException1, WellKnownException2, ...) hold a message to show to the user, followed by
		/// one or more texts to look for in the exception message, all separated by ;
		/// </summary>
		public const string									WellKnownExceptionKey					= "WellKnownException";


		/// <summary>
		/// This only checks the message, the source is not checked
		/// </summary>
		/// <param name="e">The exception to check</param>
		/// <returns>false, if no exception is handled, true is an exception was found and handled</returns>
		public static bool HandleWellKnownException(Exception e)
		{
			// Reads the bare key, then WellKnownException1, WellKnownException2 and so on,
			// stopping at the first missing or empty number. With keys 1, 2 and 4, key 4 is never
			// read.
			StringCollection exceptions = new StringCollection();

            string exception = BxContext.GetStringValueFromAppSettings(WellKnownExceptionKey, "");
			if (exception.Length > 0)
				exceptions.Add(exception);

			int exceptionNumber = 1;
			while (exceptionNumber > 0)
			{
                exception = BxContext.GetStringValueFromAppSettings(WellKnownExceptionKey + exceptionNumber.ToString(), "");
				if (exception.Length > 0)
				{
					exceptions.Add(exception);
					exceptionNumber++;
				}
				else
					exceptionNumber = 0;
			}

			if (exceptions.Count == 0)
				return false;

			foreach (string wke in exceptions)
			{
				// Entries have the form "message;text1;text2". The texts match case-insensitively
				// as substrings of the exception message. For example, "Server is
				// down;timeout;refused" matches "Connection Refused" and shows "Server is down".
				// Entries with fewer than two parts are skipped, and the first match wins.
				string[] parts = wke.Split(';');
				if (parts.Length < 2)
					continue;

				for (int i = 1; i < parts.Length; i++)
				{
					if (parts[i].Length > 0 && e.Message.ToLower().IndexOf(parts[i].ToLower()) != -1)
					{
						BxLog.LogException("ToolBoxCommon.HandleWellKnownException", parts[0], e, string.Empty, null, true);
						MessageBox.Show(parts[0], "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return true;
					}
				}
			}
			return false;
		}

		#endregion

        /// <summary>
        /// Reads the default command of the HTTP class, lowercased and stripped of quotes. If it
        /// doesn't end in "exe", it is cut just after the last ".exe". For example,
        /// "\"c:\\b\\x.exe\" -- \"%1\"" becomes "c:\\b\\x.exe -- %1", then "c:\\b\\x.exe". Any
        /// exception yields an empty string.
        /// </summary>
        private static string GetSystemDefaultBrowser()
        {
            string name = String.Empty;
            RegistryKey regKey = null;

            try
            {
                //set the registry key we want to open
                regKey = Registry.ClassesRoot.OpenSubKey("HTTP\\shell\\open\\command", false);

                //get rid of the enclosing quotes
                if (regKey != null)
                {
                    name = regKey.GetValue(null).ToString().ToLower().Replace("" + (char)34, "");
                    if (!name.EndsWith("exe"))
                        //get rid of all command line switches (look for the .exe he hard way)
                        name = name.Substring(0, name.LastIndexOf(".exe") + 4);
                }
            }
            catch
            {
                name = string.Empty;
            }
            finally
            {
                // Closing in finally releases the key even when reading it fails.
                if (regKey != null)
                    //cleanup
                    regKey.Close();
            }
            return name;
        }
	}
}
