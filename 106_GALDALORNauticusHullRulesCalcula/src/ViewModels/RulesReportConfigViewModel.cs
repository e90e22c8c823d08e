/*
 * Holds the title, data set names, view names and a data table for the report configuration
 * dialog. The dialog may create only when the title is non-empty.
 */
using GALDALOR.Commons.ModelCore;
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    public class RulesReportConfigViewModel : Observable
    {
        public List<string> ViewNames { get; set;} = new List<string>();
        public List<string> DataSets { get; set; } = new List<string>();
        private string _title = "";
        
        /// <summary>
        /// Copies both lists item by item into this instance's own lists, so later changes to the
        /// caller's lists do not show here. A null list throws in foreach.
        /// </summary>
        public RulesReportConfigViewModel(string title, List<string> dataSets, List<string> viewNames)
        {
            Title = title;
            foreach(string name in viewNames)
            {
                ViewNames.Add(name);
            }

            foreach (string name in dataSets)
            {
                DataSets.Add(name);
            }

        }
        public string Title
        {
            get { return _title; }
            set { _title = value; RaisePropertyChanged("Title"); }
        }


        public System.Data.DataTable ConfigDataTable
        {
            get { return _configDataTable; }
            set { _configDataTable = value;  RaisePropertyChanged("ConfigDataTable"); }
        }
        /// <summary>
        /// The field is static, so every instance reads and writes the same table. Setting
        /// ConfigDataTable on one instance changes it for all.
        /// </summary>
        static System.Data.DataTable _configDataTable = new System.Data.DataTable();


        public bool CanCreate
        {
            get { return !String.IsNullOrEmpty(Title); }
        }
    }
}
