/*
 * Represents each C-type tank layout (single-shell cylindrical, bi-lobe, conical and double-shell)
 * as a bindable object carrying a localized name and a pair of images. The static TankTypeList is
 * created on first access with one entry per enum member. GetTankTypeFromList searches that list,
 * so callers that look up a value receive the shared instance rather than a fresh one. Image,
 * ImageDimension and Name each switch on Value and fall back to null for a value outside the enum.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Helpers
{
    // TankType enumeration with image.
    public class TankType
    {
        /// <summary>
        /// Members start at 1; the enum default 0 is not a member and is clamped by the
        /// constructor.
        /// </summary>
        public enum ETankType
        {
            SingleShellCylindrical = 1,
            SingleShellBiLobe,
            SingleShellConical,
            DoubleShell
        }

        // Tank type list.
        private static ObservableCollection<TankType> _tankTypeList;

        /// <summary>
        /// The first read fills the collection in declaration order, four entries from
        /// SingleShellCylindrical to DoubleShell, and every later read returns that same
        /// collection; there is no reset, so changes made to it persist for the process.
        /// </summary>
        public static ObservableCollection<TankType> TankTypeList
        {
            get
            {
                if (_tankTypeList == null)
                {
                    _tankTypeList = new ObservableCollection<TankType>();
                    foreach (ETankType type in Enum.GetValues(typeof(ETankType)))
                    {
                        _tankTypeList.Add(new TankType(type));
                    }
                }

                return _tankTypeList;
            }
        }

        // Get tank type class from list.
        public static TankType GetTankTypeFromList(ETankType eTankTypeType)
        {
            // Returns the first list entry whose Value matches, or null for values the list never
            // contains, such as 0 or 5.
            foreach (TankType type in TankTypeList)
            {
                if (type.Value == eTankTypeType)
                {
                    return type;
                }
            }

            return null;
        }

        // TankType class constructor.
        public TankType(ETankType tankType)
        {
            Value = tankType;
            // Only the lower bound is enforced: new TankType(0) stores SingleShellCylindrical,
            // while new TankType((ETankType)9) keeps 9, and its images and name then resolve to
            // null.
            if (Value < ETankType.SingleShellCylindrical)
            {
                Value = ETankType.SingleShellCylindrical;
            }            
        }

        // Tank type property.
        public ETankType Value { get; set; }

        // Image property.
        private static readonly BitmapImage BitmapSingleShellCylindrical =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_SingleShellCylindrical.png"));
        private static readonly BitmapImage BitmapSingleShellBiLobe =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_SingleShellBiLobe.png"));
        private static readonly BitmapImage BitmapSingleShellConical =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_SingleShellConical.png"));
        private static readonly BitmapImage BitmapDoubleShell =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_DoubleShell.png"));

        /// <summary>
        /// Returns the shared static bitmap for Value; the four images are loaded once, from pack
        /// URIs into this plugin's assembly resources, during type initialization.
        /// </summary>
        public BitmapImage Image
        {
            get
            {
                switch (Value)
                {
                    case ETankType.SingleShellCylindrical:
                        return BitmapSingleShellCylindrical;
                    case ETankType.SingleShellBiLobe:
                        return BitmapSingleShellBiLobe;
                    case ETankType.SingleShellConical:
                        return BitmapSingleShellConical;
                    case ETankType.DoubleShell:
                        return BitmapDoubleShell;
                }

                return null;
            }
        }

        private static readonly BitmapImage BitmapSingleShellCylindricalDim =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_SingleShellCylindricalDim.png"));
        private static readonly BitmapImage BitmapSingleShellBiLobeDim =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_SingleShellBiLobeDim.png"));
        private static readonly BitmapImage BitmapSingleShellConicalDim =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_SingleShellConicalDim.png"));
        private static readonly BitmapImage BitmapDoubleShellDim =
            new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin;component/Resources/Images/CTypeTank_DoubleShellDim.png"));

        public BitmapImage ImageDimension
        {
            get
            {
            // Selects the Dim-suffixed image for the same four cases, null otherwise.
            switch (Value)
                {
                    case ETankType.SingleShellCylindrical:
                        return BitmapSingleShellCylindricalDim;
                    case ETankType.SingleShellBiLobe:
                        return BitmapSingleShellBiLobeDim;
                    case ETankType.SingleShellConical:
                        return BitmapSingleShellConicalDim;
                    case ETankType.DoubleShell:
                        return BitmapDoubleShellDim;
                }

                return null;
            }
        }

        // Tank type name.
        public string Name
        {
            get
            {
                // Display text comes from localized resources, one string per enum member.
                switch (Value)
                {
                    case ETankType.SingleShellCylindrical:
                        return Resources.TX_TankType_SingleShellCylindrical;
                    case ETankType.SingleShellBiLobe:
                        return Resources.TX_TankType_SingleShellBiLobe;
                    case ETankType.SingleShellConical:
                        return Resources.TX_TankType_SingleShellConical;
                    case ETankType.DoubleShell:
                        return Resources.TX_TankType_DoubleShell;
                }

                return null;
            }
        }
    }
}
