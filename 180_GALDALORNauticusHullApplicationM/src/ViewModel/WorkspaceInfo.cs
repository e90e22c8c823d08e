/*
 * Describes one workspace for display, with date texts, a tooltip and a share type that is loaded
 * in the background. Date texts use a format and culture that are worked out once and cached
 * statically for all instances. Reading ShareType while it is still Unknown starts a thread-pool
 * task. That task reads the workspace XML under the storage client root and writes the result back
 * through the private setter, which raises PropertyChanged.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    public class WorkspaceInfo : Observable
    {
        private WsShareTypes _shareType;
        private static string _dateFormat;
        private static CultureInfo _culture;

        public string Vessel { get; set; }
        public string Name { get; set; }
        public string RelPath { get; set; }
        public string CreatedBy { get; set; }
        public DateTime LastModified { get; set; }
        public DateTime LastAccess { get; set; }
        public string StatusText { get; set; }
        public Brush StatusColor { get; set; }

        public string LastModifiedText
        {
            get
            {
                // DateTime.MinValue stands for "no date", so an unset time shows as an empty cell
                // instead of year 0001.
                if (this.LastModified > DateTime.MinValue)
                    return this.LastModified.ToString(WorkspaceInfo.DateFormat);
                else
                    return string.Empty;
            }
        }

        public string LastAccessText
        {
            get
            {
                if (this.LastAccess > DateTime.MinValue)
                    return LastAccess.ToString(WorkspaceInfo.DateFormat);
                else
                    return string.Empty;
            }
        }

        public string ToolTipText
        {
            get
            {
                if (this.LastAccess > DateTime.MinValue)
                {
                    TimeSpan diff = System.DateTime.Now.Subtract(this.LastModified);
                    // Exact elapsed time selects the relative wording, but the calendar-day
                    // difference below decides between today, yesterday and weekday; modified at
                    // 23:00 and read at 01:00 the next morning gives diff of 2 hours and ld of 1,
                    // so the text is "yesterday".
                    if (diff.TotalDays < 7)
                    {
                        int ld = (System.DateTime.Now.Date - this.LastModified.Date).Days;
                        if (ld == 0)
                            return string.Format("Modified today {0}.", this.LastModified.ToString(WorkspaceInfo.Culture.DateTimeFormat.ShortTimePattern));
                        else if (ld == 1)
                            return string.Format("Modified yesterday {0}.", this.LastModified.ToString(WorkspaceInfo.Culture.DateTimeFormat.ShortTimePattern));
                        else
                            return string.Format("Modified {0} {1}.", this.LastModified.DayOfWeek.ToString(), this.LastModified.ToString(WorkspaceInfo.Culture.DateTimeFormat.ShortTimePattern));
                    }
                    else
                    {
                        // Seven days or more falls back to the full cached short date plus time.
                        return string.Format("Modified {0}.", this.LastModified.ToString(WorkspaceInfo.DateFormat));
                    }
                }
                else
                    return string.Format("{0}", this.Name);
            }
        }

        public WsShareTypes ShareType
        {
            get
            {
                // The first read returns Unknown while the lookup runs; the later change arrives
                // through the PropertyChanged notification. Each read made while the value is
                // still Unknown starts another lookup.
                if (_shareType == WsShareTypes.Unknown)
                    GetShareType();
                return _shareType;
            }
            private set
            {
                // Notifies only on a real change, so setting the same value again raises no event.
                if (_shareType == value)
                    return;
                _shareType = value;
                base.RaisePropertyChanged("ShareType");
            }
        }

        private async void GetShareType()
        {
            // When this is started from the UI thread, the await resumes there, so PropertyChanged
            // is raised on the UI thread.
            ShareType = await GetShareTypeAsync();
        }

        private Task<WsShareTypes> GetShareTypeAsync()
        {
            return Task.Run(() =>
            {
                WsShareTypes share = WsShareTypes.Unknown;
                try
                {
                    IPluginStorageService pss = ServiceContainer.Current.Resolve<IPluginStorageService>();
                    StorageItem storedItemXml = new StorageItem();
                    storedItemXml.FileName = this.Name;
                    storedItemXml.RelativePath = this.RelPath;
                    // Plain string concatenation, so RelPath must carry its own leading separator
                    // after ClientRoot.
                    String path = pss.ClientRoot + this.RelPath;

                    //We need to use FileAccess.Read to prevent other apps (this is important for OneDrive synchronizing apps at least) from accessing this file while we are reading it.
                    using (System.IO.FileStream fileStream = System.IO.File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(WorkspaceXml));
                        share = PluginWorkspace.GetSharetype((WorkspaceXml)serializer.Deserialize(fileStream));
                    }
                }
                catch (Exception ex)
                {
                    LogService.Error(ex, false, true);
                    // FailToDetermine differs from Unknown, so the getter does not retry after a
                    // failed read or parse.
                    share = WsShareTypes.FailToDetermine; // Used to hide icon in modified projects menu
                }
                return share;
            });
        }

        static private string DateFormat
        {
            get
            {
                if (_dateFormat == null)
                {
                    var locale = WorkspaceInfo.Culture;
                    // Joins the short date and short time patterns of the chosen culture, for
                    // example "M/d/yyyy h:mm tt" for en-US, and keeps the result for every later
                    // call.
                    _dateFormat = locale.DateTimeFormat.ShortDatePattern + " " + locale.DateTimeFormat.ShortTimePattern;
                }
                return _dateFormat;
            }
        }

        static private CultureInfo Culture
        {
            get
            {
                if (_culture == null)
                {
                    // The UI culture of whichever thread first asks becomes the default for all
                    // instances.
                    _culture = Thread.CurrentThread.CurrentUICulture;
                    if (Application.Current.Properties.Contains("OrgCurrentCulture"))
                    {
                        try
                        {
                            // An application property named OrgCurrentCulture overrides the
                            // default; an invalid culture name is swallowed and leaves the UI
                            // culture in place.
                            _culture = new CultureInfo((string)Application.Current.Properties["OrgCurrentCulture"]);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                return _culture;
            }
        }
    }
}
