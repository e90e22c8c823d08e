/*
 * Holds one entry of the status feed; ToString gives the title followed by the day, abbreviated
 * month and four-digit year in parentheses.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using System;

    public class StatusListItem
    {
        public string Description { get; set; }

        public string Link { get; set; }

        public DateTime Time { get; set; }

        public string Title { get; set; }

        public override string ToString()
        {
            return string.Format("{0} ({1:dd MMM yyyy})", this.Title, this.Time);
        }
    }
}
