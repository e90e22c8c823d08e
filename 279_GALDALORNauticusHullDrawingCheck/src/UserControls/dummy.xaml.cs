/*
 * Swaps this control's content to follow project-browser selections, showing the edit control
 * supplied for a DrawingCheck selection or an empty placeholder when none is given. The
 * constructor subscribes through EditViewSelectionHandler and keeps the returned token. Dispose
 * later hands that token to the event aggregator to unsubscribe, so the handler stops firing once
 * the control is disposed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.UserControls;
using static GALDALOR.Commons.Plugin.Container.UserControls.StdCtrls;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using ActipToolWindow = ActiproSoftware.Windows.Controls.Docking.ToolWindow;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Concurrent;

namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for dummy
    /// </summary>
    public partial class dummy : UserControl, GALDALOR.Commons.Plugin.Interfaces.IUserControl, IDisposable
    {
        /// <summary>
        /// Nullable so Dispose can tell whether a subscription exists; only a present token is
        /// unsubscribed.
        /// </summary>
        private SubscriptionToken? _subscriptionToken;
        /// <summary>
        /// Makes repeated Dispose calls do nothing after the first.
        /// </summary>
        private bool _disposed;

        public dummy()
        {
            InitializeComponent();
            _subscriptionToken = EditViewSelectionHandler.Attach<DrawingCheck>(SelectionChanged);

        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            // Unsubscribing happens only on the disposing path; with disposing false the object is
            // just marked disposed.
            if (disposing && _subscriptionToken.HasValue)
            {
                ServiceContainer.Current.Resolve<IEventAggregator>()
                    .Unsubscribe(_subscriptionToken.Value);
            }
            _disposed = true;
        }
        void SelectionChanged(SelectionChanged selectionChanged, UserControl editControl)
        {
            // Selections from any other sender are ignored.
            if (selectionChanged.Sender is ProjectBrowserControl)
            {
                if (editControl == null)
                    Content = EmptyControl();
                else
                    Content = editControl;
            }
        }

        private void SetContentNull()
        {
            var text = new TextBlock { Margin = new Thickness(0, 0, 5, 5) };

            // The brush is pinned to the bottom-right corner, unscaled, and shifted 10 units left
            // and up, so the image sits inset from that corner behind the text.
            var brush =
                new ImageBrush(new BitmapImage(new Uri(
                    "pack://application:,,,/GALDALOR.Commons.PluginContainer;component/ResourceFolder/Images/MELVENIX_Logo_White.png")))
                {
                    AlignmentX = AlignmentX.Right,
                    AlignmentY = AlignmentY.Bottom,
                    Stretch = Stretch.None,
                    Transform = new TranslateTransform(-10, -10)
                };
            text.Background = brush;
            Content = text;

        }
        object GALDALOR.Commons.Plugin.Interfaces.IUserControl.Tag
        {
            get { return Tag; }
        }
    }
}
