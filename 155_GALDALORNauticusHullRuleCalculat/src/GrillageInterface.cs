using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator
{
    /// <summary>
    /// The rule calculator's entry for 3D-Beam (BeamGrillageLoads): opens a vessel's ship data, exports its frame table, and
    /// loads a beam model to calculate and export its rule loads.
    /// </summary>
    public class GrillageInterface
    {
        private CsisFrameTable _frameTable;
        private Ship _ship;
        private RV5GrillagePSM _grillage;
        private PressCalcDS _dataSet;
        private readonly MessageLog _messages = new MessageLog();

        /// <summary>
        /// Only the frame table is read by OpenShip.
        /// </summary>
        public bool FrameTableOnly { get; set; }

        /// <summary>
        /// shipDataDir holds the CSIS folder of the vessel (its parent folder, or a TempModel folder); the vessel is opened from
        /// there (registered as the special folder of a vessel named as the folder), or only its frame table.
        /// </summary>
        public void OpenShip(string shipDataDir)
        {
            string vesselId = new DirectoryInfo(shipDataDir).Name;
            if (FrameTableOnly)
            {
                _frameTable = new CsisFrameTable(vesselId);
                using (var stream = File.OpenRead(Path.Combine(shipDataDir, "CSIS", CsisFrameTable.DefaultFileName)))
                    _frameTable.ReadStream(stream);
                return;
            }
            HullPath.SpecialVesselFolder_Add(vesselId, shipDataDir);
            _ship = new Ship(vesselId);
            _frameTable = _ship.CsisShip.FrameTable;
        }

        public void ExportFrameTable(string fileName)
        {
            if (_frameTable == null)
                throw new InvalidOperationException("No ship is open.");
            _frameTable.WriteFile(Path.GetFullPath(fileName));
        }

        /// <summary>
        /// Reads the 3D-Beam model: one grillage PSM calculation per load beam, at the position code pos1 where a beam names none,
        /// stiffened transversely or longitudinally as the model (else isTrvStiff) says.
        /// </summary>
        public void Load3DBeamModel(string beamFile, int pos1, bool isTrvStiff)
        {
            if (_ship == null)
                throw new InvalidOperationException("No ship is open.");
            _grillage = new RV5GrillagePSM { Ship = _ship.CsisShip };
            _dataSet = new PressCalcDS();
            // row 0 holds the beam model, row 1 the 3D-Beam response
            _dataSet.InputXMLGrillagePSM.Rows.Add(_dataSet.InputXMLGrillagePSM.NewRow());
            _dataSet.InputXMLGrillagePSM.Rows.Add(_dataSet.InputXMLGrillagePSM.NewRow());
            OrientationStiffeners stiffening = isTrvStiff ? OrientationStiffeners.Transverse : OrientationStiffeners.Longitudinal;
            if (!_grillage.Import3DBeamXml(beamFile, (MEnumLevel1)pos1, _dataSet, _ship, ref stiffening, _messages))
                throw new InvalidDataException("Can't read the beam model '" + beamFile + "'.");
        }

        /// <summary>The prescriptive loads of every beam, for all design load sets of the longitudinal members in the model.</summary>
        public void Calculate()
        {
            if (_dataSet == null)
                throw new InvalidOperationException("No beam model is loaded.");
            // the design load sets come from the RV5 rules of the vessel's edition (201701 when it names none)
            int ruleEdition = _ship.ApplicableRules.RuleEdition < 1 ? 201701 : _ship.ApplicableRules.RuleEdition;
            _grillage = new RV5GrillagePSM(RV5RuleCalc.MakeRuleClient(ruleEdition)) { Ship = _ship.CsisShip };
            _grillage.FindAndStoreAllDesignLoadSetInUseForLongitudinalMembers(_dataSet.GrillagePSM
                .Where(row => !row.IsmPositionLev1Null()).Select(row => (MEnumLevel1)row.mPositionLev1).Distinct().ToList());
            foreach (DataRow row in _dataSet.GrillagePSM.Select())
                _grillage.Execute(row, _messages);
        }

        /// <summary>
        /// Writes the beam model with a load case for every design load set and load case that has results, and the messages
        /// of the calculation.
        /// </summary>
        public void ExportLoads(string fileName)
        {
            if (_dataSet == null)
                throw new InvalidOperationException("No beam model is loaded.");
            var loadCases = new List<KeyValuePair<CSRHLoadCaseEnum, string>>();
            var lcTable = new DataTable("LoadCases");
            lcTable.Columns.Add("mSelected", typeof(bool));
            lcTable.Columns.Add("mDesignLoadSet", typeof(string));
            lcTable.Columns.Add("mLoadCase", typeof(string));
            foreach (PressCalcDS.ResultsGrillagePSMRow result in _dataSet.ResultsGrillagePSM)
            {
                for (int n = 1; n <= PressCalcDS.ResultColumnCount; n++)
                {
                    if (result.IsNull(PressCalcDS.ResultColumnName(n)))
                        continue;
                    // the value columns stand in the order of the load cases (HSM-1 = 1 ... static = 23)
                    var loadCase = (CSRHLoadCaseEnum)n;
                    string label = loadCase.ToString().Replace('_', '-');
                    if (!loadCases.Any(pair => pair.Key == loadCase))
                        loadCases.Add(new KeyValuePair<CSRHLoadCaseEnum, string>(loadCase, label));
                    if (lcTable.Select("mDesignLoadSet = '" + result.mCondition.Replace("'", "''") + "' AND mLoadCase = '" + label + "'").Length == 0)
                        lcTable.Rows.Add(true, result.mCondition, label);
                }
            }
            if (!_grillage.Export3DBeamXML(Path.GetFullPath(fileName), lcTable, _dataSet, loadCases,
                    _messages.Select(message => message.Text).ToList()))
                throw new IOException("Can't write the loads to '" + fileName + "'.");
        }
    }
}
