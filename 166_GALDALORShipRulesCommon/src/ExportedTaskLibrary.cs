/*
 * Holds a list of exported task records and stores it as XML at rulebase\bin\ExportedTasks.xml
 * under the application base directory. Load returns an empty library when that file is absent,
 * and Save overwrites it. A second loader rebuilds the list by parsing command lines in a batch
 * script found by walking up from the base directory. GetExportedTaskInfo picks the record for a
 * rule project and uses the task diagram name only when several records share that project name.
 */
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.Common
{
    public class ExportedTaskLibrary : List<ExportedTask>
    {
        /// <summary>
        /// Hides List.Contains with equality on four fields; TaskXml is not compared. A null
        /// argument falls back to the base check, which looks for a null entry. The base method is
        /// not virtual, so code holding the object as List&lt;ExportedTask&gt; still gets default
        /// equality.
        /// </summary>
        public bool Contains(ExportedTask task)
        {
            if (task == null)
                return base.Contains(task);
            return this.Any(p => p.ProjectName == task.ProjectName && p.TaskTest == task.TaskTest
                && p.ExportedName == task.ExportedName && p.NewProjName == task.NewProjName);
        }

        public void Save()

        {
            string fileName = DefaultFile;
            XmlSerializer serializer = new XmlSerializer(typeof(ExportedTaskLibrary));
            // StreamWriter creates or truncates the file and throws if the rulebase\bin directory
            // does not exist.
            using (TextWriter fw = new StreamWriter(fileName))
            {
                serializer.Serialize(fw, this);
            }
        }

        public static ExportedTaskLibrary Load()
        {
            string fileName = DefaultFile;
            if (!File.Exists(fileName))
                return new ExportedTaskLibrary();
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ExportedTaskLibrary));
                // A malformed file makes Deserialize throw InvalidOperationException, which is not
                // caught here.
                return (ExportedTaskLibrary)serializer.Deserialize(stream);
            }
        }

        private static string DefaultFile
        {
            get
            {
                // The relative part has backslash separators built in, so the path follows Windows
                // layout.
                return Path.Combine(AppContext.BaseDirectory, "rulebase\\bin\\ExportedTasks.xml");
            }
        }


        /// <summary>
        /// Just for PerformanceTest. This is used if no ExportedTasks.xml is generated.
        /// </summary>
        /// <returns></returns>
        public static ExportedTaskLibrary LoadFromFile_ExportAllTaskModels64()
        {
            var commonDirInfo = new DirectoryInfo(AppContext.BaseDirectory);

            // Climbs to the nearest directory whose name contains "Hull" (case-sensitive), or to
            // the filesystem root if none does; the script is then looked for under Rules\Rulebase
            // there.
            while (commonDirInfo.Parent != null && !commonDirInfo.Name.Contains("Hull"))
                commonDirInfo = commonDirInfo.Parent;
            var batchFilePath_64Bits = Path.Combine(commonDirInfo.FullName, @"Rules\Rulebase\ExportAllTaskModels64.bat");

            var taskLibrary = new ExportedTaskLibrary();
            if (File.Exists(batchFilePath_64Bits))
            {
                var lines = File.ReadAllLines(batchFilePath_64Bits);
                foreach (var line in lines)
                {
                    // Only lines that begin exactly with this executable name and a space are
                    // read; indented lines and other commands are skipped.
                    if (line.StartsWith("GALDALOR.ShipRules.RuleEditor.exe "))
                    {
                        // Splitting on spaces and tabs drops empty tokens. Example: a six-token
                        // line gives ProjectName from token 1 without its extension, TaskTest from
                        // token 3 and ExportedName from the file name in token 5; tokens 0, 2 and
                        // 4 are not used.
                        string[] tokens = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (tokens.Length == 6)
                        {
                            ExportedTask task = new ExportedTask()
                            {
                                ProjectName = Path.GetFileNameWithoutExtension(tokens[1]),
                                TaskTest = tokens[3],
                                ExportedName = Path.GetFileName(tokens[5])
                            };
                            taskLibrary.Add(task);
                        }
                        else if (tokens.Length == 8)
                        {
                            // An eight-token line adds token 7 as NewProjName, which
                            // GetExportedProjectName then prefers over ProjectName.
                            ExportedTask task = new ExportedTask()
                            {
                                ProjectName = Path.GetFileNameWithoutExtension(tokens[1]),
                                TaskTest = tokens[3],
                                ExportedName = Path.GetFileName(tokens[5]),
                                NewProjName = tokens[7] // This is for rule models like UKC and Hull Entitlement, which have compile issues.
                            };
                            taskLibrary.Add(task);
                        }
                        else
                        {
                            // Lines with any other token count are reported and skipped, and the
                            // load carries on.
                            Console.WriteLine("Unknown line: " + line);
                        }
                    }
                }
            }
            return taskLibrary;
        }

        public string GetExportedProjectName(string ruleProjectName, string taskDiagramName)
        {
            return GetExportedTaskInfo(ruleProjectName, taskDiagramName)?.GetExportedProjectName;
        }

        public ExportedTask GetExportedTaskInfo(string ruleProjectName, string taskDiagramName)
        {
            var taskSameProjectName = this.Where(p => p.ProjectName == ruleProjectName);
            var count = taskSameProjectName.Count();
            switch (count)
            {
                case 0: return null;
                case 1: return taskSameProjectName.First();
                default:
                    // SingleOrDefault throws if two records share both the project and the diagram
                    // name. With no diagram match, the first record without a NewProjName is
                    // taken, or null if every match has one. Example: two records for project P,
                    // one with NewProjName X, and an unknown diagram name give the record without
                    // X.
                    var task = taskSameProjectName.SingleOrDefault(p => p.TaskXml == taskDiagramName);
                    if (task == null)
                        task = taskSameProjectName.FirstOrDefault(p => String.IsNullOrWhiteSpace(p.NewProjName));
                    
                    return task;
            }
        }
    }

    /// <summary>
    /// Plain record whose public read-write properties become XML elements; GetExportedProjectName
    /// has no setter, so XmlSerializer leaves it out.
    /// </summary>
    public class ExportedTask
    {
        public string ProjectName { get; set; }

        public string TaskXml { get; set; }

        public string TaskTest { get; set; }

        public string ExportedName { get; set; }

        public string NewProjName { get; set; }
        // This is for test execute in console mode but the case when ProjectName is changed.

        public string GetExportedProjectName
        {
            get
            {
                // A NewProjName that is only whitespace counts as unset, the same test
                // GetExportedTaskInfo uses for its fallback.
                if (!string.IsNullOrWhiteSpace(NewProjName))
                    return NewProjName;
                return ProjectName;
            }
        }
    }
}
