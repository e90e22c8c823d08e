using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;
using Xunit;
using HullShip = GALDALOR.Nauticus.Hull.Model.Ship;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using AdditionalNotation = GALDALOR.Nauticus.Hull.CsisModel.Enums.ShipTypeNotationsRV5.AdditionalNotations;

namespace GALDALOR.Nauticus.ShipData.Plugin.Tests
{
    /// <summary>
    /// One workspace of our own with the ship data parts the plugin attaches to it (main dimensions,
    /// applicable rules) on one ship record, as ShipData.LoadDefaultValues does. The ShipData item
    /// itself holds a WPF control (the ice class input), so it can't load under Mono; its parts can.
    /// One workspace per run: closing a workspace reads Application.Current.
    /// </summary>
    public sealed class ShipDataWorkspace
    {
        public ShipDataWorkspace()
        {
            var container = ProgramContainer.Get();
            new ShipDataPlugin().Initialize(container);
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot =
                Path.Combine(Path.GetTempPath(), "shipdata-" + Guid.NewGuid().ToString("N"));
            var workspaces = container.Resolve<IWorkspaceService>();
            workspaces.Create("Hull", "V1");
            Workspace = (PluginWorkspace)workspaces.CurrentWorkspace;

            ShipRecord = new CsisShipData("V1");
            ShipRecord.CVesselClassNotationsAttr.mRuleCategory = 60; // GALRETO, the default of a new ship
            ShipRecord.CVesselPrincipleDataAttr.mRuleEdition = (int)RuleEditionsGALRETO.GetLatestRuleEdition();

            MainDimensions = new RelationalProperty<MainDimensions>(Workspace, "MainDimensions", () => new MainDimensions()).Value;
            ApplicableRules = new RelationalProperty<ApplicableRules>(Workspace, "ApplicableRules", () => new ApplicableRules()).Value;
            using (new InitializationScope(false, false))
            {
                MainDimensions.CsisShipData = ShipRecord;
                ApplicableRules.CsisShipData = ShipRecord;
            }

            RulesViewModel = new ApplicableRulesViewModel();
            RulesViewModel.SelectionChanged(new SelectionChanged { Selected = ApplicableRules });
        }

        public PluginWorkspace Workspace { get; }
        public CsisShipData ShipRecord { get; }
        public MainDimensions MainDimensions { get; }
        public ApplicableRules ApplicableRules { get; }
        public ApplicableRulesViewModel RulesViewModel { get; }

        /// <summary>The hull model of the ship, read from the ship record as the hull plugins read it.</summary>
        public HullShip ReadHullModel()
        {
            var csisShip = new CsisShip("V1");
            csisShip.SetShipData(ShipRecord);
            var ship = new HullShip { CsisShip = csisShip };
            ship.Init();
            return ship;
        }
    }

    public class ShipDataTests : IClassFixture<ShipDataWorkspace>
    {
        private readonly ShipDataWorkspace ws;

        public ShipDataTests(ShipDataWorkspace fixture) { ws = fixture; }

        private static void Set(LengthParameter parameter, string expression)
        {
            parameter.Expression = expression;
            DataFlowService.AwaitDataFlowUpdate();
        }

        private static string Error(LengthParameter parameter) =>
            string.Join(";", ((INotifyDataErrorInfo)parameter).GetErrors("TryExecuteFailed")?.Cast<object>() ?? Enumerable.Empty<object>());

