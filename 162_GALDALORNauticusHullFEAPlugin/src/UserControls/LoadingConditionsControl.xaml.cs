/*
 * Hosts the WinForms FE load conditions tool inside this WPF control. Loading builds the
 * compartment model, gives the tool an edit controller and, when an FE analysis is selected,
 * passes the model extent and target bulkhead positions, converted from frame numbers to mm. The
 * tool is entered only if the controller's BeforeEnter agrees. Errors on the model are mirrored
 * into the workspace message list under one category. With shared ship data the tool is read-only
 * until checked out, and multi-user messages switch that state later. Unloading undoes these steps
 * in order and disposes the hosted tool.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Common;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Interfaces;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;
using System.Linq;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using Control = System.Windows.Forms.Control;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
  /// <summary>
  /// Interaction logic for LoadingConditionsControl.xaml
  /// </summary>
  public partial class LoadingConditionsControl : UserControl, IUserControl
  {
    /// <summary>
    /// Builds the compartment model and holds the selected FE analysis, its path and a reference to
    /// the entered tool.
    /// </summary>
    private readonly LoadingConditionsViewModel _viewModel = new LoadingConditionsViewModel();
    /// <summary>
    /// Null while nothing is hosted; MultiUserMessage and unloading check it.
    /// </summary>
    private FEMLoadConditionsTool _feLoadsTool;
    /// <summary>
    /// Banner created once and reused across loads; it is shown only while the shared data is not
    /// checked out.
    /// </summary>
    private UnlockSharedDataControl _checkoutUI;
    /// <summary>
    /// Set only when an FE analysis is selected during loading.
    /// </summary>
    public IFEManagerVersionBridge FEManagerVersionBridge;

    public LoadingConditionsControl()
    {
        InitializeComponent();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        this.LoadFEALoadsCtrl();
    }

    /// <summary>
    /// Builds the CSIS model of the workspace's compartments and loads and puts the FE loads tool over it in the host,
    /// for the FE analysis selected; shared data that is not checked out to this user stays read-only.
    /// </summary>
    private void LoadFEALoadsCtrl()
    {
        var csc = _viewModel.BuildNEOCompModel();
        // Without a model nothing is hosted, and the error handler is never attached.
        if (csc == null)
        {
            return;
        }
        // Subscribing before BeforeEnter and EnterTool lets errors added while entering reach the
        // workspace message list.
        csc.Errors.ListChanged += Errors_ListChanged;
        var controller = new EditCompartmentController { CrossSectionComponent = csc, SelectedShip = csc.Ship, SkipLoadCSComponent = true };
        _feLoadsTool = new FEMLoadConditionsTool();
        // the editor reads its controller as soon as it is shown, so the controller comes first
        SetControllerOnTools(_feLoadsTool, controller);
        winFormHost.Child = _feLoadsTool;
        var feAnalysis = _viewModel.FeAnalysis;
        // Without an FE analysis the controller gets no analysis path or bulkhead targets, and the
        // tool gets no current analysis.
        if (feAnalysis != null)
        {
            FEManagerVersionBridge = new GALDALOR.Obrezo.Hull.FEAPlugin.Model.FEManagerVersionBridge(feAnalysis);
            FEManagerVersionBridge.Initialization(FEManagerVersionBridge.ConvertFromFrameNoToDoubleInmm(feAnalysis.GeneralSettings.ModelExtent.aft),
                                                  FEManagerVersionBridge.ConvertFromFrameNoToDoubleInmm(feAnalysis.GeneralSettings.ModelExtent.fwd));
            controller.NEOAnalaysisPath = _viewModel.AnalysisPath;
            controller.AftTargetBhdFromGeneralSettings = FEManagerVersionBridge.ConvertFromFrameNoToDoubleInmm(feAnalysis.GeneralSettings.BHDPosition.aftTarget);
            controller.FwdTargetBhdFromGeneralSettings = FEManagerVersionBridge.ConvertFromFrameNoToDoubleInmm(feAnalysis.GeneralSettings.BHDPosition.fwdTarget);
            _feLoadsTool.SetCurrentFeAnalysis(feAnalysis.Name, feAnalysis.Id, false);
        }
        // A refusal leaves the tool hosted but disabled and not entered; the view model gets no
        // tool reference and the read-only check is skipped.
        _feLoadsTool.Enabled = controller.BeforeEnter();
        if (!_feLoadsTool.Enabled)
        {
            return;
        }
        // The view model holds the tool only while it is entered; unloading clears the reference.
        _viewModel.WinNeoFeaLoadTool = _feLoadsTool;
        _feLoadsTool.EnterTool();
        controller.AfterEnter();

        var workspace = PluginWorkspace.CurrentInstance();
        // Read-only applies only when a workspace exists, uses shared data and the compartments
        // and loads are not checked out to this user.
        if (workspace != null && workspace.UseSharedShipDataAndLibraries && !workspace.IsCheckedOutToCurrentUser(CompAndLoads.CurrentInstance()))
        {
            _feLoadsTool.SetReadOnly(true);
            if (_checkoutUI == null)
            {
                _checkoutUI = new UnlockSharedDataControl { InfoText = "Compartment and loads are shared with other users and currently not editable. To modify please unlock shared files." };
            }
            _checkoutUI.DependingStorage = CompAndLoads.CurrentInstance();
            // Inserting at index 0 puts the banner above the other panel content, and the Contains
            // check stops a second copy on reload.
            if (!topPanel.Children.Contains(_checkoutUI))
            {
                topPanel.Children.Insert(0, _checkoutUI);
            }
        }
    }

    /// <summary>
    /// Ignored unless a tool is hosted and the message concerns the compartments and loads.
    /// </summary>
    internal void MultiUserMessage(MultiUserMessage message)
    {
      if (_feLoadsTool != null)
      {
        // check if we have a loading condition
        if (message.ItemGroup.Any(item => item is CompAndLoads))
        {
          switch (message.Action)
          {
            // Locking locally removes the banner and makes the tool editable.
            case EnumMultiUserAction.LockingLocal:
              // we have hidden the checkout UI
              // so we need to remove the check out UI!
              if (this._checkoutUI != null && this.topPanel.Children.Contains(_checkoutUI))
              {
                this.topPanel.Children.Remove(_checkoutUI);
              }

              this._feLoadsTool.SetReadOnly(false);
              break;
            case EnumMultiUserAction.Locked:
              this._feLoadsTool.SetReadOnly(true);
              break;
            case EnumMultiUserAction.UnlockingLocal:
              // Unlocking recomputes the state from the current checkout instead of assuming
              // read-only.
              bool checkedOutToCurrentUser = PluginWorkspace.CurrentInstance().IsCheckedOutToCurrentUser(CompAndLoads.CurrentInstance());
              _feLoadsTool.SetReadOnly(!checkedOutToCurrentUser);
              break;
            case EnumMultiUserAction.Checkout:
              // do nothing
              break;
            default:
              break;
          }
        }
      }

     }

    /// <summary>
    /// Sets the controller for all tools in the control.
    /// </summary>
    /// <param name="control"></param>
    /// <param name="ctrl"></param>
    private void SetControllerOnTools(Control control, IController ctrl)
    {
        // Walks the WinForms control tree depth first, the root included, giving the controller to
        // each CtrlToolBase it meets.
        if (control is CtrlToolBase)
        {
            ((CtrlToolBase)control).Controller = ctrl;
        }

        foreach (Control c in control.Controls)
        {
            this.SetControllerOnTools(c, ctrl);
        }
    }

    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
      try
      {
        if (_feLoadsTool != null)
        {
          // This is the same error list that was subscribed during loading, because the controller
          // holds the component built there.
          var editController = _feLoadsTool.Controller as EditCompartmentController;
          if (editController != null)
          {
            BindingList<Message> errors = editController.CrossSectionComponent?.Errors;
            if (errors != null)
            {
              errors.ListChanged -= Errors_ListChanged;
            }
          }
          // BeforeLeave and AfterLeave run only for an enabled tool whose BeforeLeave agrees,
          // while Leave on the controller always runs.
          if (_feLoadsTool.Enabled && _feLoadsTool.BeforeLeave())
          {
            _feLoadsTool.AfterLeave();
          }
          _feLoadsTool.Controller.Leave();
          if (_viewModel != null)
          {
            _viewModel.WinNeoFeaLoadTool = null;
          }
          // Disposes the hosted tool, then clears both references so a later load starts from a
          // new tool.
          winFormHost.Child.Dispose();
          _feLoadsTool = null;
          winFormHost.Child = null;
        }
      }
      catch (Exception ex)
      {
        // Any failure while leaving is shown instead of being thrown out of the unload event.
        MessageBox.Show(ex.Message, "Leave Loads tool");
      }
    }
    private void Errors_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
    {
        // All mirrored errors share this category so they can be cleared together.
        const string category = "FE Loading conditions";
        var editCompartmentController = _feLoadsTool?.Controller as EditCompartmentController;
        if (editCompartmentController != null)
        {
            var errors = editCompartmentController.CrossSectionComponent?.Errors;
            if (errors != null)
            {
                var messages = errors.ToList();
                // The workspace comes from the service container; if it is not a PluginWorkspace,
                // nothing is mirrored.
                var pluginWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                if (pluginWorkspace != null)
                {
                    // clear any existing version bridge messages in the message list so we don't
                    // end up with duplicates.
                    pluginWorkspace.ClearMessageCategory(category);

                    // add new messages from the version bridge
                    foreach (var message in messages)
                    {
                        pluginWorkspace.AddMessage(message.Type, category, message.Text, null, message.Description);
                    }

                    // finally, notify the message ui that there are new messages available
                    pluginWorkspace.NotifyMessageListChanged();
                }
            }
        }
    }

    #region IUserControl Members

    /// <summary>
    /// Gets the tag that is set in PluginViewInfo.xml and passed
    /// to this user control on construction time.
    /// </summary>
    object IUserControl.Tag
    {
        get { return Tag; }
    }

    #endregion
  }
}
