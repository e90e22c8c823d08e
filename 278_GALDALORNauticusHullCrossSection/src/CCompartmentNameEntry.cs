/*
 * Holds a compartment's integer ID and its name as a plain pair of read-write properties; the name
 * stays null until it is set.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Class to hold description of compartments
    /// </summary>
    public class CCompartmentNameEntry
    {
        private int _compartmentID;

        private string _compartmentName;


        public int compartmentID
        {
            get { return _compartmentID; }
            set { _compartmentID = value; }
        }


        public string compartmentName
        {
            get { return _compartmentName; }
            set { _compartmentName = value; }
        }
    }
}
