/*
 * Describes the eight profile types as selectable items, each with a localized name and, for six
 * of the types, a preview image. The images are loaded once into static fields from pack URIs and
 * shared by all items, and the static list is built on first read in a fixed order. Image and Name
 * each pick their result by switching on the item's type. Mixed and SinglePlate have no image, so
 * Image is null for them.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Media.Imaging;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RulesProfile
    {
        #region Enums

        /// <summary>
        /// Members take the implicit values 0 to 7 in declaration order, from NcaGoettingen (0)
        /// through SinglePlate (7).
        /// </summary>
        public enum ERulesProfileType
        {
            NcaGoettingen,
            Hollow,
            Flatsided,
            FishTail,
            WithFlap,
            Nozzle,
            Mixed,
            SinglePlate
        };

        #endregion

        #region Images

        /// <summary>
        /// Static readonly, so each bitmap is created once for the type, and the same object is
        /// returned by every item's Image.
        /// </summary>
        private static readonly BitmapImage BitmapNcaGoettingen = new BitmapImage(
            new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RulesPlugin;component/Resources/Images/ProfileType_NACAGoettingen.png"));
        private static readonly BitmapImage BitmapHollow = new BitmapImage(
            new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RulesPlugin;component/Resources/Images/ProfileType_Hollow.png"));
        private static readonly BitmapImage BitmapFlatsided = new BitmapImage(
            new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RulesPlugin;component/Resources/Images/ProfileType_FlatSide.png"));
        private static readonly BitmapImage BitmapFishTail = new BitmapImage(
            new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RulesPlugin;component/Resources/Images/ProfileType_FishTail.png"));
        private static readonly BitmapImage BitmapWithFlap = new BitmapImage(
            new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RulesPlugin;component/Resources/Images/ProfileType_HighLift.png"));
        private static readonly BitmapImage BitmapNozzle = new BitmapImage(
            new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RulesPlugin;component/Resources/Images/ProfileType_SinglePlate.png"));

        #endregion

        #region Init
        /// <summary>
        /// Only stores the type; the image and name are derived from it later.
        /// </summary>
        public RulesProfile(ERulesProfileType rulesProfileType)
        {
            RulesProfileType = rulesProfileType;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Both Image and Name read this on each call, so changing it changes the image and label
        /// the item shows.
        /// </summary>
        public ERulesProfileType RulesProfileType { get; set; }
        /// <summary>
        /// Null until RulesProfileList is first read.
        /// </summary>
        private static ObservableCollection<RulesProfile> _rulesProfileList;

        public static ObservableCollection<RulesProfile> RulesProfileList
        {
            get
            {
                if (_rulesProfileList == null)
                {
                    // Listed explicitly rather than taken from Enum.GetValues, so list order is
                    // not enum order. FishTail (value 3) is at index 0, NcaGoettingen (value 0) is
                    // at index 4 and SinglePlate (value 7) is at index 7, so items must be found
                    // by RulesProfileType, not by index.
                    _rulesProfileList = new ObservableCollection<RulesProfile>
                    {
                        new RulesProfile(ERulesProfileType.FishTail),
                        new RulesProfile(ERulesProfileType.Flatsided),
                        new RulesProfile(ERulesProfileType.Hollow),
                        new RulesProfile(ERulesProfileType.Mixed),
                        new RulesProfile(ERulesProfileType.NcaGoettingen),
                        new RulesProfile(ERulesProfileType.Nozzle),
                        new RulesProfile(ERulesProfileType.WithFlap),
                        new RulesProfile(ERulesProfileType.SinglePlate)
                    };
                }
                return _rulesProfileList;
            }
        }

        /// <summary>
        /// Six types map to a preloaded bitmap; Mixed, SinglePlate and any unnamed value yield
        /// null, so a binding shows no picture for them.
        /// </summary>
        public BitmapImage Image
        {
            get
            {
                switch (RulesProfileType)
                {
                    case ERulesProfileType.NcaGoettingen:
                        return BitmapNcaGoettingen;
                    case ERulesProfileType.Hollow:
                        return BitmapHollow;
                    case ERulesProfileType.Flatsided:
                        return BitmapFlatsided;
                    case ERulesProfileType.FishTail:
                        return BitmapFishTail;
                    case ERulesProfileType.WithFlap:
                        return BitmapWithFlap;
                    case ERulesProfileType.Nozzle:
                        return BitmapNozzle;
                    case ERulesProfileType.Mixed:
                        return null;
                    case ERulesProfileType.SinglePlate:
                        return null;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Each named type maps to its own resource key, for example Hollow to
        /// "ProfileType_Hollow", and the text comes from the resource lookup for the current UI
        /// culture; unnamed values return null.
        /// </summary>
        public string Name
        {
            get
            {
                switch (RulesProfileType)
                {
                    case ERulesProfileType.NcaGoettingen:
                        return Resources.ResourceManager.GetString("ProfileType_NcaGoettingen");
                    case ERulesProfileType.Hollow:
                        return Resources.ResourceManager.GetString("ProfileType_Hollow");
                    case ERulesProfileType.Flatsided:
                        return Resources.ResourceManager.GetString("ProfileType_Flatsided");
                    case ERulesProfileType.FishTail:
                        return Resources.ResourceManager.GetString("ProfileType_FishTail");
                    case ERulesProfileType.WithFlap:
                        return Resources.ResourceManager.GetString("ProfileType_WithFlap");
                    case ERulesProfileType.Nozzle:
                        return Resources.ResourceManager.GetString("ProfileType_Nozzle");
                    case ERulesProfileType.Mixed:
                        return Resources.ResourceManager.GetString("ProfileType_Mixed");
                    case ERulesProfileType.SinglePlate:
                        return Resources.ResourceManager.GetString("ProfileType_SinglePlate");
                    default:
                        return null;
                }
            }
        }

        #endregion
    }
}
