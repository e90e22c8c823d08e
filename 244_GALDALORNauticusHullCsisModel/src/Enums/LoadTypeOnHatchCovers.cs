/*
 * Lists the two load types on hatch covers, containers and block loading, with each entry keeping
 * the enum value as an int beside its text.
 */
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class LoadTypeOnHatchCoversEntry
    {
        public LoadTypeOnHatchCoversEntry(LoadTypeOnHatchCoversEnum loadType, string displayString)
        {
            LoadType = (int)loadType;
            DisplayString = displayString;
        }

        public int LoadType { get; private set; }
        public string DisplayString { get; private set; }
    }

    public class LoadTypeOnHatchCovers
    {
        public const string DefaultLinkLabelText = "<none>";

        static public ArrayList DataSource
        {
            get
            {
                // A new list is returned on each read, in the order containers then block loading.
                return new ArrayList()
                {
                    new LoadTypeOnHatchCoversEntry(LoadTypeOnHatchCoversEnum.ContainerLoad, "Containers"),
                    new LoadTypeOnHatchCoversEntry(LoadTypeOnHatchCoversEnum.BlockLoading, "Block loading"),
                };
            }
        }
    }
}
