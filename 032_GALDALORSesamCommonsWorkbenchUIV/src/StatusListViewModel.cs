/*
 * Fills a tool window with news entries read from an RSS feed whose address comes from the
 * presentation preferences. The constructor starts Download on a background task. Download loads
 * the feed and turns each /rss/channel/item with a readable pubDate into a StatusListItem with a
 * cleaned title and description. It then assigns the list, newest first, to Items. Items stays
 * null until a download succeeds, and a WebException is only traced.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using System.Xml;

    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.PresentationCore;

    public class StatusListViewModel : ToolViewModel
    {
        private IList<StatusListItem> items;

        public StatusListViewModel(ILocalizationService localizationService, IPresentationPreferences presentationPreferences)
            : base(localizationService)
        {
            this.Title = this.GetLocalizedString(LocalizationKeys.Title);
            // The constructor returns at once; Items is assigned later from the worker thread, and
            // its PropertyChanged is raised there.
            this.DownloadAsync(presentationPreferences.StatusListFeedUri);
        }

        public IList<StatusListItem> Items
        {
            get { return this.items; }
            set
            {
                this.items = value;
                this.RaisePropertyChanged("Items");
            }
        }

        private void Download(string url)
        {
            try
            {
                using (var xmlReader = new XmlTextReader(url))
                {
                    // DTDs are ignored and the document has no resolver, so loading parses only
                    // the fetched feed text.
                    xmlReader.DtdProcessing = DtdProcessing.Ignore;
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(xmlReader);

                    var nodes = doc.SelectNodes("/rss/channel/item");
                    // SelectNodes gives an empty list, not null, when there are no matches, so a
                    // feed without items sets Items to an empty list.
                    if (nodes == null)
                    {
                        return;
                    }

                    var statusListItems = new List<StatusListItem>();
                    foreach (XmlNode node in nodes)
                    {
                        var dateNode = node.SelectSingleNode("pubDate");
                        var titleNode = node.SelectSingleNode("title");
                        var descriptionNode = node.SelectSingleNode("description");

                        if (dateNode == null)
                        {
                            continue;
                        }

                        // Entries with an unreadable date are skipped; only
                        // WebException is caught below.
                        DateTime date;
                        if (!DateTime.TryParse(dateNode.InnerText, out date))
                        {
                            continue;
                        }
                        // Missing title or description elements become empty strings, so the
                        // replacements below never see null.
                        string title = titleNode != null ? titleNode.InnerText : string.Empty;
                        string description = descriptionNode != null ? descriptionNode.InnerText : string.Empty;

                        // Remove the product name from the title
                        string productName = ApplicationUtilities.GetApplicationName();
                        // After the application-name prefix is removed, a title "A: B" has ": " at
                        // index 1 and becomes "B"; an index of 0 or no match keeps the title.
                        title = title.Replace(productName + ": ", string.Empty).Trim();
                        var index = title.IndexOf(": ", StringComparison.InvariantCulture);
                        if (index > 0)
                        {
                            title = title.Substring(index + 2);
                        }

                        // Minor format description
                        description = description.Replace("\r\n", string.Empty);
                        // Order matters: "<br />- " becomes a list line first, then paired breaks
                        // become a blank line, and only the remaining single breaks become spaces;
                        // for example, "a<br />- b" gives "a\n- b".
                        description = description.Replace("<br />- ", "\n- ").Trim();
                        description = description.Replace("<br /><br />", "\n\n").Trim();
                        description = description.Replace("<br />", " ").Trim();

                        statusListItems.Add(new StatusListItem
                                            {
                                                Description = description,
                                                Time = date,
                                                Title = title
                                            });
                    }

                    this.Items = statusListItems.OrderByDescending(item => item.Time).ToList();
                }
            }
            catch (WebException e)
            {
                this.TraceLocalizedLine(LocalizationKeys.DownloadFailed, e.Message);
            }
        }

        private void DownloadAsync(string uri)
        {
            // The task is not stored or awaited, so nothing observes it after it starts.
            Task.Factory.StartNew(
                    () =>
                    {
                        this.Download(uri);
                    });
        }

        private enum LocalizationKeys
        {
            Title,
            DownloadFailed
        }
    }
}
