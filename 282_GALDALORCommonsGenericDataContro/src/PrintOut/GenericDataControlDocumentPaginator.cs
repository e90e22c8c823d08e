/*
 * Paginates the contents of one or more GenericDataControl grids for WPF printing and print
 * preview. A caller builds the paginator, then runs GeneratePrintData for a single control or
 * GenerateReportData for several source elements. Both fill the Document list and call Init, which
 * measures row heights to choose page breaks, moves every child out of its source grid into one
 * flat item list, and may put table-of-contents pages and a cover page in front. GetPage later
 * slices that flat list using the page-break list, wraps the slice in a new grid and lays it out
 * under a title and above a footer, scaling it down when it is too large. ReconnectElements moves
 * the borrowed children back into their source grids afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace GALDALOR.Commons.GenericDataControl.PrintOut
{
    /// <summary>
    /// Pages are computed up front by Init rather than on demand, so PageCount is final once a
    /// Generate method has run and is 0 before that.
    /// </summary>
    public class GenericDataControlDocumentPaginator : DocumentPaginator
    {
        #region Properties

        public GALDALOR.Sesam.Commons.ApplicationCore.ObservableList<ItemGroup> PropertyList { get; set; } = new GALDALOR.Sesam.Commons.ApplicationCore.ObservableList<ItemGroup>();

        #endregion Properties

        #region Variables

        /// <summary>
        /// Container of all items on every page
        /// </summary>
        protected List<FrameworkElement> _itemsSource = new List<FrameworkElement>();

        /// <summary>
        /// Contains FrameworkElements for all sources
        /// </summary>
        protected List<FrameworkElement> _documentSources;

        /// <summary>
        /// Contains all controls containing Items
        /// </summary>
        protected List<Document> _documents;

        /// <summary>
        /// Containers of items that are grouping of items on every page
        /// </summary>
        private List<Grid> _itemsControls = new List<Grid>();

        /// <summary>
        /// Set only by the single-control constructor and read by GeneratePrintData; it stays null
        /// in multi-source mode.
        /// </summary>
        private GenericDataControl _dataControlSource = null;

        /// <summary>
        /// Contains pages for each document
        /// </summary>
        protected List<int> _pageBreakBefore = null;

        /// <summary>
        /// Number of intro pages (pages before actual content begins - TOC, title, figure, abstract etc.)
        /// </summary>
        protected int _introPageCount = 0;

        /// <summary>
        /// Contain all documents on page
        /// </summary>
        protected List<Document> _documentOnPage = null;

        /// <summary>
        /// Element printed alone on the first page; when null no cover page is made. Only the
        /// multi-source constructor sets it.
        /// </summary>
        protected FrameworkElement _coverPage;

        /// <summary>
        /// True only in multi-source mode; it makes Init build table-of-contents pages from TOC.
        /// </summary>
        private bool _tOC;

        private string _documentTitle;

        /// <summary>
        /// Init copies this and the margin into PageSize and PageMargin, and the layout methods
        /// read those properties rather than these fields.
        /// </summary>
        private Size _pageSize;

        private Thickness _pageMargin;

        /// <summary>
        /// Filled by MeasureElements with one entry per document. Each entry holds the page the
        /// document starts on and, as sub-entries, the separator captions with the page their block
        /// lands on. Page numbers count content pages only, starting at 1.
        /// </summary>
        private List<TOCEntry> TOC = new List<TOCEntry>();

        /// <summary>
        /// Page height left for content after the current document's header, footer, and top and
        /// bottom margins; it is recomputed per document because the title may differ.
        /// </summary>
        private double _availableHeight;

        /// <summary>
        /// Total number of pages, including TOC and cover pages once they have been added.
        /// </summary>
        private int _pageCount;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Constructor for single generic control source
        /// </summary>
        public GenericDataControlDocumentPaginator(GenericDataControl documentSource, string documentTitle, Size pageSize, Thickness pageMargin)
        {
            // Single-control mode has no source list, no cover and no table of contents;
            // GeneratePrintData is the entry point that matches this constructor.
            _dataControlSource = documentSource;
            _documentSources = null;
            _documents = new List<Document>();
            _coverPage = null;
            _tOC = false;
            _documentTitle = documentTitle;
            _pageSize = pageSize;
            _pageMargin = pageMargin;
        }

        /// <summary>
        /// Constructor for multiple generic controls source
        /// </summary>
        public GenericDataControlDocumentPaginator(List<FrameworkElement> documentSources, string documentTitle, FrameworkElement coverPage, Size pageSize, Thickness pageMargin)
        {
            // Multi-source mode searches each source element for GenericDataControls and always
            // builds table-of-contents pages; GenerateReportData matches this constructor.
            _dataControlSource = null;
            _documentSources = documentSources;
            _documents = new List<Document>();
            _coverPage = coverPage;
            _tOC = true;
            _documentTitle = documentTitle;
            _pageSize = pageSize;
            _pageMargin = pageMargin;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Creates printable view of all controls
        /// </summary>
        /// <param name="documentTitle">Title of document</param>
        /// <param name="pageSize">Size of printable page</param>
        /// <param name="pageMargin">Margin of the page</param>
        protected void Init(string documentTitle, Size pageSize, Thickness pageMargin)
        {
            // The properties are set before measuring because MeasureHeight, the header and footer
            // builders and CreateTOCPages read PageSize and PageMargin, not the fields.
            DocumentTitle = documentTitle;
            this.PageSize = pageSize;
            PageMargin = pageMargin;
            // With no documents nothing is measured, so PageCount stays 0 and the page-break lists
            // stay null.
            if (_documents?.Count > 0)
            {
                // Measuring must come first: it walks each document's Source children, which
                // DisconnectElements then moves into _itemsSource.
                MeasureElements();
                DisconnectElements();

                // The TOC uses the page numbers collected while measuring and is inserted at the
                // front of the page lists; the cover is inserted after it, so the cover ends up
                // ahead of the TOC as page 0.
                if (_tOC)
                    CreateTOCPages();

                if (_coverPage != null)
                    CreateCoverPage();
            }
        }

        /// <summary>
        /// Always true because every page break is computed up front in Init.
        /// </summary>
        public override bool IsPageCountValid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Stays 0 until a Generate method has run Init with at least one document.
        /// </summary>
        public override int PageCount
        {
            get
            {
                return _pageCount;
            }
        }

        public override Size PageSize { get; set; }

        /// <summary>
        /// No paginator source is exposed; the class is used directly as a DocumentPaginator.
        /// </summary>
        public override IDocumentPaginatorSource Source
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Builds one page on request from the flat item list. Items are moved out of whatever
        /// panel holds them into new wrappers, so an element sits on only one built page at a time.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            DocumentPage documentPage = null;

            if (_itemsSource == null)
                return documentPage;

            int currentColumn = 0;

            int startIndex;

            // _pageBreakBefore holds the exclusive end of each page's range, counted in content
            // rows only, with intro pages stored as zero or negative values. Adding
            // _introPageCount turns that into an index in _itemsSource. Example with a cover, one
            // TOC page and a first content page ending at row 4: the list starts [-1, 0, 4] with
            // an intro count of 2, so page 0 takes item 0, page 1 takes item 1, and page 2 takes
            // items 2 to 5.
            if (pageNumber == 0)
                startIndex = 0;
            else
                startIndex = _pageBreakBefore[pageNumber - 1] + _introPageCount;

            int endIndex = _pageBreakBefore[pageNumber] + _introPageCount;

            // One auto-height row for each item on the page, under a single star column.
            Grid panel = CreateTable(endIndex - startIndex, true) as Grid;

            // Create new document page for printing
            if (_documentOnPage[pageNumber].Parent != null)
            {
                // Only documents whose control had a FrameworkElement parent get the
                // UpdateDataContext hook and inherit that parent's DataContext; TOC and cover
                // pages have no Parent.
                UpdateDataContext(pageNumber);
                panel.DataContext = _documentOnPage[pageNumber].Parent.DataContext;
            }

            for (int i = startIndex; i < endIndex; i++)
            {
                FrameworkElement control = _itemsSource[i];

                if (control is UserControls.UserControlSeparator)
                {
                    // A separator is not printed itself: a fresh caption Border showing its
                    // description takes its place, and the separator stays out of every panel.
                    control = CreateGroupTitle(control as UserControls.UserControlSeparator);
                }

                int currentRow = 0;

                // An element can have only one parent, so it is taken out of its previous panel,
                // such as a wrapper Grid from an earlier call for the same page, before it is
                // wrapped again.
                Panel previousParent = control.Parent as Panel;
                if (previousParent != null)
                    previousParent.Children.Remove(control);

                Grid borderControl = new Grid();
                // The wrapper takes the DataContext of the source grid the item came from, so its
                // bindings still resolve after it has left that grid.
                borderControl.DataContext = _documentOnPage[pageNumber].Source.DataContext;

                borderControl.Children.Add(control);
                // currentRow is always 0 and sets the column, while currentColumn counts items and
                // sets the row, so item k of the page goes into row k.
                borderControl.SetValue(Grid.ColumnProperty, currentRow);
                borderControl.SetValue(Grid.RowProperty, currentColumn);
                panel.Children.Add(borderControl);

                ++currentColumn;
            }

            // Layout is updated before ConstructPage measures the panel, so the desired size
            // includes the added items.
            panel.UpdateLayout();
            // The title and the footer flag come from the document this page belongs to.
            documentPage = ConstructPage(panel, _documentOnPage[pageNumber].Footer, pageNumber, _documentOnPage[pageNumber].Title);
            return documentPage;
        }

        /// <summary>
        /// Turns every GenericDataControl found under each source element into a Document when its
        /// GridContent has children, keeping source order. It iterates _documentSources, which only
        /// the multi-source constructor sets.
        /// </summary>
        public virtual void GetGenericDataControls()
        {
            if (_documents == null)
                _documents = new List<Document>();

            foreach (FrameworkElement fe in _documentSources)
            {
                List<GenericDataControl> result = ExtractGenericDataControls(fe);

                foreach (GenericDataControl child in result)
                {
                    // ApplyTemplate builds the control's template tree, if it is not built yet,
                    // before GridContent is read.
                    child.ApplyTemplate();
                    if (child.GridContent?.Children.Count > 0)
                    {
                        Document document = new Document();
                        // Parent is null when the control's parent is not a FrameworkElement;
                        // GetPage then skips the data-context hook for that document's pages.
                        document.Parent = child.Parent as FrameworkElement;
                        document.Source = child.GridContent;
                        document.Title = child.Title;
                        _documents.Add(document);
                    }
                }
            }
        }

        /// <summary>
        /// Fill items for printout with data before print
        /// </summary>
        public virtual void UpdateDataContext(int pageNumber)
        {
        }

        #endregion Methods

        #region Properties

        public string DocumentTitle { get; set; }

        public Thickness PageMargin { get; private set; }

        public Style DocumentHeaderTextStyle { get; set; }

        public Style DocumentFooterTextStyle { get; set; }

        public Style GridContainerStyle { get; set; }

        public List<UserControl> UserControlList { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Single-control entry point: the control becomes the only Document when its GridContent
        /// has children, and then Init paginates it. With no control or no children, Init does
        /// nothing and PageCount stays 0.
        /// </summary>
        public void GeneratePrintData()
        {
            if (_dataControlSource?.GridContent.Children.Count > 0)
            {
                Document document = new Document();
                document.Parent = _dataControlSource.Parent as FrameworkElement;
                document.Source = _dataControlSource.GridContent;
                document.Title = _dataControlSource.Title;
                _documents.Add(document);
            }

            Init(_documentTitle, _pageSize, _pageMargin);
        }

        public void GenerateReportData()
        {
            // For section source, create print preview of Genericdatacontrols on other sections
            foreach (FrameworkElement child in _documentSources)
            {
                // Each source is handed to a print-preview control that is shown and closed at
                // once; this happens before the GenericDataControls are searched for and measured.
                UserControls.GenericDataControlPrintPreview pp = new UserControls.GenericDataControlPrintPreview(child);
                pp.Show();
                pp.Close();
            }

            GetGenericDataControls();

            Init(_documentTitle, _pageSize, _pageMargin);
        }

        /// <summary>
        /// Reverses DisconnectElements: each content item goes back to the source grid recorded at
        /// the same position in _itemsControls. The loop starts at _introPageCount because TOC and
        /// cover grids sit in front of the content in _itemsSource but have no entry in
        /// _itemsControls. Items are appended in flat order, which is their original order within
        /// each grid.
        /// </summary>
        public void ReconnectElements()
        {
            for (int i = _introPageCount; i < _itemsSource.Count; i++)
            {
                // Items placed by GetPage sit in a wrapper Grid, so only a Grid parent is
                // detached.
                Grid parent = _itemsSource[i].Parent as Grid;
                if (parent != null)
                {
                    parent.Children.Remove(_itemsSource[i]);
                }
                _itemsControls[i - _introPageCount].Children.Add(_itemsSource[i]);
            }
        }

        /// <summary>
        /// Moves every child of every document's Source into _itemsSource, always taking index 0 so
        /// the original order is kept. It records the owning grid at the same index in
        /// _itemsControls. The resulting flat indices match the row offsets that MeasureElements
        /// used for page breaks.
        /// </summary>
        public void DisconnectElements()
        {
            foreach (Document document in _documents)
            {
                while (document.Source.Children.Count > 0)
                {
                    FrameworkElement child = document.Source.Children[0] as FrameworkElement;
                    _itemsSource.Add(child);
                    _itemsControls.Add(document.Source);
                    document.Source.Children.Remove(child);
                }
            }
        }

        /// <summary>
        /// Create row and column definitation for container
        /// </summary>
        /// <param name="rowCount">Number of rows</param>
        /// <param name="createRowDefinitions">flag to calculat row height or not</param>
        protected object CreateTable(int rowCount, bool createRowDefinitions)
        {
            // With no documents, no table is made and null is returned.
            if (_documents.Count == 0)
                return null;

            Grid panel = new Grid();
            panel.Style = GridContainerStyle;

            ColumnDefinition columnDefenition = new ColumnDefinition();
            columnDefenition.Width = new GridLength(1, GridUnitType.Star);
            panel.ColumnDefinitions.Add(columnDefenition);

            // rowCount auto-height rows let each item keep its own height, while the single star
            // column fills the width.
            if (createRowDefinitions)
            {
                for (int i = 0; i < rowCount; i++)
                {
                    panel.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    });
                }
            }

            return panel;
        }

        /// <summary>
        /// Create document page for printing and print preview
        /// </summary>
        protected DocumentPage ConstructPage(Grid content, bool footer, int pageNumber, string title)
        {
            // Lays out a full page as a three-row grid: the header, the content in the remaining
            // star height, and an optional footer, all inside the page margins.
            if (content == null)
                return null;

            // Initialize layout panel
            Grid page = new Grid();

            // The printable area is the page minus its margins; for example, an 816 x 1056 page
            // with margins of 48 on every side gives 720 x 960.
            double pageWidth = this.PageSize.Width - (PageMargin.Left + PageMargin.Right);
            double pageHeight = this.PageSize.Height - (PageMargin.Top + PageMargin.Bottom);

            ColumnDefinition columnDefinition = new ColumnDefinition();

            columnDefinition.Width = new GridLength(pageWidth);
            page.ColumnDefinitions.Add(columnDefinition);
            AddGridRow(page, GridLength.Auto);
            AddGridRow(page, new GridLength(1, GridUnitType.Star));
            AddGridRow(page, GridLength.Auto);

            // Add title and footer to page
            ContentControl header = new ContentControl();
            header.Content = CreateDocumentHeader(title);

            header.SetValue(Grid.RowProperty, 0);
            // The header and footer are measured without limits so their desired heights can be
            // subtracted from the space left for content.
            header.Measure(new Size(int.MaxValue, int.MaxValue));

            ContentControl footerControl = new ContentControl();

            // Without a footer, the footer control is never measured, so its desired height is 0
            // and the content gets the full space.
            if (footer)
            {
                // pageNumber is zero-based here, so the footer receives the one-based number.
                footerControl.Content = CreateDocumentFooter(pageNumber + 1);
                footerControl.SetValue(Grid.RowProperty, 2);
                footerControl.Measure(new Size(int.MaxValue, int.MaxValue));
            }

            if (content != null)
            {
                content.SetValue(Grid.RowProperty, 1);
                // Measured without limits to get the content's natural size.
                content.Measure(new Size(int.MaxValue, int.MaxValue));

                // Scale content width and height if size of content is larger than size of page
                if (content.DesiredSize.Width > pageWidth || content.DesiredSize.Height > (pageHeight - header.DesiredSize.Height - footerControl.DesiredSize.Height))
                {
                    // A single factor keeps the aspect ratio and satisfies both limits. Example: a
                    // width of 720, 900 left for content, and content of 1440 x 600 give min(0.5,
                    // 1.5) = 0.5. Content that already fits is left as it is and is never
                    // enlarged.
                    double scale = Math.Min(pageWidth / content.DesiredSize.Width, (pageHeight - header.DesiredSize.Height - footerControl.DesiredSize.Height) / content.DesiredSize.Height);

                    // A LayoutTransform applies before layout, so the grid row gets the scaled
                    // size.
                    content.LayoutTransform = new ScaleTransform(scale, scale);
                }

                content.SetValue(Grid.RowProperty, 1);
            }

            page.Children.Add(header);

            if (footer)
            {
                page.Children.Add(footerControl);
            }

            if (content != null)
            {
                page.Children.Add(content);
            }

            // The page is measured and arranged at the margin offset so the DocumentPage visual is
            // laid out without being placed in any window.
            page.UpdateLayout();
            page.Measure(new Size(pageWidth, pageHeight));
            page.Arrange(new Rect(PageMargin.Left, PageMargin.Top, pageWidth, pageHeight));

            // The full page is the bleed box, and the rectangle inset by the margins is the
            // content box.
            var pa = new DocumentPage(page, PageSize, new Rect(PageSize), new Rect(PageMargin.Left, PageMargin.Top, pageWidth, pageHeight));

            return pa;
        }

        /// <summary>
        /// Depth-first search of the logical tree. A GenericDataControl is returned as it is and
        /// its own children are not searched, so controls nested inside it are not collected.
        /// Children that are not FrameworkElements are skipped.
        /// </summary>
        protected List<GenericDataControl> ExtractGenericDataControls(FrameworkElement parent)
        {
            List<GenericDataControl> genericDataControls = new List<GenericDataControl>();

            if (parent != null)
            {
                GenericDataControl gdc = parent as GenericDataControl;
                if (gdc != null)
                {
                    genericDataControls.Add(gdc);
                }
                else
                {
                    var c = LogicalTreeHelper.GetChildren(parent);
                    foreach (object child in c)
                    {
                        FrameworkElement childFe = child as FrameworkElement;
                        if (childFe != null)
                        {
                            foreach (GenericDataControl childGdc in ExtractGenericDataControls(childFe))
                            {
                                genericDataControls.Add(childGdc);
                            }
                        }
                    }
                }
            }

            return genericDataControls;
        }

        /// <summary>
        /// This caption stands in for a separator both when measuring and on the printed page, so
        /// the measured height matches what is printed.
        /// </summary>
        protected FrameworkElement CreateGroupTitle(UserControls.UserControlSeparator GroupHeaderControl)
        {
            Border border = new Border();
            TextBlock groupCaption = new TextBlock();
            groupCaption.Style = ResourceDictionary["SubTitle"] as Style;
            groupCaption.TextTrimming = TextTrimming.CharacterEllipsis;
            groupCaption.Text = GroupHeaderControl.Description;
            groupCaption.HorizontalAlignment = HorizontalAlignment.Left;
            border.Child = groupCaption;
            return border;
        }

        /// <summary>
        /// In one pass over every document's Source children, before they are moved out, computes
        /// the page breaks, the document on each page, the page count and the TOC entries. Each
        /// document starts on a new page.
        /// </summary>
        private void MeasureElements()
        {
            if (_documents.Count == 0)
                return;

            double currentHeight = 0;
            _pageBreakBefore = new List<int>();
            _documentOnPage = new List<Document>();
            _pageCount = 1;
            int totalRow = 0;

            for (int i = 0; i < _documents.Count; i++)
            {
                Document document = _documents[i];

                // The chapter entry records the page the document starts on.
                TOCEntry tocEntry = new TOCEntry() { Chapter = document.Title, Page = _pageCount };
                TOC.Add(tocEntry);

                currentHeight = 0;

                // Header height counts only when the document has a title, although ConstructPage
                // adds a header row on every page, with empty text for an empty title.
                if (!string.IsNullOrEmpty(document.Title))
                {
                    ContentControl header = new ContentControl();
                    header.Content = CreateDocumentHeader(document.Title);
                    currentHeight = MeasureHeight(header);
                }

                if (document.Footer)
                {
                    ContentControl footer = new ContentControl();
                    // Measured with page 0, which shows no page text because 0 is never above
                    // _introPageCount.
                    footer.Content = CreateDocumentFooter(0);
                    currentHeight += MeasureHeight(footer);
                }

                currentHeight += PageMargin.Bottom + PageMargin.Top;

                // Example: a 1056-high page with top and bottom margins of 48, a 40 header and a
                // 30 footer leaves 1056 - 166 = 890 for content.
                _availableHeight = this.PageSize.Height - currentHeight;

                double currentPageHeight = _availableHeight;

                // Children are read in blocks: one or more consecutive separators followed by the
                // next child, or a single non-separator child. The step of 2 skips a
                // separator-content pair, while a non-separator block first moves itemIndex back
                // by one, so it advances by only one. Example: [S, X, S, Y] gives the blocks (S,
                // X) at 0 and (S, Y) at 2; [X, S, Y] gives X alone, then (S, Y).
                for (int itemIndex = 0; itemIndex < document.Source.Children.Count - 1; itemIndex += 2)
                {
                    double totalHeight = 0;
                    int blockStart = itemIndex;

                    List<string> listofBookmark = new List<string>();

                    FrameworkElement element = document.Source.Children[itemIndex] as FrameworkElement;
                    FrameworkElement borderControl = null;

                    if (element is UserControls.UserControlSeparator)
                    {
                        if (!string.IsNullOrEmpty((element as UserControls.UserControlSeparator).Description))
                            listofBookmark.Add((element as UserControls.UserControlSeparator).Description);

                        element = CreateGroupTitle(element as UserControls.UserControlSeparator);
                        totalHeight += MeasureHeight(element);

                        // Runs of separators are folded into one block, so group titles stay on
                        // the same page as the content that follows them; each one adds its
                        // caption height and its bookmark.
                        if (document.Source.Children.Count > itemIndex + 1 && document.Source.Children[itemIndex + 1] is UserControls.UserControlSeparator)
                        {
                            while (document.Source.Children.Count > itemIndex + 1 && document.Source.Children[itemIndex + 1] is UserControls.UserControlSeparator)
                            {
                                itemIndex++;
                                element = document.Source.Children[itemIndex] as FrameworkElement;
                                if (!string.IsNullOrEmpty((element as UserControls.UserControlSeparator).Description))
                                    listofBookmark.Add((element as UserControls.UserControlSeparator).Description);

                                element = CreateGroupTitle(element as UserControls.UserControlSeparator);
                                totalHeight += MeasureHeight(element);
                            }
                        }

                        // A block that ends in separators at the end of the Source has no content
                        // child, and MeasureHeight returns 0 for null.
                        if (itemIndex < document.Source.Children.Count - 1)
                            borderControl = document.Source.Children[itemIndex + 1] as FrameworkElement;
                    }
                    else
                    {
                        // Moving back one makes itemIndex + 1 point at this element, and the += 2
                        // step then advances by only one.
                        itemIndex--;
                        element = null;
                        borderControl = document.Source.Children[itemIndex + 1] as FrameworkElement;
                    }

                    totalHeight += MeasureHeight(borderControl);

                    // A page break is only taken when blockStart is above 0, so the first block of
                    // a document always stays on its page even if it is taller than the page.
                    // ConstructPage then scales it down to fit. The break index totalRow +
                    // blockStart is the flat row where the new page starts, which is the first
                    // separator of the block.
                    if ((currentPageHeight - totalHeight) < 0 && blockStart > 0)
                    {
                        _pageBreakBefore.Add(totalRow + blockStart);
                        _documentOnPage.Add(document);
                        ++_pageCount;
                        currentPageHeight = _availableHeight - totalHeight;
                    }
                    else
                    {
                        // The block fits, so its height is subtracted. Example with 890 available:
                        // blocks of 500 and 300 fit and leave 90, a third block of 200 causes a
                        // break, and the new page has 890 - 200 = 690 left.
                        currentPageHeight -= totalHeight;
                    }
                    // Bookmarks get the page as it stands after any break, which is the page their
                    // block is printed on.
                    if (listofBookmark.Count > 0)
                    {
                        foreach (string bookmark in listofBookmark)
                        {
                            tocEntry.SubChapter.Add(new TOCEntry() { Chapter = bookmark, Page = _pageCount });
                        }
                    }
                }

                // totalRow becomes the flat offset of the next document's first child, which
                // matches its position in _itemsSource after DisconnectElements.
                totalRow += document.Source.Children.Count;

                // The initial _pageCount of 1 already counts the last document's final page; every
                // other document end opens a page for the next document.
                if (i < _documents.Count - 1)
                    ++_pageCount;

                // The end of the document closes its last page. With this entry, _pageBreakBefore
                // and _documentOnPage end up with exactly _pageCount entries each.
                _pageBreakBefore.Add(totalRow);
                _documentOnPage.Add(document);
            }
        }

        /// <summary>
        /// Measures against the full page size. When the element is wider than the printable width,
        /// it returns the height the element will have once ConstructPage scales it down to that
        /// width. Example: a desired size of 1000 x 200 with 800 printable gives 200 / 1000 * 800 =
        /// 160. Null counts as 0.
        /// </summary>
        private double MeasureHeight(FrameworkElement element)
        {
            if (element == null)
                return 0;

            element.Measure(this.PageSize);
            double measureWidth = this.PageSize.Width - PageMargin.Left - PageMargin.Right;

            if (element.DesiredSize.Width > measureWidth && measureWidth > 0)
            {
                return element.DesiredSize.Height / element.DesiredSize.Width * measureWidth;
            }
            else
            {
                return element.DesiredSize.Height;
            }
        }

        /// <summary>
        /// The title block is used for every page header and for header measurements; it is
        /// centered, uses the TopTitle style, and is trimmed with an ellipsis.
        /// </summary>
        private object CreateDocumentHeader(string Title)
        {
            Border border = new Border();
            TextBlock textblock = new TextBlock();
            textblock.Style = ResourceDictionary["TopTitle"] as Style;
            textblock.TextTrimming = TextTrimming.CharacterEllipsis;
            textblock.Text = Title;
            textblock.HorizontalAlignment = HorizontalAlignment.Center;
            border.Child = textblock;
            return border;
        }

        /// <summary>
        /// Footer with the current date and time and, after the intro pages, a page number that
        /// counts content pages only. Example: with 2 intro pages and a PageCount of 7, pageNumber
        /// 3 shows Page 1 of 5.
        /// </summary>
        private object CreateDocumentFooter(int pageNumber)
        {
            Grid section = new Grid();
            section.Margin = new Thickness(0, 10, 0, 0);
            ColumnDefinition cd;
            cd = new ColumnDefinition();
            cd.Width = new GridLength(0.5, GridUnitType.Star);
            TextBlock footerText1 = new TextBlock();
            footerText1.Style = DocumentFooterTextStyle;

            footerText1.Text = DateTime.Now.ToString("dd-MMM-yyy HH:mm");
            section.Children.Add(footerText1);

            // Cover and TOC pages, and the measuring calls that pass 0, get no page text.
            if (pageNumber > _introPageCount)
            {
                TextBlock footerText = new TextBlock();
                footerText.Style = DocumentFooterTextStyle;

                footerText.Text = "Page " + (pageNumber - _introPageCount) + " of " + (this.PageCount - _introPageCount);
                footerText.SetValue(Grid.ColumnProperty, 1);
                footerText.HorizontalAlignment = HorizontalAlignment.Right;

                section.Children.Add(footerText);
            }
            return section;
        }

        /// <summary>
        /// Builds TOC pages from the TOC entries. Each chapter becomes a section grid, and sections
        /// are stacked in a grid until the next one would overflow the page. Each filled grid then
        /// becomes one intro Document, and these grids are put in front of the page lists.
        /// </summary>
        private void CreateTOCPages()
        {
            List<Document> newDocs = new List<Document>();
            Grid parent = new Grid();
            Document doc;
            ColumnDefinition cd;

            cd = new ColumnDefinition();
            cd.Width = new GridLength(this.PageSize.Width - PageMargin.Left - PageMargin.Right);
            parent.ColumnDefinitions.Add(cd);

            for (int i = 0; i < TOC.Count; i++)
            {
                TOCEntry Chapter = TOC[i];
                Grid TOCSection = new Grid();
                cd = new ColumnDefinition();
                cd.Width = new GridLength(1, GridUnitType.Star);
                TOCSection.ColumnDefinitions.Add(cd);
                cd = new ColumnDefinition();
                cd.Width = new GridLength(30, GridUnitType.Star);
                TOCSection.ColumnDefinitions.Add(cd);
                cd = new ColumnDefinition();
                cd.Width = new GridLength(30);
                TOCSection.ColumnDefinitions.Add(cd);

                double height = 0;

                ContentControl header = new ContentControl();
                header.Content = CreateDocumentHeader(Properties.Resources.ResourceManager.GetString("TOCHeader"));
                height = MeasureHeight(header);
                ContentControl footer = new ContentControl();
                footer.Content = CreateDocumentFooter(0);
                height += MeasureHeight(footer);
                height += PageMargin.Bottom + PageMargin.Top;
                // The space for TOC sections is the page height minus the TOC header, a footer,
                // and the top and bottom margins.
                double maxHeight = this.PageSize.Height - height;

                CreateTOCEntries(TOCSection, Chapter);

                // The grid built so far is measured together with this section.
                if (MeasureHeight(parent) + MeasureHeight(TOCSection) > maxHeight)
                {
                    bool addTOCSection = false;
                    // A section that is too tall for an empty grid is still placed on that grid,
                    // so it gets a page of its own.
                    if (parent.Children.Count == 0)
                    {
                        parent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        TOCSection.SetValue(Grid.RowProperty, parent.RowDefinitions.Count - 1);
                        parent.Children.Add(TOCSection);

                        addTOCSection = true;
                    }

                    doc = new Document()
                    {
                        Title = Properties.Resources.ResourceManager.GetString("TOCHeader"),
                        Source = parent
                    };
                    newDocs.Add(doc);
                    // Each closed grid is one intro page.
                    ++_introPageCount;

                    parent = new Grid();
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(this.PageSize.Width - PageMargin.Left - PageMargin.Right);
                    parent.ColumnDefinitions.Add(cd);
                    // Otherwise the section that did not fit starts the new grid.
                    if (!addTOCSection)
                    {
                        parent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        TOCSection.SetValue(Grid.RowProperty, parent.RowDefinitions.Count - 1);
                        parent.Children.Add(TOCSection);
                    }
                }
                else
                {
                    parent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    TOCSection.SetValue(Grid.RowProperty, parent.RowDefinitions.Count - 1);
                    parent.Children.Add(TOCSection);
                }
                // After the last chapter, the grid in progress is closed as the final TOC page; if
                // a break has just emptied it, this page has no sections.
                if (i >= TOC.Count - 1)
                {
                    doc = new Document()
                    {
                        Title = Properties.Resources.ResourceManager.GetString("TOCHeader"),
                        Source = parent
                    };
                    newDocs.Add(doc);
                    ++_introPageCount;
                }
            }
            // Inserting from last to first at index 0 keeps the TOC pages in order. Their break
            // values i + 1 - _introPageCount become i + 1 once GetPage adds the intro count, so
            // TOC page i shows exactly item i. Example with 2 TOC pages: [-1, 0] gives the ends 1
            // and 2.
            for (int i = newDocs.Count - 1; i >= 0; i--)
            {
                Document doc2 = newDocs[i];
                _documentOnPage.Insert(0, doc2);
                _itemsSource.Insert(0, doc2.Source);
                ++_pageCount;
                _pageBreakBefore.Insert(0, i + 1 - _introPageCount);
            }
        }

        /// <summary>
        /// Adds a chapter row, with the caption across the first two columns and its page number in
        /// the fixed last column. Sub-chapters go into a nested grid in a new row placed in columns
        /// 1 and 2, so they are indented by the width of column 0; the recursion allows any depth.
        /// </summary>
        private void CreateTOCEntries(Grid Parent, TOCEntry Chapter)
        {
            Parent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            TextBlock chapter = new TextBlock() { Text = Chapter.Chapter, Style = ResourceDictionary["TOCCaption"] as Style };
            Grid.SetColumn(chapter, 0);
            Grid.SetColumnSpan(chapter, 2);
            Grid.SetRow(chapter, Parent.RowDefinitions.Count - 1);
            Parent.Children.Add(chapter);
            TextBlock page = new TextBlock() { Text = Chapter.Page.ToString(), Style = ResourceDictionary["TOCPage"] as Style };
            Grid.SetColumn(page, 2);
            Grid.SetRow(page, Parent.RowDefinitions.Count - 1);
            Parent.Children.Add(page);
            if (Chapter.SubChapter.Count > 0)
            {
                Parent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                Grid subParent = new Grid();
                ColumnDefinition cd;
                cd = new ColumnDefinition();
                // With 1* and 30* beside a fixed 30, column 0 takes 1/31 of the width left after
                // the 30; for example, 670 / 31 is about 21.6 when the width is 700.
                cd.Width = new GridLength(1, GridUnitType.Star);
                subParent.ColumnDefinitions.Add(cd);
                cd = new ColumnDefinition();
                cd.Width = new GridLength(30, GridUnitType.Star);
                subParent.ColumnDefinitions.Add(cd);
                cd = new ColumnDefinition();
                cd.Width = new GridLength(30);
                subParent.ColumnDefinitions.Add(cd);
                Grid.SetColumn(subParent, 1);
                Grid.SetColumnSpan(subParent, 2);
                Grid.SetRow(subParent, Parent.RowDefinitions.Count - 1);
                foreach (TOCEntry entry in Chapter.SubChapter)
                {
                    CreateTOCEntries(subParent, entry);
                }
                Parent.Children.Add(subParent);
            }
        }

        /// <summary>
        /// Builds the cover page: the cover element in a one-row grid of printable width, with no
        /// title and no footer, inserted at the very front.
        /// </summary>
        private void CreateCoverPage()
        {
            Grid parent = new Grid();
            ColumnDefinition columnDefinition = new ColumnDefinition();

            columnDefinition.Width = new GridLength(this.PageSize.Width - PageMargin.Left - PageMargin.Right);
            parent.ColumnDefinitions.Add(columnDefinition);

            parent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            _coverPage.SetValue(Grid.RowProperty, parent.RowDefinitions.Count - 1);
            parent.Children.Add(_coverPage);

            Document doc = new Document()
            {
                Title = String.Empty,
                Source = parent,
                Footer = false
            };

            _introPageCount++;

            _documentOnPage.Insert(0, doc);

            _itemsSource.Insert(0, doc.Source);
            ++_pageCount;
            // This value is inserted after _introPageCount has been raised, so 1 - _introPageCount
            // plus the intro count in GetPage gives 1, and the cover page holds item 0 alone. The
            // TOC values already stored still work because the larger intro count shifts them by
            // one, matching the cover grid now at index 0 of _itemsSource.
            _pageBreakBefore.Insert(0, 1 - _introPageCount);
        }

        /// <summary>
        /// Adds one row of the given height; a null grid is ignored.
        /// </summary>
        private void AddGridRow(Grid grid, GridLength rowHeight)
        {
            if (grid == null) return;

            RowDefinition definition = new RowDefinition();
            definition.Height = rowHeight;
            grid.RowDefinitions.Add(definition);
        }

        #endregion Methods

        /// <summary>
        /// Source of the caption, title and TOC styles, loaded once for the type from the library's
        /// own resource dictionary; an entry read by key that is not a Style becomes null through
        /// the as cast.
        /// </summary>
        private static readonly ResourceDictionary ResourceDictionary = new ResourceDictionary() { Source = new Uri("pack://application:,,,/GALDALOR.Commons.GenericDataControl;component/Resources/GenericDictionary.xaml") };
    }
}
