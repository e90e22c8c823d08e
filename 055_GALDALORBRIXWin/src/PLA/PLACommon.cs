#region Using directives
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime;
using System.IO;
using System.Xml;
using GALDALOR.BRIX.Basis;
#endregion

namespace GALDALOR.BRIX.Win.PLA

{
	//Turquoise Blue	(0x7A A1 E6)
	//Royal Blue	(0x31 6A C5)
	//Mint Green	(0xC6 D6 F4)


	/// <summary>
	/// This PLACommon class provides the following functionality:
	///		Utilities for assembly loading
	///		Color Utilities for defining system colors
	/// </summary>
	public static class PLACommon
	{

		public static string LightBlueRGB = "198,214,244";
		public static string DarkBlueRGB = "49,106,197";
		public static string BarBackgroundRGB = "122,161,230";

		/// <summary>
		/// Creates a new Control instance of specified type by calling the Activator class
		/// </summary>
		/// <param name="clrType"></param>
		/// <returns></returns>
		public static Control CreateControlFromType(string clrType)
		{
			return CreateControlFromType(clrType, false);
		}

		public static Control CreateControlFromType(string clrType, bool throwException)
		{
			// When throwException is false, a type that cannot be created, or one that is not a
			// Control, gives null.
			Control result = BasisCommon.CreateObjectFromType(clrType, throwException) as Control;
			if(result == null && throwException) throw new ApplicationException("Could not create the CLR type " + clrType + " as " + "a sub class of System.Windows.Forms.Control");
			return result;
		}



		/// <summary>
		/// Splits a resource string like TextLabel, GALDALOR.BRIX.Win.PLA.IcoLibrary into id and IconLibrary string so 
		/// we can use it for resource lookup 
		/// </summary>
		/// <param name="key"></param>
		/// <param name="id"></param>
		/// <param name="asmName"></param>
		/// <returns></returns>
		public static bool SplitResourceString(string key, out string id, out string asmName)
		{
			id = String.Empty;
			asmName = String.Empty;
			if(string.IsNullOrEmpty(key)) return false;
			// The key needs exactly one comma. For example, "Label, My.Asm" gives id "Label" and
			// asmName "My.Asm", and anything else returns false with both outputs empty.
			string[] parts = key.Trim().Split(new char[] {','});
			if(parts.Length != 2) return false;

			id = parts[0].Trim();
			asmName = parts[1].Trim();
			return true;
		}

		/// <summary>
		/// Extracts the directory part of a file path
		/// </summary>
		/// <param name="filepath"></param>
		/// <returns></returns>
		public static string  GetDirName(string filepath)
		{
			// This only handles backslash separators. A backslash at index 0 counts as no
			// directory, so the result is empty.
			int last = filepath.LastIndexOf("\\");
			if(last > 0)
			{
				return filepath.Substring(0, last);
			}

			return "";
		}


		/// <summary>
		/// Extracts the file name part of a file path
		/// </summary>
		/// <param name="filepath"></param>
		/// <returns></returns>
		public static string GetFileName(string filepath)
		{
			// A path without a backslash returns an empty name, not the whole string.
			int last = filepath.LastIndexOf("\\");
			if(last > 0)
			{
				return filepath.Substring(last+1);
			}
			return "";
		}


		/// <summary>
		/// Gets the full assembly name from an assembly if required.
		/// </summary>
		/// <param name="asmName"></param>
		/// <param name="isResourceAssembly"></param>
		/// <returns></returns>
		public static string GetFullAssemblyName(string asmName, bool isResourceAssembly)
		{
			// if you pass an assembly name without about resource as part , lets help you out a little by adding that :-/
			if(isResourceAssembly && asmName.ToLower().IndexOf(".resources") == -1) asmName += ".resources.dll";

			// if you don't have the .dll part in case asmName, lets fix that to.
			if(asmName.ToLower().IndexOf(".dll") == -1) asmName += ".dll";

			return asmName;
		}

		/// <summary>
		/// Gets the short name of a assembly by removeing the .dll and .resources part
		/// </summary>
		/// <param name="asmName"></param>
		/// <returns></returns>
		public static string GetShortAssemblyName(string asmName)
		{
			// This cuts at the first ".resources" and then the first ".dll", ignoring case. For
			// example, "A.resources.dll" gives "A".
			int last				= asmName.ToLower().IndexOf(".resources");
			if(last!=-1)			asmName = asmName.Substring(0, last);

			last					= asmName.ToLower().IndexOf(".dll");
			if(last!=-1)			asmName = asmName.Substring(0,last);

			return					asmName;

		}

		/// <summary>
		/// Determines if a file is a resource assembly
		/// </summary>
		/// <param name="assemblyFileName"></param>
		/// <returns></returns>
		private static bool IsResourceAssembly(string assemblyFileName)
		{
			return (assemblyFileName.ToLower().IndexOf(".resources") != -1);
		}

