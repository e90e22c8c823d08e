/*
 * Static helpers for the Basis layer. They read switches from application settings through
 * BxContext, probe whether a server can be reached, and pick a connection type from that result
 * and the configured ConnectionType. They also build objects from type-name strings, open
 * per-service trace log files and compare version strings. GetConnection calls IsOnline first, so
 * every call to it makes a network probe. No state is held between calls: each property re-reads
 * configuration on every read, and DefaultUserInfo builds a fresh UserInfo each time.
 */
using System;
using System.Net;
using System.IO;
using System.Web;
using System.Runtime.Remoting;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Configuration;
using System.Web.Services;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using log4net;

namespace GALDALOR.BRIX.Basis
{
	public static class BasisCommon
	{
		#region App.Config keys

		/// <summary>
		/// Keys in application settings. The OnlineCheck keys feed IsOnline, ConnectionTypeKey and
		/// StandAloneInstallationKey feed GetConnection, and ExplorerModeKey feeds the two mode
		/// properties.
		/// </summary>
		public const String ConnectionTypeKey									= "ConnectionType";
		public const String OnlineCheckUriKey									= "OnlineCheckUri";
		public const String OnlineCheckConnectionStringKey						= "OnlineCheckConnectionString";
		public const String OnlineCheckServerKey								= "OnlineCheckServer";
		public const String OnlineCheckTimeoutKey								= "OnlineCheckTimeout";
		public const String OfflineSessionId									= "OfflineSessionId";
		public const String StandAloneInstallationKey							= "StandAloneInstallation";
		public const String ExplorerModeKey										= "ExplorerMode";

		#endregion

		public static Boolean CheckValidEmailAddress(String eMail)
		{
			Regex regexMail = new Regex(@"^[\w-]+(?:\.[\w-]+)*@(?:[\w-]+\.)+[a-zA-Z]{2,7}$");
			if(!regexMail.IsMatch(eMail) ) return false;
			return true;
		}
		
		public static Boolean IsInProductionMode
		{
			get
			{
				String explorerMode = BxContext.GetStringValueFromAppSettings(BasisCommon.ExplorerModeKey,String.Empty);
				// True only when ExplorerMode equals PRODUCTION, ignoring case. If the setting is
				// absent, the empty default gives false.
				return (String.Compare(explorerMode,"PRODUCTION",true) == 0);
			}
		}

		public static Boolean IsInTrainingMode
		{
			get
			{
				// Compared the same way against TRAINING. Both mode properties are false at once
				// when ExplorerMode is absent or holds any other value.
				String explorerMode = BxContext.GetStringValueFromAppSettings(BasisCommon.ExplorerModeKey,String.Empty);
				return (String.Compare(explorerMode,"TRAINING",true) == 0);
			}
		}

		public static Boolean UseBrixSecurityUsers
		{
			get
			{
				String securityOrgModel = BxContext.GetStringValueFromAppSettings("SecurityOrgModel",String.Empty);
				// True only when SecurityOrgModel equals BRIX.SECURITY, ignoring case. An absent
				// setting gives false.
				return (String.Compare(securityOrgModel,"BRIX.SECURITY",true) == 0);
			}
		}

		public static Boolean UseBrixSecurityWSAuthentication
		{
			get
			{
				// Defaults to false when SecurityWSAuthentication is absent.
				return BxContext.GetBoolValueFromAppSettings("SecurityWSAuthentication",false);
			}
		}

		public static Boolean UseBrixSecurityAuth
		{
			get
			{
				String securityAuth = BxContext.GetStringValueFromAppSettings("SecurityAuth",String.Empty);
				// Case-insensitive match against BRIX.SECURITY.SERVICES. An absent or different
				// value gives false.
				return (String.Compare(securityAuth,"BRIX.SECURITY.SERVICES",true) == 0);
			}
		}

		public static Boolean SkipBrixSecurityExplorerFacade
		{
			get
			{
				return BxContext.GetBoolValueFromAppSettings("SkipBrixSecurityExplorerFacade",false);
			}
		}

