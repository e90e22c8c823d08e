/*
 * Defines a named property row whose Value raises a change on every assignment, even an equal one;
 * a Type of Enum makes PropertyDataTemplateSelector show the row with the combo template.
 */
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public enum StructurePropertyEnum
    {
        Undefined,
        Text,
        Enum
    }

    public class StructurePropertyVM : Observable
    {
        private string _value;
        public string Name { get; set; }
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
        }

        public StructurePropertyEnum Type { get; set; }
    }
}
