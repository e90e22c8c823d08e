/*
 * Keeps a stored history of recently used vessel folders, each with its recently opened
 * workspaces, as XML in the user's application data folder. Open loads that file, or converts an
 * older semicolon-separated text list, and drops folders that no longer exist; CurrentInstance
 * keeps the loaded object for later calls. Every change calls Save, which rewrites the whole file.
 * Workspace entries are "vessel<separator>workspace" strings held under the first vessel folder,
 * and GetRecent matches them against a given workspace list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using ActiproSoftware.Windows.Extensions;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    public class RecentFilesList
    {
        /// <summary>
        /// The limits are applied on insert, so newer entries push the oldest ones off the end.
        /// </summary>
        public static int MaxWorkspaceCount { get; } = 20;
        public static int MaxVesselFolderCount { get; } = 10;

        private static RecentFilesList _currentInstance;
        public List<RecentVesselFolder> VesselFolders { get; set; }

        /// <summary>
        /// The existence check runs again on each enumeration, so the result reflects the disk at
        /// the time it is read.
        /// </summary>
        public IEnumerable<string> ValidVesselFolders => VesselFolders
            .Where(v => Directory.Exists(v.Path))
            .Select(p => p.Path);

        public string CurentVesselFolderPath => Path.Combine(Properties.Settings.Default.LocalFolder,
            Properties.Settings.Default.VesselFolderName);

        /// <summary>
        /// This is null when the list is empty; Add and Remove change the workspaces of this first
        /// entry.
        /// </summary>
        public RecentVesselFolder CurentVesselFolder => VesselFolders.FirstOrDefault();

        public static RecentFilesList CurrentInstance
        {
            get
            {
                if (_currentInstance == null)
                {
                    _currentInstance = Open();
                }

                return _currentInstance;
            }
        }

        public static RecentFilesList Open()
        {
            RecentFilesList recentList = null;
            try
            {
                var fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "RecentHullJobs.xml");

                if (FileHelper.FileExists(fileName))
                {
                    XmlSerializer doc = new XmlSerializer(typeof(RecentFilesList));
                    using (var reader = new StreamReader(fileName))
                    {
                        recentList = doc.Deserialize(reader) as RecentFilesList;
                    }
                }
                else
                {
                    recentList = new RecentFilesList();

                    var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "RecentFilesList.txt");
                    // For the older format, each ';'-separated entry such as "Ship1:Hull" becomes
                    // "Ship1" + separator + "Hull" under one entry for the configured folder.
                    // LastUsed is set one hour earlier for each position, so the file's order
                    // becomes the order of recency.
                    if (FileHelper.FileExists(filePath))
                    {
                        var pathes = GALDALOR.Commons.Plugin.Helpers.FileHelper.OpenTextFile(filePath).Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

                        var entry = new RecentVesselFolder
                        {
                            Path = Path.Combine(Properties.Settings.Default.LocalFolder, Properties.Settings.Default.VesselFolderName),
                            LastUsed = DateTime.Now,
                            RecentWorkspaces = new List<RecentWorkspace>(pathes.Length)
                        };

                        for (int i = 0; i < pathes.Length; i++)
                        {
                            entry.RecentWorkspaces.Add(new RecentWorkspace()
                            {
                                Path = pathes[i].Replace(':', Path.DirectorySeparatorChar),
                                    LastUsed = DateTime.Now.AddHours(-i)
                            });
                        }

                        recentList.VesselFolders = new List<RecentVesselFolder> { entry };
                    }

                }

                // ToArray takes a copy of the matches, so items can be removed from the list being
                // filtered.
                foreach (RecentVesselFolder item in recentList.VesselFolders.Where(v => !Directory.Exists(v.Path)).ToArray())
                {
                    recentList.VesselFolders.Remove(item);
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading, parsing or converting is logged, and an empty history
                // is used instead.
                LogService.ErrorMessage("RecentList", $"Fail to load recent list. {ex.Message}", ex);
                recentList = new RecentFilesList();
            }
            
            // This makes VesselFolders non-null whichever path produced the result.
            if (recentList.VesselFolders == null)
                recentList.VesselFolders = new List<RecentVesselFolder>();

            return recentList;
        }

        public void Save()
        {
            var fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "RecentHullJobs.xml");
            // FileMode.Create truncates an existing file, so each save replaces the whole history.
            using (FileStream fs = new FileStream(fileName,
                FileMode.Create))
            {
                XmlSerializer doc = new XmlSerializer(typeof(RecentFilesList));
                doc.Serialize(fs, this);
            }
        }

        public void Add(string fileNamePath)
        {
            var fileName = Path.GetFileNameWithoutExtension(fileNamePath);
            var pathSplit = fileNamePath.Split(Path.DirectorySeparatorChar);
            // The vessel is the third segment from the end: for
            // "C:\Vessels\Ship1\Workspaces\Hull.xml" the segments end "Ship1", "Workspaces",
            // "Hull.xml", which gives vessel "Ship1" and file name "Hull".
            var vesselName = pathSplit[^3];
            Add(vesselName, fileName);
        }

        public void Add(string vesselName, string fileName)
        {
            var entry = CurentVesselFolder;

            fileName = Path.GetFileNameWithoutExtension(fileName);
            string entryName = $"{vesselName}{Path.DirectorySeparatorChar}{fileName}";
            // A matching entry is removed first (the match is case-sensitive), so adding a
            // workspace again moves it to the front instead of listing it twice.
            var existing = entry.RecentWorkspaces.FirstOrDefault(p => p.Path == entryName);
            if (existing != null)
            {
                entry.RecentWorkspaces.Remove(existing);
            }

            entry.RecentWorkspaces.Insert(0, new RecentWorkspace() { Path = entryName, LastUsed = DateTime.Now });
            // At most one entry goes over the limit here: 20 entries plus a new one make 21, and
            // dropping the last brings the count back to 20.
            if (entry.RecentWorkspaces.Count > MaxWorkspaceCount)
            {
                entry.RecentWorkspaces.RemoveAt(entry.RecentWorkspaces.Count - 1);
            }

            this.Save();
        }

        public int Remove(string vesselName, string workspacename)
        {
            string path = Path.Combine(vesselName, workspacename);
            // Path.Combine builds the same separator-joined form that Add stores; the match
            // ignores case and removes every matching entry.
            int removedCount = CurentVesselFolder.RecentWorkspaces.RemoveAll(p => string.Compare(p.Path, path, true) == 0);

            Save();

            return removedCount;
        }

        public List<WorkspaceInfo> GetRecent(List<WorkspaceInfo> workspaces)
        {
             var list = new List<WorkspaceInfo>();

            // If the first folder is not the configured one, it is added or moved to the front,
            // which also saves the file.
            if (CurentVesselFolder?.Path != CurentVesselFolderPath)
            {
                AddVesselFolder(CurentVesselFolderPath);
            }
            var histList = CurentVesselFolder?.RecentWorkspaces;

            if (histList != null)
            {
                foreach (var item in histList)
                {
                    // For "Ship1\Hull" the code looks for a workspace with Vessel "Ship1" and Name
                    // "Hull"; entries with no match are skipped, and the results keep the order of
                    // the history.
                    var itemSplit = item.Path.Split(Path.DirectorySeparatorChar);
                    var vessel = itemSplit[0];
                    var wsname = "";
                    if (itemSplit.Length > 1)
                    {
                        wsname = itemSplit[1];
                    }
                    var current = workspaces.Find(x => x.Vessel == vessel && x.Name == wsname);
                    if (current != null)
                    {
                        list.Add(current);
                    }
                }
            }

            return list;
        }


        #region Vessel Folder

        public void AddVesselFolder(string folder)
        {
            var di = new DirectoryInfo(folder);
            // The match uses the full normalized path and ignores case.
            var existing = VesselFolders.FirstOrDefault(p => string.Compare(p.Path, di.FullName, true) == 0);
            if (existing != null)
            {
                existing.LastUsed = DateTime.Now;
                // Setting LastUsed to now and sorting newest first moves the existing folder to
                // the front.
                VesselFolders = VesselFolders.OrderByDescending(p => p.LastUsed).ToList();
            }
            else
            {
                VesselFolders.Insert(0, new RecentVesselFolder() { Path = di.FullName, LastUsed = DateTime.Now, RecentWorkspaces = new List<RecentWorkspace>() });
                if (VesselFolders.Count > MaxVesselFolderCount)
                {
                    // Everything past the limit is cut off, so 11 folders become 10 by dropping
                    // the last.
                    VesselFolders.RemoveRange(MaxVesselFolderCount, VesselFolders.Count - MaxVesselFolderCount);
                }
            }

            Save();
        }

        public bool RemoveVesselFolder(string folder)
        {
            // Unlike AddVesselFolder, this compares the raw string without normalizing it; the
            // file is saved only when something was removed.
            var existingList = VesselFolders.Where(p => string.Compare(p.Path, folder, true) == 0).ToList();
            if (existingList.Count > 0)
            {
                foreach (var existing in existingList)
                    VesselFolders.Remove(existing);

                Save();

                return true;
            }

            return false;
        }


        #endregion
    }

    public class RecentVesselFolder
    {
        public DateTime LastUsed { get; set; }
        public string Path { get; set; }

        public List<RecentWorkspace> RecentWorkspaces { get; set; }
    }

    public class RecentWorkspace
    {
        public DateTime LastUsed { get; set; }
        public string Path { get; set; }
    }
}
