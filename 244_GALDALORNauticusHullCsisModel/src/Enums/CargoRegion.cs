using System.Collections;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Access class for any data member information to be exposed through the ArrayList interface. 
    /// Use this with all collection member items exposed as ArrayList.
    /// </summary>
    /// <example> 
    /// &lt; DropDown(ArrayList get DataSource) &gt;
    /// &lt; A(==) &gt;
    /// &lt; ListItem(1, DropDown.DataSource.Members) &gt;
    /// &lt; ListItem(2, DropDown.DataSource.Employees) &gt;
    /// &lt; /A &gt;
    /// &lt; /DropDown &gt;
    /// </example>
    public class CargoRegionEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="region"></param>
        public CargoRegionEntry(int region, string displayString)
        {
            _region   = region;
            _displayString  = displayString;
        }

        private int    _region;
        private string _displayString;

        public int  Region
        {
            get { return (_region); }
            set { _region = value; }
        }

        public string DisplayString
        {
            get { return (_displayString); }
            set { _displayString = value; }
        }
    }
    
    /// <summary>
    /// This class allows handling of specific literals set out by owner as to their local presentation.
    /// Changing the literals in function body redefines the underlying values of the enumerated type.
    /// </summary>
    public class CargoRegion
    {
        public static string ShortText(int type)
        {
            // Undefined and unlisted values give the same "<undefined>" text.
            string tok = "<undefined>";
            switch (type)
            {
                case (int) CargoRegionEnum.Undefined:
                    tok = "<undefined>";
                    break;
                case (int) CargoRegionEnum.MidshipCargoArea:
                    tok = "Midship cargo region";
                    break;
                case (int) CargoRegionEnum.AftRegion:
                    tok = "Aft region";
                    break;
                case (int) CargoRegionEnum.ForwardRegion:
                    tok = "Forward region";
                    break;
                case (int) CargoRegionEnum.AftmostCargoHold:
                    tok = "Aftmost cargo hold";
                    break;
                case (int) CargoRegionEnum.ForemostCargoHold:
                    tok = "Foremost cargo hold";
                    break;
            }
            
            return tok;
        }

        public static string ShortText(CargoRegionEnum type)
        {
            return(CargoRegion.ShortText((int) type));
        }

        public static ArrayList DataSource
        {
            get {
                // Every region except Undefined, in this order.
                return GetDataSourceFor(
                    CargoRegionEnum.MidshipCargoArea,
                    CargoRegionEnum.AftRegion,
                    CargoRegionEnum.ForwardRegion,
                    CargoRegionEnum.AftmostCargoHold,
                    CargoRegionEnum.ForemostCargoHold
                    );
                }
        }

        /// <summary>
        /// Entries come out in the same order as the arguments, and duplicates are kept. No
        /// arguments gives an empty list. A null array makes Select throw ArgumentNullException.
        /// </summary>
        public static ArrayList GetDataSourceFor(params CargoRegionEnum[] cargoRegions)
        {
            return new ArrayList(cargoRegions.Select(region => new CargoRegionEntry((int) region, ShortText(region))).ToArray());
        }
   }
}