		/// <summary>
		/// Looking at all dll files in the exe directory and in the privatePath listed in the config file
		/// returning the internal assemblynames, this makes it possible for us to support this, e.g.
		///			this.lookFeelSelector.LookFeelAssembly	= "GALDALOR.BRIX.Win.PLA.Act,GALDALOR.BRIX.Win.PLA.Act.Skins.dll";
		/// </summary>
		/// <param name="includeResourceAssemblies"></param>
		/// <param name="includeNonResourceAssemblies"></param>
		/// <returns></returns>
		public static ArrayList ProbeForAssemblies(bool includeResourceAssemblies, bool includeNonResourceAssemblies)
		{
			ArrayList list			= new ArrayList();

			if(!includeResourceAssemblies && !includeNonResourceAssemblies) return list;
	
			ArrayList tmppList		= new ArrayList();

			// first we need to find all the dll's in the apps directory
			string exeDir			= Application.StartupPath;

			string[] fileNames		= Directory.GetFiles(exeDir, "*.dll");
			string shortAssemblyName;
			bool isResAsm;
			FileItem fileItem;
			foreach(string fullFilePath in fileNames)
			{
				shortAssemblyName	=  GetFileName(fullFilePath);
				isResAsm			= IsResourceAssembly(shortAssemblyName);

				if((isResAsm && !includeResourceAssemblies) || (!isResAsm && !includeNonResourceAssemblies)) continue;
				
				fileItem			= new FileItem(shortAssemblyName, fullFilePath);
				tmppList.Add(shortAssemblyName);
				list.Add(fileItem);

			}

			// second we need to ahdnle the privatePath in the app.config file
			string assemblyConfigFile	= AppDomain.CurrentDomain.SetupInformation.ConfigurationFile; 
			
			string privatePath			= GetPrivatePath(assemblyConfigFile);
			
			if(privatePath != null)
			{
				foreach(string path in privatePath.Split(new Char[]{';'}))
				{
					try
					{
						// The privatePath entries are joined to the startup path as relative
						// folders; a folder that is missing or unreadable is skipped.
						fileNames			= Directory.GetFiles(exeDir + "\\" + path, "*.dll");
					}
					catch
					{
						continue;
					}
					foreach(string fullFilePath in fileNames)
					{
						shortAssemblyName		= GetFileName(fullFilePath);
						isResAsm				= IsResourceAssembly(shortAssemblyName);

						// Names already found in the startup folder are skipped, so a DLL there
						// takes precedence over one with the same file name in a probing folder.
						if((isResAsm && includeResourceAssemblies == false) 
						   || (!isResAsm && includeNonResourceAssemblies == false) 
					       || tmppList.Contains(shortAssemblyName)) continue;
				
						fileItem			= new FileItem(shortAssemblyName, fullFilePath);
						tmppList.Add(shortAssemblyName);
						list.Add(fileItem);
					}


				}
			}

			// Sort relies on FileItem being comparable; otherwise ArrayList.Sort throws.
			list.Sort();
			return list;
		}

		/// <summary>
		/// Extract the lookfeel files from a defined priate path section. 
		/// </summary>
		/// <param name="configFile"></param>
		/// <returns></returns>
		public static string GetPrivatePath(string configFile)
		{
			string privatePath		= null;
				
			XmlDocument configDoc	=null;

			try
			{
				configDoc			= new XmlDocument();
				// A null resolver stops the loader from fetching external DTDs or entities named
				// in the config file.
				configDoc.XmlResolver = null;
				configDoc.Load(configFile);

			}
			catch
			{
				// A missing or malformed config file yields a null private path, not an exception.
				configDoc			= null;
			}

			if(configDoc != null)
			{
				XmlNamespaceManager nsmgr		= new XmlNamespaceManager(configDoc.NameTable);
				// The probing element sits in the assembly-binding namespace, so it can only be
				// matched through this prefix.
				nsmgr.AddNamespace("ns","urn:schemas-microsoft-com:asm.v1");
				XmlNode privatePathNode			=
					configDoc.SelectSingleNode("//runtime//ns:assemblyBinding//ns:probing",nsmgr);

				if(privatePathNode!=null)
				{
					XmlAttribute attribute = privatePathNode.Attributes["privatePath"];
					if(attribute  !=null) privatePath = attribute.Value;
				}
			}

			return privatePath;
		}


		/// <summary>
		/// Get the max amount of text in a string so that we can measure if an ellipsis string (...) should be used to shorten the text string.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="text"></param>
		/// <param name="width"></param>
		/// <param name="font"></param>
		/// <returns></returns>
		public static string GetMaxTextWithEllipsis(Graphics g, string text, int width, Font font)
		{

			string newText			= text;
			// The first measurement caps the layout width at 1000, while the loop's measurements
			// are unbounded.
			Size size				= g.MeasureString(text, font, 1000).ToSize();
		
			// The loop starts by dropping four characters, so the shortened text is always at
			// least one character shorter than the original, not counting the "...". For a
			// 10-character text the first try keeps 6 characters plus "...".
			int counter				= 4;
			// The loop keeps a 5-pixel margin and stops once only one character would be left, so
			// the result can still be wider than the width.
			while (size.Width > width-5 && counter < text.Length)	
			
			{
				newText				= text.Substring(0, text.Length - counter) + "...";
				counter++;
				size				= g.MeasureString(newText, font).ToSize();
			}

			return newText;
		}


