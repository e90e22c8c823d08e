namespace GALDALOR.Nauticus.FrameTable.Plugin.UserControls;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using SelectionChanged = GALDALOR.Commons.Plugin.Messages.SelectionChanged;

/// <summary>
/// Interaction logic for FrameTabControl.xaml
/// </summary>
public partial class FrameTabControl : UserControl, IUserControl, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Held so Dispose can unsubscribe from selection messages; null means there is nothing to
    /// unsubscribe.
    /// </summary>
    private GALDALOR.Sesam.Commons.ApplicationCore.SubscriptionToken? _subscriptionToken;
    public FrameTabControl()
    {
        InitializeComponent();
        DataContext = this;

        // Subscribe to selection changed messages
        _subscriptionToken = EditViewSelectionHandler.Attach<Model.FrameTable>(
           (selectionChanged, editControl) => SelectionChanged(selectionChanged, editControl));
    }

    /// <summary>
    /// Gets or sets the currently active control in this tab.
    /// </summary>
    public UserControl ActiveControl { get; set; }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Event handler for selection changed.
    /// </summary>
    /// <param name="selectionChanged">The SelectionChanged message.</param>
    /// <param name="editControl">The editor to be drawn.</param>
    private void SelectionChanged(SelectionChanged selectionChanged, UserControl editControl)
    {
        // A null editor means nothing editable is selected, so a placeholder replaces the previous
        // editor instead of leaving it shown.
        if (editControl == null)
        {
            Content = StdCtrls.EmptyControl();
            return;
        }

        Content = editControl;
    }

    private void SetContentNull()
    {
        //Show blank window
        var textBlock = new TextBlock { Text = "No properties to edit!", FontSize = 14, FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        // The old editor's Tag is cleared before the text placeholder replaces it.
        var uiControl = Content as UserControl;
        if (uiControl != null)
            uiControl.Tag = null;
        Content = textBlock;
    }

    /// <summary>
    /// Protected implementation of the Dispose pattern.
    /// </summary>
    /// <param name="disposing">Is called from the dispose.</param>
    protected virtual void Dispose(bool disposing)
    {
        // Repeated Dispose calls do nothing, so the unsubscribe runs at most once.
        if (_disposed)
        {
            return;
        }

        // The event aggregator is resolved and unsubscribed only on the Dispose() path, not the
        // finalizer path.
        if (disposing)
        {
            if (_subscriptionToken.HasValue)
            {
                var eventAggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
                eventAggregator.Unsubscribe(_subscriptionToken.Value);
            }
        }

        _disposed = true;
    }

    /// <summary>
    /// IUserControl.Tag reads the WPF Tag, so the two values never differ.
    /// </summary>
    object IUserControl.Tag => Tag;
}
