using System;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Various enum definitions and conversion helpers
    /// </summary>
    public static class ProfileTypeEnums
    {
        /// <summary>
        /// Getting the profile category enum from the given profile type enum.
        /// </summary>
        /// <param name="profileType">profile type.</param>
        /// <returns>the profile category.</returns>
        public static ProfileCategory GetCategoryFromType(ProfileType profileType)
        {
            // Unlisted types fall to the all-profiles category rather than throwing.
            switch (profileType)
            {
                case ProfileType.AllProfiles:
                    return ProfileCategory.AllProfilesCategory;
                case ProfileType.FlatBar:
                    return ProfileCategory.FlatBarsCategory;
                case ProfileType.HpBulb:
                case ProfileType.Dp2SidedBulb:
                case ProfileType.ColvilleBulb:
                case ProfileType.PeinerBulb:
                case ProfileType.PolishBulb:
                case ProfileType.JapaneseBulb:
                case ProfileType.RussianSingleBulb:
                case ProfileType.RussianDoubleBulb:
                case ProfileType.BsraBulb:
                case ProfileType.InexaJumboBulb:
                case ProfileType.ExtrudedHollowBulb:
                    return ProfileCategory.BulbsCategory;
                case ProfileType.BuiltUpLbar:
                case ProfileType.RolledAngles:
                case ProfileType.LheadOnSlab:
                case ProfileType.WeldedAngle:
                case ProfileType.AngleFlangeOnTop:
                case ProfileType.AngleFlangeOnWeb:
                case ProfileType.WeldedAngleBar:
                case ProfileType.JapaneseAngle:
                case ProfileType.LonDblPlate:
                case ProfileType.InexaNjaAngle:
                case ProfileType.InexaLargeAngle:
                case ProfileType.FundiaRolledAngle:
                    return ProfileCategory.LprofilesCategory;
                case ProfileType.BuiltUpTbar:
                case ProfileType.RolledTbar:
                case ProfileType.TheadOnSlab:
                case ProfileType.WeldedTbar:
                case ProfileType.InexaTbar:
                case ProfileType.FundiaAtb125X40:
                case ProfileType.FundiaAtb125X45:
                case ProfileType.FundiaTb160X40:
                case ProfileType.FundiaTb160X45:
                case ProfileType.FundiaTb200X45:
                case ProfileType.FundiaTb200X50:
                    return ProfileCategory.TprofilesCategory;
                case ProfileType.CircularTube:
                case ProfileType.CircTubeBetwPlates:
                    return ProfileCategory.CircularTubeCategory;
                case ProfileType.HollowBoxConstT:
                case ProfileType.HollowBoxWelded:
                case ProfileType.HollowBoxConstTBetwPlates:
                case ProfileType.HollowBoxDiffTandRBetwPlates:
                case ProfileType.DoubleIBeam:
                case ProfileType.WeldedBoxFlangeOutstand:
                case ProfileType.WeldedBoxWebAndFlOutstand:
                    return ProfileCategory.HollowBoxCategory;
                case ProfileType.CorrugBentConstT:
                case ProfileType.CorrugBentDiffRandT:
                    return ProfileCategory.CorrugatedBentCategory;
                case ProfileType.CorrugWelded:
                    return ProfileCategory.CorrugatedWeldedCategory;
                case ProfileType.SquareChannel:
                case ProfileType.SquareChannelUnderPlate:
                case ProfileType.SquareChannelBetwPlates:
                case ProfileType.Channel:
                case ProfileType.ChannelUnderPlate:
                case ProfileType.ChannelBetwPlates:
                    return ProfileCategory.CprofilesCategory;
                case ProfileType.DoubleSkin:
                case ProfileType.DoubleEffSkin:
                case ProfileType.Tbeam:
                case ProfileType.Ibeam:
                case ProfileType.IbeamBetwPlates:
                case ProfileType.IbeamSlopedFlange:
                case ProfileType.IbeamSlopedBetwPlates:
                case ProfileType.IbeamRolledWithoutPlt:
                case ProfileType.IbeamRolledBetwPlates:
                    return ProfileCategory.IprofilesCategory;
                case ProfileType.UProfileUnderPlate:
                    return ProfileCategory.UProfileCategory;
                case ProfileType.SpecifiedProperties:
                    return ProfileCategory.SpecifiedPropCategory;
                case ProfileType.GeneralProfile:
                    return ProfileCategory.GeneralProfileCategory;
                default:
                    return ProfileCategory.AllProfilesCategory;
            }
        }

        /// <summary>
        /// Decodes an integer value (from file) to the corresponding ProfileType.
        /// </summary>
        /// <param name="integerProfType">the integer value</param>
        /// <param name="defaultType">the default value</param>
        /// <returns>The corresponding ProfileType.</returns>
        public static ProfileType GetProfileTypeEnumFromIntegerValue(long integerProfType, ProfileType defaultType)
        {
            // A cast from a number to an enum does not check that the value is defined, and this
            // cast is unchecked, so the default is not returned for undefined values; it only
            // guards the conversion.
            try
            {
                return (ProfileType)((int)integerProfType);
            }
            catch (Exception)
            {
                return defaultType;
            }
        }

        /// <summary>
        /// Get the (default) flange connection type (FileD) related to a profle type
        /// </summary>
        /// <param name="profType">profile type.</param>
        /// <returns>the flange connection of the profile type</returns>
        public static ProfileFlangeToWebConnectionType GetFlangeConnection(ProfileType profType)
        {
            // Every type not named here maps to NoFlangeToWebOverlap.
            ProfileFlangeToWebConnectionType retv;

            switch (profType)
            {
                case ProfileType.HpBulb: // Normal bulb (Russian and Japanese similar form?)
                case ProfileType.PeinerBulb:
                case ProfileType.PolishBulb:
                case ProfileType.JapaneseBulb:
                case ProfileType.RussianSingleBulb:
                case ProfileType.BsraBulb:
                    retv = ProfileFlangeToWebConnectionType.RoundBulb;
                    break;

                case ProfileType.ColvilleBulb: // Square bulb
                case ProfileType.InexaJumboBulb:
                    retv = ProfileFlangeToWebConnectionType.SquareBulb;
                    break;

                case ProfileType.AngleFlangeOnWeb:
                    retv = ProfileFlangeToWebConnectionType.FlangeOnSideOfWeb;
                    break;

                case ProfileType.BuiltUpLbar: // (Reference: All L-profiles. See Description why 'Welded...' is grouped here, too.)
                case ProfileType.RolledAngles:
                case ProfileType.LheadOnSlab:
                case ProfileType.WeldedAngle:
                case ProfileType.WeldedAngleBar:
                case ProfileType.JapaneseAngle:
                case ProfileType.LonDblPlate:
                case ProfileType.BuiltUpTbar: // (Reference: All T-profiles. See Description why 'Welded...' and 'InexaTbar' is grouped here, too.)
                case ProfileType.RolledTbar:
                case ProfileType.TheadOnSlab:
                case ProfileType.WeldedTbar:
                case ProfileType.DoubleSkin: // (Reference: All C-profiles and I-profiles. See Description)
                case ProfileType.DoubleEffSkin:
                case ProfileType.InexaNjaAngle: // Reference Inexal "ASYMMETRIC"
                case ProfileType.InexaLargeAngle:
                case ProfileType.InexaTbar:
                case ProfileType.FundiaRolledAngle:
                    retv = ProfileFlangeToWebConnectionType.NoFlangeToWebOverlap;
                    break;

                case ProfileType.AngleFlangeOnTop:
                    retv = ProfileFlangeToWebConnectionType.FlangeOnTopOfWeb;
                    break;

                case ProfileType.FundiaAtb125X40:
                case ProfileType.FundiaAtb125X45:
                    retv = ProfileFlangeToWebConnectionType.FundiaAsymmetric;
                    break;

                case ProfileType.FundiaTb160X40:
                case ProfileType.FundiaTb160X45:
                case ProfileType.FundiaTb200X45:
                case ProfileType.FundiaTb200X50:
                    retv = ProfileFlangeToWebConnectionType.FundiaSymmetric;
                    break;

                case ProfileType.Dp2SidedBulb: // normal double bulb
                case ProfileType.RussianDoubleBulb:
                    retv = ProfileFlangeToWebConnectionType.DoubleSidedRoundBulb;
                    break;

                case ProfileType.FlatBar:
                case ProfileType.ExtrudedHollowBulb:
                default:
                    retv = ProfileFlangeToWebConnectionType.NoFlangeToWebOverlap;
                    break;
            }

            return retv;
        }

        /// <summary>
        /// Get 1-character code for Profile-type.
        /// (Each character code modifies the form (G+nummer +bokstav)
        /// in the orginal Programs (output), and can be used for Table-Acess in Excel based programs)
        /// </summary>
        /// <remarks>
        /// This function does not have a default value. In order to do this, the member
        /// #ProfileType has to be changed to 1-character type which I don't want atm.
        /// Often the NUMBER + character combination becomes the tablename (for the tables in the same productions,
        /// for teh 'Device'-prodcution they become 'SHEAR'-tables)
        /// 
        /// However, modifing the ProfileType to be unique for all profile-classes may be a solution:
        /// The Classes can still generate the zero-character (and or whatever is needed) +
        /// Excel should work with either type of profiletype-numebr (if unique)
        /// </remarks>
        /// <returns>
        /// ' ' (Zero-character, based on VBA-code)
        /// </returns>
        /// <param name="profType">Profile type</param>
        /// <returns>a character</returns>
        [Obsolete]
        public static char GetProfileManifactureCode(ProfileType profType)
        {
            // Explicit type checks come first; other types are resolved from their flange
            // connection. FlangeOnTop and FlangeOnSide stay '\0', but the two angle types that map
            // to them are caught earlier and get ' '.
            char retc = '\0';

            if (profType == ProfileType.AllProfiles)
            {
                // Profiles does not have -legal- tablenumbers, so retc = #'\0'
                retc = '\0';
            }
            else if (profType == ProfileType.TheadOnSlab)
            {
                retc = 'C';
            }
            else if (profType == ProfileType.LheadOnSlab)
            {
                retc = 'C';
            }
            else if (profType == ProfileType.RolledAngles)
            {
                retc = 'R';
            }
            else if (profType == ProfileType.JapaneseAngle)
            {
                retc = 'R';
            }
            else if (profType == ProfileType.FundiaRolledAngle)
            {
                retc = 'R';
            }
            else if (profType == ProfileType.AngleFlangeOnTop)
            {
                retc = ' ';
            }
            else if (profType == ProfileType.AngleFlangeOnWeb)
            {
                retc = ' ';
            }
            else
            {
                ProfileFlangeToWebConnectionType flangeToWebConnection = GetFlangeConnection(profType);
                switch (flangeToWebConnection)
                {
                    case ProfileFlangeToWebConnectionType.FlangeOnTopOfWeb:
                    case ProfileFlangeToWebConnectionType.FlangeOnSideOfWeb:
                        break;

                    case ProfileFlangeToWebConnectionType.NoFlangeToWebOverlap:
                        retc = ' ';
                        break;

                    case ProfileFlangeToWebConnectionType.RoundBulb:
                    case ProfileFlangeToWebConnectionType.SquareBulb:
                        retc = 'R';
                        break;

                    case ProfileFlangeToWebConnectionType.FundiaAsymmetric:
                    case ProfileFlangeToWebConnectionType.FundiaSymmetric:
                        retc = 'C';
                        break;

                    case ProfileFlangeToWebConnectionType.DoubleSidedRoundBulb:
                    case ProfileFlangeToWebConnectionType.DoubleSidedSquareBulb:
                        retc = 'R';
                        break;
                }
            }
            return retc;
        }

        /// <summary>
        /// Get 1-character code for profile-form.
        /// (Each character code modifies the form (G+nummer +bokstav)
        /// in the orginal Programs (output), and can be used for Table-Acess in Excel based programs)
        /// </summary>
        /// <remarks>
        /// This function does not have a default value. In order to do this, the member
        /// #ProfileType has to be changed to 1-character type which I don't want atm.
        /// Often the NUMBER + character combination becomes the tablename (for the tables in the same productions,
        /// for teh 'Device'-prodcution they become 'SHEAR'-tables)
        /// 
        /// However, modifing the ProfileType to be unique for all profile-classes may be a solution:
        /// The Classes can still generate the zero-character (and or whatever is needed) +
        /// Excel should work with either type of profiletype-numebr (if unique)
        /// </remarks>
        /// <returns>
        /// ' ' (Zero-character, based on VBA-code)
        /// </returns>
        /// <param name="profType">Profile type</param>
        /// <returns>a character</returns>
        [Obsolete]
        public static char GetProfileFormCode(ProfileType profType)
        {
            // The only one so far...
            char retc = '\0';
            // The connection code is picked first; TheadOnSlab is then overridden to 'F', even
            // though its connection code would give ' '.
            ProfileFlangeToWebConnectionType flangeToWebConnection = GetFlangeConnection(profType);
            switch (flangeToWebConnection)
            {
                case ProfileFlangeToWebConnectionType.NoFlangeToWebOverlap:
                    retc = ' ';
                    break;
                case ProfileFlangeToWebConnectionType.RoundBulb:
                    retc = 'o';
                    break;
                case ProfileFlangeToWebConnectionType.SquareBulb:
                    retc = 'q';
                    break;
                case ProfileFlangeToWebConnectionType.FlangeOnTopOfWeb:
                    retc = 'T';
                    break;
                case ProfileFlangeToWebConnectionType.FlangeOnSideOfWeb:
                    retc = 'W';
                    break;
                case ProfileFlangeToWebConnectionType.FundiaAsymmetric:
                    retc = 'A';
                    break;
                case ProfileFlangeToWebConnectionType.FundiaSymmetric:
                    retc = 'Y';
                    break;
                case ProfileFlangeToWebConnectionType.DoubleSidedRoundBulb:
                    retc = 'O';
                    break;
                case ProfileFlangeToWebConnectionType.DoubleSidedSquareBulb:
                    retc = 'Q';
                    break;
            }

            if (profType == ProfileType.TheadOnSlab)
            {
                retc = 'F';
            }
            
            return retc;
        }

        /// <summary>
        /// Get tablenumber for user, from the vb-hull no-tablenumber scheme
        /// </summary>
        /// <param name="tableNumber">without profile. Next line: 1-31 (see below). Other values == 0 and Never set </param>
        /// <returns>The tablenumber of the present release</returns>
        [Obsolete]
        public static int GetProfileTypeForTableNo(int tableNumber)
        {
            // Table numbers 1 to 31 map to type codes, anything above 31 gives 0, and zero or
            // negative numbers give -1.
            int retvalue = -1; // Error (or not defined)

            if (tableNumber == 1) 
            {
                retvalue = 10; // FlatBar; // No need to calculate...
            }

            if (tableNumber == 2)
            {
                retvalue = 20; // HpBulb;
            }

            if (tableNumber == 3)
            {
                retvalue = 21; // Dp2SidedBulb;
            }

            if (tableNumber == 4)
            {
                retvalue = 23; // ColvilleBulb;
            }
            
            if (tableNumber == 5)
            {
                retvalue = 24; // PeinerBulb;
            }

            if (tableNumber == 6)
            {
                retvalue = 25; // PolishBulb;
            }

            if (tableNumber == 7)
            {
                retvalue = 26; // JapaneseBulb;
            }
            
            if (tableNumber == 8)
            {
                retvalue = 27; // RussianSingleBulb;
            }
            
            if (tableNumber == 9)
            {
                retvalue = 28; // RussianDoubleBulb;
            }

            if (tableNumber == 10)
            {
                retvalue = 29; // BsraBulb;
            }

            if (tableNumber == 11)
            {
                retvalue = 121; // InexaJumboBulb;
            }
            
            if (tableNumber == 12)
            {
                retvalue = 31; // BuiltUpLbar;
            }

            if (tableNumber == 13)
            {
                retvalue = 33; // RolledAngles;
            }
            
            if (tableNumber == 14)
            {
                retvalue = 34; // LheadOnSlab;
            }
            
            if (tableNumber == 15)
            {
                retvalue = 35; // WeldedAngle;
            }
            
            if (tableNumber == 16)
            {
                retvalue = 36; // AngleFlangeOnTop;
            }
            
            if (tableNumber == 17)
            {
                retvalue = 38; // WeldedAngleBar;
            }

            if (tableNumber == 18)
            {
                retvalue = 134; // JapaneseAngle;
            }

            if (tableNumber == 19)
            {
                retvalue = 137; // LonDblPlate;
            }

            if (tableNumber == 20)
            {
                retvalue = 231; // InexaNjaAngle;
            }

            if (tableNumber == 21)
            {
                retvalue = 42; // BuiltUpTbar;
            }

            if (tableNumber == 22)
            {
                retvalue = 43; // RolledTbar;
            }

            if (tableNumber == 23)
            {
                retvalue = 143; // TheadOnSlab;
            }

            if (tableNumber == 24)
            {
                retvalue = 241; // InexaLargeAngle;
            }

            if (tableNumber == 25)
            {
                retvalue = 242; // InexaTbar;
            }

            if (tableNumber == 26)
            {
                retvalue = 243; // FundiaAtb125X40;
            }

            if (tableNumber == 27)
            {
                retvalue = 244; // FundiaAtb125X45;
            }

            if (tableNumber == 28)
            {
                retvalue = 245; // FundiaTb160X40;
            }

            if (tableNumber == 29)
            {
                retvalue = 246; // FundiaTb160X45;
            }

            if (tableNumber == 30)
            {
                retvalue = 37; // FundiaRolledAngle;
            }

            if (tableNumber == 31)
            {
                retvalue = 122; // ExtrudedHollowBulb;
            }

            if (tableNumber > 31)
            {
                retvalue = 0;
            }

            return retvalue;
        }

        /// <summary>
        /// Get total number of profile types
        /// </summary>
        /// <returns>total profile count for T/H-profiles (kept by the library version)</returns>
        [Obsolete]
        public static int TotalNumberOfProfileTypes()
        {
            // A fixed count, not computed from the enum.
            return 29;
        }

        /// <summary>
        /// Get total number of profile types for a category
        /// </summary>
        /// <param name="oCategory">category</param>
        /// <returns>total number of profile types in the category</returns>
        [Obsolete]
        public static int TotalNumberOfProfileTypesForCategory(ProfileCategory oCategory)
        {
            // Only the four file categories and the all category are supported; other categories
            // throw.
            switch (oCategory)
            {
                case ProfileCategory.FlatBarsCategory:
                    return 1;
                case ProfileCategory.BulbsCategory:
                    return 10;
                case ProfileCategory.LprofilesCategory:
                    return 10;
                case ProfileCategory.TprofilesCategory:
                    return 9;
                case ProfileCategory.AllProfilesCategory:
                    return 0;
                default:
                    throw new ArgumentOutOfRangeException(nameof(oCategory));
            }
        }
    }
}
