/*
 * Holds one bindable set entry with a number, a name, a description and data set text. Each setter
 * stores the value and then raises a change notification through RaisePropertyChanged from
 * CompositeConcept.
 */
namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULSSetEntry : GALDALOR.Commons.Plugin.Service.Model.CompositeConcept
    {
        /// <summary>
        /// The strings start empty, so they read as non-null until a caller assigns null.
        /// </summary>
        public PULSSetEntry()
        {
            _name = string.Empty;
            _number = 0;
            _description = string.Empty;
            _dataSet = string.Empty;
        }

        private int _number;
        public int Number
        {
            get { return _number; }
            // Notifies even when the value is unchanged, as do the other setters.
            set
            {
                _number = value;
                RaisePropertyChanged(nameof(Number));
            }
        }
        
        private string? _name;
        public string? Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
        
        private string? _description;
        public string? Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }
        
        private string? _dataSet;
        public string? DataSet
        {
            get { return _dataSet; }
            set
            {
                _dataSet = value;
                RaisePropertyChanged(nameof(DataSet));
            }
        }
    }

}
