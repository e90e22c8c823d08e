using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.Scantlings.Plugin.Model.Span;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Obrezo.Scantlings.Plugin.Views;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Tests
{
    /// <summary>
    /// The stiffener property pages of the scantlings editor (the stiffener page with its spans, and the connection
    /// strength, welding and slots pages over it) as they follow the stiffeners selected in the workspace.
    /// </summary>
    [Collection("Program workspace")]
    public class StiffenerPropertyPagesTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "scantlings-" + Guid.NewGuid().ToString("N"));
        private readonly PluginWorkspace workspace;
        private readonly StiffenerGroup group;
        private readonly List<StiffenerPropertyViewModel> pages = new List<StiffenerPropertyViewModel>();

        public StiffenerPropertyPagesTests()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V" + Guid.NewGuid().ToString("N"));
            workspace = (PluginWorkspace)container.Resolve<IWorkspaceService>().CurrentWorkspace;
            group = new StructuralObject(new StructuralPart(null, "Part"), "Structure").CreatePanel("Deck").CreateStiffenerGroup();
        }

        public void Dispose()
        {
            pages.ForEach(p => p.Dispose());
            ProgramContainer.Get().Resolve<IWorkspaceService>().Close();
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        private StiffenerPropertyViewModel PageOf(params Stiffener[] stiffeners)
        {
            var page = new StiffenerPropertyViewModel();
            pages.Add(page);
            workspace.SelectionContext.SelectedObjects = new List<object>(stiffeners);
            page.SelectionChanged(new SelectionChanged());
            return page;
        }

        private Stiffener Stiffener(string name, double? stressFactor)
        {
            var stiffener = group.CreateStiffener(name);
            stiffener.Connections.Value.SetStressFactor(stressFactor);
            return stiffener;
        }

        /// <summary>
        /// Selected stiffeners show the stress factor they share, a blank one where they differ; a thickness correction
        /// entered reaches every selected stiffener.
        /// </summary>
        [Fact]
        public void StiffenerPageShowsAndEditsTheSelectedStiffeners()
        {
            var first = Stiffener("S1", 1.2);
            var second = Stiffener("S2", 1.2);
            var page = PageOf(first, second);
            Assert.Equal(1.2, page.StressFactor);

            page.ThicknessCorrection = 0.9;
            Assert.Equal(0.9, first.Connections.Value.GetThicknessEffect());
            Assert.Equal(0.9, second.Connections.Value.GetThicknessEffect());

            Assert.Null(PageOf(first, Stiffener("S3", 1.5)).StressFactor);
        }

        /// <summary>
        /// A stress factor is told apart from none: no factor against a factor of 0 shows blank; clearing the field
        /// clears the factor of every selected stiffener.
        /// </summary>
        [Fact]
        public void StiffenerPageKeepsNoStressFactorApartFromZero()
        {
            var none = Stiffener("S1", null);
            var zero = Stiffener("S2", 0);
            var page = PageOf(none, zero);
            Assert.Null(page.StressFactor);

            page.StressFactor = null;
            Assert.Null(zero.Connections.Value.GetStressFactor());
        }

        /// <summary>
        /// The page drops its stiffeners when they are removed from the workspace or a new workspace is made, and keeps
        /// them on other changes.
        /// </summary>
        [Fact]
        public void StiffenerPageDropsRemovedStiffeners()
        {
            var stiffener = Stiffener("S1", 1.2);
            var page = PageOf(stiffener);

            page.WorkspaceChanged(new WorkspaceChanged(WorkspaceChangeAction.Modified, workspace));
            Assert.Same(stiffener, page.GetSelectedStiffener());

            page.WorkspaceChanged(new WorkspaceChanged(WorkspaceChangeAction.Removed, workspace, null, new object[] { stiffener }));
            Assert.Empty(page.SelectedStiffeners);
            Assert.Null(page.StressFactor);

            page = PageOf(stiffener);
            page.WorkspaceChanged(new WorkspaceChanged(WorkspaceChangeAction.New, workspace));
            Assert.Empty(page.SelectedStiffeners);
        }

        /// <summary>
        /// A span's rule values: the bending span is the span in force (the user's span when given), the shear span that
        /// span less half the spacing in force; overriding the spacing works the shear span out again.
        /// </summary>
        [Fact]
        public void SpanShowsItsRuleValuesFromTheSpanAndSpacingInForce()
        {
            var span = new StiffenerSpan { UserSpan = 3000, UserSpacing = 800 };
            var entry = new StiffenerSpanVM(span, 1);
            Assert.Equal("3000", entry.BendingSpan.RuleValue);
            Assert.Equal("2600", entry.ShearSpan.RuleValue);

            entry.Spacing.SetUserSpanValue(span, "600mm");
            Assert.Equal("2700", entry.ShearSpan.RuleValue);
        }

        /// <summary>
        /// Under a comma-decimal culture, span factors entered as they are shown, with a decimal point, keep their value.
        /// </summary>
        [Fact]
        public void SpanFactorsEnteredAsShownKeepTheirValueUnderACommaCulture()
        {
            var span = new StiffenerSpan { UserSpan = 3000, UserSpacing = 800 };
            var entry = new StiffenerSpanVM(span, 1);
            InCommaCulture(() =>
            {
                entry.F_bdg.SetUserSpanValue(span, "1.5");
                entry.F_shr.SetUserSpanValue(span, "0.75");
            });
            Assert.Equal(1.5, span.User_f_bdg);
            Assert.Equal(0.75, span.User_f_shr);
        }

        /// <summary>
        /// Under a comma-decimal culture, a web angle entered as it is shown, with a decimal point, keeps its value.
        /// </summary>
        [Fact]
        public void WebAngleEnteredAsShownKeepsItsValueUnderACommaCulture()
        {
            var stiffener = Stiffener("S1", null);
            InCommaCulture(() => new WebAnglePlateEntry(new[] { stiffener }).SetUserSpanValue(stiffener, "87.5"));
            Assert.Equal(87.5, stiffener.WebAnglePlateInDegrees);
        }

        private static void InCommaCulture(Action action)
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                action();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// The connection strength page shows the selected stiffeners' shared aft PSM web angle and sets a new one on
        /// each of them.
        /// </summary>
        [Fact]
        public void ConnectionStrengthPageSetsTheWebAngleOfTheSelectedStiffeners()
        {
            var first = Stiffener("S1", null);
            var second = Stiffener("S2", null);
            var page = new StiffenerPropertyConnectionStrengthViewModel(PageOf(first, second),
                ProgramContainer.Get().Resolve<IWorkspaceService>(), ProgramContainer.Get().Resolve<IUndoRedoService>());
            Assert.Null(page.AftPSMWebAngleToPlateUserOverridden);

            page.AftPSMWebAngleToPlateUserOverridden = 75;
            Assert.Equal(75, StiffenerPropertyConnectionStrengthViewModel.GetAftPSMWebAngleToAttachedPlate(first));
            Assert.Equal(75, page.AftPSMWebAngleToPlateUserOverridden);
        }

        /// <summary>
        /// A web angle set on a machine whose culture writes a decimal comma reads back the same there, through the
        /// structural model, and on a machine whose culture writes a decimal point.
        /// </summary>
        [Fact]
        public void ConnectionStrengthPageKeepsTheWebAngleAcrossCultures()
        {
            var stiffener = Stiffener("S1", null);
            var page = new StiffenerPropertyConnectionStrengthViewModel(PageOf(stiffener),
                ProgramContainer.Get().Resolve<IWorkspaceService>(), ProgramContainer.Get().Resolve<IUndoRedoService>());
            var culture = Thread.CurrentThread.CurrentCulture;
            double commaModel, pointModel;
            double? pointPage;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                page.AftPSMWebAngleToPlateUserOverridden = 72.5;
                commaModel = StiffenerUtilities.GetAftPSMWebAngleToAttachedPlate(stiffener);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                pointPage = StiffenerPropertyConnectionStrengthViewModel.GetAftPSMWebAngleToAttachedPlate(stiffener);
                pointModel = StiffenerUtilities.GetAftPSMWebAngleToAttachedPlate(stiffener);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Equal(72.5, commaModel);
            Assert.Equal(72.5, pointPage);
            Assert.Equal(72.5, pointModel);
        }

        /// <summary>
        /// The welding page shows the selected stiffeners' shared user gap and sets a new one on each of them.
        /// </summary>
        [Fact]
        public void WeldingPageSetsTheGapOfTheSelectedStiffeners()
        {
            var first = Stiffener("S1", null);
            var second = Stiffener("S2", null);
            var page = new StiffenerPropertyWeldingViewModel(PageOf(first, second),
                ProgramContainer.Get().Resolve<IWorkspaceService>(), ProgramContainer.Get().Resolve<IUndoRedoService>());
            Assert.Null(page.TgapUserOverridden);

            page.TgapUserOverridden = 2;
            Assert.Equal(2, second.Connections.Value.GetWeldingUserOverriddenTgap());
            Assert.Equal(2, page.TgapUserOverridden);
        }

        /// <summary>
        /// The slots page shows the selected stiffeners' shared aft slot and sets a new one on each of them.
        /// </summary>
        [Fact]
        public void SlotsPageSetsTheAftSlotOfTheSelectedStiffeners()
        {
            var first = Stiffener("S1", null);
            var second = Stiffener("S2", null);
            var page = new StiffenerPropertySlotsViewModel(PageOf(first, second),
                ProgramContainer.Get().Resolve<IWorkspaceService>(), ProgramContainer.Get().Resolve<IUndoRedoService>());

            page.SlotAft = 3;
            Assert.Equal(3, page.SlotAft);
            Assert.Equal(3, new StiffenerPropertySlotsViewModel(PageOf(second), null, null).SlotAft);
        }

        /// <summary>
        /// The pillar page's grid filter hides every entry, categories and properties alike.
        /// </summary>
        [Fact]
        public void PillarFilterHidesEveryEntry()
        {
            var filter = new PillarDataFilter();
            Assert.Equal(DataFilterResult.Excluded, filter.Filter(new CategoryModel(), null));
            Assert.Equal(DataFilterResult.Excluded, filter.Filter(new object(), null));
        }
    }
}
