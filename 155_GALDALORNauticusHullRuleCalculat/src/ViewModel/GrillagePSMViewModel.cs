using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
    /// <summary>
    /// The grillage PSM tab (CalcGrillagePSM) over the GrillagePSM table: a 3D-Beam model read in as one row per load beam, the
    /// rule loads of its beams calculated and written back into the model for 3D-Beam, and 3D-Beam's response read in.
    /// </summary>
    public class GrillagePSMViewModel : CalculationsViewModel
    {
        private readonly MessageLog _messages = new MessageLog();
        private bool _refreshNeeded;

        public GrillagePSMViewModel(MainViewModel mainViewModel)
            : base(mainViewModel, new RV5GrillagePSM(mainViewModel.RuleClient) { Ship = mainViewModel.Ship })
        {
            // row 0 holds the beam model, row 1 the 3D-Beam response
            var input = mainViewModel.Dataset.InputXMLGrillagePSM;
            while (input.Rows.Count < 2)
                input.Rows.Add(input.NewRow());
            input.AcceptChanges(); // empty rows are no edit of the file
        }

        private RV5GrillagePSM Grillage => (RV5GrillagePSM)CalcBase;

        private PressCalcDS Dataset => _mainViewModel.Dataset;

        /// <summary>The position codes a beam runs from and to (the key is the code).</summary>
        public static List<KeyValuePair<int, string>> EnumLevel1Data { get; } = MainViewModel.EnumList<MEnumLevel1>();

        /// <summary>The compartment types a beam's tank can be (the key is the type's number).</summary>
        public static List<KeyValuePair<int, string>> MEnumTankTypeData { get; } = MainViewModel.EnumList<CSRCompartmentTypeEnum>();

        public List<KeyValuePair<string, ViewCase>> GrillageResultViewData { get; } = new List<KeyValuePair<string, ViewCase>>
            { new KeyValuePair<string, ViewCase>("Loads", ViewCase.Loads), new KeyValuePair<string, ViewCase>("Results", ViewCase.Results) };

        public List<KeyValuePair<string, CSRHLoadCaseEnum>> MEnumLoadCaseData { get; } =
            Enumerable.Range(1, PressCalcDS.ResultColumnCount).Select(n => (CSRHLoadCaseEnum)n)
                .Select(lc => new KeyValuePair<string, CSRHLoadCaseEnum>(lc.ToString().Replace('_', '-'), lc)).ToList();

        public List<KeyValuePair<string, ResultPos>> GrillageResultPosData { get; } = Enum.GetValues(typeof(ResultPos)).Cast<ResultPos>()
            .Select(p => new KeyValuePair<string, ResultPos>(p.ToString(), p)).ToList();

        private ViewCase _selectedGridView = ViewCase.Loads;
        private string _selectedLoadSet;
        private CSRHLoadCaseEnum _selectedLoadCase = CSRHLoadCaseEnum.HSM_1;
        private string _selectedResultCaseID;
        private ResultPos _selectedResultPos = ResultPos.Start;

        // each choice of the result view fills the beams' result view columns (mTemp...) anew
        public ViewCase SelectedGridView { get => _selectedGridView; set { _selectedGridView = value; UpdateSelected(); } }
        public string SelectedLoadSet { get => _selectedLoadSet; set { _selectedLoadSet = value; UpdateSelected(); } }
        public CSRHLoadCaseEnum SelectedLoadCase { get => _selectedLoadCase; set { _selectedLoadCase = value; UpdateSelected(); } }
        public string SelectedResultCaseID { get => _selectedResultCaseID; set { _selectedResultCaseID = value; UpdateSelected(); } }
        public ResultPos SelectedResultPos { get => _selectedResultPos; set { _selectedResultPos = value; UpdateSelected(); } }

        /// <summary>
        /// The result view: the loads of the selected design load set and load case, or 3D-Beam's response case checked at the
        /// selected position, in the beams' result view columns, which the program keeps on the table while a file is open.
        /// </summary>
        private void UpdateSelected()
        {
            Grillage.UpdateSelected(SelectedGridView, SelectedLoadSet, SelectedLoadCase, SelectedResultCaseID, SelectedResultPos, Dataset, out _);
            OnPropertyChanged("Calculations");
        }

        /// <summary>Set by the grid after an edit or paste: the rows are shown anew.</summary>
        public bool RefreshNeeded
        {
            get { return _refreshNeeded; }
            set
            {
                _refreshNeeded = value;
                if (value)
                    OnPropertyChanged("Calculations");
            }
        }

        /// <summary>Set while the grid commits an edited row itself.</summary>
        public bool IsManualEditCommit { get; set; }

        /// <summary>All the vessel's compartments (the results grid names each beam's).</summary>
        public List<CompInfo> CompInfoList => GetCompartments(null);

        public string VesselId => _mainViewModel.VesselId;

        public List<KeyValuePair<int, string>> PosLev1List => _mainViewModel.PosLev1List;

        public List<KeyValuePair<OrientationStiffeners, string>> StiffeningList { get; } = new List<KeyValuePair<OrientationStiffeners, string>>
        {
            new KeyValuePair<OrientationStiffeners, string>(OrientationStiffeners.Transverse, "Transverse"),
            new KeyValuePair<OrientationStiffeners, string>(OrientationStiffeners.Longitudinal, "Longitudinal")
        };

        /// <summary>The stiffening of the beam model read in last (longitudinal when none is).</summary>
        public OrientationStiffeners Stiffening
        {
            get
            {
                var row = (PressCalcDS.InputXMLGrillagePSMRow)Dataset.InputXMLGrillagePSM.Rows[0];
                return row.IsmStiffeningNull() || row.mStiffening == 0 ? OrientationStiffeners.Longitudinal : (OrientationStiffeners)row.mStiffening;
            }
        }

        /// <summary>Reads a 3D-Beam model: its rows replace the table's (a beam naming no position gets the given one).</summary>
        public bool Import3DBeamXML(string fileName, MEnumLevel1 position, OrientationStiffeners stiffening, MessageLog messages)
        {
            bool read = Grillage.Import3DBeamXml(fileName, position, Dataset, _mainViewModel.ShipHM, ref stiffening, messages ?? _messages);
            OnPropertyChanged("Calculations");
            return read;
        }

        /// <summary>
        /// Calculates the rule loads of every beam and lists the design load sets and load cases they have, all selected, for the
        /// export (columns mSelected, mDesignLoadSet, mLoadCase).
        /// </summary>
        public DataTable CreateTemporaryDataTableForLCData()
        {
            Grillage.FindAndStoreAllDesignLoadSetInUseForLongitudinalMembers(Dataset.GrillagePSM
                .Where(row => row.RowState != DataRowState.Deleted && !row.IsmPositionLev1Null()).Select(row => (MEnumLevel1)row.mPositionLev1).Distinct().ToList());
            foreach (DataRow row in Dataset.GrillagePSM.Select())
                Grillage.Execute(row, _messages);

            var lcTable = new DataTable("LoadCases");
            lcTable.Columns.Add("mSelected", typeof(bool));
            lcTable.Columns.Add("mDesignLoadSet", typeof(string));
            lcTable.Columns.Add("mLoadCase", typeof(string));
            foreach (PressCalcDS.ResultsGrillagePSMRow result in Dataset.ResultsGrillagePSM.Select())
                for (int n = 1; n <= PressCalcDS.ResultColumnCount; n++)
                {
                    string label = ((CSRHLoadCaseEnum)n).ToString().Replace('_', '-');
                    if (!result.IsNull(PressCalcDS.ResultColumnName(n)) &&
                        lcTable.Select("mDesignLoadSet = '" + result.mCondition.Replace("'", "''") + "' AND mLoadCase = '" + label + "'").Length == 0)
                        lcTable.Rows.Add(true, result.mCondition, label);
                }
            return lcTable;
        }

        /// <summary>Writes the beam model with the loads of the selected design load sets and load cases, and the calculation's messages.</summary>
        public bool Export3DBeamXML(string fileName, DataTable lcTable, MessageLog messages)
        {
            var loadCases = lcTable.Select("mSelected = true").Select(r => (string)r["mLoadCase"]).Distinct()
                .Select(label => new KeyValuePair<CSRHLoadCaseEnum, string>((CSRHLoadCaseEnum)PressCalcDS.ResultColumnOf(label), label)).ToList();
            return Grillage.Export3DBeamXML(fileName, lcTable, Dataset, loadCases, (messages ?? _messages).Select(m => m.Text).ToList());
        }

        /// <summary>Reads 3D-Beam's response (the bending stresses) to the exported model.</summary>
        public bool Import3DBeamResponseXML(string fileName)
        {
            return Grillage.Import3DBeamResponseXML(fileName, Dataset);
        }

        /// <summary>The design load sets the beams have results for.</summary>
        public List<string> GetDesignLoadSets()
        {
            return Dataset.ResultsGrillagePSM.Select().Cast<PressCalcDS.ResultsGrillagePSMRow>()
                .Where(r => !r.IsmConditionNull()).Select(r => r.mCondition).Distinct().ToList();
        }

        /// <summary>The response cases of the 3D-Beam response read in.</summary>
        public List<string> GetResultCases()
        {
            return Grillage.GetResultCases(Dataset);
        }

        /// <summary>Opens the panel buckling tool for a beam (the tool opens the vessel).</summary>
        public void OpenPanelBucklingTool(DataRow row)
        {
            var commands = _mainViewModel.CommandsViewModel;
            if (commands != null && commands.CanOpenSinglePanelBuckling(row))
                commands.OpenSinglePanelBuckling(row);
        }
    }
}