		public static String LogonUser
		{
			get
			{
				// Falls back to the account name of the running process when LogonUser is not
				// configured. UserInfo's constructor reads this for its default user name.
				return BxContext.GetStringValueFromAppSettings("LogonUser",System.Environment.UserName);
			}
		}
		/// <summary>
		/// Uses one of two probes. If OnlineCheckUri is set, it requests that uri. Otherwise it
		/// asks PingServer about OnlineCheckServer. Both get the OnlineCheckTimeout value, which
		/// defaults to 5000.
		/// </summary>
		public static bool IsOnline()
		{
			// Use the OnlineCheckUri if it's there

			String onlineCheckUriKey		= BxContext.GetStringValueFromAppSettings(OnlineCheckUriKey,String.Empty);

			// Failing the above, use a server name
			String onlineCheckConnection	= BxContext.GetStringValueFromAppSettings(OnlineCheckConnectionStringKey,String.Empty);
			String onlineCheckServer		= BxContext.GetStringValueFromAppSettings(OnlineCheckServerKey,String.Empty);
			// For the web request this is in milliseconds, as WebRequest.Timeout expects.
			int	   onlineCheckTimeout		= BxContext.GetIntValueFromAppSettings(OnlineCheckTimeoutKey, 5000);

			// A non-empty uri always takes priority, so OnlineCheckServer only matters when
			// OnlineCheckUri is absent or empty.
			if (onlineCheckUriKey.Length > 0)
			{
				// By default, online checking will be achieved by doing a WebRequest

				WebRequest req = null;

				try
				{
					Uri uri = new Uri(onlineCheckUriKey);
					req = WebRequest.Create(uri);

					// Only some web exception statuses are interpreted as being offline,
					// any other web exception means the server could be reached

					try
					{
						req.Timeout = onlineCheckTimeout;
						// Any response counts as online, whatever its content. It is closed at
						// once so the connection is released.
						WebResponse response = req.GetResponse();
						response.Close();
					}
					catch (WebException exc)
					{
						// Only the listed statuses mean offline. ProtocolError is among them, so a
						// reachable server answering with an HTTP error status such as 404 reads
						// as offline. Any other status, such as TrustFailure, reads as online.
						switch (exc.Status)
						{
							case WebExceptionStatus.NameResolutionFailure:
							case WebExceptionStatus.ConnectFailure:
							case WebExceptionStatus.RequestCanceled:
							case WebExceptionStatus.ProtocolError:
							case WebExceptionStatus.Timeout:
							case WebExceptionStatus.ProxyNameResolutionFailure:
							case WebExceptionStatus.UnknownError:
								BxLog.LogException("BasisCommon.IsOnline","Normal offline detection: WebException ("+exc.Status.ToString()+") when accessing uri specified in OnlineCheckUri, interpreted as being Offline, uri: '"+onlineCheckUriKey+"'.",exc,BasisCommon.DefaultUserInfo.UserName,null,false);
								return false;

							default:
								return true;
						}
					}
					catch (Exception exc)
					{
						// Non-web failures while sending also count as offline. One example is the
						// ArgumentOutOfRangeException that WebRequest.Timeout throws for a
						// negative value other than -1.
						BxLog.LogException("BasisCommon.IsOnline","Error accessing uri specified in OnlineCheckUri, interpreted as being Offline, uri: '"+onlineCheckUriKey+"'.",exc,BasisCommon.DefaultUserInfo.UserName,null,false);
						return false;
					}

					// if we're here we have successfully asked for the uri
					return true;
				}
				catch (Exception exc)
				{
					// Catches failures from building the request, such as UriFormatException for a
					// malformed uri or NotSupportedException for an unknown scheme, and reports
					// offline.
					BxLog.LogException("BasisCommon.IsOnline","Error creating WebRequest with uri specified in OnlineCheckUri, interpreted as being Offline, uri: '"+onlineCheckUriKey+"'.",exc,BasisCommon.DefaultUserInfo.UserName,null,false);
					return false;
				}
			}
			else
			{
				// Determine whether we're online based on some server response
				PingServer ping = new PingServer();
				ping.Timeout	= onlineCheckTimeout;
				ping.Server		= onlineCheckServer;

				// The result comes wholly from PingServer. An empty OnlineCheckServer is passed
				// through unchanged.
				return ping.IsOnline();
			}
		}

