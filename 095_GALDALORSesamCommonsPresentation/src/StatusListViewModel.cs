/*
 * Loads an RSS status feed in the background and exposes its items newest first. The constructor
 * sets the localized title and starts a pool task that reads the feed from the preference URI. The
 * task turns each dated item into a StatusListItem with a cleaned title and description. It then
 * assigns the sorted list to Items, which raises change notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore;

public class StatusListViewModel : ToolViewModel
{
#region Types and Structures

private enum LocalizationKeys
{
Title,
DownloadFailed
}

#endregion

#region Instance Fields

/// <summary>
/// Stays null until Download has parsed the feed.
/// </summary>
private IList<StatusListItem> items;

#endregion

#region Object Model

public StatusListViewModel(ILocalizationService localizationService, IPresentationPreferences presentationPreferences)
: base(localizationService)
{
this.Title = this.GetLocalizedString(LocalizationKeys.Title);

	this.DownloadAsync(presentationPreferences.StatusListFeedUri);
}
#endregion

#region Public Properties

public IList<StatusListItem> Items
{
get => this.items;
	set
{
	this.items = value;
	this.RaisePropertyChanged(() => this.Items);
}
}
#endregion

#region Methods

private void Download(string url)
{
try
	{
		using var xmlReader = new XmlTextReader(url);
		xmlReader.DtdProcessing = DtdProcessing.Ignore;
		var document = new XmlDocument();
		document.Load(xmlReader);
		var nodes = document.SelectNodes("/rss/channel/item");

		if (nodes is null)
		{
			return;
		}

		var result = new List<StatusListItem>();

		foreach (XmlNode node in nodes)
		{
			var dateNode = node.SelectSingleNode("pubDate");
			var titleNode = node.SelectSingleNode("title");
			var descriptionNode = node.SelectSingleNode("description");

			// Items without pubDate, or with a date the current culture cannot read, are skipped.
			if (dateNode is null)
			{
				continue;
			}

			if (!DateTime.TryParse(dateNode.InnerText, out var date))
			{
				continue;
			}

			var title = titleNode is not null ? titleNode.InnerText : string.Empty;
			var description = descriptionNode is not null ? descriptionNode.InnerText : string.Empty;

			// remove 'BRIX Explorer'
			var name = ApplicationUtilities.GetApplicationName();

			// Example: with application name App, "App: main: Fixed crash" becomes "main: Fixed
			// crash" here and "Fixed crash" after the branch step.
			title = title.Replace(name + ": ", string.Empty).Trim();

			// remove branch
			var index = title.IndexOf(": ", StringComparison.InvariantCulture);

			// Requiring index > 0 leaves a title alone when it begins with ": ".
			if (index > 0)
			{
				title = title.Substring(index + 2);
			}

			// fix line breaks
			description = description.Replace("\r\n", string.Empty);
			// Both multi-tag replacements must run before the single <br /> one, which would
			// otherwise consume their tags.
			description = description.Replace("<br />- ", "\n- ").Trim();
			description = description.Replace("<br /><br />", "\n\n").Trim();
			description = description.Replace("<br />", " ").Trim();

			result.Add(new()
			{
				Description = description,
				Time = date,
				Title = title
			});
		}

		this.Items = [.. result.OrderByDescending(item => item.Time)];
	}
catch (WebException ex)
	{
		this.TraceLocalizedLine(LocalizationKeys.DownloadFailed, ex.Message);
	}
}

private void DownloadAsync(string uri)
{
// The task is discarded, so Download runs on a pool thread and sets Items from there.
_ = Task.Factory.StartNew(() => this.Download(uri));
}
#endregion
}
