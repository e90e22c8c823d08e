/*
 * Static helpers for the workflow data layer: project filtering, employee and department lookup,
 * editing of "%%"-joined id lists, attachment download and launch, settings stored as key/value
 * entities, connection checks, hashing and database statistics. Download writes bytes to a
 * per-object folder and returns the FileInfo that OpenAttachment takes. Two static caches, the
 * logon user and the department map, are filled on first use and kept for the life of the process;
 * nothing here clears them. Most methods create a fresh service object with a null argument on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Data;
using System.Collections;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public static class Utility
    {
        /// <summary>
        /// Filled on the first read of LogonUser from the current Windows user name, then reused
        /// for every later call.
        /// </summary>
        private static IEmployee _logonUser;
        public static IEmployee LogonUser
        {
            get
            {
                if (_logonUser == null)
                {
                    _logonUser = new EmployeeServices(null).CreateEmployee(Environment.UserName);
                }
                return _logonUser;
            }
        }

        private static Dictionary<string, GALDALOR.NMCP.WorkflowManager.Models.DepartmentInfo> _departmentInfos;

        /// <summary>
        /// TryConnect throws this message when the target database already holds a table named
        /// Protocol.
        /// </summary>
        private const String _WARNING_EF_CONNECTTO_BRUM = @"Violation: attempt to connect to a database having contents NOT prepared for Entity Framework of Nauticus Machinery. 
This attempt has a high risk of breaking the database from its existing usage, and is denied.";

        /// <summary>
        /// A project is kept only if it passes all four filters. A filter that is blank or "All"
        /// (any case) passes everything; otherwise it must be a case-insensitive substring of the
        /// matching field. For example, nameFilter "pump" keeps "Main Pump A".
        /// </summary>
        public static ProjectsEntity FilterProjects(ProjectsEntity projects
                                                    , string nameFilter
                                                    ,string responsibleFilter
                                                    ,string unitFilter
                                                    ,string statusFilter)
        {
            ProjectsEntity retval = ProjectsEntity.EmptyInstance();;
            foreach (ILightProjectProxy lp in projects)
            {
                if (string.IsNullOrWhiteSpace(nameFilter) || nameFilter.Equals("All", StringComparison.OrdinalIgnoreCase) || lp.ProjectName.IndexOf(nameFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    if ((string.IsNullOrWhiteSpace(responsibleFilter) || responsibleFilter.Equals("All", StringComparison.OrdinalIgnoreCase)) || lp.Responsible.IndexOf(responsibleFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        if (string.IsNullOrWhiteSpace(unitFilter) || unitFilter.Equals("All", StringComparison.OrdinalIgnoreCase) || lp.Department.IndexOf(unitFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            if (string.IsNullOrWhiteSpace(statusFilter) || statusFilter.Equals("All", StringComparison.OrdinalIgnoreCase) || lp.Status.IndexOf(statusFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                retval.Add(lp);
                            }
                        }
                    }
                }
            }
            return retval;
        }

        public static List<IEmployee> Employees()
        {
            // Returns only the employees not marked historical.
            return Employees(false).Cast<IEmployee>().ToList();
        }
        /// <summary>
        /// Returns historical employees when the flag is true and only current ones when it is
        /// false; the two sets never mix.
        /// </summary>
        internal static List<EmployeeEntity> Employees(bool showHistoricalOnly)
        {
            List<EmployeeEntity> employees = new List<EmployeeEntity>();
            EmployeeServices services = new EmployeeServices(null);
            foreach (EmployeeEntity entity in services.FindAllEmployees())
            {
                if ((showHistoricalOnly && entity.IsHistorical) || (!showHistoricalOnly && !entity.IsHistorical))
                {
                    employees.Add(entity);
                }
            }
            return employees;
        }

        /// <summary>
        /// Types without a case here give null, so callers must check the result.
        /// </summary>
        public static IExcitationLibrary GenerateExcitationLibrary(ExcitationLibraryType type)
        {
            switch (type)
            {
                case ExcitationLibraryType.EngineExcitation:
                    return new EngineExcitationLibrary();
                case ExcitationLibraryType.MANMassElastic:
                    return new MANMassElasticLibrary();
                case ExcitationLibraryType.CrankShaft:
                    return new CrankShaftLibrary();
                default:
                    break;
            }
            return null;
        }

        #region persistent list methods
 
        /// <summary>
        /// Remove OID from list
        /// </summary>
        public static string Remove(string list, Guid oid)
        {
            return Remove(list, oid.ToString());
        } 
        /// <summary>
        /// The list is split on '%' with empty entries removed, so "%%" separators vanish. Every
        /// case-insensitive match is removed, and the rest are joined again with "%%". For example,
        /// "a%%b%%a" minus "A" gives "b". An empty list or empty oid returns the list unchanged.
        /// </summary>
        public static string Remove(string list, string oid)
        {
            if (string.IsNullOrEmpty(list) || string.IsNullOrEmpty(oid)) return list;
            List<string> oids = list.Split(new char[] { '%' }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
            oids.RemoveAll(item => string.Equals(item, oid, StringComparison.OrdinalIgnoreCase));
            return string.Join("%%", oids);
        }

        /// <summary>
        /// An empty list returns just the oid. An oid already present in any case is not added
        /// again, so "a%%b" plus "B" stays "a%%b".
        /// </summary>
        public static string Add(string list, string oid)
        {
            if (string.IsNullOrEmpty(list)) return oid;
            if (string.IsNullOrEmpty(oid)) return list;
            List<string> oids = list.Split(new char[] { '%' }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
            if (!oids.Contains(oid, StringComparer.OrdinalIgnoreCase)) oids.Add(oid);
            return string.Join("%%", oids);
        }
        public static string Add(string list, Guid oid)
        {
            return Add(list, oid.ToString());
        }
        /// <summary>
        /// Goes through PersistentList, so every entry in both strings must parse as a Guid. The
        /// result keeps list1's order, then adds the new Guids from list2 with duplicates dropped.
        /// </summary>
        public static string AddRange(string list1, string list2)
        {
            GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities.PersistentList pl1 = new GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities.PersistentList(list1);
            GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities.PersistentList pl2 = new GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities.PersistentList(list2);
            return pl1.Merge(pl2).GetString();
        }
        #endregion 

        /// <summary>
        /// Files land in a subfolder named after the oid under the data path. Path.GetFileName
        /// strips any folder parts from filename, so the file cannot end up outside that subfolder.
        /// The folder is created if needed, and CreateDirectory does nothing if it already exists.
        /// </summary>
        public static FileInfo Download(Guid oid, String filename, Byte[] data)
        {
            string path = PathUtility.GetDataPath() + "\\";
            string subFolder = path + oid;
            Directory.CreateDirectory(subFolder);
            string fiPath = subFolder + "\\" + Path.GetFileName(filename);
            FileVisitor.WriteAllBytes(fiPath, data);
            FileInfo fi = new FileInfo(fiPath);
            return fi;
        }

        /// <summary>
        /// watchfile is always the attachment's full path. For .xls and .doc, the quoted path
        /// becomes the argument and the registered opener becomes the program. Any other extension
        /// is started directly with an empty command line. Start failures, or a missing opener, are
        /// reported through message, and the method then returns null.
        /// </summary>
        public static System.Diagnostics.Process OpenAttachment(FileInfo fi, out String watchfile, out String message)
        {

            message = "";
            string tool;
            string cmdline = "";

            watchfile = tool = fi.FullName;
            Process process = null;

            if (!String.IsNullOrEmpty(tool))
            {
                // The extension is lower-cased, so ".DOC" is handled like ".doc".
                string ext = fi.Extension.ToLower();
                if (ext == ".xls" || ext == ".doc")
                {
                    // Quotes keep paths that contain spaces as one argument; for .doc the text "/z
                    // " is placed before the quoted path.
                    cmdline = (ext == ".doc" ? @"/z """ : @"""") + tool + @"""";
                    tool = GetToolForExtension(ext);
                }

                if (!String.IsNullOrEmpty(tool))
                {
                    try
                    {
                        process = Process.Start(tool, cmdline);
                    }
                    catch (Exception e)
                    {
                        message = e.Message;
                    }
                }
                else
                {
                    message = "Required tool may not be installed.";
                }

            }
            return process;
        }

        /// <summary>
        /// Reads the ProgID from the extension's default value under HKEY_CLASSES_ROOT, then reads
        /// that ProgID's shell\open\command. Any exception, or a missing key, yields an empty
        /// string.
        /// </summary>
        public static String GetToolForExtension(String ext)
        {
            String toolpath = "";


            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ext);
                if (rk != null)
                {
                    string progId = rk.GetValue("") as string;

                    Microsoft.Win32.RegistryKey commandKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command");
                    if (commandKey != null)
                    {
                        string cmdln = commandKey.GetValue("") as string;

                        Int32 ixq1 = cmdln.IndexOf(@"""");
                        Int32 ixq2 = cmdln.IndexOf(@"""", ixq1 + 1);
                        Int32 ixs = cmdln.IndexOf(@" ");

                        // Takes the executable out of the command line. If it starts with a quote,
                        // the text between the first two quotes is used. Otherwise the text before
                        // the first quote is used, then the text before the first space, and
                        // failing both the whole line. For example, "\"C:\\x\\app.exe\" \"%1\""
                        // gives C:\x\app.exe, and "C:\\x\\app.exe /n" gives C:\x\app.exe.
                        toolpath = ((ixq1 == 0 && ixq2 > ixq1) ? cmdln.Substring(ixq1 + 1, ixq2 - ixq1 - 1) : ((ixq1 > 0) ? cmdln.Substring(0, ixq1) : ((ixs > 0) ? cmdln.Substring(0, ixs) : cmdln)));

                        commandKey.Close();

                    }
                    rk.Close();
                }

            }
            catch { }
            return toolpath;
        }

        /// <summary>
        /// Gives 0 when the setting is missing, and also when it fails to parse, because TryParse
        /// writes 0 on failure.
        /// </summary>
        public static double GetMaximumDrawingSize()
        {
            double perLimit = 0;
            MiscEntityServices svc = new MiscEntityServices(null);
            MiscEntity item = svc.FindMiscEntity(@"MaximumDrawingSize");
            if (item != null)
            {
                Double.TryParse(item.Value, out perLimit);
            }
            return perLimit;
        }

        /// <summary>
        /// The value is written with the current culture's number format, which is the same format
        /// the getter's Double.TryParse reads.
        /// </summary>
        public static void SetMaximumDrawingSize(double maximumDrawingSize)
        {
            MiscEntityServices svc = new MiscEntityServices(null);
            svc.CreateMiscEntity(@"MaximumDrawingSize", maximumDrawingSize.ToString());
        }
        /// <summary>
        /// Maps the stored text, compared case-insensitively, to 0 for Deny and 1 for Warn; a
        /// missing or other value gives -1.
        /// </summary>
        public static int GetDenyWarn()
        {
            int ret = -1;
            MiscEntityServices svc = new MiscEntityServices(null);
            MiscEntity item = svc.FindMiscEntity(@"DenyWarn");
            if (item != null)
            {
                if (string.Compare(item.Value, @"Deny", true) == 0)
                    ret = 0;
                else if (string.Compare(item.Value, @"Warn", true) == 0)
                    ret = 1;
            }
            return ret;
        }

        /// <summary>
        /// Gives an empty string when no company name has been stored.
        /// </summary>
        public static string GetCompanyName()
        {
            MiscEntityServices svc = new MiscEntityServices(null);
            MiscEntity item = svc.FindMiscEntity(@"CompanyName");
            if (item != null)
            {
                return item.Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// This is the inverse of GetDenyWarn. Any value other than 0 or 1 is stored as text that
        /// GetDenyWarn reads back as -1.
        /// </summary>
        public static void SetDenyWarn(int denywarn)
        {
            string val = (denywarn == 1? @"Warn" : (denywarn == 0? @"Deny" :  @"Don't Know"));

            MiscEntityServices svc = new MiscEntityServices(null);
            svc.CreateMiscEntity(@"DenyWarn", val);
        }

        public static void SetCompanyName(string companyName)
        {
            MiscEntityServices svc = new MiscEntityServices(null);
            svc.CreateMiscEntity(@"CompanyName", companyName);
        }


        /// <summary>
        /// Gives 0 when the setting is missing or does not parse as a number.
        /// </summary>
        public static double GetMaximumAttachmentSize()
        {
            MiscEntityServices svc = new MiscEntityServices(null);
            MiscEntity item = svc.FindMiscEntity(@"MaximumAttachmentSize");
            Double tmpl;
            if (item != null && Double.TryParse(item.Value, out tmpl))
            {
                return tmpl;
            }
            return 0;
        }

        public static void SetMaximumAttachmentSize(Double val)
        {
            MiscEntityServices svc = new MiscEntityServices(null);
            svc.CreateMiscEntity(@"MaximumAttachmentSize", val.ToString());

        }

        /// <summary>
        /// Of all entries returned for the DBINFO prefix, returns the value whose key is greatest
        /// by string.Compare, a text comparison rather than a numeric one. With no entries it
        /// returns an empty string.
        /// </summary>
        public static String GetDatabaseVersion()
        {
            MiscEntityServices svc = new MiscEntityServices(null);

            IList<MiscEntity> iet = svc.FindMiscEntities(@"DBINFO");

            int cnt = iet.Count();
            if (cnt == 0)
                return string.Empty;

            MiscEntity last = iet[0]; //initialize

            foreach (MiscEntity item in iet)
            {
                if (string.Compare(item.Key, last.Key) > 0)
                    last = item;
            }
            return last.Value;
        }

        /// <summary>
        /// Appends a new entry instead of overwriting. The key is DBINFO followed by the highest
        /// numeric suffix found plus one, and suffixes that fail to parse are ignored. For example,
        /// DBINFO1 and DBINFO3 give DBINFO4, and no entries give DBINFO1.
        /// </summary>
        public static void SetDatabaseVersion(String versionInfo)
        {

            int entryNumber = 0;

            MiscEntityServices svc = new MiscEntityServices(null);

            IList<MiscEntity> iet = svc.FindMiscEntities(@"DBINFO");

            int cnt = iet.Count();
            if (cnt > 0)
            {

                foreach (MiscEntity item in iet)
                {
                    int tnum;
                    bool ok = Int32.TryParse(item.Key.Substring(6), out tnum);//skip DBINFO
                    if (ok && tnum > entryNumber)
                        entryNumber = tnum;
                }

            }

            entryNumber++;

            svc.CreateMiscEntity(@"DBINFO" + entryNumber.ToString(), versionInfo);
        }

        /// <summary>
        /// Gives an empty string unless PrivanixFunctions.IsCaldeLioUser is true. The signature is
        /// upper-cased before the lookup, so only upper-case keys in DepartmentInfos can match.
        /// </summary>
        public static string GetDepartmentName(string signature)
        {
            if (!PrivanixFunctions.IsCaldeLioUser)
                return string.Empty;    

            string sign = signature.ToUpper();
            if (DepartmentInfos.ContainsKey(sign))
            {
                return DepartmentInfos[sign].ShortName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Built once from the signatures of every employee FindAllEmployees returns, historical
        /// ones included. It is then cached, so employees added later are not reflected until the
        /// process restarts.
        /// </summary>
        public static Dictionary<string, DepartmentInfo> DepartmentInfos
        {
            get
            {
                if (_departmentInfos == null)
                {
                    IEnumerable<EmployeeEntity> employeeEntities = new EmployeeServices(null).FindAllEmployees();
                    List<string> tmp = employeeEntities.Select(e => e.Signature).ToList<string>();
                    _departmentInfos = PrivanixFunctions.GetDepartmentInfo(tmp);
                }
                return _departmentInfos;
            }
        }

        /// <summary>
        /// Runs a plain SQL check before the model context is created. A database that has a
        /// Protocol table is rejected with InvalidOperationException before the model ever touches
        /// it. Exceptions are rethrown, so connection failures surface as exceptions; false comes
        /// back only when CanConnect reports false.
        /// </summary>
        public static bool TryConnect(ConnectionString connectionString)
        {
            // Here we must check if the Against database conforms to a EF prepared Nauticus nature.
            // This test avoids accidental remodelling to the existing Against databases. 

            bool retval = true;

            try
            {


                // The raw check uses ToSimpleString, while the model context below gets ToString;
                // the two forms are used separately.
                using (SqlConnection conn = new SqlConnection(connectionString.ToSimpleString()))
                {
                    SqlCommand rqCmd = conn.CreateCommand();
                    rqCmd.CommandType = CommandType.Text;
                    rqCmd.CommandText = "SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME='Protocol'";
                    conn.Open();
                    SqlDataReader reader = rqCmd.ExecuteReader();
                    if (reader != null && reader.Read())
                    {
                        retval = false;
                    }
                    conn.Close();

                }
                if (!retval)
                {
                    throw new InvalidOperationException(_WARNING_EF_CONNECTTO_BRUM);
                }

                MachineryDataModel context = new MachineryDataModel(connectionString.ToString());
                retval = context.CanConnect();
            }
            catch 
            { 
                throw; 
            }
            return retval;

        }

        // connectionString must be in carefully chosen format
        public static bool TryConnect(string connectionString)
        {
            return TryConnect(new ConnectionString(connectionString));
        }

        /// <summary>
        /// Splits on ';' and then on '='. Only parts that give exactly two pieces are kept, so a
        /// value containing '=' is skipped. Keys are trimmed and matched case-insensitively, and
        /// null is returned when nothing matches. For example, "Server=x;Database=y" with pattern
        /// "database" gives "y". Keys that repeat exactly make Dictionary.Add throw.
        /// </summary>
        private static string GetConnectionData(string connectionString, string pattern)
        {
            string[] items = connectionString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (string item in items)
            {
                string[] pair = item.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (pair.Length == 2)
                {
                    dic.Add(pair[0], pair[1]);
                }
            }
            foreach (KeyValuePair<string, string> pair in dic)
            {
                if (pair.Key.Trim().ToLower() == pattern.ToLower())
                {
                    return pair.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls ResetModel on a new instance of each of the six repositories, one after another.
        /// </summary>
        public static void ResetModels()
        {
            (new GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository.ProjectRepo()).ResetModel();
            (new GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository.ScopeRepo()).ResetModel();
            (new GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository.CalculationRepo()).ResetModel();
            (new GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository.DrawingRepo()).ResetModel();
            (new GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository.AttachmentRepo()).ResetModel();
            (new GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository.AttachmentContentRepo()).ResetModel();
        }

        /// <summary>
        /// Computes an MD5 digest and appends each byte as a decimal number with no padding or
        /// separator, so the text is 16 to 48 characters long. Null or empty input gives an empty
        /// string.
        /// </summary>
        public static string Hash(byte[] rawData)
        {
            if (rawData == null || rawData.Length == 0) return string.Empty;
            MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider();
            byte[] hashed = hasher.ComputeHash(rawData);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hashed)
            {
                sb.Append(b);
            }
            return sb.ToString();
        }

        public static string Hash(Icon icon)
        {
            return Hash(Utility.GetIconBytes(icon));
        }

        /// <summary>
        /// Encodes the icon as PNG. A null icon gives an empty array, so Hash(null icon) returns an
        /// empty string.
        /// </summary>
        public static byte[] GetIconBytes(Icon icon)
        {
            if (icon == null) return new byte[] { };
            Bitmap bm = icon.ToBitmap();
            byte[] IconBin;
            using (MemoryStream msIcon = new MemoryStream())
            {
                bm.Save(msIcon, System.Drawing.Imaging.ImageFormat.Png);
                IconBin = msIcon.ToArray();
            }
            return IconBin;
        }

        /// <summary>
        /// When offline, this gives false without creating a model.
        /// </summary>
        public static bool IsDatabaseExisted
        {
            get
            {
                if (OfflineService.IsOffline) return false;
                else
                {
                    return new MachineryDataModel().Exists;
                }
            }
        }

        /// <summary>
        /// Returns zeroed statistics if the database cannot be connected. Any query failure is
        /// swallowed, so fields filled before the failure keep their values and the rest stay at
        /// their defaults.
        /// </summary>
        public static DatabaseStatistics GetDatabaseStatistics()
        {
            using (MachineryDataModel db = new MachineryDataModel())
            {
                DatabaseStatistics result = new DatabaseStatistics();
                if (!db.CanConnect())
                {
                    return result;
                }
                try
                {
                    result.CalculationCount = db.Calculations.Count();
                    // SUM gives NULL when no rows match, and GetValueOrDefault turns that into 0.
                    // The queries split calculations into one tool type and all others, by
                    // ToolTypeString.
                    result.CalculationDataSize = db.Database.SqlQuery<long?>("SELECT SUM(DATALENGTH(ace.Contents)) FROM AttachmentContentEntities ace JOIN CalculationEntities ce ON ace.OID = ce.AttachmentOID AND ce.ToolTypeString ='Nauticus'").ToList()[0].GetValueOrDefault();
                    result.CalculationDataCount = db.Database.SqlQuery<int?>("SELECT COUNT(*) FROM CalculationEntities ce WHERE ce.ToolTypeString='Nauticus'").ToList()[0].GetValueOrDefault();
                    result.AttachmentDataCount = db.Database.SqlQuery<int?>("SELECT COUNT(*) FROM CalculationEntities ce WHERE ce.ToolTypeString <>'Nauticus'").ToList()[0].GetValueOrDefault();
                    result.AttachmentDataSize = db.Database.SqlQuery<long?>("SELECT SUM(DATALENGTH(Contents)) FROM AttachmentContentEntities ace JOIN CalculationEntities ce ON ace.OID=ce.AttachmentOID AND ce.ToolTypeString<>'Nauticus'").ToList()[0].GetValueOrDefault();
                    result.DrawingDataCount = db.Drawings.Count();
                    result.DrawingDataSize = db.Database.SqlQuery<long?>("SELECT SUM(DATALENGTH(Contents)) FROM AttachmentContentEntities ace, AttachmentEntities ae WHERE ace.OID=ae.OID AND ae.Discriminator='DrawingEntity'").ToList()[0].GetValueOrDefault();
                    result.IconDataCount = db.Icons.Count();
                    result.IconDataSize = db.Database.SqlQuery<long?>("SELECT SUM(DATALENGTH(iconbytes)) FROM IconEntities").ToList()[0].GetValueOrDefault();
                    result.LibraryToolsDataCount = db.CalculationTools.Where(ct => ct.ToolTypeDescription != "Nauticus").Count();
                    result.LibraryToolsDataSize = db.Database.SqlQuery<long?>("SELECT SUM(DATALENGTH(ace.Contents)) FROM AttachmentContentEntities ace JOIN ToolRevisionEntities tre ON tre.AttachmentOID=ace.OID").ToList()[0].GetValueOrDefault();
                }
                catch 

                {
                }
                return result;
            }
        }


    }
}
