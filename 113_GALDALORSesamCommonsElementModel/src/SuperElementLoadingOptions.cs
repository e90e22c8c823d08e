using System;
using System.Globalization;

using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    public class SuperElementLoadingOptions
    {
        /// <summary>
        /// Leaves the set cards (TDSETNAM, GSETMEMB) unread.
        /// </summary>
        public bool IgnoreSets { get; set; }

        /// <summary>
        /// Told of every problem found while loading; loading goes on after it.
        /// </summary>
        public EventHandler<ErrorArgs> ErrorHandler { get; set; }

        public void ReportError(SifCard card, string format, params object[] args)
        {
            var message = string.Format(CultureInfo.InvariantCulture, format, args);
            if (card != null)
            {
                message = card.Ident + ": " + message;
            }
            ErrorHandler?.Invoke(this, new ErrorArgs(message, card));
        }
    }
}
