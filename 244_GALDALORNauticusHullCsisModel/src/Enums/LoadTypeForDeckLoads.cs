/*
 * Lists the two load types for deck loads, UDL and block loading, as entries that keep the enum
 * value as an int for binding.
 */
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class LoadTypeForDeckLoadsEntry
    {
        public LoadTypeForDeckLoadsEntry(LoadTypeForDeckLoadsEnum loadType, string displayString)
        {
            LoadType = (int)loadType;
            DisplayString = displayString;
        }

        public int LoadType { get; private set; }
        public string DisplayString { get; private set; }
    }

    public class LoadTypeForDeckLoads
    {
        public const string DefaultLinkLabelText = "<default>";

        static public ArrayList DataSource
        {
            get
            {
                // The texts are written here rather than taken from a ShortText method, and a new
                // list is returned on every read.
                return new ArrayList()
                {
                    new LoadTypeForDeckLoadsEntry(LoadTypeForDeckLoadsEnum.UdlLoad, "UDL"),
                    new LoadTypeForDeckLoadsEntry(LoadTypeForDeckLoadsEnum.BlockLoading, "Block loading"),
                };
            }
        }
    }
}
