/*
 * Drives a help pane that shows one HTML page at a time through Source and can full-text search
 * the help folder for the current culture. The constructor subscribes to selection messages,
 * builds the toolbar and opens the index page. After that, a selection change points Source at the
 * selected concept's help file, or back at the index when nothing is selected. Setting
 * SearchString reruns Search, which scores every HTML file by case-insensitive match counts and
 * fills SearchResults highest score first. Each result's command opens its page and empties the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore;

/// <summary>
///     View model class for the dynamic help window.
/// </summary>
public class DynamicHelpViewModel : ToolViewModel
{
#region enums

private enum LocalizationKeys
{
HelpIndex,
HelpIndexDescription,
Search,
SearchHeader,
Title
}

#endregion enums

#region fields

/// <summary>
/// Resolves a help key, either a concept's type name or "Index", to the file path that is put into
/// Source.
/// </summary>
private readonly IHelpService helpService;
private readonly IDispatcherService dispatcherService;
private string searchHeader;
private string searchString;
private string source;

#endregion fields

#region ctors

/// <summary>
///     Initializes a new instance of the <see cref="DynamicHelpViewModel" /> class.
/// </summary>
/// <param name="localizationService">The localization service.</param>
/// <param name="eventAggregator">The event aggregator.</param>
/// <param name="helpService">The help service.</param>
public DynamicHelpViewModel(ILocalizationService localizationService, IEventAggregator eventAggregator,
						IHelpService helpService, IDispatcherService dispatcherService)
	: base(localizationService)
{
	this.helpService = helpService;
	this.dispatcherService = dispatcherService;

	// Without an aggregator, selection changes are never received and the pane stays on whatever
	// page is open.
	if (eventAggregator is not null)
	{
		eventAggregator.Subscribe<SelectionChangedMessage>(HandleSelectionChanged);
	}

	Title = this.GetLocalizedString(LocalizationKeys.Title);

	// 1. Create the toolbar.
	ToolBar = new(this, this);

	// 2. Create View
	SearchResults = [];

	// 3. Update the toolbar.
	UpdateToolBar();

	// Must run after SearchResults is created, because OpenIndex clears that collection.
	OpenIndex();
}
#endregion ctors

#region Properties

public string SearchHeader
{
get => this.searchHeader;
set => this.SetValue(ref this.searchHeader, value, () => SearchHeader);
}

public string SearchLabel => this.GetLocalizedString(LocalizationKeys.Search);

public ObservableCollection<SearchResult> SearchResults { get; private set; }

public string SearchString
{
get => this.searchString;
// Search runs only when SetValue returns true, so assigning the same text again does not rescan
// the files.
set { if (this.SetValue(ref this.searchString, value, () => SearchString)) OnSearchStringChanged(); }
}

public string Source
{
get => this.source;
set => this.SetValue(ref this.source, value, () => Source);
}

public ToolBarViewModel ToolBar { get; private set; }
#endregion Properties

#region methods

public void Search()
{
// Results are cleared first, so an empty search string or a missing culture folder leaves an empty
// list and the previous header.
SearchResults.Clear();

	if (string.IsNullOrEmpty(SearchString))
	{
		return;
	}

	this.SearchHeader = this.FormatLocalizedString(LocalizationKeys.SearchHeader, this.SearchString);

	// Help pages live in a Help subfolder named after the current culture, beside the executable.
	var helpRoot = Path.Combine(ApplicationUtilities.GetExecutableDirectory(), "Help\\" + LocalizationService.CurrentCulture);

	if (!Directory.Exists(helpRoot))
	{
		return;
	}

	var files = Directory.GetFiles(helpRoot, "*.html");

	var rTitle = new Regex("<title>(.*)</title>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
	var rDescription =
		new Regex("<meta.*?name=\"description\".*?content=\"(.*?)\".*?/>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
	var rKeywords =
		new Regex("<meta.*?name=\"keywords\".*?content=\"(.*?)\".*?/>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
	// Multiline makes $ match a line end, so the fallback description is the first paragraph's
	// text up to </p> or the end of its line.
	var rBody = new Regex("<p>(.*?)(?:$|</p>)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
	var rTags = new Regex("<.*?>", RegexOptions.Compiled);
	var result = new List<SearchResult>();

	foreach (var file in files)
	{
		var name = Path.GetFileNameWithoutExtension(file);

		// 1. Do not show index pages.
		if (name == "Index")
		{
			continue;
		}

		// 2. Load the page.
		var content = File.ReadAllText(file);
		var title = string.Empty;
		var description = string.Empty;
		var keywords = string.Empty;

		var mTitle = rTitle.Match(content);
		if (mTitle.Success)
		{
			title = mTitle.Groups[1].Value;
		}

		var mDescription = rDescription.Match(content);
		if (mDescription.Success)
		{
			description = mDescription.Groups[1].Value;
		}

		var mKeywords = rKeywords.Match(content);
		if (mKeywords.Success)
		{
			keywords = mKeywords.Groups[1].Value;
		}

		// A page without a usable title is listed under its file name.
		if (string.IsNullOrWhiteSpace(title))
		{
			title = Path.GetFileNameWithoutExtension(file);
		}

		if (string.IsNullOrWhiteSpace(description))
		{
			var mBody = rBody.Match(content);

			if (mBody.Success)
			{
				description = rTags.Replace(mBody.Groups[1].Value, string.Empty);
			}
		}

		// 3. Calculate the score.
		var score = 0.0;

		// Example: three hits in the raw page, one in the title, none in the description and one
		// in the keywords gives 3 + 10 + 0 + 5 = 18. Title text is also part of content, so title
		// hits count twice.
		score += GetSearchScore(content, this.SearchString);
		score += GetSearchScore(title, this.SearchString) * 10;
		score += GetSearchScore(description, this.SearchString) * 5;
		score += GetSearchScore(keywords, this.SearchString) * 5;

		// Pages with no hit anywhere are left out of the results.
		if (score <= 0.0)
		{
			continue;
		}

		// 4. Add the results.
		var url = file;

		result.Add(new()
		{
			Text = title,
			Description = description,
			Score = score,
			Command = new DelegateCommand(() =>
			{
				OpenPage(url);
			})
		});
	}

	foreach (var item in result.OrderByDescending(r => r.Score))
	{
		SearchResults.Add(item);
	}
}

private double GetSearchScore(string text, string substring)
{
if (text == null)
{
	throw new ArgumentNullException(nameof(text));
}

	var result = 0;
	var index = 0;

	// Counts non-overlapping matches, so "aa" in "aaaa" scores 2. Search has already rejected an
	// empty substring.
	while ((index = text.IndexOf(substring, index, StringComparison.InvariantCultureIgnoreCase)) != -1)
	{
		index += substring.Length;
		result++;
	}

	return result;
}

private void HandleSelectionChanged(SelectionChangedMessage msg)
{
// The lookup and the Source change run through the dispatcher service.
this.dispatcherService.Invoke(() =>
{
	// Only the first selected concept counts, and its runtime type name is the help key.
	var concept = msg.GetSelectedConcepts().FirstOrDefault();

	if (concept is not null)
	{
		Source = this.helpService.GetHelpFile(concept.GetType().Name);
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

private void OpenIndex()
{
Source = this.helpService.GetHelpFile("Index");
	SearchResults.Clear();
}

/// <summary>
/// Clearing the results closes the list once a page is chosen.
/// </summary>
private void OpenPage(string url)
{
Source = url;
	SearchResults.Clear();
}

private void UpdateToolBar()
{
// 1. Remove all items
ToolBar.Items.Clear();

	// 2. Add toolbar items.
	ToolBar.AddButton(LocalizationKeys.HelpIndex, () => OpenIndex(), text: LocalizationKeys.HelpIndex, description: LocalizationKeys.HelpIndexDescription);
}
#endregion methods
}

/// <summary>
///     Represents a search result.
/// </summary>
public class SearchResult
{
public ICommand Command { get; set; }

public string Description { get; set; }

public double Score { get; set; }

public string Text { get; set; }
}
