/*
 * Drives a help pane that shows an HTML help page through Source and can search the help files on
 * disk. Selecting a concept loads the help page for the first selected concept's type; an empty
 * selection loads the Index page. Typing in SearchString runs Search on every change. Search scans
 * the culture's help folder, ranks the pages and fills SearchResults with commands that open each
 * page. Opening a page, or the index, clears the results.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
  /// <summary>
  /// Represents a tool view model for help tool view.
  /// </summary>
  public class DynamicHelpViewModel : ToolViewModel
  {
    private enum LocalizationKeys
    {
      [Description("Help Index")]
      HelpIndex,
      [Description("Go to Index page")]
      HelpIndexDescription,
      [Description("Search")]
      Search,
      [Description("Search results for `{0}`")]
      SearchHeader,
      [Description("Help")]
      Title,
    }

    /// <summary>
    /// Resolves a help page name, either a concept type name or "Index", to the value assigned to
    /// Source.
    /// </summary>
    private readonly IHelpService helpService;
    private readonly IDispatcherService dispatcherService;
    private string searchHeader;
    private string searchString;
    private string source;

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicHelpViewModel"/> class.
    /// </summary>
    public DynamicHelpViewModel(ILocalizationService localizationService, IEventAggregator eventAggregator, IHelpService helpService, IDispatcherService dispatcherService)
      : base(localizationService)
    {
      // SearchResults and ToolBar must exist before OpenIndex and UpdateToolBar run below, because
      // those calls clear them.
      this.helpService = helpService;
      this.dispatcherService = dispatcherService;
      if (eventAggregator != null)
      {
        eventAggregator.Subscribe<SelectionChangedMessage>(HandleSelectionChanged);
      }
      Title = this.GetLocalizedString(LocalizationKeys.Title);
      ToolBar = new ToolBarViewModel(this, this);
      SearchResults = new ObservableCollection<SearchResult>();
      UpdateToolBar();
      // Open Index page by default.
      OpenIndex();
    }

    /// <summary>
    /// Gets or sets the search header.
    /// </summary>
    public string SearchHeader
    {
      get { return searchHeader; }
      set { SetValue(ref searchHeader, value, "SearchHeader"); }
    }
    
    /// <summary>
    /// Gets or sets the search label.
    /// </summary>
    public string SearchLabel
    {
      get { return this.GetLocalizedString(LocalizationKeys.Search); }
    }

    /// <summary>
    /// Gets or sets the search results.
    /// </summary>
    public ObservableCollection<SearchResult> SearchResults { get; private set; }
    
    /// <summary>
    /// Gets or sets the search string.
    /// </summary>
    public string SearchString
    {
      get { return searchString; }
      set
      {
        // Runs only when the value actually changed, so every edit triggers a full rescan of the
        // help files.
        if (SetValue(ref searchString, value, "SearchString"))
        {
          OnSearchStringChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets the source.
    /// </summary>
    public string Source
    {
      get { return source; }
      set { SetValue(ref source, value, "Source"); }
    }

    /// <summary>
    /// Gets the tool bar.
    /// </summary>
    public ToolBarViewModel ToolBar { get; private set; }

    /// <summary>
    /// Performs search.
    /// </summary>
    public void Search()
    {
      // Results are cleared first, so an empty search string leaves the list empty but keeps the
      // previous SearchHeader.
      SearchResults.Clear();
      if (string.IsNullOrEmpty(SearchString))
      {
        return;
      }

      SearchHeader = this.FormatLocalizedString(LocalizationKeys.SearchHeader, SearchString);

      // Pages are looked up in Help\ plus the current culture, under the executable's folder. A
      // missing folder yields no results.
      var helpBaseDirectory = Path.Combine(ApplicationUtilities.GetExecutableDirectory(), @"Help\" + base.LocalizationService.CurrentCulture);
      if (!Directory.Exists(helpBaseDirectory))
      {
        return;
      }
      var liveHelpDocumentPath = helpBaseDirectory;

      // Only .html files directly in that folder are scanned, not subfolders.
      var files = Directory.GetFiles(liveHelpDocumentPath, "*.html");
      var titleExpression = new Regex(@"<title>(.*)</title>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
      var descriptionExpression = new Regex(@"<meta.*?name=""description"".*?content=""(.*?)"".*?/>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
      var keywordsExpression = new Regex(@"<meta.*?name=""keywords"".*?content=""(.*?)"".*?/>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
      // Takes the first paragraph's text up to </p> or the end of its line, because Multiline
      // makes $ match at line ends.
      var paragraphExpression = new Regex(@"<p>(.*?)(?:$|</p>)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
      var tagExpression = new Regex(@"<.*?>", RegexOptions.Compiled);

      var results = new List<SearchResult>();
      foreach (var file in files)
      {
        // The Index page is never offered as a search hit.
        if (Path.GetFileNameWithoutExtension(file) == "Index")
        {
          continue;
        }
        var contents = File.ReadAllText(file);

        var title = string.Empty;
        var description = string.Empty;
        var keywords = string.Empty;

        var match = titleExpression.Match(contents);
        if (match.Success)
        {
          title = match.Groups[1].Value;
        }

        match = descriptionExpression.Match(contents);
        if (match.Success)
        {
          description = match.Groups[1].Value;
        }

        match = keywordsExpression.Match(contents);
        if (match.Success)
        {
          keywords = match.Groups[1].Value;
        }

        if (string.IsNullOrWhiteSpace(title))
        {
          // If title tag is not specified, use file name.
          title = Path.GetFileNameWithoutExtension(file);
        }

        // A page with no description meta tag falls back to its first paragraph, with inner tags
        // removed.
        if (string.IsNullOrWhiteSpace(description))
        {
          // Otherwise, extract first paragraph.
          match = paragraphExpression.Match(contents);
          if (match.Success)
          {
            description = tagExpression.Replace(match.Groups[1].Value, string.Empty);
          }
        }

        // Weights matches in the title ×10 and in the description and keywords ×5. For example,
        // searching "grid" with 3 hits in the raw HTML, 1 in the title and 1 in the keywords
        // scores 3 + 10 + 5 = 18. The raw contents also contain the title and meta text, so those
        // hits count again there.
        var score = 0.0;
        score += GetSearchScore(contents, SearchString);
        score += GetSearchScore(title, SearchString) * 10;
        score += GetSearchScore(description, SearchString) * 5;
        score += GetSearchScore(keywords, SearchString) * 5;

        // Pages with no match at all are dropped.
        if (score > 0.0)
        {
          var url = file;
          results.Add(new SearchResult
          {
            Text = title,
            Description = description,
            Score = score,
            Command = new DelegateCommand(() => OpenPage(url)),
          });
        }
      }

      // Highest score first. OrderByDescending is stable, so ties keep the order returned by
      // Directory.GetFiles.
      foreach (var result in results.OrderByDescending(r => r.Score))
      {
        SearchResults.Add(result);
      }
    }

    /// <summary>
    /// Counts non-overlapping, case-insensitive occurrences; for example, "aa" occurs once in
    /// "aaa". Search only calls this after rejecting an empty substring.
    /// </summary>
    private double GetSearchScore(string text, string substring)
    {
      if (text == null)
      {
        throw new ArgumentNullException("text");
      }

      int result = 0;
      int current = 0;
      while ((current = text.IndexOf(substring, current, StringComparison.InvariantCultureIgnoreCase)) != -1)
      {
        current += substring.Length;
        result++;
      }
      return result;
    }

    private void HandleSelectionChanged(SelectionChangedMessage msg)
    {
      // Runs the update through the dispatcher service, so that Source and SearchResults change
      // there rather than on the caller's thread.
      dispatcherService.Invoke(() => {
        var concept = msg.GetSelectedConcepts().FirstOrDefault();
        if (concept != null)
        {
          // Only the first selected concept counts, and its page is looked up by its runtime type
          // name.
          Source = helpService.GetHelpFile(concept.GetType().Name);
        }
        else
        {
          OpenIndex();
        }
      });
    }

    private void OnSearchStringChanged()
    {
      Search();
    }

    /// <summary>
    /// Navigating to the index or to a result hides the result list by clearing it.
    /// </summary>
    private void OpenIndex()
    {
      Source = helpService.GetHelpFile("Index");
      SearchResults.Clear();
    }

    private void OpenPage(string url)
    {
      Source = url;
      SearchResults.Clear();
    }

    private void UpdateToolBar()
    {
      // Clearing first keeps repeated calls from adding a second Index button.
      ToolBar.Items.Clear();
      ToolBar.AddButton(
          LocalizationKeys.HelpIndex,
          OpenIndex,
          null,
          Key.None,
          ModifierKeys.None,
          LocalizationKeys.HelpIndex,
          LocalizationKeys.HelpIndexDescription,
          true,
          null);
    }
  }

  /// <summary>
  /// Represents search result for <see cref="DynamicHelpViewModel"/>.
  /// </summary>
  public class SearchResult
  {
    /// <summary>
    /// Gets or sets the command to be performed.
    /// </summary>
    public ICommand Command { get; set; }

    /// <summary>
    /// Gets or sets the description for current result.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the search score.
    /// </summary>
    public double Score { get; set; }

    /// <summary>
    /// Gets or sets the text for current result.
    /// </summary>
    public string Text { get; set; }
  }
}
