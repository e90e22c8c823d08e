/*
 * Static entry points that forward to the underlying project, employee and settings classes and
 * wrap what they return in adapter types. Department information and the logged-on user are cached
 * in static fields on first read. The project queries call LightProject.FindAllProjectsProxy on
 * every call and then page, filter or count the result in memory.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class UtilityAdapter
    {
        private static Dictionary<string, Models.DepartmentInfo> departmentInfos;
        public static Dictionary<string, Models.DepartmentInfo> DepartmentInfos
        {
            get
            {
                // Built once on first read by copying ShortName and LongName into new
                // Models.DepartmentInfo objects under the same keys; later changes to
                // Utilities.DepartmentInfos are not seen.
                return departmentInfos ?? (departmentInfos =
                    Utilities.DepartmentInfos.ToDictionary(
                    departmentInfo => departmentInfo.Key,
                    departmentInfo => new Models.DepartmentInfo(
                        departmentInfo.Value.ShortName,
                        departmentInfo.Value.LongName)));
            }
        }

        private static IEmployee logonUser;
        public static IEmployee LogonUser
        {
            get
            {
                // Looks up the current user name from Environment.UserName; when Find returns null
                // nothing is cached, so the lookup runs again on the next read.
                return logonUser ?? (logonUser = Find(System.Environment.UserName));
            }
        }

        public static void ResetContent()
        {
            new BiznissTransaction().Reset();
        }


        public static ILightProjectsProxy FindAllProjectsProxy()
        {
            return new LightProjectsProxyAdapter(LightProject.FindAllProjectsProxy());
        }

        /// <summary>
        /// Projects from startIndex to endIndex, both included, counted from 0 in the order
        /// FindAllProjectsProxy gives them.
        /// </summary>
        public static ILightProjectsProxy FindProjectsProxy(int startIndex, int endIndex)
        {
            // Example: startIndex 2 and endIndex 4 give Skip(2).Take(3), the items at 2, 3 and 4;
            // an endIndex below startIndex makes the count zero or negative, and Take then returns
            // nothing.
            return new LightProjectsProxyAdapter(LightProject.FindAllProjectsProxy().Skip(startIndex).Take(endIndex - startIndex + 1));
        }

        public static ILightProjectsProxy FindProjectsProxy(string projectName)
        {
            // Matches with ==, so the name must equal ProjectName exactly, including case; several
            // projects with that name all come back.
            return new LightProjectsProxyAdapter(LightProject.FindAllProjectsProxy().Where(p => p.ProjectName == projectName));
        }

        public static int GetNumberOfAllProjects()
        {
            return LightProject.FindAllProjectsProxy().Count;
        }

        public static ILightProjectsProxy FilterProjects(ILightProjectsProxy projectList, string nameFilter, string responsibleFilter, string unitFilter, string statusFilter)
        {
            // projectList must be a sequence of LightProjectProxy, or the explicit cast throws
            // InvalidCastException.
            return new LightProjectsProxyAdapter(LightProject.FilterProjects(new LightProjectsProxyAdapter((IEnumerable<LightProjectProxy>)projectList), nameFilter, responsibleFilter, unitFilter, statusFilter));
        }

        public static IEmployee Find(string signature)
        {
            // The found employee serves only as an existence check; the adapter is built from
            // signature itself, and an unknown signature gives null.
            if (Employee.Find(signature)!= null)
                return new EmployeeAdapter(signature);
            return null;
        }

        public static string GetCompanyName()
        {
            return Utilities.GetCompanyName();
        }

        public static void SetCompanyName(string companyName)
        {
            Utilities.SetCompanyName(companyName);
        }

        public static double GetMaximumDrawingSize()
        {
            return Utilities.GetMaximumDrawingSize();
        }

        public static int GetDenyWarn()
        {
            return Utilities.GetDenyWarn();
        }

        public static double GetMaximumAttachmentSize()
        {
            return Utilities.GetMaximumAttachmentSize();
        }

        public static void SetMaximumAttachmentSize(double val)
        {
            Utilities.SetMaximumAttachmentSize(val);
        }

        public static void SetMaximumDrawingSize(double val)
        {
            Utilities.SetMaximumDrawingSize(val);
        }

        public static void SetDenyWarn(int val)
        {
            Utilities.SetDenyWarn(val);
        }

        public static string GetDatabaseVersion()
        {
            return Utilities.GetDatabaseVersion();
        }

        public static List<IEmployee> Employees()
        {
            // Each employee is rewrapped by its signature.
            return Employee.Employees().Select(x => new EmployeeAdapter(x.Signature)).Cast<IEmployee>().ToList(); 
        }
           

        public static IExcitationLibrary GenerateExcitationLibrary(ExcitationLibraryType type)
        {
            switch (type)
            {
                case ExcitationLibraryType.EngineExcitation:
                    return new EngineExcitationLibraryAdapter();

                case ExcitationLibraryType.MANMassElastic:
                    return new MANMassElasticLibraryAdapter();

                case ExcitationLibraryType.CrankShaft:
                    return new CrankShaftLibraryAdapter();

                default:
                    // Any ExcitationLibraryType other than the three handled cases gives null, so
                    // callers must check the result.
                    return null;
            }
        }
    }
}
