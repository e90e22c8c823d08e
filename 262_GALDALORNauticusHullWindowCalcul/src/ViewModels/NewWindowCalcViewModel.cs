/*
 * Holds the name and action text for creating a window calculation, with CanCreate telling a
 * binding whether a name has been entered.
 */
using GALDALOR.Commons.ModelCore;
using System;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels
{
    public class NewWindowCalcViewModel : Observable
    {
        public NewWindowCalcViewModel()
        {
        }

        private string _windowCalcName = "";
        public string WindowCalcName
        {
            get { return _windowCalcName; }
            set
            {
                _windowCalcName = value;
                // CanCreate depends on the name, so its change notice is raised here.
                RaisePropertyChanged(nameof(CanCreate));
            }
        }

        private string _windowCalcAction = "";
        public string WindowCalcAction
        {
            get { return _windowCalcAction; }
            set
            {
                _windowCalcAction = value;
                RaisePropertyChanged(nameof(WindowCalcAction));
            }
        }

        /// <summary>
        /// Only null or empty counts as missing; a name of a single space still enables creation.
        /// </summary>
        public bool CanCreate { get { return !String.IsNullOrEmpty(WindowCalcName); } }
    }
}
