/*
 * Keeps a most-recent-first list of project names in the user settings, capped at ten when a new
 * name is added. Each change starts from the stored collection, or an empty one if none is stored,
 * and is written back through one helper that ignores save failures.
 */
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Design.Serialization;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.BL
{
    public static class RecentProjects
    {
        public static List<string> GetProjectsList()
        {
            StringCollection recentProjects = Settings.Default.RecentProjects ?? new StringCollection();
            return recentProjects.Cast<string>().ToList();
        }

        public static void SetRecentProject(string projectName)
        {
            StringCollection recentProjects = Settings.Default.RecentProjects ?? new StringCollection();
            // A name already present moves to the front without changing the count; names are
            // compared case-sensitively, so "A" and "a" are two entries.
            if (recentProjects.Contains(projectName))
            {
                recentProjects.Remove(projectName);
                recentProjects.Insert(0, projectName);
            }
            else
            {
                recentProjects.Insert(0, projectName);
                // Trims from the end, so an eleventh new name pushes out the oldest one, at index
                // 10.
                while (recentProjects.Count > 10)
                {
                    recentProjects.RemoveAt(10);
                }
            }

            SaveRecentProjects(recentProjects);
        }

        public static void DeleteProject(string projectName)
        {
            if (string.IsNullOrEmpty(projectName))
            {
                return;
            }

            StringCollection recentProjects = Settings.Default.RecentProjects ?? new StringCollection();
            recentProjects.Remove(projectName);
            SaveRecentProjects(recentProjects);
        }

        public static void Clear()
        {
            SaveRecentProjects(new StringCollection());
        }

        private static void SaveRecentProjects(StringCollection collection)
        {
            Settings.Default.RecentProjects = collection;
            try
            {
                Settings.Default.Save();
            }
            catch
            {
                // User settings may be read-only due to permissions. Do not crash the app.
            }
        }
    }
}
