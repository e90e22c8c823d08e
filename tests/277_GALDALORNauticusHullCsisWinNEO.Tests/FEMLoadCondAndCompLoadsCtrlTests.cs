using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO.Tests
{
    public class FEMLoadCondAndCompLoadsCtrlTests
    {
        /// <summary>
        /// The FE editor without entering it: entering reads the rule still-water curves, which need the rule base files
        /// that no test has; the editor's commands and its list filter run as the tool runs them.
        /// </summary>
        private class Editor : FEMLoadCondAndCompLoadsCtrl
        {
            public Editor(CsisShip ship, Guid analysis)
            {
                Controller = new EditCompartmentController { SelectedShip = ship, CrossSectionComponent = new CrossSectionComponent { Ship = ship }, SkipLoadCSComponent = true };
                FeAnalysisId = analysis;
                SetLoadingConditionType();
                // the views entering makes (the point loads one is not used here)
                DataTableCollection tables = ship.CompAndLoads.DataSet.Tables;
                _loadCondsDataView = new DataView(tables["CLoadCondition"]);
                _compLoadsDataView = new DataView(tables["CCompLoadAttr"]);
                _hatchCoverLoadsDataView = new DataView(tables["CHatchCoverLoad"]);
                _contOnDeckLoadsDataView = new DataView(tables["CHatchCoverLoad"]);
                _deckLoadsDataView = new DataView(tables["CDistributedLoad"]);
                _wheelLoadsDataView = new DataView(tables["CWheelLoad"]);
                _craneLoadsDataView = new DataView(tables["CCraneLoads"]);
                _accelerationsDataView = new DataView(tables["CAcceleration"]);
                _dynamicSeaPressureDataView = new DataView(tables["CDynamicSeaPressure"]);
            }

            public void CreateNew() => CreateNewLoadingCondition();

            public List<string> Shown()
            {
                UpdateLoadingConditionFilter();
                return _loadCondsDataView.Cast<DataRowView>().Select(row => (string)row["mName"]).OrderBy(name => name).ToList();
            }
        }

        private static CsisShip Ship(int rules)
        {
            var ship = new CsisShip("V1");
            ship.ShipData.CVesselClassNotationsAttr.mRuleCategory = rules;
            return ship;
        }

        /// <summary>
        /// Job: in the FE analysis' loads editor the user creates a new loading condition; it is an FE design condition of the
        /// ship's rules, belongs to the analysis, starts as a seagoing condition and is listed.
        /// </summary>
        [Fact]
        public void CreatingALoadingConditionAddsADesignConditionOfTheAnalysis()
        {
            var ship = Ship(CategoryEnum.HSR);
            var analysis = Guid.NewGuid();
            using (var editor = new Editor(ship, analysis))
            {
                editor.CreateNew();

                var created = ship.CompAndLoads.DataSet.CLoadConditionTable.Single();
                Assert.Equal("New_LC", created.mName);
                Assert.Equal(20, created.mType);
                Assert.Equal(analysis.ToString(), created.mFeAnalysisLoadId);
                Assert.Equal((int)HSRLoadScenarioEnum.Seagoing_Ex, created.mAnalysisType);
                Assert.Equal(new[] { "New_LC" }, editor.Shown());
            }
        }

        /// <summary>
        /// The list holds the seagoing FE design conditions of the edited analysis and those of no analysis, not fatigue ones,
        /// other analyses' ones nor conditions of other kinds; a BDF analysis lists its own only.
        /// </summary>
        [Fact]
        public void TheListShowsTheAnalysisOwnConditionsAndUnassignedOnesUnlessBdf()
        {
            var ship = Ship(CategoryEnum.HSR);
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            var analysis = Guid.NewGuid();
            Action<int, string, Guid?, HSRLoadScenarioEnum> condition = (type, name, id, scenario) =>
            {
                var lc = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", type, name, 2);
                if (id.HasValue) lc.mFeAnalysisLoadId = id.ToString();
                lc.mAnalysisType = (int)scenario;
            };
            condition(20, "Own", analysis, HSRLoadScenarioEnum.Seagoing_Ex);
            condition(20, "OwnBallast", analysis, HSRLoadScenarioEnum.Seagoing_Wb);
            condition(20, "OwnFatigue", analysis, HSRLoadScenarioEnum.Fatigue);
            condition(20, "Other", Guid.NewGuid(), HSRLoadScenarioEnum.Seagoing_Ex);
            condition(20, "Unassigned", null, HSRLoadScenarioEnum.Seagoing_Ex);
            condition((int)LoadingConditionType.WeightData, "Weights", null, HSRLoadScenarioEnum.Seagoing_Ex);
            using (var editor = new Editor(ship, analysis))
            {
                Assert.Equal(new[] { "Own", "OwnBallast", "Unassigned" }, editor.Shown());

                editor.CompartmentController.IsBdf = true;
                Assert.Equal(new[] { "Own", "OwnBallast" }, editor.Shown());
            }
        }

        /// <summary>The RV5 standard conditions are built for bulk carriers and tankers; for any other ship nothing is created.</summary>
        [Fact]
        public void Rv5StandardConditionsOfAShipThatIsNoBulkCarrierCreateNothing()
        {
            var ship = Ship(CategoryEnum.GALRETO_1996);
            using (var editor = new Editor(ship, Guid.NewGuid()))
            {
                typeof(FEMLoadCondAndCompLoadsCtrl).GetField("_testMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, true);
                var created = new List<CompAndLoadsDS.CLoadCondition>();
                editor.CreateStandardLoadConditions(true, created);
                Assert.Empty(created);
            }
        }
    }
}
