/*
 * Prints a set of window views as one report through the system print dialog, started by
 * publishing a WindowBulkPrint on the shared event aggregator. Constructing an instance stores the
 * views, cover page and rule-set indexes and subscribes WBulkPrint to that event type. The handler
 * reads everything from the published instance, not from its own fields. It builds a
 * WindowDocumentPaginator sized to the printable area and sends it to the printer. The handler
 * drops its subscription after empty input, a cancelled dialog or a finished print.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Documents;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.GenericDataControl.UserControls;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels;

namespace GALDALOR.Commons.GenericDataControl.PrintOut
{
    public class WindowBulkPrint
    {
        private List<FrameworkElement> _ancestors;
        /// <summary>
        /// One rule-set index per entry of Ancestors, matched by position: the paginator names the
        /// dataset of the views from source j with index j.
        /// </summary>
        private List<int> _indexes;

        private readonly SubscriptionToken subscriptionToken;
        private readonly IEventAggregator _eventAggregator;

        public WindowBulkPrint(List<FrameworkElement> Ancestors, FrameworkElement CoverPage, List<int> RuleSetIndex)
        {
            this.Ancestors = Ancestors;
            this.CoverPage = CoverPage;
            this.Indexes = RuleSetIndex;

            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The handler fires for any WindowBulkPrint published on the aggregator; the token is
            // kept so WBulkPrint can remove this subscription after it runs.
            subscriptionToken = _eventAggregator.Subscribe<WindowBulkPrint>(WBulkPrint);
        }
        public List<FrameworkElement> Ancestors
        {
            get
            {
                // Created empty on first read, so the Count check in WBulkPrint never meets null.
                if (_ancestors == null)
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

        public List<int> Indexes
        {
            get
            {
                if (_indexes == null)
                {
                    _indexes = new List<int>();
                }
                return _indexes;
            }
            set
            {
                _indexes = value;
            }
        }

        /// <summary>
        /// Not set by the constructor; whatever the publisher assigns becomes both the report title
        /// and the print job name.
        /// </summary>
        public string Title { get; set; }


        public FrameworkElement CoverPage { get; set; }

        public ICommand BulkPrintCommand { get; private set; }

        /// <summary>
        /// Prints once, then unsubscribes, so a later publish does not reach this instance.
        /// </summary>
        public void WBulkPrint(WindowBulkPrint windowBulkPrint)
        {
            if (windowBulkPrint.Ancestors.Count == 0)
            {   // no data to print
                _eventAggregator.Unsubscribe(subscriptionToken);
                return;
            }

            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                Size pageSize = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
                // Thickness order is left, top, right, bottom, so pages get 30 units at the sides
                // and 20 at top and bottom.
                WindowDocumentPaginator window_documentPaginator = new WindowDocumentPaginator(windowBulkPrint.Ancestors, windowBulkPrint.Indexes, windowBulkPrint.Title, windowBulkPrint.CoverPage, pageSize, new Thickness(30, 20, 30, 20));

                // The flag stays raised only while report data is generated and the document is
                // sent to the printer.
                GenericBaseViewModelHelper.IsReporting = true; // Start Reporting
                window_documentPaginator.GenerateReportData();
                printDialog.PrintDocument(window_documentPaginator, windowBulkPrint.Title);
                GenericBaseViewModelHelper.IsReporting = false; // Stop Reporting
            }

            // Reached both after printing and when the dialog is cancelled.
            _eventAggregator.Unsubscribe(subscriptionToken);
        }
    }

}
