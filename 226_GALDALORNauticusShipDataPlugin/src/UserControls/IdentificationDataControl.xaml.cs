/*
 * Sets up the panel for editing ship identification data and keeps it enabled only when the
 * workspace allows this user to edit. The constructor attaches a fresh IdentificationDataViewModel
 * and subscribes to multi-user messages. The Loaded handler applies the initial lock state, and
 * later online or offline messages about ship data switch it again. Holding certain modifier keys
 * while the control loads also opens a DataSetSpyer on a data set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls;

public partial class IdentificationDataControl : IUserControl
{
    public IdentificationDataControl()
    {
        InitializeComponent();

        var dc = new IdentificationDataViewModel();
        DataContext = dc;

        // The subscription is made once per control instance, so every later MultiUserMessage
        // reaches MultiUserMessage below.
        var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        eventAggregator.Subscribe<MultiUserMessage>(MultiUserMessage);
    }

    object IUserControl.Tag => Tag;

    private void IdentificationDataControl_OnLoaded(object sender, RoutedEventArgs e)
    {
        // When multi-user mode is on, the panel starts locked and is unlocked only by an IsOnline
        // message. Otherwise shared ship data is editable only while the workspace is checked out
        // to this user. A workspace without shared data leaves the panel in its XAML default
        // state.
        if (PluginStorageService.IsMultiUserEnabled)
        {
            idDataStackPanel.IsEnabled = false;
        }
        else
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;

            if (workspace.UseSharedShipDataAndLibraries)
            {
                if (workspace.IsCheckedOutToCurrentUser(out _))
                {
                    idDataStackPanel.IsEnabled = true;
                }
                else
                {
                    idDataStackPanel.IsEnabled = false;
                }
            }
        }

        // The modifier keys must match exactly, so Ctrl+Shift+Alt opens neither view. The return
        // means only the ship data set is opened for Ctrl+Shift.
        if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift))
        {
            new DataSetSpyer((Model.ShipData.CurrentInstance().CsisShipData.DataSet)).Show();
            return;
        }

        if (Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control))
        {
            new DataSetSpyer(CompAndLoads.CurrentInstance().CsisShip.CompAndLoads.DataSet).Show();
        }
    }

    private void MultiUserMessage(MultiUserMessage message)
    {
        // Messages whose ItemGroup holds no ShipData item are ignored, so lock changes for other
        // items do not touch this panel.
        if (!message.ItemGroup.Any(item => item is Model.ShipData))
        {
            return;
        }

        // Any action other than IsOffline or IsOnline leaves the current enabled state unchanged.
        switch (message.Action)
        {
            case EnumMultiUserAction.IsOffline:
                idDataStackPanel.IsEnabled = false;
                break;
            case EnumMultiUserAction.IsOnline:
                idDataStackPanel.IsEnabled = true;
                break;
        }
    }
}
