/*
 * Bindable record of a rule set with a number, name, description and data set; each setter stores
 * the value and then raises a change notification under the property's name.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuleSetEntry : CompositeConcept
    {
        /// <summary>
        /// Starts with empty strings and zero, so none of the properties reads as null before it is
        /// set.
        /// </summary>
        public RuleSetEntry()
        {
            _name = "";
            _number = 0;
            _description = "";
            _dataSet = "";
        }

        #region Fields
        private int _number;
        private string _name;
        private string _description;
        private string _dataSet;
        #endregion
        #region Properties

        public int Number
        {
            get { return _number; }
            set { 
                _number = value;
                // The string passed must stay equal to the property name if the property is
                // renamed.
                RaisePropertyChanged("Number"); }
        }
        public string Name
        {
            get { return _name; }
            set { 
                _name = value;
                RaisePropertyChanged("Name"); }
        }
        public string Description
        {
            get { return _description; }
            set 
            { 
                _description = value;
                RaisePropertyChanged("Description"); }
        }
        public string DataSet
        {
            get { return _dataSet; }
            set 
            { 
                _dataSet = value;
                RaisePropertyChanged("DataSet"); }
        }
        #endregion
    }
}
