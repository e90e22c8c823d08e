/*
 * Describes the rudder profile types offered for selection, pairing each type with a display name
 * from the resources and, for most types, a preview image. A single shared list holding one entry
 * for each of the eight types is built on the first read of RudderProfileList and reused
 * afterwards, so every consumer sees the same instances. Image and Name are worked out from
 * RudderProfileType on every read, so changing the type through its setter changes both, without
 * any change notification. Images are loaded into static fields shared by all instances.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers
{
    public class RudderProfile
    {
        /// <summary>
        /// These bitmaps are created once, when the class is first used, and are shared by every
        /// instance, so Image returns the same object for equal types rather than loading a new
        /// one.
        /// </summary>
        private static readonly BitmapImage BitmapNcaGoettingen = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/ProfileType_NACAGoettingen.png"));
        private static readonly BitmapImage BitmapHollow = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/ProfileType_Hollow.png"));
        private static readonly BitmapImage BitmapFlatsided = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/ProfileType_FlatSide.png"));
        private static readonly BitmapImage BitmapFishTail = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/ProfileType_FishTail.png"));
        private static readonly BitmapImage BitmapWithFlap = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/ProfileType_HighLift.png"));
        private static readonly BitmapImage BitmapNozzle = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/ProfileType_SinglePlate.png"));

        /// <summary>
        /// The type is stored as given; nothing checks that it is a declared enum value.
        /// </summary>
        public RudderProfile(ERudderProfileType rudderProfileType)
        {
            this.RudderProfileType = rudderProfileType;
        }

        public ERudderProfileType RudderProfileType { get; set; }
        /// <summary>
        /// Backing field for the shared list; it stays null until RudderProfileList is first read.
        /// </summary>
        private static ObservableCollection<RudderProfile> _rudderProfileList;
        public static ObservableCollection<RudderProfile> RudderProfileList
        {
            get
            {
                // Built lazily: the first read fills the field and later reads return that same
                // collection, so items added or removed by one caller are seen by all.
                if(_rudderProfileList == null)
                {
                    // This order sets the order callers see, and it differs from the enum's
                    // declaration order.
                    _rudderProfileList = new ObservableCollection<RudderProfile>{
                                                    new RudderProfile(ERudderProfileType.FishTail),
                                                    new RudderProfile(ERudderProfileType.Flatsided),
                                                    new RudderProfile(ERudderProfileType.Hollow),
                                                    new RudderProfile(ERudderProfileType.Mixed),
                                                    new RudderProfile(ERudderProfileType.NcaGoettingen),
                                                    new RudderProfile(ERudderProfileType.Nozzle),
                                                    new RudderProfile(ERudderProfileType.WithFlap),
                                                    new RudderProfile(ERudderProfileType.SinglePlate)
                };
                }
                return _rudderProfileList;
            }
        }
        public BitmapImage Image
        {
            get
            {
                // Six of the eight types map to a bitmap. Mixed and SinglePlate have none and
                // yield null, as does any value outside the enum, so consumers must handle a null
                // image.
                switch (this.RudderProfileType)
                {
                    case ERudderProfileType.NcaGoettingen:
                        return RudderProfile.BitmapNcaGoettingen;
                    case ERudderProfileType.Hollow:
                        return RudderProfile.BitmapHollow;
                    case ERudderProfileType.Flatsided:
                        return RudderProfile.BitmapFlatsided;
                    case ERudderProfileType.FishTail:
                        return RudderProfile.BitmapFishTail;
                    case ERudderProfileType.WithFlap:
                        return RudderProfile.BitmapWithFlap;
                    case ERudderProfileType.Nozzle:
                        return RudderProfile.BitmapNozzle;
                    case ERudderProfileType.Mixed:
                        return null;
                    case ERudderProfileType.SinglePlate:
                        return null;
                    default:
                        return null;
                }
            }
        }

        public string Name
        {
            get
            {
                // Each declared type maps to its own resource string; only an undeclared value
                // cast to the enum reaches the default and returns null.
                switch (this.RudderProfileType)
                {
                    case ERudderProfileType.NcaGoettingen:
                        return Resources.ProfileType_NcaGoettingen;
                    case ERudderProfileType.Hollow:
                        return Resources.ProfileType_Hollow;
                    case ERudderProfileType.Flatsided:
                        return Resources.ProfileType_Flatsided;
                    case ERudderProfileType.FishTail:
                        return Resources.ProfileType_FishTail;
                    case ERudderProfileType.WithFlap:
                        return Resources.ProfileType_WithFlap;
                    case ERudderProfileType.Nozzle:
                        return Resources.ProfileType_Nozzle;
                    case ERudderProfileType.Mixed:
                        return Resources.ProfileType_Mixed;
                    case ERudderProfileType.SinglePlate:
                        return Resources.ProfileType_SinglePlate;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Nested in the class, so outside code names it as RudderProfile.ERudderProfileType; its
        /// declaration order is not used for the list above.
        /// </summary>
        public enum ERudderProfileType
        {
            NcaGoettingen,
            Hollow,
            Flatsided,
            FishTail,
            WithFlap,
            Nozzle,
            Mixed,
            SinglePlate
        }
    }
}
