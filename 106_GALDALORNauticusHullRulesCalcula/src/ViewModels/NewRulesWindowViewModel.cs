/*
 * Holds the name and action typed into the new-rules window and tells the window when creation is
 * allowed.
 */
using System;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
    public class NewRulesWindowViewModel : Observable
    {
        private string _rulesName = "";
        private string _rulesAction = "";

        public NewRulesWindowViewModel()
        {
        }

        public string RulesName
        {
            get { return _rulesName; }
            // Raises CanCreate instead of RulesName, so a control bound to CanCreate is updated as
            // soon as the name changes from empty to non-empty.
            set { _rulesName = value; RaisePropertyChanged("CanCreate"); }
        }
        public string RulesAction
        { 
            get { return _rulesAction; }
            set { _rulesAction = value; RaisePropertyChanged("RulesAction"); }
        }
        public bool CanCreate
        {
            get { return !String.IsNullOrEmpty(RulesName); }
        }
    }
}
