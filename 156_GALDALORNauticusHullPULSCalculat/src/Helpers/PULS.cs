/*
 * Describes the two PULS panel kinds and keeps one shared, lazily built collection of them for
 * binding, each with a display name and a preview image. The PULSList getter fills the collection
 * on first use with one PULS per EPULSType member. GetPULSFromList searches that same collection,
 * so lookups return the listed instances rather than new ones. The images are static bitmaps
 * loaded once from resources packed into the plugin assembly.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULS
    {
        /// <summary>
        /// Members start at 1, so the default value 0 is not a member; the constructor lifts it to
        /// Unstiffened.
        /// </summary>
        public enum EPULSType
        {
            Unstiffened = 1,
            Stiffened = 2
        }

        private static ObservableCollection<PULS> _pulsList = null;
        
        public static ObservableCollection<PULS> PULSList
        {
            get
            {
                if (_pulsList == null)
                {
                    _pulsList = new ObservableCollection<PULS>();
                    var values = Enum.GetValues(typeof(EPULSType));

                    foreach (EPULSType entry in values)
                    {
                        _pulsList.Add(new PULS(entry));
                    }
               
                }
                return _pulsList;
            }

        }
        
        /// <summary>
        /// Linear search over the shared list. That list holds one entry per member, so a null
        /// result comes only from a value outside EPULSType.
        /// </summary>
        public static PULS GetPULSFromList(EPULSType ePULSType)
        {
            foreach (var pulsItem in PULSList)
            {
                if (pulsItem.PULSType == ePULSType)
                {
                    return pulsItem;
                }
            }
            return null;
        }

        static public readonly System.Windows.Media.Imaging.BitmapImage BitmapUnstiffenedPanel = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.PULSCalculationsPlugin;component/Resources/Images/UnstiffenedPanel.png"));
        static public readonly System.Windows.Media.Imaging.BitmapImage BitmapStiffenedPanel = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.PULSCalculationsPlugin;component/Resources/Images/StiffenedPanel.png"));
        static public readonly System.Windows.Media.Imaging.BitmapImage BitmapPulsModelImperfections = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.PULSCalculationsPlugin;component/Resources/Images/PulsModelImperfections.png"));

        public PULS(EPULSType panelType)
        {
            PULSType = panelType;
            // Values below 1, such as 0 or -3, become Unstiffened. Values above Stiffened, such as
            // 3, are kept and give a null Image and the Name "unknown".
            if (PULSType < EPULSType.Unstiffened)
            {
                PULSType = EPULSType.Unstiffened;
            }
        }
        
        public EPULSType PULSType { get; set; }
        
        public System.Windows.Media.Imaging.BitmapImage Image
        {
            get
            {
                switch (PULSType)
                {
                    case EPULSType.Unstiffened:
                        return BitmapUnstiffenedPanel;
                    case EPULSType.Stiffened:
                        return BitmapStiffenedPanel;
                    default:
                        return null;
                }
            }
        }
        
        public string Name
        {
            get
            {
                switch (PULSType)
                {
                    case EPULSType.Unstiffened:
                        return "unstiffened panel";
                    case EPULSType.Stiffened:
                        return "stiffened panel";
                    default:
                        return "unknown";
                }
            }
        }
    }
}
