/*
 * Lays out window calculation views as printable pages, one dataset at a time, on top of
 * GenericDataControlDocumentPaginator. GetGenericDataControls turns each source frame's filled
 * GenericDataControl views into documents whose titles end with a rule-set entry name in
 * parentheses, picked by the index at the same position in the index list. GetPage and
 * UpdateDataContext read that name back from the titles of the current and previous page. On the
 * first content page, or when the name changes, they switch the current WindowPart to the matching
 * entry through DataSetString2Workspace, so bindings show that dataset. Both require the current
 * workspace item to be a WindowPart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media.Animation;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels;
using GALDALOR.Commons.GenericDataControl.UserControls;

namespace GALDALOR.Commons.GenericDataControl.PrintOut
{
    public class WindowDocumentPaginator : GenericDataControlDocumentPaginator
    {
        /// <summary>
        /// Parallel to the document sources: entry j selects the rule-set entry named in the titles
        /// of source j's views.
        /// </summary>
        private List<int> _indexes;

        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

        public WindowDocumentPaginator(List<FrameworkElement> documentSources, List<int> Indexes, string documentTitle, FrameworkElement coverPage, Size pageSize, Thickness pageMargin)
            : base(documentSources, documentTitle, coverPage, pageSize, pageMargin) 
        {
            _indexes = Indexes;
        }

        public override void GetGenericDataControls()
        {
            if (_documents == null)
            {
                _documents = new List<Document>();
            }

            for (int j = 0; j < _documentSources.Count; j++)
            {
                System.Windows.FrameworkElement topFrame = _documentSources[j];

                var gdcViews = ExtractGenericDataControls(topFrame);
                foreach (GenericDataControl view in gdcViews)
                {
                    view.ApplyTemplate();
                    // ApplyTemplate runs first so GridContent exists; views with no grid or an
                    // empty grid produce no document.
                    if (view.GridContent?.Children.Count > 0)
                    {
                        Document d = new Document();
                        d.Parent = view.Parent as FrameworkElement;
                        d.Source = view.GridContent;

                        // Negative indexes are clamped to the first entry; for example -1 gives 0.
                        var i = Math.Max(_indexes[j], 0);
                        var data_set_string =  ((_workspaceService.CurrentWorkspace as PluginWorkspace).CurrentItem as WindowPart).WindowDataChild.RuleSetEntryList[i].Name;
                        // Example: a view titled Frames with entry Rule A gets the title Frames
                        // (Rule A), which the page code later parses back into Rule A.
                        d.Title = view.Title + " (" + data_set_string + ")";

                        _documents.Add(d);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same dataset switch as GetPage, without refreshing view models. pageNumber must
        /// be at least 1, since the title of the page before is also read.
        /// </summary>
        public override void UpdateDataContext(int pageNumber)
        {


            /*
             * If the dataset is changed for each catalogue print the respective page has its 
             * model and data context is updated. 
             * 
             * It is done by each "pagegeneration" and in addition here though, this way the 
             * handling of the specific datacontext is at first / last page of the catalogue
             * 
             */


            string dataset0 = " ";
            string newpagedataset = " ";

            // Example: for Frames (Rule A), start is 8 and end is 14, giving Rule A. Without
            // parentheses, IndexOf returns -1, start becomes 0, and the default stays.
            int start = _documentOnPage[pageNumber-1].Title.IndexOf("(") + 1;
            int end = _documentOnPage[pageNumber-1].Title.IndexOf(")");
            if (start > 0 && end > start)
            {
                dataset0 = _documentOnPage[pageNumber-1].Title.Substring(start, (end - start));
            }

             start = _documentOnPage[pageNumber].Title.IndexOf("(") + 1;
             end = _documentOnPage[pageNumber ].Title.IndexOf(")");
            if (start > 0 && end > start)
            {
                newpagedataset = _documentOnPage[pageNumber].Title.Substring(start, (end - start));
            }

            // A single space marks a title with no dataset, so a previous page without one never
            // counts as a change.
            bool datasetchanged = (dataset0 != " " && dataset0 != newpagedataset);

            // pageNumber equal to the intro page count is the first page after the intro pages,
            // where the dataset is set regardless of change.
            if (pageNumber == _introPageCount || datasetchanged)
            {
                WindowPart windowPart = (_workspaceService.CurrentWorkspace as PluginWorkspace).CurrentItem as WindowPart;
                // TakeWhile counts the entries before the first matching name, giving its index.
                // With entries A, B, C and name B the result is 1. With an unknown name it is 3,
                // equal to Count, and falls back to 0.
                int newDataSetIndex = windowPart.WindowDataChild.RuleSetEntryList.TakeWhile(p => p.Name != newpagedataset).Count();
                if (newDataSetIndex == windowPart.WindowDataChild.RuleSetEntryList.Count())
                {
                    newDataSetIndex = 0;
                }
                windowPart.DataSetString2Workspace(windowPart.WindowDataChild, newDataSetIndex, false);

            }

        }



        /// <summary>
        /// Builds one page from the items between two page breaks, first aligning the workspace
        /// dataset and view model with that page's document; returns null while the items source is
        /// unset.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            DocumentPage page = null;

            if (_itemsSource == null)
                return page;

            int row = 0;

            // {0,0}, {0,20}, {30,50}
            // {0, 5}, {0,   20, 7} _pageBreakBefore
            // First page
            // -> from {0,   0)  to {0,   5) // Page 1
            // -> from {0,   5)  to {0,  20) // Page 2
            // -> from {0,  20)  to {30, 50) // Page 3 etc

            int start = (pageNumber == 0) ? 0 : _pageBreakBefore[pageNumber - 1] + _introPageCount;
            // With intro count 1 and breaks 5, 20, 50, page 0 takes items 0 through 5 and page 1
            // items 6 through 20, since end is exclusive.
            int end = _pageBreakBefore[pageNumber] + _introPageCount;

            Panel table = CreateTable(end - start, true) as Grid;

            // For the template viewmodels - they need to select data by index from RuleSetEntryList
            // The below is input to WindowPart.DataSetString2Workspace() to select the page RuleSetIndex
            // value to align with the catalogue  
            if (_documentOnPage[pageNumber].Parent != null)
            {
                string dataset0 = " ";
                string newpagedataset = " ";

                int titleStart = _documentOnPage[pageNumber-1].Title.IndexOf("(") + 1;
                int titleEnd = _documentOnPage[pageNumber-1].Title.IndexOf(")");
                if (titleStart > 0 && titleEnd > titleStart)
                {
                    dataset0 = _documentOnPage[pageNumber-1].Title.Substring(titleStart, (titleEnd - titleStart));
                }

                titleStart = _documentOnPage[pageNumber].Title.IndexOf("(") + 1;
                titleEnd = _documentOnPage[pageNumber].Title.IndexOf(")");
                if (titleStart > 0 && titleEnd > titleStart)
                {
                    newpagedataset = _documentOnPage[pageNumber].Title.Substring(titleStart, (titleEnd - titleStart));
                }

                bool datasetchanged = (dataset0 != " " && dataset0 != newpagedataset);

                // The dataset switch below must run before the view model refresh, so the
                // refreshed model reads the newly selected entry.
                WindowPart windowPart = (_workspaceService.CurrentWorkspace as PluginWorkspace).CurrentItem as WindowPart;

                if (pageNumber == _introPageCount || datasetchanged)
                {
                    int newDataSetIndex = windowPart.WindowDataChild.RuleSetEntryList.TakeWhile(p => p.Name != newpagedataset).Count();
                    if (newDataSetIndex == windowPart.WindowDataChild.RuleSetEntryList.Count())
                    {
                        newDataSetIndex = 0;
                    }
                    windowPart.DataSetString2Workspace(windowPart.WindowDataChild, newDataSetIndex, false);
                }

                // Only view models deriving from GenericBaseViewModelHelper are refreshed; those
                // that also implement IWindowBaseViewModel first get the part's current window
                // data.
                var viewModel = _documentOnPage[pageNumber].Source.DataContext as GenericBaseViewModelHelper;
                var windowViewModel = viewModel as IWindowBaseViewModel;
                if (windowViewModel != null)
                    windowViewModel.WindowData = windowPart.WindowDataChild;
                if (viewModel != null)
                    viewModel.Refresh("");

                // The table takes the parent's data context, while each row wrapper below gets the
                // source's own.
                table.DataContext = _documentOnPage[pageNumber].Parent.DataContext;
            }


            for (int i = start; i < end; i++)
            {
                FrameworkElement source = _itemsSource[i];
                // Separators are replaced by group title elements before placement.
                if (source is UserControlSeparator)
                {
                    source = CreateGroupTitle(source as UserControlSeparator);
                }

                int col = 0;

                // Create wrapper grid
                Grid wrapperGrid = new Grid();
                wrapperGrid.DataContext = _documentOnPage[pageNumber].Source.DataContext; // The only way to align the datacontext along page is to apply it before add
                wrapperGrid.Children.Add(source); // This triggers the datacontext inheritance (on) along page
                // Every item sits in column 0 with its own row, counted from 0 on each page.
                wrapperGrid.SetValue(Grid.ColumnProperty, col);
                wrapperGrid.SetValue(Grid.RowProperty, row);
                (table as Grid).Children.Add(wrapperGrid);
                row++;
            }

            // Layout is forced so the table has measured sizes before ConstructPage places it with
            // the footer and title.
            table.UpdateLayout();

            // Page format
            page = ConstructPage(table as Grid, _documentOnPage[pageNumber].Footer, pageNumber, _documentOnPage[pageNumber].Title);

            return page;
        }


    }
}
