/*
 * Hosts the iterate view model as a standalone control, created with defaults: empty panel and
 * plate ids, EPP id "EPP1", yield stress 235 and short side 0. DataContext is set before
 * InitializeComponent. Dispose detaches it first and then disposes the view model.
 */
using System;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View
{
    public partial class IterateEPPDialog : UserControl, IUserControl, IDisposable
    {
        private readonly IterateEPPViewModel _viewModel;
        public IterateEPPDialog()
        {
            _viewModel = new IterateEPPViewModel
            {
                PanelId = "",
                PlateId = "",
                EPPId = "EPP1",
                YieldStress = 235,
                ShortSide = 0
            };
            DataContext = _viewModel;
            InitializeComponent();
        }

        public void Dispose()
        {
            DataContext = null;
            _viewModel.Dispose();
        }

        object IUserControl.Tag => Tag;
    }
}
