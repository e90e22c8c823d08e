/*
 * Maps a ship's rule-set checks to a load condition type and uses that type to build fatigue load
 * condition names and load case display names. The two _Fatigue entry points both call
 * GetLoadConditionType first and pass its result on. The type then picks a fixed list, rows from
 * the ship's load condition table, or the HSR fatigue entries. A separate helper turns an
 * arbitrary name into one made only of ASCII letters, digits and underscores.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public static class RelDeflUtil
    {
        public static List<string> LoadConditionTypes_Fatigue(CsisShip ship)
        {
            LoadConditionTypeEnum loadConditionType = GetLoadConditionType(ship);
            return LoadConditionTypes(ship, loadConditionType);
        }


        public static LoadConditionTypeEnum GetLoadConditionType(CsisShip ship)
        {
            // The checks run in this order and the first that is true wins, so a ship passing
            // several checks gets the earliest matching type.
            if (ship.ShipData.Is1A1())
            {
                return LoadConditionTypeEnum.MELVENIX_1A1;
            }
            else if (ship.ShipData.IsCSR_H())
            {
                return LoadConditionTypeEnum.CSR_H;
            }
            else if (ship.ShipData.IsGALRETO())
            {
                return LoadConditionTypeEnum.GALRETO;
            }
            else if (ship.ShipData.IsCSRBulk())
            {
                return LoadConditionTypeEnum.CSR_B;
            }
            else if (ship.ShipData.IsCSRTank())
            {
                return LoadConditionTypeEnum.CSR_T;
            }
            else
            {
                // A ship passing none of the checks makes both _Fatigue entry points throw before
                // any list is built.
                throw new Exception("Ship type not implemented.");
            }
        }

        //Returns a list of load condition types based on ship type
        public static List<string> LoadConditionTypes(CsisShip ship, LoadConditionTypeEnum type)
        {
            return GetLoadConditionsForFatigue(ship.CompAndLoads, type);
        }

        public static List<string> GetLoadConditionsForFatigue(CsisCompAndLoads compAndLoads, LoadConditionTypeEnum loadConditionType)
        {
            // CSR_B does not read the table at all and always yields these four names.
            if (loadConditionType == LoadConditionTypeEnum.CSR_B)
            {
                return new List<string>() { "Homogen", "Alternate", "Ballast", "Heavy Ballast" };
            }
            // Other types keep the table rows whose mType equals the enum's integer value, in the
            // order Select returns them. If no row matches, the list is empty rather than an
            // error.
            return new List<string>(((CLoadCondition[])compAndLoads.DataSet.CLoadConditionTable.Select())
                    .Where(item => item.mType == (int)loadConditionType)
                    .Select(item => item.mName));
        }

        //Returns load case list based on ship
        public static List<string> LoadCasesList_Fatigue(CsisShip ship)
        {
            LoadConditionTypeEnum loadConditionType = GetLoadConditionType(ship);
            return GetLoadCasesForFatigue(loadConditionType);
        }

        public static List<string> GetLoadCasesForFatigue(LoadConditionTypeEnum loadConditionType)
        {
            List<string> loadcaseList = new List<string>();

            // Based on load condition type, get Fatigue load cases

            if (loadConditionType == LoadConditionTypeEnum.MELVENIX_1A1)
            {
                loadcaseList.Add("Internal");
                loadcaseList.Add("External");
                loadcaseList.Add("Static");
            }
            else if (loadConditionType == LoadConditionTypeEnum.CSR_H || loadConditionType == LoadConditionTypeEnum.GALRETO)
            {
                // Only the display strings are kept, in the order DataSourceFatigue yields them.
                foreach (HSRLoadCaseEntry hsrLoadCase in HSRLoadCase.DataSourceFatigue)
                {
                    loadcaseList.Add(hsrLoadCase.DisplayString);
                }
            }
            else // CSR-B, CSR-T
            {
                // CSR_B and CSR_T reach this throw even though GetLoadConditionsForFatigue returns
                // names for them.
                throw new ApplicationException("Ship type not implemented.");
            }
            return loadcaseList;
        }

        public static string GetValidGenieName(string name)
        {
            // Hyphens are swapped for underscores before filtering so they survive as separators,
            // while spaces are removed outright.
            name = name.Replace("-", "_");
            name = name.Replace(" ", "");

            // Any character not in this set, including non-ASCII letters, is dropped without
            // replacement.
            string allowed_strings = "abcdefghijklmnopqrstuvwxzy";
            string allowed_int_strings = "0123456789";

            allowed_strings += allowed_strings.ToUpper();

            allowed_strings += allowed_int_strings;
            allowed_strings += "_";
            string retval = "";

            foreach (char c in name)
            {
                if (allowed_strings.IndexOf(c) >= 0)
                {
                    retval += c;
                    // Genie does not accept characters $ (and other UTF-8 characters) and
                    // numbers at the first character of a name.
                    // Add a leading _ for Genie to accept it
                    if (retval.Length == 1 && allowed_int_strings.IndexOf(c) >= 0)
                    {
                        // This runs only when the first kept character is a digit, because
                        // afterwards the length is already 2. For example, "3-A b" becomes "3_Ab"
                        // after the replacements. The '3' then gets the prefix, giving "_3_Ab".
                        retval = "_" + retval;
                    }
                }
            }

            // Edge case; if all chars are disallowed Genie will not accept the name ""
            if (retval == "")
            {
                retval = "_noName";
            }

            return retval;
        }

    }
}
