/*
 * Wraps each end shape of a C-type tank in an object that supplies a localized display name and
 * two images for binding in lists. A single lazily built static list holds one instance per enum
 * value, and GetEndTypeFromList hands back those shared instances rather than new ones. Every
 * property switches on Value, so a value outside the enum yields null images and a null name.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Helpers
{
    // EndType enumeration with image.
    public class EndType
    {
        /// <summary>
        /// Numbering starts at 1, so the enum default 0 is not a member; the constructor clamps it.
        /// </summary>
        public enum EEndType
        {
            Hemispherical = 1,
            Elliptical,
            Torispherical
        }

        // End type list.
        private static ObservableCollection<EndType> _endTypeList;

        /// <summary>
        /// Built on first read in declaration order (Hemispherical, Elliptical, Torispherical) and
        /// reused afterwards, so later reads return the same collection and the same instances.
        /// </summary>
        public static ObservableCollection<EndType> EndTypeList
        {
            get
            {
                if (_endTypeList == null)
                {
                    _endTypeList = new ObservableCollection<EndType>();
                    foreach (EEndType type in Enum.GetValues(typeof(EEndType)))
                    {
                        _endTypeList.Add(new EndType(type));
                    }
                }

                return _endTypeList;
            }
        }

        // Get end type class from list.
        public static EndType GetEndTypeFromList(EEndType eEndTypeType)
        {
            // Linear search over the shared list; returns null for a value with no entry, such as
            // 0 or 4.
            foreach (EndType type in EndTypeList)
            {
                if (type.Value == eEndTypeType)
                {
                    return type;
                }
            }

            return null;
        }

        // EndType class constructor.
        public EndType(EEndType endType)
        {
            Value = endType;
            // Values below Hemispherical are raised to it, so new EndType(0) holds Hemispherical;
            // values above Torispherical are kept as given.
            if (Value < EEndType.Hemispherical)
            {
                Value = EEndType.Hemispherical;
            }            
        }

        // Endtype property.
        public EEndType Value { get; set; }

        // Image property.
        private static readonly BitmapImage BitmapHemispherical =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_HemisphericalEnd.png"));
        private static readonly BitmapImage BitmapElliptical =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_EllipticalEnd.png"));
        private static readonly BitmapImage BitmapTorispherical =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_TorisphericalEnd.png"));

        /// <summary>
        /// Picks one of the shared static bitmaps, loaded from pack URIs in this plugin's assembly
        /// when the type is first initialized; null for a value outside the enum.
        /// </summary>
        public BitmapImage Image
        {
            get
            {
                switch (Value)
                {
                    case EEndType.Hemispherical:
                        return BitmapHemispherical;
                    case EEndType.Elliptical:
                        return BitmapElliptical;
                    case EEndType.Torispherical:
                        return BitmapTorispherical;
                }

                return null;
            }
        }

        private static readonly BitmapImage BitmapHemisphericalDim =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_HemisphericalEndDim.png"));
        private static readonly BitmapImage BitmapEllipticalDim =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_EllipticalEndDim.png"));
        private static readonly BitmapImage BitmapTorisphericalDim =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_TorisphericalEndDim.png"));

        /// <summary>
        /// Same mapping as Image, but to the files with the Dim suffix.
        /// </summary>
        public BitmapImage ImageDimension
        {
            get
            {
                switch (Value)
                {
                    case EEndType.Hemispherical:
                        return BitmapHemisphericalDim;
                    case EEndType.Elliptical:
                        return BitmapEllipticalDim;
                    case EEndType.Torispherical:
                        return BitmapTorisphericalDim;
                }

                return null;
            }
        }

        // Endtype name.
        public string Name
        {
            get
            {
                // Names come from the localized resource strings, so the text follows the resource
                // culture; null for an unknown value.
                switch (Value)
                {
                    case EEndType.Hemispherical:
                        return Resources.TX_EndType_Hemispherical;
                    case EEndType.Elliptical:
                        return Resources.TX_EndType_Elliptical;
                    case EEndType.Torispherical:
                        return Resources.TX_EndType_Torispherical;
                }

                return null;
            }
        }
    }
}
