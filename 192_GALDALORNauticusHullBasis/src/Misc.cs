/*
 * Static helpers for the hull code: making names safe as file names, typed reads of appSettings
 * from an executable's configuration file, a DataTable row lookup, a data-set viewer loaded by
 * reflection, and HKLM registry reads. The typed config readers all go through
 * GetStringValueFromConfig and pass a sentinel default, so an absent key falls through to their
 * own default. The registry readers return empty values instead of throwing, which lets HullPath
 * loop over installation subkeys without its own error handling. ProjectRunningType is
 * process-wide state that HullPath reads to decide where vessel folders come from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Data;

namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// Miscellaneous function library.
    /// (This class actually is a Function library - not an Object class.)
    /// </summary>
    public class Misc
    {
        /// <summary>
        /// What is our running flag ?
        /// </summary>
        public static EnumMiscProjectRunningType ProjectRunningType { get; set; }

        //io-----------------------
        /// <summary>
        /// Removes illegal characters in path/file name so the 
        /// resulting string can be used as a filename.
        /// </summary>
        public static string RemoveInvalidPathChar(string filename)
        {
            // Each pass scans again from the start after removing one character, so every invalid
            // character is dropped rather than replaced; for example "a:b?c" becomes "abc".
            string result = filename;
            int i = result.IndexOfAny(Path.GetInvalidFileNameChars());
            if (i >= 0)
            {
                do
                {
                    result = result.Remove(i, 1);
                    i = result.IndexOfAny(Path.GetInvalidFileNameChars());
                } while (i >= 0);
            }
            return result;
        }

        /// <summary>
        /// Removes illegal characters in a proposed script file name or object name, replacing it with an underscore (_)
        /// </summary>
        /// <remarks>Solution based on this stack over flow reply: https://stackoverflow.com/questions/146134/how-to-remove-illegal-characters-from-path-and-filenames </remarks>
        public static string ReplaceInvalidScriptChars(string proposedString)
        {
            // Adds space and some punctuation to the set of characters invalid in file names.
            // Positions are found in the unchanged input and written to the copy, which works
            // because replacement keeps the length the same; "my file(1).txt" becomes
            // "my_file_1__txt".
            char[] invalid = (" .,()[]<>&%#'" + new string(Path.GetInvalidFileNameChars())).ToCharArray();
            char[] cfilename = proposedString.ToCharArray();
            int i = proposedString.IndexOfAny(invalid);
            while (i >= 0)
            {
                cfilename[i] = '_';
                i = proposedString.IndexOfAny(invalid, i + 1);
            }
            return new string(cfilename);
        }
        
        //--------------------------
        //config file functions    |
        //--------------------------

        /// <summary>
        /// Fetch data from the configuration filen (Hull32.exe.Config)
        /// </summary>
		public static int GetIntValueFromConfig(string key, int defaultValue)
        {
            int retVal;
            // The sentinel " not defined " never parses as an integer, so a missing key and a
            // non-numeric value both yield defaultValue.
            if (int.TryParse(GetStringValueFromConfig(key, " not defined "), out retVal))
            {
                return retVal;
            }
            return defaultValue;
        }

        public static bool GetBoolValueFromConfig(string key, bool defaultValue)
        {
            string tf = GetStringValueFromConfig(key, " not defined ");
            // The match ignores case and surrounding whitespace, so " TRUE " gives true; any other
            // text, including the sentinel, gives defaultValue.
            if (string.Compare(tf.Trim(), "true", true) == 0)
            {
                return true;
            }
            if (string.Compare(tf.Trim(), "false", true) == 0)
            {
                return false;
            }
            return defaultValue;
        }

        public static object GetEnumValueFromConfig(string key, Type enumType,
            object defaultValue)
        {
            string str = GetStringValueFromConfig(key, " not defined ");
            // Only enum member names are accepted, matched without regard to case after trimming,
            // so " ask " maps to Ask; a numeric string falls back to defaultValue.
            if (string.Compare(str, " not defined ", true) != 0)
            {
                string[] names = System.Enum.GetNames(enumType);
                str = str.Trim();
                foreach (string k in names)
                {
                    if (string.Compare(str, k, true) == 0)
                    {
                        return System.Enum.Parse(enumType, str, true);
                    }
                }
            }
            return defaultValue;
        }
        /// <summary>
        /// Reads settings directly from Hull.exe.Config.
        /// </summary>
        public static string GetStringValueFromConfig(string key,
            string defaultValue)
        {
            try
            {
                // Need to locate the main executable (or the entry assembly) to open its configuration
                FileInfo myProject = new FileInfo(Assembly.GetExecutingAssembly().Location);
                // The configuration file is looked up first for this executable name beside the
                // executing assembly, then for the entry assembly's own file.
                FileInfo assemblyDllFile = new FileInfo(Path.Combine(myProject.DirectoryName, "OBBEBEX.NauticusHull64.exe"));

                if (!assemblyDllFile.Exists)
                {
                    Assembly definingAssembly1 = System.Reflection.Assembly.GetEntryAssembly();
                    // With no entry assembly, the current process's appSettings are read, and a
                    // missing key there returns an empty string rather than defaultValue.
                    if (definingAssembly1 == null)
                    {
                        object oAns = ConfigurationManager.AppSettings[key];
                        if (oAns == null)
                            return "";
                        else
                            return (string)oAns;
                    }
                    assemblyDllFile = new FileInfo(definingAssembly1.Location);
                }

                if (assemblyDllFile.Exists)
                {
                    Configuration config =
                        ConfigurationManager.OpenExeConfiguration(assemblyDllFile.FullName);
                    KeyValueConfigurationCollection settings = config.AppSettings.Settings;

                    if (settings[key] != null)
                    {
                        return settings[key].Value;
                    }
                }
            }
            catch
            { }

            // Reached when the key is absent from the opened file, no file exists, or any step
            // throws.
            return defaultValue;
        }

        //data related functions   |
        //--------------------------

        public static DataRow FindSingleRow(DataTable table, string colname, string val)
        {
            // Single quotes in the value are doubled for the DataTable filter expression, and a
            // null value matches an empty string; with several matching rows only the first is
            // returned.
            DataRow[] rows = table.Select(colname + " = '" + (val ?? "").Replace("'", "''") + "'");
            if (rows.Length == 0)
            {
                return null;
            }

            return rows[0];
        }

        /// <summary>
        /// Test function. Examine the given data set in a data set viewer.
        /// </summary>
        /// <param name="datasource"></param>
        /// <param name="waitOnExit"></param>
        public static void DebugDS(DataSet datasource, bool waitOnExit)
        {
            try
            {
                var debugPath = System.IO.Path.Combine(HullPath.InstallDir(), "GALDALOR.Nauticus.Hull.Basis.WinTools.dll");
                var hardDebugPath = @"C:\SoFa\Common\NetBin\Debug\GALDALOR.Nauticus.Hull.Basis.WinTools.dll";
                // Looks for the viewer assembly in the install directory first, then at the fixed
                // path; if neither exists, the call does nothing.
                if (!System.IO.File.Exists(debugPath))
                {
                    if (!System.IO.File.Exists(hardDebugPath))
                    {
                        return;
                    }
                    debugPath = hardDebugPath;
                }

                // The viewer is bound by reflection, so this library needs no compile-time
                // reference to it; waitOnExit chooses the blocking ShowDialog over Show.
                var dll = Assembly.LoadFrom(debugPath);
                var type = dll.GetType("GALDALOR.Nauticus.Hull.Basis.DataSetViewer");
                var instance = Activator.CreateInstance(type);
                type.GetProperty("DataSource").SetValue(instance, datasource, null);
                type.GetProperty("ReadOnly").SetValue(instance, true, null);

                if (waitOnExit)
                {
                    type.GetMethod("ShowDialog", new Type[0]).Invoke(instance, null);
                }
                else
                {
                    type.GetMethod("Show", new Type[0]).Invoke(instance, null);
                }
            }
            catch (Exception e)
            {
                // Any exception is caught here, so a failure to show the viewer does not reach the
                // caller.
                var msg = e.Message;
            }
        }

        public static string GetRegValueHKLM(string regKey, string keyName)
        {
            // Empty is returned when the key or value is missing or reading fails; the opened key
            // is closed in finally on every path.
            string lsValue = "";
            RegistryKey key = null;

            try
            {
                key = Registry.LocalMachine.OpenSubKey(regKey);
                if (key != null)
                {
                    object keyvalue = key.GetValue(keyName);
                    if (keyvalue != null)
                    {
                        lsValue = keyvalue.ToString();
                    }
                }
            }
            catch (Exception)
            {
                // Error while reading the registry.
            }
            finally
            {
                if (key != null)
                    key.Close();
            }

            return lsValue;
        }

        public static string[] GetRegSubKeyNamesHKLM(string regKey)
        {
            // Starts as an empty array so callers can test Length or loop without a null check.
            string[] ls = new string[0];
            RegistryKey key = null;

            try
            {
                key = Registry.LocalMachine.OpenSubKey(regKey);
                if (key != null)
                {
                    ls = key.GetSubKeyNames();
                }
            }
            catch (Exception)
            {
                // Error while reading the registry.
                ls = new string[0];
            }
            finally
            {
                if (key != null)
                    key.Close();
            }

            return ls;
        }
    }
}
