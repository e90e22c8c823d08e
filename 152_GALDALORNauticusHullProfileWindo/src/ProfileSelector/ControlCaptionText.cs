/*
 * Holds every caption for the profile selector window as public static string fields, plus the
 * list of profile type descriptions. The static constructor fills the captions with English text
 * on first use of the class, so any control reading a field gets a filled value.
 * GetEnglishProfileTypeDescriptions is separate: a caller passes in a ProfileTypeDescriptions
 * object, and the method fills it.
 */
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ProfileSelector
{
    /// <summary>
    /// Holds the text strings to be displayed on each of the selector window controls
    /// </summary>
    internal static class ControlCaptionText
    {
        #region Static Constructor

        /// <summary>
        /// The runtime calls this once, before any field or method of the class is first used. That
        /// order makes sure no caption is read before UseEnglishText has set it.
        /// </summary>
        static ControlCaptionText()
        {
            UseEnglishText();
        }

        #endregion Static Constructor

        #region Captions to be Displayed

        /// <summary>
        /// The captions are plain writable fields, not constants, so any code can overwrite them
        /// after the static constructor has run, and readers see whatever was assigned last.
        /// </summary>
        public static string WindowsHeading;

        public static string ProfileCategoryText;

        public static string ProfileViewText;

        public static string ProfileTypeText;

        public static string ProfileDimensionsText;

        public static string ProfileCodeText;

        public static string ProfileHeightText;

        public static string ProfileWebThicknessText;

        public static string ProfileFlangeWidthText;

        public static string ProfileFlangeThicknessText;

        public static string ProfileTableDirectoryErrorText;

        public static string ProfileTableDirectoryHeadingText;

        public static string ProfileTableDirectoryText;

        public static string OkButtonText;

        public static string CancelButtonText;

        #endregion Captions to be Displayed

        #region Private Methods to Handle the Actual Text

        /// <summary>
        /// Sets language text used to show English text in the UI.
        /// </summary>
        private static void UseEnglishText()
        {
            WindowsHeading = "Stiffener scantlings, select a profile";
            ProfileCategoryText = "Profile Category";
            ProfileViewText = "Profile view";
            ProfileTypeText = "Profile type";
            ProfileDimensionsText = "Dimensions";
            ProfileCodeText = "Code";
            // The four dimension captions are short symbols, one for each dimension field: h for
            // height, t for web thickness, bf for flange width and tf for flange thickness.
            ProfileHeightText = "h";
            ProfileWebThicknessText = "t";
            ProfileFlangeWidthText = "bf";
            ProfileFlangeThicknessText = "tf";
            ProfileTableDirectoryText = "";
            ProfileTableDirectoryErrorText = "Error: Invalid profile table directory.";
            ProfileTableDirectoryHeadingText = "Profile table directory:";
            OkButtonText = "OK";
            CancelButtonText = "Cancel";
        }

        #endregion Private Methods to Handle the Actual Text


        #region Profile Type Description Generation

        /// <summary>
        /// Adds one entry per AddDescription call, 30 in all. Each entry has a numeric type id as a
        /// long, a one-letter family code, a short name and a long name. The ids are grouped by
        /// family letter rather than sorted, so 121 sits with the B entries after 29. No two
        /// entries share an id, but several share a short name.
        /// </summary>
        public static void GetEnglishProfileTypeDescriptions(ref ProfileTypeDescriptions oDescr)
        {
            oDescr.AddDescription(10L, "F", "Fbar", "FlatBar");
            oDescr.AddDescription(20L, "B", "HPbulb", "HPBulb");
            oDescr.AddDescription(21L, "B", "DPbulb", "DP2SidedBulb");
            oDescr.AddDescription(23L, "B", "Colville", "ColvilleBulb");
            oDescr.AddDescription(24L, "B", "Peiner", "PeinerBulb");
            oDescr.AddDescription(25L, "B", "PolBulb", "PolishBulb");
            oDescr.AddDescription(26L, "B", "JapBulb", "JapaneseBulb");
            oDescr.AddDescription(27L, "B", "Russ1", "RussianSingleBulb");
            oDescr.AddDescription(28L, "B", "Russ2", "RussianDoubleBulb");
            oDescr.AddDescription(29L, "B", "BSRAbulb", "BSRABulb");
            oDescr.AddDescription(121L, "B", "IxaJmbo", "InexaJumboBulb");
            // The L entries start here. Ids 31, 33, 34, 35 and 36 all use the short name "Angle"
            // and differ only in their long name, as do 134 and 137 with "Ixa-L".
            oDescr.AddDescription(31L, "L", "Angle", "RolledAngles");
            oDescr.AddDescription(33L, "L", "Angle", "LheadOnSlab");
            oDescr.AddDescription(34L, "L", "Angle", "WeldedAngle");
            oDescr.AddDescription(35L, "L", "Angle", "AngleFlangeOnTop");
            oDescr.AddDescription(36L, "L", "Angle", "AngleFlangeOnWeb");
            oDescr.AddDescription(38L, "L", "Jap_L", "JapaneseAngle");
            oDescr.AddDescription(134L, "L", "Ixa-L", "InexaNJA-Angles");
            oDescr.AddDescription(137L, "L", "Ixa-L", "InexaLargeAngles");
            oDescr.AddDescription(231L, "L", "Fda-L", "FundiaRolledAngles");
            // The T entries start here. The pairs 42 and 43, and 241 and 242, each share a short
            // name, and 243 through 246 all use "FdaTb".
            oDescr.AddDescription(42L, "T", "Tbar", "T-headOnSlab");
            oDescr.AddDescription(43L, "T", "Tbar", "WeldedTbar");
            oDescr.AddDescription(44L, "T", "bupT", "BuiltUpTbar");
            oDescr.AddDescription(143L, "T", "Txa-T", "InexaTbar");
            oDescr.AddDescription(241L, "T", "FdaAtb", "FundiaATB125x40");
            oDescr.AddDescription(242L, "T", "FdaAtb", "FundiaATB125x45");
            oDescr.AddDescription(243L, "T", "FdaTb", "FundiaTB160x40");
            oDescr.AddDescription(244L, "T", "FdaTb", "FundiaTB160x45");
            oDescr.AddDescription(245L, "T", "FdaTb", "FundiaTB200x45");
            oDescr.AddDescription(246L, "T", "FdaTb", "FundiaTB200x50");
        }

        #endregion Profile Type Description Generation
    }
}
