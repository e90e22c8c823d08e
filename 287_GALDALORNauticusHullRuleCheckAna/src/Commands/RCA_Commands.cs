using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Special;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Commands
{
    /// <summary>
    /// The commands of the rule check analyses, shared by the ribbon and the edit view: the list
    /// of analyses that can be added (read from <see cref="AnalysesListFile"/>), and adding,
    /// opening and deleting the analyses of the workspace.
    /// </summary>
    public class RCA_Commands : INotifyPropertyChanged
    {
        /// <summary>
        /// The list of analyses: an XML list of <see cref="Analysis"/> (root
        /// ArrayOfAnalysis). Sources are resolved by <see cref="HullPath.GetRealPath"/>;
        /// relative ones lie below the installation folder.
        /// </summary>
        public static string AnalysesListFile { get; set; } = Path.Combine(HullPath.InstallDir(), "Data", "RuleCheckAnalyses.xml");

        /// <summary>
        /// Gives the ship record the analyses are checked against: by default the one the ship
        /// data of the current workspace holds.
        /// </summary>
        public static Func<CsisShipData> CurrentShipRecord { get; set; } = () => ShipData.Plugin.Model.ShipData.CurrentInstance()?.CsisShipData;

        public RCA_Commands()
        {
            NewAnalysisCommand = new RelayCommand(p => NewAnalysis(p as Analysis), p => CanNewAnalysis(p as Analysis));
            OpenAnalysisCommand = new RelayCommand(p => OpenAnalysis(p as SingleAnalysis), p => p is SingleAnalysis);
            DeleteAnalysisCommand = new RelayCommand(p => DeleteAnalysis(p as SingleAnalysis), p => p is SingleAnalysis);
            Analyses = new ObservableCollection<Analysis>();
            LoadAnalyses(AnalysesListFile);
        }

        /// <summary>The analyses of the list.</summary>
        public ObservableCollection<Analysis> Analyses { get; }

        /// <summary>Adds the given analysis of the list to the workspace (parameter: Analysis).</summary>
        public RelayCommand NewAnalysisCommand { get; }

        /// <summary>Opens an analysis of the workspace (parameter: SingleAnalysis).</summary>
        public RelayCommand OpenAnalysisCommand { get; }

        /// <summary>Removes an analysis of the workspace and its file (parameter: SingleAnalysis).</summary>
        public RelayCommand DeleteAnalysisCommand { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the list of analyses from the file; a missing or unreadable file leaves the list
        /// empty.
        /// </summary>
        public void LoadAnalyses(string file)
        {
            Analyses.Clear();
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return;
            }
            try
            {
                using (var stream = File.OpenRead(file))
                {
                    foreach (var analysis in ReadAnalyses(stream))
                    {
                        Analyses.Add(analysis);
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Error("Fail to read the list of rule check analyses " + file + ".", MethodBase.GetCurrentMethod(), e, true, false);
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Analyses)));
        }

        public static List<Analysis> ReadAnalyses(Stream stream)
        {
            return (List<Analysis>)new XmlSerializer(typeof(List<Analysis>)).Deserialize(stream);
        }

        public static void WriteAnalyses(Stream stream, IEnumerable<Analysis> analyses)
        {
            new XmlSerializer(typeof(List<Analysis>)).Serialize(stream, analyses.ToList());
        }

        #region Ship info

        /// <summary>
        /// The ship type code, rule version and Lpp of the ship of the current workspace; an empty
        /// code, 0 and 0 without ship data.
        /// </summary>
        public static void GetShipInfo(out string shipType, out int ruleVersion, out double lpp)
        {
            GetShipInfo(CurrentShipRecord(), out shipType, out ruleVersion, out lpp);
        }

        /// <summary>
        /// The ship type code, rule version and Lpp of the given ship. The code starts with the
        /// rules that apply: RV5 (MELVENIX rules, followed by the ship type, e.g.
        /// RV5_ContainerShip), CSR_Tank, CSR_Bulk, CSR_H, MOU (offshore units), HSLC, RUNAV,
        /// RUYACHT or DNV (the older ship rules). The rule version is the ship's rule edition.
        /// </summary>
        public static void GetShipInfo(CsisShipData ship, out string shipType, out int ruleVersion, out double lpp)
        {
            shipType = string.Empty;
            ruleVersion = 0;
            lpp = 0;
            if (ship == null)
            {
                return;
            }
            var principle = ship.CVesselPrincipleDataAttr;
            lpp = principle.IsmLppNull() ? 0 : principle.mLpp;
            ruleVersion = ship.RuleEdition;
            shipType = ShipTypeCode(ship);
        }

        private static string ShipTypeCode(CsisShipData ship)
        {
            if (ship.IsGALRETO())
            {
                var notations = ship.CVesselClassNotationsAttr;
                return notations.IsmShipTypeNotationNull()
                    ? "RV5"
                    : "RV5_" + (ShipTypeNotationsRV5.Types)notations.mShipTypeNotation;
            }
            if (ship.IsCSRTank()) return "CSR_Tank";
            if (ship.IsCSRBulk()) return "CSR_Bulk";
            if (ship.IsCSR_H()) return "CSR_H";
            if (ship.IsOBBEBEX_Offshore()) return "MOU";
            if (ship.IsOBBEBEX_HSLC()) return "HSLC";
            if (ship.IsOBBEBEX_RUNAV()) return "RUNAV";
            if (ship.IsOBBEBEX_RUYACHT()) return "RUYACHT";
            return "DNV";
        }

        /// <summary>
        /// Whether the analysis applies to a ship: its ship types (codes separated by comma or
        /// semicolon; a ship applies when its code starts with one of them), its length range and
        /// its rule version range. An empty ship type list and zero limits apply to every ship.
        /// </summary>
        public static bool AppliesTo(Analysis analysis, string shipType, int ruleVersion, double lpp)
        {
            if (analysis == null)
            {
                return false;
            }
            if (!string.IsNullOrWhiteSpace(analysis.ShipType))
            {
                var codes = analysis.ShipType.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(c => c.Trim()).Where(c => c.Length > 0);
                if (!codes.Any(c => (shipType ?? string.Empty).StartsWith(c, StringComparison.OrdinalIgnoreCase)))
                {
                    return false;
                }
            }
            if (analysis.MinShipLength > 0 && lpp < analysis.MinShipLength) return false;
            if (analysis.MaxShipLength > 0 && lpp > analysis.MaxShipLength) return false;
            if (analysis.MinRuleVersion > 0 && ruleVersion < analysis.MinRuleVersion) return false;
            if (analysis.MaxRuleVersion > 0 && ruleVersion > analysis.MaxRuleVersion) return false;
            return true;
        }

        #endregion

        private static IWorkspaceService WorkspaceService => ServiceContainer.Current?.Resolve<IWorkspaceService>();

        private static PluginWorkspace Workspace => WorkspaceService?.CurrentWorkspace as PluginWorkspace;

        private static bool CanNewAnalysis(Analysis analysis)
        {
            if (analysis == null || Workspace == null)
            {
                return false;
            }
            GetShipInfo(out var shipType, out var ruleVersion, out var lpp);
            return AppliesTo(analysis, shipType, ruleVersion, lpp);
        }

        /// <summary>
        /// Adds the analysis to the check analyses of the workspace (made on the first one): its
        /// file is a copy of the analysis' source, or an empty file when there is none, and the
        /// panel buckling settings get the rule version of the ship.
        /// </summary>
        internal SingleAnalysis NewAnalysis(Analysis analysis)
        {
            var workspace = Workspace;
            if (analysis == null || workspace == null)
            {
                return null;
            }
            var undoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            undoService?.BeginUndoTransaction(string.Empty, null);
            try
            {
                var analyses = RuleCheckAnalyses.GetCurrentInstance();
                if (analyses == null)
                {
                    analyses = WorkspaceService.CreateConcept<RuleCheckAnalyses>(workspace, RuleCheckAnalyses.CategoryName);
                    workspace.Items.Add(analyses);
                }
                var single = analyses.Add(analysis);
                var folder = analyses.Folder;
                Directory.CreateDirectory(folder);
                var file = single.FullPath;
                var source = SourcePath(analysis.Source);
                if (source != null && File.Exists(source))
                {
                    File.Copy(source, file, true);
                }
                else
                {
                    File.Create(file).Dispose();
                }
                if (analysis.Type == AnalyseType.PanelBuckling)
                {
                    PanelBucklingStartUpSpecialities.AddRuleVersionToPanelBuckling(file, single);
                }
                undoService?.EndUndoTransaction();

                analyses.SelectedAnalysis = single;
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                eventAggregator?.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, workspace) { ChangeInfo = ChangeIncidents.WorkspaceIsDirty });
                eventAggregator?.Publish(new SelectionChanged { Sender = this, Selected = analyses, Item = analyses });
                Console.WriteLine($"Analysis \"{single.Name}\" added.");
                return single;
            }
            catch (Exception e)
            {
                undoService?.CancelUndoTransaction();
                LogService.Error("Fail to add analysis " + analysis.Name + ".", MethodBase.GetCurrentMethod(), e, true, false);
                return null;
            }
        }

        /// <summary>
        /// The file of a source of the list: variables (%Name%) replaced, a relative path taken
        /// below the installation folder; null for no source.
        /// </summary>
        internal static string SourcePath(string source)
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                return null;
            }
            var path = source.Contains("%") ? HullPath.GetRealPath(source) : source;
            path = path.Trim();
            return Path.IsPathRooted(path) ? path : Path.Combine(HullPath.InstallDir(), path);
        }

        private static void OpenAnalysis(SingleAnalysis analysis)
        {
            analysis?.Open();
        }

        private void DeleteAnalysis(SingleAnalysis analysis)
        {
            var analyses = analysis?.GetParent() as RuleCheckAnalyses;
            if (analyses == null)
            {
                return;
            }
            analyses.Remove(analysis);
            var workspace = Workspace;
            if (workspace != null)
            {
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                eventAggregator?.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, workspace) { ChangeInfo = ChangeIncidents.WorkspaceIsDirty });
                eventAggregator?.Publish(new SelectionChanged { Sender = this, Selected = analyses, Item = analyses });
            }
        }
    }
}
