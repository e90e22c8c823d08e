/*
 * Lists the two load types for a load area, weather deck and internal / DB, with each entry
 * storing the enum value as an int next to its display text.
 */
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class LoadTypeForLoadAreaEntry
    {
        public LoadTypeForLoadAreaEntry(LoadTypeForLoadAreaEnum loadType, string displayString)
        {
            LoadType = (int)loadType;
            DisplayString = displayString;
        }

        public int LoadType { get; private set; }
        public string DisplayString { get; private set; }
    }

    public class LoadTypeForLoadArea
    {
        public const string DefaultWetSurfaceSetId = "UserSelectedWetSurfaceSetForDeck";

        static public ArrayList DataSource
        {
            get
            {
                // Each read builds a new list, so callers may change it freely; the texts live
                // only here.
                return new ArrayList()
                {
                    new LoadTypeForLoadAreaEntry(LoadTypeForLoadAreaEnum.WeatherDeckLoad, "Weather deck"),
                    new LoadTypeForLoadAreaEntry(LoadTypeForLoadAreaEnum.InternalDeckLoad, "Internal / DB"),
                };
            }
        }
    }
}