		/// <summary>
		/// We have to handle this , sice the PLA.Colors section will not be able to look for custom color strings.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="defaultColor"></param>
		/// <returns></returns>
		public static Color GetColorFromAppSettings(string key, Color defaultColor)
		{
		
			string value				= BxContext.GetStringValueFromAppSettings(key, "");
			// An empty or missing setting gives the default colour, while a present but malformed
			// value throws.
			if(value.Length == 0) return defaultColor;

			try
			{
				return GetColorFromRGB(value, true);
			}
			catch(Exception e)
			{
				throw new ApplicationException("The RGB value " + value + " from the AppSetting " + key + " does not represent a valid RGB value on the format R,G,B", e);
			}		
		}


		/// <summary>
		/// We have to handle this , sice the PLA.Colors section will not be able to look for custom color strings.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="defaultRGBValue"></param>
		/// <returns></returns>
		public static Color GetColorFromAppSettings(string key, string defaultRGBValue)
		{
		
			// The default string is parsed like a setting value, so an invalid default also
			// throws.
			string value				= BxContext.GetStringValueFromAppSettings(key, defaultRGBValue);
			
			try
			{
				return GetColorFromRGB(value, true);
			}
			catch(Exception e)
			{
				throw new ApplicationException("The RGB value " + value + " from the AppSetting " + 
					key + " does not represent a valid RGB value on the format R,G,B", e);
			}		
		}

		
		public static Color GetColorFromRGB(string rgb)
		{
			return GetColorFromRGB(rgb, false);
		}

		
		/// <summary>
		/// Creates a Color object based on a comma seperated RGB string
		/// </summary>
		/// <param name="rgb"></param>
		/// <param name="throwException"></param>
		/// <returns></returns>
		public static Color GetColorFromRGB(string rgb, bool throwException)
		{
			string errMessage		= "The RGB value " + rgb + " does not represent a valid RGB value on the format R,G,B";
			// This needs exactly three comma-separated integers. Color.FromArgb throws for any
			// part outside 0 to 255, and that error goes through the same catch.
			string[] values			= rgb.Split(new char[]{','});
			if(values.Length != 3)
			{
				if(throwException) throw new ApplicationException(errMessage);
				return Color.Empty;
			}

			try
			{
				int red				= Int32.Parse(values[0].Trim());
				int green			= Int32.Parse(values[1].Trim());
				int blue			= Int32.Parse(values[2].Trim());
			
				return Color.FromArgb(red,green,blue);
			}
			catch(Exception e)
			{
				if(throwException) throw new ApplicationException(errMessage, e);
				return Color.Empty;
			}		
		}


		private static string GetUserName(IDesktopController desktopController)
		{
			// A null controller gives an empty user name and typeNone for the connection type, so
			// the log methods accept null.
			if(desktopController == null) return string.Empty;
			return desktopController.UserInfo.UserName;
		}


		private static BFConnectionType GetConnectionType(IDesktopController desktopController)
		{
			if(desktopController == null) return BFConnectionType.typeNone;
			return desktopController.ConnectionType;
		}


		public static void LogInfo(string prefix, string message, IDesktopController desktopController, TraceSwitch traceSwitch, bool logStackTrace)
		{
			BxLog.LogInfo(prefix, message, GetUserName(desktopController), GetConnectionType(desktopController), traceSwitch, logStackTrace);
		}
		
	
		public static void LogError(string prefix, string message, IDesktopController desktopController, TraceSwitch traceSwitch, bool logStackTrace)
		{
			BxLog.LogError(prefix, message, GetUserName(desktopController), GetConnectionType(desktopController), traceSwitch, logStackTrace);
		}


		public static void LogException(string prefix, string message, Exception e, IDesktopController desktopController, TraceSwitch traceSwitch, bool logStackTrace)
		{
			BxLog.LogException(prefix, message, e, GetUserName(desktopController), GetConnectionType(desktopController), traceSwitch, logStackTrace);
		}


		public static void LogTimeSpan(string prefix, TimeSpan ts, IDesktopController desktopController, TraceSwitch traceSwitch)
		{
			BxLog.LogTimeSpan(prefix, ts, GetUserName(desktopController), GetConnectionType(desktopController), traceSwitch);
		}

		
		public static void LogTimeSpan(string prefix, DateTime before, IDesktopController desktopController, TraceSwitch traceSwitch)
		{
			BxLog.LogTimeSpan(prefix, before, GetUserName(desktopController), GetConnectionType(desktopController), traceSwitch);
		}


}


}
