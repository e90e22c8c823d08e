/*
 * Holds the parsed settings and gathers progress and error messages in a StringBuilder exposed as
 * Text, raising change notifications for the window's bindings. Run finds the ship data directory
 * from the parent model file's path, then uses GrillageInterface either to export the frame table
 * alone or to load the beam model, calculate loads and export them. Errors while locating the data
 * set HaveErrors. Exceptions from the GrillageInterface calls reach the caller, where App handles
 * them.
 */
using GALDALOR.Nauticus.Hull.RuleCalculator;
using GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel;
using log4net;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace GALDALOR.Nauticus.Hull.BeamGrillageLoads
{
    public class MainViewModel : ViewModelBase
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private GrillageInterface _gr;
        private bool _haveErrors;

        public string VesselId { get; set; }

        public string BeamFile { get; set; }

        public string OutFile { get; set; }

        public string MyFile { get; set; }

        public string FrameTableFile { get; set; }

        public bool IsTrvStiff { get; set; }

        public int Pos1 { get; set; }

        private StringBuilder _sb = new StringBuilder();

        public MainViewModel()
        {
            IsTrvStiff = false;
            // Pos1 is 151 unless /P overrides it.
            Pos1 = 151;
        }

        public string Text
        {
            // Rebuilt from the buffer on each read. App uses its length as its error signal.
            get { return _sb.ToString(); }
        }

        public void WriteLine(string txt)
        {
            _sb.AppendLine(txt);
            OnPropertyChanged("Text");
        }

        public void ClearText()
        {
            _sb.Clear();
            OnPropertyChanged("Text");
        }

        public void Run()
        {
            string shipDataFile = null;
            try
            {
                // Get path to model directory
                var dirName = Path.GetDirectoryName(MyFile);
                // A search happens only when the directory path contains the vessel id followed by
                // a backslash, as in "...\V1\TempModel". Otherwise shipDataFile stays null and the
                // check below reports that the ship data is missing.
                if (dirName.Contains(VesselId + "\\"))
                {
                    var coreDir = new DirectoryInfo(dirName);
                    // A directory named TempModel is used as it is. Otherwise the parent of the
                    // first CSIS directory found anywhere below it is used.
                    if (coreDir.Name == "TempModel")
                        shipDataFile = coreDir.FullName;
                    else
                    {
                        DirectoryInfo[] csisDir = coreDir.GetDirectories("CSIS", SearchOption.AllDirectories);
                        if (csisDir.Length > 0 && csisDir[0].Parent != null)
                            shipDataFile = csisDir[0].Parent.FullName;
                    }
                }
            }
            catch (Exception e)
            {
                WriteLine(e.ToString());

                Log.Error("Error in BeamGrillageLoads", e);
                HaveErrors = true;
                return;
            }

            if (string.IsNullOrWhiteSpace(shipDataFile))
            {
                WriteLine("Unable to find ship data.");
                Log.Error("Unable to find ship data.");
                HaveErrors = true;
                return;
            }

            WriteLine("Make grillage interface.");
            Log.Info("Make grillage interface.");
            _gr = new GrillageInterface();
            WriteLine("Getting ship data.");
            Log.Info("Getting ship data.");
            // FrameTableOnly is set from FrameTableFile before OpenShip is called.
            _gr.FrameTableOnly = !string.IsNullOrWhiteSpace(FrameTableFile);

            _gr.OpenShip(shipDataFile);

            // In frame-table mode the run ends after the export, so BeamFile and OutFile are never
            // used.
            if (!string.IsNullOrWhiteSpace(FrameTableFile))
            {
                WriteLine("Export frame table.");
                Log.Info("Export frame table.");
                _gr.ExportFrameTable(FrameTableFile);
                WriteLine("Done.");
                return;
            }

            WriteLine("Loading beam model '" + BeamFile + "'.");
            Log.Info("Loading beam model '" + BeamFile + "'.");
            // Pos1 and IsTrvStiff come from the /P and /T options.
            _gr.Load3DBeamModel(BeamFile, Pos1, IsTrvStiff);
            WriteLine("Calculate loads.");
            Log.Info("Calculate loads.");
            _gr.Calculate();
            WriteLine("Export results.");
            Log.Info("Export results.");
            _gr.ExportLoads(OutFile);

            WriteLine("Done.");
        }

        public bool HaveErrors
        {
            get { return _haveErrors; }
            // The setter is internal, so only this assembly can set the flag. Each set raises a
            // notification, even when the value is unchanged.
            internal set
            {
                _haveErrors = value;
                OnPropertyChanged("HaveErrors");
            }
        }
    }
}
