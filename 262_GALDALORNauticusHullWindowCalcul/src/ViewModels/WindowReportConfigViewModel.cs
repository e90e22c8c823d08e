/*
 * Holds the settings for a window report configuration: a title, copied lists of view names and
 * data set names, and a configuration table. Changes to Title and ConfigDataTable raise
 * property-change notifications.
 */
using System.Collections.Generic;
using System.Data;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels
{
    public class WindowReportConfigViewModel : Observable
    {
        private string _title = "";
        /// <summary>
        /// The table is static, so every instance reads and writes the same table, and a value set
        /// through one instance is seen by all.
        /// </summary>
        private static DataTable _configDataTable = new DataTable();
        public List<string> ViewNames { get; set; } = new List<string>();
        public List<string> DataSets { get; set; } = new List<string>();

        /// <summary>
        /// Copies the given lists entry by entry, so later changes to the caller's lists do not
        /// reach this object.
        /// </summary>
        public WindowReportConfigViewModel(string title, List<string> dataSets, List<string> viewNames)
        {
            Title = title;
            foreach (var viewName in viewNames)
            {
                ViewNames.Add(viewName);
            }

            foreach (var dataSet in dataSets)
            {
                DataSets.Add(dataSet);
            }
        }


        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        public DataTable ConfigDataTable
        {
            get => _configDataTable;
            set
            {
                _configDataTable = value;
                RaisePropertyChanged("ConfigDataTable");
            }
        }

        public bool CanCreate
        {
            get
            {
                // A null or empty title disables creation.
                return !string.IsNullOrEmpty(Title);
            }
        }
    }
}
