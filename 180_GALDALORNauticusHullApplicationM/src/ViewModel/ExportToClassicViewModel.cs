/*
 * Lists the existing vessels in the classic vessel folder and passes save and viewer requests on
 * to ExportToClassic. The constructor fills VesselCollection once. BeforeSaveMessage checks a
 * vessel id against that list, so a caller can show its overwrite warning before calling
 * SaveToClassic.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using log4net;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CSA_Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    public class ExportToClassicViewModel : Observable
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private string _vesselDir;
        public string VesselDir
        {
            get => _vesselDir;

            set
            {
                if (value != _vesselDir)
                {
                    _vesselDir = value;
                    RaisePropertyChanged("VesselDir");
                }
            }
        }

        private ObservableCollection<string> _vesselCollection;
        public ObservableCollection<string> VesselCollection
        {
            get => _vesselCollection;
            set { _vesselCollection = value; RaisePropertyChanged("VesselCollection"); }
        }

        public ExportToClassicViewModel()
        {
            ObservableCollection<string> vesselCollection = new ObservableCollection<string>();
            try
            {
                // Any exception in this block, including one from finding the folder, is
                // swallowed. VesselDir may then stay null, and the list keeps whatever names were
                // added before the failure.
                VesselDir = ExportToClassic.ClassicVesselFolder();
                DirectoryInfo vesselRoot = new DirectoryInfo(VesselDir);
                if (vesselRoot.Exists)
                {
                    foreach (DirectoryInfo r in vesselRoot.GetDirectories())
                    {
                        // A subfolder counts as a vessel only if it holds a CSIS folder; e.g. with
                        // Ship1/CSIS and a bare Ship2, only "Ship1" is listed.
                        if (r.GetDirectories("CSIS").FirstOrDefault() != null)
                            vesselCollection.Add(r.Name);
                    }
                }
            }
            catch
            {  //Ignore   
            }
            // Assigned after the try, so VesselCollection is never null after construction, even
            // when reading the folder fails.
            VesselCollection = vesselCollection;
        }

        /// <summary>
        /// An empty result means no overwrite warning is needed. The match ignores case, as the
        /// file system does.
        /// </summary>
        public string BeforeSaveMessage(string vesselId)
        {
            string message = "";
            // Example: with "Ship1" listed, "SHIP1" returns the overwrite question.
            if (VesselCollection.Contains(vesselId, System.StringComparer.OrdinalIgnoreCase))
                message = "Vessel '" + vesselId + "' already exist.\nDo you want to overwrite?";
            return message;
        }

        public void SaveToClassic(string vesselId)
        {
            // Nothing here checks for an existing vessel; BeforeSaveMessage has to be called first
            // if a warning is wanted.
            ExportToClassic.SaveToClassic(vesselId, null, null);
        }

        public void ShowClassicModelViewer()
       {
           ExportToClassic.ShowInViewer();
       }
    }
}
