using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using System.Windows.Controls;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for CTypeTankControl.xaml
    /// </summary>
    public partial class CTypeTankControl : UserControl, GALDALOR.Commons.Plugin.Interfaces.IUserControl, IDisposable
    {
        private bool _disposed = false;
        private SubscriptionToken? _subscriptionToken;

        /// <summary>
        /// Gets or sets the active control.
        /// </summary>
        /// <value>
        /// The active control.
        /// </value>
        public UserControl ActiveControl { get; set; }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CTypeTankControl"/> class.
        /// </summary>
        public CTypeTankControl()
        {
            this.InitializeComponent();
            // The control binds to itself, so bindings in the XAML resolve against these members.
            this.DataContext = this;
            this.Name = "CTypeTankControl";
            // The subscription is kept so Dispose can remove it; otherwise the aggregator would
            // keep calling this control after it is gone.
            _subscriptionToken = EditViewSelectionHandler.Attach<Model.CTypeTankPart>(SelectionChanged);
        }
        #endregion
        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribing only happens on an explicit Dispose, and the _disposed flag makes repeated
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                if (_subscriptionToken != null)
                {
                    ServiceContainer.Current.Resolve<IEventAggregator>().Unsubscribe((SubscriptionToken)_subscriptionToken);
                }
            }
            _disposed = true;
        }
        #endregion
        /// <summary>
        /// Selection handler, only change the generic content control based on what edit control we got
        /// </summary>
        /// <param name="selectionChanged">apparently unnecessary mostly from SharedSelectionService</param>
        /// <param name="editControl">Edit control, for most of the part to be put into the generic control</param>
        private void SelectionChanged(GALDALOR.Commons.Plugin.Messages.SelectionChanged selectionChanged, UserControl editControl)
        {
            // An empty control replaces a null edit control, so the previous selection's editor is
            // not left on screen.
            if (editControl == null)
                this.Content = StdCtrls.EmptyControl();
            else
                this.Content = editControl;
        }
        /// <inheritdoc />
        object GALDALOR.Commons.Plugin.Interfaces.IUserControl.Tag { get { return Tag; } }
    }
}
