using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.PluginInterfaces;
using GALDALOR.Nauticus.ShipDataPlugin.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Commons.PresentationCore.Messages;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.PulsCalculation;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.ProfileEditorPlugin.Import;
using GALDALOR.Nauticus.Hull.ProfileEditorPlugin.UserControls;
using GALDALOR.Nauticus.Hull.ProfileLibrary.PlateDataClasses;
using GALDALOR.Nauticus.Hull.ProfileWindows;
using GALDALOR.Nauticus.Hull.ProfileWindows.EditViews;
using GALDALOR.Nauticus.Hull.ProfileWindows.LibraryCodeBehing;
using GALDALOR.Nauticus.ShipDataPlugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Hull2ProfileClasses;
using System.Xml.Serialization;
using Microsoft.Win32;
using GALDALOR.Nauticus.Hull.Implementation.EditViews;
using GALDALOR.Nauticus.ShipDataPlugin.Messages;
using GALDALOR.Nauticus.StructStrucPlugin.Extensions;
using ActiproSoftware.Shared.Wpf;
using System.IO.Compression;
using GALDALOR.Commons.Page.PdfViewer;
using GALDALOR.Core.ValidationDefinition;
using PULSData = GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model.PULSData;
using GALDALOR.Commons.PluginExtensions;
using GALDALOR.Nauticus.ShipDataPlugin.Extensions;
using OBBEBEX.Sigma.ModelCore.Resource;
using OBBEBEX.Sigma.ModelCore.Resource.Document;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for PULSControl.xaml
    /// </summary>
    public partial class PULSControl : UserControl, IUserControl, IDisposable
    {
        /// <summary>
        /// Container that swaps its content to the edit control for the selected PULSPart. It must
        /// be disposed to drop the selection subscription.
        /// </summary>
        private bool _disposed;
        private SubscriptionToken? _subscriptionToken;
        public UserControl ActiveControl { get; set; }
        public PULSControl()
        {
            InitializeComponent();
            // Binds to itself; the name "PULSControl" may be used to look the control up
            // elsewhere.
            this.DataContext = this;
            this.Name = "PULSControl";
            // Subscribe to editor's selection change.
            _subscriptionToken = 
                EditViewSelectionHandler.Attach<PULSPart>(SelectionChanged);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Idempotent: a second call returns at once. Unsubscribing happens only on explicit
        /// disposal, because the event aggregator is resolved through the service container.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // Unsubscribe from selection event.
                if (_subscriptionToken.HasValue)
                    ServiceContainer.Current.Resolve<IEventAggregator>()
                        .Unsubscribe(_subscriptionToken.Value);
            }
            _disposed = true;
        }

        /// <summary>
        /// A null editControl means nothing editable is selected, so a placeholder replaces the
        /// previous content.
        /// </summary>
        private void SelectionChanged(SelectionChanged selectionChanged, UserControl editControl)
        {
            // Create an EmptyControl to hide this control if editControl is null
            if (editControl == null)
            {
                this.Content = StdCtrls.EmptyControl();
                return;
            }

            // Show edit control
            this.Content = editControl;
        }

        /// <summary>
        /// Exposes the WPF Tag through the plugin interface.
        /// </summary>
        object IUserControl.Tag
        {
            get { return base.Tag; }
        }
    }
}
