using System;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls {
  /// <summary>
  /// Interaction logic for CreatePositionsDialog.xaml
  /// </summary>
  public partial class CreatePositionsDialog : Window {
    private readonly IJournalService _journalService;
    private bool _suspended;
    public CreatePositionsDialog(YZGrid selectedGrid) {
      // The journal is suspended for the dialog's lifetime, and both buttons or closing resume it. The
      // constructor and buttons never suspend it in a way that bypasses this pairing.
      _journalService = ServiceContainer.Current.Resolve<IJournalService>();
      _journalService.BeginSuspend();      
      _suspended = true;
      InitializeComponent();
      DataContext = selectedGrid;
      Title = "Create YZ Positions for: " + selectedGrid.ScriptableName;
    }

    private void BtnOk_OnClick(object sender, ExecuteRoutedEventArgs e) {
      // EndSuspend must run before DialogResult is set, because setting it closes the window.
      _journalService.EndSuspend();
      _suspended = false;
      this.DialogResult = true;
    }

    private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e) {
      _journalService.EndSuspend();
      _suspended = false;
      this.DialogResult = false;

    }

    protected override void OnClosed(EventArgs e) {
      if (_suspended) {
        _suspended = false;
        _journalService.EndSuspend();
      }
      base.OnClosed(e);
    }
  }
}
