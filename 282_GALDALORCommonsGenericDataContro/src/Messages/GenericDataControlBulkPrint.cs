namespace GALDALOR.Commons.GenericDataControl.Messages
{
    using GALDALOR.Commons.GenericDataControl.PrintOut;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    using OBBEBEX.Sigma.ApplicationCore;

    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;

    /// <summary>
    /// Serves as both the print message and its handler: each instance subscribes itself and prints
    /// the forms listed in whichever instance is published.
    /// </summary>
    public class GenericDataControlBulkPrint
    {
        #region Private Fields

        /// <summary>
        /// The _ancestors
        /// </summary>
        private List<FrameworkElement> _ancestors;

        /// <summary>
        /// The _event aggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The subscription token
        /// </summary>
        private readonly SubscriptionToken subscriptionToken;
        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericDataControlBulkPrint" /> class.
        /// </summary>
        public GenericDataControlBulkPrint(List<FrameworkElement> Ancestors, FrameworkElement CoverPage)
        {
            this.Ancestors = Ancestors;
            this.CoverPage = CoverPage;
            this._eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The handler receives every published message of this type, so the data printed comes
            // from the message argument rather than from this instance.
            this.subscriptionToken = this._eventAggregator.Subscribe<GenericDataControlBulkPrint>(this.BulkPrint);
        }
        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the ancestors.
        /// </summary>
        /// <value>
        /// The ancestors.
        /// </value>
        public List<FrameworkElement> Ancestors
        {
            // The list is created on first read, so reading never returns null, even after null is
            // assigned.
            get
            {
                if(_ancestors == null)
                {
                    _ancestors = new List<FrameworkElement>();
                }
                return _ancestors;
            }
            set
            {
                _ancestors = value;
            }
        }

        /// <summary>
        /// Gets or sets the bulk print command.
        /// </summary>
        /// <value>
        /// The bulk print command.
        /// </value>
        public ICommand BulkPrintCommand { get; private set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the cover page.
        /// </summary>
        /// <value>
        /// The cover page.
        /// </value>
        public FrameworkElement CoverPage { get; set; }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Bulks the print.
        /// </summary>
        /// <param name="genericDataControlBulkPrint">The print message.</param>
        public void BulkPrint(GenericDataControlBulkPrint genericDataControlBulkPrint)
        {
            if(genericDataControlBulkPrint.Ancestors.Count == 0)
            {
                // An empty message prints nothing, and this instance handles no further messages.
                this._eventAggregator.Unsubscribe(this.subscriptionToken);
                return;
            }

            PrintDialog pd = new PrintDialog();
            // A null dialog result counts as cancel, and cancelling still reaches the unsubscribe.
            if(pd.ShowDialog().GetValueOrDefault())
            {
                // The printable area and the margins are in WPF device-independent units (1/96
                // inch), so 30 is about 0.31 inch.
                Size pageSize = new Size(pd.PrintableAreaWidth, pd.PrintableAreaHeight);
                Thickness margin = new Thickness(30d, 20d, 30d, 20d);
                GenericDataControlDocumentPaginator paginator = new GenericDataControlDocumentPaginator(genericDataControlBulkPrint.Ancestors, genericDataControlBulkPrint.Title, genericDataControlBulkPrint.CoverPage, pageSize, margin);
                // Report data is generated before the paginator is handed to the print dialog.
                paginator.GenerateReportData();

                pd.PrintDocument(paginator, genericDataControlBulkPrint.Title);
            }
            // After one non-empty message, printed or cancelled, this instance handles no further
            // messages.
            this._eventAggregator.Unsubscribe(this.subscriptionToken);
        }
        #endregion Public Methods
    }

}