		/// <summary>
		/// Combines reachability with the ConnectionType setting. The default is Direct when online
		/// and Offline when not. A non-empty configured value replaces that default only when
		/// online or when StandAloneInstallation is true.
		/// </summary>
		public static BFConnectionType GetConnection()
		{
			// If the application is "online" (can communicate with a server through web services),
			// then connect with "SOAP" server - the real BRIX server.  Else, connect offline.

			// As this code stands, there's a bit of a security problem because when BRIX is running 
			// on the server itself, it might "cheat" offline.  ie: it might save stuff 
			// as an "offline" transaction, then resend it through web services at a later time,
			// assuming that the transactions are "offline".  I thought about automatically connecting
			// transactions to the BRIX server when BRIX was actually running as a server (GetClientComputerName() != "")
			// but this creates another problem in the other direction.  ie: if we disable offline while BRIX
			// is running on the server, then what happens when someone connects via "SOAP" mode from a remote computer?
			// They have no way to connect to the server if offline is disabled, so everything breaks.  So the simple
			// answer is that it should be secured at a deployment level, not at a code level.  That means, do not 
			// install BRIX on the BRIX server in the first place, so there's no possibility of it happening at all.
			//
			// I'm modifying this behaviour to override the online connectivity if the application was explicitly configured
			// as StandAlone (eg for database-less/offline-only installations such as Offshore Minor Remarks)

			bool online = IsOnline();

			// The value may be the enum member's integer written as text, or its name in any case,
			// so soap and SOAP select the same member.
			String connectionType = BxContext.GetStringValueFromAppSettings(ConnectionTypeKey,String.Empty);

			bool validConnectionType = false;
			BFConnectionType configuredConnectionType = BFConnectionType.Direct;

			if (connectionType.Length > 0)
			{
				// Any non-empty value counts as valid, even one that matches no member. In that
				// case configuredConnectionType stays Direct, so ConnectionType=xyz while online
				// yields Direct.
				validConnectionType = true;

				if (connectionType == ((int)BFConnectionType.Direct).ToString() ||
					String.Compare(connectionType,BFConnectionType.Direct.ToString(),true) == 0)
					configuredConnectionType = BFConnectionType.Direct;
				else if (connectionType == ((int)BFConnectionType.SOAP).ToString() ||
					String.Compare(connectionType,BFConnectionType.SOAP.ToString(),true) == 0)
					configuredConnectionType = BFConnectionType.SOAP;
				else if (connectionType == ((int)BFConnectionType.Offline).ToString() ||
					String.Compare(connectionType,BFConnectionType.Offline.ToString(),true) == 0)
					configuredConnectionType = BFConnectionType.Offline;
			}

			bool isStandAlong = BxContext.GetBoolValueFromAppSettings(StandAloneInstallationKey,false);

			// Worked cases: online with SOAP configured gives SOAP. Offline and not stand-alone
			// with SOAP configured gives Offline. Offline but stand-alone with Direct configured
			// gives Direct. With no ConnectionType, reachability alone decides between Direct and
			// Offline.
			BFConnectionType returnValue = (online)?BFConnectionType.Direct:BFConnectionType.Offline;
			if (validConnectionType &&
			   (online || isStandAlong))
				returnValue = configuredConnectionType;

			return returnValue;
		}

		public static IUserInfo DefaultUserInfo
		{
			get
			{
				// A new instance on every read, so callers never share or change a common object.
				// Its fields come from LogonUser and the process's domain.
				IUserInfo returnValue = new UserInfo();
				return returnValue;
			}
		}

		public static object CreateObjectFromType(String clrType)
		{
			// Defaults to returning null on failure instead of throwing.
			return CreateObjectFromType(clrType,false);
		}

		public static object CreateObjectFromType(String clrType, Boolean throwException)
		{
			// Null args makes Activator use the parameterless constructor.
			return CreateObjectFromType(clrType,throwException,null);
		}

		public static object CreateObjectFromType(String clrType, Boolean throwException, object[] args)
		{
			// First resolves the name with Type.GetType. If that fails and the name has exactly
			// one comma, as in Namespace.Type,AssemblyName, it loads the assembly by partial name
			// and creates the type from it. Null or empty input always returns null, whatever
			// throwException says.
			object returnValue = null;

			if (clrType == null || clrType.Length == 0)
				return null;

			try
			{
				Type type = Type.GetType(clrType);
				if (type != null)
				{
					returnValue = Activator.CreateInstance(type,args);
				}
				else
				{
					// A name that also has version or culture parts has more than two
					// comma-separated pieces, so it skips this fallback.
					String[] types = clrType.Split(',');
					if(types.Length == 2)
					{
						System.Reflection.Assembly asm = System.Reflection.Assembly.LoadWithPartialName(types[1]);
						if (asm != null)
						{
							// ignoreCase is true, so a.b.c can match type A.B.C. A type not found
							// in the assembly leaves returnValue null without an exception.
							returnValue = asm.CreateInstance(types[0],true,System.Reflection.BindingFlags.CreateInstance,null,args,null,null);
						}
					}
				}
			}
			catch
			{
				// The bare throw keeps the original exception and stack. Otherwise any failure,
				// including a constructor that throws, yields null.
				if (throwException)
					throw;
				else
					return null;
			}

			// Covers the quiet failures above, where nothing threw but nothing was made. This way
			// a caller passing throwException true always gets either an object or an exception.
			if (throwException && returnValue == null)
				throw new ApplicationException("Could not create the object with CLR type "+clrType);

			return returnValue;
		}

