/*
 * Supplies the choices listed by AftBulkheadForAdjustmentOfSF. ShortText turns a numeric code into
 * its display text, and DataSource pairs each code with that text in an
 * AftBulkheadForAdjustmentOfSFEntry for a list control. The enum overload casts to int and goes
 * through the same switch, so both overloads give the same text for the same value.
 */
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class AftBulkheadForAdjustmentOfSFEntry
    {
        private int _bhdPos;
        private string _displayString;

        public AftBulkheadForAdjustmentOfSFEntry(int bhdPos,
                                                 string displayString)
        {
            _bhdPos = bhdPos;
            _displayString = displayString;
        }

        /// <summary>The AftBhd type.</summary>
        public int BhdPos
        {
            get { return _bhdPos; }
            set { _bhdPos = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }
    public class AftBulkheadForAdjustmentOfSF
    {
        public AftBulkheadForAdjustmentOfSF()
        {
        }
 
        public static string ShortText(int type)
        {
            // Any code other than 0, 1 or 2 falls through the switch and keeps this text, e.g. 5
            // gives "<undefined>".
            string retStr = "<undefined>";
            switch (type)
            {
                case 0: retStr = "N/A"; break;
                case 1: retStr = "Fwd bhd of slop tanks"; break;
                case 2: retStr = "Fwd bhd of machinery space"; break;
            }
            return retStr;
        }
        public static string ShortText(AftBulkheadForAdjustmentOfSFEnum type)
        {
            // The text is right only while the enum members carry the values 0, 1 and 2 that the
            // switch expects.
            return ShortText((int)type);
        }
        
        public static ArrayList DataSource
        {
            get
            {
                // A new list is built on every read, in the fixed order N/A, slop tanks, machinery
                // space, so changes a caller makes to it reach no one else.
                var dataSource = new ArrayList();
                dataSource.Add(new AftBulkheadForAdjustmentOfSFEntry((int)AftBulkheadForAdjustmentOfSFEnum.NA,
                                                                               ShortText(AftBulkheadForAdjustmentOfSFEnum.NA)));
                dataSource.Add(new AftBulkheadForAdjustmentOfSFEntry((int)AftBulkheadForAdjustmentOfSFEnum.FwdBhdOfSlopTanks,
                                                                               ShortText(AftBulkheadForAdjustmentOfSFEnum.FwdBhdOfSlopTanks)));
                dataSource.Add(new AftBulkheadForAdjustmentOfSFEntry((int)AftBulkheadForAdjustmentOfSFEnum.FwdBhdOfMachinerySpace,
                                                                               ShortText(AftBulkheadForAdjustmentOfSFEnum.FwdBhdOfMachinerySpace)));
                return dataSource;
            }
        }
    }
}
