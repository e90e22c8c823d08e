/*
 * Models catalogue entries that pair a profile type and category with short and long texts, plus a
 * collection that builds, filters and indexes those entries. The long/string overload of
 * AddDescription converts the raw number and category letter to enums and then hands off to the
 * enum overload, so both paths create entries the same way. Both filters return new results and
 * leave the source list unchanged: FilterByCategory returns a fresh collection, and FilterByType
 * returns either the first match or a blank description. ToString picks the numeric-plus-long-text
 * form or the fixed label from ProfileTypeToString according to IsNeo. The collection never sets
 * IsNeo, so its entries keep the numeric form unless a caller sets the flag on an entry
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// One catalogue entry. All properties have public setters, so an entry fetched from the
    /// collection can be changed in place.
    /// </summary>
    public class ProfileTypeDescription
    {
        public ProfileTypeDescription()
        {
            // Spelled out even though it matches the bool default, so ToString uses the numeric
            // form until a caller sets IsNeo.
            IsNeo = false;
        }

        public ProfileType ProfileTypeNumber { get; set; }
        public ProfileCategory Category { get; set; }
        public string ShortDescription { get; set; }
        public string LongDescription { get; set; }
        public bool IsNeo { get; set; }

        #region Public Overridden Methods

        public override string ToString()
        {
            // In the numeric form the enum is cast to its underlying integer. For example, a value
            // of 12 with LongDescription "Bulb 200x10" gives "12 Bulb 200x10". A null
            // LongDescription concatenates as empty and gives "12 ".
            if (!IsNeo)
            {
                return ((int) ProfileTypeNumber) + " " + LongDescription;
            }
            // The long text is ignored on this path, so the result depends only on the profile
            // type.
            return ProfileTypeToString(ProfileTypeNumber);
        }

        #endregion

        /// <summary>
        /// Static and independent of any entry, so it can label a bare ProfileType. It returns a
        /// fixed label for each listed type. Any value not listed, including
        /// ProfileType.AllProfiles, falls to the default label.
        /// </summary>
        public static string ProfileTypeToString(ProfileType profileType)
        {
            switch (profileType)
            {
                case ProfileType.FlatBar:
                    return "FB";
                case ProfileType.HpBulb:
                    return "HP Bulb";
                case ProfileType.Dp2SidedBulb:
                    return "DP Bulb";
                case ProfileType.ColvilleBulb:
                    return "Colville";
                case ProfileType.PeinerBulb:
                    return "Peiner Bulb";
                case ProfileType.PolishBulb:
                    return "Polish Bulb";
                case ProfileType.JapaneseBulb:
                    return "Japenese Bulb";
                case ProfileType.RussianSingleBulb:
                    return "Russian Single Bulb";
                case ProfileType.RussianDoubleBulb:
                    return "Russian Double Bulb";
                case ProfileType.BsraBulb:
                    return "BSRA Bulb";
                case ProfileType.InexaJumboBulb:
                    return "INEXA Jumbo Bulb";
                case ProfileType.ExtrudedHollowBulb:
                    return "Extruded Bulb";
                case ProfileType.RolledAngles:
                    return "Rolled L";
                case ProfileType.LheadOnSlab:
                    return "L Head on Slab";
                case ProfileType.LonDblPlate:
                    return "L w.dbl.plate";
                case ProfileType.WeldedAngle:
                    return "Welded L";
                case ProfileType.AngleFlangeOnTop:
                    return "Flange on top L";
                case ProfileType.AngleFlangeOnWeb:
                    return "Flange on web L";
                case ProfileType.JapaneseAngle:
                    return "Japanese L";
                case ProfileType.InexaNjaAngle:
                    return "INEXA Nja L";
                case ProfileType.InexaLargeAngle:
                    return "INEXA Large L";
                case ProfileType.FundiaRolledAngle:
                    return "FUNDIA L";
                case ProfileType.BuiltUpTbar:
                    return "Built Up T";
                case ProfileType.TheadOnSlab:
                    return "Head on Slab T";
                case ProfileType.WeldedTbar:
                    return "Welded T";
                case ProfileType.InexaTbar:
                    return "INEXA T";
                // Stacked case labels let the generic FUNDIA Tb type and each of its sized
                // variants share one label. The Atb group below works the same way.
                case ProfileType.FundiaTb:
                case ProfileType.FundiaTb200X50:
                case ProfileType.FundiaTb200X45:
                case ProfileType.FundiaTb160X45:
                case ProfileType.FundiaTb160X40:
                    return "FUNDIA Tb T";
                case ProfileType.FundiaAtb:
                case ProfileType.FundiaAtb125X45:
                case ProfileType.FundiaAtb125X40:
                    return "FUNDIA Atb T";
                case ProfileType.UProfileUnderPlate:
                    return "U-profile";
                case ProfileType.Channel:
                    return "Channel";
                case ProfileType.ChannelBetwPlates:
                    return "Channel btw pl";
                case ProfileType.ChannelUnderPlate:
                    return "Channel U pl";
                case ProfileType.CircularTube:
                    return "Circular tube";
                case ProfileType.SquareChannel:
                    return "Sqr channel";
                case ProfileType.SquareChannelBetwPlates:
                    return "Sqr chan btw pl";
                case ProfileType.SquareChannelUnderPlate:
                    return "Sqr chan u pl";
                case ProfileType.HollowBoxConstT:
                    return "Hollow box const T";
                case ProfileType.HollowBoxConstTBetwPlates:
                    return "Hollow box const T btw pl";
                case ProfileType.HollowBoxDiffTandRBetwPlates:
                    return "Hollow box diff T btw pl";
                case ProfileType.HollowBoxWelded:
                    return "Hollow box wld";
                case ProfileType.Ibeam:
                    return "I beam";
                case ProfileType.IbeamBetwPlates:
                    return "I btw pl";
                case ProfileType.IbeamRolledBetwPlates:
                    return "Rolled I btw pl";
                case ProfileType.IbeamRolledWithoutPlt:
                    return "Rolled I w/o pl";
                case ProfileType.IbeamSlopedBetwPlates:
                    return "I slop btw pl";
                case ProfileType.IbeamSlopedFlange:
                    return "I slop fl";
                case ProfileType.GeneralProfile:
                    return "General profile";
                // Catches AllProfiles and any enum value added later without a label of its own.
                default:
                    return "Unknown profile";
            }
        }
    }

    /// <summary>
    /// Implements only the non-generic IEnumerable, so foreach yields object and each item must be
    /// cast to ProfileTypeDescription. Item offers typed access by position.
    /// </summary>
    public class ProfileTypeDescriptions : IEnumerable
    {
        /// <summary>
        /// Keeps insertion order and allows duplicates. Item indexes and FilterByType searches in
        /// this order.
        /// </summary>
        private readonly List<ProfileTypeDescription> _profileTypeDescriptions = new List<ProfileTypeDescription>();

        /// <summary>
        /// Entry point for raw rows: it converts the type number through ProfileTypeEnums first,
        /// then the category letter.
        /// </summary>
        public void AddDescription(long typeNumberInt, string categoryString, string shortText, string longText)
        {
            var profileType = ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(typeNumberInt, ProfileType.AllProfiles);
            ProfileCategory category;
            // The letter match ignores case, so "b" and "B" both map to BulbsCategory. A letter
            // outside A, F, B, L and T throws ArgumentOutOfRangeException before anything is
            // added. A null string fails at ToUpper.
            switch (categoryString.ToUpper())
            {
                case "A":
                    category = ProfileCategory.AllProfilesCategory;
                    break;
                case "F":
                    category = ProfileCategory.FlatBarsCategory;
                    break;
                case "B":
                    category = ProfileCategory.BulbsCategory;
                    break;
                case "L":
                    category = ProfileCategory.LprofilesCategory;
                    break;
                case "T":
                    category = ProfileCategory.TprofilesCategory;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("categoryString");
            }
            AddDescription(profileType, category, shortText, longText);
        }

        /// <summary>
        /// Appends without checking for duplicates, and leaves IsNeo at its constructor default of
        /// false.
        /// </summary>
        public void AddDescription(ProfileType profileType, ProfileCategory category, string shortText, string longText)
        {
            var profileTypeDescription = new ProfileTypeDescription
                                             {
                                                 ProfileTypeNumber = profileType,
                                                 Category = category,
                                                 ShortDescription = shortText,
                                                 LongDescription = longText
                                             };
            _profileTypeDescriptions.Add(profileTypeDescription);
        }

        /// <summary>
        /// Copies each match through AddDescription, so the result holds new entry objects. IsNeo
        /// set on an original is not carried over. When nothing matches, the result is an empty
        /// collection, not null.
        /// </summary>
        public ProfileTypeDescriptions FilterByCategory(ProfileCategory category)
        {
            var filteredTypeDescriptions = new ProfileTypeDescriptions();
            foreach (ProfileTypeDescription description in _profileTypeDescriptions.Where(
                description => description.Category == category))
            {
                filteredTypeDescriptions.AddDescription(description.ProfileTypeNumber, category,
                                                        description.ShortDescription, description.LongDescription);
            }
            return filteredTypeDescriptions;
        }

        /// <summary>
        /// Returns the first match in insertion order as the same object, not a copy, so changes
        /// made through it show up in this collection.
        /// </summary>
        public ProfileTypeDescription FilterByType(ProfileType profType)
        {
            foreach (
                ProfileTypeDescription z in
                    _profileTypeDescriptions.Where(descr => descr.ProfileTypeNumber == profType))
            {
                return z;
            }
            // When nothing matches, the method returns a fresh entry rather than null. Its type is
            // the enum's default value and its texts are null, so callers must check the fields to
            // spot a miss.
            return new ProfileTypeDescription(); // profile type not found
        }

        public ProfileTypeDescription Item(int index)
        {
            // Accepts indexes from 0 to Count-1 and returns null otherwise. With three entries,
            // index 3 or -1 gives null rather than throwing.
            if (( index >= 0 ) && (_profileTypeDescriptions.Count > index))
            {
                return _profileTypeDescriptions[index];
            }
            else
            {
                return null;
            }
        }

        #region Implementation of IEnumerable

        public IEnumerator GetEnumerator()
        {
            // Hands out the list's own enumerator. Adding entries during a foreach makes the next
            // MoveNext throw InvalidOperationException.
            return _profileTypeDescriptions.GetEnumerator();
        }

        #endregion
    }
}
