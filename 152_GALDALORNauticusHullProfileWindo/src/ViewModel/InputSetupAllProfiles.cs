/*
 * Describes, for each profile entry of the combo box, which library profile type it builds and
 * which numbered dimension slots its input form shows. It also moves values from library profiles
 * into that slot array. The Setups table is built once from compact "slot label|..." strings by S,
 * and Find, GetInputSetup and GetAllComboBoxTypeDescriptions read it by combo index.
 * GetComboIndexFromProfileType maps a library type back to an entry, and GetInputArrayValues uses
 * that entry to place each dimension in its slot. The enum value, the Setups index and the 3D beam
 * profile number are the same number, so the three must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    /// <summary>
    /// The input setup of every profile type offered in the profile type combo box: the library
    /// profile type behind each entry, and the label and unit of each dimension slot (1 to 15) that
    /// ReadDimensionArray reads for it. The 3D beam profile number of an entry is its combo index.
    /// </summary>
    public static class InputSetupAllProfiles
    {
        /// <summary>
        /// Combo box indexes. The entries from ProfTypeNoSingleLBeam on are not offered in the combo
        /// box; ReadDimensionArray still names them.
        /// </summary>
        public enum ComboBoxProfileTypeIndexNumbers
        {
            /// <summary>
            /// Values run on from 0. The explicit 10, 26, 47 and 49 agree with that count, so
            /// inserting or moving a name shifts every later value and with it every stored 3D beam
            /// profile number. Entries 51 to 61 have no row in Setups.
            /// </summary>
            ProfTypeNoFlatBar = 0, ProfTypeNoTBeam, ProfTypeNoIbeam, ProfTypeNoIbeamBetwPlates, ProfTypeNoDoubleBottom,
            ProfTypeNoBulbWithPlate, ProfTypeNoBulbWithDoublePlate, ProfTypeNoBulbReinforcedWithT,
            ProfTypeNoSquareLBeamWithPlate, ProfTypeNoSlopedLBeamWithPlate,
            ProfTypeNoCircularTube = 10, ProfTypeNoCircTubReinf,
            ProfTypeNoHollowBoxConstT, ProfTypeNoHollowBoxWelded, ProfTypeNoHollowBoxConstTBetwPlates, ProfTypeNoHollowBoxDiffTandRBetwPlates,
            ProfTypeNoCorrugBentConstT, ProfTypeNoCorrugBentDiffRandT, ProfTypeNoCorrugWelded,
            ProfTypeNoSquareChannel, ProfTypeNoSquareChannelWithPlate, ProfTypeNoSquareChannelBetwPlates,
            ProfTypeNoChannel, ProfTypeNoChannelWithPlate, ProfTypeNoChannelBetwPlates, ProfTypeNoDoubleIBeam,
            ProfTypeNoAngleFlangeOnTopWithPlate = 26, ProfTypeNoAngleFlangeOnWebWithPlate, ProfTypeNoBuiltUpLbeamWithPlate,
            ProfTypeNoBuiltUpTbeamWithPlate, ProfTypeNoDoubleBulbWithPlate, ProfTypeNoDoubleEffSkin, ProfTypeNoExtrudedHollowBulbWithPlate,
            ProfTypeNoFundiaAtbWithPlate, ProfTypeNoFundiaTbWithPlate, ProfTypeNoGeneralProfile, ProfTypeNoInclinLBeamOverPlate,
            ProfTypeNoInclinLBeamWithPlate, ProfTypeNoLBeamWithDoublePlate, ProfTypeNoLHeadOnSlabWithPlate,
            ProfTypeNoRolledIbeamBetwPlates, ProfTypeNoRolledIbeamWithoutPlt, ProfTypeNoSlopedIbeamBetwPlates, ProfTypeNoSlopedIbeamWithoutPlt,
            ProfTypeNoRolledTbeamWithPlate, ProfTypeNoWeldedBoxFlangeOutstand, ProfTypeNoTHeadOnSlabWithPlate,
            ProfTypeNoUProfileUnderPlate = 47, ProfTypeNoWeldedBoxWebAndFlOutstand, ProfTypeNoSpecifiedProperties = 49, ProfTypeNoWeldedTbeamWithPlate,
            ProfTypeNoSingleLBeam, ProfTypeNoDoubleLBeam, ProfTypeNoSinglCBeam, ProfTypeNoCBeamWithPlate, ProfTypeNoCBeamReinfWithPlate,
            ProfTypeNoCBeamSimpleWithPlate, ProfTypeNoDoubleCBeamWithPlate, ProfTypeNoDoubleCbeamBuiltUpWithPlate, ProfTypeNoCBeamBuiltUpWithPlate,
            ProfTypeNoCorrugSlopedWelded, ProfTypeNoCorrugInclWelded, ProfTypeNoCircularTubeNoPlate
        }

        /// <summary>One combo box entry.</summary>
        public class ProfileTypeComboOptions
        {
            public int ProfileTypeIndex { get; set; }
            public string ProfileDescription { get; set; }
            public override string ToString() { return ProfileDescription; }
        }

        /// <summary>
        /// One row of the table. Slots maps a slot number from 1 to 14 to "label|unit", where the
        /// unit is mm, deg or a unit given explicitly in the slot string.
        /// </summary>
        private class Setup
        {
            public ComboBoxProfileTypeIndexNumbers Index;
            public ProfileType Type;
            public string Description;
            public Dictionary<int, string> Slots;   // slot -> "Label|unit"
        }

        /// <summary>
        /// Shared slot fragments end in "|" so a following fragment or slot can be appended
        /// directly. Their slot numbers are fixed, and Bulb and Lbeam already contain Plate.
        /// </summary>
        private const string Plate = "1 Plate width|2 Plate thickness|";
        private const string Plates = "9 Upper plate width|10 Upper plate thickness|11 Lower plate width|12 Lower plate thickness|";
        private const string Bulb = Plate + "3 Height|4 Web thickness|5 Bulb width C|6 Bulb nose radius|7 Inner radius bulb to web|8 Outer radius bulb to web|9 Straight nose height|10 Bulb neck angle|";
        private const string Lbeam = Plate + "3 Height|4 Web thickness|5 Flange width|6 Flange thickness|7 Flange radius|8 Web to flange radius|9 Flange neck angle|";
        private const string Box = "1 Height|2 Width|3 Upper flange thickness|4 Lower flange thickness|5 Web thickness|";
        private const string Chan = "1 Height|2 Flange width|3 Web thickness|4 Flange thickness|";
        private const string ChanR = Chan + "5 Web to flange radius|6 Flange radius|7 Flange neck angle|";
        private const string Ibeam = "3 Web height|4 Web thickness|5 Flange width|6 Flange thickness|7 Web to flange radius|8 Flange nose radius|";

        /// <summary>
        /// Built once when the class is first used; array order is the order of the combo box
        /// entries. Example: entry 5 is Bulb + "13 Web angle", which gives slots 1 to 10 and 13 but
        /// not 11 and 12, so those stay hidden.
        /// </summary>
        private static readonly Setup[] Setups =
        {
            S(0, ProfileType.FlatBar, "Flat bar with plate", Plate + "3 Height|4 Web thickness|5 Web angle"),
            S(1, ProfileType.Tbeam, "T-beam", "1 Flange width|2 Flange thickness|3 Web height|4 Web thickness"),
            S(2, ProfileType.Ibeam, "I-beam", "1 Upper flange width|2 Upper flange thickness|3 Web height|4 Web thickness|5 Lower flange width|6 Lower flange thickness"),
            S(3, ProfileType.IbeamBetwPlates, "I-beam between plates", "1 Upper flange width|2 Upper flange thickness|3 Web height|4 Web thickness|5 Lower flange width|6 Lower flange thickness|" + Plates),
            S(4, ProfileType.DoubleSkin, "Double bottom", "1 Lower plate width|2 Height|3 Upper plate thickness|4 Web thickness|5 Lower plate thickness"),
            S(5, ProfileType.HpBulb, "Bulb with plate", Bulb + "13 Web angle"),
            S(6, ProfileType.HpBulb, "Bulb with double plate", Bulb + "11 Additional plate width|12 Additional plate thickness|13 Web angle"),
            S(7, ProfileType.HpBulb, "Bulb reinforced with T", Bulb + "11 Reinforcement web height|12 Reinforcement web thickness|13 Reinforcement flange width|14 Reinforcement flange thickness"),
            S(8, ProfileType.WeldedAngle, "Square L-beam with plate", Lbeam + "10 Web angle"),
            S(9, ProfileType.RolledAngles, "Sloped L-beam with plate", Lbeam + "10 Web angle"),
            S(10, ProfileType.CircularTube, "Circular tube", "1 Outer diameter|2 Thickness"),
            S(11, ProfileType.CircTubeBetwPlates, "Circular tube between plates", "1 Outer diameter|2 Thickness|3 Upper plate width|4 Upper plate thickness|5 Lower plate width|6 Lower plate thickness"),
            S(12, ProfileType.HollowBoxConstT, "Hollow box", Box + "6 Outer corner radius|7 Inner corner radius"),
            S(13, ProfileType.HollowBoxWelded, "Welded hollow box", Box),
            S(14, ProfileType.HollowBoxConstTBetwPlates, "Hollow box between plates", Box + "6 Outer corner radius|7 Inner corner radius|" + Plates),
            S(15, ProfileType.HollowBoxDiffTandRBetwPlates, "Hollow box between plates, different thickness and radius", Box + "6 Outer corner radius|7 Inner corner radius|" + Plates),
            S(16, ProfileType.CorrugBentConstT, "Bent corrugation", "1 Height|2 Upper flange width|3 Lower flange width|4 Thickness|7 Outer corner radius|9 Web angle"),
            S(17, ProfileType.CorrugBentDiffRandT, "Bent corrugation, different thickness and radius", "1 Height|2 Upper flange width|3 Lower flange width|4 Upper flange thickness|5 Lower flange thickness|6 Web thickness|7 Outer corner radius|8 Inner corner radius|9 Web angle"),
            S(18, ProfileType.CorrugWelded, "Welded corrugation", "1 Height|2 Lower flange width|3 Upper flange overhang|4 Upper flange thickness|5 Lower flange thickness|6 Web thickness|7 Overlap upper flange|8 Overlap lower flange|9 Web angle"),
            S(19, ProfileType.SquareChannel, "Square channel", Chan),
            S(20, ProfileType.SquareChannelUnderPlate, "Square channel with plate", Chan + "9 Plate width|10 Plate thickness"),
            S(21, ProfileType.SquareChannelBetwPlates, "Square channel between plates", Chan + Plates),
            S(22, ProfileType.Channel, "Channel", ChanR),
            S(23, ProfileType.ChannelUnderPlate, "Channel with plate", ChanR + "9 Plate width|10 Plate thickness"),
            S(24, ProfileType.ChannelBetwPlates, "Channel between plates", ChanR + Plates),
            S(25, ProfileType.DoubleIBeam, "Double I-beam", "1 Height|2 Flange outstand|3 Upper flange thickness|4 Lower flange thickness|5 Web thickness|6 Corner radius"),
            S(26, ProfileType.AngleFlangeOnTop, "Angle, flange on top of web, with plate", Plate + "3 Height|4 Web thickness|5 Flange width|6 Flange thickness|7 Weld overlap|8 Web angle"),
            S(27, ProfileType.AngleFlangeOnWeb, "Angle, flange on side of web, with plate", Plate + "3 Height|4 Web thickness|5 Flange width|6 Flange thickness|7 Weld overlap on web|8 Web angle"),
            S(28, ProfileType.BuiltUpLbar, "Built-up L-beam with plate", Lbeam + "13 Web angle"),
            S(29, ProfileType.BuiltUpTbar, "Built-up T-beam with plate", Plate + "3 Web height|4 Web thickness|5 Flange width|6 Flange thickness|7 Web angle"),
            S(30, ProfileType.Dp2SidedBulb, "Double bulb with plate", Plate + "3 Height|4 Web thickness|5 Bulb width C|6 Bulb nose radius|7 Inner radius bulb to web|8 Bulb neck angle|9 Web angle|10 Additional plate width|11 Additional plate thickness"),
            S(31, ProfileType.DoubleEffSkin, "Double skin", Plate + "3 Height|4 Web thickness|5 Lower plate width|6 Lower plate thickness"),
            S(32, ProfileType.ExtrudedHollowBulb, "Extruded hollow bulb with plate", Plate + "3 Height|4 Web thickness|5 Bulb diameter|6 Inner diameter|7 Outer radius bulb to web|8 Web angle"),
            S(33, ProfileType.FundiaAtb125X40, "Fundia ATB with plate", Plate + "3 Height|4 Web thickness|5 Flange width|6 Flange thickness|7 Flange radius|8 Web to flange radius|9 Left straight nose height|10 Right straight nose height|11 Flange neck angle|13 Web angle"),
            S(34, ProfileType.FundiaTb160X40, "Fundia TB with plate", Plate + "3 Height|4 Web thickness|5 Flange width|6 Flange thickness|7 Flange radius|8 Web to flange radius|9 Straight nose height|10 Flange neck angle|13 Web angle"),
            S(35, ProfileType.GeneralProfile, "General profile", ""),
            S(36, ProfileType.WeldedAngleBar, "Inclined L-beam over plate", Lbeam + "10 Web angle"),
            S(37, ProfileType.WeldedAngleBar, "Inclined L-beam with plate", Lbeam + "10 Web angle"),
            S(38, ProfileType.LonDblPlate, "L-beam with double plate", "1 Web thickness|2 Web height below head|3 Head height|4 Head web thickness|5 Flange width|6 Flange thickness|7 Flange radius|8 Web to flange radius|9 Flange neck angle|10 Plate width|11 Plate thickness"),
            S(39, ProfileType.LheadOnSlab, "L-head on slab with plate", Plate + "3 Height|4 Web thickness|5 Head height above slab|6 Head thickness|7 Flange width|8 Flange thickness|9 Flange radius|10 Web to flange radius|13 Web angle"),
            S(40, ProfileType.IbeamRolledBetwPlates, "Rolled I-beam between plates", Ibeam + Plates),
            S(41, ProfileType.IbeamRolledWithoutPlt, "Rolled I-beam", Ibeam),
            S(42, ProfileType.IbeamSlopedBetwPlates, "Sloped flange I-beam between plates", Ibeam + Plates + "13 Flange neck angle"),
            S(43, ProfileType.IbeamSlopedFlange, "Sloped flange I-beam", Ibeam),
            S(44, ProfileType.RolledTbar, "Rolled T-beam with plate", Lbeam + "10 Web angle"),
            S(45, ProfileType.WeldedBoxFlangeOutstand, "Welded box, flange outstand", Box + "6 Outer corner radius"),
            S(46, ProfileType.TheadOnSlab, "T-head on slab with plate", Plate + "3 Height|4 Web thickness|5 Head height above slab|6 Head thickness|7 Flange width|8 Flange thickness|9 Web to flange radius|10 Flange radius|11 Flange neck angle|13 Web angle"),
            S(47, ProfileType.UProfileUnderPlate, "U-profile under plate", Plate + "3 Height|4 Upper width|5 Lower width|6 Thickness|7 Outer corner radius"),
            S(48, ProfileType.WeldedBoxWebAndFlOutstand, "Welded box, web and flange outstand", Box + "6 Outer corner radius|7 Inner corner radius"),
            S(49, ProfileType.SpecifiedProperties, "Specified properties", "1 Ax|mm2|2 Ay|mm2|3 Az|mm2|4 Ix|cm4|5 Iy|cm4|6 Iz|cm4|7 Wx|cm3|8 Wy top|cm3|9 Wy bottom|cm3|10 Wz+|cm3|11 Wz-|cm3|12 Shear centre offset y|13 Shear centre offset z"),
            S(50, ProfileType.WeldedTbar, "Welded T-beam with plate", Plate + "3 Height incl. plate|4 Web thickness|5 Flange width|6 Flange thickness|7 Web angle"),
        };

        /// <summary>
        /// Builds one entry from "slot label|slot label|...", where a label may be followed by
        /// "|unit" (a part without a leading slot number). Angles are in degrees, the rest in mm.
        /// </summary>
        private static Setup S(int index, ProfileType type, string description, string slots)
        {
            var setup = new Setup { Index = (ComboBoxProfileTypeIndexNumbers)index, Type = type, Description = description, Slots = new Dictionary<int, string>() };
            int slot = 0;
            // Empty parts are dropped, so the trailing "|" of a fragment adds nothing.
            foreach (var part in slots.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var space = part.IndexOf(' ');
                // A part starting with a number and a space opens a slot. The unit is deg when the
                // label ends in the lowercase word "angle" and mm otherwise. A later part with the
                // same number replaces the earlier slot.
                if (space > 0 && int.TryParse(part.Substring(0, space), out var number))
                {
                    slot = number;
                    var label = part.Substring(space + 1);
                    setup.Slots[slot] = label + "|" + (label.EndsWith("angle") ? "deg" : "mm");
                }
                else if (slot > 0)
                {
                    // A part without a leading number replaces the unit of the last slot: "1
                    // Ax|mm2" first gives "Ax|mm", then "Ax|mm2". Such a part before any slot
                    // (slot still 0) is ignored.
                    setup.Slots[slot] = setup.Slots[slot].Substring(0, setup.Slots[slot].LastIndexOf('|') + 1) + part;
                }
            }
            return setup;
        }

        private static Setup Find(int index)
        {
            // Looks rows up by their Index value, not by array position. Numbers 51 and above, and
            // negative ones, give null.
            return Setups.FirstOrDefault(s => (int)s.Index == index);
        }

        /// <summary>The combo box entries, in combo index order.</summary>
        public static List<ProfileTypeComboOptions> GetAllComboBoxTypeDescriptions()
        {
            // Entries come out in Setups array order, which is also index order.
            return Setups.Select(s => new ProfileTypeComboOptions { ProfileTypeIndex = (int)s.Index, ProfileDescription = s.Description }).ToList();
        }

        /// <summary>
        /// Library profile type of a combo entry. Entries not offered give a flat bar, as
        /// ReadDimensionArray does for types it cannot read.
        /// </summary>
        public static ProfileType GetProfileTypeFromComboIndex(ComboBoxProfileTypeIndexNumbers index)
        {
            // A null from Find falls back to ProfileType.FlatBar.
            return Find((int)index)?.Type ?? ProfileType.FlatBar;
        }

        /// <summary>
        /// Combo entry of a library profile type: the first entry of that type, else the first entry
        /// of the type's category (a library bulb or angle shares the input of its kind), else the
        /// flat bar.
        /// </summary>
        public static ComboBoxProfileTypeIndexNumbers GetComboIndexFromProfileType(ProfileType type)
        {
            // The first row with that type wins. HpBulb is shared by entries 5, 6 and 7, so it
            // maps to 5, and WeldedAngleBar maps to 36 rather than 37.
            var setup = Setups.FirstOrDefault(s => s.Type == type);
            if (setup != null) return setup.Index;
            // These library variants have no row of their own and are sent to the entry of their
            // named sibling before the category fallback is tried.
            switch (type)
            {
                case ProfileType.RussianDoubleBulb: return ComboBoxProfileTypeIndexNumbers.ProfTypeNoDoubleBulbWithPlate;
                case ProfileType.FundiaAtb125X45: return ComboBoxProfileTypeIndexNumbers.ProfTypeNoFundiaAtbWithPlate;
                case ProfileType.FundiaTb160X45:
                case ProfileType.FundiaTb200X45:
                case ProfileType.FundiaTb200X50: return ComboBoxProfileTypeIndexNumbers.ProfTypeNoFundiaTbWithPlate;
            }
            // Any remaining type goes to the representative entry of its category; a category not
            // listed, or a type without a category case, gives the flat bar.
            switch (ProfileTypeEnums.GetCategoryFromType(type))
            {
                case ProfileCategory.BulbsCategory: return ComboBoxProfileTypeIndexNumbers.ProfTypeNoBulbWithPlate;
                case ProfileCategory.LprofilesCategory: return ComboBoxProfileTypeIndexNumbers.ProfTypeNoSlopedLBeamWithPlate;
                case ProfileCategory.TprofilesCategory: return ComboBoxProfileTypeIndexNumbers.ProfTypeNoRolledTbeamWithPlate;
                case ProfileCategory.IprofilesCategory: return ComboBoxProfileTypeIndexNumbers.ProfTypeNoIbeam;
                default: return ComboBoxProfileTypeIndexNumbers.ProfTypeNoFlatBar;
            }
        }

        /// <summary>The 3D beam profile number of a combo entry (the same number).</summary>
        public static int Get3DBeamProfileNoFromComboIndex(ComboBoxProfileTypeIndexNumbers index)
        {
            // The number is the enum value itself, so this holds only as long as the enum values
            // stay fixed.
            return (int)index;
        }

        /// <summary>The combo entry of a 3D beam profile number (the same number).</summary>
        public static ComboBoxProfileTypeIndexNumbers GetComboIndexFrom3DBeamProfileNo(int profileNo)
        {
            // The cast accepts any int, including numbers with no named value or no Setups row;
            // later lookups then find nothing.
            return (ComboBoxProfileTypeIndexNumbers)profileNo;
        }

        /// <summary>
        /// True for sections not symmetric about the web (bulbs, angles, channels, the asymmetric
        /// Fundia bar), which may use the simplified section modulus and need the flip option.
        /// </summary>
        public static bool IsNonSymmetricProfile(int index)
        {
            var setup = Find(index);
            // A missing row gives false. The double bulb is excluded even though it is a bulb
            // type.
            if (setup == null || setup.Type == ProfileType.Dp2SidedBulb) return false;
            // The Fundia ATB entry is matched by index, so the TB entry of the same family is not
            // treated as non-symmetric here.
            if (setup.Index == ComboBoxProfileTypeIndexNumbers.ProfTypeNoFundiaAtbWithPlate) return true;
            var category = ProfileTypeEnums.GetCategoryFromType(setup.Type);
            return category == ProfileCategory.BulbsCategory || category == ProfileCategory.LprofilesCategory || category == ProfileCategory.CprofilesCategory;
        }

        /// <summary>
        /// Labels, units ("[mm]" with a leading space), help texts and shown flags of slots 1 to 15
        /// of a combo entry (slot 0 unused). Returns the highest slot in use.
        /// </summary>
        public static int GetInputSetup(int index, out string[] labels, out string[] units, out string[] help, out bool[] display)
        {
            // Sixteen places give slots 1 to 15 with slot 0 unused. The highest slot in the table
            // is 14, so every key fits.
            labels = new string[16];
            units = new string[16];
            help = new string[16];
            display = new bool[16];
            var setup = Find(index);
            if (setup == null) return 0;
            foreach (var slot in setup.Slots)
            {
                var parts = slot.Value.Split('|');
                // For slot 13 of entry 5 ("Web angle|deg") this gives label "Web angle:", unit "
                // [deg]" and help "Web angle [deg]".
                labels[slot.Key] = parts[0] + ":";
                units[slot.Key] = " [" + parts[1] + "]";
                help[slot.Key] = parts[0] + " [" + parts[1] + "]";
                display[slot.Key] = true;
            }
            // This is the highest slot number, not the slot count: entry 5 returns 13 with 11 and
            // 12 unused. The general profile and unknown indexes return 0.
            return setup.Slots.Count == 0 ? 0 : setup.Slots.Keys.Max();
        }

        /// <summary>
        /// The dimension slots of a profile as ReadDimensionArray reads them back, in an array of at
        /// least size entries (slot 0 unused).
        /// </summary>
        public static double[] GetInputArrayValues(StiffenerProfile profile, int size)
        {
            // Never smaller than 16, so the fixed slot indexes used below up to 14 always fit even
            // when a smaller size is asked for.
            var d = new double[Math.Max(size, 16)];
            if (profile == null) return d;
            // The layout follows the entry chosen from the profile type, so every HpBulb profile
            // is filled in the layout of entry 5, unless the reinforcement branch below applies.
            var index = GetComboIndexFromProfileType(profile.ProfileType);
            // Web angle relative to the plate: a web at 95° on a plate at 5° gives 90.
            var webAngle = profile.WebSlopeAngleInDegrees - profile.PlateSlopeAngleInDegrees;
            // Plate width and thickness fill slots 1 and 2 by default; several cases below
            // overwrite these two slots with other dimensions.
            d[1] = profile.PlateTotalWidthInMillimeter;
            d[2] = profile.PlateBruttoThicknessInMilliMeter;
            var dim = profile.Dimension;
            // Without dimensions only the two plate slots are filled.
            if (dim == null) return d;
            d[3] = dim.ProfileHeightInMillimeter;
            d[4] = dim.WebThicknessInMillimeter;
            switch (dim)
            {
                // The flat bar needs only the web angle beyond the defaults.
                case DimensionsForFlatBar _:
                    d[5] = webAngle;
                    break;
                case DimensionsForBulb b:
                    d[5] = b.BulbWidthCInMillimeter;
                    d[6] = b.BulbNoseRadiusInMillimeter;
                    d[7] = b.BulbToWebInnerRadiusInMillimeter;
                    // The double bulb has no nose-height slot, so from slot 8 on its layout
                    // differs from the single bulb.
                    if (index == ComboBoxProfileTypeIndexNumbers.ProfTypeNoDoubleBulbWithPlate)
                    {
                        d[8] = b.BulbNeckAngleInDegrees;
                        d[9] = webAngle;
                        d[10] = b.AdditionalFlangeWidthInMillimeter;
                        d[11] = b.AdditionalFlangeThicknessInMillimeter;
                    }
                    else if (index == ComboBoxProfileTypeIndexNumbers.ProfTypeNoExtrudedHollowBulbWithPlate)
                    {
                        // This entry asks for diameters, so the radii are doubled: a nose radius
                        // of 20 gives a bulb diameter of 40. Slots 5 and 6 set above are replaced.
                        d[5] = 2.0 * b.BulbNoseRadiusInMillimeter;
                        d[6] = 2.0 * b.BulbToWebInnerRadiusInMillimeter;
                        d[7] = b.BulbToWebOuterRadiusInMillimeter;
                        d[8] = webAngle;
                    }
                    else
                    {
                        d[8] = b.BulbToWebOuterRadiusInMillimeter;
                        var neck = b.BulbNeckAngleInDegrees;
                        // Straight nose height from the square height A, bulb width C, neck angle
                        // and nose radius r: A − C·tan(neck) − r·(1 + tan((90 − neck)/2)). With A
                        // 30, C 10, neck 45° and r 5: 30 − 10 − 5·1.414 ≈ 12.93.
                        d[9] = b.BulbSquareHeightAInMillimeter - b.BulbWidthCInMillimeter * Math.Tan(neck * Math.PI / 180.0)
                               - b.BulbNoseRadiusInMillimeter * (1.0 + Math.Tan((90.0 - neck) / 2.0 * Math.PI / 180.0));
                        d[10] = neck;
                        d[11] = b.AdditionalFlangeWidthInMillimeter;
                        d[12] = b.AdditionalFlangeThicknessInMillimeter;
                        d[13] = webAngle;
                        // A positive reinforcement web height replaces the additional plate slots
                        // 11 to 13 with the T reinforcement, matching the slots of entry 7.
                        if (b.ReinforcedWebHeightInMillimeter > 0)
                        {
                            d[11] = b.ReinforcedWebHeightInMillimeter;
                            d[12] = b.ReinforcedWebThicknessInMillimeter;
                            d[13] = b.ReinforcedFlangeWidthInMillimeter;
                            d[14] = b.ReinforcedFlangeThicknessInMillimeter;
                        }
                    }
                    break;
                case DimensionsForTprofile t:
                    d[5] = t.FlangeWidthInMillimeter;
                    d[6] = t.FlangeThicknessInMillimeter;
                    // Slot 13 holds the web angle for the entries whose slot list has it; entries
                    // without slot 13 do not show it.
                    d[13] = webAngle;
                    switch (index)
                    {
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoTHeadOnSlabWithPlate:
                            // The head-on-slab entry shifts the flange data to slots 7 to 11 to
                            // make room for the head height and head thickness.
                            d[5] = t.HeadHeightAboveSlabInMillimeter; d[6] = t.HeadWebThicknessInMillimeter;
                            d[7] = t.FlangeWidthInMillimeter; d[8] = t.FlangeThicknessInMillimeter;
                            d[9] = t.WebToFlangeRadiusInMillimeter; d[10] = t.FlangeRadiusInMillimeter; d[11] = t.FlangeNeckAngleInDegrees;
                            break;
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoWeldedTbeamWithPlate:
                            // This entry's height includes the plate: a 200 mm profile on a 12 mm
                            // plate gives 212.
                            d[3] = t.ProfileHeightInMillimeter + profile.PlateBruttoThicknessInMilliMeter; d[7] = webAngle;
                            break;
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoBuiltUpTbeamWithPlate:
                            // This entry asks for web height only: 200 mm total minus a 15 mm
                            // flange gives 185.
                            d[3] = t.ProfileHeightInMillimeter - t.FlangeThicknessInMillimeter; d[7] = webAngle;
                            break;
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoFundiaAtbWithPlate:
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoFundiaTbWithPlate:
                            // The two Fundia entries share slots 7 to 9. ATB has a right nose
                            // height in slot 10 that pushes the neck angle to 11, while TB puts
                            // the neck angle in 10.
                            d[7] = t.FlangeRadiusInMillimeter; d[8] = t.WebToFlangeRadiusInMillimeter; d[9] = t.LeftStraightNoseHeightInMillimeter;
                            if (index == ComboBoxProfileTypeIndexNumbers.ProfTypeNoFundiaAtbWithPlate) { d[10] = t.RightStraightNoseHeightInMillimeter; d[11] = t.FlangeNeckAngleInDegrees; }
                            else d[10] = t.FlangeNeckAngleInDegrees;
                            break;
                        default:
                            d[7] = t.FlangeRadiusInMillimeter; d[8] = t.WebToFlangeRadiusInMillimeter; d[9] = t.FlangeNeckAngleInDegrees; d[10] = webAngle;
                            break;
                    }
                    break;
                case DimensionsForLprofile l:
                    d[5] = l.FlangeWidthInMillimeter;
                    d[6] = l.FlangeThicknessInMillimeter;
                    d[13] = webAngle;
                    switch (index)
                    {
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoLBeamWithDoublePlate:
                            // This entry has no plate slots at the start: slot 1 becomes web
                            // thickness and slot 2 the web height below the head (height minus
                            // head height). The plate moves to slots 10 and 11, and slot 13 is
                            // cleared because the entry has none.
                            d[1] = l.WebThicknessInMillimeter; d[2] = l.ProfileHeightInMillimeter - l.HeadHeightAboveSlabInMillimeter;
                            d[3] = l.HeadHeightAboveSlabInMillimeter; d[4] = l.HeadWebThicknessInMillimeter;
                            d[7] = l.FlangeRadiusInMillimeter; d[8] = l.WebToFlangeRadiusInMillimeter; d[9] = l.FlangeNeckAngleInDegrees;
                            d[10] = profile.PlateTotalWidthInMillimeter; d[11] = profile.PlateBruttoThicknessInMilliMeter; d[13] = 0;
                            break;
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoLHeadOnSlabWithPlate:
                            d[5] = l.HeadHeightAboveSlabInMillimeter; d[6] = l.HeadWebThicknessInMillimeter;
                            d[7] = l.FlangeWidthInMillimeter; d[8] = l.FlangeThicknessInMillimeter;
                            d[9] = l.FlangeRadiusInMillimeter; d[10] = l.WebToFlangeRadiusInMillimeter;
                            break;
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoAngleFlangeOnTopWithPlate:
                            // The angle entries use slot 7 for their own weld overlap and slot 8
                            // for the web angle, over the defaults set above.
                            d[7] = l.WeldOverlapFlangeToWebInMillimeter; d[8] = webAngle;
                            break;
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoAngleFlangeOnWebWithPlate:
                            d[7] = l.WeldOverlapFlangeToWebOnWebInMillimeter; d[8] = webAngle;
                            break;
                        default:
                            // Rolled, welded, inclined and built-up L-beams share this layout with
                            // the web angle in slot 10. Built-up L asks for slot 13, which the web
                            // angle also fills.
                            d[7] = l.FlangeRadiusInMillimeter; d[8] = l.WebToFlangeRadiusInMillimeter; d[9] = l.FlangeNeckAngleInDegrees; d[10] = webAngle;
                            break;
                    }
                    break;
                case DimensionsForIprofile i:
                    d[5] = i.FlangeWidthInMillimeter; d[6] = i.FlangeThicknessInMillimeter;
                    d[7] = i.WebToFlangeRadiusInMillimeter; d[8] = i.FlangeNoseRadiusInMillimeter;
                    d[9] = i.UpperAdditionalFlangeWidthInMillimeter; d[10] = i.UpperAdditionalFlangeThicknessInMillimeter;
                    d[11] = i.LowerAdditionalFlangeWidthInMillimeter; d[12] = i.LowerAdditionalFlangeThicknessInMillimeter;
                    d[13] = i.FlangeNeckAngleInDegrees;
                    switch (index)
                    {
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoTBeam:
                            // For the T-beam entry, slots 1 and 2 are the flange, taken from the
                            // upper additional flange.
                            d[1] = i.UpperAdditionalFlangeWidthInMillimeter; d[2] = i.UpperAdditionalFlangeThicknessInMillimeter;
                            break;
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoIbeam:
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoIbeamBetwPlates:
                            d[1] = i.FlangeWidthUpperInMillimeter; d[2] = i.FlangeThicknessUpperInMillimeter;
                            d[5] = i.FlangeWidthLowerInMillimeter; d[6] = i.FlangeThicknessLowerInMillimeter;
                            // Web height is the total height minus both flange thicknesses: 300 −
                            // 15 − 12 = 273.
                            d[3] = i.ProfileHeightInMillimeter - d[2] - d[6];
                            break;
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoRolledIbeamWithoutPlt:
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoSlopedIbeamWithoutPlt:
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoRolledIbeamBetwPlates:
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoSlopedIbeamBetwPlates:
                            d[5] = i.FlangeWidthUpperInMillimeter; d[6] = i.FlangeThicknessUpperInMillimeter;
                            break;
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoDoubleBottom:
                            // The double bottom takes slot 3 from the plate thickness and puts the
                            // lower plate in slots 1 and 5, over the defaults.
                            d[1] = i.LowerAdditionalFlangeWidthInMillimeter; d[2] = i.ProfileHeightInMillimeter;
                            d[3] = profile.PlateBruttoThicknessInMilliMeter; d[5] = i.LowerAdditionalFlangeThicknessInMillimeter;
                            break;
                        case ComboBoxProfileTypeIndexNumbers.ProfTypeNoDoubleEffSkin:
                            d[5] = i.LowerAdditionalFlangeWidthInMillimeter; d[6] = i.LowerAdditionalFlangeThicknessInMillimeter;
                            break;
                    }
                    break;
                case DimensionsForCprofile c:
                    // Channels have no plate slots at the start, so slots 1 to 4 are overwritten
                    // with height, flange width and the two thicknesses; any plate goes to slots 9
                    // to 12.
                    d[1] = c.ProfileHeightInMillimeter; d[2] = c.FlangeWidthInMillimeter; d[3] = c.WebThicknessInMillimeter; d[4] = c.FlangeThicknessInMillimeter;
                    d[5] = c.WebToFlangeRadiusInMillimeter; d[6] = c.FlangeRadiusInMillimeter; d[7] = c.FlangeNeckAngleInDegrees;
                    d[9] = c.UpperAdditionalFlangeWidthInMillimeter; d[10] = c.UpperAdditionalFlangeThicknessInMillimeter;
                    d[11] = c.LowerAdditionalFlangeWidthInMillimeter; d[12] = c.LowerAdditionalFlangeThicknessInMillimeter;
                    break;
                case DimensionsForCircularTube ct:
                    // Slot 1 is the outer diameter, twice the radius; slots 3 to 6 take the upper
                    // and lower plates.
                    d[1] = 2.0 * ct.OuterRadiusInMillimeter; d[2] = ct.WebThicknessInMillimeter;
                    d[3] = ct.UpperAdditionalFlangeWidthInMillimeter; d[4] = ct.UpperAdditionalFlangeThicknessInMillimeter;
                    d[5] = ct.LowerAdditionalFlangeWidthInMillimeter; d[6] = ct.LowerAdditionalFlangeThicknessInMillimeter;
                    break;
                // Both corrugation kinds overwrite slots 1 to 9 completely; only slot 9 differs in
                // meaning from the defaults of other types.
                case DimensionsForBentCorrugated cb:
                    d[1] = cb.ProfileHeightInMillimeter; d[2] = cb.FlangeWidthInMillimeter; d[3] = cb.LowerFlangeWidthInMillimeter;
                    d[4] = cb.UpperFlangeThicknessInMillimeter; d[5] = cb.LowerFlangeThicknessInMillimeter; d[6] = cb.WebThicknessInMillimeter;
                    d[7] = cb.OutsideCornerRadiusInMillimeter; d[8] = cb.InsideCornerRadiusInMillimeter; d[9] = cb.WebAngleInDegrees;
                    break;
                case DimensionsForWeldCorrugated cw:
                    d[1] = cw.ProfileHeightInMillimeter; d[2] = cw.FlangeWidthInMillimeter; d[3] = cw.LowerFlangeWidthInMillimeter;
                    d[4] = cw.UpperFlangeThicknessInMillimeter; d[5] = cw.LowerFlangeThicknessInMillimeter; d[6] = cw.WebThicknessInMillimeter;
                    d[7] = cw.OverlapUpperFlangeInMillimeter; d[8] = cw.OverlapLowerFlangeInMillimeter; d[9] = cw.WebAngleInDegrees;
                    break;
                case DimensionsForHollowBox h:
                    // Box dimensions replace slots 1 to 5, so the plate defaults are lost; slots 9
                    // to 12 take the plates for the between-plates entries.
                    d[1] = h.ProfileHeightInMillimeter; d[2] = h.FlangeWidthInMillimeter; d[3] = h.UpperFlangeThicknessInMillimeter;
                    d[4] = h.LowerFlangeThicknessInMillimeter; d[5] = h.WebThicknessInMillimeter;
                    d[6] = h.OutsideCornerRadiusInMillimeter; d[7] = h.InsideCornerRadiusInMillimeter;
                    d[9] = h.UpperAdditionalFlangeWidthInMillimeter; d[10] = h.UpperAdditionalFlangeThicknessInMillimeter;
                    d[11] = h.LowerAdditionalFlangeWidthInMillimeter; d[12] = h.LowerAdditionalFlangeThicknessInMillimeter;
                    if (index == ComboBoxProfileTypeIndexNumbers.ProfTypeNoDoubleIBeam)
                    {
                        // The double I-beam asks for the flange outstand, taken as half the upper
                        // additional width: 200 gives 100. Its single corner radius in slot 6
                        // comes from the inside radius.
                        d[2] = h.UpperAdditionalFlangeWidthInMillimeter / 2.0; d[3] = h.UpperAdditionalFlangeThicknessInMillimeter;
                        d[4] = h.LowerAdditionalFlangeThicknessInMillimeter; d[6] = h.InsideCornerRadiusInMillimeter;
                    }
                    break;
                case DimensionsForUProfile u:
                    // Slot 3 keeps the height set above; the U profile's own widths, thickness and
                    // radius fill slots 4 to 7.
                    d[4] = u.UpperWidthInMillimeter; d[5] = u.LowerWidthInMillimeter; d[6] = u.ThicknessInMillimeter; d[7] = u.OutsideCornerRadiusInMillimeter;
                    break;
                case DimensionsForSpecifiedProperties sp:
                    // The areas are in mm², the inertias in cm⁴, the section moduli in cm³ and the
                    // offsets in mm, matching the units of entry 49.
                    d[1] = sp.CrossSectionAreaInSquareMillimeter; d[2] = sp.ShearAreaYInSquareMillimeter; d[3] = sp.ShearAreaZInSquareMillimeter;
                    d[4] = sp.InertiaIxxInQuadroCentimeter; d[5] = sp.InertiaIyyInQuadroCentimeter; d[6] = sp.InertiaIzzInQuadroCentimeter;
                    d[7] = sp.SecModWxInCubicCentimeter; d[8] = sp.SecModWyTopInCubicCentimeter; d[9] = sp.SecModWyBotInCubicCentimeter;
                    d[10] = sp.SecModWzPlussInCubicCentimeter; d[11] = sp.SecModWzMinusInCubicCentimeter;
                    d[12] = sp.ShearCenterOffsetYInMillimeter; d[13] = sp.ShearCenterOffsetZInMillimeter;
                    break;
            }
            // A dimension type not matched above returns with only plate, height and web thickness
            // filled.
            return d;
        }
    }
}
