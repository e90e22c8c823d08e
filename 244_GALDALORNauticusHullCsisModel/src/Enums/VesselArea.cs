/*
 * Supplies vessel area choices. ShortText maps codes 1 to 4 to cargo area, machinery space,
 * forward part and aft part, with 0 and unknown codes giving "<undefined>". Count reports how many
 * members VesselAreaEnum declares, DataSource builds a list of four VesselAreaEntry objects, and
 * ListVesselAreaEnum is a list type for these values.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class VesselAreaEntry
    {
        private int _vesselArea;
        private string _displayString;

        public VesselAreaEntry(int vesselArea,
                               string displayString)
        {
            _vesselArea = vesselArea;
            _displayString = displayString;
        }

        /// <summary>The Vessel area</summary>
        public int VesselArea
        {
            get { return _vesselArea; }
            set { _vesselArea = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }
    public class VesselArea
    {
        public VesselArea()
        {
        }

        /// <summary>
        /// Returns the Short text (used in user interface) for VesselArea</summary>
        /// <param name="type">
        /// VesselArea type</param>
        /// <returns>
        /// text string</returns>
        public static string ShortText(int type)
        {
            string retStr = "<undefined>";
            switch (type)
            {
                // The cases are written out of numeric order, which does not matter in a switch:
                // each code still maps to exactly one text.
                case 0: retStr = "<undefined>"; break;
                case 1: retStr = "Cargo area"; break;
                case 4: retStr = "Aft part"; break;
                case 3: retStr = "Forward part"; break;
                case 2: retStr = "Machinery space"; break;
            }
            return retStr;
        }
        public static string ShortText(VesselAreaEnum type)
        {
            return ShortText((int)type);
        }

        public static int Count
        {
            // Counts every declared member of VesselAreaEnum through reflection, which need not
            // equal the four entries in DataSource.
            get { return Enum.GetValues(typeof(VesselAreaEnum)).Length; }
        }

        /// <summary>
        /// Returns the data source for the VesselArea.</summary>
        /// <returns>
        /// <br></br>The VesselArea data source.</returns>
        public static ArrayList DataSource
        {
            get
            {
                // Built anew on each read. Entries appear in the order forward part, cargo area,
                // machinery space, aft part, which differs from the order of the cases in
                // ShortText.
                ArrayList dataSource = new ArrayList();
                dataSource.Add(new VesselAreaEntry((int)VesselAreaEnum.ForePart, ShortText(VesselAreaEnum.ForePart)));
                dataSource.Add(new VesselAreaEntry((int)VesselAreaEnum.CargoArea, ShortText(VesselAreaEnum.CargoArea)));
                dataSource.Add(new VesselAreaEntry((int)VesselAreaEnum.MachinerySpace, ShortText(VesselAreaEnum.MachinerySpace)));
                dataSource.Add(new VesselAreaEntry((int)VesselAreaEnum.AftPart, ShortText(VesselAreaEnum.AftPart)));
                return dataSource;
            }
        }
    }
    /// <summary>
    /// Adds nothing to List&lt;VesselAreaEnum&gt;; it only gives that list its own type name.
    /// </summary>
    public class ListVesselAreaEnum : List<VesselAreaEnum>
    {
        public ListVesselAreaEnum()
        {

        }
    }
}
