using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;

using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Properties;


namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    public class LayersDisplayHelper2D
    {
        public static string GetLayerItemEntryName { get; } = "Cross section at";

        /// <summary>
        /// Returns null when there is no workspace, no current item, no stored rows or no row for
        /// this vessel, file, category and item. Otherwise returns the stored layer names in saved
        /// order.
        /// </summary>
        public static List<string> GetSelectionsFromSettings(PluginWorkspace workspace)
        {
            if (workspace == null)
                return null;
            if (workspace.CurrentItem == null)
                return null;

            var vesselId = workspace.VesselId;
            var fileName = workspace.FileName;
            var category = workspace.CurrentItem.Category;
            var currentItem = workspace.CurrentItem.Name;

            var layerSettings = Settings.Default.Layers2D;
            if (layerSettings is null || layerSettings.Count == 0)
            {
                return null;
            }

            var entry = string.Empty;
            foreach (string s in layerSettings)
            {
                // Find the row that represents this vessel and file and tab type and has selections saved.
                if (s.StartsWith($"{vesselId};{fileName};{category};{currentItem};"))
                {
                    entry = s;
                    break;
                }
            }

            if (string.IsNullOrEmpty(entry))
            {
                return null;
            }

            // A saved row always has a ';' after the item name, so splitting gives at least 5
            // parts. "V1;a.xml;Plates;X;" gives 5 parts, the last one empty, so the result is a
            // list holding one empty string, not null.
            var result = entry.Split(';').ToList();
            // Fewer than 5 parts means no selection field at all; treat it as nothing saved.
            if (result.Count < 5)
            {
                return null;
            }

            // Skip the first 4 entries that specify the vessel, file and tabs.
            // They are just for separating the specific settings for files
            // and tabs.
            return result.Skip(4).ToList();
        }

        /// <summary>
        /// Replaces the row for this vessel, file, category and item, and writes the user settings
        /// to disk. Only the first matching row is removed. The new row is added at the end.
        /// </summary>
        public static void SetSelectionsToSettings(PluginWorkspace workspace, List<string> selections)
        {
            var vesselId = workspace.VesselId;
            var fileName = workspace.FileName;
            var category = workspace.CurrentItem.Category;
            var currentItem = workspace.CurrentItem.Name;

            var layerSettings = Settings.Default.Layers2D ?? new StringCollection();// reading from settings always return a string collection, not null

            // Make sure the settings string has at least one row.
            if (layerSettings.Count == 0)
            {
                layerSettings.Add(CreateNewEntry(vesselId, fileName, category, currentItem, selections));
            }
            else
            {
                var entry = string.Empty;
                foreach (string s in layerSettings)
                {
                    // Find the row that represents this vessel and file and 
                    // tab type.
                    if (s.StartsWith($"{vesselId};{fileName};{category};{currentItem};"))
                    {
                        entry = s;
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(entry))
                {
                    // The row is removed and rebuilt rather than edited, because the strings in
                    // the collection cannot be changed in place.
                    layerSettings.Remove(entry);
                }
                
                layerSettings.Add(CreateNewEntry(vesselId, fileName, category, currentItem, selections));
            }

            // Save the settings back to memory and to file.
            Settings.Default.Layers2D = layerSettings;
            Settings.Default.Save();
        }

        public static void ResetSelectionsInSettings(PluginWorkspace workspace)
        {
            ResetSelectionsInSettings(workspace, null);
        }

        /// <summary>
        /// A null or empty category clears the whole file. Otherwise only rows whose third field
        /// equals the category are cleared.
        /// </summary>
        public static void ResetSelectionsInSettings(PluginWorkspace workspace, string category)
        {

            var layerSettings = Settings.Default.Layers2D ?? new StringCollection(); // reading from settings always return a string collection, not null

            // Make sure the settings string has at least one row.
            if (layerSettings.Count == 0)
            {
                return;
            }

            var vesselId = workspace.VesselId;
            var fileName = workspace.FileName;

            if (string.IsNullOrEmpty(category))
            {
                // Copying the matches into a list first lets rows be removed from the collection
                // without changing it while it is being enumerated. With no category, every row
                // for this vessel and file is dropped, whatever its category.
                var entriesToReset = Enumerable.Cast<string>(layerSettings).Where(item => item.StartsWith($"{vesselId};{fileName};")).ToList();
                foreach (var entry in entriesToReset)
                {
                    layerSettings.Remove(entry); // just remove, GetSelectionsFromSettings will return null and the default values will get added
                }
            }
            else
            {
                var entriesToReset = Enumerable.Cast<string>(layerSettings).Where(item => item.StartsWith($"{vesselId};{fileName};{category};")).ToList();
                foreach (var entry in entriesToReset)
                {
                    layerSettings.Remove(entry); // just remove, GetSelectionsFromSettings will return null and the default values will get added
                }
            }

           

           
            // Save the settings back to memory and to file.
            Settings.Default.Layers2D = layerSettings;
            Settings.Default.Save();
        }

        /// <summary>
        /// Builds one row. ("V1", "a.xml", "Plates", "X", ["Hull", "Deck"]) gives
        /// "V1;a.xml;Plates;X;Hull;Deck". An empty selection list gives "V1;a.xml;Plates;X;".
        /// </summary>
        private static string CreateNewEntry(string vesselId, string fileName, string category, string currentItem, List<string> selections)
        {
            var sb = new StringBuilder();
            sb.Append(vesselId);
            sb.Append(";");
            sb.Append(fileName);
            sb.Append(";");
            sb.Append(category);
            sb.Append(";");
            sb.Append(currentItem);
            sb.Append(";");

            for (var i = 0; i < selections.Count; i++)
            {
                sb.Append(selections[i]);
                // No ';' after the last selection, so splitting gives back exactly the saved
                // names.
                if (i < selections.Count - 1)
                {
                    sb.Append(";");
                }
            }

            return sb.ToString();
        }
    }
}
