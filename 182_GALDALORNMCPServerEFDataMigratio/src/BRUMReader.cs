/*
 * Static facade that loads data through the BRUM adapter layer (UtilityAdapter, the library
 * adapters and Department) and logs what it finds. Most public methods wrap their work in Start
 * and End, which time the call with DateTime.Now and log the duration through the shared
 * class-level logger. GetAllProjects2 and GetProjects(string) skip timing and logging. Project
 * loaders return an ILightProjectsProxy: either the proxy from UtilityAdapter as is, or a
 * LightProjectsProxyAdapter wrapping a truncated list. GetFunctions walks each project's function
 * tree recursively to count every nested function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.BRUM.Adapter;
using GALDALOR.NMCP.WorkflowManager.BRUM;

namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    public static class BRUMReader
    {
        /// <summary>
        /// One logger instance, created when the type initializes, is shared by every static
        /// method.
        /// </summary>
        static LogTool logger = new LogTool("BRUMReader");

        /// <summary>
        /// With all=true (the default) it returns the full proxy after logging its count. With
        /// all=false it copies at most total entries (default 300) into a new adapter and also logs
        /// the recursive function count.
        /// </summary>
        public static ILightProjectsProxy GetAllProjects(bool all=true, int total=300)
        {
            DateTime start = Start();
            ILightProjectsProxy proxy = UtilityAdapter.FindAllProjectsProxy();
            logger.LogInfo("Total Projects found in BRUM: " + proxy.Count().ToString());
            if (all)
            {
                End(start);
                return proxy;
            }
            List<LightProjectProxy> projects = new List<LightProjectProxy>();
            // The loop stops at whichever is smaller, total or Count(). With 120 projects and
            // total 300, it copies 120. A total of 0 or less yields an empty adapter.
            for (int i = 0; i < total&&i<proxy.Count(); ++i)
            {
                projects.Add(proxy[i] as LightProjectProxy);
            }
            LightProjectsProxyAdapter adapter = new LightProjectsProxyAdapter(projects);
            // The function count is taken only on the truncated set and walks every project's
            // whole function tree.
            logger.LogInfo("Total functions : " + GetFunctions(adapter).ToString());
            End(start);
            return adapter;
        }
        /// <summary>
        /// Builds the same list as GetAllProjects(false, 100), but without the project-count,
        /// function-total or timing log lines.
        /// </summary>
        public static ILightProjectsProxy GetAllProjects2()
        {
            ILightProjectsProxy proxy = UtilityAdapter.FindAllProjectsProxy();
            List<LightProjectProxy> projects = new List<LightProjectProxy>();
            // Indexes at most the first 100 entries, bounded by Count() so fewer projects are
            // returned as found.
            for (int i = 0; i < 100 && i < proxy.Count(); ++i)
            {
                ILightProjectProxy project = proxy[i];
                projects.Add(project as LightProjectProxy);
            }
            LightProjectsProxyAdapter adapter = new LightProjectsProxyAdapter(projects);
            return adapter;
        }

        /// <summary>
        /// How the two bounds are interpreted is decided by UtilityAdapter.FindProjectsProxy; the
        /// log line only echoes them.
        /// </summary>
        public static ILightProjectsProxy GetProjects(int startIndex, int endIndex)
        {
            DateTime start = Start();
            ILightProjectsProxy proxy = UtilityAdapter.FindProjectsProxy(startIndex, endIndex);
            logger.LogInfo(string.Format("Loaded projects {0} - {1} in BRUM.", startIndex, endIndex));
            End(start);
            return proxy;
        }

        /// <summary>
        /// Lookup by name with no timing or logging.
        /// </summary>
        public static ILightProjectsProxy GetProjects(string projectName)
        {
            ILightProjectsProxy proxy = UtilityAdapter.FindProjectsProxy(projectName);
            return proxy;
        }

        public static IIconLibrary GetIconLibrary()
        {
            DateTime start = Start();
            var iconLibrary = new IconLibraryAdapter();
            logger.LogInfo("Total Icons found in BRUM : " + iconLibrary.Icons.Count().ToString());
            End(start);
            return iconLibrary;
        }

        public static ICalculationToolLibrary GetToolLibrary()
        {
            DateTime start = Start();
            var toolLibrary = new CalculationToolLibraryAdapter();
            logger.LogInfo("Total Calculation Tools found in BRUM : " + toolLibrary.ToolsFromLibrary.Count.ToString());
            End(start);
            return toolLibrary;
        }

        public static IDesignCodeLibrary GetDesignCodes()
        {
            DateTime start = Start();
            var designCodeLibraryAdapter = new DesignCodeLibraryAdapter();
            logger.LogInfo("Total Design Codes found in BRUM : " + designCodeLibraryAdapter.DesignCodes.Count().ToString());
            End(start);
            return designCodeLibraryAdapter;
        }

        public static IList<IEmployee> GetEmployees()
        {
            DateTime start = Start();
            List<IEmployee> employees =UtilityAdapter.Employees();
            logger.LogInfo("Total Employees found in BRUM : " + employees.Count().ToString());
            End(start);
            return employees;
        }

        /// <summary>
        /// Each Department is reduced to a DepartmentAdapter holding only LongName and ShortName;
        /// the false argument is passed straight to Department.Departments.
        /// </summary>
        public static IList<IDepartment> GetAllDepartments()
        {
            DateTime start = Start();
            var departmentCollection = Department.Departments(false);
            logger.LogInfo("Total Departments found in BRUM : " + departmentCollection.Count().ToString());
            List<IDepartment> result = new List<IDepartment>();
            foreach (Department department in departmentCollection)
            {
                result.Add(new DepartmentAdapter(department.LongName, department.ShortName));
            }
            End(start);
            return result;
        }

        /// <summary>
        /// Returns exactly five fixed entries. The numeric size limits are stored as strings
        /// produced by ToString.
        /// </summary>
        public static IDictionary<string, string> GetMiscs()
        {
            DateTime start = Start();
            Dictionary<string, string> miscs = new Dictionary<string, string>();
            int tmp = UtilityAdapter.GetDenyWarn();
            string denyOrWarn;
            // Code 0 maps to "Deny" and 1 to "Warn"; any other code, for example 2 or -1, becomes
            // "Don't Know".
            switch (tmp)
            {
                case 0:
                    denyOrWarn = "Deny";
                    break;
                case 1:
                    denyOrWarn = "Warn";
                    break;
                default:
                    denyOrWarn = "Don't Know";
                    break;
            }

            // Dictionary.Add throws on a duplicate key; the five keys are distinct literals, so
            // each Add succeeds.
            miscs.Add("DenyWarn", denyOrWarn);
            miscs.Add("Manufacturer", UtilityAdapter.GetCompanyName());
            miscs.Add("DBInfo", UtilityAdapter.GetDatabaseVersion());
            miscs.Add("MaximumAttachmentSize", UtilityAdapter.GetMaximumAttachmentSize().ToString());
            miscs.Add("MaximumDrawingSize", UtilityAdapter.GetMaximumDrawingSize().ToString());
            logger.LogInfo("Total miscellanous settings found in BRUM : " + miscs.Count().ToString());
            End(start);
            return miscs;
        }

        /// <summary>
        /// Like the two loaders after it, this calls GetFilesFromDataBase on the new adapter before
        /// Files is counted and before the adapter is returned.
        /// </summary>
        public static IExcitationLibrary GetEngineExcitationLibrary()
        {
            DateTime start = Start();
            EngineExcitationLibraryAdapter adapter = new EngineExcitationLibraryAdapter();
            adapter.GetFilesFromDataBase();
            logger.LogInfo("Engine excitation files found in BRUM : " + adapter.Files.Count().ToString());
            End(start);
            return adapter;
        }

        public static IExcitationLibrary GetCrankShaftLibrary()
        {
            DateTime start = Start();
            CrankShaftLibraryAdapter adapter = new CrankShaftLibraryAdapter();
            adapter.GetFilesFromDataBase();
            logger.LogInfo("Crank shaft files found in BRUM : " + adapter.Files.Count().ToString());
            End(start);
            return adapter;
        }

        public static IExcitationLibrary GetManMassElasticLibrary()
        {
            DateTime start = Start();
            MANMassElasticLibraryAdapter adapter = new MANMassElasticLibraryAdapter();
            adapter.GetFilesFromDataBase();
            logger.LogInfo("MAN mass elestic files found in BRUM : " + adapter.Files.Count().ToString());
            End(start);
            return adapter;
        }
        
        /// <summary>
        /// Returns the total reported by UtilityAdapter, with logging and timing around the call.
        /// </summary>
        public static int TotalProjectsNumber()
        {
            DateTime start = Start();
            int total = UtilityAdapter.GetNumberOfAllProjects();
            logger.LogInfo(string.Format("Totally {0} projects are detected in BRUM.", total));
            End(start);
            return total;
        }

        /// <summary>
        /// For each project it adds the top-level function count plus every descendant counted by
        /// the recursive overload. For example, with 2 top-level functions, one of which has 3
        /// children that each have 1 child, the result is 2 + 3 + 3 = 8.
        /// </summary>
        private static int GetFunctions(ILightProjectsProxy proxy)
        {
            int total = 0;
            foreach (var x in proxy)
            {
                total += x.RealLightProject.Scope.Functions.Count();
                foreach (var y in x.RealLightProject.Scope.Functions)
                {
                    total += GetFunctions(y);
                }
            }
            return total;
        }

        /// <summary>
        /// Counts only descendants, not the function itself, because the caller has already counted
        /// it; a leaf returns 0. Recursion depth equals the tree depth.
        /// </summary>
        private static int GetFunctions(IMachineryFunction function)
        {
            int total = function.Functions.Count();
            foreach (var f in function.Functions)
            {
                total += GetFunctions(f);
            }
            return total;
        }

        #region
        /// <summary>
        /// startMsg is not used; the method only returns the current local time as the start mark.
        /// </summary>
        private static DateTime Start(string startMsg=null)
        {
            return DateTime.Now;
        }

        /// <summary>
        /// " for endMsg" is appended only when endMsg is non-empty. No caller here passes one, so
        /// the log reads "Time consumed : " followed by the TimeSpan text, such as
        /// 00:00:01.2345678.
        /// </summary>
        private static void End(DateTime start, string endMsg=null)
        {
            TimeSpan ts = DateTime.Now - start;
            string msg = "Time consumed : " + ts.ToString() + (string.IsNullOrEmpty(endMsg) ? null : " for " + endMsg);
            logger.LogInfo(msg);
        }

        #endregion
    }
}