        [Fact]
        public void MainDimensionsAndShipType_SetThroughThePlugin_AreReadBackFromTheHullModel()
        {
            var md = ws.MainDimensions;
            Set(md.Lbp, "182.5m");
            Set(md.B, "32.2 m");
            Set(md.D, "18000mm");
            Set(md.T, "11.5m");

            var command = ws.RulesViewModel.Rv5ViewModel.ClassNotationSelectionCommand;
            command.Execute("passorferry");
            Assert.True(ws.ApplicableRules.IsPassengerOrFerry);

            var ship = ws.ReadHullModel();
            Assert.Equal(182.5, ship.MainDimensions.Lbp, 6);
            Assert.Equal(32.2, ship.MainDimensions.B, 6);
            Assert.Equal(18.0, ship.MainDimensions.D, 6);
            Assert.Equal(11.5, ship.MainDimensions.T, 6);
            Assert.True(ship.ApplicableRules.IsPassenger);
            Assert.False(ship.ApplicableRules.IsContainerWithS11A);

            // Another ship type replaces the first one.
            command.Execute("container");
            Assert.True(ws.ApplicableRules.IsContainerCarrier);
            Assert.False(ws.ApplicableRules.IsPassengerOrFerry);
            ship = ws.ReadHullModel();
            Assert.True(ship.ApplicableRules.IsContainerWithS11A);
            Assert.False(ship.ApplicableRules.IsPassenger);
            Assert.Equal(ShipTypeRv5.ContainerShip, ws.ApplicableRules.ShipTypeRv5);
        }

        [Fact]
        public void EmptyOrInvalidDimension_IsRefused_AndTheDimensionKeepsItsValue()
        {
            var lbp = ws.MainDimensions.Lbp;
            Set(lbp, "120m");
            Assert.Equal(120.0, ws.ShipRecord.CVesselPrincipleDataAttr.mLpp, 6);

            // Empty input is ignored without an error.
            Set(lbp, "");
            Assert.Equal("120m", lbp.Expression);
            Assert.Equal("", Error(lbp));

            // Text the scripting service can't evaluate is refused with an error.
            Set(lbp, "abc");
            Assert.Equal("Error evaluating script", Error(lbp));
            Assert.Equal("120m", lbp.Expression);
            Assert.Equal(120.0, lbp.ValueInMeter, 6);

            // A number without a unit is no length and is refused the same way.
            Set(lbp, "150");
            Assert.Equal("Error evaluating script", Error(lbp));
            Assert.Equal(120.0, lbp.ValueInMeter, 6);
            Assert.Equal(120.0, ws.ShipRecord.CVesselPrincipleDataAttr.mLpp, 6);
            Assert.Equal(120.0, ws.ReadHullModel().MainDimensions.Lbp, 6);

            // A valid length afterwards clears the error.
            Set(lbp, "125m");
            Assert.Equal("", Error(lbp));
            Assert.Equal(125.0, ws.ReadHullModel().MainDimensions.Lbp, 6);
        }

        [Fact]
        public void OffshoreAndStandbyNotation_OnAShipThatIsNeitherOsvNorStandby_AreStoredInTheShipRecord()
        {
            var rules = ws.ApplicableRules;
            rules.OffshoreNotation = AdditionalNotation.HC_A;
            rules.OffshoreNotation = AdditionalNotation.HC_B;
            Assert.Equal((int)AdditionalNotation.HC_B, ws.ShipRecord.CVesselClassNotationsAttr.mAdditionalNotation);

            rules.StandbyNotation = AdditionalNotation.HC_A;
            Assert.Equal((int)AdditionalNotation.HC_A, ws.ShipRecord.CVesselClassNotationsAttr.mAdditionalNotation);
        }

        [Fact]
        public void AWeldDeletedFromTheWeldList_IsDeletedFromTheShipRecord()
        {
            // A record of its own, with a weld defaults row that holds no yield values: the yield
            // defaults would show a WPF message box, which can't load under Mono.
            var record = new CsisShipData("V1");
            record.DataSet.CWeldingDefaults.AddCWeldingDefaultsRow(record.DataSet.CWeldingDefaults.NewCWeldingDefaultsRow());
            var weldings = new RelationalProperty<Weldings>(ws.Workspace, "Weldings", () => new Weldings()).Value;
            weldings.CsisShipData = record;
            var row = record.DataSet.CWeldings.NewCWeldingsRow();
            row.mId = 2;
            row.mName = "Welding2";
            record.DataSet.CWeldings.AddCWeldingsRow(row);
            var weld = new Welding(row);
            weldings.WeldingList.Add(weld);

            weldings.DeleteWelding(weld);

            Assert.Empty(record.DataSet.CWeldings.Select());
        }
    }
}
