/*
 * Static helpers for the workflow manager: string and byte-array utilities, size and date
 * formatting, protocol and type checks for tasks, attachments and business objects, and database
 * statistics and version queries. They also look up the program that opens a file type in the
 * registry. Settings are kept as three string slots in the NMWMSettings protocol's Description,
 * read and written through the private SettingsDetails class. The logged-on user, that user's
 * department and two department lookup tables are loaded on first access and held in static fields
 * for the rest of the process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Win32;
using ICSharpCode.SharpZipLib.Zip;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.BRUM;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using GALDALOR.NMCP.Common.Core;
using System.Data.SqlClient;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public static class Utilities
    {
        /// <summary>
        /// Trace switch.
        /// </summary>
        static readonly TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.NMCP.WorkflowManager.BL", "Utilities");
        private const string _tracePrefix = "GALDALOR.NMCP.WorkflowManager.BL.Utilities";
        /// <summary>
        /// Lazily filled caches; each is set by the first read of its property and then kept for
        /// the process lifetime.
        /// </summary>
        private static Department _departmentLogonUser;
        private static Employee _logonUser;
        /// <summary>
        /// Keyed by employee signature as returned by the personnel database; filled once by
        /// DepartmentInfos.
        /// </summary>
        private static Dictionary<string, DepartmentInfo> _departmentInfos;
        /// <summary>
        /// Keyed by person ShortName; each value holds the department ShortName and Name2.
        /// </summary>
        private static Dictionary<string, List<string>> _userDepartmentName;

        /// <summary>
        /// Returns a cleared up string array containing only unique values
        /// </summary>
        public static string[] RemoveDuplicates(string[] values)
        {
            // Each entry is trimmed and the trimmed value is written back into the caller's array,
            // so the input changes as a side effect. Empty entries are dropped and a null entry
            // throws. The kept values are sorted with the default string comparer. For example, {
            // " b", "a", "b", "" } gives { "a", "b" } and leaves the input as { "b", "a", "b", ""
            // }.
            List<string> result = new List<string>(); 
           

            for (int i = 0; i < values.Length; i++)
            {
                values[i] = values[i].Trim();

                if (values[i] != "")
                {
                    if (!(result.Contains(values[i])))
                    {
                        result.Add(values[i]);
                    }
                }
            }

            result.Sort();

            return result.ToArray();
        }

        /// <summary>
        /// Gives the same result as the array overload but leaves the input list unchanged. The
        /// dictionary gives constant-time duplicate checks while finalList keeps the values to
        /// sort. A null list or a null entry throws.
        /// </summary>
        public static List<string> RemoveDuplicates(List<string> inputList)
        {
            Dictionary<string, int> uniqueStore = new Dictionary<string, int>();
            List<string> finalList = new List<string>();
            foreach (string currValue in inputList)
            {
                string value = currValue.Trim();
                if (value != "" && !uniqueStore.ContainsKey(value))
                {
                    uniqueStore.Add(value, 0);
                    finalList.Add(value);
                }
            }
            finalList.Sort();
            return finalList;
        }

        /// <summary>
        /// Returns true when both arrays are non-null and their MD5 hashes, written as hex strings,
        /// are equal. Equal contents always give equal hashes, and two empty arrays compare equal.
        /// If either argument is null the result is false, even when both are null.
        /// </summary>
        public static bool CompareByteArrays(byte[] array1, byte[] array2)
        {
            if (array1 == null | array2 == null)
                return false;

            // Generate MD5Hash on db stream
            byte[] bMDDB = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(array1);

            // Generate MD5Hash on published drawing
            byte[] artworkMD = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(array2);

            string compareMDDB = ByteArrayToString(bMDDB);
            string compareMDArt = ByteArrayToString(artworkMD);

            if (compareMDDB == compareMDArt)
                return true;
            return false;
        }

        /// <summary>
        /// Reads the content of a file into a byte array
        /// </summary>
        /// <param name="fileName"> File name and path</param>
        /// <param name="exception"> An exception thrown when reading the file</param>
        public static byte[] FileToByteArray(string fileName, out Exception exception)
        {
            // Returns null in two cases that the caller tells apart through exception: the file
            // does not exist (exception stays null), or reading raised an IOException (exception
            // holds it). Other exceptions, such as UnauthorizedAccessException, are not caught and
            // reach the caller.
            exception = null;
            byte[] byteArray = null;

            if (File.Exists(fileName))
            {
                try
                {
                    byteArray = File.ReadAllBytes(fileName);
                }
                catch (IOException e)
                {
                    exception = e;
                }
            }
            return byteArray;
        }

        #region Private methods
        /// <summary>
        /// Writes each byte as two upper-case hex digits, so { 0x0A, 0xFF } gives "0AFF". The
        /// builder starts with capacity equal to the byte count and grows to twice that.
        /// </summary>
        private static string ByteArrayToString(byte[] arrInput)
        {
            StringBuilder sOutput = new StringBuilder(arrInput.Length);
            for (int i = 0; i < arrInput.Length; i++)
            {
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString();
        }
        #endregion

        /// <summary>
        /// Keeps only the low 8 bits of each UTF-16 character, one byte per character: 'A' becomes
        /// 65 and U+20AC becomes 0xAC. A null input throws.
        /// </summary>
        public static byte[] StringToByteArray(string input)
        {
            byte[] ret = new byte[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                ret[i] = (byte)input[i];
            }

            return ret;
        }


        public static string FormatToCustomDateTimeString(DateTime dateValue)
        {
            // Gives minute precision on a 24-hour clock without seconds; the ':' is replaced by
            // the current culture's time separator.
            return dateValue.ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>
        /// Specifies whether a task is a component or not
        /// </summary>
        /// <param name="task">Instance of a task</param>
        /// <returns>boolean</returns>
        public static bool TaskIsComponent(ITask task)
        {
            // Matches the protocol name exactly and case-sensitively; a null task or protocol
            // counts as not a component.
            if (task == null || task.Protocol == null || task.Protocol.Name != "Component")
                return false;
            return true;
        }

        /// <summary>
        /// Specifies whether a task is a function or not
        /// </summary>
        /// <param name="task">Instance of a task</param>
        /// <param name="uow">BIZKIT unit of work</param>
        /// <returns>boolean</returns>
        public static bool TaskIsFunction(ITask task, IUnitOfWork uow)
        {
            // True when the protocol is named FreehandFunction or refers to the FunctionInTemplate
            // protocol, so it covers both freehand and template functions. The FunctionInTemplate
            // lookup through uow happens only when the name is not FreehandFunction, because &&
            // stops early.
            if (task == null || task.Protocol == null ||
                (task.Protocol.Name != "FreehandFunction" &&
                !(task.Protocol.HasReferredProtocol(Protocol.GetProtocol("FunctionInTemplate", uow)))))
                return false;
            return true;
        }

        /// <summary>
        /// Specifies whether a task is a freehand function or not
        /// </summary>
        /// <param name="task">Instance of a task</param>
        /// <returns>boolean</returns>
        public static bool TaskIsFreehandFunction(ITask task)
        {
            if (task == null || task.Protocol == null || task.Protocol.Name != "FreehandFunction")
                return false;
            return true;
        }

        /// <summary>
        /// Runs only the referred-protocol test of TaskIsFunction, so a freehand function gives
        /// false unless its protocol also refers to FunctionInTemplate. Unlike TaskIsFunction, it
        /// takes the concrete UnitOfWork.
        /// </summary>
        public static bool TaskIsTemplateFunction(ITask task, UnitOfWork uow)
        {
            if (task == null || task.Protocol == null ||
               !(task.Protocol.HasReferredProtocol(Protocol.GetProtocol("FunctionInTemplate", uow))))
                return false;
            return true;
        }

        /// <summary>
        /// Specifies whether a task is a calculation or not
        /// </summary>
        /// <param name="task">Instance of a task</param>
        /// <returns>boolean</returns>
        public static bool TaskIsCalculation(ITask task)
        {
            if (task == null || task.Protocol == null || task.Protocol.Name != "Calculation")
                return false;
            return true;
        }

        /// <summary>
        /// Specifies whether an attachment is a drawing or not
        /// </summary>
        /// <param name="att">Instance of an attachment</param>
        /// <returns>boolean</returns>
        public static bool AttachmentIsDrawing(GALDALOR.BRIX.BRUM.Attachment att)
        {
            // Compares the FileExtension property with the literal Drawing, exactly and
            // case-sensitively, not with a file-name suffix.
            if (att == null || att.FileExtension != "Drawing")
                return false; ;
            return true;
        }

        /// <summary>
        /// Like the two methods below, this tests for the exact runtime type. An instance of a
        /// derived class gives false, unlike the is operator, and null gives false.
        /// </summary>
        public static bool ObjectIsProject(object obj)
        {
            if (obj == null || obj.GetType() != typeof(Project))
                return false;
            return true;
        }

        public static bool ObjectIsMachineryFunction(object obj)
        {
            if (obj == null || obj.GetType() != typeof(MachineryFunction))
                return false;
            return true;
        }

        public static bool ObjectIsComponent(object obj)
        {
            if (obj == null || obj.GetType() != typeof(Component))
                return false;
            return true;
        }

        /// <summary>
        /// Method used for getting database statistics
        /// </summary>
        /// <returns>A DatabaseStatistics-object</returns>
        public static DatabaseStatistics GetDatabaseStatistics()
        {
            // Reads the result sets of the NMWM_GetStatistics procedure in a fixed order. First
            // comes a calculation count, then four size/count pairs for calculation data,
            // attachments, drawings and icons, then library tool rows, and finally rows charged to
            // calculation data. A result set that is missing, empty or has a NULL in a needed
            // column leaves its fields at their defaults. Any exception is logged and the
            // statistics filled so far are returned.
            DatabaseStatistics dbStats = new DatabaseStatistics();
            try
            {
                BiznissTransaction trans = new BiznissTransaction();

                IDbConnection conn = trans.UnitOfWork.MapperRegistry.GetDbConnection();

                IDataReader dataReader = trans.UnitOfWork.GetReader(conn, "NMWM_GetStatistics");

                if (dataReader.Read() && !dataReader.IsDBNull(0))
                    dbStats.CalculationCount = dataReader.GetInt32(0);

                if (dataReader.NextResult() && dataReader.Read() && !dataReader.IsDBNull(0) && !dataReader.IsDBNull(1))
                {
                    // Sizes arrive as decimal and are cast to long, which drops any fraction;
                    // counts are read as Int32.
                    dbStats.CalculationDataSize = (long)dataReader.GetDecimal(0);
                    dbStats.CalculationDataCount = dataReader.GetInt32(1);
                }
                if (dataReader.NextResult() && dataReader.Read() && !dataReader.IsDBNull(0) && !dataReader.IsDBNull(1))
                {
                    dbStats.AttachmentDataSize = (long)dataReader.GetDecimal(0);
                    dbStats.AttachmentDataCount = dataReader.GetInt32(1);
                }
                if (dataReader.NextResult() && dataReader.Read() && !dataReader.IsDBNull(0) && !dataReader.IsDBNull(1))
                {
                    dbStats.DrawingDataSize = (long)dataReader.GetDecimal(0);
                    dbStats.DrawingDataCount = dataReader.GetInt32(1);
                }
                if (dataReader.NextResult() && dataReader.Read() && !dataReader.IsDBNull(0) && !dataReader.IsDBNull(1))
                {
                    dbStats.IconDataSize = (long)dataReader.GetDecimal(0);
                    dbStats.IconDataCount = dataReader.GetInt32(1);
                }
                Dictionary<string, long> libraryToolsSignata = new Dictionary<string, long>();
                Dictionary<string, long> libraryToolsLarge = new Dictionary<string, long>();
                Dictionary<string, int> libraryToolsLargeVersion = new Dictionary<string, int>();
                // Each row is one tool version: guid, name, version and size. The size total
                // counts only the highest version of each name. libraryToolsSignata keeps every
                // version's size by guid for the next result set. For rows (A, 1, 100), (A, 3,
                // 300), (B, 1, 50), the total is 300 + 50 = 350 and the count is 2. Reading stops
                // at the first row with a NULL column.
                if (dataReader.NextResult())
                {
                    while (dataReader.Read() && !dataReader.IsDBNull(0) &&
                        !dataReader.IsDBNull(1) && !dataReader.IsDBNull(2) && !dataReader.IsDBNull(3))
                    {
                        string guid = dataReader.GetGuid(0).ToString();
                        string mName = dataReader.GetString(1);
                        int version = dataReader.GetInt32(2);
                        long size = (long)dataReader.GetDecimal(3);
                        if (libraryToolsLarge.ContainsKey(mName))
                        {
                            // A later row with a lower or equal version leaves the stored size and
                            // version unchanged.
                            if (libraryToolsLargeVersion[mName] < version)
                            {
                                libraryToolsLargeVersion[mName] = version;
                                libraryToolsLarge[mName] = size;
                            }
                        }
                        else
                        {
                            libraryToolsLarge.Add(mName, size);
                            libraryToolsLargeVersion.Add(mName, version);
                        }
                        // Remove & add so the order is not changed!
                        libraryToolsSignata.Remove(guid);
                        libraryToolsSignata.Add(guid, size);
                    }
                    dbStats.LibraryToolsDataSize = libraryToolsLarge.Sum(data => data.Value);
                    dbStats.LibraryToolsDataCount = libraryToolsLarge.Count;
                }
                // Each row of the last set adds one calculation data item. It also adds the size
                // of the first stored tool whose guid text appears in the row's description. Both
                // go on top of the values from the second result set. If no guid matches, First
                // throws, the exception is logged and the statistics stop there.
                if (dataReader.NextResult())
                {
                    while (dataReader.Read() && !dataReader.IsDBNull(0) && !dataReader.IsDBNull(1))
                    {
                        // Keys were made with Guid.ToString(), the lower-case hyphenated form, and
                        // string.Contains compares ordinally. The description must therefore
                        // contain the guid in exactly that form.
                        string guid = dataReader.GetString(0);
                        string mDescription = dataReader.GetString(1);
                        dbStats.CalculationDataCount++;
                        dbStats.CalculationDataSize += libraryToolsSignata.Where(item => mDescription.Contains(item.Key)).Select(data => data.Value).First();
                    }
                }
            }
            catch (Exception e)
            {
                BxLog.LogException(_tracePrefix, "Unable to create database statistics", e, Environment.UserName, _traceSwitch);
            }

            return dbStats;
        }

        /// <summary>
        /// Method used for getting database version
        /// </summary>
        /// <returns>A string this is the version number</returns>
        public static string GetDatabaseVersion()
        {
            // Returns the first column of the last row read from GetDBINFO, or an empty string
            // when there are no rows or the call fails. Reading stops at the first row with a NULL
            // in either of the first two columns; the second column is checked but not returned.
            string verString = string.Empty;
            try
            {
                BiznissTransaction trans = new BiznissTransaction();

                IDbConnection conn = trans.UnitOfWork.MapperRegistry.GetDbConnection();

                IDataReader dataReader = trans.UnitOfWork.GetReader(conn, "GetDBINFO");

                while (dataReader.Read() && !dataReader.IsDBNull(0) && !dataReader.IsDBNull(1))
                {
                    verString = dataReader.GetString(0);
                }

            }
            catch (Exception e)
            {
                BxLog.LogException(_tracePrefix, "Unable to create database DBINFO", e, Environment.UserName, _traceSwitch);
            }

            return verString;
        }

        /// <summary>
        /// Divides by 1024 until the value is below 1024 and uses the unit reached. For example,
        /// 500 gives "500.00 bytes" and 1536 gives "1.50 kB", while anything from 1024 GB up is
        /// shown in TB. The N format uses two decimals and the current culture's separators.
        /// Negative sizes are always shown in bytes.
        /// </summary>
        public static string GetSizeString(double size)
        {
            foreach (var magnitude in new[] { "bytes", "kB", "MB", "GB" })
            {
                if (size < 1024)
                {
                    return size.ToString("N") + " " + magnitude;
                }

                size /= 1024;
            }
            return size.ToString("N") + " TB";
        }

        /// <summary>
        /// Compares the current user's Windows domain with one fixed domain name, ignoring case.
        /// </summary>
        public static bool IsCaldeLioUser => Environment.UserDomainName.Equals("CALDELIO", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Reset current BizNiss transaction/changes 
        /// </summary>
        public static void ResetBiznissTransaction()
        {
            BiznissTransaction trans = new BiznissTransaction();

            trans.Reset();

        }

        public static void ResetProtocols()
        {
            BiznissTransaction trans = new BiznissTransaction();
            trans.ResetKnowledge();
            trans.Reset();
            trans.Start();  // Must be started or old knowledge is loaded instead of new.
        }

        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Dubious!")]
        public static void DebugLog(string message, DateTime dtStart, DateTime dtStop)
        {
        }

        public static void DebugLog(string message)
        {
        }
        /// <summary>
        /// Returns an empty string on success, otherwise the message of the exception thrown by
        /// either call, so callers test the result instead of catching. A failure in
        /// MakeFileWritable also prevents the write.
        /// </summary>
        public static string WriteAllBytes(string filename, byte[] data)
        {
            try
            {
                FileVisitor.MakeFileWritable(filename);
                File.WriteAllBytes(filename, data);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Looks up the open command for a file extension under HKEY_CLASSES_ROOT. The extension
        /// key's default value names the file type, and that type's shell\open\command default
        /// value holds the command line, from which the executable is cut. An extension or type
        /// without these keys, or any exception, gives an empty string. ext is used directly as a
        /// key name, so it must include the leading dot.
        /// </summary>
        public static string GetToolForExtension(string ext)
        {
            string tool = "";

            try
            {
                /* Open CLASSES_ROOT\".txt" */
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(ext);

                if (key != null)
                {
                    /* get it's default value */
                    string regDefault = (string)key.GetValue("");

                    /* open the default entry under CLASSES_ROOT */
                    RegistryKey defKey = Registry.ClassesRoot.OpenSubKey(regDefault + "\\shell\\open\\command");

                    // How the command line is cut: a value starting with a quoted path, such as
                    // "C:\Tools\viewer.exe" "%1", gives the path without quotes. A value with its
                    // first quote later gives the text before that quote. viewer.exe %1 gives
                    // viewer.exe, and a bare viewer.exe is returned whole. A leading quote with no
                    // closing quote falls through to the space rule.
                    if (defKey != null)
                    {
                        /* Get the value */
                        string defVal = (string)defKey.GetValue("");

                        /* Get the position of the first " quote */
                        int posFirstQuote = defVal.IndexOf("\"");

                        /* Get the position of the second " quote */
                        int posSecondQuote = defVal.IndexOf("\"", posFirstQuote + 1);

                        /* Get the position of a space */
                        int posSpace = defVal.IndexOf(" ");

                        /* Check if we have double quotes */
                        if (posFirstQuote == 0 && posSecondQuote > posFirstQuote)
                            /* Handle double quotes */
                            tool = defVal.Substring(posFirstQuote + 1, posSecondQuote - posFirstQuote - 1);
                        else if (posFirstQuote > 0)
                            /* Handle broken quotes where there is quote only at end, not beginning */
                            tool = defVal.Substring(0, posFirstQuote);
                        else if (posSpace > 0)
                            /* Handle no quotes with spaces */
                            tool = defVal.Substring(0, posSpace);
                        else
                            /* Handle direct */
                            tool = defVal;

                        defKey.Close();
                    }
                    key.Close();
                }
            }
            catch
            {
                //ignore exception
            }

            return tool;
        }

        /// <summary>
        /// Gets the maximum attachment size in MB
        /// </summary>
        public static double GetMaximumAttachmentSize()
        {
            // Reads slot 0 of the NMWMSettings description as megabytes. It returns 0 when the
            // protocol does not exist, when the text does not parse under the current culture, or
            // on any other error, so a failure cannot be told apart from a stored zero.
            double attachmentDefaultSize = 0;
            try
            {
                UnitOfWork uow = new BiznissTransaction().UnitOfWork;
                Protocol protocol = Protocol.GetProtocol("NMWMSettings", uow);
                if (protocol != null)
                {
                    SettingsDetails txtDescription = new SettingsDetails(protocol);
                    attachmentDefaultSize = double.Parse(txtDescription.MaxAttachmentSize);
                }
            }
            catch
            {
                //ignore exception
            }
            return attachmentDefaultSize;
        }

        /// <summary>
        /// Gets the maximum drawing size in MB
        /// </summary>
        public static double GetMaximumDrawingSize()
        {
            // Works like GetMaximumAttachmentSize but reads slot 1.
            double attachmentDefaultSize = 0;
            try
            {
                UnitOfWork uow = new BiznissTransaction().UnitOfWork;
                Protocol protocol = Protocol.GetProtocol("NMWMSettings", uow);
                if (protocol != null)
                {
                    SettingsDetails txtDescription = new SettingsDetails(protocol);
                    attachmentDefaultSize = double.Parse(txtDescription.MaxDrawingSize);
                }
            }
            catch
            {
                //ignore exception
            }
            return attachmentDefaultSize;
        }

        /// <summary>
        /// Sets the maximum attachment size in MB
        /// </summary>
        public static void SetMaximumAttachmentSize(double val)
        {
            // SettingsDetails loads all three slots from the current description before slot 0 is
            // replaced, so Save writes the other two settings back unchanged. The value is written
            // with the current culture, so it parses back in the getter when both run under the
            // same culture. Save only assigns protocol.Description and nothing here commits a
            // transaction. A missing protocol or any error is silently ignored.
            try
            {
                UnitOfWork uow = new BiznissTransaction().UnitOfWork;
                Protocol protocol = Protocol.GetProtocol("NMWMSettings", uow);
                if (protocol != null)
                {
                    SettingsDetails txtDescription = new SettingsDetails(protocol) { MaxAttachmentSize = val.ToString() };

                    txtDescription.Save();
                }
            }
            catch
            {
                //ignore exception
            }
        }

        /// <summary>
        /// Sets the maximum drawing size in MB
        /// </summary>
        public static void SetMaximumDrawingSize(double val)
        {
            // Works like SetMaximumAttachmentSize but replaces slot 1.
            try
            {
                UnitOfWork uow = new BiznissTransaction().UnitOfWork;
                Protocol protocol = Protocol.GetProtocol("NMWMSettings", uow);
                if (protocol != null)
                {
                    SettingsDetails txtDescription = new SettingsDetails(protocol) {MaxDrawingSize = val.ToString() };

                    txtDescription.Save();
                }
            }
            catch
            {
                //ignore exception
            }
        }

        /// <summary>
        /// Gets the new deny / warn threshold value
        /// </summary>
        public static int GetDenyWarn()
        {
            // Reads slot 2 as an integer. Returns 0 when the protocol is missing, when the text is
            // not an integer, or on any error.
            int attachmentDefaultSize = 0;
            try
            {
                UnitOfWork uow = new BiznissTransaction().UnitOfWork;
                Protocol protocol = Protocol.GetProtocol("NMWMSettings", uow);
                if (protocol != null)
                {
                    SettingsDetails txtDescription = new SettingsDetails(protocol);
                    attachmentDefaultSize = int.Parse(txtDescription.DenyWarn);
                }
            }
            catch
            {
                //ignore exception
            }
            return attachmentDefaultSize;
        }

        /// <summary>
        /// Sets the new deny / warn threshold value
        /// </summary>
        public static void SetDenyWarn(int val)
        {
            // Replaces slot 2 and keeps slots 0 and 1, in the same way as
            // SetMaximumAttachmentSize.
            try
            {
                UnitOfWork uow = new BiznissTransaction().UnitOfWork;
                Protocol protocol = Protocol.GetProtocol("NMWMSettings", uow);
                if (protocol != null)
                {
                    SettingsDetails txtDescription = new SettingsDetails(protocol) { DenyWarn = val.ToString() };

                    txtDescription.Save();
                }
            }
            catch
            {
                //ignore exception
            }
        }

        /// <summary>
        /// Gets the name to use in the first level of plain-text export tree
        /// </summary>
        public static string GetCompanyName()
        {
            // Unlike the size settings, the name is kept in the protocol's ShortName, not in its
            // description slots. Gives an empty string when the protocol is missing or on error.
            string name = "";
            try
            {
                UnitOfWork uow = new BiznissTransaction().UnitOfWork;
                Protocol protocol = Protocol.GetProtocol("NMWMSettings", uow);
                if (protocol != null)
                {
                    name = protocol.ShortName;
                }
            }
            catch
            {
                //ignore exception
            }
            return name;
        }

        /// <summary>
        /// Sets the name to use in the first level of plain-text export tree
        /// </summary>
        public static void SetCompanyName(string name)
        {
            // Only assigns ShortName on the loaded protocol. As with the other setters, nothing is
            // committed here and errors are ignored.
            try
            {
                UnitOfWork uow = new BiznissTransaction().UnitOfWork;
                Protocol protocol = Protocol.GetProtocol("NMWMSettings", uow);
                if (protocol != null)
                {
                    protocol.ShortName = name;
                }
            }
            catch
            {
                //ignore exception
            }
        }

        /// <summary>
        /// Check if the current user is using the Light calculation profile which should prohibit
        /// importing / creating new protocols and functions
        /// </summary>
        public static bool IsLightProfile()
        {
            // A missing or empty Profile value also counts as the Light profile, so the restricted
            // mode is the default. The suffix test is case-sensitive and uses the current culture.
            string profile = GlobalVariables.Get("Profile");
            if (string.IsNullOrEmpty(profile) || profile.EndsWith("ProfileMachineryCalculationsLight.xml"))
            {
                return true;
            }
            return false;
        }

        #region Private classes

        /// <summary>
        /// Treats the protocol's Description as three string slots handled by DetailsBase: 0 is the
        /// maximum attachment size, 1 the maximum drawing size and 2 the deny / warn threshold.
        /// Setting a property changes only its slot; Save must be called to write all slots back
        /// into Description.
        /// </summary>
        private class SettingsDetails : DetailsBase
        {
            private Protocol protocol;

            public string MaxAttachmentSize
            {
                get { return GetString(0); }
                set { SetString(0, value); }
            }

            public string MaxDrawingSize
            {
                get { return GetString(1); }
                set { SetString(1, value); }
            }

            public string DenyWarn
            {
                get { return GetString(2); }
                set { SetString(2, value); }
            }

            public SettingsDetails(Protocol prot)
            {
                protocol = prot;
                // The slot count is set before SetData loads the description into the slots.
                SetItemCount(3);
                SetData(prot.Description);
            }

            public void Save()
            {
                protocol.Description = GetData();
            }
        }

        #endregion

        public static Department DepartmentLogonUser
        {
            get
            {
                // The department is cached only once a non-null one has been read; while LogonUser
                // or its Department is null, every read tries again.
                if (_departmentLogonUser == null && LogonUser != null)
                {
                    _departmentLogonUser = LogonUser.Department;
                }

                return _departmentLogonUser;
            }
        }

        public static Employee LogonUser
        {
            get
            {
                if (_logonUser == null)
                {
                    // A null result from Employee.Find is not cached, so every read repeats the
                    // lookup until an employee is found.
                    _logonUser = Employee.Find(Environment.UserName);
                }

                return _logonUser;
            }
        }

        public static string GetDepartmentName(string responsible)
        {
            // Upper-cases the argument with the current culture and looks it up in
            // DepartmentInfos, returning the department short name or an empty string. Keys are
            // signatures as the personnel database returns them, so only signatures stored in
            // upper case can match. The first call loads DepartmentInfos, and a null argument
            // throws.
            string responsibleUpper = responsible.ToUpper();
            if (DepartmentInfos.ContainsKey(responsibleUpper))
            {
                return DepartmentInfos[responsibleUpper].ShortName;
            }

            return string.Empty;
        }

        public static Dictionary<string, DepartmentInfo> DepartmentInfos
        {
            get
            {
                // The table is built once. All non-historical Person parties are fetched and their
                // ShortName values are sent as signatures to PrivanixFunctions.GetDepartmentInfo
                // in one query. If that query fails it returns an empty dictionary, which is
                // cached like any other result and stays empty for the process lifetime.
                if (_departmentInfos == null)
                {
                    BiznissTransaction trans = new BiznissTransaction();

                    // Get all Parties
                    IFinder finder = trans.Finder("IPartyFinder");
                    ItemList<IBusinessObject> responsibleList = finder.Find();

                    // Cast the IBusinesObject-list to Person-list
                    IEnumerable<Person> persons = responsibleList.Cast<Party>()
                        .Where(p => p is Person && !p.IsHistorical).Cast<Person>();

                    // Get the list of initials
                    List<string> employeeSigns = persons.Select(p => p.ShortName).ToList();
                    _departmentInfos = PrivanixFunctions.GetDepartmentInfo(employeeSigns);
                }
                return _departmentInfos;
            }
        }

        public static Dictionary<string, List<string>> UserDepartmentName
        {
            get
            {
                // The table is built once from all parties. For each non-historical person, the
                // first unended Employee accountability decides the entry: the person's ShortName
                // maps to the department's ShortName and Name2. If that accountability's
                // commissioner is not an OrganisationUnit, the person gets no entry and later
                // accountabilities are not tried. Add throws on a repeated ShortName.
                if (_userDepartmentName == null)
                {
                    _userDepartmentName = new Dictionary<string, List<string>>();

                    BiznissTransaction trans = new BiznissTransaction();
                    // -Get all Parties
                    IFinder finder = trans.Finder("IPartyFinder");
                    ItemList<IBusinessObject> responsibleList = finder.Find();
                    AccountabilityType type = AccountabilityType.GetAccountabilityType("Employee", trans.UnitOfWork);
                    foreach (var bo in responsibleList)
                    {
                        Party p = bo as Party;
                        if (p is Person && !p.IsHistorical)
                        {
                            foreach (var a in p.ResponsibleFor.Data.Values)
                            {
                                if (a.Type == type && !a.Ended)
                                {
                                    OrganisationUnit department = a.Commisioner as OrganisationUnit;
                                    if (department == null)
                                        break;

                                    _userDepartmentName.Add(p.ShortName, new List<string>() { department.ShortName, department.Name2 });
                                    break;
                                }
                            }
                        }
                    }
                }

                return _userDepartmentName;
            }
            // Setting null makes the next read rebuild the table; any other value replaces it as
            // it is.
            set { _userDepartmentName = value; }
        }

    }

    /// <summary>
    /// Pair of department short and long names, set only in the constructor.
    /// </summary>
    public class DepartmentInfo
    {
        public string ShortName { get; private set; }
        public string LongName { get; private set; }

        public DepartmentInfo(string shortName, string longName)
        {
            ShortName = shortName;
            LongName = longName;
        }
    }
}
