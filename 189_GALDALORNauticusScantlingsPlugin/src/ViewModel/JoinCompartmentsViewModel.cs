/*
 * Supports a join-compartments form that allows a join only once a name has been entered.
 */
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class JoinCompartmentsViewModel : Observable
    {
        private string _name;

        public JoinCompartmentsViewModel()
        {
          
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                // Only CanJoin is announced, because its value is derived from Name.
                RaisePropertyChanged("CanJoin");
            }
        }

        public bool CanJoin => !string.IsNullOrEmpty(Name);
    }
}