		/// <summary>
		/// Adds a TextWriterTraceListener named after the service that writes to
		/// ServerLogDirectory/&lt;name&gt;.log. Without that setting it does nothing. Because
		/// listeners are looked up by name, repeated calls for one service add only one listener.
		/// </summary>
		public static void CreateWebServiceTraceListener(String wsName)
		{
			// First find a path - for the server log files

			String logFilePath = string.Empty;

			if(ConfigurationSettings.AppSettings["ServerLogDirectory"] != null)
			{
				logFilePath = ConfigurationSettings.AppSettings["ServerLogDirectory"];
			}

			// Further on, Path.GetExtension of Svc.log is .log, so the last four characters are
			// cut before the name is used. A name without that extension is kept whole.
			if (logFilePath.Length == 0)
			{
				// Still no directory path to write to
				return;
			}


			// For example, if wsName is "BRIX.Basis.WebServices.Basis.log" then we only want "BRIX.Basis.WebServices.Basis"

			if (String.Compare(Path.GetExtension(wsName),".log",true) == 0)
				wsName = wsName.Substring(0,wsName.Length-4);

			// See whether a listener exists - must have a unique name

			if (Trace.Listeners[wsName] == null)
			{
				// If the listener is not already defined

				// For example, "BRIX.Basis.WebServices.Basis.log"

				String filePth = Path.Combine(logFilePath,wsName+".log");

				// For example, file name of "BRIX.Basis.WebServices.Basis.log", name for debugging of "BRIX.Basis.WebServices.Basis"

				TextWriterTraceListener tw = null;
				
				try
				{
					// The listener opens the file here, so an IO error on a file already held open
					// surfaces at this point.
					tw = new TextWriterTraceListener(filePth,wsName);
				}
				catch
				{
					//Will Probabaly Get an IOException here due to the process opening the log file already.  You currently cant durplicate the appdomain of
					//an application. This means that you can't create another log file without it interferring with the process of the InProc components.  Since we
					//will solely be using "Out of Process" servers with COM+ it should be quite rare that we will receive these errors.  On the off chance that we
					//do though it should attempt to write to a file named after the current process id.
					try
					{
						String processId = Process.GetCurrentProcess().Id.ToString();
						// Inserts the process id before the extension. For process 4321,
						// ...\Svc.log becomes ...\Svc.4321.log, because ChangeExtension adds the
						// dot.
						filePth = Path.ChangeExtension(filePth,processId + Path.GetExtension(filePth));
						// If this second attempt also fails, the error is swallowed, tw stays null
						// and no listener is added.
						tw = new TextWriterTraceListener(filePth,wsName);
					}
					catch
					{
						//Assume Local Server. No Write Permission or like.
					}
				}


				if (tw != null)
				{
					Trace.Listeners.Add(tw);
					// AutoFlush is global to Trace. Once it is set, every Trace write to every
					// listener is flushed at once, which keeps the log files current if the
					// process ends abruptly.
					Trace.AutoFlush = true;
				}
			}
		}

		/// <summary>
		/// Tries the dotted form first. A bare integer such as 7, which Version rejects because it
		/// needs at least two parts, becomes 7.0. An empty or non-numeric string gives null. Null
		/// gives 0.0, because Convert.ToInt32 maps a null string to zero.
		/// </summary>
		public static Version ConvertToVersion(String version)
		{
			Version returnValue = null;

			try
			{
				returnValue = new Version(version);
			}
			catch
			{
			}
			
			if (returnValue == null)
			{
				// Check if it's an integer
				try
				{
					int intVersion = Convert.ToInt32(version);
					// A negative value such as -3 makes the Version constructor throw, and the
					// catch turns that into null.
					returnValue = new Version(intVersion,0);
				}
				catch
				{
					return null;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Two parsable strings compare numerically, so 1.10 is greater than 1.9. 1 and 1.0 are
		/// equal, but 1.0 is less than 1.0.0 because an absent part ranks lower. A parsable string
		/// ranks above an unparsable one. Two unparsable strings fall back to a case-insensitive
		/// invariant comparison, which can return any negative or positive number, not just -1 or
		/// 1.
		/// </summary>
		public static int CompareVersions(String version1, String version2)
		{
			// Try to use the standard Version object (*.*.*.*) for comparison
			Version version_1 = ConvertToVersion(version1);
			Version version_2 = ConvertToVersion(version2);
			if (version_1 != null && version_2 != null)
			{
				// Version overloads == to compare values, not references.
				if (version_1 == version_2)
					return 0;
				else
					return (version_1<version_2)?-1:1;
			}
			else if(version_1 != null)
				return 1;   
			else if(version_2 != null)
				return -1;   
			else
				return String.Compare(version1,version2,true,CultureInfo.InvariantCulture);
		}       
	}
}
