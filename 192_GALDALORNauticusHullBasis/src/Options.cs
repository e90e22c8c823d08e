namespace GALDALOR.Nauticus.Hull.Basis
{
    public class Options
    {
        public enum AutoOptionEnum
        {
            False,
            True,
            Ask
        }

        /// <summary>
        /// checks 'ToolAutoSaveOnLeave' in the config file
        /// </summary>
        public static bool ToolAutoSaveOnLeave()
        {
            return Misc.GetBoolValueFromConfig("HullToolAutoSaveOnLeave", false);
        }

        /// <summary>
        /// For backwards compatibility with V9/V10 we use File Handler - but if FileHandler is not running we do not yet check out.
        /// </summary>
        public static AutoOptionEnum AutoMigrateHullJobOnOpen()
        {
            // The enum default is only used when the key is absent or unrecognised.
            object o = Misc.GetEnumValueFromConfig(
                "AutoMigrateHullJobOnOpen",
                typeof(AutoOptionEnum), AutoOptionEnum.True);

            if (o is AutoOptionEnum)
            {
                return (AutoOptionEnum)o;
            }

            return AutoOptionEnum.True;
        }

        /// <summary>
        /// Checks to see if File Handler should be used or not.
        /// </summary>
        public static bool UseFileHandler()
        {
            return Misc.GetBoolValueFromConfig("UseFileHandler", false);
        }

        /// <summary>
        /// Options for File Handler
        /// </summary>
        public static bool FHH_AllowDeleteFiles()
        {
            return Misc.GetBoolValueFromConfig("FHH_AllowDeleteFiles", false);
        }

        public static AutoOptionEnum FHH_AutoOpenForEdit()
        {
            object o = Misc.GetEnumValueFromConfig(
                "FHH_AutoOpenForEdit",
                typeof(AutoOptionEnum),
                AutoOptionEnum.Ask);
            if (o is AutoOptionEnum)
            {
                return (AutoOptionEnum)o;
            }
            return AutoOptionEnum.Ask;
        }

        public static AutoOptionEnum FHH_AutoDownloadOnMissingFile()
        {
            object o = Misc.GetEnumValueFromConfig(
                "FHH_AutoDownloadOnMissingFile",
                typeof(AutoOptionEnum),
                AutoOptionEnum.Ask);
            if (o is AutoOptionEnum)
            {
                return (AutoOptionEnum)o;
            }
            return AutoOptionEnum.Ask;
        }

        public static AutoOptionEnum FHH_AcceptForceEditWhenOffline()
        {
            object o = Misc.GetEnumValueFromConfig(
                "FHH_AcceptForceEditWhenOffline",
                typeof(AutoOptionEnum),
                AutoOptionEnum.Ask);
            if (o is AutoOptionEnum)
            {
                return (AutoOptionEnum)o;
            }
            return AutoOptionEnum.Ask;
        }

    }
}
