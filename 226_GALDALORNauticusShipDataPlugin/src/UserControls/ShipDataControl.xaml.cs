/*
 * Hosts whichever edit control the selection handler supplies for ShipData selections. The
 * constructor registers SelectionChanged through EditViewSelectionHandler and keeps the returned
 * token. SelectionChanged replaces the displayed Content with the given control, or with an empty
 * placeholder when none is given. Dispose cancels the subscription once through the event
 * aggregator. Further calls do nothing because of the _disposed flag.
 */
using System;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls;

public partial class ShipDataControl : IDisposable, IUserControl
{
    #region Private fields

    private readonly IEventAggregator _eventAggregator;
    private readonly IWorkspaceService _workspaceService;

    private bool _disposed;
    /// <summary>
    /// Stays null if Attach returns no token, in which case Dispose has nothing to unsubscribe.
    /// </summary>
    private Nullable<SubscriptionToken> _subscriptionToken;

    #endregion

    #region Public properties

    public UserControl ActiveControl { get; set; }

    #endregion

    #region "Ctor..."

    public ShipDataControl()
    {
        InitializeComponent();
        DataContext = this;

        _subscriptionToken   = EditViewSelectionHandler.Attach<Model.ShipData>(SelectionChanged);
        _eventAggregator     = ServiceContainer.Current.Resolve<IEventAggregator>();
        _workspaceService    = ServiceContainer.Current.Resolve<IWorkspaceService>();
    }

    #endregion     "Ctor..."

    object IUserControl.Tag => Tag;
    
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            // The aggregator is resolved again here rather than read from the _eventAggregator
            // field.
            if (_subscriptionToken != null) ServiceContainer.Current.Resolve<IEventAggregator>().Unsubscribe((SubscriptionToken)_subscriptionToken);
        }

        _disposed = true;
    }

    private void SelectionChanged(SelectionChanged selectionChanged, UserControl editControl)
    {
        // A null edit control means nothing editable is selected, so a placeholder is shown
        // instead of leaving the last editor visible.
        if (editControl == null)
        {
            SetContentNull();
            return;
        }

        Content = editControl;
    }

    private void SetContentNull()
    {
        Content = StdCtrls.EmptyControl();
    }   
}
