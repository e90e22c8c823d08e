using System;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// The main view of the libraries: shows the edit view of what is selected under the libraries item (materials,
    /// profiles, end connections, slots, brackets, welding, openings), or nothing.
    /// </summary>
    public partial class LibrariesControl : UserControl, IUserControl, IDisposable
    {
        private SubscriptionToken? _subscriptionToken;

        public LibrariesControl()
        {
            InitializeComponent();
            _subscriptionToken = EditViewSelectionHandler.Attach<Model.Libraries>(SelectionChanged);
        }

        object IUserControl.Tag => Tag;

        public void Dispose()
        {
            if (_subscriptionToken != null) ServiceContainer.Current.Resolve<IEventAggregator>()?.Unsubscribe((SubscriptionToken)_subscriptionToken);
            _subscriptionToken = null;
        }

        private void SelectionChanged(SelectionChanged selectionChanged, UserControl editControl)
        {
            Content = editControl ?? StdCtrls.EmptyControl();
        }
    }
}
