/*
 * Bindable rule-set entry with a number, name, description and data-set text; each setter stores
 * its value and then raises a change notification through the base class.
 */
using System;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers
{
    public class RuleSetEntry : CompositeConcept
    {
        private int _number;
        private string _name;
        private string _description;
        private string _dataSet;
        /// <summary>
        /// Strings start empty and the number at zero, so bindings see no null text before the
        /// first assignment.
        /// </summary>
        public RuleSetEntry()
        {
            _name = String.Empty;
            _number = 0;
            _description = String.Empty;
            _dataSet = String.Empty;
        }

        public int Number
        {
            get { return _number; }
            set
            {
                _number = value;
                // Notification is raised on every assignment, even when the new value equals the
                // old one.
                RaisePropertyChanged(() => Number);
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        public string DataSet
        {
            get { return _dataSet; }
            set
            {
                _dataSet = value;
                RaisePropertyChanged(() => DataSet);
            }
        }
    }
}
